using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 轴类型
	/// </summary>
	public enum AxisCategory
	{
		/// <summary>
		/// 附加轴
		/// </summary>
		Extend,

		/// <summary>
		/// 标准轴
		/// </summary>
		Standard
	}
}
