using UnityEngine;
using UnityEngine.UI;
using CoreFramework;

public class ItemWin : CoreFramework.UIView
{
    public Text txt_title;
    public Text txt_btn;
    public Button btn_yes;

    public void Init()
    {
        txt_title.text = PlayerManager.Instance.levelCfgData.stimulant_str;
        txt_btn.text = PlayerManager.Instance.levelCfgData.stimulant_btntxt;
    }

    /// <summary>
    /// On a watched rewarded ad: state becomes stimulateBack, it is saved, then game data reloads.
    /// A failure only shows the SDK message as a toast.
    /// </summary>
    public void YesClick()
    {
        
        MonoSingleton<SdkDouYinManager>.Instance.ShowRewardAd(() => {
            UserInfo.instance.state = (int)LevelState.stimulateBack;
            UserInfo.instance.Save();
            PlayerManager.Instance.GetGameInitData();
        },FailCall);
    }

    void FailCall(int code,string message)
    {
        ToastManager.Instance.Show(message,TOAST_TYPE.common,false);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable so re-enabling does not stack listeners.
        AddButtonListener(btn_yes, YesClick);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btn_yes, YesClick);
    }
}
