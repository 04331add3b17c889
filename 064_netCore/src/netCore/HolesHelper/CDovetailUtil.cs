/*
 * Decides whether a door dovetail or waist-dowel feature can be machined with the configured
 * tools, and whether the dust cover must be turned off for it. CanMachingForDoor picks candidate
 * tool lists by dowel type and checks each required tool number through JudgeToolIsNotVolid. That
 * helper runs the door limit filter on the list, records the chosen tool in the entity's ToolsList
 * on success and writes failure reasons into MachineStatus and MachineStatusErrorMsgDic.
 * CanMachingSub is a lighter check against a given tool list that records nothing.
 * IsNeedDustCoverDisabled matches the feature's type and face group against a table of disable
 * rules.
 */
using netHole;
using netModel;
using netToolLib;
using System.Collections.Generic;
using System.Linq;
using System;

using netDxf;
using netG;
using netModel.netG;
using netModel.netHole;
using netModel.Param;


using netModel.netHole.BasePanelHoleSlot;
using netModel.Enum;
using netModel.Tips;

using netCore.Model;
using netCore.Util;
using Clipper2Lib;

namespace netCore.HolesHelper
{
    public class CDovetailUtil
    {

        /// <summary>
        /// A male waist dowel needs only its ToolNo among the oblique-slot tools. A female waist
        /// dowel and a waist-dowel drill need ToolNo among the dovetail tools and, when
        /// ToolNoObliqueSlot is set, that number among the oblique-slot tools as well. Any other
        /// type needs ToolNo among the dovetail tools. The first failing check returns false, so
        /// later tools are neither checked nor recorded.
        /// </summary>
        public static bool CanMachingForDoor(BaseDoorDovetail entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity, MachineStyleEnum machineStyle = MachineStyleEnum.FrameOrGear)
        {                        
            List<CTool> resultTools = new List<netToolLib.CTool>();
            if (entity.ParamObj.StraightDowelType == (int)StraightDowelTypeEnum.WaistDowel)
            {
                if (entity.ParamObj.IsMale)
                {
                    if (!JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForWaistDowelObliqueSlot(CTool.Tools, entity.ParamObj.Direction, entity.ParamObj.ObliquePlaneFace, sixSideDrillGlobalParams, panel.Width, panel.Length, panel.Thickness), entity.ParamObj.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (!JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForDovetail(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length), entity.ParamObj.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    {
                        return false;
                    }
                    if (!string.IsNullOrEmpty(entity.ParamObj.ToolNoObliqueSlot) && !JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForWaistDowelObliqueSlot(CTool.Tools, entity.ParamObj.Direction, entity.ParamObj.ObliquePlaneFace, sixSideDrillGlobalParams, panel.Width, panel.Length, panel.Thickness), entity.ParamObj.ToolNoObliqueSlot, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                    {
                        return false;
                    }
                    
                    return true;
                }
                
            }
            else if (entity.ParamObj.StraightDowelType == (int)StraightDowelTypeEnum.WaistDowelDrill)
            {
                if (!JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForDovetail(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length), entity.ParamObj.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                {
                    return false;
                }
                
                if (!string.IsNullOrEmpty(entity.ParamObj.ToolNoObliqueSlot) && !JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForWaistDowelObliqueSlot(CTool.Tools, entity.ParamObj.Direction, entity.ParamObj.ObliquePlaneFace, sixSideDrillGlobalParams, panel.Width, panel.Length, panel.Thickness), entity.ParamObj.ToolNoObliqueSlot, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                {
                    return false;
                }
                
                return true;
            }
            else
            {
                if (JudgeToolIsNotVolid(MapGObj.ToolsForObj.GetToolsForDovetail(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length), entity.ParamObj.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                {
                    return true;
                }
                return false;
            }
                        
        }

        /// <summary>
        /// Returns true when selectToolNo is still in tools after the door limit filter, which
        /// works on the passed list. Message entries are added only when their key is absent, so
        /// repeated calls for the same entity do not duplicate them.
        /// </summary>
        static bool JudgeToolIsNotVolid(List<CTool> tools,string selectToolNo, BaseDoorDovetail entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            string comName = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                comName = entity.ToolNo;
            }
            // An empty candidate list is noted in the dictionary before filtering; MachineStatus
            // itself is set further down.
            if (tools == null || tools.Count < 1)
            {                
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolNotFound))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolNotFound, CTips.CannotFindTool);
                }
            }
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // A passing tool is added to ToolsList once, even if several checks name it.
            if (tools != null && selectToolNo != null && tools.Count >0 && tools.Exists(o => o.Number == selectToolNo))
            {
                
                if (!entity.ToolsList.Contains(selectToolNo))
                {
                    entity.ToolsList.Add(selectToolNo);
                }
                return true;
            }
            if (tools == null || tools.Count < 1)
            {
                // Only the first failure reason is kept in MachineStatus, while the dictionary
                // still collects each new reason.
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolNotFound;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolNotFoundForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolNotFoundForLimit, comName+ " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }

            // Tools remain but the selected number is not among them: this case overwrites
            // MachineStatus and adds both the missing-set-tool and the limit messages.
            if (!string.IsNullOrEmpty(selectToolNo))
            {
                if (!tools.Exists(o => o.Number == selectToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolNotFound;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolNotFoundForNotFoundSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolNotFoundForNotFoundSetTool, comName + " " + CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolNotFoundForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolNotFoundForLimit, comName + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // With no tool number selected, only door-wall devices record a reason; other
                // devices return false without a message.
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolNotFound;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolNotFoundForNoneSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolNotFoundForNoneSetTool, comName + " " + CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                else
                {
                    return false;
                }
                
            }

            if (!entity.ToolsList.Contains(selectToolNo))
            {
                entity.ToolsList.Add(selectToolNo);
            }
            return true;
        }

        /// <summary>
        /// Unlike CanMachingForDoor, this uses the given tool list, applies no limit filter and
        /// writes nothing to the entity. A set ToolNo must be among the dovetail candidates, and an
        /// empty candidate list also fails.
        /// </summary>
        public static bool CanMachingSub(BaseDoorDovetail entity, List<CTool> paramtools, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            List<CTool> tools = MapGObj.ToolsForObj.GetToolsForDovetail(paramtools, entity.ParamObj, paramStation, panel.Width, panel.Length);
            if (!string.IsNullOrEmpty(entity.ParamObj.ToolNo) && !tools.Exists(o => o.Number == entity.ParamObj.ToolNo))
            {
                return false;
            }
            if (tools == null || tools.Count < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// DustCoverDisabled is recomputed from false on each call, so a feature that no longer
        /// matches any rule is re-enabled.
        /// </summary>
        public static void IsNeedDustCoverDisabled(BaseDoorDovetail itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> disableInfos = new List<DustCoverDistableInfo>();
            // A ParentSourceType other than -1 takes precedence; if the dictionary has no entry
            // for it the rule list stays empty and ObjectType is not tried.
            if ((int)itemObj.ParentSourceType != -1)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    disableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if ((int)itemObj.ObjectType != -1 && dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
            {
                disableInfos = dustCoverDistableDic[itemObj.ObjectType];
            }
            // isOblique stays false, so only the oblique group keyed by false is looked up.
            bool isOblique = false;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (itemObj.ParamObj != null)
            {
                // For the Up and Down faces the current face picks the face group; otherwise the machining
                // direction does, and OperatePlane is used when there is no ParamObj.
                if ((itemObj.ParamObj.CurFace == OperatePlaneFlags.Up || itemObj.ParamObj.CurFace == OperatePlaneFlags.Down) && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                }
                else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction];
                }
            }
            else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
            }
            // The cover is disabled when one rule matches both the face group and the oblique
            // group; with no rules or an empty group nothing matches.
            if (disableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
