/*
 * Decides whether an oblique hole can be drilled and which tool it uses. One search uses the
 * hole's operating plane, oblique face, diameter and depth, the panel size and two flags on the
 * entity. Its result is trimmed by station limits, with a separate failure reason for each stage.
 * A preset ToolNo must remain among the candidates; otherwise the first candidate is assigned, and
 * the tool number is recorded in entity.ToolsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netG;
using netCore.MapGObj;
using netCore.Util;
using netCore.Model;
using netToolLib;
using netModel;
using netToolLib.Data_Utils;

namespace netHole
{
    /// <summary>
    /// 斜孔的工具方法
    /// </summary>
    public class ObliqueHoleUtil
    {
        /// <summary>
        /// 能否生成结构件斜孔
        /// </summary>
        public static bool CanMachingForDoor(CBaseObliqueHole entity, GlobalProcessParamUtil paramStation, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // Unlike the other helpers, the hole's size and faces are read directly from the
            // entity, not from ParamObj.
            List<CTool> canProcToolList;
                canProcToolList
                    = ToolsForObj.GetObliqueHoleTools(CTool.Tools, paramStation, entity.OperatePlane, entity.ObliqueFace,
                    entity.Diameter, entity.Depth, panel.Width, panel.Length, false, entity.IsFromObliquePlane, entity.IsHypotenuseCustomize);
            if (canProcToolList == null || canProcToolList.Count < 1)
            {
                // Only a NoProblem status is replaced, so an earlier reason on the entity
                // survives.
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                return false;
            }
            //刪除超出極限的刀具
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(canProcToolList, entity, paramStation, panel, tripLimitEntity);
            // Tested again after the limit call so that a list emptied there is reported with the
            // limit-specific reason.
            if (canProcToolList == null || canProcToolList.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NotFoundToolsForLimit;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                }
                return false;
            }

            //修改刀具名称，装载刀具列表
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!canProcToolList.Exists(o => o.Number == entity.ToolNo))
                {
                    // A preset tool that is not among the remaining candidates overwrites any
                    // earlier status.
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    return false;
                }
            }
            else
            {
                // The first candidate wins, so its choice depends on the order GetObliqueHoleTools
                // returns.
                entity.ToolNo = canProcToolList[0].Number;
            }

            // The Contains check prevents duplicate entries when the method runs more than once
            // for the same entity.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
