/*
 * Holds session flags, the farm state and a per-type message cache. CachedMessageDic stores at
 * most one TMessage per type key. A second Add for the same type is logged and dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameState
{
	[HideInInspector] public bool isDebug;//调试项留在这里，在Unity面板配置是否调试状态
	public bool isLogin;//是否登陆
    public FarmState farmState;//拜访状态
    public CachedMessageDic cachedMessages;
	public bool isSelfHome
	{
		get { return this.farmState == FarmState.self; }
	}

    public GameState()
    {
        cachedMessages = new CachedMessageDic();
    }


}

public class CachedMessageDic
{
    Dictionary<Type, CoreFramework.TMessage> dic;
    public CachedMessageDic()
    {
        dic = new Dictionary<Type, CoreFramework.TMessage>();
    }
    public void Add<T>(CoreFramework.TMessage msg)
    {
        Type type = typeof(T);
        if (!dic.ContainsKey(type))
        {
            dic.Add(type, msg);
        }
        else
        {
            Debuger.Log("CachedMessageDic add same key :" + type);
        }
    }

    public bool ContainsKey<T>()
    {
        return dic.ContainsKey(typeof(T));
    }

    /// <summary>
    /// Returns default(T) when nothing is cached. Add&lt;T&gt; does not check that the stored
    /// message is a T, so the cast throws InvalidCastException on a mismatch.
    /// </summary>
    public T GetMessage<T>(bool needRemove = true)
    {
        if (ContainsKey<T>())
        {
            Type type = typeof(T);
            CoreFramework.TMessage tMsg = dic[type];
            if (needRemove)
                dic.Remove(type);
            return (T)(object)tMsg;
        }
        return default(T);
    }

    public void Remove<T>()
    {
        Type type = typeof(T);
        dic.Remove(type);
    }
}
