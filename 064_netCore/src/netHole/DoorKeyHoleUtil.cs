/*
 * Decides whether a CBaseDoorKeyHole operation can be machined, and whether its dust cover must be
 * disabled. CanMachingForDoor gets candidate tools from GetToolsForDoorKeyHole using the entity's
 * ParamObj, then removes those outside the axis travel limits. It then keeps the preset ToolNo or
 * assigns the first remaining candidate, recording each failure in MachineStatus and
 * MachineStatusErrorMsgDic. IsNeedDustCoverDisabled resets DustCoverDisabled and sets it when a
 * configured entry for the object's type matches the face types of its current face with the
 * non-oblique flag.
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
    /// <summary>
    /// 工具自动匹配帮助类
    /// </summary>
    public class DoorKeyHoleUtil
    {
        #region 更匹配刀具
        public static bool CanMachingForDoor(CBaseDoorKeyHole entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // Prefixes the limit and set-tool messages with the preset tool number. With no preset
            // tool the prefix is empty, so those messages begin with a single space.
            string oldToolsCode = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                oldToolsCode = entity.ToolNo;
            }
            var tools = MapGObj.ToolsForObj.GetToolsForDoorKeyHole(CTool.Tools, entity.ParamObj, sixSideDrillGlobalParams, false);
            // This branch records CannotFindTool but does not return. An empty list falls through
            // to the limit check below, which sets MachineStatus, adds the limit message and
            // returns false, so both keys end up in the dictionary.
            if (tools == null || tools.Count < 1)
            {

                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindTool, CTips.CannotFindTool);
                }
            }
            // Filters tools in place; the following check sees the reduced list.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            if (tools == null || tools.Count < 1)
            {
                // An empty list after filtering is reported as CannotFindTool here, not
                // CannotFindToolInLimit; MachineStatus is written only if still None.
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;

                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                // A preset tool absent from the filtered list overwrites MachineStatus and records
                // both the set-tool and limit reasons.
                if (tools.Exists(o => o.Number == entity.ToolNo) == false)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool; entity.MachineStatusErrorMsg = CTips.CannotFindTool;

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolSetToolError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolSetToolError, oldToolsCode + " " + CTips.CannotFindToolSetToolError);
                    }

                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // A key hole whose parent source is REName_DrawPlankDisplayLockHole on a door-wall
                // device is never given a tool automatically. Without a preset ToolNo it fails
                // with CannotFindToolForNoneSetTool, even when candidates remain.
                if (entity.ParentSourceType == CamObjectType.REName_DrawPlankDisplayLockHole
                    && DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool, oldToolsCode + " " + CTips.CannotFindToolForNoneSetTool);
                    }
                    return false;
                }
                // Otherwise the first filtered candidate is assigned, so candidate order decides
                // priority.
                entity.ToolNo = tools[0].Number;

            }
            // Adds the assigned tool to ToolsList only once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 排钉故障区判断
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseDoorKeyHole itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Reset first so that a stale true value does not survive when no entry matches.
            itemObj.DustCoverDisabled = false;

            List<DustCoverDistableInfo> lstInfo = new List<DustCoverDistableInfo>();
            // ParentSourceType wins over ObjectType; a type without an entry leaves lstInfo empty
            // and the result false.
            if (itemObj.ParentSourceType != CamObjectType.NONE)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    lstInfo = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != CamObjectType.NONE)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    lstInfo = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            // Fixed to false: only entries allowed for non-oblique operations can match.
            var obliquedirection = false;

            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();

            // Prefers ParamObj.CurFace when it is set and mapped, and falls back to OperatePlane
            // otherwise. If neither is mapped, intFaces stays empty and nothing can match.
            if ((itemObj.ParamObj != null) && (itemObj.ParamObj.CurFace != OperatePlaneFlags.None) && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
            }
            else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(obliquedirection))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[obliquedirection];
            }

            // Disabled when one entry matches both a face type and an allowed ObliqueContain
            // value.
            if (lstInfo.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
                return;
            }
            else
            {
                return;
            }
        }
    }
}
