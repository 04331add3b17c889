using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace netCore
{
    /// <summary>File and folder operations of the parameter backup/restore and the NC-param files.</summary>
    public static class FileHelper
    {
        public static bool IsExistFile(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        public static bool IsExistDirectory(string directoryPath)
        {
            return !string.IsNullOrEmpty(directoryPath) && Directory.Exists(directoryPath);
        }

        /// <summary>The file name of a path without its folder and extension.</summary>
        public static string GetFileNameNoExtension(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath);
        }

        /// <summary>Creates the file (and its folder) when it does not exist; an existing file is left as it is.</summary>
        public static void CreateFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || File.Exists(filePath))
                return;
            CreateDirectory(Path.GetDirectoryName(filePath));
            File.Create(filePath).Dispose();
        }

        public static void CreateDirectory(string dir)
        {
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>The folder part of a file path.</summary>
        public static string GetFileDirByPath(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }

        /// <summary>The file name of a path with its extension, without its folder.</summary>
        public static string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        /// <summary>Every line of a text file.</summary>
        public static string[] GetAllLines(string filePath)
        {
            return File.ReadAllLines(filePath);
        }

        /// <summary>The parent folder of the application's base folder (without a trailing separator).</summary>
        public static string CurBaseParentPath()
        {
            return Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>The extension of a file path, with its dot (".anc"); "" when it has none.</summary>
        public static string GetExtensionByPath(string filePath)
        {
            return Path.GetExtension(filePath);
        }

        public static void CopyFile(string fromPath, string toPath)
        {
            CreateDirectory(GetFileDirByPath(toPath));
            File.Copy(fromPath, toPath, true);
        }

        public static void DeleteFile(string filePath)
        {
            if (IsExistFile(filePath))
                File.Delete(filePath);
        }

        public static void WriteText(string filePath, string text, Encoding encoding)
        {
            CreateDirectory(GetFileDirByPath(filePath));
            File.WriteAllText(filePath, text, encoding);
        }

        /// <summary>Copies every file and sub-folder of fromDir into toDir, overwriting.</summary>
        public static void CopyFolder(string fromDir, string toDir)
        {
            if (!Directory.Exists(fromDir))
                return;
            CreateDirectory(toDir);
            foreach (string file in Directory.GetFiles(fromDir))
                File.Copy(file, Path.Combine(toDir, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(fromDir))
                CopyFolder(dir, Path.Combine(toDir, Path.GetFileName(dir)));
        }
    }

    /// <summary>Reads values of an ini file ([section] key=value); a missing file, section or key gives "".</summary>
    public static class IniHelper
    {
        public static string IniReadValue(string section, string key, string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return string.Empty;
            string current = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                    continue;
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                if (string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return string.Empty;
        }
    }
}
