using System;

namespace netModel.netBmp
{
    /// <summary>
    /// 角线点
    /// </summary>
    [Serializable]
    public class CCornerLinePoint
    {
        /// <summary>
        /// 线ID
        /// </summary>
        public int LineID;
        /// <summary>
        /// 结束坐标
        /// </summary>
        public double EndX;
        /// <summary>
        /// End coordinates of the corner line point.
        /// </summary>
        public double EndY;
        public double EndZ;
        /// <summary>
        /// 角度
        /// </summary>
        public double Angle;
    }
}
