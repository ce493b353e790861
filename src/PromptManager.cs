/*
 * Shows prompts through views drawn from an ObjPool, one current view at a time. The isShow flag
 * tells CameraManager.Update to stop panning while a prompt is up. Awake builds the pool from
 * P_prefab under p_root. The public Show raises this object to last sibling and forwards to the
 * private overload, which takes a pooled view and calls its Show. Hide clears isShow and destroys
 * the current view's GameObject. ShowData bundles prompt arguments, defaulting to timeout -1 and
 * the landscape type.
 */
using LuaFramework;
using static Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PromptManager : MonoSingleton<PromptManager> {
    public GameObject P_prefab;
    public Transform p_root;

    //处理提示队列
    Queue<ShowData> _Queue = new Queue<ShowData>();

    ObjPool<PromptView> p_objPool;
    private ShowData _CurrentShowData;
    private PromptView currentView;
    public bool isShow = false;
    public ResourceManager resourceManager { get { return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager"); } }
    public void Init() {
        
    }
    [Serializable]
    public class ShowData
    {
        public string _str;
        public string _desc;
        public string _tip;
        public Action _ok;
        public Action _cancel;
        public PromptView.TG _tg;
        public float _timeout;
        public PROMPT_TYPE _type;

        public ShowData(string str, string desc, string tip, Action ok = null, Action cancel = null, PromptView.TG tg = null, float timeout = -1, PROMPT_TYPE type = PROMPT_TYPE.landscape)
        {
            _str = str;
            _desc = desc;
            _tip = tip;
            _ok = ok;
            _cancel = cancel;
            _tg = tg;
            _timeout = timeout;
            _type = type;
        }
    }
    private void Start() {
        Init();
    }

    GameObject p_prefab {
        get { return P_prefab; }
    }

    private void Awake() {
        // The null test keeps the pool from being rebuilt if Awake runs again.
        if (p_objPool == null)
            p_objPool = new ObjPool<PromptView>(P_prefab, p_root);
    }

    public void Show(string str, System.Action ok = null, System.Action cancel = null, float timeout = -1, PROMPT_TYPE type = PROMPT_TYPE.landscape, int fontSize = 45, TextAnchor textAlignment = TextAnchor.MiddleCenter) {
        // Last sibling is drawn on top of the other children of the same parent.
        transform.SetAsLastSibling();
        Show(str, "","", ok, cancel, null, timeout, type, fontSize, textAlignment);
        isShow = true;
    }

    /// <summary>
    /// Only str, ok, cancel, timeout, fontSize and textAlignment reach the view.
    /// </summary>
    void Show(string str, string desc, string tip, System.Action ok = null, System.Action cancel = null, PromptView.TG tg = null, float timeout = -1, PROMPT_TYPE type = PROMPT_TYPE.landscape, int fontSize = 45, TextAnchor textAlignment = TextAnchor.MiddleCenter) {
        currentView = GetView(type);
        currentView.Show(str, ok, cancel, timeout, fontSize, textAlignment);
    }

    public void Hide() {
        isShow = false;
        // currentView is not cleared after Destroy. Unity's null check makes this test false once
        // the object is gone.
        if (currentView)
        {
            Destroy(currentView.gameObject);
        }
    }
    /// <summary>
    /// The type argument does not affect which view is returned.
    /// </summary>
    PromptView GetView(PROMPT_TYPE type) {
        return p_objPool.GetElement(false);
    }

    private void OnDestroy() {
        Debuger.Log("PromptManager onDisable");
        // Clears the static singleton reference so that it no longer points at this destroyed
        // manager.
        MonoSingleton<PromptManager>.Instance = null;
    }
}
