/*	
 * 显示一个时间轴，需要滚动代入的情况
 * 依赖UnityEngine.UI.GridLayoutGroup组件
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;
using CoreFramework;

[RequireComponent(typeof(GridLayoutGroup))]
public class UIItemCollection : UIView
{
	public EORIENTATION _Orientation;
	/// <summary>
	/// Init calls Add on this list during Awake, so the list must already exist by then.
	/// </summary>
	public List<UIItemBase> _Items;
	/**
	 * 控制GridLayout群组的中心点
	 */
	protected UICenterOnChild _Center;

	/// <summary>
	/// Set through SetOnCenterCallback; OnCenterChange calls it after the page foot is updated.
	/// </summary>
	private UICenterOnChild.OnCenterCallback _CenterChangeCallback;

	/**
	 * 用于复制Item添加到GridLayout中，复制之后并且禁用此对象
	 */
	public UIItemBase _ItemsTemplate;
	/**
	 * 设置当前选择那一个Item
	 */
	public UIItemBase _CurrentSelect;

	/**
	 * 页脚数字显示
	 */
	public UIItemCollectionPageFoot _PageFoot;

	/// <summary>
	/// Assigned in Start, and ResetSize reads it, so ResetSize must not run before Start.
	/// </summary>
	private GridLayoutGroup _Grid;

	protected override void Awake()
	{
		base.Awake();
		// Init passes true, so inactive children count as well; a template placed under this
		// object is added to _Items too.
		Init();
		if (_ItemsTemplate != null)
			_ItemsTemplate.gameObject.SetActive(false);
		_Center = GetFirstComponentInChildren<UICenterOnChild>();
		if (_Center != null)
		{
			// Assigning replaces any earlier onCenter handler instead of adding to it.
			_Center.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterChange);
		}
		if (_PageFoot == null)
		{
			_PageFoot = GetFirstComponentInChildren<UIItemCollectionPageFoot>();
		}
	}
	protected override void Start()
	{
		base.Start();
		_Grid = gameObject.GetComponent<GridLayoutGroup>();
		RectTransform _CollectionRect = gameObject.GetComponent<RectTransform>();
		// Unlike Awake, Start does not check for null, so a missing template throws here.
		RectTransform itemRect = _ItemsTemplate.gameObject.GetComponent<RectTransform>();
        if (_Orientation == EORIENTATION.horizental)
        {
            // One side comes from the template and the other from the collection; for example, a
            // horizontal layout with a 200-wide template and a 300-high collection gives 200x300
            // cells.
            _Grid.cellSize = new Vector2(itemRect.sizeDelta.x, _CollectionRect.rect.height);
        }
		else if (_Orientation == EORIENTATION.vertical)
		{
			_Grid.cellSize = new Vector2(_CollectionRect.rect.width, itemRect.sizeDelta.y);
		}
	}
	private void Init()
	{
		foreach (UIItemBase item in GetComponentsInChildren<UIItemBase>(true))
		{
			item._Collection = this;
			_Items.Add(item);
		}
	}
	/**
	 * 重置Collection的长度
	 */
	public void ResetSize()
	{
		int count = _Items.Count;
		RectTransform rect = GetComponent<RectTransform>();
		if (_Orientation == EORIENTATION.horizental)
		{
			// For 3 cells 200 wide with spacing 10, the width is (200+10)*3-10 = 620, because
			// there is no gap after the last cell.
			float width = (_Grid.cellSize.x + _Grid.spacing.x) * (count) - _Grid.spacing.x;
			rect.sizeDelta = new Vector2(width, rect.rect.height);
		}
		else if (_Orientation == EORIENTATION.vertical)
		{
			float height = (_Grid.cellSize.y + _Grid.spacing.y) * (count) - _Grid.spacing.y;
			rect.sizeDelta = new Vector2(rect.rect.width, height);
		}
	}
	public void SetOnCenterCallback(UICenterOnChild.OnCenterCallback cb)
	{
		_CenterChangeCallback = cb;
	}
	public void InitFootPage()
	{
		if (_PageFoot != null)
		{
			_PageFoot.Init(_Items.Count);
			// The total must be stored before SetFootPage formats the label.
			SetFootPage();
		}
	}
	/**
	 *  滚动时页脚显示当前在第几页
	 */
	private void SetFootPage()
	{
		if (_PageFoot != null)
		{
			if (_Center == null)
			{
				int index = 0;
				_PageFoot.SetPage(index);
				return;
			}
			if (_Center.centeredObject)
			{
				UIItemBase item = _Center.centeredObject.GetComponent<UIItemBase>();
				// This overwrites the selection even when the centred object has no UIItemBase,
				// which leaves it null and the foot unchanged.
				_CurrentSelect = item;
				if (item)
				{
					// An item that is not in _Items gives -1, and the foot then shows "0 / total".
					int pageNumber = _Items.IndexOf(item);
					_PageFoot.SetPage(pageNumber);
					return;
				}
			}
			else
			{
				int pageNumber = 0;
				_PageFoot.SetPage(pageNumber);
			}
		}
	}
	/**
	 * 当前中心点对象发生改变
	 */
	private void OnCenterChange(GameObject centerObj)
	{
		SetFootPage();
		if (_CenterChangeCallback != null)
			_CenterChangeCallback(centerObj);
	}
	public UICenterOnChild GetCenter()
	{
		return _Center;
	}
	public GameObject GetCenterObject()
	{
		if (_Center != null)
		{
			return _Center.centeredObject;
		}
		return null;
	}
	public int GetCount()
	{
		return _Items.Count;
	}
	public void SetItems(List<UIItemBase> items)
	{
		// This keeps the caller's list as is; unlike AddItem, it does not assign _Collection on
		// the items.
		_Items = items;
	}
	public void ClearItems()
	{
		foreach (UIItemBase item in _Items)
		{
			// DestroyImmediate removes each object at once instead of at the end of the frame, so
			// later code in the same frame sees them gone.
			GameObject.DestroyImmediate(item.gameObject);
		}
		_Items.Clear();
	}
	public UIItemBase GetItem(int index)
	{
		if (index >= 0 && index < _Items.Count)
			return _Items[index];
		return null;
	}
	public virtual T CreateItem<T>() where T : UIItemBase
	{
		// The template is hidden in Awake, so each clone has to be activated.
		GameObject item = GameObject.Instantiate(_ItemsTemplate.gameObject);
		item.SetActive(true);
		SetTransformZero(item, this.gameObject);
		// The template must carry a T component; otherwise result is null and the next line
		// throws.
		T result = item.GetComponent<T>();
		result._Collection = this;
		_Items.Add(result);
		return result;
	}
	public virtual List<UIItemBase> CreateItems<T>(int count) where T : UIItemBase
	{
		for (int i = 0; i < count; i++)
		{
			CreateItem<T>();
		}
		// Returns the live _Items list, including any items that existed before this call.
		return _Items;
	}
	public virtual void AddItem(UIItemBase item)
	{
		item._Collection = this;
		_Items.Add(item);
	}
	public UIItemBase GetSelectItem()
	{
		if (_CurrentSelect != null)
			return _CurrentSelect;
		// When nothing is selected, the first item counts as the selection; an empty collection
		// gives null.
		if (_Items.Count > 0)
		{
			return _Items[0];
		}
		return null;
	}
	public object GetSeletData()
	{
		UIItemBase item = GetSelectItem();
		if (item)
		{
			return item.GetData();
		}
		return null;
	}
	public void Drag(Vector2 delta)
	{
		// Only components on this GameObject receive the message, and DontRequireReceiver avoids
		// an error when none handles it.
		SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Holds only the callback and the currently centred object; the collection reads
	/// centeredObject and assigns onCenter.
	/// </summary>
	public class UICenterOnChild : MonoBehaviour
	{
		public delegate void OnCenterCallback(GameObject go);
		public OnCenterCallback onCenter;
		public GameObject centeredObject;
	}
	/// <summary>
	/// Start and ResetSize only handle these two values.
	/// </summary>
	public enum EORIENTATION
	{
		vertical,
		horizental
	}
}
