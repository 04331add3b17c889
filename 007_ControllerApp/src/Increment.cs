/*
 * Runs position corrections one at a time for axes named by comma-separated index strings written
 * to Adjust. The first request claims isRunning and runs on a background task. That task turns off
 * feedback, adjusts each homed axis by its home offset, tells the compensator which axes changed,
 * sets each reference, and turns feedback back on. A lock form or the AdjustLockForm handler shows
 * while it works. A request made while one is running goes into a queue, and a 100 ms timer hands
 * it back to Adjust when the current run finishes. Initialization must run first, because the
 * timer and axes come from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;
using Axis = Obledex.Phoenix.MotionControl.Core.Axis;

namespace ControllerApp
{
    /// <summary>
    /// 位置校正
    /// </summary>
    public class Increment
    {
        private static Increment instance;

        public delegate void AdjustEventhandler(bool isWorking);
        public event AdjustEventhandler AdjustLockForm;

        /// <summary>
        /// 正在调整
        /// </summary>
        private int isRunning;

        /// <summary>
        /// isWaiting is true while the timer is polling the queue, so a second queued request does
        /// not restart the timer.
        /// </summary>
        private bool isWaiting;

        /// <summary>
        /// 调整序列
        /// </summary>
        private List<string> adjustMaps;

        /// <summary>
        /// 发起调整前
        /// </summary>
        public event EventHandler AdjustStarting;

        /// <summary>
        /// 调整结束后
        /// </summary>
        public event EventHandler AdjustEnded;

        private Axes axes;

        private object locker;

        /// <summary>
        /// 循环定时器
        /// </summary>
        private Timer timer;

        public Increment()
        {
            adjustMaps = new List<string>();
            locker = new object();
        }

        public static Increment Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Increment();
                }

                return instance;
            }
        }

        public void Initialization(Axes axes)
        {
            this.axes = axes;

            AdjustState = IncCorrectState.Idle;

            // The timer starts stopped, since both times are Infinite; only a queued request
            // starts it.
            this.timer = new Timer(o =>
            {
                TimerTicket();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        public IncCorrectState AdjustState { get; private set; }

        public string Adjust
        {
            set
            {
                //若正在调整，将其它调整指令装载，循环检测
                if (Interlocked.CompareExchange(ref isRunning, 1, 0) == 1)
                {
                    // Busy path. The request is queued when the current run is past Correcting or
                    // when it differs from AdjustMap; a duplicate of the mapping now being
                    // corrected is dropped.
                    if (AdjustState > IncCorrectState.Correcting ||
                        value != AdjustMap)
                    {
                        lock (locker)
                        {
                            #region 队列关系

                            // A duplicate is moved to the tail, so each mapping waits in the queue
                            // only once.
                            if (adjustMaps.Contains(value))
                            {
                                //若有相同的调节值，先移除它
                                adjustMaps.Remove(value);
                            }

                            //将本次调节放到队尾
                            adjustMaps.Add(value);

                            #endregion

                            //定时开始读取
                            if (!isWaiting)
                            {
                                isWaiting = true;
                                // Polls every 100 ms until the queue is empty.
                                timer.Change(100, 100);
                            }
                        }
                    }

                    return;
                }

                if (AdjustStarting != null)
                {
                    AdjustStarting(this, null);
                }

                // result is filled by LockForm.Show on the main thread and later passed to
                // LockForm.Close.
                int result = -1;
                //发起调整等待前，先弹出等待窗体
                Runtime.Instance.Application.PostMajor(o =>
                {
                    if (AdjustLockForm != null)
                    {
                        AdjustLockForm(true);
                    }
                    else
                    {
                        result = LockForm.Show(null, -1, string.Format(Localizer.LS("APP.Increment", "位置调整中...")));
                    }

                }, null);

                AdjustState = IncCorrectState.Correcting;

                AdjustMap = value;
                //用逗号隔开可同时调整多轴.
                Task.Factory.StartNew(() =>
                {
                    // For example "0,2" adjusts axes 0 and 2. A token that int.Parse rejects
                    // throws, and the catch sets Failed.
                    string[] adjustIndexs = AdjustMap.Split(',');
                    try
                    {
                        //调节前，先将涉及到的轴标识为不可反馈的轴
                        SetFeedbackEnable(adjustIndexs, false);

                        //对涉及到的轴进行轴调整，收集本次调整的所有轴序列
                        List<int> adjustedAxes = new List<int>();

                        for (int i = 0; i < adjustIndexs.Length; i++)
                        {
                            Axis axe = axes[int.Parse(adjustIndexs[i])];

                            // Axes that cannot correct their position are skipped with a warning,
                            // and the rest are still adjusted.
                            if (!axe.CanCorrectPos)
                            {
                                Log.Warning(string.Format(Localizer.LS("App.Inc_NeverHomed", "{0}轴未执行过回机械原点，无法进行位置调整！"), ((ModuleBase)axe).Name));
                                continue;
                            }

                            // The offset is the feedback pulse, minus the home position in pulses,
                            // minus the base pulse. For example, with a feedback of 10500, a home
                            // of 5.0 at 0.001 per pulse, direction 1 and base 0, the offset is
                            // 10500 - 5000 - 0 = 5500.
                            axe.DoAdjust(axe.FeedBackPulse - (long)(axe.HomePosition / (axe.FeedBackPerPulse * (int)axe.EncoderDirection)) - axe.BaseFeedbackPulse);
                            adjustedAxes.Add(axe.Index);
                        }

                        if (adjustedAxes.Count == 0)
                        {
                            // Returning here still runs the finally block, so feedback is
                            // restored, the form is closed and isRunning is released.
                            AdjustState = IncCorrectState.Idle;
                            return;
                        }

                        //通知补偿表，该轴已调整
                        MCC.Instance.CompensatorVerticalData.OnAdjusted(adjustedAxes);

                        //对调整的轴进行参考点设定
                        System.Threading.Thread.Sleep(150);     //设置参考点需要等待200ms左右的调整

                        bool allSucceeded = true;

                        // References are set only for axes that were actually adjusted; one
                        // failure marks the whole run Failed, but the remaining axes are still
                        // tried.
                        foreach (int axeIndex in adjustedAxes)
                        {
                            if (axes[axeIndex].DoSetReference())
                            {
                                Log.Information(string.Format(Localizer.LS("APP.Inc_AdjustResult", "{0}轴位置调整成功。"), ((ModuleBase)axes[axeIndex]).Name));
                            }
                            else
                            {
                                Log.Warning(string.Format(Localizer.LS("APP.Inc_AdjustResultFaild", "{0}轴位置调整失败！"), ((ModuleBase)axes[axeIndex]).Name));
                                allSucceeded = false;
                            }
                        }

                        AdjustState = allSucceeded ? IncCorrectState.Sucessed : IncCorrectState.Failed;
                    }
                    catch (Exception ex)
                    {
                        AdjustState = IncCorrectState.Failed;
                        Log.Warning(ex.Message);
                    }
                    finally
                    {
                        //反馈能力置true
                        try
                        {
                            // Feedback is turned back on for every listed axis, including skipped
                            // ones; if this fails, the state becomes Failed.
                            SetFeedbackEnable(adjustIndexs, true);
                        }
                        catch
                        {
                            AdjustState = IncCorrectState.Failed;
                        }

                        Runtime.Instance.Application.SendMajor(o =>
                        {
                            if (AdjustLockForm != null)
                            {
                                AdjustLockForm(false);
                            }
                            else
                            {
                                //此结束方法一定要在ServiceApp主线程执行，否则会无法退出操作对话框。
                                LockForm.Close(result);
                            }
                        }, null);

                        if (AdjustEnded != null)
                        {
                            AdjustEnded(this, null);
                        }

                        // isRunning is cleared last, after the form is closed and AdjustEnded has
                        // been raised, so queued requests start only after all of that.
                        isRunning = 0;
                    }
                });
            }
        }

        public string SetDatum
        {
            set
            {
            }
        }

        /// <summary>
        /// 当前正在调整的
        /// </summary>
        public string AdjustMap { get; private set; }

        /// <summary>
        /// 定时器追加监测，追加位置校正需求
        /// </summary>
        private void TimerTicket()
        {
            //正在执行暂时什么都不做
            if (isRunning != 0)
                return;

            lock (locker)
            {
                // With an empty queue, the timer stops and isWaiting is cleared so that the next
                // busy request restarts polling.
                if (adjustMaps.Count == 0)
                {
                    isWaiting = false;
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    return;
                }

                string adjustMap = adjustMaps[0];//获取队首
                adjustMaps.RemoveAt(0);

                // The lock is reentrant, so if another caller has already claimed isRunning, the
                // busy path inside Adjust can take it again and put the request back in the queue.
                Adjust = adjustMap;
            }
        }

        private void SetFeedbackEnable(string[] indexs, bool enable)
        {
            for (int i = 0; i < indexs.Length; i++)
            {
                // Each token is parsed again, so the same bad token throws here too.
                axes[int.Parse(indexs[i])].EnableFeedBack = enable;
            }
        }
    }
}
