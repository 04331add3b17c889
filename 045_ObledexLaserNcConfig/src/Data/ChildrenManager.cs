using System.Linq;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// A topology node that builds its own children: each child is made by CreateChild from the
    /// parameters given, and Index always equals the child's position.
    /// </summary>
    public abstract class ChildrenManager<TChild> : TopologyNode, IChildrenManager<TChild> where TChild : ITopologyNode
    {
        public abstract TChild CreateChild(int index, params object[] parameters);

        public TChild LastChild => Children.OfType<TChild>().LastOrDefault();

        public void Clear()
        {
            Children.Clear();
        }

        public void AppendChild(params object[] parameters)
        {
            Children.Add(CreateChild(Children.Count, parameters));
        }

        public void InsertChild(int index, params object[] parameters)
        {
            Children.Insert(index, CreateChild(index, parameters));
            Reindex();
        }

        public void RemoveChild(int index)
        {
            Children.RemoveAt(index);
            Reindex();
        }

        public void ReplaceChild(int index, params object[] parameters)
        {
            Children[index] = CreateChild(index, parameters);
        }

        private void Reindex()
        {
            for (var i = 0; i < Children.Count; i++)
            {
                Children[i].Index = i;
            }
        }
    }

    /// <summary>A child of a controller: a drive, an EXIO module or an unknown slave.</summary>
    public interface IControllerChild : ITopologyNode
    {
    }

    /// <summary>The root of the device tree; its children are the controllers.</summary>
    public sealed class ConnectionNode : ChildrenManager<ControllerNode>
    {
        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.None;

        /// <summary>parameters[0] is the controller's product name.</summary>
        public override ControllerNode CreateChild(int index, params object[] parameters) =>
            ControllerNode.Create(this, index, parameters);
    }
}
