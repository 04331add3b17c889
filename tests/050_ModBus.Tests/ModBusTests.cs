using System;
using System.IO;
using System.Linq;
using System.Text;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Xunit;

namespace ModBus.Tests
{
    /// <summary>The ModBus plug-in and its settings (ModBusM) joined to the runtime stand-in through Bootstrapper.cfg, after
    /// the motion core of the shipped machine (Ch0.Spindle), with its inverter tables in ModBusConfig and one stand-in
    /// drive (slave 3) on a serial link.</summary>
    public class ModBusTests : IDisposable
    {
        /// <summary>
        /// Shared by every test that runs from this base directory. Each test's Dispose deletes it.
        /// </summary>
        static readonly string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModBusConfig");
        readonly string boot;
        readonly DriveStandIn drive;
        Runtime runtime;

        public ModBusTests()
        {
            // Slave 3 matches SlaveAddress in DeviceSetting.ini. Frames for other addresses get no
            // answer.
            drive = new DriveStandIn(3);
            drive.Registers[0x0100] = 50;      // P0.01 max frequency ×1 → 50
            drive.Registers[0x0101] = 125;     // P0.02 accel time ×10 → 12.5
            drive.Registers[0x3000] = 0;       // output current ×10
            drive.Registers[0x3001] = 10000;   // running frequency ×100 → 100 Hz
            drive.Registers[0x3002] = 42;      // load rate
            drive.Registers[0x8000] = 0x25;    // fault register: low nibble 5 = overcurrent

            Directory.CreateDirectory(config);
            var ansi = Encoding.Default;
            // Multiple scales a register to its value: AccelTime 125 / 10 = 12.5.
            var pmt = "RegAddr,ParamNo,Name,CurValue,DefaultV,MinV,MaxV,Unit,Attri,Multiple,Desc\n" +
                      "0x0100,P0.01,MaxFrequency,0,50,0,400,Hz,RW,1,max\n" +
                      "0x0101,P0.02,AccelTime,0,10,0,100,s,RW,10,accel\n";
            File.WriteAllText(Path.Combine(config, "Drive.pmt.zh-cn.csv"), pmt, ansi);
            File.WriteAllText(Path.Combine(config, "Drive.pmt.en-us.csv"), pmt, ansi);
            File.WriteAllText(Path.Combine(config, "Drive.alm.zh-cn.csv"), "FaultCode,Value,FaultType\nE01,5,Overcurrent\nE02,6,Overvoltage\n", ansi);
            // The tests expect rows 1-4 to give 4 controls, rows 5-7 to give 3 monitors and row 8
            // to give one alarm field (bits 0-3). Frequency's Multiple of 100 turns 100 Hz into
            // register value 10000.
            File.WriteAllText(Path.Combine(config, "Drive.ctl.csv"),
                "ParamNo,Desc,RegAddr,CurValue,Multiple,BeginBit,EndBit\n" +
                "1,Forward,0x2000,1,1,0,15\n2,Reverse,0x2000,2,1,0,15\n3,Stop,0x2000,5,1,0,15\n4,Frequency,0x2001,0,100,0,15\n" +
                "5,Current,0x3000,0,10,0,15\n6,Frequency,0x3001,0,100,0,15\n7,LoadRate,0x3002,0,1,0,15\n8,Fault,0x8000,0,1,0,3\n", ansi);
            File.WriteAllText(Path.Combine(config, "DeviceSetting.ini"),
                "No,Name,SlaveAddress,PortName,BaudRate,DataBits,Parity,StopBits,Enable,CommMode\n" +
                "0,Drive,3," + drive.PortName + ",19200,8,None,1,True,1\n", ansi);

            // A fresh boot directory for each test instance.
            boot = Path.Combine(Path.GetTempPath(), "050tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(boot);
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            // ModBusParam is the name Manager fetches as Phoenix.G.ModBusParam. Both ModBus mods
            // come from ModBus.dll.
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><DefaultConfigDir>" + Path.Combine(bin, "DefaultConfig") + "</DefaultConfigDir><Mods>" +
                "<Mod Name=\"MotionControl\" Assembly=\"" + Path.Combine(bin, "Obledex.Phoenix.MotionControl.dll") + "\" Type=\"Obledex.Phoenix.MotionControl.MotionCore\" />" +
                "<Mod Name=\"ModBusParam\" Assembly=\"" + Path.Combine(bin, "ModBus.dll") + "\" Type=\"ModBus.DeviceManager\" />" +
                "<Mod Name=\"ModBusM\" Assembly=\"" + Path.Combine(bin, "ModBus.dll") + "\" Type=\"ModBus.ModBusM\" />" +
                "</Mods></Bootstrapper>");
            Start();
        }

        void Start()
        {
            // Reset points the runtime at the temporary boot directory. Dispose resets it back to
            // the base directory.
            runtime = Runtime.Reset(boot);
            runtime.Create();
            runtime.Initialize();
            // The spindle as the user sets it: rate 1, at most 6000 rpm, 6000 rpm commanded.
            var spindle = Phoenix.G.Ch0.Spindle;
            spindle.SR = 1;
            spindle.SMax = 6000;
            spindle.S = 6000;
            // The drive's port on this machine: the link to the stand-in drive.
            foreach (var d in Manager.UsedDevices)
            {
                // The link replaces the device's RTU object before Connect is set, so the port is
                // opened through LinkModBusRtu.
                d.ModbusRtu = new LinkModBusRtu(d);
                d.Connect = true;
            }
        }

        DeviceManager Manager
        {
            get { return (DeviceManager)Phoenix.GetObject("Phoenix.G.ModBusParam"); }
        }

        DeviceViewModel Drive
        {
            get { return Manager.UsedDevices[0]; }
        }

        public void Dispose()
        {
            foreach (var d in Manager.UsedDevices)
                d.Connect = false;
            runtime.Terminate();
            drive.Dispose();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            Directory.Delete(config, true);
            // A leftover boot directory doesn't fail the test.
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public void TablesAreLoadedFromModBusConfig()
        {
            Assert.Equal(new[] { "Drive" }, Manager.DeviceNames.ToArray());
            Assert.Single(Manager.UsedDevices);
            Assert.Equal(8, Manager.Devices.Count);
            Assert.Equal(3, Drive.DeviceSetting.SlaveAddress);
            Assert.Equal(19200, Drive.DeviceSetting.BaudRate);
            Assert.Equal(new[] { "P0.01", "P0.02" }, Drive.ParamInfos.Select(p => p.ParamNo).ToArray());
            Assert.Equal(4, Drive.Controls.Count);
            Assert.Equal(3, Drive.Monitors.Count);
            Assert.Single(Drive.Alarms);
            Assert.Equal("Overcurrent", Drive.AlarmInfos[0].FaultType);
            Assert.True(Drive.IsConnected);
        }

        [Fact]
        public void DeviceSettingsAndParametersAreSaved()
        {
            Drive.DeviceSetting.BaudRate = 38400;
            Assert.True(Manager.SaveDeviceSetting());
            Assert.Contains("0,Drive,3," + drive.PortName + ",38400,8,None,1,True,1", File.ReadAllLines(Path.Combine(config, "DeviceSetting.ini")));

            Manager.RepeatTimes = 5;
            Phoenix.G.ModBusM.PolePair = 2;
            // Terminate and Start again on the same boot and config directories: the values must
            // come back from what was saved.
            runtime.Terminate();
            Start();
            Assert.Equal(5, Manager.RepeatTimes);
            Assert.Equal(2, (int)Phoenix.G.ModBusM.PolePair);
            Assert.Equal(38400, Drive.DeviceSetting.BaudRate);
        }

        [Fact]
        public void OneParameterIsReadAndWrittenOverRtu()
        {
            // Index 1 is AccelTime at 0x0101. 125 / 10 reads as 12.5, and 20.5 writes as 205.
            // ToString keeps the current culture's decimal separator on both sides.
            Drive.CurParamIndex = 1;
            Assert.Equal((12.5).ToString(), Drive.ReadCurParam);
            Drive.WriteCurParam = (20.5).ToString();
            Assert.Equal(205, drive.Registers[0x0101]);

            Drive.ReadAllParam = true;
            Assert.Equal("50", Drive.ParamInfos[0].CurValue);

            Drive.CurParamIndex = 0;
            drive.Registers.Remove(0x0100);   // the drive refuses the address
            Assert.Equal(string.Empty, Drive.ReadCurParam);
        }

        [Fact]
        public void SpindleRequestsAreQueuedAndWrittenAsFrequency()
        {
            Drive.SpindleCwOn = true;
            Drive.SpindleS = 6000;   // mode 0: 6000 / 60 × PolePair 1 × SR 1 = 100 Hz
            // SpindleCwOn queues Forward (0x2000 = 1), and SpindleS queues the frequency (0x2001 =
            // 100 Hz × 100).
            Assert.Equal(2, Drive.WriteControls.Count);
            // Two WriteMonitor calls are enough to drain the two queued writes.
            Manager.WriteMonitor();
            Manager.WriteMonitor();
            Assert.Empty(Drive.WriteControls);
            Assert.Equal(new[] { "2000=1", "2001=10000" }, drive.Writes.Select(w => w.Key.ToString("X4") + "=" + w.Value).ToArray());

            Phoenix.G.ModBusM.FrequencyControlMode = 1;
            Drive.SpindleS = 1500;   // mode 1: 1500 / SMax 6000 × FrequencyRange 400 × SR 1 = 100 Hz
            // The queued CurValue is in Hz, before the ×100 register scaling.
            Assert.Equal("100", Drive.WriteControls.Last().CurValue);
            Drive.SpindleOff = true;
            Assert.Equal("Stop", Drive.WriteControls.Last().Desc);
        }

        [Fact]
        public void PollingDecodesAlarmsAndReadsMonitors()
        {
            // For 0x25 the field is bits 0-3, so 5 matches E01 and the 2 above it is ignored.
            // 10000 / 100 gives the 100 Hz running frequency.
            Manager.ReadMonitor();
            Assert.True(Drive.AlarmOn);
            Assert.Contains("E01:Overcurrent", Drive.AlarmInfo);
            Assert.Contains(Drive.AlarmInfo, Log.ActiveStates.Keys);
            Assert.Equal(100, Drive.MonitorRunningFrequency);
            Assert.Equal(6000, Drive.MonitorSpindleS);   // 100 Hz × 60 / PolePair 1
            Assert.Equal(42, Drive.MonitorLoadRate);
            Assert.False(Drive.SpindleZeroSpeed);
            Assert.True(Drive.SpindleReachSpeed);        // 6000 ≥ S 6000 × SR 1 × 90 %

            drive.Registers[0x8000] = 0x20;              // fault field cleared
            Manager.ReadMonitor();
            Assert.False(Drive.AlarmOn);
            Assert.Empty(Drive.ActiveAlarms);
        }

        [Fact]
        public void AFaultFieldAboveBitZeroIsDecodedFromItsOwnBits()
        {
            Drive.Alarms[0].BeginBit = "4";
            Drive.Alarms[0].EndBit = "7";
            drive.Registers[0x8000] = 0x52;              // bits 4-7 hold 5 = overcurrent, bits 0-3 hold 2

            // With the field left at bits 0-3 the value would be 2, which matches no alarm row, so
            // AlarmOn shows the move to bits 4-7 took effect.
            Manager.ReadMonitor();
            Assert.True(Drive.AlarmOn);
            Assert.Contains("E01:Overcurrent", Drive.AlarmInfo);
        }
    }
}
