/*
 * Decides which machining objects on a panel go into the current door-process step.
 * RemoveCamObjectInNoMaching drops holes, slots, lamellos and millings that the station's output
 * switches or size filters exclude. GetPanelObjNum reports whether any object on the panel is
 * still not marked done. GetPanelCanMachineForDoor asks GetPanelObjList for the machinable and
 * non-machinable sets, narrows the machinable set by beam safety range and a distance cap, and
 * writes CanMachineList, CanNotMachineList and, on one path, AxisWPosition onto the panel.
 * GetWPosFromSubPanel reads that CanMachineList back to work out a beam position, so it needs the
 * door method to have run first.
 */
using netCore;
using netCore.Model;
using netHoleModel;
using netModel;
using netModel.Attachment;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netG;
using netG;
using netModel.netHole;
using BaseCamObjType = netModel.netG.CamObjectType;
using HolesHelper = netCore.HolesHelper;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 移除不加工的OBJ
        /// </summary>
        /// <param name="list"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<BaseCamObject> RemoveCamObjectInNoMaching(List<BaseCamObject> list, GlobalProcessParamUtil paramStation)
        {
            // Builds a new list rather than editing the input, so the caller's list is unchanged
            // and kept items stay in their original order.
            List<BaseCamObject> keptList = new List<BaseCamObject>();
            foreach (var item in list)
            {
                switch (item.ObjectType)
                {
                    case BaseCamObjType.Hole:
                        // Each "continue" below skips the Add at the end, dropping the object;
                        // "break" keeps it.
                        var hole = ((CBaseHole)item);
                        //是否输出垂直孔
                        if ((!paramStation.IsOutputVerHoles && hole.OperatePlane == OperatePlaneFlags.FRONTFACE) || (!paramStation.IsOutputVerHolesBack && hole.OperatePlane == OperatePlaneFlags.BACKFACE))
                            continue;

                        //是否输出盲孔
                        if (paramStation.HolesFilterDepth > 0)
                        {
                            // Only applies when a positive filter depth is set, and the comparison
                            // is strict: with HolesFilterDepth 5, a hole of depth 3 is dropped and
                            // a hole of depth exactly 5 is kept.
                            if (hole.Depth < paramStation.HolesFilterDepth)
                                continue;
                        }
                        // Horizontal holes are dropped only when the station turns off
                        // horizontal-hole output, whatever face they are on.
                        if (!paramStation.IsOutputHorHoles && hole.HoleType == HoleTypeFlags.HORIZONTAL)
                        {
                            continue;
                        }
                        break;
                    case BaseCamObjType.Slot:
                        // Slots are dropped by face switch, front, back or any of the four sides,
                        // and then by size. With SlotFilterWidthLength 10, a slot 8 wide or with
                        // start and end points 8 apart is dropped, even if the other measure is
                        // large.
                        var slot = ((CBaseSlot)item);
                        //是否输出垂直槽
                        if ((!paramStation.IsOutputSlots && slot.OperatePlane ==OperatePlaneFlags.FRONTFACE) || (!paramStation.IsOutputSlotsBack && slot.OperatePlane == OperatePlaneFlags.BACKFACE) ||
                            (!paramStation.IsOutputSideSlots && (slot.OperatePlane == OperatePlaneFlags.LEFTFACE || slot.OperatePlane == OperatePlaneFlags.RIGHTFACE || slot.OperatePlane == OperatePlaneFlags.TOPFACE || slot.OperatePlane == OperatePlaneFlags.BOTTOMFACE)))
                            continue;
                        //槽的宽度或长度过滤
                        if (paramStation.SlotFilterWidthLength > 0 && (slot.Width < paramStation.SlotFilterWidthLength || netDxf.Vector3.Distance(slot.StartPoint, slot.EndPoint) < paramStation.SlotFilterWidthLength))
                            continue;
                        break;
                    case BaseCamObjType.Lamello:
                        // Front and back lamellos have separate switches, and the four side faces
                        // share one switch.
                        var lamello = ((CBaseLamello)item);
                        //是否输出垂直榫孔
                        if ((!paramStation.IsOutputLamelloes && lamello.OperatePlane == OperatePlaneFlags.FRONTFACE) || (!paramStation.IsOutputBottomLamelloes && lamello.OperatePlane == OperatePlaneFlags.BACKFACE))
                            continue;
                        //是否输出侧面榫孔
                        if (!paramStation.IsOutputSideLamelloes && (lamello.OperatePlane == OperatePlaneFlags.RIGHTFACE || lamello.OperatePlane == OperatePlaneFlags.LEFTFACE || lamello.OperatePlane == OperatePlaneFlags.TOPFACE || lamello.OperatePlane == OperatePlaneFlags.BOTTOMFACE))
                            continue;
                        break;
                    case BaseCamObjType.Milling:
                        var milling = ((CBaseMilling)item);
                        // Millings are filtered only for the front and back faces. Millings on
                        // side faces always pass.
                        if ((!paramStation.IsOutputMillings && milling.OperatePlane == OperatePlaneFlags.FRONTFACE) || (!paramStation.IsOutputMillingsBack && milling.OperatePlane == OperatePlaneFlags.BACKFACE))
                            continue;
                        break;
                    // Object types with no case here are always kept.
                    default:
                        break;
                }
                keptList.Add(item);
            }
            return keptList;
        }

        /// <summary>
        /// 获得Panel
        /// </summary>
        /// <param name="tmpPanel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static bool GetPanelObjNum(CBasePanel tmpPanel, GlobalProcessParamUtil paramStation)
        {
            // Counts not-done objects across every collection on the panel and returns true as
            // soon as the total is above zero. For example, two undone holes with everything else
            // done gives 2 > 0, so true. A milling marked IsOutputShape is counted only when the
            // station also outputs shapes; otherwise it is ignored even if undone.
            return tmpPanel.Holes.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.Slots.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.DoorHandles.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.ObliqueSlots.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.ObliqueHoles.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.DoorGemels.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.DoorKeyHoles.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.DoorHinges.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.ObjCollection.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.Millings.Count(p => p.ProcessStatus != ProcessFlags.DONE && (!p.IsOutputShape || paramStation.IsOutputShape))//输出路径与否
                   + tmpPanel.Locks.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   + tmpPanel.Lamellos.Count(p => p.ProcessStatus != ProcessFlags.DONE)
                   > 0;
        }

        /// <summary>
        /// 【核心方法】门工艺才会用的，获取当前工艺可加工的物体，一个工步只允许一种工艺类型通过，其他进入到CanNotMachineList里
        /// 就算是二合一铰链的两个槽也需要移除其中之一，暂定为保留了DY的那个孔就行，假设只有DD时将DD的那个孔转移到DY的集合里
        /// </summary>
        /// <param name="panelsub">可加工型板</param>
        /// <param name="paramStation">设备工艺参数</param>
        /// <param name="tripLimitEntity"></param>
        /// <returns>可加工物体</returns>
        public static bool GetPanelCanMachineForDoor(CBasePanel panelsub, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity)
        {
            // Machinable candidates for this step. Later steps may remove items from this list in
            // place.
            var hasdataobjlist = GetPanelObjList(panelsub, paramStation, tripLimitEntity, true);

            // Objects that cannot be machined in this step. Any of them that also ends up in the
            // final machinable list is removed before it is stored on the panel.
            var nonelist = GetPanelObjList(panelsub, paramStation, tripLimitEntity, false);
            List<BaseCamObject> cammachinelist = new List<BaseCamObject>();

            // With no candidates, cammachinelist stays empty and control falls through to the
            // shared empty-result exit below.
            if (hasdataobjlist.Count > 0)
            {
                //目前吸附加工也走这个流程
                if (paramStation.IsAdsorptionMachine)
                {
                    // Adsorption machines take every candidate, with no beam-range or distance
                    // filtering.
                    cammachinelist = hasdataobjlist;
                }
                else if (paramStation.DeviceTypeAll == DeviceTypeEnum.东辉_立式中心)
                {
                    // When GetSwitchPress returns -1, this device type also narrows by the beam's
                    // safe axis range and fixes a beam position. Values of 0 or more take the next
                    // branch, and anything below -1 falls through to the unfiltered else.
                    if (PhoenixHelper.GetSwitchPress() == -1)
                    {
                        //前后是否有限位
                        var dminusLimit = tripLimitEntity.BeamMinusLimit;
                        // The beam's minus and plus travel limits come from the limit entity
                        // passed in by the caller, not from a fresh lookup.
                        var dplusLimit = tripLimitEntity.BeamPlusLimit;
                        //X轴加工安全范围 
                        DoubleRange boardsafeaxislimitrange = HolesHelper.BeamPosAlgorithm.GetLimitAxis(panelsub, paramStation, dminusLimit, dplusLimit);
                        //获取当前范围内的加工对象
                        var bmCanMachineList = HolesHelper.BeamPosAlgorithm.GetCanMachineObjs(paramStation, hasdataobjlist, boardsafeaxislimitrange, panelsub);
                        //比如加工门三合一，因为机台上的声音很轻无法判断是否触碰，所以必须要先控制下距离，超过某一个距离的后面再铣(Y方向）
                        if (paramStation.ToolMachineMaxDistance > 0)
                        {
                            // Directions 1 to 4 cap how far from one panel edge an object may
                            // reach. With MinY 0, MaxY 2000, ToolMachineMaxDistance 800 and
                            // DoorWalletPressMinRange 100, case 1 keeps an object with YMax 750
                            // whose tool-safe max Y is 1800. It removes one with YMax 820, or one
                            // whose tool-safe max Y reaches 1900.
                            switch (paramStation.ToolMachineDirection)
                            {
                                // Case 2 mirrors case 1 from MaxY downward, and cases 3 and 4 do
                                // the same along X from MinX and MaxX.
                                case 1: bmCanMachineList.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinRange); break;
                                case 2: bmCanMachineList.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinRange); break;
                                case 3: bmCanMachineList.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinRange); break;
                                case 4: bmCanMachineList.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinRange); break;
                                // Any other direction value leaves the list unfiltered.
                                default:
                                    break;
                            }
                        }
                        //如果移除加工对象之后没有可继续加工了
                        if (bmCanMachineList.Count == 0)
                        {
                            // Every failure exit clears the machinable list and stores the full
                            // non-machinable list, so the panel never keeps a stale selection from
                            // an earlier step.
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = nonelist;
                            return false;
                        }
                        //获取Beam位置
                        double currentbmsafecoor = -10000;

                        // The position starts at -10000 and is filled in by reference. If the beam
                        // position cannot be found, the step is treated as having nothing to
                        // machine.
                        if (!HolesHelper.BeamPosAlgorithm.GetBeamPosByCamObjs(paramStation, bmCanMachineList, boardsafeaxislimitrange, panelsub, ref currentbmsafecoor))
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = nonelist;
                            return false;
                        }

                        // Repeats the empty-list exit after the beam-position call, which received
                        // bmCanMachineList.
                        if (bmCanMachineList.Count == 0)
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = nonelist;
                            return false;
                        }
                        //获取Beam位置
                        panelsub.AxisWPosition = new DoubleInClassEntity() { DoubleValue = Math.Round(currentbmsafecoor, 3) };
                        // AxisWPosition is set just above, rounded to three decimals, so 123.45678
                        // becomes 123.457. Only this branch stores a beam position on the panel.
                        cammachinelist = bmCanMachineList;
                    }
                    else if (PhoenixHelper.GetSwitchPress() >= 0 && paramStation.DoorWalletPressMinLenForSmall > 0)
                    {
                        // camlist refers to the same list object as hasdataobjlist, so the
                        // RemoveAll calls below shrink the candidate list itself.
                        List<BaseCamObject> camlist = hasdataobjlist;
                        //比如加工门三合一，因为机台上的声音很轻无法判断是否触碰，所以必须要先控制下距离，超过某一个距离的后面再铣(Y方向）
                        if (paramStation.ToolMachineMaxDistance > 0)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                // Same distance cap as the beam branch, but the edge margin is
                                // DoorWalletPressMinLenForSmall instead of
                                // DoorWalletPressMinRange.
                                case 1: camlist.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinLenForSmall); break;
                                case 2: camlist.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinLenForSmall); break;
                                case 3: camlist.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinLenForSmall); break;
                                case 4: camlist.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinLenForSmall); break;
                                default:
                                    break;
                            }
                        }
                        //如果移除加工对象之后没有可继续加工了
                        if (camlist.Count == 0)
                        {
                            panelsub.CanMachineList = new List<BaseCamObject>();
                            panelsub.CanNotMachineList = nonelist;
                            return false;
                        }
                        // No beam position is computed on this path, so AxisWPosition is left
                        // unchanged.
                        cammachinelist = camlist;
                    }
                    else
                    {
                        // Reached when GetSwitchPress returns 0 or more but
                        // DoorWalletPressMinLenForSmall is not positive, or when it returns below
                        // -1. All candidates pass unfiltered.
                        cammachinelist = hasdataobjlist;
                    }
                }
                else
                {
                    //比如加工门三合一，因为机台上的声音很轻无法判断是否触碰，所以必须要先控制下距离，超过某一个距离的后面再铣(Y方向）
                    if (paramStation.ToolMachineMaxDistance > 0)
                    {
                        // Other device types apply only the distance cap, choosing the edge margin
                        // by the same GetSwitchPress test as above. They never compute a beam
                        // position.
                        if (PhoenixHelper.GetSwitchPress() == -1)
                        {
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1: hasdataobjlist.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinRange); break;
                                case 2: hasdataobjlist.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinRange); break;
                                case 3: hasdataobjlist.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinRange); break;
                                case 4: hasdataobjlist.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinRange); break;
                                default: break;
                            }
                        }
                        else if (PhoenixHelper.GetSwitchPress() >= 0 && paramStation.DoorWalletPressMinLenForSmall > 0)
                        {
                            // If neither GetSwitchPress condition holds, no cap is applied even
                            // though ToolMachineMaxDistance is positive.
                            switch (paramStation.ToolMachineDirection)
                            {
                                case 1: hasdataobjlist.RemoveAll(o => o.YMax >= panelsub.MinY + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxYToolSafeCoor(paramStation, o) >= panelsub.MaxY - paramStation.DoorWalletPressMinLenForSmall); break;
                                case 2: hasdataobjlist.RemoveAll(o => o.YMin <= panelsub.MaxY - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinYToolSafeCoor(paramStation, o) <= panelsub.MinY + paramStation.DoorWalletPressMinLenForSmall); break;
                                case 3: hasdataobjlist.RemoveAll(o => o.XMax >= panelsub.MinX + paramStation.ToolMachineMaxDistance || CommonHelper.GetMaxXToolSafeCoor(paramStation, o) >= panelsub.MaxX - paramStation.DoorWalletPressMinLenForSmall); break;
                                case 4: hasdataobjlist.RemoveAll(o => o.XMin <= panelsub.MaxX - paramStation.ToolMachineMaxDistance || CommonHelper.GetMinXToolSafeCoor(paramStation, o) <= panelsub.MinX + paramStation.DoorWalletPressMinLenForSmall); break;
                                default: break;
                            }
                        }
                    }
                    // Whatever survived the RemoveAll calls, possibly nothing, becomes the
                    // selection and is checked for emptiness next.
                    cammachinelist = hasdataobjlist;
                }
            }

            // Shared exit for an empty selection, including the case where GetPanelObjList
            // returned no candidates.
            if (cammachinelist.Count == 0)
            {
                panelsub.CanMachineList = new List<BaseCamObject>();
                panelsub.CanNotMachineList = nonelist;
                return false;
            }

            // The panel keeps the selected list itself, not a copy.
            panelsub.CanMachineList = cammachinelist;
            //有些不能加工的物体需要移除
            panelsub.CanNotMachineList = nonelist.FindAll(o => !cammachinelist.Contains(o));
            // Returns true only when at least one object was selected for this step.
            return true;
        }

        /// <summary>
        /// 计算出子板当前工位的位置
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="subpanel"></param>
        /// <returns></returns>
        public static double GetWPosFromSubPanel(GlobalProcessParamUtil paramStation, CBasePanel subpanel)
        {
            // Same -10000 starting value as the door method, overwritten when a beam position is
            // found.
            double wpos = -10000;

            // Unlike GetPanelCanMachineForDoor, the travel limits here come from PhoenixHelper
            // rather than a caller-supplied entity.
            var entity = PhoenixHelper.GetLimitEntity(paramStation, false);

            var dminusLimit = entity.BeamMinusLimit;
            var dplusLimit = entity.BeamPlusLimit;

            // The safe range is built from the panel, the station parameters and the two beam
            // limits read just above.
            DoubleRange boardsafeaxislimitrange = HolesHelper.BeamPosAlgorithm.GetLimitAxis(subpanel, paramStation, dminusLimit, dplusLimit);

            // Works on the subpanel's current CanMachineList, so the result depends on the
            // selection stored by GetPanelCanMachineForDoor.
            if (!HolesHelper.BeamPosAlgorithm.GetBeamPosByCamObjs(paramStation, subpanel.CanMachineList, boardsafeaxislimitrange, subpanel, ref wpos))
            {
                // When no beam position can be found, falls back to the lower bound of the safe
                // range instead of returning the -10000 starting value.
                return boardsafeaxislimitrange.Min;
            }
            return wpos;
        }
    }
}
