using Packup.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PackUp
{
    static class PathHelper
    {
        /// <summary>
        /// 将源文件夹中的文件和子文件夹合并至目标文件夹  
        /// </summary>
        /// <param name="sourcePath">源文件夹的物理路径</param>
        /// <param name="targetPath">目标文件夹的物理路径</param>
        /// <param name="ignoredPaths">忽略的文件或子文件夹路径, 每一项可以包含路径, 文件名{.ext}或子文件夹名</param>
        public static void MergeDirectory(string sourcePath, string targetPath, List<string> ignoredPaths = null)
        {

            if (string.IsNullOrEmpty(sourcePath.Trim()) || string.IsNullOrEmpty(targetPath.Trim()))
            {
                return;
            }

            if (sourcePath.PathIsInvalid() || targetPath.PathIsInvalid())
            {
                return;
            }

            List<string> ignoredEntries = new List<string>();
            if (ignoredPaths != null && ignoredPaths.Count > 0)
            {
                foreach (string item in ignoredPaths)
                {
                    string p = item.Trim();
                    if (p.PathIsInvalid())
                    {
                        continue;
                    }

                    if (Path.HasExtension(p))
                    {
                        ignoredEntries.Add(p);
                    }
                    else
                    {
                        ignoredEntries.Add(Path.Combine(targetPath, p));
                    }
                }
            }

            DoMergeDirectory(sourcePath, targetPath, ignoredEntries);
        }

        private static void DoMergeDirectory(string sourcePath, string targetPath, List<string> ignoredEntries = null)
        {
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);
            foreach (DirectoryInfo subDir in sourceDir.GetDirectories())
            {
                string subTargetPath = Path.Combine(targetPath, subDir.Name);
                if (!Directory.Exists(subTargetPath))
                {
                    if (!ignoredEntries.Contains(subTargetPath, StringComparer.OrdinalIgnoreCase))
                    {
                        Directory.CreateDirectory(subTargetPath);
                    }
                    else
                    {
                        continue;
                    }
                }
                DoMergeDirectory(subDir.FullName, subTargetPath, ignoredEntries);
            }

            foreach (FileInfo file in sourceDir.GetFiles())
            {
                string targetFile = Path.Combine(targetPath, file.Name);
                if (!File.Exists(targetFile))
                {
                    if (!ignoredEntries.Contains(file.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        File.Copy(file.FullName, targetFile);
                    }
                }
            }
        }


        public static string Prefix_G => "Phoenix.G.";

        public static string Prefix_Sharp => "#";

        public static string RemoveAddressPrefix(this string source)
        {
            return source.Replace(Prefix_G, string.Empty).Replace(Prefix_Sharp, string.Empty);
        }


        public static bool Equals(this string source, string target, bool ignorePrefix)
        {
            if (ignorePrefix)
            {
                return source.RemoveAddressPrefix().Equals(target.RemoveAddressPrefix());
            }
            else
            {
                return source.Equals(target);
            }
        }
    }
}
