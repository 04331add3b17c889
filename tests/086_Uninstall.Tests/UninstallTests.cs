using System;
using System.IO;
using System.Xml.Serialization;
using Packup.Library;
using Uninstall;
using Xunit;

namespace UninstallTests
{
    public class UninstallTests
    {
        [Fact]
        public void BootstrapperCfgGivesTheFoldersAndAssetsBesideOemConfig()
        {
            // Windows-style relative folders are mixed with an absolute OEM folder that has a
            // trailing slash.
            string xml = "<Bootstrapper><DefaultConfigDir>..\\DefaultConfig</DefaultConfigDir>"
                + "<OEMConfigDir>/opt/Obledex/NcStudio/OEMConfig/</OEMConfigDir><ActiveConfigDir>..\\ActiveConfig</ActiveConfigDir>"
                + "<TocsDir>..\\Tocs</TocsDir><UIDir>..\\UI</UIDir></Bootstrapper>";
            var cfg = (Bootstrapper)new XmlSerializer(typeof(Bootstrapper)).Deserialize(new StringReader(xml));
            Assert.Equal("..\\DefaultConfig", cfg.DefaultConfigDir);
            Assert.Equal("..\\UI", cfg.UIDir);
            // An absolute folder keeps its root.
            Assert.Equal(Path.Combine("/opt/Obledex/NcStudio", "Assets"), cfg.AssetsDir);
        }

        [Fact]
        public void LogWriterLogsAndReportsProgress()
        {
            string file = Path.Combine(Path.GetTempPath(), "UninstallTests_" + Guid.NewGuid().ToString("N") + ".log");
            string seen = null;
            // Logged before LogFileName is set, so this line does not reach the file checked
            // below.
            LogWriter.Write("warm-up");
            Log.LogFileName = file;
            LogWriter.NotifyProgressChanged += (s, e) => seen = e.Message;
            LogWriter.Write("quiet");
            Assert.Null(seen);
            // A blank message with the notify flag raises nothing.
            LogWriter.Write("   ", true);
            Assert.Null(seen);
            LogWriter.UpdatePrompt("removing UI");
            Assert.Equal("removing UI", seen);
            string[] lines = File.ReadAllLines(file);
            // Only "quiet" and the prompt reach the file, because the blank message is dropped.
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" removing UI", lines[1]);
            File.Delete(file);
        }
    }
}
