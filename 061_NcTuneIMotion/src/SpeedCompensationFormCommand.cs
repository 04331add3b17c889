/*
 * Opens the speed compensation dialog, built with a new SpeedCompensationFunc, after the user
 * confirms switching off the enabled servos; cancelling opens nothing.
 */
using Obledex.IMotion.Data;
using Obledex.IMotion.Servo;
using Obledex.IMotion.UI;
using Obledex.Phoenix.MotionControl.Core;
using System.Windows;
using ICSharpCode.Core;

namespace NcTune.IMotion
{
	class SpeedCompensationFormCommand : IMotionBaseCommand {

        public override void Run() {
            var SVOnIndex = GetServoEnableIndex();
            if (SVOnIndex.Count > 0)
            {
                if (MessageBox.Show(ResourceService.GetString("NcTune.IMotion.SpeedCompensationSVDown"), ResourceService.GetString("NcTune.IMotion.SpeedCompensationForm"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    // The local SVOnIndex holds this run's axes only; adding them to the shared
                    // static list lets CommandHelper re-enable them when this form closes, unless
                    // the encoder reset form is still open.
                    IMotionBaseCommand.SVOnIndex.AddRange(SVOnIndex);
                    SetServoEnableState(false);
                }
                else
                {
                    return;
                }
            }
            CommandHelper.ShowView(typeof(SpeedCompensationForm), new object[] { new SpeedCompensationFunc() }, true);
            
        }
        
	}
}
