using System;
using System.IO;
using System.Text;

namespace Packup.Library {
    /// <summary>
    /// Install-tool log: each Write appends one time-stamped line to LogFileName. A name without a
    /// folder goes to the temp folder, since the tools run while the install folder is changed.
    /// </summary>
    public static class Log {
        private static readonly object writeLock = new object();
        private static string logFilePath = Path.Combine(Path.GetTempPath(), "Packup.log");

        public static string LogFileName {
            set {
                logFilePath = Path.IsPathRooted(value) ? value : Path.Combine(Path.GetTempPath(), value);
            }
        }

        public static void Write(string text) {
            lock (writeLock) {
                File.AppendAllText(logFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine), Encoding.UTF8);
            }
        }
    }

    public class LogEventArgs : EventArgs {
        public string Message { get; set; }
    }
}
