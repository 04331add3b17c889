/*
 * Writes monitor data for the chosen axes into files through the shared DataRecorder, for a set
 * time. A MonitorEx is attached first so that its DataDispatcher events reach Record and its
 * Stopped event ends collection. StartCollect checks the axis list, sets the sample budget from
 * CollectTime and the control period, checks free disk space, and opens the recorder. Record then
 * writes one item per sample until the budget is used up, and stops itself. Collection also stops
 * when the monitor stops or the recorder reports a failed save.
 */
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using System;
using System.IO;
using Obledex.Phoenix.MotionControl.Core;
using Device;

namespace ControllerApp
{
    /// <summary>
    /// 数据采集文件工具
    /// </summary>
    public class FileCollector
    {
        /// <summary>
        /// 数据采集文件夹名称
        /// </summary>
        private const string FOLDER = "CollectedData";

        /// <summary>
        /// 用于数据采集文件的数据记录器
        /// </summary>
        DataRecorder dataRecorder = DataRecorder.Instance;

        /// <summary>
        /// recordedCount counts the items written in the current run and totalCount is that run's
        /// budget. totalCount starts at 1, so CollectProgress reads 0 instead of dividing by zero
        /// before the first StartCollect.
        /// </summary>
        private int recordedCount;
        private int totalCount = 1;

        /// <summary>
        /// isStarted is set only after the recorder opens and is cleared at stop; Record drops
        /// every event while it is false.
        /// </summary>
        private bool isStarted;

        /// <summary>
        /// 采集过程们保存文件的目录
        /// </summary>
        public string FileDir
        {
            get
            {
                return fileDir;
            }
            set
            {
                try
                {
                    // A blank value is ignored, so the previous directory stays in effect.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return;
                    }
                    // The path is stored in absolute form, so a relative value is resolved against
                    // the current working directory. An invalid path makes GetFullPath throw; the
                    // warning is logged and the old directory is kept.
                    fileDir = Path.GetFullPath(value);
                }
                catch (Exception ex)
                {
                    Log.Warning(string.Format(Localizer.LS("App.FileCollectorDirEx", "文件目录设置异常：{0}"), ex.Message));
                }
            }
        }

        private string fileDir = string.Empty;

        private const int MAX_COLLECT_TIME = 3600;
        private int collectTime = 60;

        /// <summary>
        /// 采集时间，在StartCollect函数前配置，默认时间为60s
        /// </summary>
        public int CollectTime
        {
            get
            {
                return collectTime;
            }
            set
            {
                // Zero or negative values are ignored and the previous time is kept.
                if (value <= 0)
                {
                    return;
                }

                // Longer requests are clamped; for example 5000 becomes 3600.
                if (value > MAX_COLLECT_TIME)
                {
                    collectTime = MAX_COLLECT_TIME;
                }
                else
                {
                    collectTime = value;
                }
            }
        }

        /// <summary>
        /// 采集进度，由于采集数据未完全时，仍可保存采集的数据
        /// 否则提示采集未完成
        /// </summary>
        public double CollectProgress
        {
            get
            {
                // For example, 15000 items recorded out of a budget of 30000 gives 0.5.
                return recordedCount / (double)totalCount;
            }
        }

        public FileCollector()
        {
            if (string.IsNullOrWhiteSpace(fileDir))
            {
                var drives = DriveInfo.GetDrives();
                // The second drive is used only when there are more than two drives and it is a
                // fixed disk; otherwise the first drive's root is used, giving for example
                // "C:\CollectedData".
                if (drives.Length > 2 && drives[1].DriveType == DriveType.Fixed)
                {
                    fileDir = Path.Combine(drives[1].Name, FOLDER);
                }
                else
                {
                    fileDir = Path.Combine(drives[0].Name, FOLDER);
                }
            }

            // The recorder is a shared singleton, and a failed save on it stops this collector's
            // run.
            dataRecorder.SaveFailed += DataRecorder_SaveFailed;
        }

        public void Attach(MonitorEx mon)
        {
            monitor = mon;
            // Removing the handler before adding it means that calling Attach again with the same
            // monitor leaves one subscription, not two.
            monitor.DataDispatcher -= Record;
            monitor.DataDispatcher += Record;
            monitor.Stopped -= Instance_Stopped;
            monitor.Stopped += Instance_Stopped;
        }

        private MonitorEx monitor;

        public bool StartCollect(AxisInfo[] axesInfo)
        {
            try
            {
                // A second call during a run returns true and does not check the axes again or
                // reset the budget.
                if (isStarted)
                {
                    return true;
                }

                //检查轴信息
                if (axesInfo == null)
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoInfo", "轴信息为空，请检查！"));
                    return false;
                }

                foreach (var axe in axesInfo)
                {
                    if (axe == null)
                    {
                        Log.Warning(Localizer.LS("App.FileCollectorNoInfo", "轴信息为空，请检查！"));
                        return false;
                    }
                }

                // Collection needs at least one axis with AllowCollect set; axes without it are
                // ignored by the space estimate as well.
                bool hasAxeToAcq = false;
                foreach (var axe in axesInfo)
                {
                    if (axe.AllowCollect)
                    {
                        hasAxeToAcq = true;
                        break;
                    }
                }
                if (!hasAxeToAcq)
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoOption", "未设置采集轴，请检查！"));
                    return false;
                }

                recordedCount = 0;
                // The budget is set before CheckFreeSpace because the estimate uses totalCount.
                // The result is truncated to int; for example, with a T of 0.002, 60 / 0.002 gives
                // 30000 samples.
                totalCount = (int)(CollectTime / MotionControlCore.MCC.T);

                //检查剩余磁盘空间是否足够采集文件
                if (!CheckFreeSpace(axesInfo))
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoSpace", "磁盘空间不足，请检查！"));
                    return false;
                }

                // isStarted is set only after Open succeeds, so events that arrive during
                // validation are discarded rather than written to an unopened file.
                if (!dataRecorder.Open(axesInfo, FileDir))
                {
                    Log.Warning(Localizer.LS("App.FileCollectorOpenFailed", "采集文件开启失败，请检查！"));
                    return false;
                }

                isStarted = true;

                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("App.FileCollectorStartEx", "开启采集异常：{0}"), ex.Message));
                return false;
            }
        }

        public bool StopCollect()
        {
            try
            {
                if (!isStarted)
                {
                    return true;
                }
                // The flag is cleared before Close, so later Record calls return early even if
                // Close throws or fails.
                isStarted = false;
                return dataRecorder.Close();
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("App.FileCollectorStopEx", "停止采集异常：{0}"), ex.Message));
                return false;
            }
        }

        public void Detach()
        {
            // Only the event subscriptions are removed; a run in progress stays open until
            // StopCollect is called.
            if (monitor != null)
            {
                monitor.DataDispatcher -= Record;
                monitor.Stopped -= Instance_Stopped;
                monitor = null;
            }
        }

        /// <summary>
        /// The legacy pair works on MonitorEx.Instance directly: Start requires it to be busy and
        /// subscribes after a successful open, and Stop removes those subscriptions.
        /// </summary>
        [Obsolete("Using StartCollect instead", false)]
        public bool Start(AxisInfo[] axesInfo)
        {
            try
            {
                if (isStarted)
                {
                    return true;
                }

                //检查监视器状态
                if (!MonitorEx.Instance.IsBusy)
                {
                    Log.Warning(Localizer.LS("App.FileCollectorMonitor", "监视器未开启，请检查！"));
                    return false;
                }

                //检查轴信息
                if (axesInfo == null)
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoInfo", "轴信息为空，请检查！"));
                    return false;
                }

                foreach (var axe in axesInfo)
                {
                    if (axe == null)
                    {
                        Log.Warning(Localizer.LS("App.FileCollectorNoInfo", "轴信息为空，请检查！"));
                        return false;
                    }
                }

                bool hasAxeToAcq = false;
                foreach (var axe in axesInfo)
                {
                    if (axe.AllowCollect)
                    {
                        hasAxeToAcq = true;
                        break;
                    }
                }
                if (!hasAxeToAcq)
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoOption", "未设置采集轴，请检查！"));
                    return false;
                }

                recordedCount = 0;
                totalCount = (int)(CollectTime / MotionControlCore.MCC.T);

                //检查剩余磁盘空间是否足够采集文件
                if (!CheckFreeSpace(axesInfo))
                {
                    Log.Warning(Localizer.LS("App.FileCollectorNoSpace", "磁盘空间不足，请检查！"));
                    return false;
                }

                if (!dataRecorder.Open(axesInfo, FileDir))
                {
                    Log.Warning(Localizer.LS("App.FileCollectorOpenFailed", "采集文件开启失败，请检查！"));
                    return false;
                }

                isStarted = true;
                // Subscribing after isStarted is set means the first delivered batch is recorded.
                MonitorEx.Instance.DataDispatcher -= Record;
                MonitorEx.Instance.DataDispatcher += Record;

                MonitorEx.Instance.Stopped -= Instance_Stopped;
                MonitorEx.Instance.Stopped += Instance_Stopped;

                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("App.FileCollectorStartEx", "开启采集异常：{0}"), ex.Message));
                return false;
            }
        }

        [Obsolete("Using StopCollect instead", false)]
        public bool Stop()
        {
            try
            {
                if (!isStarted)
                {
                    return true;
                }
                isStarted = false;
                MonitorEx.Instance.DataDispatcher -= Record;
                MonitorEx.Instance.Stopped -= Instance_Stopped;
                return dataRecorder.Close();
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("App.FileCollectorStopEx", "停止采集异常：{0}"), ex.Message));
                return false;
            }
        }

        private void Record(object sender, DataDispatcherEventArg e)
        {
            if (!isStarted)
            {
                return;
            }

            // Each item in a batch counts as one sample. Once the budget is reached partway
            // through a batch, the rest of that batch is not written.
            foreach (var data in e.Data)
            {
                if (recordedCount >= totalCount)
                {
                    // Closes the recorder and clears isStarted. Handlers are kept when the
                    // attached monitor is MonitorEx.Instance; otherwise Stop removes them from it.
                    if (!(monitor == MonitorEx.Instance ? StopCollect() : Stop()))
                    {
                        Log.Warning(Localizer.LS("App.FileCollectorColseFailed", "采集文件关闭失败！"));
                    }

                    return;
                }

                dataRecorder.Record(data);

                recordedCount++;
            }
        }

        private bool CheckFreeSpace(AxisInfo[] axesInfo)
        {
            int optionCount = 0;
            foreach (var axe in axesInfo)
            {
                if (axe.AllowCollect)
                {
                    foreach (var item in axe.MonitorOptions)
                    {
                        if (item != MonitorOption.MON_INVALID)
                        {
                            optionCount++;
                        }
                    }
                }
            }

            // The estimate allows 4 bytes per valid monitor option per sample. For example, 6
            // options over 30000 samples needs 720000 bytes.
            int needSpace = optionCount * 4/*bytes*/ * totalCount;

            // Free space is read from the volume at FileDir's root, and it must strictly exceed
            // the estimate.
            DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(FileDir));
            if (driveInfo.TotalFreeSpace > needSpace)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void Instance_Stopped(ErrorCode errorCode)
        {
            // Collection is stopped before the cause is logged, so the file is closed whatever the
            // error code is.
            StopCollect();
            if (errorCode == ErrorCode.DataError)
            {
                Log.Warning(Localizer.LS("App.FileCollectorDataError", "监视数据错误！采集已停止。"));
            }
            else if (errorCode == ErrorCode.InvalidController)
            {
                Log.Warning(Localizer.LS("App.FileCollectorInvalidController", "控制器断开连接！采集已停止。"));
            }
            else
            {
                Log.Warning(Localizer.LS("App.FileCollectorMonitorStopped", "监视器关闭！采集已停止。"));
            }
        }

        private void DataRecorder_SaveFailed()
        {
            // A failed save on the shared recorder ends the run the same way a monitor stop does.
            StopCollect();
            Log.Warning(Localizer.LS("App.FileCollectorSaveError","数据保存错误！采集已停止。"));
        }
    }
}
