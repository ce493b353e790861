/*
 * Tracks each pot's ownership state, first derived from config in SetCfg and then overwritten by
 * saved PotInfo in InitModel. Static helpers over All find the equipped pot, unlock pots by
 * chapter or at random from the mission pool, and move the equipped mark; changes are written back
 * through UserInfo.AddPot. PotInfo is the serializable copy of id, state and mission time kept in
 * the user's list.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using Configs;

public class PotModel : Model
{
    /// <summary>
    /// While this is non-null, UserInfo.Save returns without writing; ClearMission resets it.
    /// </summary>
    public static LevelCfgData missionLevelCfgData=null;
    public int id;
    public string missionTimeString = "";
    public PotCfgData cfg;
    public EPotState state;

    public static void ClearMission()
    {
        missionLevelCfgData = null;
    }
    /// <summary>
    /// Maps chapterId to a starting state: 0 owned, -1 video purchase, -2 mission, above 0 locked
    /// until that chapter; any other negative value keeps the current state.
    /// </summary>
    public void SetCfg(PotCfgData _cfg)
    {
        cfg = _cfg;
        id = cfg.id;
        if (cfg.chapterId==0)
        {
            state = EPotState.Have;
            return;
        }
        if (cfg.chapterId==-1)
        {
            state = EPotState.VideoBuy;
            return;
        }
        if (cfg.chapterId==-2)
        {
            state = EPotState.Mission;
        }
        if (cfg.chapterId>0)
        {
            state = EPotState.Lock;
        }
    }
    public void InitModel(PotInfo info)
    {
        state = info.state;
        missionTimeString = info.missionTimeString;
    }

    public static PotModel getCurrentPot
    {
        get
        {
            return All.Find(item => item.state==EPotState.Equip);
        }
    }


    public static bool getAllMissionComplete
    {
        get
        {
            // With no pots left in Mission state this reports true; otherwise it is true only if
            // some pot's mission time equals today's long date string.
            var missionList=All.FindAll(item=>item.state==EPotState.Mission);
            if (missionList.Count==0)
            {
                return true;
            }

            string time =System.DateTime.Now.ToLongDateString();

            return All.Find(item => item.missionTimeString==time)!=null;
        }
    }

    /// <summary>
    /// 根据章节解锁相应的锅
    /// </summary>
    /// <param name="chaperId"></param>
    public static void UnLockPotByChapterId(int chaperId)
    {
        All.ForEach(item =>
        {
            if (item.state==EPotState.Lock&&chaperId==item.cfg.chapterId)
            {
                item.UnLockPot();
                UserInfo.instance.AddPot(item);
            }
        });
    } 

    public static PotModel RandomUnLockPot()
    {
        PotModel missionPot=null;
        var potList = All.FindAll(item => item.state == EPotState.Mission);
        if (potList.Count<=0)
        {
            return missionPot;
        }

        // Only the chosen pot's id is kept, and the loop unlocks the Mission-state pot with that
        // id. Clearing the mission config first lets the AddPot saves go through.
        int randomIndex = UnityEngine.Random.Range(0, potList.Count);
        PotModel pot = potList[randomIndex];
        int potId = pot.cfg.id;
        ClearMission();
        All.ForEach(item =>
        {

            if (item.state == EPotState.Mission && potId == item.cfg.id)
            {
                item.UnLockPot();
                item.missionTimeString = GameTool.GetTimeString();
                UserInfo.instance.AddPot(item);
                missionPot = item;
            }
        });
        Debuger.Log("解锁新锅:"+missionPot.cfg.name +"/misstime="+missionPot.missionTimeString);

        return missionPot;
    } 

    public static List<PotModel> All
    {
        get
        {
            return Model.GetAll<PotModel>();
        }
    }

    public void UnLockPot()
    {
        // Owned or equipped pots are left as they are and nothing is saved for them.
        if (state==EPotState.Equip||state == EPotState.Have)
        {
            return;
        }

        SetState(EPotState.Have);
        UserInfo.instance.AddPot(this);
    }

    public void ChangeStatePot()
    {
        
        // Every equipped pot is demoted to Have first; this pot is equipped only if it is owned,
        // so calling it on a locked pot leaves no pot equipped.
        All.ForEach(item =>
       {
           if (item.state == EPotState.Equip)
           {
               item.SetState(EPotState.Have);
               UserInfo.instance.AddPot(item);
           }
       });
        if (state==EPotState.Have)
        {
            SetState(EPotState.Equip);
            UserInfo.instance.AddPot(this);
        }
    }

 
    public void SetState(EPotState newState)
    {
        state = newState;
    }
}

[Serializable]
public class PotInfo
{
    [SerializeField]
    public int id;
    [SerializeField]
    public EPotState state;
    [SerializeField]
    public string missionTimeString = "";

    public void InitInfo(PotModel model)
    {
        id = model.id;
        state = model.state;
        missionTimeString = model.missionTimeString;
    }
}
