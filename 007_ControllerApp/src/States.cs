namespace ControllerApp
{
    /// <summary>
    /// 飞切诊断状态
    /// </summary>
    public enum State
    {
        IDLE,
        STARTING,
        RUNING,
        EXCEPTION
    }

    /// <summary>
    /// 位置校正状态; the states after Correcting are the finished ones.
    /// </summary>
    public enum IncCorrectState
    {
        Idle,
        Correcting,
        Sucessed,
        Failed
    }

    /// <summary>
    /// 监视器错误码
    /// </summary>
    public enum ErrorCode
    {
        None,
        DataError,
        InvalidController,
        // The monitor's answers to option and snapshot requests (072's data collection).
        Success = None,
        Busy = InvalidController + 1,
        InvalidArgument,
        InvalidOption,
        InvalidSlot,
        NoOption,
        OperationFailed
    }
}
