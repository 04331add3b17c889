using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 拓扑节点接口
	/// </summary>
	/// <remarks>
	/// 最基础的泛型接口，用于提供公共的属性（让其他所有泛型的接口继承自这个接口）
	/// </remarks>
	public interface ITopologyNode
	{
		/// <summary>
		/// 模块名称
		/// </summary>
		string Name { get; }

		/// <summary>
		/// 拓扑节点类型
		/// </summary>
		TopologyNodeTypes Type { get; }

		/// <summary>
		/// 型号名称
		/// </summary>
		string ProductName { get; set; }

		/// <summary>
		/// 型号索引
		/// </summary>
		int ProductIndex { get; set; }

		/// <summary>
		/// 物理位置索引
		/// </summary>
		int Index { get; set; }

		/// <summary>
		/// 父节点
		/// </summary>
		ITopologyNode Parent { get; }

		/// <summary>
		/// 子节点集合
		/// </summary>
		IList<ITopologyNode> Children { get; set; }

		/// <summary>
		/// 叶子节点，即已经不能再继续拆分的基础部件
		/// </summary>
		bool IsLeaf { get; set; }

		/// <summary>
		/// 可以替换
		/// </summary>
		bool CanBeReplace { get; }

		/// <summary>
		/// 可以移除
		/// </summary>
		bool CanBeRemove { get; }
	}
}
