/*
 * Opens the sampling analysis form as a docked workbench view, reusing an open one.
 */
using Obledex.IMotion.UI;

namespace NcTune.IMotion {
	/// <summary>
	/// 采样分析
	/// </summary>
	class WaveFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowView(typeof(WaveForm));
        }
    }
}
