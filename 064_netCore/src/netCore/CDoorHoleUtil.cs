/*
 * Decides whether a door hole feature can be machined with the available tools, and whether its
 * dust cover should be switched off. CanMachingForDoor narrows the global tool table in stages. It
 * first matches on size and depth, then applies a side-face Z check for four operate planes, then
 * the axis travel limits, and finally requires that the tool number already set on the entity
 * survives. Each failure returns false and records a reason on the entity: MachineStatus changes
 * only while it still holds NoCanMachine, while the reason dictionary gains one message per reason
 * key. IsNeedDustCoverDisabled is independent and matches the feature's type and face against a
 * configured table.
 */
using System.Collections.Generic;
using netModel;
using netModel.netHole;
using netToolLib;
using netModel.Param;
using netModel.netG;
using netG;
using Tips = netModel.Tips;

namespace netCore
{
    public class CDoorHoleUtil
    {
        /// <summary>
        /// Returns true only when the entity names a tool number that is still present after every
        /// filter. It never chooses a tool itself, so an entity with no ToolNo always fails. On
        /// success that number is added to entity.ToolsList.
        /// </summary>
        public static bool CanMachingForDoor(CBaseDoorHole entity, Model.GlobalProcessParamUtil paramStation, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // Holds the set tool number, or an empty string, and is used as the prefix of the
            // reason messages added below.
            string maxToolNo = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                maxToolNo = entity.ToolNo;
            }
            // The set tool number is handed to the tool query in this list; the list stays empty
            // when no tool is set.
            List<string> exceptToolIds = new List<string>();
            if (entity != null && (!string.IsNullOrEmpty(entity.ToolNo)))
            {
                exceptToolIds.Add(entity.ToolNo);
            }

            var entityParam = (netHole.CDoorHoleParam)entity.ParamObj;
            double entityLength = entityParam.Length;
            double entityWidth = entityParam.Width;
            // The size sent to the tool query is at least the diameter: with Length 10, Width 8
            // and Radius 6, both become 12.
            if (entityLength < entityParam.Radius * 2)
            {
                entityLength = entityParam.Radius * 2;
            }
            if (entityWidth < entityParam.Radius * 2)
            {
                entityWidth = entityParam.Radius * 2;
            }

            var toolsList = MapGObj.ToolsForObj.GetToolsForDoorHole(CTool.Tools, paramStation, entity.ParamObj.CurFace, entityLength, entityWidth, entityParam.Depth, entityParam.Radius,
               panel.Width, panel.Length, false, exceptToolIds);

            // First failure point: no tool fits the size, depth and face. The status is set only
            // if no earlier reason was stored, so the first recorded status wins.
            if ((toolsList == null) || (toolsList.Count < 1))
            {
                if (entity.MachineStatus == CanNotMachineReasonType.NoCanMachine)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotHaveTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotHaveTool, Tips.CTips.CannotFindTool);
                }
                return false;
            }

            // Only these four operate planes get the extra Z check; all other planes go straight
            // to the travel-limit filter.
            if ((entity.OperatePlane == OperatePlaneFlags.FrontFace1
               || entity.OperatePlane == OperatePlaneFlags.EndFace1
               || entity.OperatePlane == OperatePlaneFlags.BackFace2
               || entity.OperatePlane == OperatePlaneFlags.HeadFace2))
            {
                if (toolsList.Count > 0)
                {
                    // zDelta is measured from the hole's centre line using the raw Width, not the
                    // widened entityWidth. With Thickness 18, DistanceToDirection 5 and Width 8,
                    // Direction1 gives 18 - 5 - 4 = 9 and Direction2 gives 5 - 4 = 1; any other
                    // direction leaves 0.
                    double zDelta = 0;
                    if ((entity.ParamObj.Direction == OperatePlaneFlags.Direction1))
                    {
                        zDelta = panel.Thickness - entityParam.DistanceToDirection - entityParam.Width * 0.5;
                    }
                    else if ((entity.ParamObj.Direction == OperatePlaneFlags.Direction2))
                    {
                        zDelta = entityParam.DistanceToDirection - entityParam.Width * 0.5;
                    }
                    // The return value is not used; the check below looks at toolsList as it
                    // stands after this call.
                    MapGObj.ToolsForObj.GetToolsFromSideMinZFace(paramStation, toolsList, entity.OperatePlane, zDelta);
                    if ((toolsList == null) || (toolsList.Count < 1))
                    {
                        if (entity.MachineStatus == CanNotMachineReasonType.NoCanMachine)
                        {
                            entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                            entity.MachineStatusErrorMsg = Tips.CTips.CannotFindTool;
                        }
                        if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolsFromZFaceWithParam))
                        {
                            entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolsFromZFaceWithParam, maxToolNo + " " + Tips.CTips.CannotFindToolForParam + ":" + "MinZForTools");
                        }
                        return false;
                    }
                }
            }
            // Travel limits are applied to the same list object, so the checks below see the
            // result of this filtering.
            Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(toolsList, entity, paramStation, panel, tripLimitEntity);

            // When a tool is set and the list exists, that tool must still be in the filtered
            // list, otherwise it is reported as out of limits.
            if (toolsList != null && (!string.IsNullOrEmpty(entity.ToolNo)))
            {
                if (!toolsList.Exists(o => o.Number == entity.ToolNo))
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.NoCanMachine)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                        entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForLimit;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForLimit, maxToolNo + " " + Tips.CTips.CannotFindToolSetToolError);
                    }
                    return false;
                }
            }
            else
            {
                // Reached when the list is null or no tool is set. A null or empty list reports
                // the special-limit reason; a non-empty list without a set tool falls to the
                // NoToolForNone failure below.
                if (toolsList == null || toolsList.Count < 1)
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.NoCanMachine)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.CannotFindToolForSpeLimit;
                        entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForLimit;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForSpeLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForSpeLimit, maxToolNo + " " + Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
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
                    // Unlike the earlier failures, this overwrites MachineStatus whatever it held,
                    // so a missing tool number replaces any earlier status.
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = Tips.CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoToolForNone))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoToolForNone, maxToolNo + " " + Tips.CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
            }


            // Only reached with a set tool number that survived every filter; the Contains check
            // keeps ToolsList free of duplicates across repeated calls.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }

        /// <summary>
        /// Resets DustCoverDisabled to false, then sets it true if any configured entry for the
        /// feature's type matches both its face group and the group stored under false in
        /// DicObliqueContainTypes.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseDoorHole itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableInfos = new List<DustCoverDistableInfo>();
            // A known parent source type takes priority over the feature's own type. If the chosen
            // type has no entry, the list stays empty and the flag remains false.
            if (itemObj.ParentSourceType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if(itemObj.ObjectType != CamObjectType.UnKnow)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            // This is always false here, so only the group stored under the false key is used for
            // the oblique match.
            bool isOblique = (false);
            var intFaces = new List<int>();
            var intobliques = new List<int>();
            // The face comes from the parameter object when it is present and not Unknown,
            // otherwise from OperatePlane. An unmapped face leaves intFaces empty, which blocks
            // any match.
            if (itemObj.ParamObj != null && itemObj.ParamObj.CurFace != OperatePlaneFlags.Unknown && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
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
