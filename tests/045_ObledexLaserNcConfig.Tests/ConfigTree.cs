using System;
using System.IO;
using ICSharpCode.Core;
using NcConfig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obledex.Laser.NcConfig.Tests
{
    /// <summary>
    /// A machine folder made for the tests, laid out as the program has it: Bin (Bootstrapper.cfg,
    /// DriverCH365/*.device, the controller and EtherCAT catalogs) and the Default/OEM/Active
    /// configuration layers. The 045 .addin (services, providers) and a test .addin (the Bin path,
    /// a config tree page) are loaded into the add-in tree once, as the workbench does.
    /// </summary>
    public static class ConfigTree
    {
        /// <summary>
        /// One lock guards the lazy build, so the temp tree and the add-in tree are made only once
        /// per process and every test class shares them.
        /// </summary>
        static readonly object Sync = new object();
        static string root;

        public static string Root
        {
            get
            {
                lock (Sync)
                {
                    // The null check sits inside the lock, so a second caller waits for the first
                    // build instead of starting its own.
                    if (root == null)
                        root = Create();
                    return root;
                }
            }
        }

        public static string Bin => Path.Combine(Root, "Bin");
        public static string DefaultConfig => Path.Combine(Root, "DefaultConfig");
        public static string OEMConfig => Path.Combine(Root, "OEMConfig");
        public static string ActiveConfig => Path.Combine(Root, "ActiveConfig");

        public static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static string Create()
        {
            // A GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder.
            var dir = Path.Combine(Path.GetTempPath(), "laserncconfig-" + Guid.NewGuid().ToString("N"));
            EventHandler cleanUp = (s, e) =>
            {
                // DomainUnload and ProcessExit can both fire. A second delete throws
                // DirectoryNotFoundException, which derives from IOException and is caught here
                // like a locked file.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            };
            AppDomain.CurrentDomain.DomainUnload += cleanUp;
            AppDomain.CurrentDomain.ProcessExit += cleanUp;
            var bin = Path.Combine(dir, "Bin");
            // The layer paths are relative to Bin, so "../ActiveConfig" resolves to
            // Root/ActiveConfig, as the PathHelper test expects.
            Write(Path.Combine(bin, "Bootstrapper.cfg"),
                "<Bootstrapper><ActiveConfigDir>../ActiveConfig</ActiveConfigDir><OEMConfigDir>../OEMConfig</OEMConfigDir>" +
                "<DefaultConfigDir>../DefaultConfig</DefaultConfigDir><AppName>NcStudioLaserTest</AppName></Bootstrapper>");
            var here = AppDomain.CurrentDomain.BaseDirectory;
            // The .device files come from the test output folder; Directory.GetFiles throws if
            // DriverCH365 is not deployed there.
            foreach (var device in Directory.GetFiles(Path.Combine(here, "DriverCH365"), "*.device"))
                Write(Path.Combine(bin, "DriverCH365", Path.GetFileName(device)), File.ReadAllText(device));
            Write(Path.Combine(bin, "ControllerInfos.xml"),
                "<ControllerInfos>" +
                "<ControllerInfo><ProductName>LD5E</ProductName><Type>LambdaEtherCATPulse</Type><PulseDriverCount>4</PulseDriverCount></ControllerInfo>" +
                "<ControllerInfo><ProductName>EXIO</ProductName><Type>Extend</Type><PulseDriverCount>x</PulseDriverCount></ControllerInfo>" +
                "</ControllerInfos>");
            Write(Path.Combine(bin, "EtherCATSlaveInfos.xml"),
                "<EtherCATSlaveInfos>" +
                "<EtherCATSlaveInfo><VendorId>0x0000066F</VendorId><ProductId>0x60380004</ProductId><VendorName>Acme</VendorName><Model>S6</Model><Name>Acme_S6</Name><Type>Servo</Type></EtherCATSlaveInfo>" +
                "</EtherCATSlaveInfos>");
            // The BitPort.cfg overlay of the Default layer: IN1 reads inverted and filtered every 4 cycles.
            Write(Path.Combine(dir, "DefaultConfig", "BitPort.cfg"),
                "<BitPorts><Controller Name=\"LD5E\"><InputBitPort Name=\"IN1\" Polarity=\"True\" IsFilter=\"true\" SampleInterval=\"4\" /></Controller></BitPorts>");

            // The test .addin imports this test assembly so its class entry can name
            // LaserCuttingPage, and it gives the Bin path under /NcConfig/Workbench/Path.
            var testAddIn = Write(Path.Combine(dir, "Tests.addin"),
                "<AddIn name=\"LaserNcConfigTests\">" +
                "<Runtime><Import assembly=\"" + typeof(ConfigTree).Assembly.GetName().Name + ".dll\" /></Runtime>" +
                "<Path name=\"/NcConfig/Workbench/Path\"><String id=\"BaseDirectory\" text=\"" + bin + "\" /></Path>" +
                "<Path name=\"/NcConfig/Workbench/ConfigTree/Laser\"><Class id=\"LaserCutting\" class=\"" + typeof(LaserCuttingPage).FullName + "\" /></Path>" +
                "</AddIn>");
            AddInTree.Load(new[] { Path.Combine(here, "Obledex.Laser.NcConfig.addin"), testAddIn });

            // The base directory is set before Phoenix.Reload, so the reload reads this Bin.
            ConfigManager.BaseDirectory = bin;
            Phoenix.Reload();
            return dir;
        }
    }
}
