using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ControllerApp;
using Obledex.MotionControl;
using Obledex.Phoenix.MotionControl.Core;
using Xunit;
using FlyCutDiagnosis = ControllerApp.FlyCutDiagnosis;

namespace ControllerApp.Tests
{
    /// <summary>The controller apps on a stand-in board (one controller on one bus) and the runtime's axis table.</summary>
    public unsafe class ControllerAppTests : IDisposable
    {
        readonly Obledex.MotionControl.Device device;
        readonly SimBus simBus;
        readonly Adapter adapter;
        readonly PhoenixBus bus;
        readonly Controller ctrl;
        readonly string dir = Path.Combine(Path.GetTempPath(), "007tests_" + Guid.NewGuid().ToString("N"));

        public ControllerAppTests()
        {
            device = new Obledex.MotionControl.Device(true);
            simBus = device.AddBus("Device0.Adapter.Bus0", 0, "Unknown");
            adapter = new Adapter(device);
            bus = new PhoenixBus(adapter, "Device0.Adapter.Bus0");
            ctrl = bus.Controllers.Single();
            Axes.Instance.Clear();
        }

        public void Dispose()
        {
            Axes.Instance.Clear();
            adapter.Dispose();
            device.Dispose();
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        static Axis NewAxis(string name, int index, int controlIndex, int targetIndex)
        {
            var a = new Axis(name, index) { ControlIndex = controlIndex, TargetIndex = targetIndex };
            Axes.Instance.Add(a);
            return a;
        }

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

        List<byte[]> Packages(CMD_APPINFO cmd)
        {
            lock (simBus.Controllers[0].AppPackages)
                return simBus.Controllers[0].AppPackages.Where(p => p.Length >= 4 && BitConverter.ToUInt16(p, 2) == (ushort)cmd).ToList();
        }

        [Fact]
        public void FileCollectorWritesTheSetOptionsOfTheCollectedAxesAndStopsAfterCollectTime()
        {
            var oldT = MCC.Instance.T;
            MCC.Instance.T = 0.5; // CollectTime 1 s = 2 samples
            try
            {
                var axes = new[] { new AxisInfo { AllowCollect = true }, new AxisInfo() };
                axes[0].MonitorOptions[0] = MonitorOption.MON_POSITION;
                axes[0].MonitorOptions[2] = MonitorOption.MON_FEEDBACK;
                axes[1].MonitorOptions[0] = MonitorOption.MON_POSITION;
                var collector = new FileCollector { FileDir = dir, CollectTime = 1 };
                MonitorEx.Instance.Start();
                collector.Attach(MonitorEx.Instance);
                Assert.True(collector.StartCollect(axes));

                MonitorEx.Instance.Dispatch(new[] { new[,] { { 11, 0, 12, 0 }, { 99, 0, 0, 0 } }, new[,] { { 21, 0, 22, 0 }, { 99, 0, 0, 0 } } });
                MonitorEx.Instance.Dispatch(new[] { new[,] { { 31, 0, 32, 0 }, { 99, 0, 0, 0 } } });
                Assert.Equal(1.0, collector.CollectProgress);
                MonitorEx.Instance.Stop();

                var file = Directory.GetFiles(dir).Single();
                using (var r = new BinaryReader(File.OpenRead(file)))
                {
                    Assert.Equal(2, r.ReadInt32());
                    Assert.Equal(new byte[] { 0, (byte)MonitorOption.MON_POSITION, 0, (byte)MonitorOption.MON_FEEDBACK }, r.ReadBytes(4));
                    var values = new List<int>();
                    while (r.BaseStream.Position < r.BaseStream.Length) values.Add(r.ReadInt32());
                    Assert.Equal(new[] { 11, 12, 21, 22 }, values);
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
            ctrl.Add(new HoldTime(ctrl));
            NewAxis("X", 0, ctrl.CtrlNo, 3);
            NewAxis("Y", 1, ctrl.CtrlNo + 1, 4);
            NewAxis("Z", 2, ctrl.CtrlNo, 5);
            MCC.Instance.EstopTime = 0.25;
            HoldTimeConfig.Instance.Initialization(ctrl);
            Assert.True(WaitFor(() => Packages(CMD_APPINFO.HOLD_TIME).Count == 1));
            var p = Packages(CMD_APPINFO.HOLD_TIME)[0];
            Assert.Equal(2, p[4]);
            Assert.Equal(new[] { 3f, 0.25f, 5f, 0.25f }, new[] { p[5], BitConverter.ToSingle(p, 6), p[10], BitConverter.ToSingle(p, 11) });

            MCC.Instance.EstopTime = 0.5;
            Assert.True(WaitFor(() => Packages(CMD_APPINFO.HOLD_TIME).Count == 2));
            Assert.Equal(0.5f, BitConverter.ToSingle(Packages(CMD_APPINFO.HOLD_TIME)[1], 6));
        }

        [Fact]
        public void FlyCutDiagnosisConfiguresTheAxesAndReadsTheDiagnosisFifo()
        {
            var app = new Obledex.MotionControl.FlyCutDiagnosis(ctrl);
            ctrl.Add(app);
            NewAxis("X", 0, 0, 1);
            NewAxis("Y", 1, 0, 2);
            var manager = new Obledex.Phoenix.DeviceManager.DeviceManager();
            manager.AxesCtrls.Add(ctrl);
            var diag = FlyCutDiagnosis.Instance;
            diag.Launch(manager);

            Assert.True(diag.Start(1, 0));
            Assert.Equal(State.RUNING, diag.State);
            // the configured axes went to the board as their target indexes, y first
            var config = Packages(CMD_APPINFO.FLYCUT_DIAGNOSIS_CONFIG).Single();
            Assert.Equal(new byte[] { 2, 2, 1 }, config.Skip(4).Take(3).ToArray());

            // the board writes one record: a pulse count per diagnosed axis
            var record = new byte[8];
            BitConverter.GetBytes(700).CopyTo(record, 0);
            BitConverter.GetBytes(-300).CopyTo(record, 4);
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
            var x = NewAxis("X", 0, 0, 0);
            x.FeedBackPulse = 10500; x.HomePosition = 5.0; x.FeedBackPerPulse = 0.001; x.BaseFeedbackPulse = 5000;
            var y = NewAxis("Y", 1, 0, 1);
            y.CanCorrectPos = false;
            Increment.Instance.Initialization(Axes.Instance);
            Increment.Instance.Adjust = "0,1";
            Assert.True(WaitFor(() => Increment.Instance.AdjustState > IncCorrectState.Correcting));

            Assert.Equal(IncCorrectState.Sucessed, Increment.Instance.AdjustState);
            Assert.Equal(5500, x.BaseFeedbackPulse);
            Assert.True(x.IsReferenced && x.EnableFeedBack);
            Assert.Equal(0, y.BaseFeedbackPulse);
            Assert.Contains(0, MCC.Instance.CompensatorVerticalData.AdjustedAxes);
        }
    }
}
