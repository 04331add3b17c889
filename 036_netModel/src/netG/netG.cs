using System;

namespace netG
{
    /// <summary>
    /// G17, G18 and G19 are the G-code plane selections XY, ZX and YZ.
    /// </summary>
    public enum CoordinatePlane      //坐标平面
    {
        G17, G18, G19
    }

    public enum ClampInterType
    {
        None,
        Normal,
        ToolsInter,
    }

    public enum HoleCraftType      //加工方式
    {
        Normal,
        MillingSide,
        Big,
    }

    public enum CamMsgRank  //Cam消息源等级
    {
        User,
        Manufacturer,
        Developer,
    }

    public enum CamObjectToolCraftType
    {
        None, SideSaw, Milling, VerticalSaw, DrillTool
    }

    /// <summary>
    /// G02 is clockwise and G03 anticlockwise circular interpolation in G-code; None means a
    /// straight move.
    /// </summary>
    public enum ArcToType
    {
        None,
        G02,
        G03,
    }

    /// <summary>
    /// The numeric values are referenced as text in ParamDeviceTypeShow descriptions. Renumbering a
    /// member silently breaks those lists.
    /// </summary>
    [Serializable]
    public enum DeviceTypeEnum  //设备类型
    {
        /// <summary>
        /// None is implicitly 0.
        /// </summary>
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
        /// <summary>
        /// Door-panel machines start at 101 so they stay apart from the drill group 1-9.
        /// </summary>
        DoorWallCabinet = 101,  //封门板
        DoorWallCabinetW = 102,  //门板W型
        DoorWallCabinetST = 103, //门板燕尾榫
        DoorWallCabinetDoubleHead = 104,  //门板双头封边机
        PTP = 111 , //四打孔机  转为 四打孔机
    }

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
    }

    /// <summary>
    /// Each Description holds a comma-separated list of DeviceTypeEnum values for which something
    /// is shown. Members after SixSideDrillAll number on from 1 (DrillType2 = 2, and so on).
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
    }
}
