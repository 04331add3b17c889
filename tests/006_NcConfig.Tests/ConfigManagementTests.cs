using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Machine;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// A machine program folder (Bin, OEMConfig, ActiveConfig, DefaultConfig, Data\Parameter, Assets\OEMConfigs with two sets).
    /// ConfigManagementViewModel's constructor takes the process-wide MachineComponentsViewModel (the whole machine tree) and
    /// lists the sets (GetConfigInfo). The view model is made without its constructor and given the machine paths; the
    /// listing, the switch and the copy run as in the program, WPF at run time being the stand-in.
    /// </summary>
    public class ConfigManagementTests
    {
        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Builds a Config.cfg whose Name holds both languages as "zh:...|en:...".
        /// </summary>
        static string Cfg(string model, string names)
        {
            return new XElement("Config", new XElement("MachineModel", model), new XElement("Name", names)).ToString();
        }

        // One folder for the class: RootDirectory (the program folder) is read once, from the first BaseDirectory.
        static readonly string root = Path.Combine(Path.GetTempPath(), "config-006-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The trailing "/" lets callers append file names straight on.
        /// </summary>
        string D(string name)
        {
            return Path.Combine(root, name) + "/";
        }

        /// <summary>
        /// Both view models are built without their constructors, so neither touches the
        /// process-wide machine; only the members set here hold values.
        /// </summary>
        ConfigManagementViewModel NewViewModel(out MachineComponentsViewModel machine)
        {
            // This must be set before anything reads the root folder.
            ConfigManager.BaseDirectory = D("Bin");
            machine = (MachineComponentsViewModel)FormatterServices.GetUninitializedObject(typeof(MachineComponentsViewModel));
            typeof(MachineComponentsViewModel).GetProperty("ActivePath").SetValue(machine, D("ActiveConfig"));
            typeof(MachineComponentsViewModel).GetProperty("OEMPath").SetValue(machine, D("OEMConfig"));
            typeof(MachineComponentsViewModel).GetProperty("DefaultPath").SetValue(machine, D("DefaultConfig"));
            var vm = (ConfigManagementViewModel)FormatterServices.GetUninitializedObject(typeof(ConfigManagementViewModel));
            typeof(ConfigManagementViewModel).GetField("machine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, machine);
            typeof(ConfigManagementViewModel).GetField("assetsDir", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, "");
            // With no constructor run the collection is null, and the switch adds to it.
            typeof(ConfigManagementViewModel).GetProperty("ConfigCollection").SetValue(vm, new ObservableCollection<ConfigInfo>());
            return vm;
        }

        [Fact]
        public void SwitchingSavesTheLiveConfigIntoItsSetAndCopiesTheChosenSetIn()
        {
            Directory.CreateDirectory(D("Bin"));
            Write(D("DefaultConfig") + "Config.cfg", Cfg("", "zh:默认|en:Default"));
            Write(D("Data") + "Parameter/ParamView.xml", "<ParameterView><Category /></ParameterView>");
            Write(D("OEMConfig") + "IOMap.cfg", "<IO><I L=\"X.Start\" P=\"1\" /></IO>");
            Write(D("OEMConfig") + "Tocs.lua", "Tocs = {}");
            Write(D("ActiveConfig") + "IOMap.cfg", "<IO><I L=\"X.Start\" P=\"7\" /></IO>");
            Write(D("ActiveConfig") + "Config.cfg", Cfg("Router", "zh:雕刻机|en:Router"));
            // A runtime file; it must not be saved into the set.
            Write(D("ActiveConfig") + "ncstudio.dyn", "runtime");
            // Active\Machine must survive a switch.
            Write(D("ActiveConfig") + "Machine/Home.pmtx", "<Pmt />");
            string current = D("Assets") + "OEMConfigs/OEMConfig_0/";
            string target = D("Assets") + "OEMConfigs/OEMConfig_1/";
            // A leftover file that must be gone once the live config is saved into the set.
            Write(current + "stale.txt", "old");
            Write(target + "Config.cfg", Cfg("Drill", "zh:钻孔|en:Drill"));
            Write(target + "Lang.cfg", "en");
            // The set's IOMap.cfg belongs in OEMConfig, not in ActiveConfig.
            Write(target + "IOMap.cfg", "<IO><I L=\"X.Drill\" P=\"3\" /></IO>");
            Write(target + "ParamView.xml", "<ParameterView><Category /></ParameterView>");

            MachineComponentsViewModel machine;
            var vm = NewViewModel(out machine);
            var currentInfo = new ConfigInfo(1, "雕刻机", "Router", current) { IsActive = true };
            var targetInfo = new ConfigInfo(2, "钻孔", "Drill", target);
            vm.ConfigCollection.Add(currentInfo);
            vm.ConfigCollection.Add(targetInfo);
            vm.CurrentConfig = currentInfo;
            // The switch finishes by raising ReloadData, which may come from another thread; the
            // test waits up to 20 s for it.
            using (var reloaded = new ManualResetEventSlim())
            {
                machine.ReloadData += (s, e) => reloaded.Set();
                vm.SwitchConfig(targetInfo);
                Assert.True(reloaded.Wait(TimeSpan.FromSeconds(20)));
            }

            // The live set is saved (OEM with Active merged over it, without the runtime file), the old content gone.
            Assert.False(File.Exists(current + "stale.txt"));
            Assert.False(File.Exists(current + "ncstudio.dyn"));
            // Active's "7" wins over OEM's "1" in the saved set.
            Assert.Equal("7", (string)XElement.Load(current + "IOMap.cfg").Element("I").Attribute("P"));
            Assert.Contains("Router", File.ReadAllText(current + "Config.cfg"));
            Assert.True(File.Exists(current + "ParamView.xml"));
            // The chosen set is live: OEM holds its files, Active its Config.cfg and Lang.cfg; Active\Machine stays.
            Assert.Equal(new[] { "Config.cfg", "IOMap.cfg", "Lang.cfg", "ParamView.xml" }, Directory.GetFiles(D("OEMConfig")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("Drill", File.ReadAllText(D("ActiveConfig") + "Config.cfg"));
            Assert.True(File.Exists(D("ActiveConfig") + "Lang.cfg"));
            Assert.False(File.Exists(D("ActiveConfig") + "IOMap.cfg"));
            Assert.True(File.Exists(D("ActiveConfig") + "Machine/Home.pmtx"));
            Assert.False(machine.IsReloadParam);
            Assert.Same(targetInfo, vm.CurrentConfig);
            Assert.True(targetInfo.IsActive);
            Assert.False(currentInfo.IsActive);

        }

        [Fact]
        public void MergeCopyMergesIoMapBitPortAndBindingsAndNamesNewSets()
        {
            MachineComponentsViewModel machine;
            var vm = NewViewModel(out machine);
            string src = D("src"), dst = D("dst");
            Write(dst + "BitPort.cfg", "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"a\" /></Controller></BitPort>");
            Write(dst + "MCodeBindings.ncprog", "-- head\nNC.M3 = PortOpen(\"Y.Spindle\")\nNC.M8 = nil");
            Write(src + "BitPort.cfg", "<BitPort><Controller Name=\"LD5S\"><Port Name=\"In0\" Value=\"b\" /><Port Name=\"In1\" Value=\"c\" /></Controller></BitPort>");
            Write(src + "MCodeBindings.ncprog", "-- other head\nNC.M8 = PortOpen(\"Y.Coolant\")\nNC.M9 = PortClose(\"Y.Coolant\")");

            // Merging keeps dst's In0 value "a", adds In1 from src, keeps dst's header, replaces
            // the M8 line with src's and appends M9.
            Assert.True(vm.CopyDirectory(src, dst, true));
            Assert.Equal(new[] { "In0=a", "In1=c" }, XElement.Load(dst + "BitPort.cfg").Element("Controller").Elements().Select(p => (string)p.Attribute("Name") + "=" + (string)p.Attribute("Value")));
            Assert.Equal(new[] { "-- head", "NC.M3 = PortOpen(\"Y.Spindle\")", "NC.M8 = PortOpen(\"Y.Coolant\")", "NC.M9 = PortClose(\"Y.Coolant\")" }, File.ReadAllLines(dst + "MCodeBindings.ncprog"));

            foreach (var n in new[] { 0, 1, 3 })
                Directory.CreateDirectory(D("sets") + "OEMConfig_" + n);
            // Suffixes 0, 1 and 3 are taken, so the first free one is 2.
            Assert.Equal(Path.Combine(D("sets"), "OEMConfig_2"), ConfigManagementViewModel.GetUnUsedPath(D("sets"), "OEMConfig_"));
            Write(D("sets") + "OEMConfig_1/Config.cfg", Cfg("", "zh:钻孔|en:Drill"));
            // The Name value is split at "|" into the Chinese name and then the English one,
            // without their language prefixes.
            Assert.Equal(new[] { "钻孔", "Drill" }, ConfigManagementViewModel.GetConfigName(D("sets") + "OEMConfig_1"));

        }

        [Fact]
        public void TheSetListNamesEachSetWithItsSummaryAndMarksTheLiveOne()
        {
            // A machine of its own under root/list (AssetsDir is <OEMPath>\..\Assets\OEMConfigs).
            MachineComponentsViewModel machine;
            var vm = NewViewModel(out machine);
            string list = D("list");
            // All three paths point at root/list, so the sets are looked up in
            // list/Assets/OEMConfigs.
            foreach (var name in new[] { "ActiveConfig", "OEMConfig", "DefaultConfig" })
                typeof(MachineComponentsViewModel).GetProperty(name == "ActiveConfig" ? "ActivePath" : name == "OEMConfig" ? "OEMPath" : "DefaultPath").SetValue(machine, list + name + "/");
            Write(list + "OEMConfig/Config.cfg", Cfg("Router", "zh:雕刻机|en:Router"));
            Write(list + "OEMConfig/Tocs.lua", "Tocs = {}\nTocs.__TocFiles = { {\"Saw\", \"Tocs/Saw/\"}, {\"Tasks\", \"Tocs/Tasks/\"} }");
            string sets = list + "Assets/OEMConfigs/";
            Write(sets + "OEMConfig_0/Config.cfg", Cfg("Router", "zh:雕刻机|en:Router"));
            Write(sets + "OEMConfig_1/Config.cfg", Cfg("Drill", "zh:钻孔|en:Drill"));
            Write(sets + "OEMConfig_1/Tocs.lua", "Tocs = {}\nTocs.__TocFiles = { {\"Drill\", \"Tocs/Drill/\"} }");

            // GetConfigInfo is private, so it is called through reflection.
            typeof(ConfigManagementViewModel).GetMethod("GetConfigInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            // Sorted by folder because the listing order is not what is being checked.
            var entries = vm.ConfigCollection.OrderBy(c => c.ConfigPath).ToList();
            Assert.Equal(new[] { "Router", "Drill" }, entries.Select(c => c.EnglishName));
            Assert.Equal(new[] { true, false }, entries.Select(c => c.IsActive));
            Assert.Same(entries[0], vm.CurrentConfig);
            // The live set's summary comes from the OEM Tocs.lua, the other's from its own.
            Assert.Equal("Saw", entries[0].ComponentContent);
            Assert.Equal("Multi-task", entries[0].OtherContent);
            Assert.Equal("Drill", entries[1].ComponentContent);
            Assert.Equal("No tool magazine", entries[1].ToolMagezineContent);
        }

        [Fact]
        public void TheMenuEntryOpensTheConfigurationSetsPageOnce()
        {
            AddInTree.Load(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NcConfig.ConfigManagement.addin") });
            var command = (ICommand)((MenuItemDescriptor)AddInTree.BuildItem("/NcConfig/MainMenu/ConfigManagement", null)).Command;
            // Run twice: the second run must bring the open page forward, not open another one.
            command.Execute(null);
            command.Execute(null);
            Assert.Same(SD.Workbench.ViewContentCollection.OfType<ConfigManagementViewContent>().Single(), SD.Workbench.ActiveViewContent);
        }
    }
}
