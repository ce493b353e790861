/*
 * Drives one level scene. It loads the level prefab, the pan and the hand from a pool it creates,
 * and it holds the game state that AddForce polls. The level comes from
 * PotModel.missionLevelCfgData when that is set, otherwise from UserInfo progress. changeGameState
 * stores the result and broadcasts success or failure. StartGame fades in spt_apl and spawns the
 * hand, whose push-out callback returns a failed game to running. AddForce reaches the hand only
 * through ReleaseWuhuarou.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using Configs;
using System;
using Object = UnityEngine.Object;
public class PlayerManager : MonoBehaviour
{

    /// <summary>
    /// Set by each Awake, so the most recently awakened instance is the one other scripts see.
    /// </summary>
    public static PlayerManager _Instance;


    public  SpriteRenderer spt_bg;
    public  SpriteRenderer spt_apl;

    [HideInInspector]
    public LevelState levelState;
    public ChapterCfgData chapterCfgData;
    public LevelCfgData levelCfgData;
    Color color_enter, color_out, color_hui;
    private GameObject m_objCurrentLevel;
    bool isShow;


    public Transform hangPoint;
    public Transform track;
    public ResultInfo resultInfo;
    public Transform panParent;
    public Vector3 panLocalPosition;
    public Vector3 panLocalScale;
    private AddForce _addForce;
    private AnimController _handController;

    public static PlayerManager Instance
    {
        get
        {
            return _Instance;
        }
    }
    private void Awake()
    {
        _Instance = this;
        // A new "Pool" object is created on every Awake. Pool.Get and Pool.Recycle below rely on
        // it.
        GameObject pool = new GameObject("Pool");
        pool.AddComponent<Pool>();
    }

    void Start()
    {
        // Opaque white, fully transparent white, and white at 60% alpha, used for the spt_apl
        // fades.
        color_enter = new Color(1f, 1f, 1f, 1f);
        color_out = new Color(1f, 1f, 1f, 0f);
        color_hui = new Color(1f, 1f, 1f, 0.6f);

        GetGameInitData();
        updatePanBg();
    }
    public  void GetGameInitData()
    {
        // Activates spt_apl and makes it transparent, so StartGame's fade starts from invisible.
        spt_apl.gameObject.SetActive(true);
        if (spt_apl.color.a!=0)
        {
            spt_apl.color = color_out;
        }
        UpdateCurrentLevelGameObject();
    }

    public void updateSptBg()
    {
        Debuger.Log("chapterCfgData.bg_name=" + chapterCfgData.bg_name);
        spt_bg.sprite = SpriteFactory.Instance.GetSpriteByName(chapterCfgData.bg_name);
    }

    public void updatePanBg()
    { 
        Debug.LogError("the guo ====> "+PotModel.getCurrentPot.cfg.icon);
        if (_addForce != null)
        {
            Pool.Recycle(_addForce.gameObject);
        }
        // The pot's icon value names the pooled prefab to take. It is placed under panParent at
        // the configured local position and scale, replacing the one recycled just above.
        _addForce = Pool.Get(PotModel.getCurrentPot.cfg.icon.ToString(), panParent, panLocalPosition, Quaternion.identity, panLocalScale).GetComponent<AddForce>();
        if (_addForce != null)
        {
            // These links are set right after retrieval. On a newly created object this happens
            // before AddForce.Start reads panParent.
            _addForce.panParent = panParent;
            _addForce.playerManager = this;
        }
    }
    /// <summary>
    /// 切换游戏状态
    /// </summary>
    /// <param name="status"></param>
    public void changeGameState(ResultInfo status)
    {
        Debug.Log("changeGameState"+ status);
        // Repeating the current state returns early, so each result is broadcast once per change.
        // States other than success and failure are only stored.
        if (Instance.resultInfo == status)
        {
            return;
        }
        Debug.Log("return changeGameState" + status);
        Instance.resultInfo = status;
        switch (status)
        {
            case ResultInfo.succful:
                TMessage.Notify(new RisultMag { resultInfo = ResultInfo.succful });
                break;
            case ResultInfo.faild:
                TMessage.Notify(new RisultMag { resultInfo = ResultInfo.faild });
                break;
            default:
                return;
        }

    }
    /// <summary>
    /// 更新当前等级游戏物体(下载资源，实例化游戏物体，缓存游戏物体)
    /// </summary>
    public void UpdateCurrentLevelGameObject()
    {
        if (m_objCurrentLevel != null)
        {
            Pool.Recycle(m_objCurrentLevel);
            m_objCurrentLevel = null;
        }
        // A mission level wins over saved progress and always uses LevelState.normal.
        if (PotModel.missionLevelCfgData == null)
        {
            levelState = (LevelState)UserInfo.instance.state;
            chapterCfgData = Gconfig.ChapterCfgData(UserInfo.instance.chapterNum);
            // Find gives null when no level matches both the chapter id and the saved level
            // number.
            levelCfgData = Gconfig.LevelCfg.mDataList.Find(info => info.chapterId == chapterCfgData.id && info.id == UserInfo.instance.levelNum);

        }
        else
        {
            levelState = LevelState.normal;
            chapterCfgData = Gconfig.ChapterCfgData(PotModel.missionLevelCfgData.chapterId);
            levelCfgData = PotModel.missionLevelCfgData;
        }
        updateSptBg();
        string _level;
        // The stimulateBack state loads the stimulant_icon prefab instead of the normal level
        // prefab.
        if (levelState != LevelState.stimulateBack)
        {
            _level = levelCfgData.prefab;
        }
        else
        {
            _level = levelCfgData.stimulant_icon;
        }
      

        m_objCurrentLevel = Pool.Get(_level, this.transform);
        // Only direct children are scanned. Each one whose name contains "Collider" gets a
        // JudgeRouStay marked as a level-pass trigger, and the component is added if it is
        // missing.
        foreach (Transform item in m_objCurrentLevel.transform)
        {
            if (item.name.Contains("Collider"))
            {
                if (item!=null)
                {
                    if (item.GetComponent<JudgeRouStay>() == null)
                    {
                        item.AddComponent<JudgeRouStay>();
                    }
                    item.GetComponent<JudgeRouStay>().isLevelPass = true;
                }
                else
                {
                    Debug.LogError("请检测当前预制是否有碰撞!");
                }
            }
        }
        // Tells the main view to refresh after the new level is in place. The message carries no
        // payload.
        TMessage.Notify<UpdateMainViewMsg>(null);
    }

    public void InitWuhuarou()
    {
        Debug.LogError("true ------> 初始化五花肉");
        // Any existing hand goes back to the pool first, so at most one hand is held.
        if (_handController != null)
        {
            Pool.Recycle(_handController.gameObject);
            _handController = null;
        }
        _handController = Pool.Get("Hand", this.transform).GetComponent<AnimController>();
        if (_handController != null)
        {
            _handController.playerManager = this;
            _handController.InitPosition();
            // faildChange is handed over as the push-out callback.
            _handController.HandPushOut(faildChange);
        }
    }

    private void faildChange()
    {
        // Only a failed game is moved back to runing, which re-enables AddForce input.
        if (Instance.resultInfo == ResultInfo.faild)
        {
            changeGameState(ResultInfo.runing);
        }
    }

    public void ReleaseWuhuarou()
    {
        // Called by AddForce on every input step. Before InitWuhuarou runs, or after
        // CloseLevelAndReset, it only logs an error.
        if (_handController != null)
            _handController.ReleaseWuhuarou();
        else
            Debug.LogError("_handController null --->");
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Fades spt_apl from transparent to opaque over 1.5 s, then spawns a fresh hand.
        spt_apl.DOColor(color_enter, 1.5f);
        InitWuhuarou();
    }

    public void Success()
    {
        // Flashes spt_apl: transparent, then opaque over 0.1 s, then transparent over 0.1 s, then
        // left at 60% alpha.
        spt_apl.color = color_out;
        spt_apl.DOColor(color_enter, 0.1f).OnComplete(() =>
        {
            spt_apl.DOColor(color_out, 0.1f).OnComplete(() =>
            {
                spt_apl.color = color_hui;
            });
        });
    }

    public void ThrowFailedAndReset()
    {

    }

    public void CloseLevelAndReset()
    {
        if (_handController != null)
        {
            // The hand goes back to the pool and the reference is cleared, so a later InitWuhuarou
            // creates a fresh one.
            Pool.Recycle(_handController.gameObject);
            _handController = null;
        }
    }
}
