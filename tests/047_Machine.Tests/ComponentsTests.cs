using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NcConfig;
using Xunit;

namespace Machine.Tests
{
    /// <summary>A component plug-in as the workbench's component parts build them: its ports and parameters sit beside it.</summary>
    public class FolderAddin : BasicAddin
    {
        readonly string folder;

        public FolderAddin(string name, string folder) : base(name)
        {
            this.folder = folder;
        }

        protected override string AssemblyLocation { get { return folder; } }

        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    [Collection("MachineTree")]
    public class ComponentsTests
    {
        readonly ConfigTree tree;

        public ComponentsTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void SavingTheComponentsPageWritesTocsPortsParamViewStubsAxesAndTheDoubleAreaFlag()
        {
            var vm = MachineComponentsViewModel.Instance;
            var drillDir = tree.Dir("Components", "Drill");
            tree.Write(drillDir + "Port.xml", "<IO><O L=\"#G.Drill.Down\" D=\"Drill down\" /></IO>");
            tree.Write(drillDir + "ParamView.xml", "<ParamView MainNo=\"Drill\"><Item Path=\"#Phoenix.G.Drill.Speed\" /></ParamView>");
            var drill = new FolderAddin("Drill", drillDir);
            Assert.True(drill.IsEnabled);
            // A component that owns axis A (3); not in Tocs.lua, so it is off and A goes off with it on Save.
            File.WriteAllText(tree.Default + "Pmts/A.pmtx", "<?xml version=\"1.0\"?><Pmt Name=\"A\"><Speed>100</Speed><Activated>True</Activated></Pmt>");
            var rotary = new FolderAddin("RotaryTable", tree.Dir("Components", "RotaryTable")) { OwnerAxes = { 3 } };
            Assert.False(rotary.IsEnabled);

            drill.IsEnabled = false;
            vm.IsDoubleAreaEnabled = true;
            Assert.True(vm.Save());

            var tocs = File.ReadAllText(tree.Oem + "Tocs.lua");
            Assert.DoesNotContain("\"Drill\"", tocs);
            Assert.Contains("{\"Base\", binDir};", tocs);
            Assert.DoesNotContain("Drill", vm.TocList);
            var multiTask = File.ReadAllText(tree.Bin + "MultiTaskManageConfig.lua");
            Assert.Contains("IsDoublePageEnabled = \"True\";", multiTask);
            Assert.Contains("WorkCoorColumnVisibility = \"False\";", multiTask);
            bool doubleArea = false;
            Assert.True(vm.ReadParam("DoubleArea", "IsEnable", ref doubleArea));
            Assert.True(doubleArea);
            // Ports: the shared map goes to Active\IOMap.cfg; parameter view and stubs lose the disabled drill.
            var iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("#LD5E.OUT1", (string)iomap.Elements("O").Single(o => (string)o.Attribute("L") == "#G.Drill.Down").Attribute("P"));
            var cates = XElement.Load(tree.Oem + "ParamView.xml").Descendants("Cate").ToDictionary(c => (string)c.Attribute("MainNo"), c => c.Elements().Count());
            Assert.Equal(1, cates["Base"]);
            Assert.Equal(0, cates["Drill"]);
            Assert.Equal("Saw.Start = Main.Start", File.ReadAllText(tree.Oem + "Stub.ncprog").Trim());
            Assert.DoesNotContain("Drill", File.ReadAllText(tree.Oem + "Stub.target"));
            // The axis: its pmtx deactivated, its ports (AxisEnable.nccfg) out of the map.
            Assert.Equal("False", XElement.Load(tree.Active + "Pmts/A.pmtx").Element("Activated").Value);
            iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("", (string)iomap.Elements("O").Single(o => (string)o.Attribute("L") == "#G.Axis3.Enable").Attribute("P"));
        }
    }
}
