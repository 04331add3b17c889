/*
 * Records the start time, end time, file name and completion status of each non-simulated
 * automatic run, and stores these records from a background worker. The Auto task-start and
 * task-end events fill a concurrent queue. A 200 ms dispatcher timer starts the worker again
 * whenever its running flag is false. The worker peeks at the head item, inserts it, and only then
 * removes it, checking the queue every five seconds.
 */
using ProcessStatistic;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 记录加工的开始时间、完成时间、加工数量
    /// </summary>
    public class ProcessStatistics
    {
        /// <summary>
        /// 创建加工统计服务实例.
        /// </summary>
        /// <param name="auto">自动模式对象.</param>
        public ProcessStatistics(Auto auto)
        {
            this.auto = auto;
            this.auto.TaskStarted += OnTaskStarted;
            this.auto.TaskEnded += OnTaskEnded;

            // The timer runs for the life of this object and is never stopped, so a stopped worker
            // is restarted within about 200 ms.
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void OnTaskStarted(bool isSimulation)
        {
            // One shared field holds the start time, so each start overwrites it. A simulated run
            // sets it too, but its end event returns before the field is read.
            startTime = DateTime.Now;
        }

        private void OnTaskEnded(bool isSimulation)
        {
            // 仿真不记录
            if (isSimulation)
            {
                return;
            }

            var endTime = DateTime.Now;

            // IsStoppedNormal is read when the end event arrives and picks the localized status
            // text. Only the file-name part of FilePath is stored.
            queuedTaskItems.Enqueue(new ProcessPara
            {
                Status = auto.IsStoppedNormal ? Localizer.LS("UI.Completed", "完成加工") : Localizer.LS("UI.AbnormalProcess", "异常终止"),
                Name = Path.GetFileName(auto.FilePath),
                StartTime = startTime,
                EndTime = endTime,
            });
        }

        private void ListenStaticDataQueue()
        {
            ThreadPool.QueueUserWorkItem(p =>
            {
                try
                {
                    isListenStaticDataQueue = true;

                    var dataService = new ProcessStatistic.DataService.ProcessDataService();
                    while (true)
                    {
                        if (!queuedTaskItems.IsEmpty)
                        {
                            // Insert runs before TryDequeue. If Insert throws, the item stays at
                            // the head, and the restarted worker tries that same item again.
                            if (queuedTaskItems.TryPeek(out ProcessPara item))
                            {
                                dataService.Insert(item);
                                queuedTaskItems.TryDequeue(out item);
                            }
                        }

                        // The loop stores at most one item per pass, so three queued runs take
                        // about 15 seconds to store.
                        Thread.Sleep(5000);
                    }
                }
                catch
                {
                    // The exception ends this loop. Clearing the flag lets the next timer tick
                    // start a new worker.
                    isListenStaticDataQueue = false;
                }
            });
        }

        /// <summary>
        /// 守护统计加工线程.
        /// </summary>
        private void ProtectStaticDataQueueListner()
        {
            if (!isListenStaticDataQueue)
            {
                ListenStaticDataQueue();
            }
        }

        private void Timer_Tick(Object sender, EventArgs e)
        {
            ProtectStaticDataQueueListner();
        }

        private Auto auto;
        private ConcurrentQueue<ProcessPara> queuedTaskItems = new ConcurrentQueue<ProcessPara>();
        private DispatcherTimer timer;
        private DateTime startTime;
        private bool isListenStaticDataQueue;
    }
}
