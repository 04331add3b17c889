namespace netMap
{
    /// <summary>
    /// 模拟器动作标识
    /// </summary>
    public enum SimuStateFlags
    {
        /// <summary>
        /// 停靠
        /// </summary>
        Stop = 0,

        /// <summary>
        /// 开始模拟
        /// </summary>
        Start = 1,

        /// <summary>
        /// 暂停模拟
        /// </summary>
        Pause = 2,

        /// <summary>
        /// 继续模拟
        /// </summary>
        Continue = 3
    }
}
