namespace netHole
{
    /// <summary>
    /// 双斜孔的第二个孔相对于孔位的偏移 (netMap 的斜孔标注读它们)
    /// </summary>
    public partial class CBaseObliqueHole
    {
        /// <summary>
        /// 第二个孔相对于孔位的偏移 (单斜孔为零)
        /// </summary>
        public netDxf.Vector2 DoubleObliqueHolePlace { get; set; } = netDxf.Vector2.Zero;

        /// <summary>
        /// 偏移的方向: 1 照原样, -1 反向
        /// </summary>
        public int Tech { get; set; } = 1;
    }
}
