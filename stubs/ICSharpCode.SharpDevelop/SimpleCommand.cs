// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): SimpleCommand, the ICommand base for menu commands.
using System;
using System.Windows.Input;

namespace ICSharpCode.SharpDevelop
{
    public abstract class SimpleCommand : ICommand
    {
        public virtual event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract void Execute(object parameter);

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
