/*
 * Holds a flat binary image with a start address and converts between it and the address-keyed
 * block dictionary used by the other file types. Building from that dictionary joins the blocks in
 * enumeration order and fills the gaps between them with 0xFF. GetUniversalData turns the image
 * back into a single block at Address.
 */
using System.Collections.Generic;
using System.Linq;
using UniversalData = System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<byte>>;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// Bin文件结构
    /// </summary>
    internal class BinFile : BaseFile
    {
        #region 成员

        /// <summary>
        /// 存储地址
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// 存储的数据
        /// </summary>
        public byte[] Data { get; set; }

        #endregion

        #region 构造

        /// <summary>
        /// 构造Bin文件
        /// </summary>
        /// <param name="address">存储地址</param>
        public BinFile(uint address)
        {
            this.Address = address;
        }

        /// <summary>
        /// 构造Bin文件
        /// </summary>
        /// <param name="address">存储地址</param>
        /// <param name="data">存储的数据</param>
        public BinFile(uint address, byte[] data) : this(address)
        {
            this.Data = data;
        }
        
        /// <summary>
        /// 构造Bin文件
        /// </summary>
        /// <param name="address">存储地址</param>
        /// <param name="universalData">通用数据</param>
        public BinFile(uint address, UniversalData universalData) : this(address)
        {
            // Blocks are appended in dictionary enumeration order, and addr tracks the end of the
            // last one. Example: address 0 with blocks at 0x100 (4 bytes) and 0x108 (2 bytes) adds
            // no padding before the first block, because addr is 0. It then adds 4 bytes of 0xFF,
            // for 10 bytes in all.
            List<byte> data = new List<byte>();
            uint addr = address;
            foreach(var pair in universalData)
            {
                uint offset = pair.Key - addr;
                if (addr != 0x00 && offset > 0)
                    data.AddRange(Enumerable.Repeat((byte)0xFF, (int)offset));
                addr = (uint)(pair.Key + pair.Value.Count);
                data.AddRange(pair.Value);
            }
            this.Data = data.ToArray();
        }

        #endregion

        /// <summary>
        /// 将Bin文件的数据转为通用结构
        /// </summary>
        /// <returns>通用数据结构</returns>
        public override UniversalData GetUniversalData()
        {
            // Data must be set; the result holds one entry keyed by Address.
            return new UniversalData
            {
                { this.Address, this.Data.ToList() }
            };
        }

        /// <summary>
        /// 将Bin文件的数据转为字节序列
        /// </summary>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public override byte[] ToByteData(System.Text.Encoding encoding)
        {
            // The encoding is unused; the returned array is a fresh copy of Data.
            return this.Data.ToArray();
        }
    }
}
