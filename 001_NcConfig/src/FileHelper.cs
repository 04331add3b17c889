/*
 * File-system helpers for copying folders and files, checking path characters, creating folders
 * with retries and reading a drive's free space. CopyDirectory walks a tree by copying each
 * level's files through CopyFiles and CopyFile, then recursing into subfolders; ExtractBag uses
 * PathIsInvalid, CreateDirectory and GetHardDiskSpace while unpacking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ICSharpCode.SharpDevelop;

namespace NcConfig
{
    internal class FileHelper
    {
        internal static void CopyDirectory(string sourceDir, string targetDir)
        {
            // A trailing backslash on both paths lets relative names be cut with Substring:
            // C:\s\x.txt minus C:\s\ leaves x.txt.
            if (sourceDir[sourceDir.Length - 1] != '\\')
                sourceDir += "\\";
            if (targetDir[targetDir.Length - 1] != '\\')
                targetDir += "\\";
            if (Directory.Exists(sourceDir))
            {
                if (!Directory.Exists(targetDir))
                    Directory.CreateDirectory(targetDir);
                // Subfolders are copied after this level's files, each under the same name beneath
                // the target.
                if (CopyFiles(sourceDir, targetDir))
                    foreach (var d in Directory.GetDirectories(sourceDir))
                        CopyDirectory(d, Path.Combine(targetDir, d.Substring(sourceDir.Length)));
            }
        }

        private static bool CopyFiles(string sourcePath, string targetPath)
        {
            var srcFiles = Directory.GetFiles(sourcePath);
            foreach (var t in srcFiles)
                CopyFile(t, targetPath + t.Substring(sourcePath.Length));

            return true;
        }

        internal static void CopyFile(string sourcePath, string targetPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sourcePath) || string.IsNullOrWhiteSpace(targetPath))
                    return;

                // Blank paths and a missing source return quietly without copying.
                if (!File.Exists(sourcePath)) return;

                if (File.Exists(targetPath))
                {
                    // Attributes are reset first so that a read-only target can still be deleted.
                    File.SetAttributes(targetPath, FileAttributes.Normal);
                    File.Delete(targetPath);
                }

                // FileShare.ReadWrite allows copying a source that another process still has open,
                // and Flush(true) pushes the copy to disk before the streams close.
                using (var inStream = File.Open(sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var outStream = new FileStream(targetPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    inStream.Position = 0;
                    inStream.CopyTo(outStream);
                    outStream.Flush(true);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the delete above, is rethrown as an IOException that
                // names both paths and keeps the original as its inner exception.
                throw new IOException(string.Format("拷贝文件 {0} 至 {1} 失败！{2}", sourcePath, targetPath, ex.Message), ex);
            }
        }

        #region 路径超长问题

        internal static bool PathIsInvalid(string path)
        {
            var InvalidPathChars = Path.GetInvalidPathChars().ToList();
            // Wildcards are added to the platform's invalid characters; only characters are
            // checked, not length.
            InvalidPathChars.AddRange(new List<char> {'*', '?'});
            var arr = InvalidPathChars.ToArray();
            //是否包含非法字符
            if (path.IndexOfAny(arr) != -1)
                return true;
            return false;
        }

        internal static DirectoryInfo CreateDirectory(string path)
        {
            try
            {
                DirectoryInfo directoryInfo = null;
                const int maxTimes = 15;
                // Up to 15 tries, 200 ms apart; a try counts as done when the last Win32 error is
                // not 5 (access denied) and the folder exists.
                for (var i = 0; i < maxTimes; i++)
                {
                    if (PathIsInvalid(path))
                        throw new FileNotFoundException("create path " + path + " failed. path invalid");

                    directoryInfo = Directory.CreateDirectory(path);

                    if (Marshal.GetLastWin32Error() != 5 && Directory.Exists(path))
                        break;
                    Thread.Sleep(200);
                    SD.Log.Info($"文件夹创建失败: {i}");
                }

                // After 15 failed tries the last DirectoryInfo is returned without an exception;
                // IOExceptions, the invalid-path one included, are logged and rethrown.
                return directoryInfo;
            }
            catch (IOException ex)
            {
                SD.Log.Error(ex);
                throw;
            }
        }

        #endregion 路径超长问题

        public static long GetHardDiskSpace(string diskName)
        {
            long totalSize = 0;
            var drives = DriveInfo.GetDrives();
            foreach (var drive in drives)
            {
                // Names must match exactly, as in C:\, so callers pass an uppercased root; no
                // match returns 0.
                if (drive.Name == diskName) //磁盘名称，如：c:\
                    totalSize = drive.TotalFreeSpace;
            }
            return totalSize;
        }
    }
}
