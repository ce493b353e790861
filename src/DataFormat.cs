/*
 * Serializable shapes for JSON replies: a code/message/data envelope and a token/id payload.
 */
using System;
using LitJson;

[Serializable]
public class BaseDataInfo
{
    public object data;

    public string message;

    public int code;
}

[Serializable]
public class TestDataInfo
{
    public string token;

    public int id;
}
