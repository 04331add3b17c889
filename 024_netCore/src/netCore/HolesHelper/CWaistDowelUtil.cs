/*
 * Decides whether a waist dowel can be machined on a door device, and records the tool numbers it
 * will use. CanMachingForDoor uses the male and female enable flags to pick which sides to check.
 * For each side it asks MapGObj.ToolsForObj for candidate tools and passes that list, with the
 * chosen tool number, to JudgeToolIsNotVolid. That helper trims the list through ToolsLimitHelper.
 * It then either appends the tool to the entity's ToolsList or sets MachineStatus and its message
 * and reports failure. Checks stop at the first side that fails, so later sides add nothing to
 * ToolsList.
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
using System.Collections.Generic;
using System.Linq;

namespace netCore.HolesHelper
{
    /// <summary>
    /// 腰形销
    /// </summary>
    public class CWaistDowelUtil
    {

        /// <summary>
        /// Returns true only when every enabled side finds its configured tool. A dowel with no
        /// oblique plane face, or with neither side enabled, is rejected without touching the
        /// entity's status.
        /// </summary>
        public static bool CanMachingForDoor(CBaseWaistDowel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity, MachineStyleEnum machineStyle = MachineStyleEnum.None)
        {
            var param = entity.ParamObj;
            List<CTool> tools;
            if (param.ObliquePlaneFace == OperatePlaneFlags.None)
                return false;
            // With both sides enabled, the male side is checked first; if it fails, the female
            // tools are never validated.
            if (param.IsEnableForMale && param.IsEnableForFemale)
            {
                var maleTools = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, true, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                var femaleTools = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, param, false, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                if (!JudgeToolIsNotVolid(maleTools, param.MaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    return false;
                if (!JudgeToolIsNotVolid(femaleTools, param.FemaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    return false;
            }
            else if (param.IsEnableForMale)
            {
                tools = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, true, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                if (!JudgeToolIsNotVolid(tools, param.MaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    return false;
            }
            else if (param.IsEnableForFemale)
            {
                if (param.ObliquePlaneFace != OperatePlaneFlags.None)
                {
                    // The oblique slot tool is checked only when a number is set for it, and it
                    // must pass before the plain female tool is looked at; on success both numbers
                    // end up in ToolsList.
                    if (!string.IsNullOrEmpty(param.FemaleTenonParam.ToolNoObliqueSlot))
                    {
                        tools = MapGObj.ToolsForObj.GetToolsForWaistDowelObliqueSlot(
                            CTool.Tools, param.Direction,
                            param.ObliquePlaneFace, sixSideDrillGlobalParams, panel.Width, panel.Length, panel.Thickness, false);
                        if (!JudgeToolIsNotVolid(tools, param.FemaleTenonParam.ToolNoObliqueSlot, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                            return false;
                    }
                }
                tools = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, false, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                if (!JudgeToolIsNotVolid(tools, param.FemaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    return false;
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Returns true only when selectToolNo is among the tools left after the limit filter, and
        /// adds it to entity.ToolsList once. For example, selectToolNo "T1" against remaining tools
        /// [T2] sets HasUnSetting with CannotFindTool and returns false. Unlike the window blind
        /// check, an unset tool number is never replaced with the first candidate, so that case
        /// always returns false.
        /// </summary>
        static bool JudgeToolIsNotVolid(List<CTool> tools, string selectToolNo, CBaseWaistDowel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // The filter runs before any check, so only tools kept by ToolsLimitHelper count as
            // found.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            if (tools != null && selectToolNo != null && tools.Count > 0 && tools.Exists(o => o.Number == selectToolNo))
            {
                if (!entity.ToolsList.Contains(selectToolNo))
                    entity.ToolsList.Add(selectToolNo);
            }
            else
            {
                if (tools == null || tools.Count < 1)
                {
                    // An empty or null list keeps any reason already recorded on the entity, so a
                    // message set by an earlier side or step is not replaced.
                    if (entity.MachineStatus == CanNotMachineReasonType.None)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    }
                    return false;
                }

                if (!string.IsNullOrEmpty(selectToolNo))
                {
                    // A named tool that is missing overwrites any earlier status, unlike the
                    // empty-list case.
                    if (!tools.Exists(o => o.Number == selectToolNo))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                        return false;
                    }
                }
                else
                {
                    // With no tool number set, door-wall devices get the more specific message;
                    // other devices fail without any status change.
                    if (DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.HasUnSetting;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                        return false;
                    }
                    return false;
                }
                if (!entity.ToolsList.Contains(selectToolNo))
                    entity.ToolsList.Add(selectToolNo);


            }
            return true;
        }
    }
}
