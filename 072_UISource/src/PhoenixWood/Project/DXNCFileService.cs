/*
 * Wraps a native dxnc.dll that takes an NC file path or an in-memory byte buffer, together with
 * MAC address, version and extra strings, and returns an output pointer and size. An integer
 * status code comes back with it, and the DX_* constants and GetErrorMessage interpret that code.
 * StringToUtf8HGlobal builds the null-terminated UTF-8 path pointer that ReadDXNCFile expects.
 * PreviewUtf8 reads the start of a returned output block as text. FreeDXNC is the native entry
 * point that takes such an output pointer.
 */
using Obledex.Phoenix.Localization;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace PhoenixWood.Project
{
    internal class DXNCFileService
    {
        /// <summary>
        /// The path is passed as a raw IntPtr, so the caller builds the native string itself, for
        /// example with StringToUtf8HGlobal. The other strings are marshalled as LPStr.
        /// </summary>
        [DllImport("dxnc.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReadDXNCFile", CharSet = CharSet.Unicode)]
        public static extern int ReadDXNCFile(
          IntPtr nc_file_path, //非托管中用IntPtr,托管中用string
          [MarshalAs(UnmanagedType.LPStr)] string mac_address,
          [MarshalAs(UnmanagedType.LPStr)] string version,
          [MarshalAs(UnmanagedType.LPStr)] string extra,
          out IntPtr out_data, //和C++返回的数据类型是一样的所以选用IntPtr
          out int out_size);
        /// <summary>
        /// Same inputs as ReadDXNCFile, except that the content comes from a managed byte array
        /// with an explicit size instead of a path. The array is marshalled as a pointer to its
        /// first element.
        /// </summary>
        [DllImport("dxnc.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReadDXNCData")]
        public static extern int ReadDXNCData(
          byte[] content,
          int content_size,
          [MarshalAs(UnmanagedType.LPStr)]
          string mac_address,
          [MarshalAs(UnmanagedType.LPStr)]
          string version,
          [MarshalAs(UnmanagedType.LPStr)]
          string extra,
          out IntPtr out_data,
          out int out_size);
        [DllImport("dxnc.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeDXNC")]
        public static extern void FreeDXNC(IntPtr content);
        /// <summary>
        /// Kept private; callers use GetErrorMessage, which also handles a null result.
        /// </summary>
        [DllImport("dxnc.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetErrMessage")]
        private static extern IntPtr GetErrMessage(int code);

        //*****************用于查看已经解密的NC数据头部**************
        private static string PreviewUtf8(IntPtr ptr, int totalSize, int maxBytes = 512)
        {
            // A null pointer or a size of zero or less yields null. Otherwise at most maxBytes are
            // copied: a 2000-byte block with the default gives a 512-byte preview. The cut can
            // split a multi-byte UTF-8 character, which then decodes as a replacement character.
            if (ptr == IntPtr.Zero || totalSize <= 0) return null;

            int n = Math.Min(totalSize, maxBytes);
            var buf = new byte[n];
            Marshal.Copy(ptr, buf, 0, n);

            // 尝试按 UTF-8 显示
            return Encoding.UTF8.GetString(buf);
        }
        private const string DLL_NAME = "dxnc.dll";

        /// <summary>
        /// The status codes fall into numeric ranges: 0 is success, 1–3 are general failures, 10–12
        /// concern file access, 20–28 header and content handling, and 40–49 parsing and runtime
        /// checks.
        /// </summary>
        public const int DX_NO_ERROR = 0;

        public const int DX_PARAM_INVALID = 1;

        public const int DX_BAD_ALLOC = 2;

        public const int DX_UNKNOWN_ERROR = 3;

        public const int DX_FILE_OPEN_ERROR = 10;

        public const int DX_FILE_READ_ERROR = 11;

        public const int DX_FILE_TOO_SMALL = 12;

        public const int DX_HEADER_INVALID = 20;

        public const int DX_META_SIZE_INVALID = 21;

        public const int DX_META_ALLOC_ERROR = 22;

        public const int DX_META_READ_ERROR = 23;

        public const int DX_META_DECRYPT_ERROR = 24;

        public const int DX_NC_SIZE_INVALID = 25;

        public const int DX_NC_ALLOC_ERROR = 26;

        public const int DX_NC_DECRYPT_ERROR = 27;

        public const int DX_DECRYPT_EMPTY = 28;

        public const int DX_PARSE_ERROR = 40;

        public const int DX_PARSE_ALLOC_ERROR = 41;

        public const int DX_MAC_ERROR = 42;

        public const int DX_EXCEED_TIMES = 43;

        public const int DX_TIME_ERROR = 44;

        public const int DX_EXPIRE_TIME = 45;

        public const int DX_CACHE_ERROR = 46;

        public const int DX_FILE_TIME_ERROR = 47;

        public const int DX_CONFIG_READ_ERROR = 48;

        public const int DX_CONFIG_WRITE_ERROR = 49;

        public static string GetErrorMessage(int code)
        {
            // The native message pointer is read as an ANSI string and is not released here.
            IntPtr intPtr = GetErrMessage(code);
            string result;
            if (intPtr == IntPtr.Zero)
            {
                // A null message pointer falls back to a localized "unknown error" text.
                result = Localizer.LS("MonitoringDiagnosis.Unknown", "未知错误!");
            }
            else
            {
                result = Marshal.PtrToStringAnsi(intPtr);
            }
            return result;
        }
        public static unsafe IntPtr StringToUtf8HGlobal(string s)
        {
            // A null input gives IntPtr.Zero, so callers must handle the zero pointer.
            if (s == null) return IntPtr.Zero;

            // 计算 UTF-8 字节长度
            int byteCount = Encoding.UTF8.GetByteCount(s);

            // 申请非托管内存 + 1 个终止符
            IntPtr p = Marshal.AllocHGlobal(byteCount + 1);

            // 写入 UTF-8 字节
            byte* bytes = (byte*)p.ToPointer();
            // Pinning the string keeps the char pointer valid while GetBytes reads from it.
            fixed (char* chars = s)
            {
                int written = Encoding.UTF8.GetBytes(chars, s.Length, bytes, byteCount);
                bytes[written] = 0; // C 风格以 0 结尾
            }

            return p;
        }
    }
}
