/*
 * Checks whether a BaseTenonJointKnife item on a door panel can be machined with an available
 * tool, and decides its DustCoverDisabled flag. CanMachingForDoor looks up candidates from the
 * item's parameters and the panel size and lets ToolsLimitHelper filter that same list. It then
 * accepts the preset ToolNo, assigns the first remaining tool, or writes the failure reasons onto
 * the entity. IsNeedDustCoverDisabled picks the face from CurFace or Direction and matches it
 * against configured entries.
 */
using netCore.Util;
using netModel.netG;
using netModel.netHole.BasePanelHoleSlot;
using netModel.Param;
using netToolLib;
using System.Collections.Generic;

namespace netCore.HolesHelper
{
    public class TenonJointKnifeUtil
    {
        public static bool CanMachingForDoor(BaseTenonJointKnife entity, Model.GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, netModel.AxisTripLimitEntity tripLimitEntity, netModel.Enum.MachineStyleEnum machineStyle = netModel.Enum.MachineStyleEnum.DoorTenonJointKnife)
        {
            // Message prefix. It is empty when no ToolNo was set, so those messages start with a
            // space.
            string errorToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                errorToolNo = entity.ToolNo;
            }
            // Candidates depend on ParamObj and on the panel width and length, passed in that
            // order.
            List<CTool> tools = MapGObj.ToolsForObj.GetToolsForTenonJointKnife(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
            // An empty lookup adds WorkToolCannotFind but does not return, so the limit failure
            // below is recorded as well.
            if (tools == null || tools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolCannotFind))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolCannotFind, netModel.Tips.CTips.CannotFindTool);
                }
            }
            // The return value is not used, so any filtering must change tools in place to affect
            // the checks below.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // The preset tool was kept by the filter, so it is recorded once in ToolsList and
            // accepted.
            if (tools != null && entity.ToolNo != null && tools.Count > 0 && tools.Exists(_ => _.Number == entity.ToolNo))
            {
                //找到刀则添加工具记录
                if (!entity.ToolsList.Contains(entity.ToolNo))
                {
                    entity.ToolsList.Add(entity.ToolNo);
                }
                return true;
            }
            // The status is set to WorkToolNull only while it is still Normal, which keeps an
            // earlier reason. The dictionary gains only the WorkToolLimit entry. Door wall devices
            // with no ToolNo also end here when nothing is left.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == netModel.CanNotMachineReasonType.Normal)
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolNull;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolLimit, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                }
                return false;
            }
            // A preset tool missing from the candidates fails without any fallback and overwrites
            // MachineStatus whatever it was.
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
                // Door wall devices never auto-assign a tool, so an unset ToolNo fails even when
                // candidates exist.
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
                    // Takes the first candidate in list order; for example, T3 from a filtered
                    // list of T3 and T7.
                    entity.ToolNo = tools[0].Number;
                }
            }
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }


        /// <summary>
        /// Resets DustCoverDisabled to false. It sets the flag only when a configured entry for the
        /// item's source type matches both a face code and a non-oblique code.
        /// </summary>
        public static void IsNeedDustCoverDisabled(BaseTenonJointKnife itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            //视野关闭需求
            itemObj.DustCoverDisabled = false;
            var dusts = new List<DustCoverDistableInfo>();

            // ParentSourceType takes priority. If it is set but absent from the dictionary, the
            // list stays empty and ObjectType is not tried.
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

            // Tenon items are always treated as not oblique here.
            bool isOblique = false;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            // A null ParamObj leaves the face list empty, so no entry can match and the flag stays
            // false.
            if (itemObj.ParamObj != null)
            {
                // Cuts on the top or bottom face use CurFace; any other face falls back to the
                // parameter's Direction.
                if (itemObj.ParamObj.CurFace == OperatePlaneFlags.TopFace || itemObj.ParamObj.CurFace == OperatePlaneFlags.BottomFace)
                {
                    if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
                    {
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                    }
                }
                else
                {
                    if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                    {
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction];
                    }
                }
            }

            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
            }
            // The face test and the oblique test must both hold on the same configured entry.
            if (dusts.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
