// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): LoggingService, writing timestamped lines to a log file.
using System;
using System.IO;

namespace ICSharpCode.Core
{
    public interface ILoggingService
    {
        void Debug(object message);
        void Info(object message);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void Error(object message);
        void Error(object message, Exception exception);
        void Fatal(object message);
        void Fatal(object message, Exception exception);
    }

    /// <summary>Appends "time LEVEL message" lines (and exceptions) to LogFile.</summary>
    public static class LoggingService
    {
        static readonly object lockObj = new object();
        static string logFile;

        /// <summary>The file written to; by default NcConfig.log in the PropertyService config directory.</summary>
        public static string LogFile
        {
            get { return logFile ?? (logFile = Path.Combine(PropertyService.ConfigDirectory, "NcConfig.log")); }
            set { logFile = value; }
        }

        public static void Debug(object message) { Write("DEBUG", message, null); }
        public static void Info(object message) { Write("INFO", message, null); }
        public static void Warn(object message) { Write("WARN", message, null); }
        public static void Warn(object message, Exception exception) { Write("WARN", message, exception); }
        public static void Error(object message) { Write("ERROR", message, null); }
        public static void Error(object message, Exception exception) { Write("ERROR", message, exception); }
        public static void Fatal(object message) { Write("FATAL", message, null); }
        public static void Fatal(object message, Exception exception) { Write("FATAL", message, exception); }

        static void Write(string level, object message, Exception exception)
        {
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message;
            if (exception != null)
                line += Environment.NewLine + exception;
            lock (lockObj)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    File.AppendAllText(LogFile, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    Console.Error.WriteLine(line);
                }
                catch (UnauthorizedAccessException)
                {
                    Console.Error.WriteLine(line);
                }
            }
        }

        /// <summary>The service as SD.Log hands it out.</summary>
        public static ILoggingService Instance { get; } = new LoggingServiceImpl();

        sealed class LoggingServiceImpl : ILoggingService
        {
            public void Debug(object message) { LoggingService.Debug(message); }
            public void Info(object message) { LoggingService.Info(message); }
            public void Warn(object message) { LoggingService.Warn(message); }
            public void Warn(object message, Exception exception) { LoggingService.Warn(message, exception); }
            public void Error(object message) { LoggingService.Error(message); }
            public void Error(object message, Exception exception) { LoggingService.Error(message, exception); }
            public void Fatal(object message) { LoggingService.Fatal(message); }
            public void Fatal(object message, Exception exception) { LoggingService.Fatal(message, exception); }
        }
    }
}
