/*
 * Adds a close button that calls Hide directly, bypassing OnBack, wired only while the view is
 * enabled.
 */
using UnityEngine;
using CoreFramework;
using UnityEngine.UI;

public class UIViewControllerWithCloseBtn : UIViewController{
	public Button closeBtn;

	protected override void OnEnable()
	{
		base.OnEnable();
		AddButtonListener(closeBtn,Hide);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RemoveButtonListener(closeBtn,Hide);
	}
}
