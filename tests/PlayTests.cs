/*
 * Plays levels end to end through the driver: throws, passing and failing, chapter select, the
 * stimulant offer, end pictures, the back key, toasts, prompts, the spinner and saved progress. A
 * level is passed by a long collide with Collider and failed by making wuhuarou invisible.
 * Profile.Saved restarts from an edited saved UserInfo to reach later stages directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Local x, used to read btn_out's slide position.
    /// </summary>
    static float X(string name) { return Host.Find(name).transform.localPosition.x; }

    /// <summary>
    /// Starts the level and makes a 0.3 s hold-and-release throw.
    /// </summary>
    static void Throw() { Play.Do("click btn_start", "wait 1", "hold", "wait 0.3", "release"); }

    [Fact]
    public void ALevelIsPassedByRestingOnItsCollider()
    {
        Play.Start();
        Play.LogIn();
        Play.Do("click btn_start", "wait 1", "hold", "wait 0.2");
        Transform pan = PlayerManager.Instance.panParent;
        Assert.Equal(ResultInfo.runing, PlayerManager.Instance.resultInfo);
        // While held, the pan tilts between 10 and 30 degrees; release brings it back to 0.
        Assert.InRange(pan.localEulerAngles.z, 10, 30.01f);
        Assert.Equal("PlayerManager", GameObject.Find("wuhuarou").transform.parent.name);
        Play.Do("release", "wait 0.5");
        Assert.Equal(0, pan.localEulerAngles.z, 2);
        SpriteRenderer hand = Object.FindObjectOfType<AnimController>().GetComponent<SpriteRenderer>();
        // The hand rests on hand_4 and changes while held.
        Assert.Equal("hand_4", hand.sprite.name);
        Play.Do("hold", "wait 0.1");
        Assert.NotEqual("hand_4", hand.sprite.name);
        Play.Do("release", "wait 0.5");

        // A 0.5 s contact does not end the level; 1.2 s passes it, logs the finish and saves
        // levelNum 2.
        Play.Do("collide Collider 0.5");
        Assert.Null(GameObject.Find("EndView/img_end"));
        Play.Do("collide Collider 1.2", "wait 0.5");
        Assert.True(Play.Logged("UMSDKInfo FinishLevel 1"));
        Assert.Contains("EndView/btn [button]", Play.Screen);
        Assert.Equal(2, UserInfo.instance.levelNum);
        Assert.Contains("\"levelNum\":2", PlayerPrefs.GetString("UserInfo"));

        Play.Do("click EndView/btn", "wait 0.5");
        Assert.Contains("txt_title1 \"第2关\"", Play.Screen);
        Assert.Contains("txt_name \"五花肉第2道\"", Play.Screen);
    }

    [Fact]
    public void FailuresAreCountedAndTheOutButtonPassesTheLevel()
    {
        Play.Start();
        Play.LogIn();
        // Each failure adds one to levelFailNum and restores the pork; btn_out stays at x 740
        // until the third failure moves it to 380.
        for (int i = 1; i <= 3; i++)
        {
            Throw();
            Play.Do("invisible wuhuarou", "wait 0.1");
            Assert.Equal(i, UserInfo.instance.levelFailNum);
            Assert.True(GameObject.Find("wuhuarou").activeInHierarchy);
            Play.Do("wait 1.6");
            Assert.Equal(i < 3 ? 740 : 380, X("btn_out"), 0);
        }
        Assert.Contains("\"levelFailNum\":3", PlayerPrefs.GetString("UserInfo"));

        // btn_out skips to level 2, clears the count and slides back to 740.
        Play.Do("click btn_out", "wait 1.6");
        Assert.Equal(740, X("btn_out"), 0);
        Assert.Contains("txt_title1 \"第2关\"", Play.Screen);
        Assert.Equal(0, UserInfo.instance.levelFailNum);
    }

    [Fact]
    public void TheLastLevelOfAChapterUnlocksItsPotsAndOpensTheChapterSelect()
    {
        // Passing level 3 moves to chapter 2, grants the chapter 1 pot and opens chapter select.
        Profile.Saved(u => u.levelNum = 3);
        Throw();
        Play.Do("collide Collider 1.2", "wait 0.5", "click EndView/btn", "wait 0.5");
        Assert.Equal(2, UserInfo.instance.chapterNum);
        Assert.Equal(EPotState.Have, PotModel.All.Find(p => p.cfg.chapterId == 1).state);
        Assert.Contains("SelectView/btn_one [button]", Play.Screen);
    }

    [Fact]
    public void ChapterSelectShowsWhatIsUnlockedAndPlaysTheChosenLevel()
    {
        // Chapter two is open and three locked. Two steps right show the suo sprite with no play
        // button; one step back left shows level 2, which plays.
        Profile.Saved(u => { u.GetChapterNum = 2; u.GetLevelNum = 2; });
        Play.Do("click btn_selet", "wait 0.2");
        string screen = Play.Screen;
        Assert.DoesNotContain("btn_two/lock", screen);
        Assert.Contains("btn_three/lock", screen);
        Play.Do("click btn_two");
        Assert.Contains("RootLevel/txt_name \"红烧肉第1道\"", Play.Screen);
        Play.Do("click btn_right", "click btn_right");
        screen = Play.Screen;
        Assert.Contains("RootLevel/img_icon sprite suo", screen);
        Assert.DoesNotContain("btn_Level", screen);
        Play.Do("click btn_left");
        Assert.Contains("RootLevel/txt_name \"红烧肉第2道\"", Play.Screen);
        Play.Do("click btn_Level", "wait 0.5");
        Assert.Equal(2, UserInfo.instance.chapterNum);
        Assert.Equal(2, UserInfo.instance.levelNum);
        Assert.Contains("txt_name \"红烧肉第2道\"", Play.Screen);
        Assert.NotNull(GameObject.Find("level_2_2"));

        Play.Do("click btn_selet", "wait 0.2", "click btn_three");
        Assert.Contains("RootLevel/img_icon sprite suo", Play.Screen);
        Assert.DoesNotContain("btn_Level", Play.Screen);
        // Backing out of select leaves the level running.
        Play.Do("click SelectView/backBtn");
        Assert.DoesNotContain("btn_three", Play.Screen);
        Assert.Equal(ResultInfo.runing, PlayerManager.Instance.resultInfo);
    }

    [Fact]
    public void TheStimulantLevelOffersThePanelAtItsFailureCountsAndTheAdLoadsItsSauce()
    {
        Play.Start();
        Play.LogIn();
        Throw();
        Play.Do("collide Collider 1.2", "wait 0.5", "click EndView/btn", "wait 0.5");
        Assert.Equal(1, UserInfo.instance.state);
        // The sauce panel stays hidden until the second failure on the stimulant level.
        for (int i = 1; i <= 2; i++)
        {
            Assert.DoesNotContain("itemWin1", Play.Screen);
            Throw();
            Play.Do("invisible wuhuarou", "wait 0.1");
        }
        string screen = Play.Screen;
        Assert.Contains("itemWin1/txt_title \"来一勺秘制酱汁，让五花肉更入味？\"", screen);
        Assert.Contains("itemWin1/txt_btn \"看视频加酱汁\"", screen);
        // Accepting saves state 2 and loads the stimulant level; a third failure then moves
        // btn_out to 380.
        Play.Do("click btn_yes");
        Assert.Contains("\"state\":2", PlayerPrefs.GetString("UserInfo"));
        Assert.NotNull(GameObject.Find("level_1_2_stimulant"));
        Throw();
        Play.Do("invisible wuhuarou", "wait 1.6");
        Assert.Equal(380, X("btn_out"), 0);
    }

    [Fact]
    public void TheEndScreenShowsEachOfItsPicturesInTurn()
    {
        Play.Start();
        Play.LogIn();
        var shown = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 3; i++)
        {
            Throw();
            Play.Do("collide Collider 1.2", "wait 0.5");
            shown.Add(GameObject.Find("EndView/img_fr").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Play.Do("click EndView/btn", "wait 0.5");
        }
        // Sorting makes the check independent of the order the three pictures appeared in.
        Assert.Equal(new[] { "end_bg_1", "end_bg_2", "end_bg_3" }, shown.OrderBy(n => n));
    }

    [Fact]
    public void BackClosesTheNewestViewThenAsksBeforeQuitting()
    {
        Play.Start();
        Play.LogIn();
        Play.Do("click btn_selet", "wait 0.6");
        Assert.Contains("btn_two/lock", Play.Screen);
        // Escape closes the newest view first; on the bare game it asks before quitting.
        Play.Do("key Escape");
        Assert.DoesNotContain("SelectView", Play.Screen);
        Play.Do("wait 0.6", "key Escape");
        Assert.Contains("mTitle \"确定退出应用吗\"", Play.Screen);
        Play.Do("click mButtonCancel");
        Assert.DoesNotContain("确定退出应用吗", Play.Screen);
        Play.Do("wait 0.6", "key Escape", "click mButtonOK");
        Assert.True(Host.quitRequested);

        Play.Start(fresh: false);
        Play.LogIn();
        // After a restart, two Escapes 1.2 s apart also request quitting with no button clicked.
        Play.Do("wait 0.6", "key Escape", "wait 1.2", "key Escape");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void ToastsPromptsAndTheSpinnerGoAwayOnTheirOwn()
    {
        Play.Start();
        Play.LogIn();
        // Toasts queue: the second waits, the first is gone after 3.6 s, and no null reference is
        // logged.
        ToastManager.Instance.Show("第一条");
        ToastManager.Instance.Show("第二条");
        Play.Do("wait 0.1");
        Assert.Contains("\"第一条\"", Play.Screen);
        Assert.DoesNotContain("第二条", Play.Screen);
        Play.Do("wait 3.6");
        Assert.DoesNotContain("第一条", Play.Screen);
        Assert.False(Play.Logged("NullReferenceException"));
        ToastManager.Instance.Show("第三条");
        Play.Do("wait 0.1");
        Assert.Contains("\"第三条\"", Play.Screen);
        ToastManager.Instance.Hide();
        Play.Do("wait 0.1");
        ToastManager.Instance.Show("第四条");
        Play.Do("wait 0.1");
        Assert.Contains("\"第四条\"", Play.Screen);

        MonoSingleton<PromptManager>.Instance.Show("提示");
        Assert.Contains("mTitle \"提示\"", Play.Screen);
        Play.Do("wait 3.1");
        Assert.DoesNotContain("\"提示\"", Play.Screen);
        Assert.False(MonoSingleton<PromptManager>.Instance.isShow);

        // The spinner mask stays hidden for half a second and appears by 1.1 s.
        SpinView.Instance.Show(1f);
        Play.Do("wait 0.5");
        Assert.False(SpinView.Instance.maskTf.gameObject.activeSelf);
        Play.Do("wait 0.6");
        Assert.True(SpinView.Instance.maskTf.gameObject.activeSelf);
        SpinView.Instance.Hide();
        Assert.False(SpinView.Instance.isShow);
    }

    [Fact]
    public void ProgressComesBackAfterARestart()
    {
        Play.Start();
        Play.LogIn();
        Play.Do("click btn_pot", "wait 0.6", "click btn_mission", "click btn_start_mission", "wait 0.5");
        Throw();
        Play.Do("collide Collider 1.2", "wait 0.5", "click MissionView/closeBtn");
        Throw();
        // After a mission win, a failure and a restart, the count is 1, levelNum stays 1 and one
        // mission pot (chapterId -2) is owned.
        Play.Do("invisible wuhuarou", "wait 1", "quit");
        Play.Start(fresh: false);
        Assert.Equal(1, UserInfo.instance.levelFailNum);
        Assert.Equal(1, UserInfo.instance.levelNum);
        Assert.Single(PotModel.All, p => p.state == EPotState.Have && p.cfg.chapterId == -2);
    }
}
