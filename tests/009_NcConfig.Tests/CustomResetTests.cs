using System.IO;
using System.Linq;
using Machine.Tests;
using Newtonsoft.Json;
using Xunit;

namespace NcConfig.Tests
{
    [Collection("MachineTree")]
    public class CustomResetTests
    {
        readonly ConfigTree tree;

        public CustomResetTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void AnAddedRowOffersAMappedOutputAndSavingWritesTheJsonList()
        {
            // The workbench runs the /Workspace/Autostart command at start; the page's Add button adds a row.
            new CustomResetCommand().Run();
            // A shared singleton. Rows added here stay in it after the test unless they are
            // removed.
            var vm = CustomResetViewModel.Instance;
            vm.AddCommand.Execute(null);
            var row = vm.ResetDataList.Single();
            // "Drill down" is offered because an output in the tree's port mappings carries that
            // description.
            Assert.Contains("Drill down", row.ResetPortNames);
            row.PortName = "Drill down";

            Assert.True(vm.Save());

            var saved = JsonConvert.DeserializeObject<string[][]>(File.ReadAllText(tree.Active + "ResetOutputPorts.json"));
            // Each saved row holds the display name, the logical address and the physical address,
            // in that order.
            Assert.Equal(new[] { "Drill down", "#G.Drill.Down", "#LD5E.OUT1" }, saved.Single());
        }

        [Fact]
        public void DeletingAnotherOutputsMappingKeepsTheRowOfAStillMappedOutput()
        {
            new CustomResetCommand().Run();
            var vm = CustomResetViewModel.Instance;
            vm.AddCommand.Execute(null);
            // Last rather than Single: the shared list may already hold rows from an earlier test.
            var row = vm.ResetDataList.Last();
            row.PortName = "Drill down";
            try
            {
                // The port page: a described output is mapped (the row offers it), then its mapping is deleted.
                var glue = new MappingPort("#G.Glue.On", "#LD5E.OUT3", PortType.Output) { Desc = "Glue on" };
                PortMappingViewModel.Instance.AddPortMapping(glue);
                Assert.Contains("Glue on", row.ResetPortNames);
                PortMappingViewModel.Instance.RemovePortMapping(glue);

                // Removing a mapping withdraws its name from the row's choices. The row itself
                // stays because its own output is still mapped.
                Assert.DoesNotContain("Glue on", row.ResetPortNames);
                Assert.Contains(row, vm.ResetDataList);
            }
            finally
            {
                // Removing the row stops it from leaking into the other test, which expects
                // exactly one row after its own Add.
                vm.ResetDataList.Remove(row);
            }
        }
    }
}
