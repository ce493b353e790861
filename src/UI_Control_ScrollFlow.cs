using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The pot carousel. Each item's v is its distance from the centre in item slots; its position and
/// scale follow from v. Dragging moves every item; on release the nearest item settles in the centre
/// and MoveEnd reports it.
/// </summary>
public class UI_Control_ScrollFlow : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public float itemWidth = 300;
    public float minScale = 0.6f;
    public List<UI_Control_ScrollFlow_Item> Items = new List<UI_Control_ScrollFlow_Item>();
    public event Action<UI_Control_ScrollFlow_Item> MoveEnd;

    public float GetPosition(float v)
    {
        return v * itemWidth;
    }

    public float GetScale(float v)
    {
        return Mathf.Max(minScale, 1 - Mathf.Abs(v) * (1 - minScale));
    }

    /// <summary>
    /// Takes the items under the carousel (also while it is hidden) and lays them out with the first
    /// one centred.
    /// </summary>
    public void Refresh()
    {
        Items = new List<UI_Control_ScrollFlow_Item>(GetComponentsInChildren<UI_Control_ScrollFlow_Item>(true));
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Init(this);
            Items[i].Drag(i - Items[i].v);
        }
        Settle();
    }

    void Settle()
    {
        if (Items.Count == 0)
        {
            return;
        }
        UI_Control_ScrollFlow_Item nearest = Items[0];
        foreach (var item in Items)
        {
            if (Mathf.Abs(item.v) < Mathf.Abs(nearest.v))
            {
                nearest = item;
            }
        }
        float offset = -nearest.v;
        foreach (var item in Items)
        {
            item.Drag(offset);
        }
        if (MoveEnd != null)
        {
            MoveEnd(nearest);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        foreach (var item in Items)
        {
            item.Drag(eventData.delta.x / itemWidth);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Settle();
    }
}
