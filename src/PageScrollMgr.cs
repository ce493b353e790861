/*
 * Drives the left and right page buttons for a PageScrollView. Enabling wires the buttons to the
 * view's BtnLeftGo and BtnRightGo, and disabling unwires them. Show sets both buttons' visibility
 * from showPageNavBtns and then starts a loop that checks the view every 0.2 seconds. That loop
 * hides the left button on the first page and the right button on the last page. When subclasses
 * turn showPageNavBtns off, the loop keeps both buttons hidden.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using static Utils;

public class PageScrollMgr : UIViewController
{
    public PageScrollView pageScrollView;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject prefab;
    public Transform itemRoot;
    /// <summary>
    /// Set to true when the refresh loop starts; nothing shown here clears it.
    /// </summary>
    protected bool refreshLeftRightBtnRunning;

    protected virtual bool showPageNavBtns
    {
        get { return true; }
    }

    public override void Show()
    {
        leftBtn.gameObject.SetActive(showPageNavBtns);
        rightBtn.gameObject.SetActive(showPageNavBtns);

        // Each Show starts another copy of this endless loop, which runs until Unity stops it, for
        // example when the GameObject is deactivated.
        StartCoroutine(RefreshLeftRightBtn());
        base.Show();
    }

    protected IEnumerator RefreshLeftRightBtn()
    {
        refreshLeftRightBtnRunning = true;
        while (true)
        {
            yield return Yield.GetYieldForSeconds(0.2f);
            if (showPageNavBtns)
            {
                if (pageScrollView.currPage == 0)
                {
                    leftBtn.gameObject.SetActive(false);
                }
                else
                {
                    leftBtn.gameObject.SetActive(true);
                }
                // With a single page, currPage 0 equals pageCount - 1, so both buttons are hidden.
                if (pageScrollView.currPage == pageScrollView.pageCount - 1)
                {
                    rightBtn.gameObject.SetActive(false);
                }
                else
                {
                    rightBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                // When both buttons are already hidden, the frame's work is skipped.
                if (!leftBtn.gameObject.activeSelf && !rightBtn.gameObject.activeSelf)
                {
                    continue;
                }
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(false);
            }

        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
        RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
    }
}
