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
        SingleCountertop = 1,

        /// <summary>
        /// 单冒口切割 (the name the matrix control uses)
        /// </summary>
        Countertop = SingleCountertop,

        /// <summary>
        /// 实木分段切割: the general way (the name the matrix control uses)
        /// </summary>
        SolidWoodSeg = General
    }
}
