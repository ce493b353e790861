/*
 * Holds shared static settings: a friend list page threshold, a warehouse list count, a user data
 * path under persistent data, a network error tip and scene names.
 */
using UnityEngine;

public static class CONST
{

    public static int FRIENDLIST_PAGEITEMS_THRESHOLD = 7;
    public static int WAREHOUSELIST_NUM = 3;
    public static string USER_FILE_PATH = string.Format("{0}/userData", Application.persistentDataPath);
    public static string TIP_NETWORKERROR = "无法连接，请稍后再试";

    #region 场景名

    public static string SCENENAME_MAIN = "main";
    public static string SCENENAME_FARM = "farm";
    public static string SCENENAME_AR = "AR";
    #endregion 场景名
}
