using System.Linq;
using Machine;
using NcConfig;
using Xunit;

namespace NcConfig.Tests
{
    public class SawTests : IClassFixture<ComponentTree>
    {
        public SawTests(ComponentTree tree)
        {
        }

        [Fact]
        public void TheSawCommandLoadsTheSawPortsEnabledAsTheComponentsPageSaysAndSavesAnEditedMapping()
        {
            // As the workbench's /Workspace/Autostart runs it; Tocs\Saw\Saw.nccfg holds the saw's axis and ports.
            ComponentTree.Run("/Workspace/Autostart/Saw");

            var saw = SawViewModel.Instance;
            var machine = MachineComponentsViewModel.Instance;
            Assert.Contains(saw, machine.Addins);
            Assert.True(machine.IsSawEnabled);
            Assert.True(saw.IsEnabled);
            Assert.Equal(new[] { 3 }, saw.OwnerAxes);
            Assert.Equal(new[] { "Phoenix.G.SawUp3", "Phoenix.G.SawDown3" }, saw.PrivatePortMappings.Select(p => p.LogicAddress));
            Assert.Equal(new[] { PortType.PortInput, PortType.PortOutput }, saw.PrivatePortMappings.Select(p => p.PortType).ToArray());

            // Editing a mapping marks the page modified; Save merges it into the machine's port map.
            var down = saw.PrivatePortMappings[1];
            down.PhysicalAddress = "#LD5E.OUT2";
            Assert.True(saw.IsModified);
            Assert.True(saw.Save());
            Assert.False(saw.IsModified);
            Assert.Equal("#LD5E.OUT2", PortMappingViewModel.Instance.PortMappings.Single(p => p.LogicAddress == "Phoenix.G.SawDown3").PhysicalAddress);

            // Switching the saw off on the components page disables the component and frees its port.
            machine.IsSawEnabled = false;
            Assert.False(saw.IsEnabled);
            Assert.Equal("", down.PhysicalAddress);
        }
    }
}
