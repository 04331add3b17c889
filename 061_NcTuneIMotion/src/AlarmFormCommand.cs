/*
 * Opens the alarm record form as a docked workbench view, reusing an open one.
 */
using Obledex.IMotion.UI;
using System.Windows.Forms;

namespace NcTune.IMotion {
	/// <summary>
	/// 报警记录
	/// </summary>
	class AlarmFormCommand : IMotionBaseCommand {

        public override void Run() {
            ShowView(typeof(AlarmForm));
        }
    }
}
