using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NcConfig;

namespace FileFormatCheck
{
    /// <summary>
    /// Shared helpers for the file scanners: the folders to scan, file lookup by pattern, config
    /// pattern reading and the XML parse check.
    /// </summary>
    static class CheckService
    {
        static CheckService()
        {
            // Runs once per process, so the folder list reflects the Phoenix instance at first use
            // and is not refreshed later.
            Dirs.AddRange(new string[] { Phoenix.Instance.OEMConfigDir, Phoenix.Instance.ActiveConfigDir, Phoenix.Instance.AssetsDir, Phoenix.Instance.InstallDir });
        }

        internal static List<string> Dirs { get; } = new List<string>();

        internal static List<string> GetFiles(List<string> dirs, List<string> patterns)
        {
            List<string> files = new List<string>();
            foreach (string dir in dirs)
            {
                foreach (string pattern in patterns)
                {
                    // A missing folder is skipped rather than raising DirectoryNotFoundException,
                    // so unset or absent paths yield no files.
                    if (Directory.Exists(dir))
                    {
                        // Searches subfolders too, so overlapping folders (one inside another)
                        // return the same file more than once.
                        string[] fileArray = Directory.GetFiles(dir, pattern.Trim(), SearchOption.AllDirectories);
                        files.AddRange(fileArray);
                    }
                }
            }
            // Removes duplicates from overlapping folders and overlapping patterns, so each file
            // is checked and reported once.
            files = files.Distinct().ToList();
            return files;
        }

        /// <summary>
        /// Get pattern in config xml file.
        /// </summary>
        internal static List<string> GetConfigPattner(string path,string id)
        {
            List<string> files = new List<string>();
            // Reads a semicolon-separated pattern list, e.g. " *.ini ; ;*.def" gives "*.ini" and
            // "*.def"; an empty or missing value gives an empty list.
            string searchPaterns = NcConfig.ConfigHelper.AddInConfigReader.ReadConfigString(path, id, false);
            if (!String.IsNullOrEmpty(searchPaterns))
            {
                string[] patterns = searchPaterns.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string pattern in patterns)
                {
                    string trimedPattern = pattern.Trim();
                    if (!string.IsNullOrWhiteSpace(trimedPattern))
                    {
                        files.Add(trimedPattern);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Check the given xml file is right or not. If the file can't be loaded, the exception message is returned in message.
        /// </summary>
        /// <param name="path">Xml file path.</param>
        /// <param name="message">Exception message, or empty string when the file is right.</param>
        /// <returns>File is right or not.</returns>
        internal static bool CheckXmlFile(string path, out string message)
        {
            bool isPass = true;
            message = string.Empty;
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Any failure to load, whether a parse error or a read error, counts as a failed
                // file and its message is kept.
                doc.Load(path);
            }
            catch (Exception exp)
            {
                message = exp.Message;
                isPass = false;
            }
            return isPass;
        }
    }
}
