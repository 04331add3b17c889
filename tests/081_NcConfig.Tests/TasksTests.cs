using System.Linq;
using Machine;
using Xunit;

namespace NcConfig.Tests
{
    public class TasksTests : IClassFixture<ComponentTree>
    {
        public TasksTests(ComponentTree tree)
        {
        }

        [Fact]
        public void TheTasksCommandRegistersTheComponentEnabledAsTocsLuaSaysAndFollowsTheComponentsPage()
        {
            // As the workbench's /Workspace/Autostart runs it.
            ComponentTree.Run("/Workspace/Autostart/Tasks");

            // The instance is process-wide and is the one the command registered, so its state
            // here comes from the run above.
            var machine = MachineComponentsViewModel.Instance;
            var tasks = machine.Addins.Single(a => a.Name == "Tasks");
            Assert.True(machine.IsTasksEnabled);
            Assert.True(tasks.IsEnabled);
            // Loading the enabled state from the configuration must not leave the page modified.
            Assert.False(machine.IsModified);

            // The page's flag drives the add-in's enabled state in both directions.
            machine.IsTasksEnabled = false;
            Assert.False(tasks.IsEnabled);
            machine.IsTasksEnabled = true;
            Assert.True(tasks.IsEnabled);
        }
    }
}
