// The start: what the Unity player would do. Builds the entry scene, runs the frame loop and reads the
// player's commands (Driver) from standard input, printing every Debug line.
// `Game server [port]` runs the game server stand-in instead.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Game
{
    static bool registered;

    /// <summary>A fresh start of the game: the entry scene, then frames until the main scene is up.</summary>
    public static void Boot()
    {
        if (!registered)
        {
            registered = true;
            Scenes.Register();
        }
        Host.LoadSceneNow("entry");
        Host.Run(1);
    }

    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "server")
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : 18080;
            new GameServer(port, Path.Combine(AppContext.BaseDirectory, "server")).Start();
            Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
        Host.onLog += (type, message) => Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
        Boot();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            string shown;
            try { shown = Driver.Execute(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { shown = "bad command: " + line; }
            if (shown != null) Console.Write(shown.EndsWith("\n") ? shown : shown + "\n");
        }
        if (!Host.quitRequested) Driver.Execute("quit");
        return 0;
    }
}
