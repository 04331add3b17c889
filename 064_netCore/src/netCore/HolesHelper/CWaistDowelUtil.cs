/*
 * Decides whether a waist dowel can be machined on a door device, and whether its dust cover must
 * be turned off. CanMachingForDoor chooses which tool lists to check (male, female, oblique slot)
 * from the enabled sides. Each list goes through JudgeToolIsNotVolid, which filters it by the
 * panel's axis travel limits and checks the configured tool number against what remains. The
 * checks also change the entity: its MachineStatus, error message, reason dictionary and ToolsList
 * record the outcome, so callers read those fields as well as the return value.
 * IsNeedDustCoverDisabled stands apart and matches the entity's face against a table of disable
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;
using netModel.Tips;
using netModel;
using netModel.netG;
using netModel.Param;
using netCore.Model;
using netCore.Util;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netToolLib;

namespace netCore.HolesHelper
{
    /// <summary>
    /// 腰孔销工具栏逻辑帮助类
    /// </summary>
    public class CWaistDowelUtil
    {
        /// <summary>
        /// 判断腰孔是否可以匹配对应的门锁
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(netModel.netHole.BasePanelHoleSlot.CBaseWaistDowel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity, MachineStyleEnum machineStyle = MachineStyleEnum.NCE_17)
        {
            CWaistDowelParam paramObj = entity.ParamObj;
            List<CTool> tools = new List<CTool>();

            // A special-plane face never gets a tool check and goes straight to the final false.
            if (paramObj.ObliquePlaneFace != OperatePlaneFlags.SpecialPlane)
            {
                // With neither side enabled there is nothing to check, so this case also ends at
                // the false below.
                if (!paramObj.IsEnableForMale && !paramObj.IsEnableForFemale)
                {

                }
                else
                {
                    if ( paramObj.IsEnableForMale &&  paramObj.IsEnableForFemale)
                    {
                        // The boolean argument picks the side: true is passed on the male path and
                        // false on the female path.
                        List<CTool> lstMToolNos = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, true, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                        List<CTool> lstFToolNos = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, paramObj, false, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                        // Both sides must pass. Because && short-circuits, a failing male check
                        // skips the female check, so the entity then carries only the male side's
                        // failure reasons.
                        if (JudgeToolIsNotVolid(lstMToolNos, paramObj.MaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity) && JudgeToolIsNotVolid(lstFToolNos, paramObj.FemaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                    else if (paramObj.IsEnableForMale)
                    {
                        // The male-only path never looks at the oblique slot tool; only the female
                        // path checks it.
                        List<CTool> tools1 = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, true, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                        if (JudgeToolIsNotVolid(tools1, paramObj.MaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                    else if (paramObj.IsEnableForFemale)
                    {
                        // A female tenon on an oblique face with a slot tool set must pass the
                        // slot tool check first. A failure there returns at once, and the main
                        // female tool is not checked or recorded. With no slot tool set, this step
                        // is skipped.
                        if (paramObj.ObliquePlaneFace != OperatePlaneFlags.AtNoPlane && !string.IsNullOrEmpty(paramObj.FemaleTenonParam.ToolNoObliqueSlot))
                        {
                            List<CTool> tools2 = MapGObj.ToolsForObj.GetToolsForWaistDowelObliqueSlot(CTool.Tools, paramObj.Direction, paramObj.ObliquePlaneFace, sixSideDrillGlobalParams, panel.Width, panel.Length, panel.Thickness, false);
                            if (!JudgeToolIsNotVolid(tools2, paramObj.FemaleTenonParam.ToolNoObliqueSlot, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                            {
                                return false;
                            }
                        }
                        List<CTool> tools21 = MapGObj.ToolsForObj.GetToolsForWaistDowel(CTool.Tools, entity.ParamObj, false, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
                        if (JudgeToolIsNotVolid(tools21, paramObj.FemaleTenonParam.ToolNo, entity, sixSideDrillGlobalParams, panel, tripLimitEntity))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 判断所配置的刀加工腰孔时的刀是否可用
        /// </summary>
        /// <param name="tools"></param>
        /// <param name="selectToolNo"></param>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        private static bool JudgeToolIsNotVolid(List<CTool> tools, string selectToolNo, netModel.netHole.BasePanelHoleSlot.CBaseWaistDowel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // The prefix on the reason messages is the entity's own ToolNo, not selectToolNo, so a
            // female or slot failure still names the entity's tool. The prefix is empty when
            // ToolNo is null or empty.
            var defaultToolNumber = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                defaultToolNumber = entity.ToolNo;
            }
            // An empty candidate list is recorded as a machine-capability failure before the limit
            // filter runs; the return value is decided further down.
            if (tools == null || tools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotFoundToolByMachineCapability))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotFoundToolByMachineCapability, CTips.CannotFindTool);
                }
            }
            // All checks below read tools after this call, so a tool counts only if it is still in
            // the list once the door travel limits for this panel have been applied.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            if (tools != null)
            {
                if (selectToolNo != null)
                {
                    if (tools.Count > 0)
                    {
                        // Success path: the selected number is among the remaining tools. It is
                        // added to ToolsList only once, so repeated checks of the same tool keep a
                        // single entry.
                        if (tools.Exists(o => o.Number == selectToolNo))
                        {
                            if (!entity.ToolsList.Contains(selectToolNo))
                                entity.ToolsList.Add(selectToolNo);
                            return true;
                        }
                    }
                }
            }
            // No tools are left. The status drops to Nominal only while it is still Normal, so an
            // earlier failure status is kept. The coordinate-limit reason is added in either case.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.Normal)
                {
                    entity.MachineStatus = CanNotMachineReasonType.Nominal;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotFoundToolByCoordinateValueLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotFoundToolByCoordinateValueLimit, defaultToolNumber + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }
            else if (!string.IsNullOrEmpty(selectToolNo))
            {
                // A configured number that is not among the remaining tools is recorded both as a
                // bad setting and as a limit failure. Unlike the empty-list case, the status and
                // message are overwritten even if they were already set.
                if (!tools.Exists(o => o.Number == selectToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.Nominal;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.InvalidSetting))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.InvalidSetting, defaultToolNumber + " " + CTips.CannotFindToolSetToolError);
                    }

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotFoundToolByCoordinateValueLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotFoundToolByCoordinateValueLimit, defaultToolNumber + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // No tool number is configured. Door/wall devices get a NotSetTool reason; other
                // devices return false and leave the entity unchanged here.
                if (netG.DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.Nominal;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetTool, defaultToolNumber + " " + CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                return false;
            }

            if (!entity.ToolsList.Contains(selectToolNo))
                entity.ToolsList.Add(selectToolNo);
            return true;
        }

        /// <summary>
        /// 判断是否要禁用防尘罩
        /// </summary>
        /// <param name="itemObj"></param>
        /// <param name="dustCoverDistableDic"></param>
        public static void IsNeedDustCoverDisabled(netModel.netHole.BasePanelHoleSlot.CBaseWaistDowel itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Cleared first, so calling this again on the same entity cannot keep a stale true.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> dustCoverDistables = new List<DustCoverDistableInfo>();
            // Rules are looked up by ParentSourceType when it is defined, otherwise by ObjectType.
            // With no matching key the rule list stays empty and the flag stays false.
            if (itemObj.ParentSourceType != CamObjectType.Undefined)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                    dustCoverDistables = dustCoverDistableDic[itemObj.ParentSourceType];
            }
            else if (itemObj.ObjectType != CamObjectType.Undefined)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                    dustCoverDistables = dustCoverDistableDic[itemObj.ObjectType];
            }
            bool isInObliqueSlot = false;//腰孔销--无倾斜槽
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (itemObj.ParamObj != null)
            {
                // Oblique and special planes key the face table by CurFace; every other face uses
                // Direction.
                if (itemObj.ParamObj.CurFace == OperatePlaneFlags.ObliquePlane || itemObj.ParamObj.CurFace == OperatePlaneFlags.SpecialPlane)
                {
                    if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                }
                else
                {
                    if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction];
                }
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isInObliqueSlot))
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isInObliqueSlot];
            // A rule disables the cover only when its FaceType is in the face list and its
            // ObliqueContain is in the oblique list. If either list is empty, nothing matches.
            if (dustCoverDistables.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
