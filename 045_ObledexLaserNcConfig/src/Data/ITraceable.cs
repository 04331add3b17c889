using System;

namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 表示此对象可监控
	/// </summary>
	public interface ITraceable
	{
		/// <summary>
		/// Indicator for changed
		/// </summary>
		bool IsModified { get; set; }

		/// <summary>
		/// 当属性IsModified改变时触发
		/// </summary>
		// ReSharper disable once InconsistentNaming
		event Action IsModifiedChangedEvent;
	}
}
