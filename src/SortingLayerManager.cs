/*
 * Numbers the Renderers of the listed elements in list order on one sorting layer, starting at
 * order and adding step after each one. An element with its own SortingLayerManager numbers its
 * own list and continues the count. UpdateOrders returns the next free order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortingLayerManager : MonoBehaviour
{
    public List<GameObject> elements = new List<GameObject>();
    public int step = 1;
    public bool autoUpdate;
    public string layer;
    public int order;


    // Use this for initialization
    void Start()
    {
        if (autoUpdate) UpdateOrders(layer, order);
    }

    public int UpdateOrders(string layer, int order)
    {
        if (string.IsNullOrEmpty(layer)) layer = "Default";
        foreach (GameObject o in elements)
        {
            var manager = o.GetComponent<SortingLayerManager>();
            // Nested managers use their own step. With order 10 and step 1, for elements A
            // (renderer), B (manager with two renderers) and C, A gets 10, B's get 11 and 12, C
            // gets 13, and 14 is returned. The gameObject check stops a manager from recursing
            // into itself.
            if (manager != null && o != gameObject)
                order = manager.UpdateOrders(layer, order);
            else
            {
                var r = o.GetComponent<Renderer>();
                if (r != null)
                {
                    r.sortingLayerName = layer;
                    r.sortingOrder = order;
                    order += step;

                }
            }
        }
        return order;
    }

    public void AddElements(params GameObject[] objects)
    {
        foreach (var o in objects)
        {
            AddElement(o);
        }
    }

    public void AddElement(GameObject element)
    {
        elements.Add(element);
    }

    public void Clear()
    {
        elements.Clear();
    }
}
