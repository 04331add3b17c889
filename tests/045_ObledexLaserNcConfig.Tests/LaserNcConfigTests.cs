using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using Xunit;

namespace Obledex.Laser.NcConfig.Tests
{
    /// <summary>A config tree page (a navigation target named in the add-in tree).</summary>
    public class LaserCuttingPage : INavigationTarget
    {
        /// <summary>
        /// The page is only a target: the recording service captures the GoTo, so OnNavigate does
        /// nothing.
        /// </summary>
        public bool IsOpened => false;

        public void OnNavigate(string anchor, Dictionary<string, object> args)
        {
        }
    }

    public class LaserNcConfigTests
    {
        public LaserNcConfigTests()
        {
            // Reading Root builds the shared tree and loads the add-in tree before any test in the
            // class runs.
            Assert.NotNull(ConfigTree.Root);
        }

        [Fact]
        public void DeviceFilesGiveTheControllersAndTheirPortsForTheSelectors()
        {
            var controllers = LaserNc.GetService<IDeviceInfoService>().GetAllControllers(null).ToList();
            // Sorted here because this assertion does not depend on the order the service returns.
            Assert.Equal(new[] { "EXIO", "LD5E" }, controllers.Select(c => c.Name).OrderBy(n => n));

            var ld5e = controllers.Single(c => c.Name == "LD5E");
            Assert.Equal(TopologyNodeTypes.LambdaEtherCATPulseController, ld5e.Type);
            Assert.Equal(4, ld5e.PulseDriverCount);
            // BitPort.cfg of the Default layer refines IN1 only.
            var in1 = ld5e.PhysicalPorts.Single(p => p.Name == "IN1");
            Assert.True(in1.Polarity);
            Assert.True(in1.IsFilter);
            Assert.Equal(4, in1.SampleInterval);
            // IN2 has no BitPort.cfg entry, so it keeps the default polarity.
            Assert.False(ld5e.PhysicalPorts.Single(p => p.Name == "IN2").Polarity);
            // X1 is a terminal port (X/Y with a number), so it is an outer input bit port.
            Assert.Equal(PortTypes.OuterInputBitPort, controllers.Single(c => c.Name == "EXIO").PhysicalPorts.Single(p => p.Name == "X1").Type);

            // The topology page puts the controllers under the device tree's root; the selectors then
            // get their ports through the physical port providers of the add-in tree.
            var connection = LaserNc.GetService<ConnectionNode>();
            // This replaces the children of the service's shared ConnectionNode, which later tests
            // also read. The config page test sets them again itself.
            connection.Children = controllers.Cast<ITopologyNode>().ToList();
            var inputs = PortSourceManager.GetPortSource(PortTypes.InputBitPort).Select(p => p.GPath).OrderBy(p => p).ToList();
            // GPaths are "#Controller.Port". EXIO's outer input X1 and LD5E's Estop count as input
            // bit ports too.
            Assert.Equal(new[] { "#EXIO.X1", "#LD5E.Estop", "#LD5E.IN1", "#LD5E.IN2" }, inputs);
            Assert.Equal(new[] { "#EXIO.X1", "#EXIO.Y1" }, PortSourceManager.GetPortSource(PortTypes.OuterPort).Select(p => p.GPath));
            // An array of port types gives the ports of all the listed types.
            Assert.Equal(new[] { "#LD5E.AD1", "#LD5E.DA1" }, PortSourceManager.GetPortSource(new[] { PortTypes.InputAnalogPort, PortTypes.OutputAnalogPort }).Select(p => p.GPath));
        }

        [Fact]
        public void ControllerAndEtherCATLookupsReadTheCatalogs()
        {
            var controllers = LaserNc.GetService<IControllerInfoService>();
            Assert.Equal(ControllerTypes.Extend, controllers.LookupControllerType("EXIO"));
            // A name missing from the catalog gives Unknown rather than an exception.
            Assert.Equal(ControllerTypes.Unknown, controllers.LookupControllerType("WH108C"));
            // Names come back in catalog file order, LD5E first.
            Assert.Equal(new[] { "LD5E", "EXIO" }, controllers.GetControllerNames());

            var slaves = LaserNc.GetService<IEtherCATSlaveInfoService>();
            Assert.Equal("Servo", slaves.LookupDriverType("0x0000066F", "0x60380004"));
            Assert.Equal("Acme_S6", slaves.LookupEtherCATSlaveInfo("S6").Name);
            // A known vendor with an unknown product gives a placeholder that keeps the vendor's name.
            var unknown = slaves.LookupEtherCATSlaveInfo("0x0000066F", "0x1");
            Assert.Equal("Acme", unknown.VendorName);
            Assert.Null(unknown.Type);

            var id = LaserNc.GetService<IEtherCATSlaveIdManager>().GetServoId(37);
            // Servo 37 is expected to split into IdBase 2, Id 5 and LocalId 0.
            Assert.Equal((2, 5, 0), (id.IdBase, id.Id, id.LocalId));
        }

        [Fact]
        public void ControllerChildrenBecomeDriveExioAndUnknownNodes()
        {
            // A fresh ConnectionNode, not the service's, so these appends leave the shared tree
            // alone.
            var connection = new ConnectionNode();
            connection.AppendChild("LD5E");
            var controller = connection.LastChild;
            Assert.Equal(TopologyNodeTypes.LambdaEtherCATPulseController, controller.Type);
            Assert.False(controller.CanBeRemove);

            controller.AppendChild(new DriverInfo { VendorName = "Acme", Model = "S6", IsEtherCAT = true });
            // The EXIO name is built from the ids as 8-digit hex, for example 0x1A becomes
            // 0x0000001A.
            controller.AppendChild(new ExioInfo("", "") { VendorId = 0x1A, ProductId = 0x20 });
            // With no info, the child is an UnknownSlaveNode.
            controller.AppendChild();
            var drive = Assert.IsType<DriverNode>(controller.Children[0]);
            // Name and product name come from the catalog entry matched by vendor name and model,
            // Acme and S6.
            Assert.Equal((TopologyNodeTypes.EtherCATServo, "Acme_S6", "Acme_S6"), (drive.Type, drive.Name, drive.ProductName));
            Assert.Equal("0x0000001A_0x00000020", Assert.IsType<ExioNode>(controller.Children[1]).Name);
            Assert.Equal("Unknown", Assert.IsType<UnknownSlaveNode>(controller.Children[2]).Name);

            controller.RemoveChild(0);
            // Removing child 0 renumbers the rest from 0.
            Assert.Equal(new[] { 0, 1 }, controller.Children.Select(c => c.Index));

            drive.AppendChild();
            drive.AppendChild();
            // After two appends the last Id is 1, so the drive's child Ids count from 0.
            Assert.Equal(1, drive.LastChild.EtherCATId.Id);
            Assert.Same(drive, drive.LastChild.Parent);
        }

        [Fact]
        public void ModFileReadsModulesAndEditsThemInMemory()
        {
            var path = ConfigTree.Write(Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik", "DravaVik.mod"),
                "<Mods><DravaVik>" +
                "<Member Type=\"Double\" Name=\"Power\" Value=\"50\"><Attrs><Desc>${LS:Laser.Power,Power}</Desc><Port>Out</Port></Attrs></Member>" +
                "<Member Type=\"Boolean\" Name=\"Gas\" Value=\"false\" />" +
                "</DravaVik></Mods>");
            var file = LaserNc.GetService<IModFileManager>().Open(path);

            // Members are addressed as "Module/Member".
            var power = file["DravaVik/Power"];
            Assert.Equal(("Double", "50", "Out"), (power.Type, power.Value, power.Attrs["Port"]));
            Assert.Null(file["DravaVik/Missing"]);
            Assert.Equal(2, file.Nodes("DravaVik").Count());

            // Adding to a module updates members of the same name and appends the others.
            file.AddMod("DravaVik", new List<ModNode> { new ModNode { Type = "Double", Name = "Power", Value = "80" }, new ModNode { Type = "Int", Name = "Delay", Value = "3" } });
            Assert.Equal("80", file["DravaVik/Power"].Value);
            file.RemoveMod("DravaVik", new List<ModNode> { file["DravaVik/Gas"] });
            // Gas is gone, and Delay follows Power in append order.
            Assert.Equal(new[] { "Power", "Delay" }, file.Mods().Single().Value.Select(n => n.Name));
            // Setting a member whose Desc is empty removes it from the page's module.
            var hidden = new ModNode { Type = "Int", Value = "0" };
            hidden.Attrs["Desc"] = "";
            file["DravaVik/Delay"] = hidden;
            Assert.Null(file["DravaVik/Delay"]);
        }

        [Fact]
        public void GoToFindsTheConfigTreePageAndNavigatesToIt()
        {
            var navigation = new RecordingNavigationService();
            // The page id is looked up under /NcConfig/Workbench/ConfigTree. This overload pushes
            // onto the stack.
            navigation.GoTo("LaserCutting", "Power");
            Assert.IsType<LaserCuttingPage>(navigation.Target);
            Assert.Equal(("Power", true), (navigation.Anchor, navigation.PushStack));
            // An id with no page throws EntryPointNotFoundException.
            Assert.Throws<System.EntryPointNotFoundException>(() => navigation.GoTo("NoSuchPage"));
        }

        [Fact]
        public void PathHelperTakesTheConfigDirectoriesFromBootstrapperCfg()
        {
            // GetFullPath, because PathHelper gives the "../" entries of Bootstrapper.cfg
            // resolved.
            Assert.Equal(Path.GetFullPath(ConfigTree.ActiveConfig), PathHelper.ActiveConfigDir);
            Assert.Equal(Path.GetFullPath(ConfigTree.OEMConfig), PathHelper.OEMConfigDir);
            Assert.Equal(Path.GetFullPath(ConfigTree.DefaultConfig), PathHelper.DefaultConfigDir);
            // NcConfig sits beside Bin under Root.
            Assert.Equal(Path.Combine(ConfigTree.Root, "NcConfig"), PathHelper.NcConfig);
        }

        [Fact]
        public void TheValidationRulesCheckRequiredTextPatternsAndPlainNumbers()
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            // IsRequired is false by default, so an empty string passes.
            Assert.True(new NotEmptyValidationRule().Validate("", culture).IsValid);
            var empty = new NotEmptyValidationRule { IsRequired = true }.Validate("", culture);
            Assert.Equal((false, "不可为空"), (empty.IsValid, empty.ErrorContent));
            // A blank counts as not empty.
            Assert.True(new NotEmptyValidationRule { IsRequired = true }.Validate(" ", culture).IsValid);

            var pattern = new PatternValidationRule { Pattern = "^[A-Z]\\d$", PatternDescription = "A letter and a digit" };
            Assert.True(pattern.Validate("X1", culture).IsValid);
            // A failed match reports the PatternDescription as its error.
            Assert.Equal("A letter and a digit", pattern.Validate("x12", culture).ErrorContent);

            // Without a range any plain decimal passes; leading zeros, bare points and exponents do not.
            var range = new RangeValidationRule();
            Assert.Equal(new[] { true, true, false, false, false, false },
                new[] { "-0.5", "+12", "01", ".5", "1e3", "" }.Select(v => range.Validate(v, culture).IsValid));
            // A trailing point fails with the "not a valid number" message.
            Assert.Equal("不是有效数值", range.Validate("1.", culture).ErrorContent);
        }

        /// <summary>
        /// Records the arguments of GoTo instead of navigating.
        /// </summary>
        sealed class RecordingNavigationService : INavigationService
        {
            public INavigationTarget Target;
            public string Anchor;
            public bool PushStack;

            public void GoTo(INavigationTarget navigationTarget, string anchor, Dictionary<string, object> args, bool pushStack)
            {
                Target = navigationTarget;
                Anchor = anchor;
                PushStack = pushStack;
            }

            public void GoBack()
            {
            }
        }
    }
}
