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

        /// <summary>
        /// 切入段 (the older join-line path's name)
        /// </summary>
        In = WorkIn,

        /// <summary>
        /// 切出段 (the older join-line path's name)
        /// </summary>
        Out = WorkOut,

        /// <summary>
        /// 贯穿段: 既切入又切出
        /// </summary>
        Through = 3,

        // -- the names the NC writers (netG) use for the same flags --
        /// <summary>切入段: cutter compensation switches on here</summary>
        InOff = WorkIn,
        /// <summary>切出段: cutter compensation switches off here</summary>
        OutOff = WorkOut,
        toIn = WorkIn,
        toOut = WorkOut,
        notSet = None,
        NoWorkInOut = None,
        NullValue = None,
    }
}
