/*	
 * 显示item的原始类
 * 可以在编辑器中为View和Item绑定数据，然后通过点击事件获取。
 * @see UIItemCollection
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreFramework;

/// <summary>
/// Stores the object given to UpdateView, and reports clicks or toggle changes on _Selectable to
/// its owning collection as the current selection.
/// </summary>
public class UIItemBase : UIView
{
    /// <summary>
    /// Null until UpdateView runs; the click and toggle handlers and GetData all read it.
    /// </summary>
    object _Data;
    public Selectable _Selectable;

    /// <summary>
    /// Set by the collection in Init, CreateItem or AddItem; OnClickItem, OnToggleItem and OnDrag
    /// dereference it, so they throw on an item with no collection.
    /// </summary>
    [HideInInspector]
    public UIItemCollection _Collection;
    protected override void Start()
    {
        SetOnClickListener();

    }

    protected virtual void Update()
    {
    }
    /**
	 * 更新视图
	 */

    public override void UpdateView(object data)
    {

        this._Data = data;

    }
    /**
	 * 开启/关闭事件通过碰撞体然后触发，在需要开启事件的地方实现OnMouseDown方法
	 */
    public void EnableEvent(bool b)
    {
        Collider[] cols = GetComponentsInChildren<Collider>();
        foreach (Collider c in cols)
        {
            c.enabled = b;
        }
    }
    /**
	 * 	初始化响应点击事件的组件的监听事件
	 */
    private void SetOnClickListener()
    {
        // The as casts choose which event to hook; a Selectable that is neither a Button nor a
        // Toggle gets no listener.
        Button btn = _Selectable as Button;
        if (btn)
        {
            // Clearing first keeps repeated wiring from stacking handlers, but it also drops
            // listeners that other code added at runtime.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // The lambda reads _Data when the click happens, so it sees the latest UpdateView
                // value.
                OnClickItem(_Data);
				// soundOn defaults to 1 when unset, so the sound plays unless the stored value is
				// 0 or below.
				if (PlayerPrefs.GetFloat("soundOn",1)>0) {
					Audio.PlayClickOk();
				}
			});
        }
        Toggle toggle = _Selectable as Toggle;
        if (toggle)
        {
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener((bool b) =>
            {
                // This fires on both on and off, and OnToggleItem ignores b, so switching off also
                // selects this item.
                OnToggleItem(b, _Data);
            });
        }
    }
    /**
	 * 为Toggle类型的组件响应点击事件
	 */
    public void OnToggleItem(bool v, object data)
    {
        _Collection._CurrentSelect = this;
    }
    /**
	 * 当前点击的Item
	 */
    public void OnClickItem(object data)
    {
        _Collection._CurrentSelect = this;
    }
    public void OnDrag(Vector2 delta)
    {
        // The collection passes this to SendMessage on its own GameObject.
        _Collection.Drag(delta);
    }
    /**
	 * 获得绑定的数据 
	 */
    public object GetData()
    {
        return _Data;
    }
}
