/*
 * Scores and checks the lamello slots of a panel for a drilling and slotting machine.
 * GetRotateScoreTypeLamellos sorts a panel's unprocessed lamellos into four score groups for a
 * given paw face. GetDebuctVal then sums the per-group penalties that GetScoresLamellos computes
 * from those groups. CanMaching and CanMachingForDoor test whether usable tools remain after
 * filtering by face and travel limits, and CanMachingForDoor also records failure reasons on the
 * lamello. The last two methods drop lamellos whose faces the station does not output, and set a
 * lamello's dust-cover flag from a lookup table.
 */
using netCore;
using netCore.MapGObj;
using netCore.Model;
using netCore.Util;
using netG;
using netHoleModel;
using netModel;
using netModel.netG;
using netModel.Param;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netHole
{
    /// <summary>
    /// Holds only static methods and no state, so calls can come in any order.
    /// </summary>
    public class CLamelloUtil
    {
        #region 钻槽转刀得分计算，流程设计优化 20210115
        /// <summary>
        /// 得到转刀得分
        /// </summary>
        /// <param name="inlamellos"></param>
        /// <returns></returns>
        public static Dictionary<PanelRotateScoreType, List<CBaseLamello>> GetRotateScoreTypeLamellos(PanelRotateScoreType stype, OperatePlaneFlags pawFace, CBasePanel panel, double pawwidth, ref bool hasneartop, bool canrepeat = true)
        {
            // All four lists are always put into the result, even when empty, so callers can index
            // any of the four keys without checking.
            var dics = new Dictionary<PanelRotateScoreType, List<CBaseLamello>>();
            var paw90list = new List<CBaseLamello>();
            var pawbottomlist = new List<CBaseLamello>();
            var pawtoplist = new List<CBaseLamello>();
            var paw180list = new List<CBaseLamello>();
            // On the Rear face the thresholds are negated, so comparisons run toward −Y. For
            // example, pawwidth 80 gives +80 on other faces and −80 on Rear.
            var pawprocessvale = pawFace == OperatePlaneFlags.Rear ? -pawwidth : pawwidth;
            // Half the panel width is the split line for the Panel group. A 600-wide panel gives
            // 300, or −300 when the paw is on Rear.
            var panelprocessvale = pawFace == OperatePlaneFlags.Rear ? -panel.Width / 2 : panel.Width / 2;
            var lamellos = panel.Lamellos;
            for (int i = 0; i < lamellos.Count; i++)
            {
                // Lamellos that are already Processing or Processed are skipped entirely, so they
                // count in no group and cannot set hasneartop.
                if (lamellos[i].ProcessStatus != ProcessFlags.Processing
                   && lamellos[i].ProcessStatus != ProcessFlags.Processed)
                {
                    // With canrepeat true, one lamello can land in several groups. With canrepeat
                    // false, the first matching group wins and the continue also skips the
                    // hasneartop check below.
                    if ((stype == PanelRotateScoreType.All || stype == PanelRotateScoreType.PawCenter))
                    {
                        // A slot on the same face as the paw always goes into the PawCenter group,
                        // whatever its position.
                        if (pawFace == lamellos[i].OperatePlane)
                        {
                            paw90list.Add(lamellos[i]);
                            if (!canrepeat)
                                continue;
                        }
                        else
                        {
                            // By default the slot's half-length is its reach along Y. Top and
                            // bottom slots running in WIDTH direction use half their width
                            // instead.
                            var tempoffset = lamellos[i].Length / 2.0;
                            if (lamellos[i].OperatePlane == OperatePlaneFlags.Top
                                || lamellos[i].OperatePlane == OperatePlaneFlags.Bottom)
                            {
                                if (lamellos[i].Direction == LamelloDirType.WIDTH)
                                    tempoffset = lamellos[i].Width / 2.0;
                                // Front example: pawprocessvale 80, Top slot with WIDTH direction,
                                // Width 20, CenterPoint.Y 85. That gives 85 − 10 = 75, which is
                                // under 80, so the slot is added.
                                if (pawFace == OperatePlaneFlags.Rear)
                                {
                                    // Rear example: pawprocessvale −80, CenterPoint.Y −85, offset
                                    // 10. That gives −85 + 10 = −75, which is above −80, so the
                                    // slot is added.
                                    if (lamellos[i].CenterPoint.Y + tempoffset > pawprocessvale)
                                    {
                                        paw90list.Add(lamellos[i]);
                                        if (!canrepeat)
                                            continue;
                                    }
                                }
                                else
                                {
                                    if (lamellos[i].CenterPoint.Y - tempoffset < pawprocessvale)
                                    {
                                        paw90list.Add(lamellos[i]);
                                        if (!canrepeat)
                                            continue;
                                    }
                                }
                            }
                            else if (lamellos[i].OperatePlane == OperatePlaneFlags.Left
                                || lamellos[i].OperatePlane == OperatePlaneFlags.Right)
                            {
                                // Left and right slots always use half their Length as the Y
                                // reach, since the WIDTH swap above applies only to top and
                                // bottom.
                                if (pawFace == OperatePlaneFlags.Rear)
                                {
                                    if (lamellos[i].CenterPoint.Y + tempoffset > pawprocessvale)
                                    {
                                        paw90list.Add(lamellos[i]);
                                        if (!canrepeat)
                                            continue;
                                    }
                                }
                                else
                                {
                                    if (lamellos[i].CenterPoint.Y - tempoffset < pawprocessvale)
                                    {
                                        paw90list.Add(lamellos[i]);
                                        if (!canrepeat)
                                            continue;
                                    }
                                }
                            }
                        }
                    }
                    // Only the slot's centre Y is tested here, with no half-size offset. Front
                    // example: panel width 600, slot at Y 250, and 250 < 300, so it goes into the
                    // Panel group.
                    if (stype == PanelRotateScoreType.All || stype == PanelRotateScoreType.Panel)
                    {
                        var tempCy = panel.Lamellos[i].CenterPoint.Y;
                        if (pawFace == OperatePlaneFlags.Rear)
                        {
                            if (tempCy > panelprocessvale)
                            {
                                pawbottomlist.Add(panel.Lamellos[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                        else
                        {
                            if (tempCy < panelprocessvale)
                            {
                                pawbottomlist.Add(panel.Lamellos[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                    }
                    // Despite the list's name, this group collects slots whose face is Bottom.
                    // They are returned under the PanelBottom key.
                    if (stype == PanelRotateScoreType.All || stype == PanelRotateScoreType.PanelBottom)
                    {
                        if (lamellos[i].OperatePlane == OperatePlaneFlags.Bottom)
                        {
                            pawtoplist.Add(lamellos[i]);
                            if (!canrepeat)
                                continue;
                        }
                    }
                    // The opposite group is the Left face when the paw is on Rear, and the Right
                    // face otherwise. The position of the slot is not checked.
                    if (stype == PanelRotateScoreType.All || stype == PanelRotateScoreType.PawOpposite)
                    {
                        if (pawFace == OperatePlaneFlags.Rear)
                        {
                            if (lamellos[i].OperatePlane == OperatePlaneFlags.Left)
                            {
                                paw180list.Add(lamellos[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                        else
                        {
                            if (lamellos[i].OperatePlane == OperatePlaneFlags.Right)
                            {
                                paw180list.Add(lamellos[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                    }
                    // hasneartop is passed by ref and is only ever set to true. A caller that
                    // passes true keeps true, and false becomes true once any counted slot has
                    // centre X above −Length/2.
                    if (!hasneartop)
                    {
                        if (lamellos[i].CenterPoint.X > -panel.Length / 2)
                        {
                            hasneartop = true;
                        }
                    }
                }
            }
            // The key names do not match the list names. pawbottomlist goes under Panel and
            // pawtoplist goes under PanelBottom.
            dics.Add(PanelRotateScoreType.PawCenter, paw90list);
            dics.Add(PanelRotateScoreType.Panel, pawbottomlist);
            dics.Add(PanelRotateScoreType.PanelBottom, pawtoplist);
            dics.Add(PanelRotateScoreType.PawOpposite, paw180list);
            return dics;
        }

        /// <summary>
        /// 转刀得分计算
        /// </summary>
        /// <param name="scoretype"></param>
        /// <param name="paw90TopLamellos"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static double GetScoresLamellos(PanelRotateScoreType scoretype, List<CBaseLamello> lamellos, GlobalProcessParamUtil paramStation)
        {
            // A null or empty list scores 0, and so does any score type not named below.
            double val = 0;
            if (lamellos == null || lamellos.Count == 0) return val;
            // The penalty per slot is fixed by group. PawCenter costs 3000 per slot, Panel and
            // PanelBottom cost 100, and PawOpposite costs 30.
            if (scoretype == PanelRotateScoreType.PawCenter)
            {
                val = lamellos.Count * -3000;
            }
            else if (scoretype == PanelRotateScoreType.Panel)
            {
                val = lamellos.Count * -100;
            }
            else if (scoretype == PanelRotateScoreType.PawOpposite)
            {
                val = lamellos.Count * -30;
            }
            else if (scoretype == PanelRotateScoreType.PanelBottomEx)
            {
                // PanelBottomEx is the only group that adds to the score, at +100 per slot.
                // GetRotateScoreTypeLamellos never fills this key.
                val = lamellos.Count * 100;
            }
            else if (scoretype == PanelRotateScoreType.PanelBottom)
            {
                val = lamellos.Count * -100;
            }
            return val;
        }
        /// <summary>
        /// 得到扣分值
        /// </summary>
        /// <param name="dics"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<CBaseLamello>> dics, GlobalProcessParamUtil paramStation)
        {
            // A null or empty dictionary gives 0, which is the best possible total since the
            // groups it builds only subtract.
            double val = 0;
            if (dics == null || dics.Keys.Count <= 0) return val;
            // Null or empty lists are skipped. Example: 2 PawCenter slots and 3 Panel slots give
            // −6000 + −300 = −6300.
            foreach (var itemtype in dics.Keys)
            {
                if (dics[itemtype] == null || dics[itemtype].Count <= 0)
                {
                    continue;
                }
                else
                {
                    val += GetScoresLamellos(itemtype, dics[itemtype], paramStation);
                }
            }
            return val;
        }
        /// <summary>
        /// 判断是否可能匹配
        /// </summary>
        /// <returns></returns>
        public static bool CanMaching(List<CBaseLamello> paramlamellos, GlobalProcessParamUtil sixSideDrillGlobalParams, List<CTool> paramtools, CBasePanel panel)
        {
            // processparams must contain a "CoorQuadrant" entry. Quadrant 1 or 2 sets the near-top
            // flag passed to the Y-limit filter.
            var processparams = sixSideDrillGlobalParams.ProcessParames;
            // Only Processed slots are dropped here, so Processing slots are still checked, unlike
            // in GetRotateScoreTypeLamellos.
            var lamellos = paramlamellos.FindAll(o => o.ProcessStatus != ProcessFlags.Processed);
            bool isTop;
            var tempTools = paramtools;
            bool isnearTop = false;
            // Any failing slot ends the whole check with false. True means every remaining slot
            // kept at least one tool, and it is also returned for an empty list.
            if (processparams["CoorQuadrant"] == 1 || (processparams["CoorQuadrant"] == 2))
            {
                isnearTop = true;
            }
            else
            {
                isnearTop = false;
            }

            foreach (var itemLumellos in lamellos)
            {
                var tempIsSide = false;
                // isTop ends up true for every face except Top and Bottom. Only those faces can
                // try the side-saw path.
                if (itemLumellos.OperatePlane == OperatePlaneFlags.Top
                    || itemLumellos.OperatePlane == OperatePlaneFlags.Bottom)
                {
                    isTop = false;
                }
                else
                {
                    isTop = true;
                }
                bool islengthdir = false;

                // islengthdir is true when Direction is WIDTH. It picks the Width half-span for
                // Top and Bottom slots below.
                islengthdir = (itemLumellos.Direction == LamelloDirType.WIDTH);

                //处理横切的刀
                if (isTop && ToolsUtil.GetSideSawTools(false, itemLumellos.Width, paramtools, null).Count > 0)
                {
                    // If a side saw fits the slot width, the slot uses the saw list and skips the
                    // milling lookup.
                    tempIsSide = true;
                }

                // The craft type only decides the early false return. UNDEFINED means the milling
                // lookup found no tool.
                CamObjectToolCraftType toolcrafttype = CamObjectToolCraftType.NORMAL;
                if (!tempIsSide)
                {
                    // The milling lookup asks for a FLOOR_RECESS_RECTANGLE_LOCAL at the slot
                    // depth, using the spindle and POINT7 device settings.
                    tempTools = ToolsForObj.GetNormalMillingOperateTools(sixSideDrillGlobalParams, CamObjectType.FLOOR_RECESS_RECTANGLE_LOCAL, itemLumellos.ObliqueFace, itemLumellos.OperatePlane, itemLumellos.Depth, 50, sixSideDrillGlobalParams.IsRotatingSpindle, sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.POINT7, paramtools);
                    if (tempTools == null || tempTools.Count < 1)
                    {
                        toolcrafttype = CamObjectToolCraftType.UNDEFINED;
                    }
                    else
                    {
                        toolcrafttype = CamObjectToolCraftType.USER_CUSTOM;
                    }
                }
                else
                {
                    toolcrafttype = CamObjectToolCraftType.NORMAL;
                }
                // minZ and maxZ stay null for side faces, so only Top and Bottom slots pass a
                // depth band to the limit filter.
                double minY, maxY;
                double? minZ = null;
                double? maxZ = null;
                // This sets the Y span the tool must reach. On the rear (+Y) it runs from the slot
                // centre back by the depth, on the front (-Y) forward by the depth. On the left
                // and right it covers the slot length about the centre. On the top and bottom it
                // covers the width or the length, depending on direction.
                if (isTop)
                {
                    if (itemLumellos.OperatePlane == OperatePlaneFlags.Rear)
                    {
                        maxY = itemLumellos.CenterPoint.Y;
                        minY = itemLumellos.CenterPoint.Y - itemLumellos.Depth;
                    }
                    else if (itemLumellos.OperatePlane == OperatePlaneFlags.Front)
                    {
                        maxY = itemLumellos.CenterPoint.Y + itemLumellos.Depth;
                        minY = itemLumellos.CenterPoint.Y;
                    }
                    else
                    {
                        maxY = itemLumellos.CenterPoint.Y + itemLumellos.Length / 2.0;
                        minY = itemLumellos.CenterPoint.Y - itemLumellos.Length / 2.0;
                    }
                }
                else if (islengthdir)
                {
                    maxY = itemLumellos.CenterPoint.Y + itemLumellos.Width / 2.0;
                    minY = itemLumellos.CenterPoint.Y - itemLumellos.Width / 2.0;
                }
                else
                {
                    maxY = itemLumellos.CenterPoint.Y + itemLumellos.Length / 2.0;
                    minY = itemLumellos.CenterPoint.Y - itemLumellos.Length / 2.0;
                }
                // A Top slot spans from the panel surface down by its depth. Thickness 18 and
                // depth 8 give Z 10 to 18. A Bottom slot spans 0 to its depth.
                if (itemLumellos.OperatePlane == OperatePlaneFlags.Top)
                {
                    maxZ = panel.Thickness;
                    minZ = panel.Thickness - itemLumellos.Depth;
                }
                else if (itemLumellos.OperatePlane == OperatePlaneFlags.Bottom)
                {
                    maxZ = itemLumellos.Depth;
                    minZ = 0;
                }
                // This check runs only after the spans are computed, but it comes before the tool
                // list is rebuilt and filtered.
                if (toolcrafttype == CamObjectToolCraftType.UNDEFINED)
                {
                    return false;
                }
                // The tool list is fetched again here because tempTools is reassigned on each pass
                // and is filtered by limits next.
                if (tempIsSide)
                {
                    tempTools = ToolsUtil.GetSideSawTools(false, itemLumellos.Width, paramtools, null);
                }
                else
                {
                    tempTools = ToolsForObj.GetNormalMillingOperateTools(sixSideDrillGlobalParams, CamObjectType.FLOOR_RECESS_RECTANGLE_LOCAL, itemLumellos.ObliqueFace, itemLumellos.OperatePlane, itemLumellos.Depth, 50, sixSideDrillGlobalParams.IsRotatingSpindle, sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.POINT7, paramtools);
                }
                // The list is tested right after this call, so an empty result from the Y and Z
                // travel filter rejects the slot.
                ToolsLimitHelper.RemoveOutLimitYTools(tempTools, sixSideDrillGlobalParams, isnearTop, itemLumellos.OperatePlane, minY, maxY, panel.Width, minZ, maxZ, itemLumellos.ObjectType, itemLumellos.ParentSourceType);
                if (tempTools == null || tempTools.Count < 1)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 合并加工修改
        /// <summary>
        /// 二维加工判断能否匹配刀具.柜/抽屉中使用.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        public static bool CanMachingForDoor(CBaseLamello entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // strNote1 prefixes the failure messages with the preset tool number, or stays blank
            // when there is none.
            string strNote1 = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                strNote1 = entity.ToolNo;
            }
            // An oblique face turns on the oblique tool search and passes 45 in place of 0.
            bool boolToolsForObliqForObliqueFace = entity.ObliqueFace != OperatePlaneFlags.Undefined;
            List<string> listTooles = new List<string>();
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                listTooles.Add(entity.ToolNo);
            }
            // A preset ToolNo is passed in listTooles to the tool search along with the lamello's
            // face, direction, depth and panel size.
            List<CTool> list_Tools_CanUse = ToolsForObj.GetToolsForLamello(CTool.Tools, sixSideDrillGlobalParams, boolToolsForObliqForObliqueFace, entity.OperatePlane, entity.ObliqueFace,
                 entity.Direction == LamelloDirType.WIDTH, boolToolsForObliqForObliqueFace ? 45 : 0, entity.Depth, panel.Width, panel.Length, false, listTooles);

            // Finding no tool here only records a reason and does not return, so the face filter
            // below still runs and sets the final status.
            if (list_Tools_CanUse == null || list_Tools_CanUse.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.Err_NotFindToolsForVertical))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.Err_NotFindToolsForVertical, CTips.CannotFindTool);
                }
            }
            // In this and the next failure path, MachineStatus is set only if it is still
            // CanMachine, so an earlier reason wins. Each message is added once per key.
            list_Tools_CanUse = ToolsForObj.GetToolsFromLimitFace(sixSideDrillGlobalParams, list_Tools_CanUse, entity.OperatePlane);
            if (list_Tools_CanUse == null || list_Tools_CanUse.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.CanMachine)
                {
                    entity.MachineStatus = CanNotMachineReasonType.Tool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }

                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.Err_NotFindToolsForVertical3))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.Err_NotFindToolsForVertical3, strNote1 + " " + CTips.CannotFindToolForParam + ":ToolsMachineDirections");
                }
                return false;
            }
            // The list is re-checked after the door travel-limit filter, and an empty list is
            // reported as ToolForLimit.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(list_Tools_CanUse, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            if (list_Tools_CanUse == null || list_Tools_CanUse.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.CanMachine)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolForLimit;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.Err_NotFindToolsForLimit))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.Err_NotFindToolsForLimit, strNote1 + " " + CTips.CannotFindToolForLimit);
                }
                return false;
            }
            // A preset tool must survive every filter. If it does not, MachineStatus is
            // overwritten whatever it was, and two reasons are recorded.
            if (!string.IsNullOrEmpty(entity.ToolNo))//验证存在该工具?
            {
                if (list_Tools_CanUse.Exists(o => o.Number == entity.ToolNo) == false)
                {
                    entity.MachineStatus = CanNotMachineReasonType.Tool;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.Err_NotFindToolsForVertical1))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.Err_NotFindToolsForVertical1, strNote1 + " " + CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.Err_NotFindToolsForLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.Err_NotFindToolsForLimit, strNote1 + " " + CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // With no preset tool, the first surviving tool is taken. This changes the entity,
                // so later calls see it as a preset tool.
                entity.ToolNo = list_Tools_CanUse[0].Number;//随便赋一个匹配到刀的编号
            }
            // ToolsList gets each tool number only once, however often this method succeeds for
            // the entity.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }

            return true;
        }
        #endregion

        #region docking机下料孔移除的判断
        /// <summary>
        /// docking机移除下料孔
        /// </summary>
        /// <param name="list"></param>
        public static void RemoveLamelloInNoMaching(List<CBaseLamello> list, GlobalProcessParamUtil paramStation)
        {
            // Each flag removes one face group, and any number of them may apply. Slots on any
            // other face stay in the list.
            if (!paramStation.IsOutputLamelloes)
            {
                list.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.Top);
            }
            if (!paramStation.IsOutputBottomLamelloes)
            {
                list.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.Bottom);
            }
            if (!paramStation.IsOutputSideLamelloes)
            {
                // The side flag covers all four vertical faces, Left, Right, Front and Rear,
                // together.
                list.RemoveAll(s => (s.OperatePlane == OperatePlaneFlags.Left) || (s.OperatePlane == OperatePlaneFlags.Right) ||
                                    (s.OperatePlane == OperatePlaneFlags.Front) || (s.OperatePlane == OperatePlaneFlags.Rear));
            }
        }


        #endregion

        #region 防尘盖修改
        /// <summary>
        /// Computes the flag from scratch on each call. It resets to false, then sets true only
        /// when a table entry matches both the face set and the oblique set.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseLamello itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // The reset comes first, so a lamello with no matching table entry is always left
            // enabled.
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableInfos = new List<DustCoverDistableInfo>();
            // When ParentSourceType is defined, it picks the table entry and ObjectType is
            // ignored. A missing key leaves an empty list, so no match is possible.
            if (itemObj.ParentSourceType != CamObjectType.Undefined_None)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else
            {
                if (itemObj.ObjectType != CamObjectType.Undefined_None &&
                    dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            // The parameter object's oblique flag overrides the lamello's own flag when present.
            bool isOblique = itemObj.IsOblique;
            if (itemObj.ParamObj != null)
            {
                isOblique = itemObj.ParamObj.IsOblique;
            }
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            // An oblique slot matches on the union of its two faces' codes. Union drops
            // duplicates, so a code shared by both faces appears once.
            if (isOblique)
            {
                // The parameter object's face and direction are used only when both are defined
                // and both are in the face table. Otherwise the lamello's own planes are tried.
                if (itemObj.ParamObj != null && itemObj.ParamObj.CurFace != OperatePlaneFlags.Undefined && itemObj.ParamObj.Direction != OperatePlaneFlags.Undefined
                            && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace) && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction]).ToList();
                }
                else
                {
                    if (itemObj.OperatePlane != OperatePlaneFlags.Undefined && itemObj.ObliqueFace != OperatePlaneFlags.Undefined)
                    {
                        intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                        intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ObliqueFace]).ToList();
                    }
                }
            }
            else
            {
                // A straight slot uses only its operating face. An unknown face leaves the set
                // empty, so the flag stays false.
                if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                }
            }
            // intobliques holds the ObliqueContain codes allowed for this oblique state. It stays
            // empty if the state has no table entry.
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isOblique))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isOblique];
            }
            // One table entry meeting both conditions is enough to disable the dust cover.
            if (distableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
        #endregion
    }
}
