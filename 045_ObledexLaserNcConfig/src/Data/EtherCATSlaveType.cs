namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// EtherCAT从站类型
	/// </summary>
	public enum EtherCATSlaveType
	{
		/// <summary>
		/// 未知
		/// </summary>
		Unknown = 0x0001,

		/// <summary>
		/// 伺服轴
		/// </summary>
		Servo = 0x0002,

		/// <summary>
		/// 扩展 IO 模块
		/// </summary>
		EXIO = 0x0004
	}
}
