// Stand-in for the motion-control board device and its driver (hardware not available): DeviceIoControl answers the
// FNAP requests by handing out blocks of process memory (controller and bus blocks, ring buffers, port memory); a cycle
// thread plays the boards: it answers SDO reads and FoE file writes from in-memory slaves, keeps the EXIO addresses it
// is sent and records every other application package. Tests reach the port memory through SimController; the slaves
// wired to a board type (SimController.Wiring) are on the bus of each board of that type from when it is opened.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Obledex.MotionControl.Controller_App_FOE_Libs;

namespace Obledex.MotionControl
{
    /// <summary>One EXIO slave configured for a controller.</summary>
    public class ExioInfo
    {
        public int SlaveAddr { get; set; }
    }

    /// <summary>The device configuration of one controller.</summary>
    public class ControllerInfo
    {
        public List<ExioInfo> ExioCtrl { get; } = new List<ExioInfo>();
    }

    /// <summary>A bus slave: its CoE object dictionary and the files written to it over FoE.</summary>
    public class SimSlave
    {
        /// <summary>The slave name the slave reports (e.g. "WSD_M2_EC").</summary>
        public string Name { get; set; }
        public Dictionary<Tuple<ushort, byte>, byte[]> Objects { get; } = new Dictionary<Tuple<ushort, byte>, byte[]>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();
        public int FoePassword { get; set; }
        public long DiskFree { get; set; } = 1 << 20;

        public void SetObject(ushort index, byte subIndex, byte[] value)
        {
            Objects[Tuple.Create(index, subIndex)] = value;
        }
    }

    public unsafe class SimBus
    {
        internal PHOENIXBUS* Block;
        public string FnapName { get; internal set; }
        public List<SimController> Controllers { get; } = new List<SimController>();

        public ushort ErrorCode { get { return Block->nErrorCode; } set { Block->nErrorCode = value; } }
        public ushort UpCost { get { return Block->nUpCost; } set { Block->nUpCost = value; } }
        public ushort DownCost { get { return Block->nDownCost; } set { Block->nDownCost = value; } }
    }

    /// <summary>One board on a bus: its driver blocks are process memory.</summary>
    public unsafe class SimController
    {
        const int BIT_PORTS = 256;
        const int AXES = 32;

        internal FNAP_CONTROLLER_CONFIGURE Blocks;
        internal BLOCKRINGBUFFER* MonitorUpFifo;
        internal BLOCKRINGBUFFER* FlyCutFifo;
        internal bool* LogEnabled;
        internal int* LogOverflow;
        internal RingBufferByte_8X1024* LogBuffer;
        internal byte* PErrStatus;
        internal bool* PErrEnable;
        internal readonly Dictionary<int, ErrorDetect> ErrorDetects = new Dictionary<int, ErrorDetect>();
        FoeSession foe;

        /// <summary>The slaves wired to the bus of each board type (type name → slave address → slave), set before the
        /// device is opened, as a machine is wired before it is switched on.</summary>
        public static Dictionary<string, Dictionary<int, SimSlave>> Wiring { get; } = new Dictionary<string, Dictionary<int, SimSlave>>();

        public string FnapName { get; internal set; }
        public string TypeName { get; internal set; }
        public string InMapCipher { get; set; } = "";
        public string OutMapCipher { get; set; } = "";
        public Dictionary<int, SimSlave> Slaves { get; } = new Dictionary<int, SimSlave>();
        /// <summary>The EXIO addresses last sent by the host.</summary>
        public List<int> ExioAddrs { get; } = new List<int>();
        /// <summary>Application packages the board has no responder for, as received (PNN id first).</summary>
        public List<byte[]> AppPackages { get; } = new List<byte[]>();
        public List<byte[]> SysPackages { get; } = new List<byte[]>();

        internal SimController(Device device, string fnapName, string typeName)
        {
            FnapName = fnapName;
            TypeName = typeName;
            Dictionary<int, SimSlave> wired;
            if (Wiring.TryGetValue(typeName, out wired))
                foreach (var slave in wired)
                    Slaves[slave.Key] = slave.Value;
            var b = new FNAP_CONTROLLER_CONFIGURE();
            b.pController = device.Alloc<CONTROLLER>();
            b.pInPortAttributes = device.Alloc<InPortBit>(BIT_PORTS);
            b.nInPortAttributesLength = BIT_PORTS;
            b.pBitPortInAttr = device.Alloc<PortAttributes>(BIT_PORTS);
            b.pBitPortOutAttr = device.Alloc<PortAttributes>(BIT_PORTS);
            b.pAnalogIn = device.Alloc<Analog>();
            b.pAnalogOut = device.Alloc<Analog>();
            b.pSynOutMap = (byte*)device.Alloc<Analog>();
            b.pSendPulse = device.Alloc<SENDPULSE>(AXES);
            b.pSkipInfo = device.Alloc<BLOCKRINGBUFFER>();
            b.pMotionBuffer = device.Alloc<PACKAGERINGBUFFER>();
            b.pFeedbackBuffer = device.Alloc<BLOCKRINGBUFFER>();
            b.pUcmdSysInfoBuffer = device.Alloc<BLOCKRINGBUFFER>();
            b.pDcmdSysInfoBuffer = device.Alloc<BLOCKRINGBUFFER>();
            b.pUcmdAppInfoBuffer = device.Alloc<BLOCKRINGBUFFER>();
            b.pDcmdAppInfoBuffer = device.Alloc<BLOCKRINGBUFFER>();
            b.pnExpectedWaitingNccmdCount = device.Alloc<int>();
            b.pnCustomMonData = device.Alloc<int>(2);
            b.pnLastSendPulseSN = device.Alloc<uint>();
            b.pbOnline = device.Alloc<bool>();
            b.pbExCtrl = device.Alloc<bool>();
            b.pbHasGotInMap = device.Alloc<bool>();
            b.pbFeedBackEffictive = device.Alloc<bool>();
            b.pbEnableSendTotal = device.Alloc<bool>();
            b.nNumofAxis = 4;
            Blocks = b;
            MonitorUpFifo = device.Alloc<BLOCKRINGBUFFER>();
            FlyCutFifo = device.Alloc<BLOCKRINGBUFFER>();
            LogEnabled = device.Alloc<bool>();
            LogOverflow = device.Alloc<int>();
            LogBuffer = device.Alloc<RingBufferByte_8X1024>();
            LogBuffer->m_nSignature = RingBufferByte_8X1024.SIGNATURE;
            LogBuffer->m_nDataSize = RingBufferByte_8X1024.SIZE;
            PErrStatus = device.Alloc<byte>(AXES);
            PErrEnable = device.Alloc<bool>(AXES);
            Online = true;
        }

        public bool Online { get { return *Blocks.pbOnline; } set { *Blocks.pbOnline = value; } }
        public bool ExCtrl { get { return *Blocks.pbExCtrl; } set { *Blocks.pbExCtrl = value; } }
        public byte NumofAxis { get { return Blocks.nNumofAxis; } set { Blocks.nNumofAxis = value; } }
        public ushort ErrorCode { get { return Blocks.pController->nErrorCode; } set { Blocks.pController->nErrorCode = value; } }
        public CONTROLLER* Block { get { return Blocks.pController; } }

        public void SetFirmware(byte major, byte minor, byte build)
        {
            Blocks.pController->ControllerBaseInfo.nFirmwareVersion = major;
            Blocks.pController->ControllerBaseInfo.nFirmwareMinorVersion = minor;
            Blocks.pController->ControllerBaseInfo.nFirmwareBuildNo = build;
        }

        /// <summary>Writes bytes into the analog input image at offset.</summary>
        public void WriteInput(int offset, byte[] bytes)
        {
            for (var i = 0; i < bytes.Length; ++i) Blocks.pAnalogIn->Data[offset + i] = bytes[i];
        }

        public byte[] ReadOutput(int offset, int count)
        {
            var r = new byte[count];
            for (var i = 0; i < count; ++i) r[i] = Blocks.pAnalogOut->Data[offset + i];
            return r;
        }

        public void SetInputBit(int index, bool value) { Blocks.pBitPortInAttr[index].Value = value; }
        public bool GetInputBit(int index) { return Blocks.pBitPortInAttr[index].Value; }
        public bool GetOutputBit(int index) { return Blocks.pBitPortOutAttr[index].Value; }
        public InPortBit GetInPortAttribute(int index) { return Blocks.pInPortAttributes[index]; }

        public void SetPositionErrorStatus(int axis, byte status) { PErrStatus[axis] = status; }
        public bool GetPositionErrorEnable(int axis) { return PErrEnable[axis]; }
        public ErrorDetect GetErrorDetect(int axis) { return ErrorDetects[axis]; }

        /// <summary>Writes one trace item into the driver's log ring (channel 2).</summary>
        public void Trace(string text)
        {
            var item = new ItemTrace();
            var bytes = Encoding.UTF8.GetBytes(text);
            for (var i = 0; i < bytes.Length && i < 123; ++i) item.szText[i] = (sbyte)bytes[i];
            var record = new byte[sizeof(ItemHeader) + sizeof(ItemTrace)];
            fixed (byte* p = record)
            {
                *(ItemHeader*)p = new ItemHeader { nChannel = 2, nSize = (ushort)sizeof(ItemTrace) };
                *(ItemTrace*)(p + sizeof(ItemHeader)) = item;
                LogBuffer->Write(p, record.Length);
            }
        }

        /// <summary>Puts one monitor record [length][slot][target][value int32] into the monitor up FIFO.</summary>
        public void PushMonitor(byte slot, byte target, int value)
        {
            var p = new byte[7];
            p[0] = 7; p[1] = slot; p[2] = target;
            BitConverter.GetBytes(value).CopyTo(p, 3);
            fixed (byte* pp = p) MonitorUpFifo->Write(pp, p.Length);
        }

        static bool Read(BLOCKRINGBUFFER* ring, out byte[] package)
        {
            package = null;
            if (ring->GetCount() <= 0) return false;
            var buffer = new byte[BLOCKRINGBUFFER.SIZE];
            bool ok;
            int size;
            fixed (byte* p = buffer) ok = ring->ReadPackage(p, out size);
            if (!ok) return false;
            package = new byte[size];
            Array.Copy(buffer, package, package.Length);
            return true;
        }

        void Reply(params byte[][] parts)
        {
            var list = new List<byte>();
            foreach (var part in parts) list.AddRange(part);
            var p = list.ToArray();
            p[1] = (byte)(p.Length - 1);
            fixed (byte* pp = p) Blocks.pUcmdAppInfoBuffer->Write(pp, p.Length);
        }

        static byte[] U16(int v) { return BitConverter.GetBytes((ushort)v); }

        /// <summary>One board cycle: take the host's packages and answer them.</summary>
        internal void Cycle()
        {
            byte[] package;
            while (Read(Blocks.pDcmdSysInfoBuffer, out package))
            {
                if (package.Length >= 4 && BitConverter.ToUInt16(package, 1) == (ushort)CMD_SYSINFO.EXIO_ADDR)
                {
                    ExioAddrs.Clear();
                    for (var i = 0; i < package[3]; ++i) ExioAddrs.Add(BitConverter.ToUInt16(package, 4 + 2 * i));
                }
                else lock (SysPackages) SysPackages.Add(package);
            }
            while (Read(Blocks.pDcmdAppInfoBuffer, out package))
            {
                if (package.Length < 4 || package[0] != 6) { lock (AppPackages) AppPackages.Add(package); continue; }
                var cmd = (CMD_APPINFO)BitConverter.ToUInt16(package, 2);
                switch (cmd)
                {
                    case CMD_APPINFO.SDO_READ: SdoRead(package); break;
                    case CMD_APPINFO.DATALINK_START: FoeStart(package); break;
                    case CMD_APPINFO.DATALINK_TRANSFER: FoeTransfer(package); break;
                    case CMD_APPINFO.DATALINK_END: FoeEnd(package); break;
                    case CMD_APPINFO.FLYCUT_DIAGNOSIS_START:
                    case CMD_APPINFO.FLYCUT_DIAGNOSIS_STOP:
                        lock (AppPackages) AppPackages.Add(package);
                        Reply(new byte[] { 6, 0 }, U16((int)cmd), new byte[] { 1 });
                        break;
                    case CMD_APPINFO.DATALINK_RESET: foe = null; Reply(new byte[] { 6, 0 }, U16((int)cmd), new[] { (byte)DataLinkErrCode.Ok }); break;
                    default: lock (AppPackages) AppPackages.Add(package); break;
                }
            }
        }

        // request [6][len][SDO_READ][slave u16][index u16][sub][len]; reply adds [ok][len][data]
        void SdoRead(byte[] p)
        {
            var slave = BitConverter.ToUInt16(p, 4);
            var index = BitConverter.ToUInt16(p, 6);
            var sub = p[8];
            var len = p[9];
            SimSlave s;
            byte[] value = null;
            var ok = Slaves.TryGetValue(slave, out s) && s.Objects.TryGetValue(Tuple.Create(index, sub), out value);
            var data = new byte[len];
            if (ok) Array.Copy(value, data, Math.Min(len, value.Length));
            Reply(new byte[] { 6, 0 }, U16((int)CMD_APPINFO.SDO_READ), U16(slave), U16(index), new[] { sub, (byte)(ok ? 1 : 0), len }, data);
        }

        class FoeSession
        {
            public SimSlave Slave;
            public string Name;
            public uint Total;
            public ushort NextIndex;
            public List<byte> Data = new List<byte>();
        }

        const byte FOE_CHUNK = 200;

        // [6][len][START][protocol u16][slave u16][password i32][total u32][nameLen][name]
        void FoeStart(byte[] p)
        {
            var slaveAddr = BitConverter.ToUInt16(p, 6);
            var password = BitConverter.ToInt32(p, 8);
            var total = BitConverter.ToUInt32(p, 12);
            var name = Encoding.ASCII.GetString(p, 17, p[16]);
            SimSlave s;
            DataLinkErrCode err = DataLinkErrCode.Ok;
            if (BitConverter.ToUInt16(p, 4) != (ushort)DataLinkProtocol.Foe) err = DataLinkErrCode.DATA_PARA_ERR;
            else if (!Slaves.TryGetValue(slaveAddr, out s)) err = DataLinkErrCode.SLAVE_NOT_EXIST_ERR;
            else if (s.FoePassword != password) err = DataLinkErrCode.FOE_PASSWORD_ERR;
            else if (total > s.DiskFree) err = DataLinkErrCode.SLAVE_DISK_FULL_ERR;
            else foe = new FoeSession { Slave = s, Name = name, Total = total };
            Reply(new byte[] { 6, 0 }, U16((int)CMD_APPINFO.DATALINK_START), new[] { FOE_CHUNK, (byte)err });
        }

        // [6][len][TRANSFER][index u16][data]
        void FoeTransfer(byte[] p)
        {
            var index = BitConverter.ToUInt16(p, 4);
            var err = DataLinkErrCode.Ok;
            if (foe == null) err = DataLinkErrCode.STATUS_MISMATCH_ERR;
            else if (index != foe.NextIndex) err = DataLinkErrCode.INDEX_DISCONTINUOUS_ERR;
            else if (foe.Data.Count + p.Length - 6 > foe.Total) err = DataLinkErrCode.REC_DATA_SIZE_EXCEEDS_ERR;
            else
            {
                for (var i = 6; i < p.Length; ++i) foe.Data.Add(p[i]);
                foe.NextIndex++;
            }
            Reply(new byte[] { 6, 0 }, U16((int)CMD_APPINFO.DATALINK_TRANSFER), U16(index), new[] { (byte)err });
        }

        void FoeEnd(byte[] p)
        {
            var err = DataLinkErrCode.Ok;
            ulong size = 0;
            if (foe == null) err = DataLinkErrCode.STATUS_MISMATCH_ERR;
            else if (foe.Data.Count != foe.Total) err = DataLinkErrCode.DATA_PARA_ERR;
            else
            {
                foe.Slave.Files[foe.Name] = foe.Data.ToArray();
                foe.Slave.DiskFree -= foe.Total;
                size = (ulong)foe.Data.Count;
            }
            foe = null;
            Reply(new byte[] { 6, 0 }, U16((int)CMD_APPINFO.DATALINK_END), new[] { (byte)err }, BitConverter.GetBytes(size));
        }
    }

    /// <summary>The board device: answers FNAP requests with process memory and runs the boards' cycle.</summary>
    public unsafe class Device : IDisposable
    {
        readonly List<IntPtr> blocks = new List<IntPtr>();
        readonly Dictionary<string, SimBus> buses = new Dictionary<string, SimBus>();
        readonly Dictionary<string, SimController> controllers = new Dictionary<string, SimController>();
        readonly Thread cycleThread;
        volatile bool running = true;

        public bool IsPhysicalDevice { get; private set; }

        /// <summary>The adapter made on this device (it owns the buses).</summary>
        public Adapter Adapter { get; internal set; }

        /// <summary>An emergency stop reported on the device: false until one is reported.</summary>
        public bool Estop { get; set; }

        /// <summary>Shared counter of bus controllers, raised by each bus controller the host creates.</summary>
        public int* numOfBusController;

        public Dictionary<int, ControllerInfo> ControllerInfoCFG { get; } = new Dictionary<int, ControllerInfo>();

        /// <summary>What FnapGetBoardInfo reports: the self-test text and the registration block.</summary>
        public string SelfTest { get; set; } = "";
        public REG_BOARD_INFO BoardInfo = new REG_BOARD_INFO { nRegTimes = 1, nRegRemainInfo = -1 };

        /// <summary>Every FNAP function name asked for, in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        public Device(bool isPhysicalDevice = false)
        {
            IsPhysicalDevice = isPhysicalDevice;
            numOfBusController = Alloc<int>();
            cycleThread = new Thread(() =>
            {
                while (running)
                {
                    SimController[] all;
                    lock (controllers) all = new List<SimController>(controllers.Values).ToArray();
                    foreach (var c in all) c.Cycle();
                    Thread.Sleep(1);
                }
            }) { IsBackground = true, Name = "Device cycle" };
            cycleThread.Start();
        }

        internal T* Alloc<T>(int count = 1) where T : unmanaged
        {
            var size = sizeof(T) * count;
            var p = Marshal.AllocHGlobal(size);
            var b = (byte*)p;
            for (var i = 0; i < size; ++i) b[i] = 0;
            lock (blocks) blocks.Add(p);
            return (T*)p;
        }

        /// <summary>Puts a bus with one board per type name on the device (controller i is "&lt;bus&gt;.Controller&lt;i&gt;").</summary>
        public SimBus AddBus(string fnapName, byte busNo, params string[] controllerTypes)
        {
            var bus = new SimBus { FnapName = fnapName, Block = Alloc<PHOENIXBUS>() };
            bus.Block->nBusNo = busNo;
            bus.Block->nNumofActiveController = (byte)controllerTypes.Length;
            for (var i = 0; i < controllerTypes.Length; ++i)
            {
                var c = new SimController(this, fnapName + ".Controller" + i, controllerTypes[i]);
                bus.Controllers.Add(c);
                lock (controllers) controllers[c.FnapName] = c;
            }
            buses[fnapName] = bus;
            return bus;
        }

        /// <summary>A board that is not among a bus's active controllers: the host creates its controller itself.</summary>
        public SimController AddController(string fnapName, string typeName)
        {
            var c = new SimController(this, fnapName, typeName);
            lock (controllers) controllers[fnapName] = c;
            return c;
        }

        public SimController GetController(string fnapName)
        {
            lock (controllers) return controllers[fnapName];
        }

        /// <summary>The slave at this address on the bus of one of the device's boards; null when none is there.</summary>
        public SimSlave GetSlave(int address)
        {
            SimSlave slave = null;
            lock (controllers)
                foreach (var c in controllers.Values)
                    if (c.Slaves.TryGetValue(address, out slave))
                        break;
            return slave;
        }

        static void Copy(string text, sbyte* destination, int length)
        {
            Helper.StringToAsciiz(text ?? "", destination, length);
        }

        public void DeviceIoControl(FNAP_HEADER* header)
        {
            var name = header->FnapName;
            var func = header->FnapFunc;
            lock (Requests) Requests.Add(func);
            switch (func)
            {
                case "FnapBusConfigure":
                    {
                        var f = (FNAP_PHOENIXBUS_CONFIGURE*)header;
                        var bus = buses[name];
                        f->pPhoenixBus = bus.Block;
                        for (var i = 0; i < bus.Controllers.Count; ++i)
                            Copy(bus.Controllers[i].TypeName, f->szControllerTypes + i * FNAP_PHOENIXBUS_CONFIGURE.TYPE_NAME_LENGTH, FNAP_PHOENIXBUS_CONFIGURE.TYPE_NAME_LENGTH);
                        break;
                    }
                case "FnapControllerConfigure":
                    {
                        var f = (FNAP_CONTROLLER_CONFIGURE*)header;
                        var c = GetController(name);
                        var h = f->Header;
                        *f = c.Blocks;
                        f->Header = h;
                        Copy(c.TypeName, f->szTypeName, 32);
                        Copy(c.TypeName + " V" + c.Block->ControllerBaseInfo.nFirmwareVersion + "." + c.Block->ControllerBaseInfo.nFirmwareMinorVersion, f->szVersionInfo, 64);
                        Copy(c.InMapCipher, f->szInMapCipher, 128);
                        Copy(c.OutMapCipher, f->szOutMapCipher, 128);
                        break;
                    }
                case "FnapMonitorUpConfigure":
                    ((FNAP_MONITORUP_CONFIGURE*)header)->pMonitorUpFifo = GetController(name).MonitorUpFifo;
                    break;
                case "FnapDebugHelperConfigure":
                    {
                        var f = (FNAP_DEBUGHELPER_CONFIGURE*)header;
                        var c = GetController(name);
                        f->pbLogEnabled = c.LogEnabled;
                        f->pnBufferOverflowCount = c.LogOverflow;
                        f->pLogBuffer = c.LogBuffer;
                        break;
                    }
                case "FnapFlyCutDiagnosisConfigure":
                    ((FNAP_FLYCUT_DIAGNOSIS_CONFIGURE*)header)->pDiagnosisFifo = GetController(name).FlyCutFifo;
                    break;
                case "FnapBusServoConfigure":
                    {
                        var f = (FNAP_BUSSERVO_CONFIGURE*)header;
                        f->pBusDownFifo = (IntPtr)Alloc<BLOCKRINGBUFFER>();
                        f->pBusUpFifo = (IntPtr)Alloc<BLOCKRINGBUFFER>();
                        f->nSizeofBusDownFifo = f->nSizeofBusUpFifo = BLOCKRINGBUFFER.SIZE;
                        break;
                    }
                case "FnapPositionErrorConfigure":
                    {
                        var f = (FNAP_POSITION_ERROR_CONFIGURE*)header;
                        var c = GetController(name);
                        c.ErrorDetects[f->nAxisIndex] = f->errDetect;
                        f->pnStatus = c.PErrStatus + f->nAxisIndex;
                        f->pbEnable = c.PErrEnable + f->nAxisIndex;
                        break;
                    }
                case "FnapSpruceConfigure":
                    ((FNAP_SPRUCE_DEVICE*)header)->SpruceMap = (byte*)Alloc<Analog>();
                    break;
                case "FnapGetBoardInfo":
                    {
                        var f = (FNAP_GET_VERSION_CONFIGURE*)header;
                        Copy(SelfTest, f->GetVersionSW.szSelfTest, 64);
                        f->GetVersionSW.BoardInfo = BoardInfo;
                        break;
                    }
                default:
                    header->nResult = -1;
                    throw new System.IO.IOException("FNAP function not supported by the device: " + func);
            }
        }

        public void Dispose()
        {
            running = false;
            cycleThread.Join();
            lock (blocks)
            {
                foreach (var p in blocks) Marshal.FreeHGlobal(p);
                blocks.Clear();
            }
        }
    }
}
