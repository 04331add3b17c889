/*
 * Moves a universal slot by shifting its start and end distances in two directions, rebuilding the
 * slot from the edited parameters and replacing the old object in panel.ObjCollection. Direction
 * selects the shift for the D distances and ArrowFace the shift for the A distances; Z is never
 * applied.
 */
using netCore.ParamHelper;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.Strategy.Impl
{
    partial class UniversalSlotStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseUniversalSlot tempHole = camObject as CBaseUniversalSlot;
            // StartDistanceD and EndDistanceD always change together, so the slot keeps its length
            // in this direction: Direction LeftFace with X 5 turns 20 and 80 into 25 and 85, and
            // RightFace turns them into 15 and 75. FrontFace and BackFace use Y.
            if (tempHole.ParamObj.Direction == OperatePlaneFlags.LeftFace)
            {
                tempHole.ParamObj.StartDistanceD += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.EndDistanceD += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (tempHole.ParamObj.Direction == OperatePlaneFlags.RightFace)
            {
                tempHole.ParamObj.StartDistanceD -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.EndDistanceD -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (tempHole.ParamObj.Direction == OperatePlaneFlags.FrontFace)
            {
                tempHole.ParamObj.StartDistanceD += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.EndDistanceD += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (tempHole.ParamObj.Direction == OperatePlaneFlags.BackFace)
            {
                tempHole.ParamObj.StartDistanceD -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.EndDistanceD -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }

            // The A pair follows the same sign rule as the D pair but is keyed on ArrowFace; a
            // face matching none of the four leaves that pair unchanged.
            if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.LeftFace)
            {
                tempHole.ParamObj.StartDistanceA += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.EndDistanceA += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.RightFace)
            {
                tempHole.ParamObj.StartDistanceA -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                tempHole.ParamObj.EndDistanceA -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.FrontFace)
            {
                tempHole.ParamObj.StartDistanceA += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.EndDistanceA += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.BackFace)
            {
                tempHole.ParamObj.StartDistanceA -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                tempHole.ParamObj.EndDistanceA -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }

            // The new slot is built from the edited ParamObj and the old object while the old one
            // is still in ObjCollection; removal and insertion follow.
            var slot = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, tempHole.ParamObj, tempHole);
            panel.ObjCollection.Remove(tempHole);
            panel.ObjCollection.Add(slot);
        }
    }
}
