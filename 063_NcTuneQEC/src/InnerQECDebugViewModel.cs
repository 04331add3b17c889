/*
 * Backs a WPF view for tuning quadrant error compensation on one channel. It loads per-quadrant
 * compensation parameters into editable grid rows, runs a circle test on two chosen axes, and
 * turns the recorded path into an angle-to-error curve and a roundness value. The selected mode
 * index, 0 to 3, drives most of the behaviour: it picks which row set from QECDataDic is shown,
 * which parameter target is written before a test (QEC_V3 fields for mode 1, TorqueFeedFwd leaves
 * for modes 2 and 3), and what DoSave persists. StartTestCommand hooks WaitTestFinished to the
 * application idle tick, and that handler polls until the channel is Ready again before it
 * collects results. In mode 3 each finished test is appended to QECErrorList, and two such records
 * on the same axes feed DoAdvancedCalculate, whose fitted M and N values can be applied back to
 * the grid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using WorkCoor = Obledex.Phoenix.MotionControl.Core.WorkCoor;
using Runtime = Obledex.Phoenix.Framework.Runtime;
using AxisType = Obledex.Phoenix.MotionControl.Axis.AxisType;
using NcTune.Delegate;
using Obledex.Phoenix.LogService;

namespace NcTune.QEC
{
    /// <summary>
    /// One instance serves one channel. The constructor throws unless the channel has both a QEC_V3
    /// module and a WorkCoor module, and it does so before any row set or event subscription is
    /// built.
    /// </summary>
    public class InnerQECDebugViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region 私有成员
        /// <summary>
        /// QEC module of the channel. Its indexer entries [0] and [1] receive the mode 1 parameters
        /// before a test, and its Study and Adjust parts are cached in the two fields below.
        /// </summary>
        private QEC_V3 ownerQEC;
        private Channel ownerChannel;
        /// <summary>
        /// Reads and stores parameter groups keyed by test radius and speed, in the record file set
        /// in the constructor. Its QECStudyFinished event triggers a full rebuild of every row set.
        /// </summary>
        private QECStudy_V3 qecStudy;
        /// <summary>
        /// Runs the circle test. Its IsTesting flag gates every command that moves axes or saves,
        /// and after a test its GetCircleData returns the recorded path together with the quadrant
        /// errors and the roundness.
        /// </summary>
        private QECAdjust_V3 qecAdjust;
        private const int QUADRANTS = 4;
        /// <summary>
        /// Holds four groups in the order horizontal positive, horizontal negative, vertical
        /// positive, vertical negative, the order in which SetParamGroupData fills them.
        /// qecStudy.GetParamGroup refills the same array in place, and SaveCurParamGroup receives
        /// it when saving.
        /// </summary>
        private QECParamGroup[] qecParamGroup = new QECParamGroup[QUADRANTS];
        /// <summary>
        /// Format string for the mode parameter path. {0} takes Phoenix.Prefix_Sharp and {1} takes
        /// the channel name, and the accessor for the resulting path is cached in dataAccessor.
        /// </summary>
        private readonly string QECModeKey = "{0}Pmts[\"QEC_{1}\"].QecMode";
        /// <summary>
        /// Suffix appended after the prefix and the channel name in SaveQEC_ON to reach the on/off
        /// flag that follows the mode.
        /// </summary>
        private readonly string QEC_ON = ".QEC.IsQecOn";
        private string _qECModeKeyPath = string.Empty;
        /// <summary>
        /// Accessor for the mode parameter. It is null when the path is not found, and then the
        /// mode keeps its initial value and DoSave only logs a warning.
        /// </summary>
        private MemberAccessor dataAccessor;
        /// <summary>
        /// Raw path of dataAccessor. Every Phoenix.ValueChanged event is compared against it, so
        /// OnDataChanged reacts only to changes of the mode parameter.
        /// </summary>
        private string rawPath = string.Empty;
        /// <summary>
        /// Per-quadrant errors of the last finished test, with -1 meaning no result yet.
        /// UpdateDataCommand saves these values together with the mode 1 parameter group.
        /// </summary>
        private double[] quadrantErrors = new double[] { -1, -1, -1, -1 };
        /// <summary>
        /// Result of an extra input check reported from outside through SetCheckTypeDone.
        /// StartTestCommand refuses to start while it is false, in addition to checking each grid
        /// row.
        /// </summary>
        private bool isCheckTypeDone = true;

        private WorkCoor workCoor;
        /// <summary>
        /// These radii are only stored here and exposed for binding through the RotaryRadius
        /// properties.
        /// </summary>
        private double _horizontalAxisRotaryRadius = 0.0;
        private double _verticalAxisRotaryRadius = 0.0;

        /// <summary>
        /// Default circle radius and feed, chosen by the unit system active when the view model is
        /// created. A later change of unit system does not alter them.
        /// </summary>
        private double testRadius = UnitService.UnitSystem != UnitSystem.MetricSystem ? 5.08 : 5;//圆半径
        private double testSpeed = UnitService.UnitSystem != UnitSystem.MetricSystem ? 3048 : 3000;//进给速度
        #endregion

        #region 属性
        #region 基础参数数据
        /// <summary>
        /// Row sets per mode index: key 1 holds the seven QEC_V3 parameter rows, key 2 the four
        /// torque feedforward rows ending in S, and key 3 the five rows ending in M and N. Mode 0
        /// has no key, so selecting it leaves QECDataCollection as it was.
        /// </summary>
        public Dictionary<int, ObservableCollection<QECDataEntity>> QECDataDic { get; set; } = new Dictionary<int, ObservableCollection<QECDataEntity>>();
        /// <summary>
        /// 循环参数数据集
        /// </summary>
        public ObservableCollection<QECDataEntity> QECDataCollection { get; set; } = new ObservableCollection<QECDataEntity>();
        /// <summary>
        /// 补偿数据集
        /// </summary>
        public ObservableCollection<AdvancedDataEntity> QECErrorList { get; set; } = new ObservableCollection<AdvancedDataEntity>();

        private string _horizontalAxisName = "X";
        public string HorizontalAxisName
        {
            get { return _horizontalAxisName; }
            set
            {
                // A name change also notifies the derived index, rotary flag and radius bindings,
                // because those getters look the axis up by this name.
                if (_horizontalAxisName != value)
                {
                    _horizontalAxisName = value;
                    RaisePropertyChanged(() => HorizontalAxisName);
                    RaisePropertyChanged(() => HorizontalAxisIndex);
                    RaisePropertyChanged(() => HorizontalAxisIsRotary);
                    RaisePropertyChanged(() => HorizontalAxisRotaryRadius);
                }
            }
        }
        public int HorizontalAxisIndex
        {
            get
            {
                // Finds the axis by name among the channel axes and returns -1 when none matches.
                // StartTestCommand rejects -1 and rejects the same index on both axes.
                return this.ownerChannel.Axes.FirstOrDefault(axis => axis.Name == HorizontalAxisName)?.Index ?? -1;
            }
        }

        public bool HorizontalAxisIsRotary
        {
            get
            {
                // Indexes Axes directly with HorizontalAxisIndex, so the name must match a channel
                // axis for this getter to work. It reports true for axes of type Intp.
                var axis = this.ownerChannel.Axes[HorizontalAxisIndex];
                return axis.Type == AxisType.Intp;
            }
        }

        public double HorizontalAxisRotaryRadius
        {
            get { return _horizontalAxisRotaryRadius; }
            set
            {
                if (_horizontalAxisRotaryRadius != value)
                {
                    _horizontalAxisRotaryRadius = value;
                    RaisePropertyChanged(() => HorizontalAxisRotaryRadius);
                }
            }
        }

        
        private string _verticalAxisName = "Y";
        public string VerticalAxisName
        {
            get { return _verticalAxisName; }
            set
            {
                // Mirrors the horizontal name setter: the derived vertical bindings are notified
                // together with the name.
                if (_verticalAxisName != value)
                {
                    _verticalAxisName = value;
                    RaisePropertyChanged(() => VerticalAxisName);
                    RaisePropertyChanged(() => VerticalAxisIndex);
                    RaisePropertyChanged(() => VerticalAxisIsRotary);
                    RaisePropertyChanged(() => VerticalAxisRotaryRadius);
                }
            }
        }
        public int VerticalAxisIndex
        {
            get
            {
                // Same lookup as HorizontalAxisIndex, applied to the vertical axis name, with -1
                // when no axis matches.
                return this.ownerChannel.Axes.FirstOrDefault(axis => axis.Name == VerticalAxisName)?.Index ?? -1;
            }
        }

        public bool VerticalAxisIsRotary
        {
            get
            {
                // Same direct lookup as the horizontal flag, so VerticalAxisName must name an
                // existing axis.
                var axis = this.ownerChannel.Axes[VerticalAxisIndex];
                return axis.Type == AxisType.Intp;
            }
        }

        public double VerticalAxisRotaryRadius
        {
            get { return _verticalAxisRotaryRadius; }
            set
            {
                if (_verticalAxisRotaryRadius != value)
                {
                    _verticalAxisRotaryRadius = value;
                    RaisePropertyChanged(() => VerticalAxisRotaryRadius);
                }
            }
        }

        /// <summary>
        /// 通道轴名称列表
        /// </summary>
        public List<string> AxisNameList
        {
            get
            {
                // Builds a new list from the channel axes, in channel order, on every read.
                List<string> axisNameList = new List<string>();
                foreach (var axis in ownerChannel.Axes)
                {
                    axisNameList.Add(axis.Name);
                }
                return axisNameList;
            }
        }

        /// <summary>
        /// 工作模式集合
        /// </summary>
        public List<string> QECModeList
        {
            get
            {
                // The four localized names sit at positions equal to the mode indices 0 to 3 used
                // throughout the class. The list is rebuilt on each read, so a language change
                // shows the new text.
                return new List<string>() { ResourceService.GetString("NcTune.QEC.ModeNotCompensated"),
                                            ResourceService.GetString("NcTune.QEC.ModeSpeedFeedFC"),
                                            ResourceService.GetString("NcTune.QEC.ModeTorqueFC"),
                                            ResourceService.GetString("NcTune.QEC.ModeAdvancedTorqueFC") };

            }
        }

        /// <summary>
        /// 当前选定循环模式
        /// </summary>
        private int selectedQECModeIndex;
        public int SelectedQECModeIndex
        {
            get { return selectedQECModeIndex; }
            set 
            {
                // The notifications and the row reload run even when the value is unchanged.
                // Assigning the same index again therefore still refreshes the rows and the
                // description, and the language change handler relies on this.
                if (selectedQECModeIndex!=value)
                {
                    selectedQECModeIndex = value;
                }
                RaisePropertyChanged("SelectedQECModeIndex");
                RaisePropertyChanged("DataVisibility");
                RaisePropertyChanged("ShowAdvancedVisibility");

                // Swaps QECDataCollection to the row set stored for the new index and takes the
                // description from that set's first row.
                RaiseQECDataCollectionChanged(selectedQECModeIndex);
            }
        }

        /// <summary>
        /// 显示"循环数据"DataGrid
        /// </summary>
        public Visibility DataVisibility
        {
            get
            {
                // Grid rows are shown for modes 1 to 3. Mode 0 has no row set in QECDataDic.
                if (SelectedQECModeIndex != 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 误差回转数据字典
        /// </summary>
        private Dictionary<double, double> circleErrs;
        /// <summary>
        /// Maps angle in radians to radial error. GetErrData builds it after a test, and it is
        /// replaced with an empty map when a test starts or is stopped.
        /// </summary>
        public Dictionary<double, double> CircleErrs
        {
            get { return circleErrs; }
            set
            {
                circleErrs = value;
                RaisePropertyChanged(() => CircleErrs);
            }
        }

        /// <summary>
        /// 试验分辨率
        /// </summary>
        private string resolution;
        public string Resolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
                RaisePropertyChanged(() => Resolution);
            }
        }
        /// <summary>
        /// 圆半径
        /// </summary>
        public double TestRadius
        {
            get { return testRadius; }
            set
            {
                // Differences below 1e-9 count as equal, so entering the same value again does not
                // reset the result.
                if (Math.Abs(testRadius - value) < 0.000000001)
                    return;
                testRadius = value;
                // A new radius invalidates the last result, and UpdateDataCommand then refuses to
                // save until another test finishes. UpdateDataCollection(false) reloads the stored
                // group that matches the new radius and speed.
                IsFinished = false;
                UpdateDataCollection(false);
                RaisePropertyChanged(() => TestRadius);
            }
        }

        /// <summary>
        /// 进给速度
        /// </summary>
        public double TestSpeed
        {
            get { return testSpeed; }
            set
            {
                // Parameter groups are stored per radius and speed pair, so changing the speed
                // reloads the matching group and clears IsFinished, exactly as TestRadius does.
                if (Math.Abs(testSpeed - value) < 0.000000001)
                    return;
                testSpeed = value;
                IsFinished = false;
                UpdateDataCollection(false);
                RaisePropertyChanged(() => TestSpeed);
            }
        }

        /// <summary>
        /// Set once by SetResolution. The two resolution commands step Resolution forward or back
        /// through this list.
        /// </summary>
        public List<string> ResolutionList { get; private set; }

        public ChannelState State
        {
            get { return ownerChannel.State; }
        }

        /// <summary>
        /// True after a test completes or is stopped, and false after a radius or speed edit.
        /// UpdateDataCommand only saves while it is true.
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// 象限误差
        /// </summary>
        private double roundness;
        /// <summary>
        /// Roundness returned by qecAdjust.GetCircleData for the last finished test.
        /// </summary>
        public double Roundness
        {
            get { return roundness; }
            set
            {
                roundness = value;
                RaisePropertyChanged(() => Roundness);
            }
        }

        #region 显示信息
        private string descriptionKey = "NcTune.QEC.DelayDes";

        /// <summary>
        /// Joins a fixed heading string with the text for DescriptionKey. Both are looked up on
        /// each read, so they follow the current language.
        /// </summary>
        public string CurrentDescription
        {
            get
            {
                return ResourceService.GetString("NcTune.QEC.Dec") + 
                       ResourceService.GetString(DescriptionKey);
            }
        }

        public string DescriptionKey
        {
            get { return descriptionKey; }
            set
            {
                // Blank keys are ignored, so the previous description stays.
                if(string.IsNullOrWhiteSpace(value))
                {
                    return;
                }
                this.descriptionKey = value; 
                RaisePropertyChanged(() => DescriptionKey); 
                RaisePropertyChanged(() => CurrentDescription);
            }
        }
        #endregion

        #region 高级功能
        public Visibility ShowAdvancedVisibility
        {
            get
            {
                // The advanced M/N tools appear only in mode 3, the only mode whose row set
                // includes M and N.
                if (SelectedQECModeIndex == 3)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public List<AdvancedDataEntity> selectedItems;
        /// <summary>
        /// Records picked in the advanced calculation list. AdvancedCalculateCommand acts only when
        /// exactly two are selected.
        /// </summary>
        public List<AdvancedDataEntity> SelectedItems
        {
            get { return selectedItems; }
            set
            {
                selectedItems = value;
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Holds the M result and then the N result of the last advanced calculation.
        /// ResultApplyCommand copies them into rows 3 and 4 of the shown set.
        /// </summary>
        public List<PlaneDataEntity> AdvancedResultList { get; set; }
        #endregion
        #endregion
        #endregion


        #region 响应命令

        /*************************QEC圆试验开始***************************/
        private ICommand startTestCommand;
        public ICommand StartTestCommand
        {
            get
            {
                if (startTestCommand == null)
                {
                    startTestCommand = new RelayCommand(() =>
                    {
                        // Both axes must exist in the channel and must differ. An index of -1
                        // means the name was not found.
                        if (this.HorizontalAxisIndex == this.VerticalAxisIndex || this.HorizontalAxisIndex < 0 || this.VerticalAxisIndex < 0)
                        {
                            Log.Warning(ResourceService.GetString("NcTune.QEC.SetAxisCorrect"));
                            return;
                        }

                        // Switches the channel to Auto mode first. If the switch fails, the test
                        // is dropped without a message.
                        if (ownerChannel.Mode != "Auto")
                        {
                            if (!ModeManager.ToAuto(ownerChannel))
                                return;
                        }
                        
                        // When the channel requires homing at start, it must already be homed
                        // before a test can run.
                        if (ownerChannel.NeedStartBackHome)
                        {
                            if (!ownerChannel.IsHomed)
                            {
                                Log.Warning(ResourceService.GetString("NcTune.QEC.NeedIsHomed"));
                                return;
                            }
                        }

                        if (qecAdjust.IsTesting)   // 如果正在试验，则退出
                            return;
                        // Accepts radii from 0.5 to 10000 with a tiny tolerance on both limits, so
                        // 0.5 and 10000 themselves pass.
                        if (this.TestRadius < 0.499999999 || this.TestRadius > 10000.000000001)//极限值
                        {
                            Log.Warning(ResourceService.GetString("NcTune.QEC.TestRadiusError"));
                            return;
                        }

                        // A failed check on any grid row, or a failed external check, blocks the
                        // test.
                        if (QECDataCollection.Where(t => t.IsCheckTypeDone == false).ToList().Count > 0 || !this.isCheckTypeDone)//检查输入
                        {
                            Log.Warning(ResourceService.GetString("NcTune.QEC.SetParamCorrect"));
                            return;
                        }
                        

                        // The circle centre is the current work position of the two test axes, so
                        // the circle is run around wherever the axes stand. GetErrData later
                        // measures radii from this same centre.
                        ArrayData<double> workPos = this.workCoor.Current.WorkCoor;
                        this.adjustParam = new QECAdjustParam
                        {
                            HorizontalIndex = HorizontalAxisIndex,
                            VerticalIndex = VerticalAxisIndex,
                            QuadrantError = new double[]{-1,-1,-1,-1},

                            TestRadius = this.TestRadius,        // 圆半径
                            TestSpeed = this.TestSpeed,         // 进给速度

                            Abscissa = workPos[HorizontalAxisIndex],  // 圆心横坐标
                            Ordinate = workPos[VerticalAxisIndex],  // 圆心纵坐标

                        };
                        // Writes the selected mode and the on/off flag derived from it to the
                        // parameter store before the test starts, without waiting for
                        // UpdateDataCommand.
                        DoSave();

                        if(SelectedQECModeIndex == 1)
                        {
                            // Copies the grid into qecParamGroup and then into the QEC module.
                            // ownerQEC[0] receives groups 0 and 1 (horizontal) and ownerQEC[1]
                            // receives groups 2 and 3 (vertical); the even group fills the
                            // N-prefixed fields and the odd group the P-prefixed ones.
                            UpdateParamGroup(QECDataCollection);
                            if (qecParamGroup != null && qecParamGroup.Length >= 4)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    int positiveIndex = i * 2;
                                    int negativeIndex = i * 2 + 1;
                                    this.ownerQEC[i].NDelay = this.qecParamGroup[positiveIndex].Delay;
                                    this.ownerQEC[i].NRiseType = this.qecParamGroup[positiveIndex].RiseType;
                                    this.ownerQEC[i].NRiseTime = this.qecParamGroup[positiveIndex].RiseTime;
                                    this.ownerQEC[i].NKeepTime = this.qecParamGroup[positiveIndex].KeepTime;
                                    this.ownerQEC[i].NCompValue = this.qecParamGroup[positiveIndex].CompValue;
                                    this.ownerQEC[i].NAttenuationCoeff = this.qecParamGroup[positiveIndex].AttenuationCoeff;
                                    this.ownerQEC[i].NAttenuationTConst = this.qecParamGroup[positiveIndex].AttenuationTConst;
                                    this.ownerQEC[i].PDelay = this.qecParamGroup[negativeIndex].Delay;
                                    this.ownerQEC[i].PRiseType = this.qecParamGroup[negativeIndex].RiseType;
                                    this.ownerQEC[i].PRiseTime = this.qecParamGroup[negativeIndex].RiseTime;
                                    this.ownerQEC[i].PKeepTime = this.qecParamGroup[negativeIndex].KeepTime;
                                    this.ownerQEC[i].PCompValue = this.qecParamGroup[negativeIndex].CompValue;
                                    this.ownerQEC[i].PAttenuationCoeff = this.qecParamGroup[negativeIndex].AttenuationCoeff;
                                    this.ownerQEC[i].PAttenuationTConst = this.qecParamGroup[negativeIndex].AttenuationTConst;
                                }
                            }
                            // Mode 1 is the only mode that passes true as the second argument of
                            // StartTest.
                            this.qecAdjust.StartTest(this.adjustParam, true);/**速度前馈带摩擦补偿模式循圆试验**/
                        }
                        else if(SelectedQECModeIndex == 2||SelectedQECModeIndex ==3)
                        {
                            // Modes 2 and 3 write the axis indices and the torque feedforward
                            // leaves to the parameter store, and set its Save flag, before the
                            // test starts.
                            SetParamGroupDataFromPhoenix(QECDataCollection);
                            this.qecAdjust.StartTest(this.adjustParam, false);/**转矩前馈带摩擦模型循圆试验和高级前馈带高级摩擦补偿模式的循圆试验**/
                        }
                        else if(SelectedQECModeIndex == 0)
                        {
                            this.qecAdjust.StartTest(this.adjustParam, false);/**不补偿模式的循圆试验**/
                        }
                        // Clears the previous curve, then checks for completion on every idle tick
                        // of the main timer.
                        CircleErrs = new Dictionary<double, double>();
                        Runtime.Instance.Application.MajorTimer.IdleTick += WaitTestFinished;
                    }, () =>
                    {
                        // A test can start only while the channel is Ready and no test is running.
                        if (ownerChannel.State != ChannelState.Ready)
                            return false;
                        if (qecAdjust.IsTesting)
                            return false;
                        return true;
                    });
                }
                return startTestCommand;
            }
        }

        private QECAdjustParam adjustParam;

        /// <summary>
        /// Runs on each idle tick after a start. It returns at once while the channel is not Ready,
        /// and once the channel is Ready it unsubscribes itself, so it handles a single completion.
        /// </summary>
        private void WaitTestFinished(object sender, EventArgs e)
        {
            if (ownerChannel.State != ChannelState.Ready)
            {
                return;
            }
            Runtime.Instance.Application.MajorTimer.IdleTick -= WaitTestFinished;

            // If the test was already stopped through StopTestCommand, IsTesting is false here and
            // no result is collected.
            if (this.qecAdjust.IsTesting)
            {
                this.qecAdjust.StopTest();

                double roundness = 0;
                // Through its ref arguments GetCircleData fills adjustParam.QuadrantError and
                // roundness, and it returns the recorded path that GetErrData turns into the
                // curve.
                var pos = qecAdjust.GetCircleData(ref this.adjustParam, ref roundness, true);
                for (int i = 0; i < QUADRANTS; i++)
                {
                    // The errors are copied out so UpdateDataCommand can save them, because the
                    // next start replaces adjustParam.
                    quadrantErrors[i] = this.adjustParam.QuadrantError[i];
                }
                IsFinished = true;
                Roundness = roundness;
                CircleErrs = GetErrData(pos);
                UpdataErrorList(adjustParam);
            }
        }

        /// <summary>
        /// In mode 3, records the finished test as one entry built from the test parameters, the M
        /// and N rows in use (rows 3 and 4 of the mode 3 set) and the two axis names. Two such
        /// entries feed the advanced calculation.
        /// </summary>
        public void UpdataErrorList(QECAdjustParam param)
        {
            if (SelectedQECModeIndex == 3)
            {
                QECErrorList.Add(new AdvancedDataEntity(param, new PlaneDataEntity(QECDataCollection[3], "NcTune.QEC.ParamM"), new PlaneDataEntity(QECDataCollection[4], "NcTune.QEC.ParamN"), HorizontalAxisName, VerticalAxisName));
            }
        }

        /// <summary>
        /// Called from outside to report an additional input check. StartTestCommand reads the
        /// stored result.
        /// </summary>
        public void SetCheckTypeDone(bool result)
        {
            isCheckTypeDone = result;
        }

        private ICommand stopTestCommand;
        public ICommand StopTestCommand
        {
            get
            {
                if (stopTestCommand == null)
                {
                    stopTestCommand = new RelayCommand(() =>
                    {
                        // Stopping marks the test finished and clears the curve. WaitTestFinished
                        // then finds IsTesting false and collects nothing.
                        if (!qecAdjust.IsTesting)
                            return;
                        qecAdjust.StopTest();
                        IsFinished = true;
                        CircleErrs = new Dictionary<double, double>();
                    }, () =>
                    {
                        if (!qecAdjust.IsTesting)
                            return false;
                        return true;
                    });
                }
                return stopTestCommand;
            }
        }

        private ICommand increaseResolutionCommand;
        public ICommand IncreaseResolutionCommand
        {
            get
            {
                if (increaseResolutionCommand == null)
                {
                    increaseResolutionCommand = new RelayCommand(() =>
                    {
                        // If Resolution is not in the list, IndexOf returns -1 and this steps to
                        // the first entry. CanExecute prevents stepping past the last entry.
                        int index = ResolutionList.IndexOf(Resolution);
                        index++;
                        Resolution = ResolutionList[index];
                    }, () =>
                    {
                        if (this.ResolutionList.IndexOf(this.Resolution) + 1 >= this.ResolutionList.Count)
                            return false;
                        return true;
                    });
                }
                return increaseResolutionCommand;
            }
        }

        private ICommand decreaseResolutionCommand;
        public ICommand DecreaseResolutionCommand
        {
            get
            {
                if (decreaseResolutionCommand == null)
                {
                    decreaseResolutionCommand = new RelayCommand(() =>
                    {
                        // CanExecute disables this command at the first entry, and also when
                        // Resolution is not in the list, because IndexOf then returns -1.
                        int index = ResolutionList.IndexOf(Resolution);
                        index--;
                        Resolution = ResolutionList[index];
                    }, () =>
                    {
                        if (this.ResolutionList.IndexOf(this.Resolution) - 1 < 0)
                            return false;
                        return true;
                    });
                }
                return decreaseResolutionCommand;
            }
        }
        /*************************QEC圆试验结束***************************/

        private ICommand updateDataCommand;
        public ICommand UpdateDataCommand
        {
            get
            {
                if (updateDataCommand == null)
                {
                    updateDataCommand = new RelayCommand(() =>
                    {
                        // Saving applies the same Auto mode, homing and no-test-running checks as
                        // starting a test.
                        if (ownerChannel.Mode != "Auto")
                        {
                            if (!ModeManager.ToAuto(ownerChannel))
                                return;
                        }

                        if (ownerChannel.NeedStartBackHome)
                        {
                            if (!ownerChannel.IsHomed)
                            {
                                Log.Warning(ResourceService.GetString("NcTune.QEC.NeedIsHomed"));
                                return;
                            }
                        }

                        if (qecAdjust.IsTesting)   // 如果正在试验，则退出
                            return;
                        // IsFinished is cleared by radius or speed edits, so saving requires a
                        // test that ran with the current radius and speed.
                        if (!IsFinished)
                        {
                            Log.Warning(ResourceService.GetString("NcTune.QEC.SaveWarning"));
                            return;
                        }
                        try
                        {
                            if (SelectedQECModeIndex == 1)
                            {
                                // Mode 1 stores the grid as the parameter group for the current
                                // radius and speed, together with the measured quadrant errors.
                                // Modes 2 and 3 write to the parameter store instead, and every
                                // mode then persists the mode value and the on/off flag.
                                UpdateParamGroup(QECDataCollection);
                                qecStudy.SaveCurParamGroup(TestRadius, TestSpeed, qecParamGroup, quadrantErrors);
                            }
                            else if (SelectedQECModeIndex == 2 || SelectedQECModeIndex == 3)
                            {
                                SetParamGroupDataFromPhoenix(QECDataCollection);
                            }
                            DoSave();
                            Log.Information(ResourceService.GetString("NcTune.QEC.SaveFinished"));
                        }
                        catch (Exception ex)
                        {
                            // Any exception raised while saving is shown in a message box titled
                            // with the process name.
                            MessageBox.Show(ex.Message, Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }, () =>
                    {
                        if (ownerChannel.State != ChannelState.Ready)
                            return false;
                        if (qecAdjust.IsTesting)
                            return false;
                        return true;
                    });
                }
                return updateDataCommand;
            }
        }

        #region 高级功能
        private ICommand showAdvancedCommand;
        public ICommand ShowAdvancedCommand
        {
            get
            {
                if (showAdvancedCommand == null)
                {
                    // Opens the modal list of mode 3 error records. The command is enabled only
                    // when at least two records exist, so that a pair can be chosen.
                    showAdvancedCommand = new RelayCommand(() =>
                    {
                        advancedCalculationWindow = new AdvancedCalculationList(this);
                        advancedCalculationWindow.ShowDialog();
                    }, () =>
                    {
                        return QECErrorList?.Count >= 2;
                    });
                }
                return showAdvancedCommand;
            }
        }
        private AdvancedCalculationList advancedCalculationWindow;

        private AdvancedResultWindow advancedResultWindow;
        private ICommand advancedCalculateCommand;
        public ICommand AdvancedCalculateCommand
        {
            get
            {
                if (advancedCalculateCommand == null)
                {
                    advancedCalculateCommand = new RelayCommand(() =>
                    {
                        // Both records must use the same axis pair and must differ in radius or
                        // speed. If both matched, the two accelerations would be equal and the fit
                        // in DoAdvancedCalculate would have no solution.
                        if (SelectedItems.Count != 2)
                            return;
                        if (SelectedItems[0].HName != SelectedItems[1].HName || SelectedItems[0].VName != SelectedItems[1].VName)
                        {
                            MessageBox.Show(ResourceService.GetString("NcTune.QEC.AdvancedWarningAxisSame"));
                            return;
                        }
                        if (SelectedItems[0].Radius == SelectedItems[1].Radius && SelectedItems[0].Speed == SelectedItems[1].Speed)
                        {
                            MessageBox.Show(ResourceService.GetString("NcTune.QEC.AdvancedWarningSRNotSame"));
                            return;
                        }
                        // The fitted values are shown in a modal result window bound to
                        // AdvancedResultList.
                        DoAdvancedCalculate(SelectedItems[0], SelectedItems[1], out PlaneDataEntity MParam, out PlaneDataEntity NParam);
                        
                        AdvancedResultList = new List<PlaneDataEntity>
                        {
                            MParam,
                            NParam,
                        };
                        RaisePropertyChanged(() => AdvancedResultList);

                        advancedResultWindow = new AdvancedResultWindow(this);
                        advancedResultWindow.ShowDialog();
                    }, () =>
                    {
                        if (ownerChannel.State != ChannelState.Ready)
                            return false;
                        if (qecAdjust.IsTesting)
                            return false;
                        // Enabled only while exactly two records are selected, the channel is
                        // Ready and no test is running.
                        return SelectedItems?.Count == 2;
                    });
                }
                return advancedCalculateCommand;
            }
        }
        private ICommand clearArcQuandrantsErrorCommand;
        public ICommand ClearArcQuandrantsErrorCommand
        {
            get
            {
                if (clearArcQuandrantsErrorCommand == null)
                {
                    clearArcQuandrantsErrorCommand = new RelayCommand(() =>
                      {
                          // Removes every stored record, which also disables the advanced list
                          // command until two new mode 3 tests finish.
                          QECErrorList.Clear();
                          RaisePropertyChanged(() => QECErrorList);
                      }, () =>
                      {
                            return QECErrorList?.Count > 0;
                      });
                }
                return clearArcQuandrantsErrorCommand;
            }
        }
        private ICommand resultApplyCommand;
        public ICommand ResultApplyCommand
        {
            get
            {
                if (resultApplyCommand == null)
                {
                    resultApplyCommand = new RelayCommand(() =>
                    {
                        // Copies the fitted M values into row 3 and the N values into row 4 of the
                        // shown set, the M and N rows of the mode 3 set. The values only reach the
                        // parameter store when the grid is next written by a test start or by
                        // UpdateDataCommand.
                        QECDataCollection[3].HorizontalPositiveValue = AdvancedResultList[0].HorizontalPositiveValue;
                        QECDataCollection[3].HorizontalNegativeValue = AdvancedResultList[0].HorizontalNegativeValue;
                        QECDataCollection[3].VerticalPositiveValue = AdvancedResultList[0].VerticalPositiveValue;
                        QECDataCollection[3].VerticalNegativeValue = AdvancedResultList[0].VerticalNegativeValue;
                        QECDataCollection[4].HorizontalPositiveValue = AdvancedResultList[1].HorizontalPositiveValue;
                        QECDataCollection[4].HorizontalNegativeValue = AdvancedResultList[1].HorizontalNegativeValue;
                        QECDataCollection[4].VerticalPositiveValue = AdvancedResultList[1].VerticalPositiveValue;
                        QECDataCollection[4].VerticalNegativeValue = AdvancedResultList[1].VerticalNegativeValue;

                        QECDataCollection[3].RaiseValueChanged();
                        QECDataCollection[4].RaiseValueChanged();
                        
                        // Both advanced windows are closed once the grid rows have been notified.
                        advancedResultWindow?.Close();
                        advancedCalculationWindow?.Close();
                    }, () =>
                    {

                        return true;
                    });
                }
                return resultApplyCommand;
            }
        }
        #endregion
        #endregion

        #region 私有方法

        public InnerQECDebugViewModel(Channel channel)
        {
            // The checks below throw before any field needed by the bindings is set.
            this.ownerChannel = channel;
            this.ownerQEC = channel.QEC_V3;
            if(this.ownerQEC == null)
            {
                throw new Exception("通道中不存在循圆模块");
            }
            workCoor = channel.WorkCoor;
            if (workCoor == null)
            {
                throw new Exception("通道中不存在工件坐标系模块");
            }
            // The record file path must be set before UpdateDataCollection, which reads the group
            // for the default radius and speed from that file.
            this.qecStudy = this.ownerQEC.Study;
            this.qecAdjust = this.ownerQEC.Adjust;
            circleErrs = new Dictionary<double, double>();
            // Registers mm/s against in/s with factor 25.4 in UnitService. The CompValue and Vs
            // rows carry the mm/s unit.
            UnitService.AddUnitMap("mm/s", "in/s", 25.4);
            SetResolution();

            this.qecStudy.SetRecordFilePath(ownerQEC.QecDataPath);
            // The rows are built before the mode is read, so setting SelectedQECModeIndex below
            // finds its row set in QECDataDic.
            UpdateDataCollection();
            // Example: for channel CH1 the path is the Phoenix prefix followed by
            // Pmts["QEC_CH1"].QecMode.
            _qECModeKeyPath = string.Format(QECModeKey, Phoenix.Prefix_Sharp, this.ownerChannel.Name);
            dataAccessor = Phoenix.GetAccessor(_qECModeKeyPath);
            if (dataAccessor != null)
            {
                rawPath = dataAccessor.PhoenixPath_Raw;
                object val;
                if (dataAccessor.GetMemberValue(out val))
                {
                    try
                    {
                        int index;
                        // A stored mode that is not an integer falls back to mode 0.
                        if(int.TryParse(string.Format("{0}", val), out index))
                        {
                            this.SelectedQECModeIndex = index;
                        }
                        else
                        {
                            this.SelectedQECModeIndex = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Warning(string.Format("result:{0} + {1} + {2}", val, ex.Message, ex.InnerException.StackTrace));
                    }
                    
                }
            }
            else
            {
                // Without an accessor the mode keeps its initial value 0, for which no row set
                // exists.
                Log.Warning("没有找到参数数据访问器： " + _qECModeKeyPath);
            }

            //注册值变更事件（PHoenix API）
            Phoenix.ValueChanged -= OnDataChanged;
            // Keeps the mode selection in step with changes made to the parameter store elsewhere.
            Phoenix.ValueChanged += OnDataChanged;

            this.qecStudy.QECStudyFinished -= QecStudy_QECStudyFinished;
            // A finished study reloads every row set from the record file.
            this.qecStudy.QECStudyFinished += QecStudy_QECStudyFinished;

            SD.ResourceService.LanguageChanged -= ResourceService_LanguageChanged;
            // Refreshes the localized texts when the language changes.
            SD.ResourceService.LanguageChanged += ResourceService_LanguageChanged;

            channel.StateChanged -= (sender, args) =>
                                    {
                                        RaisePropertyChanged(() => State);
                                    };
            // Forwards channel state changes so that the State binding updates.
            channel.StateChanged += (sender, args) =>
                                    {
                                        RaisePropertyChanged(() => State);
                                    };
        }


        /// <summary>
        /// 当模型中的数据已更改时发生。
        /// </summary>
        private void OnDataChanged(object sender, EventArgs args)
        {
            Phoenix.ValueChangedEventArgs vargs = args as Phoenix.ValueChangedEventArgs;
            // Reacts only to the mode parameter's raw path. Values that are not integers are
            // ignored, and the current mode stays.
            if (vargs != null && string.Equals(rawPath, vargs.RawPath))
            {
                object val;
                if (dataAccessor.GetMemberValue(out val))
                {

                    int index;
                    if(int.TryParse(string.Format("{0}", val), out index))
                    {
                        this.SelectedQECModeIndex = index;
                    }

                }
            }
        }

        private void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => CurrentDescription);
            RaisePropertyChanged(() => QECModeList);
            object val;
            if (dataAccessor.GetMemberValue(out val))
            {
                // Reassigns the stored mode, so the setter swaps the rows again and refreshes the
                // description in the new language.
                SelectedQECModeIndex = Convert.ToInt32(val);
            }
        }

        private void QecStudy_QECStudyFinished()
        {
            // A finished study may have changed the stored groups, so every row set is rebuilt.
            UpdateDataCollection();
        }

        /// <summary>
        /// 设置插补分辨率
        /// </summary>
        private void SetResolution()
        {
            // Metric steps run from 0.1 to 20 with default 0.5, and other unit systems run from
            // 0.005 to 1.6 with default 0.02. Each default is an entry of its list, so the step
            // commands can find it.
            if(UnitService.UnitSystem == UnitSystem.MetricSystem)
            {
                ResolutionList = new List<string> { "0.1", "0.2", "0.5", "1", "2", "5", "10", "20" };
                Resolution = "0.5";
            }
            else
            {
                ResolutionList = new List<string> { "0.005", "0.01", "0.02", "0.04", "0.08", "0.4", "0.8", "1.6" };
                Resolution = "0.02";
            }
        }

        /// <summary>
        /// 更新参数列表
        /// </summary>
        private void UpdateDataCollection(bool isUpdateAll = true)
        {
            try
            {
                // Loads the stored group for the current radius and speed into qecParamGroup. If
                // loading fails, the method logs a warning and returns without touching any row
                // set.
                if (this.qecStudy.GetParamGroup(this.TestRadius, this.TestSpeed, this.qecParamGroup) != QECDATAINFO.DATAINFO_OK)
                {
                    Log.Warning(ResourceService.GetString("NcTune.QEC.ReadFileError"));
                    return;
                }

                // A full rebuild happens when requested or while mode 1 is shown, because mode 1
                // is the only set that depends on radius and speed. The single | evaluates both
                // sides but gives the same result as ||.
                if (SelectedQECModeIndex == 1 | isUpdateAll)//要更新所有
                {
                    // Clears the shown collection and the dictionary, then builds all three row
                    // sets again. The sets for modes 2 and 3 read the parameter store anew.
                    QECDataCollection.Clear();
                    QECDataDic.Clear();

                    if (qecParamGroup != null && qecParamGroup.Length >= 4)
                    {
                        QECDataDic.Add(1, SetDataCollection(new QECParamGroup[] { qecParamGroup[0], qecParamGroup[1], qecParamGroup[2], qecParamGroup[3] }));
                    }
                    QECDataDic.Add(2, SetDataCollectionFromPhoenix(false));
                    QECDataDic.Add(3, SetDataCollectionFromPhoenix(true));
                    //获取后RaisePropertyChanged
                    if (QECDataDic.ContainsKey(SelectedQECModeIndex))
                    {
                        // Mode 0 has no key, so its shown collection stays the cleared one.
                        QECDataCollection = QECDataDic[SelectedQECModeIndex];
                        RaisePropertyChanged("QECDataCollection");
                    }
                }
                else if(qecParamGroup != null && qecParamGroup.Length >= 4)
                {
                    // Otherwise only the hidden mode 1 set is replaced, so it matches the new
                    // radius and speed when mode 1 is selected later.
                    QECDataDic.Remove(1);
                    QECDataDic.Add(1, SetDataCollection(new QECParamGroup[] { qecParamGroup[0], qecParamGroup[1], qecParamGroup[2], qecParamGroup[3] }));
                }
            }
            catch (Exception e)
            {
                // Exceptions here are logged as warnings rather than raised.
                Log.Warning("UpdateDataCollection异常：" + e.Message);
            }
        }

        private void RaiseQECDataCollectionChanged(int selectedQECModeIndex)
        {
            if (QECDataDic.ContainsKey(selectedQECModeIndex))
            {
                QECDataCollection = QECDataDic[selectedQECModeIndex];
                // The description follows the first row of the new set: Delay's description key in
                // mode 1, and the Fs row's key in modes 2 and 3.
                DescriptionKey = QECDataCollection.FirstOrDefault().DescriptionKey;
            }
            RaisePropertyChanged(() => QECDataCollection);
        }
       
        private ObservableCollection<QECDataEntity> SetDataCollection(QECParamGroup[] param)
        {
            // Builds the seven mode 1 rows (Delay, RiseType, RiseTime, KeepTime, CompValue,
            // AttenuationCoeff, AttenuationTConst), each holding the values of all four groups.
            // SetParamGroupData reads them back by positions 0 to 6, so this order must stay. Each
            // row also carries its unit, value type, a CheckType and a range string for input
            // checking.
            return new ObservableCollection<QECDataEntity>()
                   {
                       new QECDataEntity("NcTune.QEC.Delay", "NcTune.QEC.DelayDes", param[0].Delay, param[1].Delay, param[2].Delay, param[3].Delay, "ms", typeof(int), CheckType.Check_LE_GE, "0, 60000", this),
                       new QECDataEntity("NcTune.QEC.RiseType", "NcTune.QEC.RiseTypeDes", param[0].RiseType, param[1].RiseType, param[2].RiseType, param[3].RiseType, "", typeof(int), CheckType.Check_Enum, "0,1,2", this),
                       new QECDataEntity("NcTune.QEC.RiseTime", "NcTune.QEC.RiseTimeDes", param[0].RiseTime, param[1].RiseTime, param[2].RiseTime, param[3].RiseTime, "ms", typeof(int), CheckType.Check_LE_GE, "0, 60000", this),
                       new QECDataEntity("NcTune.QEC.KeepTime", "NcTune.QEC.KeepTimeDes", param[0].KeepTime, param[1].KeepTime, param[2].KeepTime, param[3].KeepTime, "ms", typeof(int), CheckType.Check_LE_GE, "0, 60000", this),
                       new QECDataEntity("NcTune.QEC.CompValue", "NcTune.QEC.CompValueDes", param[0].CompValue, param[1].CompValue, param[2].CompValue, param[3].CompValue, "mm/s", typeof(double), CheckType.Check_LE_GE, "0, 10", this),
                       new QECDataEntity("NcTune.QEC.AttenuationCoeff", "NcTune.QEC.AttenuationCoeffDes", param[0].AttenuationCoeff, param[1].AttenuationCoeff, param[2].AttenuationCoeff, param[3].AttenuationCoeff, "", typeof(double), CheckType.Check_LE_GE, "0.5, 1", this),
                       new QECDataEntity("NcTune.QEC.AttenuationTConst", "NcTune.QEC.AttenuationTConstDes", param[0].AttenuationTConst, param[1].AttenuationTConst, param[2].AttenuationTConst, param[3].AttenuationTConst, "ms", typeof(double), CheckType.Check_L_GE, "0.1, 100", this),
                   };
        }

        private ObservableCollection<QECDataEntity> SetDataCollectionFromPhoenix(bool isSenior)
        {
            // Builds the torque feedforward rows from TorqueFeedFwd[0..3] in the parameter store:
            // Fs, Fc and Vs, then either M and N (isSenior, the mode 3 set of five rows) or S (the
            // mode 2 set of four rows). SetParamGroupDataFromPhoenix tells the two sets apart by
            // this row count.
            ObservableCollection<QECDataEntity> qECDataCollection = new ObservableCollection<QECDataEntity>()
            {
                new QECDataEntity("NcTune.QEC.ParamFs", "NcTune.QEC.ParamFs", GetLeaf("Fs",ownerChannel.Name,0,0), GetLeaf("Fs",ownerChannel.Name,1,0), GetLeaf("Fs", ownerChannel.Name, 2, 0), GetLeaf("Fs", ownerChannel.Name, 3, 0), "N·m", typeof(double), CheckType.Check_LE_GE, "0, 1000", this),
                new QECDataEntity("NcTune.QEC.ParamFc", "NcTune.QEC.ParamFcDes", GetLeaf("Fc", ownerChannel.Name, 0, 0), GetLeaf("Fc", ownerChannel.Name, 1, 0), GetLeaf("Fc", ownerChannel.Name, 2, 0), GetLeaf("Fc", ownerChannel.Name, 3, 0), "N·m", typeof(double), CheckType.Check_LE_GE, "0, 1000", this),
                new QECDataEntity("NcTune.QEC.ParamVs", "NcTune.QEC.ParamVsDes", GetLeaf("Vs", ownerChannel.Name, 0, 1), GetLeaf("Vs", ownerChannel.Name, 1, 1), GetLeaf("Vs", ownerChannel.Name, 2, 1), GetLeaf("Vs", ownerChannel.Name, 3, 1), "mm/s", typeof(double), CheckType.Check_LE_GE, "0, 10", this),
            };
            if (isSenior)
            {
                // Fallbacks of 0.08 for M and 0.5 for N are passed to PhoenixDelegate.Get for each
                // of the four indices.
                qECDataCollection.Add(new QECDataEntity("NcTune.QEC.ParamM", "NcTune.QEC.ParamM", GetLeaf("M", ownerChannel.Name, 0, 0.08), GetLeaf("M", ownerChannel.Name, 1, 0.08), GetLeaf("M", ownerChannel.Name, 2, 0.08), GetLeaf("M", ownerChannel.Name, 3, 0.08), "", typeof(double), CheckType.Check_LE_GE, "0, 10", this));
                qECDataCollection.Add(new QECDataEntity("NcTune.QEC.ParamN", "NcTune.QEC.ParamN", GetLeaf("N", ownerChannel.Name, 0, 0.5), GetLeaf("N", ownerChannel.Name, 1, 0.5), GetLeaf("N", ownerChannel.Name, 2, 0.5), GetLeaf("N", ownerChannel.Name, 3, 0.5), "", typeof(double), CheckType.Check_LE_GE, "0, 10", this));
            }
            else
            {
                // S falls back to 0.001, the lower limit of its range string.
                qECDataCollection.Add(new QECDataEntity("NcTune.QEC.ParamS", "NcTune.QEC.ParamSDes", GetLeaf("S", ownerChannel.Name, 0, 0.001), GetLeaf("S", ownerChannel.Name, 1, 0.001), GetLeaf("S", ownerChannel.Name, 2, 0.001), GetLeaf("S", ownerChannel.Name, 3, 0.001), "mm", typeof(double), CheckType.Check_LE_GE, "0.001, 10", this));
            }
            return qECDataCollection;
        }

        private double GetLeaf(string leafName, string channelName,int index, double defaultVaule)
        {
            // Example: leaf Fc, channel CH1 and index 2 give #Pmts["QEC_CH1"].TorqueFeedFwd[2].Fc,
            // and defaultVaule is passed to PhoenixDelegate.Get as the fallback.
            return PhoenixDelegate.Get<double>(string.Format("#Pmts[\"QEC_{0}\"].TorqueFeedFwd[{1}].{2}", channelName, index, leafName), defaultVaule);
        }

        private void SetLeaf(string leafName, string channelName, int index, object value)
        {
            // Writes to the same path layout that GetLeaf reads.
            PhoenixDelegate.Set(string.Format("#Pmts[\"QEC_{0}\"].TorqueFeedFwd[{1}].{2}", channelName, index, leafName), value);
        }

        private void UpdateParamGroup(ObservableCollection<QECDataEntity> qECDataCollection)
        {
            // Only the seven-row mode 1 set qualifies, and shorter sets leave qecParamGroup as it
            // was. Groups 0 and 2 take the positive columns, and groups 1 and 3 the negative ones.
            if (qECDataCollection.Count >= 7)
            {
                if (qecParamGroup != null && qecParamGroup.Length >= 4)
                {
                    SetParamGroupData(0, 2, true, qECDataCollection);
                    SetParamGroupData(1, 3, false, qECDataCollection);
                }
            }
        }

        private void SetParamGroupDataFromPhoenix(ObservableCollection<QECDataEntity> qECDataCollection)
        {

            {
                // Writes the two selected axis indices first, then each row to TorqueFeedFwd
                // indices 0 to 3 as horizontal positive, horizontal negative, vertical positive
                // and vertical negative, the same order in which GetLeaf reads them.
                PhoenixDelegate.Set("#Pmts[\"QEC_" + ownerChannel.Name + "\"].CompPhyAxisIndex[0]",this.HorizontalAxisIndex);
                PhoenixDelegate.Set("#Pmts[\"QEC_" + ownerChannel.Name + "\"].CompPhyAxisIndex[1]",this.VerticalAxisIndex);
                SetLeaf("Fs", ownerChannel.Name, 0, qECDataCollection[0].HorizontalPositiveValue);
                SetLeaf("Fs", ownerChannel.Name, 1, qECDataCollection[0].HorizontalNegativeValue);
                SetLeaf("Fs", ownerChannel.Name, 2, qECDataCollection[0].VerticalPositiveValue);
                SetLeaf("Fs", ownerChannel.Name, 3, qECDataCollection[0].VerticalNegativeValue);
                SetLeaf("Fc", ownerChannel.Name, 0, qECDataCollection[1].HorizontalPositiveValue);
                SetLeaf("Fc", ownerChannel.Name, 1, qECDataCollection[1].HorizontalNegativeValue);
                SetLeaf("Fc", ownerChannel.Name, 2, qECDataCollection[1].VerticalPositiveValue);
                SetLeaf("Fc", ownerChannel.Name, 3, qECDataCollection[1].VerticalNegativeValue);
                SetLeaf("Vs", ownerChannel.Name, 0, qECDataCollection[2].HorizontalPositiveValue);
                SetLeaf("Vs", ownerChannel.Name, 1, qECDataCollection[2].HorizontalNegativeValue);
                SetLeaf("Vs", ownerChannel.Name, 2, qECDataCollection[2].VerticalPositiveValue);
                SetLeaf("Vs", ownerChannel.Name, 3, qECDataCollection[2].VerticalNegativeValue);

                // Five rows means the mode 3 set with M and N. Any other count treats row 3 as S.
                if (qECDataCollection.Count == 5)
                {
                    SetLeaf("M", ownerChannel.Name, 0, qECDataCollection[3].HorizontalPositiveValue);
                    SetLeaf("M", ownerChannel.Name, 1, qECDataCollection[3].HorizontalNegativeValue);
                    SetLeaf("M", ownerChannel.Name, 2, qECDataCollection[3].VerticalPositiveValue);
                    SetLeaf("M", ownerChannel.Name, 3, qECDataCollection[3].VerticalNegativeValue);

                    SetLeaf("N", ownerChannel.Name, 0, qECDataCollection[4].HorizontalPositiveValue);
                    SetLeaf("N", ownerChannel.Name, 1, qECDataCollection[4].HorizontalNegativeValue);
                    SetLeaf("N", ownerChannel.Name, 2, qECDataCollection[4].VerticalPositiveValue);
                    SetLeaf("N", ownerChannel.Name, 3, qECDataCollection[4].VerticalNegativeValue);
                }
                else 
                {
                    SetLeaf("S", ownerChannel.Name, 0, qECDataCollection[3].HorizontalPositiveValue);
                    SetLeaf("S", ownerChannel.Name, 1, qECDataCollection[3].HorizontalNegativeValue);
                    SetLeaf("S", ownerChannel.Name, 2, qECDataCollection[3].VerticalPositiveValue);
                    SetLeaf("S", ownerChannel.Name, 3, qECDataCollection[3].VerticalNegativeValue);
                }

                // The Save flag of the QEC block is set only after every leaf has been written.
                PhoenixDelegate.Set("#Pmts[\"QEC_" + ownerChannel.Name + "\"].Save", true);
            }
        }

        private void SetParamGroupData(int horizontalIndex, int verticalIndex, bool isPositive, ObservableCollection<QECDataEntity> qECDataCollection)
        {
            try
            {
                // Example: isPositive true with indices 0 and 2 fills group 0 from the horizontal
                // positive column and group 2 from the vertical positive column. Each value passes
                // through ToString and then int.Parse or double.Parse; the first value that fails
                // to parse ends the copy, and that field and all later fields keep their earlier
                // values.
                qecParamGroup[horizontalIndex].Delay = isPositive ? int.Parse(qECDataCollection[0].HorizontalPositiveValue.ToString()) : int.Parse(qECDataCollection[0].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].Delay = isPositive ? int.Parse(qECDataCollection[0].VerticalPositiveValue.ToString()) : int.Parse(qECDataCollection[0].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].RiseType = isPositive ? int.Parse(qECDataCollection[1].HorizontalPositiveValue.ToString()) : int.Parse(qECDataCollection[1].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].RiseType = isPositive ? int.Parse(qECDataCollection[1].VerticalPositiveValue.ToString()) : int.Parse(qECDataCollection[1].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].RiseTime = isPositive ? int.Parse(qECDataCollection[2].HorizontalPositiveValue.ToString()) : int.Parse(qECDataCollection[2].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].RiseTime = isPositive ? int.Parse(qECDataCollection[2].VerticalPositiveValue.ToString()) : int.Parse(qECDataCollection[2].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].KeepTime = isPositive ? int.Parse(qECDataCollection[3].HorizontalPositiveValue.ToString()) : int.Parse(qECDataCollection[3].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].KeepTime = isPositive ? int.Parse(qECDataCollection[3].VerticalPositiveValue.ToString()) : int.Parse(qECDataCollection[3].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].CompValue = isPositive ? double.Parse(qECDataCollection[4].HorizontalPositiveValue.ToString()) : double.Parse(qECDataCollection[4].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].CompValue = isPositive ? double.Parse(qECDataCollection[4].VerticalPositiveValue.ToString()) : double.Parse(qECDataCollection[4].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].AttenuationCoeff = isPositive ? double.Parse(qECDataCollection[5].HorizontalPositiveValue.ToString()) : double.Parse(qECDataCollection[5].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].AttenuationCoeff = isPositive ? double.Parse(qECDataCollection[5].VerticalPositiveValue.ToString()) : double.Parse(qECDataCollection[5].VerticalNegativeValue.ToString());
                qecParamGroup[horizontalIndex].AttenuationTConst = isPositive ? double.Parse(qECDataCollection[6].HorizontalPositiveValue.ToString()) : double.Parse(qECDataCollection[6].HorizontalNegativeValue.ToString());
                qecParamGroup[verticalIndex].AttenuationTConst = isPositive ? double.Parse(qECDataCollection[6].VerticalPositiveValue.ToString()) : double.Parse(qECDataCollection[6].VerticalNegativeValue.ToString());
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 回转数据
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private Pos2D[] GetCircleData(List<Pos2D> pos)
        {
            // Cuts one lap out of a recorded path, using the point one radius below the centre as
            // a marker. Example: with radius 5 and centre (0,0) the marker is (0,-5), and points
            // within 2.5 of it count as near. The first loop starts at the first near point at or
            // to the right of the marker, or at the last near point to its left if none lies to
            // the right.
            int startIndex = 0;
            Pos2D center = new Pos2D { LeftPos = this.adjustParam.Abscissa, RightPos = this.adjustParam.Ordinate - this.adjustParam.TestRadius };
            for (int i = startIndex; i < pos.Count; i++)
            {
                if (GetDistance(pos[i], center) < (this.adjustParam.TestRadius / 2))
                {
                    if (pos[i].LeftPos < center.LeftPos)
                    {
                        startIndex = i;
                    }
                    else
                    {
                        startIndex = i;
                        break;
                    }
                }
            }

            // The second loop extends to the last near point left of the marker from the start
            // onward. If it finds none, the slice holds a single point.
            int endIndex = startIndex;
            for (int i = endIndex; i < pos.Count; i++)
            {
                if ((pos[i].LeftPos < center.LeftPos) && (GetDistance(pos[i], center) < (this.adjustParam.TestRadius / 2)))
                {
                    if (pos[i].LeftPos < center.LeftPos)
                    {
                        endIndex = i;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            int len = endIndex - startIndex + 1;
            Pos2D[] result = new Pos2D[len];
            // Copies the inclusive range from startIndex to endIndex.
            pos.CopyTo(startIndex, result, 0, len);
            return result;
        }

        /// <summary>
        /// 获取两点间距离
        /// </summary>
        /// <param name="target"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        private double GetDistance(Pos2D target, Pos2D center)
        {
            // Euclidean distance in the plane of the two test axes.
            return Math.Sqrt(Math.Pow(target.LeftPos - center.LeftPos, 2) +
                                            Math.Pow(target.RightPos - center.RightPos, 2));
        }

        /// <summary>
        /// 计算误差回转曲线
        /// </summary>
        /// <param name="circleData"></param>
        /// <returns></returns>
        private Dictionary<double, double> GetErrData(Pos2D[] circleData)
        {
            Dictionary<double, double> result = new Dictionary<double, double>();
            // Null or empty input gives an empty curve, which also keeps GetAvgRadius from
            // dividing by zero.
            if (circleData == null || circleData.Length == 0)
            {
                return result;
            }
            // Errors are measured against the mean radius rather than the commanded TestRadius, so
            // a uniform offset of the whole circle's size does not show in the curve.
            double radius = GetAvgRadius(circleData);
            Pos2D center = new Pos2D { LeftPos = this.adjustParam.Abscissa, RightPos = this.adjustParam.Ordinate };
            foreach (var item in circleData)
            {
                // Atan2 gives the angle in radians, from -π to π, measured from the positive
                // horizontal axis around the test centre.
                double angle = Math.Atan2(item.RightPos - this.adjustParam.Ordinate, item.LeftPos - this.adjustParam.Abscissa);
                // Example: a mean radius of 5.000 and a point at 5.003 give 0.003 mm. MetricToSLU
                // converts this to the current unit system, and the scaling by 1000 then gives 3
                // in metric.
                double err = UnitService.MetricToSLU( GetDistance(item, center) - radius,"mm");
                if (!result.ContainsKey(angle))
                {
                    result.Add(angle, err * 1000);
                }
                else
                {
                    // Points that fall on the same angle keep the error with the larger magnitude,
                    // so -4 replaces 3.
                    result[angle] = Math.Abs(result[angle]) > Math.Abs(err * 1000) ? result[angle] : err * 1000;
                }
            }
            return result;
        }

        /// <summary>
        /// 计算平均半径
        /// </summary>
        /// <returns></returns>
        private double GetAvgRadius(Pos2D[] circleData)
        {
            double result = 0;
            Pos2D center = new Pos2D { LeftPos = this.adjustParam.Abscissa, RightPos = this.adjustParam.Ordinate };
            foreach (var item in circleData)
            {
                result += GetDistance(item, center);
            }
            // Mean distance to the test centre. Callers must pass a non-empty array.
            return result / circleData.Length;
        }

        /// <summary>
        /// 保存圆试验结果
        /// </summary>
        private void DoSave()
        {
            // Writes the mode into the accessor, marks it and every referenced accessor for
            // saving, then does the same for the on/off flag. With no accessor DoSave returns
            // false, so the method logs and returns before RefAccessorList is read.
            dataAccessor?.SetMemberValue(this.SelectedQECModeIndex);
            if (!DoSave(dataAccessor))
            {
                Log.Warning(string.Format("参数{0}无法保存！", _qECModeKeyPath));
                return;
            }
            
            if (dataAccessor.RefAccessorList != null)
            {
                foreach (var refMem in dataAccessor.RefAccessorList)
                {
                    DoSave(refMem);
                }
            }
            // The on/off flag is saved after the mode, and only when the mode itself could be
            // marked.
            SaveQEC_ON();
        }

        private void SaveQEC_ON()
        {
            // The flag is on for every mode except 0.
            bool isOn = SelectedQECModeIndex != 0;

            // Example: channel CH1 gives the Phoenix prefix followed by CH1.QEC.IsQecOn.
            string path = Phoenix.Prefix_Sharp + this.ownerChannel.Name + QEC_ON;
            var qecOnDataAccessor = Phoenix.GetAccessor(path);
            if (qecOnDataAccessor == null)
            {
                Log.Warning("没有找到参数数据访问器： " + path);
                return;
            }

            qecOnDataAccessor.SetMemberValue(isOn);
            if (!DoSave(qecOnDataAccessor))
            {
                Log.Warning(string.Format("参数{0}无法保存！", path));
                return;
            }

            if (qecOnDataAccessor.RefAccessorList != null)
            {
                foreach (var refMem in qecOnDataAccessor.RefAccessorList)
                {
                    DoSave(refMem);
                }
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="accessor"></param>
        /// <returns></returns>
        private bool DoSave(MemberAccessor accessor)
        {
            // Returns false only for a null accessor. When SerializationService has no
            // serializable object for the accessor, nothing is marked and true is still returned.
            if (accessor == null) { return false; }

            ISerializableObject save = SerializationService.GetSerializableObject(accessor);
            if (save != null)
            {
                save.Save = true;
            }
            return true;
        }

        private void DoAdvancedCalculate(AdvancedDataEntity advancedData1, AdvancedDataEntity advancedData2, out PlaneDataEntity MParam, out PlaneDataEntity NParam)
        {
            // Centripetal acceleration v²/r of each test, with the speed divided by 60 to turn a
            // per-minute feed into a per-second one. Example: speed 3000 and radius 5 give 50²/5 =
            // 500, and speed 6000 with radius 5 give 2000.
            double acc1 = Math.Pow((advancedData1.Speed / 60), 2) / advancedData1.Radius;
            double acc2 = Math.Pow((advancedData2.Speed / 60), 2) / advancedData2.Radius;
            // Each of the four columns (horizontal and vertical, positive and negative) is fitted
            // on its own with the helper below.
            DoAdvancedCalculate(acc1, acc2, (double)advancedData1.MParam.HorizontalPositiveValue, (double)advancedData1.NParam.HorizontalPositiveValue, (double)advancedData2.MParam.HorizontalPositiveValue, (double)advancedData2.NParam.HorizontalPositiveValue, out double MahorizontalPositiveValue, out double NahorizontalPositiveValue);
            DoAdvancedCalculate(acc1, acc2, (double)advancedData1.MParam.HorizontalNegativeValue, (double)advancedData1.NParam.HorizontalNegativeValue, (double)advancedData2.MParam.HorizontalNegativeValue, (double)advancedData2.NParam.HorizontalNegativeValue, out double MahorizontalNegativeValue, out double NahorizontalNegativeValue);
            DoAdvancedCalculate(acc1, acc2, (double)advancedData1.MParam.VerticalPositiveValue, (double)advancedData1.NParam.VerticalPositiveValue, (double)advancedData2.MParam.VerticalPositiveValue, (double)advancedData2.NParam.VerticalPositiveValue, out double MavertivalPositiveValue, out double NavertivalPositiveValue);
            DoAdvancedCalculate(acc1, acc2, (double)advancedData1.MParam.VerticalNegativeValue, (double)advancedData1.NParam.VerticalNegativeValue, (double)advancedData2.MParam.VerticalNegativeValue, (double)advancedData2.NParam.VerticalNegativeValue, out double MavertivalNegativeValue, out double NavertivalNegativeValue);
            // Packs the four fitted M values and the four fitted N values into two entries
            // labelled with the M and N resource keys.
            MParam = new PlaneDataEntity(MahorizontalPositiveValue, MahorizontalNegativeValue, MavertivalPositiveValue, MavertivalNegativeValue, "NcTune.QEC.ParamM");
            NParam = new PlaneDataEntity(NahorizontalPositiveValue, NahorizontalNegativeValue, NavertivalPositiveValue, NavertivalNegativeValue, "NcTune.QEC.ParamN");
        }

        private void DoAdvancedCalculate(double acc1, double acc2, double m1, double n1, double m2, double n2, out double calcGainCorrectCoeff, out double calcExpCorrectCoeff)
        {
            // Treats each test's value M·acc^N as one point of a power law and fits the line
            // through both points in log10 space. Example: accelerations 500 and 2000, both with M
            // 0.08 and N 0.5, give r1 ≈ 1.789 and r2 ≈ 3.578. The slope is log(0.5)/log(0.25) =
            // 0.5, and M = 1.789/500^0.5 = 0.08, which reproduces the inputs.
            double r1 = m1 * Math.Pow(acc1, n1);
            double r2 = m2 * Math.Pow(acc2, n2);
            // acc1 and acc2 must differ, and r1 and r2 must be positive, for the logarithms and
            // the slope to be finite.
            calcExpCorrectCoeff = (Math.Log10(r1) - Math.Log10(r2)) / (Math.Log10(acc1) - Math.Log10(acc2));
            // The gain comes from solving r1 = M·acc1^N for M with the fitted exponent.
            calcGainCorrectCoeff = r1 / Math.Pow(acc1, calcExpCorrectCoeff);
        }
        #endregion
    }
}
