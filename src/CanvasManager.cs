/*
 * Sizes the UI canvas and its scaler's reference resolution from GameTool.UIScreen at Awake. In
 * the Windows editor a coroutine also resizes the scaler every second to follow the game view.
 */
using CoreFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoSingleton<CanvasManager>
{
    public Canvas canvas;
    public CanvasScaler canvasScaler;

    private float BG_SPRITE_WIDTH = 1920f;
    public float canvasScaleRatio
    {
        // The reference width per screen pixel. For example, 1920 / 960 = 2.
        get { return canvasScaler.referenceResolution.x / Screen.width; }
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // The coroutine's first pass runs right away, before SetSizeDelta overwrites it. Its
            // later passes then override SetSizeDelta's value.
            StartCoroutine(UpdateResolution());
        }
        SetSizeDelta(GameTool.UIScreen());
    }

    private void SetSizeDelta(Vector2 screen)
    {
        if (canvas != null)
        {
            canvas.rectTransform().sizeDelta = screen;
            canvasScaler.referenceResolution = screen;
        }
    }

    IEnumerator UpdateResolution()
    {
        if (canvasScaler == null)
        {
            yield break;
        }
        while (true)
        {
            // Keeps the width at 1920 and derives the height from the aspect ratio. For example, a
            // 1080×1920 screen gives 1920 / 0.5625 ≈ 3413.
            canvasScaler.referenceResolution = new Vector2(BG_SPRITE_WIDTH, BG_SPRITE_WIDTH / ((float)Screen.width / (float)Screen.height));
            yield return Utils.Yield.GetYieldForSeconds(1);
        }
    }

    public bool CheckUICanvasInMaxCanvasRect()
    {
        RectTransformUtility.WorldToScreenPoint(CameraManager.Instance._camera, CameraManager.Instance._camera.transform.position);
        return true;
    }
}
