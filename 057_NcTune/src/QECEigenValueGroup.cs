using System.Runtime.InteropServices;

namespace NcTune
{
    /// <summary>
    /// 象限特征值组，第一個波峰 第一個波谷
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct QECEigenValueGroup
    {
        /// <summary>
        /// 第一个波峰
        /// </summary>
        public double FirstPeekErr;
        /// <summary>
        /// 误差最大值
        /// </summary>
        public double MaxErr;

        /// <summary>
        /// 误差最小值
        /// </summary>
        public double MinErr;

        /// <summary>
        /// 第二个波峰
        /// </summary>
        public double SndPeekErr;
        /// <summary>
        /// 第一个波谷
        /// </summary>
        public double FirstValleyErr;

        /// <summary>
        /// 第二个波谷
        /// </summary>
        public double SndValleyErr;
    }
}
