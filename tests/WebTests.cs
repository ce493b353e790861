/*
 * Runs WebManager and GameTool requests against the test server at Play.Server, using URLs from
 * Gconfig. The tests check how answers are sorted into success data or a failure message. Cases
 * include a good login, bad form parameters, a missing endpoint, a timeout from a listener that
 * never replies, an expired or stale session, token-guarded uploads, raw requests and file
 * downloads.
 */
using System.Collections;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class WebTests
{
    /// <summary>
    /// Gconfig maps endpoint keys such as LoginGame to full URLs.
    /// </summary>
    static string Url(string key) { return Gconfig.instance[key].ToString(); }

    /// <summary>Runs a request coroutine on the scene's WebManager; returns (success data, failure message).</summary>
    static (JsonData data, string error) Run(System.Func<System.Action<JsonData>, System.Action<string>, IEnumerator> request)
    {
        // Both results start null; after a 0.1-second wait, one is expected to be set, and a
        // slower request returns both as null.
        JsonData data = null;
        string error = null;
        WebManager.Instance.StartCoroutine(request(d => data = d, m => error = m));
        Play.Do("wait 0.1");
        return (data, error);
    }

    /// <summary>
    /// Builds the login request body as a JSON object with phone and pwd fields.
    /// </summary>
    static string Login(string phone, string pwd) { return "{\"phone\":\"" + phone + "\",\"pwd\":\"" + pwd + "\"}"; }

    [Fact]
    public void RequestsReachTheServerAndSortItsAnswers()
    {
        Play.Start();
        var web = WebManager.Instance;
        var ok = Run((s, f) => web.Request(Url("LoginGame"), Login("13800000001", "pork123"), s, f, false, WebType.POST));
        Assert.Null(ok.error);
        Assert.Equal(1, (int)ok.data["data"]["id"]);

        var form = new WWWForm();
        // An empty form fails with the server's parameter message, for both RequestWWWForm and the
        // similarly named RequestWWWFrom.
        Assert.Equal("参数错误", Run((s, f) => web.RequestWWWForm(Url("LoginGame"), form, s, f, false)).error);
        Assert.Equal("参数错误", Run((s, f) => web.RequestWWWFrom(Url("LoginGame"), form, s, f, false)).error);
        Assert.Equal("接口不存在", Run((s, f) => web.RequestWWWForm(Play.Server + "/nothing", null, s, f, false, WebType.GET)).error);

        // Port 0 lets the OS pick a free loopback port; the listener accepts connections but never
        // answers, so with timeout set to 1 the request ends in the timeout message.
        var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        web.timeout = 1;
        Assert.Equal("网络请求超时", Run((s, f) => web.Request("http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/", "{}", s, f, false)).error);
        silent.Stop();
    }

    [Fact]
    public void AGoneSessionReturnsToLoginAndUploadsNeedAToken()
    {
        Play.Start();
        Play.LogIn();
        var web = WebManager.Instance;
        var png = new Texture2D(4, 4).EncodeToPNG();
        // Uploading before login fails as an expired session and leaves no spinner showing.
        Assert.Equal("登录已失效", Run((s, f) => web.RequsetTexture(Url("UpLoadTexture"), png, s, f)).error);
        Assert.False(SpinView.Instance.isShow);

        web.LoginGame("13800000001", "pork123");
        Play.Do("wait 0.1");
        JsonData uploaded = null;
        // RequsetTex takes only a success callback; the returned url is resolved under the
        // server's data folder so the stored bytes can be compared with the PNG.
        web.RequsetTex(Url("UpLoadTexture"), png, d => uploaded = d);
        Play.Do("wait 0.1");
        string stored = Path.Combine(Play.DataDir, "server", uploaded["data"]["url"].ToString().TrimStart('/'));
        Assert.Equal(png, File.ReadAllBytes(stored));

        // A stale token on a token-checked request brings up the other-device prompt and sends the
        // player back to login.
        UserInfo.instance.token = "stale";
        Run((s, f) => web.Request(Url("UpLoadTexture"), "{}", s, f, true, WebType.POST));
        string screen = Play.Screen;
        Assert.Contains("mTitle \"该用户在其他设备上登录\"", screen);
        Assert.Contains("userLoginBtn [button]", screen);
        Assert.DoesNotContain("MainView", screen);
    }

    [Fact]
    public void GameToolRequestsAndDownloads()
    {
        Play.Start();
        var mono = WebManager.Instance;
        string body = null;
        // A 404 still completes: the body holds the server's JSON error, and the download writes
        // that same body to the file and reports success.
        mono.StartCoroutine(GameTool.SendWebRequest(Play.Server + "/nothing", null, (ok, r) => body = ok ? r.downloadHandler.text : r.error));
        bool fileOk = false;
        string file = Path.Combine(Play.DataDir, "download", "nothing.txt");
        mono.StartCoroutine(GameTool.SendDownloadRequest(Play.Server + "/nothing", file, null, (ok, r) => fileOk = ok));
        bool? reached = null;
        // An unreachable port reports false through the callback; the single wait below covers all
        // three coroutines.
        mono.StartCoroutine(GameTool.SendWebRequest("http://127.0.0.1:1/", null, (ok, r) => reached = ok));
        Play.Do("wait 0.2");
        Assert.Contains("\"code\":404", body);
        Assert.True(fileOk);
        Assert.Equal(body, File.ReadAllText(file));
        Assert.False(reached);
    }
}
