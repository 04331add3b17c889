/*
 * Exposes a motion controller's native shared-memory state to managed code through unsafe
 * pointers, and hosts a list of named apps that handle the packages the controller returns. The
 * constructor takes one of two paths. For a spruce device it allocates an unmanaged CONTROLLER
 * block and stops. Otherwise it configures the native side and registers the monitor, debug,
 * firmware-update and EXIO apps. Update is called repeatedly: it drains the system-info and
 * app-info ring buffers into those apps, updates each app, then records whether the error counter
 * moved. EnumAllSlaves merges slaves from configuration and from the servo list, then fills each
 * one's CiA402 identity through SDO reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Device.Applications;
using Microsoft.CSharp.RuntimeBinder;
using Obledex.Phoenix.LogService;
using SDO = Device.Applications.SDO;

namespace Obledex.MotionControl
{
    public partial class Controller
    {
        /// <summary>
        /// Identity of one bus slave. SlaveAddr and DeviceInfo come from configuration or the servo
        /// list, and the other fields are filled by SdoFillCia402Infom when their SDO reads
        /// succeed.
        /// </summary>
        public class SlaveInfo
        {
            public int SlaveAddr { get; set; }
            public int VendorId { get; set; }
            public int ProductCode { get; set; }

            public string DeviceInfo { get; set; }

            public string HardwareVersion { get; set; }
            public string SoftwareVersion { get; set; }

        }

        /// <summary>
        /// INVALID and FALSE share the underlying values of EMULATE_NULL (2) and EMULATE_OFF (1),
        /// so each pair compares equal.
        /// </summary>
        public enum EMULATE_STATE { EMULATE_ON = 0, EMULATE_OFF = 1, EMULATE_NULL = 2, INVALID = EMULATE_NULL, FALSE = EMULATE_OFF };

        private const int NUMOF_CUSTOM_OPTION = 2;

        public int CtrlNo { get; internal set; }

        public int BusNo { get; internal set; }

        public string TypeName { get { return m_strTypeName; } }

        public string VersionInfo { get { return m_strVersionInfo; } }

        private string InMapCipher { get { return m_strInMapCipher; } }

        private string OutMapCipher { get { return m_strOutMapCipher; } }

        public unsafe bool NextConnected
        {
            // The && short-circuits, so BitPortInAttr is only dereferenced while the controller is
            // online; element 0 carries the next-connected bit.
            get { return Online && BitPortInAttr[0].Value; }
        }

        //export connect
        public unsafe bool IsConnected
        {
            // Same pattern as NextConnected, but it reads element 1 of the input port attributes.
            get { return Online && BitPortInAttr[1].Value; }
        }

        public unsafe bool Online
        {
            // isOnline is dereferenced only for non-spruce controllers, whose pointer is set up
            // outside the spruce early-return in the constructor.
            get { return isSpruceDevice ? false : *isOnline; }//spruce设备没有在线变量，属性默认为false不改变原逻辑
        }
        public unsafe bool ExCtrl
        {
            get { return isSpruceDevice ? false : *isExCtrl; }//spruce设备没有外挂变量，属性默认为false不改变原逻辑
        }

        public virtual int GetPortOffset(string portName)
        {
            return -1;
        }

        /// <summary>
        /// Zero when no input-map cipher string has been set.
        /// </summary>
        internal int RawInMapLength { get { return InMapCipher == null ? 0 : InMapCipher.Length; } }

        public unsafe ushort ErrorCode { get { return m_pControllerSW->nErrorCode; } }

        public unsafe string ErrorString
        {
            get
            {
                // The 16-bit code packs two characters: the low byte is the first character and
                // the high byte the second. For example, 0x4241 gives (char)0x41 then (char)0x42,
                // which is "AB". Zero is reported as "OK" instead.
                var errorCode = m_pControllerSW->nErrorCode;
                if (errorCode == 0) return "OK";
                return new string(new[] { (char)(errorCode & 0xff), (char)(errorCode >> 8) });
            }
        }

        public unsafe byte FirmwareVersion { get { return m_pControllerSW->ControllerBaseInfo.nFirmwareVersion; } }

        public unsafe byte FirmwareMinorVersion { get { return m_pControllerSW->ControllerBaseInfo.nFirmwareMinorVersion; } }

        public unsafe byte FirmwareBuildNo { get { return m_pControllerSW->ControllerBaseInfo.nFirmwareBuildNo; } }

        public unsafe byte NccmdFifoLength { get { return m_pControllerSW->ControllerBaseInfo.nNccmdFifoLength; } }

        public unsafe ushort ControlPeroid { get { return m_pControllerSW->ControllerBaseInfo.nControlPeroid; } }

        public byte NumofAxis { get; internal set; }

        public unsafe ushort MaxPPC { get { return m_pControllerSW->ControllerBaseInfo.nMaxPPC; } }

        public unsafe int ExpectedWaitingNccmdCount
        {
            // Returns 0 for spruce devices, whose constructor leaves the backing pointer null.
            get { return isSpruceDevice ? 0 : *(int*)pExpectedWaitingNccmdCount; }
            set { *(int*)pExpectedWaitingNccmdCount = value; }
        }

        #region pinvoke
        private IntPtr spruceMap = IntPtr.Zero;
        /// <summary>
        /// Native CONTROLLER block read by the firmware, error and dynamic-info properties; for
        /// spruce devices it is an AllocHGlobal block created in the constructor.
        /// </summary>
        protected unsafe CONTROLLER* m_pControllerSW;
        //in servo controller
        protected unsafe InPortBit* m_pInPortAttributes;
        protected int m_nInPortAttributesLength;
        protected unsafe byte* m_pSynOutMap;
        //out servo controller
        private unsafe SENDPULSE* m_pSendPulse;
        private unsafe BLOCKRINGBUFFER* m_pSkipInfo;
        private unsafe PACKAGERINGBUFFER* m_pMotionBuffer;
        private unsafe BLOCKRINGBUFFER* m_pFeedbackBuffer;
        private unsafe BLOCKRINGBUFFER* m_pMonitorUpFifo;
        private unsafe BLOCKRINGBUFFER* m_pUcmdSysInfoBuffer;
        private unsafe BLOCKRINGBUFFER* m_pDcmdSysInfoBuffer;
        protected unsafe BLOCKRINGBUFFER* m_pUcmdAppInfoBuffer;
        protected unsafe BLOCKRINGBUFFER* m_pDcmdAppInfoBuffer;//const value
        private unsafe int* m_pnExpectedWaitingNccmdCount;
        private unsafe int* m_pnCustomMonData;
        private unsafe uint* m_pnLastSendPulseSN;
        private IntPtr m_pBusDownFifo;
        private IntPtr m_pBusUpFifo;
        public ServoMonitor ServoMonitor;

        /// <summary>
        /// Per-axis pointers to native position-error status bytes and enable flags, stored by
        /// ConfigureErrorDetect and dereferenced by GetPErrStatus and SetPErrEnable.
        /// </summary>
        protected IntPtr[] m_pStatus;
        protected IntPtr[] m_pEnable;
        protected unsafe bool* isOnline;
        protected unsafe bool* isExCtrl;
        protected unsafe bool* hasGotInMap;
        protected unsafe bool* feedBackEffictive;
        protected unsafe bool* enableSendTotal;

        internal unsafe PortAttributes* BitPortInAttr { get; set; }

        internal unsafe PortAttributes* BitPortOutAttr { get; set; }

        /// <summary>
        /// Starts empty in the constructor.
        /// </summary>
        protected internal Dictionary<string, int> PortOffset;

        public FirmWareUpdate FirmWareUpdate;
        public ConfigEXIOaddr ConfigEXIOaddr;

        internal unsafe Analog* AnalogIn { get; set; }//模拟量

        internal unsafe Analog* AnalogOut { get; set; }//模拟量

        protected IntPtr GetCtsSpruceMap()
        {
            return NativeMethods.GetCtsSpruceMap();
        }
        #endregion

        private string m_strTypeName;
        private string m_strVersionInfo;
        private string m_strInMapCipher;
        private string m_strOutMapCipher;

        private List<IControllerApp> Apps = new List<IControllerApp>();


        /// <summary>
        /// Single 256-byte receive buffer reused by Update for every package read from the native
        /// ring buffers.
        /// </summary>
        private byte[] resPkg = new byte[256];
        public readonly string FnapName;
        public readonly PhoenixBus Owner;
        /// <summary>
        /// Owner, CtrlNo and BusNo are assigned before isSpruceDevice is evaluated, because that
        /// property reads Owner.FnapName and CtrlNo.
        /// </summary>
        public unsafe Controller(PhoenixBus owner, string fnapName, int ctrlNo, bool isBusController = false)
        {
            Owner = owner;
            FnapName = fnapName;
            CtrlNo = ctrlNo;
            BusNo = owner.BusNo;
            PortOffset = new Dictionary<string, int>();
            IsBusController = isBusController;
            preErrorCount = 0;
            isErrorCountChanged = false;
            if (IsBusController)
            {
                // Increments a device-wide count of bus controllers kept three owner levels up.
                ++*Owner.Owner.Owner.numOfBusController;
            }

            if (isSpruceDevice)
            {
                // Gives the CONTROLLER-reading properties real memory on spruce devices. The early
                // return skips configuration and app registration, so a spruce controller has no
                // apps.
                m_pControllerSW = (CONTROLLER*) Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CONTROLLER)));
                m_pnExpectedWaitingNccmdCount = null;
                m_pnCustomMonData = null;
                // TypeName is set only for controller numbers 1 and 2; any other number leaves it
                // null.
                if (ctrlNo == 1)
                {
                    m_strTypeName = "Spruce";
                }
                else if (ctrlNo == 2)
                {
                    m_strTypeName = "IC";
                }
                return;
            }
            // Configure and ConfigureMonitorUp must run first, because the monitor FIFO pointer
            // tested next is only valid after them. ServoMonitor is created only when that pointer
            // is non-null.
            Configure();
            ConfigureMonitorUp();
            if (pMonitorUpFifo != IntPtr.Zero)
            {
                ServoMonitor = new ServoMonitor(this, (BLOCKRINGBUFFER*)pMonitorUpFifo);
                Add(ServoMonitor);
            }

            // The debug helper is attached only to controllers on the bus named
            // "Device0.Adapter.Bus0".
            if (Owner.FnapName == "Device0.Adapter.Bus0")
            {
                Add(new DebugHelper(this));
             }
            if (FirmWareUpdate == null)
            {
                FirmWareUpdate = new FirmWareUpdate(this);
                Add(FirmWareUpdate);
            }

            // The EXIO address app is only created for controllers that are not externally
            // controlled and sit on "Device0.Adapter.Bus0". Its address configuration runs
            // immediately after it is registered.
            if (ConfigEXIOaddr == null && !ExCtrl && Owner.FnapName == "Device0.Adapter.Bus0")
            {
                ConfigEXIOaddr = new ConfigEXIOaddr(this);
                Add(ConfigEXIOaddr);
                ConfigEXIOaddr.ExioAddrConfig();
            }
        }

        public bool IsBusController { get; protected set; }

        #region 错误状态标志
        //错误计数改变，通知UI
        private ushort preErrorCount { get; set; }
        /// <summary>
        /// True only for the Update cycle in which the native error counter differed from the last
        /// value seen.
        /// </summary>
        public bool isErrorCountChanged { get; protected set; }

        public unsafe CONTROLLER* pControllerInfo { get { return m_pControllerSW; } }

        public unsafe InPortBit* pInPortAttributes { get { return m_pInPortAttributes; } }

        public int InPortAttributesLength { get { return m_nInPortAttributesLength; } }

        public unsafe byte* pSynOutMap { get { return m_pSynOutMap; } }

        public unsafe IntPtr pMotionBuffer { get { return (IntPtr)m_pMotionBuffer; } }

        public unsafe IntPtr pFeedbackBuffer { get { return (IntPtr)m_pFeedbackBuffer; } }

        public unsafe IntPtr pMonitorUpFifo { get { return (IntPtr)m_pMonitorUpFifo; } }

        public unsafe IntPtr pUcmdSysInfoBuffer { get { return (IntPtr)m_pUcmdSysInfoBuffer; } }

        public unsafe IntPtr pDcmdSysInfoBuffer { get { return (IntPtr)m_pDcmdSysInfoBuffer; } }

        public unsafe IntPtr pUcmdAppInfoBuffer { get { return (IntPtr)m_pUcmdAppInfoBuffer; } }

        public unsafe IntPtr pDcmdAppInfoBuffer { get { return (IntPtr)m_pDcmdAppInfoBuffer; } }

        public unsafe IntPtr pExpectedWaitingNccmdCount { get { return (IntPtr)m_pnExpectedWaitingNccmdCount; } }

        public unsafe IntPtr pLastSendPulseSN { get { return (IntPtr)m_pnLastSendPulseSN; } }

        public unsafe IntPtr pSendPulse { get { return (IntPtr)m_pSendPulse; } }

        /// <summary>
        /// 获取返回区的驱动信息
        /// </summary>
        public unsafe IntPtr pSkipInfo { get { return (IntPtr)m_pSkipInfo; } }

        public IntPtr pBusDownFifo { get { return m_pBusDownFifo; } }

        public IntPtr pBusUpFifo { get { return m_pBusUpFifo; } }

        /// <summary>
        /// A controller counts as spruce when its bus is named "AdapterBus" and CtrlNo is greater
        /// than zero; many pointer-reading members branch on this.
        /// </summary>
        private bool isSpruceDevice { get { return Owner.FnapName == "AdapterBus" && CtrlNo > 0; } }

        #endregion

        public unsafe bool EnableSendTotal
        {
            get { return *enableSendTotal; }
            set { *enableSendTotal = value; }
        }

        public unsafe CONTROLLER_DYN_INFO_V1 ControllerDynInfo { get { return m_pControllerSW->ControllerDynInfo; } }
        public unsafe byte GetPErrStatus(int axisIndex)
        {
            // Non-physical devices report 0 before the axis index is validated. Valid indexes are
            // 0 to NumofAxis-1, and the status byte comes from the pointer stored by
            // ConfigureErrorDetect for that axis.
            if (!Owner.Owner.Owner.IsPhysicalDevice) return 0;
            if (axisIndex < 0 || axisIndex >= NumofAxis) throw new Exception("动&稳态误差轴索引配置错误");
            return *((byte*)m_pStatus[axisIndex]);
        }
        public unsafe void SetPErrEnable(int axisIndex, bool enable)
        {
            // On non-physical devices this silently does nothing. Otherwise the index must lie in
            // 0 to NumofAxis-1, and the flag is written straight into native memory.
            if (!Owner.Owner.Owner.IsPhysicalDevice) return;
            if (axisIndex < 0 || axisIndex >= NumofAxis) throw new Exception("动&稳态误差使能轴索引配置错误");
            *((bool*)m_pEnable[axisIndex]) = enable;
        }

        public static unsafe void WriteCompactOutMap(sbyte* pCipher, byte* pDstOutMap, byte* pSrcOutMap)
        {
            // The cipher is NUL-terminated, and its length is the number of bytes before the
            // terminator.
            var length = 0;
            while (pCipher[length] != 0) ++length;
            // Expanded bits are written after the first length bytes, so the destination needs
            // length + 8 × (count of 0x2e bytes in the cipher) bytes.
            var dstOutMap = pDstOutMap + length;
            for (var i = 0; i < length; ++i)
                if (pCipher[i] == 0x2e)//little endian
                {
                    // Each source byte whose cipher byte is 0x2e becomes eight 0/1 bytes, least
                    // significant bit first. For example, a source byte 0x05 expands to
                    // 1,0,1,0,0,0,0,0.
                    var value = pSrcOutMap[i];
                    for (var bit = 0; bit < 8; ++bit)
                        *dstOutMap++ = (byte)((value >> bit) & 1);
                }
            // Finally the first length source bytes are copied unchanged to the start of the
            // destination.
            for (var i = 0; i < length; ++i)
                pDstOutMap[i] = pSrcOutMap[i];
        }
        
        /// <summary>
        /// 根据app名称获取相应app对象（如sdo）
        /// </summary>
        /// <param name="appName"></param>
        /// <returns></returns>
        public object GetApp(string appName)
        {
            object app = null;
            // Send runs the lookup synchronously on the app thread's synchronization context, so
            // the list is read there. The captured result is null when no app has that name, and
            // the first match wins.
            Owner.Owner.appThread.appSynchronizationContext.Send(state =>
            {
                app = Apps.Find(d => d.AppName == appName);
            }, null);
            return app;
        }
        public void Add(IControllerApp app)
        {
            // Duplicate names are silently ignored, so the first app registered under a name stays
            // and later ones are dropped.
            Owner.Owner.appThread.appSynchronizationContext.Send(state =>
            {
                foreach (var item in Apps)
                    if (item.AppName == app.AppName)
                        return;
                Apps.Add(app);
            }, null);
        }

        public void Remove(string appName)
        {
            Owner.Owner.appThread.appSynchronizationContext.Send(state =>
            {
                // Removes every app with the given name; an unknown name changes nothing.
                Apps.RemoveAll(d => d.AppName == appName);
            }, null);
        }

        // Phoenix版本2.465.0 更新驱动中判断是否返回了新的错误代码
        internal void UpdateDynInfo()
        {
            // The flag is cleared on every call and set only when the counter changed. For
            // example, with a previous value of 3, reading 3 leaves it false, while reading 4 sets
            // it true and stores 4. The stored value starts at 0.
            isErrorCountChanged = false;
            var errorCounter = ControllerDynInfo.nErrorCount;
            if (errorCounter == preErrorCount) return;
            preErrorCount = errorCounter;
            isErrorCountChanged = true;

        }

        public string GetDynInfoStr()
        {
            // Each field reads the native dynamic-info struct again, so the values come from
            // separate reads.
            return
                $"Controller {TypeName} dynInfo: ErrorCount={ControllerDynInfo.nErrorCount}, TotalTime={ControllerDynInfo.nTotalTime}, ErrorCode={ControllerDynInfo.nErrorCode}, RemainedNccmdCount={ControllerDynInfo.nRemainedNccmdCount}.";
        }

        //control
        internal void Update()
        {
            // Externally controlled controllers skip all package processing. System-info packages
            // go only to the app named exactly "FirmWareupdate", app-info packages are given to
            // every app, and then each app updates and the error counter is checked.
            if (ExCtrl) return;
            while (ReadSysInfo(ref resPkg))
            {
                var fu = Apps.Find(d => d.AppName == "FirmWareupdate");
                if (fu != null)
                    fu.Dispatch(resPkg);
            }
            while (ReadAppInfo(ref resPkg))
                foreach (var app in Apps)
                    app.Dispatch(resPkg);
            foreach (var item in Apps)
                item.Update();
            UpdateDynInfo();
        }

        //add get bit port s
        internal IEnumerable<T> GetBitPorts<T>(bool canIncludeInvisible = false) where T : BitPort
        {
            var ret = new List<T>();
            // Scans the public instance properties of the runtime type whose declared type is
            // exactly T, so derived port types are not matched. A property is included only when
            // it has a BitPortAttr that is visible, or when invisible ones are allowed.
            foreach (var item in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(i => i.PropertyType == typeof(T)))
            {
                var att = item.GetCustomAttributes(typeof(BitPortAttr), false).FirstOrDefault() as BitPortAttr;
                if (att != null &&
                    (canIncludeInvisible || att.IsVisibility))
                    ret.Add((T)item.GetValue(this, null));
            }
            return ret;
        }

        public virtual void SetPortEmulate(string port, EMULATE_STATE emulate) { throw new Exception("SetPortEmulate 未实现"); }

        internal Version GetFirmwareVersion()
        {
            // The three firmware bytes become major.minor.build; for example 2, 5 and 10 give
            // 2.5.10.
            return new Version(FirmwareVersion, FirmwareMinorVersion, FirmwareBuildNo);
        }

        public virtual BitPort GetBitPort(string port)
        {
            try
            {
                // Resolves the property "<port>_Obj" by reflection. An unknown port name or a
                // wrong property type surfaces as an exception wrapping the original message.
                return (BitPort)GetType().GetProperty(port + "_Obj").GetValue(this, null);
            }
            catch (Exception e) { throw new Exception("设置" + port + "失败，" + e.Message); }
        }

        public virtual AnalogPort GetAnalogPort(string port)
        {
            try
            {
                return (AnalogPort)GetType().GetProperty(port + "_Obj").GetValue(this, null);
            }
            catch (Exception e) { throw new Exception("读取" + port + "失败，" + e.Message); }
        }

        public virtual PortType GetPortType(string port)
        {
            try
            {
                // Analog ports are checked before bit ports. A missing property gives a null
                // object, which falls through to the ArgumentException and is then wrapped.
                var obj = GetType().GetProperty(port + "_Obj")?.GetValue(this, null);
                var ap = obj as AnalogPort;
                var bp = obj as BitPort;
                if (ap != null)
                    return ap.Type;
                if (bp != null)
                    return bp.Type;
                throw new ArgumentException();
            }
            catch (Exception e) { throw new Exception("读取" + port + "的 PortType 失败，" + e.Message); }
        }

        private bool IsWisServo(string servoModel)
        {
            var wislist = new List<string> { "WSD", "WSL" };
            // Null or empty models are false; otherwise the model matches when it starts with
            // either prefix.
            if (string.IsNullOrEmpty(servoModel)) return false;
            if (wislist.Exists(head => servoModel.StartsWith(head))) return true;
            return false;
        }

        public IEnumerable<SlaveInfo> EnumAllSlaves()
        {
            var allSlaves = new List<SlaveInfo>();

            //从配置文件中获取
            foreach (var x in Owner.Owner.Owner.ControllerInfoCFG[CtrlNo].ExioCtrl)
            {
                // Configured EXIO slaves start with an empty DeviceInfo, so the SDO device-name
                // read can fill it in later.
                var slaveInfo = new SlaveInfo { SlaveAddr = x.SlaveAddr, DeviceInfo = "" };
                allSlaves.Add(slaveInfo);
            }

            //从伺服获取
            try
            {
                // The servo collection is accessed dynamically. Missing members raise
                // RuntimeBinderException, which is logged, and any slaves collected before the
                // failure are kept.
                var servos = Obledex.Phoenix.Framework.Phoenix.G.Servos;
                var count = (int)servos.ServicesCount;
                for (var i = 0; i < count; i++)
                {
                    var servo = Obledex.Phoenix.Framework.Phoenix.G.Servos[i];
                    var model = (string)servo.ServoModel;
                    var slaveAddr = (int)servo.Comm.SlaveId;
                    var slaveInfo = new SlaveInfo {SlaveAddr = slaveAddr, DeviceInfo = model};
                    allSlaves.Add(slaveInfo);
                }
            }
            catch (RuntimeBinderException e)
            {
                Log.Warning(string.Format("Controller.GetSlaveInfos() dynamic ex:{0}", e));
            }
            catch (Exception e)
            {
                Log.Warning(string.Format("Controller.GetSlaveInfos() ex:{0}",e));
            }
            
            // Address 0 entries are dropped before any SDO traffic. Both the configuration and
            // servo sources can add the same address, and both entries are kept.
            allSlaves.RemoveAll(x => x.SlaveAddr == 0);
            // SlaveInfo is a class, so the properties set by the fill method change the objects
            // held in the list.
            allSlaves.ForEach(x => SdoFillCia402Infom((ushort)x.SlaveAddr,ref x));
            return allSlaves.OrderBy(x => x.SlaveAddr);
        }

        SDO.SDOReadCmd CreateSdoCmd(ushort slaveAddr, ushort index, byte subIndex, byte len = 4, SDO.AccessMode mode = SDO.AccessMode.Common)
        {
            // ReadStream is sized to the requested length, 4 bytes by default, and receives the
            // raw object value.
            return new SDO.SDOReadCmd()
            {
                SlaveAddr = slaveAddr,
                Index = index,
                SubIndex = subIndex,
                Mode = mode,
                ReadLen = len,
                ReadStream = new byte[len]
            };
        }

        private void SdoFillCia402Infom(ushort slaveAddr, ref SlaveInfo rst)
        {
            // Without a registered "SDO" app the slave is left unchanged.
            var sdo = (SDO)GetApp("SDO");
            if (sdo == null) return;
            //index  subIndex  length Name(subIndex0)
            //0x1018， 1,     4字节，VendorId
            //0x1018， 2,     4字节，ProdutCode
            //0x1009， 0,     8字节，HardwareVersion
            //0x100a， 0,     8字节，SoftwareVersion
            //0x1008， 0,     30字节，DevcieTyppe

            var cmdList = new List<SDO.SDOReadCmd> {
                CreateSdoCmd(slaveAddr, 0x1018, 1),
                CreateSdoCmd(slaveAddr, 0x1018, 2),
                CreateSdoCmd(slaveAddr, 0x1009, 0, 8),
                CreateSdoCmd(slaveAddr, 0x100a, 0, 8),
                CreateSdoCmd(slaveAddr, 0x1008, 0, 30) };

            try
            {
                // ToList runs all five reads in list order before any result is inspected. Each
                // field is set only when its own read succeeded.
                var results = cmdList.Select(cmd => sdo.Read(ref cmd)).ToList();
                if (results[0])
                    rst.VendorId = BitConverter.ToInt32(cmdList[0].ReadStream, 0);
                if (results[1])
                    rst.ProductCode = BitConverter.ToInt32(cmdList[1].ReadStream, 0);
                if (results[2])
                    rst.HardwareVersion = System.Text.Encoding.ASCII.GetString(cmdList[2].ReadStream).TrimEnd('\0');
                if (results[3])
                    rst.SoftwareVersion = System.Text.Encoding.ASCII.GetString(cmdList[3].ReadStream).TrimEnd('\0');
                // The device name from 0x1008 is used only when no servo model was already
                // recorded. Strings are decoded as ASCII with trailing NUL padding trimmed.
                if (results[4] && string.IsNullOrEmpty(rst.DeviceInfo))
                    rst.DeviceInfo = System.Text.Encoding.ASCII.GetString(cmdList[4].ReadStream).TrimEnd('\0');
            }
            catch (Exception e)
            {
                // Any failure is logged, and fields set before the exception are kept.
                Log.Warning(string.Format("SdoObledexComm({0}) ex:{1}",slaveAddr,e),"Controller.EnumSlaves");
            }
            return;
        }
    }
}
