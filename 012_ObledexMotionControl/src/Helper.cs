/*
 * Converts between .NET strings and zero-terminated UTF-8 byte strings for native structures, and
 * builds driver I/O control codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.IO.Compression;
using Obledex.Phoenix.Framework;

namespace Obledex.MotionControl
{
    /// <summary>
    /// 类 <see cref="Helper"/> 实现一些帮助器方法。
    /// </summary>
    class Helper
    {
        /// <summary>
        /// Returns the byte count without the terminator. Throws ArgumentException when the UTF-8
        /// bytes plus the terminator do not fit: "abc" needs 4 bytes, so a buffer of length 3
        /// fails.
        /// </summary>
        internal static unsafe int StringToAsciiz(string source, sbyte* destination, int destBufferLength)
        {
            byte[] stringBytes = Encoding.UTF8.GetBytes(source);

            if (stringBytes.Length >= destBufferLength)
                throw new ArgumentException();

            fixed (byte* p = stringBytes)
            {
                for (int i = 0; i != stringBytes.Length; i++)
                    destination[i] = (sbyte)p[i];

                destination[stringBytes.Length] = 0;
            }

            return stringBytes.Length;
        }

        /// <summary>
        /// Collects bytes up to the first zero and returns how many came before it. The memory must
        /// contain a zero byte.
        /// </summary>
        internal static unsafe int AsciizToString(sbyte* source, ref string destination)
        {
            List<byte> bytes = new List<byte>();

            int count = 0;
            byte value = (byte)source[0];

            while (value != 0)
            {
                bytes.Add(value);

                count++;
                value = (byte)source[count];
            }

            destination = Encoding.UTF8.GetString(bytes.ToArray());

            return bytes.Count;
        }

        /// <summary>
        /// Takes the length as given instead of scanning for a terminator.
        /// </summary>
        internal static unsafe string AsciizToString(sbyte* sourceByte, int size)
        {
            return new string(sourceByte, 0, size);
        }
        

        /// <summary>
        /// Uses the same scan as the pointer overload. An array with no zero byte throws
        /// IndexOutOfRangeException when the scan reaches its end.
        /// </summary>
        internal static unsafe int AsciizToString(sbyte[] source, ref string destination)
        {
            List<byte> bytes = new List<byte>();

            int count = 0;
            byte value = (byte)source[0];

            while (value != 0)
            {
                bytes.Add(value);

                count++;
                value = (byte)source[count];
            }

            destination = Encoding.UTF8.GetString(bytes.ToArray());

            return bytes.Count;
        }

        internal static unsafe sbyte[] StringToAsciiz(string source)
        {
            List<sbyte> buffer = new List<sbyte>();

            byte[] stringBytes = Encoding.UTF8.GetBytes(source);

            fixed (byte* p = stringBytes)
            {
                for (int i = 0; i != stringBytes.Length; i++)
                    buffer.Add((sbyte)p[i]);
            }
            buffer.Add(0);

            return buffer.ToArray();
        }

        /// <summary>
        /// Packs the fields the way the Windows CTL_CODE macro does: device type from bit 16,
        /// access value 3 at bit 14, the function id from bit 2, and buffered method 0. Example: id
        /// 1 gives 0x220000 | 0xC000 | 0x4 = 0x22C004.
        /// </summary>
        internal static unsafe uint MakeControlCode(int id)
        {
            const int DFS_CONTROL_CODE = 0x3;
            const int DFS_FILE_DEVICE_UNKNOWN = 0x00000022;
            const int DFS_METHOD_BUFFERED = 0x00;
            return ((uint)DFS_FILE_DEVICE_UNKNOWN << 16) | ((uint)DFS_CONTROL_CODE << 14) | (uint)(id << 2) | DFS_METHOD_BUFFERED;
        }
    }
}
