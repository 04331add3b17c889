namespace netHole
{
    public enum ChangeableFactor       //是否动态改变加工工艺
    {
        None,
        BuckleLenL,     //按左边扣距计算
        BuckleLenR,     //按右边扣距计算
        BuckleLenLR,    //按左右边扣距计算
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Length = 4,
        BuckleAndSlotCenterRatio = 5,
        SlotLenAndBuckleRRatio = 6,
        SlotLenAndBuckleLRatio = 7,
        // -- end of netCore names --
        // -- names the netHoleOrderHelper callers use (aliases of the values above, or values of their own) --
        YAndZAndRadius = 8,
        // -- end of netHoleOrderHelper names --
    }
    public enum LockDirection       //锁头方向
    {
        XPlus,
        XMinus,
        YPlus,
        YMinus,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Down = 4,
        Up = 5,
        Right = 6,
        Left = 7,
        Clockwise = 8,
        UnClockwise = 9,
        InLeft = 10,
        InRight = 11,
        Near = 12,
        Far = 13,
        LeftToRightDown = 14,
        RightToLeft = 15,
        BackToFrontDown = 16,
        FrontToBackUp = 17,
        Circular = 18,
        NotCircular = 19,
        LeftTop = 20,
        BaseLeft = 21,
        BaseRight = 22,
        // -- end of netCore names --
        // -- names the netHoleOrderHelper callers use (aliases of the values above, or values of their own) --
        上 = Up,
        下 = Down,
        左 = Left,
        右 = Right,
        // -- end of netHoleOrderHelper names --
    }

    /// <summary>
    /// 孔槽排序算法类型
    /// </summary>
    public enum HoleSortAlgoTypeFlags
    {
        /// <summary>
        /// Default keeps the order each hole type defines for itself, which the note says machining
        /// correctness relies on.
        /// </summary>
        Default,                    //自身默认排序 （根据孔槽类型自身制定的排序保证加工正确性）
        FirstSideThenVertical,      //先侧孔再垂直孔
        ShortestPath,               //最短路径算法
    }

    public enum CreateObliqueSlotToolType //斜槽工具
    {
        SawBlade,
        VMillingCutter,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        SideSaw = SawBlade,
        VMillCutter = VMillingCutter,
        // -- end of netCore names --
    }

    #region 四面钻相位
    /// <summary>
    /// 四面钻切换角度规则类型
    /// </summary>
    public enum Hole35RotateRuleType
    {
        None,
        PawNearUp,//爪部朝正前 向上
        PawFarUp,//爪部朝后 向上
        PawNearDown,//爪部朝正前 向下
        PawFarDown,//爪部朝后  向下
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        Invalid = None,
        Front45 = 8,
        Front54 = 9,
        Left45 = 10,
        Left54 = 11,
        // -- end of netCore names --
    }
    /// <summary>
    /// 四面钻切换角度规则枚举评分类型（分值越大，优先级越高）
    /// </summary>
    public enum PanelRotateScoreType
    {
        None, //0
        PawFace,//1爪部面
        PawNear,//2爪部近面
        FarTool,//3远离刀具面
        Down,//4下表
        Normal,//5正常
        /// <summary>
        /// Highest score, 6: avoiding the lower spindle beats every other rule.
        /// </summary>
        DownSpindleAvoid,//6下钻轴规避
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        PreferedRotateNone = 8,
        Max = 9,
        ForceRotateNone = 10,
        ForceRotateTop = 11,
        All = 12,
        ALL = 13,
        DrillhullAndZPositive = 14,
        Y = 15,
        DrillholeAndYPositive = 16,
        BottomDrillhole = 17,
        RightXForward = 18,
        OutPutForceReverse = 19,
        YConnectPress = 20,
        YNotConnectPress = 21,
        OutPutForcePositive = 22,
        PawCenter = 23,
        Panel = 24,
        PanelBottom = 25,
        PawOpposite = 26,
        DownAll = 27,
        Slot = 28,
        Collapse = 29,
        ReverseDrill = 30,
        Face0 = 31,
        Face1 = 32,
        FaceRange = 33,
        ScoreFace6 = 34,
        ScoreFace4 = 35,
        Any = 36,
        ClawCrash = 37,
        GuaiRestrict = 38,
        RearCrash = 39,
        no35 = 40,
        OutPutPositiveBonus = 41,
        PanelBottomEx = 42,
        BelowNoReachLimit = 43,
        ScoreFace0 = 44,
        SideCrash = 45,
        NearTop = 46,
        // -- end of netCore names --
    }

    #endregion
}
