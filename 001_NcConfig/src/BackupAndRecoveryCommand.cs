/*
 * Menu command that opens the backup-and-recovery wizard as a modal dialog owned by the main
 * window.
 */
using ICSharpCode.Core;
using System.Windows;
using NcConfig;

namespace NcConfig
{
    public class BackupAndRecoveryCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            new WizardWindow() { Owner = Application.Current.MainWindow }.ShowDialog();
        }
    }
}
