using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using WpfTestSupport;
using Xunit;

namespace Obledex.Laser.NcConfig.Tests
{
    /// <summary>A laser config page: a cutting parameter (named by its property), a height shown in micrometres and stored in millimetres, a blow port.</summary>
    public class CuttingConfig : ConfigViewModel
    {
        /// <summary>
        /// "{}" takes the property name, giving #Cutting.Speed.
        /// </summary>
        [PhoenixParam("#Cutting.{}")]
        public double Speed { get; set; } = 7;

        /// <summary>
        /// Multiple 1000 converts between units: 0.5 mm stored shows as 500 µm, and 750 µm saves as
        /// 0.75.
        /// </summary>
        [PhoenixParam("#Cutting.Height", Multiple = "1000")]
        public double HeightUm { get; set; }

        /// <summary>
        /// The port is the physical port mapped to #Laser.Blow in the IO map, limited to output bit
        /// ports.
        /// </summary>
        [PhoenixPort("#Laser.Blow", PortTypes.OutputBitPort)]
        public string BlowPort { get; set; }
    }

    /// <summary>The file jobs of 045 on the made config tree: the layered .pmtx store, mod files, the IO map, the config page base, and Localizer.</summary>
    public class LayersAndFilesTests
    {
        public LayersAndFilesTests()
        {
            Assert.NotNull(ConfigTree.Root);
            // Messages are cleared so each test's message assertions see only its own.
            WpfStandIn.ClearMessages();
        }

        [Fact]
        public void PmtSessionSavesASetValueToActiveAndReadsItBackOverOEMAndDefault()
        {
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "Pmts", "LaserHead.pmtx"), "<Pmt Name=\"LaserHead\"><Power>10</Power><Focus>2</Focus></Pmt>");
            var oem = ConfigTree.Write(Path.Combine(ConfigTree.OEMConfig, "Pmts", "LaserHead.pmtx"), "<Pmt Name=\"LaserHead\"><Power>20</Power></Pmt>");

            var session = LaserNc.GetService<IPmtManager>().Begin();
            // OEM shadows Default; what OEM lacks comes from Default.
            Assert.Equal((20, 2), (session.Get<int>("#LaserHead.Power"), session.Get<int>("#LaserHead.Focus")));
            session.Set("#LaserHead.Power", 35);
            Assert.True(session.Save());

            var active = XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "Pmts", "LaserHead.pmtx"));
            Assert.Equal("35", active.Element("Power").Value);
            // The OEM layer is left as it was; only Active is written.
            Assert.Contains("<Power>20</Power>", File.ReadAllText(oem));
            // A new session reads Active's 35 over OEM's 20.
            Assert.Equal(35, LaserNc.GetService<IPmtManager>().Begin().Get<int>("#LaserHead.Power"));
            Assert.Empty(WpfStandIn.MessageTexts());
        }

        [Fact]
        public void PmtSessionSaveKeepsTheNestedValuesOfTheOtherParametersInTheFile()
        {
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "Pmts", "Nozzle.pmtx"), "<Pmt Name=\"Nozzle\"><Gap>1.5</Gap><Heights><Value>1</Value><Value>2</Value></Heights></Pmt>");

            var session = LaserNc.GetService<IPmtManager>().Begin();
            session.Set("#Nozzle.Gap", 2.5);
            Assert.True(session.Save());

            var active = XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "Pmts", "Nozzle.pmtx"));
            // Saving Gap writes the whole parameter file to Active, Heights' Value children
            // included.
            Assert.Equal(new[] { "1", "2" }, active.Element("Heights").Elements("Value").Select(v => v.Value));
            Assert.Equal(new System.Collections.Generic.List<int> { 1, 2 }, LaserNc.GetService<IPmtManager>().Begin().Get<System.Collections.Generic.List<int>>("#Nozzle.Heights"));
        }

        [Fact]
        public void ModFileSaveChangesMergesTheEditIntoTheFileAndRaisesModFileChanged()
        {
            var path = ConfigTree.Write(Path.Combine(ConfigTree.ActiveConfig, "Tocs", "Cutting", "Cutting.mod"),
                "<Mods><Cutting>" +
                "<Member Type=\"Double\" Name=\"Speed\" Value=\"100\"><Attrs><Desc>Speed</Desc></Attrs></Member>" +
                "<Member Type=\"Boolean\" Name=\"Pierce\" Value=\"true\" />" +
                "</Cutting><Other><Member Type=\"Int\" Name=\"Keep\" Value=\"1\" /></Other></Mods>");
            var manager = LaserNc.GetService<IModFileManager>();
            ModFileChangedEventArgs changed = null;
            System.EventHandler<ModFileChangedEventArgs> record = (s, e) => changed = e;
            // The handler is removed in finally so it does not stay attached to the shared
            // manager.
            manager.ModFileChanged += record;
            try
            {
                var file = manager.Open(path);
                var speed = new ModNode { Type = "Double", Name = "Speed", Value = "120" };
                speed.Attrs["Desc"] = "Cut speed";
                file.AddMod("Cutting", new System.Collections.Generic.List<ModNode> { speed });
                file.RemoveMod("Cutting", new System.Collections.Generic.List<ModNode> { file["Cutting/Pierce"] });
                // The edit is merged into the file: module Other, untouched here, is kept.
                file.SaveChanges(path);
            }
            finally
            {
                manager.ModFileChanged -= record;
            }

            var reread = manager.Open(path);
            Assert.Equal("120", reread["Cutting/Speed"].Value);
            Assert.Equal("Cut speed", reread["Cutting/Speed"].Attrs["Desc"]);
            Assert.Null(reread["Cutting/Pierce"]);
            Assert.Equal("1", reread["Other/Keep"].Value);
            Assert.Equal(path, changed.FilePath);
            Assert.Equal("120", changed.NewModFile["Cutting/Speed"].Value);
        }

        [Fact]
        public void IOMapLoadsThreeLayersAndSaveWritesTheActiveLayer()
        {
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "DravaVikIOMap.cfg"),
                "<IO><InputBitPort L=\"#Laser.Start\" P=\"#LD5E.IN1\" /><OutputBitPort L=\"#Laser.Gas\" P=\"#LD5E.OUT1\" ProtectionType=\"None\" /></IO>");
            ConfigTree.Write(Path.Combine(ConfigTree.OEMConfig, "DravaVikIOMap.cfg"),
                "<IO><InputBitPort L=\"#Laser.Start\" P=\"#LD5E.IN2\" Polarity=\"true\" SampleInterval=\"8\" /></IO>");
            var service = LaserNc.GetService<ILaserIOMapInfoService>();

            // Default maps Start to IN1 and OEM maps it to IN2, so the item is Modified with OEM's
            // port.
            var items = service.Load(true);
            var start = items.Single(i => i.LogicalGPath == "#Laser.Start");
            Assert.Equal(("#LD5E.IN2", ItemLevel.Modified), (start.PhysicalGPath, start.ItemLevel));
            var info = Assert.IsType<InputBitPortAttachInfo>(start.AttachInfo);
            // IsFilter is not in the file: it comes from the port (IN1's BitPort.cfg filter does not apply to IN2).
            Assert.Equal((true, false, (ushort)8), (info.Polarity, info.IsFilter, info.SampleInterval));
            Assert.Equal(ItemLevel.Default, items.Single(i => i.LogicalGPath == "#Laser.Gas").ItemLevel);

            // Only Active items are written, so the item is marked Active before saving.
            start.ItemLevel = ItemLevel.Active;
            start.PhysicalGPath = "#LD5E.Estop";
            service.Save(items.ToList());

            var saved = XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "DravaVikIOMap.cfg")).Elements().ToList();
            // Only the Active item is written; the Default one stays in its own layer.
            Assert.Equal("<InputBitPort L=\"#Laser.Start\" P=\"#LD5E.Estop\" Polarity=\"false\" IsFilter=\"false\" SampleInterval=\"1\" />", saved.Single().ToString());
            var reloaded = service.Load(true);
            // An Active entry over a Default one reads back as Modified.
            Assert.Equal(("#LD5E.Estop", ItemLevel.Modified), (reloaded.Single(i => i.LogicalGPath == "#Laser.Start").PhysicalGPath, reloaded.Single(i => i.LogicalGPath == "#Laser.Start").ItemLevel));
            Assert.Equal("#LD5E.OUT1", reloaded.Single(i => i.LogicalGPath == "#Laser.Gas").PhysicalGPath);
            Assert.Empty(WpfStandIn.MessageTexts());
        }

        [Fact]
        public void LocalizerTakesTextsFromTheResourcesFolderWithTheAddInFileWinning()
        {
            // These resx files go to the test output's Resources folder, not the temp tree.
            var resources = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources");
            ConfigTree.Write(Path.Combine(resources, "StringResources.en-US.resx"), Resx(("Laser.Power", "Power"), ("Laser.Gas", "Gas")));
            ConfigTree.Write(Path.Combine(resources, "StringResources.AddIn.en-US.resx"), Resx(("Laser.Gas", "Assist gas")));
            var culture = Thread.CurrentThread.CurrentUICulture;
            // The UI culture and ResourceService.Language are process-wide, so both are saved here
            // and restored in finally.
            var language = ICSharpCode.Core.ResourceService.Language;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                // The first lookup loads the UI language; later ones follow the workbench's language changes.
                Localizer.LS("", "");
                ICSharpCode.Core.ResourceService.Language = "zh-CN";
                // Switching away and back raises a language change, so Localizer reloads en-US.
                ICSharpCode.Core.ResourceService.Language = "en-US";
                Assert.Equal("Power", Localizer.LS("Laser.Power", "功率"));
                Assert.Equal("Assist gas", Localizer.LSFromExpression("${LS:Laser.Gas,气体}"));
                // A key that no file has gives back the default text.
                Assert.Equal("缺省", Localizer.LS("Laser.Missing", "缺省"));
                Assert.Equal("en-US", Localizer.CurrentLang);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                ICSharpCode.Core.ResourceService.Language = language;
            }
        }

        [Fact]
        public void AConfigPageLoadsItsParametersAndPortAndSavesThemToActiveUnlessThePortIsUnknown()
        {
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "Pmts", "Cutting.pmtx"), "<Pmt Name=\"Cutting\"><Height>0.5</Height></Pmt>");
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "DravaVikIOMap.cfg"), "<IO><OutputBitPort L=\"#Laser.Blow\" P=\"#LD5E.OUT1\" /></IO>");
            // The port check needs the controllers under the shared root to find OUT1 and OUT2.
            LaserNc.GetService<ConnectionNode>().Children = LaserNc.GetService<IDeviceInfoService>().GetAllControllers(null).Cast<ITopologyNode>().ToList();
            var activePmt = Path.Combine(ConfigTree.ActiveConfig, "Pmts", "Cutting.pmtx");
            var activeMap = Path.Combine(ConfigTree.ActiveConfig, "DravaVikIOMap.cfg");
            var ioMap = LaserNc.GetService<ILaserIOMapInfoService>();
            // The IO map is loaded before the page reads its port from it.
            ioMap.Load(true);
            try
            {
                var page = new CuttingConfig();
                page.Load();
                // Speed keeps its initializer 7, since the pmtx has no Speed, and Height 0.5 reads
                // as 500.
                Assert.Equal((7.0, 500.0, "#LD5E.OUT1", false), (page.Speed, page.HeightUm, page.BlowPort, page.IsModified));

                page.HeightUm = 750;
                page.BlowPort = "#LD5E.OUT2";
                page.IsModified = true;
                page.Save();

                var pmt = XElement.Load(activePmt);
                // Speed is written too, though only Height changed, and 750 is stored as 0.75.
                Assert.Equal(("7", "0.75"), (pmt.Element("Speed").Value, pmt.Element("Height").Value));
                Assert.Equal("#LD5E.OUT2", (string)XElement.Load(activeMap).Elements().Single(e => (string)e.Attribute("L") == "#Laser.Blow").Attribute("P"));
                Assert.False(page.IsModified);

                // A port that no controller has stops the save with a message.
                page.BlowPort = "#LD5E.OUT9";
                page.IsModified = true;
                page.Save();
                Assert.True(page.IsModified);
                Assert.Equal(new[] { "无效端口:#LD5E.OUT9" }, WpfStandIn.MessageTexts());
                // The Active map still holds OUT2 from the first save.
                Assert.Contains("#LD5E.OUT2", File.ReadAllText(activeMap));
            }
            finally
            {
                // The IO map service keeps what it loaded: it is emptied, so the next load reads the files again.
                ioMap.Save(new System.Collections.Generic.List<LaserIOMapItem>());
                // The Active files are removed so other tests of Cutting and the IO map start from
                // Default.
                File.Delete(activePmt);
                File.Delete(activeMap);
            }
        }

        /// <summary>
        /// Builds resx text with the four standard headers and one data element per entry.
        /// </summary>
        static string Resx(params (string Key, string Value)[] entries)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" +
                "<resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader>" +
                "<resheader name=\"version\"><value>2.0</value></resheader>" +
                "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                string.Concat(entries.Select(e => "<data name=\"" + e.Key + "\" xml:space=\"preserve\"><value>" + e.Value + "</value></data>")) +
                "</root>";
        }
    }
}
