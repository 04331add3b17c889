/*
 * Decides whether a door hinge feature on a panel can be machined and picks its tool. One static
 * method gathers candidate tools for the feature's face, diameter and depth within the panel size,
 * then trims them against station limits. It then validates or assigns entity.ToolNo and records
 * the number in entity.ToolsList. A failure returns false and writes a reason into the entity's
 * MachineStatus and message fields.
 */
using netCore.Model;
using netCore.Util;
using netG;
using netModel;
using netToolLib;
using netToolLib.Data_Utils;
using System;
using System.Collections.Generic;

namespace netHole
{
    /// <summary>
    /// 结构件门铰链的工具方法
    /// </summary>
    public class DoorGemelUtil
    {
        /// <summary>
        /// 结构件门铰链是否可加工
        /// </summary>
        public static bool CanMachingForDoor(CBaseDoorGemel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // Holds the preset tool number, if any; it is passed as the last argument to the tool
            // search and stays empty when no ToolNo is set.
            List<string> ToolsList = new List<string>();
            //如果对象ToolNo不为空，则将ToolNo添加进ToolsList
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                ToolsList.Add(entity.ToolNo);
            }
            //获取所有加工结构件门铰链的刀具
            List<CTool> decolddrill = netCore.MapGObj.ToolsForObj.GetToolsForHole
            (CTool.Tools, sixSideDrillGlobalParams, entity.ParamObj.CurFace,
                   entity.ParamObj.Diameter, entity.ParamObj.Depth, panel.Width, panel.Length,
                   false, ToolsList);
            //如果没有找到工具，刷新机器状态
            if (decolddrill == null || decolddrill.Count < 1)
            {
                // A reason is written only while the status is still NoProblem, so a failure
                // recorded earlier on the entity is kept rather than replaced.
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                return false;
            }
            //根据岗位，配置，面板，极限开关移除范围外的刀具
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(decolddrill, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            //如果没有找到工具，刷新机器状态
            if (decolddrill == null || decolddrill.Count < 1)
            {
                // The same list is tested again after the limit call, so candidates that existed
                // but were all dropped there get the separate limit reason instead of the generic
                // one.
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
                if (!decolddrill.Exists(o => o.Number == entity.ToolNo))
                {
                    // A preset tool that is missing from the filtered list overwrites any earlier
                    // status, unlike the empty-list cases above.
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    return false;
                }
            }
            else
            {
                // With no preset, the first candidate is taken, in the order the search returned
                // them.
                entity.ToolNo = decolddrill[0].Number;
            }
            // The Contains check keeps repeated calls from adding the same tool number twice.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
