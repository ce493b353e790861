/*
 * Lets a Transform call SetActive and AddComponent, both passed on to its GameObject.
 */
using UnityEngine;

public static class UnityTransformExtension
{
    public static void SetActive(this Transform transform, bool active)
    {
        transform.gameObject.SetActive(active);
    }

    public static T AddComponent<T>(this Transform transform) where T : Component
    {
        return transform.gameObject.AddComponent<T>();
    }
}
