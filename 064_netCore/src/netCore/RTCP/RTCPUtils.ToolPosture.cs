
/*
 * Computes a three-component offset vector for a given tool, taking the upper-level structure
 * lengths, the tool's Z offset and a vertical calibration value from the global Phoenix state;
 * machines whose MachineType is not 3 get a zero vector.
 */
using DrillService;
using netCore.RTCP;

using netDxf;
using netModel;
using netModel.Model;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;


namespace netCore.RTCP
{
    public partial class RTCPUtils
    {
        #region 上层刀具方向姿态
        private static double[] PostureRtcpToolMajorOrigin3(int toolNo)
        {
            double[] c = new double[3];
            dynamic g = Phoenix.G;
            // Picks the value subtracted from Z below: VerDropValue when the calibration object
            // has that property, otherwise CaliVposition.
            bool hasVerDrop = PhoenixHelper.IsPropertyExist(g.Ch0.Calibration, "VerDropValue");
            // Tool Z offset relative to the structure datum; for example, offset 150 with DatumZ
            // 100 gives 50.
            double offsetZ = g.Ch0.Tools[toolNo].Offset[2] - g.MachineStructure[1].DatumZ;
            if (g.MachineStructure.MachineType == 3)
            {
                // MajorRotAxis 0 puts L1 on Y and leaves X at zero; any other value puts L1 on X
                // and leaves Y at zero.
                if (g.MachineStructure.MajorRotAxis == 0)
                {
                    if (!hasVerDrop)
                    {
                        c[2] = g.MachineStructure[1].L2 + offsetZ - g.Ch0.Calibration.CaliVposition;
                    }
                    else
                    {
                        c[2] = g.MachineStructure[1].L2 + offsetZ - g.Ch0.Calibration.VerDropValue;
                    }
                    c[1] = g.MachineStructure[1].L1;
                    c[0] = 0;
                }
                else
                {
                    if (!hasVerDrop)
                    {
                        c[2] = g.MachineStructure[1].L2 + offsetZ - g.Ch0.Calibration.CaliVposition;
                    }
                    else
                    {
                        c[2] = g.MachineStructure[1].L2 + offsetZ - g.Ch0.Calibration.VerDropValue;
                    }
                    c[0] = g.MachineStructure[1].L1;
                    c[1] = 0;
                }
            }
            return c;
        }

        #endregion
    }
}
