/*
 * Static helpers for the controller program and the OEM configuration folder. IsOpenCncProcesses
 * looks for running processes whose name matches the application name that Phoenix supplied when
 * this type was initialised, and it can warn the user. The two copy methods fill the OEM folder
 * with the default DravaVik Toc files and with ParamView.xml. They copy only files that are not
 * already present, so files already in the OEM folder are kept.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Antlr4.Runtime;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Workbench;
using NcConfig;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace DravaVik.Addin
{
    /// <summary>
    /// 用来判断是否打开了CNC进程
    /// </summary>
    internal class ExeHelper
    {
        /// <summary>
        /// CNC的exe
        /// </summary>
        private static readonly string CncExeName;

        static ExeHelper()
        {
            // Read once; a later change to Phoenix.Instance.AppName is not seen here.
            CncExeName = Phoenix.Instance.AppName;
        }

        public static bool IsOpenCncProcesses(bool isShowInfo)
        {
            try
            {
                if (CncExeName == null)
                {
                    return false;
                }

                // Process.GetProcessesByName matches names without the ".exe" extension; one
                // running instance is enough to return true.
                if (Process.GetProcessesByName(CncExeName).Any(p => p != null))
                {
                    if (isShowInfo)
                    {
                        // The warning is shown only when the caller asks for it; the result is the
                        // same either way.
                        MessageBox.Show($"{CncExeName} {ResourceService.GetString("LaserTopology.Addin.ExeNotColse")}", "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure, such as an access error while listing processes, is treated as "not
                // running".
                return false;
            }
        }

        /// <summary>
        /// 如果OEM目录下的Toc文件不存在，复制执行程序目录下的Toc文件到OEM目录下
        /// </summary>
        public static void CopyDravaVikFileToOEMDir()
        {
            // The target OEMConfigDir\Tocs\DravaVik is created if missing, but the source
            // TocsDir\DravaVik must already exist or GetFiles throws.
            string dir = Path.Combine(Phoenix.Instance.OEMConfigDir, $"Tocs\\DravaVik\\");
            string dirSource = Path.Combine(Phoenix.Instance.TocsDir, $"DravaVik\\");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);


            // Only top-level files are copied; subfolders in the source are ignored.
            string[] files = Directory.GetFiles(dirSource);
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                string newFile = Path.Combine(dir, fileName);
                // Existing files are never overwritten; only missing ones are restored.
                if (!File.Exists(newFile))
                {
                    File.Copy(file, newFile);
                }
            }
            // Called after the copy so the Toc service sees the files just added.
            NcConfig.ConfigHelper.Toc.TocService.Instance.RefreshTocsLuaFile();
        }

        /// <summary>
        /// 复制屏参文件到OEM目录下
        /// </summary>
        public static void CopyParmFileToOEMDir()
        {

            string dir = Phoenix.Instance.OEMConfigDir;
            // The default ParamView.xml is taken from DefaultConfigDir.
            string dirDefault = Path.Combine(Phoenix.Instance.DefaultConfigDir, $"ParamView.xml");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);


            string newFile = Path.Combine(dir, "ParamView.xml");
            // Copied only when absent, so an existing ParamView.xml in the OEM folder is left as
            // it is.
            if (!File.Exists(newFile))
            {
                File.Copy(dirDefault, newFile);
            }

        }
    }
}
