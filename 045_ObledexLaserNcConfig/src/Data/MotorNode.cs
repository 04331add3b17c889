/*
 * Motor node under a driver. Create asks IEtherCATSlaveIdManager for the EtherCAT id matching the
 * motor's index and leaves ProductName empty.
 */
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data
{
    public class MotorNode : TopologyNode
    {
        /// <summary>
        /// EtherCAT节点ID
        /// </summary>
        public EtherCATId EtherCATId { get; set; }

        private static IEtherCATSlaveIdManager EtherCATSlaveIdService => LaserNc.GetService<IEtherCATSlaveIdManager>();

        /// <summary>
        /// 工厂方法 创建电机实例
        /// </summary>
        public static MotorNode Create(DriverNode owner, int index)
        {
            var node = new MotorNode();
            var servoId = EtherCATSlaveIdService.GetServoId(index);
            var productName = string.Empty;
            SetDriver(node, owner, index, productName, servoId);
            return node;
        }

        /// <summary>
        /// Falls back to NullMotorInfoService.Instance when LaserNc returns no service.
        /// </summary>
        private static IMotorInfoService MotorInfoService => LaserNc.GetService<IMotorInfoService>() ?? NullMotorInfoService.Instance;

        /// <summary>
        /// Assigns parent, index, product name and EtherCAT id together, so every construction path
        /// sets all four values.
        /// </summary>
        protected static void SetDriver(MotorNode motor, DriverNode owner, int index, string productName,
            EtherCATId etherCATId)
        {
            motor.Parent = owner;
            motor.Index = index;
            motor.ProductName = productName;
            motor.EtherCATId = etherCATId;
        }

        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.Motor;

        /// <summary>
        /// A shared, replaceable placeholder motor named DefaultMotorNode.
        /// </summary>
        public static MotorNode Default { get; set; } = new MotorNode {ProductName = "DefaultMotorNode"};
    }
}
