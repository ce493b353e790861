/*
 * Static helpers for joining arrays, converting between strings and bytes, and reading or writing
 * numbers with a big-endian convention. On little-endian machines, Read reverses every chunk
 * before BitConverter decodes it, and WriteBytes reverses by default before writing, so most
 * readers and writers depend on that reversal. The class also copies stream sections, checks file
 * extensions and logs through Debuger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class IOUtil
{
    static Dictionary<int, byte[]> IntToBytes = new Dictionary<int, byte[]>();

    /// <summary>
    /// Returns a new array holding buffer followed by newBytes, leaving both inputs unchanged, so
    /// callers must keep the returned array.
    /// </summary>
    public static byte[] Append(this byte[] buffer, byte[] newBytes)
    {
        return IOUtil.Combine(buffer, newBytes);
    }

    public static string[] Append(this string[] buffer, string[] newStr)
    {
        return IOUtil.Combine(buffer, newStr);
    }

    public static byte[] Combine(byte[] first, byte[] second)
    {
        byte[] bytes = new byte[first.Length + second.Length];
        System.Buffer.BlockCopy(first, 0, bytes, 0, first.Length);
        System.Buffer.BlockCopy(second, 0, bytes, first.Length, second.Length);
        return bytes;
    }

    static string[] Combine(string[] strs1, string[] strs2)
    {
        int len1 = strs1.Length;
        int len2 = strs2.Length;
        string[] strs = new string[len1 + len2];
        System.Array.Copy(strs1, strs, len1);
        System.Array.Copy(strs2, 0, strs, len1, len2);
        return strs;
    }

    //字符串转换为字节码
    public static byte[] StringToBytes(string str)
    {
        return System.Text.Encoding.UTF8.GetBytes(str);
    }
    public static byte[] StringToBytes(string str, Encoding encoding)
    {
        return encoding.GetBytes(str);
    }
    /// <summary>
    /// On little-endian machines this reverses the given array in place before ASCII decoding, then
    /// trims NUL padding from both ends; ReadString relies on this second reversal to undo the one
    /// in Read.
    /// </summary>
    public static string BytesToString(byte[] bytes)
    {
        if (BitConverter.IsLittleEndian)
            Array.Reverse(bytes);
        return Encoding.ASCII.GetString(bytes).Trim('\0');
    }

    //IO
    public static void WriteByte(FileStream outs, byte value)
    {
        WriteBytes(outs, new byte[1] { value });
    }

    /// <summary>
    /// Goes through WriteBytes with reverse on, so on a little-endian machine the value 1 is
    /// written as 00 00 00 01, while WriteULong keeps machine order.
    /// </summary>
    public static void WriteUInt32(FileStream outs, uint value)
    {
        WriteBytes(outs, BitConverter.GetBytes(value));
    }
    public static void WriteULong(FileStream outs, ulong value)
    {
        WriteBytes(outs, BitConverter.GetBytes(value), false);
    }
    public static void WriteString(FileStream outs, string value, bool reverse = false)
    {
        WriteBytes(outs, StringToBytes(value), reverse);
    }
    /// <summary>
    /// The reversal happens in place on the caller's array before writing, and the stream advances
    /// by bytes.Length.
    /// </summary>
    public static void WriteBytes(FileStream outs, byte[] bytes, bool reverse = true)
    {
        if (reverse && BitConverter.IsLittleEndian)
            Array.Reverse(bytes);
        outs.Write(bytes, 0, bytes.Length);
    }

    public static byte ReadByte(FileStream fs)
    {
        return Read(fs, 1)[0];
    }

    public static short ReadShort(FileStream fs)
    {
        return BitConverter.ToInt16(Read(fs, 2), 0);
    }
    public static int ReadInt32(FileStream fs)
    {
        return BitConverter.ToInt32(Read(fs, 4), 0);
    }
    public static uint ReadUInt32(Stream fs)
    {
        return BitConverter.ToUInt32(Read(fs, 4), 0);
    }
    public static ulong ReadUInt64(Stream stream)
    {
        return BitConverter.ToUInt64(Read(stream, 8), 0);
    }
    public static double ReadDouble(FileStream fs)
    {
        return BitConverter.ToDouble(Read(fs, 8), 0);
    }
    public static decimal ReadDemical(FileStream fs)
    {
        return new BinaryReader(new MemoryStream(Read(fs, 16))).ReadDecimal();
    }

    /// <summary>
    /// Read reverses the chunk and BytesToString reverses it back, so the text keeps file order;
    /// e.g. bytes 'a','b',0,0 with len 4 yield "ab".
    /// </summary>
    public static string ReadString(FileStream fs, int len)
    {
        return BytesToString(Read(fs, len));
    }


    /// <summary>
    /// Allocates len bytes, fills them from the stream and, on little-endian machines, reverses
    /// them so BitConverter decodes big-endian data; e.g. file bytes 00 00 01 00 become 00 01 00
    /// 00, and ReadInt32 returns 256.
    /// </summary>
    public static byte[] Read(Stream ms, int len)
    {
        byte[] bytes = new byte[len];
        ms.Read(bytes, 0, len);
        if (BitConverter.IsLittleEndian)
            Array.Reverse(bytes);
        return bytes;
    }

    //只初始化一次，通过池化实现
    static byte[] GetBytesFromPool(int len)
    {
        if (!IntToBytes.ContainsKey(len))
            IntToBytes.Add(len, new byte[len]);
        for (int i = 0; i < IntToBytes[len].Length; i++)
        {
            IntToBytes[len][i] = 0;
        }
        return IntToBytes[len];
    }

    //big-endian and small-endian
    //C#获取的字节是小端的
    //As a rule of thumb, DataStreams are big endian and files are little-endian. 
    public static uint BytesToUInt32(byte[] bytes)
    {
        return BitConverter.ToUInt32(bytes, 0);//bytes 和IsLittleEndian的 顺序有关
    }
    public static ulong BytesToUInt64(byte[] bytes)
    {
        return BitConverter.ToUInt64(bytes, 0);
    }

    /// <summary>
    /// Parses hex pieces separated by '%', dropping empty pieces, so "%ad%0f" gives {0xAD, 0x0F}; a
    /// piece that is not valid hex makes Convert.ToByte throw.
    /// </summary>
    public static byte[] HexStringToBytes(string hs)
    {
        string[] ss = hs.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries);
        byte[] bytes = new byte[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            //第(i)个字符串有效字节:0xad
            bytes[i] = Convert.ToByte(ss[i], 16);
        }
        return bytes;
    }

    //match struct.unformat
    public static byte[] UnFormat(string fmt, byte[] target, int index = 0)
    {
        // Any format outside these seven is logged and yields null, and so does a positive index.
        if (fmt != ">I" && fmt != ">i" && fmt != ">Q" && fmt != ">c" &&
            fmt != ">h" && fmt != ">d" && fmt != ">B")
        {
            Debuger.Log("UnFormat unknown format -> " + fmt);
            return null;
        }
        if (index > 0)
        {
            Debuger.Log("Unformat target index >0, can't unformat  index=" + index);
            return null;
        }

        using (MemoryStream bs = new MemoryStream(target))
        using (BinaryReader reader = new BinaryReader(bs))
        {
            // Each branch decodes one value from the start of target with BinaryReader and
            // re-encodes it with BitConverter, so the result is as long as the value type; '>B'
            // widens the byte to a short, so {0x05} yields two bytes.
            if (fmt == ">I") return BitConverter.GetBytes(reader.ReadUInt32());
            if (fmt == ">i") return BitConverter.GetBytes(reader.ReadInt32());
            if (fmt == ">Q") return BitConverter.GetBytes(reader.ReadUInt64());
            if (fmt == ">c") return BitConverter.GetBytes(reader.ReadChar());
            if (fmt == ">h") return BitConverter.GetBytes(reader.ReadInt16());
            if (fmt == ">d") return BitConverter.GetBytes(reader.ReadDouble());
            if (fmt == ">B") return BitConverter.GetBytes(Convert.ToInt16(reader.ReadByte()));
            return null;
        }
    }

    //复制流
    public static void CopySection(Stream input, string targetFile, int length, byte[] buffer)
    {
        // File.Create overwrites any existing targetFile. The loop reads at most length bytes in
        // buffer-sized chunks and stops when the input returns 0; e.g. length 2500 with a
        // 1024-byte buffer reads 1024, 1024 and 452. Exceptions are logged and swallowed, and the
        // using block still closes the file.
        using (Stream output = File.Create(targetFile))
        {
            int bytesRead = 1;
            try
            {
                while (length > 0 && bytesRead > 0)
                {
                    bytesRead = input.Read(buffer, 0, Math.Min(length, buffer.Length));
                    output.Write(buffer, 0, bytesRead);
                    length -= bytesRead;
                }
            }
            catch (Exception e)
            {
                Debuger.Log(e.Message);
            }
        }
    }

    public static bool CheckStrInArray<T>(T[] array, T target)
    {
        return Array.Exists(array, (str) => { return str.Equals(target);/*C# 的字符串变量重写了相等运算符*/ });
    }

    /// <summary>
    /// FileMode.Create truncates an existing file; on failure the method logs and returns null,
    /// otherwise the caller owns the stream and must close it.
    /// </summary>
    public static FileStream GenFileStream(string filename)
    {
        FileStream fs = null;
        try
        {
            fs = new FileStream(filename, FileMode.Create);
        }
        catch (Exception e)
        {
            Debuger.LogFormat("gen filestream fail:{0} ", filename);
            Debuger.Log(e.Message);
            if (fs != null) fs.Close();
            return null;
        }
        return fs;
    }

    public static bool CheckFileExt(string filename, string[] targetExt)
    {
        bool valid = false;
        // Takes the text after the last dot in lower case; with no dot LastIndexOf gives -1, so
        // the whole name is used. Entries in targetExt must be lower case without the dot, e.g.
        // "a.PNG" matches "png".
        string srcExt = filename.Substring(filename.LastIndexOf(".") + 1).ToLower();
        foreach (string ext in targetExt)
        {
            Debuger.LogFormat("CheckFileExt() srcfile Ext:{0}  targetExt:{1} match:{2}", srcExt, ext, (srcExt == ext));
            if (srcExt == ext)
            {
                valid = true;
                break;
            }
        }

        return valid;
    }

    public static string GetStrChunk(string target, int start, int end = 1024)
    {
        int pos = UnityEngine.Mathf.Min(end, target.Length);
        return target.Substring(start, pos - start);
    }

    public static void PrintStrList(List<string> list, string tag = "")
    {
        string str = "";
        foreach (string s in list)
        {
            str += s + ";";
        }
        Debuger.Log(tag + str);
    }

    /// <summary>
    /// Copies up to numBytes in buffer-sized chunks and stops early when src returns 0 bytes, so
    /// dst may receive fewer bytes than requested.
    /// </summary>
    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes)
    {
        while (numBytes > 0)
        {
            int bytetoRead = Math.Min(buffer.Length, numBytes);
            int bytesRead = src.Read(buffer, 0, bytetoRead);
            if (bytesRead <= 0)
                break;
            dst.Write(buffer, 0, bytesRead);
            numBytes -= bytesRead;
        }
    }

}
