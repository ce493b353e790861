/*
 * Drives the login view as a player would: a good login reaches level 1, saved credentials refill
 * the form after a restart, and each bad input shows its toast.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void BootsToLoginAndLogsInAgainstTheServer()
    {
        Play.Start();
        Assert.Contains("userLoginBtn [button]", Play.Screen);
        Play.LogIn();
        string screen = Play.Screen;
        Assert.DoesNotContain("userLoginBtn", screen);
        Assert.Contains("txt_title1 \"第1关\"", screen);
        Assert.Contains("txt_name \"五花肉第1道\"", screen);
        Assert.NotNull(GameObject.Find("level_1_1"));
        Assert.Equal("PlayerManager", GameObject.Find("pot_1").transform.parent.parent.name);

        // The saved pwd preference must not hold the plain password.
        Assert.DoesNotContain("pork123", PlayerPrefs.GetString("pwd"));

        Play.Do("quit");
        Play.Start(fresh: false);
        Assert.Contains("userName input \"13800000001\"", Play.Screen);
        Assert.Contains("passWord input \"pork123\"", Play.Screen);
        // Toggling the view re-runs Unity's OnDisable and OnEnable, and the login must still work
        // afterwards.
        GameObject login = Object.FindObjectOfType<LoginView>().gameObject;
        login.SetActive(false);
        login.SetActive(true);
        Play.Do("click userLoginBtn", "wait 0.5");
        Assert.Contains("txt_title1 \"第1关\"", Play.Screen);
    }

    [Fact]
    public void RefusalsShowTheirToasts()
    {
        Play.Start();
        Play.Do("click userLoginBtn", "wait 0.1");
        Assert.Contains("mTitle \"账号不可为空\"", Play.Screen);
        // Waiting 4 s clears the earlier toast; abc is three characters, under the 6 minimum.
        Play.Do("wait 4", "type userName 13800000001", "type passWord abc", "click userLoginBtn", "wait 0.1");
        Assert.Contains("mTitle \"密码不得少于6位字符\"", Play.Screen);
        Play.Do("wait 4");
        // An unknown account gets its toast and stays on the login view.
        Play.LogIn("13700000000", "pork123");
        Assert.Contains("mTitle \"账号不存在\"", Play.Screen);
        Assert.Contains("userLoginBtn", Play.Screen);
    }
}
