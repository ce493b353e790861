/*
 * Loads, saves and decrypts the app's configuration and data files, and wraps a few Android and
 * network lookups. Every file goes through one AES cipher keyed by the SHA-256 hash of the secret
 * bytes, which are read once from a Resources asset. LoadConfig tries the encrypted JSON under
 * persistentDataPath first, then the channel- and platform-specific Resources variants, and quits
 * the app if none parses. CommonConfig converts between its fields and a string-keyed dictionary.
 * Static fields hold shared state such as the cached Android activity, the channel and the fetched
 * country code.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

[Serializable]
public class CommonConfig
{
    public string server;
    public string identifier;
    public string flurry;
    public int version;

    /// <summary>
    /// Returns null when obj is not a CommonConfig; otherwise returns a dictionary whose keys match
    /// the names FromDict reads back.
    /// </summary>
    public static object ToDict(object obj)
    {
        CommonConfig commonConfig = obj as CommonConfig;
        if (commonConfig != null)
        {
            return new Dictionary<string, object>
            {
                { "server", commonConfig.server },
                { "identifier", commonConfig.identifier },
                { "flurry", commonConfig.flurry },
                { "version", commonConfig.version },
            };
        }
        return null;
    }

    /// <summary>
    /// Returns null unless obj is a Dictionary&lt;string, object&gt;. Version goes through
    /// Convert.ToInt32, so a boxed long or double is also accepted and null becomes 0.
    /// </summary>
    public static object FromDict(object obj)
    {
        var reader = obj as Dictionary<string, object>;
        if (reader != null)
        {
            return new CommonConfig
            {
                server = reader.ValueOrDefault<string, object>("server", default(string)) as string,
                identifier = reader.ValueOrDefault<string, object>("identifier", default(string)) as string,
                flurry = reader.ValueOrDefault<string, object>("flurry", default(string)) as string,
                version = Convert.ToInt32(reader.ValueOrDefault<string, object>("version", 0))
            };
        }
        return null;
    }
}

[Serializable]
public class Common
{
    static AndroidJavaObject _activity;
    public static AndroidJavaObject activity
    {
        get
        {
            // Looked up once through JNI and then cached. It only works on Android, where the
            // Unity player Java class exists.
            if (_activity == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _activity;
        }
    }
    public static int initializingConfigsCount = 0;
    public static bool configsInitialized = false;
    static byte[] _secret;

    public static byte[] secret
    {
        get
        {
            // The secFile text asset must exist in Resources by the first read. Its raw bytes are
            // the key material that every Encrypt and Decrypt call in this class is given.
            if (_secret == null)
            {
                TextAsset ta = Resources.Load("secFile", typeof(TextAsset)) as TextAsset;
                _secret = ta.bytes;
            }
            return _secret;
        }
        set
        {
            _secret = value;
        }
    }
    static string _channel;
    public static string channel
    {
        get
        {
            return _channel;
        }
        set
        {
            _channel = value;
        }
    }
    public static string countryCode = null;
    public static bool fetchingCountryCode = false;

    /// <summary>
    /// Returns null when the asset is missing. A failed decryption also yields null through
    /// Decrypt.
    /// </summary>
    public static string GetResourceConfigString(string name)
    {
        TextAsset binAsset = Resources.Load(GetResourceConfigPath(name), typeof(TextAsset)) as TextAsset;

        if (binAsset == null)
        {
            return null;
        }
        else
        {
            return Decrypt(binAsset.bytes, secret);
        }

    }

    public static string GetStreamingAssetConfigPath(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, name + ".bin");
    }

    public static string GetPlatformConfigName(string name)
    {
        // Example: "shop" gives "shop_android" on Android and "shop_ios" on iPhone, but stays
        // "shop" in the editor, so editor runs use the base file.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return name + "_ios";
            case RuntimePlatform.Android:
                return name + "_android";
            case RuntimePlatform.OSXPlayer:
                return name + "_osx";
            case RuntimePlatform.WP8Player:
                return name + "_wp8";
            case RuntimePlatform.WindowsPlayer:
                return name + "_win";
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                return name;
            default:
                return name + "_other";
        }
    }

    public static void SavePersistFile(string name, string text)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        // File.WriteAllBytes does not create folders, so a nested name such as configs/x.bin needs
        // its directory made first.
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        var data = Encrypt(text, secret);
        File.WriteAllBytes(path, data);
    }

    public static void SavePersistFile(string name, byte[] text)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        var data = Encrypt(text, secret);
        File.WriteAllBytes(path, data);
    }

    public static void SavePersistConfig(string name, string text)
    {
        SavePersistFile(GetPersistConfigPath(name), text);
    }

    public static string GetPersistFile(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        if (!File.Exists(path))
        {
            return null;
        }

        return Decrypt(File.ReadAllBytes(path), secret);
    }

    public static byte[] GetPersistFileBytes(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        // A missing file is created empty and null is returned. Callers such as FastSecurityFile
        // then keep their default values.
        if (!File.Exists(path))
        {
            Debuger.Log("file not exist, Create at once! Sir!");
            File.Create(path).Dispose();
            return null;
        }
        return DecryptToBytes(File.ReadAllBytes(path), secret);
    }

    public static byte[] GetResourceFileBytes(string path)
    {
        // Throws if no TextAsset exists at path.
        return DecryptToBytes(Resources.Load<TextAsset>(path).bytes, secret);
    }

    public static T GetResourceFile<T>(string path)
    {
        return (T)EasySerializer.DeserializeObject(GetResourceFileBytes(path));
    }

    public static string GetPersistConfigString(string name)
    {
        return GetPersistFile(GetPersistConfigPath(name));
    }

    public static string GetResourceConfigPath(string name)
    {
        return "configs/" + name;
    }

    public static string GetPersistConfigPath(string name)
    {
        // Example: "shop" maps to configs/shop.bin. SavePersistFile and GetPersistFile then
        // combine this with persistentDataPath.
        return Path.Combine("configs", name + ".bin");
    }

    public static byte[] Encrypt(string toEncrypt, byte[] key)
    {
        return Encrypt(Encoding.UTF8.GetBytes(toEncrypt), key);
    }

    public static byte[] Encrypt(byte[] toEncryptArray, byte[] key)
    {
        // Hashing always yields 32 bytes, so AesEngine runs as AES-256 whatever the secret's
        // length. DecryptToBytes hashes the key the same way so both sides match.
        var KeyParam = new KeyParameter(new System.Security.Cryptography.SHA256Managed().ComputeHash(key));
        // PKCS7 pads to a 16-byte boundary. 20 input bytes become 32, and exactly 16 bytes also
        // become 32 because a full pad block is added.
        var pdbc = new PaddedBufferedBlockCipher(new AesEngine(), new Pkcs7Padding());

        pdbc.Reset();
        pdbc.Init(true, KeyParam);
        return pdbc.DoFinal(toEncryptArray);
    }

    public static byte[] Encrypt(string toEncrypt, string key)
    {
        return Encrypt(toEncrypt, Encoding.UTF8.GetBytes(key));
    }


    public static byte[] DecryptToBytes(byte[] toEncryptArray, byte[] key)
    {
        try
        {
            // Any failure here, such as a wrong key or corrupt padding, is logged and turned into
            // null instead of being thrown.
            var KeyParam = new KeyParameter(new System.Security.Cryptography.SHA256Managed().ComputeHash(key));
            var pdbc = new PaddedBufferedBlockCipher(new AesEngine(), new Pkcs7Padding());

            pdbc.Reset();
            pdbc.Init(false, KeyParam);
            return pdbc.DoFinal(toEncryptArray);
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
            return null;
        }
    }
    public static string Decrypt(byte[] toEncryptArray, string key)
    {
        return Decrypt(toEncryptArray, Encoding.UTF8.GetBytes(key));
    }

    public static string Decrypt(byte[] toEncryptArray, byte[] key)
    {
        try
        {
            // Null from DecryptToBytes is passed through, so callers test one value for every
            // failure.
            var resultArray = DecryptToBytes(toEncryptArray, key);
            if (resultArray == null)
            {
                return null;
            }
            return Encoding.UTF8.GetString(resultArray);
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
            return null;
        }
    }

    /// <summary>
    /// 加载配置.
    /// 优先加载用户目录，然后尝试加载res目录
    /// 加密配置文件格式: aes256加密出来，固定密钥
    /// </summary>
    /// <param name="configName">Config name.</param>
    public static object LoadConfig(string configName, bool shouldLoadFromPersist, bool shouldLoadFromResource)
    {
        // Returns a Dictionary<string, object> parsed from JSON. The user copy under
        // persistentDataPath takes precedence over the built-in resource.
        object jsonObj;
        if (shouldLoadFromPersist)
        {
            jsonObj = LoadPersistConfig(configName);
            if (jsonObj != null)
            {
                return jsonObj;
            }
        }

        if (shouldLoadFromResource)
        {
            jsonObj = LoadResourceConfig(configName);
            if (jsonObj != null)
            {
                return jsonObj;
            }
        }
        // Reached only when every enabled source fails, so a missing required config ends the app.
        Application.Quit();
        return null;
    }

    /// <summary>
    /// 加载用户目录的配置文件
    /// </summary>
    /// <param name="configName">Config name.</param>
    public static object LoadPersistConfig(string configName)
    {
        string jsonStr = GetPersistConfigString(configName);
        if (!string.IsNullOrEmpty(jsonStr))
        {
            return LitJson.JsonMapper.ToObject<Dictionary<string, object>>(jsonStr);
        }
        return null;
    }

    /// <summary>
    /// 加载Res里内置的配置
    /// </summary>
    /// <param name="configName">Config name.</param>
    public static object LoadResourceConfig(string configName)
    {
        string jsonStr;
        // Lookup order for config shop with channel abc on Android is configs/shop_android_abc,
        // then configs/shop_android, then configs/shop. The first non-empty decrypted text is
        // parsed.
        if (!string.IsNullOrEmpty(channel))
        {
            jsonStr = GetResourceConfigString(GetPlatformConfigName(configName) + "_" + channel);
            if (!string.IsNullOrEmpty(jsonStr))
            {
                return LitJson.JsonMapper.ToObject<Dictionary<string, object>>(jsonStr);
            }
        }
        jsonStr = GetResourceConfigString(GetPlatformConfigName(configName));
        if (!string.IsNullOrEmpty(jsonStr))
        {
            return LitJson.JsonMapper.ToObject<Dictionary<string, object>>(jsonStr);
        }

        jsonStr = GetResourceConfigString(configName);
        if (!string.IsNullOrEmpty(jsonStr))
        {
            return LitJson.JsonMapper.ToObject<Dictionary<string, object>>(jsonStr);
        }

        return null;
    }

    public static IEnumerator GetStreamingAssetConfigString(string configName, Action<string> onDone)
    {
        // Asks a Java helper for the asset bytes. onDone is not called when the helper returns
        // null, and the coroutine finishes on its first step.
        AndroidJavaObject jo = new AndroidJavaClass("com.lanroro.libs.Utils").CallStatic<AndroidJavaObject>("GetAssetFile", configName, activity);
        if (jo != null)
        {
            if (jo.GetRawObject() != IntPtr.Zero)
            {
                byte[] bytes = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(jo.GetRawObject());
                onDone.Invoke(Decrypt(bytes, secret));
            }
        }
        yield break;
    }

    public static IEnumerator GetCountryCode()
    {
        // A second caller waits until the running request finishes, then ends without sending its
        // own and reads countryCode afterwards.
        if (fetchingCountryCode)
        {
            while (fetchingCountryCode)
            {
                yield return null;
            }
            yield break;
        }
        fetchingCountryCode = true;
        string url = "http://www.geoplugin.net/json.gp";
        WWW www = new WWW(url);
        yield return www;
        // Cleared before parsing so that waiting callers resume even on a bad response. Parse
        // errors are swallowed, and countryCode keeps its previous value.
        fetchingCountryCode = false;
        try
        {
            if (www.error == null)
            {
                var json = LitJson.JsonMapper.ToObject<Dictionary<string, object>>(www.text);
                countryCode = json["geoplugin_countryCode"] as string;
            }
        }
        catch
        {
        }
    }
}
