/*
 * Simulates one EXIO board's side of a framed byte protocol. It answers a config request with its
 * base info, applies output-map packages to a 224-bit output image, and builds input-map packages
 * from a 224-bit input image. Every frame it builds starts with 0xC0, then the total frame length
 * in one byte, then a 16-bit command code, then the payload from offset 4. Callers share the
 * decoded OutPorts and the InPorts they fill in, and InPortsLength must be set before
 * Transmit_UCMD_EXIO_INMAP sends anything.
 */
using System;
using System.Linq;
using System.Text;

namespace Simulator
{
    public class ETH
    {
        /// <summary>
        /// Output and input map payloads are 28 bytes each, and 28 × 8 = 224 matches the lengths of
        /// InPorts and OutPorts.
        /// </summary>
        const int MAXOUTMAPDATALENGTH = 28;
        const int MAXINMAPDATALENGTH = 28;

        /// <summary>
        /// Number of input bytes packed into each input-map frame; while it is zero,
        /// Transmit_UCMD_EXIO_INMAP returns an empty array.
        /// </summary>
        public int InPortsLength;
        public EXIO_BASE_INFO m_EXIOBaseInfo;
        public EXIO_OUTMAP m_EXIOOutMap;
        public EXIO_INMAP m_EXIOInMap;
        public bool[] InPorts = new bool[224];
        public bool[] OutPorts = new bool[224];
        /// <summary>
        /// Holds the last input-map frame returned, so a new frame can be compared byte by byte and
        /// an unchanged one is not sent again.
        /// </summary>
        public byte[] LastInMapPackage = new byte[255];
        
        protected string m_strInMap = "..\0";
        protected string m_strOutMap = "..\0";
        public ETH()
        {
           m_strInMap = "............................\0";
           m_strOutMap = "............................\0";
           m_EXIOBaseInfo.nAddr = 0xF1;
           m_EXIOBaseInfo.nType = 1;
           m_EXIOBaseInfo.nConnectFlag = 1;
           m_EXIOBaseInfo.nTpdoLen = 240;
           m_EXIOBaseInfo.nRpdoLen = 240;

           m_EXIOInMap.nType = 1;
           m_EXIOOutMap.nType = 1;
           // Both maps go by the board's own address, the one its config package reports.
           m_EXIOInMap.nAddr = m_EXIOBaseInfo.nAddr;
           m_EXIOOutMap.nAddr = m_EXIOBaseInfo.nAddr;
           m_EXIOOutMap.data = new byte[MAXOUTMAPDATALENGTH];
          m_EXIOInMap.data = new byte[MAXINMAPDATALENGTH];
        }

        

        public unsafe byte[] OnReceive_DCMD_EXIO_CONFIG()
        {
            // The frame is the 4-byte header, the raw bytes of EXIO_BASE_INFO, and one more byte
            // that stays zero; for example, a 12-byte struct gives a 17-byte frame.
            byte[] buff = new byte[sizeof(EXIO_BASE_INFO) + 3 + 2];
            fixed (byte* m = buff)
            {
                fixed (EXIO_BASE_INFO* i = &m_EXIOBaseInfo)
                {
                    *m = 0xC0;                       // 0xC0
                    m[1] = (byte)buff.Length;
                    *(Int16*)(m + 2) = 257;     // DCMD_EXIO_CONFIG

                    // Copies the struct's bytes as they lie in memory, so the field order, padding
                    // and byte order of EXIO_BASE_INFO define the wire layout.
                    byte* p = (byte*)(i);
                    for (int k = 0; k < sizeof(EXIO_BASE_INFO); k++)
                    {
                        m[k + 4] = p[k];
                    }
                }
            }

            return buff;
        }
        /// <summary>
        /// Expects [4] board address, [5] type, [6] byte offset into the 28-byte output map, [7]
        /// byte count, and data from [8]. It rejects, without changing state, a null or short
        /// package, another address, or a range that overruns either buffer; offset 20 with size 10
        /// fails because 30 &gt; 28.
        /// </summary>
        public bool OnReceive_DCMD_EXIO_OUTMAP(byte[] Package_)
        {
            if (Package_ == null || Package_.Length < 8)
            {
                return false;
            }
            if (m_EXIOOutMap.nAddr != Package_[4])
            {
                return false;
            }
            int mapOffset = Package_[6];
            int mapSize = Package_[7];
            if (mapOffset + mapSize > this.m_EXIOOutMap.data.Length || 8 + mapSize > Package_.Length)
            {
                return false;
            }
            this.m_EXIOOutMap.nType = Package_[5];
            this.m_EXIOOutMap.offset= Package_[6];
            this.m_EXIOOutMap.size = Package_[7];
            Buffer.BlockCopy(Package_, 8, this.m_EXIOOutMap.data, this.m_EXIOOutMap.offset, this.m_EXIOOutMap.size);
            // Rebuilds all 224 output ports from the whole map, not just the bytes written, least
            // significant bit first: data[1] = 0x05 sets OutPorts[8] and OutPorts[10].
            for (int i = 0; i < MAXOUTMAPDATALENGTH; i++)
            {
                var v = this.m_EXIOOutMap.data[i];
                for (int j = 0; j < 8; j++)
                {
                    this.OutPorts[i * 8 + j] = ((v >> j) & 0x1) != 0;
                }
            }
            return true;
        }
        public unsafe byte[] Transmit_UCMD_EXIO_INMAP()
        {
            if (InPortsLength != 0)
            {
                // Frame length is 8 header bytes, InPortsLength data bytes and one trailing zero;
                // 28 input bytes give 37, and 2 give 11.
                byte[] buff = new byte[InPortsLength + 5+4];
                fixed (byte* m = buff)
                {
                    *m = 0xC0;                       // 0xC0
                    m[1] = (byte)buff.Length;
                    *(Int16*)(m + 2) = 258;       // UCMD_EXIO_INMAP

                    // 构造 .MapInfo 段
                    m[4] = this.m_EXIOInMap.nAddr;//addr
                    m[5] = 1;//type

                    m[6] = 0;//port offset
                    m[7] = (byte)InPortsLength;//port number

                    byte* p = &m[8];
                    // Packs ports least significant bit first, so InPorts[9] sets bit 1 of data
                    // byte 1. The new array starts zeroed, so only set bits need writing.
                    for (int i = 0; i < InPortsLength*8; i++)
                    {
                        if (this.InPorts[i])
                        {
                            p[i / 8] |= (byte)(1<<(i%8));
                        }
                    }
                }
                // Returns the frame and stores it only if some byte differs from the last one
                // sent; an identical frame yields an empty array so callers can skip sending.
                if (LastInMapPackage.Length != 0)
                {
                    for (int i = 0; i < buff[1]; i++)
                    {
                        if (LastInMapPackage[i] != buff[i])
                        {
                            Buffer.BlockCopy(buff, 0, LastInMapPackage, 0, buff[1]);
                            return buff;
                        }
                    }
                }
                return new byte[0];
            }
            return new byte[0];
        }
        

        protected void PrintPackage(byte[] package)
        {
            
        }

        /// <summary>
        /// Reads the length from byte 1, as in the frames built above, and prints that many bytes
        /// as two-digit hex after a "Package:" line.
        /// </summary>
        public string Package2Str(byte[] package)
        {
            StringBuilder sb = new StringBuilder(package[1] * 2);
            sb.AppendLine("Package:");
            for (int j = 0; j < package[1]; j++)
            {
                sb.Append(package[j].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
