/*
 * Moves a heaven-earth side feature. Its ParamObj is shifted in the plane by the X or Y step and
 * vertically by the Z step from CHoleVar.MoveCraftParam. A new feature is then built from the
 * edited parameters and replaces the old one in the panel's ObjCollection.
 */
using netHole;
using netModel;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace netCore.Strategy.Impl
{
    class HeavenEarthSideStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthSide baseDoor = (camObject as netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthSide);

            // SideDistance moves along the ArrowFace axis: Right adds the X step, Left subtracts
            // it, Back adds the Y step and Front subtracts it. Any other face leaves it unchanged.
            if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Right)
            {
                baseDoor.ParamObj.SideDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Left)
            {
                baseDoor.ParamObj.SideDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Back)
            {
                baseDoor.ParamObj.SideDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (baseDoor.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Front)
            {
                baseDoor.ParamObj.SideDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }

            // The Z step is subtracted from CenterZCoor when ZMidFace is Up and added for every
            // other ZMidFace, so a feature on the Up face takes the opposite sign.
            if (baseDoor.ParamObj.ZMidFace == netToolLib.OperatePlaneFlags.Up)
            {
                baseDoor.ParamObj.CenterZCoor -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }
            else
            {
                baseDoor.ParamObj.CenterZCoor += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }
        var newHeavenEarthUp = netCore.ParamHelper.ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel,
            baseDoor.ParamObj
    , baseDoor);

            panel.ObjCollection.Remove(baseDoor);
            panel.ObjCollection.Add(newHeavenEarthUp);
        }
    }
}
