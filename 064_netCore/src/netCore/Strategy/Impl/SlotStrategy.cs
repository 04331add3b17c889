/*
 * Moves a slot by editing its parameter record, rebuilding the slot from it and swapping the new
 * slot into panel.Slots in place of the old one. The position along the slot, held in BuckleLenL
 * and BuckleLenR, shifts by the X or Y distance chosen by ArrowFace. The cross position, held in
 * Offset, shifts by Z for side slots or by X or Y for face slots.
 */
using netCore.ParamHelper;
using netDxf.Entities;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.Strategy.Impl
{
    partial class SlotStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseSlot tempHole = camObject as CBaseSlot;
            // BuckleLenL and BuckleLenR move by the same amount in opposite directions, so the
            // slot length stays the same: with ArrowFace FrontFace and Y 10, lengths 100 and 200
            // become 110 and 190.
            if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.FrontFace)
            {
                tempHole.ParamObj.BuckleLenL += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.BuckleLenR -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.BackFace)
            {
                tempHole.ParamObj.BuckleLenL -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.BuckleLenR += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.RightFace)
            {
                tempHole.ParamObj.BuckleLenL -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.BuckleLenR += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.LeftFace)
            {
                tempHole.ParamObj.BuckleLenL += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.BuckleLenR -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            if (tempHole.IsSide)
            {
                // Side slots marked IsZMiddle get no Offset change and keep their Z position.
                if (!tempHole.IsZMiddle)
                {
                    if (tempHole.ParamObj.Direction == OperatePlaneFlags.UpDirection)
                    {
                        // With Direction UpDirection the Z sign depends on IsObliqueSlot, added
                        // for oblique slots and subtracted otherwise; any other direction adds it.
                        if (tempHole.ParamObj.IsObliqueSlot)
                        {
                            tempHole.ParamObj.Offset += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                        }
                        else
                        {
                            tempHole.ParamObj.Offset -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                        }
                        
                    }
                    else
                    {
                        tempHole.ParamObj.Offset += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                    }
                }
            }
            else
            {
                // Face slots use Direction to pick the distance and sign: X for LeftFace and
                // RightFace, Y for FrontFace and BackFace. Other directions leave Offset as is.
                if (tempHole.ParamObj.Direction == OperatePlaneFlags.FrontFace)
                {
                    tempHole.ParamObj.Offset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (tempHole.ParamObj.Direction == OperatePlaneFlags.BackFace)
                {
                    tempHole.ParamObj.Offset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (tempHole.ParamObj.Direction == OperatePlaneFlags.LeftFace)
                {
                    tempHole.ParamObj.Offset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (tempHole.ParamObj.Direction == OperatePlaneFlags.RightFace)
                {
                    tempHole.ParamObj.Offset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            // IsProcess is set to the opposite of IsUnprocessed before rebuilding, so the
            // parameters passed to GetSlotFromParam carry the slot's current processed state.
            tempHole.ParamObj.IsProcess = !tempHole.IsUnprocessed;
            bool isNeedRematch = true;
            // The new slot is built from the edited ParamObj while the old slot is still in
            // panel.Slots; the old one is removed only afterwards.
            var slot = ParamToSlot.GetSlotFromParam(tempHole.ParamObj, tempHole, panel, ref isNeedRematch);
            panel.Slots.Remove(tempHole);
            panel.Slots.Add(slot);
        }
    }
}
