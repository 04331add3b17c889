/*
 * Decides whether a T-shaped skeleton door board can be machined, picking a tool when none is set,
 * and whether its dust cover should be switched off. CanMachingForDoor derives a height limit from
 * the panel thickness and the shallowest of three slot heights. It queries the global tool table
 * with that limit and the board slot width, then trims the result by the axis travel limits. It
 * then accepts or assigns a tool in the same way as the L-board version. IsNeedDustCoverDisabled
 * matches the board's type and face against a configured table.
 */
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
    public class CSkeletonTUtil
    {
        /// <summary>
        /// Returns true with the tool recorded in ToolsList, or false with reasons added to
        /// MachineStatusErrorMsgDic. When no tool is set and the device is not a door-wall device,
        /// ToolNo is overwritten with the first surviving tool.
        /// </summary>
        public static bool CanMachingForDoor(CBaseSkeletonDoorBoardT entity, GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            string maxToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                maxToolNo = entity.ToolNo;
            }
            // The smallest of the three slot heights sets the limit, so the result is the largest
            // remaining thickness: Thickness 18 with heights 6, 8 and 10 gives 18 - 6 = 12.
            double limitHeight = panel.Thickness - (Math.Min(entity.ParamObj.TLineSlotInnerHeight, Math.Min(entity.ParamObj.TLineSlotHeight, entity.ParamObj.TBoardSlotHeight)));

            // Unlike the L-board version, the global parameters are not part of this query; they
            // enter only through the travel-limit filter below.
            var toolsList = MapGObj.ToolsForObj.GetToolsForSkeletonDoorBoardT(CTool.Tools, limitHeight, entity.ParamObj.TBoardSlotWidth);
            // An empty list records NotHaveTool without returning; the failure itself comes at the
            // NoToolForSpeLimit check after filtering.
            if ((toolsList == null) || (toolsList.Count < 1))
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotHaveTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotHaveTool, Tips.CTips.CannotFindTool);
                }
            }
            Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolsList, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // Fast path: a set tool number still present after filtering succeeds immediately and
            // is added to ToolsList once. An empty-string ToolNo that matches nothing is treated
            // as unset further down.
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

            // MachineStatus is changed only if it still holds NoCanMachine, so an earlier recorded
            // status is kept; the dictionary still gains the limit reason.
            if (toolsList == null || toolsList.Count < 1)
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

            // A set tool missing from the list replaces MachineStatus regardless of its prior
            // value and records both the set-tool and the limit reason.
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
                // With no tool set, door-wall devices fail. Other devices take toolsList[0], which
                // exists because the empty case returned above.
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForNone))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForNone, maxToolNo + " " + Tips.CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                else
                {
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
        /// Resets the flag, then sets it only if a configured entry for the parent source type, or
        /// else for the board's own type, matches both the face group and the group stored under
        /// false.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseSkeletonDoorBoardT itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableInfos = new List<DustCoverDistableInfo>();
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
            // A null parameter object or an unmapped CurFace falls back to OperatePlane; an
            // unmapped face leaves intFaces empty and the flag false.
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
            if (distableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
