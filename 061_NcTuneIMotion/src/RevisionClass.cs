/// <summary>
/// 主版本号
/// </summary>
internal static class RevisionClass
{
	public const string Major = "3";

	/// <summary>
	/// 子版本号 
	/// </summary>
	public const string Minor = "110";

	/// <summary>
	/// 编译版本号
	/// </summary>
	public const string Build = "0";

	/// <summary>
	/// 修订版本号
	/// </summary>
	public const string Revision = "0";

	/// <summary>
	/// 版权信息
	/// </summary>
	public const string CopyRight = "© 示例公司，版权所有";
}
