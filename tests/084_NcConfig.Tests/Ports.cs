/*
 * Checks the port model of the device tree's LD5E controller. It covers mappings between logic
 * addresses and physical ports, the menu command that opens the mapping page, the bit-port page
 * and its file, and output port protection. Every test here shares one DeviceTree fixture through
 * the DeviceTree collection, so xUnit runs them one after another on the same folders and
 * singletons. The polarity test puts its file back and reloads the view model in a finally block.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcConfig;
using NcConfig.Controls.ConfigTree;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>The port model over the device tree's LD5E (inputs IN1 IN2 Estop, outputs OUT1 OUT2 Brake1).</summary>
    [Collection("DeviceTree")]
    public class PortTests
    {
        readonly DeviceTree tree;

        public PortTests(DeviceTree tree)
        {
            this.tree = tree;
            tree.Use();
        }

        static int Usage(string controller, string port)
        {
            // Counts how many mappings currently use the given port of the given controller.
            return PortMappingManager.Instance.PortsStatus[controller][port].UsageCounter;
        }

        [Fact]
        public void AMappingWithABadAddressIsInvalidAndBlocksTheSaveAGoodOneIsTrackedAndSaved()
        {
            var vm = PortMappingViewModel.Instance;
            Assert.Contains(vm.PortMappings, m => m.LogicAddress == "#G.X_Home" && m.OwnnerController == "LD5E" && m.PhysicalPortName == "IN1");
            var ioMap = tree.Active + "IOMap.cfg";
            // Kept to prove that the failed save leaves IOMap.cfg untouched.
            var before = File.ReadAllText(ioMap);

            // A port name with a trailing part, and a logic address without a prefix.
            var badPort = new MappingPort("#G.Y_Home", "#LD5E.IN2.x", PortType.Input);
            var badLogic = new MappingPort("Y_Home", "#LD5E.IN2", PortType.Input);
            // The .x after IN2 flags the physical side, and that makes the whole mapping invalid.
            Assert.True(badPort.IsPhysicalAddressInvalid);
            Assert.True(badPort.IsInvalid);
            Assert.True(badLogic.IsLogicAddressInValid);
            vm.AddPortMapping(badPort);
            // A single invalid mapping in the list blocks saving.
            Assert.False(vm.CanSave);
            Assert.False(vm.Save());
            Assert.Equal(before, File.ReadAllText(ioMap));
            // Removing the bad mapping makes the list saveable again. badLogic was never added, so
            // it is only disposed.
            Assert.True(vm.RemovePortMapping(badPort));
            badLogic.Dispose();

            var usedBefore = Usage("LD5E", "IN2");
            var good = new MappingPort("#G.Y_Home", "#LD5E.IN2", PortType.Input);
            Assert.False(good.IsInvalid);
            // Building a valid mapping already raises the port's usage count by one, before the
            // view model ever sees it.
            Assert.Equal(usedBefore + 1, Usage("LD5E", "IN2"));
            vm.AddPortMapping(good);
            Assert.True(vm.Save());

            var saved = XElement.Load(ioMap).Elements("I").ToDictionary(e => (string)e.Attribute("L"), e => (string)e.Attribute("P"));
            Assert.Equal("#LD5E.IN2", saved["#G.Y_Home"]);
            Assert.Equal("#LD5E.IN1", saved["#G.X_Home"]);
        }

        [Fact]
        public void TheMenuEntryOpensThePortMappingPageOnce()
        {
            var command = (ICommand)((MenuItemDescriptor)AddInTree.BuildItem("/NcConfig/MainMenu/PortMapping", null)).Command;
            command.Execute(null);
            // The second Execute must not open another page: Single below fails if two mapping
            // pages are open.
            command.Execute(null);
            var page = SD.Workbench.ViewContentCollection.OfType<PortMappingViewContent>().Single();
            Assert.Same(page, SD.Workbench.ActiveViewContent);
        }

        [Fact]
        public void TwoSavesOfTheBitPortPageKeepEveryPortTheUserSet()
        {
            // A double click on the controller's topology node opens its bit-port page.
            Assert.NotNull(DeviceConfigViewModel.BusLinks);
            // Invokes the private static handler by reflection, with the LD5E tree item and no
            // event args.
            typeof(DeviceConfigViewModel).GetMethod("OnTreeItem_PreviewMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { ConfigTreeService.FindTreeItem("LD5E"), null });
            var page = SD.Workbench.ViewContentCollection.OfType<DeviceConfigViewContent>().Single();
            var ports = PortConfigViewModel.Instance.CurrentController.Ports;

            var in2 = ports.Single(p => p.Name == "IN2");
            in2.Polarity = true;
            in2.FilterInterval = 7;
            Assert.True(page.IsDirty);
            page.Save();
            ports.Single(p => p.Name == "IN1").Polarity = true;
            // The first save covers IN2, and this second save adds IN1 while keeping IN2's
            // settings.
            page.Save();

            Assert.False(page.IsDirty);
            var saved = XElement.Load(tree.Active + "BitPort.cfg").Elements("Controller").Single(c => (string)c.Attribute("Name") == "LD5E")
                .Elements().ToDictionary(e => (string)e.Attribute("Name"), e => (string)e.Attribute("Polarity") + "," + (string)e.Attribute("SampleInterval"));
            Assert.Equal("true,0", saved["IN1"]);
            Assert.Equal("true,7", saved["IN2"]);
            // Only the two ports the user changed are written.
            Assert.Equal(2, saved.Count);
        }

        [Fact]
        public void AnOutputPolaritySavedToTheBitPortFileIsReadBackOnTheNextLoad()
        {
            var file = tree.Active + "BitPort.cfg";
            // Null records that the file didn't exist, so the finally block deletes it instead of
            // writing old text back.
            var before = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                DeviceConfigViewModel.CurrentControllers["LD5E"].Ports.Single(p => p.Name == "OUT2").Polarity = true;
                Assert.True(DeviceConfigViewModel.Save());
                DeviceConfigViewModel.Load();
                Assert.True(DeviceConfigViewModel.CurrentControllers["LD5E"].Ports.Single(p => p.Name == "OUT2").Polarity);
            }
            finally
            {
                if (before == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, before);
                // Reloading and rebuilding the tree items return the shared fixture to its loaded
                // state for later tests.
                DeviceConfigViewModel.Load();
                DeviceConfigViewModel.CreateTreeItem();
            }
        }

        [Fact]
        public void PortProtectionLoadsTheOemFileFollowsAddedAndRemovedOutputMappingsAndSavesTheEnabledOnes()
        {
            var protection = PortProtectionViewModelEx.Instance;
            var spindle = protection.ProtectablePorts.Single(p => p.Path == "#G.Spindle");
            Assert.True(spindle.IsEnable);
            Assert.Equal(ProtectionType.Close, spindle.Type);

            var mappings = PortMappingViewModel.Instance;
            var coolant = new MappingPort("#G.Coolant", "#LD5E.OUT2", PortType.Output);
            // Adding an output mapping makes its logic address protectable at once, disabled, and
            // marks protection as modified.
            mappings.AddPortMapping(coolant);
            var entity = protection.ProtectablePorts.Single(p => p.Path == "#G.Coolant");
            Assert.False(entity.IsEnable);
            Assert.True(protection.IsModified);

            mappings.RemovePortMapping(mappings.PortMappings.Single(m => m.LogicAddress == "#G.Spindle"));
            // Removing the spindle's mapping removes its protectable entry.
            Assert.DoesNotContain(protection.ProtectablePorts, p => p.Path == "#G.Spindle");

            entity.IsEnable = true;
            entity.Type = ProtectionType.Hold;
            Assert.True(protection.Save());
            // Only enabled entries are written, so just Coolant remains, with type Hold.
            var items = XElement.Load(tree.Oem + "PortProtection.xml").Elements("Item").ToList();
            Assert.Equal(new[] { "#G.Coolant" }, items.Select(i => (string)i.Attribute("Out")));
            Assert.Equal("Hold", (string)items[0].Attribute("Type"));
        }
    }
}
