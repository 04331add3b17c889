/*
 * Turns an axis's 32-bit pulse readings into a 64-bit running total and a machine coordinate. The
 * total starts from the axis's feedback pulse. Each update adds the difference between the new
 * reading and the total's low 32 bits, then scales the distance from the base pulse by direction
 * and distance per pulse.
 */
using Obledex.Phoenix.MotionControl.Core;

/// <summary>
/// 等效脉冲和机械坐标
/// </summary>
namespace ControllerApp
{
    class PulseToPos
    {
        private long AccumulatedPulse_uncareOverFlow; //此功能设计过渡时期不考虑长时间运行导致越界的问题（越界发生在动态库记数从2147483647转到-2147483647）

        public PulseToPos(Axis axe)
        {
            this.Axe = axe;
            // Seeding with the current feedback pulse means the first update adds only the
            // movement since construction.
            this.AccumulatedPulse_uncareOverFlow = axe.FeedBackPulse;
        }

        /// <summary>
        /// 等效埠冲基础值，初始化时的铲位机械坐标等效成脉冲埠冲
        /// </summary>
        public long BasePulse
        {
            get { return Axe.BaseFeedbackPulse; }  
        }

        /// <summary>
        /// 基于BasePulse的脉冲累加器
        /// </summary>
        public long AccumulatedPulse
        {
            get { return AccumulatedPulse_uncareOverFlow; }
        }

        /// <summary>
        /// 每脉冲的位移
        /// </summary>
        public double PerPulse
        {
            get { return Axe.FeedBackPerPulse; }
        }

        /// <summary>
        /// 方向为+/-1
        /// </summary>
        public int Direction
        {
            get { return (int)Axe.EncoderDirection; }
        }

        /// <summary>
        /// 参考对象
        /// </summary>
        public Axis Axe
        {
            get; private set;
        }

        /// <summary>
        /// 按传入脉冲值更新当前累积脉冲并转化为机械坐标
        /// </summary>
        /// <param name="pulse"></param>
        /// <returns></returns>
        public double UpdatePulse(int pulse)
        {
            // The low 32 bits are read as an int, so a total of 4294967396 (2^32 + 100) yields
            // 100.
            int haht = (int)(AccumulatedPulse & 0x00000000FFFFFFFF); //低32

            // Both operands are int, so the difference is computed in 32-bit arithmetic before it
            // is widened to long.
            long back = pulse - haht;   //计算反馈的累积，跟过去同样基准下脉冲的差
            AccumulatedPulse_uncareOverFlow += back;    //累积之前未处理的反馈

            // For example, with a total of 1500, a base of 500, direction -1 and 0.001 per pulse,
            // the result is (1500 - 500) × -1 × 0.001 = -1.0.
            return ((AccumulatedPulse_uncareOverFlow - BasePulse) * Direction * PerPulse);
        }
    }
}
