/*
 * Moves an oblique hole by adding the same X and Y distances from CHoleVar.MoveCraftParam to both
 * CenterPoint and BottomCenterPoint, so the hole's axis keeps its angle; Z is left unchanged.
 */
using netDxf.Entities;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;

namespace netCore.Strategy.Impl
{
    partial class ObliqueHoleStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseObliqueHole tempHole = camObject as CBaseObliqueHole;
            tempHole.CenterPoint += new Vector3(CHoleVar.MoveCraftParam.XPlusMoveDistance, CHoleVar.MoveCraftParam.YPlusMoveDistance, 0);
            tempHole.BottomCenterPoint += new Vector3(CHoleVar.MoveCraftParam.XPlusMoveDistance, CHoleVar.MoveCraftParam.YPlusMoveDistance, 0);
        }
    }
}
