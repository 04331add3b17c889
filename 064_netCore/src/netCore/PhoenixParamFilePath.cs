/*
 * Resolves configuration file locations across three layered configuration roots (active, OEM,
 * default), falling back to the application base directory. Loading searches these roots in that
 * order and takes the first hit, while saving always targets the active root. A later load
 * therefore finds a saved file before any OEM or default copy. The parameter settings XML can be
 * copied to a separate backup folder with a timestamp file, and that folder can be copied back.
 */
using System;
using System.IO;
using System.Text;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace netCore
{
    public class PhoenixParamFilePath
    {
        /// <summary>
        /// Folder of the parameter backup: D:\CncVendor\XML\ unless the CNCVENDOR_XML_DIR setting
        /// (environment) points elsewhere on this machine.
        /// </summary>
        public static string BackupDir = Environment.GetEnvironmentVariable("CNCVENDOR_XML_DIR") ?? @"D:\CncVendor\XML\";

        /// <summary>
        /// Copies the first ParamsSettingGen.xml found (active, then OEM, then default) into
        /// BackupDir, overwriting any earlier copy, and records the time in BackupTime.txt. Each
        /// branch returns right after its copy, so at most one source is backed up. If no root has
        /// the file, nothing is written.
        /// </summary>
        public static void CAMParamBackUp()
        {
            string path = Phoenix.G.Setting.ActiveConfigDir + "\\XML\\ParamsSettingGen.xml";
            if (File.Exists(path))
            {
                string toPath = BackupDir;
                DirectoryInfo dir = new DirectoryInfo(toPath);
                if (!dir.Exists)
                    dir.Create();

                string fileName = Path.GetFileName(path);
                File.Copy(path, dir.FullName + "\\" + fileName, true);

                // The timestamp is stored as text in the form yyyyMMdd HH:mm:ss and is overwritten
                // on every backup.
                FileHelper.WriteText(toPath + "\\BackupTime.txt", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), Encoding.UTF8);
                return;
            }

            path = Phoenix.G.Setting.OEMConfigDir + "\\XML\\ParamsSettingGen.xml";
            if (File.Exists(path))
            {
                string toPath = BackupDir;
                DirectoryInfo dir = new DirectoryInfo(toPath);
                if (!dir.Exists)
                    dir.Create();

                string fileName = Path.GetFileName(path);
                File.Copy(path, dir.FullName + "\\" + fileName, true);

                FileHelper.WriteText(toPath + "\\BackupTime.txt", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), Encoding.UTF8);
                return;
            }
            path = Phoenix.G.Setting.DefaultConfigDir + "\\XML\\ParamsSettingGen.xml";
            if (File.Exists(path))
            {
                string toPath = BackupDir;
                DirectoryInfo dir = new DirectoryInfo(toPath);
                if (!dir.Exists)
                    dir.Create();

                string fileName = Path.GetFileName(path);
                File.Copy(path, dir.FullName + "\\" + fileName, true);

                FileHelper.WriteText(toPath + "\\BackupTime.txt", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), Encoding.UTF8);
                return;
            }

        }

        /// <summary>
        /// Copies everything in BackupDir into the active root's XML folder, then removes the
        /// timestamp file from the backup folder.
        /// </summary>
        public static void CAMParamRecover()
        {
            string paramPath = Phoenix.G.Setting.ActiveConfigDir + "XML";

            string fromPath = BackupDir;

            FileHelper.CopyFolder(fromPath, paramPath);
            FileHelper.DeleteFile(fromPath + "\\BackupTime.txt");
        }


        /// <summary>
        /// Creates the subfolder under each of the three roots when it is missing. For example,
        /// path "XML" gives ActiveConfigDir+"XML", OEMConfigDir+"XML" and DefaultConfigDir+"XML".
        /// It returns early for an empty path or when no settings are loaded.
        /// </summary>
        static void CreatDirctory(string path)
        {
            if (string.IsNullOrEmpty(path)) return;

            if (Phoenix.G.Setting == null)
            {
                return;
            }
            if (!Directory.Exists(Phoenix.G.Setting.ActiveConfigDir + path))
            {
                Directory.CreateDirectory(Phoenix.G.Setting.ActiveConfigDir + path);
            }
            if (!Directory.Exists(Phoenix.G.Setting.OEMConfigDir + path))
            {
                Directory.CreateDirectory(Phoenix.G.Setting.OEMConfigDir + path);
            }
            if (!Directory.Exists(Phoenix.G.Setting.DefaultConfigDir + path))
            {
                Directory.CreateDirectory(Phoenix.G.Setting.DefaultConfigDir + path);
            }
        }

        /// <summary>
        /// Returns the first existing path+fileName under the active, OEM and default roots, in
        /// that order. If none has the file, it returns the base-directory path even though that
        /// file may not exist either. It returns an empty string only when settings are null. It
        /// also creates the folders as a side effect.
        /// </summary>
        public static string GetLoadFilePath(string path, string fileName)
        {
            CreatDirctory(path);

            if (Phoenix.G.Setting == null)
            {
                return string.Empty;
            }
            if (File.Exists(Phoenix.G.Setting.ActiveConfigDir + path + "\\" + fileName))
            {
                return Phoenix.G.Setting.ActiveConfigDir + path + "\\" + fileName;
            }
            if (File.Exists(Phoenix.G.Setting.OEMConfigDir + path + "\\" + fileName))
            {
                return Phoenix.G.Setting.OEMConfigDir + path + "\\" + fileName;
            }
            if (File.Exists(Phoenix.G.Setting.DefaultConfigDir + path + "\\" + fileName))
            {
                return Phoenix.G.Setting.DefaultConfigDir + path + "\\" + fileName;
            }
            return AppDomain.CurrentDomain.BaseDirectory + path + "\\" + fileName;
        }

        /// <summary>
        /// Uses the same root order as GetLoadFilePath, but returns every entry named fileNameNoExt
        /// with any extension from the first root that has a match. It returns null when no root
        /// matches.
        /// </summary>
        public static string[] GetLoadFilesPaths(string path, string fileNameNoExt)
        {
            string[] sRes = Getfiles(Phoenix.G.Setting.ActiveConfigDir + path, fileNameNoExt);
            if (sRes != null && sRes.Length >0)
            {
                return sRes;
            }
            sRes = Getfiles(Phoenix.G.Setting.OEMConfigDir + path,  fileNameNoExt);
            if (sRes != null && sRes.Length > 0)
            {
                return sRes;
            }

            sRes = Getfiles(Phoenix.G.Setting.DefaultConfigDir + path, fileNameNoExt);
            if (sRes != null && sRes.Length > 0)
            {
                return sRes;
            }

            sRes = Getfiles(AppDomain.CurrentDomain.BaseDirectory + path, fileNameNoExt);
            if (sRes != null && sRes.Length > 0)
            {
                return sRes;
            }

            return null;
        }

        private static string[] Getfiles(string directorypath, string filepathnoext)
        {
            if (Directory.Exists(directorypath))
            {
                try
                {
                    // The pattern fileNameNoExt.* matches, for example, Tool.xml and Tool.bak.
                    // Because GetFileSystemEntries is used, folders with matching names are
                    // returned as well.
                    string[] files = Directory.GetFileSystemEntries(directorypath, filepathnoext + ".*");
                    if (files.Length > 0)
                    {
                        return files;
                    }
                }
                catch (Exception ex)
                {
                    // Errors during the search are logged and reported as null, so the caller
                    // moves on to the next root.
                    Log.Write("Inner", ex.Message);
                    return null;
                }
               
            }
            return null;
        }

        /// <summary>
        /// Writes always go to the active root, so a saved file takes precedence over OEM and
        /// default copies on the next load.
        /// </summary>
        public static string GetSaveFilePath(string path, string fileName)
        {
            CreatDirctory(path);
            if (Phoenix.G.Setting == null)
            {
                return AppDomain.CurrentDomain.BaseDirectory + path + "\\" + fileName;
            }
            return Phoenix.G.Setting.ActiveConfigDir + path + "\\" + fileName;
        }
    }
}
