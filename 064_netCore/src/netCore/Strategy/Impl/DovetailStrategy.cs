/*
 * Shifts a door dovetail feature on a panel by the shared move steps in CHoleVar.MoveCraftParam,
 * then rebuilds it from its changed parameters and puts the new object into the panel's
 * ObjCollection in place of the old one.
 */
using netHole;

namespace netCore.Strategy.Impl
{
    class DovetailStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            netModel.netHole.BasePanelHoleSlot.BaseDoorDovetail baseDoor = (camObject as netModel.netHole.BasePanelHoleSlot.BaseDoorDovetail);

            // Only Distance changes, along the axis its ArrowFace names: Left and Front subtract,
            // Right and Back add. For example, Distance 100 with an XPlusMoveDistance of 5 and
            // ArrowFace Right gives 105. Any other face leaves it as it is, but the rebuild below
            // still runs.
            if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Left)
            {
                baseDoor.ParamObj.Distance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Back)
            {
                baseDoor.ParamObj.Distance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Right)
            {
                baseDoor.ParamObj.Distance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Front)
            {
                baseDoor.ParamObj.Distance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }

            var newBaseAssemblyFeature = netCore.ParamHelper.ParamToDoorDovetail.GetDoorDovetailFromParam(panel,
            baseDoor.ParamObj
            , baseDoor);

            panel.ObjCollection.Remove(baseDoor);
            panel.ObjCollection.Add(newBaseAssemblyFeature);
        }
    }
}
