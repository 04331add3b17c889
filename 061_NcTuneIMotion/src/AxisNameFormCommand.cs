/*
 * Opens the axis naming form as a modeless dialog, one instance at a time.
 */
using Obledex.IMotion.UI;
using System.Windows.Forms;

namespace NcTune.IMotion {
	/// <summary>
	/// 轴命名
	/// </summary>
	class AxisNameFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowDiaglog(typeof(AxisNameForm));
        }
    }
}
