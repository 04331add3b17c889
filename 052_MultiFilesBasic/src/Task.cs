/*
 * Holds an ordered, observable list of FileItem toolpath files for one multi-file job and shows it
 * to a WPF view through a filtered ICollectionView. Many setter-only properties act as commands:
 * they add files (one at a time, in batches, from a folder, from list.xml files or by scanned
 * name), delete, move up or down across the whole list or within one area, enable or disable, sort
 * and reset state. Most of these keep FileItem.Index equal to the item's 1-based position in Files
 * and set IsEdit. Selection lives in CurIndex and CurProcessIndex, which index FilterFiles, a
 * cached snapshot of the filtered view that FilesViwRefrsh clears. The wait and can-process
 * queries walk FilterFiles to find the next file whose state and processed count allow work, and
 * some of them mark finished files Completed as they go.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Obledex.Phoenix.Framework;
using Log = Obledex.Phoenix.LogService.Log;

namespace MultiFilesBasic
{
    /// <summary>
    /// Marked [Serializable]. The view, the cached filtered list and the filter dictionary are
    /// [NonSerialized], so after binary deserialization they are null: FilesView and FilterFiles
    /// rebuild the first two on demand, and FilesFilter skips the dictionary test while filterList
    /// is null.
    /// </summary>
    [Serializable]
    public class Task : INotifyPropertyChanged
    {
        /// <summary>
        /// States in which a file counts as ready for the next cycle in GetFirstWaitFileIndex and
        /// GetFirstWaitFileIndexFromArea. LabelCompleted and LoadMCompleted are already in this
        /// list, so the separate Equals checks for them in those methods add no extra cases.
        /// </summary>
        private readonly List<StateType> CanProcessState = new List<StateType>() { StateType.Wait, StateType.LoadMCompleted, StateType.UnloadMCompleted, StateType.BackCompleted, StateType.LabelCompleted, StateType.FrontCompleted, StateType.Cut1TransferCompleted, StateType.Cut2TransferCompleted, StateType.Cut1LoadCompleted, StateType.Cut2LoadCompleted, StateType.Cut1ProcessCompleted, StateType.Cut2ProcessCompleted, StateType.Cut1UnloadCompleted, StateType.Cut2UnloadCompleted};
        /// <summary>
        /// The Cut1/Cut2 subset of CanProcessState. CurProcessFileIsCutProcess compares the state
        /// of the file being processed against this list.
        /// </summary>
        private readonly List<StateType> CutProcessState = new List<StateType>() { StateType.Cut1TransferCompleted, StateType.Cut2TransferCompleted, StateType.Cut1LoadCompleted, StateType.Cut2LoadCompleted, StateType.Cut1ProcessCompleted, StateType.Cut2ProcessCompleted, StateType.Cut1UnloadCompleted, StateType.Cut2UnloadCompleted };
        /// <summary>
        /// Static, so a single lock is shared by every Task instance. It serializes only
        /// FilesViwRefrsh; adding, removing and moving items in Files take no lock.
        /// </summary>
        private static readonly object LockObj = new object();
        #region Field
        /// <summary>
        /// Created lazily by FilesView as the default collection view of Files, with FilesFilter
        /// attached.
        /// </summary>
        [NonSerialized]
        private ICollectionView filesView;
        /// <summary>
        /// Snapshot of the filtered view that FilterFiles returns. Null means stale; the next read
        /// of FilterFiles rebuilds it.
        /// </summary>
        [NonSerialized]
        private List<FileItem> filesFiles;
        /// <summary>
        /// 1 and 2 make FilesFilter keep only files whose AreaNumber matches; any other value
        /// applies no area restriction.
        /// </summary>
        private int filterType;
        /// <summary>
        /// Maps a key that FilesFilter passes to the item's indexer onto the values allowed for it.
        /// A null or empty value list imposes no restriction for that key.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, List<string>> filterList;
        private string name = "Task";
        private DateTime startTime = DateTime.MinValue;
        private DateTime endTime = DateTime.MinValue;
        private string path = string.Empty;
        private bool isEdit = false;
        private string editSign = string.Empty;
        /// <summary>
        /// Chooses how LoadFilesInDir selects files: 3 reads the list.xml files at the top of the
        /// folder; any other value sends each file through CanAddFile, which treats 0, 1 and 2
        /// differently.
        /// </summary>
        private int loadFilesInDirOfModel;
        /// <summary>
        /// Last value given to AddFileByPath, returned by its getter even when the add was refused.
        /// </summary>
        private string specifiedFileNameAdd = string.Empty;
        #endregion

        #region View Method
        /// <summary>
        /// Refresh re-runs FilesFilter on every item. Clearing filesFiles afterwards makes the next
        /// FilterFiles read take a new snapshot that matches the refreshed view. Any exception,
        /// including a runtime binder error from FilesFilter, is logged and not rethrown.
        /// </summary>
        protected void FilesViwRefrsh()
        {
            lock (LockObj)
            {
                try
                {
                    // Reading FilesView creates the view on first use, so the first refresh also
                    // attaches the filter and the CollectionChanged handler.
                    this.FilesView.Refresh();
                    // The cached positions go stale here, but CurIndex and CurProcessIndex are not
                    // adjusted, so they keep their numbers against the new snapshot.
                    filesFiles = null;
                }
                catch (Exception ex)
                {
                    Log.Inner("界面更新异常:" + ex.Message, null);
                }
            }
        }

        /// <summary>
        /// 外部刷新界面
        /// </summary>
        public void OutFilesViwRefrsh()
        {
            // Same two steps as Files_CollectionChanged and the FilterType and FilterList setters:
            // refresh and drop the snapshot, then raise PropertyChanged for FilesView so bindings
            // read it again.
            FilesViwRefrsh();
            // 刷新当前刀路等
            NotifyPropertyChanged("FilesView");
        }

        [XmlIgnore]
        public ICollectionView FilesView
        {
            get
            {
                // Built once and cached. The view stays bound to the collection that Files held
                // when it was first read, so a later assignment to the Files property is not
                // picked up here.
                if (filesView == null)
                {
                    filesView = CollectionViewSource.GetDefaultView(Files);
                    filesView.Filter = new Predicate<object>(this.FilesFilter);

                    // Removing before adding leaves exactly one subscription, even if this block
                    // runs again for the same collection.
                    Files.CollectionChanged -= Files_CollectionChanged;
                    Files.CollectionChanged += Files_CollectionChanged;
                }
                return filesView;
            }
        }

        /// <summary>
        /// Every position-based member (CurIndex, CurProcessIndex, the wait queries and the legacy
        /// move and delete setters) indexes this list, not Files. Index - 1 converts an item here
        /// to its position in Files.
        /// </summary>
        [NoCache]
        [XmlIgnore]
        public List<FileItem> FilterFiles
        {
            get
            {
                if (filesFiles == null)
                {
                    // Before any view exists, the snapshot is the unfiltered Files, so its
                    // positions match Files. Once the view exists, positions follow the filtered
                    // order.
                    if (filesView != null)
                    {
                        // Enumerating the view yields only items that pass FilesFilter, in the
                        // order they have in Files.
                        filesFiles = FilesView.Cast<FileItem>().ToList();
                    }
                    else
                    {
                        filesFiles = Files.ToList();
                    }
                }
                // Returns the same list until something clears it. Once the view exists, every
                // Add, Insert, Remove, Move, replace or Clear on Files runs
                // Files_CollectionChanged and clears it. Before that, only FilesViwRefrsh clears
                // it, and that call creates the view. Changing a property on an item does not
                // clear the snapshot.
                return filesFiles;
            }
        }

        /// <summary>
        /// Runs once for each change to the collection. A batch of N inserts or step-by-step moves
        /// therefore refreshes the view N times.
        /// </summary>
        void Files_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            FilesViwRefrsh();
            // 刷新当前刀路等
            NotifyPropertyChanged("FilesView");
        }

        public int FilterType
        {
            get
            {
                return filterType;
            }
            set
            {
                // Logs every assignment, including one that leaves the value unchanged and returns
                // early.
                Log.Inner(string.Format("多任务,切换视图,FilterType：value={0},oldValue={1}", value, filterType), null);
                if (filterType == value)
                {
                    return;
                }
                filterType = value;
                FilesViwRefrsh();
                // 刷新当前刀路等
                NotifyPropertyChanged("FilesView");
            }
        }

        [XmlIgnore]
        public Dictionary<string, List<string>> FilterList
        {
            get
            {
                return filterList;
            }
            set
            {
                // Unlike FilterType, there is no equality check, so every assignment refreshes the
                // view. Assigning null removes the dictionary filter.
                filterList = value;
                FilesViwRefrsh();
                // 刷新当前刀路等
                NotifyPropertyChanged("FilesView");
            }
        }

        /// <summary>
        /// The item is dynamic, so AreaNumber and item[key] are bound at run time. An item without
        /// them makes the runtime binder throw during Refresh. For example, with FilterType 2 and
        /// FilterList {"Color": ["Red","Blue"], "Thickness": []}, an area-2 item passes when
        /// item["Color"] is Red or Blue; the empty Thickness list is ignored.
        /// </summary>
        private bool FilesFilter(Object obj)
        {
            bool isContain = true;
            dynamic item = obj;
            switch (FilterType)
            {
                // 仅显示工位1文件
                case 1:
                    // Area test first: a mismatching area rejects the item before any dictionary
                    // test runs.
                    if (item.AreaNumber != 1)
                    {
                        return false;
                    }
                    break;
                // 仅显示工位2文件
                case 2:
                    if (item.AreaNumber != 2)
                    {
                        return false;
                    }
                    break;
            }
            if (filterList != null)
            {
                foreach (string key in filterList.Keys)
                {
                    if (filterList[key] != null && filterList[key].Count > 0)
                    {
                        // Each non-empty list must contain the item's value. Because of the early
                        // return, isContain is still true whenever the loop goes on, so the result
                        // is true only when every non-empty list matched.
                        isContain = isContain & filterList[key].Contains(item[key]);
                        if (!isContain)
                        {
                            return false;
                        }
                    }
                }
            }
            return isContain;
        }

        #endregion

        #region Properties
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                NotifyPropertyChanged("StartTime");
            }
        }

        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
                NotifyPropertyChanged("EndTime");
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
                NotifyPropertyChanged("Path");
            }
        }

        /// <summary>
        /// Setting IsEdit also sets EditSign to "*" or to an empty string, and EditSign raises its
        /// own notification before IsEdit's.
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return isEdit;
            }
            set
            {
                isEdit = value;
                if (isEdit)
                {
                    EditSign = "*";
                }
                else
                {
                    EditSign = "";
                }
                NotifyPropertyChanged("IsEdit");
            }
        }

        /// <summary>
        /// Semicolon-separated name markers. CanAddFile tests them with IsIdentifierFile when
        /// LoadFilesInDirOfModel is 1.
        /// </summary>
        public string LableSign { get; set; }

        /// <summary>
        /// Root folder under which TranslateXml copies each list.xml folder before parsing it.
        /// </summary>
        public string ListPath { get; set; }

        public string EditSign
        {
            get
            {
                return editSign;
            }
            set
            {
                editSign = value;
                NotifyPropertyChanged("EditSign");
            }
        }

        /// <summary>
        /// Stored in the static FileTranslator.MCode, not in this instance, so every Task reads and
        /// writes the same value, and no PropertyChanged is raised.
        /// </summary>
        public string MCode
        {
            get
            {
                return FileTranslator.MCode;
            }
            set
            {
                FileTranslator.MCode = value;
            }
        }

        /// <summary>
        /// Plain setter with no notification. It is read by LoadFilesInDir and CanAddFile at the
        /// time of each call.
        /// </summary>
        public int LoadFilesInDirOfModel
        {
            get
            {
                return loadFilesInDirOfModel;
            }
            set
            {
                loadFilesInDirOfModel = value;
            }
        }

        /// <summary>
        /// Master ordered list of files. The view, the FilterFiles snapshot and every Index value
        /// derive from it. The setter can replace the collection, but FilesView keeps the first one
        /// it saw.
        /// </summary>
        [NoCache]
        public ObservableCollection<FileItem> Files { get; set; } = new ObservableCollection<FileItem>();

        /// <summary>
        /// Starts as the version of the executing assembly. The public setter lets a serializer
        /// overwrite it with a stored value.
        /// </summary>
        public string Version { get; set; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Every add path compares Files.Count plus the incoming count with this value. With 60
        /// files already present, even a single AddFile is refused.
        /// </summary>
        public int FilesCountUpperLimit { get; set; } = 60;

        /// <summary>
        /// When true, adds skip any file whose name without extension matches an existing item's
        /// Name without extension (see IsContainFileName).
        /// </summary>
        public bool IsRestrictRepeatedFileName { get; set; } = true;

        public string AutoImportFileFormat { get; set; } = ".g|.nc|.dxf";
        #endregion

        #region Sort
        /// <summary>
        /// When true, AddFile, AddFiles, AddFileArea2, the legacy DeleteFile, DeleteFilesInDir,
        /// LoadFilesInDir and AddFilesByListXml call SortFiles with AreaSortType and the flag
        /// settings below. DeleteFiles requests the same sort through IsSortFiles.
        /// </summary>
        public bool AutoSortEnable { get; set; }

        /// <summary>
        /// The area-wise move setters re-sort through IsSortFiles only when this equals
        /// OrderSortAreaType.
        /// </summary>
        public SortType AreaSortType { get; set; }

        /// <summary>
        /// Passed only to TaskFilesSort.OrderSortArea.
        /// </summary>
        public bool IsUpdateAreaNumWhenSort { get; set; }

        /// <summary>
        /// 1 means the flags are matched at the end of the base file name, 2 at the start.
        /// IsIdentifierFile and ReplaceIdentifierFile match nothing for other values.
        /// </summary>
        public int FlagPlace { get; set; }
        /// <summary>
        /// Semicolon-separated markers. CanAddFile matches them in mode 2, and they are also passed
        /// to the sort routines.
        /// </summary>
        public string NegativeFlag { get; set; }
        public string PositiveFlag { get; set; }

        #endregion

        #region File Action

        /// <summary>
        /// Position of the selected file in FilterFiles; -1 means no selection.
        /// </summary>
        private int curIndex = -1;

        /// <summary>
        /// Position in FilterFiles of the file being processed; -1 means none.
        /// </summary>
        private int curProcessIndex = -1;
        public int CurIndex
        {
            get
            {
                return curIndex;
            }
            set
            {
                // Out-of-range values, including -1, are silently ignored, so the setter cannot
                // clear the selection. Only DeleteAllFiles and DeleteDoubleAreaAllFiles write
                // curIndex directly. When FilterFiles is empty, every assignment is ignored.
                if (value >= FilterFiles.Count || value < 0)
                {
                    return;
                }
                curIndex = value;     
                NotifyPropertyChanged("CurIndex");
            }
        }

        [NoCache]
        public FileItem CurFile
        {
            get
            {
                // When there is no valid selection, a new empty FileItem is returned rather than
                // null, so anything written to it is lost.
                if (this.CurIndex >= 0 && this.CurIndex < this.FilterFiles.Count)
                {
                    return this.FilterFiles[this.CurIndex];
                }
                else
                {
                    return new FileItem();
                }
            }
        }

        /// <summary>
        /// [field: NonSerialized] keeps subscribers out of binary serialization of the task.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously on the calling thread; nothing is raised when there
        /// are no subscribers.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public FileItem CurProcessFile
        {
            get
            {
                // Same rule as CurFile: an out-of-range CurProcessIndex yields a new, detached
                // FileItem.
                if (this.CurProcessIndex >= 0 && this.CurProcessIndex < FilterFiles.Count)
                {
                    return this.FilterFiles[this.CurProcessIndex];
                }
                else
                {
                    return new FileItem();
                }
            }
        }

        public int CurProcessIndex
        {
            get
            {
                return curProcessIndex;
            }
            set
            {
                // No range check, unlike CurIndex, so -1 or a stale position can be stored.
                // Readers check the range themselves.
                curProcessIndex = value;
                NotifyPropertyChanged("CurProcessIndex");
            }
        }

        /// <summary>
        /// 返回当前选中文件的所属工位
        /// </summary>
        public int CurFileAreaNumber
        {
            get
            {
                // Returns -1 when CurIndex lies outside FilterFiles, for example when the filter
                // hides the selected file.
                if (CurIndex < 0 || CurIndex >= FilterFiles.Count)
                {
                    return -1;
                }
                return FilterFiles[CurIndex].AreaNumber;
            }
        }

        /// <summary>
        /// 插入文件
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="fullPath"></param>
        public virtual void InsertSingleFile(int currentIndex, string fullPath)
        {
            // Builds a FileItem from the path, fills the scan data through PTPAddFile, translates
            // the file, inserts it at the Files position currentIndex, shifts CurProcessIndex and
            // renumbers every Index. For example, "jobs\p1.nc" gives SourcePath "jobs/p1.nc", Name
            // "p1.nc" and Type "NC".
            FileItem item = new FileItem();
            // SourcePath uses forward slashes, which DeleteSingleFile(string) repeats before
            // comparing. BmpFilePath keeps the directory as given.
            item.SourcePath = fullPath.Replace("\\", "/");
            item.Name = System.IO.Path.GetFileName(fullPath);
            // The extension is upper-cased and its dot removed, e.g. ".anc" becomes "ANC", which
            // is the value TranslateFile switches on.
            item.Type = System.IO.Path.GetExtension(fullPath).Replace(".", "").ToUpper();
            item.Path = item.SourcePath;
            item.BmpFilePath = System.IO.Path.GetDirectoryName(fullPath);
            // Runs before translation and reads the file at SourcePath for its size header. It
            // does nothing unless IsPTPAddFile is set.
            PTPAddFile(item);
            Log.Inner(string.Format("多任务,添加文件,InsertSingleFile,SourcePath={0}", item.SourcePath), null);
            string LPath;
            // When translation fails or the type is not handled, Path stays equal to SourcePath.
            if (TranslateFile(item, out LPath))
            {
                item.Path = LPath;
            } 
            // A negative position or one at or past Count appends; otherwise the new item goes
            // before the item now at that position.
            if (currentIndex <= -1)
            {
                Files.Add(item);
            }
            else
            {
                if (currentIndex < this.Files.Count)
                {
                    Files.Insert(currentIndex, item);
                }
                else
                {
                    Files.Add(item);
                }
            }
            // Keeps the processing pointer on the same file when the insertion lands at or before
            // it. For example, CurProcessIndex 3 and an insert at 2 give 4. The comparison mixes a
            // Files position with a FilterFiles position, and the two agree only when nothing is
            // filtered out.
            if (this.CurProcessIndex >= currentIndex && CurProcessIndex != -1)
            {
                this.CurProcessIndex += 1;
            }

            // Full renumber, so Index is the 1-based position again after the insert.
            for (int i = 0; i < this.Files.Count; i++)
            {
                this.Files[i].Index = i+1;
            }
            IsEdit = true;  
        }

        /// <summary>
        /// 翻译文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        protected bool TranslateFile(FileItem file, out string path)
        {
            // "CYC" goes to CycTranslateToNC; "NC" and "ANC" go to NcTranslateToNC. Every other
            // type returns false with an empty path, and callers then keep the source path.
            path = string.Empty;
            switch (file.Type)
            {
                case "CYC":
                    return FileTranslator.CycTranslateToNC(file.SourcePath, file.BmpFilePath, out path);
                case "NC":
                case "ANC":
                    return FileTranslator.NcTranslateToNC(file, file.SourcePath, file.BmpFilePath, out path);
            }
            return false;
        }

        /// <summary>
        /// currentIndex is a position in Files, not in FilterFiles. Only -1 and below are rejected
        /// here; the upper bound is left to RemoveAt. The removal runs through UiDispatcher.Invoke,
        /// and the renumbering after it runs on the calling thread.
        /// </summary>
        public void DeleteSingleFile(int currentIndex)
        {
            if (this.Files.Count == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoFileCannotDelete", "任务中没有文件，无法删除。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            if (currentIndex <= -1)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotDelete", "未选中任何文件，无法删除。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            UiDispatcher.Invoke(new Action(() =>
            {
                this.Files.RemoveAt(currentIndex);
            }));

            // Items after the removed slot move up one place, so decrementing their Index keeps
            // Index = position + 1, provided it held before. Removing position 1 from Index values
            // 1, 2, 3 turns the last two into 1 and 2.
            for (int i = currentIndex; i < this.Files.Count; i++)
            {
                this.Files[i].Index--;
            }
            IsEdit = true;  
        }
        /// <summary>
        /// Finds files by exact, case-sensitive SourcePath after the same backslash-to-slash
        /// rewrite used on insert. Only the first match is removed, and its position comes from
        /// Index - 1, so Index must be current.
        /// </summary>
        public void DeleteSingleFile(string path)
        {
            if (this.Files.Count == 0)
            {
                Log.Information(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoFileCannotDelete", "任务中没有文件，无法删除。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            path = path.Replace("\\", "/");
 
            var temp = from p in this.Files where p.SourcePath == path select p;
            var list = temp.ToList();
            if (list.Count <= 0)
            {
                return;
            }
            // The stored Index, not a search, gives the position the renumbering loop starts from.
            int currentIndex = list[0].Index - 1;

            UiDispatcher.Invoke(new Action(() =>
            {
                this.Files.Remove(list[0]);
            }));

            for (int i = currentIndex; i < this.Files.Count; i++)
            {
                this.Files[i].Index--;
            }
            IsEdit = true;  
        }

        /// <summary>
        /// currentIndex is a FilterFiles position. The file swaps places in Files with the previous
        /// visible file. With area 1 visible as [A (Index 2), B (Index 5)], moving B up swaps
        /// Files[4] and Files[1], and hidden files between them stay put. Only the lower bound is
        /// checked.
        /// </summary>
        protected virtual void MoveUpSingleFile(int currentIndex)
        {
            if (currentIndex <= -1)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveUp", "未选中任何文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            if (currentIndex == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FirstFileCannotMoveUp", "第一个文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            // Both positions are read before the swap, because the first replacement below can
            // refresh the view and clear the snapshot.
            int index = this.FilterFiles[currentIndex].Index - 1;
            int target = this.FilterFiles[currentIndex - 1].Index - 1;
            FileItem temp = Files[index];
            Files[index] = Files[target];
            Files[target] = temp;
            // After the swap each slot holds the other item, so both Index values are rewritten to
            // match their new positions.
            Files[index].Index = index + 1;
            Files[target].Index = target + 1;
            IsEdit = true;
        }

        protected virtual void MoveDownSingleFile(int currentIndex)
        {
            if (currentIndex <= -1)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveDown", "未选中任何文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            // Compares against the filtered count, so the last visible file cannot move down even
            // if hidden files follow it in Files.
            if (currentIndex == this.FilterFiles.Count - 1)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LastFileCannotMoveDown", "最后一个文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            int index = this.FilterFiles[currentIndex].Index - 1;
            int target = this.FilterFiles[currentIndex + 1].Index - 1;
            FileItem temp = Files[index];
            Files[index] = Files[target];
            Files[target] = temp;
            Files[index].Index = index + 1;
            Files[target].Index = target + 1;
            IsEdit = true;
        }

        /// <summary>
        /// 判断文件名是否已经在列表中
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool IsContainFileName(string fileName)
        {
            // Compares names without extension, case-sensitively, so "p1" matches both "p1.nc" and
            // "p1.g" in the list.
            var temp = (from p in this.Files where System.IO.Path.GetFileNameWithoutExtension( p.Name) == fileName select p);
            if (temp.ToList().Count > 0)
            {
                return true;
            }
            return false;
        }


        // 视图排序
        public bool SortFiles(SortType sortType, string negativeFlag, string positiveFlag, int flagPlace)
        {
            // The sort, renumbering, IsEdit and refresh all run inside one UiDispatcher.Invoke. A
            // sortType outside the switch skips sorting but still renumbers and refreshes. The
            // method returns true in every case.
            Log.Inner(string.Format("多任务,文件列表排序,SortFiles：SortType={0}, negativeFlag={1}, positiveFlag={2}, flagPlace={3}", sortType, negativeFlag, positiveFlag, flagPlace), null);

            UiDispatcher.Invoke(new Action(() =>
            {
                switch (sortType)
                {
                    case SortType.OneAreaSortType:
                        TaskFilesSort.SortFilesSingleArea(this, negativeFlag, positiveFlag, flagPlace);
                        break;
                    case SortType.TwoAreaSortType:
                        TaskFilesSort.SortFilesDoubleArea(this, negativeFlag, positiveFlag, flagPlace);
                        break;
                    case SortType.OrderSortAreaType:
                        // Order sorting ignores the flags and uses only IsUpdateAreaNumWhenSort.
                        TaskFilesSort.OrderSortArea(this, IsUpdateAreaNumWhenSort);
                        break;
                }
                // The sort routines may reorder Files, so Index is rebuilt from positions
                // afterwards.
                for (int i = 0; i < Files.Count; i++)
                {
                    Files[i].Index = i + 1;
                }
                IsEdit = true;

                // 处理完要刷新界面
                FilesViwRefrsh();
            }));
            return true;
        }

        protected void DoEnableAllFilesByArea(bool enable, int areaNumber = 1)
        {
            // Only visible files are considered. Each change is written through Files[Index - 1],
            // which reaches the same object while Index is current. IsEdit is set only when at
            // least one file actually changes.
            foreach (FileItem item in FilterFiles)
            {
                if (item.IsEnable != enable && item.AreaNumber == areaNumber)
                {
                    Files[item.Index - 1].IsEnable = enable;
                    IsEdit = true;
                }
            }
        }
        private void DoDeleteAllFiles()
        {
            // 删除时，首选把过滤条件置空
            filterList = null;

            // 清空刀路列表
            Files.Clear();
            IsEdit = true;
        }

        /// <summary>
        /// i steps back after a removal, so the item that moved into position i is tested too.
        /// Index is renumbered afterwards.
        /// </summary>
        private void DoDeleteAllFilesByArea(int areaNumber)
        {
            for (int i = 0; i < Files.Count; i++)
            {
                if (Files[i].AreaNumber == areaNumber)
                {
                    // Example with areas [A1, B2, C1] and area 1 deleted: A is removed and i goes
                    // back to 0, B is kept, C is removed, leaving [B2].
                    Files.RemoveAt(i);
                    IsEdit = true;
                    i--;
                }
            }
            ReorderFileIndex();
        }

        public int GetFirstValidFileIndex()
        {
            // Scans visible files but returns a Files position (Index - 1), or -1 when no visible
            // file is enabled.
            for (int i = 0; i < FilterFiles.Count; i++)
            {
                if (FilterFiles[i].IsEnable == true)
                {
                    return FilterFiles[i].Index - 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取下一个刀路
        /// </summary>
        /// <param name="from"></param>
        /// <returns></returns>
        private int GetFirstWaitFileIndex(int from = 0, bool isCanProcess = false)
        {
            // Scans FilterFiles from position from, with negatives clamped to 0. A file that has
            // used up its cycles and is not UnloadMCompleted is skipped while its state value is
            // in 8–10 or 19–32. If it has no machine, it is marked Completed and skipped.
            // Otherwise the first file with cycles left that is waiting (or any file when
            // isCanProcess) and in CanProcessState is returned as a FilterFiles position. For
            // example, ProcessedTimes 1, CycleTimes 2, IsWaiting and state Wait gives a match.
            from = from < 0 ? 0 : from;
            // The loop holds one snapshot, so its positions stay consistent even if the view is
            // refreshed while it runs.
            List<FileItem> localFiles = FilterFiles;
            for (int i = from; i < localFiles.Count; i++)
            {
                int state = (int)localFiles[i].CurState;

                // 加工次数达到，状态不是加工完成（并且不是处于子线程加工时的状态，就更新加工完成状态）
                if (localFiles[i].ProcessedTimes >= localFiles[i].CycleTimes && localFiles[i].CurState != StateType.UnloadMCompleted)
                {
                    // 刀路整件加工8,9,10
                    if (state >= 8 && state <= 10)
                    {
                        continue;
                    }
                    // 小件加工19~32
                    if (state >= 19 && state <= 32)
                    {
                        continue;

                    }

                    // 没有加工的机台
                    if (localFiles[i].CurMachine == "" && localFiles[i].CurState != StateType.Completed)
                    {
                        // This side effect also happens through the getters that call this method,
                        // such as NextWaitFileIndex and CurProcessFilePostion.
                        localFiles[i].CurState = StateType.Completed;
                        continue;
                    }
                }

                if (localFiles[i].ProcessedTimes < localFiles[i].CycleTimes)
                {
                    // isCanProcess skips the IsWaiting requirement; the state test below still
                    // applies.
                    if (localFiles[i].IsWaiting || isCanProcess)
                    {
                        if (localFiles[i].CurState.Equals(StateType.LabelCompleted) || localFiles[i].CurState.Equals(StateType.LoadMCompleted) || CanProcessState.Contains(localFiles[i].CurState))
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        // 从指定工位获取下一个刀路
        private int GetFirstWaitFileIndexFromArea(int from = 0, int areaIndex = 1, bool isCanProcess = false)
        {
            // Unlike GetFirstWaitFileIndex, the area, waiting and state tests come first, from is
            // not clamped, and a finished file is marked Completed only when it has a machine.
            // Files that have cycles left and pass every test are returned as a FilterFiles
            // position; -1 means none. Callers in this class pass 0 for from.
            List<FileItem> localFiles = FilterFiles;
            for (int i = from; i < localFiles.Count; i++)
            {
                int state = (int)localFiles[i].CurState;
                if (localFiles[i].AreaNumber == areaIndex)
                {
                    if (localFiles[i].IsWaiting || isCanProcess)
                    {
                        if (localFiles[i].CurState.Equals(StateType.LabelCompleted) || localFiles[i].CurState.Equals(StateType.LoadMCompleted) || CanProcessState.Contains(localFiles[i].CurState))
                        {
                            if (localFiles[i].ProcessedTimes >= localFiles[i].CycleTimes && localFiles[i].CurState != StateType.UnloadMCompleted)
                            {
                                // 刀路整件加工8,9,10
                                if (state >= 8 && state <= 10)
                                {
                                    continue;
                                }
                                // 小件加工19~32
                                if (state >= 19 && state <= 32)
                                {
                                    continue;

                                }
                                // 已有加工机台
                                if (localFiles[i].CurMachine != "")
                                {
                                    if (localFiles[i].CurState == StateType.Completed)
                                    {
                                        continue;
                                    }
                                    // Sets the file to Completed and skips it, so later calls do
                                    // not return it.
                                    localFiles[i].CurState = StateType.Completed;
                                    continue;
                                }
                            }
                            if (localFiles[i].ProcessedTimes < localFiles[i].CycleTimes)
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// 包含字符串判断
        /// </summary>
        /// <param name="source">原始值</param>
        /// <param name="input">需求值</param>
        /// <returns></returns>
        protected bool Char_Match(string input, string source)
        {
            // input is used as a regular-expression pattern, not literal text: "A.1" also matches
            // "AX1", and an invalid pattern makes the Regex constructor throw ArgumentException.
            bool isMatch = false;
            Regex regex = new Regex(input);
            if (regex.Match(source).Success)
            {
                isMatch = true;
            }
            return isMatch;
        }

        /// <summary>
        /// 删除所有刀路
        /// </summary>
        public bool DeleteAllFiles
        {
            // Only an assignment of true acts, and the getter always returns false. The list is
            // cleared on the UI dispatcher, and both pointers are then reset.
            set
            {
                Log.Inner(string.Format("多任务,删除所有,DeleteAllFiles：value={0}", value), null);
                if (value == false)
                {
                    return;
                }
                UiDispatcher.Invoke(new Action(DoDeleteAllFiles));

                // 删除所有刀路后，更新当前刀路为-1
                CurProcessIndex = -1;
                // Written to the field directly, because the CurIndex setter rejects -1.
                curIndex = -1;
            }
            get { return false; }
        }

        public int DeleteDoubleAreaAllFiles
        {
            set
            {
                Log.Inner(string.Format("多任务,删除某工位所有的文件,DeleteDoubleAreaAllFiles：value={0}", value), null);
                // Only areas 1 and 2 are accepted; other values are logged and ignored. The
                // property has no getter.
                if (value != 1 && value != 2)
                {
                    return;
                }
                UiDispatcher.Invoke(new Action(() => { DoDeleteAllFilesByArea(value); }));

                // 删除所有刀路后，更新当前刀路为-1
                CurProcessIndex = -1;
                // After the deletion the selection moves to the first remaining file, or to -1
                // when none remain.
                curIndex = Files.Count > 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// 下一个刀路文件索引
        /// </summary>
        public virtual int NextWaitFileIndex
        {
            get
            {
                // The search starts at the selected position, so files above the selection are not
                // considered; a selection of -1 starts at 0. The getter can mark finished files
                // Completed.
                return GetFirstWaitFileIndex(CurIndex);
            }
        }

        /// <summary>
        /// 下一个可以被加工的刀路文件的索引
        /// </summary>
        public virtual int NextCanProcessFileIndex
        {
            get
            {
                // Same search with the IsWaiting requirement lifted.
                return GetFirstWaitFileIndex(CurIndex, true);
            }
        }

        /// <summary>
        /// 下一个可以被加工的刀路文件的索引
        /// </summary>
        public virtual int NextCanProcessFileIndexWithoutNoProcess
        {
            get
            {
                // Computes exactly what NextCanProcessFileIndex computes.
                return GetFirstWaitFileIndex(CurIndex, true);
            }
        }

        /// <summary>
        /// 任务列表1工位预备加工文件
        /// </summary>
        public int FirstWaitFileIndexArea1
        {
            // Searches all visible area-1 files from the top and requires IsWaiting. The result is
            // a FilterFiles position or -1.
            get
            {
                return GetFirstWaitFileIndexFromArea(0, 1);
            }
        }

        /// <summary>
        /// 任务列表2工位预备加工文件
        /// </summary>
        public int FirstWaitFileIndexArea2
        {
            // As FirstWaitFileIndexArea1, for area 2.
            get
            {
                return GetFirstWaitFileIndexFromArea(0, 2);
            }
        }

        /// <summary>
        /// gcodeaide取到1工位预备加工文件
        /// </summary>
        [NoCache]
        public FileItem FirstWaitFileArea1
        {
            // Returns a new empty FileItem instead of null when no area-1 file is ready.
            get
            {
                var index = FirstWaitFileIndexArea1;
                if (index >= 0)
                {
                    return FilterFiles[index];
                }
                return new FileItem();
            }
        }

        /// <summary>
        /// As FirstWaitFileArea1, for area 2.
        /// </summary>
        [NoCache]
        public FileItem FirstWaitFileArea2
        {
            get
            {
                var index = FirstWaitFileIndexArea2;
                if (index >= 0)
                {
                    return FilterFiles[index];
                }
                return new FileItem();
            }
        }

        /// <summary>
        /// 任务列表1工位可以加工文件
        /// </summary>
        public int FirstCanProcessFileIndexArea1
        {
            get
            {
                // Area-1 search from the top that ignores IsWaiting but keeps the state and cycle
                // tests.
                return GetFirstWaitFileIndexFromArea(0, 1, true);
            }
        }

        /// <summary>
        /// 任务列表2工位可以加工文件
        /// </summary>
        public int FirstCanProcessFileIndexArea2
        {
            get
            {
                // As FirstCanProcessFileIndexArea1, for area 2.
                return GetFirstWaitFileIndexFromArea(0, 2, true);
            }
        }

        /// <summary>
        /// 获取当前任务正在处理的小件，不判断当前加工文件是否是其它工艺的
        /// </summary>
        public bool CurProcessFileIsCutProcess
        {
            // With no valid CurProcessIndex this tests a new FileItem, so the result then depends
            // on FileItem's default state.
            get { return CutProcessState.Contains(CurProcessFile.CurState); }
        }

        /// <summary>
        /// 获取当前工位正在处理的位置或是将要处理的位置
        /// </summary>
        public string CurProcessFilePostion
        {
            // While a file is being processed and is not Completed, returns its Position.
            // Otherwise returns the PositionStr of the first ready visible file, found from
            // position 0, or Placement.None's name. That lookup can mark files Completed as a side
            // effect.
            get
            {
                // =-1时，取第一个准备状态的位置位置
                if (CurProcessIndex < 0 || CurProcessFile.CurState == StateType.Completed)
                {
                    int waitIndex = GetFirstWaitFileIndex();
                    if (waitIndex > -1 && waitIndex < FilterFiles.Count)
                    {
                        return FilterFiles[waitIndex].PositionStr;
                    }
                    return Placement.None.ToString();
                }
                return CurProcessFile.Position.ToString();
            }
        }

        [NoCache]
        public string FirstWaitFilePosition
        {
            get
            {
                // Looks only at state Wait and remaining cycles; IsWaiting, IsEnable and area are
                // not checked. Returns an empty string when nothing matches.
                var localFiles = FilterFiles;
                for (int i = 0; i < localFiles.Count; i++)
                {
                    if (localFiles[i].CurState.Equals(StateType.Wait) && localFiles[i].ProcessedTimes < localFiles[i].CycleTimes)
                    {
                        return localFiles[i].Position.ToString();
                    }
                }
                return "";
            }
        }

        [NoCache]
        public string SecondWaitFilePosition
        {
            get
            {
                // Same test as FirstWaitFilePosition, but the first match is passed over and the
                // second is returned.
                bool bFirst = true;
                var localFiles = FilterFiles;
                for (int i = 0; i < localFiles.Count; i++)
                {
                    if (localFiles[i].CurState.Equals(StateType.Wait) && localFiles[i].ProcessedTimes < localFiles[i].CycleTimes)
                    {
                        if (bFirst)
                        {
                            bFirst = false;
                        }
                        else
                        {
                            return localFiles[i].Position.ToString();
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// 删除指定索引的文件 
        /// </summary>
        [Obsolete("由DeleteFiles替换 ")]
        public int DeleteFile
        {
            set
            {
                // value is a FilterFiles position and is converted to a Files position through
                // Index - 1. Out-of-range values pass -1, which DeleteSingleFile rejects with a
                // warning.
                string path = (value > -1 && value < FilterFiles.Count) ? FilterFiles[value].SourcePath : null;
                Log.Inner(string.Format("多任务,删除文件,DeleteFile,index={0},SourcePath={1}", value, path), null);
                DeleteSingleFile((value > -1 && value < FilterFiles.Count) ? FilterFiles[value].Index - 1 : -1);
                if (AutoSortEnable)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                }
                // For value 3 and CurProcessIndex 5, CurIndex becomes 2 and CurProcessIndex
                // becomes 4; deleting the processed file itself sets it to -1. For value 0 or 1
                // only CurIndex is set, to 0.
                if (value > 1)
                {
                    CurIndex = value - 1;
                    if (value < CurProcessIndex)
                    {
                        CurProcessIndex = CurProcessIndex - 1;
                    }
                    else if (value == CurProcessIndex)
                    {
                        CurProcessIndex = -1;
                    }
                }
                else
                {
                    CurIndex = 0;
                }
            }
        }



        /// <summary>
        /// 将所选中刀路下移 
        /// </summary>
        [Obsolete("由MoveDownFiles替换 ")]
        public int MoveDownFile
        {
            set
            {
                // value is a FilterFiles position. After the move the selection follows the file;
                // if the move was refused at the end, value + 1 is out of range and the CurIndex
                // setter ignores it.
                MoveDownSingleFile(value);
                CurIndex = value + 1;
                Log.Inner(string.Format("多任务外部接口,下移文件,MoveDownFile：Index={0},targetIndex={1}",  value, curIndex), null);
            }
        }

        public int MoveDownFileByIndex
        {
            set
            {
                // value is a position in Files. The file is moved to the very end (toLast), and
                // its old position is captured first so the log can show where it came from and
                // where it went.
                List<FileItem> files = new List<FileItem>() { Files[value] };
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveDownFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,置底,MoveToFirstIndex,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        public int MoveToFirstIndex
        {
            set
            {
                // Moves Files[value] to the very top through DoMoveUpFiles with toFirst set.
                List<FileItem> files = new List<FileItem>() { Files[value] };
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveUpFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,置底,MoveToFirstIndex,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路下移 
        /// </summary>
        public System.Collections.IList MoveDownFiles
        {
            set
            {
                // Each element must be a FileItem or Cast throws. Positions are captured before
                // the move so each log line pairs the old and new positions.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveDownFiles(files);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,下移文件,MoveDownFiles,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路上移 
        /// </summary>
        public System.Collections.IList MoveUpFiles
        {
            set
            {
                // Same capture-move-log sequence as MoveDownFiles, moving the selection up one
                // step.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveUpFiles(files);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,上移文件,MoveUpFiles,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路按工位下移 
        /// </summary>
        public System.Collections.IList CurAreaMoveDownFiles
        {
            set
            {
                // Moves the selection down within its area. With order sorting active, IsSortFiles
                // then re-sorts and renumbers the whole list.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoCurAreaMoveDownFiles(files);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,工位下移,CurAreaMoveDownFiles,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
                if (AreaSortType == SortType.OrderSortAreaType)
                {
                    IsSortFiles = true;
                }                
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路按工位上移 
        /// </summary>
        public System.Collections.IList CurAreaMoveUpFiles
        {
            set
            {
                // Moves the selection up within its area, then re-sorts as in
                // CurAreaMoveDownFiles.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoCurAreaMoveUpFiles(files);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,工位上移,CurAreaMoveUpFiles,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
                if (AreaSortType == SortType.OrderSortAreaType)
                {
                    IsSortFiles = true;
                }                
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路置顶 
        /// </summary>
        public System.Collections.IList MoveToFirst
        {
            set
            {
                // Moves the selected files to the top, packed in their existing order
                // (DoMoveUpFiles with toFirst).
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveUpFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,置顶,MoveToFirst,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路置底 
        /// </summary>
        public System.Collections.IList MoveToLast
        {
            set
            {

                // Moves the selected files to the bottom, packed in their existing order
                // (DoMoveDownFiles with toLast).
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoMoveDownFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,置底,MoveToLast,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路按工位置顶 
        /// </summary>
        public System.Collections.IList MoveToFirstByArea
        {
            set
            {

                // Moves the selection to the first place of its own area; every selected file must
                // share one area.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoCurAreaMoveUpFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,双工位置顶,MoveToFirstByArea,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
                if (AreaSortType == SortType.OrderSortAreaType)
                {
                    IsSortFiles = true;
                }
            }
        }

        /// <summary>
        /// 将所选中数组对应的刀路按工位置底 
        /// </summary>
        public System.Collections.IList MoveToLastByArea
        {
            set
            {

                // Moves the selection to the last place of its own area; every selected file must
                // share one area.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                int[] indexs = files.Select(x => Files.IndexOf(x)).ToArray();

                DoCurAreaMoveDownFiles(files, true);
                for (int i = 0; i < indexs.Length; i++)
                {
                    Log.Inner(string.Format("多任务,双工位置底,MoveToLastByArea,Index={0},targetIndex={1},SourcePath={2}", indexs[i], Files.IndexOf(files[i]), files[i].SourcePath), null);
                }
                if (AreaSortType == SortType.OrderSortAreaType)
                {
                    IsSortFiles = true;
                }
            }
        }

        /// <summary>
        /// 删除所选中的文件 
        /// </summary>
        public System.Collections.IList DeleteFiles
        {
            set
            {
                // Removes each selected file by reference, renumbers, requests a sort when
                // AutoSortEnable is set and selects position 0. When the list ends up empty, that
                // selection is ignored by the CurIndex setter.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                foreach (FileItem file in files)
                {
                    Log.Inner(string.Format("多任务,删除文件,DeleteFiles,index={0},SourcePath={1}", Files.IndexOf(file), file.SourcePath), null);
                }

                if (files == null || files.Count == 0)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotDelete", "未选中任何文件，无法删除。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }

                // Files.Remove removes the first element equal to each selected item; an item not
                // found in Files is skipped.
                files.ForEach(t => Files.Remove(t));

                for (int i = 0; i < Files.Count; i++)
                {
                    Files[i].Index = i + 1;
                }

                if (AutoSortEnable)
                {
                    IsSortFiles = true;
                }
                CurIndex = 0;
            }
        }

        /// <summary>
        /// 将所选中刀路上移 
        /// </summary>
        [Obsolete("由MoveUpFiles替换 ")]
        public int MoveUpFile
        {
            set
            {
                // value is a FilterFiles position. The selection follows the file up; -1 is
                // ignored if the move was refused at the top.
                MoveUpSingleFile(value);
                CurIndex = value - 1;
                Log.Inner(string.Format("多任务外部接口,上移,MoveUpFile：Index={0},targetIndex={1}", value, CurIndex), null);
            }
        }

        /// <summary>
        /// 置顶所选中刀路 
        /// </summary>
        public System.Collections.IList MoveTopFiles
        {
            // Puts the selected files at the top in the order they appear in value, followed by
            // the remaining files in list order.
            set
            {
                // Example: with Files [A,B,C,D] and value [C,A], the result is [C,A,B,D] with
                // Index values 1 to 4.
                List<FileItem> files = value.Cast<FileItem>().ToList();

                foreach (FileItem file in files)
                {
                    Log.Inner(string.Format("多任务,删除文件,DeleteFiles,index={0},SourcePath={1}", Files.IndexOf(file), file.SourcePath), null);
                }

                if (files == null || files.Count == 0)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveTop", "未选中任何文件，无法置顶。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                // The other files are gathered before Clear, because Clear empties Files.
                List<FileItem> otherFiles = new List<FileItem>();
                
                foreach (FileItem fi in Files)
                {
                    if (!files.Contains(fi))
                    {
                        otherFiles.Add(fi);
                    }
                }

                // Clear raises a Reset and each Insert raises an Add, so a built view is refreshed
                // once per step.
                Files.Clear();

                for (int i = 0; i < files.Count; i++)
                {
                    Files.Insert(i,files[i]);
                }

                for (int i = 0; i < otherFiles.Count; i++)
                {
                    // Inserting at i + files.Count is the same as appending, because the list is
                    // refilled in order.
                    Files.Insert(i+files.Count, otherFiles[i]);
                }

                for (int i = 0; i < Files.Count; i++)
                {
                    Files[i].Index = i + 1;
                }

                for (int i = 0; i < files.Count; i++)
                {
                    // Adds the moved files to the caller's list after the entries it already
                    // holds, so [C,A] becomes [C,A,C,A]. A fixed-size list such as an array makes
                    // Add throw.
                    value.Add(Files[i]);
                }
            }
        }

        [Obsolete("由CurAreaMoveDownFiles替换 ")]
        public int CurAreaMoveDownFile
        {
            set
            {
                // value is a Files position. The file swaps places with the next file of the same
                // area, and files of other areas in between stay where they are: with areas
                // [1,2,1] and value 0, positions 0 and 2 swap.
                if (value <= -1)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveDown", "未选中任何文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }

                #region 查找目标刀路
                int target = -1;
                for (int i = value + 1; i < Files.Count; i++)
                {
                    // 找到后续工位与之相同的文件
                    if (Files[i].AreaNumber == Files[value].AreaNumber)
                    {
                        target = i;
                        break;
                    }
                }
                if (target == -1)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LastFileCannotMoveDown", "最后一个文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                #endregion

                #region 进行刀路移位
                FileItem temp = Files[value];
                Log.Inner(string.Format("多任务外部接口,当前工位下移,CurAreaMoveDownFile,Index={0},SourcePath={1},targetIndex={2},targetSourcePath={3}", value, temp.SourcePath, target, Files[target].SourcePath), null);
                Files[value] = Files[target];
                Files[value].Index = value + 1;

                Files[target] = temp;
                Files[target].Index = target + 1;
                IsEdit = true;
                #endregion
                // target is a Files position; the CurIndex setter checks it against FilterFiles.
                CurIndex = target;
            }
        }

        [Obsolete("由CurAreaMoveUpFiles替换 ")]
        public int CurAreaMoveUpFile
        {
            set
            {
                // Mirror of CurAreaMoveDownFile: swaps with the nearest earlier file of the same
                // area, e.g. areas [1,2,1] and value 2 swap positions 2 and 0.
                if (value <= -1)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveUp", "未选中任何文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }

                #region 查找目标刀路
                int target = -1;
                for (int i = value - 1; i >= 0; i--)
                {
                    // 找到前续工位与之相同的文件
                    if (Files[i].AreaNumber == Files[value].AreaNumber)
                    {
                        target = i;
                        break;
                    }
                }
                if (target == -1)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FirstFileCannotMoveUp", "第一个文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                #endregion

                #region 进行刀路移位
                FileItem temp = Files[value];
                Log.Inner(string.Format("多任务外部接口,当前工位上移,CurAreaMoveUpFile,Index={0},SourcePath={1},targetIndex={2},targetSourcePath={3}", value, temp.SourcePath, target, Files[target].SourcePath), null);
                Files[value] = Files[target];
                Files[value].Index = value + 1;

                Files[target] = temp;
                Files[target].Index = target + 1;
                IsEdit = true;
                #endregion
                CurIndex = target;
            }
        }

        /// <summary>
        /// 启用所有过滤文件
        /// </summary>
        public virtual bool EnableAllFiles
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,启用所有文件,EnableAllFiles,value={0}", value), null);
                // Acts on every file in Files, hidden or not, and sets each one to value. IsEdit
                // is set whenever the list is non-empty.
                DoEnableFiles(value, Files.ToList());                
            }
        }

        /// <summary>
        /// 启用所选中的文件
        /// </summary>
        public System.Collections.IList EnableFiles
        {
            set
            {
                // Enables the given files directly, whether or not they are visible.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                DoEnableFiles(true, files);                
            }
        }

        /// <summary>
        /// 不启用所选中的文件
        /// </summary>
        public System.Collections.IList UnEnableFiles
        {
            set
            {
                // Disables the given files directly, whether or not they are visible.
                List<FileItem> files = value.Cast<FileItem>().ToList();
                DoEnableFiles(false, files);                
            }
        }

        /// <summary>
        /// 启用/反启用工位1所有刀路  
        /// </summary>
        public bool EnableAllFilesArea1
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,启用所有工位1的文件,EnableAllFilesArea1,value={0}", value), null);
                // Only visible area-1 files whose flag differs are changed.
                DoEnableAllFilesByArea(value, 1);
            }
        }

        /// <summary>
        /// 启用/反启用工位2所有刀路  
        /// </summary>
        public bool EnableAllFilesArea2
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,启用所有工位2的文件,EnableAllFilesArea2,value={0}", value), null);
                // Only visible area-2 files whose flag differs are changed.
                DoEnableAllFilesByArea(value, 2);
            }
        }

        /// <summary>
        /// 添加加工文件。和AddFile不同的是AddFileInLast直接将新文件加到加工列表的最后面
        /// </summary>
        public string AddFileInLast
        {
            set
            {
                // Tests run in this order: empty value, file existence, count limit, duplicate
                // name. Each refusal logs and puts PTPFixPlacement back to LastPTPFixPlacement,
                // the placement that PTPAddFile saved on the last accepted add. Unlike AddFile, no
                // auto-sort follows.
                if (string.IsNullOrEmpty(value))
                {
                    Log.Inner(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.AddFileNULLOrEmpty", "AddFileInLast传入了一个空值"), null);
                    PTPFixPlacement = LastPTPFixPlacement;
                    return;
                }
                if (!File.Exists(value))
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.AddFileNotExist", "AddFileInLast: {0}文件不存在，请检查！"), value), null);
                    PTPFixPlacement = LastPTPFixPlacement;
                    return;
                }
                if (Files.Count + 1 > FilesCountUpperLimit)
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    PTPFixPlacement = LastPTPFixPlacement;
                    return;
                }
                if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(value)))
                {
                    Log.Warning(System.IO.Path.GetFileName(value) + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    PTPFixPlacement = LastPTPFixPlacement;
                    return;
                }
                UiDispatcher.Invoke(new Action(() =>
                {
                    // Passing Files.Count always appends.
                    InsertSingleFile(Files.Count, value);
                }));
            }
        }

        /// <summary>
        /// 添加更新加工文件
        /// </summary>
        public string AddFile
        {
            set
            {
                // Null or empty paths fail File.Exists and return without a message.
                if (!File.Exists(value))
                {
                    return;
                }
                if (Files.Count + 1 > FilesCountUpperLimit)
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(value)))
                {
                    Log.Warning(System.IO.Path.GetFileName(value) + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                UiDispatcher.Invoke(new Action(() =>
                {
                    // Inserts just after the selection; with no selection (-1) the file goes to
                    // the top. For example, CurIndex 2 inserts at Files position 3.
                    InsertSingleFile(CurIndex + 1, value);
                }));
                if (AutoSortEnable)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                }
            }
        }

        /// <summary>
        /// 添加更新工位1加工文件
        /// </summary>
        public string AddFileArea1
        {
            set
            {
                // Forwards to AddFile unchanged, so the new file keeps whatever AreaNumber
                // InsertSingleFile leaves it with.
                AddFile = value;
            }
        }

        /// <summary>
        /// 添加更新工位2加工文件
        /// </summary>
        public string AddFileArea2
        {
            set
            {
                if (!File.Exists(value))
                {
                    return;
                }
                if (Files.Count + 1 > FilesCountUpperLimit)
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(value)))
                {
                    Log.Warning(System.IO.Path.GetFileName(value) + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                UiDispatcher.Invoke(new Action(() =>
                {
                    // Files.Count + 1 is past the end, so the file is appended with AreaNumber 2.
                    // PTPAddFile does not run on this path.
                    InsertSingleDoubleAreaFile(Files.Count+1, value,2);
                }));
                if (AutoSortEnable)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                }
            }
        }

        /// <summary>
        /// 批量添加更新加工文件
        /// </summary>
        public virtual string[] AddFiles 
        {
            set
            {
                // The limit test counts every given path, including duplicates that are skipped
                // later, and refuses the whole batch when it fails. Accepted files go in one after
                // another just below the selection, keeping their order.
                if (value.Length == 0)
                {
                    return;
                }
                int count = CurIndex + 1;
                if (value.Length + Files.Count > FilesCountUpperLimit)
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                int countForAdd = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(value[i])))
                    {
                        Log.Warning(System.IO.Path.GetFileName(value[i]) + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        continue;
                    }
                    // With CurIndex 1 and paths [x, y], x goes to position 2 and y to position 3.
                    // countForAdd grows only for accepted files, so skipped names leave no gap.
                    InsertSingleFile(count + countForAdd++, value[i]);
                }

                if (AutoSortEnable)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                }
                // Selection goes back to its value before the call; the setter ignores it if it is
                // out of range.
                CurIndex = count - 1;
            }
        }

        /// <summary>
        /// 添加更/新加工文件
        /// </summary>
        /// <param name="files">文件路径数组</param>
        /// <param name="areaNumber">工位号</param>
        /// <param name="isAddByListXml">是不是通过list.xml形式添加</param>
        public void AddDoubleAreaFile(string[] files, int areaNumber, bool isAddByListXml)
        {
            // With isAddByListXml, each entry is a list.xml file whose items are appended with the
            // given area. Otherwise each entry is a toolpath path appended through
            // InsertSingleDoubleAreaFile. A failed translation or a limit breach returns at once,
            // keeping the files already added and leaving CurIndex as it was.
            if (files.Length == 0)
            {
                return;
            }
            // count starts one past the end, so every InsertSingleDoubleAreaFile call appends.
            int count = Files.Count + 1;
            if (files.Length + Files.Count > FilesCountUpperLimit)
            {
                Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            int countForAdd = 0;
            for (int i = 0; i < files.Length; i++)
            {
                if (isAddByListXml)
                {
                    Log.Inner(string.Format("多任务,添加文件,AddDoubleAreaFile,xmlPath={0}", files[i]), null);
                    var items = TranslateXml<FileItem>(files[i]);
                    if (items == null)
                    {
                        Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.ListXmlTranslateField", "List.xml翻译失败，请检查文件是否有误。"), null);
                        return;
                    }
                    if (items.Count() + Files.Count > FilesCountUpperLimit)
                    {
                        Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        return;
                    }
                    foreach (FileItem item in items)
                    {
                        if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(item.Name)))
                        {
                            Log.Warning(item.Name + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                            continue;
                        }
                        Log.Inner(string.Format("多任务,添加文件,AddDoubleAreaFile,areaNumber={0},SourcePath={1}", areaNumber, item.SourcePath), null);
                        item.AreaNumber = areaNumber;
                        Files.Add(item);
                        // Set right after Add, so Index equals the new item's 1-based position.
                        item.Index = Files.Count;
                        IsEdit = true;
                    }
                }
                else
                {
                    InsertSingleDoubleAreaFile(count + countForAdd++, files[i], areaNumber);
                }                
            }
            // count - 1 is the original Files.Count: with 4 files before the call, CurIndex
            // becomes 4, the first new file when nothing is filtered out.
            CurIndex = count - 1;
        }

        /// <summary>
        /// 批量添加更新加工文件通过list.xml
        /// </summary>
        public virtual void AddFilesByListXml(string[] files)
        {
            // Each list.xml is translated and its items appended without setting an area.
            // Duplicates are skipped one by one. A failed translation or an over-limit xml stops
            // the whole call before sorting and renumbering. Index is rebuilt only at the end.
            if (files.Length == 0)
            {
                return;
            }
            for (int i = 0; i < files.Length; i++)
            {
                Log.Inner(string.Format("多任务,添加文件,AddFilesByListXml,xmlPath={0}", files[i]), null);
                var items = TranslateXml<FileItem>(files[i]);
                if (items == null)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.ListXmlTranslateField", "List.xml翻译失败，请检查文件是否有误。"), null);
                    return;
                }
                // The limit is checked per xml against the current count, so earlier xml files in
                // the same call have already been added.
                if (items.Count()+Files.Count > FilesCountUpperLimit)
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                foreach (FileItem item in items)
                {
                    if (IsRestrictRepeatedFileName && IsContainFileName(System.IO.Path.GetFileNameWithoutExtension(item.Name)))
                    {
                        Log.Warning(item.Name + Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.CannotAddRepeatedFile", "是重复的刀路文件，不可添加。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        continue;
                    }
                    Log.Inner(string.Format("多任务,添加文件,AddFilesByListXml,SourcePath={0}", item.SourcePath), null);
                    Files.Add(item);
                }
            }
            if (AutoSortEnable)
            {
                SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
            }
            for (int i = 0; i < Files.Count; i++)
            {
                Files[i].Index = i + 1;
            }
            IsEdit = true;
        }

        /// <summary>
        /// 解析list.xml文件转换成对象集合
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <returns></returns>
        protected virtual List<T> TranslateXml<T>(string sourceFilePath) where T : FileItem
        {
            // Copies every file under the xml's folder, flattened, into ListPath\<folder name>,
            // loads the copy and builds one FileItem for each Cycle element from its Field
            // Name/Value pairs. For example, lists\job7\list.xml is read from
            // ListPath\job7\list.xml. Any exception is logged and gives null; a failed copy gives
            // an empty list.
            try
            {
                List<T> items = new List<T>();
                if (typeof(T).Name != "FileItem")
                {
                    return items;
                }
                DirectoryInfo info = new DirectoryInfo(sourceFilePath);
                string xmlPath = string.Empty;

                // The name of the folder holding the xml file, the same value as info.Parent.Name
                // used for xmlPath below.
                string targetPath = System.IO.Path.Combine(ListPath, Directory.GetParent(sourceFilePath).Name);
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }
                // A failed copy returns an empty list, not null, so callers' null checks do not
                // fire and no items are added.
                if (!CopyAllFileToDirectory(System.IO.Path.GetDirectoryName(sourceFilePath), targetPath))
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFiles.CopyDirectoryFaild", "文件夹{0}未完成拷贝，请重试。"), System.IO.Path.GetDirectoryName(sourceFilePath)), null);
                    return items;
                }
                xmlPath = System.IO.Path.Combine(System.IO.Path.Combine(ListPath, info.Parent.Name), System.IO.Path.GetFileName(sourceFilePath));

                List<XElement> cs = XElement.Load(xmlPath).Elements("Cycle").ToList();
                for (int i = 0; i < cs.Count(); i++)
                {
                    var fields = cs[i].Elements("Field");
                    FileItem fileItem = new FileItem();
                    string Bmpdir = System.IO.Path.GetDirectoryName(xmlPath);
                    // LabelName is resolved inside the copied folder. If the field is missing,
                    // Path.Combine receives null and throws ArgumentNullException, which the catch
                    // turns into a null result.
                    string path = System.IO.Path.Combine(Bmpdir, fields.FirstOrDefault(item => item.Attribute("Name").Value == "LabelName")?.Attribute("Value").Value.ToString()).Replace("\\", "/");
                    if (!File.Exists(path))
                    {
                        Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFiles.FileNotExist", "贴标文件{0}不存在，请检查。"), path), null);
                        // break, not continue: the first missing label file ends the loop, and
                        // items built before it are still returned.
                        break;
                    }
                    fileItem.SourcePath = path;
                    // PlateID takes precedence; PlateIDZ is used only when PlateID is absent.
                    if (fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateID") != null)
                    {
                        fileItem.CuttingFilePath = System.IO.Path.Combine(Bmpdir, fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateID")?.Attribute("Value").Value.ToString()).Replace("\\", "/");
                    }
                    else if (fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateIDZ") != null)
                    {
                        fileItem.CuttingFilePath = System.IO.Path.Combine(Bmpdir, fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateIDZ")?.Attribute("Value").Value.ToString()).Replace("\\", "/");
                    }

                    if (fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateIDF") != null)
                    {
                        fileItem.FCuttingFilePath = System.IO.Path.Combine(Bmpdir, fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateIDF")?.Attribute("Value").Value.ToString()).Replace("\\", "/");
                    }
                    fileItem.BmpFilePath = Bmpdir;
                    if (fields.FirstOrDefault(item => item.Attribute("Name").Value == "LargeImage") != null)
                    {
                        // Image paths are joined to the copied folder; absent fields leave the
                        // paths unset.
                        fileItem.LargeImagePath = System.IO.Path.Combine(fileItem.BmpFilePath, fields.FirstOrDefault(item => item.Attribute("Name").Value == "LargeImage")?.Attribute("Value").Value.ToString());
                    }
                    if (fields.FirstOrDefault(item => item.Attribute("Name").Value == "SmallImage") != null)
                    {
                        fileItem.SmallImagePath = System.IO.Path.Combine(fileItem.BmpFilePath, fields.FirstOrDefault(item => item.Attribute("Name").Value == "SmallImage")?.Attribute("Value").Value.ToString());
                    }
                    // Absent fields leave Color, Thickness and PlateType null.
                    fileItem.Color = fields.FirstOrDefault(item => item.Attribute("Name").Value == "Color")?.Attribute("Value").Value.ToString();
                    fileItem.Thickness = fields.FirstOrDefault(item => item.Attribute("Name").Value == "Thickness")?.Attribute("Value").Value.ToString();
                    fileItem.PlateType = fields.FirstOrDefault(item => item.Attribute("Name").Value == "PlateType")?.Attribute("Value").Value.ToString();
                    // Name, Type and Path are derived from the label file exactly as
                    // InsertSingleFile derives them from a path.
                    fileItem.Name = System.IO.Path.GetFileName(fileItem.SourcePath);
                    fileItem.Type = System.IO.Path.GetExtension(fileItem.SourcePath).Replace(".", "").ToUpper();
                    fileItem.Path = fileItem.SourcePath;
                    string xPath;
                    if (TranslateFile(fileItem, out xPath))
                    {
                        fileItem.Path = xPath;
                    }

                    // The cast holds because the type-name check above lets only FileItem reach
                    // this point.
                    items.Add((T)fileItem);
                }

                return items;
            }
            catch (Exception ex)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFiles.FileInvaild", "文件内容不合法：") + ex.Message, null);
                return null;
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        protected bool CopyDirectory(string sourceDirName, string destDirName)
        {
            // Copies through the Windows shell's SHFileOperation with FO_COPY, with no owner
            // window and the confirmation and make-directory prompts suppressed. pFrom and pTo
            // must each end with two null characters, and the appended '\0' supplies one of them.
            // Returns true only when the call returns 0.
            try
            {
                MyWin32.SHFILEOPSTRUCT lpFileOp = new MyWin32.SHFILEOPSTRUCT();
                lpFileOp.hwnd = IntPtr.Zero;//指向用于显示进度框的父窗口的句柄
                lpFileOp.wFunc = MyWin32.FileFuncFlags.FO_COPY;//想进行的操作
                lpFileOp.pFrom = sourceDirName.ToString() + '\0';
                lpFileOp.pTo = destDirName.ToString() + '\0';
                lpFileOp.hNameMappings = IntPtr.Zero;
                lpFileOp.fFlags = MyWin32.FILEOP_FLAGS.FOF_NOCONFIRMATION | MyWin32.FILEOP_FLAGS.FOF_NOCONFIRMMKDIR;
                lpFileOp.fAnyOperationsAborted = false;
                int ret = MyWin32.SHFileOperation(ref lpFileOp);
                return ret == 0;
            }
            catch (Exception ex)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFiles.CopyFaild", "List文件拷贝出错：") + ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// 拷贝文件夹内所有文件
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        protected bool CopyAllFileToDirectory(string sourceDirName, string destDirName)
        {
            // Builds one multi-string of every file under sourceDirName, recursively, and copies
            // them all flat into destDirName. Subfolder structure is not kept, and same-named
            // files from different subfolders land on the same target name. For example, pFrom
            // becomes "a.nc\0img\b.png\0".
            try
            {
                MyWin32.SHFILEOPSTRUCT lpFileOp = new MyWin32.SHFILEOPSTRUCT();
                lpFileOp.hwnd = IntPtr.Zero;//指向用于显示进度框的父窗口的句柄
                lpFileOp.wFunc = MyWin32.FileFuncFlags.FO_COPY;//想进行的操作
                lpFileOp.pFrom ="";
                foreach (string fname in Directory.GetFiles(sourceDirName, "*.*", SearchOption.AllDirectories))
                {
                    // Files already directly in the destination folder (case-insensitive) are left
                    // out, so a destination nested inside the source tree is not copied onto
                    // itself.
                    if (!string.Equals(System.IO.Path.GetDirectoryName(fname), destDirName, StringComparison.OrdinalIgnoreCase))
                    {
                        lpFileOp.pFrom += (fname.ToString() + '\0');
                    }
                }
                lpFileOp.pTo = destDirName.ToString() + '\0';
                lpFileOp.hNameMappings = IntPtr.Zero;
                lpFileOp.fFlags = MyWin32.FILEOP_FLAGS.FOF_NOCONFIRMATION | MyWin32.FILEOP_FLAGS.FOF_NOCONFIRMMKDIR;
                lpFileOp.fAnyOperationsAborted = false;
                int ret = MyWin32.SHFileOperation(ref lpFileOp);
                return ret == 0;
            }
            catch (Exception ex)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFiles.CopyFaild", "List文件拷贝出错：") + ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// 插入文件
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="fullPath"></param>
        private void InsertSingleDoubleAreaFile(int currentIndex, string fullPath, int areaNumber)
        {
            // Same steps as InsertSingleFile, except that AreaNumber is set and PTPAddFile is not
            // called.
            FileItem item = new FileItem();
            item.SourcePath = fullPath.Replace("\\", "/");
            item.AreaNumber = areaNumber;
            item.Name = System.IO.Path.GetFileName(fullPath);
            item.Type = System.IO.Path.GetExtension(fullPath).Replace(".", "").ToUpper();
            item.Path = item.SourcePath;
            item.BmpFilePath = System.IO.Path.GetDirectoryName(fullPath);
            Log.Inner(string.Format("多任务,添加文件,InsertSingleDoubleAreaFile,areaNumber={0},SourcePath={1}", areaNumber, item.SourcePath), null);
            string path;
            if (TranslateFile(item, out path))
            {
                item.Path = path;
            }

            if (currentIndex <= -1)
            {
                Files.Add(item);
            }
            else
            {
                if (currentIndex < Files.Count)
                {
                    Files.Insert(currentIndex, item);
                }
                else
                {
                    Files.Add(item);
                }
            }
            // Same pointer shift as in InsertSingleFile; the check uses the requested position,
            // not where the item actually landed.
            if (CurProcessIndex >= currentIndex && CurProcessIndex != -1)
            {
                CurProcessIndex += 1;
            }

            for (int i = 0; i < Files.Count; i++)
            {
                Files[i].Index = i + 1;
            }
            IsEdit = true;
        }

        #region 定点扫码相关
        /// <summary>
        /// 通过面板读码添加文件
        /// </summary>
        public string AddFileByPath
        {
            set
            {
                // Recorded before AddFileInLast runs, so the getter returns the value even if the
                // add is refused.
                specifiedFileNameAdd = value;
                AddFileInLast = value;
            }
            get
            {
                return specifiedFileNameAdd;
            }
        }
        public int FirstValidFileIndex
        {
            get
            {
                // Returns a Files position, not a FilterFiles position.
                return GetFirstValidFileIndex();
            }
        }

        /// <summary>
        /// Holds the name that PTPAddFileByName looks up through Phoenix.TryGetObject; the object
        /// found there supplies the folder to search.
        /// </summary>
        [XmlIgnore]
        public string FolderPathForScanPanel { get; set; } = "";

        [XmlIgnore]
        public string IsSearchSubFile { get; set; } = "";

        /// <summary>
        /// Name looked up through Phoenix.TryGetObject in PTPAddFile; the object found must parse
        /// as an int offset for GetPTPStation.
        /// </summary>
        [XmlIgnore]
        public string DistinguishIndexForScanPTPStation { get; set; } = "";

        /// <summary>
        /// Name looked up through Phoenix.TryGetObject in PTPAddFile; the object found gives
        /// GetPTPStation's semicolon-separated station codes.
        /// </summary>
        [XmlIgnore]
        public string DistinguishScanPTPStationCharacter { get; set; } = "";

        /// <summary>
        /// When non-empty and it parses as a Placement name, PTPAddFile uses it directly instead of
        /// decoding the scanned name.
        /// </summary>
        [XmlIgnore]
        public string PTPFixPlacement { get; set; } = "";
        /// <summary>
        /// Copy of PTPFixPlacement taken by PTPAddFile on each accepted scanned add; refused adds
        /// restore PTPFixPlacement from it.
        /// </summary>
        public string LastPTPFixPlacement = "";
        /// <summary>
        /// 删除列表文件
        /// </summary>
        public string DeleteFilesInDir
        {
            // Removes every file whose SourcePath ends in the same file name as any file in the
            // folder tree. Only names are compared, so a same-named file from another folder is
            // removed too. The sort, if enabled, follows, and the selection moves to the last file
            // (ignored when the list is empty).
            set
            {
                Log.Inner(string.Format("多任务,删除列表文件,DeleteFilesInDir,value={0}", value), null);
                string path = value;
                if (!Directory.Exists(path))
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FoldNoExists", "文件夹不存在，请确认。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                string[] files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
                // Walks backwards so that DeleteSingleFile's removal and renumbering do not shift
                // positions still to be visited.
                for (int i = Files.Count - 1; i >= 0; i--)
                {
                    // DirectoryInfo.Name gives the last path segment, here the file name, e.g.
                    // "p1.nc" for both ".../a/p1.nc" and ".../b/p1.nc".
                    if (files.Any(p => new DirectoryInfo(Files[i].SourcePath).Name == new DirectoryInfo(p).Name))
                    {
                        DeleteSingleFile(i);
                    }
                }
                if (AutoSortEnable)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                }
                CurIndex = Files.Count - 1;
            }
        }

        /// <summary>
        /// 加载文件到目录下
        /// </summary>
        public virtual string LoadFilesInDir
        {
            set
            {
                Log.Inner(string.Format("多任务,装载文件,LoadFilesInDir,value={0}", value), null);
                string path = value;
                if (!Directory.Exists(path))
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FoldNoExists", "文件夹不存在，请确认。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                // Mode 3 reads only the .xml files at the top of the folder and hands them to
                // AddFilesByListXml on the UI dispatcher, ignoring CanAddFile.
                if (LoadFilesInDirOfModel == 3)
                {
                    if (!Directory.Exists(path))
                    {
                        Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FoldNoExists", "文件夹不存在，请确认。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        return;
                    }
                    var xmlFiles = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
                    if (xmlFiles.Count() > 0)
                    {
                        UiDispatcher.Invoke(new Action(() =>
                        {
                            AddFilesByListXml(xmlFiles);
                        }));
                    }
                    else
                    {
                        Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FoldNoExistsFiles", "文件夹不存在任何加工文件，请确认。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    }
                    return;
                }

                // addableFiles is a deferred query, so each Count() and the foreach walk the folder again.
                var addableFiles = from s in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories)
                           where CanAddFile(s) == true
                           select s;
                if (addableFiles.Count() > 0)
                {
                    // The limit counts candidates before duplicate filtering: with 50 files
                    // present, a limit of 60 and 12 candidates of which 5 are duplicates, the
                    // whole folder is refused.
                    if (addableFiles.Count() + Files.Count > FilesCountUpperLimit)
                    {
                        Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FileCountUpperLimit", "请注意，任务列表中限制刀路文件个数最多为{0}。"), FilesCountUpperLimit), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        return;
                    }
                    foreach (string filePath in addableFiles)
                    {
                        // Each file goes through AddFileInLast, so missing or duplicate files are
                        // refused one by one with their own warnings while the rest are added.
                        AddFileInLast = filePath;
                    }
                    if (AutoSortEnable)
                    {
                        SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                    }
                }
                else
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FoldNoExistsFiles", "文件夹不存在任何加工文件，请确认。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
            }
        }

        /// <summary>
        /// 更新所有文件状态为预备状态  
        /// </summary>
        public int UpdateAreaEnableFileStateToWait
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,更新所有文件状态,UpdateAreaEnableFileStateToWait：value={0}", value), null);
                // value 0 selects every area, any other value only that area. Only enabled,
                // visible files are reset, and each write goes through Files[Index - 1].
                for (int i = 0; i < FilterFiles.Count; i++)
                {
                    if (FilterFiles[i].IsEnable == true)
                    {
                        if (value == 0 || FilterFiles[i].AreaNumber == value)
                        {
                            // Clearing CurMachine along with the state lets the wait queries treat
                            // the file as new again.
                            Files[FilterFiles[i].Index - 1].CurState = StateType.Wait;
                            Files[FilterFiles[i].Index - 1].CurMachine = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新所有文件加工数量为0 
        /// </summary>
        public virtual int ClearAreaEnableFileProcessedTimes
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,更新所有文件加工数量,ClearAreaEnableFileProcessedTimes：value={0}", value), null);
                // Same selection as UpdateAreaEnableFileStateToWait: value 0 means every area, and
                // only enabled visible files are changed.
                for (int i = 0; i < FilterFiles.Count; i++)
                {
                    if (FilterFiles[i].IsEnable == true)
                    {
                        if (value == 0 || FilterFiles[i].AreaNumber == value)
                        {
                            Files[FilterFiles[i].Index - 1].ProcessedTimes = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新 当前刀路状态
        /// </summary>
        public virtual string UpdateCurFileState
        {
            set
            {
                Log.Inner(string.Format("多任务外部接口,更新当前文件的状态,UpdateCurFileState,value={0}", value), null);
                StateType state = StateType.NoProcess;
                // Enum.TryParse also accepts numeric strings, so "3" is accepted as the state with
                // that value. Any other text that does not parse is logged and ignored.
                if (!Enum.TryParse(value, out state))
                {
                    Log.Warning(string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.StateInvaild", "{0}加工状态不存在"), value), null);
                    return;
                }
                // The processing file is the target when CurProcessIndex is valid, otherwise the
                // selected file. With neither valid, CurFile is a new FileItem and the change is
                // discarded.
                if (CurProcessIndex >= 0 && CurProcessIndex < FilterFiles.Count)
                {
                    if (CurProcessFile.CurState == state)
                    {
                        return;
                    }
                    CurProcessFile.CurState = state;
                }
                else
                {
                    if (CurFile.CurState == state)
                    {
                        return;
                    }
                    CurFile.CurState = state;
                }
            }
        }

        /// <summary>
        /// 更新当前文件已加工次数
        /// </summary>
        public int UpdateCurFileCyclyedTimes
        {
            get
            {
                // CurFile returns a new FileItem rather than null when nothing is selected, so an
                // out-of-range selection reads that item's count and a write to it is lost.
                if (CurFile == null)
                {
                    return 0;
                }
                return CurFile.ProcessedTimes;
            }
            set
            {
                Log.Inner(string.Format("多任务外部接口,更新当前文件已经循环次数,UpdateCurFileCyclyedTimes,value={0}", value), null);
                if (CurFile != null)
                {
                    CurFile.ProcessedTimes = value;
                }
            }
        }

        /// <summary>
        /// 是否通过定点扫码添加文件
        /// </summary>
        [XmlIgnore]
        public bool IsPTPAddFile { get; set; }

        /// <summary>
        /// 通过定点扫码添加文件
        /// </summary>
        public string PTPAddFileByName
        {
            // With IsPTPAddFile set, value is treated as a base name: the folder obtained from
            // FolderPathForScanPanel is searched recursively for value + ".nc", and the first hit
            // replaces it. Otherwise value is passed on as given. For example, "A12" can resolve
            // to a path ending in "sub/A12.nc".
            get
            {
                return pTPAddFileByName;
            }
            set
            {
                string fileName = value;
                try
                {
                    if (IsPTPAddFile)
                    {
                        object folderPath;
                        Phoenix.TryGetObject(FolderPathForScanPanel, out folderPath);
                        // Only the first match is used, and Directory.GetFiles does not guarantee
                        // any order among several matches.
                        string[] foundFiles = Directory.GetFiles(folderPath.ToString(), value + ".nc", SearchOption.AllDirectories);
                        if (foundFiles.Count() > 0)
                        {
                            fileName = foundFiles[0];
                        }
                    }
                    pTPAddFileByName = fileName;
                    AddFileInLast = fileName;
                }
                catch (Exception ex)
                {
                    // Errors such as a failed lookup or a missing folder are logged, and nothing
                    // is added.
                    Log.Inner(ex.Message, null);
                }
            }
        }
        /// <summary>
        /// Last name or resolved path handed to AddFileInLast by PTPAddFileByName.
        /// </summary>
        string pTPAddFileByName = String.Empty;

        /// <summary>
        /// 是否排序
        /// </summary>
        public bool IsSortFiles
        {
            set
            {
                // Only true acts; false does nothing and there is no getter. The renumbering and
                // refresh repeat what SortFiles already did.
                if (value)
                {
                    SortFiles(AreaSortType, NegativeFlag, PositiveFlag, FlagPlace);
                    ReorderFileIndex();
                    FilesViwRefrsh();
                }
            }
        }
        #endregion

        /// <summary>
        /// 重新排序Fileindex
        /// </summary>
        protected void ReorderFileIndex()
        {
            // Restores the rule that Index equals the 1-based position, which DeleteSingleFile,
            // MoveSingleFile, DoEnableAllFilesByArea and the area moves rely on.
            for (int i = 0; i < Files.Count; i++)
            {
                this.Files[i].Index = i + 1;
            }
        }

        /// <summary>
        /// 文件总数
        /// </summary>
        public int FilesTotalCount
        {
            // Counts all files, including those the filter hides.
            get { return Files.Count; }
        }


        /// <summary>
        /// 检查是否是有效文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        protected bool CanAddFile(string fileName)
        {
            // The image extensions are matched case-sensitively, so "x.PNG" is not rejected here.
            // Mode 0 and unknown modes accept every other file; mode 1 needs a LableSign marker;
            // mode 2 needs a PositiveFlag or NegativeFlag marker.
            if (fileName.EndsWith(".png") || fileName.EndsWith(".bmp") || fileName.EndsWith(".jpg") || fileName.EndsWith(".ico"))
            {
                return false;
            }
            if (LoadFilesInDirOfModel == 0)
            {
                return true;
            }
            if (LoadFilesInDirOfModel == 1)
            {
                return IsIdentifierFile(fileName, LableSign);
            }
            if (LoadFilesInDirOfModel == 2)
            {
                return IsIdentifierFile(fileName, PositiveFlag) || IsIdentifierFile(fileName, NegativeFlag);
            }
            return true;
        }

        /// <summary>
        /// 是特征文件，特征文件不添加
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="posFlag"></param>
        /// <returns></returns>
        public bool IsIdentifierFile(string fileName, string posFlag)
        {
            // Strips the last extension and tests each semicolon-separated flag at the end
            // (FlagPlace 1) or start (FlagPlace 2) of the name. For example, "P123_Z.nc" with
            // flags "_Z;_F" and FlagPlace 1 matches. An empty entry, as in "_Z;", matches every
            // name, and a null posFlag throws.
            if (fileName.Contains("."))
            {
                // The cut is at the last dot of the whole string, so a full path with a dotted
                // folder and no extension is cut inside the folder name.
                fileName = fileName.Substring(0, fileName.LastIndexOf("."));
            }
            string[] posFlagArr = posFlag.Split(';');
            foreach (string flag in posFlagArr)
            {
                if (FlagPlace == 1 && fileName.EndsWith(flag))
                {
                    return true;
                }   
                else if (FlagPlace == 2 && fileName.StartsWith(flag))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces a leading or trailing old flag with posFlag and puts the extension back. For
        /// example, "P123_Z.nc" with old flags "_Z;_F", new flag "_F" and FlagPlace 1 gives
        /// "P123_F.nc". A name without a dot returns false with resu unchanged; an unknown
        /// FlagPlace returns true with resu as the base name.
        /// </summary>
        protected bool ReplaceIdentifierFile(string fileName, string oldPosFlag, string posFlag, out string resu)
        {
            resu = fileName;

            //去掉文件后缀
            int pointPlace = fileName.LastIndexOf(".");
            if (resu.Contains("."))
            {
                resu = resu.Substring(0, pointPlace);
            }
            else
            {
                return false;
            }
            string[] oldPosFlagArr = oldPosFlag.Split(';');

            if (FlagPlace == 1)
            {
                for (int i = 0; i < oldPosFlagArr.Length; i++)
                {

                    // Empty flag entries are skipped, and the flag must be shorter than the base
                    // name, so a name made only of the flag is not replaced.
                    if (!string.IsNullOrEmpty(oldPosFlagArr[i]) && resu.Length > oldPosFlagArr[i].Length && resu.Substring(resu.Length - oldPosFlagArr[i].Length) == oldPosFlagArr[i])
                    {
                        resu = resu.Substring(0, resu.Length - oldPosFlagArr[i].Length) + posFlag + fileName.Substring(pointPlace);
                        return true;
                    }
                }
                return false;
            }
            if (FlagPlace == 2)
            {
                for (int i = 0; i < oldPosFlagArr.Length; i++)
                {
                    if (!string.IsNullOrEmpty(oldPosFlagArr[i]) && resu.Length > oldPosFlagArr[i].Length && resu.Substring(0, oldPosFlagArr[i].Length) == oldPosFlagArr[i])
                    {
                        resu = posFlag + resu.Substring(oldPosFlagArr[i].Length) + fileName.Substring(pointPlace);
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs only when IsPTPAddFile is set. It saves PTPFixPlacement, picks the Position from
        /// the fixed placement or from the scanned name through GetPTPStation (defaulting to
        /// Placement.N), then reads the file's leading "//" lines for a size header.
        /// </summary>
        private void PTPAddFile(FileItem fileItem)
        {
            if (IsPTPAddFile == false)
            {
                return;
            }
            LastPTPFixPlacement = PTPFixPlacement;
            Placement placement;
            // 有指定工位时取指定的工位位置
            if (PTPFixPlacement != string.Empty && Enum.TryParse(PTPFixPlacement, out placement))
            {
                fileItem.Position = placement;
            }
            else
            {
                object distinguishIndexForScanPTPStation;
                Phoenix.TryGetObject(DistinguishIndexForScanPTPStation, out distinguishIndexForScanPTPStation);
                object distinguishScanPTPStationCharacter;
                Phoenix.TryGetObject(DistinguishScanPTPStationCharacter, out distinguishScanPTPStationCharacter);

                int distinguishIndexForScanPTPStationResult;
                if (distinguishIndexForScanPTPStation != null && distinguishScanPTPStationCharacter != null && int.TryParse(distinguishIndexForScanPTPStation.ToString(), out distinguishIndexForScanPTPStationResult))
                {
                    // The name is cut at its last dot; a name without a dot makes Substring throw
                    // ArgumentOutOfRangeException.
                    fileItem.Position = GetPTPStation(distinguishIndexForScanPTPStationResult, distinguishScanPTPStationCharacter.ToString(), fileItem.Name.Substring(0, fileItem.Name.LastIndexOf('.')));
                }
                else
                {
                    fileItem.Position = Placement.N;
                }
            }
            // Defaults that stay when no size line is found.
            fileItem.Length = "0";
            fileItem.Width = "0";
            fileItem.Thickness = "0";
            Regex regex = new Regex(@"Size: *(\d*\.?\d*)\*(\d*\.?\d*)\*(\d*\.?\d*)");
            // Reads with Encoding.Default and stops at the first line that does not start with
            // "//"; a later matching header line overwrites earlier values. For example, "// Size:
            // 600*400*18" gives Length 600, Width 400 and Thickness 18.
            using (StreamReader streamReader = new StreamReader(fileItem.SourcePath, System.Text.Encoding.Default))
            {
                string lineStr = string.Empty;
                while ((lineStr = streamReader.ReadLine()) != null)
                {
                    if (lineStr.StartsWith("//") == false)
                    {
                        break;
                    }
                    if (regex.IsMatch(lineStr))
                    {
                        fileItem.Length = regex.Match(lineStr).Groups[1].ToString();
                        fileItem.Width = regex.Match(lineStr).Groups[2].ToString();
                        fileItem.Thickness = regex.Match(lineStr).Groups[3].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the two characters that start distinguishIndexForScanPTPStation characters from
        /// the end of the scanned ID and compares them, ignoring case, with the first eight
        /// semicolon-separated codes; a match at i returns (Placement)i. For example, with ID
        /// "AB12XY34" and offset 4 the code is "XY". No match or bad settings return Placement.N.
        /// </summary>
        public static Placement GetPTPStation(int distinguishIndexForScanPTPStation, string distinguishScanPTPStationCharacter, string scanedID)
        {
            // An offset of at least 2 keeps the two-character Substring inside the ID; an offset
            // larger than the ID length is rejected.
            if (distinguishIndexForScanPTPStation > 1 && scanedID.Length - distinguishIndexForScanPTPStation >= 0 && distinguishScanPTPStationCharacter.Length > 1)
            {
                var arr = distinguishScanPTPStationCharacter.Split(';');
                // Fewer than eight codes, or any code shorter than two characters, is reported as
                // a configuration error.
                if (arr.Length < 8 || arr.Where(it => it.Length < 2).FirstOrDefault() != null)
                {
                    Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("Matrix.ParamDistinguishScanPTPStationCharacterSetError", "CAM参数 DistinguishScanPTPStationCharacter 配置错误。"), null);
                    return Placement.N;
                }

                string subStr = scanedID.Substring(scanedID.Length - distinguishIndexForScanPTPStation, 2);
                for (int i = 0; i < 8; i++)
                {
                    if (arr[i].ToLower() == subStr.ToLower())
                    {
                        return (Placement)i;
                    }
                }
            }
            return Placement.N;
        }


        /// <summary>
        /// 所选中刀路下移
        /// </summary>
        /// <param name="files"></param>
        /// <param name="toLast"></param>
        protected virtual void DoMoveDownFiles(List<FileItem> files, bool toLast = false)
        {
            // Sorts the selection bottom-first; if the lowest selected file is already last, the
            // whole move is refused. Each file i then moves down to target - i. For example,
            // [A,B,C,D,E] with B and D selected gives [A,C,E,B,D].
            if (files == null || files.Count == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveDown", "未选中任何文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            // Sorting compares Index values, so Index must match the positions for the order to be
            // correct.
            files.Sort(ComparisonbyNIndex);
            FileItem[] fileItems = files.ToArray();
            if (Files.IndexOf(fileItems[0]) == Files.Count - 1)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LastFileCannotMoveDown", "最后一个文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            // With toLast, the files are packed at the end; otherwise the target is one slot below
            // the lowest selected file.
            int targetIndex = toLast ? Files.Count - 1 : Files.IndexOf(fileItems[0]) + 1;
            for (int i = 0; i < fileItems.Count(); i++)
            {
                MoveFile(fileItems[i], targetIndex - i, true);
            }
            IsEdit = true;
        }

        // 所选中的刀路上移
        protected virtual void DoMoveUpFiles(List<FileItem> files, bool toFirst = false)
        {
            // Sorts the selection top-first; if the highest selected file is already at 0, the
            // move is refused. Each file i moves up to target + i. For example, [A,B,C,D,E] with B
            // and D and toFirst gives [B,D,A,C,E].
            if (files == null || files.Count == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveUp", "未选中任何文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            files.Sort(ComparisonbyPIndex);
            FileItem[] fileItems = files.ToArray();
            if (Files.IndexOf(fileItems[0]) == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FirstFileCannotMoveUp", "第一个文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            int targetIndex = toFirst ? 0 : Files.IndexOf(fileItems[0]) - 1;
            for (int i = 0; i <fileItems.Count(); i++)
            {
                MoveFile(fileItems[i], targetIndex + i, false);
            }
            IsEdit = true;
        }

        // 所选中的刀路按工位下移
        protected virtual void DoCurAreaMoveDownFiles(List<FileItem> files, bool tolast = false)
        {
            // All selected files must share one area. The target is the Files position of the next
            // same-area file after the lowest selected one, or the area's last file with tolast.
            // Moves step through every slot, so files of other areas in between shift too: areas
            // [A1,B2,C1] with A moved down give [B2,C1,A1].
            if (files == null || files.Count == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveDown", "未选中任何文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            if (files.Where(p => p.AreaNumber != files[0].AreaNumber).Count() > 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.SelectFileAreaNumberNotSome", "选中文件工位不同，不支持移动。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            files.Sort(ComparisonbyNIndex);
            FileItem[] fileItems = files.ToArray();

            List<FileItem> areaFiles = Files.Where(t => t.AreaNumber == fileItems[0].AreaNumber).ToList();
            // Compares Index values, so Index must be current for this boundary test to be
            // correct.
            if (fileItems[0].Index >= areaFiles.Last().Index)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LastFileCannotMoveDown", "最后一个文件，无法下移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            FileItem move_item = areaFiles[areaFiles.IndexOf(fileItems[0]) + 1];
            int targetIndex = tolast ? Files.IndexOf(areaFiles[areaFiles.Count - 1]) : Files.IndexOf(move_item);

            for (int i = 0; i < fileItems.Count(); i++)
            {
                MoveFile(fileItems[i], targetIndex - i, true);
            }
            IsEdit = true;
        }

        // 所选中的刀路按工位上移
        protected virtual void DoCurAreaMoveUpFiles(List<FileItem> files, bool toFirst = false)
        {
            // Mirror of DoCurAreaMoveDownFiles: the target is the previous same-area file, or the
            // area's first file with toFirst, and the selection is packed from there downwards.
            if (files == null || files.Count == 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoSelectFileCannotMoveUp", "未选中任何文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            if (files.Where(p => p.AreaNumber != files[0].AreaNumber).Count() > 0)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.SelectFileAreaNumberNotSome", "选中文件工位不同，不支持移动。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }

            files.Sort(ComparisonbyPIndex);
            FileItem[] fileItems = files.ToArray();

            List<FileItem> areaFiles = Files.Where(t => t.AreaNumber == fileItems[0].AreaNumber).ToList();
            if (fileItems[0].Index <= areaFiles.First().Index)
            {
                Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FirstFileCannotMoveUp", "第一个文件，无法上移。"), Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            FileItem move_item = areaFiles[areaFiles.IndexOf(fileItems[0]) - 1];
            int targetIndex = toFirst ? Files.IndexOf(areaFiles[0]) : Files.IndexOf(move_item);

            for (int i = 0; i < fileItems.Count(); i++)
            {
                MoveFile(fileItems[i], targetIndex + i, false);
            }
            IsEdit = true;
        }

        /// <summary>
        /// Moves the item one slot at a time and renumbers the two items that swapped at each step.
        /// If toIndex lies on the wrong side, nothing moves. For example, from position 1 to 3 runs
        /// Move(1,2) and then Move(2,3).
        /// </summary>
        private void MoveFile(FileItem item, int toIndex, bool isDown)
        {
            if (isDown)
            {
                for (int i = Files.IndexOf(item); i < toIndex; i++)
                {
                    // Each Move raises CollectionChanged, so a built view is refreshed at every
                    // step.
                    Files.Move(i, i + 1);
                    Files[i].Index = i + 1;
                    Files[i + 1].Index = i + 2;
                 }
            }
            else
            {
                for (int i = Files.IndexOf(item); i > toIndex; i--)
                {
                        Files.Move(i, i - 1);
                        Files[i].Index = i + 1;
                        Files[i - 1].Index = i;
                }
            }
        }


        /// <summary>
        /// Orders by ascending Index; it never returns 0, so equal Index values count as less.
        /// </summary>
        private int ComparisonbyPIndex(object x, object y)
        {
            FileItem item1 = x as FileItem;
            FileItem item2 = y as FileItem;
            if (item1.Index <= item2.Index)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Orders by descending Index, so the bottom-most file comes first.
        /// </summary>
        private int ComparisonbyNIndex(object x, object y)
        {
            FileItem item1 = x as FileItem;
            FileItem item2 = y as FileItem;
            if (item1.Index <= item2.Index)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 启用或反启用刀路
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="files"></param>
        protected void DoEnableFiles(bool enable, List<FileItem> files)
        {
            // Sets every given item directly, even ones not in Files or already in that state, and
            // sets IsEdit whenever the list is non-empty.
            foreach (FileItem item in files)
            {
                item.IsEnable = enable;
                IsEdit = true;
            }
        }
        #endregion
    }
}
