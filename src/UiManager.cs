/*
 * Shows the login panel as soon as the manager wakes, and loads a comma-separated word list into
 * ResMgr in the background. The login panel is built by LoadPrefab: it instantiates the asset from
 * the resource manager, then RestTransform parents it under basicView, resets its pose and
 * registers its UIView with the ViewManager. UI objects registered with the list flag set are kept
 * in List_UiObj so that DeleteUIObj can destroy them together. While enabled, ShowLoginMsg
 * messages are routed to LoginView, but the guard there lets only one login panel exist.
 */
using UnityEngine;
using System.IO;
using LuaFramework;
using CoreFramework;
using System.Collections;
using System.Collections.Generic;

public class UiManager : MonoSingleton<UiManager>
{
    LoginView _loginView;

    List<GameObject> list_UiObj;

    /// <summary>
    /// Created on first access, so callers never see null; the login panel is kept out of it, so
    /// DeleteUIObj never destroys it.
    /// </summary>
    public List<GameObject> List_UiObj
    {
        get
        {
            if (list_UiObj == null)
            {
                list_UiObj = new List<GameObject>();
            }
            return list_UiObj;
        }
    }

    /// <summary>
    /// 指定ui视图的父物体Transform
    /// </summary>
    public Transform specific;
    /// <summary>
    /// ui的父物体
    /// </summary>
    public Transform GlobalView;

    /// <summary>
    /// 加载登录界面
    /// </summary>
    public Transform basicView;

    /// <summary>
    /// Canvas_overlay 置于顶层ui最好不要挂载组件
    /// </summary>
    public Transform Canvas_overlay;

    public Transform worldObjs;
    public Transform worldBtnObj;
    /// <summary>
    /// Runs before OnEnable subscribes, so this first call builds the panel with a null message;
    /// later ShowLoginMsg messages return early because _loginView is already set.
    /// </summary>
    void Awake()
    {
        this.LoginView(null);
        StartCoroutine(LoadWWW());
    }

    IEnumerator LoadWWW()
    {
        string filePath = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "file:///" + Util.DataPath + "GameData/SensitiveWords1" + ".txt";
        }
        else
        {
            filePath = Util.DataPath + "GameData/SensitiveWords1" + ".txt";
        }
        // File.Exists is only logged as a diagnostic; the load is attempted either way.
        Debuger.LogFormat("Sensi file path : {0} exist:{1}", filePath,File.Exists(filePath));
        WWW ww = new WWW(filePath);
        yield return ww;
        if (string.IsNullOrEmpty(ww.error))
        {
            Debuger.Log(ww.text);
            // String.Split keeps empty entries, so "a,,b" yields three words, one of them empty;
            // on error ResMgr keeps whatever it held before.
            MonoSingleton<ResMgr>.Instance.SentiWords = ww.text.Split(',');
        }
        else
        {
            Debuger.Log("www null");
        }
        ww.Dispose();
    }

    public LuaFramework.ResourceManager resourceManager
    {
        get
        {
            // Looked up through AppFacade on every access, not cached.
            return AppFacade.Instance.GetManager<LuaFramework.ResourceManager>("ResourceManager");
        }
    }

    /// <summary>
    /// The local pose is reset so the view sits at the parent origin; sizeDelta is zeroed only
    /// under the three root containers. SetAsLastSibling puts the view last among its siblings, so
    /// it draws on top of them. The UIView is added to the ViewManager collection even when
    /// isaddList is false.
    /// </summary>
    private void RestTransform(Transform obj, Transform Parent, bool isaddList = true)
    {
        obj.parent = Parent;
        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        if (Parent == GlobalView || Parent == basicView || Parent == Canvas_overlay)
        {
            obj.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
        }
        obj.localEulerAngles = Vector3.zero;
        obj.localScale = Vector3.one;
        obj.SetAsLastSibling();
        if (isaddList)
        {
            List_UiObj.Add(obj.gameObject);
        }
        viewManager._Collection.Add(obj.GetComponent<UIView>());
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so GetComponent on the same entry still
    /// finds the UIView to remove; entries that are already destroyed compare equal to null and are
    /// skipped.
    /// </summary>
    public void DeleteUIObj()
    {
        for (int i = 0; i < List_UiObj.Count; i++)
        {
            if (List_UiObj[i] != null)
            {
                GameObject.Destroy(List_UiObj[i]);
                viewManager._Collection.Remove(List_UiObj[i].GetComponent<UIView>());
                List_UiObj[i] = null;
            }
        }
        List_UiObj.Clear();
    }

    ViewManager _viewManager;

    /// <summary>
    /// ui视图管理类
    /// </summary>
    public ViewManager viewManager//ui视图管理类
    {
        get
        {
            if (_viewManager == null)
            {
                // Cached after the first lookup; the ViewManager must sit on this same GameObject.
                _viewManager = transform.GetComponent<ViewManager>();
            }
            return _viewManager;
        }
    }

    /// <summary>
    /// 加载prefab；
    /// </summary>
    /// <param name="obj"></param>
    void LoadPrefab(string obj)
    {
        // Only "LoginView" is handled; any other name does nothing.
        switch (obj)
        {
            case "LoginView":
                _loginView = GameObject.Instantiate(resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "LoginView")).GetComponent<LoginView>();
                // Passing false keeps the login panel out of List_UiObj, so DeleteUIObj leaves it
                // alone.
                RestTransform(_loginView.transform, basicView, false);
                return;
        }
    }

    /// <summary>
    /// 加载登录界面
    /// </summary>
    /// <param name="msg"></param>
    void LoginView(ShowLoginMsg msg)
    {
        // The guard keeps the login panel a single instance, so messages after the first one never
        // call Show again.
        if (_loginView != null)
        {
            return;
        }
        LoadPrefab("LoginView");
        _loginView.Show(msg);
    }

    //消息监听
    private void OnEnable()
    {
        // This subscription is paired with the removal in OnDisable, so no messages arrive while
        // the component is disabled.
        TMessage.AddListener<ShowLoginMsg>(LoginView);
    }

    private void OnDisable()
    {
        TMessage.RemoveListener<ShowLoginMsg>(LoginView);
    }
}
