/*
 * Shows one text toast at a time, taken from an object pool that Awake builds from the assigned
 * prefabs, so Awake must run before any Show. ShowFormat, ShowLocalizedText and ShowCopy all turn
 * their input into a string and pass it to Show. ShowCopy first calls onClickCopy on
 * Utils.currentActivity. IsShow gates Show until Hide clears it.
 */
using UnityEngine;
using CoreFramework;
using static Utils;
using System.Collections.Generic;
using LitJson;

public class ToastManager : UIViewSingleton<ToastManager>
{
    public GameObject landscapePrefab;
    public GameObject CopyPrefab;

    private ObjPool<ToastView> l_objPool;


    public Dictionary<int, int> _dicLand;

    private ObjPool<CopyView> c_objPool;

    private ToastView currentToastView;

    /// <summary>
    /// Set by Show and cleared only by Hide; while true, new messages are dropped, not queued.
    /// </summary>
    public bool IsShow = false;

    private CopyView copyView;

    protected override void Awake()
    {
        _dicLand = new Dictionary<int, int>();

        _instance = this;
        l_objPool = new ObjPool<ToastView>(landscapePrefab, this.transform);
        c_objPool = new ObjPool<CopyView>(CopyPrefab, this.transform);
    }
    public void Show(string str, TOAST_TYPE type = TOAST_TYPE.common, bool isSend = false)
    {
        if (IsShow) {
            return;
        }
        // Moves this manager to the end of its siblings so the toast draws above sibling UI.
        transform.SetAsLastSibling();
        currentToastView = l_objPool.GetElement();
        currentToastView.Show(str, type, isSend);
        IsShow = true;
    }


    public void ShowCopy(string copy_str)
    {
        Utils.currentActivity.Call("onClickCopy", copy_str);
        Show("复制成功");
    }



    public void LandBubbleShow(int landIndex)
    {
    }

    public void Hide()
    {
        if (currentToastView)
        {
            // The view object is destroyed rather than returned to the pool, and the next toast
            // may show.
            Destroy(currentToastView.gameObject);
            IsShow = false;
        }
    }

    public void ShowFormat(string format, params object[] args)
    {
        // If the arguments do not match the format's placeholders, string.Format throws before any
        // toast appears.
        Show(string.Format(format, args));
    }

    public void ShowLocalizedText(string localizedKey)
    {
        Show(LocalizationConfig.Instance.GetStringByName(localizedKey));
    }
}
