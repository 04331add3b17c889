/*
 * Keeps the tool list of the loaded machining file so tools can be picked, renumbered and located
 * by line. The owner calls Initialize with an Auto, whose file-loaded, file-unloaded,
 * analysis-finished and task-started events drive the object. A load first reads tool numbers and
 * names from the ENG header. The analysis result then fills in line ranges and carries over
 * earlier renumbering and names. Tools is a fixed pool of maxNum entities built in the
 * constructor, and ToolsNum says how many leading entries belong to the current file; check
 * changes on any entity are relayed as a change of ToolSelecltNo, the comma-separated selection
 * string.
 */
namespace Obledex.Wood.EngTool
{
    using Phoenix.Framework;
    using Phoenix.LogService;
    using Obledex.Phoenix.Localization;
    using Obledex.Phoenix.MotionControl.Channel.Motions;
    using Obledex.Phoenix.MotionControl.ParseEngine;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;

    public class EngTools : SerializableObjectBase, INotifyPropertyChanged
    {
        /// <summary>
        /// 刀具数
        /// </summary>
        private int toolsNum = 0;

        /// <summary>
        /// 是否已经完成eng文件的分析
        /// </summary>
        private bool hasAnalysisTools = false;

        /// <summary>
        /// 工艺所允许的最大刀具数量
        /// </summary>
        private readonly int maxToolNum;
        /// <summary>
        /// 文件路径
        /// </summary>
        private string filePathName = "";

        /// <summary>
        /// Task state of the Auto passed to Initialize; every file handler and ResetLineNo read the
        /// file path, type and analysis results from it, so Initialize must run before any of them.
        /// </summary>
        private TaskInfo taskInfo;
        /// <summary>
        /// The event field is marked NonSerialized so subscribers are not carried along when the
        /// object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// 是否使用选刀功能.
        /// </summary>
        /// <value>是否使用选刀功能 <c>true</c> if is use tool select; otherwise, <c>false</c>.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Tag", ("Manufacturer, PL"))]
        [Attr("Name", ("${LS:EngTools.UseToolSel,选刀功能有效}"))]
        [Attr("Desc", "${LS:EngTools.UseToolSel.Desc, 选刀功能有效， 使用此功能，则可按给定的刀具号进行加工。是：有效，否：无效。}")]
        public bool IsUseToolSel
        {
            get { return this.isUseToolSel; }
            set
            {
                this.isUseToolSel = value;
                this.RaisePropertyChanged("IsUseToolSel");
            }
        }
        /// <summary>
        /// 是否使用选刀功能.
        /// </summary>
        private bool isUseToolSel { get; set; }
        /// <summary>
        /// 是否使用修改刀具功能.
        /// </summary>
        /// <value>是否使用修改刀具功能 <c>true</c> if is use tool modify; otherwise, <c>false</c>.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Tag", ("Manufacturer, PL"))]
        [Attr("Name", ("${LS:EngTools.UseToolModify,修改刀具号有效}"))]
        [Attr("Desc", "${LS:EngTools.UseToolModify.Desc, 修改刀具号有效，使用此功能，则可修改刀具号进行加工。是：有效，否：无效。}")]
        public bool IsUseToolModify
        {
            get { return this.isUseToolModify; }
            set
            {
                this.isUseToolModify = value;
                this.RaisePropertyChanged("IsUseToolModify");
            }
        }

        /// <summary>
        /// 是否使用修改刀具功能.
        /// </summary>
        private bool isUseToolModify { get; set; }
        /// <summary>
        /// 是否具有自动修改刀具的功能
        /// </summary>
        /// <value><c>true</c> if is auto tool modify; otherwise, <c>false</c>.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Tag", ("Manufacturer, PL"))]
        [Attr("Name", ("${LS:EngTools.AutoToolModify,ENG自动修改刀具号有效}"))]
        [Attr("Desc", "${LS:EngTools.AutoToolModify.Desc, 使用此功能，则可自动修改刀具号(仅对ENG5.5版本有效; 必须开启参数[修改刀具号有效]才能有效)。是：有效，否：无效。}")]
        public bool IsAutoToolModify
        {
            get { return this.isAutoToolModify; }
            set
            {
                this.isAutoToolModify = value;
                this.RaisePropertyChanged("IsAutoToolModify");
            }
        }

        /// <summary>
        /// 是否使用自动的修改刀具功能
        /// </summary>
        private bool isAutoToolModify { get; set; }
        /// <summary>
        /// 获取或设是否使用简易模式
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "True")]
        public bool SimpleMode
        {
            get { return this.simpleMode; }
            set
            {
                // Setting the mode it already has returns early and leaves the current checks as
                // they are.
                if (value == this.simpleMode) return;

                // Switching mode clears every check, since the two modes build the selection
                // string differently; SetCheck raises no per-tool notification, so one
                // ToolSelecltNo notification is raised for the whole batch.
                foreach (ToolEntity item in this.Tools)
                {
                    item.SetCheck(false);
                }
                this.RaisePropertyChanged("ToolSelecltNo");
                this.simpleMode = value;
                this.RaisePropertyChanged("SimpleMode");
            }
        }

        /// <summary>
        /// 获取或设是否使用简易模式。
        /// </summary>
        private bool simpleMode { get; set; }

        /// <summary>
        /// 刀路路径
        /// </summary>
        /// <value>刀路路劲</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTools.FilePathName,刀路路径}"))]
        [Attr("Desc", "${LS:EngTools.FilePathName.Desc, 刀路路径。}")]
        public string FilePathName
        {
            get { return this.filePathName; }
            set
            {
                this.filePathName = value;
                this.RaisePropertyChanged("FilePathName");
            }
        }
        /// <summary>
        /// ENG版本号
        /// </summary>
        private string engVersion = "";

        /// <summary>
        /// 获取eng版本号
        /// </summary>
        /// <value>eng版本号</value>
        [Attr("ROR", "True")]
        public string Version
        {
            get { return this.engVersion; }
            private set
            {
                this.engVersion = value;
                this.RaisePropertyChanged("Version");
            }
        }
        /// <summary>
        /// 获取选择的刀具号
        /// </summary>
        /// <value>选定的刀具号</value>
        [Attr("ROR", "True")]
        public string ToolSelecltNo
        {
            get
            {
                // Rebuilt on every read from the first ToolsNum entries only; the trailing comma
                // is trimmed at the end, so having no checked tool gives an empty string.
                StringBuilder builder = new StringBuilder();
                if (this.SimpleMode)
                {
                    // Simple mode lists checked tools in list order and keeps only the first entry
                    // for each tool number, so tools 3, 5, 3 with the first and last checked give
                    // "T3".
                    List<ToolEntity> tools = this.Tools.Take(this.ToolsNum).Where(p => p.IsCheck == true).ToList();
                    //去掉ToolNo 相同的
                    List<ToolEntity> toolIDList = tools.Where((x, i) => tools.FindIndex(n => n.ToolNo == x.ToolNo) == i).ToList();

                    for (int i = 0; i < toolIDList.Count; i++)
                    {
                        uint t = toolIDList[i].ToolNo;
                        builder.AppendFormat("T{0},", t);
                    }
                }
                else
                {
                    //加工刀路，刀路选刀号同价格选刀号一样增加索引
                    Dictionary<uint, int> ToolCounter = new Dictionary<uint, int>();
                    // Otherwise each checked entry is written with its occurrence index among
                    // entries of the same number, counted up to and including itself; tools 3, 5,
                    // 3 with the first and last checked give "T3-1,T3-2".
                    for (int i = 0; i < this.ToolsNum; i++)
                    {
                        ToolEntity tool = this.Tools[i];
                        if (ToolCounter.ContainsKey(tool.ToolNo))
                        {
                            ToolCounter[tool.ToolNo]++;
                        }
                        else
                        {
                            ToolCounter[tool.ToolNo] = 1;
                        }
                        if (tool.IsCheck)
                        {
                            if (this.Tools.Find(t => t.ToolNo == tool.ToolNo) != null)
                            {
                                builder.AppendFormat("T{0}-{1},", tool.ToolNo, ToolCounter[tool.ToolNo]);
                            }
                            else
                            {
                                builder.AppendFormat("T{0},", tool.ToolNo);
                            }
                        }

                    }
                }
                return builder.ToString().TrimEnd(',');

            }
        }

        /// <summary>
        /// 获取刀具数
        /// </summary>
        [Attr("ROR", "True")]
        public int ToolsNum
        {
            get { return this.toolsNum; }
            private set
            {
                this.toolsNum = value;
                this.RaisePropertyChanged("ToolsNum");
            }
        }

        /// <summary>
        /// 配置恢复，用于工艺分析完毕后的数据恢复
        /// </summary>
        public bool Recover
        {
            set
            {
                // Only true has an effect: it sets the base class Load flag, as the constructor
                // does, and false is ignored.
                if (value == true)
                {
                    this.Load = true;
                }
            }
        }
        /// <summary>
        /// 获取或设置是否已经完成了eng文件里所有刀具号的分析
        /// </summary>
        public bool HasAnalysisTools
        {
            get { return this.hasAnalysisTools; }
            set
            {
                this.hasAnalysisTools = value;
                this.RaisePropertyChanged("HasAnalysisTools");
            }
        }
        /// <summary>
        /// 获取刀具列表
        /// </summary>
        [SerializableCollection]
        public List<ToolEntity> Tools
        {
            get;
            private set;
        }

        /// <summary>
        /// 创建EngTools.
        /// </summary>
        /// <param name="maxNum"></param>
        /// <param name="name"></param>
        public EngTools(int maxNum, string name = "EngTools")
            : base(name)
        {
            // The pool holds exactly maxNum entities for the object's lifetime; Reset,
            // LoadEngTools and LoadTools index into it and turn away files with more tools than
            // this.
            this.Tools = new List<ToolEntity>();
            this.maxToolNum = maxNum;
            for (int i = 0; i < this.maxToolNum; i++)
            {
                ToolEntity tool = new ToolEntity(name + i.ToString(), this);
                this.Tools.Add(tool);

                // Removing before adding keeps the handler attached only once per entity.
                tool.PropertyChanged -= OnToolChanged;
                tool.PropertyChanged += OnToolChanged;
            }
            this.Load = true;
        }

        /// <summary>
        /// 初始化EngTools.
        /// </summary>
        /// <param name="auto"></param>
        public void Initialize(Auto auto)
        {
            this.taskInfo = auto.TaskInfo;
            // These handlers are added and never removed, so calling Initialize twice with the
            // same Auto would run each of them twice per event.
            auto.FileLoaded += this.OnFileLoaded;
            auto.FileUnloaded += this.OnFileUnloaded;
            auto.Analysised += this.OnAnalysised;
            auto.TaskStarted += Auto_TaskStarted;
        }

        private void Auto_TaskStarted(bool isSimulation)
        {
            // Line numbers are restored only for real runs; a simulation start leaves them as they
            // are.
            if (!isSimulation)
            {
                ResetLineNo();
            }
        }

        public void ResetLineNo()
        {
            foreach (var item in Tools)
            {
                // For "eng" files the begin line is the origin plus 2, while other types use the
                // origin directly; LoadTools applies the same rule. This runs over the whole pool,
                // unused entries included.
                item.BeginLineNo = (taskInfo.FileType == "eng") ? item.OriginBeginLineNo + 2 : item.OriginBeginLineNo;
                item.EndLineNo = item.OriginEndLineNo;
            }
        }

        /// <summary>
        /// 重置参数，清空当前对象里的信息。
        /// 在文件卸载或加载新的文件时会调用此方法来重置参数。
        /// </summary>
        public void Reset()
        {
            // Returns file-level state and every pooled entity to their constructed values, with
            // EndLineNo -1 matching the ToolEntity default; SimpleMode false also clears the
            // checks when simple mode was on.
            this.FilePathName = null;
            this.Version = "";
            this.ToolsNum = 0;
            this.HasAnalysisTools = false;
            for (int i = 0; i < this.maxToolNum; i++)
            {
                ToolEntity tool = this.Tools[i];
                tool.IsCheck = false;
                tool.ToolNo = 0;
                tool.ToolName = "";
                tool.ModifyToolNo = 0;
                tool.OriginBeginLineNo = 0;
                tool.OriginEndLineNo = 0;
                tool.BeginLineNo = 0;
                tool.EndLineNo = -1;
            }
            this.SimpleMode = false;
            this.Save = true;
        }
        /// <summary>
        /// 当刀具属性改变时会调用此方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnToolChanged(object sender, EventArgs e)
        {
            PropertyChangedEventArgs args = e as PropertyChangedEventArgs;

            // Only IsCheck changes are relayed; other entity property changes are not forwarded
            // from here.
            if (args.PropertyName == "IsCheck")
            {
                this.RaisePropertyChanged("ToolSelecltNo");
            }
        }

        /// <summary>
        /// 文件加载事件
        /// </summary>
        private void OnFileLoaded(object sender, EventArgs e)
        {
            string fileName = taskInfo.FilePath;
            // Reopening the path already stored skips the header read and keeps the existing tool
            // data, marking analysis as done so LoadTools will not rebuild it; a new path clears
            // that flag so that the next analysis fills the pool.
            if (fileName == this.FilePathName)
            {
                this.HasAnalysisTools = true;
                this.RaisePropertyChanged("Tools");
                return;
            }
            this.FilePathName = fileName;
            this.HasAnalysisTools = false;
            this.LoadEngTools();
        }

        private void LoadEngTools()
        {
            // Only ENG files have a header to read; other types clear the version and leave the
            // tool list to LoadTools.
            if (taskInfo.FileType != "eng")
            {
                this.Version = "";
                return;
            }
            var header = default(EngHeaderInfo);
            // If the header cannot be read, the tool data from before stays untouched.
            if (!EngHeader.GetToolInfo(this.FilePathName, out header))
            {
                return;
            }
            // The high and low bytes of nVersion become the major and minor parts in hex, with the
            // minor part padded to two digits: 0x0512 gives "5.12".
            this.Version = string.Format("{0}.{1}",
                ((header.Signature.nVersion & 0xFF00) >> 8).ToString("X"),
                (header.Signature.nVersion & 0x00ff).ToString("X2"));
            int toolCount = header.Tools.Count;

            this.ToolsNum = toolCount;
            //重置HasAnalysisTools，在分析文件时使用到，
            //这样在分析完成后通知UI更新
            this.HasAnalysisTools = false;
            // A file with more tools than the pool resets everything, including ToolsNum back to
            // 0, and logs a warning instead of loading a partial list.
            if (toolCount > this.maxToolNum)
            {
                this.Reset();
                Log.Warning(string.Format(Localizer.LS("EngTools.MaxToolNumInfo", "文件刀具数量({0})超过上限({1})！"), toolCount, this.maxToolNum));
                return;
            }

            // Only the first toolCount entities are overwritten, and entries beyond keep their old
            // values but fall outside ToolsNum; both the number and the modified number start as
            // the header tool number.
            for (int i = 0; i < toolCount; i++)
            {
                ToolEntity tool = this.Tools[i];
                tool.IsCheck = false;
                tool.ToolNo = (uint)header.Tools[i].toolNo;
                tool.ModifyToolNo = (uint)header.Tools[i].toolNo;
                tool.ToolName = header.Tools[i].toolName;
            }

            //如果def有自动修改刀具号的功能，初始化一下刀具号
            if (header.Signature.nVersion >= 0x550 && IsUseToolModify && isAutoToolModify)
            {
                for (int i = 0; i < toolCount; i++)
                {
                    Tools[i].ModifyToolNo = (uint)(i + 1);
                }
            }

            // ToolName and ToolNo raise no notification of their own, so this single Tools
            // notification tells listeners to refresh the whole list.
            this.RaisePropertyChanged("Tools");
        }



        /// <summary>
        /// 文件卸载事件
        /// </summary>
        private void OnFileUnloaded(object sender, EventArgs e)
        {
            this.Reset();
        }

        /// <summary>
        /// 加载tool
        /// </summary>
        private void LoadTools()
        {
            // No path, or a dxf, ncex or plt file, leaves the tool data unchanged.
            if (string.IsNullOrEmpty(this.taskInfo.FilePath))
            {
                return;
            }
            if (this.taskInfo.FileType == "dxf" || this.taskInfo.FileType == "ncex" || this.taskInfo.FileType == "plt")
            {
                return;
            }
            //更新ENG文件版本号
            string engVersion = this.taskInfo.FileVersion.ToString();
            // The version reported by the analysis replaces the header-derived one whenever its
            // text is not empty.
            if (!string.IsNullOrEmpty(engVersion))
            {
                this.Version = engVersion;
            }
            // The old count is taken before ToolsNum changes so that the entries of the previous
            // load can still be read for the carry-over below.
            int oldCount = this.ToolsNum;
            int curCount = this.taskInfo.ToolCount;
            this.ToolsNum = curCount;

            if (curCount > this.maxToolNum)
            {
                this.Reset();
                Log.Warning(string.Format(Localizer.LS("EngTools.MaxToolNumInfo", "文件刀具数量({0})超过上限({1})！"), curCount, this.maxToolNum));
                return;
            }
            // When OnFileLoaded found the same path, only the count and version are refreshed; the
            // existing entries keep their checks and edits.
            if (this.HasAnalysisTools)
            {
                return;
            }
            //获取提前输入的刀具修改号
            Dictionary<uint, uint> toolModifyNos = new Dictionary<uint, uint>();
            Dictionary<uint, string> toolNames = new Dictionary<uint, string>();
            // Modified numbers and names entered earlier are kept per tool number, and the first
            // entry wins when a number repeats.
            for (int i = 0; i < oldCount; i++)
            {
                ToolEntity tool = this.Tools[i];
                if (!toolModifyNos.ContainsKey(tool.ToolNo))
                {
                    toolModifyNos.Add(tool.ToolNo, tool.ModifyToolNo);
                    toolNames.Add(tool.ToolNo, tool.ToolName);
                }
            }

            for (int i = 0; i < curCount; i++)
            {
                uint toolNO = this.taskInfo.ToolsInfo[i].ToolNo;
                ToolEntity tool = this.Tools[i];
                tool.IsCheck = false;
                tool.ToolNo = toolNO;
                // A tool number seen before keeps its earlier modified number: tool 3 changed to 7
                // before the analysis stays 7, while a new tool 9 starts at 9.
                tool.ModifyToolNo = toolModifyNos.ContainsKey(toolNO) ? toolModifyNos[toolNO] : toolNO;
                tool.OriginBeginLineNo = (int)this.taskInfo.ToolsInfo[i].BeginLineNo;
                tool.OriginEndLineNo = (int)this.taskInfo.ToolsInfo[i].EndLineNo;
                tool.BeginLineNo = (taskInfo.FileType == "eng") ? tool.OriginBeginLineNo + 2 : tool.OriginBeginLineNo;
                tool.EndLineNo = tool.OriginEndLineNo;
                tool.IsCheck = false;

                // The name comes from the first matching entry of the analysis name list unless a
                // name was already held for that number; with no match, the entity keeps whatever
                // name it had.
                foreach (ToolName item in this.taskInfo.ToolsName)
                {
                    if (item.ToolNo == toolNO)
                    {
                        tool.ToolName = toolNames.ContainsKey(toolNO) ? toolNames[toolNO] : item.TName;
                        break;
                    }

                }
            }
            // Marking analysis as done makes later analyses of the same load skip the rebuild
            // until a new file clears the flag.
            this.HasAnalysisTools = true;
            this.RaisePropertyChanged("Tools");
        }

        /// <summary>
        /// 当文件分析后会调用此方法
        /// </summary>
        private void OnAnalysised(object sender, EventArgs e)
        {
            this.LoadTools();
            // Save is set after the list is rebuilt, as Reset does after clearing.
            this.Save = true;
        }
    }
}
