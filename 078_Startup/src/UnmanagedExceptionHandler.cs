/*
 * Installs a native unhandled-exception filter. The filter writes a minidump with full memory info
 * to a fixed folder under the temp directory, then kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Framework;
using Startup.PInvoke;

namespace Startup
{
    [Exposed(typeof (IExceptionHandler))]
    internal class UnmanagedExceptionHandler: IExceptionHandler
    {
        /// <summary>
        /// The static field keeps the delegate reachable while native code holds its pointer.
        /// Without it, the collector could free the callback before a crash occurs.
        /// </summary>
        private static CallBack _filterCallback;

        public UnmanagedExceptionHandler()
        {
            Tag = "Unmanaged UnhandledException";
            var callback = new CallBack(UnhandledExceptionFilter);
            _filterCallback = callback;
            NativeMethods.SetUnhandledExceptionFilter(callback);
            GC.KeepAlive(callback);
        }

        public string Tag { get; private set; }

        public event EventHandler<ExceptionInfo> Handling;

        private static int UnhandledExceptionFilter(ref long exceptionPointers)
        {
            var dirPath = Path.Combine(Path.GetTempPath(), "Obledex\\NcStudio");

            // A plain file with the folder's name would block CreateDirectory, so its attributes
            // are reset and it is deleted first.
            if (File.Exists(dirPath))
            {
                File.SetAttributes(dirPath, FileAttributes.Normal);
                File.Delete(dirPath);
            }
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }

            // Names have one-second resolution, so two dumps written in the same second share one
            // path.
            var path = Path.Combine(dirPath, DateTime.Now.ToString("yyyyMMddHHmmss") + ".dmp");
            MiniDumpHelper.Write(path, MiniDumpHelper.Option.WithFullMemoryInfo);

            Process.GetCurrentProcess().Kill();

            return 1;
        }
    }
}
