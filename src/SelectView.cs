/*
 * Drives the chapter and level select screen. Show resets the chapter grid so that chapters beyond
 * the unlocked count keep the overlay in each button's first child. After a successful result it
 * also fades out the overlay on the current chapter. A chapter click maps the button's name to a
 * chapter number and opens the level panel on level 1. The arrows then step through level ids and
 * mark each level locked or open from the unlocked chapter and level. The play button writes the
 * choice into UserInfo and starts the game, while Hide resumes play or starts the game depending
 * on isSuccful.
 */
using Configs;
using CoreFramework;
using DG.Tweening;
using uTools;
using UnityEngine;
using UnityEngine.UI;

public class SelectView : UIViewController
{
    public Button[] btn_chapters;
    public Transform RootLevel;
    public Button btn_close;

    public Button btn_left;
    public Button btn_right;
    public Button btn_Level;
    public Image img_icon;

    public Text txt_name;
    public Text txt_title;

    /// <summary>
    /// Level shown in the level panel; LeftClick and RightClick step from it, so a chapter must be
    /// opened first.
    /// </summary>
    private LevelCfgData levelCfg;

    //是否完成 成功的界面
    private bool isSuccful;

    //章数
    private int chapterID;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// resultInfo is read before changeGameState overwrites it, and InitView runs first because it
    /// clears isSuccful and resets every overlay before SuccfulView animates one.
    /// </summary>
    private void Show(ShowSelectViewMsg msg)
    {
        if (PlayerManager.Instance.resultInfo == ResultInfo.succful)
        {
            InitView();
            SuccfulView();
        }
        else
        {
            InitView();
        }

        PlayerManager.Instance.changeGameState(ResultInfo.start);

        base.Show();
    }

    /// <summary>
    /// After a success screen, closing starts the game; otherwise play resumes. LevelReturnClick
    /// calls base.Hide directly and so skips this choice.
    /// </summary>
    public override void Hide()
    {
        if (isSuccful)
            PlayerManager.Instance.GetGameInitData();
        else
            PlayerManager.Instance.resultInfo = ResultInfo.runing;

        base.Hide();
    }

    /// <summary>
    /// Button i stands for chapter i+1; for example, with 3 chapters unlocked, buttons 0 to 2 lose
    /// their overlay and buttons 3 onward show it. An overlay left at alpha 0 fades back to 1 over
    /// 0.1 s, and every uTweenAlpha is stopped.
    /// </summary>
    private void InitView()
    {
        isSuccful = false;
        int num = UserInfo.instance.GetChapterNum;
        Debuger.Log("当前章节=" + UserInfo.instance.chapterNum + "当前关卡=" + UserInfo.instance.levelNum);
        Debuger.Log("解锁章节=" + UserInfo.instance.GetChapterNum + "解锁关卡=" + UserInfo.instance.GetLevelNum);
        for (int i = 0; i < btn_chapters.Length; i++)
        {
            if (i < num)
            {
                UnityTransformExtension.SetActive(btn_chapters[i].transform.GetChild(0), false);
            }
            else
            {
                UnityTransformExtension.SetActive(btn_chapters[i].transform.GetChild(0), true);
                Image img = btn_chapters[i].transform.GetChild(0).GetComponent<Image>();
                if (img.color.a == 0) img.DOFade(1, 0.1f);
            }

            btn_chapters[i].gameObject.GetComponent<uTweenAlpha>().enabled = false;
        }
    }

    /// <summary>
    /// Uses the current chapterNum rather than the unlocked count; for chapter 2 the overlay on
    /// btn_chapters[1] is shown, fades to 0 over 1.5 s, and its uTweenAlpha is enabled. chapterNum
    /// must be 1 to btn_chapters.Length.
    /// </summary>
    private void SuccfulView()
    {
        isSuccful = true;
        int num = UserInfo.instance.chapterNum;
        Debuger.Log("当前章节=" + UserInfo.instance.chapterNum + "当前关卡=" + UserInfo.instance.levelNum);
        Debuger.Log("解锁章节=" + UserInfo.instance.GetChapterNum + "解锁关卡=" + UserInfo.instance.GetLevelNum);

        UnityTransformExtension.SetActive(btn_chapters[num - 1].transform.GetChild(0), true);
        btn_chapters[num - 1].transform.GetChild(0).GetComponent<Image>().DOFade(0, 1.5f);
        btn_chapters[num - 1].gameObject.GetComponent<uTweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Button names btn_one to btn_ten map to chapters 1 to 10; any other name still opens the
    /// panel with its previous content.
    /// </summary>
    private void ChapterClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "btn_one":
                InitchapterView(1);
                break;

            case "btn_two":
                InitchapterView(2);
                break;

            case "btn_three":
                InitchapterView(3);
                break;

            case "btn_four":
                InitchapterView(4);
                break;

            case "btn_five":
                InitchapterView(5);
                break;

            case "btn_six":
                InitchapterView(6);
                break;

            case "btn_seven":
                InitchapterView(7);
                break;

            case "btn_eight":
                InitchapterView(8);
                break;

            case "btn_nine":
                InitchapterView(9);
                break;

            case "btn_ten":
                InitchapterView(10);
                break;
        }

        UnityTransformExtension.SetActive(RootLevel, true);
    }

    /// <summary>
    /// Opens a chapter on its level 1. An unlocked chapter shows the play button and the right
    /// arrow. A locked chapter shows the lock icon with no play button and no arrows. If level 1 is
    /// not found, nothing on the panel is updated.
    /// </summary>
    private void InitchapterView(int chapterNum)
    {
        // Find returns the first matching level or null. For chapter 2 the panel unlocks it when
        // the unlocked chapter count is at least 2.
        var data = Gconfig.LevelCfg.mDataList.Find(info => info.chapterId == chapterNum && info.id == 1);
        chapterID = chapterNum;
        if (data != null)
        {
            levelCfg = data;
            txt_title.text = data.litleList[1];
            txt_name.text = data.litleList[0];

            if (chapterNum <= UserInfo.instance.GetChapterNum)
            {
                btn_Level.gameObject.SetActive(true);
                img_icon.gameObject.SetActive(false);
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(true);
            }
            else
            {
                img_icon.gameObject.SetActive(true);
                SetSprite(img_icon, "suo");
                btn_Level.gameObject.SetActive(false);
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pressing enlarges a chapter button to 1.1 in x and y, and releasing restores 1.
    /// </summary>
    private void ChapterDown(GameObject obj)
    {
        obj.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    private void ChapterExit(GameObject obj)
    {
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// On level 1 only the right arrow is reshown. Otherwise it steps to the previous id. For
    /// example, with chapter 3 unlocked up to level 4, level 5 of chapter 3 stays locked and level
    /// 4 opens. Every level of an earlier chapter is open and every level of a later one is locked.
    /// </summary>
    private void LeftClick()
    {
        if (levelCfg.id != 1)
        {
            var data = Gconfig.LevelCfg.mDataList.Find(info => info.chapterId == levelCfg.chapterId && info.id == levelCfg.id - 1);
            levelCfg = data;
            txt_title.text = data.litleList[1];
            txt_name.text = data.litleList[0];
            btn_Level.gameObject.SetActive(true);

            if (levelCfg.id == 1) btn_left.gameObject.SetActive(false);
            if (UserInfo.instance.GetChapterNum > chapterID)
            {
                img_icon.gameObject.SetActive(false);
            }
            else if (UserInfo.instance.GetChapterNum == chapterID)
            {
                if (UserInfo.instance.GetLevelNum >= levelCfg.id)
                {
                    img_icon.gameObject.SetActive(false);
                }
                else
                {
                    img_icon.gameObject.SetActive(true);
                    SetSprite(img_icon, "suo");
                    btn_Level.gameObject.SetActive(false);
                }
            }
            else
            {
                img_icon.gameObject.SetActive(true);
                SetSprite(img_icon, "suo");
                btn_Level.gameObject.SetActive(false);
            }
        }

        btn_right.gameObject.SetActive(true);
    }

    /// <summary>
    /// The upper bound is level_num of the chapter's config, and reaching it hides the right arrow.
    /// The lock rule matches LeftClick, and the left arrow is always reshown.
    /// </summary>
    private void RightClick()
    {
        if (levelCfg.id != Gconfig.ChapterCfgData(chapterID).level_num)
        {
            var data = Gconfig.LevelCfg.mDataList.Find(info => info.chapterId == levelCfg.chapterId && info.id == levelCfg.id + 1);
            levelCfg = data;
            if (levelCfg.id == Gconfig.ChapterCfgData(chapterID).level_num) btn_right.gameObject.SetActive(false);
            btn_Level.gameObject.SetActive(true);
            txt_title.text = data.litleList[1];
            txt_name.text = data.litleList[0];
            if (UserInfo.instance.GetChapterNum > chapterID)
            {
                img_icon.gameObject.SetActive(false);
            }
            else if (UserInfo.instance.GetChapterNum == chapterID)
            {
                if (UserInfo.instance.GetLevelNum >= levelCfg.id)
                {
                    img_icon.gameObject.SetActive(false);
                }
                else
                {
                    img_icon.gameObject.SetActive(true);
                    SetSprite(img_icon, "suo");
                    btn_Level.gameObject.SetActive(false);
                }
            }
            else
            {
                img_icon.gameObject.SetActive(true);
                SetSprite(img_icon, "suo");
                btn_Level.gameObject.SetActive(false);
            }
        }

        btn_left.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only the level panel; the chapter grid stays.
    /// </summary>
    private void CloseClick()
    {
        UnityTransformExtension.SetActive(RootLevel, false);
    }

    #region 关卡界面

    /// <summary>
    /// Saves the chosen chapter and level, resets the fail count, and sets the state by the level's
    /// stimulant flag. base.Hide bypasses the override, so resultInfo is not set to running after
    /// GetGameInitData.
    /// </summary>
    private void LevelReturnClick()
    {
        isSuccful = false;
        UserInfo.instance.chapterNum = chapterID;
        UserInfo.instance.levelNum = levelCfg.id;
        UserInfo.instance.levelFailNum = 0;
        UserInfo.instance.state = levelCfg.stimulant ? (int)LevelState.stimulateFront : (int)LevelState.normal;
        UserInfo.instance.Save();

        PlayerManager.Instance.GetGameInitData();

        base.Hide();
    }

    #endregion 关卡界面

    /// <summary>
    /// The chapter buttons take press, release and click through EventTriggerListener, and
    /// OnDisable removes the same three handlers.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        AddListener<ShowSelectViewMsg>(Show);

        AddButtonListener(btn_left, LeftClick);
        AddButtonListener(btn_right, RightClick);
        AddButtonListener(btn_close, CloseClick);
        AddButtonListener(btn_Level, LevelReturnClick);

        foreach (var item in btn_chapters)
        {
            EventTriggerListener.Get(item.gameObject).onClick += ChapterClick;
            EventTriggerListener.Get(item.gameObject).onDown += ChapterDown;
            EventTriggerListener.Get(item.gameObject).onUp += ChapterExit;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowSelectViewMsg>(Show);

        RemoveButtonListener(btn_left, LeftClick);
        RemoveButtonListener(btn_right, RightClick);
        RemoveButtonListener(btn_close, CloseClick);
        RemoveButtonListener(btn_Level, LevelReturnClick);
        foreach (var item in btn_chapters)
        {
            EventTriggerListener.Get(item.gameObject).onClick -= ChapterClick;
            EventTriggerListener.Get(item.gameObject).onDown -= ChapterDown;
            EventTriggerListener.Get(item.gameObject).onUp -= ChapterExit;
        }
    }
}
