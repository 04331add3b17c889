using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using ECTTool;
using EsiToDict;
using EsiToDict.BsCfgIniLibs;
using EsiToDict.Cia402Libs;
using EsiToDict.P5xDictLibs;
using EsiToDict.UnifiedDataLayer;
using ICSharpCode.Core;
using NcConfig;
using NcConfig.ConfigHelper;
using Xunit;

namespace ECTTool.Tests
{
    // WPF at run time is the stand-in (stubs/PresentationFramework): the FilePath setter (LoadEsi) and the export
    // (ExportMultDevice, CreateDict) run through the view model; Finish's page change (Wizard) is a view.
    public class ECTToolTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "ecttool-019-" + Guid.NewGuid().ToString("N"));

        // Two revisions of one servo (the newer hides the older) with a CoE dictionary: Rx mapping 0x1600 holds 4
        // entries, Tx mapping 0x1A00 holds 3; 0x6071/0x6072/0x60B8/0x60FE and 0x60F4/0x60B9/0x60BA/0x60FD/0x6077 are absent.
        const string Esi = @"<?xml version=""1.0""?>
<EtherCATInfo>
  <Vendor><Id>#x00000A1B</Id><Name>Test Drives</Name></Vendor>
  <Descriptions>
    <Devices>
      <Device Physics=""YY"">
        <Type ProductCode=""#x00001001"" RevisionNo=""#x00000002"">SV-A2</Type>
        <HideType ProductCode=""#x00001001"" RevisionNo=""#x00000001"" />
        <Name LcId=""2052"">Servo A</Name>
        <Name LcId=""1033"">Servo drive A</Name>
        <Profile><Dictionary>
          <DataTypes>
            <DataType><Name>DT1600</Name><SubItem><SubIdx>0</SubIdx></SubItem><SubItem><SubIdx>1</SubIdx></SubItem><SubItem><SubIdx>2</SubIdx></SubItem><SubItem><SubIdx>3</SubIdx></SubItem><SubItem><SubIdx>4</SubIdx></SubItem></DataType>
            <DataType><Name>DT1A00</Name><SubItem><SubIdx>0</SubIdx></SubItem><SubItem><SubIdx>1</SubIdx></SubItem><SubItem><SubIdx>2</SubIdx></SubItem><SubItem><SubIdx>3</SubIdx></SubItem></DataType>
          </DataTypes>
          <Objects>
            <Object><Index>#x1600</Index><Name>RxPDO 1</Name><Type>DT1600</Type></Object>
            <Object><Index>#x1A00</Index><Name>TxPDO 1</Name><Type>DT1A00</Type></Object>
            <Object><Index>#x603F</Index><Name>Error code</Name><Type>UINT</Type><BitSize>16</BitSize></Object>
            <Object><Index>#x6040</Index><Name>Controlword</Name><Type>UINT</Type><BitSize>16</BitSize></Object>
            <Object><Index>#x6041</Index><Name>Statusword</Name><Type>UINT</Type><BitSize>16</BitSize></Object>
            <Object><Index>#x6060</Index><Name>Modes of operation</Name><Type>SINT</Type><BitSize>8</BitSize></Object>
            <Object><Index>#x6061</Index><Name>Modes of operation display</Name><Type>SINT</Type><BitSize>8</BitSize></Object>
            <Object><Index>#x6064</Index><Name>Position actual value</Name><Type>DINT</Type><BitSize>32</BitSize></Object>
            <Object><Index>#x606C</Index><Name>Velocity actual value</Name><Type>DINT</Type><BitSize>32</BitSize></Object>
            <Object><Index>#x607A</Index><Name>Target position</Name><Type>DINT</Type><BitSize>32</BitSize></Object>
            <Object><Index>#x60FF</Index><Name>Target velocity</Name><Type>DINT</Type><BitSize>32</BitSize></Object>
          </Objects>
        </Dictionary></Profile>
        <RxPdo Fixed=""0"" Sm=""2""><Index>#x1600</Index><Name>RxPDO 1</Name>
          <Entry><Index>#x6040</Index><SubIndex>0</SubIndex><BitLen>16</BitLen><Name>Controlword</Name><DataType>UINT</DataType></Entry>
          <Entry><Index>#x607A</Index><SubIndex>0</SubIndex><BitLen>32</BitLen><Name>Target position</Name><DataType>DINT</DataType></Entry>
        </RxPdo>
        <TxPdo Fixed=""0"" Sm=""3""><Index>#x1A00</Index><Name>TxPDO 1</Name>
          <Entry><Index>#x6041</Index><SubIndex>0</SubIndex><BitLen>16</BitLen><Name>Statusword</Name><DataType>UINT</DataType></Entry>
          <Entry><Index>#x6064</Index><SubIndex>0</SubIndex><BitLen>32</BitLen><Name>Position actual value</Name><DataType>DINT</DataType></Entry>
        </TxPdo>
      </Device>
      <Device Physics=""YY"">
        <Type ProductCode=""#x00001001"" RevisionNo=""#x00000001"">SV-A2</Type>
        <Name LcId=""1033"">Servo drive A (old)</Name>
        <RxPdo Fixed=""1""><Index>#x1600</Index><Entry><Index>#x6040</Index><SubIndex>0</SubIndex><BitLen>16</BitLen></Entry></RxPdo>
      </Device>
    </Devices>
  </Descriptions>
</EtherCATInfo>";

        public ECTToolTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Bin"));
            // After the reload, config lookups resolve under the temp Bin, including the
            // OEMConfigDir used for the ini. Dispose reloads and clears the setting again.
            ConfigManager.BaseDirectory = Path.Combine(root, "Bin");
            Phoenix.Reload();
            File.WriteAllText(Path.Combine(root, "servo.xml"), Esi);
        }

        public void Dispose()
        {
            Phoenix.Reload();
            ConfigManager.BaseDirectory = null;
            // The recursive delete also removes the dict, csv and ini an export writes.
            Directory.Delete(root, true);
        }

        // Sets the reader and the device list the way the FilePath setter (LoadEsi) does.
        static ECTToolViewModel LoadedViewModel(EsiReader reader)
        {
            var vm = new ECTToolViewModel();
            typeof(ECTToolViewModel).GetField("_esiReader", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vm, reader);
            vm.DeviceInfos = reader.GetDeviceInfoArr().Select(d => new DeviceInfo(d)).ToList();
            return vm;
        }

        [Fact]
        public void AnEsiFileListsItsDevicesAndTheSearchShowsTheMatchingUnhiddenOnes()
        {
            var reader = new EsiReader();
            reader.LoadEsi(Path.Combine(root, "servo.xml"));
            var devices = reader.GetDeviceInfoArr();

            // Both revisions are listed, the hidden one included.
            Assert.Equal(2, devices.Count);
            var a = devices[0];
            Assert.Equal("SV-A2", a.DeviceType);
            // The LcId 1033 name is taken, not the 2052 one that comes first.
            Assert.Equal("Servo drive A", a.Name);
            Assert.Equal(0xA1Bu, a.VendorId);
            Assert.Equal(0x1001u, a.ProductCode);
            Assert.False(a.IsHidden);
            Assert.True(devices[1].IsHidden);
            // The old revision has no Profile dictionary.
            Assert.Contains("no object dictionary", reader.LastWarning);

            var vm = LoadedViewModel(reader);
            // The search ignores case and leaves out the hidden device, though it has the same
            // type.
            vm.SearchText = "sv-a";
            Assert.Equal(new[] { "SV-A2" }, vm.Items.Select(d => d.DisplayName).ToArray());
            Assert.Equal(false, vm.DeviceSelectAll);
            // Select-all checks only the listed devices; the hidden one stays unchecked.
            vm.DeviceSelectAll = true;
            Assert.True(vm.DeviceInfos[0].IsChecked);
            Assert.False(vm.DeviceInfos[1].IsChecked);
            vm.SearchText = "B";
            Assert.Empty(vm.Items);
        }

        [Fact]
        public void ThePdoListsOfAChosenDeviceDisableWhatItLacksAndCountAgainstItsCapacity()
        {
            var reader = new EsiReader();
            reader.LoadEsi(Path.Combine(root, "servo.xml"));
            var vm = LoadedViewModel(reader);
            vm.DeviceInfos[0].IsChecked = true;
            vm.DevCmbBoxItem = "SV-A2"; // the view's ComboBox binds it

            Assert.Equal(new[] { "SV-A2" }, vm.DevCmbBoxItems.ToArray());
            // There is one PDO list per chosen device and direction, keyed by the type plus "Rx"
            // or "Tx".
            Assert.Equal(new[] { "SV-A2Rx", "SV-A2Tx" }, vm.PDODict.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(LambdaDefaultSupportedPdo.Rx.Count, vm.PDORxItems.Count);
            // Every default Rx PDO is listed, but only those in the device dictionary are enabled.
            Assert.Equal(new ushort[] { 0x6040, 0x6060, 0x607A, 0x60FF }, vm.PDORxItems.Where(p => p.IsEnabled).Select(p => p.Item.Index).ToArray());
            // DT1600 has sub-indices 0 to 4, and sub-index 0 is not an entry, so the capacity is
            // 4. DT1A00's 0 to 3 gives 3.
            Assert.Equal(4, reader.GetDeviceInfoArr()[0].GetCapacityOfRxPdo());
            Assert.Equal(3, reader.GetDeviceInfoArr()[0].GetCapacityOfTxPdo());

            foreach (var pdo in vm.PDORxItems.Where(p => p.IsEnabled).Take(3))
                pdo.IsChecked = true;
            // After three of the four Rx slots are checked, the command recounts: 1 is left, and
            // the select-all box is indeterminate (null).
            vm.PdoCheckCommand.Execute("RxTreeView");
            Assert.Equal("NcConfig.ECTTool.CheckPDO.LastSelectCount 1", vm.RxPdoLastCount);
            Assert.Null(vm.RxCBIsChecked);

            // Four checks against a Tx capacity of 3 must show the none-left text, with no command
            // run.
            foreach (var pdo in vm.PDOTxItems.Where(p => p.IsEnabled).Take(4))
                pdo.IsChecked = true;
            Assert.Equal("NcConfig.ECTTool.NoneSelectCount", vm.TxPdoLastCount);
        }

        [Fact]
        public void BeforeTheComboNamesADeviceTheFirstCheckedDeviceIsListed()
        {
            var reader = new EsiReader();
            reader.LoadEsi(Path.Combine(root, "servo.xml"));
            var vm = LoadedViewModel(reader);
            // No combo choice is made, so the first checked device supplies the lists.
            vm.DeviceInfos[0].IsChecked = true;

            Assert.Equal(new[] { "SV-A2" }, vm.DevCmbBoxItems.ToArray());
            Assert.Equal(LambdaDefaultSupportedPdo.Rx.Count, vm.PDORxItems.Count);
            Assert.Equal(LambdaDefaultSupportedPdo.Tx.Count, vm.PDOTxItems.Count);
        }

        [Fact]
        public void ExportWritesTheDictAndCsvOfTheChosenObjectsAndRegistersTheDeviceOnceInTheIni()
        {
            // The wizard's path: the file picked (FilePath -> LoadEsi, its warning box titled by the main window),
            // the device and its PDOs chosen, then Finish's export (ExportMultDevice -> CreateDict per checked device).
            WpfTestSupport.WpfStandIn.StartApplication("ECT tool");
            // Earlier message boxes are cleared so the single-message assertion counts only this
            // test's boxes.
            WpfTestSupport.WpfStandIn.ClearMessages();
            // The open wizard on its file page (its view isn't built here: the instance and its current page are set).
            var wizard = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(NcConfig.Controls.Wizard.Wizard));
            typeof(NcConfig.Controls.Wizard.Wizard).GetProperty("Instance").SetValue(null, wizard);
            var page = new NcConfig.Controls.Wizard.WizardPage { CanSelectNextPage = false };
            typeof(NcConfig.Controls.Wizard.Wizard).GetField("currentPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, page);
            var vm = new ECTToolViewModel();
            vm.FilePath = Path.Combine(root, "servo.xml");
            // The one message is the load warning for the revision without a dictionary.
            Assert.Single(WpfTestSupport.WpfStandIn.MessageTexts());
            Assert.Equal(2, vm.DeviceInfos.Count);
            Assert.True(page.CanSelectNextPage);
            vm.DeviceInfos[0].IsChecked = true;
            vm.DevCmbBoxItem = "SV-A2";
            Assert.Equal(new[] { "SV-A2" }, vm.DevCmbBoxItems.ToArray());
            // Exactly the objects mapped in the ESI's RxPdo and TxPdo are checked.
            foreach (var pdo in vm.PDORxItems.Where(p => p.Item.Index == 0x6040 || p.Item.Index == 0x607A))
                pdo.IsChecked = true;
            foreach (var pdo in vm.PDOTxItems.Where(p => p.Item.Index == 0x6041 || p.Item.Index == 0x6064))
                pdo.IsChecked = true;
            var export = typeof(ECTToolViewModel).GetMethod("ExportMultDevice", BindingFlags.Instance | BindingFlags.NonPublic);
            export.Invoke(vm, new object[] { new StringBuilder() });

            var dictPath = vm.GetDictFullPath("SV-A2", 0xA1B, 0x1001);
            // The file name is the type, vendor and product code, each code as 8 hex digits: 0xA1B
            // gives 00000A1B.
            Assert.Equal("SV-A2_00000A1B_00001001.dict", Path.GetFileName(dictPath));
            var dict = File.ReadAllLines(dictPath);
            Assert.Contains("ProductCode=0x00001001", dict);
            // Entries count from 0: 0x607A, the second checked Rx object, is Entry1.
            Assert.Contains("Entry1=0x607A,0x00,32,DINT,Target position", dict);
            // Count=2 appears once for the Rx mapping and once for the Tx mapping.
            Assert.Equal(2, dict.Count(l => l == "Count=2"));
            var csv = File.ReadAllLines(Path.ChangeExtension(dictPath, ".csv"));
            // The last CSV row is the last Tx entry, under the Tx mapping 0x1A00.
            Assert.Equal("Tx,0x1A00,0x6064,0x00,32,DINT,Position actual value", csv.Last());

            // A second export over the existing dict asks first; answered yes, the device is registered once.
            WpfTestSupport.WpfStandIn.Answer("Yes");
            export.Invoke(vm, new object[] { new StringBuilder() });
            // The second export asks before overwriting and names the existing dict path.
            Assert.Equal("NcConfig.ECTTool.ExistedCover " + dictPath, WpfTestSupport.WpfStandIn.MessageTexts().Last());
            var ini = Path.Combine(Phoenix.Instance.OEMConfigDir, "BusServoConfig", "BusServoConfig.ini");
            var config = XElement.Load(ini).Elements("config").Single();
            // Single fails if the second export added another config element.
            Assert.Equal("SV-A2_00000A1B_00001001.dict", (string)config.Attribute("Dict"));
        }

        [Fact]
        public void AFileThatIsNoEsiOrNamesOneShownTypeTwiceIsRefused()
        {
            var reader = new EsiReader();
            var other = Path.Combine(root, "other.xml");
            File.WriteAllText(other, "<Config />");
            // A root element other than EtherCATInfo is refused.
            Assert.Throws<EsiToDictException>(() => reader.LoadEsi(other));

            // Without HideType both devices are shown with type SV-A2, so loading fails and the
            // exception names that type.
            File.WriteAllText(other, Esi.Replace("<HideType ProductCode=\"#x00001001\" RevisionNo=\"#x00000001\" />", ""));
            var ex = Assert.Throws<DeviceTypeDuplicationException>(() => reader.LoadEsi(other));
            Assert.Equal("SV-A2", ex.DeviceType);
        }
    }
}
