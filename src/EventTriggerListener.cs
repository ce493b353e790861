/*
 * Bridges UGUI pointer and selection events on one GameObject to plain delegate fields, so other
 * code can react to them without writing its own handler class. Get fetches or attaches the
 * component, callers assign the on* delegates, and the EventSystem then calls the matching
 * interface method, which forwards the owning GameObject rather than the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour
    , IPointerClickHandler
    , IPointerDownHandler
    , IPointerEnterHandler
    , IPointerExitHandler
    , IPointerUpHandler
    , ISelectHandler
    , IUpdateSelectedHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public VoidDelegate onDown;

    public VoidDelegate onEnter;

    public VoidDelegate onExit;

    public VoidDelegate onUp;

    public VoidDelegate onSelect;

    public VoidDelegate onUpdateSelect;

    /// <summary>
    /// Reuses an existing listener, so repeated calls for one GameObject share a single component
    /// and its delegates.
    /// </summary>
    static public new EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)  
    {
        // Handlers receive only the GameObject, so pointer position and button are not passed on.
        if (onClick != null) onClick(gameObject);
    }
    public void OnPointerDown(PointerEventData eventData) 
    { 
        if (onDown != null) onDown(gameObject);
    }
    public void OnPointerEnter(PointerEventData eventData) 
    {
        if (onEnter != null) onEnter(gameObject);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }
    public void OnPointerUp(PointerEventData eventData) 
    {
        if (onUp != null) onUp(gameObject);
    }
    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }
    public void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }

}
