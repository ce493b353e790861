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
        Assert.NotNull(UnityEngine.GameObject.Find("level_1_1"));
        Assert.NotNull(UnityEngine.GameObject.Find("pot_1"));
    }
}
