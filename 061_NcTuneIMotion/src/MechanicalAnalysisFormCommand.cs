/*
 * Opens the mechanical system diagnosis form as a docked workbench view, reusing an open one.
 */
using Obledex.IMotion.Servo;
using Obledex.IMotion.UI;

namespace NcTune.IMotion {
	/// <summary>
	/// 机械系统诊断
	/// </summary>
	class MechanicalAnalysisFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowView(typeof(MechanicalAnalysisForm));
        }

    }
}
