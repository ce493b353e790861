// Stand-in for the game's server (sign-in and upload service): a small HTTP server on 127.0.0.1.
// LoginGame checks phone and pwd against accounts.json and hands out a token; UpLoadTexture stores a
// multipart file for a signed-in token. Replies have the shape WebManager reads: code, message, data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
    readonly string dataDir;

    public GameServer(int port, string dataDir)
    {
        this.dataDir = dataDir;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        listener.BeginGetContext(OnContext, null);
    }

    void OnContext(IAsyncResult ar)
    {
        HttpListenerContext ctx;
        try { ctx = listener.EndGetContext(ar); listener.BeginGetContext(OnContext, null); }
        catch (Exception) { return; }
        string body;
        try { body = Handle(ctx.Request); }
        catch (Exception e) { body = Reply(500, e.Message, null); }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        ctx.Response.ContentType = "application/json;charset=utf-8";
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    static string Reply(int code, string message, object data)
    {
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", code }, { "message", message }, { "data", data } });
    }

    string Handle(HttpListenerRequest req)
    {
        var ms = new MemoryStream();
        req.InputStream.CopyTo(ms);
        switch (req.Url.AbsolutePath)
        {
            case "/user/login": return Login(Encoding.UTF8.GetString(ms.ToArray()));
            case "/user/upload": return Upload(req, ms.ToArray());
            default: return Reply(404, "接口不存在", null);
        }
    }

    string Login(string json)
    {
        string phone, pwd;
        try
        {
            var login = JsonDocument.Parse(json).RootElement;
            phone = login.GetProperty("phone").GetString();
            pwd = login.GetProperty("pwd").GetString();
        }
        catch (Exception) { return Reply(400, "参数错误", null); }
        var accounts = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataDir, "accounts.json"))).RootElement;
        var account = accounts.EnumerateArray().FirstOrDefault(a => a.GetProperty("phone").GetString() == phone);
        if (account.ValueKind == JsonValueKind.Undefined) return Reply(401, "账号不存在", null);
        if (account.GetProperty("pwd").GetString() != pwd) return Reply(401, "账号或密码错误", null);
        string token = Guid.NewGuid().ToString("N");
        int id = account.GetProperty("id").GetInt32();
        lock (tokens) tokens[token] = id;
        return Reply(200, "登录成功", new Dictionary<string, object> { { "token", token }, { "id", id } });
    }

    string Upload(HttpListenerRequest req, byte[] body)
    {
        lock (tokens)
            if (req.Headers["Authorization"] == null || !tokens.ContainsKey(req.Headers["Authorization"])) return Reply(403, "登录已失效", null);
        Match boundary = Regex.Match(req.ContentType ?? "", "boundary=(.+)");
        if (!boundary.Success) return Reply(400, "没有文件", null);
        string text = Encoding.Latin1.GetString(body);
        Match part = Regex.Match(text, "filename=\"([^\"]+)\"[^\\r]*\\r\\n(?:[^\\r]+\\r\\n)*\\r\\n");
        if (!part.Success) return Reply(400, "没有文件", null);
        int start = part.Index + part.Length;
        int end = text.IndexOf("\r\n--" + boundary.Groups[1].Value, start, StringComparison.Ordinal);
        string name = Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(part.Groups[1].Value);
        string dir = Path.Combine(dataDir, "uploads");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, name), body.Skip(start).Take(end - start).ToArray());
        return Reply(200, "上传成功", new Dictionary<string, object> { { "url", "/uploads/" + name } });
    }
}
