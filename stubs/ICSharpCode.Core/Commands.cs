// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): the command bases that .addin menu items and classes name.
using System;
using System.Windows.Input;

namespace ICSharpCode.Core
{
    public interface IMenuCommand : ICommand
    {
        bool IsEnabled { get; set; }
    }

    public interface ICheckableMenuCommand : IMenuCommand
    {
        bool IsChecked { get; set; }
        event EventHandler IsCheckedChanged;
    }

    /// <summary>A command run by the workbench: Run() does the work; Owner is what it was run on.</summary>
    public abstract class AbstractCommand : ICommand
    {
        public object Owner { get; set; }

        public abstract void Run();

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            Owner = parameter;
            Run();
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }
    }

    public abstract class AbstractMenuCommand : AbstractCommand, IMenuCommand
    {
        bool isEnabled = true;

        public virtual bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public override bool CanExecute(object parameter)
        {
            return IsEnabled;
        }
    }

    public abstract class AbstractCheckableMenuCommand : AbstractMenuCommand, ICheckableMenuCommand
    {
        bool isChecked;

        public virtual bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                IsCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsCheckedChanged;

        public override void Run()
        {
            IsChecked = !IsChecked;
        }
    }
}
