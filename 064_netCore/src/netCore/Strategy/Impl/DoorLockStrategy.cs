/*
 * Shifts a door lock, and its label hole when that is enabled, by the global move offsets and
 * rebuilds it. Move adjusts the in-plane distance in ParamObj according to Direction and
 * ArrowFace. It then adds the Z offset to each depth that is not flagged as centered. Finally it
 * asks ParamToDoorLock for new locks and puts the first of them into the panel's object list in
 * place of the old lock.
 */
using netCore.ParamHelper;
using netDxf;
using netHole;
using System.Linq;

namespace netCore.Strategy.Impl
{
    internal class DoorLockStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var et = (CBaseDoorLock)camObject;
            // Only DistanceOutXDown moves in plane. The label hole distance follows by the same
            // amount only when LabelHoleEnable is set, so a disabled label hole keeps its stored
            // value. Example: Top with RightSide, X offset 5, DistanceOutXDown 40 gives 45.
            if (et.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
            {
                if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                {
                    et.ParamObj.DistanceOutXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                {
                    et.ParamObj.DistanceOutXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
            }
            else if (et.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
            {
                if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                {
                    et.ParamObj.DistanceOutXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                {
                    et.ParamObj.DistanceOutXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
            }

            else if (et.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
            {
                // Left and Right edges use YPlusMoveDistance and test ArrowFace against Top and
                // Down. Top subtracts here, as LeftSide does on the Top and Down edges.
                if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                {
                    et.ParamObj.DistanceOutXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                {
                    et.ParamObj.DistanceOutXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            else if (et.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
            {
                if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                {
                    et.ParamObj.DistanceOutXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (et.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                {
                    et.ParamObj.DistanceOutXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    if (et.ParamObj.LabelHoleEnable)
                    {
                        et.ParamObj.LabelHoleDistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }





            // The Z offsets apply for every Direction, but only to a lock or label hole not
            // flagged as centered. The label hole depth moves even when LabelHoleEnable is off.
            // Example: Z offset 2 and OutDownDistanceZ 9 gives 11.
            if (!et.ParamObj.IsInMiddleZ)
            {
                et.ParamObj.OutDownDistanceZ += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }

            if (!et.ParamObj.IsLabelHoleMiddle)
            {
                et.ParamObj.LabelHoleOutDownDistanceZ += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }

            // First takes only the first lock the generator returns and throws if it returns none.
            // The replacement is appended after the old lock is removed, so it moves to the end of
            // ObjCollection.
            var etNew = ParamToDoorLock.GetDoorLockFromParam(panel, et.ParamObj, et).First();
            panel.ObjCollection.Remove(et);
            panel.ObjCollection.Add(etNew);

        }
    }
}
