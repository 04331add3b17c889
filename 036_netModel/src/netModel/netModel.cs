namespace netModel
{
    /// <summary>
    /// The eight placement codes come in base and "1" variant pairs: N/N1, M/M1, S/S1, R/R1.
    /// </summary>
    public enum Placement   //单板摆放方法
    {
        N,
        M,
        N1,
        M1,
        S,
        R,
        S1,
        R1,
    }

    /// <summary>
    /// CanMachine is 0, so a default value means machinable.
    /// </summary>
    public enum CanNotMachineReasonType
    {
        CanMachine,
        DataError,
        NoTool,
        AxisOutLimit,
    }
}
