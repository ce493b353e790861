/*
 * Shows a "current / total" label on a Text found on this object or a child; Init stores the total
 * and SetPage shows a zero-based index as one-based.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemCollectionPageFoot : MonoBehaviour {
	
	private Text _DefaultLabel;
	
	protected int _Total;
	protected int _Current;

	void Awake()
	{
		_DefaultLabel = GetComponent<Text>();
		if (_DefaultLabel == null)
		{
			_DefaultLabel = GetComponentInChildren<Text>();
		}
	}
	public virtual void Init(int total)
	{
		this._Total = total;
	}
	public virtual void SetPage(int cur)
	{
		this._Current = cur;
		if (_DefaultLabel != null)
		{
			int index = _Current+1;
			// With a total of 0 the label reads "0 / 0"; with index 2 of 5 it reads "3 / 5".
			if (_Total == 0)
			{
				index = 0;
			}
			_DefaultLabel.text = string.Format("{0} / {1}",index,_Total);
		}
	}
}
