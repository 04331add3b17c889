// Stand-in for Obledex.Phoenix.LogService.Log (the controller runtime's log, not available).
// Every entry goes to a daily text file <LogDir>/yyyy-MM-dd.log and to the LogItemCallBack subscribers;
// StateIn/StateOut keep the set of active state entries (alarms) keyed by the caller's key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Obledex.Phoenix.LogService
{
    public enum LogType
    {
        Event,
        StateIn,
        StateOut,
        Exception,
    }

    public class LogItem
    {
        public DateTime Time { get; set; }

        /// <summary>Level: Information, Warning, Error, Inner.</summary>
        public string Flag { get; set; }

        public string Text { get; set; }

        public LogType Type { get; set; }

        /// <summary>State key (StateIn/StateOut only).</summary>
        public string Key { get; set; }

        public string Source { get; set; }

        public override string ToString()
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}{4}", Time, Flag, Type == LogType.Event ? "" : Type + " " + (Key ?? "") + ": ",
                Text, string.IsNullOrEmpty(Source) ? "" : " (" + Source + ")");
        }
    }

    public delegate void LogItemHandler(LogItem item);

    public static class Log
    {
        static readonly object sync = new object();
        static StreamWriter writer;
        static string writerPath;
        static string logDir;
        static readonly Dictionary<string, LogItem> activeStates = new Dictionary<string, LogItem>();
        static readonly LinkedList<LogItem> recent = new LinkedList<LogItem>();
        const int RecentCapacity = 1000;

        /// <summary>Raised for every entry written.</summary>
        public static event LogItemHandler LogItemCallBack;

        /// <summary>Directory of the log files; default &lt;AppBase&gt;/Log.</summary>
        public static string LogDir
        {
            get { return logDir ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
            set { lock (sync) { CloseWriter(); logDir = value; } }
        }

        /// <summary>The latest entries (at most 1000), oldest first.</summary>
        public static IList<LogItem> RecentItems
        {
            get { lock (sync) return new List<LogItem>(recent); }
        }

        /// <summary>The state entries that went in and have not gone out, by key.</summary>
        public static IDictionary<string, LogItem> ActiveStates
        {
            get { lock (sync) return new Dictionary<string, LogItem>(activeStates); }
        }

        public static void Information(string text) { Write("Information", text, null); }
        public static void Information(string text, object source) { Write("Information", text, source); }
        public static void Warning(string text) { Write("Warning", text, null); }
        public static void Warning(string text, object source) { Write("Warning", text, source); }
        public static void Error(string text) { Write("Error", text, null); }
        public static void Error(string text, object source) { Write("Error", text, source); }
        public static void Inner(string text) { Write("Inner", text, null); }
        public static void Inner(string text, object source) { Write("Inner", text, source); }

        public static void Write(string level, string text)
        {
            Write(level, text, null);
        }

        public static void Write(string level, string text, object source)
        {
            Emit(new LogItem
            {
                Time = DateTime.Now,
                Flag = level,
                Text = text,
                Type = source is Exception ? LogType.Exception : LogType.Event,
                Source = SourceText(source),
            });
        }

        /// <summary>Enters the state <paramref name="key"/> (an alarm or warning that holds); a key already in is not logged again.</summary>
        public static void StateIn(string level, string key, string text)
        {
            StateIn(level, key, text, null);
        }

        public static void StateIn(string level, string key, string text, object source)
        {
            var item = new LogItem { Time = DateTime.Now, Flag = level, Text = text, Type = LogType.StateIn, Key = key, Source = SourceText(source) };
            lock (sync)
            {
                if (key != null && activeStates.ContainsKey(key))
                    return;
                if (key != null)
                    activeStates[key] = item;
            }
            Emit(item);
        }

        /// <summary>Leaves the state <paramref name="key"/>; a key that is not in is not logged.</summary>
        public static void StateOut(string level, string key, string text)
        {
            StateOut(level, key, text, null);
        }

        public static void StateOut(string level, string key, string text, object source)
        {
            lock (sync)
            {
                if (key == null || !activeStates.Remove(key))
                    return;
            }
            Emit(new LogItem { Time = DateTime.Now, Flag = level, Text = text, Type = LogType.StateOut, Key = key, Source = SourceText(source) });
        }

        /// <summary>Flushes and closes the log file.</summary>
        public static void Close()
        {
            lock (sync) CloseWriter();
        }

        static string SourceText(object source)
        {
            if (source == null)
                return null;
            var ex = source as Exception;
            return ex != null ? ex.ToString() : source.ToString();
        }

        static void Emit(LogItem item)
        {
            lock (sync)
            {
                recent.AddLast(item);
                if (recent.Count > RecentCapacity)
                    recent.RemoveFirst();
                try
                {
                    var path = Path.Combine(LogDir, item.Time.ToString("yyyy-MM-dd") + ".log");
                    if (writer == null || writerPath != path)
                    {
                        CloseWriter();
                        Directory.CreateDirectory(LogDir);
                        writer = new StreamWriter(path, true, Encoding.UTF8) { AutoFlush = true };
                        writerPath = path;
                    }
                    writer.WriteLine(item.ToString());
                }
                catch (IOException)
                {
                    // The log never takes the caller down.
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (ObjectDisposedException)
                {
                    // At process exit the file's stream may be finalized before a finalizer that logs.
                }
            }
            var handlers = LogItemCallBack;
            if (handlers != null)
                handlers(item);
        }

        static void CloseWriter()
        {
            if (writer != null)
            {
                writer.Dispose();
                writer = null;
                writerPath = null;
            }
        }
    }
}
