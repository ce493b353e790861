/*
 * A serializable holder of an int SkinItemId. One shared instance is created on the first read of
 * Instands and reused afterwards.
 */
using System;
[Serializable]
public class UserOtherData
{
    /// <summary>
    /// 小农玩家选择的皮肤
    /// </summary>
    public int SkinItemId;

    static UserOtherData _instands = null;
    public static UserOtherData Instands
    {
        get
        {
            if (_instands == null)
            {
                _instands = new UserOtherData();

            }
            return _instands;
        }
    }
}
