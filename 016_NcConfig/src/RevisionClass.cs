/*------------------------------------------------------------------
 * 说明：用于存放修订版本号的定义
 * 注意：此文件由修订号钩子自动生成，请勿修改
------------------------------------------------------------------*/

internal static class RevisionClass
{
    /// <summary>
    /// Each part is a string constant, and read in order they give 1.200.5.60.
    /// </summary>
    public const string Major = "1";
    public const string Minor = "200";
    public const string Build = "5";
    public const string Revision = "60";
    public const string CopyRight = "Copyright © 2018 - 2026 Contoso Works，版权所有";
}
