/*
 * Select view and level messages. RisultMag carries a ResultInfo.
 */
using UnityEngine;

public class ShowSelectViewMsg : Simple_Msg
{
}

public class RisultMag : Simple_Msg
{
    public ResultInfo resultInfo;
}

public class ReOpenLevelMsg : Simple_Msg
{
}
