// Stand-in for the Obledex.Phoenix.Framework exception routing (controller runtime, not available): handlers
// attached to GlobalExceptionHandler report through Handling; every report is logged, and a terminating one is
// shown by the exception message box.
using System;
using System.Collections.Generic;
using System.Text;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.Framework
{
    public class ExceptionInfo : EventArgs
    {
        public ExceptionInfo(Exception exception, string tag, bool isTerminating)
        {
            Exception = exception;
            Tag = tag;
            IsTerminating = isTerminating;
        }

        public Exception Exception { get; private set; }

        public string Tag { get; private set; }

        public bool IsTerminating { get; private set; }
    }

    public interface IExceptionHandler
    {
        string Tag { get; }

        event EventHandler<ExceptionInfo> Handling;
    }

    public interface IExceptionMessageBox
    {
        void Show(ExceptionInfo info);
    }

    public static class GlobalExceptionHandler
    {
        static readonly object sync = new object();
        static readonly List<IExceptionHandler> handlers = new List<IExceptionHandler>();
        static IExceptionMessageBox messageBox;

        /// <summary>Starts with no handlers and no message box.</summary>
        public static void Initialize()
        {
            lock (sync)
            {
                foreach (var h in handlers)
                    h.Handling -= OnHandling;
                handlers.Clear();
                messageBox = null;
            }
        }

        public static void Attach(IExceptionHandler handler)
        {
            lock (sync)
            {
                if (handler == null || handlers.Contains(handler))
                    return;
                handlers.Add(handler);
                handler.Handling += OnHandling;
            }
        }

        public static void Detach(IExceptionHandler handler)
        {
            lock (sync)
            {
                if (handlers.Remove(handler))
                    handler.Handling -= OnHandling;
            }
        }

        public static IList<IExceptionHandler> Handlers
        {
            get { lock (sync) return handlers.ToArray(); }
        }

        public static void SetExceptionMessageBox(IExceptionMessageBox box)
        {
            lock (sync)
                messageBox = box;
        }

        /// <summary>Logs the exception under its tag; a terminating one is also shown to the user.</summary>
        public static void HandleException(ExceptionInfo info)
        {
            if (info == null)
                return;
            var text = string.Format("[{0}]{1}", info.Tag, info.Exception == null ? "" : info.Exception.GetTraceMessage());
            Log.Error(text, info.Exception);
            Handled?.Invoke(null, info);
            IExceptionMessageBox box;
            lock (sync)
                box = messageBox;
            if (info.IsTerminating && box != null)
                box.Show(info);
        }

        /// <summary>Raised after an exception was logged.</summary>
        public static event EventHandler<ExceptionInfo> Handled;

        static void OnHandling(object sender, ExceptionInfo info)
        {
            HandleException(info);
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>The message with the messages of the inner exceptions.</summary>
        public static string GetMessage(this Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                    sb.Append(" ---> ");
                sb.Append(e.Message);
            }
            return sb.ToString();
        }

        /// <summary>Type, message and stack trace of the exception and its inner exceptions.</summary>
        public static string GetTraceMessage(this Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                    sb.AppendLine("--- inner ---");
                sb.Append(e.GetType().FullName).Append(": ").AppendLine(e.Message);
                if (e.StackTrace != null)
                    sb.AppendLine(e.StackTrace);
            }
            return sb.ToString();
        }
    }
}
