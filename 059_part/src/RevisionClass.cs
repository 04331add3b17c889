internal static class RevisionClass
{
    /// <summary>
    /// Version parts are const strings, so they are joined as text, never summed.
    /// </summary>
    public const string Major = "3";
    public const string Minor = "110";
    public const string Build = "0";
    public const string Revision = "0";
    public const string CopyRight = "© Example Corp. All rights reserved.";
}
