/*
 * Show activates the content and registers Hide with AppMain's back handling, and Hide stops
 * coroutines and deactivates the content. The back button is wired only while enabled and calls
 * OnBack, which asks AppMain to handle back only while the view is shown.
 */
using UnityEngine;
using CoreFramework;
using UnityEngine.UI;

public class UIViewController : UIView
{
	public Button backBtn;
    /// <summary>
    /// Show这个界面，推入管理器
    /// </summary>
    public override void Show()
    {
        // Returning early here keeps an already shown view from registering its Hide a second
        // time.
        if(isShow)
        {
            return;
        }
		if (content) {
			content.SetActive(true);
		}
        Debuger.Log("Showname="+transform.name);
        AppMain.Instance.PushOnBack(Hide);
    }
    /// <summary>
    /// Hide这个界面，从界面管理器删除
    /// </summary>
    public override void Hide()
    {
        Debuger.Log("Hidename="+transform.name);
        // Stops any coroutines on this component before the content is hidden.
        StopAllCoroutines();

		if(content)
		{
			content.SetActive(false);
		}
    }
    /// <summary>
    /// 界面突然关掉的时候调用
    /// </summary>
    public virtual void OnBack()
    {
        if(isShow)
        {
            AppMain.Instance.OnBack();
        }
    }

	protected override void OnEnable()
	{
		base.OnEnable();
		AddButtonListener(backBtn,OnBack);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RemoveButtonListener(backBtn,OnBack);
	}
}
