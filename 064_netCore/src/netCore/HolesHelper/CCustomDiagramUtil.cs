/*
 * Checks whether a custom milling diagram on a door panel can be cut with an available tool, and
 * separately decides its DustCoverDisabled flag. CanMachingForDoor takes candidate tools from
 * MapGObj.ToolsForObj and lets ToolsLimitHelper filter that same list against the panel and
 * AxisTripLimitEntity. It then accepts the preset ToolNo, assigns the first remaining tool, or
 * records why it failed. Apart from the boolean, every result is written back onto the entity:
 * ToolNo, ToolsList, MachineStatus, MachineStatusErrorMsg and MachineStatusErrorMsgDic.
 */
using netModel.netG;
using netModel.netHole.BasePanelHoleSlot;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;


namespace netCore.HolesHelper
{
    public class CCustomDiagramUtil
    {

        /// <summary>
        /// 判断镂铣图形是否可加工
        /// </summary>
        /// <param name="entity">镂铣图形</param>
        /// <param name="sixSideDrillGlobalParams">全局工艺参数</param>
        /// <returns></returns>
        public static bool CanMachingForDoor(BaseCustomDiagram entity, Model.GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, netModel.AxisTripLimitEntity tripLimitEntity, netModel.Enum.MachineStyleEnum machineStyle = netModel.Enum.MachineStyleEnum.DoorCustomDiagram)
        {
            // Returns true only when entity.ToolNo ends up naming a filtered candidate. A preset
            // ToolNo that is missing from the list fails instead of being replaced by another
            // tool.
            var param = entity.ParamObj;
            List<CTool> tools = new List<CTool>();
            // Prefix for every stored message. It stays empty when no tool was set, so those
            // messages then begin with a single space.
            string errorToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                errorToolNo = entity.ToolNo;
            }

            // Door wall devices never get a tool assigned automatically, so an unset ToolNo is
            // rejected before any lookup. The ContainsKey guard adds the WorkToolNoneSet entry
            // only once, even across repeated checks of the same entity.
            if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll) && string.IsNullOrEmpty(entity.ToolNo))
            {
                entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolNull;
                entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForNoneSetTool;
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolNoneSet))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolNoneSet, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForNoneSetTool);
                }
                return false;
            }
            // The filter's result is not reassigned to tools. Any filtering
            // RemoveOutLimitToolsForDoor does therefore has to change this list in place to affect
            // the checks below.
            tools = MapGObj.ToolsForObj.GetToolsForCustomDiagram(CTool.Tools, entity.ParamObj);
            Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            if (tools != null &&
                entity.ToolNo != null &&
                tools.Count > 0 &&
            tools.Exists(_ => _.Number == entity.ToolNo))
            {
                //找到刀则添加工具记录
                if (!entity.ToolsList.Contains(entity.ToolNo))
                {
                    entity.ToolsList.Add(entity.ToolNo);
                }
                return true;
            }

            // MachineStatus is overwritten only while it is still Normal, so a reason set by an
            // earlier check is kept. Both the WorkToolNull and WorkToolLimit entries are still
            // added if they are missing.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == netModel.CanNotMachineReasonType.Normal)
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolNull;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolNull))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolNull, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolSetToolError);
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolLimit, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                }
                return false;
            }
            // Unlike the empty-list case, this branch overwrites MachineStatus whatever its
            // previous value.
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!tools.Exists(_ => _.Number == entity.ToolNo))
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolNull;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolNull))
                    {
                        entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolNull, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolLimit, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    //门线加工方式 如果未指定工具号 不进行自动分配工具调整
                    entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolNull;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolNoneSet))
                    {
                        entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolNoneSet, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                else
                {
                    // Takes the first candidate in list order. If filtering leaves tools numbered
                    // T3 and then T7, ToolNo becomes T3.
                    entity.ToolNo = tools[0].Number;
                }
            }
            // Only reached after the assignment above, because a preset ToolNo that is in the list
            // has already returned true.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }


        /// <summary>
        /// Resets DustCoverDisabled to false. It sets the flag only when a configured entry for the
        /// diagram's source type matches both a face code of its OperatePlane and a non-oblique
        /// code.
        /// </summary>
        public static void IsNeedDustCoverDisabled(BaseCustomDiagram itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            //视野关闭需求
            itemObj.DustCoverDisabled = false;
            var dusts = new List<DustCoverDistableInfo>();

            // ParentSourceType takes priority over ObjectType. If ParentSourceType is set but has
            // no dictionary entry, ObjectType is not tried and the flag stays false.
            if (itemObj.ParentSourceType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    dusts = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else
            {
                if (itemObj.ObjectType != CamObjectType.UnKnow)
                {
                    if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                    {
                        dusts = dustCoverDistableDic[itemObj.ObjectType];
                    }
                }
            }

            // Custom diagrams are always treated as not oblique here.
            bool isOblique = false;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
            }
            // Both tests must hold on the same entry. With face codes 1 and 2 and oblique code 0,
            // an entry with FaceType 2 and ObliqueContain 0 matches, while one with FaceType 3
            // does not.
            if (dusts.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }

    }
}
