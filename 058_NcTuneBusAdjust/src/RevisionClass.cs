#pragma warning disable 169

static class RevisionClass
{
    /// <summary>
    /// Const strings are copied into each caller at its compile time.
    /// </summary>
    public const string Major = "3";
    public const string Minor = "110";
    public const string Build = "0";
    public const string Revision = "0";
    public const string CopyRight = "© 示例公司，版权所有";
}
