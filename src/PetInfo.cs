using System;

/// <summary>
/// Serializable record; its field names are the serialized keys.
/// </summary>
[Serializable]
public class PetInfo
{
    public int id;//宠物id
    public string name;//名称
    public string grade;//对合作伙伴的好感度
}
