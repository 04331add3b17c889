using System.IO;
using System.Linq;
using System.Xml.Linq;
using Machine;
using Machine.Tests;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// DoubleArea's pin mappings come from Tocs\DoubleArea\DoubleArea.nccfg two folders above the program's base
    /// directory; for the tests that is this project's folder (bin/Debug/../..), which ships one.
    /// </summary>
    [Collection("MachineTree")]
    public class DoubleAreaTests
    {
        readonly ConfigTree tree;

        public DoubleAreaTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void EnablingDoubleAreaAndMappingItsPinsSavesTheFlagAndThePorts()
        {
            // The workbench runs the /Workspace/Autostart command at start.
            new DoubleAreaCommand().Run();
            var vm = DoubleAreaViewModel.Instance;
            Assert.False(vm.IsEnabled);
            Assert.Equal(new[] { "Phoenix.G.DoubleArea.StartA", "Phoenix.G.DoubleArea.StartB" }, vm.PrivatePortMappings.Select(p => p.LogicAddress));

            vm.IsEnabled = true;
            Assert.True(MachineComponentsViewModel.Instance.IsDoubleAreaEnabled);
            vm.PrivatePortMappings[0].PhysicalAddress = "#LD5E.IN1";
            Assert.True(vm.IsModified);
            Assert.True(vm.Save());

            bool enabled = false;
            Assert.True(MachineComponentsViewModel.Instance.ReadParam("DoubleArea", "IsEnable", ref enabled));
            Assert.True(enabled);
            var iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("#LD5E.IN1", (string)iomap.Elements("I").Single(i => (string)i.Attribute("L") == "Phoenix.G.DoubleArea.StartA").Attribute("P"));
        }
    }
}
