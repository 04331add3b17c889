using netCore.Model;
using netModel;
using System;

namespace netCore
{
    public partial class PhoenixHelper
    {
        /// <summary>
        /// Travel limits of the drill rows and the beam, read from the controller's axes of the current
        /// channel: each limit is the axis' upper/lower limit less the work offset of that axis (the work
        /// coordinates of the mirrored station when isSymmetry). Up drill row: Y1/Z1, down row: Y2/Z2,
        /// second up row: Y3/Z3, second down row: Y4/Z4, beam: W1. An axis the channel does not have
        /// leaves its limits at 0.
        /// </summary>
        public static AxisTripLimitEntity GetLimitEntity(GlobalProcessParamUtil paramStation, bool isSymmetry)
        {
            AxisTripLimitEntity entity = new AxisTripLimitEntity();
            dynamic channel = GetCurrentChannel(paramStation);
            if (channel == null || channel.Axes == null)
            {
                return entity;
            }
            dynamic workOff = GetCurrentWorkCoorForDoor(paramStation, isSymmetry);

            double plus, minus;
            if (GetAxisLimit(channel, workOff, paramStation.Y1AxisID, out plus, out minus)) { entity.UpDrillYPlusLimit = plus; entity.UpDrillYMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Z1AxisID, out plus, out minus)) { entity.UpDrillZPlusLimit = plus; entity.UpDrillZMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Y2AxisID, out plus, out minus)) { entity.DownDrillYPlusLimit = plus; entity.DownDrillYMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Z2AxisID, out plus, out minus)) { entity.DownDrillZPlusLimit = plus; entity.DownDrillZMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Y3AxisID, out plus, out minus)) { entity.UpDrill2YPlusLimit = plus; entity.UpDrill2YMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Z3AxisID, out plus, out minus)) { entity.UpDrill2ZPlusLimit = plus; entity.UpDrill2ZMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Y4AxisID, out plus, out minus)) { entity.DownDrill2YPlusLimit = plus; entity.DownDrill2YMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.Z4AxisID, out plus, out minus)) { entity.DownDrill2ZPlusLimit = plus; entity.DownDrill2ZMinusLimit = minus; }
            if (GetAxisLimit(channel, workOff, paramStation.W1AxisID, out plus, out minus)) { entity.BeamPlusLimit = (int)Math.Round(plus); entity.BeamMinusLimit = (int)Math.Round(minus); }
            return entity;
        }

        /// <summary>Upper and lower limit of the named axis of the channel, less the work offset of that axis.</summary>
        private static bool GetAxisLimit(dynamic channel, dynamic workOff, string axisName, out double plus, out double minus)
        {
            plus = 0;
            minus = 0;
            if (string.IsNullOrEmpty(axisName))
            {
                return false;
            }
            for (int i = 0; i < channel.Axes.Length; i++)
            {
                if (channel.Axes[i].Name == axisName)
                {
                    double offset = workOff == null ? 0 : (double)workOff.OffsetEx[i];
                    plus = (double)channel.Axes[i].UpperLimit - offset;
                    minus = (double)channel.Axes[i].LowerLimit - offset;
                    return true;
                }
            }
            return false;
        }
    }
}
