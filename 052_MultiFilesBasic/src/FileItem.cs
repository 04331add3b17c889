/*
 * Models one entry of a multi-file machining list: file and image paths, material attributes,
 * placement, work coordinate system, cycle counters and processing state. Each is exposed as a
 * property that raises PropertyChanged when set, and many of the setters also write a log line.
 * Processing state is held twice, as the StateType in CurState and as localized text in
 * CurrentState, and each setter updates the other so the two stay matched for the Wait, Completed,
 * NoProcess and Abnormal states. IsEnable, IsWaiting and Position drive other properties through
 * their setters, so setting one can raise notifications for several. LabelFileItem adds label and
 * front/back cutting files with display names derived from their paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace MultiFilesBasic
{
    /// <summary>
    /// Serializable, but the NonSerialized attribute on the PropertyChanged field keeps its
    /// subscribers out of the serialized data, so handlers must attach again after deserialization.
    /// </summary>
    [Serializable]
    public class FileItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Every string field starts empty. The setters for the cutting, bitmap, image, colour,
        /// thickness and plate-type values turn null into empty, so those getters never return
        /// null. Path, Name and Type store whatever they are given, including null.
        /// </summary>
        private string path = string.Empty, sourcePath = string.Empty, name = string.Empty, cuttingFilePath = string.Empty
            , fCuttingFilePath = string.Empty, bmpFilePath = string.Empty, largeImagePath = string.Empty, smallImagePath = string.Empty
            , color = string.Empty, thickness = string.Empty, plateType = string.Empty, type = string.Empty;
        private int index;
        private Placement position = Placement.None;
        /// <summary>
        /// The default coordinate name is assigned to the field directly, not through the
        /// WorkCoordinateDesc setter, so WorkCoor keeps its own default until that setter runs.
        /// </summary>
        private string workCoordinateDesc = Coordinate.G54.ToString();
        /// <summary>
        /// Initial text comes from the same localization key that the CurrentState setter compares
        /// against to recognise Wait, so a new item reads as waiting in both CurrentState and
        /// CurState.
        /// </summary>
        private string currentState = Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.WaitProcess", "等待加工");//当前状态
        private StateType curState = StateType.Wait;//当前状态，枚举类型
        private string curMachine = "";//当前加工机器
        private int cycleTimes = 1;//循环次数
        private int processedTimes = 0;//已完成次数
        private int cycleIntervalTime = 5;//循环间隔时间
        private int areaNumber = 1; //工位号，当次景是长版时为2
        private bool isEnable = true;//是否使能

        /// <summary>
        /// Looks up a public property by its exact, case-sensitive name through reflection and
        /// returns its value as text. An unknown name or a null value yields "", so item["Index"]
        /// on an item with Index 3 returns "3" and item["Nope"] returns "".
        /// </summary>
        public string this[string key]
        {
            get
            {
                var value = this.GetType()?.GetProperty(key)?.GetValue(this, null);
                if (value != null) return value.ToString();
                return "";
            }
        }
        /// <summary>
        /// 排位次序
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                // Index is the only setter that also calls the parameterless
                // NotifyPropertyChanged, which raises the static ItemChanged event. A reorder
                // therefore reaches listeners watching all items, not just this one.
                this.index = value;
                this.NotifyPropertyChanged("Index");
                this.NotifyPropertyChanged();
            }
        }
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
                this.NotifyPropertyChanged("Path");
            }
        }
        public string SourcePath
        {
            get
            {
                // A blank or whitespace source path falls back to Path and is stored without
                // notification. From then on it no longer follows Path: reading it once with Path
                // "a.mpf" fixes SourcePath at "a.mpf", and a later Path "b.mpf" leaves it
                // unchanged.
                if (string.IsNullOrWhiteSpace(this.sourcePath))
                {
                    this.sourcePath = this.Path;
                }
                return this.sourcePath;
            }
            set
            {
                this.sourcePath = value;
                this.NotifyPropertyChanged("SourcePath");
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.NotifyPropertyChanged("Name");
            }
        }

        public string CuttingFilePath
        {
            get
            {
                return this.cuttingFilePath;
            }
            set
            {
                // Null is stored as an empty string, so this getter never returns null; the image,
                // colour, thickness and plate-type setters below repeat the same rule.
                if (value == null)
                {
                    this.cuttingFilePath = "";
                }
                else
                {
                    this.cuttingFilePath = value;
                }
                this.NotifyPropertyChanged("CuttingFilePath");
            }
        }
        public string FCuttingFilePath
        {
            get
            {
                return this.fCuttingFilePath;
            }
            set
            {
                if (value == null)
                {
                    this.fCuttingFilePath = "";
                }
                else
                {
                    this.fCuttingFilePath = value;
                }
                this.NotifyPropertyChanged("FCuttingFilePath");
            }
        }
        public string BmpFilePath
        {
            get
            {
                return this.bmpFilePath;
            }
            set
            {
                if (value == null)
                {
                    this.bmpFilePath = "";
                }
                else
                {
                    this.bmpFilePath = value;
                }
                this.NotifyPropertyChanged("BmpFilePath");
            }
        }
        public string LargeImagePath
        {
            get
            {
                return this.largeImagePath;
            }
            set
            {
                if (value == null)
                {
                    this.largeImagePath = "";
                }
                else
                {
                    this.largeImagePath = value;
                }
                this.NotifyPropertyChanged("LargeImagePath");
            }
        }
        public string SmallImagePath
        {
            get
            {
                return this.smallImagePath;
            }
            set
            {
                if (value == null)
                {
                    this.smallImagePath = "";
                }
                else
                {
                    this.smallImagePath = value;
                }
                this.NotifyPropertyChanged("SmallImagePath");
            }
        }
        public string Color
        {
            get
            {
                return this.color;
            }
            set
            {
                if (value == null)
                {
                    this.color = "";
                }
                else
                {
                    this.color = value;
                }
                this.NotifyPropertyChanged("Color");
            }
        }
        public string Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                if (value == null)
                {
                    this.thickness = "";
                }
                else
                {
                    this.thickness = value;
                }
                this.NotifyPropertyChanged("Thickness");
            }
        }
        public string PlateType
        {
            get
            {
                return this.plateType;
            }
            set
            {
                // Logging is skipped while Index is 0, and the logged index is Index - 1, so an
                // item with Index 1 is reported as index=0. CycleTimes, ProcessedTimes,
                // CycleIntervalTime, AreaNumber and CurrentState follow the same rule.
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,板材类型,PlateType,value={value},oldValue={this.plateType},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                if (value == null)
                {
                    this.plateType = "";
                }
                else
                {
                    this.plateType = value;
                }
                this.NotifyPropertyChanged("PlateType");
            }
        }

        /// <summary>
        /// 属性：工作台编号
        /// </summary>
        public static Func<FileItem, int> GetPlateIndexFunc { get; set; }
        /// <summary>
        /// 属性：工作台编号
        /// </summary>
        public int PlateIndex
        {
            get
            {
                // The workstation number comes from a static delegate shared by every FileItem.
                // Until something assigns GetPlateIndexFunc the result is -1, and no notification
                // is raised when the delegate's answer changes.
                return GetPlateIndexFunc != null ? GetPlateIndexFunc(this) : -1;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.NotifyPropertyChanged("Type");
            }
        }

        /// <summary>
        /// 获取或设置当前工作台的坐标系.
        /// </summary>
        public Coordinate WorkCoor { get; set; }

        /// <summary>
        /// 板材类型(原料)
        /// </summary>
        public string BaseMaterial { get; set; }

        /// <summary>
        /// Length and Width, like WorkCoor and BaseMaterial, are plain auto-properties that raise
        /// no PropertyChanged, so listeners are not told when they change.
        /// </summary>
        public string Length { get; set; }
        public string Width { get; set; }

        public Placement Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
                // Placements M, M1, R and R1 set AreaNumber to 2, and every other placement,
                // including None, sets it to 1. AreaNumber's own log and notification fire before
                // Position's notification.
                if (this.position == Placement.M || this.position == Placement.M1 || this.position == Placement.R || this.position == Placement.R1)
                {
                    this.AreaNumber = 2; //当次景需要长版时为2
                }
                else
                {
                    this.AreaNumber = 1; //当次景长版选项选择单版时为1
                }
                this.NotifyPropertyChanged("Position");
            }
        }
        /// <summary>
        /// Returns the enum name of Position and has no notification of its own; only Position's
        /// change is announced.
        /// </summary>
        public string PositionStr { get { return this.Position.ToString(); } }

        public string WorkCoordinateDesc
        {
            get
            {
                return this.workCoordinateDesc;
            }
            set
            {
                this.workCoordinateDesc = value;
                // Only an exact, case-sensitive enum name such as "G54" updates WorkCoor. Any
                // other text is still stored and notified, but WorkCoor keeps its previous value.
                if (Enum.GetNames(typeof(Coordinate)).Contains(this.workCoordinateDesc))
                {
                    this.WorkCoor = (Coordinate)Enum.Parse(typeof(Coordinate), this.workCoordinateDesc);
                }
                NotifyPropertyChanged("WorkCoordinateDesc");
            }
        }

        [Obsolete("由CurState替换")]
        public string CurrentState
        {
            get
            {
                return this.currentState;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,加工状态,CurrentState,value={value},oldValue={this.currentState},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                // The text is escaped by UnicodeToAnsi_ESC and decoded back by AnsiToUnicode_ESC
                // before it is stored. The round trip returns the same text unless that text
                // contains the ESC character, which the decoder reads as an escape. A null value
                // makes the encoding step throw before anything is stored.
                this.currentState = AnsiToUnicode_ESC(UnicodeToAnsi_ESC(value));
                NotifyPropertyChanged("CurrentState");

                // The stored text is compared with the localized strings for the four states it
                // can express. A match writes curState directly, bypassing the CurState setter so
                // the two setters do not call each other again. Unmatched text changes neither
                // curState nor raises a CurState notification.
                if (this.currentState == Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.WaitProcess", "等待加工"))
                {
                    this.curState = StateType.Wait;
                    return;
                }
                else if (this.currentState == Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Completed", "完成加工"))
                {
                    this.curState = StateType.Completed;
                    return;
                }
                else if (this.currentState == Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.UnProcess", "不加工"))
                {
                    this.curState = StateType.NoProcess;
                    return;
                }
                else if (this.currentState == Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.AbnormalProcess", "异常终止"))
                {
                    this.curState = StateType.Abnormal;
                }
            }
        }

        public StateType CurState
        {
            get
            {
                return this.curState;
            }
            set
            {
                // Unlike most setters here, this one logs even when Index is 0, in which case the
                // entry shows index=-1.
                Obledex.Phoenix.LogService.Log.Inner($"多任务,加工状态,CurState,value={value},oldValue={this.curState},index={this.Index - 1},SourcePath={this.SourcePath}");
                this.curState = value;
                NotifyPropertyChanged("CurState");

                // Only Completed, NoProcess, Wait and Abnormal have matching text, so only these
                // update CurrentState, whose setter maps the text back to the same value. Any
                // other state, such as Processing, leaves the previous CurrentState text in place.
                if (value == StateType.Completed)
                {
                    this.CurrentState = Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Completed", "完成加工");
                    return;
                }
                else if (value == StateType.NoProcess)
                {
                    this.CurrentState = Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.UnProcess", "不加工");
                    return;
                }
                else if (value == StateType.Wait)
                {
                    this.CurrentState = Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.WaitProcess", "等待加工");
                    return;
                }
                else if (value == StateType.Abnormal)
                {
                    this.CurrentState = Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.AbnormalProcess", "异常终止");
                    return;
                }
            }
        }
        /// <summary>
        /// Enum name of curState; no notification is raised for it when CurState changes.
        /// </summary>
        public string CurStateStr { get { return this.curState.ToString(); } }

        public string CurMachine
        {
            get
            {
                return this.curMachine;
            }
            set
            {
                // Logged on every assignment regardless of Index, so an item with Index 0 shows
                // index=-1.
                Obledex.Phoenix.LogService.Log.Inner($"多任务,加工机器,CurMachine,value={value},oldValue={this.curMachine},index={this.Index - 1},SourcePath={this.SourcePath}");
                this.curMachine = value;
                NotifyPropertyChanged("CurMachine");
            }
        }
        /// <summary>
        /// No lower bound is enforced. With CycleTimes 0 and ProcessedTimes 0, enabling the item
        /// yields Completed because 0 &gt;= 0.
        /// </summary>
        public int CycleTimes
        {
            get
            {
                return this.cycleTimes;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,循环次数,CycleTimes,value={value},oldValue={this.cycleTimes},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                this.cycleTimes = value;
                NotifyPropertyChanged("CycleTimes");
            }
        }

        /// <summary>
        /// Virtual, so derived types may replace it. Nothing here ties it to CycleTimes; only the
        /// IsEnable setter compares the two.
        /// </summary>
        public virtual int ProcessedTimes
        {
            get
            {
                return this.processedTimes;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,已完成次数,ProcessedTimes,value={value},oldValue={this.processedTimes},CycleTimes={this.CycleTimes},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                this.processedTimes = value;
                NotifyPropertyChanged("ProcessedTimes");
            }
        }
        public int CycleIntervalTime
        {
            get
            {
                return this.cycleIntervalTime;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,循环间隔,CycleIntervalTime,value={value},oldValue={this.cycleIntervalTime},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                this.cycleIntervalTime = value;
                this.NotifyPropertyChanged("CycleIntervalTime");
            }
        }

        /// <summary>
        /// The Position setter also assigns this, so a value set here is overwritten by the next
        /// Position assignment.
        /// </summary>
        public int AreaNumber
        {
            get
            {
                return this.areaNumber;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,工位号,AreaNumber,value={value},oldValue={this.areaNumber},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                this.areaNumber = value;
                this.NotifyPropertyChanged("AreaNumber");
            }
        }

        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                this.isEnable = value;
                // Enabling re-derives the state from the counters: CycleTimes 3 with
                // ProcessedTimes 3 gives Completed, and with ProcessedTimes 2 gives Wait.
                // Disabling always gives NoProcess. Either way any earlier state such as
                // Processing is overwritten, and the CurState and CurrentState notifications fire
                // before IsEnable's own.
                if (isEnable)
                {
                    if (this.ProcessedTimes >= this.CycleTimes)
                    {
                        this.CurState = StateType.Completed;
                    }
                    else
                    {
                        this.CurState = StateType.Wait;
                    }
                }
                else
                {
                    this.CurState = StateType.NoProcess;
                }
                NotifyPropertyChanged("IsEnable");
            }
        }
        /// <summary>
        /// Plain auto-properties defaulting to true; they raise no notification.
        /// </summary>
        public bool IslEnable1 { get; set; } = true;
        public bool IslEnable2 { get; set; } = true;
        public bool IslEnable3 { get; set; } = true;
        public bool IslEnable4 { get; set; } = true;
        public bool IsWaiting
        {
            get
            {
                return this.CurState == StateType.Wait;
            }
            set
            {
                // Only true has an effect; assigning false leaves the state as it was, so
                // IsWaiting can still read true afterwards.
                if (value)
                {
                    this.CurState = StateType.Wait;
                }
            }
        }
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            // Raised only when at least one handler is attached; the argument carries the property
            // name each setter passes as a literal.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }

        }
        private string stateString = "";
        /// <summary>
        /// Holds raw state text and translates it on every read. An empty or null stored value
        /// reads as "" without a lookup, and assigning it raises no notification.
        /// </summary>
        public string StateString { 
            get 
            { 
                if(String.IsNullOrEmpty(this.stateString))
                { return ""; }
                return this.GetStateString(this.stateString); 
            }
            set
            {
                this.stateString = value;
            }
        }
        private string GetStateString(string state)
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric text. "Processing"
            // gives the localized processing text, while an unparseable value such as "Foo" is
            // logged as a warning and returned unchanged.
            StateType mstr = StateType.Wait;
            // 和机台的enum有关，需要注意将其修改为符合现场的enum
            if (!Enum.TryParse(state, out mstr))
            {
                Obledex.Phoenix.LogService.Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.GetInvalidState", "GetStateString()获取了无效状态：") + state.ToString());
                return state.ToString();
            }

            switch (mstr)
            {
                case StateType.Wait:
                    // Wait and Abnormal use the keys WaitMachine and Abnormal here, not the
                    // WaitProcess and AbnormalProcess keys CurrentState uses, so StateString and
                    // CurrentState can show different text for the same state.
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.WaitMachine", "等待加工");
                case StateType.UnloadMCompleted:    // 下料完成
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.UnloadMCompleted", "下料完成");
                case StateType.Processing:          // 加工中
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Processing", "加工中");
                case StateType.PauseProcess:        // 暂停加工
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PauseProcess", "暂停加工");
                case StateType.NoProcess:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NoProcess", "不加工");
                case StateType.LoadMCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LoadMCompleted", "上料完成");
                case StateType.Completed:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Completed", "完成加工");
                case StateType.Abnormal: // 异常加工
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Abnormal", "异常终止");
                case StateType.BackProcessing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.BackProcessing", "反面加工中");
                case StateType.BackAbnormal:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.BackAbnormal", "反面异常");
                case StateType.BackCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.BackCompleted", "反面完成");
                case StateType.LabelProcessing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LabelProcessing", "贴标加工中");
                case StateType.LabelAbnormal:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LabelAbnormal", "贴标异常");
                case StateType.LabelCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LabelCompleted", "贴标完成");
                case StateType.FrontProcessing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FrontProcessing", "正面加工中");
                case StateType.FrontAbnormal:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FrontAbnormal", "正面异常");
                case StateType.FrontCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.FrontCompleted", "正面完成");
                case StateType.LoadProcessing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LoadProcessing", "上料中");
                case StateType.UnloadProcessing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.UnloadProcessing", "下料中");
                case StateType.Cut1TransferCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1TransferCompleted", "开料1传送完成");
                case StateType.Cut2TransferCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2TransferCompleted", "开料2传送完成");
                case StateType.Cut1LoadCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1LoadCompleted", "开料1上料完成");
                case StateType.Cut2LoadCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2LoadCompleted", "开料2上料完成");
                case StateType.Cut1ProcessCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1ProcessCompleted", "开料1加工完成");
                case StateType.Cut2ProcessCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2ProcessCompleted", "开料2加工完成");
                case StateType.Cut1UnloadCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1UnloadCompleted", "开料1下料完成");
                case StateType.Cut2UnloadCompleted:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2UnloadCompleted", "开料2下料完成");
                case StateType.Cut1Loading:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1Loading", "开料1上料中");
                case StateType.Cut2Loading:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2Loading", "开料2上料中");
                case StateType.Cut1Processing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1Processing", "开料1加工中");
                case StateType.Cut2Processing:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2Processing", "开料2加工中");
                case StateType.Cut1ProcessError:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut1ProcessError", "开料1加工异常");
                case StateType.Cut2ProcessError:
                    return Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.Cut2ProcessError", "开料2加工异常");
                default:
                    // States without a case, and numeric text that parses but matches no named
                    // value, fall back to the raw text.
                    return state.ToString();
            }
        }
        /// <summary> 
        /// 将Ansi字符串转换为Unicode字符串 
        /// </summary> 
        /// <example>&a;b，“&”会被认为是编码标识，需要用UnicodeToAnsi_ESC先转换才能正常显示，\&会特别处理成&才能正常显示</example> 
        /// <param name="s">Unicode字符串</param> 
        /// <returns>返回Unicode字符串</returns> 
        private static string AnsiToUnicode_ESC(string s)
        {
            //似乎文件本体使用的编码是UTF-8,需要先转换为ANSI，<2019-03-05>
            byte[] ansiArr = System.Text.Encoding.Default.GetBytes(s);
            // Reverses UnicodeToAnsi_ESC. The text is turned into default-code-page bytes and
            // re-encoded as UTF-8. Each ESC byte (27) and the three characters after it are then
            // replaced by the single byte those decimal digits spell, and the rebuilt UTF-8 is
            // decoded. For example, ESC "228" ESC "184" ESC "173" becomes the bytes 228, 184, 173,
            // the UTF-8 form of 中.
            byte[] utf8 = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, ansiArr);

            var arr = new System.Collections.Generic.List<byte>();
            int len = utf8.Length;
            for (int i = 0; i < len; i++)
            {
                //处理ASCII码小于255，否则会丢失数据
                if (utf8[i] == 27)
                {
                    // Exactly three digits are read because the encoder only escapes bytes 128 to
                    // 255, which always print as three decimal digits. An ESC followed by fewer
                    // than three characters, or by non-digits, makes GetString or int.Parse throw.
                    arr.Add((byte)(int.Parse(System.Text.Encoding.Default.GetString(utf8, i + 1, 3))));
                    // Skips the three digits so the loop's own increment lands on the byte after
                    // them.
                    i += 3;
                }
                else
                {
                    arr.Add(utf8[i]);
                }
            }

            // Turns the rebuilt UTF-8 bytes into UTF-16 so Encoding.Unicode can decode them into
            // the returned string.
            byte[] uni = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, arr.ToArray());

            return System.Text.Encoding.Unicode.GetString(uni);
        }
        [field: NonSerialized]
        public static event EventHandler ItemChanged;
        /// <summary>
        /// Raises the static ItemChanged event with this item as sender. Because the event is
        /// static, one handler hears changes from every FileItem and derived instance.
        /// </summary>
        protected void NotifyPropertyChanged()
        {
            if (FileItem.ItemChanged != null)
            {
                FileItem.ItemChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Escapes text into pure ASCII: each UTF-8 byte from 128 to 255 is written as ESC (27)
        /// followed by its three decimal digits, and smaller bytes pass through. "a中" thus becomes
        /// "a", ESC, "228", ESC, "184", ESC, "173". Since only ASCII bytes remain, the final
        /// conversion to the default code page leaves them unchanged.
        /// </summary>
        private static string UnicodeToAnsi_ESC(string s)
        {
            byte[] ba0 = System.Text.Encoding.Unicode.GetBytes(s);
            //Encoding.Unicode->Encoding.UTF8，解决读写文件打开为unknown type的问题，20190512
            byte[] unAnsi = System.Text.Encoding.UTF8.GetBytes(s);
            var arr = new System.Collections.Generic.List<byte>();
            foreach (var item in unAnsi)
            {
                if (item >= 128)
                {
                    arr.Add(27);
                    // The byte's ToString gives its decimal digits, e.g. 228 gives "228", and
                    // those digits are added as ASCII bytes.
                    arr.AddRange(System.Text.Encoding.Default.GetBytes(item.ToString()));     //取ASCII码值
                }
                else
                {
                    arr.Add(item);
                }
            }
            byte[] nativeAnsi = arr.ToArray();

            byte[] nativeAnsi2 = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, nativeAnsi);
            return System.Text.Encoding.Default.GetString(nativeAnsi2);
        }
    }
    /// <summary>
    /// Adds a label file and separate front and back cutting files to FileItem. Each has a path
    /// property that notifies, a name taken from the path with Path.GetFileName, and a UI text that
    /// inserts that name into a localized template.
    /// </summary>
    [Serializable]
    public class LabelFileItem : FileItem
    {
        //文件名部分：必须使用Label(贴标标签)和Cut(开料标签)，
        //线对线通信的时候 必须包含这两个标签
        //<开始><主轴>_Label_<文件名>.mpf>
        //<开始><主轴>_Cut_<文件名>.mpf>

        public string LabelName
        {
            get
            {
                // Derived on each read with no notification of its own, so changing LabelPath
                // announces only LabelPath. An empty path gives an empty name, and C:\jobs\a.mpf
                // gives a.mpf.
                return System.IO.Path.GetFileName(this.LabelPath);
            }
        }
        private string labelPath = string.Empty;
        public string LabelPath
        {
            get
            {
                return this.labelPath;
            }
            set
            {
                this.labelPath = value;
                this.NotifyPropertyChanged("LabelPath");
            }
        }
        //Cut 新增的负面的加工文件名
        public string NegativeCutName
        {
            get
            {
                return System.IO.Path.GetFileName(this.NegativeCutPath);
            }
        }
        private string negativeCutPath = string.Empty;

        public string NegativeCutPath
        {
            get
            {
                return this.negativeCutPath;
            }
            set
            {
                this.negativeCutPath = value;
                this.NotifyPropertyChanged("NegativeCutPath");
            }
        }
        public string PositiveCutName
        {
            get
            {
                return System.IO.Path.GetFileName(this.PositiveCutPath);
            }
        }
        //Cut 新增的正面的加工文件名
        private string positiveCutPath = string.Empty;

        public string PositiveCutPath
        {
            get
            {
                return this.positiveCutPath;
            }
            set
            {
                this.positiveCutPath = value;
                this.NotifyPropertyChanged("PositiveCutPath");
            }
        }
        public string LabelUIShowName
        {
            get
            {
                // The file name fills {0} of the localized template; with no label path set, the
                // name part is empty.
                return string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.LabelUIShowName", "贴标文件：{0}"), this.LabelName);
            }
        }
        public string PositiveCutUIShowName
        {
            get
            {
                return string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.PositiveCutUIShowName", "正面开料文件：{0}"), this.PositiveCutName);
            }
        }
        public string NegativeCutUIShowName
        {
            get
            {
                return string.Format(Obledex.Phoenix.Localization.Localizer.LS("MultiFilesTask.NegativeCutUIShowName", "反面开料文件：{0}"), this.NegativeCutName);
            }
        }
    }
}
