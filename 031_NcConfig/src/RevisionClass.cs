static class RevisionClass
{
    /// <summary>
    /// Version parts are const strings, so they can be joined at compile time, for example in
    /// attribute arguments.
    /// </summary>
    public const string Major = "1";
    public const string Minor = "200";
    public const string Build = "5";
    public const string Revision = "60";
    public const string CopyRight = "Copyright © 2018 - 2026 Sample Controls Inc.";
}
