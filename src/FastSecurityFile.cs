/*
 * Keeps an object of type T in an encrypted JSON file under persistentDataPath. The constructor
 * reloads at once, so content starts with any saved values. Save writes the whole object back
 * through Common.SavePersistFile.
 */
using UnityEngine;
using System.Text;

public class FastSecurityFile<T> where T : class, new()
{
    public string fileName;
    public T content;

    public FastSecurityFile(string name, T content)
    {
        Debuger.Log("FastSecurityFile constructor");
        fileName = name;
        this.content = content;
        Reload();
    }

    public virtual void Save()
    {
        Debuger.Log(content == null);
        var json = JsonUtility.ToJson(this.content, true);
        Debuger.Log("Save() -> writeStr:" + json);
        Common.SavePersistFile(fileName, Encoding.UTF8.GetBytes(json));
    }

    public virtual void Reload()
    {
        Debuger.Log("fastsecurity reload");
        var bytes = Common.GetPersistFileBytes(fileName);
        if (bytes != null)
        {
            var readstr = Encoding.UTF8.GetString(bytes);
            Debuger.LogFormat("readstr:{0}", readstr);
            // FromJsonOverwrite keeps the existing values in content for any keys absent from the
            // file.
            JsonUtility.FromJsonOverwrite(readstr, this.content);
        }
    }
}
