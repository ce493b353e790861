/*
 * Shares one dictionary from long keys to bool flags, created on first read. Setting it to null
 * makes the next read create a new empty one.
 */
using System.Collections.Generic;
using UnityEngine;
public class IsInviteStealFriend {

    private static Dictionary<long, bool> _instance = null;

    /// <summary>
    /// 是否能邀请好友偷姜
    /// </summary>
    public static Dictionary<long, bool> isInviteStealFriends
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Dictionary<long, bool>();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
}
