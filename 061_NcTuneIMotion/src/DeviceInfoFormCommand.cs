/*
 * Refreshes the shared base target, then opens the drive information form as a modeless dialog.
 */
using Obledex.IMotion.Data;
using Obledex.IMotion.UI;
using Obledex.IMotion.Servo;

namespace NcTune.IMotion {
	/// <summary>
	/// 驱动器信息
	/// </summary>
	class DeviceInfoFormCommand : IMotionBaseCommand {

        public override void Run() {
            ((Target)AppService.BaseTarget).Refresh();
            ShowDiaglog(typeof(DeviceInfoForm));
        }

    }
}
