using System;
using System.Windows;
using System.Windows.Input;

namespace UISource
{
    /// <summary>
    /// A command of a UI button: its text, check state, visibility and whether it shows a port;
    /// the script adapter overrides them from its Lua table. A command without text is empty
    /// (its button is collapsed).
    /// </summary>
    public class UICommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public virtual string Text
        {
            get { return string.Empty; }
        }

        public virtual bool IsChecked
        {
            get { return false; }
        }

        public virtual bool IsPortButton
        {
            get { return false; }
        }

        public virtual Visibility? Visibility
        {
            get { return null; }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Text); }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
        }

        /// <summary>Asks the buttons bound to this command to query CanExecute again.</summary>
        public void NotifyCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
