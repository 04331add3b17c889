/*
 * Topology nodes that edit their child list by position, with the arguments for building a child
 * passed as untyped parameters; the generic form also exposes the last child typed as TChild.
 */
namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 子节点管理
	/// </summary>
	public interface IChildrenManager : ITopologyNode
	{
		void Clear();

		void AppendChild(params object[] parameters);

		void InsertChild(int index, params object[] parameters);

		void RemoveChild(int index);

		void ReplaceChild(int index, params object[] parameters);
	}

	/// <summary>
	/// 子节点管理
	/// </summary>
	/// <typeparam name="TChild"></typeparam>
	public interface IChildrenManager<TChild> : IChildrenManager
		, ITopologyNode where TChild : ITopologyNode
	{
		TChild LastChild { get; }
	}
}
