using netCore.Model;
using netHole;
using netModel;
using netModel.Param;
using netModel.netHole;
using netModel.netG;
using netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Tips = netModel.Tips;

namespace netCore
{
    /// <summary>
    /// Checks whether a skeletal (frame) line can be machined, by the same rules as the L-shaped
    /// skeleton door board (CSkeletonLUtil); the candidate tools are those of
    /// ToolsForObj.GetToolsForSkeletalLine.
    /// </summary>
    public class CSkeletalLineUtil
    {
        public static bool CanMachingForDoor(CBaseSkeletalLine entity, GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            string maxToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                maxToolNo = entity.ToolNo;
            }

            // The candidate tools depend on the line parameters only.
            var toolsList = MapGObj.ToolsForObj.GetToolsForSkeletalLine(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, false);
            // An empty result only records a reason here and does not return. The status is set
            // after the limit filter below.
            if ((toolsList == null) || (toolsList.Count < 1))
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotHaveTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotHaveTool, Tips.CTips.CannotFindTool);
                }
            }

            // Removes tools outside the axis travel limits, working on the list in place.
            Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolsList, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            // Fast path: a set tool that survived the filters is accepted straight away.
            if (toolsList != null)
            {
                if ((entity.ToolNo) != null)
                {
                    if ((toolsList.Count > 0))
                    {
                        if (toolsList.Exists(o => o.Number == entity.ToolNo))
                        {
                            if (!entity.ToolsList.Contains(entity.ToolNo))
                            {
                                entity.ToolsList.Add(entity.ToolNo);
                            }
                            return true;
                        }
                    }
                }
            }

            // Status is written only while still NoCanMachine, so an earlier reason is not
            // overwritten.
            if (toolsList == null || toolsList.Count < 1 )
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoCanMachine)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForSpeLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForSpeLimit, maxToolNo + " " + Tips.CTips.CannotFindToolForLimit);
                }
                return false;
            }

            // A set tool that was filtered out overrides the status unconditionally, with both
            // limit reasons recorded.
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!toolsList.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForLimit, maxToolNo + " " + Tips.CTips.CannotFindToolSetToolError);
                    }

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForSpeLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForSpeLimit, maxToolNo + " " + Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // Door-wall devices require a tool to be set explicitly. Other devices take the
                // first remaining tool, so list order decides the choice.
                if (DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForNone))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForNone, maxToolNo + " " + Tips.CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                else {
                    entity.ToolNo = toolsList[0].Number;
                }
            }
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }

        /// <summary>
        /// Applies the same dust-cover rule as for door holes, but the face from ParamObj is used
        /// whenever it has a mapping, even when the face is Unknown.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseSkeletalLine itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableInfos = new List<DustCoverDistableInfo>();
            // The parent source type takes precedence over the object's own type.
            if (itemObj.ParentSourceType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            bool isOblique = (false);
            var intFaces = new List<int>();
            var intobliques = new List<int>();
            if (itemObj.ParamObj != null && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
            }
            else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
            }
            // When no rules or no mappings are found, the lists stay empty and the flag stays
            // false.
            if (distableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
