/*
 * Shows the result popup for a timed mission round, opened by ShowMissionViewMsg with the outcome
 * and the seconds used. On success it shows the icon of a random unlocked pot, and its button
 * reloads game data and opens the pot view in shop mode. On failure it offers a retry behind a
 * rewarded ad at once, plus a give-up button after two seconds that opens the pot view in mission
 * mode. Each exit hides this view through HideMissionViewMsg before anything else is shown.
 */
using CoreFramework;
using Configs;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionView : UIViewControllerWithCloseBtn
{
    public Button btn_success;
    public Button btn_fail;
    public Button btn_giveUp;
    public Transform successTf;
    public Transform failTf;
    public Image img_icon;
    public Text txt_time;

    private void Show(ShowMissionViewMsg msg)
    {
        Init(msg);
        Show();
    }

    private void Hide(HideMissionViewMsg msg)
    {
        Hide();
    }

    public void Init(ShowMissionViewMsg msg)
    {
        // Hidden on every Init, so it appears only after the delay that follows a failure.
        btn_giveUp.gameObject.SetActive(false);

        if (msg.missionType == EMissionType.Success)
        {
            // The pot returned is used without a null check, so at least one pot must be unlocked.
            PotModel potModel = PotModel.RandomUnLockPot();
            img_icon.sprite = MonoSingleton<SpriteFactory>.Instance.GetSpriteByName(potModel.cfg.icon);

            successTf.gameObject.SetActive(true);
            failTf.gameObject.SetActive(false);
        }
        else if(msg.missionType == EMissionType.Fail)
        {
            successTf.gameObject.SetActive(false);
            failTf.gameObject.SetActive(true);
            StartCoroutine(DelayShowGiveUp(2f));
        }

        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(msg.missionTime);
        // For example, 75 seconds shows 01:15.
        txt_time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    public IEnumerator DelayShowGiveUp(float delay = 0)
    {
        yield return Utils.Yield.GetYieldForSeconds(delay);
        btn_giveUp.gameObject.SetActive(true);
    }

    void onBtnSuccess()
    {
        PlayerManager.Instance.GetGameInitData();
        GoPotView(EPotViewType.Shop);
    }

    void onBtnFail()
    {
        // The retry happens only in the ad's success callback, which needs
        // PotModel.missionLevelCfgData still set; an ad error shows its message as a toast.
        MonoSingleton<SdkDouYinManager>.Instance.ShowRewardAd(()=> 
        {
            LevelCfgData levelCfgData = PotModel.missionLevelCfgData;
            Debug.Log(string.Format("重新开始挑战第{0}章,第{1}关", levelCfgData.chapterId, levelCfgData.id));
            TMessage.Notify<HideMissionViewMsg>(null);

            PlayerManager.Instance.GetGameInitData();
        }, (code, message)=> { UIViewSingleton<ToastManager>.Instance.Show(message, TOAST_TYPE.common); });

        
    }

    void onBtnGiveUp()
    {
        GoPotView(EPotViewType.Mission);
    }

    private void GoPotView(EPotViewType potViewType)
    {
        // Hides this view before asking for the pot view in the given mode.
        TMessage.Notify<HideMissionViewMsg>(null);
        TMessage.Notify(new ShowPotViewMsg() { ePotViewType = potViewType });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowMissionViewMsg>(Show);
        AddListener<HideMissionViewMsg>(Hide);
        AddButtonListener(this.btn_success, this.onBtnSuccess);
        AddButtonListener(this.btn_fail, this.onBtnFail);
        AddButtonListener(this.btn_giveUp, this.onBtnGiveUp);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowMissionViewMsg>(Show);
        RemoveListener<HideMissionViewMsg>(Hide);
        RemoveButtonListener(this.btn_success, this.onBtnSuccess);
        RemoveButtonListener(this.btn_fail, this.onBtnFail);
        RemoveButtonListener(this.btn_giveUp, this.onBtnGiveUp);
    }

}
