/*
 * Reads machine settings and derives feature switches from them. GetIsSimpleVersion builds on
 * IsSimuEnvironment and GetCNCDeviceNo. The two component checks first confirm that the object is
 * non-null and has the property, returning false otherwise, before reading it.
 */
using System;
using System.Linq;

namespace netCore
{
    public partial class PhoenixHelper
    {
        //获取设备编号中第三段的前两个字符
        public static string GetCNCDeviceNo()
        {
            string cncNo = "";
            var str = Obledex.Phoenix.Framework.Phoenix.G.Register.DeviceNo;
            // Splitting on '-' means "AB-CD-M0X1" gives three segments, with "M0X1" as the third.
            string[] strs = ((string)str).Split('-');

            if (strs.Count() >= 3)
            {
                string strCNC = strs[2];
                // The third segment must be longer than two characters, so "M0X1" yields "M0",
                // while a segment of exactly "M0" yields an empty string.
                if (strCNC.Length > 2)
                {
                    cncNo = strCNC.Substring(0, 2);
                }

            }
            return cncNo;
        }

        //return true 为模拟环境，false 为真实机床
        public static bool IsSimuEnvironment()
        {
            string selfTest = Obledex.Phoenix.Framework.Phoenix.G.Device0.RegInfo.SelfTest;
            // The match is case-sensitive, so "simu" is not treated as a simulation.
            if (!selfTest.Contains("Simu"))
            {
                return false;
            }
            return true;
        }

        //determine simple version
        public static bool GetIsSimpleVersion(bool simuIsSimple)
        {
            // In simulation the caller's flag decides, and the device number is never consulted.
            if (IsSimuEnvironment())
            {
                return simuIsSimple;
            }

            //G5 机床
            if (GetCNCDeviceNo() == "M0")
            {
                return true;
            }

            return false;
        }

        //are tool magazine components enable?
        public static bool GetIsToolMagazineEnable()
        {
            if (null != Obledex.Phoenix.Framework.Phoenix.G.ToolMagazine)
            {
                if (IsPropertyExist(Obledex.Phoenix.Framework.Phoenix.G.ToolMagazine, "ToolMagazineEnable"))
                {
                    var enable = Obledex.Phoenix.Framework.Phoenix.G.ToolMagazine.ToolMagazineEnable;
                    return (bool)enable;
                }
                return false;
            }
            return false;
        }

        //are wooden pin section components enable?
        public static bool GetIsWoodenPinEnable()
        {
            if (null != Obledex.Phoenix.Framework.Phoenix.G.HoleTeach)
            {
                // The property is checked first, so a missing member returns false instead of
                // being read.
                if (IsPropertyExist(Obledex.Phoenix.Framework.Phoenix.G.HoleTeach, "IsDisplayPlantingTenon"))
                {
                    var value = Obledex.Phoenix.Framework.Phoenix.G.HoleTeach.IsDisplayPlantingTenon;
                    // Only the value 1 counts as enabled; any other number returns false.
                    return value == 1;
                }
            }
            return false;
        }
    }
}
