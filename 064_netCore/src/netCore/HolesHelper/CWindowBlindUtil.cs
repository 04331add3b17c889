/*
 * Decides whether a window blind entity can be machined on a door device, and whether its dust
 * cover must be turned off. CanMachingForDoor fetches window blind tools for the panel size and
 * filters them by the door axis travel limits. It then accepts the entity's ToolNo if that tool
 * survives, or, on devices that are not door/wall devices, assigns the first surviving tool when
 * none is set. The outcome is written to the entity's status, message, reason dictionary and
 * ToolsList. IsNeedDustCoverDisabled matches the entity's Direction against a table of disable
 * rules.
 */
using netModel.netHole.CreatingEditingParam;
using System;
using System.Collections.Generic;
using System.Linq;

using netCore.Util;
using netModel;
using netModel.netG;
using netModel.Param;
using netToolLib;
using netModel.Enum;
using netModel.Tips;
using netCore.Model;

namespace netCore.HolesHelper
{
    /// <summary>
    /// 窗帘轨处理类
    /// </summary>
    public class CWindowBlindUtil
    {

        /// <summary>
        /// 是否可以适配门锁
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <param name="tripLimitEntity"></param>
        /// <param name="machineStyle"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind entity, GlobalProcessParamUtil sixSideDrillGlobalParams, netHole.CBasePanel panel, AxisTripLimitEntity tripLimitEntity, MachineStyleEnum machineStyle = MachineStyleEnum.NCE_16)
        {
            // Prefix for the reason messages: the entity's ToolNo, or an empty string when none is
            // set.
            var defaultToolNumber = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                defaultToolNumber = entity.ToolNo;
            }
            List<CTool> tools = MapGObj.ToolsForObj.GetToolsForWindowBlind(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, panel.Width, panel.Length, false);
            // An empty candidate list is recorded as a machine-capability failure before the limit
            // filter runs; the return value is decided further down.
            if (tools == null || tools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotFoundToolByMachineCapability))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotFoundToolByMachineCapability, CTips.CannotFindTool);
                }
            }
            // Every check below reads tools after this call, so only tools still in the list once
            // the door travel limits for this panel are applied can be chosen.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools,entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            if (tools is object)
            {
                if (entity.ToolNo is object)
                {
                    if (tools.Count > 0)
                    {
                        // Success path: the configured ToolNo is among the remaining tools. It is
                        // added to ToolsList only once.
                        if (tools.Exists(o => o.Number == entity.ToolNo))
                        {
                            if (!entity.ToolsList.Contains(entity.ToolNo))
                                entity.ToolsList.Add(entity.ToolNo);
                            return true;
                        }
                    }
                }
            }
            // No tools are left. The status drops to Nominal only while it is still Normal,
            // keeping any earlier failure status. The coordinate-limit reason is added either way.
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
            else if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                // A configured ToolNo missing from the remaining tools is recorded as both an
                // invalid setting and a limit failure, overwriting any earlier status.
                if (!tools.Exists(o => o.Number == entity.ToolNo))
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
                // ToolNo is null or empty. Door/wall devices refuse to pick a tool and report
                // NotSetTool instead.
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
                else
                {
                    // Example: ToolNo is empty, the device is not a door/wall device, and tools T1
                    // and T2 remain. ToolNo becomes T1, it is added to ToolsList below, and the
                    // method returns true. This is the only place that writes ToolNo.
                    entity.ToolNo = tools[0].Number;
                }
            }

            // Reached after a tool was assigned just above; the number is added to ToolsList only
            // if it is not already there.
            if (!entity.ToolsList.Contains(entity.ToolNo))
                entity.ToolsList.Add(entity.ToolNo);
            return true;
        }

        /// <summary>
        /// 窗帘轨是否要禁用防尘罩
        /// </summary>
        /// <param name="itemObj"></param>
        /// <param name="dustCoverDistableDic"></param>
        public static void IsNeedDustCoverDisabled(netModel.netHole.BasePanelHoleSlot.CBaseWindowBlind itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Cleared first, so calling this again on the same entity cannot keep a stale true.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> dustCoverDistables = new List<DustCoverDistableInfo>();
            // Rules come from ParentSourceType when it is defined, otherwise from ObjectType. With
            // no matching key the list stays empty and the flag stays false.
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
            bool isInObliqueSlot = false;//窗帘轨--无倾斜槽
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (itemObj.ParamObj != null)
            {
                // Window blinds key the face table by Direction only; a null ParamObj leaves the
                // face list empty, so no rule can match.
                if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isInObliqueSlot))
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isInObliqueSlot];
            // The cover is disabled only when a rule's FaceType and ObliqueContain both appear in
            // their lists.
            if (dustCoverDistables.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
