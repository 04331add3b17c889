namespace netHole
{
    public enum ChangeableFactor       //是否动态改变加工工艺
    {
        None,
        BuckleLenL,     //按左边扣距计算
        BuckleLenR,     //按右边扣距计算
        BuckleLenLR,    //按左右边扣距计算
    }
    public enum LockDirection       //锁头方向
    {
        XPlus,
        XMinus,
        YPlus,
        YMinus,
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
        VMillingCutter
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
    }

    #endregion
}
