/*
 * Decides whether a window blind feature can be machined on a door device, and chooses and records
 * its tool. One method fetches candidate tools for the entity's parameters and trims them through
 * ToolsLimitHelper. It then writes either the tool number into ToolsList or a failure reason into
 * MachineStatus and its message.
 */
using netModel;
using netModel.netHole.BasePanelHoleSlot;
using netModel.Tips;
using netCore.Model;
using netCore.Util;
using netG;
using netHole;
using netModel.Enum;

using netToolLib;
using System;
using System.Linq;

namespace netCore.HolesHelper
{
    /// <summary>
    /// 窗帘轨
    /// </summary>
    public class CWindowBlindUtil
    {

        /// <summary>
        /// Returns true when entity.ToolNo is among the filtered tools. It also returns true when
        /// ToolNo is null or empty on a device that is not door-wall; the first remaining tool is
        /// then written into ToolNo. For example, ToolNo null with remaining tools [T5, T7] sets
        /// ToolNo to T5 and adds T5 to ToolsList.
        /// </summary>
        public static bool CanMachingForDoor(CBaseWindowBlind entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity, MachineStyleEnum machineStyle = MachineStyleEnum.None)
        {
            var tools = MapGObj.ToolsForObj.GetToolsForWindowBlind(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            if (tools != null && entity.ToolNo != null && tools.Count > 0 && tools.Exists(o => o.Number == entity.ToolNo))
            {
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);
            }
            else
            {
                // An empty or null list keeps a reason already recorded on the entity, and only
                // fills in CannotFindTool when none is set.
                if (tools == null || tools.Count < 1)
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.None)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    }
                    return false;
                }

                if (!string.IsNullOrEmpty(entity.ToolNo))
                {
                    // A tool number that is set but missing overwrites any existing status.
                    if (!tools.Exists(o => o.Number == entity.ToolNo))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                        return false;
                    }
                }
                else
                {
                    if (DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                        return false;
                    }
                    // Candidate order decides the default: the first tool left after filtering
                    // wins, and it is stored on the entity for later use.
                    entity.ToolNo = tools[0].Number;
                }
                if (!entity.ToolsList.Contains(entity.ToolNo))
                    entity.ToolsList.Add(entity.ToolNo);

            }
            return true;
        }
    }
}
