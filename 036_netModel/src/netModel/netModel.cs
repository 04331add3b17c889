namespace netModel
{
    // netModel.Placement is built from 066 (same members); this copy stays out of the build.
#if NETMODEL_036_COPIES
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
#endif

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
