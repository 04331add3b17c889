using ICSharpCode.Core;

namespace ECTTool
{
    /// <summary>The workbench menu command that opens the ESI-to-dictionary wizard.</summary>
    public class ECTToolCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var window = new ECTToolWindow();
            window.Owner = System.Windows.Application.Current?.MainWindow;
            window.ShowDialog();
        }
    }
}
