using System.IO;
using System.Linq;
using System.Xml.Linq;
using Machine.Tests;
using NcConfig;
using NcConfig.ConfigHelper.Toc;
using Xunit;

namespace BoardConfig.Tests
{
    /// <summary>
    /// Tests in this collection share the one machine tree and run one after another, so the files
    /// written here stay put while the test runs.
    /// </summary>
    [Collection("MachineTree")]
    public class BoardConfigTests
    {
        readonly ConfigTree tree;

        public BoardConfigTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void EnablingThePanelCopiesItsTocSavesItsMappingsAndDisablingTakesThemOut()
        {
            // An EX52A board on the bus (the driver stand-in lists it from its .device file), the Panel Toc in Tocs\.
            File.WriteAllText(tree.Bin + "DriverCH365/EX52A.device", "<?xml version=\"1.0\"?><Device Type=\"Obledex.MotionControl.EX52A\" Dll=\"EX52A.dll\" CType=\"3\" HasHandwheel=\"false\" DescriptorCH=\"EX52A\" DescriptorEN=\"Board panel\"><Ports>"
                + "<OutputBitPort Name=\"OUT1\" /><OutputBitPort Name=\"OUT2\" /></Ports></Device>");
            File.WriteAllText(tree.Oem + "Connection.cfg", "<Connection><Bus><Controller Type=\"LD5E\" /><Controller Type=\"EX52A\" /></Bus><Bus /></Connection>");
            tree.Write(tree.Dir("Tocs", "Panel") + "Panel.toc", "Panel");
            tree.Write(tree.Dir("Tocs", "Panel") + "Panel.nccfg",
                "<Config Category=\"Component\" Name=\"Panel\"><IO><O L=\"Phoenix.G.Panel.Lamp\" P=\"\" D=\"Lamp\" /><O L=\"Phoenix.G.Panel.Buzzer\" P=\"\" D=\"Buzzer\" /></IO></Config>");

            // Cleared here so the message assertion after enabling sees only what enabling raised.
            WpfTestSupport.WpfStandIn.ClearMessages();

            var vm = BoardConfigViewModel.Instance;
            // The panel must start disabled, so setting it true is a real change that runs the
            // enable path.
            Assert.False(vm.IsPanelShow);
            vm.IsPanelShow = true;

            // Both pins still unmapped: the save inside enabling refuses them (one blank address twice), the Toc goes on.
            Assert.Equal(new[] { "BoardConfig.Addin.ExistsSamePort" }, WpfTestSupport.WpfStandIn.MessageTexts());
            Assert.True(File.Exists(tree.Oem + "Tocs/Panel/Panel.toc"));
            Assert.Contains("Panel", TocService.Instance.TocNames);
            Assert.Equal(new[] { "Phoenix.G.Panel.Lamp", "Phoenix.G.Panel.Buzzer" }, vm.PrivatePortMappings.Select(p => p.LogicAddress));

            // The page's grid: map the lamp, Save.
            vm.PrivatePortMappings[0].PhysicalAddress = "#EX52A.OUT1";
            // With the lamp mapped only the buzzer's address is blank, so no address repeats and
            // the save goes through.
            Assert.True(vm.Save());
            var iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.Equal("#EX52A.OUT1", (string)iomap.Elements("O").Single(o => (string)o.Attribute("L") == "Phoenix.G.Panel.Lamp").Attribute("P"));
            var nccfg = XElement.Load(tree.Oem + "Tocs/Panel/Panel.nccfg");
            Assert.Equal("#EX52A.OUT1", (string)nccfg.Element("IO").Elements("O").First().Attribute("P"));

            // Disabling takes the Toc out and drops every Phoenix.G.Panel. mapping from IOMap.cfg.
            vm.IsPanelShow = false;
            Assert.DoesNotContain("Panel", TocService.Instance.TocNames);
            iomap = XElement.Load(tree.Active + "IOMap.cfg");
            Assert.DoesNotContain(iomap.Elements(), o => ((string)o.Attribute("L")).StartsWith("Phoenix.G.Panel."));
        }
    }
}
