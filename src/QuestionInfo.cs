/*
 * A serializable record with an integer id and a name string.
 */
using System;

[Serializable]
public class QuestionInfo
{
    public int id;
    public string name;//名称
}
