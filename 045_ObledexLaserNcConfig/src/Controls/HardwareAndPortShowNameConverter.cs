using System.Linq;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// Splits a physical port path ("#Controller_2.X1") into what a PortTextBlock shows: the
    /// controller's product name, its index among devices of that product and the port name.
    /// </summary>
    public class HardwareAndPortShowNameConverter
    {
        public (string ControllerName, int ControllerIndex, string PortName) GetShowName(string gPath, ITopologyNode[] topologyNodes)
        {
            var path = GPathHelper.RemoveGPathPrefix(gPath);
            if (string.IsNullOrEmpty(path))
            {
                return (string.Empty, 0, string.Empty);
            }
            var dot = path.IndexOf('.');
            var controllerName = dot < 0 ? string.Empty : path.Substring(0, dot);
            var portName = dot < 0 ? path : path.Substring(dot + 1);
            var node = topologyNodes?.FirstOrDefault(n => n != null && n.Name == controllerName);
            if (node == null || string.IsNullOrEmpty(node.ProductName))
            {
                return (controllerName, 0, portName);
            }
            return (node.ProductName, node.ProductIndex, portName);
        }
    }
}
