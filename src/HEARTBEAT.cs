/*
 * Two message types that build their payload through the NetMessage base and ignore replies; their
 * empty ProcessRsp overrides skip the base call to Notify.
 */
using LitJson;
using CoreFramework;

public class HEARTBEAT : NetMessage
{
    public override string CreateMsg(MESSAGE_TYPE msgType, params object[] args)
    {
        return base.CreateMsg(msgType, args);
    }

    public override void ProcessRsp(JsonData data)
    {

    }
}

public class RECONNECT : NetMessage
{
    public override string CreateMsg(MESSAGE_TYPE msgType, params object[] args)
    {
        return base.CreateMsg(msgType, args);
    }

    public override void ProcessRsp(JsonData data)
    {

    }
}
