/*
 * Menu command that, when run, has the shared servo-spindle view model read its configuration
 * items.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    public class ServoSpindleCommand : SimpleCommand
    {
        public ServoSpindleCommand()
        {
        }

        public override void Execute(object parameter)
        {
            ServoSpindleViewModel.Instance.LoadAddin();
        }
    }
}
