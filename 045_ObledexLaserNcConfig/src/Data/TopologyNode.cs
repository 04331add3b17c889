/*
 * Base for the device tree nodes, holding type, parent, children, replace and remove permissions,
 * and naming fields. Name is derived from ProductName and ProductIndex unless a factory assigns
 * it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Data
{
    public abstract class TopologyNode : ITopologyNode
    {
        private string _name;

        public abstract TopologyNodeTypes Type { get; set; }

        /// <summary>
        /// 节点是否可以被替换 如扩展型控制器可替换为EtherCAT型控制器
        /// </summary>
        public virtual bool CanBeReplace { get; protected set; }

        /// <summary>
        /// 节点是否可以被移除
        /// </summary>
        public virtual bool CanBeRemove { get; protected set; }

        /// <summary>
        /// 父节点
        /// </summary>
        public ITopologyNode Parent { get; set; }

        /// <summary>
        /// 节点名称 用于显示到树结构 格式为  ProductName_Index 用于区分同类设备
        /// </summary>
        public string Name
        {
            // Computed and cached once it is non-empty. ProductName "Servo" with ProductIndex 2
            // gives "Servo_2", and with index 0 gives "Servo". Later changes to either field are
            // not reflected, but an empty result is recomputed on the next read.
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = ProductIndex != 0 && !string.IsNullOrWhiteSpace(ProductName)
                        ? $"{ProductName}_{ProductIndex}"
                        : ProductName;
                }
                return _name;
            }
            internal set => _name = value;
        }

        /// <summary>
        /// 产品型号  用于显示到树结构
        /// </summary>
        public string ProductName { get; set; } = string.Empty;

        /// <summary>
        /// 产品固件型号索引 用于区分同类设备
        /// </summary>
        public int ProductIndex { get; set; }

        /// <summary>
        /// 同类设备在树结构中的顺序编号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 是否为叶子节点
        /// </summary>
        public bool IsLeaf { get; set; }

        /// <summary>
        /// 树状结构
        /// </summary>
        public IList<ITopologyNode> Children { get; set; }

        protected TopologyNode()
        {
            Children = new List<ITopologyNode>();
        }

        /// <summary>
        /// Static on the base class, so a single dictionary is shared by all node subclasses.
        /// </summary>
        protected static ConcurrentDictionary<string, int> ProductIndexDictionary = new ConcurrentDictionary<string, int>();

    }
}
