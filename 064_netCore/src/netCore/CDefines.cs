namespace netCore
{
    /// <summary>
    /// Values match the Win32 dialog result codes (IDOK=1 through IDNO=7), so they can be compared
    /// directly with MessageBox results.
    /// </summary>
    public static class CControlId
    {
        public const int OK = 1;
        public const int Cancel = 2;
        public const int Abort = 3;
        public const int Retry = 4;
        public const int Ignore = 5;
        public const int Yes = 6;
        public const int No = 7;
    }

    /// <summary>
    /// Values match the Win32 SetWindowsHookEx ids WH_KEYBOARD=2, WH_CBT=5 and WH_MOUSE=7; changing
    /// them changes which hook is installed.
    /// </summary>
    public static class CHookType
    {
        public const int Keyboard = 2;
        public const int CBT = 5;
        public const int Mouse = 7;
    }

    /// <summary>
    /// 打孔设备参数类型
    /// </summary>
    public enum SixDrillNcParamType
    {
        /// <summary>
        /// 未知类型的
        /// </summary>
        UnKnown = 0,

        /// <summary>
        /// 用户参数
        /// </summary>
        User,

        /// <summary>
        /// 安全参数
        /// </summary>
        Safe,

        /// <summary>
        /// 设备参数
        /// </summary>
        Device,

        /// <summary>
        /// 压块的
        /// </summary>
        Press,

        /// <summary>
        /// 起始、结束命令
        /// </summary>
        StartAndEndCode,

        /// <summary>
        /// 刀刃匹配组
        /// </summary>
        ToolSpindle,

        /// <summary>
        /// 定滚轮
        /// </summary>
        FixedRoller,

        /// <summary>
        /// 刀具类型
        /// </summary>
        ToolMatch,

        /// <summary>
        /// 公共参数
        /// </summary>
        CommonParam,

        /// <summary>
        /// 除尘盖(不加依然有参数类型生成)
        /// </summary>
        DustCoverDisabled
    }
}
