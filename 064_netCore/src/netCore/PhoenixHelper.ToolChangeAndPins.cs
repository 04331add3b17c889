/*
 * Answers tool-change and pin questions from the Phoenix machine configuration: whether a
 * pull-rivet unit exists, which of two heads holds a tool on 门格设备 machines, how much extra
 * distance a tool change across heads adds, and the wooden-pin tool number. The distance method
 * relies on the head lookup. The pull-rivet check caches its answer in shared static flags after
 * the first call.
 */
using System;
using System.Linq;
using netModel.Model;
using netG;
using netCore.Model;
using DrillService;

namespace netCore
{
    public partial class PhoenixHelper
    {
        public static bool GetIsPullRivetEnable()
        {
            // The presence check runs only once. Later calls return the cached flag, so a
            // PullRivet object that appears after the first call is not seen.
            if (!isInitailPhxGPullRivet)
            {
                isHasPhxGPullRivet = Obledex.Phoenix.Framework.Phoenix.G.PullRivet != null;
                isInitailPhxGPullRivet = true;
            }

            return isHasPhxGPullRivet;
        }

        public static double GetDistanceForChangeToolsInDoor(GlobalProcessParamUtil paramStation, int currentToolNo, int nextToolNo)
        {
            if (paramStation.DeviceTypeAll != DeviceTypeEnum.门格设备)
            {
                return 0.0;
            }

            if (paramStation.ChangeToolsDistanceInDiffSpindle <= 0.0)
            {
                return 0.0;
            }

            // Example: with MachineTool2 "3;5", tools 3 and 7 map to heads 2 and 1, so the
            // configured distance is returned. Tools 3 and 5 both map to head 2, giving 0.
            var currentHead = GetHeadIndexForDoorDoubleHead(paramStation, currentToolNo);
            var nextHead = GetHeadIndexForDoorDoubleHead(paramStation, nextToolNo);
            if (currentHead == nextHead)
            {
                return 0.0;
            }

            return paramStation.ChangeToolsDistanceInDiffSpindle;
        }

        public static int GetHeadIndexForDoorDoubleHead(GlobalProcessParamUtil paramStation, int currentToolNo)
        {
            if (paramStation.DeviceTypeAll != DeviceTypeEnum.门格设备)
            {
                return 1;
            }

            // A missing manager, a missing or empty MachineTool2 property, or an unlisted tool all
            // fall through to head 1.
            if (Obledex.Phoenix.Framework.Phoenix.G.MultiZManagers != null)
            {
                if (IsPropertyExist(Obledex.Phoenix.Framework.Phoenix.G.MultiZManagers, "MachineTool2"))
                {
                    string machineTool2 = Obledex.Phoenix.Framework.Phoenix.G.MultiZManagers.MachineTool2;
                    if (!string.IsNullOrEmpty(machineTool2))
                    {
                        // Wrapping the list in semicolons makes the match whole-number only: tool
                        // 1 matches ";1;" but not the 1 inside ";12;".
                        machineTool2 = ";" + machineTool2 + ";";
                        if (machineTool2.Contains(";" + currentToolNo + ";"))
                        {
                            return 2;
                        }
                    }
                }
            }

            return 1;
        }

        public static int GetWoodenPinToolNo()
        {
            // The method returns -1 when there is no PlantingTenon object or when that object has
            // no ToolNo property.
            if (Obledex.Phoenix.Framework.Phoenix.G.PlantingTenon != null)
            {
                return IsPropertyExist(Obledex.Phoenix.Framework.Phoenix.G.PlantingTenon, "ToolNo") ? Obledex.Phoenix.Framework.Phoenix.G.PlantingTenon.ToolNo : -1;
            }
            return -1;
        }
    }
}
