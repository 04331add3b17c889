/*
 * Decides whether a door-panel hole can be machined. It first picks candidate tools from the
 * global tool table, then narrows them for side-face operations and again by axis travel limits.
 * It then checks the entity's requested tool number against the tools that remain. On failure it
 * writes a reason code and tip message onto the entity and returns false; most branches keep a
 * reason that is already set, but the two failures in the else path overwrite it. On success the
 * tool number is recorded in the entity's ToolsList.
 */
using netCore.Model;
using netCore.Util;
using netHole;
using netModel;
using netModel.netHole;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore
{
    /// <summary>
    /// 类名称:CDoorHoleUtil
    /// 功能:管理门板点孔工艺。
    /// </summary>
    public class CDoorHoleUtil
    {
        /// <summary>
        /// 判定门板
        /// </summary>
        /// <param name="entity">点孔信息</param>
        /// <param name="paramStation">当前设备的参数</param>
        /// <param name="panel">板件</param>
        /// <param name="tripLimitEntity">行程耦合数据模型</param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseDoorHole entity, GlobalProcessParamUtil paramStation, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            #region 公共参数处理
            // Holds at most the entity's requested tool number and is passed to selection as the
            // customer-specified tools; it stays empty when no tool number is set.
            List<string> toolsNameListCusitomized = new List<string>();//客户指定的工艺能匹配的刀具
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                toolsNameListCusitomized.Add(entity.ToolNo);
            }
            CDoorHoleParam param = (CDoorHoleParam)entity.ParamObj;
            double holdWidth = param.Length; //暗槽长度
            double holdHeight = param.Width; //暗槽宽度
            // Length and Width are each raised to at least the diameter (2 × Radius), so a pocket
            // narrower than its round end still asks for a large enough tool; e.g. Length 10,
            // Width 30, Radius 8 gives 16 × 30.
            if (holdWidth < (param.Radius * 2))
            {
                holdWidth = param.Radius * 2;
            }
            if (holdHeight < (param.Radius * 2))
            {
                holdHeight = param.Radius * 2;
            }
            #endregion
            #region 选刀
            List<CTool> toolList = MapGObj.ToolsForObj.GetToolsForDoorHole(CTool.Tools,
                paramStation,
                entity.ParamObj.CurFace,
                holdWidth,
                holdHeight, param.Depth, param.Radius,
                panel.Width, panel.Length,
                false/*true暗槽工艺*/, toolsNameListCusitomized
                );
            #endregion

            // Only for the four side planes. lenToSide is measured from the face named by
            // Direction: Thickness 18, DistanceToDirection 5 and Width 4 give 18 - 5 - 2 = 11 for
            // E and 5 - 2 = 3 for F. It stays 0 for any other direction, and the call's return
            // value is not used.
            if (entity.OperatePlane == OperatePlaneFlags.AB || entity.OperatePlane == OperatePlaneFlags.AC || entity.OperatePlane == OperatePlaneFlags.BD || entity.OperatePlane == OperatePlaneFlags.CD)
            {
                if (toolList.Count > 0)
                {
                    double lenToSide = 0;
                    if (entity.ParamObj.Direction == OperatePlaneFlags.E)
                    {
                        lenToSide = panel.Thickness - param.DistanceToDirection - param.Width * 0.5;
                    }
                    else if (entity.ParamObj.Direction == OperatePlaneFlags.F)
                    {
                        lenToSide = param.DistanceToDirection - param.Width * 0.5;
                    }
                    MapGObj.ToolsForObj.GetToolsFromSideMinZFace(paramStation, toolList, entity.OperatePlane, lenToSide);
                }
            }

            // Status is written only when no earlier reason is set, so the first recorded cause is
            // kept.
            if (toolList == null || toolList.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoneProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                return false;
            }

            #region 过滤一次刀具位置可能会超出行程的情况
            // Runs after the emptiness check, so the list can become empty here; the branches
            // below report that case as a limit failure.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolList, entity, paramStation, panel, tripLimitEntity);
            #endregion
            #region 选刀对比老的刀具号是否为空
            // Taken when a tool number is requested: that tool must survive the travel-limit
            // filter or the hole is rejected.
            if (toolList != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!toolList.Exists(o => o.Number == entity.ToolNo))
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.NoneProblem)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                    }
                    return false;
                }
            }
            else
            {
                #region 选不到刀具
                // Reached when no tool number is set; a list emptied by the limit filter is
                // reported as ToolLibraryLacks rather than ToolLibraryUnsuitable.
                if (toolList == null || toolList.Count < 1)
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.NoneProblem)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryLacks;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                    }
                    return false;
                }
                #endregion
                else if (!string.IsNullOrEmpty(entity.ToolNo))//还是为了兼容，OEM客户原有的逻辑
                {
                    if (!toolList.Exists(o => o.Number == entity.ToolNo))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                        return false;
                    }
                }
                else
                {
                    //增加报错逻辑
                    entity.MachineStatus = CanNotMachineReasonType.ToolLibraryUnsuitable;
                    // A non-empty list without a requested tool still fails, so this method
                    // returns true only when ToolNo is set and found in the filtered list; the
                    // status is overwritten here even if a reason already existed.
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                    return false;
                }
            }
            #endregion
            // ToolsList keeps each tool number once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
