/*
 * Base remote service whose virtual members return neutral defaults (null, NONE, false, "Base"),
 * so a subclass overrides only what it needs. SendMsg here only logs the command.
 */
using CoreFramework;
using UnityEngine;

public class RemoteServiceInterface : ServiceBase
{
    protected bool _bFirstInit = true;

    [HideInInspector]
    public virtual string _DeviceManifacture { get { return "Base"; } }
    public virtual bool _NeedServerVersionAutoUpdate { get { return false; } }


    public virtual void SendMsg(MESSAGE_TYPE cmd, params object[] inputparams)
    {
        ATrace.Log("RemoteServiceInterface Send Cmd: " + cmd.ToString());
    }

    public virtual T GetCmd<T>() where T : NetMessage { return null; }
    public virtual MESSAGE_TYPE GetCmdByName(string s) { return MESSAGE_TYPE.NONE; }
    public virtual MESSAGE_TYPE GetCmdByRawCmdString(string s) { return MESSAGE_TYPE.NONE; }
    protected virtual void InitConfig(){}
    public virtual void SetSeriviceWorkingStatus(bool isOffline)
    {
    }
    public virtual void SetCheckingSeriviceWorkingStatus(bool isChecking)
    {
    }
    /// <summary>
    /// Unlike the other defaults, this one has a visible effect: it locks the screen to portrait.
    /// </summary>
    public virtual void SetDefaultPortraitOrientation()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }
    public virtual object CreateMsg(object rawCmd, params object[] inputparams)
    {
        return null;
    }
}
