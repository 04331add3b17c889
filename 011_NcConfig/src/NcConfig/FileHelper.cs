/*
 * File-system helpers. CopyDirectory copies a tree level by level: CopyFiles copies that level's
 * files through CopyFile, then the method recurses into the subdirectories. CreateDirectory
 * retries creation and rejects paths that PathIsInvalid flags for invalid or wildcard characters.
 * GetHardDiskSpace reports the free space of one drive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using ICSharpCode.SharpDevelop;
using System.Security.Cryptography;

namespace NcConfig
{
    class FileHelper
    {
        internal static void CopyDirectory(string sourceDir, string targetDir)
        {
            // Both paths get a trailing backslash so that Substring(sourceDir.Length) later yields
            // the bare relative name; an empty string throws here.
            if (sourceDir[sourceDir.Length - 1] != '\\')
            {
                sourceDir = sourceDir + "\\";
            }


            if (targetDir[targetDir.Length - 1] != '\\')
            {
                targetDir = targetDir + "\\";
            }

            if (Directory.Exists(sourceDir))
            {
                if (!Directory.Exists(targetDir))
                    Directory.CreateDirectory(targetDir);


                // Files of this level are copied before any subdirectory, and an exception from
                // CopyFiles stops the whole copy.
                if (CopyFiles(sourceDir, targetDir)) //先来复制文件 
                {
                    string[] directionName = Directory.GetDirectories(sourceDir);
                    foreach (string directionPath in directionName)
                    {
                        // For example, source C:\a\ with subdirectory C:\a\b maps to target
                        // D:\t\b, and the recursive call adds its trailing backslash.
                        CopyDirectory(directionPath, Path.Combine(targetDir, directionPath.Substring(sourceDir.Length)));
                    }
                }

           }
        }

        private static bool CopyFiles(string sourcePath, string targetPath)
        {
            //复制文件 
            string[] files = Directory.GetFiles(sourcePath);
            foreach (string filePath in files)
            {
                // Because sourcePath ends with a backslash, the substring is just the file name,
                // appended to targetPath, which also ends with one.
                CopyFile(filePath, targetPath + filePath.Substring(sourcePath.Length));
            }

            return true;
        }

        internal static void CopyFile(string sourcePath, string targetPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sourcePath) || string.IsNullOrWhiteSpace(targetPath))
                {
                    return;
                }

                if (!File.Exists(sourcePath))
                {
                    return;
                }

                // An existing target has its attributes cleared first so a read-only file can
                // still be deleted and replaced.
                if (File.Exists(targetPath))
                {
                    File.SetAttributes(targetPath, FileAttributes.Normal);
                    File.Delete(targetPath);
                }

                // FileShare.ReadWrite lets the source be read while another process holds it open
                // for writing; Flush(true) pushes the data to disk before the streams close.
                using (FileStream fsSource = File.Open(sourcePath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))
                {
                    using (FileStream fsTarget = new FileStream(targetPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        fsSource.Position = 0;
                        fsSource.CopyTo(fsTarget);
                        fsTarget.Flush(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the delete above, is rethrown as an IOException naming
                // both paths and keeping the inner exception.
                throw new IOException(string.Format("拷贝文件 {0} 至 {1} 失败！{2}", sourcePath, targetPath, ex.Message), ex);
            }
        }

        internal static bool PathIsInvalid(string path)
        {
            List<char> invalidPathChars = Path.GetInvalidPathChars().ToList();
            // Wildcards are added to the platform's invalid path characters, so a path like
            // D:\out\* counts as invalid.
            invalidPathChars.AddRange(new List<char>() { '*', '?' });
            char[] invalidPathChars_ = invalidPathChars.ToArray();

            return path.IndexOfAny(invalidPathChars_) == -1 ? false : true;
        }

        internal static DirectoryInfo CreateDirectory(string path)
        {
            try
            {
                DirectoryInfo di = null;
                // Makes up to 15 attempts with 200 ms pauses, about 3 seconds of waiting at most.
                // The loop stops once the last Win32 error is not 5 and the directory exists;
                // otherwise the DirectoryInfo of the final attempt is still returned.
                for (int i = 0; i < 15; i++)
                {
                    if (PathIsInvalid(path))
                    {
                        // FileNotFoundException derives from IOException, so the catch below also
                        // logs it and rethrows it.
                        throw new FileNotFoundException($"create path {path} failed. path invalid");
                    }

                    di = Directory.CreateDirectory(path);
                    int error = Marshal.GetLastWin32Error();
                    if (error != 5 && Directory.Exists(path))
                    {
                        break;
                    }
                    Thread.Sleep(200);
                    SD.Log.Info($"文件夹创建失败: {i}");
                }
                return di;
            }
            catch (IOException ex)
            {
                SD.Log.Error(ex);
                throw;
            }
        }

        public static Int64 GetHardDiskSpace(string diskName)
        {
            Int64 hardDiskSpace = 0;
            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (var drive in drives)
            {
                // Name must match exactly, e.g. "C:\" including the backslash; an unmatched name
                // returns 0.
                if (drive.Name == diskName)//如果Name属性的值为给定的盘符 
                {
                    hardDiskSpace = drive.TotalFreeSpace; ////可用剩余空间 
                }
            }
            return hardDiskSpace;

        }

    }
}
