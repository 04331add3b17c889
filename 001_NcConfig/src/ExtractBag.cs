/*
 * Unpacks a release package that embeds a configuration file and a backup archive between marker
 * bytes, then unzips that archive into a Config folder. Extract stores the paths in static fields
 * and starts a background task that runs ExtractRelease and then ExtractDataZip, while a second
 * task deletes older sibling backup folders. Callers follow progress through two events:
 * WaitExtract signals that configuration reading has finished or produced no file, and
 * WaitZipExtract that unzipping has ended, successfully or not. ReadConfig fills the static
 * BaseDirectory and DefaultLanguage fields, and each zip entry must stay inside the target folder
 * before it is written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpZipLib.Zip;

namespace NcConfig
{
    internal static class ExtractBag
    {
        #region 常量

        /// <summary>
        /// Name of the archive that ExtractRelease writes and that ExtractDataZip reads by default,
        /// inside DataBackupDataDirPath.
        /// </summary>
        private const string DATABACKUP_ZIP = "DataBackup.zip"; //数据备份包

        #endregion

        private static string BagPath;
        /// <summary>
        /// Working folder for extracted files; set by Extract, then replaced by ExtractDataZip with
        /// its target folder.
        /// </summary>
        private static string DataBackupDataDirPath;
        /// <summary>
        /// Unlike DataBackupDataDirPath, ExtractDataZip never reassigns this, so ClearTempDir keeps
        /// the folder that Extract was given.
        /// </summary>
        private static string CurrentBackupDirPath;

        /// <summary>
        /// Serializes writes to SharpZipLib's process-wide name-encoding setting in
        /// SetDefaultCodePage.
        /// </summary>
        private static readonly object lockObj = new object();
        /// <summary>
        /// Created by Extract, and again by ExtractDataZip when it is given explicit paths.
        /// </summary>
        internal static AutoResetEvent WaitExtract;
        /// <summary>
        /// Set when ExtractDataZip ends, including on an early return or a failure.
        /// </summary>
        internal static AutoResetEvent WaitZipExtract;

        public const string EXE = ".exe";

        public const string USERPKG = ".userpkg";

        public const string CONFIG = "Config";

        /// <summary>
        /// Checked inside the scan and unzip loops, which stop early once cancellation is
        /// requested.
        /// </summary>
        internal static CancellationTokenSource AsynCancellationToken = new CancellationTokenSource();

        /// <summary>
        /// Either zh-CN or en-US once ReadConfig has run.
        /// </summary>
        public static string DefaultLanguage;

        /// <summary>
        /// Value of the BaseDirectory element from the last config read; left unchanged when that
        /// element is missing.
        /// </summary>
        public static string BaseDirectory;
        /// <summary>
        /// 解压包
        /// </summary>
        internal static void Extract(string bagPath, string dataBackupDataDirPath)
        {
            BagPath = bagPath;
            DataBackupDataDirPath = dataBackupDataDirPath;
            CurrentBackupDirPath = dataBackupDataDirPath;
            // An AutoResetEvent keeps a Set until one waiter consumes it, so a caller that starts
            // waiting after the task has already signalled still returns.
            WaitExtract = new AutoResetEvent(false);
            WaitZipExtract = new AutoResetEvent(false);

            // ExtractDataZip has to follow ExtractRelease, because DataBackup.zip exists on disk
            // only once the scan has written it.
            Task.Factory.StartNew(
                () =>
                {
                    ExtractRelease();
                    ExtractDataZip();
                }, AsynCancellationToken.Token);

            using (var autoEvent = new AutoResetEvent(false))
            {
                // Runs in parallel with extraction; it skips only the current backup folder, so
                // that folder survives.
                Task.Factory.StartNew(ClearTempDir);
            }
        }

        /// <summary>
        /// Switches SharpZipLib's global entry-name encoding to Unicode before any archive is read;
        /// failures are only logged.
        /// </summary>
        private static void SetDefaultCodePage()
        {
            try
            {
                lock (lockObj)
                {
                    ZipStrings.UseUnicode = true;
                }
            }
            catch (Exception ex)
            {
                SD.Log.Error("ExtractDataZip", ex);
            }
        }

        /// <summary>
        ///  解压发布包
        /// </summary>
        internal static void ExtractRelease()
        {
            // The whole package is read into memory for the marker scan, and the stream stays open
            // so CreateFile can seek back into it.
            var pkgStream = new FileStream(BagPath, FileMode.Open, FileAccess.Read);

            var data = new byte[pkgStream.Length];
            pkgStream.Read(data, 0, (int)pkgStream.Length);

            // Sections are framed by five-byte markers: ESC z i p # opens the archive and # z i p
            // ESC closes it, with c f g marking the configuration in the same way.
            var esc = (byte)27;
            // -1 means the opening marker has not been seen yet.
            var configBegin = -1;
            var configEnd = -1;
            var zipBegin = -1;
            var zipEnd = -1;

            for (var i = 0; i < data.Length - 1; i++)
            {
                if (AsynCancellationToken.IsCancellationRequested)
                    break;

                var current = data[i];
                if (current == esc)
                    //Esc
                    if (data[i + 1] == 'z' &&
                        data[i + 2] == 'i' &&
                        data[i + 3] == 'p' &&
                        data[i + 4] == '#')
                    {
                        // Example: an ESC at offset 100 gives zipBegin 105, the first byte after
                        // the marker, and i becomes 104, so the loop increment resumes at 105.
                        zipBegin = i + 5;
                        i = i + 4;
                    }
                    else if (data[i + 1] == 'c' &&
                             data[i + 2] == 'f' &&
                             data[i + 3] == 'g' &&
                             data[i + 4] == '#')
                    {
                        configBegin = i + 5;
                        i = i + 4;
                    }

                if (current == '#')
                    if (data[i + 1] == 'z' &&
                        data[i + 2] == 'i' &&
                        data[i + 3] == 'p' &&
                        data[i + 4] == esc)
                    {
                        // A '#' at offset 900 gives zipEnd 905, one past the closing ESC.
                        zipEnd = i + 5;
                        i = i + 4;

                        const string fileName = "~DataBackup.zip";
                        var filePath = Path.Combine(DataBackupDataDirPath, fileName);

                        // Written under a temporary name and then moved, so a half-written file
                        // never appears as DataBackup.zip. An existing DataBackup.zip is replaced.
                        CreateFile(pkgStream, filePath, zipBegin, zipEnd);

                        if (File.Exists(Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP)))
                            File.Delete(Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP));
                        File.Move(filePath, Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP));
                    }
                    else if (data[i + 1] == 'c' &&
                             data[i + 2] == 'f' &&
                             data[i + 3] == 'g' &&
                             data[i + 4] == esc)
                    {
                        // Unlike zipEnd, configEnd is the '#' itself, so the closing marker stays
                        // out of Config.cfg: a '#' at 500 copies bytes up to 499.
                        configEnd = i;
                        i = i + 4;

                        CreateFile(pkgStream, Path.Combine(DataBackupDataDirPath, $"{CONFIG}.cfg"), configBegin,
                            configEnd);

                        // The file is parsed at once, so BaseDirectory and DefaultLanguage are
                        // ready before waiters on WaitExtract are released.
                        ReadConfig(Path.Combine(DataBackupDataDirPath, $"{CONFIG}.cfg"));

                        WaitExtract.Set();
                    }
            }

            pkgStream.Close();

            // When the scan wrote no Config.cfg, WaitExtract is still set so that a waiter does
            // not block forever.
            if (!File.Exists(Path.Combine(DataBackupDataDirPath, $"{CONFIG}.cfg")))
                WaitExtract.Set();
        }

        /// <summary>
        /// 解压备份包
        /// </summary>
        internal static void ExtractDataZip(string sourcePath = "", string targetDir = "")
        {
            // Only times the extraction for the closing log entry.
            var errorRecord = new Stopwatch();
            errorRecord.Restart();
            SetDefaultCodePage();
            var pkg = string.Empty;
            // With no arguments it unpacks this run's DataBackup.zip into a Config subfolder; with
            // explicit paths it works on any archive and resets WaitExtract first.
            if (string.IsNullOrWhiteSpace(sourcePath) && string.IsNullOrWhiteSpace(targetDir))
            {
                pkg = Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP);
                targetDir = Path.Combine(DataBackupDataDirPath, CONFIG);
            }
            else
            {
                WaitExtract = new AutoResetEvent(false);
                pkg = sourcePath;
                targetDir = Path.Combine(targetDir);
            }

            // Continues if either the archive or the target folder exists; a missing archive then
            // fails in File.OpenRead and is logged by the catch.
            if (!File.Exists(pkg) && !Directory.Exists(targetDir))
            {
                WaitZipExtract.Set();
                return;
            }

            // Repoints the shared working folder, so every containment check and the Config.cfg
            // match below use the target folder.
            DataBackupDataDirPath = targetDir;
            Stream dataZipStream = null;
            try
            {
                dataZipStream = File.OpenRead(pkg);

                // An empty archive counts as an error and is only logged by the catch; finally
                // still sets WaitZipExtract.
                if (dataZipStream.Length == 0)
                    throw new IOException($"{pkg}: {dataZipStream.Length} byte");
                var s = new ZipInputStream(dataZipStream);


                ZipEntry entry;
                while ((entry = s.GetNextEntry()) != null)
                {
                    if (AsynCancellationToken.IsCancellationRequested)
                        break;

                    var dirName = Path.Combine(DataBackupDataDirPath, Path.GetDirectoryName(entry.Name));
                    var fileName = Path.GetFileName(entry.Name);

                    // An entry such as ../x.cfg resolves outside the target and throws; the catch
                    // then ends the whole extraction, and entries already written stay in place.
                    if (!IsInsideDirectory(DataBackupDataDirPath, dirName))
                        throw new FileNotFoundException("package file path " + entry.Name + " invalid");

                    if (!string.IsNullOrWhiteSpace(dirName))
                    {
                        targetDir = Path.Combine(targetDir, dirName);

                        FileHelper.CreateDirectory(targetDir);
                    }

                    // Directory entries have no file name and are skipped once their folder
                    // exists.
                    if (s.Length < 0 || string.IsNullOrWhiteSpace(fileName))
                        continue;

                    var filePath = Path.Combine(targetDir, fileName);

                    if (!IsInsideDirectory(DataBackupDataDirPath, filePath))
                        throw new FileNotFoundException("package file path " + entry.Name + " invalid");

                    var data = new byte[s.Length];

                    s.Read(data, 0, data.Length);

                    // GetPathRoot gives for example c:\, uppercased to C:\ to match DriveInfo
                    // names; if no drive matches, free space reads as 0 and any non-empty entry
                    // throws.
                    if (FileHelper.GetHardDiskSpace(Path.GetPathRoot(filePath).ToUpper()) < data.Length)
                        throw new InvalidDataException($"{filePath}: {data.Length} byte");

                    if (Path.GetFileName(entry.Name).IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                        throw new FileNotFoundException("file name " + entry.Name + " invalid");

                    if (FileHelper.PathIsInvalid(entry.Name))
                        throw new FileNotFoundException("package file path " + entry.Name + " invalid");

                    WriteFile(filePath, data);
                    // Only a Config.cfg at the top of the target folder is parsed and releases
                    // WaitExtract; copies in subfolders are just written.
                    if (filePath.Equals(Path.Combine(DataBackupDataDirPath, $"{CONFIG}.cfg"),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        ReadConfig(filePath);
                        WaitExtract?.Set();
                    }
                }
            }
            catch (Exception ex)
            {
                SD.Log.Error("ExtractDataZip", ex);
            }
            finally
            {
                // Set in every outcome, so waiters on WaitZipExtract are released even after an
                // exception.
                WaitZipExtract?.Set();

                dataZipStream?.Dispose();
                errorRecord.Stop();
                SD.Log.Info($"结束解压DataBackup.zip文件，耗时{errorRecord.ElapsedMilliseconds}mm");
            }
        }

        /// <summary>
        /// 清理临时目录
        /// </summary>
        internal static void ClearTempDir()
        {
            // Falls back to DataBackupDataDirPath when Extract has not set CurrentBackupDirPath.
            var currentDir = CurrentBackupDirPath ?? DataBackupDataDirPath;
            var tempPath = Directory.GetParent(currentDir).FullName;
            if (!Directory.Exists(tempPath))
                return;
            // Example: with C:\T\B2 current, siblings C:\T\B1 and C:\T\B3 are deleted recursively;
            // the match is exact string equality, and a folder that cannot be deleted is skipped
            // silently.
            foreach (var directory in Directory.GetDirectories(tempPath, "*", SearchOption.TopDirectoryOnly))
                try
                {
                    if (directory == currentDir)
                        continue;
                    Directory.Delete(directory, true);
                }
                catch
                {
                }

            SD.Log.Info("清理临时目录下的过往备份数据--完成");
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="fileStream">Stream</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="beginPos">开始位置</param>
        /// <param name="endPos">结束位置</param>
        private static void CreateFile(FileStream fileStream, string filePath, int beginPos, int endPos)
        {
            // An empty or reversed range writes nothing.
            if (endPos <= beginPos)
                return;

            var data = new byte[endPos - beginPos];
            // Seeking the shared stream does not disturb the scan, which walks the in-memory copy.
            fileStream.Position = beginPos;
            fileStream.Read(data, 0, data.Length);
            using (var dest = File.Create(filePath))
            {
                dest.Write(data, 0, data.Length);

                dest.Flush();
            }
        }

        /// <summary>
        ///     写入文件
        /// </summary>
        /// <param name="destFileName">文件名</param>
        /// <param name="bytes">二进制流</param>
        internal static void WriteFile(string destFileName, byte[] bytes)
        {
            if (FileHelper.PathIsInvalid(destFileName))
                throw new IOException("file path invalid:" + destFileName);

            // FileMode.Create replaces an existing file, WriteThrough asks the OS to write to disk
            // instead of only caching, and FileShare.None keeps other openers out during the
            // write.
            using (var fs = new FileStream(destFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096,
                FileOptions.WriteThrough))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
        }

        private static bool IsInsideDirectory(string baseDir, string path)
        {
            // Both paths are normalised to end in exactly one separator, so base C:\a contains
            // C:\a\b and C:\a itself but not C:\ab; case is ignored.
            var root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) +
                       Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) +
                       Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private static void ReadConfig(string destFilePath)
        {
            if (!File.Exists(destFilePath))
                return;

            var languageName = string.Empty;

            // DTDs are ignored and no resolver is set, so external references in the file are not
            // fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XElement xDocument;
            using (var reader = XmlReader.Create(destFilePath, settings))
                xDocument = XElement.Load(reader);
            // Only direct children of the root element are read, and a later duplicate overwrites
            // an earlier one.
            foreach (var xElement in xDocument.Elements())
            {
                if (xElement.Name == "BaseDirectory")
                    BaseDirectory = xElement.Value.ToString();
                if (xElement.Name == "DefaultLanguage")
                    languageName = xElement.Value.ToString();
            }

            // Example: zh-TW or an empty value gives zh-CN, while fr or en-GB gives en-US.
            if (string.IsNullOrWhiteSpace(languageName) || languageName.ToLower().StartsWith("zh"))
                DefaultLanguage = "zh-CN";
            else
                DefaultLanguage = "en-US";
        }
    }
}
