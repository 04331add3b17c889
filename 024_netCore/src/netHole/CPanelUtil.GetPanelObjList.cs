/*
 * Builds, for one panel, the flat list of CAM objects that later steps should machine. It walks
 * the panel's holes, locks, lamellos, slots, millings, oblique slots and holes, door handles, key
 * holes, gemels, hinges and the mixed ObjCollection, always in that order. In every group, items
 * whose ProcessStatus is ManualFinished are dropped. When needCanMachine is set, each candidate
 * must also pass the CanMachingForDoor method of its own helper class, and every helper gets the
 * same station parameters, panel and axis trip limits. Composite objects such as hinges, locks,
 * straighteners, closers and split gemels are not added whole; they are broken into their
 * sub-slots, sub-holes and sub-millings, and each part is tested on its own. The result is a new
 * list, and the panel's collections are only read.
 */
using NceCrcHelper;
using netCore;
using netCore.CamHelper.EmployManagement;
using netCore.HolesHelper;
using netCore.Model;
using netDxf;
using netHoleModel;
using netHoleModel.CamCollection;
using netHoleModel.ClassAssist;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.EnumFlags;
using netToolLib;
using System.Collections.Generic;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// Returns a new list ordered by the group order below and, within a group, by source
        /// order. With needCanMachine false, the only filters are the ManualFinished status and the
        /// output switches for lamellos, slots and millings; no CanMachingForDoor gate is called.
        /// </summary>
        public static List<BaseCamObject> GetPanelObjList(CBasePanel panel, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity, bool needCanMachine = false)
        {
            // Entries are appended and never removed, so the final order is the order of the Add
            // calls that follow.
            List<BaseCamObject> ret = new List<BaseCamObject>();
            // Holes have no output switch in paramStation; only the ManualFinished status and,
            // when asked, CHoleUtil's check decide.
            foreach (var item in panel.Holes)
            {
                // Items marked ManualFinished are left out in both modes. The same check opens
                // every group below, but for composites it is made only on the parent, never on
                // the sub-parts the parent yields.
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                // needCanMachine picks between a gated add and an unconditional add; every group
                // below repeats this two-way shape.
                if (needCanMachine)
                {
                    if (CHoleUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // Locks in panel.Locks are gated whole through CLockUtil; lock objects found in
            // ObjCollection are instead broken into their parts further down.
            foreach (var item in panel.Locks)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (needCanMachine)
                {
                    if (CLockUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // Lamellos pass a per-plane output filter before the machinability gate, and that
            // filter runs even when needCanMachine is false.
            foreach (var item in panel.Lamellos)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;

                // Up is governed by IsOutputLamelloes and Down by IsOutputBottomLamelloes; any
                // other OperatePlane value counts as a side and is governed by
                // IsOutputSideLamelloes. For example, a lamello on Down with
                // IsOutputBottomLamelloes false is skipped whatever the other two flags say.
                if (paramStation.IsOutputLamelloes == false && item.OperatePlane == OperatePlaneFlags.Up)
                    continue;
                if (paramStation.IsOutputBottomLamelloes == false && item.OperatePlane == OperatePlaneFlags.Down)
                    continue;
                if (paramStation.IsOutputSideLamelloes == false && item.OperatePlane != OperatePlaneFlags.Up && item.OperatePlane != OperatePlaneFlags.Down)
                    continue;

                if (needCanMachine)
                {
                    if (CLamelloUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // Slots use the same three-way plane filter (IsOutputSlots, IsOutputSlotsBack,
            // IsOutputSideSlots) and then a minimum-size filter, all before the gate and in both
            // modes.
            foreach (var item in panel.Slots)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (paramStation.IsOutputSlots == false && item.OperatePlane == OperatePlaneFlags.Up)
                    continue;
                if (paramStation.IsOutputSlotsBack == false && item.OperatePlane == OperatePlaneFlags.Down)
                    continue;
                if (paramStation.IsOutputSideSlots == false && item.OperatePlane != OperatePlaneFlags.Up && item.OperatePlane != OperatePlaneFlags.Down)
                    continue;
                // SlotFilterWidthLength is a lower bound on both width and length, and the
                // comparison is strict. With a filter of 3, a slot 3 wide is kept and one 2.9 wide
                // is dropped.
                if (paramStation.SlotFilterWidthLength > item.Width)
                    continue;
                // Length is the straight distance from StartPoint to EndPoint. For example, start
                // (0,0,0) and end (2,0,0) give 2, so the slot is dropped under a filter of 3 even
                // when its width passes.
                if (paramStation.SlotFilterWidthLength > Vector3.Distance(item.EndPoint, item.StartPoint))
                    continue;

                if (needCanMachine)
                {
                    if (CSlotUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // Millings are filtered by plane only for Up (IsOutputMillings) and Down
            // (IsOutputMillingsBack); millings on any other plane pass both checks.
            foreach (var item in panel.Millings)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (paramStation.IsOutputMillings == false && item.OperatePlane == OperatePlaneFlags.Up)
                    continue;
                if (paramStation.IsOutputMillingsBack == false && item.OperatePlane == OperatePlaneFlags.Down)
                    continue;

                // 孔槽工艺过滤开关
                // 情形1-“输出平面为开放平面的孔/异形槽”选项不选择（默认设置）
                // 如果为闭合异形槽加工，可按照原先流程输出数据
                // 如果为开放异形槽轨迹加工，该异形槽不输出NC程序
                if (paramStation.IsOutputShape == false)
                {
                    // 判断是否为开放异形槽
                    if (!item.IsClosed && item.IsOutputShape && item.VertexesType == 0)
                    {
                        // 不输出NC数据
                        continue;
                    }
                }

                // The shape switch above drops only a milling that is open, has its own
                // IsOutputShape set and has VertexesType 0. A closed milling, or an open one
                // failing either of the other two conditions, reaches this gate.
                if (needCanMachine)
                {
                    if (CMillingUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // 斜槽加工
            foreach (var item in panel.ObliqueSlots)
            {
                // Oblique slots and oblique holes (next loop) have no output switches in this
                // method; only the ManualFinished status and their own util classes decide.
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (needCanMachine)
                {
                    if (ObliqueSlotUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // 斜孔加工
            foreach (var item in panel.ObliqueHoles)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (needCanMachine)
                {
                    if (ObliqueHoleUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // A door handle may carry a side slot, a wide/narrow pair or an inner slot, and the
            // gate combines several checks. Whatever the type, the handle object itself is what
            // goes into the list, never its parts.
            foreach (var item in panel.DoorHandles)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (needCanMachine)
                {
                    // The side-slot check is a precondition for every handle type: a handle with
                    // HasSideSlot that fails it is skipped before any type-specific test.
                    if (item.HasSideSlot)
                    {
                        // A separate HandleSideSlot object, when present, is what gets checked.
                        if (item.HandleSideSlot != null)
                        {
                            if (!CDoorHandleUtil.CanMachingForDoorSideSlot(item.HandleSideSlot, paramStation, panel, tripLimitEntity))
                                continue;
                        }
                        else
                        {
                            // With no HandleSideSlot object, the side-slot overload is given the
                            // whole handle instead.
                            if (!CDoorHandleUtil.CanMachingForDoorSideSlot(item, paramStation, panel, tripLimitEntity))
                                continue;
                        }
                    }

                    // ThroughHandle and ThroughHandlePre are decided by their wide and narrow
                    // parts, each checked with its own MachineStyleEnum value (宽手柄 and 窄手柄), and
                    // both must pass.
                    if (item.ParamObj.DoorHandleType == DoorHandlesType.ThroughHandle || item.ParamObj.DoorHandleType == DoorHandlesType.ThroughHandlePre)
                    {
                        // If either part is null, the through handle is not settled here. It falls
                        // through to the later checks and ends at the single 宽手柄 check on the
                        // handle itself.
                        if (item.WideHandle != null && item.NarrowHandle != null)
                        {
                            if (CDoorHandleUtil.CanMachingForDoor(item.WideHandle, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄) == false
                                || CDoorHandleUtil.CanMachingForDoor(item.NarrowHandle, paramStation, panel, tripLimitEntity, MachineStyleEnum.窄手柄) == false)
                                continue;

                            // The continue after the add stops the same handle from also reaching
                            // the generic check at the end and being added a second time.
                            ret.Add(item);
                            continue;
                        }
                    }

                    // For 椭圆形通透手柄 with a HandleInnerSlot, the inner slot must pass CSlotUtil and
                    // the handle must pass the 宽手柄 check.
                    if (item.ParamObj.DoorHandleType == DoorHandlesType.椭圆形通透手柄)
                    {
                        if (item.HandleInnerSlot != null)
                        {
                            if (CSlotUtil.CanMachingForDoor(item.HandleInnerSlot, paramStation, panel, tripLimitEntity)
                            && CDoorHandleUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                            {
                                ret.Add(item);
                            }
                            // This continue runs whether or not the handle was added, so a failed
                            // check here is final and the generic check below is never tried for
                            // it.
                            continue;
                        }
                    }

                    // Every handle not settled above gets only this single 宽手柄 check. That
                    // includes through handles missing a part and 椭圆形通透手柄 handles without an inner
                    // slot.
                    if (CDoorHandleUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                        ret.Add(item);
                }
                else
                {
                    // Without needCanMachine, the handle is added whole and the side-slot test is
                    // skipped too.
                    ret.Add(item);
                }

            }

            // Key holes are gated whole by DoorKeyHoleUtil, the same util used later for key holes
            // inside lock objects.
            foreach (var item in panel.DoorKeyHoles)
            {
                if (item.ProcessStatus == ProcessFlags.ManualFinished)
                    continue;
                if (needCanMachine)
                {
                    if (DoorKeyHoleUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                    {
                        ret.Add(item);
                    }
                }
                else
                {
                    ret.Add(item);
                }
            }

            // Door gemels are emitted in one of two shapes, chosen once for the whole panel by
            // GemelHolesInOneTool.
            if (panel.DoorGemels.Count > 0)
            {
                // When the flag is true, each gemel goes into the list as one object, gated by
                // DoorGemelUtil.
                if (paramStation.GemelHolesInOneTool)
                {
                    foreach (var item in panel.DoorGemels)
                    {
                        if (item.ProcessStatus == ProcessFlags.ManualFinished)
                            continue;
                        if (needCanMachine)
                        {
                            if (DoorGemelUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(item);
                            }
                        }
                        else
                        {
                            ret.Add(item);
                        }
                    }
                }
                else
                {
                    // When the flag is false, each gemel is split: its GemelHole and each
                    // ScrewHoleList entry become separate list entries, each gated on its own by
                    // CHoleUtil. A gemel with two screw holes can therefore yield anywhere from
                    // zero to three entries.
                    foreach (var item in panel.DoorGemels)
                    {
                        if (item.ProcessStatus == ProcessFlags.ManualFinished)
                            continue;
                        if (needCanMachine)
                        {
                            if (CHoleUtil.CanMachingForDoor(item.GemelHole, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(item.GemelHole);
                            }

                            // Screw holes are checked regardless of whether GemelHole passed, so a
                            // failing GemelHole does not hold back passing screw holes.
                            foreach (var subHole in item.ScrewHoleList)
                            {
                                if (CHoleUtil.CanMachingForDoor(subHole, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(subHole);
                                }
                            }
                        }
                        else
                        {
                            // Ungated, the split yields 1 + ScrewHoleList.Count entries per gemel,
                            // with GemelHole first. For example, two screw holes give three
                            // entries.
                            ret.Add(item.GemelHole);
                            ret.AddRange(item.ScrewHoleList);
                        }
                    }
                }
            }

            // Hinges are never added whole. Each hinge contributes slots, a special slot or a
            // pre-slot handle depending on HingeType, plus every entry of its SubHoleList.
            if (panel.DoorHinges.Count > 0)
            {
                foreach (var item in panel.DoorHinges)
                {
                    if (item.ProcessStatus == ProcessFlags.ManualFinished)
                        continue;
                    if (needCanMachine)
                    {
                        // 邓铰 yields HingeSlotInner, then HingeSlotInner2 only when IsInner2Enable
                        // is set, then HingeSlotOut. Each slot is checked on its own, so one
                        // failing slot does not drop the others.
                        if (item.ParamObj.HingeType == HingeTypeEnum.邓铰)
                        {
                            if (CSlotUtil.CanMachingForDoor(item.HingeSlotInner, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(item.HingeSlotInner);
                            }
                            if (item.ParamObj.IsInner2Enable && CSlotUtil.CanMachingForDoor(item.HingeSlotInner2, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(item.HingeSlotInner2);
                            }
                            if (CSlotUtil.CanMachingForDoor(item.HingeSlotOut, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(item.HingeSlotOut);
                            }
                        }
                        else if (item.ParamObj.HingeType == HingeTypeEnum.直铰 || item.ParamObj.HingeType == HingeTypeEnum.ELTE)
                        {
                            // 直铰 and ELTE yield HingeDoorHandlePre only when NeedPreSlot is set
                            // and the object exists, checked as a 宽手柄 handle. They then yield
                            // HingeSpecialSlot, checked under 铰链卯槽加工.
                            if (item.ParamObj.NeedPreSlot && item.HingeDoorHandlePre != null)
                            {
                                if (CDoorHandleUtil.CanMachingForDoor(item.HingeDoorHandlePre, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                {
                                    ret.Add(item.HingeDoorHandlePre);
                                }
                            }

                            if (SpecialSlotUtil.CanMachingForDoor(item.HingeSpecialSlot, paramStation, panel, tripLimitEntity, MachineStyleEnum.铰链卯槽加工))
                            {
                                ret.Add(item.HingeSpecialSlot);
                            }
                        }

                        // Sub-holes are taken for every hinge type, so a HingeType matched by
                        // neither branch above contributes only these holes.
                        foreach (var subHole in item.SubHoleList)
                        {
                            if (CHoleUtil.CanMachingForDoor(subHole, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subHole);
                            }
                        }
                    }
                    else
                    {

                        // The ungated path adds the same slots in the order Inner, Out, then
                        // Inner2, while the gated path adds Inner, Inner2, Out; anything relying
                        // on list order sees the two paths differ.
                        if (item.ParamObj.HingeType == HingeTypeEnum.邓铰)
                        {
                            ret.Add(item.HingeSlotInner);
                            ret.Add(item.HingeSlotOut);
                            if (item.ParamObj.IsInner2Enable)
                            {
                                ret.Add(item.HingeSlotInner2);
                            }
                        }
                        else if (item.ParamObj.HingeType == HingeTypeEnum.直铰 || item.ParamObj.HingeType == HingeTypeEnum.ELTE)
                        {
                            if (item.ParamObj.NeedPreSlot && item.HingeDoorHandlePre != null)
                            {
                                ret.Add(item.HingeDoorHandlePre);
                            }
                            ret.Add(item.HingeSpecialSlot);
                        }

                        foreach (var subHole in item.SubHoleList)
                        {
                            ret.Add(subHole);
                        }
                    }
                }
            }

            // ObjCollection holds objects of mixed kinds. The ObjectType value picks the concrete
            // class to cast to and the way each object is expanded or tested.
            if (panel.ObjCollection.Count > 0)
            {
                foreach (var item in panel.ObjCollection)
                {
                    if (item.ProcessStatus == ProcessFlags.ManualFinished)
                        continue;
                    if (needCanMachine)
                    {
                        // Each cast assumes ObjectType matches the runtime class; a mismatch
                        // throws InvalidCastException instead of skipping the item.
                        if (item.ObjectType == CamObjectType.SKELETAL_LINE)
                        {
                            CBaseSkeletalLine line = (CBaseSkeletalLine)item;
                            // A skeletal line with ParamObj.IsLine set is machined as itself.
                            // Otherwise it stands for up to four through handles, each
                            // null-checked, checked as 宽手柄 and added separately.
                            if (line.ParamObj.IsLine)
                            {
                                if (CSkeletalLineUtil.CanMachingForDoor(line, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(line);
                                }
                            }
                            else
                            {
                                if (line.ThroughHandleFront != null
                                        && CDoorHandleUtil.CanMachingForDoor(line.ThroughHandleFront, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                {
                                    ret.Add(line.ThroughHandleFront);
                                }
                                if (line.ThroughHandleBack != null
                                       && CDoorHandleUtil.CanMachingForDoor(line.ThroughHandleBack, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                {
                                    ret.Add(line.ThroughHandleBack);
                                }
                                if (line.ThroughHandleLeft != null
                                       && CDoorHandleUtil.CanMachingForDoor(line.ThroughHandleLeft, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                {
                                    ret.Add(line.ThroughHandleLeft);
                                }
                                if (line.ThroughHandleRight != null
                                       && CDoorHandleUtil.CanMachingForDoor(line.ThroughHandleRight, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                {
                                    ret.Add(line.ThroughHandleRight);
                                }

                            }
                        }
                        else if (item.ObjectType == CamObjectType.SKELETAL_T)
                        {
                            // T and L skeleton boards (next branch) are each gated whole by their
                            // own util and added as themselves.
                            CBaseSkeletonDoorBoardT tS = (CBaseSkeletonDoorBoardT)item;
                            if (CSkeletonTUtil.CanMachingForDoor(tS, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(tS);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.SKELETAL_L)
                        {
                            CBaseSkeletonDoorBoardL lS = (CBaseSkeletonDoorBoardL)item;
                            if (CSkeletonLUtil.CanMachingForDoor(lS, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(lS);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DOORHANDLE_OB)
                        {
                            // Handles stored in ObjCollection run the same sequence as
                            // panel.DoorHandles, except that no side-slot check is made first.
                            CBaseDoorHandle subItem = (CBaseDoorHandle)item;
                            if (subItem.ParamObj.DoorHandleType == DoorHandlesType.ThroughHandle || subItem.ParamObj.DoorHandleType == DoorHandlesType.ThroughHandlePre)
                            {
                                if (subItem.WideHandle != null && subItem.NarrowHandle != null)
                                {
                                    if (CDoorHandleUtil.CanMachingForDoor(subItem.WideHandle, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄) == false
                                        || CDoorHandleUtil.CanMachingForDoor(subItem.NarrowHandle, paramStation, panel, tripLimitEntity, MachineStyleEnum.窄手柄) == false)
                                        continue;

                                    ret.Add(subItem);
                                    continue;
                                }
                            }

                            if (subItem.ParamObj.DoorHandleType == DoorHandlesType.椭圆形通透手柄)
                            {
                                if (subItem.HandleInnerSlot != null)
                                {
                                    if (CSlotUtil.CanMachingForDoor(subItem.HandleInnerSlot, paramStation, panel, tripLimitEntity)
                                    && CDoorHandleUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                    {
                                        // item and subItem are the same object here, so adding
                                        // item has the same effect as adding subItem.
                                        ret.Add(item);
                                    }
                                    continue;
                                }
                            }

                            if (CDoorHandleUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.宽手柄))
                                ret.Add(subItem);
                        }
                        else if (item.ObjectType == CamObjectType.UNIVERSAL_SLOT_OB)
                        {
                            // Universal slots are gated whole by CUniversalSlotUtil, with no plane
                            // or size filter like the one applied to panel.Slots.
                            CBaseUniversalSlot slotUniversal = (CBaseUniversalSlot)item;
                            if (CUniversalSlotUtil.CanMachingForDoor(slotUniversal, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(slotUniversal);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DOOR_STRAIGHTENER_OB)
                        {
                            // A straightener yields each of its Holes and its Slot as separate
                            // entries, each gated independently; the straightener object itself is
                            // never added.
                            CBaseDoorStraightener subItem = (CBaseDoorStraightener)item;
                            foreach (var hole in subItem.Holes)
                            {
                                if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(hole);
                                }
                            }

                            if (CSlotUtil.CanMachingForDoor(subItem.Slot, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.Slot);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.LOCK_OB)
                        {
                            // A lock here is broken into eight groups: sub-holes, circle slots,
                            // rectangular inner slots, key holes, side label slots, side label
                            // special slots, and the single LockOutSlot and LockInsideSlot. Each
                            // part uses the util for its kind: CHoleUtil, CSlotUtil,
                            // DoorKeyHoleUtil, or SpecialSlotUtil with 铰链卯槽加工.
                            CBaseDoorLock subItem = (CBaseDoorLock)item;
                            foreach (var hole in subItem.SubHoleList)
                            {
                                if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(hole);
                                }
                            }

                            foreach (var slot in subItem.SubCircleSlotList)
                            {
                                if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(slot);
                                }
                            }

                            foreach (var slot in subItem.SubRectInnerSlotList)
                            {
                                if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(slot);
                                }
                            }

                            foreach (var keyHole in subItem.SubKeyHoleList)
                            {
                                if (DoorKeyHoleUtil.CanMachingForDoor(keyHole, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(keyHole);
                                }
                            }

                            foreach (var sideSlot in subItem.SideLabelSlot)
                            {
                                if (CSlotUtil.CanMachingForDoor(sideSlot, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(sideSlot);
                                }
                            }

                            foreach (var sideSlot in subItem.SideLabelSpecialSlot)
                            {
                                if (netCore.HolesHelper.SpecialSlotUtil.CanMachingForDoor(sideSlot, paramStation, panel, tripLimitEntity, MachineStyleEnum.铰链卯槽加工))
                                {
                                    ret.Add(sideSlot);
                                }
                            }

                            // In this gated path the two single lock slots come last, after all
                            // list-based parts; the lock object itself never enters the list.
                            if (CSlotUtil.CanMachingForDoor(subItem.LockOutSlot, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.LockOutSlot);
                            }
                            if (CSlotUtil.CanMachingForDoor(subItem.LockInsideSlot, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.LockInsideSlot);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DOOR_CLOSER_OB)
                        {
                            // A door closer yields up to three slots. SlotExt needs CloserType 门吸,
                            // HasExtSlot and a non-null object; SlotOut needs only to exist;
                            // SlotInner needs 门吸 and a non-null object. A closer of any other type
                            // can therefore yield at most SlotOut.
                            CBaseDoorCloser subItem = (CBaseDoorCloser)item;
                            if (subItem.ParamObj.CloserType == CloserTypeEnum.门吸 && subItem.ParamObj.HasExtSlot && subItem.SlotExt != null)
                            {
                                if (CSlotUtil.CanMachingForDoor(subItem.SlotExt, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(subItem.SlotExt);
                                }
                            }
                            if (subItem.SlotOut != null)
                            {
                                if (CSlotUtil.CanMachingForDoor(subItem.SlotOut, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(subItem.SlotOut);
                                }
                            }
                            if (subItem.ParamObj.CloserType == CloserTypeEnum.门吸 && subItem.SlotInner != null)
                            {
                                if (CSlotUtil.CanMachingForDoor(subItem.SlotInner, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(subItem.SlotInner);
                                }
                            }
                        }
                        else if (item.ObjectType == CamObjectType.HEAVEN_EARTH_SIDE)
                        {
                            // The side variant yields its two slots through CSlotUtil; the up
                            // variant below yields two millings through CMillingUtil, each checked
                            // and added on its own.
                            CBaseHeavenEarthSide subItem = (CBaseHeavenEarthSide)item;
                            if (CSlotUtil.CanMachingForDoor(subItem.SideInSlot, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.SideInSlot);
                            }
                            if (CSlotUtil.CanMachingForDoor(subItem.SideOutSlot, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.SideOutSlot);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.HEAVEN_EARTH_UP)
                        {
                            CBaseHeavenEarthUp subItem = (CBaseHeavenEarthUp)item;
                            if (CMillingUtil.CanMachingForDoor(subItem.VerInMiling, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.VerInMiling);
                            }
                            if (CMillingUtil.CanMachingForDoor(subItem.VerOutMiling, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem.VerOutMiling);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.WindowShutters)
                        {
                            // Window shutters and the four kinds after it (waist line, dovetail,
                            // tenon joint knife, custom diagram) are each checked whole by their
                            // own util with a dedicated MachineStyleEnum value, then added as
                            // themselves.
                            CBaseWindowBlind subItem = (CBaseWindowBlind)item;
                            if (CWindowBlindUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.百叶窗加工))
                            {
                                ret.Add(subItem);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.WaistleLine)
                        {
                            CBaseWaistDowel subItem = (CBaseWaistDowel)item;
                            if (CWaistDowelUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.腰线条加工))
                            {
                                ret.Add(subItem);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DoorDovetail)
                        {
                            BaseDoorDovetail subItem = (BaseDoorDovetail)item;
                            if (CDovetailUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.门夹角加工))
                            {
                                ret.Add(subItem);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.TenonJointKnife)
                        {
                            BaseTenonJointKnife subItem = (BaseTenonJointKnife)item;
                            if (TenonJointKnifeUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.隔振压条加工))
                            {
                                ret.Add(subItem);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.CustomDiagram)
                        {
                            BaseCustomDiagram subItem = (BaseCustomDiagram)item;
                            if (CCustomDiagramUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.自定义图纸加工))
                            {
                                ret.Add(subItem);
                            }
                            // The diagram and its Holes are gated independently: passing holes are
                            // added even when the diagram itself fails its check, and the reverse
                            // also holds.
                            foreach (var hole in subItem.Holes)
                            {
                                if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                {
                                    ret.Add(hole);
                                }
                            }
                        }
                        else if (item.ObjectType == CamObjectType.SpecialSlot)
                        {
                            // Special slots stored directly in ObjCollection use the same 铰链卯槽加工
                            // style as hinge and lock special slots.
                            CBaseSpecialSlot subItem = (CBaseSpecialSlot)item;
                            if (SpecialSlotUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity, MachineStyleEnum.铰链卯槽加工))
                            {
                                ret.Add(subItem);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DoorHole)
                        {
                            // Door holes are gated whole by CDoorHoleUtil, with no
                            // MachineStyleEnum argument.
                            CBaseDoorHole subItem = (CBaseDoorHole)item;
                            if (CDoorHoleUtil.CanMachingForDoor(subItem, paramStation, panel, tripLimitEntity))
                            {
                                ret.Add(subItem);
                            }
                        }
                    }
                    else
                    {
                        // Ungated branch: composites are expanded into the same kinds of parts as
                        // above but with no per-part checks. Whole-object types are added as they
                        // are.
                        if (item.ObjectType == CamObjectType.SKELETAL_LINE)
                        {
                            CBaseSkeletalLine line = (CBaseSkeletalLine)item;
                            if (line.ParamObj.IsLine)
                            {
                                ret.Add(line);
                            }
                            else
                            {
                                // Each of the four through handles is added when it is not null.
                                if (line.ThroughHandleFront != null)
                                    ret.Add(line.ThroughHandleFront);
                                if (line.ThroughHandleBack != null)
                                    ret.Add(line.ThroughHandleBack);
                                if (line.ThroughHandleLeft != null)
                                    ret.Add(line.ThroughHandleLeft);
                                if (line.ThroughHandleRight != null)
                                    ret.Add(line.ThroughHandleRight);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.DOOR_STRAIGHTENER_OB)
                        {
                            // Every straightener hole is added, followed by its single Slot.
                            CBaseDoorStraightener subItem = (CBaseDoorStraightener)item;
                            ret.AddRange(subItem.Holes);
                            ret.Add(subItem.Slot);
                        }
                        else if (item.ObjectType == CamObjectType.LOCK_OB)
                        {
                            // Ungated lock order is rectangular inner slots, circle slots, key
                            // holes, sub-holes, the two single slots, then the two side label
                            // lists. This differs from the gated order above.
                            CBaseDoorLock subItem = (CBaseDoorLock)item;
                            ret.AddRange(subItem.SubRectInnerSlotList);
                            ret.AddRange(subItem.SubCircleSlotList);
                            ret.AddRange(subItem.SubKeyHoleList);
                            ret.AddRange(subItem.SubHoleList);
                            ret.Add(subItem.LockOutSlot);
                            ret.Add(subItem.LockInsideSlot);

                            ret.AddRange(subItem.SideLabelSlot);
                            ret.AddRange(subItem.SideLabelSpecialSlot);
                        }
                        else if (item.ObjectType == CamObjectType.HEAVEN_EARTH_SIDE)
                        {
                            // Both heaven-earth variants (this and the next branch) add their two
                            // parts unconditionally, in the same order as the gated path.
                            CBaseHeavenEarthSide subItem = (CBaseHeavenEarthSide)item;
                            ret.Add(subItem.SideInSlot);
                            ret.Add(subItem.SideOutSlot);
                        }
                        else if (item.ObjectType == CamObjectType.HEAVEN_EARTH_UP)
                        {
                            CBaseHeavenEarthUp subItem = (CBaseHeavenEarthUp)item;
                            ret.Add(subItem.VerInMiling);
                            ret.Add(subItem.VerOutMiling);
                        }
                        else if (item.ObjectType == CamObjectType.SKELETAL_T || item.ObjectType == CamObjectType.SKELETAL_L
                           || item.ObjectType == CamObjectType.DOORHANDLE_OB || item.ObjectType == CamObjectType.UNIVERSAL_SLOT_OB
                           || item.ObjectType == CamObjectType.WindowShutters || item.ObjectType == CamObjectType.WaistleLine
                           || item.ObjectType == CamObjectType.DoorDovetail || item.ObjectType == CamObjectType.TenonJointKnife
                           || item.ObjectType == CamObjectType.CustomDiagram || item.ObjectType == CamObjectType.SpecialSlot
                           || item.ObjectType == CamObjectType.DoorHole)
                        {
                            // Each type in this list is added as a single object. In this path a
                            // CustomDiagram is added as itself only, without its Holes as separate
                            // entries.
                            ret.Add(item);
                        }
                    }
                }
            }

            // The list may be empty, and nothing removes duplicates.
            return ret;
        }
    }
}
