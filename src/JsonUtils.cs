/*
 * Turns JSON text into typed objects: LitJson parses generic trees and numbers, Unity's
 * JsonUtility fills the target types, and each parsed element is handed to a caller-supplied
 * callback.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class JsonUtils
{
    static JsonData ParseJsonObjectToDic(string json)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(json);
            return jd;
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("JsonToDic Error:{0}", e.Message);
        }
        return null;
    }

    /// <summary>
    /// Strips the outer brackets and splits on the literal "},{", so items must be objects
    /// separated by exactly that text; "[{a},{b}]" yields "{a}" and "{b}", while "[]" returns null.
    /// </summary>
    public static List<string> ParseToArray(string json)
    {
        if (json.Equals("[]"))
            return null;
        List<string> list = new List<string>();
        json = json.Remove(0, 1);
        json = json.Remove(json.Length - 1, 1);

        while (true)
        {
            int index = json.IndexOf("},{");
            if (index == -1)
                break;
            list.Add(json.Substring(0, index + 1));
            json = json.Remove(0, index + 2);
        }
        list.Add(json);
        return list;
    }

    public static int ParseJsonToInt(JsonData jd) {
        // A null JsonData counts as 0; any other value goes through ToString and int.Parse.
        if (jd == null)
            return 0;
        return int.Parse(jd.ToString());
    }
    public static float ParseJsonToFloat(JsonData jd) {
        if (jd == null)
            return 0;
        return float.Parse(jd.ToString());
    }
    public static long ParseJsonToLong(JsonData jd) {
        if (jd == null)
            return 0;
        return long.Parse(jd.ToString());
    }
    public static T ParseJsonToObject<T>(JsonData jd)
    {
        // Re-serializes the LitJson tree to text so that JsonUtility can fill T.
        return JsonUtility.FromJson<T>(jd.ToJson());
    }

    public static void ParseJsonToInfoArray<T>(string json, Action<T> action)
    {
        if (json.IsNullOrEmpty())
            return;
        List<string> jobj = ParseToArray(json);
        if (null == jobj)
            return;
        //API层面的 有固定的 Name value  键值对
        foreach (string j in jobj)
        {
            T info = JsonUtility.FromJson<T>(j);
            action(info);
        }
    }

    public static void ParseJsonObjectToInfoArray<T>(string json, Action<T> action)
    {
        if (json.IsNullOrEmpty())
            return;
        JsonData jd = ParseJsonObjectToDic(json);
        if (jd == null)
            return;
        // Each top-level value of the object, not its key, becomes one T.
        foreach (string key in jd.Keys)
        {
            var curJd = jd[key];
            T info = JsonUtility.FromJson<T>(curJd.ToJson());
            action(info);
        }
    }

}
