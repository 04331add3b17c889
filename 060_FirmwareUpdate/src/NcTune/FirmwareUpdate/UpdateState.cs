namespace NcTune.FirmwareUpdate
{
    /// <summary>
    /// 升级状态
    /// </summary>
    public enum UpdateState
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Idle = 0,

        /// <summary>
        /// 等待升级
        /// </summary>
        Waiting = 1,

        /// <summary>
        /// 升级中
        /// </summary>
        Updating = 2,

        /// <summary>
        /// 升级成功
        /// </summary>
        Succeed = 3,

        /// <summary>
        /// 升级失败
        /// </summary>
        Failed = 4,

        /// <summary>
        /// 升级中止
        /// </summary>
        Interupted = 5,
    }
}
