using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CoreFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as a player does: boots the start's scenes and gives the driver's commands. One
/// process holds one engine, so every test starts the game afresh (a new process, as far as the game
/// can tell) with its own PlayerPrefs, against the server stand-in on a free port.
/// </summary>
public static class Play
{
    public static readonly List<string> Log = new List<string>();
    public static readonly int Port;
    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "porkgame-tests-" + Guid.NewGuid().ToString("N"));

    static Play()
    {
        Application.persistentDataPath = Path.Combine(DataDir, "persistent");
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Directory.CreateDirectory(Path.Combine(DataDir, "server"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "server", "accounts.json"), Path.Combine(DataDir, "server", "accounts.json"));
        new GameServer(Port, Path.Combine(DataDir, "server")).Start();
        Host.onLog += (type, message) => { lock (Log) Log.Add(message); };
    }

    public static string Server { get { return "http://127.0.0.1:" + Port; } }

    /// <summary>Starts the game; a fresh profile wipes what earlier runs saved.</summary>
    public static void Start(bool fresh = true)
    {
        Host.Reset();
        Model.DeleteAll();
        PotModel.ClearMission();
        UICache.isKicked = false;
        if (fresh)
        {
            foreach (var f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
            PlayerPrefs.DeleteAll();
        }
        foreach (string key in Gconfig.instance.Keys.Cast<string>().ToList())
            Gconfig.instance[key] = Gconfig.instance[key].ToString().Replace("http://127.0.0.1:18080", Server);
        Log.Clear();
        Game.Boot();
    }

    /// <summary>Runs driver commands, one a line; returns what the last one showed.</summary>
    public static string Do(params string[] commands)
    {
        string shown = null;
        foreach (var c in commands) shown = Driver.Execute(c);
        return shown;
    }

    public static void LogIn(string phone = "13800000001", string pwd = "pork123")
    {
        Do("type userName " + phone, "type passWord " + pwd, "click userLoginBtn", "wait 0.5");
    }

    public static bool Logged(string text) { lock (Log) return Log.Any(l => l.Contains(text)); }
    public static string Screen { get { return Do("dump"); } }
}

public static class Profile
{
    /// <summary>Starts the game with saved progress: changes made to UserInfo, saved, then a restart.</summary>
    public static void Saved(System.Action<UserInfo> change)
    {
        Play.Start();
        change(UserInfo.instance);
        UserInfo.instance.Save();
        Play.Do("quit");
        Play.Start(fresh: false);
        Play.LogIn();
    }
}
