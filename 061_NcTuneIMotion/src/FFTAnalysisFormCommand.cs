/*
 * Opens the FFT analysis form as a docked workbench view, reusing an open one.
 */
using Obledex.IMotion.UI;

namespace NcTune.IMotion {
	/// <summary>
	/// FFT分析
	/// </summary>
	class FFTAnalysisFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowView(typeof(FFTAnalyzeForm));
        }
    }
}
