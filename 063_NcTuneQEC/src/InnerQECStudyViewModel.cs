/*
 * Drives a screen for learning and managing quadrant error compensation of one machine channel
 * over two chosen axes. Bound properties hold the circle radii and speeds, learning limits and
 * axis choice, and validate typed input. Commands check the compensation mode, channel mode,
 * homing and learning state, then call the study object to learn, run a trial path, stop, clear,
 * import or export data. A 50 ms timer copies the study and channel states onto the UI thread so
 * command availability follows them, and a finish event refreshes the learned area and the error
 * table. Dispose must be called to detach the timer and events.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Workbench;
using NcTune.Delegate;
using NcTune.QEC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Channel;
using WorkCoor = Obledex.Phoenix.MotionControl.Core.WorkCoor;
using Obledex.Phoenix.MotionControl.Core;

namespace NcTune.QEC
{
    /// <summary>
    /// Constructed per channel; the channel must carry a QEC_V3 module or construction throws, and
    /// the study object, data file paths and axes all come from it.
    /// </summary>
    public class InnerQECStudyViewModel : ViewModelBase, IDisposable
    {
        #region Private Filed
        /// <summary>
        /// Key under which SD.PropertyService keeps the parent folder of the last successful
        /// export; the import dialog opens there next time.
        /// </summary>
        private const string QECQuandrantsErrorDirectory = "QECQuandrantsErrorDirectory";

        /// <summary>
        /// Channel's QEC module; supplies the data file paths and receives the three learning
        /// limits just before a study starts.
        /// </summary>
        private QEC_V3 ownerQEC;
        private Channel ownerChannel;
        /// <summary>
        /// Study object taken from ownerQEC.Study; every learning, frame, clear and query call goes
        /// through it.
        /// </summary>
        private QECStudy_V3 qecStudy;
        /// <summary>
        /// Source of the work-coordinate origin used as the circle centre; it is read only when a
        /// study or a frame run starts.
        /// </summary>
        private WorkCoor workCoor;
        /// <summary>
        /// Bounds parsed from the last range string passed to CheckQecStudyParams; they are kept
        /// between calls, so a range string with fewer than two parts reuses the previous bounds.
        /// </summary>
        private double minCheckValue;
        private double maxCheckValue;
        /// <summary>
        /// Polls every 50 ms to mirror study and channel state into the bound properties; created
        /// in the constructor and torn down in Dispose.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Outcome of the latest parameter check, shared by all validated properties and by
        /// SetCheckTypeDone; StartStudy and RunFrame refuse to run while it is false.
        /// </summary>
        private bool isCheckTypeDone = true;

        #endregion

        /// <summary>
        /// 通道状态
        /// </summary>
        public ChannelState State => ownerChannel.State;

        #region 可编辑项

        /// <summary>
        /// Held as object so the view can bind any text; after a successful set it is a boxed
        /// double, which RunFrame unboxes directly.
        /// </summary>
        private object frameSpeed = 500.0;
        public object FrameSpeed
        {
            get
            {
                return frameSpeed;
            }
            set
            {
                // The limit follows the slower of the two selected axes, scaled by 60; for
                // MaxVelocity values 40 and 50 this gives 2400 and an accepted range of 1 to 2400
                // inclusive.
                double maxSpeed = Math.Min(ownerChannel.Axes[HorizontalIndex].MaxVelocity, ownerChannel.Axes[VerticalIndex].MaxVelocity) * 60.0; //单位:mm/min
                string maxSpeedInfo = $"1,{maxSpeed}"; //单位均为mm/min
                // On a parse or range failure CheckQecStudyParams throws before this assignment,
                // so the previous speed stays and no change notification is raised.
                this.frameSpeed = this.CheckQecStudyParams(value, CheckType.Check_LE_GE, typeof(double), maxSpeedInfo, "mm/min");
                this.RaisePropertyChanged("FrameSpeed");
            }
        }

        /// <summary>
        /// 两轴系索引
        /// </summary>
        public int HorizontalIndex
        {
            get
            {
                // Reads and writes go straight to the study object, so the chosen axes persist
                // with it rather than in this view model.
                return qecStudy.HorizontalIndex;
            }
            set
            {
                qecStudy.HorizontalIndex = value;
                // Changing the horizontal axis re-enables every vertical entry except the new
                // horizontal one, so the two lists never offer the same axis.
                UpdateVerticalAxisList();
            }
        }

        /// <summary>
        /// 垂直轴系索引
        /// </summary>
        public int VerticalIndex
        {
            get
            {
                return qecStudy.VerticalIndex;
            }
            set
            {
                qecStudy.VerticalIndex = value;
                UpdateHorizontalAxisList();
            }
        }

        /// <summary>
        /// 轴名称
        /// </summary>
        public string[] AxisNames
        {
            get
            {
                // Built fresh on each read from the channel's axes, in axis order, so indexes here
                // match HorizontalIndex and VerticalIndex.
                return ownerChannel.Axes.Select(t => t.Name).ToArray();
            }
        }

        /// <summary>
        /// 横坐标名称
        /// </summary>
        public string HorizontalAxis
        {
            get
            {
                return ownerChannel.Axes[HorizontalIndex].Name;
            }
        }

        /// <summary>
        /// 纵坐标名称
        /// </summary>
        public string VerticalAxis
        {
            get
            {
                return ownerChannel.Axes[VerticalIndex].Name;
            }
        }

        /// <summary>
        /// 进度
        /// </summary>
        public double QECStudyProgress
        {
            get            
            {
                // Computed by the study on every read; the timer raises its change notification so
                // the progress bar polls it.
                return qecStudy.GetStudyRatio();
            }
        }

        /// <summary>
        /// Starts hidden and is set visible only after StartStudy accepts a study.
        /// </summary>
        private Visibility visible = Visibility.Hidden;
        public Visibility ProgressVisible
        {
            get { return visible; }
            set
            {
                visible = value;
                this.RaisePropertyChanged(() => ProgressVisible);

            }
        }

        /// <summary>
        /// The four learned-area values are filled by UpdataStudiedArea from the study's data area
        /// and are read-only to the view.
        /// </summary>
        private double studiedMaxRadiu = 0.0;
        /// <summary>
        /// 学习过的最大半径
        /// </summary>
        public double StudiedMaxRadiu
        {
            get
            {
                return studiedMaxRadiu;
            }
            private set
            {
                studiedMaxRadiu = value;
                this.RaisePropertyChanged(() => StudiedMaxRadiu);
            }
        }

        private double studiedMinRadiu = 0.0;

        /// <summary>
        /// 学习过的最小半径
        /// </summary>
        public double StudiedMinRadiu
        {
            get
            {
                return studiedMinRadiu;
            }
            private set
            {
                studiedMinRadiu = value;
                this.RaisePropertyChanged(() => StudiedMinRadiu);
            }
        }

        private double studiedMaxSpeed = 0.0;

        /// <summary>
        /// 学习过的最大速度
        /// </summary>
        public double StudiedMaxSpeed
        {
            get
            {
                return studiedMaxSpeed;
            }
            private set
            {
                studiedMaxSpeed = value;
                this.RaisePropertyChanged(() => StudiedMaxSpeed);
            }
        }

        private double studiedMinSpeed = 0.0;

        /// <summary>
        /// 学习过的最小速度
        /// </summary>
        public double StudiedMinSpeed
        {
            get
            {
                return studiedMinSpeed;
            }
            private set
            {
                studiedMinSpeed = value;
                this.RaisePropertyChanged(() => StudiedMinSpeed);
            }
        }

        /// <summary>
        /// Default 30; the setter returns a boxed int, later turned back into an int by int.Parse
        /// in StartStudyCommand.
        /// </summary>
        private object qecStudyMaxTimes = 30;
        public object QecStudyMaxTimes
        {
            get
            {
                return qecStudyMaxTimes;
            }
            set
            {
                // Check_L_GE with "0,100" accepts whole numbers greater than 0 and up to 100: 0 is
                // rejected, 1 and 100 pass.
                this.qecStudyMaxTimes = this.CheckQecStudyParams(value, CheckType.Check_L_GE, typeof(int), "0,100", "");
                this.RaisePropertyChanged("QecStudyMaxTimes");
            }
        }

        private object qecTargetSharpError = 0.2;
        public object QecTargetSharpError
        {
            get
            {
                return qecTargetSharpError;
            }
            set
            {
                // Check_LE_GE with "0,10" accepts any double from 0 to 10 inclusive, so both 0 and
                // 10 pass.
                this.qecTargetSharpError = this.CheckQecStudyParams(value, CheckType.Check_LE_GE, typeof(double), "0,10", "um");
                this.RaisePropertyChanged("QecTargetSharpError");
            }
        }

        private object qecStudyCompValueRatio = 2.0;

        public object QecStudyCompValueRatio
        {
            get { return qecStudyCompValueRatio; }
            set
            {
                // Accepts 0.1 to 10 inclusive; StartStudy copies it to the QEC module as the
                // compensation-to-total ratio limit.
                this.qecStudyCompValueRatio = this.CheckQecStudyParams(value, CheckType.Check_LE_GE, typeof(double), "0.1,10", "");
                this.RaisePropertyChanged("QecStudyCompValueRatio");
            }
        }

        /// <summary>
        /// Six radius slots paired by position with SpeedList; a slot whose radius or speed is zero
        /// is skipped when learning conditions are built.
        /// </summary>
        private double[] radiusList;
        public double[] RadiusList
        {
            get
            {
                return radiusList;
            }
            set
            {
                radiusList = value;
                this.RaisePropertyChanged("RadiusList");
            }
        }

        private double[] speedList;
        public double[] SpeedList
        {
            get
            {
                return speedList;
            }
            set
            {
                speedList = value;
                this.RaisePropertyChanged("SpeedList");
            }
        }

        /// <summary>
        /// One AxisEntity per channel axis in both lists; only the IsEnable flags change after
        /// construction.
        /// </summary>
        public ObservableCollection<AxisEntity> HorizontalAxisList { get; set; } = new ObservableCollection<AxisEntity>();
        public ObservableCollection<AxisEntity> VerticalAxisList { get; set; } = new ObservableCollection<AxisEntity>();

        /// <summary>
        /// 环补偿量
        /// </summary>
        public ObservableCollection<ErrorDataEntity> QECErrorList { get; set; } = new ObservableCollection<ErrorDataEntity>();

        #endregion

        #region Control

        /// <summary>
        /// -1 means no row is selected; every change re-evaluates whether the remove command is
        /// available.
        /// </summary>
        private int selectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            private set
            {
                // The setter is private, so only RemoveQuandrantErrorCommand moves the selection
                // after a refresh.
                selectedIndex = value;
                this.RaisePropertyChanged(() => SelectedIndex);
                (RemoveQuandrantErrorCommand as RelayCommand).RaiseCanExecuteChanged();
            }
        }

        private ErrorDataEntity selectedItem;
        public ErrorDataEntity SelectedItem
        {
            get
            {
                return selectedItem;
            }
            private set
            {
                selectedItem = value;
                this.RaisePropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// 启动通道的索引
        /// </summary>
        private int _channelSelectedIndex = -1;
        /// <summary>
        /// Choosing an index also refreshes the displayed channel name.
        /// </summary>
        public int ChannelSelectedIndex
        {
            get
            {
                return _channelSelectedIndex;
            }
            set
            {
                // Negative indexes, such as an empty selection from a combo box, are ignored so
                // the last valid channel stays chosen.
                if (value < 0) return;
                _channelSelectedIndex = value;

                // An index past the name array yields an empty string rather than throwing.
                ChannelSelectedItem = ChannelSelectedIndex < ChannelsName.Length ? ChannelsName[ChannelSelectedIndex] : string.Empty;
                this.RaisePropertyChanged(() => ChannelSelectedIndex);
            }
        }

        /// <summary>
        /// 通道列表
        /// </summary>
        public String[] ChannelsName
        {
            get
            {
                // Rebuilt on each read in the current language, with one slot per channel; a null
                // channel leaves its slot null.
                string[] channelNames = new String[ChannelManager.Channels.Count];
                for (int i = 0; i < ChannelManager.Channels.Count; i++)
                {
                    Channel channel = ChannelManager.Channels[i];
                    if (channel != null)
                    {
                        channelNames[i] =
                            string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.InfoView.Channel"), channel.Index);
                    }
                }
                return channelNames;
            }
        }

        /// <summary>
        /// 最终选择的通道名称
        /// </summary>
        private string _channelSelectedItem;
        public string ChannelSelectedItem
        {
            get
            {
                return _channelSelectedItem;
            }
            set
            {
                if (value != _channelSelectedItem)
                {
                    _channelSelectedItem = value;
                    this.RaisePropertyChanged(() => ChannelSelectedItem);
                }
            }
        }

        /// <summary>
        /// 环迹学习状态
        /// </summary>
        private StudyState_V3 _qecStudyState;
        /// <summary>
        /// Cached copy of qecStudy.State written by the timer; each change re-queries the four
        /// commands whose availability depends on it.
        /// </summary>
        public StudyState_V3 QecStudyState
        {
            get
            {
                return _qecStudyState;
            }
            set
            {
                if (value != _qecStudyState)
                {
                    _qecStudyState = value;
                    (StartStudyCommand as RelayCommand).RaiseCanExecuteChanged();
                    (StopStudyCommand as RelayCommand).RaiseCanExecuteChanged();
                    (RunFrameCommand as RelayCommand).RaiseCanExecuteChanged();
                    (ClearStudyDataCommand as RelayCommand).RaiseCanExecuteChanged();
                    this.RaisePropertyChanged("QecStudyState");
                }
            }
        }

        /// <summary>
        /// 通道状态
        /// </summary>
        private ChannelState _qecChannelState;
        /// <summary>
        /// Cached copy of the channel state, updated the same way; StartStudy, RunFrame and the
        /// clear and file commands need ChannelState_Ready.
        /// </summary>
        public ChannelState QecChannelState
        {
            get
            {
                return _qecChannelState;
            }
            set
            {
                if (value != _qecChannelState)
                {
                    _qecChannelState = value;
                    (StartStudyCommand as RelayCommand).RaiseCanExecuteChanged();
                    (StopStudyCommand as RelayCommand).RaiseCanExecuteChanged();
                    (RunFrameCommand as RelayCommand).RaiseCanExecuteChanged();
                    (ClearStudyDataCommand as RelayCommand).RaiseCanExecuteChanged();
                    this.RaisePropertyChanged("QecChannelState");
                }
            }
        }

        /// <summary>
        /// Caption text depends on the unit system; any system other than metric or inch gets an
        /// empty label.
        /// </summary>
        public string RadiusLabel
        {
            get
            {
                if (UnitService.UnitSystem == UnitSystem.Metric)
                {
                    return SD.ResourceService.GetString("NcTune.QEC.MetricRadiusName");
                }
                if (UnitService.UnitSystem == UnitSystem.Inch)
                {
                    return SD.ResourceService.GetString("NcTune.QEC.InchRadiusName");
                }

                return string.Empty;
            }
        }

        public string SpeedLabel
        {
            get
            {
                if (UnitService.UnitSystem == UnitSystem.Metric)
                {
                    return SD.ResourceService.GetString("NcTune.QEC.MetricSpeedName");
                }
                if (UnitService.UnitSystem == UnitSystem.Inch)
                {
                    return SD.ResourceService.GetString("NcTune.QEC.InchSpeedName");
                }

                return string.Empty;
            }
        }

        #endregion

        #region Command
        private ICommand NavigationTo;
        /// <summary>
        /// Tab下的RelativeSource绑定
        /// </summary>
        public ICommand NavigationToCommand
        {
            get
            {
                // Runs when the tab is shown, reloading the learned area and error table so they
                // match data changed elsewhere.
                return NavigationTo ?? (NavigationTo = new RelayCommand(() =>
                {
                    UpdataStudiedArea();
                    UpdataErrorList();
                }));
            }
        }
        private ICommand startStudyCommand = null;
        /// <summary>
        /// 开始学习
        /// </summary>
        public ICommand StartStudyCommand
        {
            get
            {
                // The action rechecks each condition against live values because the cached states
                // that drive CanExecute can lag by up to one timer tick.
                return startStudyCommand ?? (startStudyCommand = new RelayCommand(() =>
                {
                    //检查环补偿模式
                    if (!CheckQecMode()) return;
                    /*需要当前通道处于自动模式*/
                    if (ownerChannel.Mode != "Auto")
                    {
                        // Switching to Auto is attempted here; if it fails the study is not
                        // started and a warning is logged.
                        bool isSwithc = ModeManager.ToAuto(ownerChannel);
                        if (!isSwithc)
                        {
                            Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SwitchModeError"));
                            return;
                        }
                    }

                    //需要完成回机床零位
                    if (ownerChannel.NeedStartBackHome && !ownerChannel.IsHomed)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.NeedIsHomed"));
                        return;
                    }

                    //检查环迹学习状态
                    if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.StudyNotComplete"));
                        return;
                    }
                    //检查传入的参数
                    if (!isCheckTypeDone)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SetParamCorrect"));
                        return;
                    }
                    // The limits are pushed to the QEC module before the circles are validated, so
                    // a rejected circle set still leaves these new values in place.
                    ownerQEC.QecStudyMaxTimes = int.Parse(qecStudyMaxTimes.ToString());
                    ownerQEC.QecTargetSharpError = double.Parse(qecTargetSharpError.ToString());
                    ownerQEC.QecStudyCompValueRatio = double.Parse(qecStudyCompValueRatio.ToString()); //如果补偿量/整体的值大于此值，则重新学习

                    //生成学习条件
                    StudyCondition studyCondition = new StudyCondition();
                    GCHandle runCircles;
                    // On false no handle was allocated, so returning here needs no Free; on true
                    // runCircles pins the circle array that studyCondition points at.
                    bool hasConditionPass = GenerateQecStudyCondition(radiusList, speedList, ref studyCondition, out runCircles);
                    if (!hasConditionPass)
                    {
                        return;
                    }

                    // Takes the current work-coordinate origin components on the two selected
                    // axes, for example X and Y of the active work offset.
                    var workPlaneArrayData = workCoor.Current.WorkCoor;
                    Point2D point2D = new Point2D
                    {
                        Abscissa = workPlaneArrayData[HorizontalIndex],
                        Ordinate = workPlaneArrayData[VerticalIndex]
                    };

                    // Each value is read through PhoenixDelegate with a default of 0; the last two
                    // use the horizontal and vertical axis indexes to pick per-axis limits.
                    double refMaxSpeed = PhoenixDelegate.Get<double>($"#Pmts[\"VelocityPlanning_{ownerChannel.Name}\"].RefMaxSpeed", 0);
                    double GxxSpeed = PhoenixDelegate.Get<double>($"#Pmts[\"VelocityPlanning_{ownerChannel.Name}\"].GxxSpeed", 0);
                    double abs1GxxSpeed = PhoenixDelegate.Get<double>($"#Pmts[\"Axis_{ownerChannel.Name}\"].AxisMaxGxxSpeed[{HorizontalIndex}]", 0);
                    double abs2GxxSpeed = PhoenixDelegate.Get<double>($"#Pmts[\"Axis_{ownerChannel.Name}\"].AxisMaxGxxSpeed[{VerticalIndex}]", 0);
                    // These speed limits are passed to the study before StartStudy so it has them
                    // when the study begins.
                    qecStudy.SetRefMaxSpeed(refMaxSpeed, GxxSpeed, abs1GxxSpeed, abs2GxxSpeed);

                    // The work-coordinate origin on the two selected axes is the point passed as
                    // the learning origin. StartStudy copies the circles, so they stay pinned only
                    // for the call.
                    try
                    {
                        // StudyMode_Fast is always used; a false return logs a warning and leaves
                        // the progress bar hidden.
                        if (!qecStudy.StartStudy(studyCondition, point2D, StudyMode.StudyMode_Fast))
                        {
                            Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.StartFailed"));
                            return;
                        }
                    }
                    finally
                    {
                        // The finally block releases the pinned array whether StartStudy returns
                        // true, false or throws.
                        runCircles.Free();
                    }
                    ProgressVisible = Visibility.Visible;
                }, () =>
                {
                    // Enabled only when the channel is ready and no study is running; otherwise
                    // the button stays disabled.
                    if (this.QecChannelState != ChannelState.ChannelState_Ready)
                    {
                        return false;
                    }
                    if (this.QecStudyState != StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    return true;
                }));
            }
        }

        /// <summary>
        /// Radius must lie in 0.5 to 10000 and speed above 1 and at most the slower axis limit
        /// times 60; the first failed check logs its own warning.
        /// </summary>
        private bool CheckFixedCycleStudyParam(double radius, double speed)
        {
            bool result = true;
            double maxSpeed = Math.Min(ownerChannel.Axes[HorizontalIndex].MaxVelocity, ownerChannel.Axes[VerticalIndex].MaxVelocity) * 60.0; //单位:mm/min
            // Bounds are inclusive for radius: 0.5 and 10000 pass, 0.4 fails.
            if (radius < 0.5 || radius > 10000)
            {
                result = false;
                Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.RadiusError"));
                return result;
            }


            // Speed 1 fails and 1.01 passes; with axis limits 40 and 50 the top is 2400, so 2400
            // passes and 2401 fails.
            if (speed <= 1 || speed > maxSpeed)
            {
                result = false;
                Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SpeedError"));
                return result;
            }
            return result;
        }

        /// <summary>
        /// 根据传入的检查类型（＞＜、<、枚举）、类型（int or double）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="valueType"></param>
        /// <returns></returns>
        private object CheckQecStudyParams(object value, CheckType checkType, Type valueType, string rangeString, string actualUnit)
        {
            // Every failure path clears isCheckTypeDone before throwing, so the start and frame
            // commands stay blocked until a later check succeeds.
            if (value == null)
            {
                isCheckTypeDone = false;
                throw new NotSupportedException(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.TypeError"));
            }

            // Only the parse matching valueType runs; the other variable stays 0, which is what
            // the switch compares if the check type and value type do not match.
            var intValue = 0;
            double doubleValue = 0.0;

            if (valueType == typeof(int))
            {
                bool isSuccess = int.TryParse(value.ToString(), out intValue);
                if (!isSuccess)
                {
                    isCheckTypeDone = false;
                    throw new NotSupportedException(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.TypeError"));
                }
            }

            if (valueType == typeof(double))
            {
                bool isSuccess = double.TryParse(value.ToString(), out doubleValue);
                if (!isSuccess)
                {
                    isCheckTypeDone = false;
                    throw new NotSupportedException(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.TypeError"));
                }
            }

            // Check_LE_GE tests doubleValue inclusively, Check_L_GE tests intValue with an
            // exclusive lower bound, and Check_Enum tests membership of intValue's text in the
            // comma list.
            switch (checkType)
            {
                case NcTune.QEC.CheckType.Check_LE_GE:
                    // The range string is "min,max"; extra parts beyond the second are ignored.
                    string[] xLEGEY = rangeString.Split(',');
                    if (xLEGEY.Length >= 2)
                    {
                        this.minCheckValue = double.Parse(xLEGEY[0]);
                        this.maxCheckValue = double.Parse(xLEGEY[1]);
                    }
                    // The return value is boxed, so the property stores a double rather than the
                    // raw input text.
                    if (doubleValue >= minCheckValue && doubleValue <= maxCheckValue)
                    {
                        isCheckTypeDone = true;
                        return doubleValue;
                    }
                    else
                    {
                        isCheckTypeDone = false;
                        throw new NotSupportedException(string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.LEGEInvalidValue"), minCheckValue, maxCheckValue, actualUnit));
                    }
                case NcTune.QEC.CheckType.Check_L_GE:
                    string[] xLGEY = rangeString.Split(',');
                    if (xLGEY.Length >= 2)
                    {
                        this.minCheckValue = double.Parse(xLGEY[0]);
                        this.maxCheckValue = double.Parse(xLGEY[1]);
                    }
                    // Example with "0,100": intValue 0 fails because 0 > 0 is false, while 100
                    // passes because 100 <= 100.
                    if (intValue > minCheckValue && intValue <= maxCheckValue)
                    {                        
                        isCheckTypeDone = true;
                        return intValue;
                    }
                    else
                    {
                        isCheckTypeDone = false;
                        throw new NotSupportedException(string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.LGEInvalidValue"), minCheckValue, maxCheckValue, actualUnit));
                    }
                // Matches by text, so with "1,2,3" the value 2 passes and 4 fails; entries are not
                // trimmed, so "1, 2" would not match 2.
                case NcTune.QEC.CheckType.Check_Enum:
                    string[] enumString = rangeString.Split(',');
                    if (enumString.Contains(intValue.ToString()))
                    {
                        isCheckTypeDone = true;
                        return intValue;
                    }
                    else
                    {
                        isCheckTypeDone = false;
                        throw new NotSupportedException(string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.EnumInvalidValue"), rangeString));
                    }
                // Any other check type throws without touching isCheckTypeDone.
                default:
                    throw new NotSupportedException(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.CheckValueFailed"));
            }
        }

        /// <summary>
        /// Builds the fixed-circle group by pairing radiusList[i] with speedList[i]. speedList must
        /// be at least as long as radiusList. Returns false with a warning when no usable row
        /// remains, or as soon as one row is out of range; any single bad row rejects the whole
        /// set. On success runCircles pins the array that RunCircles points at; the caller frees it.
        /// </summary>
        private bool GenerateQecStudyCondition(double[] radiusList, double[] speedList, ref StudyCondition studyCondition, out GCHandle runCircles)
        {
            // The handle starts as default so the out parameter is set on every return path,
            // including the early failures.
            runCircles = default(GCHandle);
            FixedCircleGroup fixedCircleGroup = new FixedCircleGroup() { Count = 0, RunCircles = IntPtr.Zero };
            RunCircle runCircle;
            //封装下层需求的数据结构
            List<RunCircle> runCircleList = new List<RunCircle>();
            // Iterates over radiusList only; speedList is indexed by the same i.
            for (int i = 0; i < radiusList.Length; ++i)
            {
                runCircle.Radius = radiusList[i];
                runCircle.Speed = speedList[i];
                // Example: radii {10, 0, 20, 0, 0, 0} with speeds {1000, 500, 0, 0, 0, 0} keep
                // only row 0, since row 1 has no radius and row 2 has no speed.
                if (runCircle.Radius == 0 || runCircle.Speed == 0) continue; //半径或速度值为0时跳过该学习
                if (!CheckFixedCycleStudyParam(runCircle.Radius, runCircle.Speed))
                {
                    return false;
                }
                runCircleList.Add(runCircle);
            }

            // All-zero lists, the constructor's default, end here with a warning and no
            // allocation.
            int count = runCircleList.Count;
            if (count == 0)
            {
                Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.FixedCycleSetError"));
                return false;
            }
            // The array is pinned so its address stays fixed while the study reads RunCircles
            // through the raw pointer.
            runCircles = GCHandle.Alloc(runCircleList.ToArray(), GCHandleType.Pinned);
            IntPtr intPtr = runCircles.AddrOfPinnedObject();
            //设置
            fixedCircleGroup.Count = count;
            fixedCircleGroup.RunCircles = intPtr;
            studyCondition.FixedCircleGroup = fixedCircleGroup;
            return true;
        }

        private ICommand stopStudyCommand = null;
        /// <summary>
        /// 结束学习(防止过切)
        /// </summary>
        public ICommand StopStudyCommand
        {
            get
            {
                // Stopping is ignored once the study is already accomplished, matching the
                // CanExecute rule below.
                return stopStudyCommand ?? (stopStudyCommand = new RelayCommand(() =>
                {
                    // Reads the live state because the cached QecStudyState can lag the study by
                    // one timer tick.
                    if(qecStudy.State == StudyState_V3.StudyState_Accomplished)
                    {
                        return;
                    }
                    qecStudy.StopStudy();
                }
                , () =>
                {
                    if (this.QecStudyState == StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    return true;
                }));
            }
        }

        private ICommand runFrameCommand = null;
        /// <summary>
        /// 运行学习轨迹
        /// </summary>
        public ICommand RunFrameCommand
        {
            get
            {
                // Moves along a single trial circle at the largest configured radius and
                // FrameSpeed around the work origin, using the same mode, Auto and idle-study
                // checks as StartStudy but no homing check.
                return runFrameCommand ?? (runFrameCommand = new RelayCommand(() =>
                {
                    //检查环补偿模式
                    if (!CheckQecMode()) return;

                    if (ownerChannel.Mode != "Auto")
                    {
                        bool isSwithc = ModeManager.ToAuto(ownerChannel);
                        if (!isSwithc)
                        {
                            Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SwitchModeError"));
                            return;
                        }
                    }
                    //检查环迹学习状态
                    if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.StudyNotComplete"));
                        return;
                    }
                    //检查传入的参数
                    if (!isCheckTypeDone)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SetParamCorrect"));
                        return;
                    }

                    //进给速度要小于最大速度
                    double maxRadiu = radiusList.Max(); //单位:mm                    
                    // The cap is the smaller of the largest listed speed and the axis limit;
                    // speeds {3000, ...} with axis limits 40 and 50 give min(3000, 2400) = 2400.
                    double maxSpeed = Math.Min(speedList.Max(), Math.Min(ownerChannel.Axes[HorizontalIndex].MaxVelocity, ownerChannel.Axes[VerticalIndex].MaxVelocity) * 60.0); //单位:mm/min
                    // With the default all-zero radius list the maximum is 0, so this warning
                    // fires until a radius above 0.5 is entered.
                    if (maxRadiu <= 0.5 || maxRadiu > 10000)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.RadiusError"));
                        return;
                    }

                    if (maxSpeed <= 1)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SpeedError"));
                        return;
                    }

                    // The unboxing cast relies on frameSpeed holding a double, which its initial
                    // value and its setter both ensure; with a cap of 2400, a FrameSpeed of 2500
                    // is refused.
                    if ((double)(FrameSpeed) > maxSpeed)
                    {
                        Log.Warning(string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.RangeError"), 1, maxSpeed, "mm/min"));
                        return;
                    }

                    // Same centre as for learning, so the trial path runs where the learning
                    // circles will run.
                    var workPlaneArrayData = workCoor.Current.WorkCoor;
                    Point2D point2D = new Point2D
                    {
                        Abscissa = workPlaneArrayData[HorizontalIndex],
                        Ordinate = workPlaneArrayData[VerticalIndex],
                    };
                    qecStudy.RunFrame(maxRadiu, (double)FrameSpeed, point2D);
                }, () =>
                {
                    // Same availability rule as StartStudyCommand: channel ready and study idle.
                    if (this.QecChannelState != ChannelState.ChannelState_Ready)
                    {
                        return false;
                    }
                    if (this.QecStudyState != StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }));
            }
        }

        private ICommand clearStudyDataCommand = null;
        /// <summary>
        /// 清除学习区域
        /// </summary>
        public ICommand ClearStudyDataCommand
        {
            get
            {
                // Mode switch and homing must succeed before clearing, and the study must be idle
                // so running learning is not disturbed.
                return clearStudyDataCommand ?? (clearStudyDataCommand = new RelayCommand(() =>
                {
                    /*需要当前通道处于自动模式*/
                    if (ownerChannel.Mode != "Auto")
                    {
                        bool isSwithc = ModeManager.ToAuto(ownerChannel);
                        if (!isSwithc)
                        {
                            Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.SwitchModeError"));
                            return;
                        }
                    }

                    //需要完成回机床零位
                    if (ownerChannel.NeedStartBackHome && !ownerChannel.IsHomed)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.NeedIsHomed"));
                        return;
                    }

                    //检查环迹学习状态
                    if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
                    {
                        Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.StudyNotComplete"));
                        return;
                    }
                    try
                    {
                        // The study data is cleared first, then the learned area is reloaded and
                        // the local error table emptied so the screen matches the empty state.
                        qecStudy.ClearAllStudyData();
                        UpdataStudiedArea();
                        QECErrorList.Clear();
                        Log.Information(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ClearFinished"));
                    }
                    catch (Exception e)
                    {
                        // Any exception from clearing is shown in a modal error box titled with
                        // the process name instead of propagating.
                        MessageBox.Show(e.Message, Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }, () =>
                {
                    if (this.QecChannelState != ChannelState.ChannelState_Ready)
                    {
                        return false;
                    }
                    if (this.QecStudyState != StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    return true;
                }));
            }
        }

        private ICommand showErrorListCommand = null;
        /// <summary>
        /// 显示误差补偿列表
        /// </summary>
        public ICommand ShowErrorListCommand
        {
            get
            {
                // Always enabled; the table is refreshed before the window opens so it shows
                // current rows.
                return showErrorListCommand ?? (showErrorListCommand = new RelayCommand(() =>
                {
                    UpdataErrorList();
                    StudyDataArea studyDataArea = new StudyDataArea();
                    qecStudy.GetStudyDataArea(ref studyDataArea);
                    // The window is modal and receives this view model, so its edits act through
                    // the commands and properties here.
                    ErrorListWindow errorList = new ErrorListWindow(this);
                    errorList.ShowDialog();
                }, () =>
                {
                    return true;
                }));
            }

        }

        private ICommand removeQuandrantErrorCommand = null;
        /// <summary>
        /// 移除一组补偿量
        /// </summary>
        public ICommand RemoveQuandrantErrorCommand
        {
            get
            {
                // Removes one error group by the selected row's Id, which UpdataErrorList sets to
                // the row's position in the study's list.
                return removeQuandrantErrorCommand ?? (removeQuandrantErrorCommand = new RelayCommand(() =>
                {
                    // A null SelectedItem makes the comparison false, so nothing runs without a
                    // selection.
                    if (SelectedItem?.Id > -1)
                    {
                        // Saved first because UpdataErrorList clears and rebuilds the table, which
                        // drops the selection.
                        int index = SelectedIndex;
                        // A non-success result is logged with its enum name, and the screen is
                        // still refreshed either way.
                        var result = qecStudy.RemoveQuandrantErrorAt(SelectedItem.Id);
                        if (result != QECDATAINFO.QECDATAINFO_SUCCESS)
                        {
                            Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.RemoveQuandrantErrorMsg") + result.ToString());
                        }
                        UpdataStudiedArea();
                        UpdataErrorList();
                        // Example: with five rows and row 4 removed, four rows remain, so 4 is not
                        // below 4 and row 3 becomes selected; removing row 1 keeps index 1.
                        if (QECErrorList?.Count > 0)
                        {
                            //定位选择条目
                            if (QECErrorList.Count > index)
                            {
                                SelectedIndex = index;
                            }
                            else
                            {
                                SelectedIndex = QECErrorList.Count - 1;
                            }
                        }
                    }
                }, () =>
                {
                    if (this.QecChannelState != ChannelState.ChannelState_Ready)
                    {
                        return false;
                    }
                    if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    return selectedIndex > -1;
                }));
            }
        }

        private ICommand clearArcQuandrantsErrorCommand = null;       
        /// <summary>
        /// 删除所有补偿量
        /// </summary>
        public ICommand ClearArcQuandrantsErrorCommand
        {
            get
            {
                // Removes every error group at once; the action runs inside try so a failure is
                // shown rather than thrown.
                return clearArcQuandrantsErrorCommand ?? (clearArcQuandrantsErrorCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The error table is reloaded right after, which also re-evaluates this
                        // command's availability through UpdataErrorList.
                        qecStudy.ClearArcQuandrantsError();
                        UpdataErrorList();
                        UpdataStudiedArea();
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }, () =>
                {
                    if (this.QecChannelState != ChannelState.ChannelState_Ready)
                    {
                        return false;
                    }
                    if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
                    {
                        return false;
                    }
                    // Disabled when the table is empty, since there is nothing to remove.
                    return QECErrorList?.Count > 0;
                }));
            }
        }

        private ICommand _importQuandrantsError;
        /// <summary>
        /// 导入补偿量
        /// </summary>
        public ICommand ImportQuandrantsError => _importQuandrantsError ?? (_importQuandrantsError = new RelayCommand(() =>
        {
            // Copies a previously exported pair of data files into this channel's data paths,
            // replacing current compensation.
            string directory;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

            try
            {
                // Falls back to the desktop when no folder has been saved or the saved folder no
                // longer exists.
                directory = SD.PropertyService.Get(QECQuandrantsErrorDirectory, string.Empty);
                if (string.IsNullOrWhiteSpace(directory) || !Directory.Exists(directory))
                {
                    directory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = directory };
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }

                // Both files must be named for this channel, for example "QECS_<channel>.dat" and
                // "QECSError_<channel>.dat", so data from another channel is not matched.
                var selectedPath = folderBrowserDialog.SelectedPath.Trim();
                string sourceQecFilePath = Path.Combine(selectedPath, "QECS_" + ownerChannel.Name + ".dat");
                string sourceErrorFilePath = Path.Combine(selectedPath, "QECSError_" + ownerChannel.Name + ".dat");

                if (File.Exists(sourceQecFilePath) && File.Exists(sourceErrorFilePath))
                {
                    // Choosing the folder that already holds the active data file returns without
                    // clearing or copying, since source and target would be the same files.
                    if (Path.GetDirectoryName(ownerQEC.QecDataPath).Equals(selectedPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    //清除原有的补偿量
                    qecStudy.ClearArcQuandrantsError();

                    // Existing compensation is cleared just before overwriting both files, and the
                    // copies replace any existing targets.
                    File.Copy(sourceQecFilePath, ownerQEC.QecDataPath, true);
                    File.Copy(sourceErrorFilePath, ownerQEC.ErrorDataPath, true);
                }
                else
                {
                    MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ImportFailMiss"),
                    ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ErrorList"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ImportFailMiss"));
                    return;
                }

                // Reloads from the study after the copy so the table and learned area reflect the
                // imported files.
                UpdataErrorList();
                UpdataStudiedArea();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }, () =>
        {
            if (this.QecChannelState != ChannelState.ChannelState_Ready)
            {
                return false;
            }
            if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
            {
                return false;
            }
            return true;
        }));

        private ICommand _exportQuandrantsError;
        /// <summary>
        /// 导出补偿量
        /// </summary>
        public ICommand ExportQuandrantsError => _exportQuandrantsError ?? (_exportQuandrantsError = new RelayCommand(() =>
        {
            // The dialog opens at the executable's path; the export itself goes into a new
            // subfolder of whatever folder is chosen.
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                SelectedPath = Process.GetCurrentProcess().MainModule.FileName
            };
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            string selectedPath = folderBrowserDialog.SelectedPath.Trim();
            // The subfolder name joins "QECS_", the channel name and the current local time to the
            // second, so repeated exports normally get distinct folders.
            string directory = Path.Combine(selectedPath, string.Format("QECS_{0}-{1:yyyy-MM-dd-HH-mm-ss}", ownerChannel.Name, DateTime.Now));
            string qecFilePath = Path.Combine(directory, "QECS_" + ownerChannel.Name + ".dat");
            string errorFilePath = Path.Combine(directory, "QECSError_" + ownerChannel.Name + ".dat");

            // A folder with the same name is deleted with all its content only after the user
            // confirms; declining cancels the export.
            if (Directory.Exists(directory))
            {
                if (MessageBox.Show(string.Format(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.AlreadyExistDir"), directory),
                    Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    Directory.Delete(directory, true);
                }
                else
                {
                    return;
                }
            }

            try
            {
                // Both source files must exist, or nothing is created and a warning is shown and
                // logged.
                if (File.Exists(ownerQEC.QecDataPath) && File.Exists(ownerQEC.ErrorDataPath))
                {
                    // The folder is created only here, once both sources are known to exist.
                    Directory.CreateDirectory(directory);
                    File.Copy(ownerQEC.QecDataPath, qecFilePath, true);
                    File.Copy(ownerQEC.ErrorDataPath, errorFilePath, true);
                    // The chosen parent folder, not the timestamped subfolder, is stored so the
                    // next import dialog opens beside the exports.
                    SD.PropertyService.Set(QECQuandrantsErrorDirectory, selectedPath);
                }
                else
                {
                    MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ExportFailMiss"),
                    ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ErrorList"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ExportFailMiss"));
                }
            }
            catch
            {
                MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ExportFailMiss"),
                    ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ErrorList"), MessageBoxButton.OK, MessageBoxImage.Warning);
                Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ExportFailMiss"));
                // A failed copy deletes the partly written subfolder so no half export is left
                // behind.
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
        }, () =>
        {
            if (this.QecChannelState != ChannelState.ChannelState_Ready)
            {
                return false;
            }
            if (qecStudy.State != StudyState_V3.StudyState_Accomplished)
            {
                return false;
            }
            return true;
        }));
        #endregion

        #region 下拉框事件

        private ICommand _horizontalAxisChangeCommand;
        /// <summary>
        /// 横坐标下拉框改变事件
        /// </summary>
        public ICommand HorizontalAxisChangeCommand => _horizontalAxisChangeCommand ?? (_horizontalAxisChangeCommand = new RelayCommand<object>(o =>
        {
            // The command parameter must be the combo box itself; its SelectedIndex has already
            // moved to the new choice.
            ComboBox comboBox = o as ComboBox;
            // Picking the axis already used vertically snaps the box back to the old horizontal
            // index and shows a notice instead of accepting it.
            if (comboBox.SelectedIndex == VerticalIndex)
            {
                comboBox.SelectedIndex = HorizontalIndex;
                MessageBox.Show(SD.ResourceService.GetString("NcTune.QEC.HVSameAxisInfo"), SD.ResourceService.GetString("NcTune.QEC.HVSameAxisTitle"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
            }
            else
            {
                // Going through the property stores the index in the study and refreshes which
                // vertical entries are enabled.
                HorizontalIndex = comboBox.SelectedIndex;
            }
        }));

        private ICommand _verticalAxisChangeCommand;
        /// <summary>
        /// 纵坐标下拉框改变事件
        /// </summary>
        public ICommand VerticalAxisChangeCommand => _verticalAxisChangeCommand ?? (_verticalAxisChangeCommand = new RelayCommand<object>(o =>
        {
            // Mirror of the horizontal handler, guarding against choosing the axis already used
            // horizontally.
            ComboBox comboBox = o as ComboBox;
            if (comboBox.SelectedIndex == HorizontalIndex) //横坐标的索引与纵坐标的新索引一样
            {
                comboBox.SelectedIndex = VerticalIndex; //纵坐标下拉框指向旧索引
                MessageBox.Show(SD.ResourceService.GetString("NcTune.QEC.HVSameAxisInfo"), SD.ResourceService.GetString("NcTune.QEC.HVSameAxisTitle"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
            }
            else
            {
                VerticalIndex = comboBox.SelectedIndex; //纵坐标索引等于该新索引
            }
        }));
        #endregion

        #region Ctor & Public Method
        /// <summary>
        /// Order matters: the study must exist before the axis lists and file paths are set, and
        /// the file paths must be set before the learned area and error table are read.
        /// </summary>
        public InnerQECStudyViewModel(Channel channel)
        {
            ownerChannel = channel;
            ownerQEC = channel.QEC_V3;
            // A channel without the QEC module cannot be used here, so construction fails with an
            // exception.
            if (ownerQEC == null)
            {
                throw new Exception("通道中不存在循圆模块！");
            }
            // A missing work-coordinate module only logs a warning; the study and frame commands
            // read it later.
            workCoor = channel.WorkCoor;
            if (workCoor == null)
            {
                Log.Warning("通道中不存在工件坐标系模块！");
            }

            qecStudy = ownerQEC.Study;
            //初始化轴系列表
            for (int i = 0; i < ownerChannel.Axes.Length; i++)
            {
                // Each axis is disabled in one list when the other list already uses it; with
                // three axes, H = 0 and V = 1, the horizontal list enables axes 0 and 2 and the
                // vertical list enables 1 and 2.
                bool HorizaontalIsEnable = !(i == VerticalIndex);
                bool VerticalIsEnable = !(i == HorizontalIndex);
                HorizontalAxisList.Add(new AxisEntity(ownerChannel.Axes[i].Name, HorizaontalIsEnable));
                VerticalAxisList.Add(new AxisEntity(ownerChannel.Axes[i].Name, VerticalIsEnable));
            }

            //初始化列表值
            radiusList = new double[6] { 0, 0, 0, 0, 0, 0 };
            speedList = new double[6] { 0, 0, 0, 0, 0, 0 };

            //设置记录文档
            qecStudy.SetRecordFilePath(ownerQEC.QecDataPath);
            // Both data files are registered with the study before any read, so UpdataStudiedArea
            // and UpdataErrorList below use them.
            qecStudy.SetRecordErrorFilePath(ownerQEC.ErrorDataPath);
            // The value from MCC.Instance.T is multiplied by 1000 before being handed to the
            // study.
            double T = MCC.Instance.T;
            qecStudy.SetT(T * 1000);

            //更新学习过的区域
            UpdataStudiedArea();
            //刷新错误列表
            UpdataErrorList();
            //订阅环迹学习完成前的事件
            qecStudy.QECStudyFinished -= QecStudy_QECStudyFinished;
            // Removing before adding keeps exactly one handler attached to the study's finish
            // event.
            qecStudy.QECStudyFinished += QecStudy_QECStudyFinished;

            //订阅语言变更事件
            ChannelSelectedIndex = ChannelManager.CurrentChannel.Index;
            // The timer starts after the initial refresh, so state polling begins only once the
            // lists and area hold data.
            timer = new System.Timers.Timer();
            timer.Interval = 50;
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
            // Subscribed last; Dispose removes this handler and the other two subscriptions.
            SD.ResourceService.LanguageChanged += ResourceService_LanguageChanged;
        }

        /// <summary>
        /// Names and unit labels are built from resources on each read, so re-raising them is
        /// enough to retranslate them.
        /// </summary>
        private void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            var temp = ChannelSelectedIndex;
            this.RaisePropertyChanged("ChannelsName");
            this.RaisePropertyChanged("RadiusLabel");
            this.RaisePropertyChanged("SpeedLabel");
            // Reassigning the same index makes the setter rebuild ChannelSelectedItem from the
            // newly translated names.
            ChannelSelectedIndex = temp;
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread; Invoke blocks until the UI thread has copied both
            // states, so the command re-queries raised by their setters happen on the UI thread,
            // and the null check skips work during application shutdown.
            System.Windows.Application.Current?.Dispatcher.Invoke(new Action(() =>
            {
                this.QecStudyState = qecStudy.State;
                this.QecChannelState = ownerChannel.State;
            }));
            // Raised from the timer thread after the states are copied, so the progress bar
            // refreshes every tick.
            this.RaisePropertyChanged("QECStudyProgress");
        }

        /// <summary>
        /// BeginInvoke queues the refresh on the UI thread without blocking the thread that raised
        /// the event, since QECErrorList is bound to the view.
        /// </summary>
        private void QecStudy_QECStudyFinished()
        {
            //等待学习完成后测试对应的区域半径以及速度
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdataStudiedArea();
                UpdataErrorList();
            }));
        }
        /// <summary>
        /// 更新错误列表
        /// </summary>
        public void UpdataErrorList()
        {
            // The table is rebuilt from scratch each call, so row positions and Ids always match
            // the study's current order.
            QECErrorList.Clear();
            List<ArcQuadrantsError> arcQuadrantsErrorList = new List<ArcQuadrantsError>();
            int quandrantErrorCount = 0;
            // The study fills both the list and the count; the loop trusts the returned count
            // rather than the list's own length.
            this.qecStudy.GetQuandrantsErrorGroups(ref arcQuadrantsErrorList, ref quandrantErrorCount);
            for (int i = 0; i < quandrantErrorCount; i++)
            {
                var date = arcQuadrantsErrorList[i].CurDate.ToString();
                var radius = arcQuadrantsErrorList[i].CurRadius;
                var speed = arcQuadrantsErrorList[i].CurSpeed;
                // Each of the four quadrant values is multiplied by 1000 for display, so 0.0012
                // shows as 1.2.
                double firstErrorValue = arcQuadrantsErrorList[i].ErrorValues[0] * 1000;
                double secondErrorValue = arcQuadrantsErrorList[i].ErrorValues[1] * 1000;
                double thirdErrorValue = arcQuadrantsErrorList[i].ErrorValues[2] * 1000;
                double forthErrorValue = arcQuadrantsErrorList[i].ErrorValues[3] * 1000;
                // The loop index becomes the row Id, which RemoveQuandrantErrorCommand later
                // passes back to the study.
                QECErrorList.Add(new ErrorDataEntity(i, date, radius, speed, firstErrorValue, secondErrorValue, thirdErrorValue, forthErrorValue));
            }
            (ClearArcQuandrantsErrorCommand as RelayCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 已学习的补偿量区域
        /// </summary>
        private void UpdataStudiedArea()
        {
            try
            {
                StudyDataArea studyDataArea = new StudyDataArea();
                // A non-success result logs a warning, yet the struct's fields are still copied to
                // the four properties below.
                var result = qecStudy.GetStudyDataArea(ref studyDataArea);
                if (result != QECDATAINFO.QECDATAINFO_SUCCESS)
                {
                    Log.Warning(ICSharpCode.Core.ResourceService.GetString("NcTune.QEC.ReadAreaFail"));
                }
                StudiedMaxRadiu = studyDataArea.MaxRadius;
                StudiedMinRadiu = studyDataArea.MinRadius;
                StudiedMaxSpeed = studyDataArea.MaxSpeed;
                StudiedMinSpeed = studyDataArea.MinSpeed;
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so a failed read leaves the previous values on
                // screen.
                Log.Warning("UpdataStudiedArea异常：" + e.Message);
            }
        }

        /// <summary>
        /// Marks the entry matching VerticalIndex as unavailable for the horizontal axis and all
        /// others as available.
        /// </summary>
        private void UpdateHorizontalAxisList()
        {
            for (int i = 0; i < this.HorizontalAxisList.Count; i++)
            {
                bool isEnable = !(i == VerticalIndex);
                HorizontalAxisList[i].IsEnable = isEnable;
            }
        }

        /// <summary>
        /// Same rule for the vertical list, disabling only the entry matching HorizontalIndex.
        /// </summary>
        private void UpdateVerticalAxisList()
        {
            for (int i = 0; i < this.VerticalAxisList.Count; i++)
            {
                bool isEnable = !(i == HorizontalIndex);
                VerticalAxisList[i].IsEnable = isEnable;
            }
        }

        /// <summary>
        ///检查环补偿模式QEC_1.QecMode:0-自动选择，1-速度-电流复合补偿，2-力矩FC，3-高级力矩FC
        /// </summary>
        /// <returns></returns>
        private bool CheckQecMode()
        {
            // Read with a default of 4, so a missing parameter falls into the default branch below
            // and is reported as a wrong mode.
            var qecModeString = PhoenixDelegate.Get<object>($"#Pmts[\"QEC_{ownerChannel.Name}\"].QecMode", 4).ToString();
            int QecMode;
            if (int.TryParse(qecModeString, out QecMode))
            {
                // Only modes 0 and 1 allow learning; mode 0 is switched to 1 before returning
                // true.
                if (QecMode != 0 &&
                    QecMode != 1)
                {
                    string ModeInfoString = string.Empty;
                    switch (QecMode)
                    {
                        case 2:
                            ModeInfoString = SD.ResourceService.GetString("NcTune.QEC.ModeTorqueFC");
                            break;
                        case 3:
                            ModeInfoString = SD.ResourceService.GetString("NcTune.QEC.ModeAdvancedTorqueFC");
                            break;
                        // Any other integer, such as 4 or a negative value, gets the generic
                        // wrong-mode text in the warning.
                        default:
                            ModeInfoString = SD.ResourceService.GetString("NcTune.QEC.ModeWrong");
                            break;
                    }

                    Log.Warning(string.Format(SD.ResourceService.GetString("NcTune.QEC.WrongQuadrantCompensation"), ModeInfoString));
                    return false;
                }
                else if (QecMode == 0) //QecMode-自动选择
                {
                    /*更新为速度-电流复合补偿模式*/
                    PhoenixDelegate.Set($"#Pmts[\"QEC_{ownerChannel.Name}\"].QecMode", 1);
                    // After setting mode 1, the channel's parameters are flagged for saving and
                    // compensation is switched on and saved as well.
                    PhoenixDelegate.Set($"#Pmts[\"QEC_{ownerChannel.Name}\"].Save", true);
                    PhoenixDelegate.Set($"{Phoenix.Prefix_Sharp}{ownerChannel.Name}.QEC.IsQecOn", true);
                    PhoenixDelegate.Set($"{Phoenix.Prefix_Sharp}{ownerChannel.Name}.QEC.Save", true);
                }
            }
            else
            {
                // A value that does not parse as an integer blocks the command without logging a
                // warning.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置参数检查
        /// </summary>
        /// <param name="result"></param>
        public void SetCheckTypeDone(bool result)
        {
            // Lets outside code set the same shared flag the property setters use, for example to
            // block starting after input is rejected elsewhere.
            isCheckTypeDone = result;
        }

        #endregion

        /// <summary>
        /// Guards against running the cleanup twice when Dispose is called more than once.
        /// </summary>
        private bool _isDisposed;
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so the unsubscriptions and timer teardown run only
            // once.
            if (_isDisposed)
            {
                return;
            }

            // Events are detached before the timer stops, so neither handler keeps this instance
            // reachable from the study or resource service.
            SD.ResourceService.LanguageChanged -= ResourceService_LanguageChanged;
            qecStudy.QECStudyFinished -= QecStudy_QECStudyFinished;
            if (timer != null)
            {
                timer.Elapsed -= Timer_Elapsed;
                timer.Stop();
                timer.Dispose();
                timer = null;
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Public entry point used by owners of the view model; it runs the shared cleanup and
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
