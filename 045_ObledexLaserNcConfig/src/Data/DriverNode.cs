/*
 * Driver node under a controller whose children are motors. Create fills in its names from
 * DriverInfo and marks it as either a pulse servo or an EtherCAT servo.
 */
namespace Obledex.Laser.NcConfig.Data
{
    public class DriverNode : ChildrenManager<MotorNode>, IControllerChild
    {
        /// <summary>
        /// 驱动节点信息
        /// </summary>
        public DriverInfo NodeInfo { get; set; }

        internal static DriverNode Create(ControllerNode owner, int index, DriverInfo driverInfo)
        {
            var driverNode = new DriverNode
            {
                Parent = owner,
                Index = index,
                Type = TopologyNodeTypes.PulseServo,
                NodeInfo = driverInfo
            };
            // Type is still PulseServo at this point, so without vendor and model even an EtherCAT
            // driver gets the product name "PulseServo". driverInfo must not be null.
            driverNode.ProductName = ControllerChildHelper.GetProductName(driverNode.NodeInfo.VendorName,
                driverNode.NodeInfo.Model, driverNode.Type.ToString());
            driverNode.Name = ControllerChildHelper.GetName(driverNode.NodeInfo.VendorName, driverNode.NodeInfo.Model,
                driverNode.NodeInfo.VendorId, driverNode.NodeInfo.ProductId);
            if (!driverNode.NodeInfo.IsEtherCAT)
            {
                return driverNode;
            }

            driverNode.Type = TopologyNodeTypes.EtherCATServo;
            return driverNode;
        }

        /// <summary>
        /// Ignores parameters; each motor is built from this driver and the index alone.
        /// </summary>
        public override MotorNode CreateChild(int index, params object[] parameters) => MotorNode.Create(this, index);

        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.UnknownServo;
    }
}
