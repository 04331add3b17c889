namespace netMap
{
    /// <summary>
    /// 切入切出段标识
    /// </summary>
    public enum WorkInOutFlag
    {
        /// <summary>
        /// 其他
        /// </summary>
        None = 0,

        /// <summary>
        /// 切入段
        /// </summary>
        WorkIn = 1,

        /// <summary>
        /// 切出段
        /// </summary>
        WorkOut = 2,
    }
}
