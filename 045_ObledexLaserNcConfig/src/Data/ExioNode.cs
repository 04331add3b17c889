/*
 * Extension IO node under a controller, carrying its ExioInfo and a name built from it.
 */
namespace Obledex.Laser.NcConfig.Data
{
    public class ExioNode : TopologyNode, IControllerChild
    {
        /// <summary>
        /// EXIO节点信息
        /// </summary>
        public ExioInfo NodeInfo { get; set; }

        internal static ExioNode Create(ControllerNode owner, int index, ExioInfo exioInfo)
        {
            var exioNode = new ExioNode
            {
                Parent = owner,
                Index = index
            };
            // Null info gives an empty ExioInfo and no Name. Name then falls back to ProductName,
            // which Create never sets, so it stays empty.
            if (exioInfo == null)
            {
                exioNode.NodeInfo = new ExioInfo("", "");
                return exioNode;
            }
            exioNode.Name = ControllerChildHelper.GetName(exioInfo.VendorName, exioInfo.Model,
                exioInfo.VendorId, exioInfo.ProductId);
            exioNode.NodeInfo = exioInfo;
            return exioNode;
        }

        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.EXIO;
    }
}
