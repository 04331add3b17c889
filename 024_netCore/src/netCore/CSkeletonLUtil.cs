/*
 * Decides whether an L-shaped multi-row hole on a skeleton door board can be machined. Candidates
 * come from the entity's parameters and the panel thickness, and tools that would exceed axis
 * travel are then removed. A requested tool number found in the remaining list succeeds at once;
 * any other requested number fails. When no tool is requested, door-wall devices fail, while other
 * devices take the first remaining tool. Any tool number that is used is added once to the
 * entity's ToolsList.
 */
using netCore.ParamHelper;
using netHole;
using netModel;
using netModel.netHole;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Util;
using netCore.Model;

namespace netCore
{
    /// <summary>
    /// 类名称:CSkeletonLUtil
    /// 功能:管理框架L型多排孔
    /// </summary>
    public class CSkeletonLUtil
    {
        /// <summary>
        /// 判定门板
        /// </summary>
        /// <param name="entity">开挖L型多排孔信息</param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseSkeletonDoorBoardL entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            #region 选刀
            List<CTool> toolList = ParamToSkeletalBoardL.GetToolsFromParam(entity.ParamObj, sixSideDrillGlobalParams, panel.Thickness, false);
            #endregion

            #region 过滤一次刀具位置可能会超出行程的情况
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolList, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            #endregion
            #region 兼容客户指定的刀具
            // Fast path: the requested tool is still present after the travel-limit filter.
            if (toolList != null && entity.ToolNo != null && toolList.Count > 0 && toolList.Exists(o => o.Number == entity.ToolNo))
            {
                if (!entity.ToolsList.Contains(entity.ToolNo))
                {
                    entity.ToolsList.Add(entity.ToolNo);
                }
                return true;
            }
            else
            {
                #region 选不到刀具
                if (toolList == null || toolList.Count < 1)
                {
                    // Keeps an earlier reason; only an unset status gets the missing-tool reason.
                    if (entity.MachineStatus == CanNotMachineReasonType.NoneProblem)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    }
                    return false;
                }
                #endregion
                else if (!string.IsNullOrEmpty(entity.ToolNo))//兼容OEM客户原有的机制，要指定刀，要么你设置，要么我给你随便匹配一把刀
                {
                    // Here the list is non-empty and the requested tool was not matched by the
                    // fast path, so this check fails and the status is overwritten.
                    if (!toolList.Exists(o => o.Number == entity.ToolNo))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                        return false;
                    }
                }
                else
                {
                    // No tool requested: a door-wall device must have one, while other devices get
                    // toolList[0], so the result depends on the order that selection and the limit
                    // filter leave.
                    if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                    {
                        //增加报错逻辑
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                        return false;
                    }
                    else
                    {
                        entity.ToolNo = toolList[0].Number;
                    }
                }
            }
            #endregion
            // Only the auto-assigned path reaches this point, because every other branch has
            // already returned.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
