/*
 * Converts a chosen dxnc file into a plain .nc temp file through DXNCFileService and hands that
 * temp file to the project loader. Setting ReadDXNCFile to true starts StartAnalysisAsync, which
 * runs ReadDXNCData on a worker task. ReadDXNCData gets an unmanaged buffer from the service and
 * copies it to disk with WriteTempString, after CheckSpace has picked a folder with room; the new
 * file's path is stored in TempPath. When the task ends, a non-empty TempPath stops the track and
 * is passed to Project.Instance.LoadFile; otherwise DeleteTempFile empties the temp folder and
 * resets both paths. Initialization must run first so that Auto's FileLoaded event reaches the
 * handler that rewrites Auto's recent-file list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Obledex.Phoenix.LogService;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obledex.Phoenix.Framework;
using GalaSoft.MvvmLight.Messaging;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.Localization;
using System.Runtime.InteropServices;
using System.Linq;
using static Obledex.Phoenix.Localization.Localizer;

namespace PhoenixWood.Project
{
    public class DXNCFileOperation : SerializableObjectBase, INotifyPropertyChanged
    {
        #region"消息监听"
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler DXNCFileLoaded;
        /// <summary>
        /// Raises DXNCFileLoaded for every load, but edits the recent-file list only when Auto has
        /// loaded this object's temp file, so that the list shows the source dxnc path instead of
        /// the random temp name.
        /// </summary>
        private void DXNC_FileLoaded(object sender, EventArgs e)
        {
            DXNCFileLoaded?.Invoke(this, null);
            if (auto.FilePath == TempPath)
            {
                var leastRecordList = auto.LoadedFileRecordList;
                // Removes every entry carrying the temp path before a record for FilePath is
                // merged in.
                leastRecordList.RemoveAll(x => x.Path == TempPath);
                var newRecord = new LoadedFileRecord();
                newRecord.Path = FilePath;
                newRecord.LoadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                // Size in KB, rounded to three decimals: a 1536-byte file gives 1536 / 1024 = 1.5.
                newRecord.FileLength = Obledex.Phoenix.Library.Math.Round((double.Parse(new FileInfo(FilePath).Length.ToString()) / 1024), 3).ToString();
                // The merge puts this record at index 0 and keeps the list within
                // LOADEDFILE_MAXCOUNT.
                this.AddAndMergeFileRecord(leastRecordList, newRecord);
            }
        }
        #endregion
        private readonly Auto auto;
        private readonly Track track;
        private string _filePath = string.Empty;
        private string _tempPath = string.Empty;
        //解析后的文件存放路径
        private string TempDir = Path.Combine(Path.GetTempPath(), "NcFiles");
        //缓冲区
        private int bufferSize = 8192;
        //处理最近加载的20条
        private const int LOADEDFILE_MAXCOUNT = 20;
        /// <summary>
        /// Static, so all instances share this lock when they edit a recent-file list in
        /// AddAndMergeFileRecord.
        /// </summary>
        private static object lockObj = new object();

        [Param("Control")]
        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
                OnPropertyChanged(nameof(this._filePath));
            }
        }
        [Param("Control")]
        public string TempPath
        {
            get
            {
                return _tempPath;
            }

            set
            {
                _tempPath = value;
                OnPropertyChanged(nameof(this._tempPath));
            }
        }

        /// <summary>
        /// 结果约束：是否显示进度条
        /// </summary>
        public bool IsShowProcessBar { get; set; }

        /// <summary>
        /// 状态约束，读取文件并解析。
        /// </summary>
        public bool ReadDXNCFile
        {
            // Write-only trigger. True starts the analysis without awaiting it, so the setter
            // returns at once; false does nothing. Completion is handled in the finally block of
            // StartAnalysisAsync.
            set
            {
                if (value)
                {
                    StartAnalysisAsync();
                } 
            }
        }
        /// <summary>
        /// 状态约束：删除所有临时文件
        /// </summary>
        public bool DeleteTempFile
        {
            // Write-only trigger. True deletes every file under TempDir and its subfolders. The
            // finally block clears both paths and sets Save in every case: when the folder is
            // missing, because return inside try still runs finally, and when a deletion throws.
            set
            {
                if (value)
                {
                    try
                    {
                        if (!Directory.Exists(TempDir))
                        {
                            return;
                        }

                        string[] files = Directory.GetFiles(TempDir, "*", System.IO.SearchOption.AllDirectories);
                        if (files.Count() < 0)
                        {
                            return;
                        }
                        foreach (string file in files)
                        {
                            if (File.Exists(file))
                            {
                                //只读属性，可删除此临时文件
                                FileAttributes fileAttributes = File.GetAttributes(file);
                                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {//去除文件的只读属性
                                    fileAttributes = fileAttributes & ~FileAttributes.ReadOnly;
                                }

                                //设置文件属性为普通
                                File.SetAttributes(file, FileAttributes.Normal);
                                // The preceding SetAttributes to Normal clears the Hidden and
                                // ReadOnly flags that ReadDXNCData set, because File.Delete throws
                                // UnauthorizedAccessException on a read-only file.
                                File.Delete(file);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first failure ends the loop, so any remaining files stay on disk.
                        Log.Inner(LS("PhoenixWood.UI.DeleteFileFailed", "删除临时刀路文件失败！"));

                        return;

                    }
                    finally
                    {//重置该路径
                        FilePath = string.Empty;
                        TempPath = string.Empty;

                        this.Save = true;
                    }
                }
            }
        }
        public DXNCFileOperation()
            : base("DXNCFileOperation")
        {
            // Looks up the channel-0 Auto and Track objects by path; the as cast yields null if
            // the object has another type.
            auto = Phoenix.GetObject("Phoenix.G.Ch0.Auto") as Auto;
            track = Phoenix.GetObject("Phoenix.G.Ch0.Track") as Track;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialization()
        {
            // Each call adds another subscription, so calling it twice makes the handler run twice
            // per load.
            auto.FileLoaded += this.DXNC_FileLoaded;
            this.Load = true;
        }

        /// <summary>
        ///  开始文件解析流程
        /// </summary>
        /// <returns></returns>
        private async Task StartAnalysisAsync()
        {
            //显示进度条
            IsShowProcessBar = true;

            // 开启新线程解析，防止文件过大导致界面出现卡顿。
            Log.Information(LS("PhoenixWood.UI.DestFileReading", "dxnc文件解析中，请稍后...")); 
            try
            { 
                // Moves parsing and disk writing to the thread pool; an exception thrown there is
                // rethrown at this await and logged below. The bool result of ReadDXNCData is
                // discarded, and the finally block judges the outcome by TempPath.
                await Task.Run(() =>
                {
                    ReadDXNCData();
                });
            }
            catch (Exception ex)
            {
                Log.Error(LS("PhoenixWood.UI.FileAnalysisFailed", "文件解析失败！"), ex.ToString() + ex.Source);
            }
            finally
            {
                //解析完之后隐藏进度条
                IsShowProcessBar = false;

                // An empty TempPath means no temp file is ready, so cleanup runs. Otherwise the
                // simulation is stopped before the project is told to load the temp file.
                if (String.IsNullOrEmpty(TempPath))
                {
                    DeleteTempFile = true;
                }
                else
                {
                    track.Stop = true;//停止模拟
                    Project.Instance.LoadFile = TempPath;
                }
            }
        }
        /// <summary>
        /// 解析dxnc文件数据
        /// </summary>
        private bool ReadDXNCData()
        {
            // Copied to a local so that a change to FilePath while the worker runs does not alter
            // the path used for this read.
            string sourceFilePath = FilePath;
            //<1>.检查路径是否存在
            if (!File.Exists(sourceFilePath))
            {
                Log.Warning(LS("PhoenixWood.UI.DestFolderIsNotExists", "目标路径不存在，请检查！"));
                return false;
            }

            //<2>.获取相应的参数，若没有，直接给一默认值
            if (!Phoenix.TryGetObject("Phoenix.G.AppInfo.Version", out object appVersion))
            {
                appVersion = "1.0.0";
            }
            if (!Phoenix.TryGetObject("Phoenix.G.Device0.RegInfo.DeviceNo", out object registerNo))
            {
                registerNo = "AA-BB-CC-DD-EE-FF";
            }

            //<3>.解析dxnc文件
            int FileDataSize = -1;
            IntPtr FileData;
            int FileDataReadedLen;
            try
            {
                IntPtr pSourceFile = DXNCFileService.StringToUtf8HGlobal(sourceFilePath);
                // A return value of 0 is treated as success below. FileData then points to an
                // unmanaged buffer of FileDataReadedLen bytes, which must be released with
                // FreeDXNC.
                FileDataSize = DXNCFileService.ReadDXNCFile(pSourceFile, (string)registerNo,(string)appVersion, null, out FileData, out FileDataReadedLen);
                Marshal.FreeHGlobal(pSourceFile);
            }
            catch (SEHException ex)
            {
                Log.Error(LS("PhoenixWood.UI.InvokeAnalysisFunctionFailed", "外部组件读取函数异常！"), ex.ToString());
                return false;
            }

            //<4>.保存数据为临时文件，解析成功，则加载该文件，反之，则清除。
            try
            {
                // All three must hold: code 0, a non-null buffer and a positive length. Otherwise
                // the failure path below passes the code to GetErrorMessage.
                if (FileDataSize == 0 && FileData != IntPtr.Zero && FileDataReadedLen > 0)
                {
                    bool written = WriteTempString(FileData, FileDataReadedLen);
                    // Freed right after the copy, whether or not the write succeeded; FileData
                    // must not be read after this line.
                    DXNCFileService.FreeDXNC(FileData);//释放非托管空间
                    if (!written)
                    {
                        // WriteTempString may already have set TempPath before it failed, so
                        // DeleteTempFile also clears that path.
                        auto.Unload = true;
                        DeleteTempFile = true;   //删除临时文件
                        return false;
                    }

                    //隐藏固定文件夹中临时文件，并设置文件只读
                    FileAttributes attributes = File.GetAttributes(TempPath);
                    attributes = attributes | FileAttributes.Hidden | FileAttributes.ReadOnly;
                    File.SetAttributes(TempPath, attributes);

                    //解析成功的情况下,保存解析路径
                    this.Save = true;

                    return true;
                }
               
                //解析失败的情况下
                auto.Unload = true; 
                DeleteTempFile = true;   //删除临时文件

                // On this path FileDataSize holds the service's return value, which may be 0 when
                // only the buffer or the length check failed.
                string detailMsg = DXNCFileService.GetErrorMessage(FileDataSize);
                Log.Warning(string.Format(LS("PhoenixWood.UI.DxncFileReadFailed", "dxnc文件解析失败！错误码：{0}，详细信息：{1}"),
                    FileDataSize, detailMsg));

                //解析失败的情况下
                return false;

            }
            catch (Exception ex)
            {
                Log.Error(LS("PhoenixWood.UI.FileAnalysisFailed", "文件解析失败！"), ex.ToString());

                return false;
            }
    
        }
        /// <summary>
        /// 添加并合并一条加工记录
        /// </summary>
        /// <param name="LoadedFileRecordList"></param>
        /// <param name="newRecord"></param>
        private void AddAndMergeFileRecord(List<LoadedFileRecord> LoadedFileRecordList, LoadedFileRecord newRecord)
        {
            // A null record is ignored, and the list stays unchanged.
            if (newRecord == null) return;
            lock (lockObj)
            {
                //无记录的情况下，直接添加
                if (!LoadedFileRecordList.Any())
                {
                    LoadedFileRecordList.Add(newRecord);
                }
                else
                {
                    //有记录的话，需要判断是否需要合并
                    var modify = LoadedFileRecordList.Find(r => r.Path == newRecord.Path);
                    if (modify != null)
                    {
                        LoadedFileRecordList.Remove(modify);
                    }


                    // With 20 entries the last one is dropped and the new record goes to index 0,
                    // which leaves 20.
                    if (LoadedFileRecordList.Count >= LOADEDFILE_MAXCOUNT)
                    {
                        LoadedFileRecordList.RemoveAt(LoadedFileRecordList.Count - 1);
                    }
                    LoadedFileRecordList.Insert(0, newRecord);
                }
            }
        }

        /// <summary>
        /// 将裸数据写入一个临时文件，若固定文件夹中磁盘空间足够，则加入固定文件夹中，若没有，创建临时文件夹D:\\.Temp中，若磁盘空间也
        /// 不够，则目前不写入，返回false
        /// </summary>
        /// <param name="ptr">数据的指针</param>
        /// <param name="dataSize">数据的大小</param>
        private bool WriteTempString(IntPtr ptr, int dataSize)
        {
           
            try
            {
                //1.写入文件前，检查磁盘空间是否满足
                if (!CheckSpace(TempDir, dataSize))
                {
                    // Fallback folder; this assignment persists, so later calls start their space
                    // check here.
                    TempDir = "D:\\.Temp";//换其他的磁盘路径
                    // If drive D is missing or not ready, CheckSpace returns false and the write
                    // is refused.
                    if (!CheckSpace(TempDir, dataSize))
                    {//两个路径都无法满足时，提示磁盘空间不足
                        Log.Warning(LS("PhoenixWood.UI.DiskSpaceNotInsufficient", "文件写入失败,可用磁盘空间不足！"));
                        return false;
                    }
                }

                if (!Directory.Exists(TempDir))
                {
                    Directory.CreateDirectory(TempDir);
                }

                //2.写入文件
                var directoryInfo = new DirectoryInfo(TempDir);
                // Marks the folder hidden; the temp file itself is hidden later in ReadDXNCData.
                directoryInfo.Attributes = directoryInfo.Attributes | FileAttributes.Hidden;
                // The name is the first eight hex characters of a new GUID plus .nc;
                // FileMode.Create would overwrite a file with the same name.
                TempPath = Path.Combine(TempDir, Guid.NewGuid().ToString().Substring(0, 8) + ".nc");
                byte[] buffer = new byte[bufferSize];
                using (FileStream fs = new FileStream(TempPath, FileMode.Create, FileAccess.Write))
                {
                    int offset = 0;
                    var remaining = dataSize;
                    while (remaining > 0)
                    {
                        // Copies unmanaged memory in chunks of at most bufferSize bytes; 20000
                        // bytes are written as 8192, 8192 and 3616.
                        int chunkSize = Math.Min(bufferSize, remaining);
                        Marshal.Copy(IntPtr.Add(ptr, offset), buffer, 0, chunkSize);
                        fs.Write(buffer, 0, chunkSize);
                        offset += chunkSize;
                        remaining -= chunkSize;
                    }
                }

                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Logged without exception detail, and the write is reported as failed.
                Log.Error(LS("AdvProcessGenerator.Unauthorized", "没有权限访问文件或目录"), null);
                return false;
            }
            catch (IOException ex)
            {
                // Every IOException is reported with the disk-space message, whatever its cause.
                Log.Warning(LS("PhoenixWood.UI.DiskSpaceNotInsufficient", "文件写入失败,可用磁盘空间不足！"));
                return false;
            }
            catch (Exception ex)
            {
                Log.Warning(LS("PhoenixWood.UI.FileWriteFailed", "文件写入失败！"), ex.ToString());
                return false;
            }

        }
        /// <summary>
        /// 检查路径所在磁盘是否有足够的可用空间
        /// </summary>
        /// <param name="path"></param>
        /// <param name="size"></param>
        private bool CheckSpace(string path, long size)
        {
            try
            {
                // Path.GetPathRoot turns D:\.Temp into D:\, so the free space of the whole drive
                // is checked.
                var drive = new DriveInfo(Path.GetPathRoot(path));  // 指定路径所在的磁盘 
                if (!drive.IsReady)
                {
                    return false;
                }

                // Integer division adds 20 percent, rounded down: size 1000 gives 200 extra and
                // 1200 required, while size 4 gives 0 extra and 4 required.
                var freeCapacity = size / 5;  //额外空间：dxnc文件解析后的空间暂定为dxnc文件的1.2倍，向下取整 
                var requireSpace = size + freeCapacity;
            
                // 检查磁盘是否有足够的可用空间
                return drive.AvailableFreeSpace >= requireSpace;
            }
            catch
            {
                // Any error, such as a path with no valid root, counts as too little space, which
                // leads to the fallback folder or to failure.
                return false;
            }
        }
    }
}
