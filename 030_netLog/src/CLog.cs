/*
 * Public entry point for writing and reading log entries. Write and its Information, Error and
 * Warning shortcuts, plus StateIn and StateOut, build a LogItem, pass it to the LogItemCallBack
 * subscribers, enqueue it in the CLogQueue shared with CDBHelper, and schedule a flush. A
 * Hashtable of registered flags decides whether an entry keeps its flag name and whether its
 * source is a captured call stack. Initialize must succeed before entries reach the file. Query
 * flushes the buffer and blocks saving while it reads, and Close flushes and closes the
 * connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace netLog
{
    /// <summary>
    /// 日志管理
    /// </summary>
    public static  class CLog
    {
        #region 构造函数、变量、委托和事件
        /// <summary>
        /// Set only by a successful Initialize; until then entries stay in the buffer and are not
        /// saved, and flag lookups report false.
        /// </summary>
        static bool isInitialized = false;  //是否进行初始化
        /// <summary>
        /// Upper bound on the row count for Query(int).
        /// </summary>
        const int LogLimit = 1500;

        /// <summary>
        /// One-shot System.Threading.Timer, created by the first StartTicking and rescheduled by
        /// later calls.
        /// </summary>
        static Timer delayTimer;    //日志写入延时
        /// <summary>
        /// True by default; when false, each write also saves at once.
        /// </summary>
        static bool isDelaySave;    //是否开启日志写入延时
        static CLogQueue logBuffer; //日志缓冲区
        /// <summary>
        /// Maps each flag name to its TraceStack value.
        /// </summary>
        static Hashtable logFlags;  //日志标签队列
        /// <summary>
        /// Subscribers get each entry before it is buffered; Write calls them asynchronously,
        /// StateIn and StateOut synchronously.
        /// </summary>
        public static LogItemDelegate LogItemCallBack;
        /// <summary>
        /// 默认日志路径
        /// </summary>
        public static string LogPath;
        public delegate void LogItemDelegate(LogItem logItem);
              
        static CLog()
        {
            isDelaySave = true;
            // Default path: Log\NcMatrix.log inside the application base directory.
            LogPath = AppDomain.CurrentDomain.BaseDirectory + "Log\\NcMatrix.log";
            isInitialized = false;
            logBuffer = new CLogQueue();
            logFlags = new Hashtable();
            // AddFlag has no isInitialized check, so the defaults go in here, before Initialize.
            AddDefaultFlags();
            
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化日志库
        /// </summary>
        /// <param name="path">日志文件路径</param>
        public static void Initialize(string path)
        {
            // Once initialized, later calls are ignored even with a different path; a failed call
            // leaves the flag false so Initialize can be retried.
            if (isInitialized)
                return;
            // Invalid path characters are also reported with ArgumentNullException.
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                throw new ArgumentNullException("path");
            bool result = CDBHelper.Initialize(path);
            if (result)
            {
                // Rows already in the file become history, and the buffer is attached before
                // isInitialized lets any Save run.
                CDBHelper.SetMaxId();
                CDBHelper.AttachBuffer(logBuffer);
            }
            isInitialized = result;
        }
        #endregion

        #region 写日志
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="flag">智能标记，仅标记过的类型可以被写入</param>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void Write(string flag, string content, string source = null)
        {
            try
            {
                // Null content is dropped silently; an empty string is still logged.
                if (content == null)
                    return;

                // Unknown flags are still logged, under the text "Wrong Flag: " plus the flag, and
                // before Initialize every flag counts as unknown. After Initialize, an empty flag
                // throws ArgumentNullException, which the catch below shows.
                string insertFlag = IsFlagExist(flag) == true ? flag : "Wrong Flag: " + flag;

                LogItem logItem = new LogItem();
                // Flags with TraceStack take the given source, or the caller's stack when it is
                // empty; other flags keep the given source or an empty string.
                logItem.Source = GetStackOrNot(flag) ? GetSource(source) : (string.IsNullOrEmpty(source) ? string.Empty : source);
                logItem.Text = content;
                logItem.Flag = insertFlag;
                logItem.Type = LogType.Event;
                logItem.StateId = "";
                // Local time stored as text, to the second.
                logItem.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                logItem.IsHistory = false;

                // Subscribers run on thread-pool threads and the writer does not wait for them, so
                // they may see the entry before or after it reaches the buffer.
                BeginInvokeAll(logItem);

                AddToBuffer(logItem);
                // Either saves at once or reschedules the timer, depending on the delay setting.
                StartTicking();
            }
            catch(Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// 写入(Information)日志
        /// </summary>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void Information(string content, string source = null)
        {
            // Information has TraceStack false, so no stack is captured unless a subscriber does
            // so.
            Write("Information", content, source);
        }

        /// <summary>
        /// 写入(Error)日志
        /// </summary>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void Error(string content, string source = null)
        {
            Write("Error", content, source);
        }

        /// <summary>
        /// 写入(Warning)日志
        /// </summary>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void Warning(string content, string source = null)
        {
            Write("Warning", content, source);
        }

        /// <summary>
        /// 写入状态进入日志
        /// </summary>
        /// <param name="flag">智能标记，仅标记过的类型可以被写入</param>
        /// <param name="id">状态ID</param>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void StateIn(string flag, string id, string content, string source = null)
        {
            try
            {
                // Unlike Write, state entries are refused with a message before Initialize.
                if (!isInitialized)
                {
                    CErrorHandler.ShowMessage(Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.LogNotInit","日志未初始化！"));
                    return;
                }
                string insertFlag = IsFlagExist(flag) == true ? flag : "Wrong Flag: " + flag;

                LogItem logItem = new LogItem();
                logItem.Source = GetStackOrNot(flag) ? GetSource(source) : (string.IsNullOrEmpty(source) ? string.Empty : source);
                logItem.Text = content;
                logItem.Flag = insertFlag;
                logItem.Type = LogType.StateIn;
                // The caller's id is stored unchanged; content is not checked for null here.
                logItem.StateId = id;
                logItem.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                logItem.IsHistory = false;

                // Subscribers run in order on this thread; an exception from one skips the rest,
                // but the entry is still buffered.
                InvokeAll(logItem);

                AddToBuffer(logItem);
                StartTicking();
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// 写入状态离开日志
        /// </summary>
        /// <param name="flag">智能标记，仅标记过的类型可以被写入</param>
        /// <param name="id">状态ID</param>
        /// <param name="content">日志内容</param>
        /// <param name="source">日志来源</param>
        public static void StateOut(string flag, string id, string content, string source = null)
        {
            try
            {
                if (!isInitialized)
                {
                    CErrorHandler.ShowMessage(Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.LogNotInit", "日志未初始化！"));
                    return;
                }
                string insertFlag = IsFlagExist(flag) == true ? flag : "Wrong Flag: " + flag;

                LogItem logItem = new LogItem();
                logItem.Source = GetStackOrNot(flag) ? GetSource(source) : (string.IsNullOrEmpty(source) ? string.Empty : source);
                logItem.Text = content;
                logItem.Flag = insertFlag;
                logItem.Type = LogType.StateOut;
                logItem.StateId = id;
                logItem.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                logItem.IsHistory = false;

                InvokeAll(logItem);

                AddToBuffer(logItem);
                StartTicking();
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 读日志
        /// <summary>
        /// 通过命令查询日志
        /// </summary>
        /// <param name="command">查询语句</param>
        /// <returns>日志列表</returns>
        public static List<LogItem> Query(string command)
        {
            // Flushes the buffer first so the query sees every entry written so far, then forbids
            // saving while it reads; the finally lifts the ban even when null is returned.
            if (string.IsNullOrEmpty(command))
                throw new ArgumentNullException("command");
            try
            {
                if (!isInitialized)
                    return null;
                CDBHelper.Save();
                CDBHelper.SetSaveForbid(true);
                return CDBHelper.Query(command);
            }
            finally
            {
                CDBHelper.SetSaveForbid(false);
            }
        }

        /// <summary>
        /// 查询日志
        /// </summary>
        /// <param name="count">最大查询条数</param>
        /// <returns>日志列表</returns>
        public static List<LogItem> Query(int count)
        {
            if (!isInitialized)
                return null;
            // Caps the row count, e.g. 5000 becomes 1500; rows come back newest first.
            if (count > LogLimit)
                count = LogLimit;
            return Query("select * from Log order by ID desc limit " + count);
        }

        /// <summary>
        /// 分割新旧日志
        /// </summary>
        public static void SetHistoryID()
        {
            // Entries counted now are flagged IsHistory in later queries; entries still in the
            // buffer are not counted.
            CDBHelper.SetMaxId();
        }
        #endregion         

        #region 日志处理之结束
        /// <summary>
        /// 开启或关闭“延时保存日志”
        /// </summary>
        /// <param name="enable">是/否</param>
        public static void EnableDelaySave(bool enable)
        {
            // Takes effect at the next write.
            isDelaySave = enable;
        }

        /// <summary>
        /// 关闭日志服务
        /// </summary>
        public static void Close()
        {
            // Before Initialize nothing has been attached or opened, so nothing is done.
            if (!isInitialized)
                return;
            CDBHelper.Close();
        }
        #endregion

        #region Helper
        /// <summary>
        /// 添加日志标记
        /// </summary>
        /// <param name="logFlag"></param>
        public static bool AddFlag(LogFlag logFlag)
        {
            // A duplicate name is refused with false, and the first TraceStack setting stays.
            if(logFlags.Contains(logFlag.Flag))
                return false;
            logFlags.Add(logFlag.Flag, logFlag.TraceStack);
            return true;
        }
      
        /// <summary>
        /// 删除日志标记
        /// </summary>
        /// <param name="flag">标记</param>
        public static bool RemoveFlag(string flag)
        {
            // Nothing is removed before Initialize; default flags can be removed like any other.
            if (!isInitialized)
                return false;
            // The exception names the parameter flagName.
            if (string.IsNullOrEmpty(flag))
                throw new ArgumentNullException("flagName");

            if (!logFlags.Contains(flag))
                return false;
            logFlags.Remove(flag);
            return true;
        }

        /// <summary>
        /// 检测日志标记是否存在
        /// </summary>
        /// <param name="flag">标记</param>
        /// <returns>检测结果</returns>
        public static bool IsFlagExist(string flag)
        {
            // False for every flag before Initialize, so entries written earlier are tagged as
            // wrong flags.
            if (!isInitialized)
                return false;
            if (string.IsNullOrEmpty(flag))
                throw new ArgumentNullException("flag");

            return logFlags.Contains(flag);
        }

        /// <summary>
        /// 添加默认日志标记
        /// </summary>
        static void AddDefaultFlags()
        {            
            // Nine flags; only Message and Information are written without a captured stack.
            LogFlag inner = new LogFlag() { Flag = "Inner", TraceStack = true };
            LogFlag error = new LogFlag() { Flag = "Error", TraceStack = true };
            LogFlag errorHold = new LogFlag() { Flag = "ErrorHold", TraceStack = true };
            LogFlag sysError = new LogFlag() { Flag = "SysError", TraceStack = true };
            LogFlag warn = new LogFlag() { Flag = "Warn", TraceStack = true };
            LogFlag warnHold = new LogFlag() { Flag = "WarnHold", TraceStack = true };
            LogFlag message = new LogFlag() { Flag = "Message", TraceStack = false };
            LogFlag information = new LogFlag() { Flag = "Information", TraceStack = false };
            LogFlag warning = new LogFlag() { Flag = "Warning", TraceStack = true };
           
            AddFlag(inner);
            AddFlag(error);
            AddFlag(errorHold);
            AddFlag(sysError);
            AddFlag(warn);
            AddFlag(warnHold);
            AddFlag(message);
            AddFlag(information);
            AddFlag(warning);
        }

        /// <summary>
        /// 是否记录调用堆栈
        /// </summary>
        /// <param name="type">日志标记</param>
        /// <returns>判断结果</returns>
        static bool GetStackOrNot(string type)
        {
            // Unknown flags never capture a stack.
            if (!logFlags.Contains(type))
                return false;
            return (bool)logFlags[type];
        }

        /// <summary>
        /// 输出调用堆栈
        /// </summary>
        /// <param name="trace">堆栈</param>
        /// <returns>堆栈字符串化</returns>
        static string TraceSource(StackTrace trace)
        {
            if (trace == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            // Walks from the outermost frame to the innermost and keeps only frames with line
            // information, giving e.g. Program.cs:Main():12,Form1.cs:OnClick():40, with the direct
            // caller last.
            for (int i = trace.FrameCount - 1; i >= 0; i--)
            {
                StackFrame stackFrame = trace.GetFrame(i);
                if (stackFrame.GetFileLineNumber() != 0)
                {
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append(string.Format("{0}:{1}:{2}", Path.GetFileName(stackFrame.GetFileName()), stackFrame.GetMethod().Name + "()", stackFrame.GetFileLineNumber()));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获得日志来源
        /// </summary>
        /// <param name="source">来源</param>
        /// <returns></returns>
        static string GetSource(string source)
        {
            try
            {
                // Skipping two frames drops GetSource itself and the Write, StateIn or StateOut
                // method that called it.
                return string.IsNullOrEmpty(source) ? TraceSource(new StackTrace(2, true)) : source;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 添加新日志进入缓冲区
        /// </summary>
        /// <param name="logItem">日志项</param>
        static void AddToBuffer(LogItem logItem)
        {
            logBuffer.Enqueue(logItem);
        }

        /// <summary>
        /// 更新日志定时器
        /// </summary>
        static void StartTicking()
        {
            // With delayed saving off, the entry is saved on this thread, and the timer is still
            // scheduled afterwards.
            if (!isDelaySave && isInitialized)
                CDBHelper.Save();

            if (delayTimer == null)
            {
                // First call: the one-shot timer fires after 1 second on a thread-pool thread and
                // saves only once initialized.
                delayTimer = new Timer(o =>
                {
                    if (isInitialized)
                        CDBHelper.Save();
                }, null, 1000, 0);
            }
            else
            {
                // Later calls: with 1000 or more queued items the timer fires at once; otherwise
                // it is pushed back to 2 seconds from now, so steady writing keeps delaying the
                // save until the queue reaches 1000.
                if (logBuffer.Count >= 1000)
                    delayTimer.Change(0, 0);
                else
                    delayTimer.Change(2 * 1000, 0);
            }
        }

        static void BeginInvokeAll(LogItem item)
        {
            try
            {
                if (LogItemCallBack == null)
                    return;
                // Each subscriber is started separately, so one slow handler does not hold up the
                // others.
                Delegate[] list = LogItemCallBack.GetInvocationList();
                foreach (LogItemDelegate invoker in list)
                    invoker.BeginInvoke(item, null, null);
            }
            catch(Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message);
            }
        }

        static void InvokeAll(LogItem item)
        {
            try
            {
                if (LogItemCallBack == null)
                    return;
                Delegate[] list = LogItemCallBack.GetInvocationList();
                foreach (LogItemDelegate invoker in list)
                    invoker.Invoke(item);
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message);
            }
        }
        #endregion
    }

}
