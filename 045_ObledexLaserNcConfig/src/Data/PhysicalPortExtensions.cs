namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>Port kinds told by the port's name (the last segment of its path).</summary>
    public static class PhysicalPortExtensions
    {
        /// <summary>Whether the port is an outer (terminal) port such as X1, Y2, AVC, AIn1.</summary>
        public static bool CheckOutsidePort(this PhysicalPort port)
        {
            return port != null && PortHelper.IsOuterPortPath(port.Name);
        }

        public static bool CheckOutsidePort(this string gPath)
        {
            return PortHelper.IsOuterPortPath(gPath);
        }

        /// <summary>Whether the port is a PWM port (PWM1, PWME1 ...).</summary>
        public static bool CheckPwmPort(this PhysicalPort port)
        {
            return port != null && PortHelper.IsPWM(port.Name);
        }

        public static bool CheckPwmPort(this string gPath)
        {
            return PortHelper.IsPWM(gPath);
        }
    }
}
