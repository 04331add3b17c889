using System.Windows.Forms;

namespace NcConfig.Controls
{
    /// <summary>Shows a WinForms folder dialog owned by the workbench's active window.</summary>
    public static class FolderBrowserLauncher
    {
        public static DialogResult ShowFolderBrowser(FolderBrowserDialog dialog)
        {
            var owner = System.Windows.Application.Current == null ? null : System.Windows.Application.Current.MainWindow;
            if (owner == null)
                return dialog.ShowDialog();
            var helper = new System.Windows.Interop.WindowInteropHelper(owner);
            return dialog.ShowDialog(new Win32Window(helper.Handle));
        }

        sealed class Win32Window : IWin32Window
        {
            public Win32Window(System.IntPtr handle) { Handle = handle; }
            public System.IntPtr Handle { get; private set; }
        }
    }
}
