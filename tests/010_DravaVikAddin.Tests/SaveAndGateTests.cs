using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using DravaVik.Addin.ViewModel;
using WpfTestSupport;
using Xunit;

namespace DravaVik.Addin.Tests
{
    /// <summary>The mod editor's Save and the password gate on the made config tree.</summary>
    public class SaveAndGateTests
    {
        public SaveAndGateTests()
        {
            Assert.NotNull(ConfigTree.Root);
            // Messages raised by an earlier test would otherwise fail the empty-message
            // assertions.
            WpfStandIn.ClearMessages();
        }

        [Fact]
        public void ModEditorSaveWritesTheModFileTheParamViewTheGroupScriptAndTheResx()
        {
            var oemToc = Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik");
            ConfigTree.Write(Path.Combine(oemToc, "DravaVik.mod"),
                "<Mods><DravaVik>" +
                "<Member Type=\"Boolean\" Name=\"StartButton\" Value=\"False\"><Attrs><GUID>g-1</GUID><Port>In</Port><Desc>${LS:DravaVik.Desc_StartButton,Start button}</Desc></Attrs></Member>" +
                "<Member Type=\"Int\" Name=\"Count\" Value=\"3\"><Attrs><GUID>g-2</GUID><Param>Control</Param><ID>91000</ID><Name>${LS:DravaVik.Count,Count}</Name>" +
                "<PrimaryGroup>LS(\"DravaVik.P1\", \"Basic\")</PrimaryGroup><SecondGroup>LS(\"DravaVik.S1\", \"General\")</SecondGroup><Check>{LE = 0,GE = 10}</Check></Attrs></Member>" +
                "</DravaVik></Mods>");
            ConfigTree.Write(Path.Combine(oemToc, "CustomParamEx.view"), "CustomParamEx = {\n}\n");
            // The resx already holds a key. Save must merge its new keys in rather than rewrite
            // the file.
            var resx = ConfigTree.Write(Path.Combine(ConfigTree.Bin, "Resources", "StringResources.zh-CN.resx"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" +
                "<resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader><resheader name=\"version\"><value>2.0</value></resheader>" +
                "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                "<data name=\"Old.Key\" xml:space=\"preserve\"><value>old</value></data></root>");

            var editor = new DravaVikModManagerViewModel();
            var count = editor.DravaVikModDataList.Single();
            Assert.Equal("Count", count.Name);
            count.DefaultValue = "5";
            // The row's "system parameter" radio button: the parameter also goes on the parameter page.
            count.IsSystemParameter = true;
            // Save is driven as the page drives it, with the modified flag set by hand.
            editor.IsModified = true;
            try
            {
                editor.Save();
                Saved(oemToc, resx);
            }
            finally
            {
                // The OEM parameter view is the provisioning test's to make.
                File.Delete(Path.Combine(ConfigTree.OEMConfig, "ParamView.xml"));
            }
        }

        static void Saved(string oemToc, string resx)
        {
            // Any message box raised during Save means it reported a failure.
            Assert.Equal(new string[0], WpfStandIn.MessageTexts());
            var member = XElement.Load(Path.Combine(oemToc, "DravaVik.mod")).Element("DravaVik").Elements("Member").Single(m => (string)m.Attribute("Name") == "Count");
            Assert.Equal("5", (string)member.Attribute("Value"));
            var item = XElement.Load(Path.Combine(ConfigTree.OEMConfig, "ParamView.xml")).Descendants("Item").Single();
            // The item takes its ID from the member's ID element and its Path from "#DravaVik."
            // plus the member Name.
            Assert.Equal(("91000", "#DravaVik.Count"), ((string)item.Attribute("ID"), (string)item.Attribute("Path")));
            Assert.Contains("#DravaVik.Count", File.ReadAllText(Path.Combine(oemToc, "CustomParamEx.view")));
            var texts = File.ReadAllText(resx);
            // The existing key survives the merge.
            Assert.Contains("Old.Key", texts);
            Assert.Contains("NcTune.Parameter.DravaVikParameters", texts);
        }

        [Fact]
        public void DeletingANewlyAddedParameterFlagsThatRowAndNotALoadedOne()
        {
            var oemToc = Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik");
            ConfigTree.Write(Path.Combine(oemToc, "DravaVik.mod"),
                "<Mods><DravaVik><Member Type=\"Int\" Name=\"Count\" Value=\"3\"><Attrs><GUID>g-2</GUID><Param>Control</Param><ID>91000</ID></Attrs></Member></DravaVik></Mods>");
            ConfigTree.Write(Path.Combine(oemToc, "CustomParamEx.view"), "CustomParamEx = {\n}\n");
            var editor = new DravaVikModManagerViewModel();
            var count = editor.DravaVikModDataList.Single();

            // Add a row and type its name, add another row, then delete the first new one.
            editor.AddCommand.Execute(null);
            var speed = editor.DravaVikModDataList.Last();
            speed.LogicalAddress = "Speed";
            // A second new row makes the deleted row differ from the last one. Deletion must
            // therefore act on the row that is passed in.
            editor.AddCommand.Execute(null);
            editor.SelectedItem = speed;
            // Both the selection and the argument name the same row, so either one could drive the
            // delete.
            editor.DeleteCommand.Execute(speed);

            // The new row is flagged rather than dropped from the list, and the loaded row is left
            // alone.
            Assert.True(speed.IsDeleted);
            Assert.False(count.IsDeleted);
        }

        [Fact]
        public void IOMapSaveWritesTheModFileIOMapCfgAndTheLaserIOMap()
        {
            var oemToc = Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik");
            ConfigTree.Write(Path.Combine(oemToc, "DravaVik.mod"),
                "<Mods><DravaVik>" +
                "<Member Type=\"Boolean\" Name=\"StartButton\" Value=\"False\"><Attrs><GUID>g-1</GUID><Port>In</Port><Name>${LS:DravaVik.StartButton,Start button}</Name></Attrs></Member>" +
                "</DravaVik></Mods>");

            // The laser IO map of the machine's Default layer (another page's port).
            ConfigTree.Write(Path.Combine(ConfigTree.DefaultConfig, "DravaVikIOMap.cfg"), "<IO><OutputBitPort L=\"#Laser.Gas\" P=\"#LD5E.OUT2\" /></IO>");

            var page = new DravaVikIOMapViewModel();
            var start = page.DravaVikIOMapDataList.Single();
            // The row's port: the page's port column edits the row's mapping (PortMapping.PhysicalAddress, which Save
            // writes) and the row's address (which picks the port's attach info).
            start.PortMapping.PhysicalAddress = "#LD5E.IN2";
            start.PhysicalAddress = "#LD5E.IN2";
            // The port's attach-info popup edits the row's attach info.
            var info = Assert.IsType<Obledex.Laser.NcConfig.Data.InputBitPortAttachInfo>(start.PortAttachInfo);
            info.Polarity = true;
            info.IsFilter = true;
            info.SampleInterval = 3;
            page.IsModified = true;
            page.Save();

            Assert.Equal(new string[0], WpfStandIn.MessageTexts());
            var member = XElement.Load(Path.Combine(oemToc, "DravaVik.mod")).Element("DravaVik").Elements("Member").Single();
            Assert.Equal(("StartButton", "In"), ((string)member.Attribute("Name"), (string)member.Element("Attrs").Element("Port")));
            // An input port is written as an element named "I", keyed by the logical address
            // "#DravaVik." plus the member Name.
            var mapping = XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "IOMap.cfg")).Elements().Single(e => (string)e.Attribute("L") == "#DravaVik.StartButton");
            Assert.Equal(("I", "#LD5E.IN2"), (mapping.Name.LocalName, (string)mapping.Attribute("P")));
            // The other port mappings of the machine stay.
            Assert.Contains(XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "IOMap.cfg")).Elements(), e => (string)e.Attribute("L") == "#G.Spindle");
            // Single: the Default layer's #Laser.Gas entry is not carried into the Active map.
            var laser = XElement.Load(Path.Combine(ConfigTree.ActiveConfig, "DravaVikIOMap.cfg")).Elements().Single();
            // The attach info is written as lower-case booleans and a plain integer.
            Assert.Equal("<InputBitPort L=\"#DravaVik.StartButton\" P=\"#LD5E.IN2\" Polarity=\"true\" IsFilter=\"true\" SampleInterval=\"3\" />", laser.ToString());
            // The row still shows the saved port once Save has run.
            Assert.Equal("#LD5E.IN2", page.DravaVikIOMapDataList.Single().PhysicalAddress);
        }

        [Fact]
        public void PasswordGateLetsAnIntactStubThroughAndRefusesAChangedOne()
        {
            var body = "-- version: 1.5\nfunction Flow()\nend\n";
            var stub = Path.Combine(ConfigTree.OEMConfig, "Stub.ncprog");
            // The first line carries the body's MD5 twice. An unchanged body therefore matches,
            // and any later edit to the body leaves the header stale.
            ConfigTree.Write(stub, "--[" + Md5(body) + "] $" + Md5(body) + "@\n" + body);
            // EmptyTypes selects the parameterless overload of the method.
            var judge = typeof(LogicalPortDefinitionProvider).Assembly.GetType("DravaVik.Addin.PasswordHelper", true)
                .GetMethod("JudgePassword", BindingFlags.Static | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            try
            {
                Assert.True((bool)judge.Invoke(null, null));
                Assert.Empty(WpfStandIn.MessageTexts());

                // Any change to the body is enough. The header is left as it was.
                File.WriteAllText(stub, File.ReadAllText(stub).Replace("function Flow()", "function Flow() os.exit()"));
                Assert.False((bool)judge.Invoke(null, null));
                Assert.Contains("文件校验失败", WpfStandIn.MessageTexts().Single());
            }
            finally
            {
                // The stub sits in the shared OEM folder, so it is removed even when an assertion
                // fails.
                File.Delete(stub);
            }
        }

        /// <summary>
        /// Lower-case hex with two characters per byte, so a 16-byte hash gives 32 characters.
        /// </summary>
        static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.Default.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
