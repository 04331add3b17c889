/// <summary>
/// Version parts are strings, so joining them is text, not arithmetic.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "110";
    public const string Build = "0";
    public const string Revision = "0";
    public const string CopyRight = "© Example Electronics Co., Ltd.";
}
