/*
 * Hands control to a new executable after the WPF application exits. Setting Update checks the
 * path and saves it. It then registers the Exit handler and asks the application to shut down.
 * When the application exits, the handler starts the saved file with the temp folder as its
 * working directory.
 */
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 软件升级控制.
    /// </summary>
    public static class UpdateProcess
    {
        private static string path;

        /// <summary>
        /// 执行软件升级.
        /// </summary>
        public static string Update
        {
            set
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return;
                    }

                    if (!File.Exists(value))
                    {
                        return;
                    }

                    // The comparison is case-sensitive, so "setup.EXE" is rejected while
                    // "setup.exe" passes.
                    if (Path.GetExtension(value) != ".exe")
                    {
                        return;
                    }

                    path = value;

                    // Removing the handler before adding it keeps a repeated Update from starting
                    // the program twice.
                    Application.Current.Exit -= Current_Exit;
                    Application.Current.Exit += Current_Exit;
                    Application.Current.Shutdown();
                }
                catch
                {
                    // An exception in the checks or the shutdown request is logged as a warning
                    // and not rethrown.
                    Log.Warning(Localizer.LS("Startup.UpdateSoftwareFail", "软件升级失败！"), null);
                }
            }
        }

        private static void Current_Exit(object sender, ExitEventArgs e)
        {
            // The file is checked again because it may be gone between the Update call and exit.
            if (!File.Exists(path))
            {
                return;
            }

            // 创建新的 ProcessStartInfo 对象
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = path,
                WorkingDirectory = Path.GetTempPath(),
            };

            Process.Start(startInfo);
        }
    }
}
