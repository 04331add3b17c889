/*
 * Tracks the progress and timing of the running automatic task for display and parameter access.
 * The constructor subscribes to task, channel and estimate events. Raw begin records an
 * elapsed-time baseline and, if enabled, starts the time estimate for the current file; the
 * estimate's end stores the estimated process time; raw end replaces it with the measured
 * duration. Percent picks its source by file type: the task's own percent, elapsed time against
 * the estimate, or executed line number against total lines. Task end, channel ready or error, and
 * the Stop property all end a running estimate.
 */
using System;
using System.Text;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.ParseEngine;
using Obledex.Phoenix.Localization;

namespace PhoenixWood.Project
{
    public class Statistics : SerializableObjectBase
    {
        #region Constructor
        public Statistics(Channel channel, Auto auto, Estimate estimate) : base("Statistics")
        {
            this.auto = auto;
            this.auto.FileUnloaded += OnFileUnloaded;
            this.auto.TaskEnded += OnTaskEnded;
            this.auto.RawBegin += Auto_RawBegin;
            this.auto.RawEnd += Auto_RawEnd;

            this.channel = channel;
            this.channel.StateChanged += Channel_StateChanged;

            this.estimate = estimate;
            this.estimate.EstimateBegin += Estimate_EstimateBegin;
            this.estimate.EstimateEnd += Estimate_EstimateEnd;
            this.estimate.Engine.OverLimit += Engine_OverLimit;

            this.Load = true;
        }
        #endregion

        #region Property
        /// <summary>
        /// Walks the StateType values in ascending order and uses each value as an index into the
        /// task's state info array. It skips empty entries and joins the rest with single spaces;
        /// the final Trim drops the trailing space.
        /// </summary>
        public string StateInfo
        {
            get
            {
                StringBuilder result = new StringBuilder(30);
                foreach (StateType type in Enum.GetValues(typeof(StateType)))
                {
                    string info = auto.Statistics.StateInfo[(int)type];
                    if (!string.IsNullOrEmpty(info))
                    {
                        result.Append(info);
                        result.Append(" ");
                    }
                }

                return result.ToString().Trim();
            }
        }

        /// <summary>
        /// Returns the last computed value when no branch updates it. A non-simulated, line-based
        /// file that is not running therefore keeps its previous percent until the file is
        /// unloaded. For eng files, line counting is used only after pre-analysis.
        /// </summary>
        public int Percent
        {
            get
            {
                string fileType = auto.TaskInfo.FileType.ToLower();
                Obledex.Phoenix.MotionControl.Channel.Motions.Statistics statistics = auto.Statistics;
                if (auto.IsSimulation || fileType == "dxf" || fileType == "plt")
                {
                    percent = statistics.Percent;
                }
                else if (fileType == "ncex" || fileType == "nce")
                {
                    percent = GetEstimatedPercent();
                }
                else
                {
                    if (auto.State == TaskState.Running)
                    {
                        if (fileType != "eng" || (fileType == "eng" && auto.HasPreAnalysis))
                        {
                            uint total = auto.TotalLineCount;
                            if (total != 0)
                            {
                                percent = (int)((double)statistics.MachineLineNo / total * 100);
                            }
                        }
                    }
                }

                return percent;
            }
        }

        /// <summary>
        /// Seconds. The estimate writes it when it ends, and raw end overwrites it with the
        /// measured duration; a value of zero makes percent and remaining time read 0.
        /// </summary>
        private double estimatedTime = default;
        [Param("Control")]
        public double EstimatedTime
        {
            get { return estimatedTime; }
            set
            {
                if (estimatedTime == value) return;
                estimatedTime = value;
            }
        }

        private double remainTime = default;
        [Param("Control")]
        public double RemainTime
        {
            get { return GetRemainTime(); }
            set
            {
                if (remainTime == value) return;
                remainTime = value;
            }
        }

        private string remainTimeString = default;
        public string RemainTimeString
        {
            get { return GetRemainTimeString(); }
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Resets progress so a newly loaded file starts from 0.
        /// </summary>
        private void OnFileUnloaded(object sender, EventArgs e)
        {
            percent = 0;
            lastEstimatedFile = string.Empty;
        }

        /// <summary>
        /// It is called when the task is stopped or accomplished.
        /// </summary>
        /// <param name="isSimulation">Is the task a simulation.</param>
        private void OnTaskEnded(bool isSimulation)
        {
            // Simulation percent comes from the executed line against the total. A real run is set
            // to 100 only on a normal stop; otherwise the last percent is kept.
            if (isSimulation)
            {
                // Simulation will end even if task is stopped accidentaly by operator, so calculate the percent
                uint total = auto.TotalLineCount;
                if (total != 0)
                {
                    percent = (int)((double)auto.Statistics.MachineLineNo / total * 100);
                }
            }
            else
            {
                // If auto task stopped normally, make percent as completed
                if (auto.IsStoppedNormal)
                {
                    percent = 100;
                }
            }
            StopEstimate();
        }

        private void Auto_RawBegin(object sender, EventArgs e)
        {
            // With estimating disabled the baseline is not captured either, so elapsedTime keeps
            // its previous value.
            if (!EnableEstimate)
            {
                return;
            }

            if (estimate == null)
            {
                // no any G code is loaded, so the task will do nothing
                EstimatedTime = 0;
                return;
            }

            // Baseline for both the measured duration at raw end and the estimated percent.
            elapsedTime = auto.Statistics.ElapsedTime.TotalSeconds;

            // Start process time estimating
            StartEstimate();
        }

        /// <summary>
        /// Example: a baseline of 40 s and 160 s elapsed at raw end give EstimatedTime 120, and
        /// RemainTime is zeroed.
        /// </summary>
        private void Auto_RawEnd(object sender, EventArgs e)
        {
            StopEstimate();

            // This will be accurate time for the process time, because the estimated time may have accuracy issue.
            EstimatedTime = auto.Statistics.ElapsedTime.TotalSeconds - elapsedTime;
            RemainTime = 0;
        }

        public event EventHandler EstimateBegin;
        private void Estimate_EstimateBegin(object sender, EventArgs e)
        {
            // Relays the estimate's event with this object as sender and null arguments.
            EstimateBegin?.Invoke(this, null);
        }

        public event EventHandler EstimateEnd;
        private void Estimate_EstimateEnd(EstimateEngine.EstimatedEndReason obj)
        {
            // Takes ProcessTime whatever the end reason is.
            EstimatedTime = estimate.ProcessTime;
            EstimateEnd?.Invoke(this, null);
        }

        private void Engine_OverLimit(object sender, OverLimitEventArgs e)
        {
            // Type 1 reports the upper limit and any other value the lower one. The limit is
            // printed with three decimals and logged as a localized warning with the line and sub
            // number.
            string axisName = Phoenix.G.Axes[e.OverLimitAxisIndex].Name;
            if (e.OverLimitType == 1)
            {
                string limit = ((double)Phoenix.G.Axes[e.OverLimitAxisIndex].ActiveUpperLimit).ToString("F3");
                Log.Warning(string.Format(Localizer.LS("Statistics.EstimateOverUpperLimit", "({0}行{1}段){2}轴超过行程上限，限位值：{3}"), e.OverLimitLineNo, e.OverLimitSubNo, axisName, limit));
            }
            else
            {
                string limit = ((double)Phoenix.G.Axes[e.OverLimitAxisIndex].ActiveLowerLimit).ToString("F3");
                Log.Warning(string.Format(Localizer.LS("Statistics.EstimateOverLowerLimit", "({0}行{1}段){2}轴超过行程下限，限位值：{3}"), e.OverLimitLineNo, e.OverLimitSubNo, axisName, limit));
            }
        }
        #endregion

        #region Properties
        private Auto auto;
        private readonly Channel channel;
        private readonly Estimate estimate;
        public bool IsEstimateRunning
        {
            get
            {
                if (estimate.Status == EstimateEngine.EstimateState.Running)
                    return true;

                return false;
            }
        }

        private bool enableEstimate = default;
        [Param("Control")]
        [Attr("Name", "${LS:Mod.EnableEstimate,程序开始是否预估加工}")]
        [Attr("Desc", "${LS:Mod.EnableEstimate_Desc,程序开始是否预估加工。}")]
        [Attr("Tag", "Manufacturer,MC")]
        public bool EnableEstimate
        {
            get { return enableEstimate; }
            set { enableEstimate = value; }
        }

        /// <summary>
        /// Write-only triggers: true starts or stops the estimate, and false is ignored.
        /// </summary>
        public bool Start
        {
            set
            {
                if (value)
                {
                    StartEstimate();
                }
            }
        }

        public bool Stop
        {
            set
            {
                if (value)
                {
                    StopEstimate();
                }
            }
        }
        #endregion

        #region Private members
        private string lastEstimatedFile = string.Empty;
        private int percent = default;
        private double elapsedTime = default;

        private void Channel_StateChanged(object sender, ChannelStateChangedEventArgs e)
        {
            // This channel state change will happen after the auto task is ended.
            if (e.NewValue == ChannelState.Ready || e.NewValue == ChannelState.Error)
            {
                StopEstimate();
            }
        }

        /// <summary>
        /// The path is set before Start so the estimate runs on the task's current file; the same
        /// path is remembered as the last estimated file.
        /// </summary>
        private void StartEstimate()
        {
            estimate.FilePath = auto.FilePath;
            estimate.Start = true;
            lastEstimatedFile = estimate.FilePath;
        }

        /// <summary>
        /// Stop is requested only while the estimate is running, so repeated calls from task end,
        /// raw end and channel state changes do nothing once it has stopped.
        /// </summary>
        private void StopEstimate()
        {
            if (estimate.Status == EstimateEngine.EstimateState.Running)
            {
                estimate.Stop = true;
            }
        }

        /// <summary>
        /// Example: 30 s since the raw begin baseline with EstimatedTime 120 gives 25; past the
        /// estimate the result stays at 100.
        /// </summary>
        private int GetEstimatedPercent()
        {
            // EstimatedTime has not been estimated or task simple has no effective line.
            if (EstimatedTime == 0)
            {
                return 0;
            }

            // This local shadows the baseline field, which is read through this.
            double elapsedTime = auto.Statistics.ElapsedTime.TotalSeconds - this.elapsedTime;
            if (elapsedTime > EstimatedTime)
            {
                return 100;
            }

            return (int)((elapsedTime / EstimatedTime) * 100);
        }

        /// <summary>
        /// Returns the seconds left, clamped to 0 once elapsed time passes the estimate.
        /// </summary>
        private double GetRemainTime()
        {
            // EstimatedTime has not been estimated or task simple has no effective line.
            if (EstimatedTime == 0)
            {
                return 0;
            }

            double elapsedTime = auto.Statistics.ElapsedTime.TotalSeconds;
            if (elapsedTime > EstimatedTime)
            {
                return 0;
            }

            return EstimatedTime - elapsedTime;
        }

        private string GetRemainTimeString()
        {
            TimeSpan ts = TimeSpan.FromSeconds(GetRemainTime());
            // Days are folded into the hour count so spans over a day still print as hours. For
            // example, 3725 s gives 01:02:05, and hours above 24 print without padding.
            int hour = ts.Days * 24 + ts.Hours;
            return string.Format("{0}:{1:00}:{2:00}", hour > 24 ? hour.ToString() : hour.ToString("00"), ts.Minutes, ts.Seconds);
        }
        #endregion

        public enum StateType
        {
            Interpolation = 0,
            Plane = 1,
            Abs = 2,
            Metric = 3,
            CRC = 9,
            CLC = 10,
            Fixedcycle = 12,
        }
    }
}
