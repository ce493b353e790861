/// <summary>
/// Mission and animal market view messages. ShowMissionViewMsg carries a mission type and a time.
/// </summary>
public class ShowMissionViewMsg : Simple_Msg
{
    public EMissionType missionType;
    public float missionTime;
}

public class HideMissionViewMsg : Simple_Msg
{

}

public class ShowAnimalMarketViewMsg : Simple_Msg
{

}
