/*
 * Unpacks a package file that holds tagged sections: a zip section is saved as DataBackup.zip and
 * a config section as Config.cfg, whose BaseDirectory and DefaultLanguage are read into static
 * fields. Extract runs ExtractRelease and then ExtractDataZip on one background task and starts
 * ClearTempDir on another, returning at once. Results pass through shared static fields:
 * WaitExtract is set once the config has been read or is known to be absent, and WaitZipExtract is
 * set when zip extraction ends. ExtractDataZip can also be called directly with a source zip and a
 * target directory.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace NcConfig
{
    /// <summary>
    /// 背包包解压工具 
    /// </summary>
    internal static class ExtractBag
    {
        /// <summary>
        /// Waiters on this can read DefaultLanguage and BaseDirectory before the zip contents have
        /// finished extracting.
        /// </summary>
        internal static AutoResetEvent WaitExtract;
        /// <summary>
        /// Checked between bytes in the tag scan and between zip entries; cancellation stops those
        /// loops early rather than interrupting a write.
        /// </summary>
        internal static CancellationTokenSource AsynCancellationToken = new CancellationTokenSource();
        internal static AutoResetEvent WaitZipExtract;
        /// <summary>
        /// Guards only the process-wide ZipStrings setting.
        /// </summary>
        private static readonly object lockObj = new object();

        public const string EXE = ".exe";
        public const string USERPKG = ".userpkg";
        private const string DATABACKUP_ZIP = "DataBackup.zip";
        public const string CONFIG = "Config";
        private static string BagPath;
        private static string DataBackupDataDirPath;
        private static string ClearDirPath;

        // 默认语言
        public static string DefaultLanguage;
        public static string BaseDirectory;

        internal static void Extract(string bagPath, string dataBackupDataDirPath)
        {
            BagPath = bagPath;
            DataBackupDataDirPath = dataBackupDataDirPath;
            // ClearDirPath keeps the directory passed in here, because ExtractDataZip later
            // repoints DataBackupDataDirPath to the Config subfolder.
            ClearDirPath = dataBackupDataDirPath;
            WaitExtract = new AutoResetEvent(false);
            WaitZipExtract = new AutoResetEvent(false);
            // Both steps run in order on one task, because ExtractDataZip reads the DataBackup.zip
            // that ExtractRelease writes.
            Task.Factory.StartNew(() =>
            {
                ExtractRelease();
                ExtractDataZip();
            }, AsynCancellationToken.Token);
            // ClearTempDir runs alongside extraction and deletes the sibling folders of the data
            // directory.
            using (var waitClear = new AutoResetEvent(false))
                Task.Factory.StartNew(ClearTempDir);
        }

        /// <summary>
        /// 设置zip解压编码格式，防止含有多字节字符文件名乱码
        /// </summary>
        private static void SetDefaultCodePage()
        {
            try
            {
                // ZipStrings.UseUnicode is a static library setting and affects every zip read in
                // the process.
                lock (lockObj)
                {
                    // 设置压缩包解压的时候文件名统一采用utf-8编码
                    ZipStrings.UseUnicode = true;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged; extraction goes on with the default entry-name
                // encoding.
                SD.Log.Error("ExtractDataZip", ex);
            }
        }

        /// <summary>
        /// 解压背包包头包(Release版本)
        /// </summary>
        internal static void ExtractRelease()
        {
            // 文件流
            FileStream stream = new FileStream(BagPath, FileMode.Open, FileAccess.Read);
            // The whole package is loaded to scan for tags, and the stream stays open so
            // CreateFile can copy sections out by position.
            byte[] BagByteArray = new byte[stream.Length];
            stream.Read(BagByteArray, 0, (int)stream.Length);

            int ZipBeginPos = -1;
            int ZipEndPos = -1;
            int ConfigBeginPos = -1;
            int ConfigEndPos = -1;

            // Each tag is five bytes: a start tag is this prefix byte followed by "zip#" or
            // "cfg#", and an end tag is "#zip" or "#cfg" followed by the prefix byte.
            byte signLabelProc = 0x1b;		//标签前缀字符
            byte signLabel = (byte)Convert.ToChar("#");					//标签字符

            //逐个字节读取，防止接受到空字符串字节导致字符串截断
            for (int i = 0; i < BagByteArray.Length - 1; i++)
            {
                if (AsynCancellationToken.IsCancellationRequested) break;
                //如果为tags，则取值
                var temp = BagByteArray[i];
                if (temp == signLabelProc)
                {
                    // The section starts at the byte after the tag; i += 4 together with the loop
                    // increment moves past the tag.
                    if (BagByteArray[i + 1] == 'z' && BagByteArray[i + 2] == 'i' && BagByteArray[i + 3] == 'p' && BagByteArray[i + 4] == '#')
                    {
                        // 压缩包2开始标签
                        ZipBeginPos = i + 5;
                        i += 4;
                    }
                    else if (BagByteArray[i + 1] == 'c' && BagByteArray[i + 2] == 'f' && BagByteArray[i + 3] == 'g' && BagByteArray[i + 4] == '#')
                    {
                        // 配置文件开始标签
                        ConfigBeginPos = i + 5;
                        i += 4;
                    }
                }
                if (temp == signLabel)
                {
                    if (BagByteArray[i + 1] == 'z' && BagByteArray[i + 2] == 'i' && BagByteArray[i + 3] == 'p' && BagByteArray[i + 4] == signLabelProc)
                    {
                        // 压缩包结束标签
                        ZipEndPos = i + 5;
                        // The zip is written as soon as its end tag is found, before any later
                        // tags are scanned.
                        i += 4;

                        // 创建数据压缩包数据
                        var extractPath = System.IO.Path.Combine(DataBackupDataDirPath, "~" + DATABACKUP_ZIP);
                        // The data is written under a "~" name and renamed only when complete, so
                        // DataBackup.zip never exists half-written. An existing DataBackup.zip is
                        // replaced.
                        CreateFile(stream, extractPath, ZipBeginPos, ZipEndPos);
                        if (System.IO.File.Exists(System.IO.Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP)))
                            System.IO.File.Delete(System.IO.Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP));
                        System.IO.File.Move(extractPath, System.IO.Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP));
                    }
                    else if (BagByteArray[i + 1] == 'c' && BagByteArray[i + 2] == 'f' && BagByteArray[i + 3] == 'g' && BagByteArray[i + 4] == signLabelProc)
                    {
                        // 配置文件结束标签
                        ConfigEndPos = i;
                        // The config section stops where its end tag begins: a start tag at 100
                        // and an end tag at 205 give bytes 105 to 204, which is 100 bytes.
                        i += 4;

                        // 创建配置文件包数据
                        CreateFile(stream, Path.Combine(DataBackupDataDirPath, "Config.cfg"), ConfigBeginPos, ConfigEndPos);
                        ReadConfig(Path.Combine(DataBackupDataDirPath, "Config.cfg"));

                        // Config values are set before this signal, while the zip section may
                        // still be pending.
                        WaitExtract.Set();
                    }
                }
            }
            stream.Close();

            // When no Config.cfg was produced, waiters are still released, and DefaultLanguage and
            // BaseDirectory keep whatever values they already held.
            if (!File.Exists(Path.Combine(DataBackupDataDirPath, "Config.cfg")))
                WaitExtract.Set();
        }

        /// <summary>
        /// 解压 DataBackup.zip 文件
        /// </summary>
        internal static void ExtractDataZip(string sourcePath = "", string targetDir = "")
        {
            var sw = new Stopwatch();
            sw.Restart();

            SetDefaultCodePage();
            string zipPath = string.Empty;

            // Called with no arguments, as Extract does, it unpacks the DataBackup.zip beside the
            // data directory into its Config subfolder; otherwise the two arguments are used.
            if (string.IsNullOrWhiteSpace(sourcePath) && string.IsNullOrWhiteSpace(targetDir))
            {
                zipPath = Path.Combine(DataBackupDataDirPath, DATABACKUP_ZIP);
                targetDir = Path.Combine(DataBackupDataDirPath, CONFIG);
            }
            else
            {
                // Direct calls get a fresh event, which is set when Config.cfg turns up among the
                // entries.
                WaitExtract = new AutoResetEvent(false);
                zipPath = sourcePath;
                targetDir = Path.Combine(targetDir);
            }
            // Returns early only when both the zip and the target directory are missing, and still
            // signals WaitZipExtract so that waiters are not left blocked.
            if (!File.Exists(zipPath) && !Directory.Exists(targetDir))
            {
                WaitZipExtract.Set();
                return;
            }
            // From here on, the containment checks and the Config.cfg comparison measure against
            // this target directory.
            DataBackupDataDirPath = targetDir;

            Stream fs = null;
            try
            {
                fs = File.OpenRead(zipPath);
                if (fs.Length == 0)
                {
                    // An empty zip is treated as an error, which the catch below logs.
                    throw new IOException(string.Format("{0}: {1} byte", zipPath, fs.Length));
                }
                ZipInputStream zipInputStream = new ZipInputStream(fs);

                ZipEntry entry = null;
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    if (AsynCancellationToken.IsCancellationRequested) break;
                    //创建目录
                    string directoryName = Path.Combine(DataBackupDataDirPath, Path.GetDirectoryName(entry.Name));
                    string fileName = Path.GetFileName(entry.Name);
                    // Rejects entries whose folder resolves outside the root, for example
                    // "..\x\a.dll"; the throw ends the whole extraction, and files already written
                    // remain.
                    if (!IsWithinDirectory(DataBackupDataDirPath, directoryName))
                    {
                        throw new FileNotFoundException(string.Format("package file path {0} invalid", entry.Name));
                    }
                    if (!string.IsNullOrWhiteSpace(directoryName))
                    {
                        targetDir = Path.Combine(targetDir, directoryName); //生成解压目录
                        FileHelper.CreateDirectory(targetDir);
                    }
                    // A negative length means the entry size is unknown, and such entries are
                    // skipped.
                    if (zipInputStream.Length < 0)
                    {
                        continue;
                    }
                    //创建文件，写入文件，顺带创建目相关目录
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        // Each entry is read into a single buffer of its declared size.
                        byte[] pDataPtr = new byte[zipInputStream.Length];
                        zipInputStream.Read(pDataPtr, 0, pDataPtr.Length);

                        string destFilePath = Path.Combine(targetDir, fileName); //生成解压目录
                        if (!IsWithinDirectory(DataBackupDataDirPath, destFilePath))
                        {
                            throw new FileNotFoundException(string.Format("package file path {0} invalid", entry.Name));
                        }
                        // Compares the free space on the destination drive root with the entry
                        // size before writing.
                        if (FileHelper.GetHardDiskSpace(Path.GetPathRoot(destFilePath).ToUpper()) <
                            pDataPtr.Length)
                        {
                            throw new InvalidDataException(string.Format("{0}: {1} byte", destFilePath,
                                pDataPtr.Length));
                        }
                        if (Path.GetFileName(entry.Name).IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                        {
                            throw new FileNotFoundException(string.Format("file name {0} invalid", entry.Name));
                        }
                        if (FileHelper.PathIsInvalid(entry.Name))
                        {
                            throw new FileNotFoundException(string.Format("package file path {0} invalid", entry.Name));
                        }
                        WriteFile(destFilePath, pDataPtr);

                        // Only a Config.cfg landing directly in the extraction root triggers a
                        // config read and the WaitExtract signal.
                        if (destFilePath.Equals(Path.Combine(DataBackupDataDirPath, "Config.cfg"), StringComparison.InvariantCultureIgnoreCase))
                        {
                            ReadConfig(destFilePath);
                            WaitExtract?.Set();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SD.Log.Error("ExtractDataZip", ex);
            }
            finally
            {
                // Runs on every exit from the try block, errors included, so WaitZipExtract is
                // always set.
                WaitZipExtract?.Set();
                fs?.Dispose();

                sw.Stop();
                SD.Log.Info($"结束解压DataBackup.zip文件，耗时{sw.ElapsedMilliseconds}mm");
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsWithinDirectory(string baseDir, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both paths are made absolute and end in exactly one separator, so root "C:\Data\"
            // does not prefix "C:\DataX\", while the base directory itself counts as inside.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 清除临时数据
        /// </summary>
        internal static void ClearTempDir()
        {
            // Prefers the directory given to Extract and falls back to the current data directory.
            string dataDir = ClearDirPath ?? DataBackupDataDirPath;
            string sPath = Directory.GetParent(dataDir).FullName;
            if (!Directory.Exists(sPath))
                return;

            var files = Directory.GetDirectories(sPath, "*", SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                try
                {
                    // Only the current data directory is kept, matched by exact, case-sensitive
                    // string equality with the GetDirectories result.
                    if (file == dataDir)
                    {
                        continue;
                    }
                    // Errors are swallowed per folder, so one locked folder does not stop the rest
                    // from being deleted.
                    Directory.Delete(file, true);
                }
                catch
                {
                }
            }
            SD.Log.Info($"清理临时目录下的过往备份数据--完成");
        }

        /// <summary>
        /// 根据数据流创建指定文件
        /// </summary>
        /// <param name="fileStream"></param>
        /// <param name="filePath"></param>
        /// <param name="beginPos"></param>
        /// <param name="endPos"></param>
        private static void CreateFile(FileStream fileStream, string filePath, int beginPos, int endPos)
        {
            // Writes nothing when the end position is not after the start.
            if (endPos > beginPos)
            {
                byte[] bytes = new byte[endPos - beginPos];
                // Sections are copied from the open package stream by absolute position, not from
                // the in-memory array.
                fileStream.Position = beginPos;
                fileStream.Read(bytes, 0, bytes.Length);

                using (FileStream create = File.Create(filePath))
                {
                    create.Write(bytes, 0, bytes.Length);
                    create.Flush();
                }
            }
        }

        /// <summary>
        /// 根据数据byte[]写入文件
        /// </summary>
        /// <param name="destFileName">目标文件名</param>
        /// <param name="bytes">写文件数据</param>
        internal static void WriteFile(string destFileName, byte[] bytes)
        {
            if (FileHelper.PathIsInvalid(destFileName))
            {
                throw new IOException("file path invalid:" + destFileName);
            }
            // FileMode.Create truncates an existing file, and WriteThrough asks the OS to write
            // through its cache.
            using (FileStream pFileStream = new FileStream(destFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.WriteThrough))
            {
                //根据偏移位置写入数据
                pFileStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// 读取配置文件中版本信息
        /// </summary>
        /// <param name="destFilePath"></param>
        private static void ReadConfig(string destFilePath)
        {
            if (!File.Exists(destFilePath))
                return;

            string language = string.Empty;

            // 读取配置文件
            XElement config;
            // DTD processing is prohibited and there is no resolver, so the config cannot pull in
            // external entities.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(destFilePath, settings))
                config = XElement.Load(reader);
            // Only direct children of the root element are read; if an element repeats, the last
            // one wins.
            foreach (var item in config.Elements())
            {
                if (item.Name == "BaseDirectory")
                {
                    BaseDirectory = item.Value.ToString();
                }
                if (item.Name == "DefaultLanguage")
                {
                    language = item.Value.ToString();
                }
            }

            // An empty value or anything starting with "zh" in any case gives zh-CN, so "ZH-TW"
            // becomes zh-CN, while "fr-FR" becomes en-US.
            if (string.IsNullOrWhiteSpace(language) || language.ToLower().StartsWith("zh"))
                DefaultLanguage = "zh-CN";
            else
                DefaultLanguage = "en-US";
        }
    }
}
