/// <summary>
/// Lets a possibly null string call string.IsNullOrEmpty as an extension.
/// </summary>
public static class StringExtension
{
    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }
}
