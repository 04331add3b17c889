/*
 * Decides whether a door lock hole can be machined and settles which tool it uses. Candidates come
 * from the lock hole's parameters and are trimmed by station limits. Only after both steps is the
 * list checked for emptiness, so both stages report the same no-tool reason. A preset ToolNo must
 * survive the trimming; otherwise the first candidate is assigned, except in the refusal case
 * below, and the chosen number is added to entity.ToolsList.
 */
using System;
using System.Collections.Generic;
using netModel;
using netModel.netG;
using netCore.MapGObj;
using netCore.Util;
using netCore.Model;
using netToolLib;
using netToolLib.Data_Utils;


namespace netHole
{
    /// <summary>
    /// 结构件门锁孔的工具方法
    /// </summary>
    public class DoorKeyHoleUtil
    {
        /// <summary>
        /// 结构件门锁孔是否可加工
        /// </summary>
        public static bool CanMachingForDoor(CBaseDoorKeyHole entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            //是否能找到工具
            List<CTool> canProcToolList = ToolsForObj.GetToolsForDoorKeyHole(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, false);
            //刪除超出極限的刀具
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(canProcToolList, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // With a single check after both steps, an empty search result and a list emptied by
            // the limits are not told apart here, unlike the other door helpers.
            if (canProcToolList == null || canProcToolList.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoProblem)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                return false;
            }

            //修改刀具名称，装载刀具列表
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!canProcToolList.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    return false;
                }
            }
            else
            {
                // When the lock hole comes from a structure edge on a device that counts as a door
                // wall device, no tool is picked automatically. The caller must set ToolNo, and
                // the entity is marked with the no-preset-tool message.
                if(entity.ParentSourceType == CamObjectType.STRUCTURE_EDGE)
                {
                    if(netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.NoFoundTools;
                        entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForNoneSetTool;
                        return false;
                    }
                }
                entity.ToolNo = canProcToolList[0].Number;
            }

            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
    }
}
