/*
 * Lazily created singleton add-in for the Tasks section. Its enabled state mirrors the machine
 * components view model's IsTasksEnabled flag. That flag is read once at construction and read
 * again whenever a machine property change names it.
 */
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Reflection;
using Machine;

namespace NcConfig
{
    public class TasksViewModel : BasicAddin
    {
        private static TasksViewModel instance = null;
        protected override string AssemblyLocation => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static TasksViewModel Instance
        {
            get
            {
                // The first access builds the instance, and its constructor loads the enabled
                // state.
                if (instance == null)
                {
                    instance = new TasksViewModel("Tasks");
                    return instance;
                }
                else
                {
                    return instance;
                }
            }
        }

        private TasksViewModel(string name) : base(name)
        {
            OnLoadData();
        } 
        public override void OnLoadData()
        {
            IsEnabled = MachineComponentsViewModel.Instance.IsTasksEnabled;
        }
        /// <summary>
        /// Port mapping changes have no effect on this add-in.
        /// </summary>
        protected override void MappingPortChagngedHandler(object sender, PropertyChangedEventArgs e)
        {
        }
        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored, so only IsTasksEnabled changes update IsEnabled.
            if ("IsTasksEnabled" == e.PropertyName)
            {
                IsEnabled = MachineComponentsViewModel.Instance.IsTasksEnabled;
            }
        }
    }
}
