/*
 * Fallback controller child for slaves that are neither Exio nor servo drivers, filled in from
 * UnknownSlaveInfo when one is passed.
 */
namespace Obledex.Laser.NcConfig.Data
{
    public class UnknownSlaveNode : TopologyNode, IControllerChild
    {
        /// <summary>
        /// 未知从站节点信息
        /// </summary>
        public UnknownSlaveInfo NodeInfo { get; set; }

        internal static UnknownSlaveNode Create(ControllerNode owner, int index, object[] parameters)
        {
            var node = new UnknownSlaveNode
            {
                Parent = owner,
                Index = index,
                Name = "Unknown"
            };
            // When the first parameter is not an UnknownSlaveInfo, the node keeps the Name
            // "Unknown" and a null NodeInfo.
            if (parameters == null || parameters.Length < 1 || !(parameters[0] is UnknownSlaveInfo slaveInfo))
            {
                return node;
            }

            node.ProductName = ControllerChildHelper.GetProductName(slaveInfo.VendorName,
                slaveInfo.Model, node.Type.ToString());
            // GetName can return an empty string. The Name getter then falls back to ProductName,
            // which without vendor and model is "UnknownSlave".
            node.Name = ControllerChildHelper.GetName(slaveInfo.VendorName, slaveInfo.Model,
                slaveInfo.VendorId, slaveInfo.ProductId);
            node.NodeInfo = slaveInfo;
            return node;
        }

        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.UnknownSlave;
    }
}
