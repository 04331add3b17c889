/*
 * Decides whether an oblique slot on a door panel can be machined and records why when it cannot,
 * then decides whether the dust cover must be disabled for that slot. CanMachingForDoor narrows a
 * tool list in stages: by device type and tool kind, by face direction limits, by axis travel
 * limits, and finally against a preset tool. It writes each failure reason onto the entity's
 * MachineStatus fields and MachineStatusErrorMsgDic. On success it sets entity.ToolNo and adds it
 * to ToolsList. IsNeedDustCoverDisabled resets the slot's DustCoverDisabled flag and sets it again
 * from a per-object-type rule table.
 */
using netCore;
using netCore.Model;
using netCore.Util;
using netG;
using netModel;
using netModel.netG;
using netModel.Param;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using MapGObj = netCore.MapGObj;

namespace netHole
{
    public class ObliqueSlotUtil
    {
        /// <summary>
        /// Util 斜槽加工 验证是否可加工
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseObliqueSlot entity, GlobalProcessParamUtil sixSideDrillGlobalParams,
                                        CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // The entity's tool number is captured before this method overwrites entity.ToolNo, so
            // the error messages below name the earlier tool; it stays empty when none was set.
            string toolName = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                toolName = entity.ToolNo;
            }

            // 用于:角度和工作方向共同决定刀具类型
            List<CTool> canUseTools = new List<CTool>();

            //此条斜槽所使用的刀具
            if (sixSideDrillGlobalParams.DeviceTypeAll != DeviceTypeEnum.ExtendTwo)
            {
                // On devices other than ExtendTwo, the tool kind chosen in ParamObj picks the
                // lookup; if it is neither VMillCutter nor SideSaw, canUseTools stays an empty
                // list.
                if (entity.ParamObj.CurrentCreateObliqueSlotToolType == CreateObliqueSlotToolType.VMillCutter)
                {
                    canUseTools = MapGObj.ToolsForObj.GetToolsForObliqueSlotWithVMillingCutter(sixSideDrillGlobalParams, CTool.Tools, entity.ParamObj.CurFace);
                }
                else if (entity.ParamObj.CurrentCreateObliqueSlotToolType == CreateObliqueSlotToolType.SideSaw)
                {
                    canUseTools = MapGObj.ToolsForObj.GetSideSawTools(sixSideDrillGlobalParams, CamObjectType.CObliqueSlot, entity.ParamObj.Direction, entity.ParamObj.CurFace, entity.Width,
                                                              CTool.Tools, panel.Width, panel.Length, entity.ParamObj.Angle);
                }
            }
            else
            {
                // ExtendTwo devices use a single lookup that takes the slot angle, direction, face
                // and panel size.
                canUseTools = MapGObj.ToolsForObj.GetToolsForObliqueSlot(CTool.Tools, entity.ParamObj.Angle, sixSideDrillGlobalParams, entity.ParamObj.Direction, entity.ParamObj.CurFace, panel.Width, panel.Length);
            }

            //未找到工具
            if (canUseTools == null || canUseTools.Count < 1)
            {
                // An empty list here only records a reason and does not return; execution
                // continues to the face-direction filter. The ContainsKey guard stops
                // Dictionary.Add from throwing on a duplicate key when the method runs again for
                // the same entity.
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolCanNotUseInPanel))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolCanNotUseInPanel, CTips.CannotFindTool);
                }
            }
            canUseTools = MapGObj.ToolsForObj.GetToolsFromLimitFace(sixSideDrillGlobalParams, canUseTools, entity.ParamObj.Direction);
            if (canUseTools == null || canUseTools.Count < 1)
            {
                // MachineStatus is set only when no reason is already recorded, so the first
                // failure stays the main status while the dictionary still collects every reason.
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CanNotFindTools;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolCanNotGetterForFaceDirections))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolCanNotGetterForFaceDirections, toolName + " " + CTips.CannotFindToolForParam + ":ToolsMachineDirections");
                }
                return false;
            }

            //刀具是否达到上下限位
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(canUseTools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // The list is not reassigned after the helper call, so this check depends on
            // RemoveOutLimitToolsForDoor removing entries from the list it was given.
            if (canUseTools == null || canUseTools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.AxisLimitTo;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.AxisLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.AxisLimit, toolName + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }

            //可用刀具未包含设置的指定刀具
            if (!string.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                // A preset tool must be among the tools that survived every filter. Unlike the
                // earlier stages, this stage overwrites MachineStatus unconditionally and records
                // both a tool-setting reason and an axis-limit reason.
                if (!canUseTools.Exists(o => o.Number == entity.ParamObj.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CanNotFindTools;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolSetError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolSetError, toolName + " " + CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.AxisLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.AxisLimit, toolName + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }

            //选择可用刀具中的第一把
            entity.ToolNo = canUseTools[0].Number;
            // A preset tool that passed the check above is kept.
            if (!string.IsNullOrEmpty(entity.ParamObj.ToolNo))
            {
                // The preset tool replaces the first surviving tool; the check above has already
                // shown that it is in canUseTools.
                entity.ToolNo = entity.ParamObj.ToolNo;
            }
            // ToolsList keeps each tool number only once, even across repeated calls.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
        /// <summary>
        /// 避让除尘罩
        /// </summary>
        /// <param name="itemObj"></param>
        /// <param name="dustCoverDistableDic"></param>
        public static void IsNeedDustCoverDisabled(CBaseObliqueSlot itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // The flag is reset first, so a result from an earlier call does not persist when no
            // rule matches.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableinfos = new List<DustCoverDistableInfo>();
            // ParentSourceType takes precedence over ObjectType. When both are UnKnow or neither
            // has an entry in the table, distableinfos stays empty and the flag stays false.
            if (itemObj.ParentSourceType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableinfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    distableinfos = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            bool isContain = true;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (isContain && itemObj.ParamObj != null)
            {
                // Faces are gathered only when both CurFace and Direction are known and both
                // appear in DicFaceTypes. Union removes duplicates: if CurFace maps to [1,2] and
                // Direction maps to [2,3], intFaces becomes [1,2,3].
                if (itemObj.ParamObj.CurFace != OperatePlaneFlags.UnKnown && itemObj.ParamObj.Direction != OperatePlaneFlags.UnKnown)
                {
                    //方向
                    if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace) && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                    {
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction]).ToList();
                    }
                }
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isContain))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isContain];
            }
            // The cover is disabled when any rule matches both a face type in intFaces and a
            // containment value in intobliques; if either list is empty, no rule can match.
            if (distableinfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
