/*
 * Runs a slide-in panel that shows either a mission picker or a pot carousel, chosen by the
 * ePotViewType that arrives with ShowPotViewMsg. Show stores that type before Init, because Init
 * plays the slide tween and ShowViewByType branches on it. The shop path builds carousel items
 * once from PotModel.All and hooks MoveEnd to CallBack, which records the selected pot in potModel
 * and picks its buttons from its state. Unlock and equip change that model, then re-sync every
 * item. The mission path picks a random level, and a completed rewarded ad stores it in
 * PotModel.missionLevelCfgData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Configs;
using CoreFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PotView : UIViewControllerWithCloseBtn
{
    public GameObject PotItemGo;
    public UI_Control_ScrollFlow scrollFlow;
    public RectTransform tf_up;
    public RectTransform tf_down;
    public Text txt_name;
    public Text txt_unlock;
    public Button btn_video;
    public Button btn_equip;
    public Button btn_mission_go;
    public Button btn_close;
    public Transform img_equip_tf;

    private List<UI_Control_ScrollFlow_Item> itemList = new List<UI_Control_ScrollFlow_Item>();
    /// <summary>
    /// Off-screen offset for the slide tween: tf_up moves between 500 and 0, and tf_down between
    /// -500 and 0.
    /// </summary>
    private float startPosY = 500;
    /// <summary>
    /// Scale given to the carousel item that the scroll settles on.
    /// </summary>
    private Vector3 scaleV3 = new Vector3(1.2f, 1.2f, 1.2f);
    /// <summary>
    /// True from the start of PlayAni until the tf_up tween completes.
    /// </summary>
    private bool isPlayAni;
    /// <summary>
    /// Pot currently selected in the carousel; CallBack writes it, and the unlock and equip
    /// handlers act on it.
    /// </summary>
    private PotModel potModel;

    // 任务
    public Button btn_mission;

    public Button btn_shop;

    public Transform missionTf;

    // 商店
    public Transform shopTf;

    /// <summary>
    /// Sub-view in use: None is the root with the mission or shop entry button, and Mission or Shop
    /// means that panel is open; CloseClick uses it to decide between stepping back and hiding.
    /// </summary>
    private EPotViewType ePotViewType;
    public Text txt_day_time;
    public Text txt_level_name;
    public Button btn_start_mission;
    /// <summary>
    /// Level rolled by onBtnMission; it is committed to PotModel only after the ad reward in
    /// onBtnStartMission.
    /// </summary>
    private LevelCfgData missionLevelCfgData;

    /// <summary>
    /// The game state is set before ePotViewType is stored, and the type is stored before Init,
    /// because ShowViewByType reads it.
    /// </summary>
    private void Show(ShowPotViewMsg msg)
    {
        PlayerManager.Instance.changeGameState(ResultInfo.start);
        ePotViewType = msg.ePotViewType;
        Init();
        base.Show();
    }

    public void Init()
    {
        PlayAni();
        ShowViewByType();
    }

    private void ShowViewByType()
    {
        switch (ePotViewType)
        {
            case EPotViewType.None:
                SetGameActive(true);
                SetGameAllActive();
                break;
            case EPotViewType.Mission:
                onBtnMission();
                break;
            case EPotViewType.Shop:
                onBtnShop();
                break;
        }
    }

    /// <summary>
    /// With the default true, both halves slide in from ±500 to 0 over 0.5 s; with false they slide
    /// out from 0 to ±500. Only the tf_up tween clears isPlayAni and runs callBack.
    /// </summary>
    private void PlayAni(bool isPlayTween = true, Action callBack = null)
    {
        isPlayAni = true;
        if (isPlayTween)
        {
            tf_up.localPosition = new Vector3(tf_up.localPosition.x, startPosY, 0f);
            tf_up.DOLocalMoveY(0, 0.5f).OnComplete(() => {
                isPlayAni = false;
                if (callBack != null) callBack();
            });

            tf_down.localPosition = new Vector3(tf_down.localPosition.x, -startPosY, 0f);
            tf_down.DOLocalMoveY(0, 0.5f);
        }
        else
        {
            tf_up.localPosition = new Vector3(tf_up.localPosition.x, 0, 0f);
            tf_up.DOLocalMoveY(startPosY, 0.5f).OnComplete(() => {
                isPlayAni = false;
                if (callBack != null) callBack();
            });

            tf_down.localPosition = new Vector3(tf_down.localPosition.x, 0, 0f);
            tf_down.DOLocalMoveY(-startPosY, 0.5f);
        }
    }

    /// <summary>
    /// The itemList.Count guard means items are created and MoveEnd is subscribed only on the first
    /// call, so CallBack is never attached twice; later calls only rebind models through
    /// onFreshItem.
    /// </summary>
    private void InitView()
    {
        List<PotModel> potModelList = PotModel.All;
        if (itemList.Count == 0)
        {
            for (int i = 0; i < potModelList.Count; i++)
            {
                LoadGameObj(PotItemGo, scrollFlow.transform, potModelList[i]);
            }
            scrollFlow.MoveEnd += CallBack;
            scrollFlow.Refresh();
            txt_name.text = potModel.cfg.name;
        }
        else
        {
            onFreshItem();
        }
    }

    /// <summary>
    /// Exactly one of txt_unlock, btn_video, btn_mission_go and btn_equip is shown for Lock,
    /// VideoBuy, Mission and Have, and none for Equip, where the equip marker is shown instead.
    /// </summary>
    public void CallBack(UI_Control_ScrollFlow_Item item)
    {
        potModel = item.model;
        txt_name.text = item.model.cfg.name;

        if (potModel.state == EPotState.Lock)
        {
            txt_unlock.gameObject.SetActive(true);
            btn_video.gameObject.SetActive(false);
            txt_unlock.text = string.Format("通过第{0}章解锁", potModel.cfg.chapterId);
            btn_equip.gameObject.SetActive(false);
            btn_mission_go.gameObject.SetActive(false);
        }
        else if (potModel.state == EPotState.VideoBuy)
        {
            txt_unlock.gameObject.SetActive(false);
            btn_video.gameObject.SetActive(true);
            btn_equip.gameObject.SetActive(false);
            btn_mission_go.gameObject.SetActive(false);
        }
        else if (potModel.state == EPotState.Mission)
        {
            txt_unlock.gameObject.SetActive(false);
            btn_video.gameObject.SetActive(false);
            btn_equip.gameObject.SetActive(false);
            btn_mission_go.gameObject.SetActive(true);
        }
        else if (potModel.state == EPotState.Have)
        {
            txt_unlock.gameObject.SetActive(false);
            btn_video.gameObject.SetActive(false);
            btn_equip.gameObject.SetActive(true);
            btn_mission_go.gameObject.SetActive(false);
        }
        else if (potModel.state == EPotState.Equip)
        {
            txt_unlock.gameObject.SetActive(false);
            btn_video.gameObject.SetActive(false);
            btn_equip.gameObject.SetActive(false);
            btn_mission_go.gameObject.SetActive(false);
        }

        item.GetComponent<RectTransform>().localScale = scaleV3;

        // 显示装备
        img_equip_tf.gameObject.SetActive(item.model.state == EPotState.Equip);
    }

    /// <summary>
    /// Rebinds every scroll item to the PotModel.All entry with the same id, then reruns CallBack
    /// for the selected pot so its buttons match its new state.
    /// </summary>
    private void onFreshItem()
    {
        List<PotModel> potModelList = PotModel.All;
        scrollFlow.Items.ForEach(item => {
            for (int i = 0; i < potModelList.Count; i++)
            {
                if (item.model.cfg.id == potModelList[i].id)
                {
                    item.SetModel(potModelList[i]);
                }
            }
            if (item.model.cfg.id == potModel.id)
            {
                CallBack(item);
            }
        });
    }

    /// <summary>
    /// On a completed ad the selected pot is unlocked and the carousel is refreshed; on failure
    /// only the returned message is toasted.
    /// </summary>
    private void onBtnVideoUnlock()
    {
        // 播放视频
        MonoSingleton<SdkDouYinManager>.Instance.ShowRewardAd(() => {
            Debug.Log("解锁成功" + potModel.id);
            potModel.UnLockPot();
            onFreshItem();
        }, (code, message) => {
            ToastManager.Instance.Show(message);
        });
    }

    /// <summary>
    /// After the selected pot's state changes, each item is rebound to its own model so all of them
    /// redraw; the selected one also reruns CallBack and updates the pan background through
    /// PlayerManager.
    /// </summary>
    private void onBtnEquip()
    {
        potModel.ChangeStatePot();
        scrollFlow.Items.ForEach(item => {
            item.SetModel(item.model);
            if (item.model.cfg.id == potModel.id)
            {
                CallBack(item);
                PlayerManager.Instance.updatePanBg();
            }
        });
    }

    /// <summary>
    /// Clones the item prefab under the scroll container, zeroes its local position after
    /// parenting, binds the model and its icon, and records it in itemList so InitView builds only
    /// once.
    /// </summary>
    public void LoadGameObj(GameObject gameObject, Transform parent, PotModel model)
    {
        GameObject go = Instantiate(gameObject) as GameObject;
        go.transform.parent = parent;
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;
        UI_Control_ScrollFlow_Item item = go.GetComponent<UI_Control_ScrollFlow_Item>();

        item.SetModel(model);

        item.SetSprite(model.cfg.icon);

        itemList.Add(item);
    }

    /// <summary>
    /// Hiding puts the player back into the running state that Show left when it set the state to
    /// start.
    /// </summary>
    private void Hide(HidePotViewMsg msg)
    {
        base.Hide();
        PlayerManager.Instance.resultInfo = ResultInfo.runing;
    }

    /// <summary>
    /// From a sub-view, closing returns to the root: the type becomes None, the entry button is
    /// shown again, and both panels are hidden. From the root, it sends HidePotViewMsg, which
    /// reaches Hide.
    /// </summary>
    private void CloseClick()
    {
        switch (ePotViewType)
        {
            case EPotViewType.None:
                TMessage.Notify<HidePotViewMsg>(null, true);
                break;
            case EPotViewType.Mission:
                ePotViewType = EPotViewType.None;
                SetGameActive(true);
                SetGameAllActive();
                break;
            case EPotViewType.Shop:
                ePotViewType = EPotViewType.None;
                SetGameActive(true);
                SetGameAllActive();
                break;
        }
    }

    /// <summary>
    /// Every listener added here is removed in OnDisable; btn_mission and btn_mission_go both lead
    /// to onBtnMission.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        this.AddListener<ShowPotViewMsg>(Show);
        this.AddListener<HidePotViewMsg>(Hide);

        AddButtonListener(btn_video, onBtnVideoUnlock);
        AddButtonListener(btn_equip, onBtnEquip);
        AddButtonListener(btn_close, CloseClick);

        // 更多罐头
        AddButtonListener(btn_mission, onBtnMission);
        AddButtonListener(btn_shop, onBtnShop);
        AddButtonListener(btn_mission_go, onBtnMission);
        AddButtonListener(btn_start_mission, onBtnStartMission);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        this.RemoveListener<ShowPotViewMsg>(Show);
        this.RemoveListener<HidePotViewMsg>(Hide);

        RemoveButtonListener(btn_video, onBtnVideoUnlock);
        RemoveButtonListener(btn_equip, onBtnEquip);
        RemoveButtonListener(btn_close, CloseClick);

        // 更多罐头
        RemoveButtonListener(btn_mission, onBtnMission);
        RemoveButtonListener(btn_shop, onBtnShop);
        RemoveButtonListener(btn_mission_go, onBtnMission);
        RemoveButtonListener(btn_start_mission, onBtnStartMission);
    }

    /// <summary>
    /// At the root only one entry button shows: the shop button, moved to the mission button's x at
    /// y 0, once all missions are complete, otherwise the mission button at y 0. False hides both.
    /// </summary>
    private void SetGameActive(bool isShow)
    {
        if (isShow)
        {
            if (PotModel.getAllMissionComplete)
            {
                btn_mission.gameObject.SetActive(false);

                btn_shop.gameObject.SetActive(true);
                btn_shop.transform.localPosition = new Vector3(btn_mission.transform.localPosition.x, 0, 0);
            }
            else
            {
                btn_mission.transform.localPosition = new Vector3(btn_mission.transform.localPosition.x, 0, 0);
                btn_mission.gameObject.SetActive(true);
                btn_shop.gameObject.SetActive(false);
            }
        }
        else
        {
            btn_mission.gameObject.SetActive(false);
            btn_shop.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True shows the shop panel and false the mission panel, so exactly one is active.
    /// </summary>
    private void SetGameActiveUI(bool isShow)
    {
        shopTf.gameObject.SetActive(isShow);
        missionTf.gameObject.SetActive(!isShow);
    }

    private void SetGameAllActive()
    {
        shopTf.gameObject.SetActive(false);
        missionTf.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refused while PotModel.missionLevelCfgData is set, that is, after a mission has been started
    /// through onBtnStartMission.
    /// </summary>
    private void onBtnMission()
    {
        if (PotModel.missionLevelCfgData != null)
        {
            (ToastManager.Instance).Show("任务进行中！");
            return;
        }

        ePotViewType = EPotViewType.Mission;
        SetGameActive(false);
        SetGameActiveUI(false);

        List<LevelCfgData> list = UserInfo.instance.GetLevelCfgListByNoStimulant();
        // The integer Random.Range excludes its upper bound, so with 5 levels rnd is 0 to 4; the
        // list must hold at least one level.
        int rnd = UnityEngine.Random.Range(0, list.Count);

        LevelCfgData data = list[rnd];

        // 关卡
        txt_level_name.text = data.litleList[1];

        missionLevelCfgData = data;

        txt_day_time.text = GameTool.GetNowTimeString();
    }

    /// <summary>
    /// Enters the shop: the entry buttons are hidden, the shop panel is shown, and the carousel is
    /// built or refreshed.
    /// </summary>
    private void onBtnShop()
    {
        ePotViewType = EPotViewType.Shop;
        SetGameActive(false);
        SetGameActiveUI(true);

        InitView();
    }

    /// <summary>
    /// The rolled level is committed only on a completed ad; that commit then blocks onBtnMission,
    /// and the view hides before game data is reloaded.
    /// </summary>
    private void onBtnStartMission()
    {
        // 播放视频
        MonoSingleton<SdkDouYinManager>.Instance.ShowRewardAd(() => {
            PotModel.missionLevelCfgData = missionLevelCfgData;
            Debug.Log($"开始挑战第{missionLevelCfgData.chapterId}章,第{missionLevelCfgData.id}关");
            TMessage.Notify<HidePotViewMsg>(null, true);
            PlayerManager.Instance.GetGameInitData();
        }, (code, message) => {
            ToastManager.Instance.Show(message);
        });
    }
}
