using System.Collections.Generic;

public static class CollectionExtensions
{
    /// <summary>
    /// The item offset steps after index, wrapping around: 2 + 1 in a list of 3 gives item 0.
    /// </summary>
    public static T GetLoop<T>(this List<T> list, int index, int offset)
    {
        return list[(index + offset) % list.Count];
    }

    /// <summary>
    /// Removes null entries, destroyed Unity objects included.
    /// </summary>
    public static void ClearNull<T>(this List<T> list) where T : UnityEngine.Object
    {
        list.RemoveAll(item => item == null);
    }

    public static string ListToString<T>(this List<T> list, string separator)
    {
        return string.Join(separator, list);
    }

    public static V ValueOrDefault<K, V>(this Dictionary<K, V> dictionary, K key, V defaultValue)
    {
        V value;
        return dictionary.TryGetValue(key, out value) ? value : defaultValue;
    }
}
