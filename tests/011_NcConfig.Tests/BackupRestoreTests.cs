using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ICSharpCode.Core;
using NcConfig.Model;
using NcConfig.ViewModel;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// 001's backup job (BackupViewModel.Run, as the wizard runs it) on a machine program laid out here, then 011's
    /// recovery of that very package into another machine program. WPF at run time is the stand-in.
    /// </summary>
    public class BackupRestoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "BackupRestoreTests-" + Guid.NewGuid().ToString("N"));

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
            // Reaches private fields, since the view model is built without its constructor.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void PackageMadeByTheBackupIsRestoredIntoAnotherTreeEqual()
        {
            // The config folders are relative to Bin and point at its sibling folders.
            const string boot = "<Bootstrapper><ActiveConfigDir>../ActiveConfig/</ActiveConfigDir><OEMConfigDir>../OEMConfig/</OEMConfigDir><DefaultConfigDir>../DefaultConfig/</DefaultConfigDir><AppName>NcStudio</AppName></Bootstrapper>";
            var srcBin = Path.GetDirectoryName(Write("src/Bin/Bootstrapper.cfg", boot));
            Write("src/Bin/App.cfg", "<App><SetupName>NcStudio</SetupName><Version>2.1</Version></App>");
            var files = new[] { "Pmts/Axis.pmtx", "Pmts/Sub/Spindle.pmtx", "IOMap.cfg", "BitPort.cfg", "ToolLib/Tools.xml" };
            foreach (var file in files)
                Write("src/ActiveConfig/" + file, "source " + file);
            Write("src/OEMConfig/Oem.cfg", "oem");
            // The Tools category with its ToolLib folder checked is what puts ToolLib into the
            // backup.
            Write("src/DefaultConfig/Config.cfg", new XElement("Config", new XElement("Name", "Router"),
                new XElement("UserDatas", new XElement("Category", new XAttribute("Descriptor", "Tools"), new XAttribute("IsChecked", "true"),
                    new XElement("FDir", new XAttribute("IsChecked", "true"), "ToolLib")))).ToString());

            // The workbench as BackupAndRecoveryCommand runs in it: 001's .addin loaded, the Bin directory of the tree.
            AddInTree.Load(new[] { Path.Combine(Path.GetDirectoryName(typeof(BackupRestoreTests).Assembly.Location), "BackupAndRecovery.addin") });
            // The base directory must be set before Reload so that the backup reads the source
            // tree.
            ConfigManager.BaseDirectory = srcBin;
            Phoenix.Reload();
            var backup = new BackupViewModel();
            var name = "NcStudio-" + Guid.NewGuid().ToString("N");
            backup.SavePath = Path.Combine(root, "out");
            backup.FileName = name;
            // Run reports progress and checks for cancellation through the worker, so both are
            // enabled.
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

            Assert.True(backup.Run(worker));
            var package = Path.Combine(root, "out", name + ".userpkg");
            Assert.True(File.Exists(package));

            // DataRecoveryTool -p <package> on another machine program.
            var dstBin = Path.GetDirectoryName(Write("dst/Bin/Bootstrapper.cfg", boot));
            Write("dst/Bin/App.cfg", "<App><SetupName>NcStudio</SetupName></App>");
            // This stale content must be replaced by the restore.
            Write("dst/ActiveConfig/IOMap.cfg", "X0=old");
            // The unpack folder lies outside root, so Dispose does not clear it and the finally
            // block does.
            var dataDir = Path.Combine(Path.GetTempPath(), "Obledex", "DataRecovery", name);
            Directory.CreateDirectory(dataDir);
            try
            {
                ExtractBag.ExtractDataZip(package, dataDir);
                // The package records the source Bin. A trailing '/' is trimmed before comparing.
                Assert.Equal(Path.GetFullPath(srcBin), ExtractBag.BaseDirectory.TrimEnd('/'));
                // The constructor is skipped; RecoveryTests explains why. The fields its
                // initializers would set are set by hand.
                var vm = (RecoveryViewModel)FormatterServices.GetUninitializedObject(typeof(RecoveryViewModel));
                // This is the compiler's backing field for the auto-property ItemsSource.
                Set(vm, "<ItemsSource>k__BackingField", new ObservableCollection<RecoveryDataEntity>());
                Set(vm, "isRecoveryUserData", true);
                Set(vm, "appPath", dstBin);
                vm.FilePath = package;
                Assert.Equal("Router", vm.ConfigName);
                Assert.True(vm.ParseBootstrapper());
                // The restore goes into the active configuration folder, which answers the
                // wizard's question with yes.
                vm.ConfigDirectory = vm.ActiveConfigDir;
                Invoke(vm, "ReGenerateList");
                Invoke(vm, "RecoveryData", vm.RecoveryDataEntity);

                Assert.True(vm.IsRecovery);
                foreach (var file in files)
                    Assert.Equal(File.ReadAllText(Path.Combine(root, "src/ActiveConfig", file)), File.ReadAllText(Path.Combine(root, "dst/ActiveConfig", file)));
            }
            finally
            {
                Directory.Delete(dataDir, true);
            }
        }
    }
}
