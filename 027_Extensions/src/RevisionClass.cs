/// <summary>
/// Parts are const strings, so they are baked into each referencing assembly at compile time.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "2";
    public const string Minor = "522";
    public const string Build = "3";
    public const string Revision = "0";
    public const string CopyRight = "© 样例集团，版权所有";
}
