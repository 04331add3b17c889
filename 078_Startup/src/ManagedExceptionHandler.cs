/*
 * Turns managed exceptions from two sources into one Handling event: unhandled exceptions on the
 * AppDomain and exceptions on Windows Forms UI threads. Both paths build an ExceptionInfo that
 * carries the exception, the Tag and a terminating flag.
 */
using System;
using System.Threading;
using System.Security;
using System.Runtime.ExceptionServices;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Extensions;
using System.Windows.Forms;

namespace Startup
{
    [Exposed(typeof (IExceptionHandler))]
    internal class ManagedExceptionHandler : IExceptionHandler
    {
        public ManagedExceptionHandler()
        {
            Tag = "AppDomain UnhandledException";
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // CatchException sends UI-thread exceptions to ThreadException instead of the
            // AppDomain event. This call must run before the first Windows Forms window is
            // created, or it throws.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;
        }

        public string Tag { get; private set; }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handling = Handling;
            if (handling != null) handling(this, new ExceptionInfo((Exception)e.ExceptionObject, Tag, e.IsTerminating));
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            var handling = Handling;
            // UI-thread exceptions are always reported as terminating.
            if (handling != null) handling(this, new ExceptionInfo(e.Exception, Tag, true));
        }

        public event EventHandler<ExceptionInfo> Handling;
    }
}
