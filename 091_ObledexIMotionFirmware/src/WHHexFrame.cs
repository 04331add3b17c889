using System;
using System.Linq;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// HEX固件的数据帧：帧头(1) + ID(1) + 地址(4，低字节在前) + 数据段 + 保留(1) + 格式(1)
    /// </summary>
    internal class WHHexFrame : BaseFrame
    {
        public byte Header { get; private set; }

        public byte Id { get; private set; }

        public uint Address { get; private set; }

        public byte Reserve { get; private set; }

        public byte Format { get; private set; }

        /// <summary>
        /// 从帧的字节序列解析一个数据帧，数据段为帧长度-0x08
        /// </summary>
        public WHHexFrame(byte[] frameBytes)
        {
            Header = frameBytes[0];
            Id = frameBytes[1];
            // Bytes 2 to 5; BitConverter uses the machine's byte order, which matches the
            // low-byte-first layout only on little-endian machines.
            Address = BitConverter.ToUInt32(frameBytes, 2);
            // Everything between the 6-byte head and the 2-byte tail: a 12-byte frame has 4 data
            // bytes. The layout needs at least 8 bytes.
            Data = frameBytes.Skip(6).Take(frameBytes.Length - 8).ToArray();
            Reserve = frameBytes[frameBytes.Length - 2];
            Format = frameBytes[frameBytes.Length - 1];
        }

        public WHHexFrame(byte header, byte id, uint address, byte[] data, byte reserve, byte format)
        {
            Header = header;
            Id = id;
            Address = address;
            Data = data;
            Reserve = reserve;
            Format = format;
        }

        /// <summary>
        /// 帧的全部字节
        /// </summary>
        public byte[] ToBytes()
        {
            // Inverse of the parsing constructor; the result is Data.Length + 8 bytes long.
            return new[] { Header, Id }.Concat(BitConverter.GetBytes(Address)).Concat(Data).Concat(new[] { Reserve, Format }).ToArray();
        }

        public override string ToContentString()
        {
            return string.Concat(ToBytes().Select(p => p.ToString("X2")));
        }
    }
}
