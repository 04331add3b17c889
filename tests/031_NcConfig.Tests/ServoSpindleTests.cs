using System.IO;
using System.Linq;
using System.Xml.Linq;
using Machine;
using NcConfig;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// One ComponentTree is shared by every test in this class. Its Active and Oem folders are
    /// where Save writes.
    /// </summary>
    public class ServoSpindleTests : IClassFixture<ComponentTree>
    {
        readonly ComponentTree tree;

        public ServoSpindleTests(ComponentTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void TheServoSpindleCommandExpandsThePortsAndParametersPerSpindleAxisAndTheMachineSaveWritesTheAxisAndCncAppend()
        {
            // As the workbench's /Workspace/Autostart runs it; the shipped CNC.lua names axis 3 (S) the servo spindle.
            ComponentTree.Run("/Workspace/Autostart/ServoSpindle");

            var item = ServoSpindleViewModel.Instance.ServoSpindleItems.Single();
            Assert.Equal("ServoSpindle", item.Name);
            Assert.True(item.IsEnabled);
            Assert.Equal(new[] { 3 }, item.OwnerAxes);
            var port = item.PrivatePortMappings.Single();
            Assert.Equal("Phoenix.G.SpindleOn0", port.LogicAddress);
            Assert.Equal("Servo spindle S1 on", ((ComponentMappingPort)port).Description);
            // Paths and numbers are checked in the same order: 500 belongs to the spindle speed
            // and 513 to the axis 3 gear.
            Assert.Equal(new[] { "Phoenix.G.ServoSpindle0.Speed", "Phoenix.G.Axis3.Gear" }, item.ParamView.Select(p => p.Path));
            Assert.Equal(new[] { 500, 513 }, item.ParamView.Select(p => p.Number));

            // The machine-wide save (the components page) runs the item's save of the spindle axis and CNC_Append.lua.
            var machine = MachineComponentsViewModel.Instance;
            // The machine is marked modified first, as an edit on the components page would leave
            // it.
            machine.IsModified = true;
            Assert.True(machine.Save());

            // S.pmtx is the parameter file of the axis the script names S.
            var s = XElement.Load(tree.Active + "Pmts/S.pmtx");
            Assert.Equal("False", s.Element("IsCheckLimit").Value);
            Assert.Equal("0", s.Element("EncoderType").Value);
            Assert.Equal("360", s.Element("ThreadPitch").Value);
            var append = File.ReadAllText(tree.Oem + "CNC_Append.lua");
            // The pattern takes either Lua key form, IsServoSpindle or ["IsServoSpindle"], with
            // any whitespace around = and {.
            Assert.Matches(@"ServoSpindle\s*=\s*\{\s*\[?""?IsServoSpindle""?\]?\s*=\s*true", append);
        }
    }
}
