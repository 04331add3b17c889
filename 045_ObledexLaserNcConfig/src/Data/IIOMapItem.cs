namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// IO映射条目接口（逻辑端口和物理端口匹配）
	/// </summary>
	public interface IIOMapItem
	{
		/// <summary>
		/// 端口类型
		/// </summary>
		PortTypes PortType { get; }

		/// <summary>
		/// 逻辑GPath
		/// </summary>
		string LogicalGPath { get; }

		/// <summary>
		/// 物理GPath
		/// </summary>
		string PhysicalGPath { get; }

		/// <summary>
		/// 条目所属层级
		/// </summary>
		ItemLevel ItemLevel { get; }
	}
}
