/*
 * Shows a toast that resets its position and colours and then runs a timed coroutine. After one
 * frame the background is sized around the title. The toast holds for about 2.5 s, fades both over
 * 1 s, deactivates itself and clears ToastManager.Instance.IsShow. The close button ends it at
 * once the same way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CoreFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToastView : UIView
{
    public Text mTitle;
    public Image bgImg;
    public Button btn_close;

    private RectTransform _rt;
    private Tweener tweener;

    /// <summary>
    /// The RectTransform is looked up on first use and cached in _rt.
    /// </summary>
    private RectTransform rt
    {
        get
        {
            if (!_rt)
                _rt = transform as RectTransform;
            return _rt;
        }
    }

    private Camera landScapeCam
    {
        get
        {
            return Camera.main;
        }
    }

    private Camera protraitCam
    {
        get
        {
            return GameObject.FindWithTag("perspectCam").GetComponent<Camera>();
        }
    }

    public void Show(string str, TOAST_TYPE toastType = TOAST_TYPE.common, bool isSend = false)
    {
        rt.anchoredPosition = new Vector2(0, 0);
        mTitle.text = str;
        mTitle.color = Color.white;
        // Colours are reset because the previous toast faded both to alpha 0.
        bgImg.color = new Color(1, 1, 1, 0.7f);

        StartCoroutine(ShowAnim(str, toastType, isSend));
    }

    private IEnumerator ShowAnim(string str, TOAST_TYPE type, bool send)
    {
        // One frame passes before the title's size is read for the background.
        yield return null;

        bgImg.rectTransform.anchoredPosition = mTitle.rectTransform.anchoredPosition + new Vector2(0, -5);
        // The background is the title size plus 300 by 40, for example 700 by 100 for a 400 by 60
        // title, set 5 units below it.
        bgImg.rectTransform.sizeDelta = mTitle.rectTransform.sizeDelta + new Vector2(300, 40);

        yield return new WaitForSeconds(0.5f);

        Vector3 targetY = Vector3.zero;
        if (type == TOAST_TYPE.common)
        {
            if (!send)
            {
                targetY = new Vector3(Screen.width / 2, Screen.height * 0.3f, 10);
            }
            else
            {
                targetY = new Vector3(Screen.width / 2, Screen.height * 0.2f, 10);
            }
            Debuger.Log("vtr3=" + targetY);
        }
        else
        {
            targetY = new Vector3(0, 2300, 0);
            Debuger.Log("vtr31=" + targetY);
        }

        Debuger.LogFormat("ScreenWid:{0} ScreenHieght:{1}  targetY:{2} ", Screen.width, Screen.height, targetY);

        // The fade tweens run for a second before the object is deactivated.
        yield return new WaitForSeconds(2f);
        bgImg.DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetEase(Ease.InQuad);
        mTitle.DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetEase(Ease.InQuad);
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);

        ToastManager.Instance.IsShow = false;
    }

    /// <summary>
    /// Deactivating the object also stops any running ShowAnim coroutine.
    /// </summary>
    private void CloseClick()
    {
        gameObject.SetActive(false);
        ToastManager.Instance.IsShow = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btn_close, CloseClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // tweener is never assigned in this class.
        tweener.Complete(true);
        RemoveButtonListener(btn_close, CloseClick);
    }
}
