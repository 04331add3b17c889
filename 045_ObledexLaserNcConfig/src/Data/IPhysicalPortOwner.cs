namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 物理端口所有者
	/// </summary>
	/// <remarks>
	/// 最基础的泛型接口，用于提供公共的属性（让其他所有泛型的接口继承自这个接口）
	/// </remarks>
	public interface IPhysicalPortOwner
	{
		/// <summary>
		/// 所有者名称
		/// </summary>
		string Name { get; }
	}
}
