namespace netHoleModel
{
    public enum DrillTypeEnum
    {
        None,
        UpDrill,    //上钻头
        DownDrill,  //下钻头
        UpDrill2,  //上钻头 2
        DownDrill2,  //下钻头 2
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        UP_DRILL = UpDrill,
        上钻头 = UpDrill,
        DOWN_DRILL = DownDrill,
        下钻头 = DownDrill,
        上钻头2 = UpDrill2,
        下钻头2 = DownDrill2,
        DOWN_DRILL_RIGHT = 8,
        UP_DRILL_RIGHT = 9,
        CT = 10,
        Type_DoubleRight = 11,
        Type_DoubleLeft = 12,
        Type_BackOrLowe = 13,
        Type_FrontOrTop = 14,
        DT = 15,
        Normal = 16,
        FaceBottonDrill = 17,
        FaceFrontDrill = 18,
        FaceBackDrill = 19,
        Type_Notuse = 20,
        DownSideDrill = 21,
        DownDrillRight = 22,
        // -- end of netCore names --
    }

    public enum GrainTypeFlags
    {
        None,
        H,
        V,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        WidthAsGrain = 4,
        LengthAsGrain = 5,
        // -- end of netCore names --
        // -- names the netHoleOrderHelper callers use (aliases of the values above, or values of their own) --
        无 = None,
        未知 = None,
        NoGrain = None,
        N = None,
        WU = None,
        No = None,
        NONE = None,
        PlankBoardGrain = H,
        TEXTURE_H = H,
        X = H,
        XING = H,
        VerticalGrain = V,
        TEXTURE_V = V,
        Y = V,
        SHU = V,
        Width = WidthAsGrain,
        Length = LengthAsGrain,
        // -- end of netHoleOrderHelper names --
    }

    public enum HoleTypeFlags
    {
        VerticalHole,
        SideHole,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        HORIZONTAL = SideHole,
        Horizontal = SideHole,
        HorizontalHole = SideHole,
        Side = SideHole,
        Cylinder = 2,
        UnRecognized = 3,
        None = 4,
        Top = 5,
        Drill = 6,
        Normal = 7,
        OneProcessing = 8,
        ThroughHole = 9,
        // -- end of netCore names --
        // -- names the netHoleOrderHelper callers use (aliases of the values above, or values of their own) --
        ConnectHole = 10,
        // -- end of netHoleOrderHelper names --
    }

    public enum LamelloDirType
    {
        Vertical,
        Horizontal,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Y = 2,
        X = 3,
        WIDTH = 4,
        LamelloLong = 5,
        LamelloShort = 6,
        // -- end of netCore names --
    }

    public enum MirrorPlane
    {
        ZOY,
        ZOX,
        XOY,
        // -- names the netCore callers use: CHoleMath.MirrorPanel hands one value to every feature's
        // mirror, and each spells the same three mirrors its own way (x' = 2cX - x, y' = 2cY - y, z' = 2cZ - z) --
        XPlane = ZOY,
        YPlane = ZOX,
        XMirror = ZOY,
        YMirror = ZOX,
        YZ = ZOY,
        XZ = ZOX,
        ZPlane = XOY,
        ZMirror = XOY,
        x_0_Plane = ZOY,
        y_0_Plane = ZOX,
        z_0_Plane = XOY,
        XAxis = ZOY,
        YAxis = ZOX,
        XY = XOY,
        ZAxis = XOY,
        // -- end of netCore names --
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
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        横板_z正方向朝上 = 16,
        横板_z正方向朝下 = 17,
        横板_z正方向朝左 = 18,
        横板_z正方向朝右 = 19,
        侧板_x正方向朝右 = 20,
        侧板_y正方向朝前 = 21,
        侧板_x正方向朝下 = 22,
        侧板_y正方向朝后 = 23,
        侧板_x正方向朝左 = 24,
        侧板_y正方向朝上 = 25,
        侧板_x正方向朝上 = 26,
        侧板_y正方向朝下 = 27,
        // -- end of netCore names --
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
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        NoProcess = None,
        NoProcessed = None,
        NotProcess = None,
        NotProcessed = None,
        UnProc = None,
        UnProcess = None,
        UnProcessed = None,
        Unprocess = None,
        Unprocessed = None,
        未加工 = None,
        Completed = Processed,
        DONE = Processed,
        DISENABLE = Forbid,
        Disabled = Forbid,
        过例外点 = 4,
        Failed = 5,
        NOMachin = 6,
        Deleted = 7,
        NotOutPut = 8,
        ProcessOff = 9,
        Regular = 10,
        UnSelected = 11,
        MyDisable = 12,
        ConfigA0NotWill = 13,
        Invalid = 14,
        Unknown = 15,
        SplitOprationed = 16,
        NoProcessing = 17,
        NotSet = 18,
        IsDisableProcessed = 19,
        Undone = 20,
        ProcessIng = 21,
        Processing = 22,
        TempSelected = 23,
        ForceProcess = 24,
        Oprationed = 25,
        ForbidValidate = 26,
        NORMAL = 27,
        Handle = 28,
        VaildProcess = 29,
        NotGenerateToolPath = 30,
        Ready = 31,
        InValid = 32,
        进行中 = 33,
        Success = 34,
        Fail = 35,
        NULL = 36,
        Active = 37,
        Passive = 38,
        // -- end of netCore names --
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
        Orign,	//原点
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Quadrant1 = First,
        first = First,
        quadrant1 = First,
        第一象限 = First,
        Quadrant2 = Second,
        quadrant2 = Second,
        second = Second,
        第二象限 = Second,
        Quadrant3 = Third,
        quadrant3 = Third,
        third = Third,
        Forth = Fourth,
        Quadrant4 = Fourth,
        forth = Fourth,
        Origion = Orign,
        quadrant0 = Orign,
        KyklosB = 16,
        KyklosC = 17,
        KyklosD = 18,
        KyklosA = 19,
        // -- end of netCore names --
        // -- names the netHoleOrderHelper callers use (aliases of the values above, or values of their own) --
        SecondQuadrant = Second,
        ThirdQuadrant = Third,
        FourthQuadrant = Fourth,
        NoQuadrant = 20,
        // -- end of netHoleOrderHelper names --
        // -- names the MatrixControl DXF import uses: the X origin direction 0 puts the drawing's lower-left
        //    corner on the origin (SecondQuadrant in FindZeroPointAuto), 1 its lower-right corner (FourthQuadrant) --
        Quad0 = Second,
        Quad1 = Fourth,
    }


    public enum SlotTypeFlags
    {
        VerticalSlot,
        HorizontalSlot,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Vertical = VerticalSlot,
        Horizal = HorizontalSlot,
        Horizonal = HorizontalSlot,
        Horizontal = HorizontalSlot,
        Left = 2,
        Right = 3,
        SlotLeftRight = 4,
        SlotUpDown = 5,
        XCoorDumbbellHole = 6,
        W = 7,
        L = 8,
        YCoorDumbbellHole = 9,
        X_OR_01 = 10,
        Square = 11,
        Round = 12,
        PCRSlot = 13,
        XSlot = VerticalSlot,     // CamObjectHelper widens a slot across X when it runs along Y (the vertical slot)
        // -- end of netCore names --
    }

    public enum ToolOffset
    {
        Left,
        Middle,
        Right,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Center = Middle,
        XYMachining = 4,
        Normal = 5,
        Check = 6,
        None = 7,
        Limit = 8,
        RadiusMachining = 9,
        Outline = 10,
        NO = 11,
        NO_OFFSET = 12,
        Polyline = 13,
        // -- end of netCore names --
    }
}
