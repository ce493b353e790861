/*
 * Holds app-wide hooks that live for the whole app. Escape presses pop callbacks from a back
 * stack, and when the stack is empty a quit prompt is offered. Callbacks by string name carry
 * platform events: a pay result code becomes a toast and a gallery image name is broadcast as a
 * message. Notice JSON is reduced to its newest timestamp. PlayerPrefs are saved on quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreFramework;
using Configs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class AppMain : MonoSingleton<AppMain>
{
    /// <summary>
    /// Screens push their close actions here. They run in last-in-first-out order.
    /// </summary>
    private Stack<Action> _OnBackStack = new Stack<Action>();
    /// <summary>
    /// Throttles Escape handling; it is built with a 0.5f period.
    /// </summary>
    private CrudeElapsedTimer _KeyTimer = new CrudeElapsedTimer(0.5f);
    private bool isSendTwo = true;
    #region AppMainUse
    public GameService gameService; 
    public bool IsDebuger;

    private void Awake()
    {
        Debuger.LogFormat("AppMain Awake, yoho! current scene: {0}", SceneManager.GetActiveScene().name);
        // Logging through Debuger is switched by the inspector flag before any other startup code
        // in this class runs.
        Debuger.EnableLog = IsDebuger;
    }

    private int result;

    private void GameInit(GameInitMsg msg)
    {

    }
    int GetLatestNoticeTimeStamp(string str)
    {
        Debuger.Log(str);
        LitJson.JsonData jObject = LitJson.JsonMapper.ToObject(str);
        int tempTime = 0;
        // Keeps the largest "timestamp" in the "notice" array. For timestamps 5, 12 and 9 it
        // returns 12. An empty array gives 0, and a non-integer value makes int.Parse throw.
        foreach (LitJson.JsonData data in jObject["notice"])
        {
            if (tempTime < int.Parse(data["timestamp"].ToString()) )
            {
                tempTime = int.Parse(data["timestamp"].ToString());
            }
        }
        return tempTime;
    }
    void AndroidSendUnityToPay(string code)
    {
        // Any code other than the success literal is shown to the user as a toast. The success
        // code is silent.
        if (code != "成功")
        {
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(code, TOAST_TYPE.common);
        }
    }

    IEnumerator ShowMessage(string message, bool send)
    {
        if (send)
        {
            // When send is true, the toast is delayed by one second, and the flag is also passed
            // on to Show.
            yield return new WaitForSeconds(1.0f);
        }
        CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(message, TOAST_TYPE.common, send);
    }
    #endregion
    void Update()
    {
        _KeyTimer.Advance(Time.deltaTime);
        if (Input.GetKey(KeyCode.Escape))
        {
            // OnBack runs only once the timer reports a timeout, and the timer is reset
            // afterwards. A held Escape therefore does not fire every frame.
            if (_KeyTimer.TimeOutCount > 0)
            {
                OnBack();
                _KeyTimer.Reset();
            }
        }
    }

    public void PushOnBack(Action action)
    {
        _OnBackStack.Push(action);
    }

    public void ClearOnBack()
    {
        // Unlike ClearOnBackStack, this invokes every pending action, newest first, while emptying
        // the stack.
        while(_OnBackStack.Count>0)
        {
            Action d = _OnBackStack.Pop();
            if (d != null)
                d();
        }
    }

    public void OnBack()
    {
        if (_OnBackStack.Count > 0)
        {
            Debuger.Log("栈不为空");
            // A null entry is still popped, so that press consumes it and does nothing else.
            Action d = _OnBackStack.Pop();
            if (d != null)
            {
                d();
                return;
            }
        }
        else
        {
            // The first press on an empty stack asks for confirmation. A press while the prompt is
            // already showing quits at once.
            if (!MonoSingleton<PromptManager>.Instance.isShow)
            {
                MonoSingleton<PromptManager>.Instance.Show(
                   "确定退出应用吗",
                   () =>
                   {
                       Application.Quit();
                   },
                   () => { },
                   -1);
            }
            else
            {
                Application.Quit();
            }
            return;
        }
      
    }
    public void ClearOnBackStack()
    {
        _OnBackStack.Clear();
    }

    #region CaptureUI

    public static JumpState jumpState
    {
        get
        {
            // Reads the static int field "jumpState" from Utils.currentActivity on each access and
            // casts it to JumpState.
            return (JumpState)Utils.currentActivity.GetStatic<int>("jumpState");
        }
    }
    
    #endregion

    void ReadyBackToCapture()
    {
    }

    void OnGetPhotoFromGallery(string imagename)
    { 
        Debug.LogFormat("OnGetPhotoFromGallery:  {0}", imagename);
        // Broadcasts the selected image name to any listeners of OnImageSelectMsg.
        CoreFramework.TMessage.Notify(new OnImageSelectMsg() { str = imagename },true);
    }
    
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
    }

    void OnApplicationQuit()
    {
        Debuger.Log("OnApplicationQuit");
        // Writes the pending preference changes to storage before the app exits.
        PlayerPrefs.Save();
    }

}
