/// 用于存储和获取版本号，保证各处的代码一致，像C等版本号不建议使用;
internal static class RevisionClass
{
    /// <summary>
    /// Being const, these strings are copied into referencing code when that code is compiled.
    /// </summary>
    public const string Major = "3";
    public const string Minor = "110";
    public const string Build = "0";
    public const string Revision = "0";
    public const string CopyRight = "© Example Corp.，版权所有";
}
