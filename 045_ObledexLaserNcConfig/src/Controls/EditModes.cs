using System;

namespace Obledex.Laser.NcConfig.Controls
{
	/// <summary>
	/// Port and AttachInfo are separate flags; All is both combined.
	/// </summary>
	[Flags]
	public enum EditModes
	{
		/// <summary>
		/// 不可编辑
		/// </summary>
		None = 0,

		/// <summary>
		/// 可编辑端口
		/// </summary>
		Port = 1,

		/// <summary>
		/// 可编辑端口附加信息
		/// </summary>
		AttachInfo = 2,

		/// <summary>
		/// 可编辑端口和端口附加信息
		/// </summary>
		All = 3
	}
}
