using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig;
using NcConfig.Controls.ConfigTree;
using WpfTestSupport;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// A machine configuration tree for the device topology: Bin\Bootstrapper.cfg, the board driver stand-in in
    /// Bin\DriverCH365 (LD5E, EXIO, WH108C), Default/OEM/Active config folders, 084's .addin in the add-in tree.
    /// DeviceConfigViewModel, PortMappingViewModel and PortProtectionViewModelEx are process-wide, as in the program,
    /// so the tests that go through them share this tree (one collection). WPF at run time is the stand-in
    /// (stubs/PresentationFramework): message boxes are recorded and answered as a user who closes them.
    /// </summary>
    public class DeviceTree : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ncconfig-084-dev-" + Guid.NewGuid().ToString("N"));

        /// <summary>Points the configuration at this tree again (other test classes of the assembly point it elsewhere).</summary>
        public void Use()
        {
            ConfigManager.BaseDirectory = Bin;
            Phoenix.Reload();
        }

        public string Dir(params string[] parts)
        {
            return Path.Combine(new[] { Root }.Concat(parts).ToArray()) + Path.DirectorySeparatorChar;
        }

        public string Bin { get { return Dir("Bin"); } }
        public string Default { get { return Dir("DefaultConfig"); } }
        public string Oem { get { return Dir("OEMConfig"); } }
        public string Active { get { return Dir("ActiveConfig"); } }

        public DeviceTree()
        {
            var output = Path.GetDirectoryName(typeof(DeviceTree).Assembly.Location);
            foreach (var d in new[] { Bin, Default, Oem, Active, Bin + "DriverCH365" })
                Directory.CreateDirectory(d);
            foreach (var file in Directory.GetFiles(Path.Combine(output, "DriverCH365")))
                File.Copy(file, Path.Combine(Bin, "DriverCH365", Path.GetFileName(file)));
            File.WriteAllText(Bin + "Bootstrapper.cfg", new XElement("Bootstrapper",
                new XElement("ActiveConfigDir", Active), new XElement("OEMConfigDir", Oem),
                new XElement("DefaultConfigDir", Default), new XElement("AppName", "NcStudio")).ToString());
            // The topology as the OEM left it: a bus controller with an IO extension at slave address 3.
            File.WriteAllText(Oem + "Connection.cfg",
                "<Connection><Bus><Controller Type=\"LD5E\"><EXIO Name=\"EXIO\" SlaveAddr=\"3\" BusType=\"1\" /></Controller></Bus><Bus /></Connection>");
            // The port mappings (Active\IOMap.cfg) and protections (OEM\PortProtection.xml) that follow the controllers.
            File.WriteAllText(Active + "IOMap.cfg",
                "<IO><I L=\"#G.X_Home\" P=\"#LD5E.IN1\" D=\"X home\" /><O L=\"#G.Spindle\" P=\"#LD5E.OUT1\" /></IO>");
            File.WriteAllText(Oem + "PortProtection.xml", "<Config><Item Type=\"Close\" Out=\"#G.Spindle\" /></Config>");
            Directory.CreateDirectory(Dir("config"));
            PropertyService.InitializeService(Dir("config"), Dir("data"), "NcConfig");
            AddInTree.Load(new[] { Path.Combine(output, "NcConfig.Device.addin") });
            ConfigManager.BaseDirectory = Bin;
            Phoenix.Reload();
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("DeviceTree")]
    public class DeviceTreeCollection : ICollectionFixture<DeviceTree>
    {
    }

    [Collection("DeviceTree")]
    public class TopologyTests
    {
        readonly DeviceTree tree;

        public TopologyTests(DeviceTree tree)
        {
            this.tree = tree;
            tree.Use();
        }

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        [Fact]
        public void TheOemConnectionCfgLoadsAndAnAddedPanelIsAppliedSavedAndShownInTheConfigTree()
        {
            var links = DeviceConfigViewModel.BusLinks;
            Assert.Equal(new[] { "LD5E" }, links[BusLink.Bus0].Controllers.Select(c => c.ControllerName));
            var ld5e = links[BusLink.Bus0].Controllers[0];
            Assert.Equal(new[] { "EXIO" }, ld5e.Children.Select(c => c.ControllerName));
            Assert.Equal(3, ld5e.Children[0].SlaveAddr);
            Assert.Empty(links[BusLink.Bus1].Controllers);

            // The topology page: select the controller's bus, add the panel, Apply.
            var vm = new DeviceConfigViewModel();
            vm.SelectedItem = DeviceConfigViewModel.TempBusLinks.First(l => l.Key == BusLink.Bus0);
            Call(vm, "AddController", "WH108C");
            vm.Apply();

            var saved = XElement.Load(tree.Oem + "Connection.cfg");
            var bus0 = saved.Elements("Bus").First();
            Assert.Equal(new[] { "LD5E", "WH108C" }, bus0.Elements("Controller").Select(c => (string)c.Attribute("Type")));
            Assert.Equal("3", (string)bus0.Element("Controller").Element("EXIO").Attribute("SlaveAddr"));
            // The config tree's topology node now lists the controller link with both controllers and the extension.
            var ld = ConfigTreeService.FindTreeItem("LD");
            Assert.Equal(new[] { "LD5E", "WH108C" }, ld.Items.Cast<ConfigTreeItem>().Select(i => i.Id));
            Assert.Same(DeviceConfigViewModel.BusLinks[BusLink.Bus0].Controllers[1], ConfigTreeService.FindTreeItem("WH108C").Tag);
            Assert.Equal("EXIO", ConfigTreeService.FindTreeItem("LD5E").Items.Cast<ConfigTreeItem>().Single().Id);

            // The port mapping knows the applied panel's ports: a mapping onto one is valid.
            var lamp = new MappingPort("#G.Lamp", "#WH108C.Led1", PortType.Output);
            Assert.False(lamp.IsInvalid);
            PortMappingViewModel.Instance.AddPortMapping(lamp);
            // Removed again: its ports are cleared and the mapping onto it loses its address.
            vm = new DeviceConfigViewModel();
            Call(vm, "RemoveController", DeviceConfigViewModel.TempBusLinks[BusLink.Bus0].Controllers.Single(c => c.ControllerName == "WH108C"));
            vm.Apply();
            Assert.False(PortMappingManager.Instance.PortsStatus.ContainsKey("WH108C"));
            Assert.Equal("", lamp.PhysicalAddress);
            Assert.True(PortMappingViewModel.Instance.RemovePortMapping(lamp));
        }
    }
}
