/*
 * Command whose execution only reaches the tasks singleton, creating it on first use.
 */
using ICSharpCode.SharpDevelop;
using Machine;


namespace NcConfig
{
    class TasksCommand : SimpleCommand
    {
        public override void Execute(object parameter)
        {
            TasksViewModel.Instance.DoNothing();
        }
    }
}
