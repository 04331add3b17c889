using Obledex.Phoenix.MotionControl.Core;

namespace ControllerApp
{
    /// <summary>
    /// 位置信息结构
    /// </summary>
    public struct PositionInfo
    {
        /// <summary>
        /// 工件坐标位置
        /// </summary>
        public double WorkCoor { get; set; }

        /// <summary>
        /// 反馈
        /// </summary>
        public double Feedback { get; set; }

        /// <summary>
        /// 发送脉冲
        /// </summary>
        public long SendPulse { get; set; }

        /// <summary>
        /// 反馈脉冲
        /// </summary>
        public long FeedbackPulse { get; set; }
    }

    /// <summary>
    /// 轴信息
    /// </summary>
    public class AxisInfo
    {
        /// <summary>
        /// Every axis always has exactly four monitor slots and four factors.
        /// </summary>
        public AxisInfo()
        {
            Name = string.Empty;
            AllowCollect = false;

            // All slots start as MON_INVALID, so a new axis adds nothing to the space estimate
            // until options are set.
            MonitorOptions = new MonitorOption[4];
            for (int i = 0; i < 4; i++)
            {
                MonitorOptions[i] = MonitorOption.MON_INVALID;
            }

            Factor = new double[4];
        }

        /// <summary>
        /// 轴名称
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 是否允许对当前轴进行数据采集
        /// </summary>
        public bool AllowCollect { get; set; }

        /// <summary>
        /// 外围监视选项
        /// </summary>
        public MonitorOption[] MonitorOptions { get; private set; }

        /// <summary>
        /// 位置信息
        /// </summary>
        public PositionInfo PositionInfo { get; set; }

        /// <summary>
        /// 转化因子
        /// </summary>
        public double[] Factor { get; private set; }
    }
}
