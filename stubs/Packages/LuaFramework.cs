// Stand-in for the LuaFramework package that hosts the game: the facade with its managers, the
// resource manager (assets the start registers, and the game's Data), and the GameManager that in the
// real framework updates resources from a server. There is no update server here: GameManager reports
// through ShowHotUpdateTextMsg, starts the resource manager and loads scene "main".
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using CoreFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using LuaFramework;

namespace LuaFramework
{
    public class Controller { }

    public static class AppConst
    {
    }

    public static class Util
    {
        /// <summary>The game's data folder (GameData/... lives under it).</summary>
        public static string DataPath { get { return Application.streamingAssetsPath + "/"; } }

        public static string md5file(string file)
        {
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(file))
                return System.BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
        }
    }

    public class ResourceManager : MonoBehaviour
    {
        /// <summary>Asset bundles by name, as the start registers them.</summary>
        public static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        public Data _data;

        public void Init()
        {
            _data = new Data();
            _data.Init();
        }

        public AssetBundle LoadAssetBundle(string abname)
        {
            AssetBundle ab;
            if (!bundles.TryGetValue(abname, out ab)) bundles[abname] = ab = new AssetBundle { name = abname };
            return ab;
        }
        public T LoadAsset<T>(string abname, string assetname) where T : Object
        {
            return LoadAssetBundle(abname).LoadAsset<T>(assetname) ?? Resources.Load<T>(assetname);
        }
        public T LoadAsset<T>(string abname, string assetname, out AssetBundle ab) where T : Object
        {
            ab = LoadAssetBundle(abname);
            return LoadAsset<T>(abname, assetname);
        }
    }

    public class GameManager : MonoBehaviour
    {
        public static List<string> UIABNames = new List<string> { "uiprefab.unity3d", "uiatlas.unity3d" };

        IEnumerator Start()
        {
            TMessage.Notify(new ShowHotUpdateTextMsg { content = "正在检查资源..." });
            yield return null;
            TMessage.Notify(new ShowHotUpdateProgressMsg { progress = 1 });
            var go = new GameObject("ResourceManager");
            DontDestroyOnLoad(go);
            var resourceManager = go.AddComponent<ResourceManager>();
            AppFacade.Instance.AddManager("ResourceManager", resourceManager);
            resourceManager.Init();
            TMessage.Notify(new ShowHotUpdateTextMsg { content = "资源加载完成" });
            SceneManager.LoadScene("main");
        }
    }
}

public interface IMessage { }

public class AppFacade
{
    static AppFacade instance;
    readonly Dictionary<string, object> managers = new Dictionary<string, object>();
    public static AppFacade Instance { get { return instance ?? (instance = new AppFacade()); } }
    public void AddManager(string name, object manager) { managers[name] = manager; }
    /// <summary>The one manager registered under that name; null while it is not there.</summary>
    public T GetManager<T>(string name) where T : class
    {
        object m;
        return managers.TryGetValue(name, out m) && !(m is Object && !(Object)m) ? m as T : null;
    }
}
