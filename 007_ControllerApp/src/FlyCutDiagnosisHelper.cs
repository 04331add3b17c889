/*
 * Runs a flying-cut diagnosis through the controller's FlyCutDiagnosis and ServoMonitor apps, as a
 * lazily created singleton. Launch must succeed first: it takes the two apps from the first
 * controller, lists every axis in Axes.Instance, and builds a PulseToPos converter for each one.
 * Start checks the requested axis positions, configures the app with their target indices, starts
 * it, waits for the STARTED step, takes the app's FIFO pointer, clears the result queue and runs
 * ReadThread on a new task. Stop halts the app and waits for that task. AccessLocker serializes
 * Start and Stop, and State records the outcome of each call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Obledex.MotionControl;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Core;

namespace ControllerApp
{
    public partial class FlyCutDiagnosis
    {
        const int MAX_AXIS_COUNT_SUPPORT = 3;
        const byte INDEX_INVALIDE = byte.MaxValue;

        const string flyCutAppName = "FlyCutDiagnosis";
        const string servoMonitorAppName = "ServoMonitor";

        /// <summary>
        /// A new task is created by each successful Start and disposed by Stop once it has
        /// finished.
        /// </summary>
        Task task;

        bool isReady;
        ServoMonitor servoMonitor;
        Obledex.MotionControl.FlyCutDiagnosis app;

        List<Axis> axeArr;
        /// <summary>
        /// reqIndexArr holds positions in axeArr, not controller target indices.
        /// </summary>
        List<int> reqIndexArr;  //请求诊断的轴

        /// <summary>
        /// Holds one converter per axis, keyed by the Axis object; FollowTotalPulse looks axes up
        /// here.
        /// </summary>
        Dictionary<Axis, PulseToPos> ConvertDict;

        object AccessLocker = new object();
        /// <summary>
        /// The FIFO pointer is taken from the app after it reaches STARTED and is refreshed on
        /// every Start.
        /// </summary>
        IntPtr diagnosisFifo = IntPtr.Zero;

        public void Launch(DeviceManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            List<Controller> ctrls = manager.AxesCtrls;
            if (ctrls == null || ctrls.Count == 0)
            {
                throw new InvalidOperationException("controllers");
            }
            // Only the first controller in the list is used for both apps.
            Controller controller = ctrls.First() ?? throw new OperationCanceledException("朗达对象为空");
            servoMonitor = (ServoMonitor)controller.GetApp(servoMonitorAppName);
            app = (Obledex.MotionControl.FlyCutDiagnosis)controller.GetApp(flyCutAppName);

            // If either app is missing, isReady stays false, so every later Start fails with the
            // not-ready error.
            if (servoMonitor == null || app == null)
            {
                Log.Inner("控制器" + controller.TypeName + "不支持飞切诊断");
                return;
            }

            isReady = true;

            //初始化当前轴
            axeArr = new List<Axis>();
            this.ConvertDict = new Dictionary<Axis, PulseToPos>();
            // axeArr keeps the order of Axes.Instance, so the indices passed to Start are
            // positions in Axes.Instance.
            for (int i = 0; i < Axes.Instance.Length; i++)
            {
                Axis axe = Axes.Instance[i];

                axeArr.Add(axe);
                this.ConvertDict.Add(axe, new PulseToPos(axe));
            }
        }

        /// <summary>
        /// The queue is emptied at each Start, so it holds only data from the current diagnosis.
        /// </summary>
        public ConcurrentQueue<FlyCutDiagnosisData> FlyCutDatas { get; private set; } = new ConcurrentQueue<FlyCutDiagnosisData>();

        #region 单例
        static readonly object locker = new object();
        public FlyCutDiagnosis()
        {

        }

        public static FlyCutDiagnosis Instance
        {
            get
            {
                // Double-checked locking, so concurrent first calls create a single instance.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new FlyCutDiagnosis();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        #region 控制
        static FlyCutDiagnosis instance;//单例对象

        public State State { get; set; }

        public bool Start(int xIndex, int yIndex, int zIndex = -1)
        {
            lock (AccessLocker)
            {
                try
                {
                    //状态检查
                    if (!isReady)
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.UnLaunch", "飞切诊断未就绪"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }

                    // A repeated Start while running is rejected, and State is left as RUNING.
                    if (this.State == State.RUNING)
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.AlreadyRunning", "飞切诊断正在运行，不可重复开启"), nameof(ControllerApp));
                        return false;
                    }

                    //指定轴检查
                    if (xIndex < 0 || xIndex >= this.axeArr.Count || yIndex < 0 || yIndex >= this.axeArr.Count || (zIndex < -1 || zIndex >= this.axeArr.Count))
                    {
                        // Reached when x or y falls outside axeArr, or when z is neither -1 nor a
                        // valid index. With three axes, (0, 1, -1) passes and (0, 1, 3) fails.
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.AxisIndexOutOfRange", "轴索引超出范围"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }

                    // Every chosen axis must have ControlIndex 0; a z of -1 is skipped in this
                    // check.
                    if (this.axeArr[xIndex].ControlIndex != 0 || this.axeArr[yIndex].ControlIndex != 0 || (zIndex != -1 && this.axeArr[zIndex].ControlIndex != 0))
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.AxisNotSupport", "存在不支持飞切诊断的轴"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }
                    #region 正式开始

                    // State becomes STARTING here and moves to RUNING only after the read task has
                    // started; any later failure leaves it at EXCEPTION.
                    this.State = State.STARTING;

                    //配置飞切轴
                    this.reqIndexArr = zIndex != -1 ? new List<int> { xIndex, yIndex, zIndex } : new List<int> { xIndex, yIndex };
                    // Positions are turned into each axis's TargetIndex, narrowed to byte, in x, y
                    // and optional z order.
                    byte[] transAxeArr = this.reqIndexArr.Select(reqIdx => (byte)this.axeArr[reqIdx].TargetIndex).ToArray();
                    if (!this.app.Configure(transAxeArr))
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.ConfigFailed", "飞切诊断配置轴失败"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }

                    //开始诊断
                    if (!this.app.TryStartDiagnose())
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.StartFailed", "飞切诊断启动失败"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }

                    // Polls the app for up to 5000 ms; if STARTED is not reached in that time, the
                    // start fails.
                    if (!SpinWait.SpinUntil(() => { return this.app.DiagnosisState == Obledex.MotionControl.FlyCutDiagnosis.DIAGNOSIS_STEP.STARTED; }, 5000))
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.TimeOutStartFailed", "等待超时，飞切诊断启动失败"), nameof(ControllerApp));
                        this.State = State.EXCEPTION;
                        return false;
                    }

                    //获取诊断缓存地址
                    this.diagnosisFifo = this.app.FlyCutDiagnosisFifo;
                    // A zero pointer throws, and the catch below logs the failure and sets
                    // EXCEPTION.
                    if (this.diagnosisFifo == IntPtr.Zero)
                    {
                        throw new ArgumentNullException(nameof(this.diagnosisFifo));
                    }

                    //清空所有数据
                    this.ClearData();

                    //开任务读取数据
                    this.task = new Task(this.ReadThread);
                    // The queue is cleared before the task starts, so no data from an earlier run
                    // mixes with the new one.
                    this.task.Start();

                    this.State = State.RUNING;
                    return true;

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.StartFailed", "飞切诊断启动失败"), nameof(ControllerApp));
                    Log.Inner(ex.Message + "\r\n" + ex.StackTrace);

                    this.State = State.EXCEPTION;
                    return false;
                }
            }
        }

        public bool Stop()
        {
            lock (AccessLocker)
            {
                try
                {
                    // Only a running diagnosis can be stopped; any other state returns false and
                    // stays unchanged.
                    if (this.State != State.RUNING)
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.NotRunnningCannotStop", "飞切诊断未启动, 不能停止"), "ControllerApp");
                        return false;
                    }

                    if (!this.app.TryStopDiagnose())
                    {
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.StopFailed", "飞切诊断停止失败"), "ControllerApp");

                        this.State = State.EXCEPTION;
                        return false;
                    }

                    // State is set to IDLE once the app has accepted the stop and before the task
                    // is waited on.
                    this.State = State.IDLE;

                    //等待读线程停下来
                    if (!this.task.Wait(3000))
                    {
                        // The read task has not ended within 3000 ms, so the stop counts as failed
                        // and the task is not disposed.
                        Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.StopFailed", "飞切诊断停止失败"), "ControllerApp");
                        this.State = State.EXCEPTION;
                        return false;
                    }
                    this.task.Dispose();

                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(Localizer.LS("ControllerApp.FlyCutDiagnosis.StopFailed", "飞切诊断停止失败"), "ControllerApp");
                    Log.Inner(ex.Message + "\r\n" + ex.StackTrace);
                    this.State = State.EXCEPTION;
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// 清空所有数据
        /// </summary>
        void ClearData()
        {
            // Dequeues one item at a time until the queue reports empty; the removed items are
            // discarded.
            while (!this.FlyCutDatas.IsEmpty)
            {
                FlyCutDiagnosisData poped;
                this.FlyCutDatas.TryDequeue(out poped);
            }
        }

        /// <summary>
        /// 跟随总位置
        /// </summary>
        private void FollowTotalPulse()
        {
            //按相应的监视器，计算等效脉冲
            foreach (Axis axe in this.axeArr)
            {
                // Needs the dictionary built by Launch; an axis missing from it would make the
                // indexer throw.
                PulseToPos u = this.ConvertDict[axe];

                int total_pos = 0;
                // Reads the last SCAN-slot value for the axis by its TargetIndex and folds it into
                // that axis's accumulator; the returned position is not used.
                total_pos = this.servoMonitor.GetLastData(axe.TargetIndex, MONITOR_SLOT.SCAN);
                u.UpdatePulse(total_pos);
            }
        }
    }
}
