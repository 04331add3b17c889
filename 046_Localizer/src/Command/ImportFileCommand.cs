/*
 * Opens the modal import window, owned by the main window. Pending view-model edits are
 * synchronised into the model first, so the import starts from the current data.
 */
using Localizer.View;
using Localizer.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace Localizer.Command
{
    public class ImportFileCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (LocalizerViewModel.Instance.IsDirty)
            {
                LocalizerViewModel.Instance.SynToModel();
            }

            ImportFileWindow window = new ImportFileWindow();
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
        }

    }
}
