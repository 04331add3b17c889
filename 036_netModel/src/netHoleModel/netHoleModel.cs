namespace netHoleModel
{
    public enum DrillTypeEnum
    {
        None,
        UpDrill,    //上钻头
        DownDrill,  //下钻头
        UpDrill2,  //上钻头 2
        DownDrill2,  //下钻头 2  
    }

    public enum GrainTypeFlags
    {
        None,
        H,
        V,
    }

    public enum HoleTypeFlags
    {
        VerticalHole,
        SideHole
    }

    public enum LamelloDirType
    {
        Vertical,
        Horizontal
    }

    public enum MirrorPlane
    {
        ZOY,
        ZOX,
        XOY,
    }

    /// <summary>
    /// 板件位置 顺时针
    /// </summary>
    public enum PanelPosTypeFlags
    {
        /// <summary>
        /// 原始
        /// </summary>
        RotateZero,

        /// <summary>
        /// 顺时针90度
        /// </summary>
        ClockWise90,
        /// <summary>
        /// 顺时针180度
        /// </summary>
        ClockWise180,
        /// <summary>
        /// 逆时针90度
        /// </summary>
        AntiClockWise90,
        /// <summary>
        /// 原下水平镜像
        /// </summary>
        RotateZeroLeftRight,
        /// <summary>
        /// 顺时针90镜像
        /// </summary>
        ClockWise90LeftRight,
        /// <summary>
        /// 顺时针180镜像
        /// </summary>
        ClockWise180LeftRight,
        /// <summary>
        /// 逆时针90镜像
        /// </summary>
        AntiClockWise90LeftRight,


        /// <summary>
        /// 原下垂直镜像镜像
        /// </summary>
        RotateZeroUpDown,
        /// <summary>
        /// 顺时针90镜像
        /// </summary>
        ClockWise90UpDown,
        /// <summary>
        /// 顺时针180镜像
        /// </summary>
        ClockWise180UpDown,
        /// <summary>
        /// 逆时针90镜像
        /// </summary>
        AntiClockWise90UpDown,
    }

    /// <summary>
    /// Backed by int so values can be stored and compared numerically.
    /// </summary>
    public enum ProcessFlags : int
    {
        None,
        Processed,
        Forbid,     //XML中设置的禁用，例如SetSpecPanelType中配置
        UnmatchedTool,  //不匹配的刀具
    }

    public enum Quadrant
    {
        First,	//第一象限
        Second,
        Third,
        Fourth,
        XPlus,
        XMinus,
        YPlus,
        YMinus,
        Orign	//原点
    }


    public enum SlotTypeFlags
    {
        VerticalSlot,
        HorizontalSlot,
    }

    public enum ToolOffset
    {
        Left,
        Middle,
        Right,
    }
}
