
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
        SlotSideProlongShow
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
        Step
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
        MajorArcAntiClockWise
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
        InnerHandle = 4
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
