/*
 * Starts the external PackUp.exe tool to build an installation package, in one of two modes
 * triggered by assigning either write-only property. Both modes first count the folders beside the
 * application folder (in its parent) whose full path contains "DefaultConfig_", treating these as
 * extra configurations. Multi-config packing needs at least one such folder and passes the tool a
 * .cfg file plus --publish. Single packing with extra folders asks the user first, then deletes
 * those folders before starting the tool. The tool is started and not awaited.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.IO;
using Obledex.Phoenix.LogService;
using System.Diagnostics;
using System.Windows;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 配置打包类
    /// </summary>
    public class ConfigPackUp
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ConfigPackUp()
        {
        }
        /// <summary>
        /// 多配置打包
        /// </summary>
        private void MultiPackUp()
        {
            string appPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // Sibling folders live in the application folder's parent; for example, with an
            // ApplicationBase of C:\App\Bin\, the search runs in C:\App.
            string ffPath = new DirectoryInfo(appPath).Parent.FullName;
            int mcfgtag = 0;
            foreach (var path in Directory.GetDirectories(ffPath))
            {
                if (path.Contains("DefaultConfig_"))
                {
                    mcfgtag++;
                }
            }
            // Zero matching folders means only the current configuration exists, so the user is
            // told to use single packing and nothing is started.
            if (mcfgtag == 0)
            {
                MessageBox.Show(Localizer.LS("PhoenixWood.MultiConfigPackUpTips", "检测到当前只有一个配置，建议您使用“制作安装包”功能。"), "NcStudio", MessageBoxButton.OK);
                return;
            }
            // Plain concatenation relies on appPath already ending with a separator; the tool is
            // looked up in the app folder first, then under Tools\PackUp.
            string packToolPath = appPath + "PackUp.exe";
            if (!File.Exists(packToolPath))
            {
                packToolPath = appPath + "Tools\\PackUp\\PackUp.exe";
                if (!File.Exists(packToolPath))
                {
                    throw new IOException(string.Format("{0}不存在", packToolPath));
                }
            }
            // The .cfg path is wrapped in quotes so that a space in appPath keeps it as one
            // argument.
            string packFileName = "\"" + Path.Combine(appPath, "MultiConfigPackUp.cfg") + "\" --publish";
            Process p = new Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = packToolPath;
            // English is requested unless the language is blank or zh-CN; for example, Lang
            // "de-DE" appends " -l en-US".
            p.StartInfo.Arguments = packFileName + (string.IsNullOrWhiteSpace(Phoenix.G.Localizer.Lang) || Phoenix.G.Localizer.Lang == "zh-CN" ? "" : " -l en-US");
            p.Start();
        }
        /// <summary>
        /// 打包
        /// </summary>
        private void PackUp()
        {
            string appPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string ffPath = new DirectoryInfo(appPath).Parent.FullName;
            int mcfgtag = 0;
            foreach (var path in Directory.GetDirectories(ffPath))
            {
                if (path.Contains("DefaultConfig_"))
                {
                    mcfgtag++;
                }
            }
            if (mcfgtag > 0)
            {
                // Choosing No leaves every folder untouched and returns before any tool lookup.
                if (MessageBox.Show(Localizer.LS("PhoenixWood.CustomerPackUp", "检测到当前拥有多个配置，若继续执行将删除其他配置信息并执行当前配置打包操作，是否继续？（如要保留多配置信息请使用“多配置打包”。）"), "NcStudio", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Every file or folder in the parent whose path contains the marker is passed
                    // to the recursive delete; failures are only logged, so packing continues.
                    foreach (var entry in Directory.GetFileSystemEntries(ffPath))
                    {
                        if (entry.Contains("DefaultConfig_"))
                        {
                            DeleteDirectory(entry);
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            string packToolPath = appPath + "PackUp.exe";
            if (!File.Exists(packToolPath))
            {
                packToolPath = appPath + "Tools\\PackUp\\PackUp.exe";
                if (!File.Exists(packToolPath))
                {
                    throw new IOException(string.Format("{0}不存在", packToolPath));
                }
            }
            Process p = new Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = packToolPath;
            // Unlike MultiPackUp, no .cfg file is passed, only the optional language switch.
            p.StartInfo.Arguments = (string.IsNullOrWhiteSpace(Phoenix.G.Localizer.Lang) || Phoenix.G.Localizer.Lang == "zh-CN" ? "" : "-l en-US");
            p.Start();
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="folderPath">要删除的文件路径</param>
        private void DeleteDirectory(string folderPath)
        {
            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(folderPath);
                dirinfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;

                // Clearing attributes first keeps read-only entries from blocking the deletes
                // below.
                File.SetAttributes(folderPath, FileAttributes.Normal);
                if (Directory.Exists(folderPath))
                {
                    foreach (string f in Directory.GetFileSystemEntries(folderPath))
                    {
                        if (File.Exists(f))
                        {
                            File.Delete(f);
                        }
                        else
                        {
                            // Entries that are not files are treated as folders and emptied
                            // recursively, since Directory.Delete here only removes an empty
                            // folder.
                            DeleteDirectory(f);
                        }
                    }
                    Directory.Delete(folderPath);
                }
            }
            catch (Exception e)
            {
                // Any exception stops this call and is logged; a failure in a nested folder leaves
                // its parent non-empty, so the parent's own delete also fails and is logged.
                Log.Error(e.Message);
                return;
            }
        }
        /// <summary>
        /// 多配置打包控制
        /// </summary>
        public bool MultiPackUpMenuItem
        {
            set
            {
                // The assigned value is ignored; any assignment runs the packing.
                MultiPackUp();
            }
        }
        /// <summary>
        /// 打包控制
        /// </summary>
        public bool PackUpMenuItem
        {
            set
            {
                PackUp();
            }
        }
    }
}
