using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Diagnosis.Model;
using Diagnosis.ViewModel;
using LuaNet;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;
using TestSupport;
using Xunit;

namespace Diagnosis.Tests
{
    /// <summary>
    /// Name and Value are public because the PLC view model reads them from the objects in the PLC
    /// lists.
    /// </summary>
    public class MonitorItem
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>A major timer whose ticks the test raises.</summary>
    public class ManualMajorTimer : AbstractMajorTimer
    {
        /// <summary>
        /// Start and Stop do nothing, so ticks come only from Fire and the test sets every interval
        /// itself.
        /// </summary>
        public void Fire() { RaiseTick(); }
        public override void Start() { }
        public override void Stop() { }
    }

    /// <summary>The diagnosis tools over the shipped machine as NcStudio's runtime starts it, each in a fresh install.</summary>
    public class DiagnosisTests : IDisposable
    {
        readonly string boot;
        readonly Runtime runtime;

        public DiagnosisTests()
        {
            // the machine and the motion device that the shipped CNC.lua names (Phoenix.G.DeviceManager)
            runtime = ProgramRuntime.Start(null, "DeviceManager");
            // The boot directory is kept so that Dispose can remove the whole install above it.
            boot = runtime.Setting.BootDir;
        }

        public void Dispose()
        {
            // The runtime is reset first. An IOException while deleting the install is ignored, so
            // disposal never fails a test.
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(Path.Combine(boot, ".."), true); } catch (IOException) { }
        }

        /// <summary>
        /// Takes the first static method with this name and argument count whose first parameter
        /// accepts args[0]. A null first argument or a by-ref first parameter matches any overload.
        /// </summary>
        static object CallInternal(Type type, string method, params object[] args)
        {
            var mi = type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length
                    && (args.Length == 0 || args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]) || m.GetParameters()[0].ParameterType.IsByRef));
            // For by-ref parameters, Invoke writes the results back into args.
            var result = mi.Invoke(null, args);
            return result;
        }

        [Fact]
        public void RuntimeMakesTheExportNamedByItsContract()
        {
            // Under Mono the constructor fails on the WPF field types, and that failure is
            // accepted in place of the object.
            try
            {
                // the plug-in as the shipped Bootstrapper.cfg configures it: by its MEF contract
                ProgramRuntime.Start(null, "Diagnosis");
                // Where WPF loads, the plug-in is made and registered under its name.
                Assert.IsType<XDiagnosis>(Phoenix.GetObject("#Diagnosis"));
            }
            catch (TypeLoadException e)
            {
                // Under Mono the export is found, but its window fields (WPF types) cannot be loaded.
                Assert.Contains("Diagnosis.XDiagnosis:mainWindows", e.Message);
            }
        }

        [Fact]
        public unsafe void DeviceDynInfoListsTheLinkAndTheBoardReadsTheirCountersAndKeepsTheSwitch()
        {
            // the shipped Connection.cfg: an LD22E-04 on bus 0
            var vm = new DeviceDynInfoViewModel();
            // The link row comes before the board row, and the indexes below rely on that order.
            Assert.Equal(new[] { "LD22E-04-LINK0", "LD22E-04" }, vm.DynInfos.Select(d => d.Name));
            // the bus's and the board's counters, as the board device writes them
            ((PhoenixBus[])Phoenix.GetObject("#Device0.Adapter.AddressBuses"))[0].pPHOENIXBUS->nUpCost = 7;
            ((Obledex.MotionControl.Device)Phoenix.GetObject("#Device0")).GetController("Device0.Adapter.Bus0.Controller0").Block->ControllerDynInfo.nErrorCount = 4;
            foreach (var row in vm.DynInfos)
                row.Update();
            Assert.Equal(7, vm.DynInfos[0].UpCost);
            Assert.Equal(4, vm.DynInfos[1].ErrorCount);
            vm.CBIsChecked = true;
            Assert.True(vm.CBIsChecked);
        }

        [Fact]
        public void StaticScanFindsPathsInScriptsAndReportsTheRiskyOnes()
        {
            var dir = Path.Combine(runtime.Setting.UIDir, "Scripts");
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "main.lua"), new[]
            {
                "local s = Phoenix.G.Ch0.Spindle.S",
                "Phoenix.G.Ch0.Spindle.IsReferenced = true",
                "-- Phoenix.G.Ch0.Commented = 1",
                "local x = Phoenix.GetObject(\"#Ch0.Spindle.Nowhere\")",
                "local m = Phoenix.G.Ch0.QEC_V3",
            });
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "Phoenix.G.Ch0.Ignored");

            var scan = new List<GInfoProxy>();
            var gtype = typeof(CNC).Assembly.GetType("Diagnosis.GInfo");
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(gtype));
            // The count is by-ref, and the list is read back from args because Invoke stores the
            // values there.
            var args = new object[] { list, 0 };
            typeof(CNC).GetMethod("PathPhoenixFromFiles", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
            list = (IList)args[0];
            foreach (var g in list)
                scan.Add(new GInfoProxy(g));

            // the shipped CNC.lua's device path and the shipped Tocs.lua's folder settings are found too
            Assert.Equal(9, (int)args[1]);
            // Paths come sorted. The commented-out line and the .txt file add nothing, and the
            // indexes below follow this order.
            Assert.Equal(new[] { "#Ch0.Spindle.Nowhere", "#Setting.DefaultConfigDir", "#Setting.OEMConfigDir", "Phoenix.G.Ch0.QEC_V3", "Phoenix.G.Ch0.Spindle.IsReferenced", "Phoenix.G.Ch0.Spindle.S", "Phoenix.G.DeviceManager", "Phoenix.G.Setting.BootDir", "Phoenix.G.Setting.TocsDir" }, scan.Select(g => g.Path));
            Assert.Equal("Write", scan[4].Usage);
            Assert.Equal("Read", scan[5].Usage);
            Assert.Equal(1, scan[5].Line);
            Assert.Equal(2, scan[4].Line);

            // This is the non-public overload that takes the scanned GInfo list, not the public
            // one over key strings.
            var getErrorKeys = typeof(CNC).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name == "GetErrorKeys");
            var errors = (List<string>)getErrorKeys.Invoke(null, new object[] { list });
            // There are three: an unknown path, a write to a read-only path and a null value.
            // Reads that resolve add nothing.
            Assert.Equal(3, errors.Count);
            Assert.Contains(errors, e => e.StartsWith("无效寻址: #Ch0.Spindle.Nowhere @line: 4"));
            Assert.Contains(errors, e => e.StartsWith("只读寻址无法赋值: Phoenix.G.Ch0.Spindle.IsReferenced @line: 2"));
            Assert.Contains(errors, e => e.StartsWith("null: Phoenix.G.Ch0.QEC_V3 @line: 5"));
        }

        class GInfoProxy
        {
            public GInfoProxy(object g)
            {
                var t = g.GetType();
                // The GInfo properties are non-public instance properties, so they are read
                // through reflection.
                Func<string, object> p = n => t.GetProperty(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g, null);
                Path = (string)p("Path");
                Line = (int)p("Line");
                // The UsageType enum is compared by its name.
                Usage = p("UsageType").ToString();
            }
            public string Path, Usage;
            public int Line;
        }

        [Fact]
        public void DynamicScanListsTheTreeAndReportsNullValues()
        {
            var keys = CNC.GetGKeys();
            Assert.Contains("#Ch0.WorkCoor.CurrentCoorName", keys);
            Assert.Contains("#Setting.BootDir", keys);
            // The keys must already be in sorted order.
            Assert.Equal(keys.OrderBy(k => k).ToList(), keys);

            var errors = CNC.GetErrorKeys(keys.Where(k => k.StartsWith("#Ch0")).ToList());
            // started without the QEC Mod, channel 0 holds no QEC_V3 component
            Assert.Equal(new[] { "null: #Ch0.QEC_V3" }, errors);
        }

        [Fact]
        public void ConsoleLuaReadsAndWritesTheTreeAndPinsFollowIt()
        {
            Phoenix.SetObject("#Ch0.Spindle.S", 1000);
            using (var lua = new NLua_D())
            {
                Assert.Equal(1000.0, Convert.ToDouble(lua.DoString("return Phoenix.G.Ch0.Spindle.S")[0]));
                var pin = new PinData("#Ch0.Spindle.S");
                lua.DoString("Phoenix.G.Ch0.Spindle.S = 1500");
                // The Lua assignment must land as an Int32 1500. A boxed double would not be equal
                // here.
                Assert.Equal(1500, Phoenix.GetObject("#Ch0.Spindle.S"));
                // The pin keeps its old value until Update is called.
                pin.Update();
                Assert.Equal(1500, pin.Value);
                // an object comes back as a table naming its path, which print looks up
                var table = lua.DoString("return Phoenix.G.Ch0.Spindle")[0];
                Assert.Equal("Phoenix.G.Ch0.Spindle", lua.FindTable(table, "__p"));
            }
        }

        [Fact]
        public void LuaMemorySnapshotsAreWrittenAndCompared()
        {
            var lua = runtime.MainLua;
            // The embedded script has to run in the main Lua before the model can dump snapshots.
            using (var stream = typeof(CNC).Assembly.GetManifestResourceStream("Diagnosis.Resources.MemoryReferenceInfo.lua"))
            using (var reader = new StreamReader(stream))
                lua.DoString(reader.ReadToEnd(), "MemoryReferenceInfo.lua");

            var modelType = typeof(CNC).Assembly.GetType("Diagnosis.Model.LuaDiagnosisModel");
            var model = Activator.CreateInstance(modelType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { lua }, null);
            var dump = modelType.GetMethod("DumpMemorySnapshot", BindingFlags.Instance | BindingFlags.NonPublic);
            var compare = modelType.GetMethod("DumpMemorySnapshotComparedFile", BindingFlags.Instance | BindingFlags.NonPublic);
            var dir = Path.Combine(boot, "snap");

            dump.Invoke(model, new object[] { dir, "before", -1, null, null });
            lua.DoString("LeakHolder = { { name = 'leak1' }, { name = 'leak2' } }");
            // Files sort by name in dump order (files[1] is the later one), so the two dumps are
            // kept more than a second apart.
            Thread.Sleep(1100);
            dump.Invoke(model, new object[] { dir, "after", -1, null, null });
            var files = Directory.GetFiles(dir).OrderBy(f => f).ToList();
            Assert.Equal(2, files.Count);
            Assert.Contains(File.ReadAllLines(files[1]), l => l.StartsWith("table: ") && l.EndsWith("_G.LeakHolder[1]"));

            compare.Invoke(model, new object[] { dir, "diff", -1, files[0], files[1] });
            var compared = Directory.GetFiles(dir, "LuaMemRefInfo-Compared-*").Single();
            // Lines starting with "--" are header text, not references.
            var added = File.ReadAllLines(compared).Where(l => !l.StartsWith("--")).ToList();
            Assert.Contains(added, l => l.EndsWith("_G.LeakHolder"));
            Assert.Contains(added, l => l.EndsWith("_G.LeakHolder[2]"));
            // Globals present in both snapshots, such as the string library, are left out of the
            // comparison.
            Assert.DoesNotContain(added, l => l.EndsWith("_G.string"));
        }

        [Fact]
        public void TimerMonitorRecordsLateTicksOnlyWhileDiagnosing()
        {
            var timer = new ManualMajorTimer();
            using (var diag = new TickDiagnosticsTimer("MajorTimer", timer, 10))
            {
                // With OverflowTime at 40 ms, the 80 ms gaps below count as late.
                var vm = new TimerViewModel(diag) { OverflowTime = 40 };
                timer.Fire();
                Thread.Sleep(80);
                timer.Fire();
                vm.UpdateTimerInfo();
                // A late tick before IsDiagnostic is set leaves no record.
                Assert.Equal(string.Empty, vm.OverflowContent);

                vm.IsDiagnostic = true;
                timer.Fire();
                timer.Fire();
                Thread.Sleep(80);
                // Only the gap before this tick exceeds 40 ms, so exactly one line is expected.
                timer.Fire();
                vm.UpdateTimerInfo();
                var lines = vm.OverflowContent.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Single(lines);
                Assert.EndsWith("> 40 ms", lines[0]);
                Assert.Equal(2L, vm.TimerInfos.Single(i => i.Name == "Ticks").Value);
            }
        }

        [Fact]
        public void FifoAndStepCapturesGiveHungerAndStepFigures()
        {
            var fifo = Path.Combine(boot, "Diagnostics_20240101120000.dm");
            // The "#" line is skipped. The counts 5,0,0,7,0 give 5 samples, 3 hungry periods (zero
            // counts) and a longest hungry run of 2 (periods 1 and 2).
            File.WriteAllLines(fifo, new[] { "# period count", "0 5", "1 0", "2 0", "3 7", "4 0" });
            var step = Path.Combine(boot, "run.stp");
            // The largest X step by size is 0.3 (from -0.3). Y is still in 2 rows (0 and 0).
            File.WriteAllLines(step, new[] { "X Y", "0.1 0", "-0.3 0.2", "0 0" });

            var vm = new DataHungryViewModel();
            vm.ParseFifoData(fifo);
            vm.ParseStepData(step);
            Func<string, object> figure = n => vm.DataStatistics.Single(s => s.Name == n).Value;
            Assert.Equal(5, figure("FIFO.Samples"));
            Assert.Equal(3, figure("FIFO.Hungry"));
            Assert.Equal(2, figure("FIFO.LongestHungry"));
            Assert.Equal(0.3, figure("X.MaxStep"));
            Assert.Equal(2, figure("Y.Still"));
            Assert.Equal(new[] { "FIFO", "X", "Y" }, vm.DataEntities.Select(d => d.Name));
            Assert.Equal("Diagnostics_20240101120000.dm", vm.FiFoFileName);

            // a new capture drops the old FIFO figures and keeps the step ones
            vm.FiFoReset();
            Assert.DoesNotContain(vm.DataStatistics, s => s.Name.StartsWith("FIFO."));
            Assert.Contains(vm.DataStatistics, s => s.Name == "X.MaxStep");
        }

        [Fact]
        public void HodographTurnsStepsIntoVelocities()
        {
            // the machine's control cycle #Mcc.T is 1 ms
            var step = Path.Combine(boot, "circle.stp");
            // With a 1 ms cycle, 0.003 and 0.004 per cycle give 3 and 4, so the speed is 5. The
            // row 0, -0.001 gives Y = -1.
            File.WriteAllLines(step, new[] { "X Y", "0.003 0.004", "0 -0.001" });
            var vm = new HodographViewModel();
            vm.ParseStepData(step);
            Assert.Equal(2, vm.Points.Count);
            Assert.Equal(3.0, vm.Points[0].X, 6);
            Assert.Equal(-1.0, vm.Points[1].Y, 6);
            Assert.Equal(5.0, vm.MaxSpeed, 6);
        }

        [Fact]
        public void PlcDataIsLoadedOnceAndRefreshedOnUpdate()
        {
            var item = new MonitorItem { Name = "M100", Value = 1 };
            // The PLC subtree is removed in finally so the lists do not leak into other tests.
            Phoenix.SetObject("#PLC.Monitor.PlcInfos", new List<object> { item });
            Phoenix.SetObject("#PLC.Monitor.GlobalInfos", new List<object> { new MonitorItem { Name = "G1", Value = "a" } });
            try
            {
                var vm = new PlcDataViewModel();
                vm.LoadData();
                // A second LoadData must not add the rows again.
                vm.LoadData();
                Assert.Single(vm.PlcDatas);
                Assert.Equal("M100", vm.PlcDatas[0].Name);
                item.Value = 2;
                // Update reads the values again from the same item objects.
                vm.Update(null, EventArgs.Empty);
                Assert.Equal(2, vm.PlcDatas[0].Value);
                Assert.Equal("G1", vm.GlobalDatas.Single().Name);
            }
            finally
            {
                G.RemoveObject("PLC");
            }
        }

        [Fact]
        public void MotionInfoHasOneRowPerPropertyWithAColumnPerAxis()
        {
            Phoenix.SetObject("#Axes[0].Position", 12.5);
            Phoenix.SetObject("#Axes[1].Position", -3);
            var cwd = Environment.CurrentDirectory;
            try
            {
                // the rows are compiled against the controller assemblies beside the program
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                var vm = new MotionControlViewModel();
                Assert.Equal(38, vm.AxisDataSource.Count);
                var row = vm.AxisDataSource.Single(r => (string)r.GetType().GetProperty("PropertyName").GetValue(r, null) == "机械坐标");
                Assert.Equal(12.5, row.GetType().GetProperty("X").GetValue(row, null));
                // The integer -3 comes back as the double -3.0.
                Assert.Equal(-3.0, row.GetType().GetProperty("Y").GetValue(row, null));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
