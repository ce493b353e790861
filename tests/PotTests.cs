/*
 * Tests the pot view and its shop: the slide-in, the mission and shop buttons, each pot state's
 * carousel control, unlocking by video, equipping, and the daily mission with its timer and
 * reward. ShopProfile saves a profile already owning today's mission pot, so the view offers the
 * shop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PotTests
{
    static PotModel Pot(int id) { return PotModel.All.Find(p => p.id == id); }

    /// <summary>A profile that won today's mission pot (id 3), so the pot view offers the shop.</summary>
    static void ShopProfile()
    {
        Profile.Saved(u => u.potInfoList.Add(new PotInfo { id = 3, state = EPotState.Have, missionTimeString = GameTool.GetTimeString() }));
        Play.Do("click btn_pot", "wait 0.6");
    }

    [Fact]
    public void ThePotViewSlidesInPausedAndOffersTheMissionUntilItIsWon()
    {
        Play.Start();
        Play.LogIn();
        Play.Do("click btn_pot", "wait 0.1");
        Transform up = Host.Find("PotView/tf_up").transform;
        // At 0.1 s the panel is still sliding, y between 1 and 499, and the game is paused at
        // start until the view closes.
        Assert.InRange(up.localPosition.y, 1, 499);
        Assert.Equal(ResultInfo.start, PlayerManager.Instance.resultInfo);
        Play.Do("wait 0.5");
        Assert.Equal(0, up.localPosition.y, 2);
        Assert.Contains("PotView/btn_mission [button]", Play.Screen);
        Assert.DoesNotContain("btn_shop", Play.Screen);
        Play.Do("click PotView/btn_close");
        Assert.DoesNotContain("PotView", Play.Screen);
        Assert.Equal(ResultInfo.runing, PlayerManager.Instance.resultInfo);

        ShopProfile();
        Assert.Contains("PotView/btn_shop [button]", Play.Screen);
        // The trailing space avoids matching longer names that begin with btn_mission.
        Assert.DoesNotContain("btn_mission ", Play.Screen);
    }

    [Fact]
    public void TheShopCarouselShowsTheControlEachPotStateCallsFor()
    {
        ShopProfile();
        Play.Do("click btn_shop");
        var items = Object.FindObjectsOfType<UI_Control_ScrollFlow_Item>().ToList();
        Assert.Equal(6, items.Count);
        // A lock shows exactly when a pot's state is Mission or lower.
        Assert.All(items, i => Assert.Equal(i.model.state <= EPotState.Mission, i.imgLock.gameObject.activeSelf));
        Assert.NotNull(items.Find(i => i.model.id == 5).img.material);
        string[] controls = { "btn_video", "btn_equip", "btn_mission_go", "txt_unlock" };
        Assert.Contains("shopTf/txt_name \"铁锅\"", Play.Screen);
        Assert.DoesNotContain(controls, c => Play.Screen.Contains(c));
        string[] expected = { "btn_video", "btn_equip", "btn_mission_go", "txt_unlock \"通过第1章解锁\"", "txt_unlock \"通过第2章解锁\"" };
        // Each -280 drag focuses the next pot, ids 2 to 6, showing exactly one expected control
        // and scaling the card to 1.2.
        for (int i = 0; i < 5; i++)
        {
            Play.Do("drag scrollFlow -280");
            string screen = Play.Screen;
            Assert.Contains("shopTf/txt_name \"" + Pot(i + 2).cfg.name + "\"", screen);
            Assert.Single(controls, c => screen.Contains(c));
            Assert.Contains(expected[i], screen);
            Assert.Equal(1.2f, items.Find(x => x.model.id == i + 2).transform.localScale.x, 3);
        }
    }

    [Fact]
    public void AVideoUnlocksAPotAndEquippingItSwapsThePan()
    {
        ShopProfile();
        // With the flag on no ad plays, so pot 2 only reaches VideoBuy and the no-ad message
        // shows.
        SdkDouYinManager.Instance.isOpenSdk = true;
        Play.Do("click btn_shop", "drag scrollFlow -300", "click btn_video");
        Assert.Equal(EPotState.VideoBuy, Pot(2).state);
        Assert.Contains("mTitle \"" + SdkDouYinBase.NoAdMessage + "\"", Play.Screen);
        SdkDouYinManager.Instance.isOpenSdk = false;
        Play.Do("click btn_video");
        Assert.Equal(EPotState.Have, Pot(2).state);
        Assert.Contains("{\"id\":2,\"state\":3", PlayerPrefs.GetString("UserInfo"));
        Assert.Contains("btn_equip [button]", Play.Screen);

        // Equipping makes pot 2 the only Equip pot, saves state 4 and swaps pot_1 for pot_2.
        Play.Do("click btn_equip");
        Assert.Single(PotModel.All, p => p.state == EPotState.Equip);
        Assert.Equal(EPotState.Equip, Pot(2).state);
        Assert.Contains("{\"id\":2,\"state\":4", PlayerPrefs.GetString("UserInfo"));
        Assert.True(GameObject.Find("pot_2").activeInHierarchy);
        Assert.Null(GameObject.Find("pot_1"));
        Assert.True(Host.Find("PotView/img_equip_tf").activeInHierarchy);
    }

    [Fact]
    public void TheDailyMissionPlaysARandomLevelAndAwardsAMissionPot()
    {
        Play.Start();
        Play.LogIn();
        // Mission play must leave the saved UserInfo unchanged.
        string saved = PlayerPrefs.GetString("UserInfo");
        Play.Do("click btn_pot", "wait 0.6", "click btn_mission");
        string screen = Play.Screen;
        Assert.Contains("txt_day_time \"" + GameTool.GetNowTimeString() + "\"", screen);
        Assert.False(PlayerManager.Instance.levelCfgData.stimulant);
        Play.Do("click btn_start_mission", "wait 0.1");
        Assert.False(PotModel.missionLevelCfgData.stimulant);
        Assert.Contains("txt_time \"00:30\"", Play.Screen);

        Play.Do("click btn_start", "wait 1", "hold", "wait 0.2", "release", "invisible wuhuarou", "wait 0.1");
        Assert.Equal(saved, PlayerPrefs.GetString("UserInfo"));
        Assert.Contains("MissionView/failTf", Play.Screen);
        Assert.DoesNotContain("btn_giveUp", Play.Screen);
        // Give-up appears only after a delay and returns to the mission start.
        Play.Do("wait 2.1", "click btn_giveUp", "wait 0.6");
        Assert.Contains("PotView/missionTf/btn_start_mission", Play.Screen);

        // A 30 s timeout also fails; btn_fail restarts with a fresh 00:30.
        Play.Do("click btn_start_mission", "click btn_start", "wait 31");
        Assert.Contains("MissionView/failTf", Play.Screen);
        Play.Do("click btn_fail", "wait 0.1");
        Assert.Contains("txt_time \"00:30\"", Play.Screen);
        // A win awards a chapterId -2 pot, shows its icon and clears the mission level.
        Play.Do("click btn_start", "wait 1", "hold", "wait 0.2", "release", "collide Collider 1.2", "wait 0.1");
        PotModel won = PotModel.All.Find(p => p.cfg.chapterId == -2 && p.state == EPotState.Have);
        Assert.Contains("MissionView/img_icon sprite " + won.cfg.icon, Play.Screen);
        Assert.Null(PotModel.missionLevelCfgData);

        Play.Do("click btn_success", "wait 0.6");
        Assert.Contains("{\"id\":" + won.id + ",\"state\":" + (int)EPotState.Have, PlayerPrefs.GetString("UserInfo"));
        Assert.Contains("shopTf/scrollFlow", Play.Screen);
        Play.Do("click PotView/btn_close");
        Assert.Contains("PotView/btn_shop [button]", Play.Screen);
        // The normal level is still 1 after the mission, so passing it reaches level 2.
        Play.Do("click PotView/btn_close", "wait 0.6", "click btn_start", "wait 1", "hold", "wait 0.2", "release", "collide Collider 1.2", "wait 0.5");
        Assert.True(Play.Logged("UMSDKInfo FinishLevel 1"));
        Assert.Equal(2, UserInfo.instance.levelNum);
    }
}
