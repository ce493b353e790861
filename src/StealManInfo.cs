using UnityEngine;
/// <summary>
/// 偷姜人信息
/// </summary>
public class StealManInfo
{
    /// <summary>
    /// Created eagerly when the type loads and never replaced, so it is never null; fields are
    /// changed in place.
    /// </summary>
    private static StealManInfo _instance = new StealManInfo();

    public static StealManInfo instance
    {
        get
        {
            return _instance;
        }
    }


    public string account;// 账号
    public ulong dbid;// 角色id
    public string nickname;// 角色昵称
    public Gender gender;  //性别
    public int picIndex;   //头像
    public long coins;     //偷到的姜的数量
    public long skin;
}
