/// <summary>
/// Resource folders that Resourcer searches, each ending with its separator.
/// </summary>
public static class ResConfig
{
    public static readonly string[] RESDIR = { "UI/", "AUDIO/" };
}

/// <summary>
/// Names of the server addresses in the config resource.
/// </summary>
public static class UrlInfo
{
    public const string LoginGame = "LoginGame";
}
