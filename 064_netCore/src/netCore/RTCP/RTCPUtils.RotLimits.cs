/*
 * Reads the upper limit, lower limit and limit-check flag for up to two axes from the shared
 * Phoenix.G axis table, and maps an index to an axis letter.
 */
using System;
using System.Windows.Forms;
using netModel;
using Obledex.Phoenix.Framework;
using ToolParaManagement;

namespace netCore.RTCP
{
    public partial class RTCPUtils
    {
        private static Tuple<double[], double[], bool[]> GetRTCPLimitInfos(int majorNum = -1, int minorNum = -1)
        {
            // Dynamic binding means a bad axis index or member name fails only at run time.
            dynamic G = Phoenix.G;
            var majorMinUpperLimit = new double[3];
            var majorMinLowerLimit = new double[3];
            var isMajorMinCheckLimit = new bool[3];
            // A value of -1 skips that axis, so its slot keeps 0, 0 and false.
            if (majorNum != -1)
            {
                majorMinUpperLimit[0] = G.Axes[majorNum].UpperLimit;
                majorMinLowerLimit[0] = G.Axes[majorNum].LowerLimit;
                isMajorMinCheckLimit[0] = G.Axes[majorNum].IsCheckLimit;
            }

            if (minorNum != -1)
            {
                majorMinUpperLimit[1] = G.Axes[minorNum].UpperLimit;
                majorMinLowerLimit[1] = G.Axes[minorNum].LowerLimit;
                isMajorMinCheckLimit[1] = G.Axes[minorNum].IsCheckLimit;
            }

            // Slot 2 of each array is never set.
            return new Tuple<double[], double[], bool[]>(majorMinUpperLimit, majorMinLowerLimit, isMajorMinCheckLimit);
        }

        private static String GetRotName(int rotIndex)
        {
            switch (rotIndex)
            {
                case 1:
                    return "A";
                case 2:
                    return "B";
                // Every index other than 1 or 2, including 0, gives "C".
                default:
                    return "C";
            }
        }
    }
}
