/*
 * Declares a subset of the same Win32 bindings in the Startup.PInvoke namespace: the
 * unhandled-exception filter, the current thread ID and both MiniDumpWriteDump overloads, together
 * with the exception-information struct the dump call reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Startup.PInvoke
{
    /// <summary>
    /// Filter signature; keep the delegate instance referenced while installed, because the native
    /// pointer does not root it.
    /// </summary>
    delegate int CallBack(ref long a);

    /// <summary>
    /// 非托管方法类
    /// </summary>
    static class NativeMethods
    {
        private const string dll_kernal32 = "kernel32";
        private const string dll_dbghelp = "dbghelp";

        /// <summary>异常过滤器</summary>
        [DllImport("kernel32")]
        internal static extern IntPtr SetUnhandledExceptionFilter(CallBack cb);

        /// <summary>获取本线程ID</summary>
        [DllImport("kernel32")]
        internal static extern UInt32 GetCurrentThreadId();

        /// <summary>异常处理完毕输出DMP文件</summary>
        [DllImport("dbghelp", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType, ref MiniDumpExceptionInformation expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>异常处理完毕输出DMP文件</summary>
        [DllImport("dbghelp", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType, IntPtr expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Layout mirrors the native exception-information struct; ExceptionPointers holds the
        /// native exception-pointers address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)] // Pack=4 is important! So it works also for x64!
        public struct MiniDumpExceptionInformation
        {
            public UInt32 ThreadId;
            public IntPtr ExceptionPointers;
            /// <summary>
            /// Four-byte Win32 BOOL, so the native struct's size stays as expected.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }
    }
}
