using UnityEngine;

/// <summary>
/// The game's log: passes to Debug while EnableLog is on.
/// </summary>
public static class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogFormat(string format, params object[] args)
    {
        if (EnableLog)
        {
            Debug.LogFormat(format, args);
        }
    }

    public static void LogWarning(object message)
    {
        if (EnableLog)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        if (EnableLog)
        {
            Debug.LogError(message);
        }
    }
}

/// <summary>
/// Trace lines of the device services.
/// </summary>
public static class ATrace
{
    public static void Log(string message)
    {
        Debuger.Log("[ATrace] " + message);
    }
}
