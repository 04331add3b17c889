/*
 * Collects one panel's CAM objects into a single flat list. It walks the panel's holes, locks,
 * lamellos, slots, millings, oblique slots, oblique holes, door handles, key holes, gemels, hinges
 * and module objects, in that fixed order. Any item whose ProcessStatus is ProcessFlags.过例外点 is
 * left out, and station flags in paramStation drop lamellos, slots and millings by face or size.
 * With needCanMachine set, each item or sub-part must also pass its type's CanMachingForDoor
 * helper against the station and the axis travel limits. Composite objects such as gemels, hinges,
 * locks and closers are often broken into sub-slots and sub-holes, and the finished list goes
 * through RemoveCamObjectInNoMaching before it is returned.
 */
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.EnumFlags;
using netToolLib;
using netCore;
using netCore.Model;
using HolesHelper = netCore.HolesHelper;

namespace netHole
{
    public static partial class CPanelUtil
	{


        /// <summary>
        /// 获取板件对象列表
        /// </summary>
        /// <param name="panel">板件</param>
        /// <param name="paramStation">工位参数</param>
        /// <param name="tripLimitEntity">行程参数</param>
        /// <param name="needCanMachine">是否需要判断能不能加工(false:所有的都要加工;true只需要加工的对象)</param>
        /// <returns></returns>
        public static List<BaseCamObject> GetPanelObjList(CBasePanel panel, GlobalProcessParamUtil paramStation, AxisTripLimitEntity tripLimitEntity, bool needCanMachine = false)
        {
            // Items are appended in the order the blocks below run, and within a block in the
            // order of the panel's collection, so moving a block changes the order of the returned
            // list.
            var objList = new List<BaseCamObject>();

            //孔
            foreach (var hole in panel.Holes)
            {
                // Every block starts with this ProcessStatus test. An item marked 过例外点 is never
                // added in either mode, and with needCanMachine its check helper is not even
                // called.
                if (hole.ProcessStatus != ProcessFlags.过例外点)
                {
                    // With needCanMachine false, everything that survives the status test is
                    // added. With true, the per-type CanMachingForDoor call must also pass. Holes
                    // and locks have no station output flags, unlike lamellos, slots and millings.
                    if (needCanMachine)
                    {
                        // The check receives the panel and tripLimitEntity as well as the station,
                        // so the same hole can pass on one panel or travel range and fail on
                        // another.
                        if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                            objList.Add(hole);
                    }
                    else
                        objList.Add(hole);
                }
            }

            //锁
            foreach (var @ablock in panel.Locks)
            {
                // Locks follow the same two-mode pattern as holes, with CLockUtil doing the check.
                if (@ablock.ProcessStatus != ProcessFlags.过例外点)
                {
                    if (needCanMachine)
                    {
                        if (CLockUtil.CanMachingForDoor(@ablock, paramStation, panel, tripLimitEntity))
                            objList.Add(@ablock);
                    }
                    else
                        objList.Add(@ablock);
                }
            }

            //木片槽
            foreach (var lamello in panel.Lamellos)
            {
                if (lamello.ProcessStatus != ProcessFlags.过例外点)
                {
                    // The three face filters run before needCanMachine is looked at, so they apply
                    // in both modes. A station flag set to false removes lamellos on that face
                    // even when no machinability check is asked for.
                    if (paramStation.IsOutputLamelloes == false &&
                        lamello.OperatePlane == OperatePlaneFlags.正面)
                        continue; //不允许正面加工
                    if (paramStation.IsOutputBottomLamelloes == false &&
                        lamello.OperatePlane == OperatePlaneFlags.反面)
                        continue; //不允许反面加工
                    // Any OperatePlane other than 正面 and 反面 counts as a side face here, so every
                    // other plane value is governed by IsOutputSideLamelloes alone.
                    if (paramStation.IsOutputSideLamelloes == false &&
                        lamello.OperatePlane != OperatePlaneFlags.正面 &&
                        lamello.OperatePlane != OperatePlaneFlags.反面) continue; //不允许侧面加工
                    // Only lamellos that passed all three face filters reach this check.
                    if (needCanMachine)
                    {
                        if (CLamelloUtil.CanMachingForDoor(lamello, paramStation, panel, tripLimitEntity))
                            objList.Add(@lamello);
                    }
                    else
                        objList.Add(@lamello);
                }
            }

            //槽
            foreach (var slot in panel.Slots)
            {
                if (slot.ProcessStatus != ProcessFlags.过例外点)
                {
                    // Slots use the same face filtering as lamellos, but with their own three
                    // station flags: IsOutputSlots, IsOutputSlotsBack and IsOutputSideSlots.
                    if (paramStation.IsOutputSlots == false && slot.OperatePlane == OperatePlaneFlags.正面)
                        continue; //不允许正面加工
                    if (paramStation.IsOutputSlotsBack == false && slot.OperatePlane == OperatePlaneFlags.反面)
                        continue; //不允许反面加工
                    if (paramStation.IsOutputSideSlots == false && slot.OperatePlane != OperatePlaneFlags.正面 &&
                        slot.OperatePlane != OperatePlaneFlags.反面) continue; //不允许侧面加工
                    // Drops a slot if either its width or its length, taken as the distance from
                    // StartPoint to EndPoint, is below SlotFilterWidthLength. Example: with a
                    // filter of 10, a slot of width 8 is dropped. A slot of width 12 from (0,0,0)
                    // to (6,8,0) has length 10, so 10 > 10 is false and it is kept; values equal
                    // to the filter survive.
                    if (paramStation.SlotFilterWidthLength > slot.Width ||
                        paramStation.SlotFilterWidthLength > Vector3.Distance(slot.EndPoint, slot.StartPoint))
                        continue;
                    // The size filter also runs in both modes, before any machinability check.
                    if (needCanMachine)
                    {
                        if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                            objList.Add(slot);
                    }
                    else
                        objList.Add(slot);
                }
            }

            //铣削
            foreach (var miling in panel.Millings)
            {
                if (miling.ProcessStatus != ProcessFlags.过例外点)
                {
                    // Millings have front and back flags but no side flag, so side-plane millings
                    // pass these filters whatever the station says.
                    if (paramStation.IsOutputMillings == false &&
                        miling.OperatePlane == OperatePlaneFlags.正面) continue; //不允许正面加工
                    if (paramStation.IsOutputMillingsBack == false &&
                        miling.OperatePlane == OperatePlaneFlags.反面) continue; //不允许反面加工
                    // All four conditions must hold to drop a milling: the station's IsOutputShape
                    // is false, the milling is open, its own IsOutputShape is set, and its
                    // VertexesType is 正面. A closed milling, or one whose own IsOutputShape is
                    // false, is kept even when the station flag is off.
                    if (paramStation.IsOutputShape == false && !miling.IsClosed && miling.IsOutputShape &&
                        miling.VertexesType == VertexesTypeFlags.正面) continue; //不输出铣槽对应的正面轮廓
                    if (needCanMachine)
                    {
                        if (CMillingUtil.CanMachingForDoor(miling, paramStation, panel, tripLimitEntity))
                            objList.Add(miling);
                    }
                    else
                        objList.Add(miling);
                }
            }

            //斜槽
            foreach (var obliqueSlot in panel.ObliqueSlots)
            {
                // Oblique slots have no station filters; only the status and, when asked,
                // ObliqueSlotUtil decide.
                if (obliqueSlot.ProcessStatus != ProcessFlags.过例外点)
                {
                    if (needCanMachine)
                    {
                        if (ObliqueSlotUtil.CanMachingForDoor(obliqueSlot, paramStation, panel, tripLimitEntity))
                            objList.Add(obliqueSlot);
                    }
                    else
                        objList.Add(obliqueSlot);
                }
            }

            //斜孔
            foreach (var obliqueHole in panel.ObliqueHoles)
            {
                // Oblique holes are handled like oblique slots, with ObliqueHoleUtil doing the
                // check.
                if (obliqueHole.ProcessStatus != ProcessFlags.过例外点)
                {
                    if (needCanMachine)
                    {
                        if (ObliqueHoleUtil.CanMachingForDoor(obliqueHole, paramStation, panel, tripLimitEntity))
                            objList.Add(obliqueHole);
                    }
                    else
                        objList.Add(obliqueHole);
                }
            }

            //门拉手
            foreach (var doorHandle in panel.DoorHandles)
            {
                if (doorHandle.ProcessStatus != ProcessFlags.过例外点)
                {

                    // When checked, the handle runs the side-slot test first, then a type-specific
                    // test, and only the handle itself is ever added, never its sub-parts.
                    if (needCanMachine)
                    {
                        //先判断侧豁
                        if (doorHandle.HasSideSlot)
                        {
                            // If a HandleSideSlot object exists it is checked. If it is null, the
                            // whole handle goes to the other CanMachingForDoorSideSlot overload.
                            // Either failure skips the handle through continue, before any type
                            // test below runs.
                            if (doorHandle.HandleSideSlot != null)
                            {
                                if(!CDoorHandleUtil.CanMachingForDoorSideSlot(doorHandle.HandleSideSlot, paramStation, panel,
                                    tripLimitEntity))
                                    continue;
                            }
                            else
                            {
                                if (!CDoorHandleUtil.CanMachingForDoorSideSlot(doorHandle, paramStation, panel,
                                    tripLimitEntity))
                                    continue;
                            }
                        }

                        //双向门拉手
                        if (doorHandle.ParamObj.DoorHandleType == DoorHandlesType.头尾宽窄孔 ||
                            doorHandle.ParamObj.DoorHandleType == DoorHandlesType.大小拉手)
                        {
                            // Both halves must exist to take this path; if either is null, the
                            // handle falls through to the generic wide-tool test at the end. The
                            // wide half is checked with the wide U tool and the narrow half with
                            // the narrow U tool, and one failure drops the whole handle.
                            if (doorHandle.WideHandle != null && doorHandle.NarrowHandle != null)
                            {
                                if (!CDoorHandleUtil.CanMachingForDoor(doorHandle.WideHandle, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀) ||
                                    !CDoorHandleUtil.CanMachingForDoor(doorHandle.NarrowHandle, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手窄头U刀)) continue;
                                objList.Add(doorHandle);
                                // This continue stops a handle added here from being tested and
                                // added a second time by the generic check at the end.
                                continue;
                            }
                        }

                        if (doorHandle.ParamObj.DoorHandleType == DoorHandlesType.双面拉手)
                        {
                            // Without an inner slot, a 双面拉手 also falls through to the generic
                            // wide-tool test.
                            if (doorHandle.HandleInnerSlot != null)
                            {
                                // Both the inner slot, through CSlotUtil, and the handle, with the
                                // wide U tool, must pass.
                                if (CSlotUtil.CanMachingForDoor(doorHandle.HandleInnerSlot, paramStation, panel,
                                        tripLimitEntity) &&
                                    CDoorHandleUtil.CanMachingForDoor(doorHandle, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                    objList.Add(@doorHandle);
                                // This continue runs whether or not the handle was added, so a
                                // failing 双面拉手 with an inner slot is not retried by the generic
                                // test.
                                continue;
                            }
                        }

                        //元拉手
                        if (CDoorHandleUtil.CanMachingForDoor(doorHandle, paramStation, panel,
                                tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                            objList.Add(doorHandle);
                    }
                    else
                    {
                        // Unchecked, the handle is added as one object, whatever its side slot or
                        // type.
                        objList.Add(doorHandle);
                    }
                }
            }

            //非模块的锁孔
            foreach (var doorKeyHole in panel.DoorKeyHoles)
            {
                // Key holes outside a module follow the plain two-mode pattern with
                // DoorKeyHoleUtil.
                if (doorKeyHole.ProcessStatus != ProcessFlags.过例外点)
                {
                    if (needCanMachine)
                    {
                        if (DoorKeyHoleUtil.CanMachingForDoor(doorKeyHole, paramStation, panel, tripLimitEntity))
                            objList.Add(doorKeyHole);
                    }
                    else
                        objList.Add(doorKeyHole);
                }
            }

            //一字型圆配
            if (panel.DoorGemels.Count > 0)
            {
                // The station flag sets what goes into the list. True adds each DoorGemel as one
                // object. False splits each gemel into its GemelHole plus its ScrewHoleList
                // entries, added as separate hole objects.
                if (paramStation.GemelHolesInOneTool) //钻头能加工所有
                {
                    foreach (var doorGemel in panel.DoorGemels)
                    {
                        if (doorGemel.ProcessStatus != ProcessFlags.过例外点)
                        {
                            if (needCanMachine)
                            {
                                // In whole-object mode, DoorGemelUtil decides for the gemel as a
                                // unit, so either all of it is added or none of it.
                                if (DoorGemelUtil.CanMachingForDoor(doorGemel, paramStation, panel, tripLimitEntity))
                                    objList.Add(doorGemel);
                            }
                            else
                                objList.Add(doorGemel);
                        }
                    }
                }
                else
                {
                    //钻头所有孔在一块加工，但是单个工序需要的孔排序在一起
                    foreach (var doorGemel in panel.DoorGemels)
                    {
                        if (doorGemel.ProcessStatus != ProcessFlags.过例外点)
                        {
                            if (needCanMachine)
                            {
                                // In split mode each hole is checked on its own, so a gemel whose
                                // main hole fails can still add its screw holes, and the reverse.
                                // Example: a gemel with two screw holes where only the main hole
                                // is out of travel adds two entries.
                                if (CHoleUtil.CanMachingForDoor(doorGemel.GemelHole, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(doorGemel.GemelHole);
                                foreach (var hole in doorGemel.ScrewHoleList)
                                {
                                    if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                        objList.Add(hole);
                                }
                            }
                            else
                            {
                                // Unchecked, the main hole comes first and the screw holes follow
                                // in ScrewHoleList order.
                                objList.Add(doorGemel.GemelHole);
                                objList.AddRange(doorGemel.ScrewHoleList);
                            }
                        }
                    }
                }
            }

            //门铰链
            if (panel.DoorHinges.Count > 0)
            {
                foreach (var doorHinge in panel.DoorHinges)
                {
                    if (doorHinge.ProcessStatus != ProcessFlags.过例外点)
                    {
                        if (needCanMachine)
                        {
                            // HingeType decides which parts count. 内开 uses HingeSlotInner, an
                            // optional HingeSlotInner2 and HingeSlotOut. 外开 and 欧式铰链 use an
                            // optional pre slot and HingeSpecialSlot. Any other type adds only its
                            // sub-holes. The hinge object itself is never added, and each part is
                            // checked alone, so a hinge can be partly included.
                            if (doorHinge.ParamObj.HingeType == HingeTypeEnum.内开)
                            {
                                if (CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotInner, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(doorHinge.HingeSlotInner);
                                // IsInner2Enable is tested first, so the second inner slot is
                                // neither checked nor added when it is disabled.
                                if (doorHinge.ParamObj.IsInner2Enable &&
                                    CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotInner2, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(doorHinge.HingeSlotInner2);
                                // The out slot is checked even when the inner slots fail.
                                if (CSlotUtil.CanMachingForDoor(doorHinge.HingeSlotOut, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(doorHinge.HingeSlotOut);
                            }
                            else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.外开 ||
                                     doorHinge.ParamObj.HingeType == HingeTypeEnum.欧式铰链)
                            {
                                //预排空
                                if (doorHinge.ParamObj.NeedPreSlot &&
                                    doorHinge.HingeDoorHandlePre != null &&
                                    CDoorHandleUtil.CanMachingForDoor(doorHinge.HingeDoorHandlePre, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                    objList.Add(doorHinge.HingeDoorHandlePre);

                                //窄头拉眼
                                if (HolesHelper.SpecialSlotUtil.CanMachingForDoor(doorHinge.HingeSpecialSlot, paramStation,
                                        panel,
                                        tripLimitEntity, MachineStyleEnum.刻字窄头门拉手U刀加工))
                                    objList.Add(doorHinge.HingeSpecialSlot);
                            }

                            //子孔
                            foreach (var doorHoleSub in doorHinge.SubHoleList)
                            {
                                // Sub-holes are checked for every hinge type and come after the
                                // type-specific slots in the list.
                                if (CHoleUtil.CanMachingForDoor(doorHoleSub, paramStation, panel, tripLimitEntity))
                                    objList.Add(doorHoleSub);
                            }
                        }
                        else
                        {
                            // Same type split as above, without checks. Here HingeSlotInner2 is
                            // appended after HingeSlotOut, while the checked branch places it
                            // between the inner and out slots, so the order of hinge parts differs
                            // between the two modes.
                            if (doorHinge.ParamObj.HingeType == HingeTypeEnum.内开)
                            {
                                objList.Add(doorHinge.HingeSlotInner);
                                objList.Add(doorHinge.HingeSlotOut);
                                if (doorHinge.ParamObj.IsInner2Enable)
                                    objList.Add(doorHinge.HingeSlotInner2);
                            }
                            else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.外开 ||
                                     doorHinge.ParamObj.HingeType == HingeTypeEnum.欧式铰链)
                            {
                                // The pre slot still needs NeedPreSlot and a non-null object even
                                // unchecked, while HingeSpecialSlot is added as it is.
                                if (doorHinge.ParamObj.NeedPreSlot && doorHinge.HingeDoorHandlePre != null)
                                    objList.Add(doorHinge.HingeDoorHandlePre);
                                objList.Add(doorHinge.HingeSpecialSlot);
                            }

                            //子孔
                            foreach (var doorHoleSub in doorHinge.SubHoleList)
                            {
                                // Every sub-hole is added, for any hinge type.
                                objList.Add(doorHoleSub);
                            }
                        }
                    }
                }
            }

            //模块列表
            if (panel.ObjCollection.Count > 0)
            {
                foreach (var obj in panel.ObjCollection)
                {
                    // This if has no braces, so it governs the whole needCanMachine if/else below.
                    // A module marked 过例外点 adds nothing, not even its sub-parts. The ProcessStatus
                    // of the sub-parts themselves is not tested anywhere in this block.
                    if (obj.ProcessStatus != ProcessFlags.过例外点)
                        if (needCanMachine)
                        {
                            // Each ObjectType branch casts obj to its concrete class. A direct
                            // cast throws InvalidCastException if the runtime type does not match
                            // the ObjectType. Types that match no branch add nothing in this mode.
                            if (obj.ObjectType == CamObjectType.骨骼线)
                            {
                                var item = (CBaseSkeletalLine) obj;
                                // A skeletal line whose ParamObj.IsLine is set is kept as one
                                // object. Otherwise its four through handles take its place, each
                                // skipped when null and checked with the wide U tool.
                                if (item.ParamObj.IsLine)
                                {
                                    if (CSkeletalLineUtil.CanMachingForDoor(item, paramStation, panel, tripLimitEntity))
                                        objList.Add(item);
                                }
                                else
                                {
                                    // Each of the four handles is checked on its own, so any
                                    // subset of them can be added.
                                    if (item.ThroughHandleFront != null && CDoorHandleUtil.CanMachingForDoor(item.ThroughHandleFront, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                        objList.Add(item.ThroughHandleFront);
                                    if (item.ThroughHandleBack != null && CDoorHandleUtil.CanMachingForDoor(item.ThroughHandleBack, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                        objList.Add(item.ThroughHandleBack);
                                    if (item.ThroughHandleLeft != null && CDoorHandleUtil.CanMachingForDoor(item.ThroughHandleLeft, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                        objList.Add(item.ThroughHandleLeft);
                                    if (item.ThroughHandleRight != null && CDoorHandleUtil.CanMachingForDoor(item.ThroughHandleRight, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                        objList.Add(item.ThroughHandleRight);
                                }
                            }
                            else if (obj.ObjectType == CamObjectType.骨架t)
                            {
                                var item = (CBaseSkeletonDoorBoardT) obj;

                                // T and L skeleton boards are checked and added whole, by their
                                // own helpers.
                                if (CSkeletonTUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.骨架l)
                            {
                                var item = (CBaseSkeletonDoorBoardL) obj;
                                if (CSkeletonLUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.门拉手)
                            {
                                // Module door handles repeat the panel-level handle logic without
                                // the side-slot test: paired wide and narrow halves first, then
                                // 双面拉手 with an inner slot, then the generic wide-tool check, each
                                // adding the handle itself.
                                var item = (CBaseDoorHandle) obj;
                                if (item.ParamObj.DoorHandleType == DoorHandlesType.头尾宽窄孔 ||
                                    item.ParamObj.DoorHandleType == DoorHandlesType.大小拉手)
                                {
                                    if (item.WideHandle != null && item.NarrowHandle != null)
                                    {
                                        if (!CDoorHandleUtil.CanMachingForDoor(item.WideHandle, paramStation, panel,
                                                tripLimitEntity, MachineStyleEnum.门拉手宽头U刀) ||
                                            !CDoorHandleUtil.CanMachingForDoor(item.NarrowHandle, paramStation, panel,
                                                tripLimitEntity, MachineStyleEnum.门拉手窄头U刀)) continue;
                                        objList.Add(item);
                                        // Here continue moves on to the next module object,
                                        // skipping the generic handle check.
                                        continue;
                                    }
                                }

                                if (item.ParamObj.DoorHandleType == DoorHandlesType.双面拉手)
                                {
                                    if (item.HandleInnerSlot != null)
                                    {
                                        if (CSlotUtil.CanMachingForDoor(item.HandleInnerSlot, paramStation, panel,
                                                tripLimitEntity) &&
                                            CDoorHandleUtil.CanMachingForDoor(item, paramStation,
                                                panel, tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                            objList.Add(obj);
                                        // The object added just above is obj, the same instance as
                                        // item. The loop then continues whether or not it was
                                        // added.
                                        continue;
                                    }
                                }

                                //元拉手
                                if (CDoorHandleUtil.CanMachingForDoor(item, paramStation,
                                    panel, tripLimitEntity, MachineStyleEnum.门拉手宽头U刀))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.直槽)
                            {
                                var item = (CBaseUniversalSlot) obj;
                                // Universal slots are checked and added as whole objects.
                                if (CUniversalSlotUtil.CanMachingForDoor(item, paramStation, panel,
                                    tripLimitEntity))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.门中拉直器)
                            {
                                var item = (CBaseDoorStraightener) obj;
                                // The straightener itself is not added; its holes and its single
                                // slot are checked and added separately.
                                foreach (var hole in item.Holes)
                                {
                                    if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                        objList.Add(hole);
                                }

                                if (CSlotUtil.CanMachingForDoor(item.Slot, paramStation, panel, tripLimitEntity))
                                    objList.Add(item.Slot);
                            }
                            else if (obj.ObjectType == CamObjectType.门锁)
                            {
                                var item = (CBaseDoorLock) obj;
                                // A door lock is broken into its sub-holes, circle slots, inner
                                // rectangular slots, key holes, side label slots, side label
                                // special slots, then its out and inside lock slots, in that
                                // order. Each part is checked by its own helper and added only if
                                // it passes.
                                foreach (var hole in item.SubHoleList)
                                {
                                    if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel, tripLimitEntity))
                                        objList.Add(hole);
                                }

                                foreach (var slot in item.SubCircleSlotList)
                                {
                                    if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                                        objList.Add(slot);
                                }

                                foreach (var slot in item.SubRectInnerSlotList)
                                {
                                    if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                                        objList.Add(slot);
                                }

                                foreach (var keyHole in item.SubKeyHoleList)
                                {
                                    if (DoorKeyHoleUtil.CanMachingForDoor(keyHole, paramStation, panel,
                                        tripLimitEntity))
                                        objList.Add(keyHole);
                                }

                                foreach (var slot in item.SideLabelSlot)
                                {
                                    if (CSlotUtil.CanMachingForDoor(slot, paramStation, panel, tripLimitEntity))
                                        objList.Add(slot);
                                }

                                foreach (var slot in item.SideLabelSpecialSlot)
                                {
                                    // Side label special slots are checked with the same engraving
                                    // narrow U tool style used for hinge special slots.
                                    if (HolesHelper.SpecialSlotUtil.CanMachingForDoor(slot, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.刻字窄头门拉手U刀加工))
                                        objList.Add(slot);
                                }

                                // The out and inside lock slots are checked without a null test,
                                // unlike the closer slots below.
                                if (CSlotUtil.CanMachingForDoor(item.LockOutSlot, paramStation, panel, tripLimitEntity))
                                    objList.Add(item.LockOutSlot);
                                if (CSlotUtil.CanMachingForDoor(item.LockInsideSlot, paramStation, panel,
                                    tripLimitEntity))
                                    objList.Add(item.LockInsideSlot);
                            }
                            else if (obj.ObjectType == CamObjectType.门关闭器)
                            {
                                var item = (CBaseDoorCloser) obj;
                                // The extension slot needs the 机械液压 type, HasExtSlot and a
                                // non-null object. SlotOut only needs to be non-null, for any
                                // closer type. SlotInner needs 机械液压 and a non-null object.
                                // Example: a closer of another type with all three slots set adds
                                // at most SlotOut.
                                if (item.ParamObj.CloserType == CloserTypeEnum.机械液压 &&
                                    item.ParamObj.HasExtSlot && item.SlotExt != null)
                                {
                                    if (CSlotUtil.CanMachingForDoor(item.SlotExt, paramStation, panel,
                                        tripLimitEntity))
                                        objList.Add(item.SlotExt);
                                }

                                if (item.SlotOut != null)
                                {
                                    if (CSlotUtil.CanMachingForDoor(item.SlotOut, paramStation, panel,
                                        tripLimitEntity))
                                        objList.Add(item.SlotOut);
                                }

                                if (item.ParamObj.CloserType == CloserTypeEnum.机械液压 &&
                                    item.SlotInner != null)
                                {
                                    if (CSlotUtil.CanMachingForDoor(item.SlotInner, paramStation,
                                        panel, tripLimitEntity))
                                        objList.Add(item.SlotInner);
                                }
                            }
                            else if (obj.ObjectType == CamObjectType.侧天地梢孔)
                            {
                                var item = (CBaseHeavenEarthSide) obj;
                                // Both side slots are checked independently through CSlotUtil, so
                                // one can be added without the other.
                                if (CSlotUtil.CanMachingForDoor(item.SideInSlot, paramStation, panel,
                                    tripLimitEntity))
                                    objList.Add(item.SideInSlot);
                                if (CSlotUtil.CanMachingForDoor(item.SideOutSlot, paramStation, panel,
                                    tripLimitEntity))
                                    objList.Add(item.SideOutSlot);
                            }
                            else if (obj.ObjectType == CamObjectType.顶部天条孔)
                            {
                                var item = (CBaseHeavenEarthUp) obj;
                                // The two vertical parts are millings, so they go through
                                // CMillingUtil rather than CSlotUtil, each on its own.
                                if (CMillingUtil.CanMachingForDoor(item.VerInMiling, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(item.VerInMiling);
                                if (CMillingUtil.CanMachingForDoor(item.VerOutMiling, paramStation, panel,
                                        tripLimitEntity))
                                    objList.Add(item.VerOutMiling);
                            }
                            else if (obj.ObjectType == CamObjectType.侧窗盲式锁加工ZD)
                            {
                                var item = (CBaseWindowBlind) obj;
                                // From here on, each remaining module type is checked and added
                                // whole, and passes the MachineStyleEnum value of its own tool to
                                // its HolesHelper check.
                                if (HolesHelper.CWindowBlindUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity,MachineStyleEnum.侧窗窄头铣刀加工))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.腰圆DOW孔)
                            {
                                var item = (CBaseWaistDowel) obj;
                                if (HolesHelper.CWaistDowelUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity,MachineStyleEnum.腰圆DOW孔铣刀加工))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.门中燕尾槽)
                            {
                                var item = (BaseDoorDovetail) obj;
                                if (HolesHelper.CDovetailUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity,MachineStyleEnum.门中燕尾槽铣刀加工))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.开榫刀加工)
                            {
                                var item = (BaseTenonJointKnife) obj;
                                if (HolesHelper.TenonJointKnifeUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity,MachineStyleEnum.开榫刀))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.自定义图形加工)
                            {
                                var item = (BaseCustomDiagram) obj;
                                // The diagram and its holes are checked independently, so its
                                // holes can be added even when the diagram itself fails. The
                                // unchecked branch adds only the diagram object, not its holes.
                                if (HolesHelper.CCustomDiagramUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.自定义图形加工))
                                    objList.Add(item);
                                foreach (var hole in item.Holes)
                                {
                                    if (CHoleUtil.CanMachingForDoor(hole, paramStation, panel,
                                        tripLimitEntity))
                                        objList.Add(hole);
                                }
                            }
                            else if (obj.ObjectType == CamObjectType.刻字窄头门拉手U刀加工)
                            {
                                var item = (CBaseSpecialSlot) obj;
                                if (HolesHelper.SpecialSlotUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity, MachineStyleEnum.刻字窄头门拉手U刀加工))
                                    objList.Add(item);
                            }
                            else if (obj.ObjectType == CamObjectType.门孔加工)
                            {
                                var item = (CBaseDoorHole) obj;
                                // Door holes are checked and added whole through CDoorHoleUtil.
                                if (CDoorHoleUtil.CanMachingForDoor(item, paramStation, panel,
                                        tripLimitEntity))		
                                    objList.Add(item);
                            }
                        }
                        else
                        {
                            // Without checks, skeletal lines, straighteners, locks, closers and
                            // the two heaven-earth types are still split into sub-parts. The types
                            // in the last branch are added whole, and any other ObjectType adds
                            // nothing.
                            if (obj.ObjectType == CamObjectType.骨骼线)
                            {
                                var item = (CBaseSkeletalLine) obj;
                                // A line skeleton is added as one object, the same as in the
                                // checked branch.
                                if (item.ParamObj.IsLine)
                                    objList.Add(item);
                                else
                                {
                                    // As in the checked branch, null through handles are skipped.
                                    if (item.ThroughHandleFront != null)
                                        objList.Add(item.ThroughHandleFront);
                                    if (item.ThroughHandleBack != null)
                                        objList.Add(item.ThroughHandleBack);
                                    if (item.ThroughHandleLeft != null)
                                        objList.Add(item.ThroughHandleLeft);
                                    if (item.ThroughHandleRight != null)
                                        objList.Add(item.ThroughHandleRight);
                                }
                            }
                            else if (obj.ObjectType == CamObjectType.门中拉直器)
                            {
                                var item = (CBaseDoorStraightener) obj;
                                // All straightener holes and then its slot are added, with no null
                                // test on either.
                                objList.AddRange(item.Holes);
                                objList.Add(item.Slot);
                            }
                            else if (obj.ObjectType == CamObjectType.门锁)
                            {
                                var item = (CBaseDoorLock) obj;
                                // The unchecked lock order differs from the checked one: inner
                                // rectangular slots, circle slots, key holes and sub-holes come
                                // first, then the out and inside slots, then the two side label
                                // lists.
                                objList.AddRange(item.SubRectInnerSlotList);
                                objList.AddRange(item.SubCircleSlotList);
                                objList.AddRange(item.SubKeyHoleList);
                                objList.AddRange(item.SubHoleList);
                                objList.Add(item.LockOutSlot);
                                objList.Add(item.LockInsideSlot);

                                objList.AddRange(item.SideLabelSlot);
                                objList.AddRange(item.SideLabelSpecialSlot);
                            }
                            else if (obj.ObjectType == CamObjectType.门关闭器)
                            {
                                var item = (CBaseDoorCloser) obj;
                                // Closer slots follow the same type and null conditions as in the
                                // checked branch, just without the CSlotUtil calls.
                                if (item.ParamObj.CloserType == CloserTypeEnum.机械液压 &&
                                    item.ParamObj.HasExtSlot && item.SlotExt != null)
                                    objList.Add(item.SlotExt);
                                if (item.SlotOut != null)
                                    objList.Add(item.SlotOut);
                                if (item.ParamObj.CloserType == CloserTypeEnum.机械液压&&
                                    item.SlotInner != null)
                                    objList.Add(item.SlotInner);
                            }
                            else if (obj.ObjectType == CamObjectType.侧天地梢孔)
                            {
                                var item = (CBaseHeavenEarthSide) obj;
                                // Both side slots are added with no null test.
                                objList.Add(item.SideInSlot);
                                objList.Add(item.SideOutSlot);
                            }
                            else if (obj.ObjectType == CamObjectType.顶部天条孔)
                            {
                                var item = (CBaseHeavenEarthUp) obj;
                                // Both vertical millings are added with no null test.
                                objList.Add(item.VerInMiling);
                                objList.Add(item.VerOutMiling);
                            }
                            else if (obj.ObjectType == CamObjectType.骨架t ||
                                     obj.ObjectType == CamObjectType.骨架l ||
                                     obj.ObjectType == CamObjectType.门拉手||
                                     obj.ObjectType==CamObjectType.直槽||
                                     obj.ObjectType == CamObjectType.侧窗盲式锁加工ZD ||
                                     obj.ObjectType==CamObjectType.腰圆DOW孔 ||
                                     obj.ObjectType == CamObjectType.门中燕尾槽||
                                     obj.ObjectType == CamObjectType.开榫刀加工||
                                     obj.ObjectType == CamObjectType.自定义图形加工||
                                     obj.ObjectType == CamObjectType.刻字窄头门拉手U刀加工||
                                     obj.ObjectType == CamObjectType.门孔加工)
                                objList.Add(obj);
                        }
                }
            }
            //删除不需要加工的对象
            objList = RemoveCamObjectInNoMaching(objList, paramStation);

            // objList was replaced just above by the result of RemoveCamObjectInNoMaching with
            // paramStation. The caller gets that call's result in both modes, not the list built
            // by the blocks here.
            return objList;
        }
	}
}
