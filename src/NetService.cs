/*
 * A remote service that, on Init, finds NetMessage subclasses in the executing assembly by
 * reflection and keeps one instance per MESSAGE_TYPE in two mirrored dictionaries. SendMsg and
 * GetCmd look up that instance by type, and ProcessPackage passes a reply to its ProcessRsp.
 * Deinit and OnDestroy empty both maps.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using CoreFramework;

public class NetService : RemoteServiceInterface
{
    private int iSendLen;
    public Dictionary<MESSAGE_TYPE, NetMessage > Cmd2DefDic = new Dictionary<MESSAGE_TYPE, NetMessage>();
    public Dictionary<NetMessage, MESSAGE_TYPE> Def2CmdDic = new Dictionary<NetMessage, MESSAGE_TYPE>();

    protected virtual void RegisterAllHandler()
    {
        List<Type> subList = new List<Type>();
        Type[] allType = Assembly.GetExecutingAssembly().GetTypes();
        foreach (var item in allType)
        {
            // The generic definition is excluded by its type name. Every remaining subclass is
            // then mapped through its class name, so a class with no matching MESSAGE_TYPE makes
            // Enum.Parse throw and ends registration.
            if (IsSubClassOf(item, typeof(NetMessage)) && item.ToString() != "NetworkCommand`1[T]")
            {
                subList.Add(item);
            }
        }

        foreach (var item in subList)
        {
            MESSAGE_TYPE mt = NetMessage.GetMessageTypeByName(item.ToString());
            // A type that is already present is skipped, so when two classes map to the same
            // MESSAGE_TYPE, the first one enumerated wins.
            if (!Cmd2DefDic.ContainsKey(mt))
            {
                RegisterHandler(item);
            }
        }
    }

    /// <summary>
    /// Walks the BaseType chain, so indirect subclasses count and the type itself does not.
    /// </summary>
    protected bool IsSubClassOf(Type type, Type baseType)
    {
        Type t = type.BaseType;
        while (t != null)
        {
            if (t.Equals(baseType))
            {
                return true;
            }
            t = t.BaseType;
        }
        return false;
    }

    protected void RegisterHandler(Type cmdType)
    {
        MESSAGE_TYPE mt = NetMessage.GetMessageTypeByName(cmdType.ToString());
        // The message class needs a public parameterless constructor for this call to succeed.
        NetMessage sc = (NetMessage)Activator.CreateInstance(cmdType);
        if (!Cmd2DefDic.ContainsKey(mt))
        {
            Cmd2DefDic.Add(mt, sc);
        }
        if (!Def2CmdDic.ContainsKey(sc))
        {
            Def2CmdDic.Add(sc, mt);
        }
    }
    public override void Init()
    {
        base.Init();
        InitConfig();
        RegisterAllHandler();
        MonoHelper.Instance.StartCoroutine(SendInitComplete());
    }

    public override void Deinit()
    {
        Cmd2DefDic.Clear();
        Def2CmdDic.Clear();
        base.Deinit();
    }

    public override void SendMsg(MESSAGE_TYPE msgType, params object[] args)
    {
        // A message type with no registered handler is ignored without any log.
        if (Cmd2DefDic.ContainsKey(msgType))
        {
            string data = Cmd2DefDic[msgType].CreateMsg(msgType, args);

            Debuger.LogFormat("--> {0}", data);
        }
    }

    protected void ProcessPackage(MESSAGE_TYPE cmd, JsonData data)
    {
        // Throws KeyNotFoundException when cmd has no registered handler.
        Cmd2DefDic[cmd].ProcessRsp(data);
    }

    IEnumerator SendInitComplete()
    {
        yield return 0;
        yield return 0;
        yield return 0;
    }

    public override T GetCmd<T>()
    {
        MESSAGE_TYPE mt = NetMessage.GetMessageTypeByName(typeof(T).ToString());
        if (Cmd2DefDic.ContainsKey(mt))
        {
            return (T)Cmd2DefDic[mt];
        }
        else
        {
            Debuger.LogFormat("GetCMD not match：{0}", mt);
            return null;
        }
    }

    /// <summary>
    /// Parses case-insensitively; any failure, including an unknown or null name, yields NONE.
    /// </summary>
    public override MESSAGE_TYPE GetCmdByName(string s)
    {
        try
        {
            return (MESSAGE_TYPE)Enum.Parse(typeof(MESSAGE_TYPE), s, true);
        }
        catch (Exception)
        {
            ATrace.Log("RemoteDeviceService GetCmdByRawCmdString Parse Error");
        }
        return MESSAGE_TYPE.NONE;
    }

    void OnDestroy()
    {
        Cmd2DefDic.Clear();
        Def2CmdDic.Clear();
    }
}
