/*
 * Runs a QEC study over a list of circles and keeps what it learns. StartStudy builds the circles
 * and hooks TimerProc to the application's idle tick. Each tick then moves a state machine one
 * step: it gets study G-code from the native algorithm, runs it on the channel while the monitor
 * records axis data, unwraps the recorded samples, hands them back to the native algorithm, and
 * applies the four returned parameter groups to the owner. Learned groups and per-quadrant error
 * records sit in two lists sorted by radius and then speed. Each list is saved as a count-prefixed
 * binary file and read back lazily when it is empty. GetParamGroup interpolates among the stored
 * points. Callers call Initialization and set both file paths before StartStudy.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Obledex.Phoenix;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Protocol;
using Obledex.Phoenix.MotionControl.Channel;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;
using Runtime = Obledex.Phoenix.Framework.Runtime;
using LogService = Obledex.Phoenix.LogService;

using ICSharpCode.Core;
using ControllerApp;

namespace NcTune
{
    /// <summary>
    /// Holds one owner's study: the native algorithm and recorder objects, the circle list, sample
    /// buffers, stored results and the state machine position; Dispose releases the native
    /// algorithm object.
    /// </summary>
    public class QECStudy_V3 : IDisposable
    {
        /// <summary>
        /// Parameterless handler type for QECStudyFinished.
        /// </summary>
        public delegate void QECStudyEventHandler();

        /// <summary>
        /// Raised from TimerProc at the end of the finish branch, whether the study succeeded,
        /// failed or was stopped; TimerProc invokes it directly, so a handler must be attached
        /// before a study can reach that branch.
        /// </summary>
        public event QECStudyEventHandler QECStudyFinished;

        public event EventHandler Disposed;

        /// <summary>
        /// Number of quadrant entries in every parameter group and error record, and the bound of
        /// every per-quadrant loop; half of it sizes the two-element backlash arrays.
        /// </summary>
        const int Quardrants = 4;
        /// <summary>
        /// Absolute tolerance used by DoubleEqual, and the threshold below which StartStudy treats
        /// a study-area bound as not positive.
        /// </summary>
        const double RealPrecision = 0.000000001;

        /// <summary>
        /// Position of the horizontal axis in _auto.Channel.Axes; the HorizontalIndex setter also
        /// copies it to the code generator.
        /// </summary>
        int horizontalAxisIndex = 0;
        int verticalAxisIndex = 1;
        /// <summary>
        /// Iteration count the native algorithm reports for the current circle; GetStudyRatio turns
        /// it into the fractional part of progress.
        /// </summary>
        int curStepTimes = 0;
        const double DoubleZero = 0.000000001;
        /// <summary>
        /// Starts in the finish state so the first StartStudy is accepted; StartStudy refuses to
        /// run in any other state.
        /// </summary>
        public StudyState_V3 State { get; private set; } = StudyState_V3.SpeedFeedStudyFinish;


        /// <summary>
        /// Reorders native per-quadrant results into stored order: output slot i reads source index
        /// eigenValueMap[i], so slot 0 takes entry 3 and slot 3 takes entry 0, while slots 1 and 2
        /// stay in place.
        /// </summary>
        private readonly int[] eigenValueMap = new int[4] { 3, 1, 2, 0 };
        private readonly int[] qecParamMap = new int[4] { 3, 1, 2, 0 };
        /// <summary>
        /// Control period set by SetT; every use divides it by 1000 first, so the default 1 becomes
        /// 0.001 when passed to the native algorithm and in the speed calculation.
        /// </summary>
        double controlCycle = 1;
        DateTime curDate = default(DateTime);
        /// <summary>
        /// Per-axis resolutions (x, y) captured by GetQECFeedPosData and reused by GetQECSpdData;
        /// TimerProc reads feed positions first, so the factors belong to the same recording.
        /// </summary>
        double[] _speedCalcuFactor = { 1, 1 };
        /// <summary>
        /// Radius and speed of the circle now being studied, copied from _fixedCircles by TimerProc
        /// and stamped into the error record for that circle.
        /// </summary>
        double curStudySpeed = 0;
        double curStudyRadius = 0;
        /// <summary>
        /// Reference speed; SetRefMaxSpeed stores it times 60. It feeds both CaluArcLimitSpeed and
        /// the native arc limit calculation.
        /// </summary>
        double refMaxSpeed = 3000;

        /// <summary>
        /// Upper speed cap applied to every circle in FixedCycle mode.
        /// </summary>
        double arcLimitSpeed = 3000;
        StudyMode studyMode;
        /// <summary>
        /// Study G-code text from the native algorithm; RunStudyGCode refuses to start while it is
        /// blank.
        /// </summary>
        string qecStudyCode = string.Empty;

        /// <summary>
        /// Circles to study in order; curFixedIndex walks from 0 up to fixedCycleCount - 1, and the
        /// study succeeds only when the last one is recorded.
        /// </summary>
        List<RunCircle> _fixedCircles = null;
        int fixedCycleCount = 0;
        int curFixedIndex = 0;
        /// <summary>
        /// Radius, speed and progress of the current circle, used to build the progress log
        /// message.
        /// </summary>
        QECInfoData InfoData = default(QECInfoData);
        /// <summary>
        /// Set true only when the last circle has been recorded; it chooses the success or failure
        /// log and whether the owner's compensation stays enabled at the end.
        /// </summary>
        bool studySucceed = false;
        CollectDataType collectDataType;

        /// <summary>
        /// Sample buffers hold interleaved x,y pairs, so each list holds twice the sample count:
        /// commanded speed, feedback speed, feedback position and sent position.
        /// </summary>
        List<double> _cspdData;
        List<double> _fspdData;
        List<double> _feedPosData;
        List<double> _sendPosData;

        /// <summary>
        /// Copy of the last four eigenvalue structures fetched from the native algorithm.
        /// </summary>
        QECEigenValueGroup[] _curEigenValue = new QECEigenValueGroup[4];
        /// <summary>
        /// Learned parameter groups sorted by radius, then by speed; also used as its own lock
        /// object by the public readers and writers.
        /// </summary>
        List<QECParamGroupEx> _vecQECParamGroupEx = new List<QECParamGroupEx>();
        /// <summary>
        /// Error records, keyed and ordered the same way as the parameter list;
        /// RemoveQuandrantErrorAt relies on this when it removes the same index from both lists.
        /// </summary>
        List<ArcQuadrantsError> _arcQuadrantsErrorGroups = new List<ArcQuadrantsError>();
        QEC_V3 _owner = null;
        Auto _auto = null;
        ControllerApp.Monitor _monitor = null;
        Point2D _startPos = new Point2D();



        /// <summary>
        /// Native objects created in CreateStudy; if creation throws they may stay null.
        /// </summary>
        DataRecorderNative _dataRecorder = null;
        QECCodeGenerator _codeGenerator = null;
        QECAlgorithmNative _algorithmNative = null;

        /// <summary>
        /// File paths for the parameter list and the error list; the Write/Read helpers fall back
        /// to these when no explicit path is given.
        /// </summary>
        string _studyDataFile = null;
        string _errorDataFile = null;
        /// <summary>
        /// Progress counters: _totalSteps is the circle count and _finishedSteps counts recorded
        /// circles.
        /// </summary>
        int _finishedSteps = 0;
        int _totalSteps = 0;
        /// <summary>
        /// Set by StopStudy so the running state and the finish branch know the user ended the
        /// study.
        /// </summary>
        bool _isStop = false;
        /// <summary>
        /// Counts consecutive passes on one circle in which the native algorithm found no
        /// compensation area; on the fifth such pass the study ends.
        /// </summary>
        int _calcInitParamTimes = 0;


        #region Dispose
        /// <summary>
        /// Releases the native algorithm object once; disposedValue makes repeat calls no-ops. The
        /// finalizer path (disposing false) releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // 释放托管资源
                    _dataRecorder = null;
                    if (_algorithmNative != null)
                    {
                        _algorithmNative.Dispose();
                        _algorithmNative = null;
                    }
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalizer path; passes false so no managed objects are touched during finalization.
        /// </summary>
        ~QECStudy_V3()
        {
            Dispose(false);
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
            // Dispose(true) already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
        #endregion


        // 检测冗余调用
        private bool disposedValue = false;

        #region Study Condition
        /// <summary>
        /// Chooses how StartStudy builds the circle list: OptimalDistribution generates circles
        /// from an area, FixedCycle reads them from the condition, and any other value makes
        /// StartStudy fail.
        /// </summary>
        public StudyMode StudyMode
        {
            get { return studyMode; }
            set
            {
                if (value == studyMode)
                {
                    return;
                }

                studyMode = value;
            }
        }
        #endregion

        /// <summary>
        /// Resets every field to its starting value and creates the native recorder and algorithm;
        /// a failure there is only logged, so later calls that use them depend on that creation
        /// having worked.
        /// </summary>
        public QECStudy_V3(QEC_V3 owner)
        {
            _owner = owner;
            _codeGenerator = new QECCodeGenerator();

            _startPos = new Point2D();


            _feedPosData = new List<double>();
            _sendPosData = new List<double>();

            _cspdData = new List<double>();
            _fspdData = new List<double>();
            _fixedCircles = new List<RunCircle>();

            curStudySpeed = 0;
            refMaxSpeed = 3000;
            arcLimitSpeed = refMaxSpeed;
            curStudyRadius = 0;

            curDate = new DateTime();
            controlCycle = 1;
            qecStudyCode = String.Empty;

            _finishedSteps = 0;
            _totalSteps = 0;
            curStepTimes = 0;

            InfoData = new QECInfoData();
            _calcInitParamTimes = 0;
            CreateStudy();
        }

        /// <summary>
        /// Supplies the motion task and monitor that every run, stop and collection step uses; must
        /// be called before StartStudy, RunFrame or StopStudy.
        /// </summary>
        public void Initialization(Auto motion, ControllerApp.Monitor monitor)
        {
            _auto = motion;
            _monitor = monitor;
        }

        /// <summary>
        /// Converts per-second speeds to per-minute. For example, refMaxSpeed 50 stores 3000, and
        /// the limits 40, 30 and 35 give arcLimitSpeed min(35, 30, 40) × 60 = 1800.
        /// </summary>
        public void SetRefMaxSpeed(double refMaxSpeed, double nGxxSpeed, double nXMaxGxxSpeed, double nYMaxGxxSpeed)
        {
            this.refMaxSpeed = refMaxSpeed * 60.0;
            this.arcLimitSpeed = Math.Min(Math.Min(nYMaxGxxSpeed, nXMaxGxxSpeed), nGxxSpeed) * 60.0;
        }

        /// <summary>
        /// Sets the control period; StartStudy passes it to the native algorithm divided by 1000.
        /// </summary>
        public void SetT(double nT)
        {
            controlCycle = nT;
        }

        /// <summary>
        /// Keeps the code generator's axis index in step with the one used for collection and
        /// settings output.
        /// </summary>
        public int HorizontalIndex
        {
            get { return horizontalAxisIndex; }
            set
            {
                horizontalAxisIndex = value;
                _codeGenerator.HorizontalAxisIndex = value;
            }
        }

        public int VerticalIndex
        {
            get { return verticalAxisIndex; }
            set
            {
                verticalAxisIndex = value;
                _codeGenerator.VerticalAxisIndex = value;
            }
        }
        /// <summary>
        /// Creates the recorder and the native algorithm; the algorithm wraps the handle from
        /// C_GetQECAlgorithm.
        /// </summary>
        private void CreateStudy()
        {
            try
            {
                _dataRecorder = new DataRecorderNative();
                _algorithmNative = new QECAlgorithmNative(QECNativeMethods.C_GetQECAlgorithm());
            }
            catch (Exception)
            {
                LogService.Log.Warning(ResourceService.GetString("NcTune.Base.QEC.CreateObjectFailed"));
            }
        }

        /// <summary>
        /// Entry point for the 2-D start position: it adjusts the target errors, lifts the position
        /// to 3-D with a zero third coordinate, passes zero backlash and the TrueCycle data type,
        /// and returns the full overload's result.
        /// </summary>
        public bool StartStudy(StudyCondition studyCondition, Point2D startPos, StudyMode studyMode)
        {
            _startPos = startPos;
            StudyMode = studyMode;

            StudyCondition studyCondition2 = new StudyCondition();
            studyCondition2 = studyCondition;
            // The delta error target is forced to 1.0 and the sharp error target comes from the
            // owner, whatever the caller supplied.
            studyCondition2.TargetError.DeltaError = 1.0;
            studyCondition2.TargetError.SharpError = _owner.QecTargetSharpError;

            Point3D startPos3D = new Point3D()
            {
                LeftCoor = startPos.Abscissa,
                RightCoor = startPos.Ordinate,
                ThirdCoor = 0,
            };
            // One backlash value and one backlash time per axis pair, both zero for this entry
            // point.
            double[] backLash = new double[Quardrants / 2] { 0, 0 };
            double[] backLashTime = new double[Quardrants / 2] { 0, 0 };



            if (StartStudy(studyCondition2, startPos3D, backLash, backLashTime, StudyDataType.TrueCycle))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing if no study is active. Otherwise it stops the motion task and moves to the
        /// finish state; the next timer tick then writes the files, unsubscribes and raises
        /// QECStudyFinished.
        /// </summary>
        public void StopStudy()
        {
            if (State == StudyState_V3.SpeedFeedStudyFinish)
            {
                return;
            }
            // Asks the motion task to stop the running G-code before collection is stopped below.
            _auto.Stop = true;

            State = StudyState_V3.SpeedFeedStudyFinish;
            _isStop = true;

            StopCollect();
            // Turns off the owner's compensation right away; the finish branch later sets it again
            // from studySucceed, which is false for a stopped study.
            _owner.Enabled = false;
        }

        /// <summary>
        /// True when no study is active, including before the first start.
        /// </summary>
        public bool IsStudyFinish()
        {
            return (StudyState_V3.SpeedFeedStudyFinish == State);
        }

        /// <summary>
        /// Set by TimerProc once the channel is seen Running after the study code starts, and
        /// cleared by StopCollect; a later Idle while it is true marks the end of a run.
        /// </summary>
        public bool IsRunning { get; private set; }

        // 分象限学习反向间隙调用的，会直接修改NC指令
        public unsafe bool RunFrame(double maxRadius, double frameSpeed, Point2D startPosition)
        {
            string Code = string.Empty;

            Point3D startPos = new Point3D
            {
                LeftCoor = startPosition.Abscissa,
                RightCoor = startPosition.Ordinate
            };

            // The pointer refers to a local struct, so it is valid only for the duration of this
            // call.
            bool ret = RunFrame(maxRadius, frameSpeed, &startPos, false, ref Code);
            Code = GetCode(Code);
            if (!(ret) || string.IsNullOrWhiteSpace(Code))
            {
                string dxfwidth = ResourceService.GetString("NcTune.Base.QEC.GenFrameCodeFailed");

                return false;
            }

            // Setting the code and then StartCode is the same launch sequence RunStudyGCode uses.
            _auto.TaskInfo.Code = Code;
            _auto.StartCode = true;
            return true;
        }

        /// <summary>
        /// Rejects null, empty and whitespace paths; the stored path is used by every later read,
        /// write and delete of the parameter file.
        /// </summary>
        public bool SetRecordFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            _studyDataFile = filePath;
            return true;
        }

        /// <summary>
        /// Rejects only null, unlike SetRecordFilePath, so an empty or whitespace path is stored as
        /// given.
        /// </summary>
        public bool SetRecordErrorFilePath(string filePath)
        {
            if (null == filePath)
            {
                return false;
            }

            _errorDataFile = filePath;
            return true;
        }

        /// <summary>
        /// Fills the caller's four-element array with parameters for a radius/speed query. It
        /// resets the array to defaults, loads stored data if needed, and falls back to defaults
        /// outside the stored range. It then tries, in order, interpolation along the same radius,
        /// along the same speed, 2-D interpolation, and finally a copy of the nearest stored point.
        /// The whole lookup runs under the list lock.
        /// </summary>
        public QECDATAINFO GetParamGroup(double radius, double speed, QECParamGroup[] qecParamValue)
        {
            InitliazeSpdFeedParam(ref qecParamValue);

            // 参数判断
            if ((radius <= 0.0) || (speed <= 0.0))
            {
                // Non-positive input returns an error code, with the array already holding
                // defaults.
                return QECDATAINFO.SPD_RS_ConditionErr;
            }

            //读取数据
            lock (_vecQECParamGroupEx)
            {

                int count = _vecQECParamGroupEx.Count;
                // An empty list triggers one read of the parameter file; a missing or empty file
                // still leaves the list empty, and then defaults are returned as a success.
                if (count == 0)
                {
                    QECDATAINFO error = ReadParamGroupAll();
                    if (QECDATAINFO.NoError != error)
                    {
                        return error;
                    }
                    else
                    {
                        count = _vecQECParamGroupEx.Count;
                        if (count == 0)
                        {
                            InitliazeSpdFeedParam(ref qecParamValue);
                            return QECDATAINFO.NoError;
                        }
                    }

                }
                // The list is sorted by radius only, so the smallest speed has to be found by a
                // scan.
                double minSpeed = _vecQECParamGroupEx[0].Speed;
                for (int i = 1; i < count; i++)
                {
                    if (minSpeed > _vecQECParamGroupEx[i].Speed)
                    {
                        minSpeed = _vecQECParamGroupEx[i].Speed;
                    }
                }

                // Because the list is sorted by radius, the last entry has the largest radius.
                // With a largest stored radius of 10, a query radius of 11.5 gets defaults; with a
                // smallest stored speed of 1000, a query speed of 700 also gets defaults, since
                // 950 < 1000.
                if ((radius <= 0.0) ||
                    (radius > _vecQECParamGroupEx[count - 1].Radius + 1)
                    || speed + 250 < minSpeed)
                {
                    InitliazeSpdFeedParam(ref qecParamValue);
                    return QECDATAINFO.NoError;
                }



                //相同半径取速度参数
                if (InterpByRadiusOrSpeed(radius, speed, SelfAdaptionType.RADIUS, ref qecParamValue))
                {
                    return QECDATAINFO.NoError;
                }

                //相同速度取半径参数
                if (InterpByRadiusOrSpeed(radius, speed, SelfAdaptionType.SPEED, ref qecParamValue))
                {
                    return QECDATAINFO.NoError;
                }

                //二维插值
                if (TwoDimensionalInterp(radius, speed, ref qecParamValue))
                {
                    return QECDATAINFO.NoError;
                }

                //空间点插值
                int activeIndex = 0;
                double disTemp = 9999999;
                for (int i = 0; i < count; i++)
                {
                    double distance = Math.Pow((radius - _vecQECParamGroupEx[i].Radius) / (double)radius, 2.0) + Math.Pow((speed - _vecQECParamGroupEx[i].Speed) / (double)speed, 2.0);
                    if (distance < disTemp)
                    {
                        disTemp = distance;
                        activeIndex = i;
                    }
                }
                // Copies all four quadrant groups of the nearest point into the caller's array.
                _vecQECParamGroupEx[activeIndex].ParamGroup.CopyTo(qecParamValue, 0);
            }

            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Interpolates along one line (same radius or same speed) using the rate
        /// (speed/60)²/radius as the axis. Speed 1200 and radius 10 give 20²/10 = 40. It keeps the
        /// nearest matching point with a rate at or below the query (indexUp) and the nearest with
        /// a rate at or above it (indexDown). On ties, the later list entry wins because the tests
        /// use &lt;=.
        /// </summary>
        public bool InterpByRadiusOrSpeed(double radius, double speed, SelfAdaptionType type, ref QECParamGroup[] qecParamValue)
        {
            // Rate of the query point; each stored point's rate is computed the same way inside
            // the loop.
            double curRate = Math.Pow(speed / 60.0, 2.0) / (double)radius;
            double distanceUp = 9999999;
            int indexUp = -1;
            double distanceDown = 9999999;
            int indexDown = -1;
            double temRateF = 0.0;
            bool sameRadiusOrSpeed = false;

            for (int i = 0; i < _vecQECParamGroupEx.Count; i++)
            {
                temRateF = Math.Pow(_vecQECParamGroupEx[i].Speed / 60.0, 2.0) / _vecQECParamGroupEx[i].Radius;
                sameRadiusOrSpeed = false;

                switch (type)
                {
                    case SelfAdaptionType.RADIUS: //相同半径点
                        {
                            sameRadiusOrSpeed = DoubleEqual(_vecQECParamGroupEx[i].Radius, radius);
                            break;
                        }
                    case SelfAdaptionType.SPEED:
                        {
                            //相同速度点
                            sameRadiusOrSpeed = DoubleEqual(_vecQECParamGroupEx[i].Speed, speed);
                            break;
                        }
                    default:
                        break;
                }

                if ((sameRadiusOrSpeed) && (curRate >= temRateF) && (curRate - temRateF <= distanceUp))
                {
                    distanceUp = curRate - temRateF;
                    indexUp = i;
                }

                if ((sameRadiusOrSpeed) && (curRate <= temRateF) && (temRateF - curRate <= distanceDown))
                {
                    distanceDown = temRateF - curRate;
                    indexDown = i;
                }
            }

            // With no point on one side of the query, there is nothing to bracket; the array is
            // reset to defaults and false is returned.
            if (-1 == indexUp || -1 == indexDown)
            {
                InitliazeSpdFeedParam(ref qecParamValue);
                return false;
            }

            // A stored point whose rate equals the query satisfies both tests, so its parameters
            // are copied unchanged.
            if (indexUp == indexDown)
            {
                _vecQECParamGroupEx[indexUp].ParamGroup.CopyTo(qecParamValue, 0);
                return true;
            }

            // Two different points with the same rate as the query would make the interpolation
            // weight 0/0, so defaults are used instead.
            if (DoubleEqualZero(distanceUp + distanceDown))
            {
                InitliazeSpdFeedParam(ref qecParamValue);
                return false;
            }

            // The lower-rate point goes in as the first (down) argument, so the weight is (query -
            // lower) / (upper - lower): lower 30, upper 50, query 40 give 0.5.
            InterpProcess(indexUp, indexDown, distanceUp, distanceDown, ref qecParamValue);

            return true;
        }

        /// <summary>
        /// Brackets the query radius with two stored radii whose speed sets each contain the query
        /// speed. It interpolates inside each radius by rate, then blends the two results by rate
        /// at the query speed. Returns false, leaving the caller to fall through to the
        /// nearest-point copy, when either radius is not found or either inner interpolation fails.
        /// </summary>
        public bool TwoDimensionalInterp(double radius, double speed, ref QECParamGroup[] qecParamValue)
        {
            // Ends at the last entry with radius at or below the query (entries are sorted by
            // radius), or at 0 if there is none.
            int index = 0;
            for (int i = 0; i < _vecQECParamGroupEx.Count; i++)
            {
                if (_vecQECParamGroupEx[i].Radius <= radius)
                {
                    index = i;
                }
            }

            //向半径减小方向逐渐搜索，得到可以插值的两个点的半径
            double radUp = -1.0;
            // curList gathers consecutive entries sharing one radius. When the radius changes
            // before a bracketing pair is found, the list restarts with the new radius; once a
            // bracket is found, entries of the same radius are still added and the next radius
            // change ends the search.
            List<QECParamGroupEx> curList = new List<QECParamGroupEx>();
            bool flagSearched = false;
            for (int j = index; j >= 0; j--)
            {
                if (0 == curList.Count)
                {
                    curList.Add(_vecQECParamGroupEx[j]);
                    continue;
                }

                if (!DoubleEqual(_vecQECParamGroupEx[j].Radius, curList[0].Radius) && !flagSearched)
                {
                    curList.Clear();
                    curList.Add(_vecQECParamGroupEx[j]);
                    continue;
                }
                else //又找到一个相等的半径
                {
                    if ((!DoubleEqual(_vecQECParamGroupEx[j].Radius, curList[0].Radius)) && (flagSearched))
                    {
                        break;
                    }

                    curList.Add(_vecQECParamGroupEx[j]);
                    bool minFlag = false;
                    bool maxFlag = false;
                    // The bracket test runs only after a second entry joins curList, so a radius
                    // with a single stored speed is never chosen.
                    for (int k = 0; k < curList.Count; k++)
                    {
                        if (curList[k].Speed <= speed)
                        {
                            minFlag = true;
                        }

                        if (curList[k].Speed >= speed)
                        {
                            maxFlag = true;
                        }
                    }

                    if (minFlag & maxFlag)
                    {
                        flagSearched = true;
                        continue;
                    }
                }
            }

            if (flagSearched)
            {
                // radUp is the chosen radius at or below the query, so its rate at the query speed
                // is at least the query rate.
                radUp = curList[0].Radius;
            }

            //向半径增大方向逐渐搜索，得到可以插值的两个点的半径
            double radDown = -1.0;
            curList.Clear();
            flagSearched = false;
            // Same search upward from the same start, giving a radius at or above the query, with
            // the lower rate.
            for (int j = index; j < _vecQECParamGroupEx.Count; j++)
            {
                if (0 == curList.Count)
                {
                    curList.Add(_vecQECParamGroupEx[j]);
                    continue;
                }

                if (!DoubleEqual(_vecQECParamGroupEx[j].Radius, curList[0].Radius) && !flagSearched)
                {
                    curList.Clear();
                    curList.Add(_vecQECParamGroupEx[j]);
                    continue;
                }
                else//又找到一个相等的半径
                {
                    if ((!DoubleEqual(_vecQECParamGroupEx[j].Radius, curList[0].Radius)) && (flagSearched))
                    {
                        break;
                    }

                    curList.Add(_vecQECParamGroupEx[j]);
                    bool minFlag = false;
                    bool maxFlag = false;
                    for (int k = 0; k < curList.Count; k++)
                    {
                        if (curList[k].Speed <= speed)
                        {
                            minFlag = true;
                        }

                        if (curList[k].Speed >= speed)
                        {
                            maxFlag = true;
                        }
                    }

                    if (minFlag & maxFlag)
                    {
                        flagSearched = true;
                        continue;
                    }
                }
            }

            //找到了和当前半径对应的两个半径分别是radUp和radDown
            if (flagSearched)
            {
                radDown = curList[0].Radius;
            }

            //使用找到的两个半径进行插值
            if ((-1.0 == radUp) || (-1.0 == radDown))
            {
                InitliazeSpdFeedParam(ref qecParamValue);
                return false;
            }

            QECParamGroup[] resultUp = new QECParamGroup[4];
            QECParamGroup[] resultDown = new QECParamGroup[4];
            if (!InterpByRadiusOrSpeed(radUp, speed, SelfAdaptionType.RADIUS, ref resultUp)
                || !InterpByRadiusOrSpeed(radDown, speed, SelfAdaptionType.RADIUS, ref resultDown))
            {
                return false;
            }

            // Blend weight in rate at a fixed speed. With speed 1200 (numerator 400), query radius
            // 8, radUp 5 (rate 80) and radDown 10 (rate 40): distanceUp = 30, distanceDown = 10
            // and the weight is 0.25, so the result is 0.75 × the radius-10 result + 0.25 × the
            // radius-5 result.
            double curRate = Math.Pow(speed / 60.0, 2.0) / (double)radius;
            double distanceUp = Math.Pow(speed / 60.0, 2.0) / (double)radUp - curRate;
            double distanceDown = curRate - Math.Pow(speed / 60.0, 2.0) / (double)radDown;
            InterpProcess(resultDown, resultUp, distanceDown, distanceUp, ref qecParamValue);
            return true;
        }

        /// <summary>
        /// Blends two stored points, weighting indexUp by minRatio = downToCurADis / total. Delay
        /// and RiseTime are rounded with Math.Round's default half-to-even, so 2.5 becomes 2.
        /// RiseType and AttenuationCoeff are set to fixed values rather than blended.
        /// </summary>
        public void InterpProcess(int indexDown, int indexUp, double downToCurADis, double curToUpADis, ref QECParamGroup[] qecParamValue)
        {
            double minRatio = downToCurADis / (double)(downToCurADis + curToUpADis);
            for (int i = 0; i < Quardrants; i++)
            {
                qecParamValue[i].Delay = (int)Math.Round((1.0 - minRatio) * _vecQECParamGroupEx[indexDown].ParamGroup[i].Delay + minRatio * _vecQECParamGroupEx[indexUp].ParamGroup[i].Delay);
                qecParamValue[i].RiseType = 1;
                qecParamValue[i].AttenuationCoeff = 0.892;
                qecParamValue[i].RiseTime = (int)Math.Round((1.0 - minRatio) * _vecQECParamGroupEx[indexDown].ParamGroup[i].RiseTime + minRatio * _vecQECParamGroupEx[indexUp].ParamGroup[i].RiseTime);
                // KeepTime takes the down point's value when it is smaller, otherwise the floored
                // blend: down 3 and up 5 give 3; down 5 and up 3 at ratio 0.5 give 4.
                if (_vecQECParamGroupEx[indexDown].ParamGroup[i].KeepTime < _vecQECParamGroupEx[indexUp].ParamGroup[i].KeepTime)
                {
                    qecParamValue[i].KeepTime = _vecQECParamGroupEx[indexDown].ParamGroup[i].KeepTime;
                }
                else
                {
                    qecParamValue[i].KeepTime = (int)Math.Floor((1.0 - minRatio) * _vecQECParamGroupEx[indexDown].ParamGroup[i].KeepTime + minRatio * _vecQECParamGroupEx[indexUp].ParamGroup[i].KeepTime);
                }

                // CompValue keeps the down point's value when it is larger (down 0.02, up 0.01
                // gives 0.02), otherwise it takes the linear blend.
                if (_vecQECParamGroupEx[indexDown].ParamGroup[i].CompValue > _vecQECParamGroupEx[indexUp].ParamGroup[i].CompValue)
                {
                    qecParamValue[i].CompValue = _vecQECParamGroupEx[indexDown].ParamGroup[i].CompValue;
                }
                else
                {
                    qecParamValue[i].CompValue = (1.0 - minRatio) * _vecQECParamGroupEx[indexDown].ParamGroup[i].CompValue + minRatio * _vecQECParamGroupEx[indexUp].ParamGroup[i].CompValue;
                }

                // Both time constants are truncated to whole numbers before blending, and 0.1 is
                // added after rounding: 8.6 and 10.9 at ratio 0.5 give round(9) + 0.1 = 9.1.
                qecParamValue[i].AttenuationTConst = Math.Round((1.0 - minRatio) * (int)_vecQECParamGroupEx[indexDown].ParamGroup[i].AttenuationTConst + minRatio * (int)_vecQECParamGroupEx[indexUp].ParamGroup[i].AttenuationTConst) + 0.1;
            }
        }

        /// <summary>
        /// Same blend rules as the index overload, taking the two sources as arrays of at least
        /// four groups; TwoDimensionalInterp passes the larger-radius result as down.
        /// </summary>
        public void InterpProcess(QECParamGroup[] downQecParamValue, QECParamGroup[] upQecParamValue, double downToCurADis, double curToUpADis, ref QECParamGroup[] qecParamValue)
        {
            double minRatio = downToCurADis / (double)(downToCurADis + curToUpADis);
            for (int i = 0; i < Quardrants; i++)
            {
                qecParamValue[i].Delay = (int)Math.Round((1.0 - minRatio) * downQecParamValue[i].Delay + minRatio * upQecParamValue[i].Delay);
                qecParamValue[i].RiseType = 1;
                qecParamValue[i].AttenuationCoeff = 0.892;
                qecParamValue[i].RiseTime = (int)Math.Round((1.0 - minRatio) * downQecParamValue[i].RiseTime + minRatio * upQecParamValue[i].RiseTime);
                if (downQecParamValue[i].KeepTime < upQecParamValue[i].KeepTime)
                {
                    qecParamValue[i].KeepTime = downQecParamValue[i].KeepTime;
                }
                else
                {
                    qecParamValue[i].KeepTime = (int)Math.Floor((1.0 - minRatio) * downQecParamValue[i].KeepTime + minRatio * upQecParamValue[i].KeepTime);
                }

                if (downQecParamValue[i].CompValue > upQecParamValue[i].CompValue)
                {
                    qecParamValue[i].CompValue = downQecParamValue[i].CompValue;
                }
                else
                {
                    qecParamValue[i].CompValue = (1.0 - minRatio) * downQecParamValue[i].CompValue + minRatio * upQecParamValue[i].CompValue;
                }

                qecParamValue[i].AttenuationTConst = Math.Round((1.0 - minRatio) * (int)downQecParamValue[i].AttenuationTConst + minRatio * (int)upQecParamValue[i].AttenuationTConst) + 0.1;
            }
        }

        //判断两个double相等
        public bool DoubleEqual(double x, double y)
        {
            return Math.Abs(x - y) < RealPrecision;
        }

        //判断double等于0
        public bool DoubleEqualZero(double x)
        {
            return DoubleEqual(x, 0.0);
        }

        /// <summary>
        /// Reports the radius range from the first and last entries, relying on the sort by radius,
        /// and the speed range by a scan. Every bound stays 0 when no data exists, and that case
        /// still returns NoError.
        /// </summary>
        public QECDATAINFO GetStudyDataArea(ref StudyDataArea studyDataArea)
        {
            studyDataArea.MinRadius = 0.0;
            studyDataArea.MaxRadius = 0.0;
            studyDataArea.MinSpeed = 0.0;
            studyDataArea.MaxSpeed = 0.0;

            lock (_vecQECParamGroupEx)
            {
                int count = _vecQECParamGroupEx.Count;
                if (count == 0)
                {
                    QECDATAINFO error = ReadParamGroupAll();
                    if (QECDATAINFO.NoError != error)
                    {
                        return error;
                    }
                    else
                    {
                        count = _vecQECParamGroupEx.Count;
                        if (count == 0)
                        {
                            return QECDATAINFO.NoError;
                        }
                    }
                }

                studyDataArea.MinRadius = _vecQECParamGroupEx[0].Radius;
                studyDataArea.MaxRadius = _vecQECParamGroupEx[count - 1].Radius;
                double minSpeed = _vecQECParamGroupEx[0].Speed;
                double maxSpeed = _vecQECParamGroupEx[0].Speed;
                for (int i = 1; i < count; i++)
                {
                    if (minSpeed > _vecQECParamGroupEx[i].Speed)
                    {
                        minSpeed = _vecQECParamGroupEx[i].Speed;
                    }

                    if (maxSpeed < _vecQECParamGroupEx[i].Speed)
                    {
                        maxSpeed = _vecQECParamGroupEx[i].Speed;
                    }
                }

                studyDataArea.MinSpeed = minSpeed;
                studyDataArea.MaxSpeed = maxSpeed;
                return QECDATAINFO.NoError;
            }
        }


        // 学习成功，保存新参数和残差表
        public QECDATAINFO SaveCurParamGroup(double radius, double speed, QECParamGroup[] qecParamValue, double[] error)
        {
            RecordCurStudyData(radius, speed, qecParamValue);

            ArcQuadrantsError quadrantsError;
            quadrantsError.CurDate = DateTime.Now;
            quadrantsError.CurRadius = radius;
            quadrantsError.CurSpeed = speed;
            quadrantsError.ErrorValues = new double[4];
            for (int i = 0; i < Quardrants; i++)
            {
                // For example, stored ErrorValues[0] takes error[3] and ErrorValues[3] takes
                // error[0].
                quadrantsError.ErrorValues[i] = error[eigenValueMap[i]];
            }

            RecordArcQuandrantsError(quadrantsError);

            WriteErrorDataAll();
            return WriteParamGroupAll();
        }

        // 不保存任何数据和残差表
        public void ClearAllStudyData()
        {
            ClearArcQuandrantsError();
        }

        /// <summary>
        /// Returns a copy of the error records and their count. When the error file exists and is
        /// not empty, it is reread first, which replaces the in-memory list with the file contents.
        /// If reading throws, whatever the list holds at that moment is returned.
        /// </summary>
        public QECDATAINFO GetQuandrantsErrorGroups(ref List<ArcQuadrantsError> arcQuadrantsError, ref int count)
        {
            count = 0;
            lock (_arcQuadrantsErrorGroups)
            {
                int size = 0;
                try
                {
                    QECDATAINFO error = ReadErrorDataAll();
                    if (QECDATAINFO.NoError != error)
                    {
                        return error;
                    }
                    else
                    {
                        size = _arcQuadrantsErrorGroups.Count;
                        if (0 == size)
                        {
                            return QECDATAINFO.NoError;
                        }
                    }
                }
                catch (Exception)
                {
                    size = _arcQuadrantsErrorGroups.Count;
                }

                count = size;
                arcQuadrantsError = new List<ArcQuadrantsError>(_arcQuadrantsErrorGroups.ToArray());
            }

            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Removes the same index from the error list and the parameter list, then rewrites both
        /// files. An index outside a list returns SPD_File_WriteFailed.
        /// </summary>
        public QECDATAINFO RemoveQuandrantErrorAt(int index)
        {
            lock (_arcQuadrantsErrorGroups)
            {
                if (index < 0 || index >= _arcQuadrantsErrorGroups.Count)
                {
                    return QECDATAINFO.SPD_File_WriteFailed;
                }

                _arcQuadrantsErrorGroups.RemoveAt(index);
            }

            lock (_vecQECParamGroupEx)
            {
                if (index < 0 || index >= _vecQECParamGroupEx.Count)
                {
                    return QECDATAINFO.SPD_File_WriteFailed;
                }

                _vecQECParamGroupEx.RemoveAt(index);
            }

            // The writers refuse empty lists, so once either list becomes empty both files are
            // deleted instead of being rewritten.
            if (_arcQuadrantsErrorGroups.Count == 0 || _vecQECParamGroupEx.Count == 0)
            {
                File.Delete(_errorDataFile);
                File.Delete(_studyDataFile);
                return QECDATAINFO.NoError;
            }

            WriteErrorDataAll();
            return WriteParamGroupAll();
        }

        // 记录才学习的参数值//插入排序
        private QECDATAINFO RecordCurStudyData(double radius, double speed, QECParamGroup[] qecParamValue)
        {
            // 参数判断
            if ((radius <= 0.0) || (speed <= 0.0))
            {
                return QECDATAINFO.SPD_RS_ConditionErr;
            }

            if (null == qecParamValue)
            {
                return QECDATAINFO.SPD_ParamGroup_Empty;
            }

            QECParamGroupEx curParam = new QECParamGroupEx();
            curParam.Radius = radius;
            curParam.Speed = speed;

            curParam.ParamGroup = new QECParamGroup[Quardrants];
            // The groups are copied into a new array so later changes to the caller's array do not
            // touch the stored entry.
            qecParamValue.CopyTo(curParam.ParamGroup, 0);
            int cout = _vecQECParamGroupEx.Count;
            // An empty list is first loaded from the file so the new entry is merged with saved
            // data rather than replacing it; a read error aborts without storing.
            if (0 == cout)
            {
                QECDATAINFO error = ReadParamGroupAll();
                if (QECDATAINFO.NoError != error)
                {
                    return error;
                }

                cout = _vecQECParamGroupEx.Count;
                if (0 == cout)
                {
                    _vecQECParamGroupEx.Add(curParam);
                    return QECDATAINFO.NoError;
                }
            }

            bool stored = false;
            for (int i = 0; i < cout; i++)
            {
                // Keys are compared with exact equality, not DoubleEqual, so radii that differ
                // only slightly are kept as separate entries.
                if (radius == _vecQECParamGroupEx[i].Radius)
                {
                    int index = i;
                    for (; index < cout; index++)
                    {
                        if (radius != _vecQECParamGroupEx[index].Radius)
                        {
                            break;
                        }
                        else if (speed == _vecQECParamGroupEx[index].Speed)
                        {
                            stored = true;
                            // Copies into the existing entry's array; the freshly built curParam
                            // is discarded.
                            qecParamValue.CopyTo(_vecQECParamGroupEx[index].ParamGroup, 0);
                            break;
                        }
                        else if (speed < _vecQECParamGroupEx[index].Speed)
                        {
                            stored = true;
                            _vecQECParamGroupEx.Insert(index, curParam);
                            break;
                        }
                    }

                    if (stored)
                    {
                        break;
                    }
                    else
                    {
                        stored = true;
                        _vecQECParamGroupEx.Insert(index, curParam);
                        break;
                    }
                }
                else if (radius < _vecQECParamGroupEx[i].Radius)
                {
                    stored = true;
                    _vecQECParamGroupEx.Insert(i, curParam);
                    break;
                }
            }

            // Larger than every stored radius: append at the end.
            if (!stored)
            {
                stored = true;
                _vecQECParamGroupEx.Insert(cout, curParam);
            }
            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Clears both lists under their locks, then deletes both files; File.Delete ignores a
        /// missing file but throws for a null path.
        /// </summary>
        public void ClearArcQuandrantsError()
        {
            lock (_arcQuadrantsErrorGroups)
            {
                _arcQuadrantsErrorGroups.Clear();
            }

            lock (_vecQECParamGroupEx)
            {
                _vecQECParamGroupEx.Clear();
            }
            File.Delete(_errorDataFile);
            File.Delete(_studyDataFile);
        }

        /// <summary>
        /// 记录残差
        /// </summary>
        /// <returns></returns>
        private QECDATAINFO RecordArcQuandrantsError()
        {
            QECEigenValueGroup[] curEigenValue = new QECEigenValueGroup[4];
            // Pinning keeps the array fixed in memory while native code writes into it; the
            // finally block always unpins it.
            GCHandle pinnedEigenValue = GCHandle.Alloc(curEigenValue, GCHandleType.Pinned);
            IntPtr curEigenValue2 = pinnedEigenValue.AddrOfPinnedObject();

            try
            {
                _algorithmNative.GetCurEigenValue(curEigenValue2);
            }
            finally
            {
                pinnedEigenValue.Free();
            }

            Array.Copy(curEigenValue, _curEigenValue, Quardrants);


            ArcQuadrantsError quadrantsError = new ArcQuadrantsError();
            quadrantsError.CurDate = DateTime.Now;
            quadrantsError.CurRadius = curStudyRadius;
            quadrantsError.CurSpeed = curStudySpeed;
            quadrantsError.ErrorValues = new double[4];
            for (int i = 0; i < Quardrants; i++)
            {
                quadrantsError.ErrorValues[i] = _curEigenValue[eigenValueMap[i]].MaxErr - _curEigenValue[eigenValueMap[i]].MinErr;
            }


            return RecordArcQuandrantsError(quadrantsError);
        }

        /// <summary>
        /// Inserts an error record with the same ordering and overwrite rules as
        /// RecordCurStudyData, after loading the file when the list is empty; an exact match of
        /// radius and speed replaces the whole record.
        /// </summary>
        private QECDATAINFO RecordArcQuandrantsError(ArcQuadrantsError arcQuadrantsError)
        {
            int Count = _arcQuadrantsErrorGroups.Count;
            if (0 == Count)
            {
                QECDATAINFO error = ReadErrorDataAll();
                if (QECDATAINFO.NoError != error)
                {
                    return error;
                }
                else
                {
                    Count = _arcQuadrantsErrorGroups.Count;
                    if (0 == Count)
                    {
                        _arcQuadrantsErrorGroups.Add(arcQuadrantsError);
                        return QECDATAINFO.NoError;
                    }
                }
            }

            double radius = arcQuadrantsError.CurRadius;
            double speed = arcQuadrantsError.CurSpeed;
            bool stored = false;
            for (int i = 0; i < Count; i++)
            {
                if (radius == _arcQuadrantsErrorGroups[i].CurRadius)
                {
                    int index = i;
                    for (; index < Count; index++)
                    {
                        if (radius != _arcQuadrantsErrorGroups[index].CurRadius)
                        {
                            break;
                        }
                        else if (speed == _arcQuadrantsErrorGroups[index].CurSpeed)
                        {
                            stored = true;
                            _arcQuadrantsErrorGroups[index] = arcQuadrantsError;
                            break;
                        }
                        else if (speed < _arcQuadrantsErrorGroups[index].CurSpeed)
                        {
                            stored = true;
                            _arcQuadrantsErrorGroups.Insert(index, arcQuadrantsError);
                            break;
                        }
                    }

                    if (stored)
                    {
                        break;
                    }
                    else
                    {
                        stored = true;
                        _arcQuadrantsErrorGroups.Insert(index, arcQuadrantsError);
                        break;
                    }
                }
                else if (radius < _arcQuadrantsErrorGroups[i].CurRadius)
                {
                    stored = true;
                    _arcQuadrantsErrorGroups.Insert(i, arcQuadrantsError);
                    break;
                }
            }

            if (!stored)
            {
                stored = true;
                _arcQuadrantsErrorGroups.Insert(Count, arcQuadrantsError);
            }

            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Writes an Int32 count followed by each entry's marshalled bytes, truncating any existing
        /// file. An empty list returns SPD_ParamGroup_Empty without touching the file. An explicit
        /// path, as used by ExportData, overrides the configured one.
        /// </summary>
        public QECDATAINFO WriteParamGroupAll(string path = null)
        {
            string curStudyFile = path ?? _studyDataFile;
            lock (_vecQECParamGroupEx)
            {
                int count = _vecQECParamGroupEx.Count;
                if (count == 0)
                {
                    return QECDATAINFO.SPD_ParamGroup_Empty;
                }

                if (curStudyFile == null)
                {
                    return QECDATAINFO.SPD_File_OpenFailed;
                }


                using (FileStream fs = new FileStream(curStudyFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write(count);
                    for (int i = 0; i < count; i++)
                    {
                        byte[] bytes = RawSerialize(_vecQECParamGroupEx[i]);
                        bw.Write(bytes);
                    }

                    return QECDATAINFO.NoError;
                }
            }
        }

        /// <summary>
        /// Loads the parameter list from an explicit path or the configured one. A missing or
        /// zero-length file is not an error and leaves the list as it was. A stored count below 1
        /// is an error. Entries are taken in file order, which relies on the file having been
        /// written from a sorted list.
        /// </summary>
        private QECDATAINFO ReadParamGroupAll(string path = null)
        {
            string curStudyFile = path ?? _studyDataFile;
            if (curStudyFile == null)
            {
                return QECDATAINFO.SPD_File_OpenFailed;
            }

            if (!File.Exists(curStudyFile))
            {
                return QECDATAINFO.NoError;
            }

            FileInfo fileInfo = new FileInfo(curStudyFile);
            if (fileInfo.Length == 0)
            {
                return QECDATAINFO.NoError;
            }

            using (FileStream fs = new FileStream(curStudyFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                int count = br.ReadInt32();
                if (count < 1)
                {
                    return QECDATAINFO.SPD_File_ReadFailed;
                }

                // The list is cleared before reading, so a short record returns an error and
                // leaves only the entries read before it.
                _vecQECParamGroupEx.Clear();
                for (int i = 0; i < count; i++)
                {
                    QECParamGroupEx paramGroup = new QECParamGroupEx();
                    paramGroup.ParamGroup = new QECParamGroup[Quardrants];
                    // Each record occupies exactly the marshalled size of QECParamGroupEx,
                    // matching what RawSerialize wrote.
                    byte[] bytes = new byte[Marshal.SizeOf(paramGroup)];
                    if (br.Read(bytes, 0, bytes.Length) != bytes.Length)
                    {
                        return QECDATAINFO.SPD_File_ReadFailed;
                    }

                    paramGroup = RawDeserialize(bytes);
                    _vecQECParamGroupEx.Add(paramGroup);
                }

            }
            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Same count-prefixed raw layout as WriteParamGroupAll, for the error records.
        /// </summary>
        public QECDATAINFO WriteErrorDataAll(string path = null)
        {
            string curErrorFile = path ?? _errorDataFile;
            lock (_arcQuadrantsErrorGroups)
            {
                int count = _arcQuadrantsErrorGroups.Count;
                if (count == 0)
                {
                    return QECDATAINFO.SPD_ParamGroup_Empty;
                }

                if (curErrorFile == null)
                {
                    return QECDATAINFO.SPD_File_OpenFailed;
                }

                using (FileStream fs = new FileStream(curErrorFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write(count);
                    for (int i = 0; i < count; i++)
                    {
                        byte[] bytes = RawSerialize(_arcQuadrantsErrorGroups[i]);
                        bw.Write(bytes);
                    }
                }

                return QECDATAINFO.NoError;
            }
        }

        /// <summary>
        /// Same rules as ReadParamGroupAll: missing or empty file is not an error, count below 1
        /// is, and a short record stops reading with a partly filled list.
        /// </summary>
        private QECDATAINFO ReadErrorDataAll(string path = null)
        {
            string curErrorFile = path ?? _errorDataFile;
            if (curErrorFile == null)
            {
                return QECDATAINFO.SPD_File_OpenFailed;
            }

            if (!File.Exists(curErrorFile))
            {
                return QECDATAINFO.NoError;
            }

            FileInfo fileInfo = new FileInfo(curErrorFile);
            if (fileInfo.Length == 0)
            {
                return QECDATAINFO.NoError;
            }

            using (FileStream fs = new FileStream(curErrorFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                int count = br.ReadInt32();
                if (count < 1)
                {
                    return QECDATAINFO.SPD_File_ReadFailed;
                }

                _arcQuadrantsErrorGroups.Clear();
                for (int i = 0; i < count; i++)
                {
                    ArcQuadrantsError quadrantsError = new ArcQuadrantsError();
                    quadrantsError.ErrorValues = new double[Quardrants];
                    byte[] bytes = new byte[Marshal.SizeOf(quadrantsError)];
                    if (br.Read(bytes, 0, bytes.Length) != bytes.Length)
                    {
                        return QECDATAINFO.SPD_File_ReadFailed;
                    }

                    quadrantsError = RawDeserializeErr(bytes);
                    _arcQuadrantsErrorGroups.Add(quadrantsError);
                }

            }
            return QECDATAINFO.NoError;
        }

        /// <summary>
        /// Replaces all stored data with files from a folder, named QECSError_&lt;channel&gt;.dat
        /// and QECS_&lt;channel&gt;.dat. It clears both lists and files, reads the two files, logs
        /// on failure, then writes whatever was loaded to the configured paths.
        /// </summary>
        private void ImportData(string filePath)
        {
            ClearAllStudyData();

            string quadrantsErrorFileName = string.Format("QECSError_{0}.dat", _auto.Channel.Name);
            string quadrantsErrorPathName = Path.Combine(filePath, quadrantsErrorFileName);
            string paramFileName = string.Format("QECS_{0}.dat", _auto.Channel.Name);
            string paramPathName = Path.Combine(filePath, paramFileName);

            // With ||, the parameter file is not read when the error file fails.
            if ((QECDATAINFO.NoError != ReadErrorDataAll(quadrantsErrorPathName)) || (QECDATAINFO.NoError != ReadParamGroupAll(paramPathName)))
            {
                LogService.Log.Error(ResourceService.GetString("NcTune.Base.QEC.FailToImport"));
            }

            WriteErrorDataAll();
            WriteParamGroupAll();
        }

        /// <summary>
        /// Writes both lists into a folder under the per-channel file names; empty lists make the
        /// writers return an error, which is logged.
        /// </summary>
        private void ExportData(string filePath)
        {
            string quadrantsErrorFileName = string.Format("QECSError_{0}.dat", _auto.Channel.Name);
            string quadrantsErrorPathName = Path.Combine(filePath, quadrantsErrorFileName);
            string paramFileName = string.Format("QECS_{0}.dat", _auto.Channel.Name);
            string paramPathName = Path.Combine(filePath, paramFileName);

            if ((QECDATAINFO.NoError != WriteErrorDataAll(quadrantsErrorPathName)) || (QECDATAINFO.NoError != WriteParamGroupAll(paramPathName)))
            {
                LogService.Log.Error(ResourceService.GetString("NcTune.Base.QEC.FailToExport"));
            }
        }

        /// <summary>
        /// Copies a struct's marshalled form into a byte array through a temporary unmanaged
        /// buffer; the layout and size follow the type's marshalling rules, not its managed layout.
        /// </summary>
        private static byte[] RawSerialize(object obj)//结构体转byte[]
        {
            int tmpLength = Marshal.SizeOf(obj);
            IntPtr structIntPtr = Marshal.AllocHGlobal(tmpLength);
            // false means no earlier content of the fresh buffer is released first.
            Marshal.StructureToPtr(obj, structIntPtr, false);
            byte[] bytes = new byte[tmpLength];
            Marshal.Copy(structIntPtr, bytes, 0, tmpLength);
            Marshal.FreeHGlobal(structIntPtr);
            return bytes;
        }

        /// <summary>
        /// Builds a QECParamGroupEx from its marshalled bytes; input shorter than the marshalled
        /// size yields a default struct instead of throwing.
        /// </summary>
        private static QECParamGroupEx RawDeserialize(byte[] rawdatas)//byte[]转结构体
        {
            Type ntype = typeof(QECParamGroupEx);
            int rawsize = Marshal.SizeOf(ntype);
            if (rawsize > rawdatas.Length)
            {
                return new QECParamGroupEx();
            }

            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, ntype);
            Marshal.FreeHGlobal(buffer);
            return (QECParamGroupEx)retobj;
        }

        /// <summary>
        /// Same as RawDeserialize, for ArcQuadrantsError records.
        /// </summary>
        private static ArcQuadrantsError RawDeserializeErr(byte[] rawdatas)//byte[]转结构体
        {
            Type ntype = typeof(ArcQuadrantsError);
            int rawsize = Marshal.SizeOf(ntype);
            if (rawsize > rawdatas.Length)
            {
                return new ArcQuadrantsError();
            }

            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, ntype);
            Marshal.FreeHGlobal(buffer);
            return (ArcQuadrantsError)retobj;
        }

        /// <summary>
        /// Ends monitor recording and clears IsRunning, so the running-state detection in TimerProc
        /// starts fresh on the next run.
        /// </summary>
        private void StopCollect()
        {
            _monitor.StopCollect();
            IsRunning = false;
        }

        /// <summary>
        /// Maps the four groups onto the owner's two entries: entry 0 takes its N values from group
        /// 0 and P values from group 1; entry 1 takes N from group 2 and P from group 3. It then
        /// enables the owner's compensation.
        /// </summary>
        private void SetQECParamter(QECParamGroup[] qecParamGroup)
        {
            for (int nQuad = 0; nQuad < 2; nQuad++)
            {
                int negativeId = nQuad * 2;
                int positiveId = nQuad * 2 + 1;
                _owner[nQuad].NDelay = qecParamGroup[negativeId].Delay;
                _owner[nQuad].NRiseType = qecParamGroup[negativeId].RiseType;
                _owner[nQuad].NRiseTime = qecParamGroup[negativeId].RiseTime;
                _owner[nQuad].NKeepTime = qecParamGroup[negativeId].KeepTime;
                _owner[nQuad].NCompValue = qecParamGroup[negativeId].CompValue;
                _owner[nQuad].NAttenuationCoeff = qecParamGroup[negativeId].AttenuationCoeff;
                _owner[nQuad].NAttenuationTConst = qecParamGroup[negativeId].AttenuationTConst;
                _owner[nQuad].PDelay = qecParamGroup[positiveId].Delay;
                _owner[nQuad].PRiseType = qecParamGroup[positiveId].RiseType;
                _owner[nQuad].PRiseTime = qecParamGroup[positiveId].RiseTime;
                _owner[nQuad].PKeepTime = qecParamGroup[positiveId].KeepTime;
                _owner[nQuad].PCompValue = qecParamGroup[positiveId].CompValue;
                _owner[nQuad].PAttenuationCoeff = qecParamGroup[positiveId].AttenuationCoeff;
                _owner[nQuad].PAttenuationTConst = qecParamGroup[positiveId].AttenuationTConst;
            }
            _owner.Enabled = true;
        }

        /// <summary>
        /// Builds the settings line placed before the study G-code. It is empty when the owner is
        /// disabled. Otherwise it carries the two physical axis numbers and every owner parameter
        /// as name/value pairs, each ending in a comma, for example
        /// QecCompPhyAxisNum0=3,QecCompPhyAxisNum1=4,Delay0=...,.
        /// </summary>
        private string GenerateSynString()
        {
            if (!_owner.Enabled) return string.Empty;
            var program = new StringBuilder();
            program.Append(
                String.Format("QecCompPhyAxisNum{0}={1},", 0, _auto.Channel.Axes[horizontalAxisIndex].Index) +
                String.Format("QecCompPhyAxisNum{0}={1},", 1, _auto.Channel.Axes[verticalAxisIndex].Index));
            for (int nQuad = 0; nQuad < 2; nQuad++)
            {
                int negativeId = nQuad * 2;
                int positiveId = nQuad * 2 + 1;
                program.Append(
                    String.Format("Delay{0}={1},", negativeId, _owner[nQuad].NDelay) +
                    String.Format("RiseType{0}={1},", negativeId, _owner[nQuad].NRiseType) +
                    String.Format("RiseTime{0}={1},", negativeId, _owner[nQuad].NRiseTime) +
                    String.Format("KeepTime{0}={1},", negativeId, _owner[nQuad].NKeepTime) +
                    String.Format("CompValue{0}={1},", negativeId, _owner[nQuad].NCompValue) +
                    String.Format("AttenuationCoeff{0}={1},", negativeId, _owner[nQuad].NAttenuationCoeff) +
                    String.Format("AttenuationTConst{0}={1},", negativeId, _owner[nQuad].NAttenuationTConst)
                    );

                program.Append(
                    String.Format("Delay{0}={1},", positiveId, _owner[nQuad].PDelay) +
                    String.Format("RiseType{0}={1},", positiveId, _owner[nQuad].PRiseType) +
                    String.Format("RiseTime{0}={1},", positiveId, _owner[nQuad].PRiseTime) +
                    String.Format("KeepTime{0}={1},", positiveId, _owner[nQuad].PKeepTime) +
                    String.Format("CompValue{0}={1},", positiveId, _owner[nQuad].PCompValue) +
                    String.Format("AttenuationCoeff{0}={1},", positiveId, _owner[nQuad].PAttenuationCoeff) +
                    String.Format("AttenuationTConst{0}={1},", positiveId, _owner[nQuad].PAttenuationTConst)
                    );
            }
            // Doubled braces are literal braces in the interpolated string; the pairs built above
            // go inside the QEC block after StudyFileDataEnabled=false.
            return $"%%Parser.UpdateSetting{{VelocityPlanning={{EnableCircleLimit=true}};StepProcessor={{TimeOfSlideTrack=0}};QEC={{StudyFileDataEnabled=false,{program}}}}}";
        }
        /// <summary>
        /// Sets monitor option slots 2 and 3 to feed and TPOS on both study axes, enables
        /// collection on them, and starts recording into qecs.whadr in the config folder. All three
        /// Get* readers load that same file.
        /// </summary>
        private bool StartSpdCollect()
        {
            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            var axes = _auto.Channel.Axes;

            _monitor[axes[horizontalAxisIndex].Index].Options[2] = (byte)MON_OPTION.MON_FEED;
            _monitor[axes[horizontalAxisIndex].Index].Options[3] = (byte)MON_OPTION.MON_TPOS;
            _monitor[axes[verticalAxisIndex].Index].Options[2] = (byte)MON_OPTION.MON_FEED;
            _monitor[axes[verticalAxisIndex].Index].Options[3] = (byte)MON_OPTION.MON_TPOS;
            _monitor[axes[horizontalAxisIndex].Index].IsCollect = true;
            _monitor[axes[verticalAxisIndex].Index].IsCollect = true;

            if (!_monitor.StartCollect(GetWorkCoor, filePath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each channel axis's physical index to its current work coordinate; the monitor
        /// calls it when collection starts. It reads workCoor[i] for every axis, so the array must
        /// be at least as long as the axis list.
        /// </summary>
        private Dictionary<int, double> GetWorkCoor()
        {
            var workCoor = (_auto.Channel["WorkCoor"] as Obledex.Phoenix.MotionControl.Core.WorkCoor).Current.WorkCoor;
            var axes = _auto.Channel.Axes;
            var workCoors = new Dictionary<int, double>();
            for (int i = 0; i < axes.Length; ++i)
            {
                workCoors.Add(axes[i].Index, workCoor[i]);
            }
            return workCoors;

        }

        /// <summary>
        /// Records into the same file as StartSpdCollect but resets slots 2 and 3 of the horizontal
        /// axis to unused, leaving the vertical axis options as they were.
        /// </summary>
        private bool StartAposCollect()
        {
            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            var axes = _auto.Channel.Axes;

            _monitor[axes[horizontalAxisIndex].Index].Options[2] = (byte)MON_OPTION.MON_UNUSED;
            _monitor[axes[horizontalAxisIndex].Index].Options[3] = (byte)MON_OPTION.MON_UNUSED;

            _monitor[axes[horizontalAxisIndex].Index].IsCollect = true;
            _monitor[axes[verticalAxisIndex].Index].IsCollect = true;

            if (!_monitor.StartCollect(GetWorkCoor, filePath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prefixes the study code with the current settings line, so each rerun carries the
        /// parameters applied by the previous pass, then enables collection flags and starts the
        /// code. Returns false only when no study code exists.
        /// </summary>
        internal bool RunStudyGCode()
        {
            if (String.IsNullOrWhiteSpace(qecStudyCode))
            {
                return false;
            }

            var studyCode = GenerateSynString() + qecStudyCode;

            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            var axes = _auto.Channel.Axes;

            _monitor[axes[horizontalAxisIndex].Index].IsCollect = true;
            _monitor[axes[verticalAxisIndex].Index].IsCollect = true;

            _auto.TaskInfo.Code = studyCode;
            _auto.StartCode = true;
            return true;
        }

        /// <summary>
        /// Reads the x/y feedback samples from the recorded file and stores them as absolute
        /// positions. Each position equals the unwrapped change since the first sample times the
        /// resolution, plus _startPos: with resolution 0.001, a first sample of 1000 and a later
        /// one of 1500 give start X + 0.5. A count mismatch between the axes throws.
        /// </summary>
        internal unsafe bool GetQECFeedPosData(ref uint fPosCount)
        {
            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            if (!_dataRecorder.LoadCollectFile(filePath))
            {
                LogService.Log.Warning(Localizer.LS("todo", "解析反馈位置数据失败"));
                return false;
            }

            int* xFeedData = (int*)IntPtr.Zero;
            int xCount = 0;
            double xResol = 0;

            int* yFeedData = (int*)IntPtr.Zero;
            int yCount = 0;
            double yResol = 0;

            Axis[] axes = _auto.Channel.Axes;

            if (!_dataRecorder.GetCollectData(axes[horizontalAxisIndex].Index, MON_OPTION.MON_FEED, ref xFeedData, ref xCount, ref xResol))
            {
                return false;
            }

            if (!_dataRecorder.GetCollectData(axes[verticalAxisIndex].Index, MON_OPTION.MON_FEED, ref yFeedData, ref yCount, ref yResol))
            {
                return false;
            }

            if (xCount != yCount)
            {
                throw new Exception("循圆数据获取异常");
            }

            // These resolutions also scale the speeds in GetQECSpdData.
            _speedCalcuFactor[0] = xResol;
            _speedCalcuFactor[1] = yResol;
            _feedPosData.Clear();

            int xData = *xFeedData;
            int yData = *yFeedData;
            // The loop advances the data pointers, so the starting addresses are saved for
            // FreeCollectData.
            int* xFeedData0 = xFeedData;
            int* yFeedData0 = yFeedData;

            // A 64-bit accumulator seeded with the first sample keeps the position growing past
            // the 32-bit range of the raw counters.
            long xVar = 1L << 40;
            long yVar = 1L << 40;

            xVar |= xData;
            yVar |= yData;

            long xPreFeedPos = xVar;
            long yPreFeedPos = yVar;

            for (int i = 0; i < xCount; i++)
            {
                int preFeedLow32 = (int)(xPreFeedPos & 0x00000000ffffffff);
                // The difference is taken in 32-bit arithmetic, so a counter wrap gives the true
                // small step: previous 2147483647 and new -2147483648 give +1, not -4294967295.
                xPreFeedPos += (*xFeedData - preFeedLow32);
                double curFeedPosX = (xPreFeedPos - xVar) * xResol + _startPos.Abscissa;

                preFeedLow32 = (int)(yPreFeedPos & 0x00000000ffffffff);
                yPreFeedPos += (*yFeedData - preFeedLow32);
                double curFeedPosY = (yPreFeedPos - yVar) * yResol + _startPos.Ordinate;

                _feedPosData.Add(curFeedPosX);
                _feedPosData.Add(curFeedPosY);
                xFeedData++;
                yFeedData++;
            }
            fPosCount = (uint)xCount;

            _dataRecorder.FreeCollectData(xFeedData0);
            _dataRecorder.FreeCollectData(yFeedData0);
            _dataRecorder.UnLoadCollectFile();
            return true;
        }

        /// <summary>
        /// Same unwrapping as GetQECFeedPosData, applied to the sent-position samples into
        /// _sendPosData. It leaves _speedCalcuFactor unchanged.
        /// </summary>
        internal unsafe bool GetQECSendPosData(ref uint cPosCount)
        {
            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            if (!_dataRecorder.LoadCollectFile(filePath))
            {
                return false;
            }

            int* xSendData = (int*)IntPtr.Zero;
            int xCount = 0;
            double xResol = 0;

            int* ySendData = (int*)IntPtr.Zero;
            int yCount = 0;
            double yResol = 0;

            Axis[] axes = _auto.Channel.Axes;

            if (!_dataRecorder.GetCollectData(axes[horizontalAxisIndex].Index, MON_OPTION.MON_SEND, ref xSendData, ref xCount, ref xResol))
            {
                return false;
            }

            if (!_dataRecorder.GetCollectData(axes[verticalAxisIndex].Index, MON_OPTION.MON_SEND, ref ySendData, ref yCount, ref yResol))
            {
                return false;
            }

            if (xCount != yCount)
            {
                throw new Exception("循圆数据获取异常");
            }

            _sendPosData.Clear();

            int xData = *xSendData;
            int yData = *ySendData;
            int* xFeedData0 = xSendData;
            int* yFeedData0 = ySendData;

            long xVar = 1L << 40;
            long yVar = 1L << 40;

            xVar |= xData;
            yVar |= yData;

            long xPreFeedPos = xVar;
            long yPreFeedPos = yVar;

            for (int i = 0; i < xCount; i++)
            {
                int preFeedLow32 = (int)(xPreFeedPos & 0x00000000ffffffff);
                xPreFeedPos += (*xSendData - preFeedLow32);
                double curFeedPosX = (xPreFeedPos - xVar) * xResol + _startPos.Abscissa;

                preFeedLow32 = (int)(yPreFeedPos & 0x00000000ffffffff);
                yPreFeedPos += (*ySendData - preFeedLow32);
                double curFeedPosY = (yPreFeedPos - yVar) * yResol + _startPos.Ordinate;

                _sendPosData.Add(curFeedPosX);
                _sendPosData.Add(curFeedPosY);
                xSendData++;
                ySendData++;
            }
            cPosCount = (uint)xCount;


            _dataRecorder.FreeCollectData(xFeedData0);
            _dataRecorder.FreeCollectData(yFeedData0);
            _dataRecorder.UnLoadCollectFile();
            return true;
        }

        /// <summary>
        /// Produces the commanded speed from TPOS differences per control cycle and the feedback
        /// speed from the FSPD samples, both scaled by the resolutions stored by GetQECFeedPosData.
        /// With a 20-count step, factor 0.001 and controlCycle 1, the speed is 20 × 0.001 / 0.001 =
        /// 20. All four counts must match and be positive, otherwise it throws.
        /// </summary>
        internal unsafe bool GetQECSpdData(ref uint cSpdCount, ref uint fSpdCount)
        {
            var filePath = Path.Combine(Runtime.Instance.Setting.ConfigDir, @"qecs.whadr");

            if (!_dataRecorder.LoadCollectFile(filePath))
            {
                return false;
            }
            int* xTposData = (int*)IntPtr.Zero;
            int xCount = 0;
            double xResol = 0;

            int* yTposData = (int*)IntPtr.Zero;
            int yCount = 0;
            double yResol = 0;

            Axis[] axes = _auto.Channel.Axes;

            if (!_dataRecorder.GetCollectData(axes[horizontalAxisIndex].Index, MON_OPTION.MON_TPOS, ref xTposData, ref xCount, ref xResol))
            {
                return false;
            }

            if (!_dataRecorder.GetCollectData(axes[verticalAxisIndex].Index, MON_OPTION.MON_TPOS, ref yTposData, ref yCount, ref yResol))
            {
                return false;
            }

            if (xCount != yCount)
            {
                throw new Exception("循圆数据获取异常");
            }

            int* xFspdData = (int*)IntPtr.Zero;
            int xFspdCount = 0;
            double xFspdResol = 0;

            int* yFspdData = (int*)IntPtr.Zero;
            int yFspdCount = 0;
            double yFspdResol = 0;

            if (!_dataRecorder.GetCollectData(axes[horizontalAxisIndex].Index, MON_OPTION.MON_FSPD, ref xFspdData, ref xFspdCount, ref xFspdResol))
            {
                return false;
            }

            if (!_dataRecorder.GetCollectData(axes[verticalAxisIndex].Index, MON_OPTION.MON_FSPD, ref yFspdData, ref yFspdCount, ref yFspdResol))
            {
                return false;
            }

            if (xFspdCount != yFspdCount || xCount != xFspdCount || xFspdCount <= 0)
            {
                throw new Exception("循圆数据获取异常");
            }


            _cspdData.Clear();
            _fspdData.Clear();

            int xData = *xTposData;
            int yData = *yTposData;
            int* xTposData0 = xTposData;
            int* yTposData0 = yTposData;
            long xVar = 1L << 40;
            long yVar = 1L << 40;
            xVar |= xData;
            yVar |= yData;
            // Seeded with the first sample, so the first computed speed is always 0.
            long xPreTPos = xVar;
            long yPreTPos = yVar;
            int* xFspdData0 = xFspdData;
            int* yFspdData0 = yFspdData;
            for (int i = 0; i < xCount; i++)
            {
                int xTPreLow32 = (int)(xPreTPos & 0x00000000ffffffff);
                int xTCurLow32 = *xTposData;
                // The same 32-bit wrapped difference as in the position readers, so counter wraps
                // yield a normal step.
                xPreTPos += (xTCurLow32 - xTPreLow32);
                double xTposData1 = (xTCurLow32 - xTPreLow32) * _speedCalcuFactor[0] / (controlCycle / 1000.0);

                int yTPreLow32 = (int)(yPreTPos & 0x00000000ffffffff);
                int yTCurLow32 = *yTposData;
                yPreTPos += (yTCurLow32 - yTPreLow32);
                double yTposData1 = (yTCurLow32 - yTPreLow32) * _speedCalcuFactor[1] / (controlCycle / 1000.0);

                _cspdData.Add(xTposData1);
                _cspdData.Add(yTposData1);
                xTposData++;
                yTposData++;


                // Feedback speed samples are used directly and only scaled by the resolution; no
                // differencing is done.
                double xFspdData1 = (*xFspdData) * _speedCalcuFactor[0];
                double yFspdData1 = (*yFspdData) * _speedCalcuFactor[1];


                _fspdData.Add(xFspdData1);
                _fspdData.Add(yFspdData1);

                xFspdData++;
                yFspdData++;



            }
            cSpdCount = (uint)xCount;
            fSpdCount = (uint)xFspdCount;

            _dataRecorder.FreeCollectData(xTposData0);
            _dataRecorder.FreeCollectData(yTposData0);
            _dataRecorder.FreeCollectData(xFspdData0);
            _dataRecorder.FreeCollectData(yFspdData0);
            _dataRecorder.UnLoadCollectFile();

            return true;

        }

        // 初始化圆弧速度和前馈平衡参数
        private static void InitliazeSpdFeedParam(ref QECParamGroup[] curQECParamGroup)
        {
            for (int i = 0; i < Quardrants; i++)
            {
                curQECParamGroup[i].Delay = 0;
                curQECParamGroup[i].RiseType = 1;
                curQECParamGroup[i].RiseTime = 6;
                curQECParamGroup[i].KeepTime = 3;
                curQECParamGroup[i].CompValue = 0.0;
                curQECParamGroup[i].AttenuationCoeff = 0.892;
                curQECParamGroup[i].AttenuationTConst = 8.666;
            }
        }

        /// <summary>
        /// Speed cap for a radius, sqrt(refMaxSpeed² / 5 × radius). With refMaxSpeed 3000, radius 5
        /// gives 3000 and radius 1.25 gives 1500.
        /// </summary>
        private double CaluArcLimitSpeed(double radius)
        {
            return (Math.Sqrt(refMaxSpeed * refMaxSpeed / 5.0 * radius));
        }

        /// <summary>
        /// 计算当前学习进度
        /// </summary>
        /// <returns></returns>
        public double GetStudyRatio()
        {
            if (0 == _totalSteps)
            {
                return 0.0;
            }

            var ratio = (_finishedSteps + (double)curStepTimes / _owner.QecStudyMaxTimes) / _totalSteps;
            if (studySucceed)
            {
                ratio = 1.0;
            }

            return ratio;
        }

        #region Study
        internal StudyDataType _studyDataType { get; set; }

        /// <summary>
        /// Builds the circle list for the current mode, configures the native algorithm and
        /// subscribes TimerProc to the idle tick, which then drives the study. Returns false
        /// without changing state when a study is active, the mode's input is invalid, or the mode
        /// is neither of the two handled ones.
        /// </summary>
        public bool StartStudy(StudyCondition condition, Point3D startPos, double[] backLash, double[] backLashTime, StudyDataType type)
        {
            if (State != StudyState_V3.SpeedFeedStudyFinish)
            {
                return false;
            }

            if (StudyMode.OptimalDistribution == StudyMode)
            {
                StudyDataArea area = condition.CircleArea;
                // Every bound must be positive and each minimum must not exceed its maximum.
                if (area.MinRadius <= RealPrecision || area.MaxRadius <= RealPrecision || area.MinSpeed <= RealPrecision || area.MaxSpeed <= RealPrecision
                    || area.MinRadius > area.MaxRadius || area.MinSpeed > area.MaxSpeed)
                {
                    LogService.Log.Error(ResourceService.GetString("NcTune.Base.QEC.FailToGetStudyArea"));
                    return false;
                }
                List<double> curRadiusVec = new List<double>();
                double speedInterval = 0;
                double tmpradius = area.MinRadius;
                double interval = 1.3;
                // Radii grow geometrically by 1.3 and the maximum is always appended: min 2 and
                // max 5 give 2, 2.6, 3.38, 4.394, 5.
                while (tmpradius < area.MaxRadius)
                {
                    curRadiusVec.Add(tmpradius);
                    tmpradius *= interval;
                }

                curRadiusVec.Add(area.MaxRadius);
                _fixedCircles.Clear();
                speedInterval = 500;
                for (int i = 0; i < curRadiusVec.Count; i++)
                {
                    RunCircle curCircle;
                    tmpradius = curRadiusVec[i];
                    // The native arc limit caps both ends of the speed range, so when the cap is
                    // at or below MinSpeed the radius gets a single circle at the cap.
                    double curArcLimitSpeed = _algorithmNative.CalcuArcLimitSpeed(tmpradius, refMaxSpeed);
                    double MaxSpeed = Math.Min(curArcLimitSpeed, area.MaxSpeed);
                    double MinSpeed = Math.Min(curArcLimitSpeed, area.MinSpeed);
                    double tmpSpeed = MinSpeed;
                    // Speeds step by 500 and the capped maximum is always appended: 1000 to 2200
                    // with a cap of 3000 give 1000, 1500, 2000, 2200.
                    while (tmpSpeed < MaxSpeed)
                    {
                        curCircle.Radius = tmpradius;
                        curCircle.Speed = tmpSpeed;
                        _fixedCircles.Add(curCircle);
                        tmpSpeed += speedInterval;
                    }

                    curCircle.Radius = tmpradius;
                    curCircle.Speed = MaxSpeed;
                    _fixedCircles.Add(curCircle);
                }

                fixedCycleCount = _fixedCircles.Count;
            }
            else if (StudyMode.FixedCycle == StudyMode)
            {
                FixedCircleGroup fixedCircles = condition.FixedCircleGroup;
                if ((IntPtr.Zero == fixedCircles.RunCircles) || (0 == fixedCircles.Count))
                {
                    LogService.Log.Error(ResourceService.GetString("NcTune.Base.QEC.FailToGetFixedCycle"));
                    return false;
                }

                int count = fixedCircles.Count;
                _fixedCircles.Clear();
                // Reads count consecutive RunCircle structs from the unmanaged array in the
                // condition.
                for (UInt32 i = 0; i < count; i++)
                {
                    RunCircle curCircle;
                    // Pointer arithmetic uses the integer width that matches the process's pointer
                    // size.
                    if (IntPtr.Size == 4)
                    {
                        curCircle = (RunCircle)Marshal.PtrToStructure((IntPtr)(fixedCircles.RunCircles.ToInt32() + (i * Marshal.SizeOf(typeof(RunCircle)))), typeof(RunCircle));
                    }
                    else
                    {
                        curCircle = (RunCircle)Marshal.PtrToStructure((IntPtr)(fixedCircles.RunCircles.ToInt64() + (i * Marshal.SizeOf(typeof(RunCircle)))), typeof(RunCircle));
                    }

                    // Each requested speed is lowered to the smaller of the radius-based cap and
                    // arcLimitSpeed.
                    curCircle.Speed = Math.Min(Math.Min(CaluArcLimitSpeed(curCircle.Radius), curCircle.Speed), arcLimitSpeed);
                    _fixedCircles.Add(curCircle);
                }

                fixedCycleCount = fixedCircles.Count;
            }
            else
            {
                return false;
            }
            curFixedIndex = 0;
            State = StudyState_V3.FixedCycleStudyStart;

            _studyDataType = type;
            _finishedSteps = 0;
            _totalSteps = fixedCycleCount;


            // The native algorithm is configured before the timer is hooked, so the first tick
            // finds it ready.
            _algorithmNative.SetControlCycle(controlCycle / 1000.0);
            _algorithmNative.InitStudyParam(ref condition.TargetError, ref startPos, backLash, backLash.Length, backLashTime, backLashTime.Length, type);
            _algorithmNative.SetStudyAlgorithmType(1);
            _algorithmNative.SetSelfLearningTime(_owner.QecStudyMaxTimes);
            _algorithmNative.SetSelfLearningRatio(_owner.QecStudyCompValueRatio);
            // TimerProc stays subscribed until the finish branch removes it.
            Runtime.Instance.Application.MajorTimer.IdleTick += TimerProc;
            _isStop = false;
            studySucceed = false;
            // With false, this turns off the owner's compensation and clears the counters, so the
            // first circle starts from no compensation.
            RestoreParamWhenFinished(studySucceed);
            return true;
        }

        private void RestoreParamWhenFinished(bool bSuccessed)
        {
            _owner.Enabled = bSuccessed;
            _calcInitParamTimes = 0;
            _finishedSteps = 0;
            curStepTimes = 0;
        }

        /// <summary>
        /// Converts the native text's \n line breaks to the platform's line break before the code
        /// is handed to the motion task.
        /// </summary>
        private string GetCode(string code)
        {
            code = code.Replace("\n", Environment.NewLine);
            return code;
        }

        /// <summary>
        /// Provides a zeroed 500-byte buffer for the native generator, so the text read back ends
        /// at a terminator even if nothing is written. The buffer is read as an ANSI string and
        /// always freed.
        /// </summary>
        private unsafe bool RunFrame(double maxRadius, double speed, Point3D* startPos, bool isSingleAxis, ref string Code)
        {
            IntPtr codePtr = Marshal.AllocHGlobal(500);
            Marshal.Copy(new byte[500], 0, codePtr, 500);
            bool ret = _algorithmNative.GenerateFrameGCode(maxRadius, speed, startPos, isSingleAxis, codePtr, USERNAME.PHOENIX);

            Code = Marshal.PtrToStringAnsi(codePtr);
            if (codePtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(codePtr);
            }

            return ret;
        }

        /// <summary>
        /// Advances the study by one state per idle tick. FixedCycleStudyStart prepares a circle's
        /// code, GenerateCode starts collection and the run, and StartCode waits for the run to end
        /// and processes its data. From StartCode the machine reruns the same circle, moves to the
        /// next circle, or finishes. Any failure goes to SpeedFeedStudyFinish, whose branch cleans
        /// up and unhooks this handler.
        /// </summary>
        private void TimerProc(object sender, EventArgs args)
        {
            if (null == _auto)
            {
                return;
            }

            ChannelState chState = _auto.Channel.State;
            IssuerState issState = _auto.MainIssuerState;

            switch (State)
            {
                case StudyState_V3.FixedCycleStudyStart:
                    {
                        // 速度前馈学习开始
                        RunCircle curFixedCircle = _fixedCircles[curFixedIndex];
                        curStudyRadius = curFixedCircle.Radius;
                        curStudySpeed = curFixedCircle.Speed;

                        _algorithmNative.SetCurRadiusAndSpeed(curStudyRadius, curStudySpeed);
                        _algorithmNative.ResetQECAdjustFlag();
                        studySucceed = false;

                        // Fixed 1000-byte buffer for the generated code; it is freed on both paths
                        // below.
                        IntPtr gCodePtr = Marshal.AllocHGlobal(1000);
                        if (_algorithmNative.GenerateStudyGCode(gCodePtr, USERNAME.PHOENIX))
                        {
                            State = StudyState_V3.GenerateCode;
                            curStepTimes = 0;
                            _owner.Enabled = false;
                            _calcInitParamTimes = 0;

                            // The first run of each circle records speed data as well as
                            // positions; the GenerateCode branch switches the native type to
                            // position-only after starting that run.
                            _algorithmNative.SetCollectDataType(CollectDataType.AposSpeedData);
                            _algorithmNative.InitMainAndCurStep();
                            qecStudyCode = GetCode(Marshal.PtrToStringAnsi(gCodePtr));
                        }
                        else
                        {
                            LogService.Log.Warning(ResourceService.GetString("NcTune.Base.QEC.FailToGenerateStudyGCode"));

                            State = StudyState_V3.SpeedFeedStudyFinish;
                        }

                        Marshal.FreeHGlobal(gCodePtr);

                        // Progress for the new circle starts at 0.
                        InfoData.Radius = curStudyRadius;
                        InfoData.Speed = curStudySpeed;
                        InfoData.StudyRatio = 0.0;

                        break;
                    }
                case StudyState_V3.GenerateCode:
                    {
                        bool ret = false;
                        switch (_algorithmNative.GetCollectDataType())
                        {
                            case CollectDataType.AposData:
                                ret = StartAposCollect();
                                break;
                            case CollectDataType.AposSpeedData:
                                ret = StartSpdCollect();
                                // Later reruns of the circle use position-only collection unless
                                // the native algorithm sets the type back.
                                _algorithmNative.SetCollectDataType(CollectDataType.AposData);
                                break;
                        }
                        if (ret && RunStudyGCode())
                        {
                            State = StudyState_V3.StartCode;
                        }
                        else
                        {
                            if (!ret)
                            {
                                LogService.Log.Warning(ResourceService.GetString("NcTune.Base.QEC.StartCollectFailed"));
                            }
                            else
                            {
                                LogService.Log.Warning(ResourceService.GetString("NcTune.Base.QEC.RunStudyCodeFailed"));
                            }

                            State = StudyState_V3.SpeedFeedStudyFinish;
                        }

                        break;
                    }
                case StudyState_V3.StartCode:
                    {
                        //增加阻塞的报警
                        if (issState == IssuerState.Alarming || issState == IssuerState.Blocked)
                        {
                            LogService.Log.Warning(ResourceService.GetString("NcTune.Base.QEC.QECStudyInterrupt"));
                            // 速度前馈学习拦截
                            State = StudyState_V3.SpeedFeedStudyFinish;
                            break;
                        }

                        // Two-phase detection: first wait to see Running, then treat the next Idle
                        // as the end of the run, so idleness before the code starts is not
                        // mistaken for completion.
                        if (!IsRunning)
                        {
                            if (chState == ChannelState.Running)
                            {
                                IsRunning = true;
                            }
                        }
                        else
                        {
                            if (IsRunning && chState == ChannelState.Idle)
                            {
                                // 运行结束
                                StopCollect();

                                uint cFPosCount = 0;

                                // 获取反馈位置数据
                                if (!GetQECFeedPosData(ref cFPosCount))
                                {
                                    LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.ParseFeedPosFailed"));
                                    State = StudyState_V3.SpeedFeedStudyFinish;
                                    break;
                                }

                                double[] cFPosData = _feedPosData.ToArray();
                                _algorithmNative.SetQECFeedPos(cFPosData, cFPosCount);

                                bool ret = true;

                                uint cSpdCount = 0;
                                uint fSpdCount = 0;
                                // Until the native algorithm has found a compensation area, speed
                                // data is also read and counted against the retry limit. Otherwise
                                // the speed buffers are not reread and both counts stay 0.
                                if (!_algorithmNative.GetFindCompensateArea())
                                {
                                    if (!GetQECSpdData(ref cSpdCount, ref fSpdCount))
                                    {
                                        LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.ParseSpdDataFailed"));
                                        State = StudyState_V3.SpeedFeedStudyFinish;
                                        break;
                                    }

                                    // Post-increment compares the old value: passes with counts 0
                                    // to 3 continue, and the fifth consecutive pass without an
                                    // area ends the study.
                                    if (_calcInitParamTimes++ > 3)
                                    {
                                        LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.NoErrorAreaFound"));
                                        State = StudyState_V3.SpeedFeedStudyFinish;
                                        _calcInitParamTimes = 0;
                                        break;
                                    }

                                    LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.CalcInitParam"));
                                }
                                else
                                {
                                    curStepTimes = _algorithmNative.GetCurStepTimes();
                                    InfoData.StudyRatio = GetStudyRatio();
                                    LogService.Log.Information(string.Format(ResourceService.GetString("NcTune.Base.QEC.QECStudyInfo"), InfoData.Radius.ToString("F2"), InfoData.Speed.ToString("F2"), (int)(100.0 * InfoData.StudyRatio)));
                                }

                                // 获取指令数据
                                double[] curCSpdData = _cspdData.ToArray();

                                // 获取跟随误差
                                double[] curFSpdData = _fspdData.ToArray();

                                QECParamGroup[] curQECParamGroup = new QECParamGroup[4];

                                bool bNeedStudy = false;
                                // Unmanaged buffer for four QECParamGroup structs that the native
                                // call fills; it is freed on both the error path and the success
                                // path.
                                IntPtr qecCompValueInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(QECParamGroup)) * 4);
                                ret &= _algorithmNative.AdjustSpdFeedParam(qecCompValueInfoPtr, ref bNeedStudy, curCSpdData, cSpdCount, curFSpdData, fSpdCount);
                                if (!ret)
                                {
                                    LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.AdjustSpeedParamsError"));
                                    Marshal.FreeHGlobal(qecCompValueInfoPtr);

                                    State = StudyState_V3.SpeedFeedStudyFinish;
                                    break;
                                }

                                for (int i = 0; i < 4; i++)
                                {
                                    if (IntPtr.Size == 4)
                                    {
                                        IntPtr qecPtr = (IntPtr)(qecCompValueInfoPtr.ToInt32() + i * Marshal.SizeOf(typeof(QECParamGroup)));
                                        curQECParamGroup[i] = (QECParamGroup)Marshal.PtrToStructure(qecPtr, typeof(QECParamGroup));
                                    }
                                    else
                                    {
                                        IntPtr qecPtr = (IntPtr)(qecCompValueInfoPtr.ToInt64() + i * Marshal.SizeOf(typeof(QECParamGroup)));
                                        curQECParamGroup[i] = (QECParamGroup)Marshal.PtrToStructure(qecPtr, typeof(QECParamGroup));
                                    }
                                }

                                Marshal.FreeHGlobal(qecCompValueInfoPtr);

                                // The returned parameters are applied to the owner after every
                                // pass, so the next run's settings line carries them.
                                SetQECParamter(curQECParamGroup);


                                // 更新参数
                                if (!bNeedStudy)
                                {
                                    // 90度象限需要重新学习，不修改指令长度，继续学习
                                    State = StudyState_V3.GenerateCode;
                                }
                                else
                                {
                                    // 记录当前参数
                                    RunCircle fixedCircle = _fixedCircles[curFixedIndex];
                                    // The circle's parameters and error spread go into both lists
                                    // in memory; the files are written in the finish branch.
                                    RecordCurStudyData(fixedCircle.Radius, fixedCircle.Speed, curQECParamGroup);
                                    RecordArcQuandrantsError();

                                    _finishedSteps++;

                                    // Only recording the last circle marks the study as succeeded.
                                    if (curFixedIndex == (fixedCycleCount - 1))
                                    {
                                        // 学习完毕
                                        studySucceed = true;
                                        State = StudyState_V3.SpeedFeedStudyFinish;
                                    }
                                    else
                                    {
                                        // 下一个学习点
                                        ++curFixedIndex;
                                        State = StudyState_V3.FixedCycleStudyStart;
                                    }
                                }
                            }

                            // A stop request overrides whatever state was chosen above, once the
                            // running branch has been reached.
                            if (_isStop)
                            {
                                State = StudyState_V3.SpeedFeedStudyFinish;
                            }
                        }
                        break;
                    }
                case StudyState_V3.SpeedFeedStudyFinish:
                    {
                        // 速度前馈学习结束
                        StopCollect();

                        WriteParamGroupAll();
                        WriteErrorDataAll();
                        // Unhooking here ends the tick-driven loop; a new StartStudy hooks the
                        // handler again.
                        Runtime.Instance.Application.MajorTimer.IdleTick -= TimerProc;

                        if (_isStop)
                        {
                            LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.StopStudy"));
                        }


                        if (!studySucceed)
                        {
                            LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.QECStudyFailed"));
                        }
                        else
                        {
                            LogService.Log.Information(ResourceService.GetString("NcTune.Base.QEC.QECStudyComplete"));
                        }

                        // Keeps the owner's compensation enabled only after a successful study and
                        // clears the progress counters before listeners are notified.
                        RestoreParamWhenFinished(studySucceed);

                        QECStudyFinished();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion
    }
}
