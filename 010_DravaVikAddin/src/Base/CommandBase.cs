using System;
using System.Windows.Input;

namespace DravaVik.Addin.Base
{
    /// <summary>
    /// Relays an ICommand to delegates; with no DoCanExecute set, the command stays disabled.
    /// (The same relay command as NcConfig's CommandBase, which is internal to its part.)
    /// </summary>
    public class CommandBase : ICommand
    {
        public void DoCanExecuteChanged()
        {
        }

        /// <summary>
        /// Buttons are requeried through WPF's CommandManager, so CanExecute is reevaluated on
        /// input events rather than by this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return DoCanExecute != null ? DoCanExecute(parameter) : false;
        }

        public void Execute(object parameter)
        {
            if (DoExecute != null)
                DoExecute(parameter);
        }

        /// <summary>
        /// 可以编辑的执行函数
        /// </summary>
        public Action<object> DoExecute { get; set; }

        /// <summary>
        /// 可以编辑的是否可执行函数
        /// </summary>
        public Func<object, bool> DoCanExecute { get; set; }
    }
}
