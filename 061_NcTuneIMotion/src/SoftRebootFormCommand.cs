/*
 * Opens the servo restart form as a modeless dialog, one instance at a time.
 */
using Obledex.IMotion.UI;

namespace NcTune.IMotion{
	/// <summary>
	/// 伺服重启
	/// </summary>
	class SoftRebootFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowDiaglog(typeof(SoftRebootForm));
        }

    }
}
