/*
 * Opens the modal export dialog, owned by the main window. Unsaved view-model edits are first
 * pushed into the model, so the export sees them.
 */
using Localizer.View;
using Localizer.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace Localizer.Command
{
    public class ExportFileCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Without this step the dialog would export the model as it was before the pending
            // edits.
            if (LocalizerViewModel.Instance.IsDirty)
            {
                LocalizerViewModel.Instance.SynToModel();
            }

            ExportFileDialog window = new ExportFileDialog();
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
        }
    }
}
