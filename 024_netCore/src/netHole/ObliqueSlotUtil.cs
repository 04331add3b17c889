/*
 * Decides whether an oblique slot can be cut and fixes its tool. On a DeviceTypeEnum.修边机 device, a
 * single angle-aware search supplies the candidates. On other devices, the slot's tool type
 * chooses between a line-slot cutter search and a side-saw search. Candidates are then narrowed by
 * limit face for the slot direction and by station limits, each stage with its own failure reason.
 * The preset tool is read from ParamObj.ToolNo rather than entity.ToolNo, and the result is
 * written to entity.ToolNo and entity.ToolsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netG;
using netModel;
using netModel.netG;
using netCore.MapGObj;
using netCore.Model;
using netCore.Util;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 斜槽的工具方法
    /// </summary>
    public class ObliqueSlotUtil
    {
        /// <summary>
        /// 能否生成结构件斜槽
        /// </summary>
        public static bool CanMachingForDoor(CBaseObliqueSlot entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            //寻找刀具
            List<CTool> canProcToolList = new List<CTool>();
            // If the tool type below is neither 线槽刀 nor 锯片, no search runs, the list created above
            // stays empty and the call ends with NoFoundTools.
            if (sixSideDrillGlobalParams.DeviceTypeAll != DeviceTypeEnum.修边机)
            {
                if (entity.ParamObj.CurrentCreateObliqueSlotToolType == CreateObliqueSlotToolType.线槽刀)
                {
                     canProcToolList = ToolsForObj.GetToolsForObliqueSlotWithVMillingCutter(sixSideDrillGlobalParams, CTool.Tools, entity.ParamObj.CurFace, false);
                }
                else if(entity.ParamObj.CurrentCreateObliqueSlotToolType == CreateObliqueSlotToolType.锯片)
                {
                    // The saw search also receives the slot width, direction, angle and panel
                    // size, none of which the line-slot cutter search gets.
                    canProcToolList = ToolsForObj.GetSideSawTools(sixSideDrillGlobalParams, CamObjectType.OBLIQUE_SLOT, entity.ParamObj.Direction, entity.ParamObj.CurFace, entity.Width,
                        CTool.Tools, panel.Width, panel.Length, entity.ParamObj.Angle, false);
                }
            }
            else
            {
                canProcToolList
                    = ToolsForObj.GetToolsForObliqueSlot(CTool.Tools, entity.ParamObj.Angle, sixSideDrillGlobalParams, entity.ParamObj.Direction, entity.ParamObj.CurFace, panel.Width, panel.Length, false);
            }
            // The face-limit filter yields tLists, and every later check and the tool choice use
            // that list, not canProcToolList.
            List<CTool> tLists = ToolsForObj.GetToolsFromLimitFace(sixSideDrillGlobalParams,canProcToolList,entity.ParamObj.Direction);
            //处理结果
            if (tLists == null || tLists.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                return false;
            }

            //刪除超出極限的刀具
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tLists, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // The list is rechecked after the limit call, so candidates removed there get
            // NotFoundToolsForLimit instead of the generic reason.
            if (tLists== null || tLists.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NotFoundToolsForLimit;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                }
                return false;
            }

            //修改刀具名称，装载刀具列表
            if (!string.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                // The preset must be among the tools left after both filters; if not, the failure
                // overwrites any earlier status.
                if (!tLists.Exists(o => o.Number == entity.ParamObj.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    return false;
                }
            }

            // The first filtered tool is assigned unless a preset ToolNo passed the
            // check, in which case the preset is kept.
            entity.ToolNo = tLists[0].Number;      
            // Because entity.ToolNo is always overwritten, from either the list or ParamObj, any
            // tool number already on the entity before this call is not kept.
            if (!string.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                entity.ToolNo = entity.ParamObj.ToolNo;
            }
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
