/*
 * Shifts a door key hole by the global move offsets and rebuilds it. Move changes DistanceX and
 * DistanceY in ParamObj according to Direction and ArrowFace. ParamToDoorKeyHole then builds a new
 * key hole from the edited parameters, and that key hole replaces the old one in the panel's
 * DoorKeyHoles list.
 */
using netCore.ParamHelper;
using netDxf;
using netHole;

namespace netCore.Strategy.Impl
{
    internal class DoorKeyHoleStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var krt = (CBaseDoorKeyHole)camObject;

            // DistanceY is shifted for every ArrowFace, while DistanceX moves only when ArrowFace
            // matches one of the two tested values. Example: Top with LeftSide, X offset 5, Y
            // offset 3, DistanceX 50, DistanceY 20 gives 45 and 23.
            if (krt.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
            {
                if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                {
                    krt.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (krt.ParamObj.ArrowFace== netToolLib.OperatePlaneFlags.RightSide)
                {
                    krt.ParamObj.DistanceX += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                krt.ParamObj.DistanceY += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (krt.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
            {
                if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                {
                    krt.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                {
                    krt.ParamObj.DistanceX += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                krt.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }


            else if (krt.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
            {
                // On Left and Right edges the offsets swap. DistanceX uses YPlusMoveDistance with
                // ArrowFace Top or Down, and DistanceY uses XPlusMoveDistance, added for Left and
                // subtracted for Right.
                if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                {
                    krt.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                {
                    krt.ParamObj.DistanceX += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                krt.ParamObj.DistanceY += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (krt.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
            {
                if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                {
                    krt.ParamObj.DistanceX -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (krt.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                {
                    krt.ParamObj.DistanceX += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                krt.ParamObj.DistanceY -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }


            // The old key hole is removed by reference, and the new one is added at the end of
            // DoorKeyHoles.
            var newkrt = ParamToDoorKeyHole.GetDoorKeyHoleFromParam(panel, krt.ParamObj, krt);
            panel.DoorKeyHoles.Remove(krt);
            panel.DoorKeyHoles.Add(newkrt);
        }
    }
}
