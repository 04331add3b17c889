/*
 * Provides indexed read views over one statistic each: maximum, minimum or range, for either
 * motion or cutting. An index is a display slot that is translated through AxisValueMap.MapIndex.
 * The static IsMachinoor flag chooses between the raw values in Auto.Statistics and the
 * work-coordinate copies kept by a single static StatisticsWorkCoor. Range values come from
 * Auto.Statistics in both modes. StatisticsWorkCoor listens to the statistics change events,
 * recomputes every axis on each event, and zeroes its arrays when a task starts or a file is
 * unloaded. InitStatisticsWorkCoor must run before any read with IsMachinoor set to false.
 */
using System;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Core;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 统计任务映射
    /// </summary>
    public class StatisticsMap
    {
        /// <summary>
        /// 任务类型
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// 最大坐标
            /// </summary>
            MotionMax,
            /// <summary>
            /// 最小坐标
            /// </summary>
            MotionMin,
            /// <summary>
            /// 位移范围
            /// </summary>
            MotionScope,
            /// <summary>
            /// 切割最大坐标
            /// </summary>
            CuttingMax,
            /// <summary>
            /// 切割最小坐标
            /// </summary>
            CuttingMin,
            /// <summary>
            /// 切割范围
            /// </summary>
            CuttingScope
        }

        public StatisticsMap(Auto auto, DataType type)
        {
            Statistics = auto.Statistics;
            this.Type = type;
            _ = statisticsWorkCoor;
        }

        readonly Obledex.Phoenix.MotionControl.Channel.Motions.Statistics Statistics;

        readonly DataType Type = DataType.CuttingMax;

        /// <summary>
        /// Shared by all instances, and null until InitStatisticsWorkCoor is called.
        /// </summary>
        static StatisticsWorkCoor statisticsWorkCoor = null;

        /// <summary>
        /// 初始化工件坐标统计坐标系
        /// </summary>
        /// <param name="auto"></param>
        /// <param name="workCoor"></param>
        public static void InitStatisticsWorkCoor(Auto auto, WorkCoor workCoor)
        {
            statisticsWorkCoor = new StatisticsWorkCoor(auto, workCoor);
        }

        /// <summary>
        /// Static, so switching it changes the mode of every StatisticsMap at once. It defaults to
        /// machine coordinates.
        /// </summary>
        internal static bool IsMachinoor { get; set; } = true;

        public double this[int index]
        {
            get
            {
                // A slot beyond the mapping returns 0 instead of throwing.
                if (index >= AxisValueMap.MapIndex.Length)
                {
                    return 0;
                }

                // For example, slot 0 with MapIndex {2,0,1} reads axis 2 of the chosen statistic.
                int axisIndex = AxisValueMap.MapIndex[index];

                double res = 0;
                switch (Type)
                {
                    case DataType.MotionMax:
                        res = IsMachinoor ? Statistics.MotionMax[axisIndex] : statisticsWorkCoor.MotionMax[axisIndex];
                        break;
                    case DataType.MotionMin:
                        res = IsMachinoor ? Statistics.MotionMin[axisIndex] : statisticsWorkCoor.MotionMin[axisIndex];
                        break;
                    case DataType.MotionScope:
                        res = Statistics.MotionScope[axisIndex];
                        break;
                    case DataType.CuttingMax:
                        res = IsMachinoor ? Statistics.CuttingMax[axisIndex] : statisticsWorkCoor.CuttingMax[axisIndex];
                        break;
                    case DataType.CuttingMin:
                        res = IsMachinoor ? Statistics.CuttingMin[axisIndex] : statisticsWorkCoor.CuttingMin[axisIndex];
                        break;
                    case DataType.CuttingScope:
                        res = Statistics.CuttingScope[axisIndex];
                        break;
                    default:
                        res = 0;
                        break;
                }
                return res;
            }
        }
    }

    /// <summary>
    /// 工件坐标系转换
    /// </summary>
    internal class StatisticsWorkCoor
    {
        readonly Obledex.Phoenix.MotionControl.Channel.Motions.Statistics statistics;
        readonly int axesLength;
        readonly Auto auto;
        readonly WorkCoor workCoor;

        public StatisticsWorkCoor(Auto auto, WorkCoor workCoor)
        {
            statistics = auto.Statistics;
            // The axis count comes from the current work coordinate. The four arrays and every
            // per-axis loop use this count.
            this.axesLength = workCoor.Current.WorkCoor.Length;
            MotionMax = new double[axesLength];
            MotionMin = new double[axesLength];
            CuttingMax = new double[axesLength];
            CuttingMin = new double[axesLength];
            // The arrays start at zero before any event is hooked up.
            Reset();
            // Both a task start and a file unload clear the work-coordinate values, so each run
            // starts from zero.
            auto.TaskStarting += OnTaskStarting;
            auto.FileUnloaded += OnReset;

            this.auto = auto;
            this.workCoor = workCoor;
            // Each handler rebuilds its whole array from the machine statistics, not only the axis
            // that changed.
            statistics.MotionMaxChanged += OnMotionMaxChanged;
            statistics.MotionMinChanged += OnMotionMinChanged;
            statistics.CuttingMaxChanged += OnCuttingMaxChanged;
            statistics.CuttingMinChanged += OnCuttingMinChanged;
        }

        public double[] MotionMax;
        public double[] MotionMin;
        public double[] CuttingMax;
        public double[] CuttingMin;

        /// <summary>
        /// 移动过程中最大机械坐标改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMotionMaxChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < axesLength; i++)
            {
                // In simulation the simulation offset is subtracted instead of calling
                // MachCoorToWorkCoor. For example, a maximum of 150 with an offset of 50 gives
                // 100.
                MotionMax[i] = auto.IsSimulation ? statistics.MotionMax[i] - statistics.SimulationMachineCoorOffset[i] : workCoor.Current.MachCoorToWorkCoor(statistics.MotionMax[i], i);
            }
        }


        /// <summary>
        /// 移动过程中最小机械坐标改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMotionMinChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < axesLength; i++)
            {
                workCoor.Current.MachCoorToWorkCoor(statistics.MotionMin[i], i);
                MotionMin[i] = auto.IsSimulation ? statistics.MotionMin[i] - statistics.SimulationMachineCoorOffset[i] : workCoor.Current.MachCoorToWorkCoor(statistics.MotionMin[i], i);
            }
        }

        /// <summary>
        /// 切割过程中最大机械坐标改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCuttingMaxChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < axesLength; i++)
            {
                CuttingMax[i] = auto.IsSimulation ? statistics.CuttingMax[i] - statistics.SimulationMachineCoorOffset[i] : workCoor.Current.MachCoorToWorkCoor(statistics.CuttingMax[i], i);
            }
        }

        /// <summary>
        /// 切割过程中最小机械坐标改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCuttingMinChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < axesLength; i++)
            {
                CuttingMin[i] = auto.IsSimulation ? statistics.CuttingMin[i] - statistics.SimulationMachineCoorOffset[i] : workCoor.Current.MachCoorToWorkCoor(statistics.CuttingMin[i], i);
            }
        }


        /// <summary>
        /// 任务启动时
        /// </summary>
        /// <param name="isSimulation"></param>
        private void OnTaskStarting(bool isSimulation)
        {
            Reset();
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReset(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // After a reset, the values read 0 until the next change event fills them again.
            for (int i = 0; i < axesLength; i++)
            {
                MotionMax[i] = 0;
                MotionMin[i] = 0;
                CuttingMax[i] = 0;
                CuttingMin[i] = 0;
            }
        }
    }
}
