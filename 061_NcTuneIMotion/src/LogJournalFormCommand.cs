/*
 * Opens the log journal form as a docked workbench view, reusing an open one.
 */
using Obledex.IMotion.UI;

namespace NcTune.IMotion {
	/// <summary>
	/// 日志功能
	/// </summary>
	class LogJournalFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowView(typeof(LogJournalForm));
        }
    }
}
