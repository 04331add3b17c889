/*
 * Decides whether a special door slot can be machined with an available tool, and whether its
 * DustCoverDisabled flag should be set. CanMachingForDoor chooses a tool lookup by SlotType:
 * LeftLongHole and RightLongHole go to the hinge lookup, LockAntiTheft goes to the slot lookup,
 * and any other type gets no candidates. It casts ParamObj to the matching parameter class and
 * lets ToolsLimitHelper filter the list against the panel and AxisTripLimitEntity. It then accepts
 * the preset ToolNo, assigns the first remaining tool, or records the failure on the entity.
 * IsNeedDustCoverDisabled derives the relevant face from whichever door parameter type ParamObj
 * holds and matches it against configured entries.
 */
using netModel.netG;
using netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.Param;
using netModel.Enum;
using netToolLib;
using System.Collections.Generic;
using System.Linq;

namespace netCore.HolesHelper
{
    public class SpecialSlotUtil
    {
        /// <summary>
        /// Unlike CCustomDiagramUtil.CanMachingForDoor, the door wall rule for an unset ToolNo runs
        /// only after the tool lookup. An empty candidate list therefore reports the limit failure
        /// instead of WorkToolNoneSet.
        /// </summary>
        public static bool CanMachingForDoor(CBaseSpecialSlot entity, Model.GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, netModel.AxisTripLimitEntity tripLimitEntity, netModel.Enum.MachineStyleEnum machineStyle = netModel.Enum.MachineStyleEnum.DoorSlotEndMill)
        {
            // Message prefix. It is empty when no ToolNo was set, so those messages start with a
            // space.
            string errorToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                errorToolNo = entity.ToolNo;
            }
            //找到刀则添加工具记录
            List<string> toolsList = new List<string>();
            if (!string.IsNullOrEmpty(entity.ToolNo) && !toolsList.Contains(entity.ToolNo))
            {
                toolsList.Add(entity.ToolNo);
            }

            //使用合页加工得方式
            List<CTool> tools = new List<CTool>();

            // The cast throws InvalidCastException when ParamObj is not a CDoorHingeParam, so
            // SlotType and the parameter class must agree. The lock branch has the same
            // requirement for CDoorLockParam.
            if (entity.SlotType == SpecialSlotEnum.LeftLongHole || entity.SlotType == SpecialSlotEnum.RightLongHole)
            {
                CDoorHingeParam hingePatam = (CDoorHingeParam)entity.ParamObj;
                // With HingeDownNeedTurnUp on, a hinge on the bottom face with no explicit
                // machining face is rejected outright. No status, message or dictionary entry is
                // written for this case.
                if (sixSideDrillGlobalParams.HingeDownNeedTurnUp && hingePatam.CurMachiningFace == OperatePlaneFlags.SoftwareDefault && hingePatam.CurFace == OperatePlaneFlags.BottomFace)
                {
                    return false;
                }
                // Hinge candidates depend on the full panel size: length, width and thickness.
                tools = MapGObj.ToolsForObj.GetToolsForDoorHinge(CTool.Tools,
                   hingePatam,
                   panel.Length,
                   panel.Width,
                   panel.Thickness,
                   sixSideDrillGlobalParams,
                   false
                   );
            }
            else if (entity.SlotType == SpecialSlotEnum.LockAntiTheft)
            {
                var parmObj = (CDoorLockParam)entity.ParamObj;
                // A lock slot whose Direction is the left or right face is passed to the slot
                // lookup as vertical; top, bottom or any other direction is passed as not
                // vertical.
                bool isVertical = (parmObj.Direction == OperatePlaneFlags.LeftFace || parmObj.Direction == OperatePlaneFlags.RightFace);
                var toNoGongJuList = MapGObj.ToolsForObj.GetToolsForSlot(CTool.Tools, sixSideDrillGlobalParams, parmObj.Direction, OperatePlaneFlags.SoftwareDefault, parmObj.LabelHoleWidth, parmObj.LabelHoleDepth,
                    isVertical, 0, CamObjectType.CDoorLockParam, panel.Width, panel.Length);
                // Drops any tool whose ToolType contains the text SAW. The string Contains check
                // is case-sensitive.
                foreach (var toolObj in toNoGongJuList)
                {
                    if (!toolObj.ToolType.Contains("SAW"))
                    {
                        tools.Add(toolObj);
                    }
                }
            }
            // An empty list here adds WorkToolCannotFind but does not return. Slot types other
            // than the three handled above keep an empty list and end in the limit failure below.
            if (tools == null || tools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolCannotFind))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolCannotFind, netModel.Tips.CTips.CannotFindTool);
                }
            }
            // The filter's result is not reassigned, so any filtering must change this list in
            // place to affect the checks below.
            Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // The preset tool survived filtering, so it is recorded once in ToolsList and accepted
            // without changing MachineStatus.
            if (tools != null && entity.ToolNo != null && tools.Count > 0 && tools.Exists(_ => _.Number == entity.ToolNo))
            {
                //找到刀则添加工具记录
                if (!entity.ToolsList.Contains(entity.ToolNo))
                {
                    entity.ToolsList.Add(entity.ToolNo);
                }
                return true;
            }

            // No candidate is left after filtering. The status becomes WorkToolLimit only while it
            // is still Normal, which keeps an earlier reason. Only the WorkToolLimit entry is
            // added in this case.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == netModel.CanNotMachineReasonType.Normal)
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.WorkToolLimit;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.WorkToolLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.WorkToolLimit, errorToolNo + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                }
                return false;
            }
            // A preset tool number missing from the candidates fails without any fallback, and
            // this branch overwrites MachineStatus whatever it was.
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
                // Door wall devices reject an unset ToolNo even when candidates exist, because
                // they never get a tool assigned automatically.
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
                    // Other devices take the first candidate in list order; for example, T3 from a
                    // filtered list of T3 and T7.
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
        /// slot's source type matches both a face code and an oblique code derived from the slot.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseSpecialSlot itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            //视野关闭需求
            itemObj.DustCoverDisabled = false;
            var dusts = new List<DustCoverDistableInfo>();

            // ParentSourceType takes priority. If it is set but absent from the dictionary,
            // ObjectType is not tried and the flag stays false.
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

            bool isOblique = itemObj.IsOblique;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            // Faces are looked up only for non-oblique slots. An oblique slot keeps an empty face
            // list, so its flag always stays false.
            if (!isOblique)
            {
                if (itemObj.ParamObj is CDoorLockParam)
                {
                    var paramObj = itemObj.ParamObj as CDoorLockParam;
                    // A lock whose CurFace is SoftwareDefault gets no face codes and cannot match
                    // any entry; a CDoorHoleParam below is handled the same way.
                    if (paramObj.CurFace != OperatePlaneFlags.SoftwareDefault)
                    {
                        if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(paramObj.CurFace))
                        {
                            intFaces = DustCoverObjTypeDic.DicFaceTypes[paramObj.CurFace];
                        }
                    }
                }
                else if (itemObj.ParamObj is CDoorHingeParam)
                {
                    var paramObj = itemObj.ParamObj as CDoorHingeParam;
                    // A hinge uses its explicit machining face when one is set and falls back to
                    // Direction otherwise.
                    if (paramObj.CurMachiningFace == OperatePlaneFlags.SoftwareDefault)
                    {
                        if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(paramObj.Direction))
                        {
                            intFaces = DustCoverObjTypeDic.DicFaceTypes[paramObj.Direction];
                        }
                    }
                    else
                    {
                        if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(paramObj.CurMachiningFace))
                        {
                            intFaces = DustCoverObjTypeDic.DicFaceTypes[paramObj.CurMachiningFace];
                        }
                    }
                }
                else
                {
                    // Any ParamObj that is not a lock, hinge or hole parameter leaves the face
                    // list empty.
                    if (itemObj.ParamObj is CDoorHoleParam)
                    {
                        var paramObj = itemObj.ParamObj as CDoorHoleParam;
                        if (paramObj.CurFace != OperatePlaneFlags.SoftwareDefault)
                        {
                            if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(paramObj.CurFace))
                            {
                                intFaces = DustCoverObjTypeDic.DicFaceTypes[paramObj.CurFace];
                            }
                        }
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
