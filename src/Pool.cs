using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool by prefab name: Get takes a recycled copy or instantiates the prefab of that name from
/// Resources; Recycle deactivates an object and keeps it under the pool for the next Get, unless it
/// lost a part of its prefab (a child taken out, like the hand's released pork): that one is destroyed.
/// </summary>
public class Pool : MonoBehaviour
{
    static Pool instance;
    static readonly Dictionary<string, Stack<GameObject>> recycled = new Dictionary<string, Stack<GameObject>>();

    void Awake()
    {
        instance = this;
        recycled.Clear();
    }

    public static GameObject Get(string name, Transform parent)
    {
        Stack<GameObject> stack;
        GameObject go = null;
        while (go == null && recycled.TryGetValue(name, out stack) && stack.Count > 0)
        {
            go = stack.Pop();
        }
        if (go == null)
        {
            go = (GameObject)Instantiate(Resources.Load(name, typeof(GameObject)), parent, false);
            go.name = name;
        }
        else
        {
            go.transform.SetParent(parent, false);
            go.SetActive(true);
        }
        return go;
    }

    public static GameObject Get(string name, Transform parent, Vector3 localPosition, Quaternion rotation, Vector3 localScale)
    {
        GameObject go = Get(name, parent);
        go.transform.localPosition = localPosition;
        go.transform.localRotation = rotation;
        go.transform.localScale = localScale;
        return go;
    }

    public static void Recycle(GameObject go)
    {
        Stack<GameObject> stack;
        if (!recycled.TryGetValue(go.name, out stack))
        {
            recycled[go.name] = stack = new Stack<GameObject>();
        }
        if (stack.Contains(go))
        {
            return;
        }
        GameObject prefab = (GameObject)Resources.Load(go.name, typeof(GameObject));
        if (prefab != null && prefab.transform.childCount > go.transform.childCount)
        {
            Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(instance == null ? null : instance.transform, false);
        stack.Push(go);
    }
}
