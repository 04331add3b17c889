/// <summary>
/// Version parts are held as strings, for example "1", "200", "5", "60".
/// </summary>
internal static class RevisionClass
{
    public const string Major = "1";
    public const string Minor = "200";
    public const string Build = "5";
    public const string Revision = "60";
    public const string CopyRight = "Copyright © 2018 - 2026 示例科技有限公司，版权所有";
}
