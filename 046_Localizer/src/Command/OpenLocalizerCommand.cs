using ICSharpCode.Core;
using Localizer.View;

namespace Localizer.Command
{
    /// <summary>The workbench menu command that opens the Localizer window.</summary>
    public class OpenLocalizerCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var window = new LocalizerView();
            window.Owner = System.Windows.Application.Current?.MainWindow;
            window.ShowDialog();
        }
    }
}
