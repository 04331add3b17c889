/*
 * Decides whether a T-shaped multi-row hole on a skeleton door board can be machined. The slot
 * depth used for selection is the panel thickness minus the smallest of three slot heights, and
 * the slot width is the board slot width. Tools chosen from the global table are filtered by axis
 * travel limits. A requested tool found in the result succeeds, and any other requested number
 * fails. With no request, door-wall devices fail, while other devices get the first remaining
 * tool, which is recorded once in ToolsList.
 */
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
    /// 类名称:CSkeletonTUtil
    /// 功能:管理框架T型多排孔。
    /// </summary>
    public class CSkeletonTUtil
    {
        /// <summary>
        /// 判定门板
        /// </summary>
        /// <param name="entity">开挖T型多排孔信息</param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseSkeletonDoorBoardT entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            #region 公共参数处理
            // E.g. thickness 18 with TLineSlotInnerHeight 6, TLineSlotHeight 10 and
            // TBoardSlotHeight 8 gives 18 - 6 = 12.
            double boardSlotHeight = panel.Thickness - Math.Min(entity.ParamObj.TLineSlotInnerHeight, Math.Min(entity.ParamObj.TLineSlotHeight, entity.ParamObj.TBoardSlotHeight));
            double boardSlotWidth = entity.ParamObj.TBoardSlotWidth;
            #endregion

            #region 选刀
            // Selection sees only these two sizes and the global tool table; the station
            // parameters are first used by the travel-limit filter.
            List<CTool> toolList = MapGObj.ToolsForObj.GetToolsForSkeletonDoorBoardT(CTool.Tools,
                boardSlotHeight, boardSlotWidth);
            #endregion

            #region 过滤一次刀具位置可能会超出行程的情况
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolList, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            #endregion
            #region 兼容客户指定的刀具
            // Fast path: the requested tool is still present after filtering.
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
                    // Only an unset status gets the missing-tool reason, so an earlier cause is
                    // kept.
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
                    // The list is non-empty and the fast path found no match, so this fails and
                    // overwrites the status.
                    if (!toolList.Exists(o => o.Number == entity.ToolNo))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                        return false;
                    }
                }
                else
                {
                    // No tool requested: door-wall devices reject the hole, while others take
                    // toolList[0] as filtered.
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
            // Reached only after auto-assignment; each tool number is stored once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
