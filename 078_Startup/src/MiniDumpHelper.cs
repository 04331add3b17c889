using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Startup
{
    /// <summary>
    /// Writes a minidump of this process through dbghelp's MiniDumpWriteDump, with the current exception when
    /// there is one.
    /// </summary>
    internal static class MiniDumpHelper
    {
        /// <summary>MINIDUMP_TYPE flags.</summary>
        [Flags]
        public enum Option : uint
        {
            Normal = 0x00000000,
            WithDataSegs = 0x00000001,
            WithFullMemory = 0x00000002,
            WithHandleData = 0x00000004,
            FilterMemory = 0x00000008,
            ScanMemory = 0x00000010,
            WithUnloadedModules = 0x00000020,
            WithIndirectlyReferencedMemory = 0x00000040,
            FilterModulePaths = 0x00000080,
            WithProcessThreadData = 0x00000100,
            WithPrivateReadWriteMemory = 0x00000200,
            WithoutOptionalData = 0x00000400,
            WithFullMemoryInfo = 0x00000800,
            WithThreadInfo = 0x00001000,
            WithCodeSegs = 0x00002000,
        }

        /// <summary>Returns true when the dump was written to <paramref name="path"/>.</summary>
        public static bool Write(string path, Option options)
        {
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
            {
                var process = Process.GetCurrentProcess();
                var exceptionPointers = Marshal.GetExceptionPointers();
                if (exceptionPointers == IntPtr.Zero)
                {
                    return NativeMethods.MiniDumpWriteDump(process.Handle, (uint)process.Id, fs.SafeFileHandle, (uint)options, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
                var info = new NativeMethods.MiniDumpExceptionInformation
                {
                    ThreadId = NativeMethods.GetCurrentThreadId(),
                    ExceptionPointers = exceptionPointers,
                    ClientPointers = false,
                };
                return NativeMethods.MiniDumpWriteDump(process.Handle, (uint)process.Id, fs.SafeFileHandle, (uint)options, ref info, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
