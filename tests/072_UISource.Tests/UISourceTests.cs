using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using PhoenixWood.Project;
using TestSupport;
using Xunit;

namespace UISource.Tests
{
    /// <summary>
    /// Each test starts the runtime on the CncLua machine and drops it in Dispose, so each begins
    /// from a fresh start.
    /// </summary>
    public class UISourceTests : IDisposable
    {
        /// <summary>
        /// The machine of these tests: the shipped router with a second Y drive (Y2, the slave of the gantry), ENG
        /// programs disabled and programs up to 1 MB. PhoenixWood.UI's CNC reads its scripts once for the process.
        /// </summary>
        internal const string CncLua =
            "CNC = {\n" +
            "    InitAxesCount = 3, AxesCount = 5, ActualAxesCount = 5,\n" +
            "    ENGDisabled = true,\n" +
            "    FileSize = 1,\n" +
            "    Axes = {\n" +
            "        [0] = { Name = \"X\", Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false },\n" +
            "        [1] = { Name = \"Y\", Id = 1, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false },\n" +
            "        [2] = { Name = \"Z\", Id = 2, Type = 0, AxisNameType = 2, IsAxisEnable = true, IsParallel = false },\n" +
            "        [3] = { Name = \"Y2\", Id = 3, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false },\n" +
            "        [4] = { Name = \"S\", Id = 4, Type = 2, AxisNameType = -1, IsAxisEnable = true, IsParallel = false },\n" +
            "    },\n" +
            "    DblAxis = { IsEnableDbl = true, Master = 1, Slave = 3 },\n" +
            "}\n";

        readonly Runtime runtime;
        readonly Channel ch0;
        readonly string work = Path.Combine(Path.GetTempPath(), "072tests_" + Guid.NewGuid().ToString("N"));

        /// <summary>The controller runtime on that machine, with the PhoenixWood.UI modules the tests use.</summary>
        public UISourceTests()
        {
            // The PhoenixWood.UI modules these tests reach through Phoenix.GetObject.
            runtime = ProgramRuntime.Start(CncLua, "CoordinateBackup", "WireCutGenNc", "Project", "Statistics", "LogListener");
            ch0 = (Channel)Phoenix.GetObject("#Ch0");
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            // each test is a start of its own: the singletons the start initialises go with its runtime
            LogListener.Instance.Dispose();
            foreach (var type in new[] { typeof(AdvProcessGenerator), typeof(LeadLineViewModel) })
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void RuntimeComposesTheProjectAndItsLoadRulesFilterFiles()
        {
            var project = Phoenix.GetObject("Phoenix.G.Project") as Project;
            Assert.NotNull(project);
            var auto = (Auto)ch0["Auto"];

            var eng = Path.Combine(work, "part.eng");
            File.WriteAllText(eng, "G0 X0\n");
            project.LoadFile = eng;                       // ENG is disabled in CNC.lua
            // A refused load leaves Auto without a file path.
            Assert.Null(auto.FilePath);

            var big = Path.Combine(work, "big.nc");
            // 1024 * 1024 + 1 = 1,048,577 bytes, one byte past the 1 MB limit.
            File.WriteAllText(big, new string('G', 1024 * 1024 + 1));
            project.LoadFile = big;                       // over FileSize = 1 MB
            Assert.Null(auto.FilePath);

            var nc = Path.Combine(work, "part.nc");
            File.WriteAllText(nc, "G0 X0\n");
            project.LoadFile = nc;
            Assert.Equal(nc, auto.FilePath);
        }

        [Fact]
        public void CncSettingsAreReadFromTheConfigurationScripts()
        {
            Assert.True(CNC.GetTableValue<bool>("CNC.ENGDisabled"));
            Assert.Equal(1, CNC.GetTableValue<int>("CNC.Axes[1].AxisNameType"));
            Assert.Equal(0, CNC.GetTableValue<int>("CNC.NoSuchValue"));       // a missing value reads as the default
            Assert.Equal(3, CNC.Slaveindex);                                  // the dual drive's slave
            Assert.Equal(CNC.CNCSysType.Normal, CNC.SysType);
        }

        [Fact]
        public void MirrorCopyWritesTheOriginalAndAMirroredShiftedCopy()
        {
            var input = Path.Combine(work, "in.nc");
            var output = Path.Combine(work, "out.nc");
            // The text after ';' and the M30 lines do not reach the output; the original block
            // closes with G926 instead.
            File.WriteAllText(input, "G0 X1 Y1\nG1 X5;M30\nM30\n");
            var gen = AdvProcessGenerator.Instance;
            gen.ArrayParam.Type = 0;
            gen.TransFormParam.Type = 1;              // mirror about X
            gen.TransFormParam.IsMirrorCopy = true;
            gen.TransFormParam.MirrorGap = 10;
            using (var done = new ManualResetEventSlim())
            {
                // Generated marks the end. The wait is bounded at 20 s, and the handler is removed
                // before the event object it sets is disposed.
                EventHandler onDone = (s, e) => done.Set();
                gen.Generated += onDone;
                Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoString(string.Format("AdvProcessGenerator.Generate([[{0}]], [[{1}]], false)", input, output));
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
                gen.Generated -= onDone;
            }
            // The original block comes first, then the mirrored copy. X=-10 is MirrorGap 10 with
            // its sign turned, and each block ends by cancelling its transform.
            Assert.Equal(new[]
            {
                "", "%%Parser.MoveToSafeHeight()", "G0 X1 Y1", "G1 X5", "G926", "", "%%Parser.CancelTransform()", "",
                "%%Parser.MirrorOn{X=0} Parser.ShiftOn{X=-10,Y=0,Z=0} ", "%%Parser.MoveToSafeHeight()", "G0 X1 Y1", "G1 X5",
                "%%Parser.ShiftOff() Parser.MirrorOff() ", "%%Parser.CancelTransform()", "",
            }, File.ReadAllLines(output));
            // Progress reaches 100 once Generated has fired.
            Assert.Equal(100, gen.ProgressValue);
        }

        [Fact]
        public void WireCutProgramCutsEachSliceAndStepsByWidthPlusWire()
        {
            var cut = (WireCutGenNc)Phoenix.GetObject("Phoenix.G.WireCutGenNc");
            cut.CutPieces = 2;
            cut.XLen = 100;
            cut.YLen = 20;
            cut.SilkDiameter = 0.5;
            cut.OverCutLen = 5;
            cut.XBDelay = 1.5;
            cut.PartGuideDir = 1;                     // +X, -Y
            var nc = Path.Combine(work, "wirecut.nc");
            cut.PartGuideGenNc = nc;
            Assert.True(cut.IsGenerateSuccess);
            var lines = File.ReadAllLines(nc);
            Assert.Equal("G90 G00 X0 Y0", lines[0]);
            Assert.Equal("G90 G01 X100 F5", lines[1]);
            // XBDelay 1.5 s is written as P1500 ms.
            Assert.Equal("G04 P1500", lines[2]);
            // XLen 100 plus OverCutLen 5 gives X105.
            Assert.Equal("G90 G01 X105 F5", lines[4]);
            // YLen 20 plus the 0.5 wire gives Y-20.5; PartGuideDir 1 steps toward -Y.
            Assert.Equal("G90 G01 Y-20.5 F5", lines[8]);
            Assert.Equal(17, lines.Length);                 // the start, 7 lines for the first cut and 9 for the next
        }

        [Fact]
        public void LuaWritesAnEllipseDxfThatReadsBack()
        {
            var dxf = Path.Combine(work, "ellipse.dxf");
            var ok = Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoString(
                "return CLR.CreateEllipseDXF('" + dxf.Replace("\\", "\\\\") + "', 10, 20, 30, 50)");
            Assert.Equal(true, ok[0]);
            var e = netDxf.DxfDocument.Load(dxf).Entities.OfType<netDxf.Entities.Ellipse>().Single();
            Assert.Equal(10, e.Center.X, 6);
            Assert.Equal(20, e.Center.Y, 6);
            Assert.Equal(90, e.Rotation, 6);          // the longer axis lies on Y
        }

        [Fact]
        public void CoordinateBackupSavesAndLoadsOffsetsAndClears()
        {
            var backup = (CoordinateBackup)Phoenix.GetObject("Phoenix.G.CoordinateBackup");
            backup.Time = "2026-01-02 03:04";
            backup.PublicOffset[1] = 1.5;
            backup.Coors["G55"].CoorOffset[0] = -12.25;
            backup.Coors["G59"].CoorOffset[2] = 7;
            // Setting Save, Clear or Load to true runs that action.
            backup.Save = true;

            // Clear empties the offsets and marks the backup invalid; Load brings back what Save
            // wrote.
            backup.Clear = true;
            Assert.False(backup.IsValid);
            Assert.Equal(0, backup.Coors["G55"].CoorOffset[0]);

            backup.Load = true;
            Assert.True(backup.IsValid);
            Assert.Equal(1.5, backup.PublicOffset[1]);
            Assert.Equal(-12.25, backup.Coors["G55"].CoorOffset[0]);
            Assert.Equal(7, backup.Coors["G59"].CoorOffset[2]);
        }

        [Fact]
        public void StatisticsFollowARunAndItsEstimate()
        {
            var auto = (Auto)ch0["Auto"];
            var estimate = (Obledex.Phoenix.MotionControl.ParseEngine.Estimate)ch0["Estimate"];
            var stats = (PhoenixWood.Project.Statistics)Phoenix.GetObject("#Statistics");
            stats.EnableEstimate = true;
            var nc = Path.Combine(work, "job.nc");
            File.WriteAllText(nc, "G0 X0\n");
            auto.LoadFile = nc;
            auto.TotalLineCount = 1000;
            auto.StartOrContinue = true;
            // The raw begin of a run starts the estimate, as EnableEstimate is set.
            auto.RaiseRawBegin();
            Assert.True(stats.IsEstimateRunning);
            Assert.Equal(nc, estimate.FilePath);
            // The estimate reports 360 s.
            estimate.Finish(360);
            Assert.Equal(360, stats.EstimatedTime);

            auto.Statistics.MachineLineNo = 250;
            Assert.Equal(25, stats.Percent);
            auto.Statistics.ElapsedTime = TimeSpan.FromSeconds(90);
            // Of 360 s, 90 s have passed and 270 s remain, shown as 00:04:30.
            Assert.Equal(270, stats.RemainTime);
            Assert.Equal("00:04:30", stats.RemainTimeString);

            auto.ProgramEnd();                        // a normal end completes the job
            Assert.Equal(100, stats.Percent);

            // the estimate finds the program beyond X's upper limit: the warning holds until it is cleared
            estimate.Engine.RaiseOverLimit(new Obledex.Phoenix.MotionControl.ParseEngine.OverLimitEventArgs { OverLimitAxisIndex = 0, OverLimitType = 1, OverLimitLineNo = 12, OverLimitSubNo = 1 });
            // The key carries the axis index, 0 for X.
            var held = Obledex.Phoenix.LogService.Log.ActiveStates["HoldWarning0"];
            Assert.Contains("X", held.Text);
            Phoenix.SetObject("#LogListener.ClearStateInLog", true);
            Assert.False(Obledex.Phoenix.LogService.Log.ActiveStates.ContainsKey("HoldWarning0"));
        }

        [Fact]
        public void LuaReadsTheLeadLinePresets()
        {
            var text = (string)Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoString("return LeadLine.GetLeadLineString(12)")[0];
            Assert.StartsWith("T={LeadLine={LeadIn={Type=0,Length=100,Angle=30,", text);
            Assert.IsType<LeadLineModel>(Phoenix.GetObject("#LeadLine_12"));
        }

        [Fact]
        public void MultiConfigPackUpStartsPackUpOnItsConfigurationBesideTheProgram()
        {
            // a second configuration set beside the program's folder
            var set = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "DefaultConfig_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(set);
            var log = Path.Combine(Path.GetTempPath(), "PackUp.log");
            // PackUp.log is shared and may hold earlier runs, so only what is written after this
            // offset is read.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            // NcStudio.exe's domain: its application folder ends with a separator (the test runner's does not)
            var domain = AppDomain.CreateDomain("NcStudio", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar });
            try
            {
                // The menu item runs inside the second domain, whose runtime and statics stay
                // apart from this one's.
                domain.DoCallBack(PackUpFromTheMenu);
                var expected = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MultiConfigPackUp.cfg") + " --publish";
                string text = "";
                // The pack-up writes its log in its own time, so the log is read up to 300 times,
                // 100 ms apart (30 s).
                for (int i = 0; i < 300 && !text.Contains(expected); i++)
                {
                    Thread.Sleep(100);
                    if (!File.Exists(log))
                        continue;
                    // ReadWrite sharing lets the file be read while its writer still holds it
                    // open.
                    using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        stream.Position = start;
                        text = new StreamReader(stream).ReadToEnd();
                    }
                }
                Assert.Contains(expected, text);
            }
            finally
            {
                // The domain is unloaded before its folder is deleted.
                AppDomain.Unload(domain);
                Directory.Delete(set, true);
            }
        }

        static void PackUpFromTheMenu()
        {
            // This runs in the NcStudio domain; the runtime is disposed there before the call
            // returns.
            ProgramRuntime.Start(CncLua, "ConfigPackUp");
            Phoenix.SetObject("#ConfigPackUp.MultiPackUpMenuItem", true);
            Runtime.Instance.Dispose();
        }

        [Fact]
        public void SpeedMappingCurveIsReadFittedAndSaved()
        {
            // The speed -> power (FP) and speed -> frequency (FF) maps the user saved.
            Directory.CreateDirectory(Path.Combine(runtime.Setting.ActiveConfigDir, "SpeedFreAdjust"));
            // The first map is FP and the second FF.
            File.WriteAllText(Path.Combine(runtime.Setting.ActiveConfigDir, "SpeedFreAdjust", "SpeedFreAdjust.json"),
                "[{\"AdjustDatas\":[\"0,10\",\"50,60\",\"100,100\"],\"Enabled\":true,\"SmoothType\":0,\"MaxSpeed\":3000}," +
                " {\"AdjustDatas\":[\"0,0\",\"100,100\"],\"Enabled\":false,\"SmoothType\":1,\"MaxSpeed\":6000}]");
            var vm = SpeedAdjustViewModel.Instance;
            Assert.Equal(6000, vm.MaxSpeed);                      // the page's speed comes from FF
            Assert.Equal(3, vm.FpSampleData.PointList.Count);

            var spline = new NurbsSpline();
            spline.Initialize(vm.FPMap.AdjustDatas, vm.FPMap.AdjustDatas.Count, 2);
            double power = -1;
            Assert.True(spline.GetValue(0, ref power));
            Assert.Equal(10, power, 6);                           // the curve starts and ends at the samples
            Assert.True(spline.GetValue(50, ref power));
            // Between the samples, the fitted value stays inside their range.
            Assert.InRange(power, 10, 100);
            Assert.Equal("{{0,10},{50,60},{100,100}}", vm.FPMap.Adjust_Str);

            // Saving writes the page's MaxSpeed into both maps.
            vm.MaxSpeed = 4000;
            vm.SaveDatasCommand.Execute(null);
            var saved = File.ReadAllText(Path.Combine(runtime.Setting.ActiveConfigDir, "SpeedFreAdjust", "SpeedFreAdjust.json"));
            var maps = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<SpeedAdjustModel>>(saved);
            Assert.Equal(new[] { 4000.0, 4000.0 }, maps.Select(m => m.MaxSpeed));
            Assert.Equal(vm.FPMap.AdjustDatas, maps[0].AdjustDatas);
        }

        [Fact]
        public void EnumsShowTheirLocalisedDescriptions()
        {
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(LeadLineType));
            // The converter gives the enum's localised description, not its name.
            Assert.Equal("圆弧", converter.ConvertToString(LeadLineType.Arc).Trim());
            Assert.Equal("阳切", System.ComponentModel.TypeDescriptor.GetConverter(typeof(FillUnfill)).ConvertToString(FillUnfill.Fill).Trim());
        }
    }
}
