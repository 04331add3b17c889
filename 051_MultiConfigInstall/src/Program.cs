/*
 * Unpacks the first Release.zip found under the temp setup folder. It then copies each extracted
 * configuration folder whose Config.cfg differs from the installed default one into a new numbered
 * folder under the install root. Main first clears any old extraction folder with DeleteDirectory
 * and extracts the archive. It checks each candidate with FileCompare, copies the ones that differ
 * with CopyDirectory, and finally deletes the extraction folder. Progress and any exception
 * message go to a log file in the temp directory, which is recreated on each run.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace MultiConfigInstall {
    class MultiConfigInstall {
        public MultiConfigInstall() { }
        /// <summary>
        /// Install root comes from NCSTUDIO_DIR, or a fixed path if that is unset. Later code joins
        /// subpaths to it by plain concatenation, so the value must end with a separator.
        /// </summary>
        private static readonly string localNcStudio = Environment.GetEnvironmentVariable("NCSTUDIO_DIR") ?? "C:/Program Files/Obledex/NcStudio/";

        /// <summary>
        /// 安装多配置
        /// </summary>
        static void Main(string[] args) {
            // GetFiles searches every subfolder, but only the first match is used. If there is
            // none, setupFiles[0] throws and the catch below logs the message.
            var directoryInfo = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Obledex/Setup/"));
            //多配置压缩包
            var setupFiles = directoryInfo.GetFiles("Release.zip", SearchOption.AllDirectories);
            //创建log文件
            var fs = new FileStream(Path.GetTempPath() + @"/MultiConfigInstallLog.txt", FileMode.Create);
            var streamWriter = new StreamWriter(fs);
            streamWriter.WriteLine(string.Format("{0}   Start", DateTime.Now.ToString()));
            //记录当前文件夹个数
            int dirCount = 1;
            //解压到文件夹
            try {

                //解压压缩包到当前压缩包所在的文件夹，需判断文件夹是否存在

                var extractPath = Path.Combine(setupFiles[0].DirectoryName, Path.GetFileNameWithoutExtension(setupFiles[0].FullName));
                // The old folder is removed first because ExtractToDirectory throws when a file it
                // would write already exists.
                if (System.IO.Directory.Exists(extractPath)) {
                    DeleteDirectory(extractPath);
                }
                streamWriter.WriteLine(string.Format("{0}   Unzip the temporary file to {1}!", DateTime.Now.ToString(), extractPath));
                ZipFile.ExtractToDirectory(setupFiles[0].FullName, extractPath);
                streamWriter.WriteLine(string.Format("{0}   Unzip success!", DateTime.Now.ToString()));

                var extractDirectory = Directory.GetDirectories(extractPath);

                foreach (var dir in extractDirectory) {
                    if (dir.Contains("DefaultConfig")) {
                        // If either Config.cfg is missing, opening it throws. The catch then logs
                        // the error, and the remaining folders and the final cleanup are skipped.
                        if (!FileCompare(Path.Combine(dir, "Config.cfg"), localNcStudio + "DefaultConfig/" + "Config.cfg")) {
                            var targetPath = Path.Combine(localNcStudio, "DefaultConfig_" + dirCount);
                            streamWriter.WriteLine(string.Format("{0}   Copying configuration {1} to {2}", DateTime.Now.ToString(), dir, targetPath));
                            CopyDirectory(dir, targetPath);
                            dirCount++;
                        }
                    }
                }

                //删除临时解压文件夹
                DeleteDirectory(extractPath);

            } catch (Exception e) {
                // Only the message is logged and nothing is rethrown, so the lines below still
                // close the log.
                streamWriter.WriteLine(e.Message);
            }

            streamWriter.WriteLine(string.Format("{0}   Close", DateTime.Now.ToString()));
            streamWriter.Close();
            fs.Close();

        }

        /// <summary>
        /// 删除文件夹及里面所有文件
        /// </summary>
        /// <param name="folderPath">管理文件夹路径 例："D:/22/33"</param>
        static void DeleteDirectory(string folderPath) {
            try {
                DirectoryInfo dinfo = new DirectoryInfo(folderPath);
                dinfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;
                File.SetAttributes(folderPath, FileAttributes.Normal);
                if (Directory.Exists(folderPath)) {
                    // Any entry that is not a file is treated as a folder and recursed into. This
                    // empties the folder before Directory.Delete, which fails on a non-empty
                    // folder.
                    foreach (string f in Directory.GetFileSystemEntries(folderPath)) {
                        if (File.Exists(f)) {
                            //如果有子文件删除文件
                            File.Delete(f);
                        } else {
                            //循环递归删除子文件夹
                            DeleteDirectory(f);
                        }
                    }
                    //删除空文件夹
                    Directory.Delete(folderPath);
                }
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// 复制目录
        /// </summary>
        /// <param name="sourceDirName">
        /// 原始目录，类似于"C:/Temp/Source"
        /// </param>
        /// <param name="destDirName">
        /// 目标目录，类似于"C:/Temp/Target/"
        /// </param>
        static bool CopyDirectory(string sourceDirName, string destDirName) {
            try {
                // A trailing backslash on both paths lets file and subfolder names be appended
                // directly.
                if (sourceDirName.Substring(sourceDirName.Length - 1) != "\\")
                    sourceDirName = sourceDirName + "\\";
                if (destDirName.Substring(destDirName.Length - 1) != "\\")
                    destDirName = destDirName + "\\";
                // If the source folder does not exist, nothing is copied and true is still
                // returned.
                if (Directory.Exists(sourceDirName)) {
                    //如果目标文件夹不存在，就创建
                    if (Directory.Exists(destDirName) == false) {
                        Directory.CreateDirectory(destDirName);
                    }
                    //得到文件夹下所有文件
                    foreach (string s in Directory.GetFiles(sourceDirName)) {
                        string strRelativelyPath = destDirName + Path.GetFileName(s);
                        // Overwrite is on, so files already in the target, for example from an
                        // earlier run, are replaced.
                        File.Copy(s, strRelativelyPath, true);
                    }

                    //得到文件夹下所有文件夹，从而进行相同的循环复制
                    foreach (var d in Directory.GetDirectories(sourceDirName)) {
                        string destDirNametemp = destDirName;
                        string sourceDirNametemp = d;
                        // The subfolder name is the text after the last backslash. For example,
                        // "X\A" copied into "T\" goes to "T\A".
                        destDirNametemp += d.Substring(d.LastIndexOf("\\") + 1);
                        CopyDirectory(sourceDirNametemp, destDirNametemp);

                    }
                }
                return true;
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// 判断两个文件是否完全相同
        /// </summary>
        /// <param name="file1">文件1的完全路径名</param>
        /// <param name="file2">文件2的完全路径名</param>
        /// <returns>True:相同，False:不相同</returns>
        private static bool FileCompare(string file1, string file2) {
            int file1byte;
            int file2byte;
            using (FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read))

            using (FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read)) {
                // Files of different lengths cannot match, so false is returned without reading
                // any bytes.
                if (fs1.Length != fs2.Length) {
                    return false;
                }

                // Reads byte by byte until a pair differs or both streams return -1 at the end.
                // Because the lengths are equal, both streams end together.
                do {
                    file1byte = fs1.ReadByte();
                    file2byte = fs2.ReadByte();

                } while ((file1byte == file2byte) && (file1byte != -1));
            }

            // For example, "AB" vs "AC" stops at 'B' vs 'C', whose difference is nonzero, so
            // false. Identical files end on -1 and -1, difference 0, so true.
            return ((file1byte - file2byte) == 0);
        }
    }
}
