/*
 * Keeps per-channel tool-life records for a machine controller: it builds the tool list from
 * controller variables, applies saved settings, raises and clears per-tool life alarms, and
 * persists everything to XML. ToolLifeCreateViewModel hands out one ToolLifeManagementViewModel
 * per channel index. The view model is driven mostly through write-only properties that act as
 * commands (InitData, SaveDataToFile, ClearMsgIn, the Set... setters), and through getters such as
 * GetCurrentUseTi, GetWarnTool and GetErrTool. Saving always writes a "_Temp" file, and the next
 * ReadInitFile promotes it to the main file, so calls must go through InitData or InitFile before
 * saved edits reach the live list. Two IValueConverter classes turn ManageType values into an int
 * or a localized label for WPF bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.ParseEngine;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace ToolLifeManagement
{
    /// <summary>
    /// 刀具寿命管理ViewModelCreate
    /// </summary>
    public class ToolLifeCreateViewModel
    {
        /// <summary>
        /// 获取刀具寿命管理实例
        /// </summary>
        /// <returns></returns>
        public static ToolLifeManagementViewModel GetInstance(int chIndex)
        {
            // Creates the view model lazily on the first request for a channel, so later calls
            // with the same index get the same object and share its tool list and alarm state.
            if (!instanceDic.ContainsKey(chIndex))
            {
                instanceDic.Add(chIndex, new ToolLifeManagementViewModel(chIndex));
            }
            return instanceDic[chIndex];
        }

        /// <summary>
        /// 获取刀具寿命管理实例
        /// </summary>
        /// <returns></returns>
        public static ToolLifeStatistics GetToolLifeStatistics(int chIndex)
        {
            // Separate per-channel cache that follows the same create-on-first-request rule as
            // GetInstance; the two caches are filled independently of each other.
            if (!toolLifeStatisticsDic.ContainsKey(chIndex))
            {
                toolLifeStatisticsDic.Add(chIndex, new ToolLifeStatistics(chIndex));
            }
            return toolLifeStatisticsDic[chIndex];
        }
        /// <summary>
        /// Keyed by channel index; entries are never removed, so each instance lives as long as the
        /// process.
        /// </summary>
        static Dictionary<int, ToolLifeManagementViewModel> instanceDic = new Dictionary<int, ToolLifeManagementViewModel>();
        static Dictionary<int, ToolLifeStatistics> toolLifeStatisticsDic = new Dictionary<int, ToolLifeStatistics>();
    }
    /// <summary>
    /// 刀具寿命管理ViewModel
    /// </summary>
    public class ToolLifeManagementViewModel
    {
        /// <summary>
        /// Only defaults: the channel constructor replaces both with prefixes that carry the
        /// channel suffix, and those prefixes make up the alarm keys passed to Log.StateIn and
        /// Log.StateOut.
        /// </summary>
        string MSG_WarnBefore = "ToolLifeManagementWarn";
        string MSG_ErrorBefore = "ToolLifeManagementError";

        /// <summary>
        /// 刀具实体集合
        /// </summary>
        public ObservableCollection<ToolModel> Tools { get; set; } = new ObservableCollection<ToolModel>();

        /// <summary>
        /// 当前选择集合
        /// </summary>
        [XmlIgnore]
        public List<int> CurrentSelects { get; set; } = new List<int>();

        /// <summary>
        /// 保存文件绝对路径
        /// </summary>
        [XmlIgnore]
        public string SaveFilePath { get; set; } = SaveDir + "\\ToolLiftParams_Ch0.xml";

        /// <summary>
        /// Directory of the tool-life files: the setting TOOLLIFE_DIR (environment), else the controller's machine directory.
        /// </summary>
        static readonly string SaveDir = Environment.GetEnvironmentVariable("TOOLLIFE_DIR") ?? "D:\\Obledex\\NcStudio\\ActiveConfig\\Machine";

        #region 外部绑定文件路径
        #region NCStudio
        /// <summary>
        /// 主轴启动指令关联g变量路径
        /// </summary>
        public string SpindleOn { get; set; } = "Phoenix.G.Spindle.On";

        /// <summary>
        /// 钻头起始刀号关联g变量路径
        /// </summary>
        public string DrillStartToolNum { get; set; } = "Phoenix.G.Drill.StartToolNo";

        /// <summary>
        /// 钻头个数
        /// </summary>
        public int DrillCountNum { get; set; } = 9;

        /// <summary>
        /// 钻头启动指令关联g变量路径
        /// 
        /// </summary>
        public string DrillOn { get; set; } = "Phoenix.G.Drill[{0}].Port";

        /// <summary>
        /// 锯片启动指令关联g变量路径
        /// </summary>
        public string SawOn { get; set; } = "Phoenix.G.Saw.On";

        /// <summary>
        /// 锯片刀号
        /// </summary>
        public string SawNum { get; set; } = "31,32";

        /// <summary>
        /// 刀库大小变量路径
        /// </summary>
        public string ToolMagazineSize { get; set; } = "Phoenix.G.ToolMagazine.Size";
        #endregion

        #region Syslics
        /// <summary>
        /// 当前刀号关联g变量路径
        /// </summary>
        public string CurrentToolNum { get; set; } = "Phoenix.G.Ch0.Tools.Index";

        /// <summary>
        /// 当前刀库大小关联g变量路径
        /// </summary>
        public string CurrentToolCount { get; set; } = "Phoenix.G.Ch0.Tools.Count";
        #endregion

        /// <summary>
        /// 刀库组数
        /// </summary>
        private int toolGroupCount = 1;
        /// <summary>
        /// 刀库组数
        /// </summary>
        [XmlIgnore]
        public int ToolGroupCount
        {
            get
            {
                return toolGroupCount;
            }
            set
            {
                // Storing the count also edits the hidden-column list, so setting this property
                // changes the grid layout as a side effect through the DontShowColumn setter.
                toolGroupCount = value;
                // With more than one group, every "1" character is removed from DontShowColumn so
                // the group column appears; with one group, "1," is appended only if it is not
                // already there, which keeps repeated sets from growing the string.
                if (ToolGroupCount > 1)
                {
                    DontShowColumn = DontShowColumn.Replace("1", "");
                }
                else
                {
                    if (DontShowColumn.IndexOf("1,") < 0)
                    {
                        DontShowColumn += "1,";
                    }
                }
            }
        }

        #region 刀库组变量
        /// <summary>
        /// 指定刀号路径
        /// </summary>
        private string toolGroupToolIndexGPath = "";
        /// <summary>
        /// 指定刀号路径
        /// </summary>
        [XmlIgnore]
        public string ToolGroupToolIndexGPath
        {
            get
            {
                return toolGroupToolIndexGPath;
            }
            set
            {
                toolGroupToolIndexGPath = value;
            }
        }

        /// <summary>
        /// 当前刀号路径
        /// </summary>

        private string toolGroupToolIndexActivedGPath = "";
        /// <summary>
        /// 当前刀号路径
        /// </summary>
        [XmlIgnore]
        public string ToolGroupToolIndexActivedGPath
        {
            get
            {
                return toolGroupToolIndexActivedGPath;
            }
            set
            {
                toolGroupToolIndexActivedGPath = value;
            }
        }

        /// <summary>
        /// 使能刀号路径
        /// </summary>
        private string toolGroupNumON = "";
        /// <summary>
        /// 使能刀号路径
        /// </summary>
        [XmlIgnore]
        public string ToolGroupNumON
        {
            get
            {
                return toolGroupNumON;
            }
            set
            {
                toolGroupNumON = value;
            }
        }

        /// <summary>
        /// 组起始刀号
        /// </summary>
        private string toolGroupStartToolNum = "";

        /// <summary>
        /// 组起始刀号
        /// </summary>
        [XmlIgnore]
        public string ToolGroupStartToolNum
        {
            get
            {
                return toolGroupStartToolNum;
            }
            set
            {
                toolGroupStartToolNum = value;
            }
        }

        /// <summary>
        /// 刀库组是否显示(通过变量获取)
        /// </summary>
        private bool toolGroupIsShow;

        /// <summary>
        /// 刀库组是否显示(通过变量获取)
        /// </summary>
        [XmlIgnore]
        public bool ToolGroupIsShow
        {
            get
            {
                return toolGroupIsShow;
            }
            set
            {
                toolGroupIsShow = value;
            }
        }
        #endregion

        /// <summary>
        /// 是否隐藏未使用的刀具
        /// </summary>
        public bool HideUnusedTool { get; set; }

        /// <summary>
        /// 不显示的列
        /// </summary>
        private string dontShowColumn = "1,2";

        /// <summary>
        /// 不显示的列
        /// </summary>
        [XmlIgnore]
        public string DontShowColumn
        {
            get
            {
                return dontShowColumn;
            }
            set
            {
                dontShowColumn = value;
                // Invoke runs the handler synchronously on the UI dispatcher, so a setter called
                // from another thread waits for the view to refresh; the bool result of the
                // handler is ignored.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (this.ColumnChangeToRefresh != null)
                    {
                        this.ColumnChangeToRefresh();
                    }
                }));
            }
        }

        /// <summary>
        /// 测试
        /// </summary>
        [XmlIgnore]
        public string NK300ShowYesNoPagePath { get; set; } = "";

        /// <summary>
        /// 菜单样式变化标识（8寸屏为3个菜单未8个菜单）
        /// </summary>
        private bool isNK300 = false;

        /// <summary>
        /// 菜单样式变化标识（8寸屏为3个菜单未8个菜单）
        /// </summary>
        [XmlIgnore]
        public bool IsNK300
        {
            get
            {
                return isNK300;
            }
            set
            {
                isNK300 = value;
                // Same dispatch pattern as DontShowColumn, raising StyleChangeToRefresh so the
                // view can switch its menu layout.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (this.StyleChangeToRefresh != null)
                    {
                        this.StyleChangeToRefresh();
                    }
                }));
            }
        }

        /// <summary>
        /// 列改变刷新
        /// </summary>
        public event Func<bool> ColumnChangeToRefresh;

        /// <summary>
        /// 菜单样式改变刷新
        /// </summary>
        public event Func<bool> StyleChangeToRefresh;
        #endregion

        #region 私有变量
        /// <summary>
        /// 已经提示警告信息
        /// </summary>
        Dictionary<int, bool> warniMessage = new Dictionary<int, bool>();

        /// <summary>
        /// 已经提示错误信息
        /// </summary>
        Dictionary<int, bool> errorMessage = new Dictionary<int, bool>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        internal ToolLifeManagementViewModel(int chIndex)
        {
            // Only this constructor sets the channel; GetInstance is the route that calls it.
            ChIndex = chIndex;

            // The message prefixes are per instance, so each channel keeps its own alarm keys.
            MSG_WarnBefore = string.Format("ToolLifeManagementWarn_Ch{0}", chIndex);
            MSG_ErrorBefore = string.Format("ToolLifeManagementError_Ch{0}", chIndex);
            // Example: channel 2 gives ToolLiftParams_Ch2.xml under SaveDir, and the temp file
            // used by ReadInitFile and SaveDataToFile becomes ToolLiftParams_Ch2_Temp.xml.
            SaveFilePath = string.Format(SaveDir + "\\ToolLiftParams_Ch{0}.xml", chIndex);
        }
        /// <summary>
        /// Lets XML loading build instances without a channel; such instances keep ChIndex 0 and
        /// the default prefixes and path, and this code reads only their settings and Tools.
        /// </summary>
        private ToolLifeManagementViewModel()
        {
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// 通道
        /// </summary>
        public int ChIndex { get; set; }
        /// <summary>
        /// 获取通道名，单通道返回空
        /// </summary>
        /// <returns></returns>
        string GetChnName()
        {
            // Returns an empty prefix on a single-channel machine; with more than one channel it
            // returns the localized machine label followed by ChIndex + 1 (ChIndex 0 gives
            // "...1"), plus a trailing space in en-US so the alarm text that follows is separated.
            string channelName = "";
            Channels _channels = Phoenix.GetObject("#Channels") as Channels;
            if (_channels.Count > 1)
            {
                channelName = Localizer.LS("UI.MachineName", "机械") + (ChIndex + 1).ToString();
                if (Localizer.Lang == "en-US")//国际化语言是英语的情况下，需要增加空格
                {
                    channelName += " ";
                }
            }
            return channelName;
        }

        /// <summary>
        /// 当前选择清除统计当量
        /// </summary>
        public bool ClearCurrentStatistical
        {
            set
            {
                // Does nothing with no selection or no tools; otherwise, when true, each selected
                // tool's counter is reset to 0 and its warning and max-life alarms are cleared.
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                if (value)
                {
                    foreach (ToolModel item in Tools)
                    {
                        if (CurrentSelects.Contains(item.ToolID))
                        {
                            item.StatisticalMethods = 0;
                            // Clearing through ClearToolNumMsgIn closes any active alarm for this
                            // tool, so a reset counter does not leave a stale alarm showing.
                            ClearToolNumMsgIn = item.ToolID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 全部清除统计量
        /// </summary>
        public bool ClearAllStatistical
        {
            set
            {
                if (Tools.Count < 1)
                {
                    return;
                }
                if (value)
                {
                    foreach (ToolModel item in Tools)
                    {
                        item.StatisticalMethods = 0;
                        // Same reset as the selected case but for every tool, including unmanaged
                        // ones whose counter is not used for alarms.
                        ClearToolNumMsgIn = item.ToolID;
                    }
                }
            }
        }
        /// <summary>
        /// 配置当前选择刀具统计量
        /// </summary>
        /// <value>统计值</value>
        public double SetCurrentSelectsStatistical
        {
            set
            {
                // The Set... setters below share this guard and loop: only tools whose ToolID is
                // in CurrentSelects change, and an empty selection or empty tool list makes the
                // call a no-op.
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        item.StatisticalMethods = value;

                    }
                }
            }
        }


        /// <summary>
        /// 配置当前选择刀具预警寿命
        /// </summary>
        /// <value>预警寿命值</value>
        public double SetCurrentSelectsWarningLife
        {
            set
            {
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        item.WarningLife = value;

                    }
                }
            }
        }

        /// <summary>
        /// 配置当前选择刀具最大寿命
        /// </summary>
        /// <value>最大寿命值</value>
        public double SetCurrentSelectsMaxLife
        {
            set
            {
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        item.MaxLife = value;

                    }
                }
            }
        }


        /// <summary>
        /// 设置当前选择刀具同类型标识码
        /// </summary>
        /// <value>同类刀具标识码</value>
        public int SetCurrentSelectsTIdentifying
        {
            set
            {
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        item.TIdentifying = value;
                    }
                }
            }
        }

        /// <summary>
        /// 设置当前选择刀具类型
        /// </summary>
        /// <value>刀具类型</value>
        public string SetCurrentSelectsToolType
        {
            set
            {
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        item.ToolType = value;
                    }
                }
            }
        }

        /// <summary>
        /// 设置当前选择刀具管理方式
        /// </summary>
        /// <value>管理方式</value>
        public int SetCurrentSelectsToolManageType
        {
            set
            {
                if (CurrentSelects.Count < 1 || Tools.Count < 1)
                {
                    return;
                }
                foreach (ToolModel item in Tools)
                {
                    if (CurrentSelects.Contains(item.ToolID))
                    {
                        // The int is cast straight to ManageType, so any integer is stored,
                        // including values not named in the enum.
                        item.ToolManageType = (ManageType)value;
                    }
                }
            }
        }


        /// <summary>
        /// 设置当前管理刀具的统计总量
        /// </summary>
        /// <value>统计值</value>
        public double SetAllStatistical
        {
            set
            {
                // The SetAll... setters have no guard; with an empty Tools collection the loop
                // just does nothing, and they change every tool whether selected or not.
                foreach (ToolModel item in Tools)
                {
                    item.StatisticalMethods = value;
                }
            }
        }

        /// <summary>
        /// 设置当前管理刀具预警寿命
        /// </summary>
        /// <value>预警寿命值</value>
        public double SetAllWarningLife
        {
            set
            {
                foreach (ToolModel item in Tools)
                {
                    item.WarningLife = value;
                }
            }
        }

        /// <summary>
        /// 设置当前管理刀具最大寿命
        /// </summary>
        /// <value>最大寿命值</value>
        public double SetAllMaxLife
        {
            set
            {
                foreach (ToolModel item in Tools)
                {
                    item.MaxLife = value;
                }
            }
        }

        /// <summary>
        /// 设置当前管理刀具类型
        /// </summary>
        /// <value>刀具类型</value>
        public string SetAllToolType
        {
            set
            {
                foreach (ToolModel item in Tools)
                {
                    item.ToolType = value;
                }
            }
        }

        /// <summary>
        /// 设置当前管理刀具管理方式
        /// </summary>
        /// <value>管理方式</value>
        public int SetAllToolManageType
        {
            set
            {
                foreach (ToolModel item in Tools)
                {
                    item.ToolManageType = (ManageType)value;
                }
            }
        }
        /// <summary>
        /// 需要使用的刀具的标识码（0为全部管理；其它为不同管理标识的刀具）
        /// </summary>
        public int SertCurrentTi { get; set; }

        /// <summary>
        /// 当前正在使用的刀具ID
        /// </summary>
        [XmlIgnore]
        public int GetCurrentUseTi
        {
            get
            {
                // An identifier of 0 means "manage all" and is returned as is, without looking at
                // any tool.
                int result = SertCurrentTi;
                if (result == 0)
                {
                    return result;
                }

                // Candidates are tools with the requested identifier that are still usable:
                // unmanaged, or with a counter below MaxLife. Order follows Tools, so ids[0] is
                // the lowest-position usable tool of that type.
                List<int> ids = Tools.Where(it => (it.ToolManageType == ManageType.None || it.StatisticalMethods < it.MaxLife) && it.TIdentifying == result).Select(it =>
                {
                    return it.ToolID;
                }).ToList();
                if (ids != null && ids.Count > 0)
                {
                    // When the switch object under ToolLifeStatistics +
                    // ".FirstProcessMainToolStandby" exists and is true, the first candidate is
                    // chosen no matter which tool is loaded.
                    object firstMainToolStandby;
                    //判断是否开启先用备用刀功能
                    if (Phoenix.TryGetObject(this.ToolLifeStatistics + ".FirstProcessMainToolStandby", out firstMainToolStandby) == true && (bool)firstMainToolStandby)
                    {
                        //先用备用优先刀具组第一把刀
                        result = ids[0];
                        return result;
                    }
                    object currentToolNum;
                    // Example: identifier 5 on tools 3 and 7, tool 3 at counter 100 with MaxLife
                    // 100 under a managed type, so ids = [7]; if tool 3 is loaded it is not a
                    // candidate and 7 is returned, and if 7 is loaded it is kept. If this lookup
                    // fails, the result stays equal to the identifier itself.
                    if (Phoenix.TryGetObject(CurrentToolNum, out currentToolNum))
                    {
                        int current = (int)currentToolNum;
                        //1.判断是否在范围不在范围内，标识码中取第一个 2.如果在范围内就判断是否需要寿命继续使用
                        if (!ids.Contains(current))
                        {
                            result = ids[0];
                        }
                        else
                        {
                            result = current;
                        }
                    }
                }
                else
                {
                    // No usable tool of this type remains, so 0 is returned.
                    result = 0;
                }
                return result;
            }
        }

        /// <summary>
        /// 刀具寿命数据存储
        /// </summary>
        public string ToolLifeStatistics { get; set; }

        /// <summary>
        /// 初始化标识（MyProperty）
        /// </summary>
        public int MyProperty { get; set; }

        /// <summary>
        /// 当前编辑刀具实体
        /// </summary>
        [XmlIgnore]
        public ToolModel CurrentCell { get; set; }

        /// <summary>
        /// check结果
        /// </summary>
        [XmlIgnore]
        public bool CuuentCellIsSuccess { get; set; }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public bool InitData
        {
            //NCStudio传过来的是true
            set
            {
                // Rebuilds Tools from scratch: stored tool data and port settings are read, the
                // tool count and port assignments come from controller variables, and saved life
                // data is reapplied at the end through InitFile. Any exception is logged and
                // leaves Tools partly built.
                if (value == false)
                {
                    return;
                }
                try
                {
                    if (Tools.Count > 0)
                    {
                        Tools.Clear();
                    }
                    // Stays empty unless a per-channel file exists under the directory named by
                    // Phoenix.G.Setting.TocsDir, in which case its tools feed the per-tool copy
                    // below.
                    ObservableCollection<ToolModel> tempTools = new ObservableCollection<ToolModel>();
                    ToolLifeManagementViewModel tempToolLifeManagementViewModel = null;
                    object tocsDir;
                    if (Phoenix.TryGetObject("Phoenix.G.Setting.TocsDir", out tocsDir) && tocsDir != null && File.Exists(Path.Combine(tocsDir.ToString(), string.Format("ToolLifeManagement\\ToolLiftParams_Ch{0}.xml", ChIndex))))
                    {
                        tempToolLifeManagementViewModel = XmlProvider.LoadFromXml(Path.Combine(tocsDir.ToString(), string.Format("ToolLifeManagement\\ToolLiftParams_Ch{0}.xml", ChIndex)), GetType()) as ToolLifeManagementViewModel;
                        tempTools = tempToolLifeManagementViewModel.Tools;
                    }

                    object tempViewModel;
                    // Port variable paths come from the file ReadInitFile loads first and fall
                    // back to the TocsDir file; a null CurrentToolNum or ToolMagazineSize in the
                    // source keeps the current value, while the other fields are copied as they
                    // are.
                    if (ReadInitFile(out tempViewModel))
                    {
                        if (tempViewModel is ToolLifeManagementViewModel)
                        {
                            ToolLifeManagementViewModel temp = tempViewModel as ToolLifeManagementViewModel;
                            SpindleOn = temp.SpindleOn;
                            DrillStartToolNum = temp.DrillStartToolNum;
                            DrillOn = temp.DrillOn;
                            DrillCountNum = temp.DrillCountNum;
                            SawNum = temp.SawNum;
                            SawOn = temp.SawOn;
                            CurrentToolNum = temp.CurrentToolNum == null ? CurrentToolNum : temp.CurrentToolNum;
                            ToolMagazineSize = temp.ToolMagazineSize == null ? ToolMagazineSize : temp.ToolMagazineSize;
                        }
                    }
                    else if (tempToolLifeManagementViewModel != null)
                    {
                        SpindleOn = tempToolLifeManagementViewModel.SpindleOn;
                        DrillStartToolNum = tempToolLifeManagementViewModel.DrillStartToolNum;
                        DrillOn = tempToolLifeManagementViewModel.DrillOn;
                        DrillCountNum = tempToolLifeManagementViewModel.DrillCountNum;
                        SawNum = tempToolLifeManagementViewModel.SawNum;
                        SawOn = tempToolLifeManagementViewModel.SawOn;
                        CurrentToolNum = tempToolLifeManagementViewModel.CurrentToolNum == null ? CurrentToolNum : tempToolLifeManagementViewModel.CurrentToolNum;
                        ToolMagazineSize = tempToolLifeManagementViewModel.ToolMagazineSize == null ? ToolMagazineSize : tempToolLifeManagementViewModel.ToolMagazineSize;
                    }


                    object toolManagerSizeObject;
                    // Tool building runs only when the tool-count variable resolves to an int;
                    // otherwise Tools stays empty and only InitFile runs.
                    if (Phoenix.TryGetObject(CurrentToolCount, out toolManagerSizeObject))
                    {
                        // The regex (\d*) yields each run of digits in SawNum, such as "31" and
                        // "32" for "31,32", plus empty matches that can never equal a tool number.
                        if (toolManagerSizeObject is int)
                        {
                            //获取锯片刀号
                            MatchCollection sawMatch = Regex.Matches(SawNum, @"(\d*)");
                            //判断是否开启锯片
                            bool isSaw = false;
                            // The saw is treated as present whenever its variable resolves to a
                            // non-null object, whatever its value.
                            object spindleOn;
                            if (Phoenix.TryGetObject(SawOn, out spindleOn) && spindleOn != null)
                            {
                                isSaw = true;
                            }
                            //获取钻头刀号
                            int drillStartTool = -1;
                            object startTOolNO;
                            // -1 marks "no drill block", which turns the drill range check off
                            // below.
                            if (Phoenix.TryGetObject(DrillStartToolNum, out startTOolNO) && startTOolNO is int)
                            {
                                drillStartTool = Convert.ToInt32(startTOolNO);
                            }
                            // tempToolCount sets how many ToolModels are built, while toolCount
                            // sets which of them get the magazine port. Example: count 40,
                            // magazine size 10, 2 groups shown gives toolCount 20, so tools 1 to
                            // 20 get group ports and 21 to 39 are built but get ports only from
                            // the drill or saw rules.
                            int tempToolCount = Convert.ToInt32(toolManagerSizeObject);//刀具数量
                            int toolCount = tempToolCount;//刀具数量
                            object tempSizeObject;
                            if (Phoenix.TryGetObject(ToolMagazineSize, out tempSizeObject) && tempSizeObject is int)
                            {
                                toolCount = Convert.ToInt32(tempSizeObject);
                            }

                            // In the grouped view the magazine size is per group, so the port
                            // range covers all groups.
                            if (ToolGroupIsShow && ToolGroupCount > 1)
                            {
                                toolCount = ToolGroupCount * toolCount;
                            }

                            #region 组起始刀号集合

                            List<int> toolGroupStartToolNumber = new List<int>();//组起始刀号集合

                            // Gathers each group's first tool number from ToolGroupStartToolNum
                            // formatted with the group index 0, 1, ...; the list is used only when
                            // the grouped view is off.
                            if (ToolGroupCount > 1 && ToolGroupStartToolNum != "")
                            {
                                for (int i = 0; i < ToolGroupCount; i++)
                                {
                                    // A group whose variable is missing or not an int gets
                                    // Int32.MaxValue, so no tool number can fall into it.
                                    int gStartToolNum = Int32.MaxValue;//G变量的值
                                    object gStartToolNumObj;

                                    if (Phoenix.TryGetObject(string.Format(ToolGroupStartToolNum, i), out gStartToolNumObj) && gStartToolNumObj is int)
                                    {
                                        gStartToolNum = (int)gStartToolNumObj;
                                    }

                                    toolGroupStartToolNumber.Add(gStartToolNum);
                                }
                            }
                            #endregion


                            // Tool numbers run from 1 to tempToolCount - 1; tool 0 is never built.
                            for (int i = 1; i < tempToolCount; i++)
                            {
                                #region 仿NC数据加载



                                bool toolIsDataContext = false;//是否统计
                                // Each tool starts with the channel and the current-tool variable
                                // path, which the group rules below may replace with a per-group
                                // path.
                                ToolModel tool = new ToolModel() { ChIndex = ChIndex, ToolID = i, ToolIndexGpath = CurrentToolNum };
                                //已存储数据
                                foreach (ToolModel item in tempTools)
                                {
                                    // Stored values from the TocsDir file are copied first, so the
                                    // port and switch assigned below win over the stored ones for
                                    // tools in range.
                                    if (tool.ToolID == item.ToolID)
                                    {
                                        tool.ToolManageType = item.ToolManageType;
                                        tool.ToolType = item.ToolType;
                                        tool.StatisticalMethods = item.StatisticalMethods;
                                        tool.WarningLife = item.WarningLife;
                                        tool.MaxLife = item.MaxLife;
                                        tool.ToolPort = item.ToolPort;
                                        tool.StatisticSwitch = item.StatisticSwitch;
                                        break;
                                    }
                                }

                                // Tools above toolCount keep their stored or default port unless
                                // the drill or saw rule matches them.
                                if (i <= toolCount)//小于刀具库大小
                                {
                                    //关联略刀库使能端口
                                    if (ToolGroupIsShow && ToolGroupCount > 1)
                                    {

                                        // Example with toolCount 20 and 2 groups (10 per group):
                                        // tool 13 gives 13 % 10 = 3 in group 13 / 10 + 1 = 2; tool
                                        // 10 gives 0, so it is shown as 10 in group 10 / 10 = 1.
                                        // Group variables are formatted with the zero-based group
                                        // index.
                                        tool.ToolIDShow = i % (toolCount / ToolGroupCount);
                                        tool.ToolGroup = tool.ToolIDShow == 0 ? i / (toolCount / ToolGroupCount) : i / (toolCount / ToolGroupCount) + 1;

                                        tool.ToolIDShow = tool.ToolIDShow == 0 ? toolCount / ToolGroupCount : tool.ToolIDShow;

                                        tool.ToolPort = string.Format(ToolGroupNumON, tool.ToolGroup - 1);


                                        tool.ToolIndexGpath = string.Format(ToolGroupToolIndexGPath, tool.ToolGroup - 1);
                                        tool.CurrentGroupActived = string.Format(ToolGroupToolIndexActivedGPath, tool.ToolGroup - 1);
                                    }
                                    else if (ToolGroupCount > 1 && ToolGroupStartToolNum != "")//按照起始刀号比较来判断
                                    {
                                        bool isSuccess = false;
                                        // Scans from the last group down, so a tool belongs to the
                                        // highest group whose start number is at or below it.
                                        // Example: starts [1, 11] put tool 13 in group 2 and tool
                                        // 5 in group 1.
                                        for (int j = toolGroupStartToolNumber.Count - 1; j >= 0; j--)
                                        {
                                            if (i >= toolGroupStartToolNumber[j])
                                            {
                                                tool.ToolGroup = j + 1;
                                                tool.ToolPort = string.Format(ToolGroupNumON, tool.ToolGroup - 1);
                                                tool.ToolIndexGpath = string.Format(ToolGroupToolIndexGPath, tool.ToolGroup - 1);
                                                tool.CurrentGroupActived = string.Format(ToolGroupToolIndexActivedGPath, tool.ToolGroup - 1);
                                                isSuccess = true;
                                                break;
                                            }
                                        }

                                        // A tool below every group start falls back to the spindle
                                        // port.
                                        if (!isSuccess)
                                        {
                                            tool.ToolPort = SpindleOn;
                                        }

                                    }
                                    else
                                    {
                                        tool.ToolPort = SpindleOn;//默认指定端口
                                    }
                                    // Every tool in magazine range is counted on both the tool
                                    // number and the port, and is marked as used for the
                                    // visibility test.
                                    tool.StatisticSwitch = StatisticSwitchType.ToolNumAndOnlyPort;
                                    toolIsDataContext = true;
                                }
                                // Example: drill start 21 with 9 drills covers tools 21 to 29, and
                                // tool 21 formats DrillOn with 1. This rule runs after the
                                // magazine rule, so it overrides the port there.
                                if (drillStartTool > -1)
                                {
                                    if (i >= drillStartTool && i < drillStartTool + DrillCountNum)
                                    {
                                        tool.ToolPort = string.Format(DrillOn, i - drillStartTool + 1);//单个钻头关联端口
                                        tool.StatisticSwitch = StatisticSwitchType.OnlyPort;
                                        toolIsDataContext = true;
                                    }
                                }
                                // Runs last, so a saw number overrides both the magazine and drill
                                // assignments.
                                if (isSaw)
                                {
                                    foreach (var item in sawMatch)
                                    {
                                        if (i.ToString() == item.ToString())
                                        {
                                            tool.ToolPort = SawOn;//锯片关联端口
                                            tool.StatisticSwitch = StatisticSwitchType.ToolNumAndOnlyPort;
                                            toolIsDataContext = true;
                                            break;
                                        }
                                    }
                                }
                                // In the grouped view with more than one group, only tools that
                                // got a port are listed; otherwise all tools are listed unless
                                // HideUnusedTool is set.
                                if (((!ToolGroupIsShow || ToolGroupCount <= 1) && HideUnusedTool == false) || toolIsDataContext == true)//隐藏未使用刀具，且刀具组功能未开启意味着当前版本允许隐藏未使用的刀具
                                {
                                    Tools.Add(tool);
                                }
                                #endregion

                            }
                        }
                    }
                    // Reapplies saved life data to the new list; by now ReadInitFile above has
                    // already promoted any temp file, so this second read uses the main file.
                    InitFile = true;
                }
                catch (Exception e)
                {
                    // Errors are only logged; the setter never throws to its caller.
                    Log.Error("ToolLifeManagement_InitData:" + e.Message);
                }
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public bool InitFile
        {
            set
            {
                // Matches saved tools to current ones by ToolID, so saved entries for tools not in
                // Tools are ignored and current tools without a saved entry keep their values.
                if (value == false)
                {
                    return;
                }
                object tempViewModel;
                if (ReadInitFile(out tempViewModel))
                {
                    if (tempViewModel is ToolLifeManagementViewModel)
                    {
                        // Unlike the TocsDir copy in InitData, this copies TIdentifying but leaves
                        // ToolPort and StatisticSwitch alone.
                        ObservableCollection<ToolModel> initTools = (tempViewModel as ToolLifeManagementViewModel).Tools;
                        foreach (ToolModel tool in Tools)
                        {
                            foreach (ToolModel initTool in initTools)
                            {
                                if (tool.ToolID == initTool.ToolID)
                                {
                                    tool.ToolManageType = initTool.ToolManageType;
                                    tool.ToolType = initTool.ToolType;
                                    tool.StatisticalMethods = initTool.StatisticalMethods;
                                    tool.WarningLife = initTool.WarningLife;
                                    tool.MaxLife = initTool.MaxLife;
                                    tool.TIdentifying = initTool.TIdentifying;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 读取XML文件
        /// </summary>
        /// <returns></returns>
        bool ReadInitFile(out object model)
        {
            // Prefers the temp file written by SaveDataToFile: if it loads, the main file is
            // replaced by it, so a save that never got promoted is not lost. If only the main file
            // loads, a leftover temp file is deleted. Returns false when neither loads.
            model = null;
            //临时文件存在先处理临时文件，避免一下关闭程序时临时文件没存储为正式文件
            string tempPath = SaveFilePath.Replace(".xml", "_Temp.xml");
            // The main file is deleted only after the temp file has deserialized, so a broken temp
            // file leaves the main file in place and falls through to reading it.
            if (readFile(tempPath, out model))
            {
                //将临时文件拷贝为正式文件
                if (File.Exists(SaveFilePath))
                {
                    File.Delete(SaveFilePath);
                }
                FileInfo file = new FileInfo(tempPath);
                file.MoveTo(SaveFilePath);
            }
            else if (readFile(SaveFilePath, out model))
            {
                // This temp file either does not exist or failed to load in the branch above, so
                // removing it stops the same failure on the next read.
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        bool readFile(string filePath, out object model)
        {
            // A missing file returns false without logging; a file that fails to load is logged
            // with its path and also returns false.
            model = null;
            if (File.Exists(filePath) == false)
            {
                return false;
            }
            try
            {
                // Deserializes as the runtime type of this object, so the result can be cast back
                // to ToolLifeManagementViewModel.
                model = XmlProvider.LoadFromXml(filePath, GetType());
            }
            catch (Exception e)
            {
                Log.Inner("ToolLifeManagement_readFile,Path:" + filePath + "; ErrorMessage:" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 内连过来的保存数据
        /// </summary>
        public bool SaveDataToFile
        {
            //NCStudio传过来的是true
            set
            {
                // Writes only the temp file; the main file is updated on the next ReadInitFile,
                // which InitData and InitFile both call.
                if (value == false)
                {
                    return;
                }
                SaveFile(SaveFilePath.Replace(".xml", "_Temp.xml"));
            }
        }

        /// <summary>
        /// 存储文件
        /// </summary>
        /// <param name="filePath">存储文件地址</param>
        void SaveFile(string filePath)
        {
            // Save errors are logged and swallowed, so a failed save leaves the previous files
            // unchanged and gives the caller no sign.
            try
            {
                //保存生成临时文件
                XmlProvider.SaveToXml(filePath, this, this.GetType());
            }
            catch (Exception e)
            {
                Log.Error("ToolLifeManagement_SaveFile:" + e.Message);
            }
        }
        /// <summary>
        /// 添加刀具号，达到刀具预警寿命（发出预警）
        /// </summary>
        public int AddWarnMsgIn
        {
            set
            {
                // In warniMessage, false means the alarm is active and true means it was cleared.
                // A tool whose alarm is still active is skipped, so repeated calls raise it only
                // once, while a cleared or unseen tool raises it again.
                if ((warniMessage.ContainsKey(value) && warniMessage[value] == false))
                {
                    return;
                }
                // The alarm key is the channel prefix plus the tool number, for example
                // "ToolLifeManagementWarn_Ch0" followed by 7, so ClearToolNumWarnLifeMsgIn can
                // close the same entry later.
                Log.StateIn("Warning", string.Format(@"{0}{1}", MSG_WarnBefore, value), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ToolStatisticOutOfWarnLife", "刀具{0}已经到达预警寿命,请换刀!"), value));
                if (warniMessage.ContainsKey(value))
                {
                    warniMessage[value] = false;
                }
                else
                {
                    warniMessage.Add(value, false);
                }
            }
        }

        /// <summary>
        /// 添加刀具号，达到刀具最大寿命（发出预警）
        /// </summary>
        public int AddErrorMsgIn
        {
            set
            {
                // Same once-only rule as AddWarnMsgIn, applied to errorMessage and the max-life
                // prefix.
                if ((errorMessage.ContainsKey(value) && errorMessage[value] == false))
                {
                    return;
                }
                Log.StateIn("Warning", string.Format(@"{0}{1}", MSG_ErrorBefore, value), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ToolStatisticOutOfMaxLife", "刀具{0}已经到达最大寿命,请换刀!"), value));
                if (errorMessage.ContainsKey(value))
                {
                    errorMessage[value] = false;
                }
                else
                {
                    errorMessage.Add(value, false);
                }
            }
        }

        /// <summary>
        /// 清除当前达到刀具最大寿命或达到最大寿命报警 
        /// </summary>
        public bool ClearMsgIn
        {
            set
            {
                // Closes every active warning and max-life alarm on the channel and marks each one
                // cleared; entries stay in the dictionaries so the same tools can raise again.
                if (value == false) { return; }
                // Iterates a snapshot list so the dictionary can be written inside the loop.
                var warnCopy = warniMessage.ToList();
                foreach (KeyValuePair<int, bool> item in warnCopy)
                {

                    if (item.Value == false)
                    {
                        Log.StateOut("Information", string.Format(@"{0}{1}", MSG_WarnBefore, item.Key), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ClearWarnLifeMsgIn", "退出刀具{0}到达预警寿命报警。"), item.Key));
                        warniMessage[item.Key] = true;
                    }

                }
                var errorCopy = errorMessage.ToList();
                foreach (KeyValuePair<int, bool> item in errorCopy)
                {
                    if (item.Value == false)
                    {
                        Log.StateOut("Information", string.Format(@"{0}{1}", MSG_ErrorBefore, item.Key), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ClearMaxLifeMsgIn", "退出刀具{0}到达最大寿命报警。"), item.Key));
                        errorMessage[item.Key] = true;

                    }
                }
            }
        }

        /// <summary>
        /// 清除刀具当前预警寿命报警和最大寿命报警
        /// </summary>
        public int ClearToolNumMsgIn
        {
            set
            {
                // Clears the warning alarm first, then the max-life alarm; either step does
                // nothing if that alarm is not active for the tool.
                ClearToolNumWarnLifeMsgIn = value;
                ClearToolNumMaxLifeMsgIn = value;
            }
        }

        /// <summary>
        /// 清除刀具当前预警寿命报警
        /// </summary>
        public int ClearToolNumWarnLifeMsgIn
        {
            set
            {
                // Only an active alarm is closed, so clearing an unknown or already cleared tool
                // writes no log entry.
                if (warniMessage.ContainsKey(value) && warniMessage[value] == false)
                {
                    Log.StateOut("Information", string.Format(@"{0}{1}", MSG_WarnBefore, value), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ClearWarnLifeMsgIn", "退出刀具{0}到达预警寿命报警。"), value));
                    warniMessage[value] = true;

                }
            }
        }
        /// <summary>
        /// 清楚刀具当前最大寿命报警
        /// </summary>
        public int ClearToolNumMaxLifeMsgIn
        {
            set
            {
                if (errorMessage.ContainsKey(value) && errorMessage[value] == false)
                {
                    Log.StateOut("Information", string.Format(@"{0}{1}", MSG_ErrorBefore, value), GetChnName() + string.Format(Localizer.LS(@"ToolLifeManagement.ClearMaxLifeMsgIn", "退出刀具{0}到达最大寿命报警。"), value));
                    errorMessage[value] = true;
                }
            }
        }

        /// <summary>
        /// 获取需要预警的刀具
        /// </summary>
        public string GetWarnTool
        {
            get
            {
                // Lists managed tools whose counter has reached WarningLife as comma-separated IDs
                // in Tools order. Example: tools 2 and 5 give "2,5"; no match gives an empty
                // string. Unmanaged tools are never listed.
                System.Text.StringBuilder result = new System.Text.StringBuilder("");
                for (int i = 0; i < Tools.Count; i++)
                {
                    ToolModel item = Tools[i];
                    if (item.ToolManageType != ManageType.None && item.StatisticalMethods >= item.WarningLife)
                    {
                        result.Append(string.Format("{0},", item.ToolID));
                    }
                }
                if (result.Length > 0)
                {
                    // Drops the trailing comma added after the last ID.
                    return result.ToString().Substring(0, result.Length - 1);
                }
                return result.ToString();
            }
        }
        /// <summary>
        /// 获取达到最大寿命的刀具
        /// </summary>
        public string GetErrTool
        {
            get
            {
                System.Text.StringBuilder result = new System.Text.StringBuilder("");
                for (int i = 0; i < Tools.Count; i++)
                {
                    ToolModel item = Tools[i];
                    // Same build as GetWarnTool but compared against MaxLife, so a tool at max
                    // life usually appears in both lists.
                    if (item.ToolManageType != ManageType.None && item.StatisticalMethods >= item.MaxLife)
                    {
                        result.Append(string.Format("{0},", item.ToolID));
                    }
                }
                if (result.Length > 0)
                {
                    return result.ToString().Substring(0, result.Length - 1);
                }
                return result.ToString();
            }
        }
        #endregion
    }

    /// <summary>
    /// 管理方式参数转换
    /// </summary>
    public class ManageTypeConverter : IValueConverter
    {
        /// <summary>
        /// Null passes through; a ManageType name or a numeric string becomes its int value, and
        /// anything that does not parse becomes 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }
            ManageType temp = ManageType.None;//默认未管理
            // Enum.TryParse also accepts numeric text, so a number not defined in ManageType still
            // converts to that number.
            if (!Enum.TryParse<ManageType>(value.ToString(), out temp))
            {
                return 0;
            }
            return (int)temp;
        }
        /// <summary>
        /// 值转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping: the bound value is returned unchanged.
            return value;
        }
    }

    /// <summary>
    /// 管理方式参数转换
    /// </summary>
    public class ManageTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Turns a ManageType into its localized label; null and text that does not parse are
        /// returned unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }
            ManageType temp = ManageType.None;//默认未管理
            // Parsing the string form lets both enum values and their names or numbers be
            // converted the same way.
            if (!Enum.TryParse<ManageType>(value.ToString(), out temp))
            {
                return value;
            }
            object result = value;
            switch (temp)
            {
                case ManageType.None://未管理
                    result = Localizer.LS("ToolLifeManagement.None", "未管理");
                    break;

                case ManageType.Count://按次数（梯次：齿数）
                    result = Localizer.LS("ToolLifeManagement.Count", "计次");
                    break;
                case ManageType.Timing://时间（梯次：时间s）
                    result = Localizer.LS("ToolLifeManagement.Timing", "计时");
                    break;
                case ManageType.Distance://按距离（梯次：距离mm）
                    result = Localizer.LS("ToolLifeManagement.Distance", "计距离");
                    break;
                // A parsed value outside the four named cases keeps the original input as its
                // display value.
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// 值转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
