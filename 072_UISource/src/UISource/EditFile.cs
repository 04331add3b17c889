/*
 * Opens the file at FilePath in the external NcTexter.exe editor and holds the application behind
 * a modal LockWindow until that process exits.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Obledex.Phoenix.UI.Controls;

namespace UISource
{
    [Export("EditFile")]
    public class EditFile : Obledex.Phoenix.UI.Controls.EditFile
    {
        // 跨进程通道
        private static SharedMemoryIPC.SharedMemoryWriter IPCSender = new SharedMemoryIPC.SharedMemoryWriter("NcTexterChannel");

        public bool Show
        {
            set
            {
                // Assigning any value to Show launches the editor; the assigned value is ignored,
                // and nothing happens when CanEdit is false.
                if (CanEdit == false) {
                    return;
                }
                LockWindow lockWindow = new LockWindow();

                var process = new Process();
                var processStartInfo = new ProcessStartInfo();
                var language = Obledex.Phoenix.Localization.Localizer.Lang;
                var bootDir = Obledex.Phoenix.Framework.Runtime.Instance.Setting.BootDir;
                // The main window's native handle is passed in the /o argument as a 32-bit
                // integer.
                var mainWindowHandle = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow).Handle;

                processStartInfo.Arguments =
                    $"/l:\"{language}\" /b:\"{bootDir}\" /f:\"{FilePath}\" /o:\"{mainWindowHandle.ToInt32()}\" ";
                processStartInfo.FileName = "NcTexter.exe";

                process.StartInfo = processStartInfo;
                process.EnableRaisingEvents = true;
                // Exited is raised on a thread-pool thread, so the lock window must be closed
                // through the UI dispatcher; EnableRaisingEvents above is required for Exited to
                // fire at all.
                process.Exited += delegate
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        lockWindow.Close();
                    });
                };
                process.Start();
                // ShowDialog blocks this setter until the Exited handler closes the lock window.
                lockWindow.ShowDialog();
            }
        }

        private bool IsLargeFile(string filePath)
        {
            FileInfo info = new FileInfo(filePath);
            // 500 * 1024 is 512,000 bytes, so a file of exactly that size counts as large.
            return info.Length >= 500 * 1024;
        }
    }
}
