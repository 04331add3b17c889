// Stand-in for the motion-control board driver's shared memory (driver not available): the FNAP request blocks and the
// structures the driver maps into the process (controller and bus blocks, ring buffers, port memory), laid out as plain
// unmanaged structs in memory that the stand-in Device allocates. Source-linked into Obledex.MotionControl (012).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Obledex.MotionControl
{
    /// <summary>Head of every FNAP request block: sizes, the FNAP object name and the function name.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_HEADER
    {
        public uint nHeaderSize;
        public uint nTotalSize;
        public int nResult;
        public fixed sbyte szFnapName[64];
        public fixed sbyte szFnapFunc[64];

        public static void Initialize(out FNAP_HEADER header, long headerSize, long totalSize, string fnapName, string fnapFunc)
        {
            header = default(FNAP_HEADER);
            header.nHeaderSize = (uint)headerSize;
            header.nTotalSize = (uint)totalSize;
            fixed (sbyte* pName = header.szFnapName)
                Helper.StringToAsciiz(fnapName, pName, 64);
            fixed (sbyte* pFunc = header.szFnapFunc)
                Helper.StringToAsciiz(fnapFunc, pFunc, 64);
        }

        public string FnapName
        {
            get { fixed (sbyte* p = szFnapName) return new string(p); }
        }

        public string FnapFunc
        {
            get { fixed (sbyte* p = szFnapFunc) return new string(p); }
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CONTROLLER_BASE_INFO
    {
        public byte nFirmwareVersion;
        public byte nFirmwareMinorVersion;
        public byte nFirmwareBuildNo;
        public byte nNccmdFifoLength;
        public ushort nControlPeroid;
        public ushort nMaxPPC;
    }

    /// <summary>The dynamic information a controller reports (same layout as the simulator's UCMD_DYN_INFO).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CONTROLLER_DYN_INFO_V1
    {
        public long nTotalTime;
        public int nErrorCode;
        public int nRemainedNccmdCount;
        public ushort nErrorCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CONTROLLER
    {
        public ushort nErrorCode;
        public CONTROLLER_BASE_INFO ControllerBaseInfo;
        public CONTROLLER_DYN_INFO_V1 ControllerDynInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PHOENIXBUS
    {
        public ushort nUpCost;
        public ushort nDownCost;
        public byte nBusNo;
        public byte nNumofActiveController;
        public ushort nErrorCode;
    }

    /// <summary>One bit port's value in the driver's port memory.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PortAttributes
    {
        public bool Value;
    }

    /// <summary>The driver-side attributes of one input bit: its emulation switch and emulated value.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct InPortBit
    {
        public bool bEmulate;
        public bool bEmulateValue;
    }

    /// <summary>An analog process image: the bytes of the board's analog channels.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Analog
    {
        public const int SIZE = 256;
        public fixed byte Data[SIZE];
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SENDPULSE
    {
        public uint nSN;
        public int nPulse;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ItemHeader
    {
        public ushort nChannel;
        public ushort nSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ItemTrace
    {
        public uint nTimeStamp;
        public fixed sbyte szText[124];

        public string Text
        {
            get { fixed (sbyte* p = szText) return new string(p); }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ErrorDetect
    {
        public int KpNumerator;
        public int KpDenominator;
        public int IdleCycles;
        public int Numerator;
        public int Denominator;
        public int SteadyError;
        public int DynError;
        public int LostError;
    }

    /// <summary>
    /// A ring of length-prefixed blocks shared between the driver and the process. Write stores one block,
    /// ReadPackage takes the oldest one, GetCount is the number of payload bytes pending.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct BLOCKRINGBUFFER
    {
        public const int SIZE = 4096;
        public int m_nLock;
        public int m_nHead;
        public int m_nUsed;
        public int m_nCount;
        public fixed byte m_Data[SIZE];

        void Enter() { while (Interlocked.CompareExchange(ref m_nLock, 1, 0) != 0) Thread.SpinWait(10); }
        void Exit() { Volatile.Write(ref m_nLock, 0); }

        public bool Write(byte* pData, int size)
        {
            if (size <= 0 || size > 0xffff) return false;
            Enter();
            try
            {
                if (SIZE - m_nUsed < size + 2) return false;
                fixed (byte* d = m_Data)
                {
                    var tail = (m_nHead + m_nUsed) % SIZE;
                    d[tail] = (byte)size; tail = (tail + 1) % SIZE;
                    d[tail] = (byte)(size >> 8); tail = (tail + 1) % SIZE;
                    for (var i = 0; i < size; ++i) { d[tail] = pData[i]; tail = (tail + 1) % SIZE; }
                }
                m_nUsed += size + 2;
                m_nCount += size;
                return true;
            }
            finally { Exit(); }
        }

        public int GetCount()
        {
            return Volatile.Read(ref m_nCount);
        }

        public bool ReadPackage(byte* pData)
        {
            int size;
            return ReadPackage(pData, out size);
        }

        public bool ReadPackage(byte* pData, out int size)
        {
            size = 0;
            Enter();
            try
            {
                if (m_nUsed == 0) return false;
                fixed (byte* d = m_Data)
                {
                    var head = m_nHead;
                    size = d[head] | (d[(head + 1) % SIZE] << 8);
                    head = (head + 2) % SIZE;
                    for (var i = 0; i < size; ++i) { pData[i] = d[head]; head = (head + 1) % SIZE; }
                    m_nHead = head;
                    m_nUsed -= size + 2;
                    m_nCount -= size;
                }
                return true;
            }
            finally { Exit(); }
        }
    }

    /// <summary>A byte ring of 8x1024 bytes (the driver's trace buffer), stamped with its signature and size.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct RingBufferByte_8X1024
    {
        public const int SIGNATURE = 0x52674266;
        public const int SIZE = 8 * 1024;
        public int m_nSignature;
        public int m_nDataSize;
        public int m_nLock;
        public int m_nHead;
        public int m_nCount;
        public fixed byte m_Data[SIZE];

        void Enter() { while (Interlocked.CompareExchange(ref m_nLock, 1, 0) != 0) Thread.SpinWait(10); }
        void Exit() { Volatile.Write(ref m_nLock, 0); }

        /// <summary>Reads exactly size bytes, or nothing when fewer are pending.</summary>
        public bool Read(byte* pData, int size)
        {
            Enter();
            try
            {
                if (size > m_nCount) return false;
                fixed (byte* d = m_Data)
                    for (var i = 0; i < size; ++i) { pData[i] = d[m_nHead]; m_nHead = (m_nHead + 1) % SIZE; }
                m_nCount -= size;
                return true;
            }
            finally { Exit(); }
        }

        public bool Write(byte* pData, int size)
        {
            Enter();
            try
            {
                if (SIZE - m_nCount < size) return false;
                fixed (byte* d = m_Data)
                {
                    var tail = (m_nHead + m_nCount) % SIZE;
                    for (var i = 0; i < size; ++i) { d[tail] = pData[i]; tail = (tail + 1) % SIZE; }
                }
                m_nCount += size;
                return true;
            }
            finally { Exit(); }
        }

        public int GetCount()
        {
            return Volatile.Read(ref m_nCount);
        }
    }

    /// <summary>The motion-package ring of a servo controller.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct PACKAGERINGBUFFER
    {
        public int m_nHead;
        public int m_nTail;
        public fixed byte m_Data[1024];
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_SPRUCE_DEVICE
    {
        public FNAP_HEADER Header;
        public byte* SpruceMap;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FNAP_BUSSERVO_CONFIGURE
    {
        public FNAP_HEADER Header;
        public byte nSizeofNccmdFifo;
        public bool IsReconnect;
        public IntPtr pBusDownFifo;
        public IntPtr pBusUpFifo;
        public int nSizeofBusDownFifo;
        public int nSizeofBusUpFifo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_POSITION_ERROR_CONFIGURE
    {
        public FNAP_HEADER Header;
        public int nAxisIndex;
        public ErrorDetect errDetect;
        public byte* pnStatus;
        public bool* pbEnable;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct REG_BOARD_INFO
    {
        public ushort nRegTimes;
        public int nRegRemainInfo;
        public ushort nRegType;
        public ushort nMask;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct VERSION
    {
        public fixed sbyte szSelfTest[64];
        public REG_BOARD_INFO BoardInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FNAP_GET_VERSION_CONFIGURE
    {
        public FNAP_HEADER Header;
        public VERSION GetVersionSW;
    }

    /// <summary>Bus configuration: the bus block and the type name of each active controller (32 characters each).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_PHOENIXBUS_CONFIGURE
    {
        public const int MAX_CONTROLLER = 16;
        public const int TYPE_NAME_LENGTH = 32;
        public FNAP_HEADER Header;
        public PHOENIXBUS* pPhoenixBus;
        public fixed sbyte szControllerTypes[MAX_CONTROLLER * TYPE_NAME_LENGTH];
    }

    /// <summary>Controller configuration: every block and buffer the driver keeps for one controller.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_CONTROLLER_CONFIGURE
    {
        public FNAP_HEADER Header;
        public CONTROLLER* pController;
        public InPortBit* pInPortAttributes;
        public int nInPortAttributesLength;
        public PortAttributes* pBitPortInAttr;
        public PortAttributes* pBitPortOutAttr;
        public Analog* pAnalogIn;
        public Analog* pAnalogOut;
        public byte* pSynOutMap;
        public SENDPULSE* pSendPulse;
        public BLOCKRINGBUFFER* pSkipInfo;
        public PACKAGERINGBUFFER* pMotionBuffer;
        public BLOCKRINGBUFFER* pFeedbackBuffer;
        public BLOCKRINGBUFFER* pUcmdSysInfoBuffer;
        public BLOCKRINGBUFFER* pDcmdSysInfoBuffer;
        public BLOCKRINGBUFFER* pUcmdAppInfoBuffer;
        public BLOCKRINGBUFFER* pDcmdAppInfoBuffer;
        public int* pnExpectedWaitingNccmdCount;
        public int* pnCustomMonData;
        public uint* pnLastSendPulseSN;
        public bool* pbOnline;
        public bool* pbExCtrl;
        public bool* pbHasGotInMap;
        public bool* pbFeedBackEffictive;
        public bool* pbEnableSendTotal;
        public byte nNumofAxis;
        public fixed sbyte szTypeName[32];
        public fixed sbyte szVersionInfo[64];
        public fixed sbyte szInMapCipher[128];
        public fixed sbyte szOutMapCipher[128];
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_MONITORUP_CONFIGURE
    {
        public FNAP_HEADER Header;
        public BLOCKRINGBUFFER* pMonitorUpFifo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_DEBUGHELPER_CONFIGURE
    {
        public FNAP_HEADER Header;
        public bool* pbLogEnabled;
        public int* pnBufferOverflowCount;
        public RingBufferByte_8X1024* pLogBuffer;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct FNAP_FLYCUT_DIAGNOSIS_CONFIGURE
    {
        public FNAP_HEADER Header;
        public BLOCKRINGBUFFER* pDiagnosisFifo;
    }

    /// <summary>Board information as the native driver reports it.</summary>
    public struct DA_BordInfo
    {
        public bool IsExpired;
        public bool IsLimited;
        public bool BoardClassMatched;
        public bool CustomerAbbrMatched;
        public uint RemainTime;
        public uint TestCode;
        public sbyte[] SelfInfo;
        public sbyte[] DeviceNo;
    }

    public enum RegError : uint
    {
        ISO_REGERR_REGCODE = 0x1101,
        ISO_REGERR_READHARDWARE = 0x1102,
        ISO_REGERR_WRITEHARDWARE = 0x1103,
        ISO_REGERR_BOARDNO = 0x1104,
        ISO_REGERR_TIME = 0x1105,
        ISO_REGERR_TIMES = 0x1106,
        ISO_REGERR_TYPE = 0x1107,
        ISO_REGERR_RTC = 0x1108,
        REGERR_CODEEMPTY = 0x1201,
        REGERR_CODEFORMAT = 0x1202,
    }

    public enum RegisterType
    {
        REGTYPE_TIME = 0,
        REGTYPE_DATE = 1,
    }
}
