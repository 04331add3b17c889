/*
 * Menu command that is always enabled and opens the servo alarm form as a docked view; a
 * NullReferenceException escaping that call shuts down the whole WPF application.
 */
using Obledex.IMotion.UI;
using System;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace NcTune.IMotion{
	
	public class IMotionMenuItem : AbstractCheckableMenuCommand {

        public override bool IsEnabled {
            get {
                return true;
            }
        }

        public override void Run() {
            try
            {
                CommandHelper.ShowView(typeof(AlarmForm));//打开伺服报警界面
            }
            catch (NullReferenceException ex)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

	}
}
