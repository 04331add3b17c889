namespace netMap
{
    /// <summary>
    /// 坐标对象
    /// </summary>
    public struct Coordination
    {
        /// <summary>
        /// X轴坐标
        /// </summary>
        public double VecX;

        /// <summary>
        /// Y轴坐标
        /// </summary>
        public double VecY;

        /// <summary>
        /// Z轴坐标
        /// </summary>
        public double VecZ;

        /// <summary>
        /// 转角角度mm0.1
        /// </summary>
        public double TurnAngle;

        /// <summary>
        /// 相交角度mm0.1
        /// </summary>
        public double KIAngle;

        /// <summary>
        /// 坐标名称
        /// </summary>
        public string Name;
    }
}
