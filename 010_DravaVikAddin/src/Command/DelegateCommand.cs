using System;
using System.Windows.Input;

namespace DravaVik.Addin.Command
{
    /// <summary>The command parameter handed to a DelegateCommand's handler.</summary>
    public class DelegateCommandEventArgs : EventArgs
    {
        public DelegateCommandEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; private set; }
    }

    /// <summary>
    /// A command that calls its handler with the command parameter (the tree's selected or
    /// double-clicked node); it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object, DelegateCommandEventArgs> _execute;

        public DelegateCommand(Action<object, DelegateCommandEventArgs> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(this, new DelegateCommandEventArgs(parameter));
        }
    }
}
