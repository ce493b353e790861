/*
 * End-of-level panel driven by ShowEndViewMsg while enabled: it shows the message's sprite, steps
 * a frame sprite and an icon through their arrays, slides the button in and requests a native ad.
 * Clicking the button hides the panel and then opens chapter selection or reloads game data.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using DG.Tweening;

public class EndView : UIViewController {
    public Image img_end;
    public Image img_fr;
    public Image img_icon;
    public Button btn;

    public Sprite[] sprites;
    public Sprite[] icons;
    int spriteId;
    int iconId;
    /// <summary>
    /// Random start indices make the cycling in Show begin at a different frame and icon each run.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        spriteId = Random.Range(0, sprites.Length);
        iconId = Random.Range(0, icons.Length);
    }

    public void Show(ShowEndViewMsg msg)
    {
        // Resetting x to 800 before the 0.5 s tween to 372 replays the slide-in on every Show.
        btn.transform.localPosition = new Vector3(800, btn.transform.localPosition.y, 0);
        img_end.sprite = msg.sprite;
        // The index advances before use, so the first panel shows the entry after the random
        // start. Wrapping goes to index 0.
        if (spriteId == sprites.Length-1)
        {
            spriteId = 0;
        }
        else
        {
            spriteId += 1;
        }
        img_fr.sprite = sprites[spriteId];

        if (iconId == icons.Length - 1)
        {
            iconId = 0;
        }
        else
        {
            iconId += 1;
        }
        img_icon.sprite = icons[iconId];

        btn.transform.DOLocalMoveX(372, 0.5f);

        MonoSingleton<SdkDouYinManager>.Instance.ShowNativeNannerAd(null);
        base.Show();
    }
    void BtnClick()
    {
        // The first level of any chapter after the first, such as chapter 2 level 1, goes to
        // chapter selection; otherwise game data reloads.
        if (UserInfo.instance.levelNum==1&&UserInfo.instance.chapterNum>1)
        {
            TMessage.Notify<ShowSelectViewMsg>(null);
        }
        else
        {
            PlayerManager.Instance.GetGameInitData();
        }
        
        base.Hide();
        
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btn, BtnClick);
        AddListener<ShowEndViewMsg>(Show);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btn, BtnClick);
        RemoveListener<ShowEndViewMsg>(Show);
    }

}
