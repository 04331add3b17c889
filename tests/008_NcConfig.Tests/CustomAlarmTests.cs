using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.Core;
using Machine;
using Machine.Tests;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// xUnit hands every test in this collection the same ConfigTree and never runs them in
    /// parallel. That matters because they write to one folder tree and share singleton view
    /// models.
    /// </summary>
    [Collection("MachineTree")]
    public class CustomAlarmTests
    {
        readonly ConfigTree tree;

        public CustomAlarmTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void TheTenAlarmsLoadFromTheModAndSaveToCustomAlarmPmtxAndTheMod()
        {
            // The alarm texts as the OEM ships them (CustomAlarm\CustomAlarm.mod), the first still a string reference.
            tree.Write(tree.Oem + "Tocs/CustomAlarm/CustomAlarm.mod", new XElement("Mod", new XElement("CustomAlm",
                Enumerable.Range(1, 10).Select(i => new XElement("Item", new XAttribute("Name", "Alarm" + i),
                    new XElement("Attrs", new XElement("Desc", i == 1 ? "{ui:LS NcConfigAddins.CustomAlarm.Door,Door}" : "Alarm " + i)))))).ToString());
            // The key the alarm's description names (the OEM's own, not in the program's table).
            ResourceService.RegisterStrings(new Dictionary<string, string> { { "NcConfigAddins.CustomAlarm.Door", "Door open" } });

            // The workbench runs the /Workspace/Autostart command at start.
            new CustomAlarmCommand().Run();
            // A shared singleton that the command's Run fills. Its state carries over to later
            // tests in the collection.
            var vm = CustomAlarmViewModel.Instance;
            Assert.Equal(10, vm.AlarmList.Count);
            // The first alarm's Desc is a string reference. It resolves only because its key was
            // registered before Run, so that order must stay.
            Assert.Equal("Door open", vm.AlarmList[0].PortName);
            // The logic address is "Phoenix.G.CustomAlarm." followed by the item's Name attribute,
            // for example Alarm10.
            Assert.Equal("Phoenix.G.CustomAlarm.Alarm10", vm.AlarmList[9].PortMapping.LogicAddress);

            vm.AlarmList[1].PortName = "Low air";
            vm.AlarmList[1].AlarmType = AlarmTypeFlag.警告;
            Assert.True(vm.IsModified);
            Assert.True(vm.Save());

            var pmt = XElement.Load(tree.Active + "Pmts/CustomAlarm.pmtx");
            Assert.Equal("Low air", pmt.Element("AlarmInInfo2").Value);
            // AlarmTypeFlag.警告 is written as "1".
            Assert.Equal("1", pmt.Element("AlarmType2").Value);
            // The out-info is a fixed key prefix with the alarm text appended directly, with no
            // separator.
            Assert.Equal("NcConfigAddins.CustomAlarm.ExitAlarmLow air", pmt.Element("AlarmOutInfo2").Value);
            // An alarm that was not edited is still written, with its resolved text rather than
            // the string reference.
            Assert.Equal("Door open", pmt.Element("AlarmInInfo1").Value);
            var mod = XElement.Load(tree.Oem + "Tocs/CustomAlarm/CustomAlarm.mod");
            Assert.Equal("Low air", mod.Element("CustomAlm").Elements().Single(e => (string)e.Attribute("Name") == "Alarm2").Element("Attrs").Element("Desc").Value);
            double type = 0;
            // The saved type must also be readable through the parameter service, not only from
            // the pmtx file.
            Assert.True(MachineComponentsViewModel.Instance.ReadParam("CustomAlarm", "AlarmType2", ref type));
            Assert.Equal(1, type);
        }
    }
}
