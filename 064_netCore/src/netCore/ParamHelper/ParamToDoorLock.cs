/*
 * Builds a CBaseDoorLock machining object for a panel from a door-lock parameter set. It has an
 * outer and an inner side slot, an optional label slot or label special slot, and lists of sub
 * holes, key holes, circle slots and rectangular inner slots. Each part is placed from the panel's
 * vertex bounding box and the lock's ArrowFace/Direction pair. GetDoorLockFromParam drives the
 * private builders, links every child to the lock's GuIdCode, restores ids from an old lock or
 * from saved parameter ids, and writes the final ids back into the parameter object kept as
 * ParamObj. The other public methods check that tools are chosen and build advance-setting rows
 * keyed the same way the builder binds settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;
using netHole;
using netModel.Attachment;
using netCore.netMap;
using netCore.Geo;
using Obledex.Phoenix.Localization;
using netModel.netHole.EnumFlags;
using netDxf.Entities;
using netToolLib;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Static helper with no fields; every method works only on its arguments and the objects it
    /// creates.
    /// </summary>
    public class ParamToDoorLock
    {
        /// <summary>
        /// Builds one lock and returns it as the only element of a list. When lockOld is given, its
        /// ids are carried over by list index, so rebuilt parts keep the old identities.
        /// paramStation is only used to decide whether each sub hole keeps a second (down) id. The
        /// panel needs at least one vertex, because Min/Max over an empty sequence throws.
        /// </summary>
        public static List<CBaseDoorLock> GetDoorLockFromParam(CBasePanel panel, CDoorLockParam doorLock, CBaseDoorLock lockOld = null, Model.GlobalProcessParamUtil paramStation = null)
        {
            // Bounding box of the panel outline. Every position below is an offset from one of
            // these four edges, so panels whose outline does not start at the origin are placed
            // correctly.
            double panelMinX = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.X);
            double panelMaxX = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.X);
            double panelMinY = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.Y);
            _ = panel.Width;
            _ = panel.Length;
            double panelThickness = panel.Thickness;
            // All id write-backs below go to the object DeepCopy returns, which ends up as
            // lockObj.ParamObj and as ParamSourceObj of every child. This method does not write to
            // the doorLock argument.
            CDoorLockParam doorLockParam = ObjectHelper.DeepCopy(doorLock);
            CBaseDoorLock lockObj = new CBaseDoorLock();
            // Id priority for the lock is the old lock's id first, then the MachineId saved in the
            // parameters. If neither applies, the lock keeps whatever id a new CBaseDoorLock
            // starts with.
            if (lockOld != null)
            {
                lockObj.GuIdCode = lockOld.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(doorLockParam.MachineId))
            {
                lockObj.GuIdCode = doorLockParam.MachineId;
            }
            // The id is stored back even when it came from lockOld, so MachineId always matches
            // the lock's final id.
            doorLockParam.MachineId = lockObj.GuIdCode;
            // The lock is its own parent and main parent, and every child built below points at
            // this same id for both links.
            lockObj.ParentMainGuIdCode = lockObj.GuIdCode;
            lockObj.ParentGuIdCode = lockObj.GuIdCode;
            // The same parameters produce both slots; isinner switches to the Inside* sizes and
            // shifts the inner slot along the outer one.
            CBaseSlot slotOut = GetSideSlotFromDoorLockParam(doorLockParam, "", panel);
            CBaseSlot slotIn = GetSideSlotFromDoorLockParam(doorLockParam, "", panel, isinner: true);
            slotOut.ParentGuIdCode = lockObj.GuIdCode;
            slotOut.ParentMainGuIdCode = lockObj.GuIdCode;
            slotOut.MachineStyle = MachineStyleEnum.DoorLockSlotOutSide;
            // BindParentCamObj together with the MacroBase source type ties the slot to this lock;
            // every child below gets the same pair.
            slotOut.BindParentCamObj = true;
            slotOut.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
            // ParamSourceObj is set to the shared parameter object for every child. For the outer
            // slot this replaces the DeepCopy result that GetSideSlotFromDoorLockParam assigned.
            slotOut.ParamSourceObj = doorLockParam;
            slotOut.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
            // IsProcess false maps to NOMachin and true maps to None; the same mapping is repeated
            // for every child and for the lock itself.
            slotOut.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
            slotOut.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
            // Settings are looked up by machine style, tool number and the lock-wide
            // SettingGuIdCode. GetAdvanceSettingList emits rows with the same keys, so the style
            // set on the line above must match the style used there.
            slotOut.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, slotOut.MachineStyle, slotOut.ToolNo, doorLockParam.SettingGuIdCode);
            // Only the outer slot also receives the whole settings list for the lock's
            // SettingGuIdCode; the inner slot gets just the single bound entry.
            slotOut.AdvanceSettingList = ParamCommonHelper.GetListAdvanceSettingToObj(doorLockParam.AdvanceSettings, doorLockParam.SettingGuIdCode);
            slotOut.IsClearAnglePrior = doorLockParam.IsClearAnglePrior;
            // lockObj.ToolsList collects only the main slot tool and the clear-edge tool, each
            // once. Tools of the label, holes and other sub parts are collected on
            // slotOut.ToolsList instead.
            if (!string.IsNullOrEmpty(doorLockParam.ToolNo) && !lockObj.ToolsList.Contains(doorLockParam.ToolNo))
            {
                lockObj.ToolsList.Add(doorLockParam.ToolNo);
            }
            if (!string.IsNullOrEmpty(doorLockParam.ToolNoClearEdge) && !lockObj.ToolsList.Contains(doorLockParam.ToolNoClearEdge))
            {
                lockObj.ToolsList.Add(doorLockParam.ToolNoClearEdge);
            }
            slotIn.ParentGuIdCode = lockObj.GuIdCode;
            slotIn.ParentMainGuIdCode = lockObj.GuIdCode;
            slotIn.MachineStyle = MachineStyleEnum.DoorLockSlotInSide;
            slotIn.BindParentCamObj = true;
            slotIn.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
            slotIn.ParamSourceObj = doorLockParam;
            slotIn.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
            slotIn.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
            slotIn.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
            slotIn.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, slotIn.MachineStyle, slotIn.ToolNo, doorLockParam.SettingGuIdCode);
            // Only when InnerFirst equals 2 and the inner slot is deeper than the outer one does
            // the inner slot get HasCutDepth set to the outer depth. For example, outer 12 and
            // inner 20 give HasCutDepth 12, while an inner depth of 10 leaves it untouched.
            if (doorLockParam.InnerFirst == 2 && slotIn.Depth > slotOut.Depth)
            {
                slotIn.HasCutDepth = slotOut.Depth;
            }
            // Slot ids follow the same priority as the lock id: the old lock's slot first, then
            // the saved OutMachineId or InsideMachineId, otherwise the slot's own id.
            if (lockOld != null && lockOld.LockOutSlot != null)
            {
                slotOut.GuIdCode = lockOld.LockOutSlot.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(doorLockParam.OutMachineId))
            {
                slotOut.GuIdCode = doorLockParam.OutMachineId;
            }
            // Written back unconditionally, so OutMachineId always equals the outer slot's final
            // id; the same holds for InsideMachineId below.
            doorLockParam.OutMachineId = slotOut.GuIdCode;
            if (lockOld != null && lockOld.LockInsideSlot != null)
            {
                slotIn.GuIdCode = lockOld.LockInsideSlot.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(doorLockParam.InsideMachineId))
            {
                slotIn.GuIdCode = doorLockParam.InsideMachineId;
            }
            doorLockParam.InsideMachineId = slotIn.GuIdCode;
            // Both slots are attached to the lock only after their ids have settled.
            lockObj.LockOutSlot = slotOut;
            lockObj.LockInsideSlot = slotIn;
            // The label is built as a special slot when LabelHoleShapeType is 1 and as a plain
            // slot for any other value. Each branch clears and refills only its own list, so that
            // list holds exactly one label afterwards.
            if (doorLockParam.LabelHoleEnable)
            {
                if (doorLockParam.LabelHoleShapeType == 1)
                {
                    netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot labelOld = null;
                    // Only the first old label special slot is used. It is passed to the
                    // special-slot builder (null when absent) and also supplies the id further
                    // down.
                    if (lockOld != null && lockOld.SideLabelSpecialSlot != null && lockOld.SideLabelSpecialSlot.Count > 0)
                    {
                        labelOld = lockOld.SideLabelSpecialSlot[0];
                    }
                    netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot labelSpecialSlot = ParamToSpecialSlot.GetSpecialSlotFromLockParamForLabel(doorLockParam, panel, labelOld);
                    labelSpecialSlot.ParentGuIdCode = lockObj.GuIdCode;
                    labelSpecialSlot.ParentMainGuIdCode = lockObj.GuIdCode;
                    labelSpecialSlot.MachineStyle = MachineStyleEnum.DoorLockSlotLabel;
                    labelSpecialSlot.BindParentCamObj = true;
                    labelSpecialSlot.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    labelSpecialSlot.ParamSourceObj = doorLockParam;
                    labelSpecialSlot.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
                    labelSpecialSlot.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
                    // The label tool is added to the outer slot's collected tool list, not to the
                    // lock's, and only if not already present.
                    if (!string.IsNullOrEmpty(doorLockParam.LabelHoleToolNumber) && !slotOut.ToolsList.Contains(doorLockParam.LabelHoleToolNumber))
                    {
                        slotOut.ToolsList.Add(doorLockParam.LabelHoleToolNumber);
                    }
                    if (lockOld != null && lockOld.SideLabelSpecialSlot != null && lockOld.SideLabelSpecialSlot.Count > 0)
                    {
                        labelSpecialSlot.GuIdCode = lockOld.SideLabelSpecialSlot[0].GuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(doorLockParam.LabelHoleMachineId))
                    {
                        labelSpecialSlot.GuIdCode = doorLockParam.LabelHoleMachineId;
                    }
                    // Label settings are keyed by DoorLockSlotLabel and the lock-wide
                    // SettingGuIdCode, the same pair as the label row in GetAdvanceSettingList.
                    labelSpecialSlot.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    labelSpecialSlot.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, labelSpecialSlot.MachineStyle, labelSpecialSlot.ToolNo, doorLockParam.SettingGuIdCode);
                    doorLockParam.LabelHoleMachineId = labelSpecialSlot.GuIdCode;
                    // Clear followed by Add leaves exactly one label special slot on the lock.
                    lockObj.SideLabelSpecialSlot.Clear();
                    lockObj.SideLabelSpecialSlot.Add(labelSpecialSlot);
                }
                else
                {
                    // Plain-slot label, laid out along the same panel edge as the lock by
                    // GetLabelSlotFromDoorLockParam.
                    CBaseSlot slotLabel = GetLabelSlotFromDoorLockParam(doorLockParam, "", panel);
                    slotLabel.ParentGuIdCode = lockObj.GuIdCode;
                    slotLabel.ParentMainGuIdCode = lockObj.GuIdCode;
                    slotLabel.MachineStyle = MachineStyleEnum.DoorLockSlotLabel;
                    slotLabel.BindParentCamObj = true;
                    slotLabel.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    slotLabel.ParamSourceObj = doorLockParam;
                    slotLabel.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
                    slotLabel.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
                    if (!string.IsNullOrEmpty(doorLockParam.LabelHoleToolNumber) && !slotOut.ToolsList.Contains(doorLockParam.LabelHoleToolNumber))
                    {
                        slotOut.ToolsList.Add(doorLockParam.LabelHoleToolNumber);
                    }
                    // Id priority is the first old side label slot, then the saved
                    // LabelHoleMachineId; the result is written back to LabelHoleMachineId.
                    if (lockOld != null && lockOld.SideLabelSlot != null && lockOld.SideLabelSlot.Count > 0)
                    {
                        slotLabel.GuIdCode = lockOld.SideLabelSlot[0].GuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(doorLockParam.LabelHoleMachineId))
                    {
                        slotLabel.GuIdCode = doorLockParam.LabelHoleMachineId;
                    }
                    slotLabel.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    slotLabel.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, slotLabel.MachineStyle, slotLabel.ToolNo, doorLockParam.SettingGuIdCode);
                    doorLockParam.LabelHoleMachineId = slotLabel.GuIdCode;
                    lockObj.SideLabelSlot.Clear();
                    lockObj.SideLabelSlot.Add(slotLabel);
                }
            }
            // The lock keeps the same parameter object its children point to, so ids written into
            // the hole and slot items later in this method are also visible through ParamObj.
            lockObj.ParamObj = doorLockParam;
            lockObj.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
            // The lock takes the outer slot's plane, which GetSideSlotFromDoorLockParam sets from
            // Direction.
            lockObj.OperatePlane = slotOut.OperatePlane;
            // Holes go into a local list that is assigned once after the loop. The other sub parts
            // are added straight to the lock's own lists.
            List<CBaseHole> subHoleList = new List<CBaseHole>();
            // Items flagged UnProcessed are skipped entirely: they get no object and keep their
            // saved ids unchanged.
            if (doorLockParam.Holes != null && doorLockParam.Holes.Count > 0)
            {
                for (int i = 0; i < doorLockParam.Holes.Count; i++)
                {
                    CDoorLockHoleParam itemHole = doorLockParam.Holes[i];
                    if (itemHole.UnProcessed)
                    {
                        continue;
                    }
                    CBaseHole subHole = new CBaseHole();
                    subHole.MachineStyle = MachineStyleEnum.DoorLockSubHole;
                    // A hole on a Z face is placed by D1 measured inward from the lock's edge and
                    // D2 along that edge after DistanceOutXDown. Example: X 0..600, Y 0..400,
                    // ArrowFace PositiveX, Direction NegativeY, DistanceOutXDown 100, D2 20 and D1
                    // 30 give centre (120, 370).
                    if (itemHole.CurFace == OperatePlaneFlags.NegativeZ || itemHole.CurFace == OperatePlaneFlags.PositiveZ)
                    {
                        // Only the eight listed ArrowFace/Direction pairs set a centre; any other
                        // pair leaves CenterPoint as the new CBaseHole had it. The if/else-if
                        // chains are separate, but at most one branch can match a given pair.
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX && doorLockParam.Direction == OperatePlaneFlags.NegativeY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + doorLockParam.DistanceOutXDown + itemHole.DistanceD2, panelMaxY - itemHole.DistanceD1, 0);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX && doorLockParam.Direction == OperatePlaneFlags.PositiveY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + doorLockParam.DistanceOutXDown + itemHole.DistanceD2, panelMinY + itemHole.DistanceD1, 0);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX && doorLockParam.Direction == OperatePlaneFlags.NegativeY)
                        {
                            // A NegativeX arrow measures from maxX instead: maxX 600,
                            // DistanceOutXDown 100 and D2 20 give X 480.
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - doorLockParam.DistanceOutXDown - itemHole.DistanceD2, panelMaxY - itemHole.DistanceD1, 0);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX && doorLockParam.Direction == OperatePlaneFlags.PositiveY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - doorLockParam.DistanceOutXDown - itemHole.DistanceD2, panelMinY + itemHole.DistanceD1, 0);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY && doorLockParam.Direction == OperatePlaneFlags.PositiveX)
                        {
                            // For a Y arrow the axes swap roles: D1 comes off maxX or minX, and
                            // DistanceOutXDown plus D2 runs along Y.
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - itemHole.DistanceD1, panelMinY + doorLockParam.DistanceOutXDown + itemHole.DistanceD2, 0);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY && doorLockParam.Direction == OperatePlaneFlags.NegativeX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + itemHole.DistanceD1, panelMinY + doorLockParam.DistanceOutXDown + itemHole.DistanceD2, 0);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY && doorLockParam.Direction == OperatePlaneFlags.PositiveX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - itemHole.DistanceD1, panelMaxY - doorLockParam.DistanceOutXDown - itemHole.DistanceD2, 0);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY && doorLockParam.Direction == OperatePlaneFlags.NegativeX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + itemHole.DistanceD1, panelMaxY - doorLockParam.DistanceOutXDown - itemHole.DistanceD2, 0);
                        }
                        // Z is the rounded absolute panel thickness for PositiveZ and 0 for
                        // NegativeZ; a thickness of 18.0004 gives 18.
                        subHole.CenterPoint.Z = ((itemHole.CurFace == OperatePlaneFlags.PositiveZ) ? Math.Round(Math.Abs(panel.Thickness), 3) : 0.0);
                        subHole.HoleType = netHoleModel.HoleTypeFlags.Cylinder;
                    }
                    else if (itemHole.CurFace == OperatePlaneFlags.NegativeX || itemHole.CurFace == OperatePlaneFlags.PositiveX || itemHole.CurFace == OperatePlaneFlags.NegativeY || itemHole.CurFace == OperatePlaneFlags.PositiveY)
                    {
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX && doorLockParam.Direction == OperatePlaneFlags.NegativeY)
                        {
                            // Example: minX 0, D2 40, maxY 400, thickness 18 and D1 6 give (40,
                            // 400, 12).
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + itemHole.DistanceD2, panelMaxY, panelThickness - itemHole.DistanceD1);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX && doorLockParam.Direction == OperatePlaneFlags.PositiveY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX + itemHole.DistanceD2, panelMinY, panelThickness - itemHole.DistanceD1);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX && doorLockParam.Direction == OperatePlaneFlags.NegativeY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - itemHole.DistanceD2, panelMaxY, panelThickness - itemHole.DistanceD1);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX && doorLockParam.Direction == OperatePlaneFlags.PositiveY)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX - itemHole.DistanceD2, panelMinY, panelThickness - itemHole.DistanceD1);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY && doorLockParam.Direction == OperatePlaneFlags.PositiveX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX, panelMinY + itemHole.DistanceD2, panelThickness - itemHole.DistanceD1);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY && doorLockParam.Direction == OperatePlaneFlags.NegativeX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX, panelMinY + itemHole.DistanceD2, panelThickness - itemHole.DistanceD1);
                        }
                        if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY && doorLockParam.Direction == OperatePlaneFlags.PositiveX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMaxX, panelMaxY - itemHole.DistanceD2, panelThickness - itemHole.DistanceD1);
                        }
                        else if (doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY && doorLockParam.Direction == OperatePlaneFlags.NegativeX)
                        {
                            subHole.CenterPoint = new netDxf.Vector3(panelMinX, panelMaxY - itemHole.DistanceD2, panelThickness - itemHole.DistanceD1);
                        }
                        // Side-face holes are typed ThroughHole and Z-face holes Cylinder. A
                        // CurFace that is neither leaves both CenterPoint and HoleType as
                        // constructed.
                        subHole.HoleType = netHoleModel.HoleTypeFlags.ThroughHole;
                    }
                    subHole.ParentGuIdCode = lockObj.GuIdCode;
                    subHole.ParentMainGuIdCode = lockObj.GuIdCode;
                    // The display index is the 1-based position in the parameter list. Skipped
                    // items are counted, so the indexes of built holes can have gaps.
                    subHole.SortShowIndex = i + 1;
                    subHole.BindParentCamObj = true;
                    subHole.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    subHole.ParamSourceObj = doorLockParam;
                    subHole.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
                    // Diameter is rounded to three decimals, so 8.00049 becomes 8.
                    subHole.Diameter = Math.Round(itemHole.Diameter, 3);
                    // A depth under 0.1 means full panel thickness: depth 0 on an 18 panel becomes
                    // 18, while depth 0.1 stays 0.1.
                    subHole.Depth = (itemHole.Depth < 0.1) ? panelThickness : itemHole.Depth;
                    // A hole's plane is its own CurFace, not the lock's Direction.
                    subHole.OperatePlane = itemHole.CurFace;
                    subHole.ToolNo = itemHole.ToolNo;
                    // The hole's tool goes on its own list and also, once, on the outer slot's
                    // collected list.
                    if (!string.IsNullOrEmpty(itemHole.ToolNo))
                    {
                        subHole.ToolsList.Add(itemHole.ToolNo);
                        if (!slotOut.ToolsList.Contains(itemHole.ToolNo))
                        {
                            slotOut.ToolsList.Add(itemHole.ToolNo);
                        }
                    }
                    // Old ids are matched by parameter index i, not by position in the old list of
                    // built holes. The down id always travels together with the main id.
                    if (lockOld != null && lockOld.SubHoleList != null && lockOld.SubHoleList.Count > i)
                    {
                        subHole.GuIdCode = lockOld.SubHoleList[i].GuIdCode;
                        subHole.GuIdCodeDown = lockOld.SubHoleList[i].GuIdCodeDown;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(itemHole.MachineId))
                        {
                            subHole.GuIdCode = itemHole.MachineId;
                        }
                        if (!string.IsNullOrEmpty(itemHole.MachineIdDown))
                        {
                            subHole.GuIdCodeDown = itemHole.MachineIdDown;
                        }
                    }
                    // Both ids are stored back before the split check, which may still overwrite
                    // the down id.
                    itemHole.MachineId = subHole.GuIdCode;
                    itemHole.MachineIdDown = subHole.GuIdCodeDown;
                    // With a station given, the down id exists only when the hole needs splitting.
                    // A missing down id is then created as a 32-digit hex GUID ("N" format), and a
                    // hole that needs no split loses it. Without a station, the down id stays as
                    // restored.
                    if (paramStation != null)
                    {
                        var needSplit = CHoleUtil.NeedSplitHoleForDoor(subHole, panel, paramStation);
                        if (needSplit)
                        {
                            if (string.IsNullOrEmpty(itemHole.MachineIdDown))
                            {
                                itemHole.MachineIdDown = Guid.NewGuid().ToString("N");
                                subHole.GuIdCodeDown = itemHole.MachineIdDown;
                            }
                        }
                        else
                        {
                            // Clearing both the parameter and the hole keeps the two down ids
                            // equal.
                            itemHole.MachineIdDown = "";
                            subHole.GuIdCodeDown = "";
                        }
                    }
                    // IsSetTool is true when the tool number starts with T in either case, such as
                    // "t5" or "T12".
                    subHole.IsSetTool = subHole.ToolNo.ToUpper().StartsWith("T");
                    subHole.ProcessStatus = (doorLockParam.IsProcess ? netHoleModel.ProcessFlags.None : netHoleModel.ProcessFlags.NOMachin);
                    subHole.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    // Per-hole settings are keyed by that hole's own SettingGuIdCode, matching the
                    // hole rows in GetAdvanceSettingList.
                    subHole.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, subHole.MachineStyle, subHole.ToolNo, doorLockParam.Holes[i].SettingGuIdCode);
                    // A hole for which GeoMapHelper.IsPtFInActualPlaneXY returns false is left out
                    // of the lock, even though its ids were already written back above.
                    if (netMap.GeoMapHelper.IsPtFInActualPlaneXY(panel, subHole.CenterPoint, subHole.OperatePlane))
                    {
                        subHoleList.Add(subHole);
                    }
                }
            }
            // Assigned even when empty, so the lock always has a hole list after this point.
            lockObj.SubHoleList = subHoleList;
            // Circle slots use the same skip rule, parent links and id priority as holes, with the
            // old slot matched by index j.
            if (doorLockParam.CircleSlots != null && doorLockParam.CircleSlots.Count > 0)
            {
                for (int j = 0; j < doorLockParam.CircleSlots.Count; j++)
                {
                    CDoorLockCircleSlotParam itemCircleSlot = doorLockParam.CircleSlots[j];
                    if (itemCircleSlot.UnProcessed)
                    {
                        continue;
                    }
                    // Geometry, depth, tool and Z come from GetCircleSlotFromSubParam; the loop
                    // adds only links, ids, tools and settings.
                    CBaseSlot subCircleSlot = GetCircleSlotFromSubParam(doorLockParam, itemCircleSlot, "", panel);
                    subCircleSlot.ParentGuIdCode = lockObj.GuIdCode;
                    subCircleSlot.ParentMainGuIdCode = lockObj.GuIdCode;
                    subCircleSlot.MachineStyle = MachineStyleEnum.DoorLockSubCircleSlot;
                    subCircleSlot.SortShowIndex = j + 1;
                    subCircleSlot.BindParentCamObj = true;
                    subCircleSlot.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    subCircleSlot.ParamSourceObj = doorLockParam;
                    subCircleSlot.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
                    if (!string.IsNullOrEmpty(itemCircleSlot.ToolNo) && !slotOut.ToolsList.Contains(itemCircleSlot.ToolNo))
                    {
                        slotOut.ToolsList.Add(itemCircleSlot.ToolNo);
                    }
                    if (lockOld != null && lockOld.SubCircleSlotList != null && lockOld.SubCircleSlotList.Count > j)
                    {
                        subCircleSlot.GuIdCode = lockOld.SubCircleSlotList[j].GuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(itemCircleSlot.MachineId))
                    {
                        subCircleSlot.GuIdCode = itemCircleSlot.MachineId;
                    }
                    // The write-back keeps MachineId equal to the slot's final id.
                    itemCircleSlot.MachineId = subCircleSlot.GuIdCode;
                    subCircleSlot.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    subCircleSlot.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, subCircleSlot.MachineStyle, subCircleSlot.ToolNo, doorLockParam.CircleSlots[j].SettingGuIdCode);

                    lockObj.SubCircleSlotList.Add(subCircleSlot);
                }
            }
            else
            {
                // An absent or empty list is replaced by an empty one, so later code can read
                // Count on ParamObj without a null check. KeyHoles and RectInnerSlots are handled
                // the same way below.
                doorLockParam.CircleSlots = new List<CDoorLockCircleSlotParam>();
            }
            if (doorLockParam.KeyHoles != null && doorLockParam.KeyHoles.Count > 0)
            {
                for (int k = 0; k < doorLockParam.KeyHoles.Count; k++)
                {
                    CDoorLockKeyHoleParam itemKeyHole = doorLockParam.KeyHoles[k];
                    if (itemKeyHole.UnProcessed)
                    {
                        continue;
                    }
                    CBaseDoorKeyHole keyHoleOld = null;
                    CBaseDoorKeyHole subKeyHole = null;
                    // Key holes are built by ParamToDoorKeyHole: an old key hole at index k is
                    // edited, otherwise a new one is built with the lock passed along.
                    CDoorKeyHoleParam param = GetKeyHoleParamFromDoorLock(doorLockParam, itemKeyHole, panelThickness);
                    if (lockOld != null && lockOld.SubKeyHoleList != null && lockOld.SubKeyHoleList.Count > k)
                    {
                        keyHoleOld = lockOld.SubKeyHoleList[k];
                        subKeyHole = ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel, param, keyHoleOld);
                    }
                    else
                    {
                        subKeyHole = ParamToDoorKeyHole.GetDoorKeyHoleFromParam(panel, param, lockObj);
                    }
                    subKeyHole.ParentGuIdCode = lockObj.GuIdCode;
                    subKeyHole.ParentMainGuIdCode = lockObj.GuIdCode;
                    subKeyHole.MachineStyle = MachineStyleEnum.DoorLockSubKeyHole;
                    // Each key hole carries a companion object, DoorKeyHoleM, which gets its own
                    // style, index, id and settings here; its ParentGuIdCode is not set in this
                    // method.
                    subKeyHole.DoorKeyHoleM.ParentMainGuIdCode = lockObj.GuIdCode;
                    subKeyHole.DoorKeyHoleM.MachineStyle = MachineStyleEnum.DoorLockSubKeyHoleM;
                    subKeyHole.SortShowIndex = k + 1;
                    subKeyHole.DoorKeyHoleM.SortShowIndex = k + 1;
                    subKeyHole.BindParentCamObj = true;
                    subKeyHole.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    subKeyHole.ParamSourceObj = doorLockParam;
                    if (!string.IsNullOrEmpty(itemKeyHole.ToolNo) && !slotOut.ToolsList.Contains(itemKeyHole.ToolNo))
                    {
                        slotOut.ToolsList.Add(itemKeyHole.ToolNo);
                    }
                    subKeyHole.ForwardOrBackwardMilling = doorLockParam.ForwardOrBackwardMilling;
                    // Unlike the other parts, a saved MachineId here overrides whatever id the
                    // edited old key hole produced. The same order applies to MillingMachineId on
                    // DoorKeyHoleM.
                    if (!string.IsNullOrEmpty(itemKeyHole.MachineId))
                    {
                        subKeyHole.GuIdCode = itemKeyHole.MachineId;
                    }
                    itemKeyHole.MachineId = subKeyHole.GuIdCode;
                    if (!string.IsNullOrEmpty(itemKeyHole.MillingMachineId))
                    {
                        subKeyHole.DoorKeyHoleM.GuIdCode = itemKeyHole.MillingMachineId;
                    }
                    itemKeyHole.MillingMachineId = subKeyHole.DoorKeyHoleM.GuIdCode;
                    subKeyHole.DoorKeyHoleM.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    // Settings are bound to the companion object using DoorLockSubKeyHoleM, which
                    // is also the style of the key-hole rows in GetAdvanceSettingList.
                    subKeyHole.DoorKeyHoleM.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, subKeyHole.DoorKeyHoleM.MachineStyle, subKeyHole.DoorKeyHoleM.ToolNo, doorLockParam.KeyHoles[k].SettingGuIdCode);
                    lockObj.SubKeyHoleList.Add(subKeyHole);
                }
            }
            else
            {
                doorLockParam.KeyHoles = new List<CDoorLockKeyHoleParam>();
            }
            // Rectangular inner slots are built through the generic slot builder, and an item may
            // add a second tool for its inner slot.
            if (doorLockParam.RectInnerSlots != null && doorLockParam.RectInnerSlots.Count > 0)
            {
                for (int l = 0; l < doorLockParam.RectInnerSlots.Count; l++)
                {
                    CDoorLockCircleSlotParam itemSlot = doorLockParam.RectInnerSlots[l];
                    if (itemSlot.UnProcessed)
                    {
                        continue;
                    }
                    CBaseSlot subRectInnerSlot = GetRectInnerSlotFromSubParam(doorLockParam, itemSlot, panel);
                    subRectInnerSlot.ParentGuIdCode = lockObj.GuIdCode;
                    subRectInnerSlot.ParentMainGuIdCode = lockObj.GuIdCode;
                    subRectInnerSlot.MachineStyle = MachineStyleEnum.DoorLockSubRectInnerSlot;
                    subRectInnerSlot.SortShowIndex = l + 1;
                    subRectInnerSlot.BindParentCamObj = true;
                    subRectInnerSlot.ParentSourceType = netModel.netG.CamObjectType.MacroBase;
                    subRectInnerSlot.ParamSourceObj = doorLockParam;
                    subRectInnerSlot.DustCoverDisabled = lockObj.DustCoverDisabled;
                    // Both the slot tool and the inner-slot tool are collected on the outer slot's
                    // list, each once.
                    if (!string.IsNullOrEmpty(itemSlot.ToolNo) && !slotOut.ToolsList.Contains(itemSlot.ToolNo))
                    {
                        slotOut.ToolsList.Add(itemSlot.ToolNo);
                    }
                    if (!string.IsNullOrEmpty(subRectInnerSlot.InnerSlotToolNo) && !slotOut.ToolsList.Contains(subRectInnerSlot.InnerSlotToolNo))
                    {
                        slotOut.ToolsList.Add(subRectInnerSlot.InnerSlotToolNo);
                    }
                    // The old slot's id is used only when it is non-empty; otherwise the saved
                    // MachineId applies.
                    if (lockOld != null && lockOld.SubRectInnerSlotList != null && lockOld.SubRectInnerSlotList.Count > l && !string.IsNullOrEmpty(lockOld.SubRectInnerSlotList[l].GuIdCode))
                    {
                        subRectInnerSlot.GuIdCode = lockOld.SubRectInnerSlotList[l].GuIdCode;
                    }
                    else if (!string.IsNullOrEmpty(itemSlot.MachineId))
                    {
                        subRectInnerSlot.GuIdCode = itemSlot.MachineId;
                    }
                    // The inner-slot id is restored for every slot with an inner tool. The
                    // parameters then get back whatever id the slot carries.
                    if (!string.IsNullOrEmpty(subRectInnerSlot.InnerSlotToolNo))
                    {
                        // Inner id priority is the old slot's parameter InnerSlotMachineId, then
                        // the item's own id, which GetRectInnerSlotFromSubParam may have just
                        // generated.
                        if (lockOld != null && lockOld.SubRectInnerSlotList != null && lockOld.SubRectInnerSlotList.Count > l && lockOld.SubRectInnerSlotList[l].ParamObj != null && !string.IsNullOrEmpty(lockOld.SubRectInnerSlotList[l].ParamObj.InnerSlotMachineId))
                        {
                            subRectInnerSlot.ParamObj.InnerSlotMachineId = lockOld.SubRectInnerSlotList[l].ParamObj.InnerSlotMachineId;
                        }
                        else if (!string.IsNullOrEmpty(itemSlot.InnerSlotMachineId))
                        {
                            subRectInnerSlot.ParamObj.InnerSlotMachineId = itemSlot.InnerSlotMachineId;
                        }
                    }
                    subRectInnerSlot.AdvanceSettingEnable = doorLockParam.AdvanceSettingEnable;
                    subRectInnerSlot.AdvanceSetting = ParamCommonHelper.BindAdvanceSettingToObj(doorLockParam.AdvanceSettings, subRectInnerSlot.MachineStyle, subRectInnerSlot.ToolNo, doorLockParam.RectInnerSlots[l].SettingGuIdCode);
                    // As with the outer slot, the full settings list for this item's
                    // SettingGuIdCode is attached next to the single bound entry.
                    subRectInnerSlot.AdvanceSettingList = ParamCommonHelper.GetListAdvanceSettingToObj(doorLockParam.AdvanceSettings, doorLockParam.RectInnerSlots[l].SettingGuIdCode);
                    // Both ids are written back after the restore steps, so the item holds the
                    // slot's final id and the inner id now carried by the slot's ParamObj.
                    itemSlot.MachineId = subRectInnerSlot.GuIdCode;
                    itemSlot.InnerSlotMachineId = subRectInnerSlot.ParamObj.InnerSlotMachineId;
                    lockObj.SubRectInnerSlotList.Add(subRectInnerSlot);
                }
            }
            else
            {
                doorLockParam.RectInnerSlots = new List<CDoorLockCircleSlotParam>();
            }
            // The returned list always holds exactly this one lock.
            return new List<CBaseDoorLock>
            {
                lockObj
            };
        }

        /// <summary>
        /// 获得密码锁孔
        /// </summary>
        /// <param name="lockParam"></param>
        /// <param name="itemSub"></param>
        /// <param name="panelThickness"></param>
        /// <returns></returns>
        public static CDoorKeyHoleParam GetKeyHoleParamFromDoorLock(CDoorLockParam lockParam, CDoorLockKeyHoleParam itemSub, double panelThickness)
        {
            // Turns a lock key-hole item into a standalone key-hole parameter: orientation comes
            // from the lock and sizes from the item. DistanceX = DistanceOutXDown + D2, so 100 +
            // 25 gives 125 on the same along-edge scale as the lock's holes. The ids are copied
            // across so the key-hole builder receives them.
            CDoorKeyHoleParam param = new CDoorKeyHoleParam();
            param.ArrowFace = lockParam.ArrowFace;
            param.Direction = lockParam.Direction;
            param.CurFace = itemSub.CurFace;
            param.CircleGreatDiameter = itemSub.DiameterBig;
            param.CircleSmallDiameter = itemSub.DiameterSmall;
            // Same depth rule as sub holes: under 0.1 becomes the panel thickness.
            param.Depth = ((itemSub.Depth < 0.1) ? panelThickness : itemSub.Depth);
            param.DistanceBetweenCircles = itemSub.LengthBetweenCenter;
            param.PlacementDirection = itemSub.PlacementDirection;
            param.IsProcess = lockParam.IsProcess;
            param.DistanceX = lockParam.DistanceOutXDown + itemSub.DistanceD2;
            param.DistanceY = itemSub.DistanceD1;
            param.ToolNo = itemSub.ToolNo;
            param.MachineId = itemSub.MachineId;
            param.MillingMachineId = itemSub.MillingMachineId;
            param.ForwardOrBackwardMilling = lockParam.ForwardOrBackwardMilling;
            return param;
        }

        /// <summary>
        /// 从门锁方孔参数中获得基槽
        /// </summary>
        /// <param name="doorLockParam"></param>
        /// <param name="guid"></param>
        /// <param name="panel"></param>
        /// <param name="isinner">是否内槽</param>
        /// <returns></returns>
        private static CBaseSlot GetSideSlotFromDoorLockParam(CDoorLockParam doorLockParam, string guid, CBasePanel panel, bool isinner = false)
        {
            // guid is applied only when non-empty. The callers in this class pass "", so the slot
            // keeps its constructed id until the caller restores one.
            CBaseSlot slot = new CBaseSlot();
            if (!string.IsNullOrEmpty(guid))
            {
                slot.GuIdCode = guid;
            }
            double panelMinX = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.X);
            double panelMaxX = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.X);
            double panelMinY = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.Y);

            // Outer sizes are the default; for the inner slot the Inside* values replace them and
            // innerDistance shifts it along the edge.
            double depth = doorLockParam.OutDepth;
            double width = doorLockParam.OutWidth;
            double length = doorLockParam.OutLength;
            double lengthExt = doorLockParam.OutLengthExt;
            double radius = doorLockParam.OutRadius;
            double innerDistance = 0; //内槽距离外槽的设定距离

            if (isinner)
            {
                depth = doorLockParam.InsideDepth;
                width = doorLockParam.InsideWidth;
                length = doorLockParam.InsideLength;
                lengthExt = doorLockParam.InsideLengthExt;
                radius = doorLockParam.InsideRadius;
                // A non-symmetric inner slot uses InnerToOutDistance directly. Otherwise it is
                // centred within the outer length: OutLength 200 and InsideLength 160 give 20 at
                // each end.
                if (doorLockParam.IsNotSymmetry)
                {
                    innerDistance = doorLockParam.InnerToOutDistance;
                }
                else
                {
                    innerDistance = (doorLockParam.OutLength - doorLockParam.InsideLength) * 0.5;
                }
            }

            // The slot's plane is the lock's Direction; CurFace only chooses how Z is computed.
            slot.OperatePlane = doorLockParam.Direction;
            slot.IsZMiddle = doorLockParam.IsInMiddleZ;
            slot.ZReferenceFace = doorLockParam.ZReferenceFace;
            slot.Depth = depth;
            slot.Width = width;
            slot.ToolNo = doorLockParam.ToolNo;
            // Both slots carry the main ToolNo. Only the outer slot gets the clear-edge tool and
            // the DeepCopy result as ParamSourceObj.
            if (!string.IsNullOrEmpty(doorLockParam.ToolNo))
            {
                slot.ToolsList.Add(doorLockParam.ToolNo);
            }
            if (!isinner)
            {
                slot.ToolNoClearEdge = doorLockParam.ToolNoClearEdge;
                slot.ParamSourceObj = ObjectHelper.DeepCopy(doorLockParam);
                if (!string.IsNullOrEmpty(doorLockParam.ToolNoClearEdge) && !slot.ToolsList.Contains(doorLockParam.ToolNoClearEdge))
                {
                    slot.ToolsList.Add(doorLockParam.ToolNoClearEdge);
                }
            }
            // The corner radius is capped at half the width, and RoundRect always uses exactly
            // half. Width 16 with radius 10 becomes 8, and RoundRect with radius 3 also becomes 8.
            if (radius > width * 0.5)
            {
                radius = width * 0.5;
            }
            if (doorLockParam.LockShapeType == DoorLockShapeType.RoundRect)
            {
                radius = width * 0.5;
            }
            slot.CornerRadius = radius;
            // Z is the slot's centre line. Both slots use OutWidth here, so the inner slot shares
            // the outer slot's centre. OutDownDistanceZ 4 and OutWidth 10 give Z 9 for PositiveZ,
            // and 18 - 4 - 5 = 9 on an 18 panel for NegativeZ. Any other CurFace leaves Z
            // unchanged.
            switch (doorLockParam.CurFace)
            {
                case OperatePlaneFlags.PositiveZ:
                    slot.StartPoint.Z = doorLockParam.OutDownDistanceZ + doorLockParam.OutWidth / 2.0;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.NegativeZ:
                    {
                        double centerZ = panel.Thickness - doorLockParam.OutDownDistanceZ - doorLockParam.OutWidth * 0.5;
                        slot.StartPoint.Z = centerZ;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                    }
            }
            // The slot runs along the lock's edge, pinned to the box: PositiveY uses minY,
            // NegativeY maxY, NegativeX minX and PositiveX maxX. Example for PositiveY/PositiveX
            // with minX 0, DistanceOutXDown 100, length 200 and lengthExt 5: X runs from 95 to
            // 305. An inner slot of length 160, ext 0 and innerDistance 20 runs from 120 to 280.
            // Unlisted pairs leave the points unchanged.
            if (doorLockParam.Direction == OperatePlaneFlags.PositiveY && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                // A NegativeX arrow measures from maxX, so with maxX 600 and the same values the
                // slot runs from 505 down to 295.
                slot.StartPoint.X = panelMaxX - doorLockParam.DistanceOutXDown + lengthExt - innerDistance;
                slot.EndPoint.X = panelMaxX - doorLockParam.DistanceOutXDown - length - lengthExt - innerDistance;
                slot.StartPoint.Y = panelMinY;
                slot.EndPoint.Y = panelMinY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveY && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                slot.StartPoint.X = panelMinX + doorLockParam.DistanceOutXDown - lengthExt + innerDistance;
                slot.EndPoint.X = panelMinX + doorLockParam.DistanceOutXDown + length + lengthExt + innerDistance;
                slot.StartPoint.Y = panelMinY;
                slot.EndPoint.Y = panelMinY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeY && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                slot.StartPoint.X = panelMaxX - doorLockParam.DistanceOutXDown + lengthExt - innerDistance;
                slot.EndPoint.X = panelMaxX - doorLockParam.DistanceOutXDown - length - lengthExt - innerDistance;
                slot.StartPoint.Y = panelMaxY;
                slot.EndPoint.Y = panelMaxY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeY && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                slot.StartPoint.X = panelMinX + doorLockParam.DistanceOutXDown - lengthExt + innerDistance;
                slot.EndPoint.X = panelMinX + doorLockParam.DistanceOutXDown + length + lengthExt + innerDistance;
                slot.StartPoint.Y = panelMaxY;
                slot.EndPoint.Y = panelMaxY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeX && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                // On X-direction edges X is pinned, and the same offsets run along Y from maxY or
                // minY.
                slot.StartPoint.X = panelMinX;
                slot.EndPoint.X = panelMinX;
                slot.StartPoint.Y = panelMaxY - doorLockParam.DistanceOutXDown + lengthExt - innerDistance;
                slot.EndPoint.Y = panelMaxY - doorLockParam.DistanceOutXDown - length - lengthExt - innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeX && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                slot.StartPoint.X = panelMinX;
                slot.EndPoint.X = panelMinX;
                slot.StartPoint.Y = panelMinY + doorLockParam.DistanceOutXDown - lengthExt + innerDistance;
                slot.EndPoint.Y = panelMinY + doorLockParam.DistanceOutXDown + length + lengthExt + innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveX && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                slot.StartPoint.X = panelMaxX;
                slot.EndPoint.X = panelMaxX;
                slot.StartPoint.Y = panelMaxY - doorLockParam.DistanceOutXDown + lengthExt - innerDistance;
                slot.EndPoint.Y = panelMaxY - doorLockParam.DistanceOutXDown - length - lengthExt - innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveX && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                slot.StartPoint.X = panelMaxX;
                slot.EndPoint.X = panelMaxX;
                slot.StartPoint.Y = panelMinY + doorLockParam.DistanceOutXDown - lengthExt + innerDistance;
                slot.EndPoint.Y = panelMinY + doorLockParam.DistanceOutXDown + length + lengthExt + innerDistance;
            }
            // SlotType follows Direction alone: X directions give SlotLeftRight and Y directions
            // give SlotUpDown.
            if (doorLockParam.Direction == OperatePlaneFlags.PositiveX || doorLockParam.Direction == OperatePlaneFlags.NegativeX)
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotLeftRight;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveY || doorLockParam.Direction == OperatePlaneFlags.NegativeY)
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotUpDown;
            }
            // Outline points and corner vertices are built from the finished plane, type, end
            // points, width and corner radius, so this step must come after all of them are set.
            slot.Points.Clear();
            slot.Points = Geo.CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            List<LwPolylineVertex> cornerVertexesFromParam = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            slot.Vertexes.AddRange(cornerVertexesFromParam);
            // Only false is acted on here; the caller sets ProcessStatus again from IsProcess in
            // both cases.
            if (!doorLockParam.IsProcess)
            {
                slot.ProcessStatus = netHoleModel.ProcessFlags.NOMachin;
            }
            return slot;
        }

        /// <summary>
        /// 从门锁参数构造标签槽
        /// </summary>
        /// <param name="doorLockParam"></param>
        /// <param name="guid"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static CBaseSlot GetLabelSlotFromDoorLockParam(CDoorLockParam doorLockParam, string guid, CBasePanel panel)
        {
            // Same layout as the side slot but with the LabelHole* sizes. There is no length
            // extension, and the corner radius is used as given, without the half-width cap.
            CBaseSlot slot = new CBaseSlot();
            if (!string.IsNullOrEmpty(guid))
            {
                slot.GuIdCode = guid;
            }
            double panelMinX = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.X);
            double panelMaxX = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.X);
            double panelMinY = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.Y);

            double length = doorLockParam.LabelHoleLength;
            double distanceXDown = doorLockParam.LabelHoleDistanceXDown;
            double distanceZDown = doorLockParam.LabelHoleOutDownDistanceZ;
            // innerDistance stays 0, so the label starts exactly at LabelHoleDistanceXDown from
            // the edge.
            double innerDistance = 0; //内槽距离外槽的设定距离

            slot.OperatePlane = doorLockParam.Direction;
            // The label uses its own middle flag but the lock's ZReferenceFace.
            slot.IsZMiddle = doorLockParam.IsLabelHoleMiddle;
            slot.ZReferenceFace = doorLockParam.ZReferenceFace;
            slot.Depth = doorLockParam.LabelHoleDepth;
            slot.Width = doorLockParam.LabelHoleWidth;
            slot.ToolNo = doorLockParam.LabelHoleToolNumber;
            if (!string.IsNullOrEmpty(doorLockParam.LabelHoleToolNumber))
            {
                slot.ToolsList.Add(doorLockParam.LabelHoleToolNumber);
            }

            slot.CornerRadius = doorLockParam.LabelHoleRadius;
            // The Z centre uses LabelHoleOutDownDistanceZ and the label width: distance 3 and
            // width 6 give 6 for PositiveZ, and 18 - 3 - 3 = 12 on an 18 panel for NegativeZ.
            switch (doorLockParam.CurFace)
            {
                case OperatePlaneFlags.PositiveZ:
                    slot.StartPoint.Z = distanceZDown + slot.Width / 2.0;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.NegativeZ:
                    {
                        double centerZ = panel.Thickness - distanceZDown - slot.Width * 0.5;
                        slot.StartPoint.Z = centerZ;
                        slot.EndPoint.Z = slot.StartPoint.Z;
                        break;
                    }
            }
            // For PositiveY/PositiveX with minX 0, LabelHoleDistanceXDown 40 and length 50, the
            // label runs from X 40 to 90 along edge minY.
            if (doorLockParam.Direction == OperatePlaneFlags.PositiveY && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                slot.StartPoint.X = panelMaxX - distanceXDown - innerDistance;
                slot.EndPoint.X = panelMaxX - distanceXDown - length - innerDistance;
                slot.StartPoint.Y = panelMinY;
                slot.EndPoint.Y = panelMinY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveY && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                slot.StartPoint.X = panelMinX + distanceXDown + innerDistance;
                slot.EndPoint.X = panelMinX + distanceXDown + length + innerDistance;
                slot.StartPoint.Y = panelMinY;
                slot.EndPoint.Y = panelMinY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeY && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                slot.StartPoint.X = panelMaxX - distanceXDown - innerDistance;
                slot.EndPoint.X = panelMaxX - distanceXDown - length - innerDistance;
                slot.StartPoint.Y = panelMaxY;
                slot.EndPoint.Y = panelMaxY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeY && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                slot.StartPoint.X = panelMinX + distanceXDown + innerDistance;
                slot.EndPoint.X = panelMinX + distanceXDown + length + innerDistance;
                slot.StartPoint.Y = panelMaxY;
                slot.EndPoint.Y = panelMaxY;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeX && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                slot.StartPoint.X = panelMinX;
                slot.EndPoint.X = panelMinX;
                slot.StartPoint.Y = panelMaxY - distanceXDown - innerDistance;
                slot.EndPoint.Y = panelMaxY - distanceXDown - length - innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.NegativeX && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                slot.StartPoint.X = panelMinX;
                slot.EndPoint.X = panelMinX;
                slot.StartPoint.Y = panelMinY + distanceXDown + innerDistance;
                slot.EndPoint.Y = panelMinY + distanceXDown + length + innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveX && doorLockParam.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                slot.StartPoint.X = panelMaxX;
                slot.EndPoint.X = panelMaxX;
                slot.StartPoint.Y = panelMaxY - distanceXDown - innerDistance;
                slot.EndPoint.Y = panelMaxY - distanceXDown - length - innerDistance;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveX && doorLockParam.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                slot.StartPoint.X = panelMaxX;
                slot.EndPoint.X = panelMaxX;
                slot.StartPoint.Y = panelMinY + distanceXDown + innerDistance;
                slot.EndPoint.Y = panelMinY + distanceXDown + length + innerDistance;
            }
            if (doorLockParam.Direction == OperatePlaneFlags.PositiveX || doorLockParam.Direction == OperatePlaneFlags.NegativeX)
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotLeftRight;
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.PositiveY || doorLockParam.Direction == OperatePlaneFlags.NegativeY)
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotUpDown;
            }
            slot.Points.Clear();
            slot.Points = Geo.CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            List<LwPolylineVertex> cornerVertexesFromParam = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            slot.Vertexes.AddRange(cornerVertexesFromParam);
            if (!doorLockParam.IsProcess)
            {
                slot.ProcessStatus = netHoleModel.ProcessFlags.NOMachin;
            }
            return slot;
        }

        /// <summary>
        /// 从门锁参数构造圆槽
        /// </summary>
        /// <param name="param"></param>
        /// <param name="slotParam"></param>
        /// <param name="guid"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static CBaseSlot GetCircleSlotFromSubParam(CDoorLockParam param, CDoorLockCircleSlotParam slotParam, string guid, CBasePanel panel)
        {
            // Builds a racetrack slot: D1 sets the distance in from the lock's edge and D2 the
            // position along it, and the slot may then be turned in 90-degree steps about a pivot
            // point.
            CBaseSlot slot = new CBaseSlot();
            if (!string.IsNullOrEmpty(guid))
            {
                slot.GuIdCode = guid;
            }
            double panelMinX = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.X);
            double panelMaxX = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.X);
            double panelMinY = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.Y);
            double panelThickness = panel.Thickness;

            double diameter = slotParam.Diameter;
            // The span between end points is the centre distance plus one diameter. Diameter 10
            // and LengthBetweenCenter 20 give radius 5 and a span of 30.
            double lengthBetweenCenter = slotParam.LengthBetweenCenter + slotParam.Diameter;
            double radius = diameter * 0.5;
            slot.OperatePlane = slotParam.CurFace;
            // Same depth rule as holes: under 0.1 becomes the full panel thickness.
            slot.Depth = ((slotParam.Depth < 0.1) ? panelThickness : slotParam.Depth);
            slot.Width = diameter;
            slot.ToolNo = slotParam.ToolNo;
            if (!string.IsNullOrEmpty(slotParam.ToolNo))
            {
                slot.ToolsList.Add(slotParam.ToolNo);
            }
            slot.CornerRadius = radius;
            // The slot sits on its face: panel thickness for PositiveZ and 0 for NegativeZ. Other
            // faces leave Z as constructed.
            switch (slot.OperatePlane)
            {
                case OperatePlaneFlags.PositiveZ:
                    slot.StartPoint.Z = panelThickness;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.NegativeZ:
                    slot.StartPoint.Z = 0.0;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
            }
            // length = DistanceOutXDown + D2 - radius, so 100, 15 and radius 5 give 110. For
            // PositiveY/PositiveX with minX 0, the start is at X 110, the end at X 140 and the
            // pivot at X 115, all at Y = minY + D1.
            double length = param.DistanceOutXDown + slotParam.DistanceD2 - radius;
            double width = slotParam.DistanceD1;
            netDxf.Vector2 startPoint = default(netDxf.Vector2);
            netDxf.Vector2 endPoint = default(netDxf.Vector2);
            netDxf.Vector2 middlePoint = default(netDxf.Vector2);
            // The eight pairs match those of the side slot; any other pair leaves all three points
            // at (0,0).
            if (param.Direction == OperatePlaneFlags.PositiveY && param.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                // A NegativeX arrow runs toward smaller X: maxX 600, length 110 and span 30 give
                // 490 to 460, with the pivot at 485.
                startPoint.X = (panelMaxX - length);
                endPoint.X = (panelMaxX - length - lengthBetweenCenter);
                startPoint.Y = (panelMinY + width);
                endPoint.Y = (panelMinY + width);
                middlePoint.X = panelMaxX - length - radius;
                middlePoint.Y = panelMinY + width;
            }
            else if (param.Direction == OperatePlaneFlags.PositiveY && param.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                startPoint.X = (panelMinX + length);
                endPoint.X = (panelMinX + length + lengthBetweenCenter);
                startPoint.Y = (panelMinY + width);
                endPoint.Y = (panelMinY + width);
                middlePoint.X = panelMinX + length + radius;
                middlePoint.Y = panelMinY + width;
            }
            else if (param.Direction == OperatePlaneFlags.NegativeY && param.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                startPoint.X = (panelMaxX - length);
                endPoint.X = (panelMaxX - length - lengthBetweenCenter);
                startPoint.Y = (panelMaxY - width);
                endPoint.Y = (panelMaxY - width);
                middlePoint.X = panelMaxX - length - radius;
                middlePoint.Y = panelMaxY - width;
            }
            else if (param.Direction == OperatePlaneFlags.NegativeY && param.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                startPoint.X = (panelMinX + length);
                endPoint.X = (panelMinX + length + lengthBetweenCenter);
                startPoint.Y = (panelMaxY - width);
                endPoint.Y = (panelMaxY - width);
                middlePoint.X = panelMinX + length + radius;
                middlePoint.Y = panelMaxY - width;
            }
            else if (param.Direction == OperatePlaneFlags.NegativeX && param.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                // X-direction locks swap axes: D1 offsets X from the pinned edge and length runs
                // along Y.
                startPoint.X = (panelMinX + width);
                endPoint.X = (panelMinX + width);
                startPoint.Y = (panelMaxY - length);
                endPoint.Y = (panelMaxY - length - lengthBetweenCenter);
                middlePoint.X = panelMinX + width;
                middlePoint.Y = panelMaxY - length - radius;
            }
            else if (param.Direction == OperatePlaneFlags.NegativeX && param.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                startPoint.X = (panelMinX + width);
                endPoint.X = (panelMinX + width);
                startPoint.Y = (panelMinY + length);
                endPoint.Y = (panelMinY + length + lengthBetweenCenter);
                middlePoint.X = panelMinX + width;
                middlePoint.Y = panelMinY + length + radius;
            }
            else if (param.Direction == OperatePlaneFlags.PositiveX && param.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                startPoint.X = (panelMaxX - width);
                endPoint.X = (panelMaxX - width);
                startPoint.Y = (panelMaxY - length);
                endPoint.Y = (panelMaxY - length - lengthBetweenCenter);
                middlePoint.X = panelMaxX - width;
                middlePoint.Y = panelMaxY - length - radius;
            }
            else if (param.Direction == OperatePlaneFlags.PositiveX && param.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                startPoint.X = (panelMaxX - width);
                endPoint.X = (panelMaxX - width);
                startPoint.Y = (panelMinY + length);
                endPoint.Y = (panelMinY + length + lengthBetweenCenter);
                middlePoint.X = panelMaxX - width;
                middlePoint.Y = panelMinY + length + radius;
            }
            // PlacementDirection is made relative to the arrow face using offsets NegativeY 0,
            // PositiveX 1, PositiveY 2 and NegativeX 3, then placement = (PlacementDirection -
            // offset + 4) % 4. PlacementDirection 0 with a PositiveX arrow gives 3, so both ends
            // turn 270 degrees about the pivot. A result of 0, or a negative remainder, matches no
            // branch and leaves the points unturned.
            int arrowOffset = 0;
            int placement = slotParam.PlacementDirection;
            if (param.ArrowFace == OperatePlaneFlags.NegativeY)
            {
                arrowOffset = 0;
            }
            else if (param.ArrowFace == OperatePlaneFlags.PositiveX)
            {
                arrowOffset = 1;
            }
            else if (param.ArrowFace == OperatePlaneFlags.PositiveY)
            {
                arrowOffset = 2;
            }
            else if (param.ArrowFace == OperatePlaneFlags.NegativeX)
            {
                arrowOffset = 3;
            }
            placement = (placement - arrowOffset + 4) % 4;
            if (placement == 1)
            {
                startPoint = CommonHelper.RoteChangePoint(startPoint, middlePoint, 90.0);
                endPoint = CommonHelper.RoteChangePoint(endPoint, middlePoint, 90.0);
            }
            else if (placement == 2)
            {
                startPoint = CommonHelper.RoteChangePoint(startPoint, middlePoint, 180.0);
                endPoint = CommonHelper.RoteChangePoint(endPoint, middlePoint, 180.0);
            }
            else if (placement == 3)
            {
                startPoint = CommonHelper.RoteChangePoint(startPoint, middlePoint, 270.0);
                endPoint = CommonHelper.RoteChangePoint(endPoint, middlePoint, 270.0);
            }
            // Only X and Y are copied; Z was already set from the face.
            slot.StartPoint.X = startPoint.X;
            slot.StartPoint.Y = startPoint.Y;
            slot.EndPoint.X = endPoint.X;
            slot.EndPoint.Y = endPoint.Y;
            // Ends that are level in Y within 0.00005 give SlotUpDown, the same convention as
            // Y-direction side slots. A 90- or 270-degree turn makes X level instead and gives
            // SlotLeftRight.
            if (slot.EndPoint.Y > slot.StartPoint.Y - 0.00005 && slot.EndPoint.Y < slot.StartPoint.Y + 0.00005)
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotUpDown;
            }
            else
            {
                slot.SlotType = netHoleModel.SlotTypeFlags.SlotLeftRight;
            }

            slot.Points.Clear();
            slot.Points = Geo.CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            List<LwPolylineVertex> cornerVertexesFromParam = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            slot.Vertexes.AddRange(cornerVertexesFromParam);
            if (!param.IsProcess)
            {
                slot.ProcessStatus = netHoleModel.ProcessFlags.NOMachin;
            }
            return slot;
        }

        /// <summary>
        /// 从内部卡胶条槽参数构建获得内部卡胶条槽参数对象
        /// </summary>
        /// <param name="param">内部卡参数</param>
        /// <param name="slotParam">卡胶条槽参数</param>
        /// <param name="panel">当前板件</param>
        /// <returns>门锁内部卡槽槽对象</returns>
        private static CBaseSlot GetRectInnerSlotFromSubParam(CDoorLockParam param, CDoorLockCircleSlotParam slotParam, CBasePanel panel)
        {
            // Maps the item into a CSlotParam and lets ParamToSlot.GetSlotFromParam build the
            // slot, so the layout follows that builder's slot rules, with BuckleLenR and
            // BuckleLenL as the two end distances.
            CSlotParam p = new CSlotParam();
            p.ArrowFace = param.ArrowFace;
            p.Direction = param.Direction;
            p.CurFace = slotParam.CurFace;
            double panelMinX = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.X);
            double panelMaxX = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.X);
            double panelMinY = panel.Vertexes.Min((LwPolylineVertex o) => o.Position.Y);
            double panelMaxY = panel.Vertexes.Max((LwPolylineVertex o) => o.Position.Y);
            double depth = slotParam.Depth;
            double width = slotParam.Width;
            double length = slotParam.Length;
            double radius = slotParam.Radius;
            // BuckleLenR = DistanceOutXDown + D2 + InnerToOutDistance, and BuckleLenL is the rest
            // of the panel size along the edge. Y directions use panel.Length and X directions use
            // panel.Width: Length 800, BuckleLenR 130 and slot length 60 give 610.
            p.BuckleLenR = param.DistanceOutXDown + slotParam.DistanceD2 + param.InnerToOutDistance;
            if (p.Direction == OperatePlaneFlags.PositiveY || p.Direction == OperatePlaneFlags.NegativeY)
            {
                p.BuckleLenL = panel.Length - p.BuckleLenR - length;
            }
            else
            {
                p.BuckleLenL = panel.Width - p.BuckleLenR - length;
            }
            p.ChangeableFactor = ChangeableFactor.Length;
            p.Depth = depth;
            p.Face = p.CurFace;
            p.IsDistanceMiddle = false;
            p.IsObliqueFace = false;
            p.IsObliqueSlot = false;
            p.IsProcess = param.IsProcess;
            // IsVertical is true for a Z-face slot on a lock running in X, and for any slot on an
            // X face; every other case is false.
            if ((p.CurFace == OperatePlaneFlags.PositiveZ || p.CurFace == OperatePlaneFlags.NegativeZ) && (p.Direction == OperatePlaneFlags.PositiveX || p.Direction == OperatePlaneFlags.NegativeX) || p.CurFace == OperatePlaneFlags.PositiveX || p.CurFace == OperatePlaneFlags.NegativeX)
            {
                p.IsVertical = true;
            }
            else
            {
                p.IsVertical = false;
            }
            // The item's saved MachineId is passed in, and the caller then applies its own id
            // priority to the built slot.
            p.MachineId = slotParam.MachineId;
            p.ObliqueAngle = 0.0;
            p.ObliqueFace = OperatePlaneFlags.None;
            // Offset measures to the slot's centre line: D1 10 with width 8 gives 14.
            p.Offset = slotParam.DistanceD1 + width * 0.5;
            p.Radius = radius;
            p.SlotLen = length;
            p.ToolNum = slotParam.ToolNo;
            p.Width = width;
            // Inner-slot data is filled only when an inner tool is set and at least one of H1 or
            // H2 is positive. A missing inner id is generated here and stored on the item itself,
            // so the parameter list holds it even before the caller writes ids back.
            if (!string.IsNullOrEmpty(slotParam.InnerSlotToolsNo) && (slotParam.InnerSlotH1 > 0.0 || slotParam.InnerSlotH2 > 0.0))
            {
                if (string.IsNullOrEmpty(slotParam.InnerSlotMachineId))
                {
                    slotParam.InnerSlotMachineId = Guid.NewGuid().ToString("N");
                }
                p.InnerSlotMachineId = slotParam.InnerSlotMachineId;
                p.InnerToolNum = slotParam.InnerSlotToolsNo;
                p.InnerHeightEnd = slotParam.InnerSlotH2;
                p.InnerHeightStart = slotParam.InnerSlotH1;
                p.InnerLengthExt = slotParam.InnerSlotS2;
                p.InnerWidthExt = slotParam.InnerSlotS1;
            }
            p.ForwardOrBackwardMilling = param.ForwardOrBackwardMilling;
            bool slotFlag = true;
            // slotFlag is passed by ref as the builder requires; its value afterwards is not read.
            return ParamToSlot.GetSlotFromParam(p, null, panel, ref slotFlag);
        }

        /// <summary>
        /// 门锁卡槽获取内部槽
        /// </summary>
        /// <param name="baseSlot"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static CBaseSlot GetInnerSlotFromBaseSlot(CBaseSlot baseSlot, CBasePanel panel)
        {
            // Derives the inner slot from a built rectangular slot's parameters and returns null
            // when there is none (no inner tool, or neither height positive). The edits below act
            // on the object DeepCopy returns.
            CSlotParam p = ObjectHelper.DeepCopy(baseSlot.ParamObj);
            if (string.IsNullOrEmpty(p.InnerToolNum))
            {
                return null;
            }
            if (p.InnerHeightStart <= 0.0 && p.InnerHeightEnd <= 0.0)
            {
                return null;
            }
            // The inner slot is cut with the inner tool and carries the inner id.
            p.ToolNum = p.InnerToolNum;
            p.MachineId = p.InnerSlotMachineId;

            // The inner slot grows by InnerWidthExt on each side and by InnerLengthExt at each
            // end, and both end distances shrink by InnerLengthExt to keep it centred. Width 20
            // with ext 3 gives 26, length 60 with ext 5 gives 70, and BuckleLenR 130 and
            // BuckleLenL 610 become 125 and 605, still summing to 800.
            p.Width += p.InnerWidthExt * 2;
            p.SlotLen += p.InnerLengthExt * 2;
            p.BuckleLenL -= p.InnerLengthExt;
            p.BuckleLenR -= p.InnerLengthExt;
            bool slotFlag = true;
            CBaseSlot slot = ParamToSlot.GetSlotFromParam(p, null, panel, ref slotFlag);
            // The inner slot takes the base slot's parents, source and dust-cover flag, so it is
            // grouped with the same lock.
            slot.ParentMainGuIdCode = baseSlot.ParentMainGuIdCode;
            slot.ParentGuIdCode = baseSlot.ParentGuIdCode;
            slot.ParentSourceType = baseSlot.ParentSourceType;
            slot.ParamSourceObj = baseSlot.ParamSourceObj;
            slot.DustCoverDisabled = baseSlot.DustCoverDisabled;
            return slot;
        }

        /// <summary>
        /// 当前参数是否已经选择了刀具
        /// </summary>
        /// <param name="doorLock"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CBaseDoorLock doorLock)
        {
            // Checks the built lock: returns false at the first part with an empty tool number,
            // otherwise true. Empty part lists pass, and key holes are checked on their own ToolNo
            // rather than on the companion object.
            if (string.IsNullOrEmpty(doorLock.LockOutSlot.ToolNo))
            {
                return false;
            }
            if (string.IsNullOrEmpty(doorLock.LockInsideSlot.ToolNo))
            {
                return false;
            }
            if (doorLock.SubHoleList.Count > 0)
            {
                foreach (CBaseHole subHole in doorLock.SubHoleList)
                {
                    if (string.IsNullOrEmpty(subHole.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLock.SubKeyHoleList.Count > 0)
            {
                foreach (CBaseDoorKeyHole subKeyHole in doorLock.SubKeyHoleList)
                {
                    if (string.IsNullOrEmpty(subKeyHole.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLock.SubCircleSlotList.Count > 0)
            {
                foreach (CBaseSlot subCircleSlot in doorLock.SubCircleSlotList)
                {
                    if (string.IsNullOrEmpty(subCircleSlot.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLock.SubRectInnerSlotList.Count > 0)
            {
                foreach (CBaseSlot subRectInnerSlot in doorLock.SubRectInnerSlotList)
                {
                    if (string.IsNullOrEmpty(subRectInnerSlot.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLock.SideLabelSlot.Count > 0)
            {
                foreach (CBaseSlot slot in doorLock.SideLabelSlot)
                {
                    if (string.IsNullOrEmpty(slot.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLock.SideLabelSpecialSlot.Count > 0)
            {
                foreach (netModel.netHole.BasePanelHoleSlot.CBaseSpecialSlot specialSlot in doorLock.SideLabelSpecialSlot)
                {
                    if (string.IsNullOrEmpty(specialSlot.ToolNo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 当前参数是否已经选择了刀具
        /// </summary>
        /// <param name="doorLockParam"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CDoorLockParam doorLockParam)
        {
            // Checks the parameters instead. Unlike the object overload, it also sees items marked
            // UnProcessed, and it ignores the clear-edge and inner-slot tools; the label tool
            // counts only when the label is enabled.
            if (string.IsNullOrEmpty(doorLockParam.ToolNo))
            {
                return false;
            }
            if (doorLockParam.LabelHoleEnable && string.IsNullOrEmpty(doorLockParam.LabelHoleToolNumber))
            {
                return false;
            }
            // Holes must be non-null here, and KeyHoles, CircleSlots and RectInnerSlots must be as
            // well; GetDoorLockFromParam ensures this for the last three on the parameters it
            // builds from.
            if (doorLockParam.Holes.Count > 0)
            {
                foreach (CDoorLockHoleParam subParam in doorLockParam.Holes)
                {
                    if (string.IsNullOrEmpty(subParam.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLockParam.KeyHoles.Count > 0)
            {
                foreach (CDoorLockKeyHoleParam keyHoleParam in doorLockParam.KeyHoles)
                {
                    if (string.IsNullOrEmpty(keyHoleParam.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLockParam.CircleSlots.Count > 0)
            {
                foreach (CDoorLockCircleSlotParam circleSlotParam in doorLockParam.CircleSlots)
                {
                    if (string.IsNullOrEmpty(circleSlotParam.ToolNo))
                    {
                        return false;
                    }
                }
            }
            if (doorLockParam.RectInnerSlots.Count > 0)
            {
                foreach (CDoorLockCircleSlotParam item in doorLockParam.RectInnerSlots)
                {
                    if (string.IsNullOrEmpty(item.ToolNo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #region 加工设置项
        /// <summary>
        /// 门锁加工参数获取设置项
        /// </summary>
        /// <param name="doorParam"></param>
        /// <returns></returns>
        public static List<AdvanceSettingEntity> GetAdvanceSettings(CDoorLockParam doorParam)
        {
            // Builds fresh rows for the current parameters, then merges them with the saved
            // AdvanceSettings through MergeSettingAndAddSpeed.
            List<AdvanceSettingEntity> settingList = GetAdvanceSettingList(doorParam);
            return ParamCommonHelper.MergeSettingAndAddSpeed(settingList, doorParam.AdvanceSettings);
        }

        /// <summary>
        /// 门槽加工参数获取设置项
        /// </summary>
        /// <param name="doorParam"></param>
        /// <returns></returns>
        public static List<AdvanceSettingEntity> GetAdvanceSettingList(CDoorLockParam doorParam)
        {
            // Rows are added in a fixed order: outer slot, optional clear edge, inner slot,
            // optional label, then holes, key holes, circle slots, and two rows per rectangular
            // slot. Sort is the 1-based position in that order.
            List<AdvanceSettingEntity> listSetting = new List<AdvanceSettingEntity>();

            // The main rows share the lock's SettingGuIdCode. The inner slot row uses the same
            // ToolNo as the outer row, because both slots are built with doorParam.ToolNo.
            listSetting.Add(new AdvanceSettingEntity()
            {
                SettingGuIdCode = doorParam.SettingGuIdCode,
                MachineStyle = MachineStyleEnum.DoorLockSlotOutSide,
                ToolNo = doorParam.ToolNo
            });

            //清边
            if (!string.IsNullOrEmpty(doorParam.ToolNoClearEdge))
            {
                listSetting.Add(new AdvanceSettingEntity()
                {
                    SettingGuIdCode = doorParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.DoorLockClearEdge,
                    ToolNo = doorParam.ToolNoClearEdge
                });
            }

            listSetting.Add(new AdvanceSettingEntity()
            {
                SettingGuIdCode = doorParam.SettingGuIdCode,
                MachineStyle = MachineStyleEnum.DoorLockSlotInSide,
                ToolNo = doorParam.ToolNo
            });
            // The label row appears only when the label is enabled, matching the builder, which
            // creates a label only in that case.
            if (doorParam.LabelHoleEnable)
            {
                //标签孔
                listSetting.Add(new AdvanceSettingEntity()
                {
                    SettingGuIdCode = doorParam.SettingGuIdCode,
                    MachineStyle = MachineStyleEnum.DoorLockSlotLabel,
                    ToolNo = doorParam.LabelHoleToolNumber
                });
            }
            // Sub rows use each item's own SettingGuIdCode and a localized name plus a 1-based
            // index. UnProcessed items are included with that flag, so the indexes line up with
            // SortShowIndex on the built parts.
            if (doorParam.Holes != null && doorParam.Holes.Count > 0)
            {
                for (int i = 0; i < doorParam.Holes.Count; i++)
                {
                    listSetting.Add(new AdvanceSettingEntity()
                    {
                        SettingGuIdCode = doorParam.Holes[i].SettingGuIdCode,
                        ShowName = Localizer.LS("MatrixControl.UI.CircleHole", "圆孔") + (i + 1).ToString(),
                        MachineStyle = MachineStyleEnum.DoorLockSubHole,
                        ToolNo = doorParam.Holes[i].ToolNo,
                        UnProcessed = doorParam.Holes[i].UnProcessed
                    });
                }
            }
            // Key-hole rows are keyed by DoorLockSubKeyHoleM, the style GetDoorLockFromParam gives
            // the companion object, so these settings reach the companion rather than the key hole
            // itself.
            if (doorParam.KeyHoles != null && doorParam.KeyHoles.Count > 0)
            {
                for (int i = 0; i < doorParam.KeyHoles.Count; i++)
                {
                    listSetting.Add(new AdvanceSettingEntity()
                    {
                        SettingGuIdCode = doorParam.KeyHoles[i].SettingGuIdCode,
                        ShowName = Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔") + (i + 1).ToString(),
                        MachineStyle = MachineStyleEnum.DoorLockSubKeyHoleM,
                        ToolNo = doorParam.KeyHoles[i].ToolNo,
                        UnProcessed = doorParam.KeyHoles[i].UnProcessed

                    });
                }
            }
            if (doorParam.CircleSlots != null && doorParam.CircleSlots.Count > 0)
            {
                for (int i = 0; i < doorParam.CircleSlots.Count; i++)
                {
                    listSetting.Add(new AdvanceSettingEntity()
                    {
                        SettingGuIdCode = doorParam.CircleSlots[i].SettingGuIdCode,
                        ShowName = Localizer.LS("MatrixControl.UI.RunWayHole", "跑道孔") + (i + 1).ToString(),
                        MachineStyle = MachineStyleEnum.DoorLockSubCircleSlot,
                        ToolNo = doorParam.CircleSlots[i].ToolNo,
                        UnProcessed = doorParam.CircleSlots[i].UnProcessed
                    });
                }
            }
            if (doorParam.RectInnerSlots != null && doorParam.RectInnerSlots.Count > 0)
            {
                for (int i = 0; i < doorParam.RectInnerSlots.Count; i++)
                {
                    listSetting.Add(new AdvanceSettingEntity()
                    {
                        SettingGuIdCode = doorParam.RectInnerSlots[i].SettingGuIdCode,
                        ShowName = Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽") + (i + 1).ToString(),
                        MachineStyle = MachineStyleEnum.DoorLockSubRectInnerSlot,
                        ToolNo = doorParam.RectInnerSlots[i].ToolNo,
                        UnProcessed = doorParam.RectInnerSlots[i].UnProcessed
                    });
                    // A second row for the same item, keyed by DoorLockSubRectInnerSlotM and the
                    // inner tool. It is added even when InnerSlotToolsNo is empty.
                    listSetting.Add(new AdvanceSettingEntity()
                    {
                        SettingGuIdCode = doorParam.RectInnerSlots[i].SettingGuIdCode,
                        ShowName = Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽") + Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽") + (i + 1).ToString(),
                        MachineStyle = MachineStyleEnum.DoorLockSubRectInnerSlotM,
                        ToolNo = doorParam.RectInnerSlots[i].InnerSlotToolsNo,
                        UnProcessed = doorParam.RectInnerSlots[i].UnProcessed
                    });
                }
            }

            // Example: with no clear edge, no label and two holes, the outer row gets Sort 1, the
            // inner row 2, and the holes 3 and 4. Rows without a ShowName (the main ones) get a
            // name from their machine style.
            for (int i = 0; i < listSetting.Count; i++)
            {
                listSetting[i].Sort = (i + 1);
                if (string.IsNullOrEmpty(listSetting[i].ShowName))
                {
                    listSetting[i].ShowName = CommonTextShow.GetShowNameFromMachineStyle(listSetting[i].MachineStyle);
                }
            }
            return listSetting;
        }
        #endregion
    }
}
