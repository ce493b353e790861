/*
 * Base class for network messages that derives a MESSAGE_TYPE from the message class name.
 * Subclasses override CreateMsg and ProcessRsp, and the default ProcessRsp calls Notify.
 */
using System;
using LitJson;
using CoreFramework;

public class NetMessage : TMessage
{
    public virtual string CreateMsg(MESSAGE_TYPE msgType, params object[] args)
    {
        return "";
    }

    public virtual void ProcessRsp(JsonData data)
    {
        Notify(this, true);
    }
	#region tcp json封装

	/// <summary>
	/// Builds {wrapperName: {Mark: "&lt;mark&gt;", Data: data}}. The mark is stored as a string,
	/// and a null data becomes an empty JsonData.
	/// </summary>
	protected static JsonData GenJDWrapper(string wrapperName, int mark,JsonData data = null)
	{
		JsonData ret = new JsonData();
		JsonData t = new JsonData ();
		t["Mark"] = mark.ToString();
		t["Data"] = data==null?new JsonData():data;
		ret[wrapperName] = t;
		return ret;

	}

	#endregion
    #region 和MESSAGE_TYPE 交互
    /// <summary>
    /// Keeps the text after the last dot and removes every "_CMD": "Net.LOGIN_CMD" gives "LOGIN".
    /// With no dot, x is 0 and the whole string is kept.
    /// </summary>
    public static string GetName(string s)
    {
        string re = s;
        int x = re.LastIndexOf('.') + 1;
        re = re.Substring(x, re.Length - x);
        re = re.Replace("_CMD", "");
        return re;
    }

    public virtual string GetName()
    {
        return GetName(GetType().ToString());
    }

    //根据COMMAND或者命令
    public virtual MESSAGE_TYPE GetMessageType()
    {
        return GetMessageTypeByName(GetName());
    }

    /// <summary>
    /// The parse ignores case and throws when no enum member matches.
    /// </summary>
    public static MESSAGE_TYPE GetMessageTypeByName(string typename)
    {
        string s = GetName(typename);
        return (MESSAGE_TYPE)Enum.Parse(typeof(MESSAGE_TYPE), s, true);
    }
    #endregion
}
