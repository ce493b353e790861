/*
 * Serializes objects to and from bytes or files with BinaryFormatter, and every call uses
 * VersionDeserializationBinder. The binder rewrites each recorded type's assembly name to the
 * running assembly. As a result, data written by another build of the same code still resolves to
 * the current types.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class EasySerializer
{
    public static byte[] SerializeObject(object serializableObject)
    {
        SetEnvironmentVariables();
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new VersionDeserializationBinder();

            binaryFormatter.Serialize(memoryStream, serializableObject);
            // ToArray copies the written bytes out before the using block disposes the stream.
            return memoryStream.ToArray();
        }
    }

    public static object DeserializeObject(byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
            SetEnvironmentVariables();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new VersionDeserializationBinder();
            object obj = binaryFormatter.Deserialize(memoryStream);
            memoryStream.Close();
            return obj;
        }

    }

    public static void SerializeObjectToFile(object serializableObject, string filePath)
    {
        SetEnvironmentVariables();
        using (System.IO.Stream stream = System.IO.File.Open(filePath, System.IO.FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new VersionDeserializationBinder();

            binaryFormatter.Serialize(stream, serializableObject);
        }
    }

    /// <summary>
    /// Returns null for a missing file, including one removed between the existence check and the
    /// open. Other open or format errors propagate to the caller.
    /// </summary>
    public static object DeserializeObjectFromFile(string filePath)
    {
        if (!System.IO.File.Exists((filePath)))
        {
            return null;
        }
        SetEnvironmentVariables();
        System.IO.Stream stream = null;
        try
        {
            stream = System.IO.File.Open(filePath, System.IO.FileMode.Open);
        }
        catch (System.IO.FileNotFoundException e)
        {
            Debuger.Log(e.Message);
            return null;
        }
        using (stream)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new VersionDeserializationBinder();
            return binaryFormatter.Deserialize(stream);
        }
    }

    static void SetEnvironmentVariables()
    {
    }

}

public sealed class VersionDeserializationBinder : SerializationBinder
{
    /// <summary>
    /// Example: a type recorded as Foo under some other assembly name is looked up as Foo in the
    /// executing assembly. Null is returned for empty names or an unresolved type, and
    /// BinaryFormatter then falls back to its default lookup.
    /// </summary>
    public override Type BindToType(string assemblyName,
                                    string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) &&
             !string.IsNullOrEmpty(typeName))
        {
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            return Type.GetType(
                string.Format("{0}, {1}", typeName, assemblyName));
        }
        return null;
    }
}
