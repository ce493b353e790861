/*
 * Loads assets from Resources by trying an explicit folder first and then a configured list of
 * folder prefixes, and instantiates prefabs found that way. One instance exists through the static
 * field, but every loader is static and keeps no state.
 */
using UnityEngine;

/// <summary>
/// 资源统一管理
/// 单例
/// 后续统一不能使用Resource加载
/// Sprite customFont Texture从本类春，音频、模型、预制件继续用Resource中加载
/// </summary>
public class Resourcer
{
    private static Resourcer _instance = new Resourcer(); //静态实例  
    public static Resourcer instance
    {
        get { return _instance; }
    }  

    public Resourcer()
    {
        // During static initialization _instance is still null, so only later direct constructions
        // log the error.
        if (_instance != null)
            Debug.LogError("请使用instance获取Resourcer");
    
    }

    #region Get
    /// <summary>
    /// 比较费时，慎用，使用需要写明资源ResId，目的:提高加载速度，缩小范围
    /// </summary>
    public static T Get<T>(string resId, string name)
    {
        T t = default(T);
        if (t == null)
        {
            // The first attempt is the exact path resId/name; the prefix list is searched only
            // when that yields nothing, and null comes back if every folder misses.
            t = (T)(object)Resources.Load(resId + "/" + name, typeof(T));
            if (t == null)
            {
                foreach (var item in ResConfig.RESDIR)
                {
                    t = (T)(object)Resources.Load(item + name, typeof(T));
                    if (t != null)
                        break;
                }
            }
        }
        return t;
    }

    /// <summary>
    /// 条件范性函数，由于Resource.Load里时范型，特别的range不能转换，需要加载的资源的地方要自己转为Sprite,AudioClip,Material
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static T Get<T>(string name)
    {
        T t = default(T);
        if (t == null)
        {
            foreach (var item in ResConfig.RESDIR)
            {
                t = (T)(object)Resources.Load(item + name, typeof(T));
                if (t != null)
                    break;
            }
        }
        return t;
    }

    /// <summary>
    /// GetAudio("hit", 2) loads AUDIO/hit_2, while an index of 0 or below loads AUDIO/hit.
    /// </summary>
    public static AudioClip GetAudio(string name, int index = 0)
    {
        if (index > 0)
            return Get<AudioClip>("AUDIO", name + "_" + index);
        else
            return Get<AudioClip>("AUDIO", name);
    }
    #endregion

    #region 实例化对象
    /// <summary>
    /// 实例化模型对象 使用前确保资源路径已经配置
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject GetGameObject(string name, string dirName = null)
    {
        GameObject go = null;

        GameObject objPrefab = null;
        if (dirName != null)
            objPrefab = Get<GameObject>(dirName, name);
        else
            objPrefab = Get<GameObject>(name);

        if (objPrefab != null)
        {
            go = GameObject.Instantiate(objPrefab) as GameObject;
            // Renaming to the requested name replaces Unity's default clone name; when no prefab
            // is found, null is returned instead.
            go.name = name;
        }

        return go;
    }
    #endregion
}
