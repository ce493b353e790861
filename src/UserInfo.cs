/*
 * Player record held as a Model and saved as JSON in PlayerPrefs under "UserInfo". InitUserInfo
 * loads or creates it, giving a new player chapter 1, level 1 and the chapter-0 pot equipped, then
 * InitAllModel builds a PotModel per config row and applies each saved PotInfo. AddPot upserts a
 * pot's saved info and saves, and the economy properties queue a change callback on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using Configs;
using UnityEngine;
using LitJson;

public class UserInfo : Model
{
    [SerializeField]
    public List<PotInfo> potInfoList = new List<PotInfo>();

    public string nickname;
    public string token;
    public int status;

    /// <summary>
    /// High-water marks of chapterNum and levelNum, raised in Save and never lowered there.
    /// </summary>
    public int GetChapterNum = 0;
    public int GetLevelNum = 0;
    public int chapterNum = 0;//已经解锁章节
    public int levelNum = 0;//已经解锁关卡
    public int levelFailNum = 0;//关卡失败次数
    public int state = 0;//绘画状态
    public bool isThrowRouScene = false;//领取家财位置
    public string startMissionToday;
    public List<LevelCfgData> GetLevelCfgListByNoStimulant()
    {
        return Gconfig.LevelCfg.mDataList.FindAll(item=>!item.stimulant);
    }
    /// <summary>
    /// Counts levels in finished chapters plus the current level: with chapterNum 3, chapters of 10
    /// and 12 levels and levelNum 4, it returns 26.
    /// </summary>
    public int SumLevel()
    {
        int num = 0;
        for (int i = 1; i < chapterNum; i++)
        {
            ChapterCfgData cfg = Gconfig.ChapterCfgData(i);
            num += cfg.level_num;
        }
        num += levelNum;
        return num;
    }

    /// <summary>
    /// Skipped entirely while a mission level config is set, so progress made then is not written.
    /// </summary>
    public void Save()
    {
        if (PotModel.missionLevelCfgData!=null)
        {
            return;
        }
        if (GetChapterNum<chapterNum)
        {
            GetChapterNum = chapterNum;
        }
        if (GetLevelNum<levelNum)
        {
            GetLevelNum = levelNum;
        }
        // Serializes instance rather than this, so the stored JSON is whichever record instance
        // returns.
        string jsonString = JsonUtility.ToJson(UserInfo.instance);
        PlayerPrefs.SetString("UserInfo", jsonString);
    }
    public static void InitUserInfo()
    {
        string jsonStr = PlayerPrefs.GetString("UserInfo");
        if (!string.IsNullOrEmpty(jsonStr))
        {
            JsonUtility.FromJson<UserInfo>(jsonStr);
        }
        else
        {
            UserInfo userInfo = new UserInfo();
            userInfo.chapterNum = 1;
            userInfo.levelNum = 1;
            userInfo.state = (int)LevelState.normal;
            userInfo.GetChapterNum = userInfo.chapterNum;
            userInfo.GetLevelNum = userInfo.levelNum;
            if (userInfo.potInfoList.Count <= 0)
            {
                // The first config pot with chapterId 0 becomes the equipped starter pot.
                PotCfgData cfg = Gconfig.PotCfg.mDataList.Find(item => item.chapterId == 0);
                PotInfo info = new PotInfo();
                info.id = cfg.id;
                info.state = EPotState.Equip;
                userInfo.potInfoList.Add(info);
                UserInfo.instance.Save();
            }
        }
        InitAllModel();
    }


    /// <summary>
    /// Builds models from config first so SetCfg's defaults apply, then overwrites state and
    /// mission time for saved ids; saved ids with no matching model are skipped.
    /// </summary>
    public static void InitAllModel()
    {
 
        var potItem = Gconfig.PotCfg.mDataList;
        for (int i = 0; i < potItem.Count; i++)
        {
            PotModel model= new PotModel();
            model.SetCfg(potItem[i]);
        }

        var info = UserInfo.instance;
        for (int i = 0; i < info.potInfoList.Count; i++)
        {
            int id = info.potInfoList[i].id;
            var potModel = PotModel.All.Find(item => item.id == id);
            if (potModel!=null)
            {
                potModel.InitModel(info.potInfoList[i]);
            }
        }
    }

    /// <summary>
    /// Upserts by id: an unseen pot gets a new PotInfo, otherwise the existing one is refreshed
    /// from the model; then the record is saved.
    /// </summary>
    public void AddPot(PotModel model)
    {
        var item = instance.potInfoList.Find(potItem => potItem.id == model.id);
        if (item == null)
        {
            PotInfo info = new PotInfo();
            info.InitInfo(model);
            instance.potInfoList.Add(info);
        }
        else
        {
            item.InitInfo(model);
        }

        instance.Save();

      
    }



    /// <summary>
    /// Returns the first stored UserInfo, or a fresh object with default fields when none is
    /// stored.
    /// </summary>
    public static UserInfo instance
    {
        get
        {
            if (UserInfo.First<UserInfo>() == null)
            {
                return new UserInfo();
            }
            else
            {
                return UserInfo.First<UserInfo>();
            }
        }
    }

    public void InitLoginUser(JsonData data)
    {
        
    }
    public void UpdateUserInfo(JsonData data)
    {

    }


    public static Action<string> onEcomomicsChanged;
    public static Action onUserinfoChanged;

    /// <summary>
    /// Each economy setter stores the value, then, only if a listener exists, queues
    /// onEcomomicsChanged with the field's name through Loom for the main thread.
    /// </summary>
    public long integral
    {
        get { return _integral; }
        set
        {
            _integral = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("integral"), 0);
        }
    }
    public double totalAssets
    {
        get { return _totalAssets; }
        set
        {
            _totalAssets = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("totalAssets"), 0);
        }
    }
    public double earnings
    {
        get { return _earnings; }
        set
        {
            _earnings = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("earnings"), 0);
        }
    }
    public double auspiciousCoin
    {
        get { return _auspiciousCoin; }
        set
        {
            _auspiciousCoin = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("auspiciousCoin"), 0);
        }
    }
    public double recommendErg
    {
        get { return _recommendErg; }
        set
        {
            _recommendErg = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("recommendErg"), 0);
        }
    }

    public override string ToString()
    {
        return string.Format("[UserInfo: nickname = {0} ]", nickname);
    }
    /// <summary>
    /// Backing fields are public because JsonUtility serializes fields, not properties, so these
    /// carry the economy values into the saved JSON.
    /// </summary>
    public long _integral;
    public double _totalAssets;
    public double _earnings;
    public double _auspiciousCoin;
    public double _recommendErg;
    public double lucky
    {
        get { return _lucky; }
        set
        {
            _lucky = value;
            if (onEcomomicsChanged != null)
                Loom.QueueOnMainThread(() => onEcomomicsChanged("lucky"), 0);
        }
    }
    /// <summary>
    /// Saved with the other backing fields; writing through lucky is what raises the change
    /// callback.
    /// </summary>
    public double _lucky;
}
