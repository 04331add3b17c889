/*
 * Opens the parameter form, constructed with the argument "Param", as a docked workbench view.
 */
namespace NcTune.IMotion {
	/// <summary>
	/// 参数设置
	/// </summary>
	class ParameterFormCommand : IMotionBaseCommand {

        public override void Run() {
            CommandHelper.ShowView(typeof(IMotionPlus.ParameterForm), new object[] { "Param" }, false);
        }
    }
}
