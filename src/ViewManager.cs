using System;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using Debugger = Debuger;

/// <summary>
/// The root UI collection. Awake stores itself in the static instance and adds each child UIView to
/// _Collection once. While enabled it reacts to TMessage events. A login message shows view 0, a
/// main-view message shows view 1, and GameInitMsg runs InitUi on every collected view, deferred
/// with Invoke. CheckAnyFunctionPanelOpen reports whether any collected view has isShow set.
/// </summary>
public class ViewManager : UIViewCollection
{
    public static ViewManager instance;


    protected override void Awake()
    {
        Debugger.Log("分辨率=" + GameTool.UIScreen());
        // The last ViewManager to wake up overwrites instance.
        instance = this;

        Array.ForEach(GetComponentsInChildren<UIView>(), vc =>
        {
            if (!_Collection.Contains(vc))
                _Collection.Add(vc);
        });

    }

    public void InitUi(GameInitMsg msg)
    {
        // A zero-delay Invoke defers init rather than running it inside the message dispatch.
        Invoke("init", 0);
    }

    private void init()
    {
        _Collection.ForEach(x => x.InitUi());
    }

    void SetSizeDelta(Vector2 screen)
    {

        foreach (var tran in this.transform)
        {
            var rect = tran as RectTransform;
            rect.sizeDelta = screen;
        }
    }

    protected override void OnEnable()
    {
        TMessage.AddListener<ShowLoginViewMsg>(ShowLogin);
        TMessage.AddListener<ShowMainViewMsg>(ShowMainView);
        TMessage.AddListener<GameInitMsg>(InitUi);
    }


    protected override void OnDisable()
    {
        TMessage.RemoveListener<ShowLoginViewMsg>(ShowLogin);
        TMessage.RemoveListener<ShowMainViewMsg>(ShowMainView);
        TMessage.RemoveListener<GameInitMsg>(InitUi);
    }

    void ShowLogin(ShowLoginViewMsg msg)
    {
        this.ShowOneView(0);
    }

    void ShowMainView(ShowMainViewMsg msg)
    {
        Debugger.LogFormat("showMainView");
        this.ShowOneView(1);

    }

    public void HideAllFunctionPanel()
    {
        Debugger.Log("HideAllFunctionPanel");
        // Passing null is fine because ShowMainView never reads its message.
        ShowMainView(null);
    }

    public bool CheckAnyFunctionPanelOpen()
    {
        bool ret = false;
        // Every collected view counts, including the login and main views.
        foreach (var view in _Collection)
        {
            if (view.isShow)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }
}
