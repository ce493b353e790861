/// <summary>
/// Simple_Msg types for the main and end views. ShowEndViewMsg carries a Sprite.
/// </summary>
public class ShowMainViewMsg : Simple_Msg
{
}

public class HideMainViewMsg : Simple_Msg
{
}

public class UpdateMainViewMsg : Simple_Msg
{
}

public class ShowEndViewMsg : Simple_Msg
{
    public UnityEngine.Sprite sprite;
}
