/*
 * Turns unhandled exceptions from the WPF dispatcher into ExceptionInfo notifications tagged "WPF
 * UnhandledException", except the two clipboard COM error codes, which are marked handled and
 * dropped.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Framework;

namespace Startup
{
    [ExposedAttribute(typeof(IExceptionHandler))]
    class WPFExceptionHandler : IExceptionHandler
    {
        private const int CLIPBOARD_COPY_CODE = unchecked((int)0x80004005);
        private const int CLIPBOARD_PASTE_CODE = unchecked((int)0x800401D0);

        public string Tag
        {
            get;
            private set;
        }
        public event EventHandler<ExceptionInfo> Handling;

        public WPFExceptionHandler()
        {
            Tag = "WPF UnhandledException";
            // Subscription happens only if a WPF Application exists when the handler is
            // constructed; otherwise no dispatcher exceptions reach it.
            if( Application.Current != null )
            {
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            }
        }

        void Current_DispatcherUnhandledException( object sender, DispatcherUnhandledExceptionEventArgs e )
        {
            COMException ce = e.Exception as COMException;
            if( ce != null )
            {
                if( ce.ErrorCode == CLIPBOARD_PASTE_CODE || ce.ErrorCode == CLIPBOARD_COPY_CODE )
                {
                    e.Handled = true;
                    return;
                }
            }

            // This path leaves e.Handled as it was; only the clipboard case above sets it.
            Handling?.Invoke( this, new ExceptionInfo( e.Exception, Tag, true ) );
        }
    }
}
