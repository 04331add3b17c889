/*
 * Represents a controller node in the device topology. Create takes the product name from the
 * first parameter and asks IControllerInfoService for its pulse driver count and controller type.
 * It then maps that type to a topology node type with replace and remove permissions. Children are
 * built through ControllerChildCreator, and each instance starts with an empty PhysicalPorts list.
 */
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data
{
    public sealed class ControllerNode : ChildrenManager<IControllerChild>, IPhysicalPortOwner
    {
        public override bool CanBeReplace { get; protected set; }
        public IList<PhysicalPort> PhysicalPorts { get; set; }

        public override TopologyNodeTypes Type { get; set; } = TopologyNodeTypes.Controller;
        public ControllerNode()
        {
            PhysicalPorts = new List<PhysicalPort>();
        }

        /// <summary>
        /// Resolved through LaserNc on every access, not cached.
        /// </summary>
        private static IControllerInfoService ControllerInfoService => LaserNc.GetService<IControllerInfoService>();
        public int PulseDriverCount { get; set; }

        /// <summary>
        /// A shared instance built by the parameterless constructor, so its Type is Controller and
        /// it has no parent.
        /// </summary>
        public static ControllerNode Default = new ControllerNode();

        public static ControllerNode Create(ConnectionNode owner, int index, params object[] parameters)
        {
            var productName = string.Empty;
            if (parameters != null && parameters.Length > 0)
            {
                // Any object is accepted and its ToString is used. With no parameters the lookups
                // receive an empty product name.
                productName = parameters[0].ToString();
            }

            // The count arrives as a string, so missing controller info or a non-numeric value
            // gives 0.
            var isParse = int.TryParse(ControllerInfoService.LookupControllerInfo(productName)?.PulseDriverCount,
                out var pulseDriverCount);
            var node = new ControllerNode
            {
                Parent = owner,
                Index = index,
                ProductName = productName,
                PulseDriverCount = isParse ? pulseDriverCount : 0
            };
            // Unknown keeps both permissions false, and FollowExtend gets the same node type and
            // permissions as Follow. Only Extend can be removed, and only Follow and FollowExtend
            // can be replaced. Any other enum value throws ArgumentOutOfRangeException.
            switch (ControllerInfoService.LookupControllerType(productName))
            {
                case ControllerTypes.Unknown:
                    node.Type = TopologyNodeTypes.UnknownController;
                    break;
                case ControllerTypes.Lambda:
                    node.Type = TopologyNodeTypes.LambdaController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.Extend:
                    node.Type = TopologyNodeTypes.ExtendController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = true;
                    break;
                case ControllerTypes.Follow:
                    node.Type = TopologyNodeTypes.FollowController;
                    node.CanBeReplace = true;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.EtherCAT:
                    node.Type = TopologyNodeTypes.EtherCATController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.Pulse:
                    node.Type = TopologyNodeTypes.PulseController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.FollowExtend:
                    node.Type = TopologyNodeTypes.FollowController;
                    node.CanBeReplace = true;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.LambdaPulse:
                    node.Type = TopologyNodeTypes.LambdaPulseController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = false;
                    break;
                case ControllerTypes.LambdaEtherCATPulse:
                    node.Type = TopologyNodeTypes.LambdaEtherCATPulseController;
                    node.CanBeReplace = false;
                    node.CanBeRemove = false;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            return node;
        }

        /// <summary>
        /// Delegates to ControllerChildCreator, which picks the child class from parameters[0].
        /// </summary>
        public override IControllerChild CreateChild(int index, params object[] parameters) =>
            ControllerChildCreator.Create(this, index, parameters);
    }
}
