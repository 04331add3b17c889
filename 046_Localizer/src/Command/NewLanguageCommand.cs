/*
 * Ignores its parameter and shows the new-language dialog modally over the main window, which
 * stays blocked until the dialog closes.
 */
using Localizer.View;
using System;
using System.Windows;
using System.Windows.Input;

namespace Localizer.Command
{
    public class NewLanguageCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var window = new NewLanguageDialog();
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();

        }
    }
}
