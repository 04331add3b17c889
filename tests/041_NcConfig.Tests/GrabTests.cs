using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using ICSharpCode.Core;
using Machine;
using NcConfig;
using WpfTestSupport;
using Xunit;

namespace NcConfig.Tests
{
    public class GrabTests : IClassFixture<ComponentTree>
    {
        readonly ComponentTree tree;

        public GrabTests(ComponentTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void TheGrabCommandSetsTheGripperCountSwitchesPortsAndButtonsByModeAndSavesThePerGripperParameters()
        {
            tree.Write(tree.Default + "Pmts/Grab.pmtx", "<?xml version=\"1.0\"?><Pmt Name=\"Grab\"><GrabCount>2</GrabCount></Pmt>");
            // The OEM's ParamView.xml still lists a gripper that the machine no longer has.
            tree.Write(tree.Oem + "ParamView.xml",
                "<ParamView><Category><CategoryOne><Grab MainNo=\"3\"><Item ID=\"318\" Path=\"Phoenix.G.Grab5.Pos0\" /></Grab></CategoryOne></Category></ParamView>");

            // As the workbench's /Workspace/Autostart runs it; Tocs\Grab\Grab.nccfg holds the ports and parameters.
            ComponentTree.Run("/Workspace/Autostart/Grab");

            var grab = GrabViewModel.Instance;
            var machine = MachineComponentsViewModel.Instance;
            Assert.True(grab.IsEnabled);
            Assert.Equal(2, grab.GrabCount);
            Assert.Equal(new[] { "Phoenix.G.GrabAll", "Phoenix.G.Grab1", "Phoenix.G.Grab2" }, grab.PrivatePortMappings.Select(p => p.LogicAddress));
            Assert.Equal(new[] { "GrabClamp" }, grab.Commands.Select(c => c.RealName));

            // Out of 1-20: the user is told and the count stays.
            WpfStandIn.ClearMessages();
            grab.GrabCount = 21;
            Assert.Contains("1-20", WpfStandIn.MessageTexts().Single());
            Assert.Equal(2, grab.GrabCount);

            grab.GrabCount = 3;
            Assert.True(grab.IsModified);
            Assert.Equal("Phoenix.G.Grab3", grab.PrivatePortMappings.Last().LogicAddress);
            Assert.True(grab.Save());

            Assert.Equal("3", XElement.Load(tree.Active + "Pmts/Grab.pmtx").Element("GrabCount").Value);
            // ParamView.xml: the totals, the Z limit, X and Y of each of the 3 grippers (StartID + gripper*IdStep + axis), ordered by ID.
            var items = XElement.Load(tree.Oem + "ParamView.xml").Descendants("Grab").Single().Elements("Item");
            Assert.Equal(new[] { "Phoenix.G.Grab.Count", "Phoenix.G.Grab.ZLimit0", "Phoenix.G.Grab1.Pos0", "Phoenix.G.Grab1.Pos1",
                "Phoenix.G.Grab2.Pos0", "Phoenix.G.Grab2.Pos1", "Phoenix.G.Grab3.Pos0", "Phoenix.G.Grab3.Pos1" },
                items.Select(i => (string)i.Attribute("Path")));
            Assert.Equal(new[] { "300", "301", "310", "311", "312", "313", "314", "315" }, items.Select(i => (string)i.Attribute("ID")));

            // Double-area mode: the A/B ports and buttons replace the normal ones.
            machine.IsDoubleAreaEnabled = true;
            Assert.Equal(new[] { "Phoenix.G.GrabAllA", "Phoenix.G.GrabAllB", "Phoenix.G.Grab1A", "Phoenix.G.Grab2A", "Phoenix.G.Grab3A" },
                grab.PrivatePortMappings.Select(p => p.LogicAddress));
            Assert.Equal(new[] { "GrabClampA", "GrabClampB" }, grab.Commands.Select(c => c.RealName));

            // The Machine menu's UpdateParameter archives the old-format ParamView.xml and regenerates it from the program's
            // template (Data\Parameter): the hub has the gripper write its entries.
            tree.Write(tree.Dir("Data", "Parameter") + "ParamView.xml", "<ParameterView><Category><CategoryOne><Grab MainNo=\"3\" /></CategoryOne></Category></ParameterView>");
            ((ICommand)((MenuItemDescriptor)AddInTree.BuildItem("/NcConfig/MainMenu/Machine/UpdateParameter", null)).Command).Execute(null);
            Assert.True(File.Exists(tree.Oem + "_ObsoleteFile/ParamView.xml"));
            items = XElement.Load(tree.Oem + "ParamView.xml").Descendants("Grab").Single().Elements("Item");
            Assert.Equal(new[] { "Phoenix.G.Grab.Count", "Phoenix.G.Grab.ZLimit0", "Phoenix.G.Grab1.Pos0", "Phoenix.G.Grab1.Pos1",
                "Phoenix.G.Grab2.Pos0", "Phoenix.G.Grab2.Pos1", "Phoenix.G.Grab3.Pos0", "Phoenix.G.Grab3.Pos1" },
                items.Select(i => (string)i.Attribute("Path")));
        }
    }
}
