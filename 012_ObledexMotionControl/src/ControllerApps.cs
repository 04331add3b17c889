using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obledex.MotionControl
{
    /// <summary>A function of a controller: it sees every package the controller receives and is updated every cycle.</summary>
    public interface IControllerApp
    {
        string AppName { get; }

        void Update();

        bool Dispatch(byte[] package);
    }

    /// <summary>
    /// Application package commands ([6][length][command u16][...]; 19 is the port protection of the I/O boards).
    /// </summary>
    public enum CMD_APPINFO : ushort
    {
        PORT_PROTECT = 19,
        HOLD_TIME = 20,
        FLYCUT_DIAGNOSIS_CONFIG = 21,
        FLYCUT_DIAGNOSIS_START = 22,
        FLYCUT_DIAGNOSIS_STOP = 23,
        DRILL_TAP = 24,
        SDO_READ = 32,
        DATALINK_START = 48,
        DATALINK_TRANSFER = 49,
        DATALINK_END = 50,
        DATALINK_RESET = 51,
    }

    /// <summary>System package commands ([length][command u16][...]).</summary>
    public enum CMD_SYSINFO : ushort
    {
        EXIO_ADDR = 1,
    }

    internal static class AppPackage
    {
        internal const byte PNN_ID = 6;

        /// <summary>[length][command u16][payload]: the package as WriteAppInfo/WriteSysInfo take it.</summary>
        internal static byte[] Make(ushort command, params byte[][] payload)
        {
            var list = new List<byte> { 0 };
            list.AddRange(BitConverter.GetBytes(command));
            foreach (var part in payload) list.AddRange(part);
            var package = list.ToArray();
            package[0] = (byte)package.Length;
            return package;
        }

        /// <summary>True when package is an application reply [6][length][command u16] for command.</summary>
        internal static bool Is(byte[] package, CMD_APPINFO command)
        {
            return package != null && package.Length >= 4 && package[0] == PNN_ID
                && BitConverter.ToUInt16(package, 2) == (ushort)command;
        }

        internal static byte[] Copy(byte[] package)
        {
            var length = Math.Min(package.Length, package[1] + 1);
            var copy = new byte[length];
            Array.Copy(package, copy, length);
            return copy;
        }
    }

    public enum MONITOR_SLOT : byte
    {
        SCAN = 0,
    }

    /// <summary>
    /// Keeps the last value of each monitored target and slot from the driver's monitor FIFO
    /// (records [length][slot][target][value int32]).
    /// </summary>
    public unsafe class ServoMonitor : IControllerApp
    {
        readonly BLOCKRINGBUFFER* m_pFifo;
        readonly ConcurrentDictionary<int, int> lastData = new ConcurrentDictionary<int, int>();
        readonly byte[] record = new byte[256];

        public ServoMonitor(Controller owner, BLOCKRINGBUFFER* fifo)
        {
            Owner = owner;
            m_pFifo = fifo;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "ServoMonitor"; } }

        public void Update()
        {
            fixed (byte* p = record)
                while (m_pFifo->GetCount() > 0 && m_pFifo->ReadPackage(p))
                    if (p[0] >= 7)
                        lastData[(p[2] << 8) | p[1]] = *(int*)(p + 3);
        }

        public bool Dispatch(byte[] package)
        {
            return false;
        }

        /// <summary>The last value reported for the target in the slot; 0 before the first report.</summary>
        public int GetLastData(int targetIndex, MONITOR_SLOT slot)
        {
            int value;
            return lastData.TryGetValue((targetIndex << 8) | (byte)slot, out value) ? value : 0;
        }
    }

    /// <summary>Receives the system packages that the controller reads (firmware update replies).</summary>
    public class FirmWareUpdate : IControllerApp
    {
        readonly ConcurrentQueue<byte[]> replies = new ConcurrentQueue<byte[]>();

        public FirmWareUpdate(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "FirmWareupdate"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            var length = Math.Min(package.Length, package[0]);
            var copy = new byte[length];
            Array.Copy(package, copy, length);
            replies.Enqueue(copy);
            return true;
        }

        public bool TryGetReply(out byte[] package)
        {
            return replies.TryDequeue(out package);
        }
    }

    /// <summary>Sends the configured EXIO slave addresses of the controller to the board.</summary>
    public class ConfigEXIOaddr : IControllerApp
    {
        public ConfigEXIOaddr(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "ConfigEXIOaddr"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            return false;
        }

        /// <summary>[length][EXIO_ADDR][count][address u16]...; nothing is sent for a controller without configuration.</summary>
        public void ExioAddrConfig()
        {
            ControllerInfo info;
            if (!Owner.Owner.Owner.Owner.ControllerInfoCFG.TryGetValue(Owner.CtrlNo, out info))
                return;
            var addrs = info.ExioCtrl.Select(x => x.SlaveAddr).ToArray();
            var payload = new List<byte> { (byte)addrs.Length };
            foreach (var a in addrs) payload.AddRange(BitConverter.GetBytes((ushort)a));
            if (!Owner.WriteSysInfo(AppPackage.Make((ushort)CMD_SYSINFO.EXIO_ADDR, payload.ToArray())))
                throw new InvalidOperationException("EXIO地址配置失败");
        }
    }

    /// <summary>The port configuration function of an I/O board.</summary>
    public class PortConfig : IControllerApp
    {
        public PortConfig(Controller owner, int numofPort)
        {
            Owner = owner;
            NumofPort = numofPort;
        }

        public Controller Owner { get; private set; }

        public int NumofPort { get; private set; }

        public string AppName { get { return "PortConfig"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            return false;
        }
    }

    /// <summary>Sends each axis's position hold time (the emergency-stop time) to the controller.</summary>
    public class HoldTime : IControllerApp
    {
        public struct HoldConfig
        {
            public byte Index;
            public double HoldTimeValue;
        }

        public HoldTime(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "HoldTime"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            return false;
        }

        /// <summary>[length][HOLD_TIME][count] then per axis [index][time float32].</summary>
        public bool Set(HoldConfig[] configs)
        {
            var payload = new List<byte> { (byte)configs.Length };
            foreach (var c in configs)
            {
                payload.Add(c.Index);
                payload.AddRange(BitConverter.GetBytes((float)c.HoldTimeValue));
            }
            return Owner.WriteAppInfo(AppPackage.Make((ushort)CMD_APPINFO.HOLD_TIME, payload.ToArray()));
        }
    }

    /// <summary>
    /// Fly-cut diagnosis: configures the diagnosed axes, starts and stops the diagnosis on the controller;
    /// the controller's replies move DiagnosisState on. The samples come through FlyCutDiagnosisFifo.
    /// </summary>
    public unsafe class FlyCutDiagnosis : IControllerApp
    {
        public enum DIAGNOSIS_STEP
        {
            IDLE,
            STARTING,
            STARTED,
            STOPPING,
        }

        public FlyCutDiagnosis(Controller owner)
        {
            Owner = owner;
            FNAP_FLYCUT_DIAGNOSIS_CONFIGURE fnap;
            fnap = default(FNAP_FLYCUT_DIAGNOSIS_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_FLYCUT_DIAGNOSIS_CONFIGURE), owner.FnapName, "FnapFlyCutDiagnosisConfigure");
            owner.Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            FlyCutDiagnosisFifo = (IntPtr)fnap.pDiagnosisFifo;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "FlyCutDiagnosis"; } }

        public DIAGNOSIS_STEP DiagnosisState { get; private set; }

        public IntPtr FlyCutDiagnosisFifo { get; private set; }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            if (AppPackage.Is(package, CMD_APPINFO.FLYCUT_DIAGNOSIS_START))
            {
                DiagnosisState = package[4] != 0 ? DIAGNOSIS_STEP.STARTED : DIAGNOSIS_STEP.IDLE;
                return true;
            }
            if (AppPackage.Is(package, CMD_APPINFO.FLYCUT_DIAGNOSIS_STOP))
            {
                DiagnosisState = package[4] != 0 ? DIAGNOSIS_STEP.IDLE : DIAGNOSIS_STEP.STARTED;
                return true;
            }
            return false;
        }

        /// <summary>Sends the target indexes of the diagnosed axes.</summary>
        public bool Configure(byte[] axes)
        {
            if (DiagnosisState != DIAGNOSIS_STEP.IDLE) return false;
            var payload = new List<byte> { (byte)axes.Length };
            payload.AddRange(axes);
            return Owner.WriteAppInfo(AppPackage.Make((ushort)CMD_APPINFO.FLYCUT_DIAGNOSIS_CONFIG, payload.ToArray()));
        }

        public bool TryStartDiagnose()
        {
            if (DiagnosisState != DIAGNOSIS_STEP.IDLE) return false;
            if (!Owner.WriteAppInfo(AppPackage.Make((ushort)CMD_APPINFO.FLYCUT_DIAGNOSIS_START))) return false;
            DiagnosisState = DIAGNOSIS_STEP.STARTING;
            return true;
        }

        public bool TryStopDiagnose()
        {
            if (DiagnosisState != DIAGNOSIS_STEP.STARTED) return false;
            if (!Owner.WriteAppInfo(AppPackage.Make((ushort)CMD_APPINFO.FLYCUT_DIAGNOSIS_STOP))) return false;
            DiagnosisState = DIAGNOSIS_STEP.STOPPING;
            return true;
        }
    }

    /// <summary>Follow tapping: hands the drive of the feed axis its follow-tap parameter.</summary>
    public class DrillTap : IControllerApp
    {
        public DrillTap(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        public string AppName { get { return "DrillTap"; } }

        public void Update() { }

        public bool Dispatch(byte[] package)
        {
            return false;
        }

        /// <summary>[length][DRILL_TAP][parameter as the drive takes it].</summary>
        public bool Set(byte[] param)
        {
            return Owner.WriteAppInfo(AppPackage.Make((ushort)CMD_APPINFO.DRILL_TAP, param));
        }
    }

    // Function modules of the Lambda controllers that are held as fields only; no member of them is called.
    public class DemarcateCurve { }
    public class Follow { }
    public class LambdaPLC { }
    public class Latch { }
    public class LDFlyCut { }
    public class SendTotalPulse { }

    /// <summary>A span of time: the remaining time of a limited registration.</summary>
    public class TimeSeparation
    {
        TimeSpan span;

        public void SetTime(TimeSpan time)
        {
            span = time;
        }

        public double TotalHours { get { return span.TotalHours; } }

        public double TotalDays { get { return span.TotalDays; } }

        public static TimeSeparation operator -(TimeSeparation a, TimeSeparation b)
        {
            var r = new TimeSeparation();
            r.SetTime(a.span - b.span);
            return r;
        }

        public override string ToString()
        {
            return string.Format("{0}天{1}小时{2}分", (int)span.TotalDays, span.Hours, span.Minutes);
        }
    }
}
