namespace netMap
{
    /// <summary>
    /// GCode种类
    /// </summary>
    public enum GCodeTypeFlags
    {
        /// <summary>
        /// 快速定位
        /// </summary>
        G00 = 0,

        /// <summary>
        /// 线性插补
        /// </summary>
        G01 = 1,

        /// <summary>
        /// 顺时针插补
        /// </summary>
        G02 = 2,

        /// <summary>
        /// 逆时针插补
        /// </summary>
        G03 = 3
    }
}
