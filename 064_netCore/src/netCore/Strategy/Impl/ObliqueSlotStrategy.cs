/*
 * Oblique slots are not moved: Move leaves the slot untouched and only logs its text followed by
 * the localized message for the MatrixControl.UI.UnsupportMove key.
 */
using netCore.ParamHelper;
using netDxf.Entities;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netCore.Strategy.Impl
{
    partial class ObliqueSlotStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseObliqueSlot tempHole = camObject as CBaseObliqueSlot;
            Log.Information(tempHole.ToString() + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
        }
    }
}
