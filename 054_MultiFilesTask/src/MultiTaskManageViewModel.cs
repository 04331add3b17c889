/*
 * Holds the settings and commands behind a multi-task list of machining files: a collection of
 * tasks of type T, one of which is current, plus parameters that the view model copies into each
 * task it creates, loads or switches in. Property setters act as commands from the host. They open
 * file or folder dialogs, queue background adds, reorder files through DataGrid selections, and
 * persist data in two ways: through binary .tsk files or through the parameter store via Load and
 * Save. CurrentTask is created on first read, and a change of its CurIndex triggers an automatic
 * save under a lock. Loaded files pass a binder that admits only a fixed set of types, then a
 * check that rejects tasks whose Version differs from the executing assembly's version.
 */
using Microsoft.Win32;
using MultiFilesBasic;
using MultiFilesSort;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obledex.Phoenix.Framework;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using LogService = Obledex.Phoenix.LogService;
using Localizer = Obledex.Phoenix.Localization.Localizer;
using System.Text.RegularExpressions;

namespace MultiFilesTask
{
    /// <summary>
    /// T must derive from MultiFilesBasic.Task and have a public parameterless constructor, because
    /// Activator.CreateInstance(typeof(T)) builds new tasks. Static members such as Instance and
    /// MultiTaskManageViewModelDic exist once per closed type T, so view models over different task
    /// types never share them.
    /// </summary>
    public class MultiTaskManageViewModel<T> : INotifyPropertyChanged, ISerializableObject where T : MultiFilesBasic.Task
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies bindings; the null-conditional call makes this a no-op while nothing is
        /// subscribed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 当前Task
        /// </summary>
        private T currentTask;
        /// <summary>
        /// 当前任务
        /// </summary>
        [NoCache]
        public virtual T CurrentTask
        {
            // Reading CurrentTask never yields null. The first read creates a T, subscribes to its
            // property changes, notifies bindings and copies the view model's parameters into it
            // through UpdateParam; many parameter setters and the TaskCollection getter rely on
            // this lazy creation.
            get
            {
                if (currentTask == null)
                {
                    currentTask = Activator.CreateInstance(typeof(T)) as T;
                    //多任务创建时，订阅属性变化的回调函数
                    currentTask.PropertyChanged += OnTaskPropertyChanged;
                    // The notification is raised before UpdateParam, so a binding that reacts at
                    // once sees the new task before the parameters have been copied into it.
                    RaisePropertyChanged("CurrentTask");

                    UpdateParam(currentTask);
                }
                return currentTask;
            }
            // The setter does not call UpdateParam, so each caller that installs a task decides
            // whether parameters are re-applied; only the LoadFilesInDirOfModel override is forced
            // here.
            internal set
            {
                //旧多任务不再订阅属性变化的回调函数
                currentTask.PropertyChanged -= OnTaskPropertyChanged;

                currentTask = value;
                // A LoadFilesInDirOfModel value set on the view model overrides whatever the
                // incoming task carries; while the nullable field is still null the task keeps its
                // own value.
                if (loadFilesInDirOfModel.HasValue)
                    currentTask.LoadFilesInDirOfModel = loadFilesInDirOfModel.Value;

                //多任务赋值时，先解绑避免重复，再重新订阅属性变化的回调函数
                currentTask.PropertyChanged -= OnTaskPropertyChanged;
                // Removing before adding guarantees a single subscription even if the incoming
                // task is still subscribed, so one CurIndex change causes one save, not several.
                currentTask.PropertyChanged += OnTaskPropertyChanged;

                RaisePropertyChanged("CurrentTask");
            }
        }

        /// <summary>
        /// 多任务下属性变化回调函数
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">事件参数</param>
        private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //CurIndex属性值变化时自动保存任务文件
            if (e.PropertyName == "CurIndex")
            {
                LogService.Log.Inner($"当前索引更新时自动保存, SaveTask,taskName={Name}");
                // Saves CurrentTask rather than sender; only the current task is subscribed, so
                // both are the same object. The save goes to InitialDirectory/TaskFileName and
                // runs on whichever thread raised the change, which SaveTaskFile's lock serializes
                // with other saves.
                SaveTaskFile(CurrentTask);
            }
        }

        /// <summary>
        /// 任务集合
        /// </summary>
        private ObservableCollection<T> taskCollection = new ObservableCollection<T>();

        /// <summary>
        /// 任务集合
        /// </summary>
        [NoCache]
        public ObservableCollection<T> TaskCollection
        {
            get
            {
                // Reading TaskCollection guarantees at least one entry: an empty collection
                // receives CurrentTask, creating it if needed. Example: a fresh view model reports
                // Count 1, not 0, and index 0 exists.
                if (taskCollection.Count < 1)
                {
                    taskCollection.Add(CurrentTask);
                }
                return taskCollection;
            }
            internal set
            {
                // Replacing the collection changes neither CurrentTask nor TaskIndex;
                // LoadCollection follows the assignment with a forced index reset so the current
                // task comes from the new collection.
                taskCollection = value;
                RaisePropertyChanged("TaskCollection");
            }
        }

        /// <summary>
        /// 任务索引
        /// </summary>
        private int taskIndex;
        /// <summary>
        /// 任务索引
        /// </summary>
        public int TaskIndex
        {
            get { return taskIndex; }
            set
            {
                // Assigning the index it already holds is ignored, so DeleteCurrentTask and
                // LoadCollection first write -1 to the backing field when they need CurrentTask
                // re-read from the collection.
                if (taskIndex == value)
                    return;
                taskIndex = value;
                // An out-of-range index is still stored and announced, but CurrentTask then stays
                // as it was.
                if (TaskCollection != null
                    && taskIndex >= 0
                    && taskIndex < TaskCollection.Count)
                {
                    // Switching goes through the CurrentTask setter, which moves the CurIndex
                    // subscription to the selected task. Example: with three tasks and index 0,
                    // assigning 2 makes TaskCollection[2] current and the old task stops
                    // triggering saves.
                    CurrentTask = TaskCollection[taskIndex];
                }
                RaisePropertyChanged("TaskIndex");
            }
        }

        /// <summary>
        /// 正在保存任务文件
        /// </summary>
        private readonly object isSavingTaskFile = new object();
        /// <summary>
        /// 保存任务文件
        /// </summary>
        /// <param name="task">任务</param>
        /// <param name="saveAsPath">保存路径</param>
        /// <returns>保存状态</returns>
        internal bool SaveTaskFile(T task, string saveAsPath = null)
        {
            //加锁避免高频调用时，文件被占用，报参数异常
            lock (isSavingTaskFile)
            {
                //1、文件路径为null时处理
                //1.1 以当前Task文件名和路径保存；
                if (saveAsPath == null)
                {
                    //重建任务输出目录
                    if (!Directory.Exists(InitialDirectory))
                    {
                        // The folder is recreated only for the default path; for a caller-supplied
                        // saveAsPath nothing is created here. This step sits outside the try, so
                        // an error creating the folder reaches the caller instead of returning
                        // false.
                        Directory.CreateDirectory(InitialDirectory);
                    }

                    //以当前Task文件名和路径保存
                    saveAsPath = Path.Combine(InitialDirectory, TaskFileName);
                }

                //保存任务文件
                try
                {
                    //使用原子写入方式保存数据
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The whole task is serialized into memory first, so an exception from
                        // BinaryFormatter leaves the file on disk untouched; only a finished byte
                        // stream is handed to AtomicWriteEx.
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Serialize(stream, task);
                        AtomicFileService.AtomicWriteEx(saveAsPath, stream);
                    }

                    // IsEdit is cleared only after the write returned without an exception, so a
                    // failed save leaves the task marked as edited.
                    task.IsEdit = false;
                }
                catch (Exception ex)
                {
                    LogService.Log.Error(string.Format(Localizer.LS("MultiFilesTask.SaveTaskFailed", "保存文件失败。错误原因：{0}"), ex.Message));
                    // Failures are logged and reported as false instead of being thrown; leaving
                    // the lock block releases the lock on either path.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 用户自定义的任务文件名称
        /// </summary>
        [Param("Control"), Attr("Tag", "Manufacturer")]
        public string TaskFileName { get; set; } = "Task.tsk";

        /// <summary>
        /// 删除文件夹路径
        /// </summary>
        public string DeleteDirectoryPath { get; set; } = "";

        /// <summary>
        /// 记录正在被占用的加工文件
        /// </summary>
        private string isUsingFiles = "";

        /// <summary>
        /// 用户自定义的多任务集合文件名称
        /// </summary>
        [Param("Control"), Attr("Tag", "Manufacturer")]
        public string TaskCollectionName { get; set; } = "Task_C.tsk";

        /// <summary>
        /// 排序类型
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.AreaSortType, 排序类型}"), Attr("Desc", "${LS:Param.AreaSortType_Desa, 排序类型，1:单工位排序；2:双工位正反面排序（例：1_F 2_F 1_Z 2_Z）；3:双工位交错排序。}"), Attr("Tag", "Manufacturer"), Attr("Check", "{1,2,3,4}")]
        public int AreaSortType
        {
            get { return areaSortType; }
            set
            {
                // The int goes through its string form into SortType and is pushed into the
                // current task; the stored int is what UpdateParam converts again for tasks
                // created or loaded later.
                if (!Enum.TryParse(value.ToString(), out SortType sortType))
                    return;
                areaSortType = value;
                CurrentTask.AreaSortType = sortType;
            }
        }
        /// <summary>
        /// Default used by UpdateParam until Load or a setter replaces it.
        /// </summary>
        private int areaSortType = 2;

        /// <summary>
        /// 排序后是否更新工位
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.IsUpdateAreaNumWhenSort, 双工位交错排序后是否更新工位号}"), Attr("Desc", "${LS:Param.IsUpdateAreaNumWhenSort_Desc, 双工位交错排序后是否更新工位号，是：按文件顺序设置工位号为1，2，1，2形式；否：重排文件列表，第一个工位1文件，第一个工位2的文件，第二个工位1的文件...}"), Attr("Tag", "Manufacturer")]
        public bool IsUpdateAreaNumWhenSort
        {
            // No backing field: the value lives only in CurrentTask, so it follows whichever task
            // is current, and UpdateParam does not copy it into new or loaded tasks.
            get { return CurrentTask.IsUpdateAreaNumWhenSort; }
            set { CurrentTask.IsUpdateAreaNumWhenSort = value; }
        }

        /// <summary>
        /// 正面标识符属性
        /// </summary>
        private string positiveFlag = "_Z";
        /// <summary>
        /// 正面标识符
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PositiveFlag, 正面标识符}"), Attr("Desc", "${LS:Param.PositiveFlag_Desa, 刀路名称中的正面标识符。}"), Attr("Tag", "Manufacturer")]
        public string PositiveFlag
        {
            get { return positiveFlag; }
            set
            {
                // The setter refuses to leave both flags empty and refuses a value equal to
                // NegativeFlag; a rejected value only logs a warning and the old flag stays. The
                // check reads the other flag's current value, so swapping "_Z"/"_F" into "_F"/"_Z"
                // needs an intermediate value: setting PositiveFlag to "_F" first is rejected
                // while NegativeFlag is still "_F".
                if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(negativeFlag))
                {
                    LogService.Log.Warning(Localizer.LS("MultiFilesTask.PosiAndNegaFlagCanNotBothNull", "正反面标志不可均设置为空！"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                if (value == negativeFlag)
                {
                    LogService.Log.Warning(Localizer.LS("MultiFilesTask.PosiAndNegaFlagCanNotEqual", "正反面标志不可设置为相同字符！"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }

                // An accepted value is stored for later UpdateParam calls and also pushed into the
                // current task at once.
                positiveFlag = value;
                CurrentTask.PositiveFlag = value;
            }
        }

        /// <summary>
        /// 反面标识符属性
        /// </summary>
        private string negativeFlag = "_F";
        /// <summary>
        /// 反面标识符
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.NegativeFlag, 反面标识符}"), Attr("Desc", "${LS:Param.NegativeFlag_Desa, 刀路名称中的反面标识符。}"), Attr("Tag", "Manufacturer")]
        public string NegativeFlag
        {
            get { return negativeFlag; }
            set
            {
                // Mirrors PositiveFlag: an empty value is accepted only while PositiveFlag is
                // non-empty, and a value equal to PositiveFlag is rejected with a warning.
                if (string.IsNullOrEmpty(positiveFlag) && string.IsNullOrEmpty(value))
                {
                    LogService.Log.Warning(Localizer.LS("MultiFilesTask.PosiAndNegaFlagCanNotBothNull", "正反面标志不可均设置为空！"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
                if (value == positiveFlag)
                {
                    LogService.Log.Warning(Localizer.LS("MultiFilesTask.PosiAndNegaFlagCanNotEqual", "正反面标志不可设置为相同字符！"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }

                negativeFlag = value;
                CurrentTask.NegativeFlag = value;
            }
        }

        /// <summary>
        /// 自动排序有效
        /// </summary>
        private bool autoSortEnable = false;
        /// <summary>
        /// 自动排序有效
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.AutoSortEnable, 自动排序有效}"), Attr("Desc", "${LS:Param.AutoSortEnable_Desa, 添加或删除加工列表中的文件时是否自动进行排序，是：自动排序；否：不自动排序。}"), Attr("Tag", "Manufacturer")]
        public bool AutoSortEnable
        {
            get { return autoSortEnable; }
            set
            {
                autoSortEnable = value;
                CurrentTask.AutoSortEnable = value;
            }
        }

        /// <summary>
        /// 标识符位置
        /// </summary>
        private int flagPlace = 1;
        /// <summary>
        /// 标识符位置。1：文件尾；2：文件头。
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.FlagPlace, 标识符位置}"), Attr("Desc", "${LS:Param.FlagPlace_Desa, 标识符在文件名中的位置。1：位于文件尾；2：位于文件头。}"), Attr("Tag", "Manufacturer"), Attr("Check", "{1,2}")]
        public int FlagPlace
        {
            get { return flagPlace; }
            set
            {
                // Only 1 or 2 is accepted; any other value is dropped silently, without a warning,
                // and the previous placement stays.
                if (value != 1 && value != 2)
                    return;
                flagPlace = value;
                CurrentTask.FlagPlace = value;
            }
        }

        /// <summary>
        /// M代码
        /// </summary>
        private string mCode = "M606";
        /// <summary>
        /// M代码
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.MCode, M代码名称}"), Attr("Desc", "${LS:Param.MCode_Desc, M代码名称；定义在生成刀路中使用的M代码}"), Attr("Tag", "Manufacturer")]
        public string MCode
        {
            get { return mCode; }
            set
            {
                // Pushed into the current task here; LoadTaskFile reapplies it to a loaded task,
                // but UpdateParam does not carry MCode, so a task made by AddTask does not get it
                // from this property.
                mCode = value;
                CurrentTask.MCode = value;
            }
        }

        /// <summary>
        /// 贴标文件标识符。（贴标开料软件）
        /// </summary>
        private string lableSign = "_Label";
        /// <summary>
        /// 贴标文件标识符属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.LableSign, 贴标文件标识符}"), Attr("Desc", "${LS:Param.LableSign_Desa_Multi, 贴标文件标识符。（多个使用‘;’分割；仅贴标开料软件生效）}"), Attr("Tag", "Manufacturer")]
        public string LableSign
        {
            get { return lableSign; }
            set
            {
                lableSign = value;
                // Writes through the backing field instead of the CurrentTask property, so it
                // never creates a task; the constructor reads CurrentTask before Load, which makes
                // the field non-null by the time persisted values arrive.
                currentTask.LableSign = value;
            }
        }

        /// <summary>
        /// List文件夹路径属性
        /// </summary>
        private string listPath = @"D:\Ncfiles";
        /// <summary>
        /// List文件夹路径属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.ListPath, List文件夹路径}"), Attr("Desc", "${LS:Param.ListPath_Desa, 导入List文件后，List相关文件所存放的本地路径。}"), Attr("Tag", "Manufacturer")]
        public string ListPath
        {
            get { return listPath; }
            set
            {
                listPath = value;
                // Same field-based write-through as LableSign.
                currentTask.ListPath = value;
            }
        }

        /// <summary>
        /// 状态附加功能按钮
        /// </summary>
        private string stateTypeShowKey = "";
        /// <summary>
        /// 多任务单行数据增加可选择的加工状态
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.StateTypeShowKey, 多任务增加可选择状态}"), Attr("Desc", "${LS:Param.StateTypeShowKey_Desc, 多任务增加加工可选择的状态用‘,’隔开，例：‘0,2’；0：不加工；2：上料完成；4：下料完成；}"), Attr("Tag", "Manufacturer")]
        public string StateTypeShowKey
        {
            get { return stateTypeShowKey; }
            set
            {
                stateTypeShowKey = value;
                // Setting the key drops the cached list, so the next read of StateTypeShowValue
                // parses the new key.
                StateTypeShowValue = null;
            }
        }

        /// <summary>
        /// 附加功能状态
        /// </summary>
        private List<string> stateTypeShowValue;
        /// <summary>
        /// 多任务单行数据增加可选择的加工状态
        /// </summary>
        public List<string> StateTypeShowValue
        {
            get
            {
                // The list is built once from StateTypeShowKey and cached until the key changes.
                // Each comma-separated entry must parse as an integer (surrounding spaces are
                // tolerated by int.TryParse) and be defined in StateType; other entries and
                // repeats are skipped and first-appearance order is kept. Example: "0, 2,2,x"
                // keeps 0 and 2.
                if (stateTypeShowValue is null)
                {
                    stateTypeShowValue = new List<string>();
                    List<int> tmp = new List<int>();
                    if (StateTypeShowKey != "")
                    {
                        int value = -1;
                        foreach (var str in StateTypeShowKey.Split(','))
                        {
                            if (int.TryParse(str, out value))
                            {
                                if (Enum.IsDefined(typeof(StateType), value) && !tmp.Contains(value))
                                    tmp.Add(value);
                            }
                        }
                    }
                    foreach (var state in tmp)
                    {
                        // The list holds StateType names, not numbers, taken from the enum's
                        // ToString.
                        stateTypeShowValue.Add(((StateType)state).ToString());
                    }
                }
                return stateTypeShowValue;
            }
            private set
            {
                stateTypeShowValue = value;
            }
        }

        /// <summary>
        /// 放置位置列表
        /// </summary>
        private List<string> listPlacementPosition;
        /// <summary>
        /// 放置位置列表
        /// </summary>
        public List<string> ListPlacementPosition
        {
            get
            {
                if (listPlacementPosition is null)
                {
                    // A fixed set of eight placement codes, created on first read and then shared
                    // by every caller of the getter.
                    listPlacementPosition = new List<string> { "N", "M", "N1", "M1", "S", "R", "S1", "R1" };
                }
                return listPlacementPosition;
            }
        }

        /// <summary>
        /// 开料附加功能按钮
        /// </summary>
        private string cutstateTypeShowKey = "";
        /// <summary>
        /// 开料附加功能按钮
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.CutStateTypeShowKey, 多任务增加可选择开料状态}"), Attr("Desc", "${LS:Param.CutStateTypeShowKey_Desc, 多任务增加加工可选择的开料状态用‘,’隔开，例：‘0,2’；0：不加工；2：上料完成；4：下料完成；}"), Attr("Tag", "Manufacturer")]
        public string CutStateTypeShowKey
        {
            get { return cutstateTypeShowKey; }
            set
            {
                cutstateTypeShowKey = value;
                // Same cache reset as StateTypeShowKey, for the cutting-state list.
                CutStateTypeShowValue = null;
            }
        }

        /// <summary>
        /// 附加功能状态
        /// </summary>
        private List<string> cutStateTypeShowValue;
        /// <summary>
        /// 多任务单行数据增加可选择的加工状态
        /// </summary>
        public List<string> CutStateTypeShowValue
        {
            get
            {
                // Built exactly like StateTypeShowValue and validated against the same StateType
                // enum, but from CutStateTypeShowKey and cached separately.
                if (cutStateTypeShowValue is null)
                {
                    cutStateTypeShowValue = new List<string>();
                    List<int> tmp = new List<int>();
                    if (CutStateTypeShowKey != "")
                    {
                        int value = -1;
                        foreach (var str in CutStateTypeShowKey.Split(','))
                        {
                            if (int.TryParse(str, out value))
                            {
                                if (Enum.IsDefined(typeof(StateType), value) && !tmp.Contains(value))
                                    tmp.Add(value);
                            }
                        }
                    }
                    foreach (var state in tmp)
                    {
                        cutStateTypeShowValue.Add(((StateType)state).ToString());
                    }
                }
                return cutStateTypeShowValue;
            }
            private set
            {
                cutStateTypeShowValue = value;
            }
        }

        /// <summary>
        /// 刀路命名方式
        /// </summary>
        private int fileNamingMethod = 1;
        /// <summary>
        /// 刀路命名方式
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.FileNamingMethod, 刀路命名方式}"), Attr("Desc", "${LS:Param.FileNamingMethod_Desa, 装载刀路时自动根据刀路命名方式解析文件名中的数据。1：XXX_图号_加工次数_长_宽.*；2：XXX_图号_加工次数_宽_长.*；3：XXX_图号_长×宽_加工次数.*；4：XXX_图号_宽×长_加工次数.*。}"), Attr("Tag", "Manufacturer"), Attr("Check", "{LE = 1, GE = 4}")]
        public int FileNamingMethod
        {
            get { return fileNamingMethod; }
            set
            {
                fileNamingMethod = value;
                // The value is always stored but pushed only when the backing field already holds
                // a GlassCutTask; other task types ignore it, and tasks created later get it from
                // UpdateParam.
                if (currentTask is GlassCutTask t)
                    t.FileNamingMethod = value;
            }
        }

        /// <summary>
        /// 板材类型一名称属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateType1Name, 板材一名称}"), Attr("Desc", "${LS:Param.PlateType1Name_Desc, 使用多板材功能时，板材类型一在任务列表中的名称}"), Attr("Tag", "Manufacturer")]
        public string PlateType1Name { get; set; } = "0";

        /// <summary>
        /// 板材类型二名称属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateType2Name, 板材二名称}"), Attr("Desc", "${LS:Param.PlateType2Name_Desc, 使用多板材功能时，板材类型二在任务列表中的名称}"), Attr("Tag", "Manufacturer")]
        public string PlateType2Name { get; set; } = "1";

        /// <summary>
        /// 板材类型三名称属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateType3Name, 板材三名称}"), Attr("Desc", "${LS:Param.PlateType3Name_Desc, 使用多板材功能时，板材类型三在任务列表中的名称}"), Attr("Tag", "Manufacturer")]
        public string PlateType3Name { get; set; } = "2";

        /// <summary>
        /// 板材类型四名称属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateType4Name, 板材四名称}"), Attr("Desc", "${LS:Param.PlateType4Name_Desc, 使用多板材功能时，板材类型四在任务列表中的名称}"), Attr("Tag", "Manufacturer")]
        public string PlateType4Name { get; set; } = "3";

        /// <summary>
        /// 板材类型五名称属性
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateType5Name, 板材五名称}"), Attr("Desc", "${LS:Param.PlateType5Name_Desc, 使用多板材功能时，板材类型五在任务列表中的名称}"), Attr("Tag", "Manufacturer")]
        public string PlateType5Name { get; set; } = "";

        /// <summary>
        /// 板材匹配容差限值
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.PlateTypeTolerance, 板材匹配容差}"), Attr("Desc", "${LS:Param.PlateTypeTolerance_Desc, 使用多板材功能时，板材类型匹配容差，值大于0生效，需要板材名称设置为‘X*X’，其中X为长或宽}"), Attr("Tag", "Manufacturer"), Attr("Unit", "mm"), Attr("Check", "{LE = 0, GE = 1000}")]
        public int PlateTypeTolerance { get; set; }

        /// <summary>
        /// 添加文件检查类型
        /// </summary>
        [Param("Control"), Attr("Tag", "Manufacturer")]
        public int AddFileCheckType { get; set; }

        /// <summary>
        /// 选择板材类型时，自定义文件过滤器索引
        /// </summary>
        [Param("Control"), Attr("Tag", "Manufacturer")]
        public int CustomerFilterIndex { get; set; } = 1;

        /// <summary>
        /// 初始打开目录
        /// </summary>
        public string InitialDirectory { get; set; } = Environment.GetEnvironmentVariable("MULTITASK_DIR") ?? @"D:\Ncfiles\Task_2";

        /// <summary>
        /// 文件过滤器
        /// </summary>
        public string FileFilter { get; set; } = $"{Localizer.LS("MultiFilesTask.UserSpecifiedFormat", "NC文件(*.nc)|*.nc|CYC文件(*.cyc)|*.cyc|ncex文件(*.ncex)|*.ncex")}";

        /// <summary>
        /// 是否限制重复文件名入列
        /// </summary>
        public bool IsRestrictRepeatedFileName { get; set; } = true;

        /// <summary>
        /// 保存路径
        /// </summary>
        [Param("Control"), Attr("Tag", "Manufacturer")]
        public string LastLoadDirectory { get; set; } = @"D:\Ncfiles\Task_2";

        /// <summary>
        /// 单个Task构造函数
        /// </summary>
        /// <param name="name">Task名</param>
        internal MultiTaskManageViewModel(string name)
        {
            //任务创建
            CurrentTask.MCode = MCode;
            //订阅FileItem.ItemChanged, 当任务序列发生变化时令IsEdit = true。
            FileItem.ItemChanged += FileItem_ItemChanged;

            //实例化对象与`Attr(Name = ***)`对应的名字。
            Name = name;
            //调用Load函数，用于装载`Attr(Name = ***)`对应的值。当实例化编辑模式控件时，加载xml文件中的数据；当实例化显示模式控件时，加载csv文件中的数据。
            Load = true;
        }

        /// <summary>
        /// The constructor subscribes this to the static FileItem.ItemChanged event, so a change to
        /// any FileItem, whichever task holds it, marks this view model's current task as edited.
        /// </summary>
        private void FileItem_ItemChanged(object sender, EventArgs e)
        {
            CurrentTask.IsEdit = true;
        }

        /// <summary>
        /// 实例化
        /// </summary>
        internal static MultiTaskManageViewModel<T> Instance { get; set; }

        /// <summary>
        /// 加载文件任务
        /// </summary>
        /// <param name="fileTotalPath">任务文件路径</param>
        internal virtual void LoadTaskFile(string fileTotalPath = null, bool isSelect = false)
        {
            //1、文件名称或路径不对时处理
            //1.1 按默认名城或路径加载任务model；
            if (string.IsNullOrWhiteSpace(fileTotalPath) && !isSelect)
            {
                // With no path and no dialog requested, the default task file
                // InitialDirectory/TaskFileName is loaded.
                fileTotalPath = Path.Combine(InitialDirectory, TaskFileName);
            }
            // The file counts as present if either the path itself or its AtomicFileService
            // alternate path exists.
            if (!File.Exists(fileTotalPath) && !File.Exists(AtomicFileService.GetAltPath(fileTotalPath)))
            {
                // Only a dialog-enabled call falls back to asking the user; cancelling the dialog
                // ends the load with nothing changed.
                if (isSelect)
                {
                    fileTotalPath = SelectTaskFile();
                    if (fileTotalPath == null)
                    {
                        return;
                    }
                }
                else
                {
                    // A missing file is only logged internally; CurrentTask and TaskCollection
                    // stay as they are, and UpdateParam does not run because the try is never
                    // entered.
                    LogService.Log.Inner($"未找到多任务文件路径{fileTotalPath},多任务恢复结束");
                    return;
                }
            }

            //加载Task
            var fileStream = AtomicFileService.AtomicReadEx(fileTotalPath, true);
            try
            {
                // TaskFileBinder limits which types the stream may name; any other type raises a
                // SerializationException that the catch below handles like a damaged file.
                object taskTmp = new BinaryFormatter { Binder = new TaskFileBinder() }.Deserialize(fileStream);
                // A saved task is accepted only if its runtime type equals CurrentTask's type
                // exactly (a subclass is rejected) and its Version equals the executing assembly's
                // version string. On a mismatch the method returns with the task list untouched,
                // and the finally block still closes the stream and runs UpdateParam.
                var encodedVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var task = taskTmp as MultiFilesBasic.Task;
                if (CurrentTask.GetType().Equals(taskTmp.GetType()) == false ||
                    task.Version == null || task.Version.Equals(encodedVersion) == false)
                {
                    LogService.Log.Information(Localizer.LS("MultiFilesTask.VersionUpdateAndClear", "检测到多任务组件版本升级，为避免数据错误已清空任务列表，请重新导入任务。"));
                    return;
                }
                // The loaded task becomes current through the setter, and its Name and Path come
                // from the file location, not from the saved data. Example: Task.tsk in
                // InitialDirectory gives Name "Task" and Path InitialDirectory.
                CurrentTask = taskTmp as T;
                CurrentTask.Name = Path.GetFileNameWithoutExtension(fileTotalPath);
                CurrentTask.Path = Path.GetDirectoryName(fileTotalPath);
                // MCode is reapplied from the view model, replacing the value stored with the
                // task.
                CurrentTask.MCode = MCode;
                // The task is appended to TaskCollection; TaskIndex is not changed by this method.
                TaskCollection.Add(currentTask);
            }
            catch (Exception ex)
            {
                //1.2 当装载任务文件失败时，直接提示异常信息并结束任务装载；
                LogService.Log.Warning(Localizer.LS("MultiFilesTask.LoadTaskFailedWarning", "多任务列表装载.tsk文件失败，请重新添加加工任务。"));
                // Details go to the internal log while the user sees a generic warning; when
                // deserialization or the checks fail, CurrentTask is the task that was current
                // before.
                LogService.Log.Inner(string.Format(Localizer.LS("MultiFilesTask.LoadTaskFailedInner", "多任务列表装载.tsk文件失败，失败原因：{0}。"), ex.Message));
            }
            finally
            {
                // Runs on every way out of the try, including the early return on a version
                // mismatch, so CurrentTask always ends with the view model's parameters.
                fileStream?.Close();
                UpdateParam(CurrentTask);
            }
        }

        /// <summary>
        /// The .tsk file the user picks, null when cancelled. Kept apart so that only this method needs
        /// PresentationFramework.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string SelectTaskFile()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "tsk Files(*.tsk)|*.tsk";
            // ShowDialog returns a nullable bool; only an explicit true counts as a choice, so
            // closing or cancelling yields null.
            if (fileDialog.ShowDialog() == true)
            {
                return fileDialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Reads task and collection files with only the types they are saved with: the task and its file
        /// items (the assemblies of T and of MultiFilesBasic), the lists holding them, and the values in them.
        /// Any other type fails the load as a damaged file does.
        /// </summary>
        private sealed class TaskFileBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The name is resolved exactly as written in the stream; an unresolvable name and
                // a resolvable but unlisted type are refused the same way.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsSavedType(type))
                {
                    throw new System.Runtime.Serialization.SerializationException($"{typeName} is not saved in a task file");
                }
                return type;
            }

            /// <summary>
            /// Checked recursively: arrays by element type, generic types by their definition plus
            /// every type argument. Examples: int[] and List&lt;string&gt; pass;
            /// Dictionary&lt;string,int&gt; fails because its definition is not listed; decimal
            /// fails because it is not a primitive type, while DateTime is listed explicitly.
            /// </summary>
            private static bool IsSavedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsSavedType(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    // Besides List<> and ObservableCollection<>, generic types declared inside
                    // ObservableCollection<> are admitted too.
                    return (definition == typeof(List<>) || definition == typeof(ObservableCollection<>) || definition.DeclaringType == typeof(ObservableCollection<>))
                        && type.GetGenericArguments().All(IsSavedType);
                }
                // Every type from the assembly of T or of MultiFilesBasic.Task passes, including
                // enums and nested types defined there.
                return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime)
                    || type.Assembly == typeof(T).Assembly || type.Assembly == typeof(MultiFilesBasic.Task).Assembly;
            }
        }

        /// <summary>
        /// 添加文件到加工列表中
        /// </summary>
        /// <param name="value">
        /// 0: All
        /// 1: Z
        /// 2: F
        /// </param>
        public int AddFiles
        {
            // Command setter: assigning opens a multi-select file dialog and adds the chosen files
            // to the current task.
            set
            {
                LogService.Log.Inner($"多任务外部接口,添加文件,AddFiles：value={value}");

                if (CurrentTask is null)
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.NoTaskCannotAddFile", "没有任务，无法添加文件。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                    return;
                }

                //文件夹不存在，跳转到默认目录；
                if (!Directory.Exists(LastLoadDirectory))
                {
                    // A LastLoadDirectory that no longer exists falls back to a fixed folder; the
                    // fallback is persisted only if the command reaches the Save at the end.
                    LastLoadDirectory = @"D:\Ncfiles";
                }

                OpenFileDialog fileDialog = new OpenFileDialog
                {
                    Multiselect = true,
                    RestoreDirectory = true,

                    InitialDirectory = LastLoadDirectory,
                    Filter = FileFilter,
                    FilterIndex = CustomerFilterIndex
                };
                // A cancelled dialog returns before anything is added or saved.
                if (fileDialog.ShowDialog() != true)
                    return;

                //判定是否为XML文件
                if (fileDialog.FileNames.ToList().All(file => Path.GetExtension(file) == ".xml"))
                {
                    // Only a selection made entirely of .xml files, matched case-sensitively, is
                    // read as list XML; a mixed selection falls through to the plain add below.
                    CurrentTask.AddFilesByListXml(fileDialog.FileNames);
                }
                //ncexa格式文档之处，格式不是ncex，单个的ncex格式，数据模型导入
                else if (fileDialog.FileNames.ToList().All(file => Path.GetExtension(file).ToLower() == ".ncexa"))
                {
                    // A selection made entirely of .ncexa files, in any letter case, is handed to
                    // the host script on the UI thread with only the first selected path. This
                    // branch records the filter index but returns before updating
                    // LastLoadDirectory or calling Save.
                    try
                    {
                        Application.Current.Dispatcher.Invoke(() => { Runtime.Instance.MainLua.CallFunction("Target.App.CamLoadNcexaFile", new object[] { fileDialog.FileNames.ToList().Where(file => Path.GetExtension(file).ToLower() == ".ncexa").Select(file => Path.GetFullPath(file)).ToArray()[0] }); });
                    }
                    catch (Exception e)
                    {
                        // Script errors are logged, and the filter index is still recorded.
                        LogService.Log.Error(e.Message);
                    }
                    CustomerFilterIndex = fileDialog.FilterIndex;
                    return;
                }
                else
                {
                    // Every other selection, mixed file types included, goes to the task's own
                    // AddFiles.
                    CurrentTask.AddFiles = fileDialog.FileNames;
                }

                //更改默认的加工文件夹路径
                //更改默认的自定义过滤器索引
                CustomerFilterIndex = fileDialog.FilterIndex;
                // FileName is the first selected file, so its folder becomes the next starting
                // folder; Save then writes the parameters through the parameter store.
                LastLoadDirectory = Path.GetDirectoryName(fileDialog.FileName);

                Save = true;
            }
        }



        /// <summary>
        /// 添加文件到加工列表中
        /// </summary>
        /// <param name="value"></param>
        public bool AddDirectory
        {
            set
            {
                // Command setter: picks a folder, always starting at the same fixed path, and adds
                // its top-level files to a task.
                LogService.Log.Inner($"多任务外部接口,添加单个文件或整个文件夹,AddFilesOrDirectory：value={value}");

                if (CurrentTask is null)
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.NoTaskCannotAddFile", "没有任务，无法添加文件。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                    return;
                }

                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    //设置默认打开目录
                    SelectedPath = @"D:\Ncfiles\Task_2",
                };
                if (System.Windows.Forms.DialogResult.OK == folderDialog.ShowDialog())
                {
                    string directory_Path = folderDialog.SelectedPath;

                    //导入索引过滤
                    var filters = CurrentTask.AutoImportFileFormat.ToLower().Split('|').ToList();
                    // AutoImportFileFormat is lower-cased and split on '|', and Path.GetExtension
                    // includes the dot, so entries must look like ".nc". Example: ".nc|.cyc"
                    // admits A.NC and b.cyc but not c.ncex; files that IsIdentifierFile reports
                    // for LableSign are excluded as well. Subfolders are not searched.
                    var files = Directory.GetFiles(directory_Path).Where(file => filters.Contains(Path.GetExtension(file).ToLower()) && !CurrentTask.IsIdentifierFile(Path.GetFileName(file), LableSign)).ToArray();
                    if (files.Length > 0)
                    {
                        // For a GlassCutTask the files go into a fresh task: AddTask appends it
                        // and TaskIndex = Count - 1 makes it current, so the AddFiles below fills
                        // the new task instead of the one previously selected.
                        if (CurrentTask is GlassCutTask)
                        {
                            AddTask = true;
                            TaskIndex = TaskCollection.Count - 1;
                        }
                        CurrentTask.AddFiles = files.ToArray();
                    }
                    else
                    {
                        LogService.Log.Warning(string.Format(Localizer.LS("MultiFilesTask.DirectoryWithNoFile", "文件夹中没有{0}格式的文件，请检查！"), CurrentTask.AutoImportFileFormat));
                    }
                }

                // Save runs even when the dialog was cancelled or no file matched.
                Save = true;
            }
        }

        /// <summary>
        /// 在最后添加文件
        /// </summary>
        public string AddFileAtLast
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,在最后添加文件,AddFileAtLast：value={value}");

                if (CurrentTask is null)
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.NoTaskCannotAddFile", "没有任务，无法添加文件。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                    return;
                }

                // Empty or whitespace paths are rejected here, before any work is queued.
                if (string.IsNullOrWhiteSpace(value))
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.PathIsNull", "AddFileAtLast 传入文件路径为空。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                    return;
                }

                // The add is queued to the thread pool so the caller returns at once; the
                // insertion, which may first wait for a machine state, happens in
                // AddFileWithCheckState.
                ThreadPool.QueueUserWorkItem(AddFileWithCheckState, value);
            }
        }

        /// <summary>
        /// 等待状态检测完成，添加文件至列表尾部
        /// </summary>
        /// <param name="state"></param>
        private void AddFileWithCheckState(object state)
        {
            // Waiting happens only when the host defines AddFileMaxWaitTime, read as a boxed int
            // and compared with elapsed milliseconds. While IsCheckState is true and AddFileState
            // is false, it polls every 200 ms; past the limit it logs and gives up without adding
            // the file or setting IsAddTaskFinish. Example: a limit of 1000 allows about six
            // sleeps before the timeout.
            if (Phoenix.TryGetObject("Phoenix.G.App.AddFileMaxWaitTime", out object objValues))
            {
                int maxWaitTime = (int)objValues;
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                //自动状态执行判断
                while ((bool)Phoenix.GetObject("Phoenix.G.App.IsCheckState") && !(bool)Phoenix.GetObject("Phoenix.G.App.AddFileState"))
                {
                    //防止等待时间过久
                    if (stopwatch.ElapsedMilliseconds > maxWaitTime)
                    {
                        LogService.Log.Warning(string.Format(Localizer.LS("MultiFilesTask.AddTashWaitTimeout", "AddFileAtLast添加任务超时，超时时间：{0}ms"), stopwatch.ElapsedMilliseconds));
                        return;
                    }

                    Thread.Sleep(200);
                }
            }

            // state carries the path queued by AddFileAtLast.
            string path = state.ToString();
            // A path ending exactly in .xml is read as list XML, anything else is appended as one
            // file; both calls go through Dispatcher.Invoke because this method runs on a pool
            // thread.
            if (Path.GetExtension(path) == ".xml")
            {
                Application.Current.Dispatcher.Invoke(() => CurrentTask.AddFilesByListXml(new string[] { path }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => CurrentTask.AddFileInLast = path);
            }

            //告诉添加任务成功完成
            Phoenix.TrySetObject("Phoenix.G.App.IsAddTaskFinish", true);

            // IsAddTaskFinish is set before Save and only on the non-timeout path; Save then runs
            // on the pool thread.
            Save = true;
        }

        /// <summary>
        /// 双工位添加加工文件
        /// </summary>
        /// <param name="areaNumber">工位号 1工位一 2工位二</param>
        public int AddDoubleAreaFiles
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,添加双工位文件,AddDoubleAreaFiles：value={value}");

                // Only area 1 or 2 is accepted, and the test comes before the task check and the
                // dialog, so any other value does nothing at all.
                if (value != 1 && value != 2)
                    return;

                if (CurrentTask is null)
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.NoTaskCannotAddFile", "没有任务，无法添加文件。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                    return;
                }

                OpenFileDialog fileDialog = new OpenFileDialog
                {
                    Multiselect = true,
                    RestoreDirectory = true,

                    InitialDirectory = InitialDirectory,
                    FilterIndex = CustomerFilterIndex,
                    Filter = FileFilter,
                };

                if (fileDialog.ShowDialog() != true)
                    return;
                // The filter index is remembered as soon as the dialog succeeds, before any file
                // is added.
                CustomerFilterIndex = fileDialog.FilterIndex;

                // xmlFile is true only when every selected file has the exact .xml extension; the
                // task then reads them as list XML for the given area.
                var xmlFile = false;
                if (fileDialog.FileNames.ToList().All(file => Path.GetExtension(file) == ".xml"))
                {
                    xmlFile = true;
                }

                CurrentTask.AddDoubleAreaFile(fileDialog.FileNames, value, xmlFile);

                // After adding, a new MultiFilesSort runs SortFilesInAreaNumbe over the current
                // task, so the added files do not keep their dialog order.
                MultiFilesSort.MultiFilesSort multiFilesSort = new MultiFilesSort.MultiFilesSort();
                multiFilesSort.SortFilesInAreaNumbe(CurrentTask);

                Save = true;
            }
        }

        /// <summary>
        /// 保存任务
        /// </summary>
        public bool SaveTask
        {
            set
            {
                // Command setter: any assigned value saves CurrentTask to
                // InitialDirectory/TaskFileName; the result of SaveTaskFile is not handed back.
                LogService.Log.Inner($"多任务外部接口,任务保存,SaveTask,taskName={CurrentTask?.Name}");

                if (CurrentTask is null)
                {
                    return;
                }

                SaveTaskFile(CurrentTask);
            }
        }

        /// <summary>
        /// 任务集合添加任务
        /// </summary>
        public bool AddTask
        {
            set
            {
                //创建新任务
                T newTask = Activator.CreateInstance(typeof(T)) as T;
                // The name comes from the collection size before adding: with two tasks the new
                // one is "Task2". The task receives the parameters through UpdateParam but is not
                // selected, so it does not trigger automatic saves until it becomes current.
                newTask.Name = "Task" + TaskCollection.Count.ToString();

                //将全局设置参数传递给模型
                UpdateParam(newTask);

                //添加到多任务中
                TaskCollection.Add(newTask);
            }
        }

        /// <summary>
        /// 删除当前任务
        /// </summary>
        public bool DeleteCurrentTask
        {
            set
            {
                if (value)
                {
                    if (TaskCollection is null)
                    {
                        LogService.Log.Warning("TaskCollection为null，请检查！");
                        return;
                    }
                    // At least one task must remain, so the only task is never deleted.
                    if (TaskCollection.Count == 1)
                    {
                        LogService.Log.Warning("只有一个任务，不能删除！");
                        return;
                    }
                    if (TaskIndex < 0 || TaskIndex >= TaskCollection.Count)
                    {
                        LogService.Log.Warning($"索引出错，当前Index为{TaskIndex}, 请检查！");
                        return;
                    }
                    int removedIndex = TaskIndex;
                    TaskCollection.RemoveAt(removedIndex);
                    // Example: with tasks A, B, C and index 2, C is removed, the backing field
                    // becomes -1 so the setter cannot short-circuit, and TaskIndex becomes min(2,
                    // 1) = 1, making B current. With index 0, A is removed and 0 is assigned
                    // again; without the -1 the equal-index check would keep the removed A as
                    // CurrentTask.
                    taskIndex = -1;
                    TaskIndex = Math.Min(removedIndex, TaskCollection.Count - 1);
                }
            }
        }
        /// <summary>
        /// 重命名当前任务
        /// </summary>
        public string RenameCurrentTask
        {
            set
            {
                if (TaskCollection is null)
                {
                    LogService.Log.Warning("TaskCollection为null，请检查！");
                    return;
                }
                if (TaskIndex < 0 || TaskIndex >= TaskCollection.Count)
                {
                    LogService.Log.Warning($"索引出错，当前Index为{TaskIndex}, 请检查！");
                    return;
                }
                // Renames the task at TaskIndex, which is CurrentTask whenever the index is in
                // range; the value is applied as given.
                TaskCollection[TaskIndex].Name = value;
            }
        }

        /// <summary>
        /// 保存任务集合
        /// </summary>
        public bool SaveTaskCollection
        {
            // Command setter: writes the whole collection to InitialDirectory/TaskCollectionName
            // through SaveCollection.
            set
            {
                LogService.Log.Inner($"多任务外部接口,保存任务集合,SaveTaskCollection,任务数量={TaskCollection.Count}");

                //任务集合个数为0，不保存；
                if (TaskCollection.Count == 0)
                    return;

                //保存多任务
                SaveCollection();
            }
        }

        /// <summary>
        /// 装载任务集合
        /// </summary>
        public string LoadTaskCollection
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,装载任务集合,LoadTaskCollection：value={value}");
                // Empty or missing paths are ignored inside LoadCollection without any message.
                LoadCollection(value);
            }
        }

        /// <summary>
        /// 保存集合文件
        /// </summary>
        private void SaveCollection()
        {
            //重建任务输出目录
            if (!Directory.Exists(InitialDirectory))
            {
                Directory.CreateDirectory(InitialDirectory);
            }

            // The collection always goes to InitialDirectory/TaskCollectionName; there is no
            // save-as path for it.
            string fileTotalPath = Path.Combine(InitialDirectory, TaskCollectionName);
            FileStream fileStream = null;

            try
            {
                //新创建文件
                fileStream = new FileStream(fileTotalPath, FileMode.Create);
                // The collection is serialized straight into the target file, whose content
                // FileMode.Create has already replaced, and without the lock that SaveTaskFile
                // takes; every task and its file items go into one object graph.
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(fileStream, TaskCollection);
                fileStream.Close();
                // IsEdit is cleared on each task only after Close returned, so an exception before
                // that leaves all tasks marked as edited.
                Parallel.ForEach(TaskCollection, (task) =>
                {
                    task.IsEdit = false;
                });
            }
            catch (Exception ex)
            {
                // Errors are only logged; callers get no result.
                LogService.Log.Error(string.Format(Localizer.LS("MultiFilesTask.SaveTaskFailed", "保存文件失败。错误原因：{0}"), ex.Message));
            }
        }

        /// <summary>
        /// 装载集合文件
        /// </summary>
        /// <param name="fileTotalPath">文件路径</param>
        internal virtual void LoadCollection(string fileTotalPath)
        {
            //文件路径为空或文件不存在则不读取
            if (string.IsNullOrEmpty(fileTotalPath) || !File.Exists(fileTotalPath))
            {
                return;
            }

            // The stream is opened before the try, so a failure to open, such as a locked file,
            // reaches the caller instead of being logged below.
            FileStream fileStream = new FileStream(fileTotalPath, FileMode.Open);
            try
            {
                // Deserialized through TaskFileBinder, with the same type limits as a single task
                // file.
                object taskCollectionTmp = new BinaryFormatter { Binder = new TaskFileBinder() }.Deserialize(fileStream);
                string encodedVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The type and version test reads the first task. If the stored object is not an
                // ObservableCollection<T>, the as-cast gives null and the indexer throws; an empty
                // collection throws from [0]; both cases end in the catch as a failed load.
                var task = (taskCollectionTmp as ObservableCollection<T>)[0];
                if (CurrentTask.GetType().Equals((taskCollectionTmp as ObservableCollection<T>)[0].GetType()) == false ||
                    task.Version == null || task.Version.Equals(encodedVersion) == false)
                {
                    LogService.Log.Information(Localizer.LS("MultiFilesTask.VersionUpdateAndClear", "检测到多任务组件版本升级，为避免数据错误已清空任务列表，请重新导入任务。"));
                    return;
                }
                // The loaded collection replaces the old one wholesale; its tasks are not passed
                // through UpdateParam here, only the one that is current when finally runs.
                TaskCollection = taskCollectionTmp as ObservableCollection<T>;
                // Writing -1 to the backing field forces the TaskIndex setter past its equal-value
                // check, so index 0 of the new collection becomes CurrentTask even if the index
                // was already 0.
                taskIndex = -1;
                TaskIndex = 0;

            }
            catch (Exception ex)
            {
                //1.2 当装载任务文件失败时，直接提示异常信息并结束任务装载；
                LogService.Log.Warning(Localizer.LS("MultiFilesTask.LoadTaskFailedWarning", "多任务列表装载.tsk文件失败，请重新添加加工任务。"));
                LogService.Log.Inner(string.Format(Localizer.LS("MultiFilesTask.LoadTaskFailedInner", "多任务列表装载.tsk文件失败，失败原因：{0}。"), ex.Message));
            }
            finally
            {
                // Closes the file and reapplies parameters on every path, including the early
                // return on a version mismatch.
                fileStream.Close();
                UpdateParam(CurrentTask);
            }

        }

        /// <summary>
        /// 另存任务
        /// </summary>
        public bool SaveAsTask
        {
            set
            {
                // Only true opens the dialog; false is ignored.
                if (value)
                {
                    SaveFileDialog dlg = new SaveFileDialog
                    {
                        InitialDirectory = InitialDirectory,
                        //设置文件类型
                        Filter = Localizer.LS("MultiFilesTask.TaskFileFilter", "任务文件(*.tsk)|*.tsk"),
                        FilterIndex = 1,
                        RestoreDirectory = true,
                    };

                    if (dlg.ShowDialog() == true)
                    {
                        LogService.Log.Inner($"多任务外部接口,任务另存,SaveAsTask：value={value},FileName={dlg.FileName},taskName={CurrentTask?.Name}");

                        //保存文件
                        string saveAsPath = dlg.FileName;
                        // The copy goes only to the chosen path; TaskFileName and InitialDirectory
                        // stay as they were, so automatic and default saves still write the
                        // default task file.
                        SaveTaskFile(CurrentTask, saveAsPath);
                    }
                }
            }
        }

        /// <summary>
        /// 加载任务
        /// </summary>
        public string LoadTask
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,装载任务,LoadTask：value={value}");

                //value为空时，弹出对话框加载；
                if (value == "")
                {
                    // An empty string lets LoadTaskFile show a file dialog when that path does not
                    // exist. Null or whitespace loads the default task file, and any other string
                    // is loaded as a path.
                    LoadTaskFile(value, true);
                }
                else
                {
                    LoadTaskFile(value);
                }

            }
        }

        /// <summary>
        /// 加载文件夹中的所有加工文件
        /// </summary>
        public string LoadFilesInDir
        {
            set
            {
                string loadFilesInDirPath = value;
                // A blank value asks for a folder, starting at a fixed path; cancelling ends the
                // command.
                if (string.IsNullOrWhiteSpace(loadFilesInDirPath))
                {
                    // 选择装载文件夹
                    var Ofd = new System.Windows.Forms.FolderBrowserDialog()
                    {
                        SelectedPath = @"D:\Ncfiles",
                    };

                    //点击确定按钮
                    if (Ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    loadFilesInDirPath = Ofd.SelectedPath;
                }
                LogService.Log.Inner($"多任务外部接口,装载任务,LoadFilesInDir：value={value},LoadFilesInDir={loadFilesInDirPath}");

                // Mode 3 is handled here: every top-level .xml file in the folder is read as list
                // XML on the UI thread. Other modes pass the folder, unchecked, to the task's
                // LoadFilesInDir; the existence check and the empty-folder warning apply only to
                // mode 3.
                if (LoadFilesInDirOfModel == 3)
                {
                    if (!Directory.Exists(loadFilesInDirPath))
                    {
                        LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.FoldNoExists", "文件夹不存在，请确认。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                        return;
                    }
                    //获取文件夹下所有xml
                    var listFile = Directory.GetFiles(loadFilesInDirPath, "*.xml", SearchOption.TopDirectoryOnly);
                    if (listFile.Count() > 0)
                    {
                        Application.Current.Dispatcher.Invoke(() => CurrentTask.AddFilesByListXml(listFile));

                    }
                    else
                    {
                        LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.FoldNoExistsFiles", "文件夹不存在任何加工文件，请确认。")}", $"{Localizer.LS("MultiFilesTask.PromptMessage", "提示信息")}");
                        return;
                    }

                    return;
                }

                CurrentTask.LoadFilesInDir = loadFilesInDirPath;

            }
        }

        /// <summary>
        /// 连线加工的加工文件路径
        /// </summary>
        private string whFilePath = string.Empty;
        /// <summary>
        /// 连线加工的加工文件路径
        /// </summary>
        public string WHFilePath
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,连线加工的加工文件路径指令,WHFilePath：value={value}");

                try
                {
                    // The sequence runs on the UI thread in a fixed order: start script, store the
                    // path, DeleteAllFiles on the current task, append the single file, end
                    // script. An exception at any step skips the rest, including the end script,
                    // and is only logged.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Runtime.Instance.MainLua.CallFunction("Target.LBLigature.WHFilePath_InvokeStart");
                        whFilePath = value;
                        CurrentTask.DeleteAllFiles = true;
                        CurrentTask.AddFileInLast = whFilePath;
                        Runtime.Instance.MainLua.CallFunction("Target.Tasks.WHFilePath_InvokeEnd");
                    });
                }
                catch (Exception ex)
                {
                    LogService.Log.Error(ex.Message);
                }
            }
        }

        public DataGrid FilesViewRefresh
        {
            set
            {
                LogService.Log.Inner("多任务，刷新列表视图,FilesViewRefresh");

                if (value == null)
                    return;
                // Makes the grid's default collection view re-read its ItemsSource; a null grid is
                // ignored.
                CollectionViewSource.GetDefaultView(value.ItemsSource).Refresh();
            }
        }

        /// <summary>
        /// 下移加工文件
        /// </summary>
        public DataGrid MoveDownFiles
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，下移文件,MoveDownFiles");

                // Shared pattern of the reorder and enable commands: the selected rows are copied
                // first, the grid's live SelectedItems list is handed to the task, and the copied
                // rows are then re-added through Dispatcher.BeginInvoke. The copy keeps the
                // selection available even if SelectedItems is cleared meanwhile, and BeginInvoke
                // queues the restore behind the dispatcher's current work.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveDownFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 上移加工文件
        /// </summary>
        public DataGrid MoveUpFiles
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，上移文件,MoveUpFiles");

                // Same copy, apply and re-select pattern as MoveDownFiles.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveUpFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        public DataGrid CurAreaMoveDownFiles
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，工位下移,CurAreaMoveDownFiles");

                // Same copy, apply and re-select pattern, passing the selection to the task's
                // area-limited move.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.CurAreaMoveDownFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        public DataGrid CurAreaMoveUpFiles
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，工位上移,CurAreaMoveUpFiles");

                // Same copy, apply and re-select pattern as CurAreaMoveDownFiles, in the other
                // direction.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.CurAreaMoveUpFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 置顶
        /// </summary>
        public DataGrid MoveToFirst
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，置顶,MoveToFirst");

                // Same copy, apply and re-select pattern as MoveDownFiles.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveToFirst = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 置底
        /// </summary>
        public DataGrid MoveToLast
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，置底,MoveToLast");

                // Same copy, apply and re-select pattern as MoveDownFiles.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveToLast = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 多工位置顶
        /// </summary>
        public DataGrid MoveToFirstByArea
        {
            set
            {
                LogService.Log.Inner("多任务外部接口，双工位置顶,MoveToFirstByArea");

                // Same copy, apply and re-select pattern, passing the selection to the task's
                // area-based move.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveToFirstByArea = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 多工位置底
        /// </summary>
        public DataGrid MoveToLastByArea
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,双工位置底,MoveToLastByArea");

                // Same copy, apply and re-select pattern as MoveToFirstByArea.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.MoveToLastByArea = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 启用选中文件
        /// </summary>
        public DataGrid EnableFiles
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,启用选中文件,EnableFiles");
                // Same copy, apply and re-select pattern, so enabled rows stay selected.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.EnableFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        /// <summary>
        /// 禁用选中文件
        /// </summary>
        public DataGrid UnEnableFiles
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,禁用选中文件,UnEnableFiles");

                // Same copy, apply and re-select pattern, so disabled rows stay selected.
                List<Object> files = new List<Object>();
                foreach (var f in value.SelectedItems)
                {
                    files.Add(f);
                }
                CurrentTask.UnEnableFiles = value.SelectedItems;

                value.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var f in files)
                    {
                        value.SelectedItems.Add(f);
                    }
                }));
            }
        }

        public bool DeleteDirectory
        {
            set
            {
                LogService.Log.Inner($"多任务外部接口,删除指定文件夹,DeleteDirectory");
                // DeleteDirectoryPath must be set first; an empty or nonexistent path only logs a
                // warning.
                if (DeleteDirectoryPath == "")
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.DeleteDirectoryPathIsEmpty", "未指定文件夹路径，请检查寻址DeleteDirectoryPath是否为空。")}");
                    return;
                }
                if (!Directory.Exists(DeleteDirectoryPath))
                {
                    LogService.Log.Warning($"{Localizer.LS("MultiFilesTask.DeleteDirectoryPathIsNotExist", "指定文件夹路径不存在，请检查寻址DeleteDirectoryPath。")}");
                    return;
                }
                // The folder itself is kept and only its contents are removed; files that could
                // not be opened exclusively collect in isUsingFiles and are listed in the message
                // box.
                ClearFolderContents(DeleteDirectoryPath);
                if (isUsingFiles != string.Empty)
                {
                    System.Windows.Forms.MessageBox.Show($"{Localizer.LS("MultiFilesTask.DeleteDirectoryNoSuccess", "以下文件正在被占用，未删除成功，请检查：")}\r\n" + isUsingFiles, "NcStudio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show($"{Localizer.LS("MultiFilesTask.DeleteDirectorySuccess", "文件夹已清空。")}", "NcStudio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                // The collected list and the target path are both reset after every run, so each
                // DeleteDirectory call needs DeleteDirectoryPath set again.
                isUsingFiles = string.Empty;
                DeleteDirectoryPath = string.Empty;
            }
        }

        /// <summary>
        /// 清空指定文件夹。
        /// </summary>
        /// <param name="folderPath"></param>
        private void ClearFolderContents(string folderPath)
        {
            try
            {
                var path = folderPath;
                // 删除文件
                string[] files = Directory.GetFiles(path);
                for (int i = 0; i < files.Length; i++)
                {
                    // Each file is first tested by an exclusive open; files that fail the test
                    // stay in place and their paths are appended to isUsingFiles, one per line.
                    if (!IsFileInUse(files[i]))
                        File.Delete(files[i]);
                    else
                        isUsingFiles += files[i] + "\r\n";
                }
                // 递归删除子文件夹内容
                string[] subFolders = Directory.GetDirectories(path);
                for (int i = 0; i < subFolders.Length; i++)
                {
                    // Subfolders are cleared depth first; a subfolder with no files directly
                    // inside is then deleted together with anything still nested in it. An
                    // exception inside a nested call is caught there, while one thrown by
                    // Directory.Delete ends this level's loop early.
                    ClearFolderContents(subFolders[i]);
                    // 如果子文件夹为空，则删除该文件夹
                    if (Directory.GetFiles(subFolders[i]).Length < 1)
                        Directory.Delete(subFolders[i], true);
                }
            }
            catch
            {
                // Errors are swallowed; whatever was deleted before the error stays deleted.
                return;
            }
        }

        private bool IsFileInUse(string filePath)
        {
            // A file counts as free only if it opens for read and write with FileShare.None; any
            // failure, including a read-only file or missing permission, counts as in use.
            try
            {
                // 检查文件是否正在被占用
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    // 文件未被占用
                    return false;
                }
            }
            catch
            {
                // 文件已被占用
                return true;
            }
        }
        /// <summary>
        /// Set by the constructor before Load, and written into the automatic-save log entry.
        /// </summary>
        public string Name { get; set; }

        public bool Load
        {
            set
            {
                if (!value)
                    return;
                // Command setter: true reads this instance's stored parameters through
                // PresistenceService and applies them with this instance's SerializationContext;
                // false does nothing.
                var pl = PresistenceService.Load(this);
                SerializationContext ctx = SerializationContext.GetContext(this);
                ctx.Deserialize(pl);

            }
        }

        public bool Save
        {
            set
            {
                if (!value)
                    return;
                // Serializes the parameters through this instance's SerializationContext and
                // stores them with PresistenceService; the add commands call it at their end.
                var ctx = SerializationContext.GetContext(this);
                PresistenceService.Save(this, ctx.Serialize());
            }
        }

        /// <summary>
        /// 单程序刀路数限制
        /// </summary>
        private int filesCountUpperLimit = 60;
        /// <summary>
        /// 单程序刀路数限制
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.FilesCountUpperLimit, 文件数量上限}"), Attr("Desc", "${LS:Param.FilesCountUpperLimit_Desa, 多任务列表中刀路文件的最大数量。}"), Attr("Tag", "Manufacturer"), Attr("Check", "{LE = 1, GE = 500}")]
        public int FilesCountUpperLimit
        {
            get { return filesCountUpperLimit; }
            set
            {
                filesCountUpperLimit = value;
                // Pushed into CurrentTask at once and into later tasks by UpdateParam.
                CurrentTask.FilesCountUpperLimit = value;
            }
        }

        /// <summary>
        /// 装载文件时文件类型
        /// </summary>
        private int? loadFilesInDirOfModel;
        /// <summary>
        /// 装载文件时文件类型
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.LoadFilesInDirOfModel, 文件夹装载时装载文件类型}"), Attr("Desc", "${LS:Param.LoadFilesInDirOfModel_Desc1, 文件夹装载时装载文件类型。0：全部；1：仅贴标文件；2：仅开料文件；3：加载xml文件。}"), Attr("Tag", "Manufacturer"), Attr("Check", "{0,1,2,3}")]
        public int LoadFilesInDirOfModel
        {
            // A null backing field means no value was set on the view model, so the getter reports
            // the current task's own value; once set, the value overrides every task through the
            // CurrentTask setter and UpdateParam.
            get { return loadFilesInDirOfModel ?? CurrentTask.LoadFilesInDirOfModel; }
            set { loadFilesInDirOfModel = value; CurrentTask.LoadFilesInDirOfModel = value; }
        }

        /// <summary>
        /// 跳过启用状态
        /// </summary>
        private bool skipLoadUnloadEnable = false;
        /// <summary>
        /// 跳过启用状态
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.SkipLoadUnloadEnable, 启用加工正反面文件跳过上下料}"), Attr("Desc", "${LS:Param.SkipLoadUnloadEnable_Desa, 是否启用加工正反面文件跳过上下料，是：跳过反面加工结束下料和正面加工前上料；否：不跳过。仅在非连续加工模式下生效。}"), Attr("Tag", "Manufacturer")]
        public bool SkipLoadUnloadEnable
        {
            get { return skipLoadUnloadEnable; }
            // Kept only on the view model: neither this setter nor UpdateParam copies it into a
            // task.
            set { skipLoadUnloadEnable = value; }
        }

        /// <summary>
        /// 忽略异常文件，默认：忽略
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Param.IgnoreLastAbnormalFile, 是否忽略异常加工文件}"), Attr("Desc", "${LS:Param.IgnoreCurrentAbnormalFile_Desc, 开始加工时是否忽略当前异常文件，是：从下一个等待加工的文件开始加工。否：从当前异常文件开始加工。}"), Attr("Tag", "Manufacturer")]
        public bool IgnoreLastAbnormalFile { get; set; } = true;

        #region 15.2改动
        /// <summary>
        /// Copies the view model's parameters into a task; it runs for a newly created CurrentTask,
        /// for AddTask's new task, and after LoadTaskFile and LoadCollection. SortType is parsed
        /// from AreaSortType's string form, and FileNamingMethod reaches only a GlassCutTask.
        /// </summary>
        private void UpdateParam(T task)
        {
            task.AreaSortType = (SortType)Enum.Parse(typeof(SortType), AreaSortType.ToString());
            task.AutoSortEnable = AutoSortEnable;
            task.FlagPlace = FlagPlace;
            task.LableSign = LableSign;
            task.NegativeFlag = NegativeFlag;
            task.PositiveFlag = PositiveFlag;
            task.IsRestrictRepeatedFileName = IsRestrictRepeatedFileName;
            task.FilesCountUpperLimit = FilesCountUpperLimit;
            task.ListPath = ListPath;
            if (loadFilesInDirOfModel.HasValue)
                task.LoadFilesInDirOfModel = loadFilesInDirOfModel.Value;
            if (task is GlassCutTask t)
                t.FileNamingMethod = FileNamingMethod;
            // The plate lookup is a static hook on FileItem shared by all view models; only the
            // first UpdateParam that finds it unset installs its own GetPlateIndex, and later
            // instances leave it in place.
            if (FileItem.GetPlateIndexFunc == null)
            {
                FileItem.GetPlateIndexFunc = GetPlateIndex;
            }
        }
        /// <summary>
        /// Cache of the PlateTypeNName properties found by reflection, filled on the first
        /// GetPlateIndex call.
        /// </summary>
        IEnumerable<PropertyInfo> plateProperties { get; set; }
        /// <summary>
        /// Maps a file item's plate type to a zero-based slot index, shifted past all slots for
        /// area 2, or returns -1 when nothing matches.
        /// </summary>
        private int GetPlateIndex(FileItem fileItem)
        {
            // A blank plate type falls back to PlateType1Name, and any area number other than 1 or
            // 2 is treated as area 1.
            string platetype = string.IsNullOrWhiteSpace(fileItem.PlateType) ? this.PlateType1Name : fileItem.PlateType;
            int areaNumber = (fileItem.AreaNumber < 1 || fileItem.AreaNumber > 2) ? 1 : fileItem.AreaNumber;
            if (plateProperties == null)
            {
                // Reflection on the runtime type finds each public property named
                // PlateType<digits>Name; in this class those are PlateType1Name to PlateType5Name,
                // so the cached count is five.
                Regex regex = new Regex(@"^PlateType(\d)+Name$");
                plateProperties = GetType().GetProperties().Where(x => regex.IsMatch(x.Name));
            }

            // Exact text match first: the first matching property's number minus one. If none
            // matches, FirstOrDefault yields 0 and the result is -1. Example: with the default
            // names, plate type "2" matches PlateType3Name and gives index 2.
            var index = plateProperties.Where(x => Convert.ToString(x.GetValue(this)) == platetype).Select(x => int.Parse(x.Name.Replace("PlateType", "").Replace("Name", "")))
                .FirstOrDefault() - 1;

            //板材类型找不到匹配项时，按容差匹配板材尺寸
            if (index == -1 && PlateTypeTolerance > 0)
            {
                // Tolerance fallback, only when PlateTypeTolerance is above 0: the file's plate
                // type and a slot name must each contain two numbers joined by '*', spaces
                // allowed. Groups 1 and 3 are compared in order, each within the tolerance.
                // Example: tolerance 5, file "2442*1218", slot 3 "2440*1220": both differences are
                // 2, so index 2; "1218*2442" would not match.
                Regex regex = new Regex(@"(\d+(\.\d+)?) *\* *(\d+(\.\d+)?)");
                if (regex.IsMatch(platetype)
                    && double.TryParse(regex.Match(platetype).Groups[1].Value, out double platetypea) && double.TryParse(regex.Match(platetype).Groups[3].Value, out double platetypeb))
                {
                    foreach (var prop in plateProperties)
                    {
                        var match = regex.Match(prop.GetValue(this).ToString());
                        if (match.Success
                            && double.TryParse(match.Groups[1].Value, out double platetypeaa) && double.TryParse(match.Groups[3].Value, out double platetypebb)
                            && Math.Abs(platetypeaa - platetypea) <= PlateTypeTolerance && Math.Abs(platetypebb - platetypeb) <= PlateTypeTolerance)
                        {
                            index = int.Parse(prop.Name.Replace("PlateType", "").Replace("Name", "")) - 1;
                            break;
                        }
                    }
                }
            }

            // Area 2 indexes follow all area-1 indexes: with five slots, slot 2 in area 2 gives 1
            // + 5 = 6. An unmatched -1 stays -1 in either area.
            if (areaNumber == 2 && index != -1)
            {
                index += plateProperties.Count();
            }
            return index;
        }
        #endregion

        /// <summary>
        /// Static, so one dictionary exists per closed type T and is shared by all of its
        /// instances.
        /// </summary>
        internal static Dictionary<int, MultiTaskManageViewModel<T>> MultiTaskManageViewModelDic = new Dictionary<int, MultiTaskManageViewModel<T>>();
    }
}
