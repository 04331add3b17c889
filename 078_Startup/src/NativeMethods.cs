/*
 * Declares Win32 entry points for the startup code: installing a process-wide unhandled-exception
 * filter, reading the calling thread's ID, writing minidump files, reading INI values, querying
 * the machine's domain or workgroup join status, and keeping the system or display awake.
 * MiniDumpWriteDump has two overloads so callers can pass either a filled
 * MiniDumpExceptionInformation by reference or IntPtr.Zero when there is no exception context.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

namespace Startup
{
    /// <summary>
    /// Signature handed to SetUnhandledExceptionFilter; the ref parameter is marshaled as a
    /// pointer, and the caller must hold a reference to the delegate instance while the filter is
    /// installed, because the native function pointer does not keep it alive.
    /// </summary>
    delegate int CallBack(ref long a);

    static class NativeMethods
    {
        /// <summary>
        /// Names are given without an extension; the Windows loader appends ".dll" when resolving
        /// them.
        /// </summary>
        private const string dll_kernal32 = "kernel32";
        private const string dll_dbghelp = "dbghelp";

        /// <summary>异常过滤器</summary>
        [DllImport(dll_kernal32)]
        internal static extern IntPtr SetUnhandledExceptionFilter(CallBack cb);

        /// <summary>获取本线程ID</summary>
        [DllImport(dll_kernal32)]
        internal static extern UInt32 GetCurrentThreadId();

        /// <summary>异常处理完毕输出DMP文件</summary>
        [DllImport(dll_dbghelp, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType, ref MiniDumpExceptionInformation expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>异常处理完毕输出DMP文件</summary>
        [DllImport(dll_dbghelp, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType, IntPtr expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Copies at most size characters into retVal and returns how many were copied, so the
        /// StringBuilder's capacity must be at least size; def is returned when the key is absent.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        internal static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Returns 0 on success; the domain buffer is allocated by the system and must be released
        /// with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int NetGetJoinInformation(string server, out IntPtr domain, out NetJoinStatus status);

        /// <summary>
        /// Returns the previous execution state, or 0 if the call failed.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern uint SetThreadExecutionState(ExecutionFlag flags);
		
        /// <summary>
        /// Values are OR-ed together, e.g. Continus | Display keeps the screen on until another
        /// call passes Continus without Display.
        /// </summary>
        [FlagsAttribute]
        internal enum ExecutionFlag : uint
        {
            System = 0x00000001,
            Display = 0x00000002,
            /// <summary>
            /// Without this bit the call only resets the idle timer once instead of holding the
            /// state.
            /// </summary>
            Continus = 0x80000000,
        }

        /// <summary>
        /// Field order and sizes must match the native MINIDUMP_EXCEPTION_INFORMATION, which
        /// MiniDumpWriteDump reads directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)] // Pack=4 is important! So it works also for x64!
        public struct MiniDumpExceptionInformation
        {
            public UInt32 ThreadId;
            public IntPtr ExceptionPointers;

            /// <summary>
            /// Marshals as a 4-byte Win32 BOOL rather than a 1-byte value.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }
    }

    /// <summary>
    /// Implicit numbering 0 to 3 must stay in this order to match the native join-status values
    /// written by NetGetJoinInformation.
    /// </summary>
    internal enum NetJoinStatus
    {
        NetSetupUnknownStatus = 0,
        NetSetupUnjoined,
        NetSetupWorkgroupName,
        NetSetupDomainName
    }
}
