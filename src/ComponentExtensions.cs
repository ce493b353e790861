/*
 * Adds extension helpers for Unity components: one returns a component's transform as a
 * RectTransform, one remaps a float linearly between ranges, and one returns a supplied object or
 * falls back to GetComponent.
 */
using UnityEngine;
/// <summary>
/// 组件扩展类
/// </summary>
public static class ComponentExtensions
{

    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }

    /// <summary>
    /// Maps value linearly from [from1,to1] to [from2,to2], e.g. 5 in [0,10] to [0,100] gives 50;
    /// equal from1 and to1 divide by zero, giving infinity or NaN.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return  (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

        /// <summary>
        /// MonoBehaviour通过反射动态获取component
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mono">反射获取</param>
        /// <param name="o">当赋值时将不进行反射获取</param>
        /// <returns></returns>
        public static T GetSelfComponent<T>(this MonoBehaviour mono, object o)
    {
        // A non-null o is returned as given, and a wrong type makes the cast throw.
        if (o == null)
            o = mono.GetComponent<T>();
        return (T)o;
    }

   

}
