/*
 * Converts drive firmware images into flat binary data. WHHexFiles first reads the input bytes as
 * one ASCII-hex image and, if that fails, as a container of named, length-prefixed images. Each
 * image is split into a 16-byte erase frame and fixed-length data frames. WHHexFile can also be
 * built from address-keyed blocks and a WHFirmwareConfig and written back out as frames. In the
 * other direction, its data frames are merged into contiguous blocks, which BinFile flattens with
 * 0xFF gap fill. The stream-based Transfer accepts exactly one image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UniversalData = System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<byte>>;

namespace Obledex.IMotion.Firmware
{
    /// <summary>
    /// 文件后缀名的类型
    /// </summary>
    internal enum ExtensionType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 标准的Hex文件，字符串格式
        /// </summary>
        Hex,
        /// <summary>
        /// 二进制Bin文件
        /// </summary>
        Bin,
        /// <summary>
        /// 驱动器用于升级固件的格式，一个包含多个hexdata
        /// </summary>
        Sfc,
        WHHex
    };

    public class Hex2Bin
    {
        public enum ErrorCode
        {
            /// <summary>
            /// Returned after the single image has been written to the output stream.
            /// </summary>
            Ok,
            /// <summary>
            /// No image could be parsed, so nothing is written.
            /// </summary>
            NotExistBin,
            /// <summary>
            /// More than one image was parsed, so nothing is written.
            /// </summary>
            MultBin
        }

        /// <summary>
        /// 将HEX文本文件转换为二进制byte数据
        /// </summary>
        /// <param name="filepath">HEX文件名的绝对路径</param>
        /// <returns>存在多个二进制数据时返回多个byte[]的集合</returns>
        static System.Collections.Generic.List<byte[]> Transfer(string filepath)
        {
            // Unlike the stream overload, every parsed image becomes its own entry, and an input
            // with no images yields an empty list rather than an error.
            System.Collections.Generic.List<byte[]> binarys = new System.Collections.Generic.List<byte[]>();

            var files = new WHHexFiles(System.IO.File.ReadAllBytes(filepath));
            var bins = files.Files;
            for (int i = 0; bins != null && i < bins.Count; ++i)
            {
                // A start address of 0 means the gap before the first block is not filled, so each
                // binary begins at its lowest address.
                var binFiletmp = new BinFile(0x00, bins[i].GetUniversalData());
                byte[] tmp = binFiletmp.Data;
                binarys.Add(tmp);
            }
            return binarys;
        }

        public static ErrorCode Transfer(System.IO.Stream hexFileReadStream, System.IO.Stream binFileWriteStream)
        {
            System.Collections.Generic.List<byte[]> binarys = new List<byte[]>();
            var files = new WHHexFiles(ReadAllByte(hexFileReadStream));
            var binFiles = files.Files;
            if (binFiles.Count == 0)
                return ErrorCode.NotExistBin;
            if (binFiles.Count > 1)
                return ErrorCode.MultBin;

            var binFiletmp = new BinFile(0x00, binFiles[0].GetUniversalData());
            byte[] binData = binFiletmp.Data;
            binFileWriteStream.Write(binData, 0, binData.Length);

            return ErrorCode.Ok;
        }

        /// <summary>
        /// 读取所有流数据
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static byte[] ReadAllByte(System.IO.Stream s)
        {
            using (System.IO.MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

    }


    /// <summary>
    /// 新固件结构
    /// </summary>
    internal  class WHHexFiles
    {
        public List<WHHexFile> Files { get; private set; } = new List<WHHexFile>();

        /// <summary>
        /// Input that parses as a single image is never tried as a container. If both parses fail,
        /// Files stays empty.
        /// </summary>
        public WHHexFiles(byte[] bindata)
        {
            WHHexFile file;
            if (SingleParse(bindata, out file))
            {
                Files.Add(file);
                return ;
            }
            List<WHHexFile> files;
            if (MultipleParse(bindata, out files))
            {
                Files.AddRange(files);
            }
        }
   
        private bool SingleParse(byte[] bindata, out WHHexFile file)
        {
            try
            {
                file = null;
                //bindata的内容为ascii码对应的回车换行字符串，转为byte类型需反向解析
                byte[] tmp = new byte[bindata.Length / 2];
                // Each pair of ASCII hex characters becomes one byte, e.g. "A5" becomes 0xA5. A
                // trailing odd character is dropped, and any non-hex character (or an empty input
                // at tmp[0]) throws, which the catch turns into false.
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = Convert.ToByte(Encoding.ASCII.GetString(bindata, i * 2, 2), 16);
                }

                byte frameHeader = tmp[0];
                int frameLength = 0;

                //计算帧长度
                for (int index = 0, nextIndex = 1; nextIndex < tmp.Length - 1; nextIndex++)
                {
                    // Each time the pair of bytes at index appears again, the distance becomes a
                    // candidate frame length and index moves there. Example: a 16-byte erase frame
                    // followed by three 24-byte frames that share those two leading bytes matches
                    // at 16, 40 and 64, giving distances 16, 24 and 24, so frameLength is 24.
                    if (tmp[index] == tmp[nextIndex] && tmp[index + 1] == tmp[nextIndex + 1])
                    {
                        frameLength = Math.Max(frameLength, nextIndex - index);
                        index = nextIndex;
                    }
                }

                // The image must be a 16-byte erase frame plus whole frames. In the example, (88 -
                // 16) % 24 is 0, so it passes. A length under 16, including 0 when no repeat was
                // found, rejects it.
                if (frameLength < 16 || (tmp.Length - 16) % frameLength != 0)
                    return false;

   
                file = new WHHexFile(frameHeader, frameLength, tmp);

                return true;
            }
            catch (Exception ex)
            {
                file = null;
                return false;
            }
        }

        private bool MultipleParse(byte[] bindata, out List<WHHexFile> files)
        {
            try
            {
                // Container layout, repeated to the end: a BinaryReader length-prefixed name
                // string, a UInt32 byte count, then that many bytes holding one ASCII-hex image.
                files = new List<WHHexFile>();
                using (var stream = new MemoryStream(bindata))
                {
                    using (var reader = new BinaryReader(stream))
                    {
                        while (reader.BaseStream.Position < reader.BaseStream.Length)
                        {
                            //获得名称，效验是否使用此配置
                            string name = reader.ReadString().ToUpper().TrimStart('/');

                            //获得数据长度，然后获取数据
                            uint dataLength = reader.ReadUInt32();
                            // A count larger than what remains ends the scan but keeps the entries
                            // already collected.
                            if (dataLength > reader.BaseStream.Length - reader.BaseStream.Position)
                                break;
                            var tmpdata = new byte[dataLength];
                            reader.Read(tmpdata, 0, tmpdata.Length);

                            WHHexFile file;
                            // Entries that fail SingleParse are skipped without ending the scan.
                            // Only the entries that parse keep their name, upper-cased with
                            // leading slashes removed.
                            if (SingleParse(tmpdata, out file))
                            {
                                file.Name = name;
                                files.Add(file);
                            }
                        }
                    }
                }

                // A truncated name or count throws and discards everything. Finding no parsable
                // entry returns false with an empty list.
                return files.Count > 0;
            }
            catch (Exception ex)
            {
                files = null;
                return false;
            }
        }
    }

    /// <summary>
    /// C#中HexFile类
    /// </summary>
    internal class WHHexFile : BaseFile
    {
        public string Name { get; set; }

        /// <summary>
        /// 数据帧头
        /// </summary>
        public byte FrameHeader { get; }

        /// <summary>
        /// 数据帧长度，数据段为FrameLength-0x08。固定值，产生固件时应保证每一个数据帧的长度都为该值。
        /// </summary>
        public int FrameLength { get; set; }

        /// <summary>
        /// 数据包长度，PacketLength = max(FrameLength, 192)。
        /// </summary>
        public int PacketLength { get; set; }

        /// <summary>
        /// 擦除帧
        /// </summary>
        public WHHexFrame EraseFrame { get; set; }

        /// <summary>
        /// 数据帧集合
        /// </summary>
        public List<WHHexFrame> DataFrames { get; } = new List<WHHexFrame>();

        /// <summary>
        /// 从HEX固件数据序列构建一个WHHexFile对象
        /// </summary>
        /// <param name="frameheader">从HEX固件数据序列中解析出来的数据帧头。</param>
        /// <param name="framelength">从HEX固件数据序列中解析出来的数据帧长度，数据段为FrameLength-0x08。</param>
        /// <param name="hexdata">从HEX固件数据序列中解析出来的数据帧集合。</param>
        public WHHexFile(byte frameheader, int framelength, byte[] hexdata)
        {
            // Follows SingleParse's layout: the first 16 bytes form the erase frame, and the rest
            // is cut into framelength chunks. A short final chunk stays zero-padded.
            FrameHeader = frameheader;
            FrameLength = framelength;
            //保证其一帧的大小大于等于192。
            PacketLength = Math.Max(192, FrameLength);
            using (var stream = new MemoryStream(hexdata))
            {
                //Get EraseFrame.
                var data = new byte[16];
                stream.Read(data, 0, data.Length);
                EraseFrame = new WHHexFrame(data);

                //Get DataFrames.
                while (stream.Position < stream.Length)
                {
                    data = new byte[framelength];
                    stream.Read(data, 0, data.Length);
                    DataFrames.Add(new WHHexFrame(data));
                }
            }
        }

        /// <summary>
        /// 从通用数据结构和配置参数构建一个WHHexFile对象
        /// </summary>
        /// <param name="universalData">待编程固件数据。</param>
        /// <param name="config">驱动器固件产生配置参数。</param>
        public WHHexFile(UniversalData universalData, WHFirmwareConfig config)
        {
            //若配置的擦除地址非0xFFFFFFFF，则根据固件开始地址重新计算擦除地址
            long erAd = 0;
            // When an erase address is configured, every block is shifted by the same distance so
            // the first key lands there. Example: an erase address of 0x08004000 with a first key
            // of 0x08000000 gives erAd 0x4000. A value of uint.MaxValue disables the shift.
            if (config.EraseAddress != uint.MaxValue)
                erAd = (long)config.EraseAddress - universalData.Keys.FirstOrDefault();

            //Prepare EraseFrame.
            var lengthData = new byte[0x08];
            // The erase frame's 8-byte payload carries EraseSectors little-endian in its first two
            // bytes; the other six bytes stay zero.
            lengthData[0] = (byte)config.EraseSectors;
            lengthData[1] = (byte)((config.EraseSectors) >> 0x08);

            FrameLength = 0x08 + config.DataLength;
            //保证其一帧的大小大于等于192。
            PacketLength = Math.Max(192, FrameLength);
            EraseFrame = new WHHexFrame(config.Header, config.Id, config.EraseAddress, lengthData, config.Reserve, config.EraseFormat);

            //Prepare DataFrames.
            foreach (var keyValue in universalData)
            {
                uint tmpAddress = (uint)(keyValue.Key + erAd);
                using (var stream = new MemoryStream(keyValue.Value.ToArray()))
                {
                    while (stream.Position < stream.Length)
                    {
                        // Each block is cut into DataLength-byte frames, with a shorter last
                        // frame. Example: DataLength 8 and 20 bytes at 0x1000 give frames at
                        // 0x1000, 0x1008 and 0x1010 of 8, 8 and 4 bytes.
                        var data = new byte[Math.Min(config.DataLength, stream.Length - stream.Position)];
                        stream.Read(data, 0, data.Length);
                        DataFrames.Add(new WHHexFrame(config.Header, config.Id, tmpAddress, data, config.Reserve, config.DataFormat));
                        tmpAddress += (ushort)data.Length;
                    }
                }
            }
        }

        /// <summary>
        /// 获取通用数据结构
        /// </summary>
        /// <returns><see cref="UniversalData"/>类型的通用数据结构</returns>
        public override UniversalData GetUniversalData()
        {
            // Frames sorted by address join the current run while each starts exactly where the
            // previous one ended; any gap or overlap opens a new entry. Example: 8-byte frames at
            // 0x1000, 0x1008 and 0x2000 give {0x1000: 16 bytes, 0x2000: 8 bytes}. The seed entry
            // at 0 survives only if a frame starts at 0. A non-contiguous frame at an address
            // already used makes Add throw.
            uint address = 0x00;
            int index = 0;

            var datas = new Dictionary<uint, List<byte>>
            {
                {address, new List<byte>() }
            };

            foreach (var frame in DataFrames.OrderBy(p => p.Address))
            {
                if (address + index != frame.Address)
                {
                    datas.Add(address = frame.Address, new List<byte>());
                    index = 0x00;
                }

                datas[address].AddRange(frame.Data);
                index += frame.Data.Length;
            }

            return datas.Where(p => p.Value.Count > 0).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// 转换为HEX固件格式。
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteData()
        {
            return this.ToByteData(Encoding.UTF8);
        }

        /// <summary>
        /// 将数据转换为字节序列
        /// </summary>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public override byte[] ToByteData(Encoding encoding)
        {
            // Frames whose data is empty or all 0xFF are dropped. The rest are ordered highest
            // address first, and the erase frame always leads the output.
            var firmwares = DataFrames.OrderByDescending(p => p.Address).Where(p => p.Data.Any(q => q != 0xFF)).ToList();
            firmwares.Insert(0, EraseFrame);
            return encoding.GetBytes(string.Join(string.Empty, firmwares.Select(p => p.ToContentString())));
        }
    }


}
