/*
 * Shows Windows Forms message boxes whose standard button texts are replaced with localized
 * strings and whose caption carries the CAM version when one is set. Each show call installs a
 * Windows hook on the current thread just before MessageBox.Show and removes it right after, so
 * the hook exists only while the modal box is open. For notification code 5 the hook callback
 * relabels the buttons of the window whose handle arrives in wparam.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obledex.Phoenix.Localization;
using netCore.Model;

namespace netCore
{
    /// <summary>
    /// 静态类 CDisplay
    /// 显示窗口管理类，用来代替MessageBox显示窗口输出用
    /// </summary>
    public class CDisplay
    {
        private delegate IntPtr HookProc(int code, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// The delegate is held in a static field so the garbage collector cannot reclaim it while
        /// native code still holds the function pointer passed to SetWindowsHookEx.
        /// </summary>
        private static HookProc hookProcess = new HookProc(CDisplay.HookProcess);
        /// <summary>
        /// Handle of the installed hook. IntPtr.Zero means no hook is installed, and SetHook and
        /// UnHook check it so the hook is neither installed twice nor removed twice.
        /// </summary>
        private static IntPtr nextHookPtr;


        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        /// <summary>
        /// return the child window handle
        /// </summary>
        /// <param name="hDlg"></param>
        /// <param name="nIDDlgItem"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        [DllImport("user32.dll")]
        private static extern int SetDlgItemTextA(IntPtr hDlg, int nIDDlgItem, string lpString);

        [DllImport("user32.dll")]
        private static extern void UnhookWindowsHookEx(IntPtr handle);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, [MarshalAs(UnmanagedType.FunctionPtr)] HookProc lpfn, IntPtr hInstance, int threadID);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr handle, int code, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// override button strings
        /// </summary>
        /// <param name="hwnd"></param>
        private static void DetourAbortRetryIgnoreDlg(IntPtr hwnd)
        {
            // Only buttons present in this dialog are relabelled. IDs 1 to 7 receive the OK,
            // Cancel, Abort, Retry, Ignore, Yes and No texts, each looked up by key through
            // Localizer.LS with the Chinese text as its second argument.
            if (GetDlgItem(hwnd, 1) != 0)
            {
                SetDlgItemTextA(hwnd, 1, Localizer.LS("netMap.UI.OK", "确定"));
            }
            if (GetDlgItem(hwnd, 2) != 0)
            {
                SetDlgItemTextA(hwnd, 2, Localizer.LS("netMap.UI.Cancel", "取消"));
            }
            if (GetDlgItem(hwnd, 3) != 0)
            {
                SetDlgItemTextA(hwnd, 3, Localizer.LS("netMap.UI.Abort", "中止"));
            }
            if (GetDlgItem(hwnd, 4) != 0)
            {
                SetDlgItemTextA(hwnd, 4, Localizer.LS("netMap.UI.Retry", "重试"));
            }
            if (GetDlgItem(hwnd, 5) != 0)
            {
                SetDlgItemTextA(hwnd, 5, Localizer.LS("netMap.UI.Ignore", "忽略"));
            }
            if (GetDlgItem(hwnd, 6) != 0)
            {
                SetDlgItemTextA(hwnd, 6, Localizer.LS("netMap.UI.Yes", "是"));
            }
            if (GetDlgItem(hwnd, 7) != 0)
            {
                SetDlgItemTextA(hwnd, 7, Localizer.LS("netMap.UI.No", "否"));
            }
        }

        private static IntPtr HookProcess(int code, IntPtr wparam, IntPtr lparam)
        {
            // Code 5 is handled here and not passed to the next hook; every other code is
            // forwarded. Both paths return zero.
            if (code == 5)
            {
                DetourAbortRetryIgnoreDlg(wparam);
            }
            else
            {
                CallNextHookEx(nextHookPtr, code, wparam, lparam);
            }
            return IntPtr.Zero;
        }

        private static void SetHook()
        {
            if (!(nextHookPtr != IntPtr.Zero))
            {
                // A zero module handle together with the current thread ID limits the hook to
                // windows created on this thread.
                nextHookPtr = SetWindowsHookEx(5, hookProcess, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        private static void UnHook()
        {
            if (nextHookPtr != IntPtr.Zero)
            {
                UnhookWindowsHookEx(nextHookPtr);
                nextHookPtr = IntPtr.Zero;
            }
        }

        private static DialogResult MessageBoxShow(string messageBoxText, string caption)
        {
            SetHook();
            // The version is appended in parentheses when GlobalConst.CamVersion is not blank, so
            // caption "Tip" with version "V" becomes "Tip(V)".
            DialogResult result = MessageBox.Show(messageBoxText, string.IsNullOrWhiteSpace(GlobalConst.CamVersion) ? caption : caption + "(" + GlobalConst.CamVersion + ")", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            UnHook();
            return result;
        }

        /// <summary>
        /// 无返回值的提示信息
        /// </summary>
        /// <param name="messageBoxText"></param>
        public static void MessageBoxShow(string messageBoxText)
        {
            // Shows an OK box with the Asterisk icon and the localized prompt caption; the button
            // the user chose is discarded.
            DialogResult result = MessageBoxShow(messageBoxText, Localizer.LS("MatrixControl.PromptMessage", "提示信息"));
        }

        public static DialogResult Show(string messageBoxText, string caption, MessageBoxButtons button)
        {
            SetHook();
            DialogResult result = MessageBox.Show(messageBoxText, string.IsNullOrWhiteSpace(GlobalConst.CamVersion) ? caption : caption + "(" + GlobalConst.CamVersion + ")", button);
            UnHook();
            return result;
        }

        public static DialogResult Show(string messageBoxText, string caption, MessageBoxButtons button, MessageBoxIcon icon)
        {
            SetHook();
            DialogResult result = MessageBox.Show(messageBoxText, string.IsNullOrWhiteSpace(GlobalConst.CamVersion) ? caption : caption + "(" + GlobalConst.CamVersion + ")", button, icon);
            UnHook();
            return result;
        }
    }
}
