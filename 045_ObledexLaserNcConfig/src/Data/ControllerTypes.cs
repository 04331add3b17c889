using System;

namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 控制器工作模式
	/// </summary>
	[Flags]
	public enum ControllerTypes
	{
		/// <summary>
		/// 未知
		/// </summary>
		Unknown = 0x0001,

		/// <summary>
		/// 标准（自主加工）
		/// </summary>
		Lambda = 0x0002,

		/// <summary>
		/// 附加（不能进行自主加工）
		/// </summary>
		Extend = 0x0004,

		/// <summary>
		/// 跟随
		/// </summary>
		Follow = 0x0008,

		/// <summary>
		/// EtherCAT
		/// </summary>
		EtherCAT = 0x0010,

		/// <summary>
		/// 脉冲
		/// </summary>
		Pulse = 0x0020,

		/// <summary>
		/// Composite values combine base flags; Unknown is a flag too, not zero.
		/// </summary>
		FollowExtend = Follow | Extend,

		LambdaPulse = Lambda | Pulse,

		LambdaEtherCATPulse = Lambda | EtherCAT | Pulse
	}
}
