/*
 * Network service component that handles disconnects, reconnection results and kicks, and exposes
 * the shared Data and GameState. Unless the player was kicked, onDisconnected starts a retry
 * coroutine through GameTool.DeadLoop, whose final callback returns to the login view.
 * onConnectionState stops that coroutine after a successful reconnect. Awake must run first,
 * because state reads the static instance.
 */
using System.Collections;
using LuaFramework;

public class GameService : NetService
{

    bool needCheckHeartbeat = false;
    bool isCheckingHeartbeat = false;
    public int offlineCount = 0;

    private bool autoRelogin = false;

    IEnumerator autoReloginCoroutine = null;
    public static GameService instance;

    void Awake()
    {
        Debuger.LogFormat("GameService Awake !!!!!!");
        instance = this;
        DG.Tweening.DOTween.Init();
    }

    void OnNewMessage(string msg)
    {
    }

    public void onDisconnected()
    {
        Debuger.Log("断线啦！");

        // OnKicked sets isKicked before the disconnect arrives, so being logged in elsewhere does
        // not start automatic reconnection.
        if (!UICache.isKicked)
        {
            Debuger.Log("自动重连开始");
            autoReloginCoroutine = GameTool.DeadLoop(1.5f, () =>
            {
                Debuger.Log("尝试自动重连");
            }, () =>
            {
                autoRelogin = false;

                GameTool.GameQuitInitDateToLoginView();

                MonoSingleton<PromptManager>.Instance.Show("自动重连失败，请重新登陆！");
                Debuger.Log("自动重连结束");
            });
            StartCoroutine(autoReloginCoroutine);
            autoRelogin = true;
        }
    }
    public void onConnectionState(bool succ)
    {
        // Connection results that arrive outside an auto-relogin attempt are ignored.
        if (!autoRelogin)
        {
            return;
        }

        UnityEngine.Debug.Log("OnConnectionState:" + succ);

        if (succ)
        {
            Debuger.Log("重连成功!");
            if (autoReloginCoroutine != null)
            {
                // Stopping the coroutine keeps its failure callback from sending the player back
                // to the login view.
                StopCoroutine(autoReloginCoroutine);
            }
        }
    }

    public static Data data
    {
        get
        {
            // Read from ResourceManager on every access, because ResourceManager owns the Data
            // instance.
            return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager")._data;
        }
    }

    public GameState _state;
    public static GameState state
    {
        get
        {
            if (instance._state == null)
            {
                instance._state = new GameState();
            }
            return instance._state;
        }
    }

    /// <summary>
    /// 被顶下线
    /// </summary>
    /// <param name="faileCode"></param>
    public void OnKicked(ushort faileCode)
    {
        UICache.isKicked = true;
        string kickStr = "";
        GameTool.GameQuitInitDateToLoginView();
        MonoSingleton<PromptManager>.Instance.Show(kickStr);
    }

    private void OnEnable()
    {
        Debuger.LogFormat("GameService Onenable");
    }
}
