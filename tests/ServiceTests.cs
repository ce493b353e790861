/*
 * Exercises the framework's services end to end through the Play harness. Each test calls
 * Play.Start first, and most also call Play.LogIn. The tests then drive the game with Play.Do
 * commands (wait, swipe, pinch, click) and check results through Play.Log, Play.Screen and direct
 * reads of singletons. They cover encrypted persistent files and configs, serialization, reconnect
 * and kick handling, the message registry, camera gestures, callbacks sent to AppMain, and the
 * entry scene's prompts and its download failure path.
 */
using System;
using System.IO;
using System.Linq;
using CoreFramework;
using UnityEngine;
using Xunit;

/// <summary>
/// Holds two fields with defaults; the file test changes both, including a non-ASCII string, saves
/// them through FastSecurityFile and checks they come back.
/// </summary>
[Serializable]
public class Settings
{
    public int volume = 5;
    public string name = "";
}

/// <summary>
/// An empty NetMessage subclass; the registry test uses it to show that ProcessRsp notifies
/// listeners of its concrete type while GetMessageType throws ArgumentException for it.
/// </summary>
public class PingMsg : NetMessage
{
}

public class ServiceTests
{
    [Fact]
    public void FilesAreKeptEncryptedAndReadBack()
    {
        Play.Start();
        Data.SaveBuildTime("2026-12-13");
        // SaveBuildTime writes JSON text into the user file, so the key and value are checked as a
        // raw substring of that file.
        Assert.Contains("\"buildTimeStr\":\"2026-12-13\"", File.ReadAllText(CONST.USER_FILE_PATH));

        Common.SavePersistFile("save/notes.bin", "五花肉");
        byte[] onDisk = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "save/notes.bin"));
        // The bytes on disk must not decode to the plain text, which shows SavePersistFile
        // encrypts; GetPersistFile then decrypts them back.
        Assert.DoesNotContain("五花肉", System.Text.Encoding.UTF8.GetString(onDisk));
        Assert.Equal("五花肉", Common.GetPersistFile("save/notes.bin"));
        // A missing file gives null from both readers, yet after GetPersistFileBytes a file exists
        // at that path, as the next assertions check.
        Assert.Null(Common.GetPersistFile("save/none.bin"));
        Assert.Null(Common.GetPersistFileBytes("none.bin"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "none.bin")));
        // Decrypting with a different key yields null rather than an exception.
        Assert.Null(Common.Decrypt(onDisk, "another key"));

        Common.SavePersistConfig("game", "{\"server\":\"local\"}");
        Assert.Equal("{\"server\":\"local\"}", Common.GetPersistConfigString("game"));
        // The config saved above is found by LoadConfig and parsed into CommonConfig, while
        // LoadResourceConfig does not see it.
        Assert.Equal("local", ((CommonConfig)CommonConfig.FromDict(Common.LoadConfig("game", true, false))).server);
        Assert.Null(Common.LoadResourceConfig("game"));
        // A config that exists nowhere returns null with these flags and also sets
        // Host.quitRequested.
        Assert.Null(Common.LoadConfig("absent", true, true));
        Assert.True(Host.quitRequested);

        var file = new FastSecurityFile<Settings>("settings.bin", new Settings());
        file.content.volume = 9;
        file.content.name = "锅";
        file.Save();
        // A second instance on the same file name loads what the first saved, so the fresh
        // Settings passed in does not override the stored values.
        var again = new FastSecurityFile<Settings>("settings.bin", new Settings());
        Assert.Equal(9, again.content.volume);
        Assert.Equal("锅", again.content.name);

        var pet = new PetInfo { id = 3, name = "猪", grade = "A" };
        // The in-memory round trip is checked first, then the file variant; a path with no file
        // deserializes to null.
        var back = (PetInfo)EasySerializer.DeserializeObject(EasySerializer.SerializeObject(pet));
        Assert.Equal("猪", back.name);
        string path = Path.Combine(Play.DataDir, "pet.bin");
        EasySerializer.SerializeObjectToFile(pet, path);
        Assert.Equal(3, ((PetInfo)EasySerializer.DeserializeObjectFromFile(path)).id);
        Assert.Null(EasySerializer.DeserializeObjectFromFile(path + ".none"));
    }

    [Fact]
    public void KickAndReconnectSessionEvents()
    {
        Play.Start();
        Play.LogIn();
        // After a disconnect, exactly three reconnect attempts are logged within 3.2 simulated
        // seconds.
        GameService.instance.onDisconnected();
        Play.Do("wait 3.2");
        Assert.Equal(3, Play.Log.Count(l => l == "尝试自动重连"));
        // Reporting the connection as up stops the retries: three more seconds add no attempt, and
        // the success line is logged.
        GameService.instance.onConnectionState(true);
        Play.Do("wait 3");
        Assert.Equal(3, Play.Log.Count(l => l == "尝试自动重连"));
        Assert.True(Play.Logged("重连成功!"));

        Play.Do("click btn_selet", "wait 0.1");
        // A kick while in game returns to the login button, removes MainView, opens a prompt and
        // leaves no PotModel instances.
        GameService.instance.OnKicked(1);
        Play.Do("wait 0.1");
        string screen = Play.Screen;
        Assert.Contains("userLoginBtn [button]", screen);
        Assert.DoesNotContain("MainView", screen);
        Assert.Contains("PromptView(Clone)/mTitle", screen);
        Assert.Empty(Model.GetAll<PotModel>());
    }

    [Fact]
    public void TheMessageRegistryFindsItsHandlers()
    {
        Play.Start();
        Play.LogIn();
        GameService service = GameService.instance;
        // GetCmd, the Cmd2DefDic table and GetCmdByName all resolve handlers; an unknown name maps
        // to MESSAGE_TYPE.NONE.
        Assert.IsType<HEARTBEAT>(service.GetCmd<HEARTBEAT>());
        Assert.IsType<RECONNECT>(service.Cmd2DefDic[MESSAGE_TYPE.RECONNECT]);
        Assert.Equal(MESSAGE_TYPE.HEARTBEAT, service.GetCmdByName("heartbeat"));
        Assert.Equal(MESSAGE_TYPE.NONE, service.GetCmdByName("no such command"));
        service.SendMsg(MESSAGE_TYPE.HEARTBEAT);
        Assert.True(Play.Logged("--> "));

        PingMsg heard = null;
        TMessage.AddListener<PingMsg>(m => heard = m);
        var ping = new PingMsg();
        // ProcessRsp with a null response still notifies listeners, passing the message object
        // itself.
        ping.ProcessRsp(null);
        Assert.Same(ping, heard);
        Assert.Throws<ArgumentException>(() => ping.GetMessageType());
    }

    [Fact]
    public void PinchZoomsAndSwipePansInsideTheBounds()
    {
        Play.Start();
        Play.LogIn();
        Camera cam = Camera.main;
        float size = cam.orthographicSize;
        // A 300-pixel leftward swipe moves the camera to x 2.1, compared to three decimal places.
        Play.Do("swipe -300 0");
        Assert.Equal(2.1f, cam.transform.position.x, 3);

        CoreFramework.TMessage.Notify<HideMainViewMsg>(null);
        // A positive pinch zooms in, shrinking orthographicSize; a leftward swipe afterwards still
        // moves the camera right.
        Play.Do("pinch 200");
        Assert.True(cam.orthographicSize < size);
        float x = cam.transform.position.x;
        Play.Do("swipe -100 0");
        Assert.True(cam.transform.position.x > x);
        // An extreme swipe must be clamped rather than carried through, so the bound is checked
        // with a small tolerance.
        Play.Do("swipe -100000 0");
        Assert.True(cam.transform.position.x + cam.orthographicSize * 0.5625f <= 14.001f);

        // Five large outward pinches end at 1.11 times the starting size, so zooming out stops at
        // that bound instead of growing with each pinch.
        Play.Do("pinch -390", "pinch -390", "pinch -390", "pinch -390", "pinch -390");
        Assert.Equal(size * 1.11f, cam.orthographicSize, 3);
    }

    [Fact]
    public void AndroidOnlyFlowsRunAgainstTheBridgeStandIn()
    {
        Play.Start();
        Play.LogIn();
        GameObject app = GameObject.Find("AppMain");
        // SendMessage calls AppMain's callbacks by name; a payment failure string is shown as a
        // prompt title.
        app.SendMessage("AndroidSendUnityToPay", "支付失败");
        Assert.Contains("mTitle \"支付失败\"", Play.Screen);
        string image = null;
        TMessage.AddListener<OnImageSelectMsg>(m => image = m.str);
        // The gallery callback re-broadcasts its string as an OnImageSelectMsg.
        app.SendMessage("OnGetPhotoFromGallery", "photo.png");
        Assert.Equal("photo.png", image);
        string config = null;
        // Reading a streaming-asset config that does not exist hands null to the callback, without
        // a NullReference entry in the log.
        app.GetComponent<AppMain>().StartCoroutine(Common.GetStreamingAssetConfigString("game", s => config = s));
        Play.Do("wait 0.1");
        Assert.Null(config);
        Assert.Equal(0, Play.Log.Count(l => l.StartsWith("NullReference")));
    }

    [Fact]
    public void TheEntrySceneReportsTheUpdateAndShowsItsPrompts()
    {
        Play.Start();
        Host.Reset();
        Host.LoadSceneNow("entry");
        Play.Do("wait 0.06");
        Assert.Contains("detailTxt \"正在检查资源...\"", Play.Screen);
        var version = GameObject.Find("VersionManager");
        // hotManager is deactivated before the permission coroutine is started by name, and the
        // log confirms no permission check is needed.
        version.GetComponent<VersionManager>().hotManager.SetActive(false);
        version.GetComponent<VersionManager>().StartCoroutine("CheckAndroidPermission");
        Assert.True(Play.Logged("needn't check permission"));

        bool ok = false;
        // With a 60-second argument, no OK button is displayed and the callback fires on its own
        // once time runs out (not by 59.9 s, but by 60.1 s), closing the prompt.
        EntryPromptManager.Instance.Show("下载完成，点击确定进行安装！", () => ok = true, null, 60, TextAnchor.MiddleCenter);
        Assert.True(EntryPromptManager.Instance.isShow);
        Assert.Contains("mTitle \"下载完成，点击确定进行安装！\"", Play.Screen);
        Assert.DoesNotContain("mButtonOK", Play.Screen);
        Play.Do("wait 59.9");
        Assert.False(ok);
        Play.Do("wait 0.2");
        Assert.True(ok);
        Assert.False(EntryPromptManager.Instance.isShow);

        // versionFilePath and DownloadVersion are non-public, so reflection points the download
        // folder at the test data directory and starts a download from an address that serves
        // nothing.
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var manager = version.GetComponent<VersionManager>();
        typeof(VersionManager).GetProperty("versionFilePath", flags).SetValue(manager, Play.DataDir + "/");
        typeof(VersionManager).GetMethod("DownloadVersion", flags).Invoke(manager, new object[] { "http://127.0.0.1:1/game.apk", "game.apk" });
        Play.Do("wait 1.5");
        // Within 1.5 seconds the failure shows both in the progress text and in a retry prompt.
        Assert.Contains("progressTxt \"下载失败\"", Play.Screen);
        Assert.Contains("mTitle \"下载失败，点击确定重新下载！\"", Play.Screen);
    }
}
