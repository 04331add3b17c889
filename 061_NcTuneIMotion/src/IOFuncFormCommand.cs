/*
 * Opens the IO function form as a modeless dialog, one instance at a time.
 */
using Obledex.IMotion.UI;

namespace NcTune.IMotion {
	/// <summary>
	/// IO功能
	/// </summary>
	class IOFuncFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowDiaglog(typeof(IOFuncForm));
        }
    }
}
