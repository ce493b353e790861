/*
 * Relays UGUI click, press and drag callbacks on a sprite to public PointerEvent fields and passes
 * the raw PointerEventData on. It also tracks drag state in one static flag shared by every
 * instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 为Sprite添加UGUI事件监听
/// </summary>
public class SpriteClickListener : MonoBehaviour,IPointerClickHandler ,IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler 
{
    /// <summary>
    /// Static, so a drag on any listener is visible to all; it turns true in OnBeginDrag and false
    /// in OnEndDrag.
    /// </summary>
    public static bool isDrag = false;

    private void OnEnable()
    {
        // Each listener that becomes enabled clears the shared flag, so enabling one during a drag
        // resets it for the others too.
        isDrag = false;
    }

    /// <summary>
    /// 以下交互事件是自定义回调起点位置
    /// </summary>
    public PointerEvent OnSpriteClick;      //点击事件到PointerEvent

    public PointerEvent OnSpriteBeginDrag;
    public PointerEvent OnSpriteEndDrag;
    public PointerEvent OnSpriteDrag;
    public PointerEvent OnSpriteUp;
    public PointerEvent OnSpriteDown;

    public void OnPointerClick(PointerEventData data)
    {
        // When nothing is assigned the field is null and the click is ignored.
        if (OnSpriteClick != null)
        {
            OnSpriteClick.Invoke(data);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp " + this.name);
        if (OnSpriteUp != null)
        {
            OnSpriteUp.Invoke(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debuger.Log("OnPointerDown" + this.name);
        if (OnSpriteDown != null)
        {
            OnSpriteDown.Invoke(eventData);
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debuger.Log("SpriteClickListener onBeginDrag:" + this.name);
        isDrag = true;
        if (OnSpriteBeginDrag != null)
        {
            OnSpriteBeginDrag.Invoke(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnSpriteDrag != null)
        {
            OnSpriteDrag.Invoke(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared before the callback runs, so the handler already sees the drag as finished.
        isDrag = false;
        Debuger.LogFormat("endDrag:{0} name:{1}", eventData.position, name);
        if (OnSpriteEndDrag != null)
        {
            OnSpriteEndDrag.Invoke(eventData);
        }
    }
}
