/*
 * Opens the gain tuning form as a modeless dialog, one instance at a time.
 */
using Obledex.IMotion.UI;
using System.Windows.Forms;

namespace NcTune.IMotion {
	/// <summary>
	/// 增益调试
	/// </summary>
	class GainFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowDiaglog(typeof(GainForm3));
        }
    }
}
