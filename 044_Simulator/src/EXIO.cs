using System.Runtime.InteropServices;

namespace Simulator
{
    /// <summary>
    /// What an EXIO board reports in its config package (DCMD_EXIO_CONFIG), byte packed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EXIO_BASE_INFO
    {
        public byte nAddr;
        public byte nType;
        public byte nConnectFlag;
        public ushort nTpdoLen;
        public ushort nRpdoLen;
    }

    /// <summary>
    /// The board's output map: the last received range [offset, offset+size) of data.
    /// </summary>
    public struct EXIO_OUTMAP
    {
        public byte nType;
        public byte nAddr;
        public byte offset;
        public byte size;
        public byte[] data;
    }

    /// <summary>
    /// The board's input map.
    /// </summary>
    public struct EXIO_INMAP
    {
        public byte nType;
        public byte nAddr;
        public byte[] data;
    }

    /// <summary>
    /// One expansion module of the controller: its board name and its address on the bus.
    /// </summary>
    public class ExioInfo
    {
        public string ExioName;
        public int SlaveAddr;
    }
}
