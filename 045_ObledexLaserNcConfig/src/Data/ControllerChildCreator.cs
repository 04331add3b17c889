/*
 * Chooses a controller child class from the first parameter: Exio info gives an ExioNode, Servo
 * driver info gives a DriverNode, and anything else gives an UnknownSlaveNode.
 */
namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 控制器子节点创建类
    /// </summary>
    public static class ControllerChildCreator
    {
        public static IControllerChild Create(ControllerNode owner, int index, object[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                if (parameters[0] is ControllerChildInfo node)
                {
                    // The Exio suffix test ignores case but the Servo test does not. A matching
                    // suffix whose info object is of the wrong class also falls through to
                    // UnknownSlaveNode.
                    if (node.Type.EndsWith("Exio", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (node is ExioInfo exioInfo)
                        {
                            return ExioNode.Create(owner, index, exioInfo);
                        }
                    }
                    else if (node.Type.EndsWith("Servo"))
                    {
                        if (node is DriverInfo driverInfo)
                        {
                            return DriverNode.Create(owner, index, driverInfo);
                        }
                    }
                }
            }

            return UnknownSlaveNode.Create(owner, index, parameters);
        }
    }
}
