/// <summary>
/// A Simple_Msg carrying tip text plus author and date strings.
/// </summary>
public class GetVersionTipMsg : Simple_Msg
{
    public string tipStr;
    public string author;
    public string date;
}
