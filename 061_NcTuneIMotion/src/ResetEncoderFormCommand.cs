/*
 * Before opening the encoder reset dialog, finds the axes that have servo enabled. If there are
 * any, the user must confirm switching them off, and cancelling opens nothing. Confirmed axes are
 * added to the shared SVOnIndex and disabled, and they are re-enabled when the form closes.
 */
using Obledex.IMotion.UI;
using System.Windows;

namespace NcTune.IMotion {
	/// <summary>
	/// 编码器清零
	/// </summary>
	class ResetEncoderFormCommand : IMotionBaseCommand {

        public override void Run() {
            var SVOnIndex = GetServoEnableIndex();
            if (SVOnIndex.Count > 0)
            {
                if (MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("NcTune.IMotion.ResetEncoderSVDown"), ICSharpCode.Core.ResourceService.GetString("NcTune.IMotion.ResetEncoderForm"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    IMotionBaseCommand.SVOnIndex.AddRange(SVOnIndex);
                    SetServoEnableState(false);
                }
                else
                {
                    return;
                }
            }
            ShowDiaglog(typeof(ResetEncoderForm));
        }
    }
}
