/*
 * Opens the monitor form as a modeless dialog, one instance at a time.
 */
using Obledex.IMotion.UI;
using System.Windows.Forms;

namespace NcTune.IMotion {
	/// <summary>
	/// 监视器
	/// </summary>
	class MonitorFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowDiaglog(typeof(MonitorForm));
        }
    }
}
