using System;
using System.Collections.Generic;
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
        // The base constructor already reads the files beside the plug-in (Port.xml), so the folder is known by name first.
        static readonly Dictionary<string, string> Folders = new Dictionary<string, string>();

        public FolderAddin(string name, string folder) : base(Remember(name, folder))
        {
        }

        static string Remember(string name, string folder)
        {
            Folders[name] = folder;
            return name;
        }

        protected override string AssemblyLocation { get { return Folders[Name]; } }

        /// <summary>What a component plug-in's constructor calls to read its Tocs\&lt;name&gt;\&lt;name&gt;.nccfg.</summary>
        public void LoadNccfg()
        {
            Loadnccfg(Name);
        }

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
        public void SavingTheComponentsPageWritesTocsPortsParamViewStubsAxesRotaryNamesAndTheDoubleAreaFlag()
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
            // The rotary axis B (4) renamed W: its name goes to CNC_Append.lua, its pmtx moves.
            File.WriteAllText(tree.Default + "CNC_Append.lua", "CNC_User = { }");
            File.WriteAllText(tree.Active + "Pmts/B.pmtx", "<Pmt Name=\"B\"><Speed>4</Speed></Pmt>");
            CNC.Instance.AxisList[4].Name = "W";
            Assert.True(vm.Save());

            Assert.Contains("[4] = \"W\"", File.ReadAllText(tree.Oem + "CNC_Append.lua"));
            Assert.Equal("4", XElement.Load(tree.Active + "Pmts/W.pmtx").Element("Speed").Value);
            Assert.False(File.Exists(tree.Active + "Pmts/B.pmtx"));

            var tocs = File.ReadAllText(tree.Oem + "Tocs.lua");
            Assert.DoesNotContain("\"Drill\"", tocs);
            // Each toc keeps its own folder (Bin, the Tocs folder beside it, DefaultConfig).
            Assert.Contains("{\"Base\", binDir};", tocs);
            Assert.Contains("{\"Saw\", tocsDir .. \"Saw/\"};", tocs);
            Assert.Contains("{\"Last\", defaultDir .. \"Tocs/\" .. \"Last/\"};", tocs);
            Assert.DoesNotContain("Drill", vm.TocList);
            var multiTask = File.ReadAllText(tree.Bin + "MultiTaskManageConfig.lua");
            Assert.Contains("IsDoublePageEnabled = \"True\";", multiTask);
            Assert.Contains("WorkCoorColumnVisibility = \"False\";", multiTask);
            bool doubleArea = false;
            Assert.True(vm.ReadParam("DoubleArea", "IsEnable", ref doubleArea));
            Assert.True(doubleArea);
            // Ports: the shared map goes to Active\IOMap.cfg, where the disabled drill's port (its Port.xml) loses its
            // physical address; parameter view and stubs lose the drill too.
            var iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("", (string)iomap.Elements("O").Single(o => (string)o.Attribute("L") == "#G.Drill.Down").Attribute("P"));
            var cates = XElement.Load(tree.Oem + "ParamView.xml").Descendants("Cate").ToDictionary(c => (string)c.Attribute("MainNo"), c => c.Elements().Count());
            Assert.Equal(1, cates["Base"]);
            Assert.Equal(0, cates["Drill"]);
            Assert.Equal("Saw.Start = Main.Start", File.ReadAllText(tree.Oem + "Stub.ncprog").Trim());
            Assert.DoesNotContain("Drill", File.ReadAllText(tree.Oem + "Stub.target"));
            // The axis: its pmtx deactivated, its ports (AxisEnable.nccfg) out of the map.
            Assert.Equal("False", XElement.Load(tree.Active + "Pmts/A.pmtx").Element("Activated").Value);
            iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("", (string)iomap.Elements("O").Single(o => (string)o.Attribute("L") == "#G.Axis3.Enable").Attribute("P"));
            // Named back (the other tests' CNC.lua names).
            CNC.Instance.AxisList[4].Name = "B";
            Assert.True(vm.Save());
            Assert.Contains("[4] = \"B\"", File.ReadAllText(tree.Oem + "CNC_Append.lua"));
            Assert.True(File.Exists(tree.Active + "Pmts/B.pmtx"));
        }

        [Fact]
        public void AComponentReadsItsAxesParametersFunctionsAndPortsFromItsNccfg()
        {
            // The program looks in Tocs\<name> two folders above its own.
            var tocs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "Tocs", "Probe047"));
            tree.Write(Path.Combine(tocs, "Probe047.nccfg"), "<Component Category=\"Tool\" Name=\"Probe047\" Group=\"Measure\">" +
                "<OwnerAxes><Axis PYIndex=\"3\" /></OwnerAxes>" +
                "<ParamView MainNo=\"2.1\"><Item Path=\"#Phoenix.G.Probe.Speed\" ID=\"5\" /><Axes><Item Path=\"Axis{0}.Home\" StartID=\"100\" IdStep=\"2\" /></Axes></ParamView>" +
                "<Functions><Action Path=\"Probe.Touch\" ShowAsPort=\"True\" /><Action Path=\"Probe.Lift\" /><Port Path=\"Probe.Clamp\" /></Functions>" +
                "<IO><O L=\"#G.Axis{Axis}.Brake\" P=\"#{LD}.OUT9\" D=\"Brake\" /></IO></Component>");
            // Its folder gets the port texts missing from the resources (Probe047.zh.resx).
            var probe = new FolderAddin("Probe047", Directory.CreateDirectory(tree.Dir("Components", "Probe047")).FullName);
            try
            {
                probe.LoadNccfg();
            }
            finally
            {
                Directory.Delete(tocs, true);
            }

            Assert.Equal(("Tool", "Measure", "3"), (probe.Category, probe.GroupName, string.Join(",", probe.OwnerAxes)));
            Assert.Equal(new[] { "#Phoenix.G.Probe.Speed 2.1 5", "Axis0.Home 2.1 100", "Axis1.Home 2.1 102", "Axis2.Home 2.1 104" },
                probe.ParamView.Select(p => p.Path + " " + p.MainNo + " " + p.Number));
            // An action shown as a port, an action, and a port (opened and closed).
            Assert.Equal(new[] { (true, false), (false, true), (true, false), (true, false) }, probe.Functions.Select(f => (f.IsPort, f.IsAction)));
            var brake = probe.PrivatePortMappings.Single();
            Assert.Equal(("#G.Axis3.Brake", "#LD5E.OUT9", PortType.PortOutput), (brake.LogicAddress, brake.PhysicalAddress, brake.PortType));
            Assert.True(File.Exists(Path.Combine(tree.Dir("Components", "Probe047"), "Probe047.zh.resx")));
        }

        [Fact]
        public void AComponentsPortFileReadsThePortsAfterAComment()
        {
            var dir = tree.Dir("Components", "Clamp047");
            tree.Write(dir + "Port.xml", "<IO><I L=\"#G.Clamp047.Closed\" /><!-- outputs --><O L=\"#G.Clamp047.Close\" /></IO>");
            var clamp = new FolderAddin("Clamp047", dir);

            Assert.Equal(new[] { "#G.Clamp047.Closed", "#G.Clamp047.Close" }, clamp.PrivatePortMappings.Select(p => p.LogicAddress));
        }

        [Fact]
        public void SwitchingAComponentTellsEveryEnabledChangedHandlerBeforeTheSetterReturns()
        {
            var lamp = new FolderAddin("Lamp047", tree.Dir("Components", "Lamp047"));
            Assert.False(lamp.IsEnabled);
            var seen = new List<string>();
            lamp.IsEnabledChanged += (s, e) => seen.Add("view " + lamp.IsEnabled);
            lamp.IsEnabledChanged += (s, e) => seen.Add("list " + lamp.IsEnabled);

            lamp.IsEnabled = true;
            lamp.IsEnabled = false;

            Assert.Equal(new[] { "view True", "list True", "view False", "list False" }, seen);
        }

        [Fact]
        public void APortWithoutItsOwnTextShowsThePortsGeneralText()
        {
            var port = new ComponentMappingPort("#G.Probe.Lamp", "", PortType.PortOutput);

            Assert.Equal(((MappingPort)port).Desc, port.Description);
            Assert.Equal(port.Description, port.Desc);
        }

        [Fact]
        public void ACommonParameterStaysInTheCommonPageWhenItsCategoryIsNotTheLast()
        {
            var common = tree.Dir("UI", "Pages") + "CommonPara.cfg";
            try
            {
                File.WriteAllText(tree.Oem + "ParamView.xml", "<ParamView><Category><CategoryOne><Cate MainNo=\"1.1\" /><Cate MainNo=\"1.2\" /></CategoryOne></Category></ParamView>");
                tree.Write(common, "<CommonPara />");
                MachineComponentsViewModel.Instance.UpdateParamViewXml(new List<ParamEntity> { new ParamEntity("#Phoenix.G.Drill.Depth", "1.1", true, null, 7) }, new List<ParamEntity>());

                Assert.Equal("#Phoenix.G.Drill.Depth", (string)XElement.Load(common).Elements("Item").Single().Attribute("Path"));
                Assert.Equal("7", (string)XElement.Load(tree.Oem + "ParamView.xml").Descendants("Item").Single().Attribute("ID"));
            }
            finally
            {
                File.Delete(common);
                File.Delete(tree.Oem + "ParamView.xml");
            }
        }

        [Fact]
        public void PanelLinkPutsTheConnectedPanelIntoTocsAndItsParameterIntoParamView()
        {
            var vm = MachineComponentsViewModel.Instance;
            File.WriteAllText(tree.Oem + "ParamView.xml", "<ParamView><Category><CategoryOne><Cate MainNo=\"1.1\" /></CategoryOne></Category></ParamView>");
            var link = DeviceConfigViewModel.BusLinks[BusLink.控制器];
            var panel = new Controller(link, "WH108C", new ControllerInfo("WH108C", "Panel", "", ControllerCategory.PANEL), new List<BitPort>());
            link.Controllers.Add(panel);
            try
            {
                PanelLink.Instance.SavePanelLink();
            }
            finally
            {
                link.Controllers.Remove(panel);
            }

            Assert.Equal(PanelLinkType.WH108C, PanelLink.Instance.CurrentLink);
            Assert.Contains("{\"WH108C\", tocsDir .. \"WH108C/\"};", File.ReadAllText(tree.Oem + "Tocs.lua"));
            var item = XElement.Load(tree.Oem + "ParamView.xml").Descendants("Item").Single();
            Assert.Equal(("11046", "Phoenix.G.AutoOption.IsGxxFrpAffectsG00Frp"), ((string)item.Attribute("ID"), (string)item.Attribute("Path")));

            // The panel gone: no link, the panel's toc and its parameter are taken out again.
            PanelLink.Instance.SavePanelLink();
            Assert.Equal(PanelLinkType.NONE, PanelLink.Instance.CurrentLink);
            Assert.DoesNotContain("WH108C", File.ReadAllText(tree.Oem + "Tocs.lua"));
            Assert.Empty(XElement.Load(tree.Oem + "ParamView.xml").Descendants("Item"));
            File.Delete(tree.Oem + "ParamView.xml");
        }
    }
}
