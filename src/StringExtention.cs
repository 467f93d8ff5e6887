/// <summary>
/// String helpers.
/// </summary>
public static class StringExtention
{
    /// <summary>
    /// True when the text is null, empty or only white space.
    /// </summary>
    public static bool IsNullEmptyWhiteSpace(this string Text)
    {
        return Text == null || Text.Trim().Length == 0;
    }
}
