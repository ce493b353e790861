/// <summary>
/// A Simple_Msg carrying a content string for hot update display.
/// </summary>
public class ShowHotUpdateTextMsg : Simple_Msg
{
    public string content;
}
