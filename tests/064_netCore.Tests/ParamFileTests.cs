using System;
using System.IO;
using netCore;
using Obledex.Phoenix.Framework;
using Xunit;

namespace NetCoreTests
{
    public class FakeSetting
    {
        public string ActiveConfigDir { get; set; }
        public string OEMConfigDir { get; set; }
        public string DefaultConfigDir { get; set; }
    }

    public class ParamFileTests
    {
        // Job: the CAM parameter file of the active configuration is backed up into the backup
        // folder (the setting CNCVENDOR_XML_DIR, here a temporary folder) with a time stamp beside it.
        [Fact]
        public void CAMParamBackUp_CopiesActiveParameterFileAndStampsTime()
        {
            string root = Path.Combine(Path.GetTempPath(), "netcore-backup-" + Guid.NewGuid().ToString("N"));
            string active = Path.Combine(root, "Active");
            Directory.CreateDirectory(Path.Combine(active, "XML"));
            File.WriteAllText(Path.Combine(active, "XML", "ParamsSettingGen.xml"), "<Params><P Name=\"SlotToolSpacing\" Value=\"2\"/></Params>");
            Phoenix.G.Setting = new FakeSetting { ActiveConfigDir = active, OEMConfigDir = Path.Combine(root, "Oem"), DefaultConfigDir = Path.Combine(root, "Default") };
            PhoenixParamFilePath.BackupDir = Path.Combine(root, "Backup") + Path.DirectorySeparatorChar;

            PhoenixParamFilePath.CAMParamBackUp();

            Assert.Equal("<Params><P Name=\"SlotToolSpacing\" Value=\"2\"/></Params>", File.ReadAllText(Path.Combine(root, "Backup", "ParamsSettingGen.xml")));
            Assert.True(File.Exists(Path.Combine(root, "Backup", "BackupTime.txt")));
            Directory.Delete(root, true);
        }
    }
}
