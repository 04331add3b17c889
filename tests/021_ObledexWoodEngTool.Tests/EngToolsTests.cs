using System;
using System.IO;
using System.Text;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Wood.EngTool;
using TestSupport;
using Xunit;

namespace EngTool.Tests
{
    /// <summary>The ENG tool list as NcStudio's runtime makes it from the shipped Bootstrapper.cfg, started on the machine's channel 0 Auto.</summary>
    public class EngToolsTests : IDisposable
    {
        readonly string boot;
        Runtime runtime;
        EngTools tools;
        Auto auto;

        public EngToolsTests()
        {
            runtime = ProgramRuntime.Start(null, "EngTools");
            // BootDir is kept for Restart and for deleting the install in Dispose.
            boot = runtime.Setting.BootDir;
            Start();
        }

        void Start()
        {
            // Both objects are fetched again after every start, so a restart's objects are the
            // ones tested.
            tools = (EngTools)Phoenix.GetObject("Phoenix.G.EngTools");
            auto = (Auto)Phoenix.GetObject("#Ch0.Auto");
        }

        /// <summary>NcStudio started again on the same install.</summary>
        void Restart()
        {
            runtime = Runtime.Reset(boot);
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();
            Start();
        }

        public void Dispose()
        {
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            // The install's parent folder is removed. IOException is ignored so clean-up cannot
            // fail a test.
            try { Directory.Delete(Path.Combine(boot, ".."), true); } catch (IOException) { }
        }

        /// <summary>An ENG file: signature "ENG" and version, the tool header, then the tool records (84 bytes each) at byte 10.</summary>
        string WriteEng(ushort version, params string[] names)
        {
            var path = Path.Combine(boot, "part.eng");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("ENG\0"));
                w.Write(version);
                w.Write((ushort)names.Length);
                // The records start at byte 10, right after the 4-byte signature and three ushorts
                // (4 + 2 + 2 + 2).
                w.Write((ushort)10);
                foreach (var n in names)
                {
                    var name = new byte[60];
                    Encoding.ASCII.GetBytes(n).CopyTo(name, 0);
                    w.Write(name);
                    // Each record is a 60-byte zero-padded name plus 24 zero bytes, 84 bytes in
                    // all.
                    w.Write(new byte[24]);
                }
                // The program text follows the records.
                w.Write(Encoding.ASCII.GetBytes("T1\nL 0 0 0\n"));
            }
            return path;
        }

        /// <summary>The parse engine's analysis: tools 3, 5, 3 on lines 10-40, 41-90, 91-120.</summary>
        void Analyse()
        {
            var info = auto.TaskInfo;
            info.ToolCount = 3;
            info.ToolsInfo.Add(new TaskToolInfo { ToolNo = 3, BeginLineNo = 10, EndLineNo = 40 });
            info.ToolsInfo.Add(new TaskToolInfo { ToolNo = 5, BeginLineNo = 41, EndLineNo = 90 });
            // Tool 3 is used twice, while ToolsName has one entry per tool number.
            info.ToolsInfo.Add(new TaskToolInfo { ToolNo = 3, BeginLineNo = 91, EndLineNo = 120 });
            info.ToolsName.Add(new ToolName { ToolNo = 3, TName = "Mill6" });
            info.ToolsName.Add(new ToolName { ToolNo = 5, TName = "Drill5" });
            auto.RaiseAnalysised();
        }

        [Fact]
        public void LoadingAnEngFileReadsItsHeader()
        {
            tools.IsUseToolModify = true;
            tools.IsAutoToolModify = true;
            auto.LoadFile = WriteEng(0x0550, "Mill6", "Drill5");
            // Version 0x0550 reads as "5.50".
            Assert.Equal("5.50", tools.Version);
            Assert.Equal(2, tools.ToolsNum);
            // Tools from the ENG header are numbered 1, 2 in record order. With auto modify on,
            // ModifyToolNo equals the tool number.
            Assert.Equal(new uint[] { 1, 2 }, new[] { tools.Tools[0].ToolNo, tools.Tools[1].ToolNo });
            Assert.Equal("Drill5", tools.Tools[1].ToolName);
            Assert.Equal(2u, tools.Tools[1].ModifyToolNo);
        }

        [Fact]
        public void AnalysisFillsToolsAndLineRanges()
        {
            // A .nc file has no tool header, so the list comes only from analysis.
            auto.LoadFile = Path.Combine(boot, "part.nc");
            Analyse();
            // There is one entry per line range, so tool 3 appears twice.
            Assert.Equal(3, tools.ToolsNum);
            Assert.True(tools.HasAnalysisTools);
            Assert.Equal(5u, tools.Tools[1].ToolNo);
            Assert.Equal(41, tools.Tools[1].BeginLineNo);
            Assert.Equal(90, tools.Tools[1].EndLineNo);
            Assert.Equal("Mill6", tools.Tools[2].ToolName);
        }

        [Fact]
        public void AnotherFileGetsItsOwnToolsFromAnalysis()
        {
            auto.LoadFile = Path.Combine(boot, "part.nc");
            Analyse();
            auto.LoadFile = Path.Combine(boot, "other.nc");
            var info = auto.TaskInfo;
            info.ToolCount = 1;
            // ToolsInfo is cleared before the new analysis, and the list must then show only tool
            // 7.
            info.ToolsInfo.Clear();
            info.ToolsInfo.Add(new TaskToolInfo { ToolNo = 7, BeginLineNo = 5, EndLineNo = 60 });
            auto.RaiseAnalysised();
            Assert.Equal(1, tools.ToolsNum);
            Assert.Equal(7u, tools.Tools[0].ToolNo);
            Assert.Equal(60, tools.Tools[0].EndLineNo);
        }

        [Fact]
        public void SelectionStringCountsRepeatedToolsUnlessSimple()
        {
            auto.LoadFile = Path.Combine(boot, "part.nc");
            Analyse();
            tools.Tools[0].IsCheck = true;
            tools.Tools[2].IsCheck = true;
            // The repeated tool 3 is numbered by occurrence.
            Assert.Equal("T3-1,T3-2", tools.ToolSelecltNo);

            tools.SimpleMode = true;
            // Switching to simple mode clears the selection.
            Assert.Equal("", tools.ToolSelecltNo);
            tools.Tools[0].IsCheck = true;
            tools.Tools[1].IsCheck = true;
            tools.Tools[2].IsCheck = true;
            // Simple mode names each tool number once.
            Assert.Equal("T3,T5", tools.ToolSelecltNo);
        }

        [Fact]
        public void RealRunRestoresWorkingLineRangesSimulationKeepsThem()
        {
            auto.LoadFile = WriteEng(0x0550, "Mill6", "Drill5");
            Analyse();
            // With an ENG file loaded, the first range begins at 12, not the analysed 10.
            Assert.Equal(12, tools.Tools[0].BeginLineNo);
            tools.Tools[0].BeginLineNo = 30;

            auto.IsSimulation = true;
            auto.StartOrContinue = true;
            Assert.Equal(30, tools.Tools[0].BeginLineNo);
            auto.Abort = true;

            auto.IsSimulation = false;
            auto.StartOrContinue = true;
            // A real run brings back the working begin line, while the simulation kept the edit.
            Assert.Equal(12, tools.Tools[0].BeginLineNo);
        }

        [Fact]
        public void ParametersAreKeptAcrossRestarts()
        {
            tools.IsUseToolSel = true;
            tools.IsAutoToolModify = true;
            runtime.Terminate();
            // Terminate saves the parameters to EngTools.pmtx.
            Assert.True(File.Exists(Path.Combine(runtime.Setting.PmtDir, "EngTools.pmtx")));
            Restart();
            Assert.True(tools.IsUseToolSel);
            Assert.True(tools.IsAutoToolModify);
            // This one was never set, so it stays false after the restart.
            Assert.False(tools.IsUseToolModify);
        }
    }
}
