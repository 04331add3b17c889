
namespace netModel.Enum
{
    /// <summary>
    /// 0-显示默认，1-显示点
    /// </summary>
    public enum HandleViewType
    {
        /// <summary>
        /// Values follow declaration order from 0, so reordering changes the stored meaning.
        /// </summary>
        NoneVertexes = 0, // 不显示点
        ShowVertexes, // 全部显示
        ShowVertexesInSelf, // 只显示在自己加工图内
        MachingVertexes,
        SideShowVertexes,
        SideMachingVertexes,
        SideMachingVertexesDown,
        SlotSideProlongShow,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        正面视图 = 8,
        FrontView = 9,
        长度和距离标注视图 = 10,
        BackView = 11,
        背面视图 = 12,
        TopView = 13,
        RealVisible = 14,
        All = 15,
        侧工具位视图 = 16,
        左视图 = 17,
        View3 = 18,
        Bottom = 19,
        TopCenterView = 20,
        CenterView = 21,
        NarrowSideHole = 22,
        BackSide = 23,
        RadioByFace = 24,
        底面燕尾槽 = 25,
        Top = 26,
        俯视图 = 27,
        LeftView = 28,
        RightView = 29,
        FROM_WIDTH_DOWN = 30,
        FRONT_XZ = 31,
        TrackSide = 32,
        InLine = 33,
        Side = 34,
        向导边 = 35,
        主视图 = 36,
        OuterOpenSlot = 37,
        BackTopView = 38,
        FrontTopView = 39,
        DO_CRC = 40,
        BACK_XZ = 41,
        Back = 42,
        VirtualInvisible = 43,
        ThickNessSide = 44,
        Slot = 45,
        直槽侧面 = 46,
        OutLine = 47,
        Buttom = 48,
        无视图 = 49,
        侧面视图 = 50,
        槽侧厚度标注视图 = 51,
        HEART_SLOT = 52,
        Corner = 53,
        Select = 54,
        HandleSlot = 55,
        // -- end of netCore names --
    };

    /// <summary>
    /// 铰页孔类型
    /// </summary>
    public enum HingeTypeEnum
    {
        /// <summary>
        /// 0-普通铰页孔 2020增加1-铰页孔在该图形中是隐藏的，只用于说明这里没有孔但是确实是铰页的孔。在显示窗口时不显示   2-Step
        /// </summary>
        Normal = 0, //    2020 铰孔改变的地方
        /// <summary>
        /// Invisible holes are listed for hinges but are not drawn in the view window.
        /// </summary>
        Invisible, //    不可见
        Step,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Special = 4,
        SpecialImage = 5,
        衣柜铰链 = 6,
        大门铰链 = 7,
        未定义 = 8,
        内开 = 9,
        外开 = 10,
        欧式铰链 = 11,
        特殊铰链 = 12,
        InnerSpecialHinge = 13,
        None = 14,
        Face = 15,
        LongSlot = 16,
        FourMorTise = 17,
        TwoMorTise = 18,
        RibbonHingeHole = 19,
        StraightHingeHole = 20,
        RectHingeHole = 21,
        暗铰链 = 22,
        倍速和合页合一 = 23,
        铣型 = 24,
        里翘 = 25,
        InnerBallBearingHinge = 26,
        BLIND = 27,
        SLOT = 28,
        PLUM = 29,
        // -- end of netCore names --
    };

    public enum CornerDirection
    {
        /// <summary>
        /// Minor and major arcs are each listed clockwise then anticlockwise, so value / 2 chooses
        /// the arc size and value % 2 chooses the direction.
        /// </summary>
        MinorArcClockWise = 0,
        MinorArcAntiClockWise,
        MajorArcClockWise,
        MajorArcAntiClockWise,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        RightInside = 4,
        LeftOut = 5,
        Back = 6,
        LeftToDown = 7,
        ClockWise = 8,
        AntiClockWise = 9,
        LeftTop = 10,
        圆角 = 11,
        CornerR1 = 12,
        CornerR3 = 13,
        直角 = 14,
        LD_RU = 15,
        CornerR2 = 16,
        CornerR4 = 17,
        RD_LU = 18,
        // -- end of netCore names --
    };


    /// <summary>
    /// 把手属性
    /// </summary>
    public enum HandleVertexType
    {
        /// <summary>
        /// The degree notes beside the members are comments only; the values themselves run 0 to 9.
        /// </summary>
        ShowMap = 0, // 拼图的时候
        NormalMachineUp, // 一般孔 上面钻加工
        NormalMachineSide, // 一般孔，侧面加工
        NoSlotMachineUp, //-0度 
        NoSlotMachineSide, //-90度
        SideSlotMachineUp, //-180度
        SideSlotMachineSide, //-270度
        HorizontalOutSlot, //横向分离开的孔-270度
        HorizontalHalfSlot, //横向中间孔-270度
        HorizontalPassSlot, //横向穿透孔-270度
    };

    /// <summary>
    /// 把手小类型
    /// </summary>
    public enum HandleSubType
    {
        Normal = 0,
        WideSlot = 1,
        NarrowSlot = 2,
        SideSlot = 3,
        InnerHandle = 4,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Main = Normal,
        Wide = WideSlot,
        Narrow = NarrowSlot,
        Slot = 8,
        // -- end of netCore names --
    };


    public enum LockViewVertexType
    {
        /// <summary>
        /// Values 0 to 2 match SpacialSlotViewVertexType; Oblique adds 3.
        /// </summary>
        None = 0, //不显示
        Default = 1, //在封边视图,不是在加工视图
        Machining = 2, //区分孔的加工方向
        Oblique = 3 //倾斜孔,带中心线
    };
}
