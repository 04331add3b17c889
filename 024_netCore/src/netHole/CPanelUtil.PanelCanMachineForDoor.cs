/*
 * Works out whether a panel still has unfinished machining objects, which of them the current
 * station can machine, and where the beam should sit. GetPanelCanMachineForDoor takes two object
 * lists and narrows the first by machine type, press-switch state and an edge-distance filter. It
 * stores the results on the panel as CanMachineList and CanNotMachineList. For filler devices
 * without a press mark it also sets AxisWPosition. GetWPosFromSubPanel reads the CanMachineList
 * left on the panel, so it depends on GetPanelCanMachineForDoor having run first; beam limits and
 * positions come from BeamPosAlgorithm.
 */
using netC.netModel.Attachment;
using netCore;
using netCore.Helper;
using netCore.HolesHelper;
using netCore.Model;
using netDxf;
using netHole;
using netHoleModel.Attachment;
using netModel;
using netModel.Attachment;
using NetObledexInterface.Classes;
using RtcpNetFrameWorkWrapper.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using netC.Attachment;
using netC.netCore.Helper;
using netG;
using netHoleModel;
using netModel.ControlData;
using ToolParaManagement.Helper;
using Util.Logger;
using static System.Net.Mime.MediaTypeNames;
using netC.netModel.Raster;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 板件是否有孔位
        /// </summary>
        /// <param name="tmpPanel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static bool GetPanelObjNum(CBasePanel tmpPanel, GlobalProcessParamUtil paramStation)
        {
            // Each collection counts only objects whose ProcessStatus is not finish, so a panel
            // whose objects are all finished reports false.
            var holenum = tmpPanel.Holes.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var slotnum = tmpPanel.Slots.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var dorhandlenum = tmpPanel.DoorHandles.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var obliqueslotnum = tmpPanel.ObliqueSlots.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var obliqueholenum = tmpPanel.ObliqueHoles.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var doorgemelnum = tmpPanel.DoorGemels.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var doorkeyholenum = tmpPanel.DoorKeyHoles.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var doorhingenum = tmpPanel.DoorHinges.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var bottomholenum = tmpPanel.ObjCollection.Count(p => p.ProcessStatus != ProcessFlags.finish);
            // A milling flagged IsOutputShape counts only when the station also has IsOutputShape
            // set; any other unfinished milling always counts.
            var millingholenum = tmpPanel.Millings.Count(p => p.ProcessStatus != ProcessFlags.finish && (!p.IsOutputShape || paramStation.IsOutputShape));
            var locknum = tmpPanel.Locks.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var lamellonum = tmpPanel.Lamellos.Count(p => p.ProcessStatus != ProcessFlags.finish);
            var total = holenum + slotnum + dorhandlenum + obliqueslotnum + obliqueholenum
                        + doorgemelnum + doorkeyholenum + doorhingenum
                        + bottomholenum + millingholenum + locknum + lamellonum;
            // One unfinished object in any of the twelve counts is enough for true; empty or fully
            // finished collections give false.
            return total > 0;
        }

        /// <summary>
        /// 可加工的孔位，碰杯
        /// </summary>
        /// <param name="panelsub"></param>
        /// <param name="paramStation"></param>
        /// <param name="tripLimitEntity"></param>
        /// <returns></returns>
        public static bool GetPanelCanMachineForDoor(CBasePanel panelsub, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity)
        {
            // holes is the candidate list that the steps below narrow down; the call differs from
            // the one for holes1 only in its boolean argument.
            var holes = GetPanelObjList(panelsub, paramStation, tripLimitEntity, true);


            // holes1 becomes the not-machinable list: in full when nothing can be machined,
            // otherwise minus the machinable entries.
            var holes1 = GetPanelObjList(panelsub, paramStation, tripLimitEntity, false);
            List<BaseCamObject> cammachinelist = new List<BaseCamObject>();
            // If holes is empty, cammachinelist stays empty and the check near the end marks the
            // panel as having nothing machinable.
            if (holes.Count > 0)
            {
                // With suction-nozzle drilling every candidate is kept, with no reach filter and
                // no beam position.
                if (paramStation.IsAdsorptionMachine)//吸嘴打孔，孔全部可加工
                {
                    cammachinelist = holes;
                }
                else if (paramStation.DeviceTypeAll == DeviceTypeEnum.filler)
                {
                    // A result of -1 selects the beam-limit path. Any value of zero or more is
                    // read through a second call in the else-if below.
                    var tmppress = PhoenixHelper.GetSwitchPress();
                    if (tmppress == -1)//没有压料标记，走之前逻辑
                    {
                        var limit = tripLimitEntity.BeamMinusLimit;
                        var limitmax = tripLimitEntity.BeamPlusLimit;

                        // Narrows the trip-limit beam range to this panel; limit1 is then used
                        // both to pick reachable objects and to search for the beam position.
                        var limit1 = BeamPosAlgorithm.GetLimitAxis(panelsub, paramStation, limit, limitmax);

                        var canmachinelist = BeamPosAlgorithm.GetCanMachineObjs(paramStation, holes, limit1, panelsub);

                        // The reach filter runs only when ToolMachineMaxDistance is positive, and
                        // a direction outside 1 to 4 leaves the list unchanged. Case 1 keeps
                        // objects near MinY and clear of the MaxY edge. Example with MinY 0, MaxY
                        // 600, max distance 300 and DoorWalletPressMinRange 50: YMax 320 is
                        // dropped, and YMax 280 stays only if its tool-safe max Y is below 550.
                        if (paramStation.ToolMachineMaxDistance > 0)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1:
                                    canmachinelist.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinRange);
                                    break;
                                // Mirror of case 1: measured from MaxY, with the margin kept from
                                // MinY.
                                case 2:
                                    canmachinelist.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinRange);
                                    break;
                                // Same rule on X: objects must lie within the max distance of MinX
                                // and keep the margin from MaxX.
                                case 3:
                                    canmachinelist.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinRange);
                                    break;
                                // Mirror of case 3: measured from MaxX, with the margin kept from
                                // MinX.
                                case 4:
                                    canmachinelist.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinRange);
                                    break;
                                default:
                                    break;
                            }
                        }
                        
                        // CanMachineList is replaced with an empty list before returning false, so
                        // no list from an earlier call stays on the panel.
                        if (canmachinelist.Count == 0)
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = holes1;
                            return false;
                        }

                        // Starting value only; GetBeamPosByCamObjs writes the chosen position
                        // through the ref argument.
                        double bestPos = -10000;

                        // If no beam position covers the filtered objects, the whole panel is
                        // reported as not machinable, even though objects passed the filters.
                        if (!BeamPosAlgorithm.GetBeamPosByCamObjs(paramStation, canmachinelist, limit1, panelsub, ref bestPos)
                            || canmachinelist.Count == 0)
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = holes1;
                            return false;
                        }
                        // The position is rounded to three decimals, for example 123.45678 becomes
                        // 123.457.
                        panelsub.AxisWPosition = new DoubleInClassEntity() { DoubleValue = Math.Round(bestPos, 3) };
                        cammachinelist = canmachinelist;
                    }
                    else if (PhoenixHelper.GetSwitchPress() >= 0 && paramStation.DoorWalletPressMinLenForSmall > 0)
                    {
                        // canmachinelist refers to the same list object as holes, so the RemoveAll
                        // calls below also shrink holes. This path computes no beam limits or
                        // position, and the edge margin is DoorWalletPressMinLenForSmall.
                        var canmachinelist = holes;
                        if (paramStation.ToolMachineMaxDistance > 0)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1:
                                    canmachinelist.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 2:
                                    canmachinelist.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 3:
                                    canmachinelist.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 4:


                                    canmachinelist.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                default:
                                    break;
                            }
                        }
                        
                        if (canmachinelist.Count == 0)
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = holes1;
                            return false;

                        }
                        cammachinelist = canmachinelist;
                    }
                    else
                    {
                        // Press mark present but DoorWalletPressMinLenForSmall not positive, or a
                        // press result below -1: every candidate is kept.
                        cammachinelist = holes;
                    }


                }
                else
                {
                    // Other machine types filter holes in place with the same edge rules and never
                    // set a beam position. Without a positive max distance all holes pass.
                    if (paramStation.ToolMachineMaxDistance > 0)
                    {
                        // Each branch calls GetSwitchPress separately. With a press mark but no
                        // positive DoorWalletPressMinLenForSmall, no filter is applied.
                        if (PhoenixHelper.GetSwitchPress() == -1)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1:
                                    holes.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinRange);
                                    break;
                                case 2:
                                    holes.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinRange);
                                    break;
                                case 3:
                                    holes.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinRange);
                                    break;
                                case 4:
                                    holes.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinRange);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (PhoenixHelper.GetSwitchPress() >= 0 && paramStation.DoorWalletPressMinLenForSmall > 0)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1:
                                    holes.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 2:
                                    holes.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 3:
                                    holes.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                case 4:
                                    holes.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance ||
                                        CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinLenForSmall);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }





                    // holes may have been shortened in place above; this is the list that becomes
                    // CanMachineList.
                    cammachinelist = holes;
                }
            }
           


            // This is also reached when holes was empty from the start, since cammachinelist then
            // keeps its initial empty list.
            if (cammachinelist.Count == 0)
            {
                //没有可加工的，把碰杯的也加到不可加工里
                panelsub.CanMachineList = new List<BaseCamObject>();
                panelsub.CanNotMachineList = holes1;

                return false;
            }

            panelsub.CanMachineList = cammachinelist;
            // Entries are matched with List.Contains, so CanNotMachineList keeps only the holes1
            // entries that equal none of the machinable ones.
            panelsub.CanNotMachineList = holes1.FindAll(o => !cammachinelist.Contains(o));

            return true;
        }

      
        /// <summary>
        /// 获取板件推荐西的位置
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="subpanel"></param>
        /// <returns></returns>
        public static double GetWPosFromSubPanel(GlobalProcessParamUtil paramStation, CBasePanel subpanel)
        {
            double bestpos = -10000;
            // Limits are fetched here from the station parameters, separately from the
            // tripLimitEntity passed into GetPanelCanMachineForDoor.
            var tripLimitEntity = PhoenixHelper.GetLimitEntity(paramStation, false);
            var limit = tripLimitEntity.BeamMinusLimit;
            var limitmax = tripLimitEntity.BeamPlusLimit;

            // The same narrowing of the beam range to the panel as in GetPanelCanMachineForDoor.
            var limit1 = BeamPosAlgorithm.GetLimitAxis(subpanel, paramStation, limit, limitmax);


            // Searches only over the objects that GetPanelCanMachineForDoor left in the panel's
            // CanMachineList.
            var getbestpos = BeamPosAlgorithm.GetBeamPosByCamObjs(paramStation, subpanel.CanMachineList, limit1, subpanel, ref bestpos);


            if (!getbestpos)
            {
                // If no position is found, the fallback is the lower end of the panel's narrowed
                // beam range rather than the starting value.
                return limit1.Min;
            }

            return bestpos;
        }
    }
}
