/*
 * Supplies WPF MVVM helpers: a base that raises property-change notifications, a command built
 * from delegates, and an observable collection that can hold back its notifications and send one
 * Reset afterwards instead of one event per change.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;

namespace ECTTool
{
    /// <summary>Base of the tool's view models: property-change notification by name.</summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers this does nothing, so view models can raise before any view
            // binds.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>A command that runs an action with the command parameter.</summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> execute;
        readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // Only execute is required; a null canExecute means CanExecute is always true.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }

        /// <summary>
        /// CanExecuteChanged fires only through this call, so owners must call it whenever the
        /// predicate's inputs change.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An observable collection whose notifications can be held back: while CanNotify is false changes raise nothing, and
    /// setting it back to true raises one Reset for them all.
    /// </summary>
    public class ManualObservableCollection<T> : ObservableCollection<T>
    {
        bool canNotify = true;
        bool changedWhileSilent;

        public bool CanNotify
        {
            get { return canNotify; }
            set
            {
                canNotify = value;
                // Events go out only when notifications are turned back on after a collection
                // change; setting true again with nothing changed raises nothing.
                if (canNotify && changedWhileSilent)
                {
                    changedWhileSilent = false;
                    OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While silent, a collection change only sets the flag that triggers the Reset later.
            if (canNotify)
                base.OnCollectionChanged(e);
            else
                changedWhileSilent = true;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Property changes made while silent are dropped, not recorded; the Count and Item[]
            // notices are sent again when a held-back collection change is released.
            if (canNotify)
                base.OnPropertyChanged(e);
        }
    }
}
