/*
 * Runs the system-function plug-ins on the three-axis gantry described by the Lua machine table.
 * Each test starts a runtime from that table in the constructor and resets it in Dispose. The
 * tests cover four areas: backing up and restoring parameters through a parameter view file,
 * switching the dual-drive master and the file moves that follow, reading digital inputs from bits
 * of a monitor word, and editing, checking and round-tripping a straightness compensation table.
 * All paths come from the runtime's Setting folders, so every file a test writes lands in that
 * runtime's own tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using SystemFunction;
using TestSupport;
using Xunit;

namespace SystemFunction.Tests
{
    /// <summary>A diagnosis monitor record of one axis, as the runtime's monitor table holds it.</summary>
    public class MonitorSlots
    {
        /// <summary>
        /// Holds the monitor word that the digital inputs take their bits from; the input test
        /// packs bits 16 and 31 into it.
        /// </summary>
        public int MonoitorSlot2 { get; set; }
    }

    /// <summary>
    /// The controller runtime on an XY gantry table: axes X1, Y1 and Y2 (Y2 the slave of the dual drive), channel 0,
    /// with SystemFunction's plug-ins as Bootstrapper.cfg names them. CNC.Instance reads the machine once when its type loads.
    /// </summary>
    public class SystemFunctionTests : IDisposable
    {
        /// <summary>
        /// Y1 and Y2 share AxisNameType 1, and DblAxis pairs Master 1 (Y1) with Slave 2 (Y2). The
        /// master-switch test later moves the master to X1.
        /// </summary>
        const string CncLua =
            "CNC = {\n" +
            "    InitAxesCount = 3, AxesCount = 3, ActualAxesCount = 3,\n" +
            "    Axes = {\n" +
            "        [0] = { Name = \"X1\", Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false },\n" +
            "        [1] = { Name = \"Y1\", Id = 1, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false },\n" +
            "        [2] = { Name = \"Y2\", Id = 2, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false },\n" +
            "    },\n" +
            "    DblAxis = { IsEnableDbl = true, Master = 1, Slave = 2, ChStartIndex = 0 },\n" +
            "}\n";

        /// <summary>
        /// Its Setting supplies the BootDir, PmtDir, ActiveConfigDir, OEMConfigDir,
        /// DefaultConfigDir and MachineDir that the tests write to and read from.
        /// </summary>
        readonly Runtime runtime;

        public SystemFunctionTests()
        {
            // The application's details, as NcStudio's Bootstrapper registers them (from App.cfg) before the runtime.
            G.AddObject("AppInfo", new Startup.ApplicationInfo());
            // Loads the UserPorts and CNC parts, which the tests later look up by path, such as
            // Phoenix.G.UserPorts.
            runtime = ProgramRuntime.Start(CncLua, "UserPorts", "CNC");
        }

        public void Dispose()
        {
            // Resets the runtime against the test output folder, so the next test's constructor
            // can start a new one.
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
        }

        [Fact]
        public void BackedUpParametersAreRestoredAndAskForARestart()
        {
            // This minimal view lists two UserPorts paths, and only those paths are expected in
            // the backup.
            var view = Path.Combine(runtime.Setting.BootDir, "ParamView.xml");
            File.WriteAllText(view, "<ParameterView><Group>" +
                "<Item Path=\"Phoenix.G.UserPorts.DI1BitID\" /><Item Path=\"Phoenix.G.UserPorts.DI3BitID\" />" +
                "</Group></ParameterView>");
            var backup = Path.Combine(runtime.Setting.BootDir, "backup.xml");
            var manager = new ParameterBackupManager(view, "");
            // Assigning Backup writes the listed parameters to the file, and Result reports
            // whether that succeeded.
            manager.Backup = backup;
            Assert.True(manager.Result);
            var root = XElement.Load(backup);
            Assert.Equal("NcStudio", (string)root.Attribute("AppName"));
            // 16 is DI1BitID's value before the test changes it, so the restore below should bring
            // 16 back.
            Assert.Equal("16", root.Elements("Item").Single(e => (string)e.Attribute("Path") == "Phoenix.G.UserPorts.DI1BitID").Attribute("Value").Value);

            var ports = (UserPorts)Phoenix.GetObject("Phoenix.G.UserPorts");
            // Both bits move away from their backed-up values, so the restore has something to
            // undo.
            ports.DI1BitID = 3;
            ports.DI3BitID = 4;
            manager.Recover = backup;
            Assert.True(manager.Result);
            Assert.True(manager.RestartAftRecover);          // the bits take effect after a restart
            Assert.Equal(16, ports.DI1BitID);
            // DI3BitID returns to 18, the value the backup recorded for it.
            Assert.Equal(18, ports.DI3BitID);
            // The restore also reaches the UserPorts parameter file in PmtDir, not only the live
            // object.
            Assert.Contains("16", File.ReadAllText(Path.Combine(runtime.Setting.PmtDir, "UserPorts.pmtx")));

            // A file made by another application restores nothing.
            root.SetAttributeValue("AppName", "Other");
            root.Save(backup);
            ports.DI1BitID = 3;
            manager.Recover = backup;
            Assert.False(manager.Result);
            // DI1BitID keeps the 3 set just before, which shows the rejected file changed nothing.
            Assert.Equal(3, ports.DI1BitID);
        }

        [Fact]
        public void SwitchingTheDualDriveMasterRewritesTheOverlayAndRenamesTheSlaveFiles()
        {
            // The slave's user parameters sit in the active Pmts folder under its current name,
            // Y2.
            var pmts = Path.Combine(runtime.Setting.ActiveConfigDir, "Pmts");
            Directory.CreateDirectory(pmts);
            File.WriteAllText(Path.Combine(pmts, "Y2.pmtx"), "<Pmt Name=\"Y2\"><MaxVelocity>100</MaxVelocity></Pmt>");
            // The slave's Machine file whose default layer can't be read: no new file can be built from it.
            var machine = Path.Combine(runtime.Setting.ActiveConfigDir, "Machine");
            Directory.CreateDirectory(machine);
            File.WriteAllText(Path.Combine(machine, "Y2.pmtx"), "<Pmt Name=\"Y2\"><Pitch>5</Pitch></Pmt>");
            Directory.CreateDirectory(Path.Combine(runtime.Setting.DefaultConfigDir, "Machine"));
            File.WriteAllText(Path.Combine(runtime.Setting.DefaultConfigDir, "Machine", "Y2.pmtx"), "<Pmt Name=\"Y2\"><Pitch>");

            ((CNC)Phoenix.GetObject("Phoenix.G.CNC")).ChangeXYMasterByChIndex = 0;

            // The new master is checked through the overlay file named by CNC.CNC_User in
            // OEMConfigDir.
            var overlay = File.ReadAllText(Path.Combine(runtime.Setting.OEMConfigDir, CNC.CNC_User));
            Assert.Matches(@"DblAxis = \{\s*Master = 0,", overlay);      // X1 is the master now
            // With X1 as master the slave's name becomes X2, so the old Y2 file must be gone.
            Assert.False(File.Exists(Path.Combine(pmts, "Y2.pmtx")));
            var moved = XElement.Load(Path.Combine(pmts, "X2.pmtx"));    // the slave's parameters follow the master's name
            Assert.Equal("X2", (string)moved.Attribute("Name"));
            Assert.Equal("100", (string)moved.Element("MaxVelocity"));
            Assert.Contains("<Pitch>5</Pitch>", File.ReadAllText(Path.Combine(machine, "Y2.pmtx")));   // kept, not lost
        }

        [Fact]
        public void DigitalInputsReadTheirBitsOfTheMonitorWord()
        {
            var ports = (UserPorts)Phoenix.GetObject("Phoenix.G.UserPorts");
            // Moving DI4 to bit 31 checks that the sign bit of the signed word is read like any
            // other bit.
            ports.DI4BitID = 31;
            // 0x80010000 sets only bits 31 and 16. unchecked lets the cast pass although the value
            // exceeds int.MaxValue. Three slots are registered, one per axis.
            G.AddObject("MonitorinDiagnosisAddress", new[] { new MonitorSlots { MonoitorSlot2 = unchecked((int)0x80010000) }, new MonitorSlots(), new MonitorSlots() });
            // With DI1BitID at its default of 16, DI1 is expected to read bit 16 of the first
            // slot's word.
            var port = ports[0];
            Assert.True(port.DI1);                           // bit 16
            Assert.False(port.DI2);
            Assert.True(port.DI4);                           // bit 31, the sign bit
            port.DI2Test = true;                             // a test override wins over the hardware
            Assert.True(port.DI2);
            // Clearing the override with null returns DI2 to its hardware bit, which is 0 in this
            // word.
            port.DI2Test = null;
            Assert.False(port.DI2);
        }

        [Fact]
        public void StraightnessTableIsSortedCheckedAndKeptInItsFile()
        {
            // A singleton whose axis list follows the runtime's three axes in order.
            var vm = FlatnessCompensationViewModel.Instance;
            Assert.Equal(new[] { "X1", "Y1", "Y2" }, vm.AxesList);
            vm.SelectedAxis = "X1";
            var table = vm.FlatnessDatas["X1"];
            // Clearing first makes the row indices predictable whatever data the table held
            // before.
            table.Clear();
            vm.IncAddData();
            table[0].MoveAxisPos = 100;
            vm.IncAddData();
            table[1].MoveAxisPos = 0;
            table[1].PositiveComs["Y1"] = 0.02;
            vm.IncAddData();                                 // continues the spacing: -100
            Assert.Equal(-100, table[2].MoveAxisPos);
            // UpSort orders the rows by ascending position and renumbers the IDs from 1, so the
            // row at 0 that holds the Y1 compensation moves to index 1.
            vm.UpSort(table);
            Assert.Equal(new[] { -100.0, 0, 100 }, table.Select(d => d.MoveAxisPos));
            Assert.Equal(new[] { 1, 2, 3 }, table.Select(d => d.ID));

            // The coefficient is exported with the table. It is set to 1 below, so the import can
            // show 0.5 coming back from the file.
            vm.Coefficient = 0.5;
            var file = Path.Combine(runtime.Setting.MachineDir, "straightnesserr.xml");
            Assert.True(vm.CheckData(vm.FlatnessDatas));
            Assert.True(vm.ExportXML(file));
            // Clearing the table before the import proves the values come from the file.
            table.Clear();
            vm.Coefficients["X1"] = 1;
            Assert.True(vm.ImportFile(file));
            Assert.Equal(0.02, vm.FlatnessDatas["X1"][1].PositiveComs["Y1"]);
            Assert.Equal(0.5, vm.Coefficients["X1"]);

            vm.FlatnessDatas["X1"][2].MoveAxisPos = 0;       // two rows at one position can't be written
            // CheckData rejects the duplicate position.
            Assert.False(vm.CheckData(vm.FlatnessDatas));
        }
    }
}
