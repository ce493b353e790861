/*
 * Runs the main play screen: it shows the current chapter and level, starts a round, and turns
 * each round result into saved progress. UpdateView loads chapter, level and difficulty config
 * from UserInfo, plays the title tweens in reverse, and starts a countdown when
 * PotModel.missionLevelCfgData is set. A RisultMag result then takes one of two paths. In a
 * regular level it saves progress and captures a screenshot for the end view, or counts a failure
 * that may bring in the ad button or an item window. In a mission it stops the countdown and opens
 * the mission view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using uTools;
using System.Collections;
using System.Collections.Generic;
using CoreFramework;
using Configs;
using System;
using UnityEngine.Networking;

public class MainView : CoreFramework.UIView
{
    public Button btn_pot;
    public Image Img_logo;
    public Image Img_logo1;
    public Image Img_rect;
    public Text txt_title1;
    public Text txt_title2;
    public Text txt_hipe;
    public Text txt_name;
    public Text txt_time;
    public Button btn_start;
    /// <summary>
    /// 选择食物按钮
    /// </summary>
    public Button btn_selet;
    /// <summary>
    /// 撤媳妇按钮
    /// </summary>
    public Button btn_out;

    public uTweenPosition uTweenPos;
    public uTweenAlpha uTweenA;
    public uTweenAlpha uTweenA1;
    public Transform tran_win;

    /// <summary>
    /// Indexed by chapter id minus one, so it needs an entry for each chapter that has a logo;
    /// logo1Pos holds the positions for chapters 7 and 10.
    /// </summary>
    public List<Vector2> logoPos;
    public List<Vector2> logo1Pos;
    private ChapterCfgData chapterCfgData;
    private LevelCfgData levelCfgData;
    private LevelPropertyCfgData levelPropertyCfgData;
    private ItemWin m_objItemWin;
    /// <summary>
    /// Countdown length in seconds. num counts down from it, and MissionComplete reports missTime -
    /// num as the time used.
    /// </summary>
    public int missTime = 30;
    private int num;

    void InitView()
    {
        // The chapter and level in UserInfo must have config entries, because the level found here
        // is used without a null check. Difficulty row 1 is used in the normal state and row 2 in
        // any other state.
        this.chapterCfgData = Gconfig.ChapterCfgData(UserInfo.instance.chapterNum);
        this.levelCfgData = Gconfig.LevelCfg.mDataList.Find((LevelCfgData info) => info.chapterId == chapterCfgData.id&&info.id == UserInfo.instance.levelNum);
        this.levelPropertyCfgData = Gconfig.LevelPropertyCfgData(UserInfo.instance.state == (int)LevelState.normal ? 1 : 2);
        // Resets the ad button to x 740. FailCall slides it to 380, and OutClick sends it back.
        this.btn_out.transform.DOLocalMoveX(740, 1.5f);
        // Only chapters 7 and 10 show a second logo, each at its own position.
        if (chapterCfgData.id == 7 || chapterCfgData.id == 10)
        {
            Img_logo1.gameObject.SetActive(true);
            if (chapterCfgData.id == 7)
            {
                Img_logo1.transform.localPosition = logo1Pos[0];
                this.SetSprite(Img_logo1, "logo_7_1");
            }
            else
            {
                Img_logo1.transform.localPosition = logo1Pos[1];
                this.SetSprite(Img_logo1, "logo_10_1");
            }
        }
        else
        {
            Img_logo1.gameObject.SetActive(false);
        }
        
        if (string.IsNullOrEmpty(chapterCfgData.logo_name))
        {
            Img_logo.gameObject.SetActive(false);
        }
        else
        {
            Img_logo.gameObject.SetActive(true);
            // For example, chapter 3 uses logoPos[2].
            Img_logo.transform.localPosition = logoPos[chapterCfgData.id - 1];
            this.SetSprite(Img_logo, chapterCfgData.logo_name);
        }


        // litleList must have at least two entries: the name and the subtitle.
        this.txt_name.text = levelCfgData.litleList[0];
        this.txt_title1.text = string.Format("第{0}关", levelCfgData.id);
        this.txt_title2.text = levelCfgData.litleList[1];
        this.txt_hipe.gameObject.SetActive(true);
        // Tweens run only for logos that are visible. StartClick plays the same tweens Forward, so
        // the two calls run one animation in opposite directions.
        if (this.Img_logo.gameObject.activeInHierarchy)
        {
            uTweenA.enabled = true;
            this.uTweenA.Play(uTools.PlayDirection.Reverse);
        }
        if (this.Img_logo1.gameObject.activeInHierarchy)
        {
            uTweenA1.enabled = true;
            this.uTweenA1.Play(uTools.PlayDirection.Reverse);

        }
        uTweenPos.enabled = true;
        this.uTweenPos.Play(uTools.PlayDirection.Reverse);
    }
    void Show(ShowMainViewMsg msg)
    {
        Show();
    }

    void UpdateView(UpdateMainViewMsg msg)
    {
        this.InitView();
        this.MissionStart();
    }
    void Hide(HideMainViewMsg msg)
    {
        Hide();
    }

    private void MissionStart()
    {
        this.txt_time.gameObject.SetActive(false);
        if (PotModel.missionLevelCfgData == null)
        {
            return;
        }

        txt_time.gameObject.SetActive(true);
        // Started by name so that resultMag can stop it with StopCoroutine("MissionTime").
        this.StartCoroutine("MissionTime");
    }

    IEnumerator MissionTime()
    {
        // Shows num, then decrements and waits a second. With missTime 30 it shows 00:30 down to
        // 00:01, then reports failure with num at 0, so 30 seconds are used.
        num = missTime;

        do
        {
            TimeSpan  timeSpan = TimeSpan.FromSeconds(num);
            txt_time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            num--;
            yield return Utils.Yield.GetYieldForSeconds(1f);

        } while (num > 0);
        

        MissionComplete(EMissionType.Fail);
    }

    public void FailCall()
    {
        // The counter is saved before any threshold check. PlayerManager's level state picks the
        // rule, not UserInfo.state.
        UserInfo.instance.levelFailNum++;
        UserInfo.instance.Save();
        var failNum = UserInfo.instance.levelFailNum;
        if (PlayerManager.Instance.levelState == LevelState.normal)
        {
            if (failNum >= this.levelPropertyCfgData.failed_numList[0])
            {
                btn_out.transform.DOLocalMoveX(380, 1.5f);
            }
        }
        else if (PlayerManager.Instance.levelState == LevelState.stimulateFront)
        {
            // The item window opens when failures exactly reach the first entry, then the sum of
            // the first two, and on every failure from the sum of all three onward. For example,
            // [2,3,4] opens it at 2, 5 and 9 or more.
            if (failNum >= this.levelPropertyCfgData.failed_numList[0] + this.levelPropertyCfgData.failed_numList[1] + this.levelPropertyCfgData.failed_numList[2])
            {
                this.InitWin();
            }
            else if (failNum == this.levelPropertyCfgData.failed_numList[0] + this.levelPropertyCfgData.failed_numList[1])
            {
                this.InitWin();
            }
            else if (failNum == this.levelPropertyCfgData.failed_numList[0])
            {
                this.InitWin();
            }
        }
        else if (failNum >= this.levelPropertyCfgData.stimulant_failNum)
        {
            this.btn_out.transform.DOLocalMoveX(380, 1.5f);
        }
    }

    /// <summary>
    /// 初始化背包
    /// </summary>
    private void InitWin()
    {
        // The prefab name is itemWin plus the chapter number, for example itemWin4. Any previous
        // window goes back to the pool first, so at most one is kept.
        string itemWinName = "itemWin" + UserInfo.instance.chapterNum;
        if (m_objItemWin != null)
        {
            Pool.Recycle(m_objItemWin.gameObject);
            m_objItemWin = null;
        }
        m_objItemWin = Pool.Get(itemWinName,tran_win).GetComponent<ItemWin>();
        m_objItemWin.Init();
    }

    public void SuccessCall()
    {
        UserInfo.instance.levelFailNum = 0;
        // Progress is reported with the summed level count and saved before the capture starts.
        // Img_rect is then shown so the coroutine can read its screen area.
        MonoSingleton<UMSDKInfo>.Instance.FinishLevel( UserInfo.instance.SumLevel());
        this.SaveChap();
        PlayerManager.Instance.Success();
        Img_rect.gameObject.SetActive(true);
        StartCoroutine(CaptureByUI(Img_rect.rectTransform));
    }

    public IEnumerator CaptureByUI(RectTransform UIRect)
    {
        // ReadPixels needs a fully rendered frame, hence the wait for end of frame after the short
        // delay.
        yield return Utils.Yield.GetYieldForSeconds(0.2f);
        yield return new WaitForEndOfFrame();
        int w = (int) UIRect.rect.width;
        int h = (int)UIRect.rect.height;
        Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        // The read area starts at the rect's minimum corner, offset from the transform position,
        // and has the rect's size.
        float x = UIRect.transform.position.x + UIRect.rect.xMin;
        float y = UIRect.transform.position.y + UIRect.rect.yMin;
        tex.ReadPixels(new Rect(x, y, w, h), 0, 0);
        tex.Apply();
        Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        
        // The level is reset and the frame hidden only after the pixels are read; the sprite then
        // goes to the end view.
        PlayerManager.Instance.CloseLevelAndReset();
        Img_rect.gameObject.SetActive(false);
        TMessage.Notify(new ShowEndViewMsg() { sprite = sp });
    }

    public void LookSuccessCall()
    {
        UserInfo.instance.levelFailNum = 0;
        PlayerManager.Instance.resultInfo = ResultInfo.succful;
        // A watched reward ad counts as a pass. In stimulateBack only that state is saved and the
        // level does not advance; every other state advances through SaveChap. Game data is then
        // reloaded.
        if (PlayerManager.Instance.levelState == LevelState.normal)
        {
            this.SaveChap();
        }else if (PlayerManager.Instance.levelState == LevelState.stimulateBack)
        {
            UserInfo.instance.state = (int)LevelState.stimulateBack;
            UserInfo.instance.Save();
        }
        else
        {
            this.SaveChap();
        }
        PlayerManager.Instance.GetGameInitData();
    }
    private void SaveChap()
    {
        
        // On a chapter's last level, this unlocks that chapter's pot and moves to level 1 of the
        // next chapter, wrapping from chapter 10 to chapter 1; otherwise only the level advances.
        if (UserInfo.instance.levelNum == this.chapterCfgData.level_num)
        {
            PotModel.UnLockPotByChapterId(UserInfo.instance.chapterNum);
            UserInfo.instance.levelNum = 1;
            if (UserInfo.instance.chapterNum == 10)
            {
                UserInfo.instance.chapterNum = 1;
            }
            else
            {
                UserInfo.instance.chapterNum++;
            }
        }
        else
        {
            UserInfo.instance.levelNum++;
        }
        UserInfo.instance.levelFailNum = 0;
        // The new level must exist in config. Its stimulant flag decides whether play continues in
        // stimulateFront or normal.
        UserInfo.instance.state = Gconfig.LevelCfg.mDataList.Find(info => info.chapterId == UserInfo.instance.chapterNum && info.id == UserInfo.instance.levelNum).stimulant==true?(int)LevelState.stimulateFront:(int)LevelState.normal;
        UserInfo.instance.Save();
    }



    public override void InitUi()
    {
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    void StartClick()
    {
        // Hides the hint and plays the title tweens forward. The game switches to running only
        // after the select button finishes its one-second slide to 370.
        Debug.Log("ResultInfo=" + PlayerManager.Instance.resultInfo);
        txt_hipe.gameObject.SetActive(false);
        if (this.Img_logo.gameObject.activeInHierarchy)
        {
            uTweenA.enabled = true;
            this.uTweenA.Play(uTools.PlayDirection.Forward);
            Img_logo.gameObject.SetActive(false);

        }

        if (this.Img_logo1.gameObject.activeInHierarchy)
        {
            uTweenA1.enabled = true;
            this.uTweenA1.Play(uTools.PlayDirection.Forward);
            Img_logo1.gameObject.SetActive(false);
        }
        uTweenPos.enabled = true;
        this.uTweenPos.Play(uTools.PlayDirection.Forward);
        this.btn_selet.transform.DOLocalMoveX(370, 1).OnComplete(() =>
        {
			PlayerManager.Instance.changeGameState(ResultInfo.runing);
        });

      
        // Invoked by name, so renaming changdeBtnPos breaks this call without a compile error.
        Invoke("changdeBtnPos", 3);
        PlayerManager.Instance.StartGame();
     
    }

    void changdeBtnPos()
    {
        this.btn_selet.transform.DOLocalMoveX(700, 1.5f);
    }
    void SeletClick()
    {
        TMessage.Notify<ShowSelectViewMsg>(null);
    }
    void OutClick()
    {
        // LookSuccessCall runs only on the ad's success callback. The button slides away at once
        // either way.
        MonoSingleton<SdkDouYinManager>.Instance.ShowRewardAd(LookSuccessCall, null);
        this.btn_out.transform.DOLocalMoveX(740, 1.5f);
    }

    void resultMag(RisultMag msg)
    {
        if (msg == null) return;
        // Outside a mission, success saves and captures, and failure resets the throw and counts a
        // failure. In a mission, the throw is reset for both outcomes and the countdown stops
        // before the mission view opens.
        if (PotModel.missionLevelCfgData ==null)
        {
            if (msg.resultInfo == ResultInfo.succful)
            {
                this.SuccessCall();
            }
            else
            {
                PlayerManager.Instance.ThrowFailedAndReset();
                PlayerManager.Instance.InitWuhuarou();
                this.FailCall();
            }
            
            return;
        }

        PlayerManager.Instance.ThrowFailedAndReset();
        PlayerManager.Instance.InitWuhuarou();
        this.StopCoroutine("MissionTime");
        if (msg.resultInfo == ResultInfo.succful)
        {
            MissionComplete(EMissionType.Success);
        }
        else
        {
            MissionComplete(EMissionType.Fail);
        }
        
    }

    void MissionComplete(EMissionType missionType)
    {
        txt_time.gameObject.SetActive(false);
        // For example, num at 12 with missTime 30 reports 18 seconds used.
        int t = missTime - num;
        TMessage.Notify(new ShowMissionViewMsg() { missionType = missionType, missionTime = t });
    }

    void OnBtnOpenPotView()
    {
        TMessage.Notify(new ShowPotViewMsg() { ePotViewType = EPotViewType.None });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowMainViewMsg>(Show);
        AddListener<HideMainViewMsg>(Hide);
        AddListener<UpdateMainViewMsg>(UpdateView);
        AddListener<RisultMag>(resultMag);
        AddButtonListener(this.btn_start, StartClick);
        AddButtonListener(this.btn_selet, SeletClick);
        AddButtonListener(this.btn_out, OutClick);
        AddButtonListener(this.btn_pot, this.OnBtnOpenPotView);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Mirrors OnEnable so that handlers do not build up across enable cycles.
        RemoveAllListeners<HideMainViewMsg>();
        RemoveListener<ShowMainViewMsg>(Show);
        RemoveListener<UpdateMainViewMsg>(UpdateView);
        RemoveListener<RisultMag>(resultMag);
        RemoveButtonListener(this.btn_start, StartClick);
        RemoveButtonListener(this.btn_selet, SeletClick);
        RemoveButtonListener(this.btn_out, OutClick);
        RemoveButtonListener(this.btn_pot, this.OnBtnOpenPotView);
    }





}
