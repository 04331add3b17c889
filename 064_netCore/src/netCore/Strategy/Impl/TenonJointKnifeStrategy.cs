/*
 * Tenon joint knife objects are not moved: Move leaves the object unchanged and only logs its text
 * plus the localized unsupported-move message.
 */
using netHole;
using netHoleModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netCore.Strategy.Impl
{
    partial class TenonJointKnifeStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            BaseTenonJointKnife tempHole = camObject as BaseTenonJointKnife;
            Log.Information(tempHole.ToString() + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
        }
    }
}
