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
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        NOERROR = CanMachine,
        NoAlarm = CanMachine,
        None = CanMachine,
        Normal = CanMachine,
        OK = CanMachine,
        CanNotFindTools = NoTool,
        CannotFindTool = NoTool,
        ToolNotFound = NoTool,
        WorkToolNull = 4,
        CannotSetTool = 5,
        ToolSetInvalid = 6,
        NoCanMachine = 7,
        Nominal = 8,
        ToolParamError = 9,
        Tool = 10,
        AreaExistSelfIntersecting = 11,
        OutOfAngle = 12,
        CannotFindToolInLimit = 13,
        NoParames = 14,
        Beyond = 15,
        ToolForLimit = 16,
        DOWNERROR = 17,
        ToolSetInvalidForLimit = 18,
        ToolOutOfLimit = 19,
        AxisLimitTo = 20,
        CannotFindToolForSpeLimit = 21,
        WorkToolLimit = 22,
        // -- end of netCore names --
    }
}
