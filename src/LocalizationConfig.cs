using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Strings by name from the "localization" resource (a JSON object); an unknown name reads as itself.
/// </summary>
public class LocalizationConfig
{
    static LocalizationConfig _instance;
    readonly Dictionary<string, string> strings = new Dictionary<string, string>();

    public static LocalizationConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationConfig();
                JsonData json = JsonMapper.ToObject(Resources.Load("localization").ToString());
                foreach (string key in json.Keys)
                {
                    _instance.strings[key] = json[key].ToString();
                }
            }
            return _instance;
        }
    }

    public string GetStringByName(string name)
    {
        string value;
        return strings.TryGetValue(name, out value) ? value : name;
    }
}
