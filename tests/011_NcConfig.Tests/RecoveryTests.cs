using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NcConfig.Model;
using NcConfig.ViewModel;
using Xunit;

namespace NcConfig.Tests
{
    public class RecoveryTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "DataRecoveryTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        string Write(string path, string text)
        {
            path = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// A backup of the machine program at root/src laid out as BackupViewModel.Backup packs it: the three
        /// configuration folders under Config\ and the Config.cfg summary beside them, zipped by FastZip.
        /// </summary>
        string MakePackage(string name)
        {
            Write("src/ActiveConfig/Pmts/Axis.pmtx", "<Params><P Name=\"MaxSpeed\" Value=\"120\" /></Params>");
            Write("src/ActiveConfig/Pmts/Sub/Spindle.pmtx", "<Params><P Name=\"Rpm\" Value=\"18000\" /></Params>");
            Write("src/ActiveConfig/IOMap.cfg", "X0=Estop");
            Write("src/ActiveConfig/BitPort.cfg", "Y3=Spindle");
            Write("src/ActiveConfig/Machine/Machine.cfg", "machine of the source");
            Write("src/ActiveConfig/ToolLib/Tools.xml", "<Tools><Tool No=\"1\" /></Tools>");
            Write("src/OEMConfig/Oem.cfg", "oem");
            Write("src/DefaultConfig/Config.cfg", "<Config><Name>Router</Name></Config>");
            var stage = Path.Combine(root, "stage");
            foreach (var file in Directory.GetFiles(Path.Combine(root, "src"), "*", SearchOption.AllDirectories))
            {
                // The path is taken relative to src; the +1 drops the separator. For example,
                // src/ActiveConfig/IOMap.cfg becomes Config/ActiveConfig/IOMap.cfg.
                var target = Path.Combine(stage, "Config", file.Substring(Path.Combine(root, "src").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            new XElement("Config",
                new XElement("SetupName", "NcStudio"),
                new XElement("SetupVersion", "1.0"),
                new XElement("CreateDate", "2024-05-01 10:00:00"),
                new XElement("ConfigName", "Router"),
                new XElement("ConfigDir", Path.Combine(root, "src", "ActiveConfig") + Path.DirectorySeparatorChar),
                new XElement("Mac", "00:11:22:33:44:55"),
                new XElement("DefaultLanguage", "en-US"),
                new XElement("BaseDirectory", Path.Combine(root, "src", "Bin")),
                new XElement("UserDatas",
                    new XElement("Category", new XAttribute("Descriptor", "Tools"), new XAttribute("IsChecked", "true"),
                        new XElement("FDir", new XAttribute("IsChecked", "true"), "ToolLib")))).Save(Path.Combine(stage, "Config.cfg"));
            var package = Path.Combine(root, name + ".userpkg");
            // Recurse is true and the filter is empty, so every file under stage is packed with
            // paths relative to stage.
            new FastZip().CreateZip(package, stage, true, "");
            return package;
        }

        [Fact]
        public void PackageIsUnpackedAndItsCheckedEntriesAreRestoredIntoTheActiveConfig()
        {
            var name = "NcStudio-" + Guid.NewGuid().ToString("N");
            var package = MakePackage(name);
            // The machine program to restore into: root/dst/Bin with its Bootstrapper.cfg and App.cfg.
            var bin = Path.GetDirectoryName(Write("dst/Bin/Bootstrapper.cfg",
                "<Bootstrapper><ActiveConfigDir>../ActiveConfig/</ActiveConfigDir><OEMConfigDir>../OEMConfig/</OEMConfigDir><DefaultConfigDir>../DefaultConfig/</DefaultConfigDir></Bootstrapper>"));
            Write("dst/Bin/App.cfg", "<App><SetupName>NcStudio</SetupName></App>");
            // Stale content that the restore must overwrite.
            Write("dst/ActiveConfig/IOMap.cfg", "X0=old");

            // App.OnStartup: unpack into %TEMP%\Obledex\DataRecovery\<name>.
            var dataDir = Path.Combine(Path.GetTempPath(), "Obledex", "DataRecovery", name);
            Directory.CreateDirectory(dataDir);
            try
            {
                ExtractBag.ExtractDataZip(package, dataDir);
                Assert.True(File.Exists(Path.Combine(dataDir, "Config.cfg")));
                Assert.Equal("en-US", ExtractBag.DefaultLanguage);
                // This package records Bin without a trailing separator, so no trim is needed
                // here.
                Assert.Equal(Path.Combine(root, "src", "Bin"), ExtractBag.BaseDirectory);

                // RecoveryViewModel's constructor reads DataRecoveryTool.App.BagPath (a WPF Application, not loadable
                // under Mono): the fields its initializers set are set here, then Run's steps are taken as the wizard
                // takes them, answering its "restore into the active configuration?" box with yes.
                var vm = (RecoveryViewModel)FormatterServices.GetUninitializedObject(typeof(RecoveryViewModel));
                Set(vm, "<ItemsSource>k__BackingField", new ObservableCollection<RecoveryDataEntity>());
                Set(vm, "isRecoveryUserData", true);
                Set(vm, "appPath", bin);
                vm.FilePath = package;
                Assert.Equal("Router", vm.ConfigName);
                Assert.True(vm.ParseBootstrapper());
                vm.ConfigDirectory = vm.ActiveConfigDir;
                // The list is built before restoring. RecoveryData acts only on the entries the
                // list marks as checked.
                Invoke(vm, "ReGenerateList");
                Invoke(vm, "RecoveryData", vm.RecoveryDataEntity);

                Assert.True(vm.IsRecovery);
                foreach (var file in new[] { "Pmts/Axis.pmtx", "Pmts/Sub/Spindle.pmtx", "IOMap.cfg", "BitPort.cfg", "ToolLib/Tools.xml" })
                    Assert.Equal(File.ReadAllText(Path.Combine(root, "src/ActiveConfig", file)), File.ReadAllText(Path.Combine(root, "dst/ActiveConfig", file)));
                // The machine data is not checked unless the user asks for it.
                Assert.False(File.Exists(Path.Combine(root, "dst/ActiveConfig/Machine/Machine.cfg")));
            }
            finally
            {
                Directory.Delete(dataDir, true);
            }
        }

        [Fact]
        public void EntryOutsideTheTargetFolderIsRefused()
        {
            var package = Path.Combine(root, "evil.userpkg");
            Directory.CreateDirectory(root);
            // The entry is written by hand because its name climbs out of the folder it is
            // extracted into.
            using (var zip = new ZipOutputStream(File.Create(package)))
            {
                zip.PutNextEntry(new ZipEntry("../escaped.txt"));
                var data = System.Text.Encoding.ASCII.GetBytes("outside");
                zip.Write(data, 0, data.Length);
            }
            // This confirms the zip keeps the "../" in the entry name, so the test really
            // exercises it.
            using (var check = new ZipFile(package))
                Assert.Equal("../escaped.txt", check[0].Name);
            var target = Path.Combine(root, "unpack", "pkg");
            Directory.CreateDirectory(target);

            ExtractBag.ExtractDataZip(package, target);

            Assert.False(File.Exists(Path.Combine(root, "unpack", "escaped.txt")));
            // The escaped file must appear nowhere under root, not only beside the target folder.
            Assert.Empty(Directory.GetFiles(root, "escaped.txt", SearchOption.AllDirectories));
        }

        [Fact]
        public void ClearDacDirDeletesTheCompiledModulesButKeepsTheIoFiles()
        {
            // The set mixes compiled modules, generated lua lists and IO files. IOMap.cfg.dll
            // shows the rule is not the extension alone.
            foreach (var file in new[] { "Mods.dll", "Sub/ModsZ.dll", "NcStudio.plc.dll", "ncprog_files.lua", "target_files.lua", "IODesc.cfg", "IOMap.cfg.dll", "Notes.txt" })
                Write("_DAC/" + file, "x");

            // The directory is passed with a trailing separator.
            DacManager.ClearDacDir(Path.Combine(root, "_DAC/"));

            var left = Directory.GetFiles(Path.Combine(root, "_DAC"), "*", SearchOption.AllDirectories);
            // Directory enumeration order is not fixed. An ordinal sort gives a stable order to
            // compare.
            Array.Sort(left, StringComparer.Ordinal);
            Assert.Equal(new[] { "IODesc.cfg", "IOMap.cfg.dll", "Notes.txt" }, Array.ConvertAll(left, Path.GetFileName));
        }
    }
}
