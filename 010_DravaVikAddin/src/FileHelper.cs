/*
 * Helpers for finding configuration resources and files on disk. GetDefaultPath resolves a
 * relative file name against an ordered list of configuration and installation directories.
 * GetFile collects files recursively, filtered by extension. TryGetLsNodeName maps known
 * reference-case file names to localized display names.
 */
using NcConfig;
using System;
using System.Collections.Generic;
using System.IO;

namespace DravaVik.Addin
{
    public class FileHelper
    {
        /// <summary>
        /// Search order for relative names; the list is filled once, when the class is first used,
        /// so it holds the directory values read at that moment.
        /// </summary>
        internal static List<string> ResourceDirectory { get; } = new List<string>() { Phoenix.Instance.ActiveConfigDir, Phoenix.Instance.OEMConfigDir, Phoenix.Instance.TocsDir, Phoenix.Instance.InstallDir };

        /// <summary>
        /// 根据资源文件名，获取资源路径
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件路径</returns>
        public static string GetDefaultPath(string fileName)
        {
            // Null, empty or whitespace input comes back unchanged.
            if (string.IsNullOrWhiteSpace(fileName)) return fileName;
            //若已为绝对路径则无需操作
            if (Path.IsPathRooted(fileName)) return fileName;
            string resPath = fileName;

            foreach (var path in ResourceDirectory)
            {
                //若为相对路径: ActiveConfigDir -> OEMConfigDir -> TocDir -> InstallDir
                string tempPath = Path.GetFullPath(Path.Combine(path, fileName));
                // The first directory that contains the file wins; for example, a name present in
                // both ActiveConfigDir and InstallDir resolves to the ActiveConfigDir copy.
                if (File.Exists(tempPath))
                {
                    return tempPath;
                }
            }
            // When no directory holds the file, the relative name is returned as given, so the
            // result alone does not show whether the file was found.
            return resPath;
        }

        /// <summary>
        /// 获取目录下指定类型的文件
        /// </summary>
        /// <param name="path">目录路径</param>
        /// <param name="extName">类型。格式为：.后缀名，例：.ModMag</param>
        /// <returns>符合条件的文件数组</returns>
        public static List<FileInfo> GetFile(string path, string extName = null)
        {
            try
            {
                var res = new List<FileInfo>();
                string[] sDirs = Directory.GetDirectories(path);
                var dir = new DirectoryInfo(path);
                var files = dir.GetFiles();
                if (files.Length != 0 || sDirs.Length != 0)
                {
                    foreach (var file in files)
                    {
                        // Matching is a case-insensitive substring test of the file's extension
                        // within extName, so extName ".ModMag" also accepts ".Mod", and a file
                        // with no extension (empty Extension) matches any filter.
                        if (extName == null || extName.ToLower().IndexOf(file.Extension.ToLower(), StringComparison.Ordinal) >= 0)
                        {
                            res.Add(file);
                        }
                    }
                    foreach (string direction in sDirs)
                    {
                        // A null result from a subdirectory that threw is replaced by an empty
                        // list, so the files from its sibling directories are still collected.
                        res.AddRange(GetFile(direction, extName) ?? new List<FileInfo>());
                    }
                }
                return res;
            }
            catch (Exception ex)
            {
                // Any exception at this level, for example a missing or inaccessible directory,
                // yields null rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// 尝试赋予参考案例子节点一个合适的名称
        /// </summary>
        /// <param name="dir">文件路径</param>
        /// <param name="name">子节点名</param>
        /// <returns></returns>
        public static bool TryGetLsNodeName(string dir, out string name)
        {
            // The name starts as the generic localized label and gets a suffix only for the three
            // known file names.
            name = Obledex.Laser.NcConfig.Data.Localizer.LS("DravaVik.ReferenceCase", "参考案例");
            var res = true;
            var fileName = Path.GetFileNameWithoutExtension(dir);
            // Compares the file name without its extension, so the folders in dir and the
            // extension do not matter, but the case and spacing of the name must match exactly.
            switch (fileName)
            {
                case "Reference Cases - Dual station processing":
                    res = true;
                    name += " - " + Obledex.Laser.NcConfig.Data.Localizer.LS("DravaVik.DualStationProcessing", "双工位加工");
                    break;
                case "Reference Cases - Execute actions based on the pipe material":

                    res = true;
                    name += " - " + Obledex.Laser.NcConfig.Data.Localizer.LS("DravaVik.ExecuteActionsBasedOnThePipeMaterial", "根据管材执行动作");
                    break;
                case "Reference Cases - Waiting for port signal":

                    res = true;
                    name += " - " + Obledex.Laser.NcConfig.Data.Localizer.LS("DravaVik.WaitingForPortSignal", "等待端口信号");
                    break;
                // Unknown names return false, with the name set back to the generic label.
                default:
                    res = false;
                    name = Obledex.Laser.NcConfig.Data.Localizer.LS("DravaVik.ReferenceCase", "参考案例");
                    break;
            }

            return res;
        }
    }
}
