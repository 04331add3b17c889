/*
 * Classifies a port by the last dot-separated segment of its path, using anchored, case-sensitive
 * patterns. Null paths are never matched. Analog names also count as outer ports.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 端口帮助类
    /// </summary>
    public static class PortHelper
    {
        /// <summary>
        /// X and Y need digits, AVC and AVI allow none, and AOut and AIn need at least one digit.
        /// </summary>
        private static readonly Regex OutsidePortNameRule = new Regex(@"(^X\d+$)|(^Y\d+$)|(^AVC\d*$)|(^AVI\d*$)|(^AOut\d+$)|(^AIn\d+$)", RegexOptions.Compiled);

        /// <summary>
        /// Example: "PWME3" matches, while "PWM" alone does not.
        /// </summary>
        private static readonly Regex PWMPortNameRule = new Regex(@"(^PWM\d+$)|(^PWME\d+$)", RegexOptions.Compiled);

        private static readonly Regex AnalogPortNameRule = new Regex(@"(^AVC\d*$)|(^AVI\d*$)|(^AOut\d+$)|(^AIn\d+$)", RegexOptions.Compiled);

        /// <summary>
        /// 是否为外部通讯口
        /// </summary>
        /// <param name="path">输入端口路径</param>
        /// <returns>是否为外部通讯口</returns>
        public static bool IsOuterPortPath(string path)
        {
            // Example: "Board.IO.X12" is tested as "X12" and matches, but "x12" fails because the
            // match is case-sensitive. A path without dots is tested whole.
            var portName = path?.Split('.').LastOrDefault();
            return portName != null && OutsidePortNameRule.IsMatch(portName);
        }

        /// <summary>
        /// 是否为PWM口
        /// </summary>
        /// <param name="path">输入端口路径</param>
        /// <returns>是否为PWM口</returns>
        public static bool IsPWM(string path)
        {
            var portName = path?.Split('.').LastOrDefault();
            return portName != null && PWMPortNameRule.IsMatch(portName);
        }

        /// <summary>
        /// 是否为模拟口
        /// </summary>
        /// <param name="path">输入端口路径</param>
        /// <returns>是否为模拟口</returns>
        public static bool IsAnalogPort(string path)
        {
            var portName = path?.Split('.').LastOrDefault();
            return portName != null && AnalogPortNameRule.IsMatch(portName);
        }
    }
}
