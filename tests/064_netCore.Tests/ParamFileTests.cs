using System;
using System.IO;
using System.Linq;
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
            // A GUID in the folder name keeps runs from sharing or inheriting files.
            string root = Path.Combine(Path.GetTempPath(), "netcore-backup-" + Guid.NewGuid().ToString("N"));
            string active = Path.Combine(root, "Active");
            Directory.CreateDirectory(Path.Combine(active, "XML"));
            File.WriteAllText(Path.Combine(active, "XML", "ParamsSettingGen.xml"), "<Params><P Name=\"SlotToolSpacing\" Value=\"2\"/></Params>");
            // Only the Active folder gets a parameter file. The OEM and Default paths point at
            // folders that are never created.
            Phoenix.G.Setting = new FakeSetting { ActiveConfigDir = active, OEMConfigDir = Path.Combine(root, "Oem"), DefaultConfigDir = Path.Combine(root, "Default") };
            // The backup path ends with a directory separator. The asserts look for the copied
            // files directly inside Backup.
            PhoenixParamFilePath.BackupDir = Path.Combine(root, "Backup") + Path.DirectorySeparatorChar;

            PhoenixParamFilePath.CAMParamBackUp();

            // The backup must match the active file byte for byte in content.
            Assert.Equal("<Params><P Name=\"SlotToolSpacing\" Value=\"2\"/></Params>", File.ReadAllText(Path.Combine(root, "Backup", "ParamsSettingGen.xml")));
            Assert.True(File.Exists(Path.Combine(root, "Backup", "BackupTime.txt")));
            // This is reached only if every assert passed. The GUID name stops a leftover folder
            // from clashing with later runs.
            Directory.Delete(root, true);
        }
    }
}

namespace NetCoreTests
{
    public class NcParamFileTests
    {
        // Job: the six-side drill parameter file is written and read back: values, format version
        // and NC start/end code survive; DeviceType 2 becomes the station's device type, and a
        // parameter is shown only if its drill-type group lists that device (group 1 lists 1-9,
        // group 4 does not list 2).
        [Fact]
        public void SixDrillNcParam_WriteThenRead()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nc-param-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "ParamsSettingGen.xml");
            var written = new System.Collections.Generic.List<CSixDrillNcParam>
            {
                new CSixDrillNcParam { ID = "DeviceType", Value = "2", NameSourceStr = "Device", ParamType = "1", ParamDrillType = 1, SortingStr = "1", DataType = "int", DescSourceStr = "type" },
                new CSixDrillNcParam { ID = "SlotToolSpacing", Value = "2.5", NameSourceStr = "Spacing", ParamType = "1", ParamDrillType = 4, SortingStr = "2", DataType = "double", DescSourceStr = "spacing" },
            };
            // The trailing "3" is the format version, and the read must return it. The press,
            // roller, spindle, match and dust lists are written empty.
            Assert.True(CParamsFactory.WriteSixDrillNcParam(file, written, new System.Collections.Generic.List<string> { "G90", "M30" }, new System.Collections.Generic.List<CPressInfo>(),
                new System.Collections.Generic.List<CPressInfo>(), new System.Collections.Generic.List<CToolSpindleInfo>(), new System.Collections.Generic.List<CToolMatchInfo>(),
                new System.Collections.Generic.List<netModel.Param.DustCoverDistableInfo>(), "3"));

            var station = new netCore.Model.GlobalProcessParamUtil(1, new System.Collections.Generic.Dictionary<string, object>());
            var ncParams = new System.Collections.Generic.List<CSixDrillNcParam>();
            var startEnd = new System.Collections.Generic.List<string>();
            var presses = new System.Collections.Generic.List<CPressInfo>();
            var rollers = new System.Collections.Generic.List<CPressInfo>();
            var spindles = new System.Collections.Generic.List<CToolSpindleInfo>();
            var matches = new System.Collections.Generic.List<CToolMatchInfo>();
            var dust = new System.Collections.Generic.List<netModel.Param.DustCoverDistableInfo>();
            // The read fills the ref lists and also sets the station's device type from the
            // DeviceType parameter.
            Assert.True(CParamsFactory.ReadSixDrillNcParam(station, file, ref ncParams, ref startEnd, ref presses, ref rollers, ref spindles, ref matches, ref dust, out string version));

            Assert.Equal("3", version);
            Assert.Equal(new[] { "G90", "M30" }, startEnd);
            // The parameter value "2" becomes station.DeviceTypeAll.
            Assert.Equal(2, (int)station.DeviceTypeAll);
            // Order is kept as written. Visible comes from the ParamDrillType group: group 1 lists
            // device 2, so True; group 4 does not, so False.
            Assert.Equal(new[] { "DeviceType=2:True", "SlotToolSpacing=2.5:False" }, ncParams.Select(p => p.ID + "=" + p.Value + ":" + p.Visible));
            Directory.Delete(dir, true);
        }

        // Job: a picture saved with a feature is shrunk to 100 pixels high keeping its aspect:
        // 800 x 400 becomes 200 x 100.
        [Fact]
        public void ImageCompressor_ScalesTo100High()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nc-img-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "a.png"), target = Path.Combine(dir, "b.png");
            // The bitmap is disposed before the compressor opens the file.
            using (var bmp = new System.Drawing.Bitmap(800, 400)) bmp.Save(source, System.Drawing.Imaging.ImageFormat.Png);

            netCore.Util.ImageCompressor.CompressImageAndSave(source, target);

            // 100 high keeps the 2:1 aspect, so the width is 800 * 100 / 400 = 200. Image.FromFile
            // locks the file until disposed, so it must be disposed before the directory delete.
            using (var img = System.Drawing.Image.FromFile(target)) Assert.Equal((200, 100), (img.Width, img.Height));
            Directory.Delete(dir, true);
        }
    }
}
