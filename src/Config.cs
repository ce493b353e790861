/*
 * A serializable pair of key and value strings with no behavior.
 */
using System;
using UnityEngine;
using LuaFramework;

[Serializable]
public class Config
{

    public string key;
    public string value;

}
