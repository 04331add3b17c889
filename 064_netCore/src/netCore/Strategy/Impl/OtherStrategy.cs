/*
 * Handles CAM objects that have no specific strategy: Collect, DrawRealTime, SaveParam and Simu do
 * nothing, GetParam returns null, and Move only logs the localized unsupported-move message
 * without naming the object.
 */
using netDxf;
using netHole;
using netHoleModel;
using netToolLib;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netCore.Strategy.Impl
{
    partial class OtherStrategy : AbstractStrategy
    {
        public override void Collect()
        {

        }

        public override void DrawRealTime()
        {

        }

        public override object GetParam()
        {
            return null;
        }

        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            Log.Information(Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
        }

        public override void SaveParam(object param)
        {

        }

        public override void Simu()
        {

        }
    }
}
