namespace netMap
{
    /// <summary>
    /// 机器加工方式
    /// </summary>
    public enum MachiningType
    {
        /// <summary>
        /// 常规方式
        /// </summary>
        General = 0,

        /// <summary>
        /// 单冒口切割
        /// </summary>
        SingleCountertop = 1
    }
}
