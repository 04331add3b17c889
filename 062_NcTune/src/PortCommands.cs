using System;
using System.Windows.Input;

namespace NcTune
{
    /// <summary>
    /// The port view's commands: each takes the grid's selected rows as its parameter, hands them to the view model
    /// (UpdateSelectedItems) and then triggers the view model's matching action property.
    /// </summary>
    public abstract class PortCommandBase : ICommand
    {
        protected readonly PortViewModel ViewModel;

        protected PortCommandBase(PortViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// Handlers are dropped, so CanExecuteChanged is never raised.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return ViewModel != null;
        }

        /// <summary>
        /// Execute needs a non-null view model. It does not consult CanExecute first.
        /// </summary>
        public void Execute(object parameter)
        {
            // A null parameter leaves the previous selection in the view model. The action then
            // applies to whatever rows were last passed.
            if (parameter != null)
            {
                ViewModel.UpdateSelectedItems(parameter);
            }
            // The selection is handed over before the action property is set, so the order of
            // these two steps matters.
            Run();
        }

        protected abstract void Run();
    }

    public class TestOnCommand : PortCommandBase
    {
        public TestOnCommand(PortViewModel viewModel) : base(viewModel) { }

        /// <summary>
        /// Setting the property to true is the trigger. Nothing here resets it.
        /// </summary>
        protected override void Run() { ViewModel.TestOn = true; }
    }

    public class TestOffCommand : PortCommandBase
    {
        public TestOffCommand(PortViewModel viewModel) : base(viewModel) { }

        protected override void Run() { ViewModel.TestOff = true; }
    }

    public class CancelTestCommand : PortCommandBase
    {
        public CancelTestCommand(PortViewModel viewModel) : base(viewModel) { }

        protected override void Run() { ViewModel.CancelTest = true; }
    }

    public class CancelTestAllCommand : PortCommandBase
    {
        public CancelTestAllCommand(PortViewModel viewModel) : base(viewModel) { }

        protected override void Run() { ViewModel.CancelTestAll = true; }
    }

    public class ExchangePolarityCommand : PortCommandBase
    {
        public ExchangePolarityCommand(PortViewModel viewModel) : base(viewModel) { }

        protected override void Run() { ViewModel.ExchangePolarity = true; }
    }

    public class UpdateSampleCommand : PortCommandBase
    {
        public UpdateSampleCommand(PortViewModel viewModel) : base(viewModel) { }

        protected override void Run() { ViewModel.UpdateSampleInfo = true; }
    }
}
