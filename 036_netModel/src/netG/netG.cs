/*
 * Shared enumerations for the machining model: G-code plane and arc direction, clamp interference,
 * hole craft, message source rank, tool craft, device type, speed type, a device-type filter for
 * parameter display, and station direction. Several enums add alias names that are set equal to an
 * earlier member and so carry the same number, followed by members with explicit numbers of their
 * own. An alias and its target are one value, so a switch can list only one of them, and ToString
 * on that value may return either name.
 */
using System;

namespace netG
{
    /// <summary>
    /// G17, G18 and G19 are the standard G-code plane selectors for the XY, ZX and YZ planes; as
    /// the first member, G17 is also the default value 0.
    /// </summary>
    public enum CoordinatePlane      //坐标平面
    {
        G17, G18, G19
    }

    /// <summary>
    /// None is 0, so an unset field of this type reads as None.
    /// </summary>
    public enum ClampInterType
    {
        None,
        Normal,
        ToolsInter,
    }

    /// <summary>
    /// Normal, MillingSide and Big take 0 to 2, and the later members are numbered explicitly from
    /// 4, so 3 has no name and a cast of 3 gives an unnamed value.
    /// </summary>
    public enum HoleCraftType      //加工方式
    {
        Normal,
        MillingSide,
        Big,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Milling = 4,
        Drill = 5,
        Invalid = 6,
        // -- end of netCore names --
    }

    /// <summary>
    /// Ranks are numbered User 0, Manufacturer 1 and Developer 2 by declaration order, so
    /// reordering the members changes their numbers.
    /// </summary>
    public enum CamMsgRank  //Cam消息源等级
    {
        User,
        Manufacturer,
        Developer,
    }

    /// <summary>
    /// The first five members take 0 to 4; UNDEFINED and Unknow are the same value as None, and
    /// NormalMilling is the same as Milling (2), while the members with their own numbers start at
    /// 8, leaving 5 to 7 unnamed.
    /// </summary>
    public enum CamObjectToolCraftType
    {
        None, SideSaw, Milling, VerticalSaw, DrillTool,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        UNDEFINED = None,
        Unknow = None,
        NormalMilling = Milling,
        HoleGroove = 8,
        VerticalHoleGroove = 9,
        NORMAL = 10,
        USER_CUSTOM = 11,
        Connect = 12,
        // -- end of netCore names --
    }

    /// <summary>
    /// G02 and G03 follow the G-code convention for clockwise and counter-clockwise circular moves,
    /// and None (0) means no arc.
    /// </summary>
    public enum ArcToType
    {
        None,
        G02,
        G03,
    }

    /// <summary>
    /// Every member after None has an explicit number, in groups 1 to 9, 101 to 104, 111, and 128
    /// upward; a new member needs an unused number, because a repeated number makes it an alias.
    /// </summary>
    [Serializable]
    public enum DeviceTypeEnum  //设备类型
    {
        None,
        SingleDrill = 1,
        DoubleDrill = 2,
        DoubleArea = 3,
        DoubleAreaSixDrill = 4,
        SingleDrillMeasure = 5, //单行钻下置测高
        DoubleDrillMeasure = 6,//双行钻下置测高
        FourDrill = 7,  //四行钻
        FourPawsThreeDrill = 8,  //四爪三行钻     
        OneDrillForFiveFace = 9,//单行钻5面同加工 
        DoorWallCabinet = 101,  //封门板
        DoorWallCabinetW = 102,  //门板W型
        DoorWallCabinetST = 103, //门板燕尾榫
        DoorWallCabinetDoubleHead = 104,  //门板双头封边机
        PTP = 111 , //四打孔机  转为 四打孔机
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        钻五面 = 128,
        POINT7 = 129,
        DesktopDrillLine = 130,
        MultiToolRow = 131,
        门格设备 = 132,
        DownDrill = 133,
        DownDrillSetUp = 134,
        静态门锁钻孔机 = 135,
        DoorDoubleHead = 136,
        DRILL = 137,
        DRILLMILLER = 138,
        DRILLMILLAUTO = 139,
        COMPACTDRILLMILLERAUTO = 140,
        Draderix_PTP_ONLYDRILL = 141,
        SixSide = 142,
        QuadrangleLeftRightDrill = 143,
        QuadrangleFrontBackDrill = 144,
        ExtendTwo = 145,
        东辉_立式中心 = 146,
        木门生产线 = 147,
        WMXHL40_80L1 = 148,
        DownDrillNoBoardExit = 149,
        DownDrillNoBoardExitSetUp = 150,
        HighEndEquipment = 151,
        HighEquipment = 152,
        SgBrushMachineTable = 153,
        DOORWALLDRILL = 154,
        OFFICIALPAODAPAI = 155,
        PTPTWO = 156,
        DRILLMILLERSINGLEAUTO = 157,
        数控门板单钻带双山头铣 = 158,
        PT360B = 159,
        VacuumPressingMachine = 160,
        FullyAutomaticMillingBore = 161,
        双通道测量机 = 162,
        双联排板机 = 163,
        数控电磁感应加热机 = 164,
        数控角码机 = 165,
        数控沙尘回收机 = 166,
        Draderix_BAZIN_DTST_T2_CP = 167,
        Draderix_PTP_SINGLEDRILL = 168,
        Draderix_PTDTFS_TA_CP = 169,
        Draderix_PTPDTFS_CP = 170,
        Draderix_DTST_Down = 171,
        Draderix_DTST_Up = 172,
        Draderix_5Sides_DriveDrill_CP = 173,
        FourTop2SidesHor = 174,
        Device100012 = 175,
        ROTATINGDRILL = 176,
        ZX = 177,
        CNC = 178,
        // -- end of netCore names --
    }

    /// <summary>
    /// The first thirteen members run 0 to 12 in declaration order, with G0Speed at 5; the aliases
    /// below share the numbers of Unknown and G0Speed, and the members with their own numbers start
    /// at 16, so 13 to 15 are unnamed.
    /// </summary>
    public enum SpeedType
    {
        Unknown,
        PanelEdgeSlow,          // 板件边缘慢速加工
        SlotShortMoveSpeed,     // 移动至槽快速移动速度
        ZDirSpeed,              // 垂直方向速度
        VCenterForSideHoleSpeed,// 空间转移速度
        G0Speed,                // 三轴分量G0定位速度
        HandleBrokenSpeed,      // 断拉手速度
        HandleMillingEdgeSpeed, // 侧铣拉手速
        HandleMachineSpeed,     // 侧铣正常速
        DoorStraightenerEdgeSpeed,    //门侧拉槽速度
        MillingSpeed,           // 铣刀提刀速
        ObliqueSlotBrokenSpeed, // 斜槽断刀速度
        RoutelineSettingSlowSpeed, // 拉线定位慢速速度
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        ProcessUnknown = Unknown,
        /// <summary>
        /// This name and the nine after it are all G0Speed (5), so they are interchangeable and
        /// cannot appear as separate switch cases.
        /// </summary>
        FAST_SPEED = G0Speed,
        FastMove = G0Speed,
        G00 = G0Speed,
        MS_Rapid = G0Speed,
        Rapid = G0Speed,
        RapidFeed = G0Speed,
        RapidMove = G0Speed,
        RapidPosition = G0Speed,
        RapidSpeed = G0Speed,
        快速移动 = G0Speed,
        NORMAL_SPEED = 16,
        AnFeed = 17,
        /// <summary>
        /// G01 is 18, a value of its own that is not linked to G0Speed or to any feed member above.
        /// </summary>
        G01 = 18,
        G01_EmtryCut = 19,
        工进Dwell = 20,
        Safe = 21,
        Cut = 22,
        INBACK = 23,
        快速移动抬刀 = 24,
        /// <summary>
        /// Down (25) and Up (26) are separate from DOWN (48) and UP (44). Names that differ only in
        /// letter case are different values here, as are Low and LOW, Line and LINE, Milling and
        /// MILLING, Normal and NORMAL, and safeSpeed and SafeSpeed.
        /// </summary>
        Down = 25,
        Up = 26,
        Routing = 27,
        BombToFeedSpeed = 28,
        LargeSpeedMove = 29,
        RobotFeed = 30,
        LOW = 31,
        Fast = 32,
        FeedSpeed = 33,
        SlotMoveDis = 34,
        Machine = 35,
        WORK_FEEDRATE = 36,
        ConstantSpeed = 37,
        SafeLocate = 38,
        刀具走点 = 39,
        AirSpeed = 40,
        EdgeSlotCut = 41,
        SlowSpeed = 42,
        ClearEdgeSpeed = 43,
        UP = 44,
        MachiningArc = 45,
        工进 = 46,
        接近工进 = 47,
        DOWN = 48,
        JOIN_MOVE = 49,
        X = 50,
        Lead = 51,
        HighSpeed = 52,
        破边止点 = 53,
        ProcessZFace = 54,
        Default = 55,
        TRANSFER_SPEED = 56,
        LOWSPEEDWAYPOINT = 57,
        SpeedMove = 58,
        破皮 = 59,
        雕铣快移 = 60,
        玻璃刀接近工进 = 61,
        Worktable = 62,
        FLEX_ZXY_MOVE = 63,
        LargeSpeedCut = 64,
        SPEED_milling_idle = 65,
        CutSlowToSlot = 66,
        TRASFER = 67,
        MOVE = 68,
        FLEX_Z_MOVE = 69,
        MachineVarSpeed = 70,
        快进 = 71,
        ZIndex = 72,
        下降 = 73,
        SlowDepthGo = 74,
        /// <summary>
        /// G02 (75) and G03 (90) are speed values and have no link to the ArcToType members of the
        /// same names.
        /// </summary>
        G02 = 75,
        ToolSafeToolProcess = 76,
        G01_TrimMillingCut = 77,
        Linear = 78,
        清边加工 = 79,
        safeSpeed = 80,
        SafeFast = 81,
        Normal = 82,
        BreakWorktable = 83,
        Milling = 84,
        Destination = 85,
        MillingRotate = 86,
        Low = 87,
        Path = 88,
        空走 = 89,
        G03 = 90,
        ProcessWFace = 91,
        CutForClear = 92,
        NORMAL = 93,
        换刀安全高度信号 = 94,
        FEED_SPEED = 95,
        MillingSideSlideClearEdge = 96,
        铣边暂停 = 97,
        SlowYGo = 98,
        FastGo = 99,
        SPEED_idle = 100,
        SafeRapid = 101,
        CHANGE_TOOL = 102,
        CustomSpeed = 103,
        G05 = 104,
        AbsPosMove = 105,
        Speed = 106,
        SafeSpeed = 107,
        雕铣工进 = 108,
        钻孔工进 = 109,
        普通进给工进 = 110,
        CorssMoveFr = 111,
        FeedMillign = 112,
        LINE = 113,
        LOAD = 114,
        ToolIndex = 115,
        HandleProcess = 116,
        铣型 = 117,
        SPEED_idle_backward = 118,
        MS_Cut = 119,
        Line = 120,
        Approach = 121,
        AbsPosMoveFirst = 122,
        AbsPosMoveLast = 123,
        Plunge = 124,
        SlotMoveCut = 125,
        MILLING = 126,
        快速下刀 = 127,
        BackHandleUpFast = 128,
        HiMaterialSpot = 129,
        Limit = 130,
        ClearEdge = 131,
        BorderPenetrale = 132,
        // -- end of netCore names --
    }

    /// <summary>
    /// Each Description holds a comma-separated list of numbers that match DeviceTypeEnum values
    /// and can be read back through DescriptionAttribute. The members count up from SixSideDrillAll
    /// = 1, so DrillType2 is 2 and so on up to PTPAndSixDrillDoubleHead at 16, while UnShow is
    /// fixed at 99 with the list "0"; inserting a member mid-list renumbers every member after it.
    /// </summary>
    public enum ParamDeviceTypeShow
    {
       
        /// <summary>
        /// 1,2,3,4,5,6,7,8,9 （枚举注释不成功，在调用的地方 直接static）
        /// </summary>
        [System.ComponentModel.Description("1,2,3,4,5,6,7,8,9")]
        SixSideDrillAll = 1,
        /// <summary>
        /// 2,3,4,6,7,8
        /// </summary>
        [System.ComponentModel.Description("2,3,4,6,7,8")]
        DrillType2,
        /// <summary>
        /// 3,4
        /// </summary>
        [System.ComponentModel.Description("3,4")]
        DrillType3,
        /// <summary>
        /// 101,103,104
        /// </summary>
        [System.ComponentModel.Description("101,103,104")]
        DoorWall,
        /// <summary>
        /// 1,2,3,4,5,6,7,8,9,101,102,103,104,111
        /// </summary>
        [System.ComponentModel.Description("1,2,3,4,5,6,7,8,9,101,102,103,104,111")]
        AllAndDoorWall,
        /// <summary>
        /// 101,102,103,104,111
        /// </summary>
        [System.ComponentModel.Description("101,102,103,104,111")]
        DoorWallStyle,
        /// <summary>
        /// 111
        /// </summary>
        [System.ComponentModel.Description("111")]
        PTPOnly,
        /// <summary>
        /// 1,2,3,4,5,6,7,8,9,111
        /// </summary>
        [System.ComponentModel.Description("1,2,3,4,5,6,7,8,9,111")]
        PTPAndSixDrill,
        /// <summary>
        /// 1,2,3,4,5,6,7,8,9,101,102,103,104
        /// </summary>
        [System.ComponentModel.Description("1,2,3,4,5,6,7,8,9,101,103,104,102")]
        DoorAndSixDrill,
        /// <summary>
        /// 102
        /// </summary>
        [System.ComponentModel.Description("102")]
        DoorWallW,
        /// <summary>
        /// 9,101,102,103,104,111
        /// </summary>
        [System.ComponentModel.Description("9,101,102,103,104,111")]
        FiveFace,
        /// <summary>
        /// 此枚举 仅供 产品集合排序
        /// </summary>
        [System.ComponentModel.Description("101,102,103,104")]
        DoorWallStyleCollection,
        /// <summary>
        /// 3,4,7
        /// </summary>
        [System.ComponentModel.Description("3,4,7")]
        DrillType4,
        /// <summary>
        /// 103
        /// </summary>
        [System.ComponentModel.Description("103")]
        DoorWallST,
        /// <summary>
        /// 104
        /// </summary>
        [System.ComponentModel.Description("104")]
        DoorWallDoubleHead,
        /// <summary>
        /// 1,2,3,4,5,6,7,8,9,111,104
        /// </summary>
        [System.ComponentModel.Description("1,2,3,4,5,6,7,8,9,111,104")]
        PTPAndSixDrillDoubleHead,
        /// <summary>
        /// 如，添加产品时工站不显示
        /// </summary>
        [System.ComponentModel.Description("0")]
        UnShow = 99
    }

    /// <summary>
    /// 标记 加工单元的 运动方向
    /// </summary>
    public enum StationTypeEnum
    {
        /// <summary>
        /// 从右到左
        /// </summary>
        Left = 0,
        /// <summary>
        /// 从左到右
        /// </summary>
        Right = 1,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        LeftStation = Left,
        RightStation = Right,
        /// <summary>
        /// Values 2 to 5 are neither Left nor Right, so a test that only separates 0 from 1 must
        /// handle them as well.
        /// </summary>
        PTP = 2,
        左面板机 = 3,
        PTP_DrillWork = 4,
        PTPSTATION = 5,
        // -- end of netCore names --
    }
}
