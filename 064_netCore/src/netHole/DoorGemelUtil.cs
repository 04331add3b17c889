/*
 * Decides whether a CBaseDoorGemel operation can be machined, and whether its dust cover must be
 * disabled. CanMachingForDoor asks MapGObj.ToolsForObj for candidate tools matching the entity's
 * face, diameter and depth on this panel. It then has ToolsLimitHelper drop candidates outside the
 * axis travel limits, and either confirms the preset ToolNo or assigns the first remaining
 * candidate. Each failure records a reason in MachineStatus and MachineStatusErrorMsgDic and
 * returns false. IsNeedDustCoverDisabled matches the configured dust-cover entries for the
 * object's type against the face types of its operating plane. The two methods share no state.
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
    public class DoorGemelUtil
    {
        #region 更匹配刀具
        public static bool CanMachingForDoor(CBaseDoorGemel entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // The preset tool number, if any, is passed to GetToolsForHole as the set-tool list;
            // with no ToolNo the list is empty.
            List<string> setTools = new List<string>();
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                setTools.Add(entity.ToolNo);
            }
            // oldToolsCode prefixes every error message, so the message names the tool involved,
            // e.g. preset "T5" gives "T5 " followed by the tip text.
            string oldToolsCode = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                oldToolsCode = entity.ToolNo;
            }
            var tools = MapGObj.ToolsForObj.GetToolsForHole(CTool.Tools, sixSideDrillGlobalParams, entity.ParamObj.CurFace, entity.ParamObj.Diameter, entity.ParamObj.Depth, panel.Width, panel.Length, false, setTools);

            // No candidate at all. MachineStatus is written only if no earlier reason is recorded.
            // The dictionary key then depends on whether a preset tool had been requested.
            if (tools == null || tools.Count < 1)
            {

                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                if (!string.IsNullOrEmpty(entity.ToolNo))
                {
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolSetToolError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolSetToolError, oldToolsCode + " " + CTips.CannotFindToolSetToolError);
                    }
                }
                else
                {
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool, oldToolsCode + " " + CTips.CannotFindToolForNoneSetTool);
                    }
                }
                return false;
            }
            // A preset tool that is not among the candidates fails here, before limit filtering,
            // and overwrites MachineStatus unconditionally.
            if (!string.IsNullOrEmpty(entity.ToolNo) && tools.Exists(o => o.Number == entity.ToolNo) == false)
            {
                entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolSetToolError))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolSetToolError, oldToolsCode + " " + CTips.CannotFindToolSetToolError);
                }
                return false;
            }
            // With no preset tool, the message prefix becomes every candidate number followed by a
            // space, e.g. T1 and T2 give "T1 T2 ". This must run before the limit filter below
            // shrinks the list, so that the limit message names all tools that were considered.
            if (oldToolsCode == "")
            {
                foreach (var item in tools)
                {
                    oldToolsCode += item.Number + " ";
                }
            }
            // Filters tools in place; the emptiness check that follows relies on the same list
            // instance having been modified.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            // Every candidate was outside the travel limits; the reported status is
            // CannotFindToolInLimit rather than CannotFindTool.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindToolInLimit;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;

                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }
            // The preset tool is checked again because it may have been among the candidates yet
            // removed by the limit filter. In that case both the limit error and the set-tool
            // error are recorded.
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                if (tools.Exists(o => o.Number == entity.ToolNo) == false)
                {
                    entity.MachineStatus = CanNotMachineReasonType.CannotFindTool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForLimit, oldToolsCode + " " + CTips.CannotFindToolForLimit);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolSetToolError))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolSetToolError, oldToolsCode + " " + CTips.CannotFindToolSetToolError);
                    }
                    return false;
                }
            }
            else
            {
                // No preset tool: the first surviving candidate is chosen, so the order returned
                // by GetToolsForHole decides priority.
                entity.ToolNo = tools[0].Number;
            }
            // ToolsList accumulates each assigned tool number without duplicates, including a
            // preset tool that passed the checks.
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
        public static void IsNeedDustCoverDisabled(CBaseDoorGemel itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Reset first so that a true value from an earlier evaluation does not persist when
            // nothing matches now.
            itemObj.DustCoverDisabled = false;

            List<DustCoverDistableInfo> lstInfo = new List<DustCoverDistableInfo>();
            // ParentSourceType takes precedence over ObjectType when choosing the configured
            // entries. If neither type has an entry, lstInfo stays empty and the result is false.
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
            // Fixed to false, so only entries whose ObliqueContain value is allowed for
            // non-oblique operations can match.
            var obliquedirection = false;

            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();

            // Face types come only from OperatePlane here. An unmapped plane leaves intFaces empty
            // and the result false.
            if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }

            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(obliquedirection))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[obliquedirection];
            }

            // Disabled when any single entry matches both a face type of this plane and an allowed
            // ObliqueContain value.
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
