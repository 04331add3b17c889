/*
 * Moves a plain hole by adding the shared steps from CHoleVar.MoveCraftParam straight onto its
 * CenterPoint. Unlike the other strategies, nothing is rebuilt or swapped in the panel; the
 * existing object is edited in place, and the signs of the step values alone set the direction.
 */
using netHole;
using netModel;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using netModel.netHole;

namespace netCore.Strategy.Impl
{
    public class HoleStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var hole = camObject as CBaseHole;

            // Holes with a customized hypotenuse are only logged and stay where they are.
            if (hole.IsHypotenuseCustomize)
            {
                Log.Information(hole + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
                return;
            }

            // Side holes move within their face plane and along Z: on Left and Right faces X is
            // kept, on Back and Front faces Y is kept, and a side hole on any other plane does not
            // move. Face holes get the X and Y steps but no Z.
            if (hole.IsSide)
            {
                if (hole.OperatePlane == netToolLib.OperatePlaneFlags.Left ||
                            hole.OperatePlane == netToolLib.OperatePlaneFlags.Right)
                {
                    hole.CenterPoint += new netDxf.Vector3(0, CHoleVar.MoveCraftParam.YPlusMoveDistance,
                    CHoleVar.MoveCraftParam.ZPlusMoveDistance);
                }
                else if (hole.OperatePlane == netToolLib.OperatePlaneFlags.Back ||
                    hole.OperatePlane == netToolLib.OperatePlaneFlags.Front)
                {
                    hole.CenterPoint += new netDxf.Vector3(CHoleVar.MoveCraftParam.XPlusMoveDistance, 0
                    , CHoleVar.MoveCraftParam.ZPlusMoveDistance);
                }
            }
            else
            {
                hole.CenterPoint += new netDxf.Vector3(CHoleVar.MoveCraftParam.XPlusMoveDistance,
                    CHoleVar.MoveCraftParam.YPlusMoveDistance,
                    0);
            }
        }
    }
}
