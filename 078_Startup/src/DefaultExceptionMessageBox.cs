/*
 * Shows a warning message box after a crash, but only on Windows platforms; on any other platform
 * Show returns without showing anything. The process name is read once per instance.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace Startup
{
    public class DefaultExceptionMessageBox : IExceptionMessageBox
    {
        private readonly string processName = Process.GetCurrentProcess().ProcessName;

        public void Show(ExceptionInfo info)
        {
            var pl = Environment.OSVersion.Platform;
            switch (pl)
            {
                case PlatformID.Win32NT:
                case PlatformID.Win32S:
                case PlatformID.Win32Windows:
                case PlatformID.WinCE:
                    {
                        // Localizer gets the message key and a default text built with the process
                        // name twice. DefaultDesktopOnly shows the box on the active desktop
                        // without an owner window.
                        MessageBox.Show(Localizer.LS("Framework.DefaultExceptionMessage", string.Format("{0} 运行遇到了问题，已记录相关错误信息。\r\n请联系相关人员反馈，本次需重启 {1}。", processName, processName)), processName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
