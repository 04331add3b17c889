using netMap;

namespace netHole
{
    /// <summary>
    /// 双斜孔: 两个孔, 第二个在 DoubleObliqueHolePlace; XDistance/YDistance 为两孔在 X/Y 向的跨距
    /// </summary>
    public class CBaseDoubleObliqueHole : CBaseObliqueHole
    {
        public eObliqueHoleAlignment ObliqueAlignment { get; set; }

        public double XDistance { get; set; }

        public double YDistance { get; set; }
    }

    /// <summary>
    /// 单斜孔
    /// </summary>
    public class CBaseSingleObliqueHole : CBaseObliqueHole
    {
    }

    /// <summary>
    /// 双斜槽: 第二条槽在 DoubleObliqueSlotPlace
    /// </summary>
    public class CBaseDoubleObliqueSlot : CBaseObliqueSlot
    {
        public eObliqueHoleAlignment ObliqueAlignment { get; set; }

        /// <summary>1 照原样, -1 以板宽处为转心</summary>
        public int Tech { get; set; } = 1;

        public netDxf.Vector2 DoubleObliqueSlotPlace { get; set; } = netDxf.Vector2.Zero;
    }

    /// <summary>
    /// 单斜槽: 从板角 CornersType 量起 XDistance, YDistance
    /// </summary>
    public class CBaseSingleObliqueSlot : CBaseObliqueSlot
    {
        public eCornersType CornersType { get; set; }

        public double XDistance { get; set; }

        public double YDistance { get; set; }
    }
}
