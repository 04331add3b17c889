/*
 * WPF command that sets DialogResult to true on the Window passed as its parameter and then closes
 * it, so a ShowDialog call on that window returns true.
 */
using System;
using System.Windows.Input;

namespace Localizer.Command
{
    public class CloseWindowCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var window = parameter as System.Windows.Window;
            // A null or non-Window parameter ends with a plain exception, and no window is
            // touched.
            if (!(parameter is System.Windows.Window))
            {
                throw new Exception();
            }
            window.DialogResult = true;
            window.Close();
        }
    }
}
