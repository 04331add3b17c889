using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ControllerApp;
using Obledex.MotionControl;
using Obledex.Phoenix.MotionControl.Core;
using TestSupport;
using Xunit;
using FlyCutDiagnosis = ControllerApp.FlyCutDiagnosis;

namespace ControllerApp.Tests
{
    /// <summary>The controller apps on the board the program's device manager opens (the shipped Connection.cfg: an
    /// LD22E-04 on bus 0 of the board stand-in) and the axes of the runtime's machine.</summary>
    public unsafe class ControllerAppTests : IDisposable
    {
        readonly SimController sim;
        readonly Controller ctrl;
        readonly Obledex.Phoenix.DeviceManager.DeviceManager manager;
        readonly string dir = Path.Combine(Path.GetTempPath(), "007tests_" + Guid.NewGuid().ToString("N"));

        public ControllerAppTests()
        {
            // the shipped machine (X Y Z S) and its device manager, which opens the shipped board
            ProgramRuntime.Start(null, "DeviceManager");
            manager = (Obledex.Phoenix.DeviceManager.DeviceManager)Obledex.Phoenix.Framework.Phoenix.GetObject("#DeviceManager");
            ctrl = manager.AxesCtrls.Single();
            Assert.Equal("LD22E-04", ctrl.TypeName);
            sim = ctrl.Owner.Owner.Owner.GetController(ctrl.FnapName);
        }

        public void Dispose()
        {
            // Only the monitor test writes into dir.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>The machine's axis <paramref name="index"/>, wired to a board's target as its settings say.</summary>
        static Axis MachineAxis(int index, int controlIndex, int targetIndex)
        {
            var a = Axes.Instance[index];
            a.ControlIndex = controlIndex;
            a.TargetIndex = targetIndex;
            return a;
        }

        /// <summary>
        /// Checks every 2 ms and returns false once ms milliseconds have passed without the
        /// condition holding.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Picks packages whose bytes 2-3 hold the command; shorter ones are skipped. The copy is
        /// made under the lock so callers can index it freely afterwards.
        /// </summary>
        List<byte[]> Packages(CMD_APPINFO cmd)
        {
            lock (sim.AppPackages)
                return sim.AppPackages.Where(p => p.Length >= 4 && BitConverter.ToUInt16(p, 2) == (ushort)cmd).ToList();
        }

        [Fact]
        public void StartedMonitorHandsTheBoardsMonitorRecordsToTheFileCollector()
        {
            // T is process-wide; the finally block puts it back.
            var oldT = MCC.Instance.T;
            MCC.Instance.T = 0.2; // a frame every 200 ms; CollectTime 1 s = 5 frames
            try
            {
                var x = MachineAxis(0, ctrl.CtrlNo, 3);
                var y = MachineAxis(1, ctrl.CtrlNo, 4);
                // the board reports target 3 in slots 0 and 2, target 4 in slot 0
                sim.PushMonitor(0, 3, 11);
                sim.PushMonitor(2, 3, 12);
                sim.PushMonitor(0, 4, 99);
                // Waits until the board's data for target 4 has reached the controller, so the
                // monitor starts with data already there.
                Assert.True(WaitFor(() => ctrl.ServoMonitor.GetLastData(4, MONITOR_SLOT.SCAN) == 99));

                var monitor = MonitorEx.Instance;
                Assert.Equal(ErrorCode.None, monitor.Initialization(manager));
                monitor.SetOption(x, MonitorSlot.Slot0, MonitorOption.MON_POSITION);
                monitor.SetOption(x, MonitorSlot.Slot2, MonitorOption.MON_FEEDBACK);
                monitor.SetOption(y, MonitorSlot.Slot0, MonitorOption.MON_POSITION);
                // Only x is collected (y's AllowCollect stays false), so each frame holds x's two
                // slots: 11 and 12.
                var axes = new[] { new AxisInfo { AllowCollect = true }, new AxisInfo() };
                axes[0].MonitorOptions[0] = MonitorOption.MON_POSITION;
                axes[0].MonitorOptions[2] = MonitorOption.MON_FEEDBACK;
                axes[1].MonitorOptions[0] = MonitorOption.MON_POSITION;
                var collector = new FileCollector { FileDir = dir, CollectTime = 1 };
                collector.Attach(monitor);
                Assert.True(collector.StartCollect(axes));
                var stops = new List<ErrorCode>();
                monitor.Stopped += stops.Add;
                Assert.Equal(ErrorCode.None, monitor.Start());

                Assert.True(WaitFor(() => collector.CollectProgress == 1.0));
                // once it has stopped by itself, a second collection on the same monitor (into a folder of its own)
                // records again
                collector.FileDir = Path.Combine(dir, "again");
                // StartCollect can be refused while the first run winds down, so it is retried
                // until a new collection is actually under way.
                Assert.True(WaitFor(() => collector.StartCollect(axes) && collector.CollectProgress < 1.0));
                Assert.True(WaitFor(() => collector.CollectProgress == 1.0));
                int? snapshot;
                Assert.Equal(ErrorCode.None, monitor.GetSnapshot(y, MonitorSlot.Slot0, out snapshot));
                Assert.Equal(99, snapshot);
                // the controller leaves the device: the monitor stops
                manager.AxesCtrls.Clear();
                Assert.True(WaitFor(() => stops.Count > 0));
                monitor.Stopped -= stops.Add;
                Assert.Equal(ErrorCode.InvalidController, Assert.Single(stops));
                Assert.False(monitor.IsBusy);

                // The second run wrote into a subfolder, which GetFiles does not search, so only
                // the first run's file is found.
                var file = Directory.GetFiles(dir).Single();
                using (var r = new BinaryReader(File.OpenRead(file)))
                {
                    // The header holds 2 channels, then two bytes per channel.
                    Assert.Equal(2, r.ReadInt32());
                    Assert.Equal(new byte[] { 0, (byte)MonitorOption.MON_POSITION, 0, (byte)MonitorOption.MON_FEEDBACK }, r.ReadBytes(4));
                    var values = new List<int>();
                    while (r.BaseStream.Position < r.BaseStream.Length) values.Add(r.ReadInt32());
                    // CollectTime 1 s at one frame per 0.2 s gives 5 frames of 11, 12.
                    Assert.Equal(Enumerable.Repeat(new[] { 11, 12 }, 5).SelectMany(v => v), values);
                }
            }
            finally
            {
                MCC.Instance.T = oldT;
            }
        }

        [Fact]
        public void HoldTimeSendsTheEstopTimeOfThisControllersAxesNowAndOnChange()
        {
            // Axes 0 and 2 (targets 3 and 5) are on this controller; 1 and 3 are on the next board
            // and must be left out.
            MachineAxis(0, ctrl.CtrlNo, 3);
            MachineAxis(1, ctrl.CtrlNo + 1, 4);
            MachineAxis(2, ctrl.CtrlNo, 5);
            MachineAxis(3, ctrl.CtrlNo + 1, 6); // the spindle S on the other board
            MCC.Instance.EstopTime = 0.25;
            HoldTimeConfig.Instance.Initialization(ctrl);
            Assert.True(WaitFor(() => Packages(CMD_APPINFO.HOLD_TIME).Count == 1));
            var p = Packages(CMD_APPINFO.HOLD_TIME)[0];
            // Byte 4 holds the axis count; each entry takes 5 bytes (a target byte and a float),
            // so target 3 is at 5 with its time at 6, and target 5 is at 10 with its time at 11.
            Assert.Equal(2, p[4]);
            Assert.Equal(new[] { 3f, 0.25f, 5f, 0.25f }, new[] { p[5], BitConverter.ToSingle(p, 6), p[10], BitConverter.ToSingle(p, 11) });

            // Only the setting changes here, and a second package still goes out.
            MCC.Instance.EstopTime = 0.5;
            Assert.True(WaitFor(() => Packages(CMD_APPINFO.HOLD_TIME).Count == 2));
            Assert.Equal(0.5f, BitConverter.ToSingle(Packages(CMD_APPINFO.HOLD_TIME)[1], 6));
        }

        [Fact]
        public void FlyCutDiagnosisConfiguresTheAxesAndReadsTheDiagnosisFifo()
        {
            var app = (Obledex.MotionControl.FlyCutDiagnosis)ctrl.GetApp("FlyCutDiagnosis");
            MachineAxis(0, 0, 1);
            MachineAxis(1, 0, 2);
            var diag = FlyCutDiagnosis.Instance;
            diag.Launch(manager);

            // Start(1, 0) names y, then x; the config bytes that follow are 2, then y's target 2,
            // then x's target 1.
            Assert.True(diag.Start(1, 0));
            Assert.Equal(State.RUNING, diag.State);
            // the configured axes went to the board as their target indexes, y first
            var config = Packages(CMD_APPINFO.FLYCUT_DIAGNOSIS_CONFIG).Single();
            Assert.Equal(new byte[] { 2, 2, 1 }, config.Skip(4).Take(3).ToArray());

            // the board writes one record: a pulse count per diagnosed axis
            var record = new byte[8];
            BitConverter.GetBytes(700).CopyTo(record, 0);
            BitConverter.GetBytes(-300).CopyTo(record, 4);
            // Writes straight into the board's FIFO as the board would: two Int32 pulse counts, 8
            // bytes.
            fixed (byte* r = record) Assert.True(((BLOCKRINGBUFFER*)app.FlyCutDiagnosisFifo)->Write(r, record.Length));
            Assert.True(WaitFor(() => diag.FlyCutDatas.Count == 1));
            FlyCutDiagnosisData data;
            Assert.True(diag.FlyCutDatas.TryPeek(out data));
            Assert.Equal(new[] { 700, -300 }, data.Pulses);

            Assert.True(diag.Stop());
            Assert.Equal(State.IDLE, diag.State);
        }

        [Fact]
        public void IncrementAdjustsTheCorrectableAxesAndSetsTheirReference()
        {
            var x = MachineAxis(0, 0, 0);
            // The expected base is 10500 less 5000; home 5.0 at 0.001 per pulse is 5000 pulses,
            // the same as the starting base.
            x.FeedBackPulse = 10500; x.HomePosition = 5.0; x.FeedBackPerPulse = 0.001; x.BaseFeedbackPulse = 5000;
            var y = MachineAxis(1, 0, 1);
            // y opts out, so its base stays 0.
            y.CanCorrectPos = false;
            Increment.Instance.Initialization(Axes.Instance);
            // Axis indexes separated by commas.
            Increment.Instance.Adjust = "0,1";
            // Waits until the state has moved past Correcting, whether it ended in success or not.
            Assert.True(WaitFor(() => Increment.Instance.AdjustState > IncCorrectState.Correcting));

            Assert.Equal(IncCorrectState.Sucessed, Increment.Instance.AdjustState);
            Assert.Equal(5500, x.BaseFeedbackPulse);
            Assert.True(x.IsReferenced && x.EnableFeedBack);
            Assert.Equal(0, y.BaseFeedbackPulse);
            Assert.Contains(0, MCC.Instance.CompensatorVerticalData.AdjustedAxes);
        }
    }
}
