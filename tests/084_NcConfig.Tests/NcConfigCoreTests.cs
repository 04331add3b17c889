using System;
using System.IO;
using System.Text;
using NcConfig;
using NcConfig.ConfigHelper;
using Xunit;

namespace NcConfig.Tests
{
    // The core that the device topology, port mapping and protection (Topology.cs, Ports.cs) stand on: the
    // configuration directories and the atomic file access. Same collection: Phoenix is process-wide.
    [Collection("DeviceTree")]
    public class NcConfigCoreTests : IDisposable
    {
        /// <summary>
        /// A unique root per test instance, deleted in Dispose.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "ncconfig-084-" + Guid.NewGuid().ToString("N"));

        public NcConfigCoreTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Bin"));
        }

        public void Dispose()
        {
            // Reload after clearing nothing would keep this test's directories, so Phoenix is
            // reloaded and BaseDirectory is reset before the root is deleted.
            Phoenix.Reload();
            ConfigManager.BaseDirectory = null;
            Directory.Delete(root, true);
        }

        [Fact]
        public void PhoenixTakesTheConfigurationDirectoriesFromBootstrapperCfgBesideTheBinDirectory()
        {
            // The relative directories resolve against the parent of Bin. ActiveConfig keeps its
            // trailing separator and OEMConfig gets none, as the asserts below show.
            File.WriteAllText(Path.Combine(root, "Bin", "Bootstrapper.cfg"),
                "<Bootstrapper><ActiveConfigDir>..\\ActiveConfig\\</ActiveConfigDir><OEMConfigDir>..\\OEMConfig</OEMConfigDir>" +
                "<DefaultConfigDir>" + Path.Combine(root, "Default") + "</DefaultConfigDir><AppName>NcStudio</AppName></Bootstrapper>");
            ConfigManager.BaseDirectory = Path.Combine(root, "Bin");
            Phoenix.Reload();

            var bin = Path.Combine(root, "Bin");
            // The base directory is stored with a trailing separator.
            Assert.Equal(bin + Path.DirectorySeparatorChar, ConfigManager.BaseDirectory);
            Assert.Equal(Path.Combine(root, "ActiveConfig") + Path.DirectorySeparatorChar, Phoenix.Instance.ActiveConfigDir);
            Assert.Equal(Path.Combine(root, "OEMConfig"), Phoenix.Instance.OEMConfigDir);
            Assert.Equal(Path.Combine(root, "Default"), Phoenix.Instance.DefaultConfigDir);
            // TocsDir is not in the file and falls back to Tocs under Bin.
            Assert.Equal(Path.Combine(bin, "Tocs"), Phoenix.Instance.TocsDir);
            Assert.Equal(root, Phoenix.Instance.InstallDir);
            Assert.Equal("NcStudio", Phoenix.Instance.AppName);
            // The same Lua state reads the configuration's Lua files.
            Phoenix.Instance.DoString("PortProtectionPath = 'PP2.xml'");
            Assert.Equal("PP2.xml", Phoenix.Instance["PortProtectionPath"]);
        }

        [Fact]
        public void AtomicWriteExWritesTheWholeStreamFromPositionZeroAndReplacesTheFile()
        {
            var file = Path.Combine(root, "OEMConfig", "Connection.cfg");
            using (var ms = new MemoryStream())
            {
                var bytes = Encoding.UTF8.GetBytes("<Connection><Bus /></Connection>");
                // AtomicWriteEx must rewind the stream itself, or it would write nothing.
                ms.Write(bytes, 0, bytes.Length); // position at the end, as after XElement.Save(ms)
                AtomicFileService.AtomicWriteEx(file, ms);
            }
            // A second, shorter write fully replaces the first, with no leftover bytes.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes("<Connection />")))
            {
                ms.Position = ms.Length;
                AtomicFileService.AtomicWriteEx(file, ms);
            }

            Assert.Equal("<Connection />", File.ReadAllText(file));
            // Neither the temporary file nor the backup survives a successful write.
            Assert.False(File.Exists(file + ".tmp"));
            Assert.False(File.Exists(file + ".bak"));
            using (var reader = new StreamReader(AtomicFileService.AtomicReadEx(file, false)))
                Assert.Equal("<Connection />", reader.ReadToEnd());
            Assert.Throws<FileNotFoundException>(() => AtomicFileService.AtomicReadEx(file + ".missing", false));
            // With true, a missing file gives an empty stream instead of throwing.
            Assert.Equal(0, AtomicFileService.AtomicReadEx(file + ".missing", true).Length);
        }
    }
}
