/*
 * Runs file copies, folder copies, folder creation and folder deletion through one shared instance
 * whose write-only properties act as commands. A caller sets Source and Dest, then writes true to
 * Copy or CopyFolder, or writes a path to CreateFolder or DeleteFolder, and reads the outcome from
 * Result. The transfer itself is done by Obledex.Phoenix.UI.Controls.ShellFileOperation.Copy,
 * which returns zero on success or a code that GetErrorString turns into text. A folder copy first
 * walks the source tree with GetCopyPaths to build matching source and destination lists and to
 * create the destination folders. The isCopying flag turns away a new copy while another is
 * running, and failures come back as false, mostly with a localized warning logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.UI.Interactions;

namespace PhoenixWood.Project
{
    public class ShellFileOperation
    {
        #region Singleton
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static ShellFileOperation instance;

        public static ShellFileOperation Instance
        {
            get { return instance ?? (instance = new ShellFileOperation()); }
        }
        #endregion

        /// <summary>
        /// Set only around the external copy call and cleared after it or in the catch blocks;
        /// while it is true, CopyFile and CopyFolderFile log a warning and return false.
        /// </summary>
        private bool isCopying;

        public string Source { get; set; }

        public string Dest { get; set; }

        /// <summary>
        /// Holds the outcome of the last command property written; writing false to Copy or
        /// CopyFolder, or an empty path to CreateFolder, leaves it unchanged.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        public bool Copy
        {
            set
            {
                // Writing false does nothing, so only true starts a copy, using whatever Source
                // and Dest hold at that moment.
                if (value == false)
                    return;

                Result = CopyFile(Source, Dest);
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        public bool CopyFolder
        {
            set
            {
                if (value == false)
                    return;

                Result = CopyFolderFile(Source, Dest);
            }
        }

        public string DeleteFolder
        {
            set
            {
                // Set to true before the checks, so an empty path or a folder that does not exist
                // counts as success; only an exception from Directory.Delete makes it false.
                Result = true;

                if (string.IsNullOrEmpty(value))
                    return;

                if (!Directory.Exists(value))
                    return;

                try
                {
                    // The true argument deletes all files and subfolders along with the folder.
                    Directory.Delete(value, true);
                    Log.Information(string.Format(Localizer.LS("PhoenixWood.UI.DeleteFolderSuccess", "文件夹{0}，删除完成！"), value));
                }
                catch (Exception ex)
                {
                    Result = false;
                    Log.Warning(string.Format(Localizer.LS("PhoenixWood.UI.DeleteFolderFailed", "{0} 删除失败: {1}"), value, ex.Message));
                }
            }
        }

        public string CreateFolder
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                Result = CreateDirectory(value);
            }
        }

        /// <summary>
        /// 文件复制(支持UI界面进度条)
        /// </summary>
        /// <param name="sourceFile">源文件路径</param>
        /// <param name="destPath">拷贝地址</param>
        /// <returns></returns>
        public bool CopyFile(string sourceFile, string destPath)
        {
            try
            {
                var source = sourceFile;
                var dest = destPath;

                if (string.IsNullOrEmpty(source))
                {
                    Log.Warning(Localizer.LS("PhoenixWood.UI.SourceIsNull", "源文件路径为空，请检查！"));
                    return false;
                }

                if (!File.Exists(source))
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.SourceFileNotExist", "{0} 源文件不存在，请检查！"), source));
                    return false;
                }

                if (string.IsNullOrEmpty(dest))
                {
                    Log.Warning(Localizer.LS("PhoenixWood.UI.DestIsNull", "目标路径为空，请检查！"));
                    return false;
                }

                // Dest is treated as a folder and created if missing; this runs before the
                // isCopying check, so a copy that is turned away can still leave a new empty
                // folder.
                if (!Directory.Exists(dest))
                {
                    Directory.CreateDirectory(dest);
                }

                if (isCopying)
                {
                    Log.Warning(Localizer.LS("PhoenixWood.UI.isCopying", "文件拷贝失败！正在拷贝文件，请拷贝完成后再进行。"));
                    return false;
                }

                isCopying = true;

                // The file keeps its name: copying "C:\a\b.txt" to "D:\out" targets
                // "D:\out\b.txt".
                var destFile = Path.Combine(dest, Path.GetFileName(source));
                var copyResult = Obledex.Phoenix.UI.Controls.ShellFileOperation.Copy(source, destFile);

                // Cleared straight after the call returns; if Copy throws, the catch block clears
                // it instead.
                isCopying = false;

                // Any nonzero code means failure, and its text goes into the warning.
                if (copyResult != 0)
                {
                    Log.Warning(string.Format(Localizer.LS("PhoenixWood.UI.CopyFailed", "文件拷贝失败:{0}！"),
                        Obledex.Phoenix.UI.Controls.ShellFileOperation.GetErrorString(copyResult)));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                isCopying = false;
                Log.Warning(string.Format(Localizer.LS("PhoenixWood.UI.CopyFailed2", "{0} 拷贝失败！{1}"), sourceFile, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// 拷贝文件夹(支持显示UI进度条)
        /// </summary>
        /// <param name="sourceFolder">源文件夹</param>
        /// <param name="destFolder">目标文件夹</param>
        /// <returns></returns>
        public bool CopyFolderFile(string sourceFolder, string destFolder)
        {
            if (string.IsNullOrEmpty(sourceFolder) || !Directory.Exists(sourceFolder))
            {
                Log.Warning(Localizer.LS("PhoenixWood.UI.SourceFolderIsNotExists", "源路径不存在，请检查！"));
                return false;
            }

            if (string.IsNullOrEmpty(destFolder))
            {
                Log.Warning(Localizer.LS("PhoenixWood.UI.DestFolderIsNotExists", "目标路径不存在，请检查！"));
                return false;
            }

            if (isCopying)
            {
                Log.Warning(Localizer.LS("PhoenixWood.UI.isCopying", "文件拷贝失败！正在拷贝文件，请拷贝完成后再进行。"));
                return false;
            }

            try
            {
                // Only files directly in the source folder are counted, so a folder that holds
                // files only inside subfolders is rejected.
                if (Directory.GetFiles(sourceFolder).Length == 0)
                {
                    Log.Warning(Localizer.LS("PhoenixWood.UI.SourceFolderIsNotExistsFile", "源路径不存在文件！"));
                    return false;
                }

                var sourceFiles = new List<string>();
                var destFiles = new List<string>();

                isCopying = true;

                // Fills both lists in step, so entry i of sourceFiles is copied to entry i of
                // destFiles, and creates the destination folders while it walks.
                GetCopyPaths(sourceFolder, destFolder, ref sourceFiles, ref destFiles);

                var result = Obledex.Phoenix.UI.Controls.ShellFileOperation.Copy(sourceFiles, destFiles);

                isCopying = false;
                if (result != 0)
                {
                    Log.Warning(string.Format(Localizer.LS("PhoenixWood.UI.CopyFailed", "文件拷贝失败:{0}！"),
                        Obledex.Phoenix.UI.Controls.ShellFileOperation.GetErrorString(result)));
                    return false;
                }

                Log.Information(string.Format(Localizer.LS("PhoenixWood.UI.CopyFolderSuccess", "拷贝文件夹: {0} 完成！"), sourceFolder));

                return true;
            }
            catch (Exception ex)
            {
                isCopying = false;
                Log.Warning(string.Format(Localizer.LS("PhoenixWood.UI.CopyFolderFailed", "拷贝文件夹: {0} 失败！{1}"), sourceFolder, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// 递归计算需要拷贝的文件
        /// </summary>
        /// <param name="sourcePath">源文件</param>
        /// <param name="destPath">目标文件夹</param>
        /// <param name="sourceFiles">拷贝的文件路径集合</param>
        /// <param name="destFiles">拷贝后的文件路径集合</param>
        internal static void GetCopyPaths(string sourcePath, string destPath, ref List<string> sourceFiles, ref List<string> destFiles)
        {
            // The source folder's own name becomes a new level under destPath: "C:\a\proj" copied
            // to "D:\out" puts its files under "D:\out\proj". If sourcePath ends with a separator,
            // Path.GetFileName returns an empty string and the files go straight into destPath.
            var destFolderName = Path.GetFileName(sourcePath);
            var copyDestPath = Path.Combine(destPath, destFolderName);

            var childrens = Directory.GetFileSystemEntries(sourcePath);
            foreach (var child in childrens)
            {
                if (Directory.Exists(child))
                {
                    // Recursing with copyDestPath as the new parent keeps the tree:
                    // "C:\a\proj\sub\x.dll" maps to "D:\out\proj\sub\x.dll".
                    GetCopyPaths(child, copyDestPath, ref sourceFiles, ref destFiles);
                }
                else
                {
                    var copyDestFilePath = Path.Combine(copyDestPath, Path.GetFileName(child));

                    // A destination folder is created only when a file is found directly in it,
                    // and before any copy starts, so empty source subfolders get no counterpart.
                    if (!Directory.Exists(copyDestPath))
                    {
                        Directory.CreateDirectory(copyDestPath);
                    }

                    sourceFiles.Add(child);
                    destFiles.Add(copyDestFilePath);
                }
            }
        }

        /// <summary>
        /// 创建一个目录
        /// </summary>
        /// <param name="destPath">创建的目录的绝对路径</param>
        /// <returns></returns>
        public bool CreateDirectory(string destPath)
        {
            if (string.IsNullOrEmpty(destPath))
            {
                Log.Warning(Localizer.LS("PhoenixWood.UI.DestFolderIsNotExists", "目标路径不存在，请检查！"));
                return false;
            }

            try
            {
                // Any exception while checking or creating the folder is caught and returns false,
                // and no warning is logged.
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
