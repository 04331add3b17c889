using System.Collections.ObjectModel;
using Obledex.Laser.NcConfig;

namespace DravaVik.Addin.Model
{
    /// <summary>
    /// A navigation tree node. ParentID refers to the NodeID of its parent, and TargetView names
    /// the view to open.
    /// </summary>
    public class TreeNode : NotifyModel
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public int NodeID { get; set; }
        /// <summary>
        /// 父节点ID
        /// </summary>
        public int ParentID { get; set; }
        /// <summary>
        /// 节点名称
        /// </summary>
        public string NodeName { get; set; }
        /// <summary>
        /// 父节点名称
        /// </summary>
        public string ParentName { get; set; }
        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<TreeNode> ChildNodes { get; set; }
        /// <summary>
        /// 目标界面名
        /// </summary>
        public string TargetView { get; set; }
        /// <summary>
        /// 该节点是定义节点类型
        /// </summary>
        public DravaVikModExType ModType { get; set; }

        public TreeNode()
        {
            // Starts empty, so leaf nodes have an empty collection rather than null.
            ChildNodes = new ObservableCollection<TreeNode>();
        }
    }
}
