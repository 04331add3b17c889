namespace netHole
{
    /// <summary>
    /// Names for the codes of CBaseMilling.VertexesType (an int): 0 from the CAD drawing, 1 from key points,
    /// 2 a manual straight slot, 3 a manual free milling.
    /// </summary>
    public static class VertexesTypeFlags
    {
        /// <summary>No special origin: the outline as drawn in the CAD file (code 0).</summary>
        public const int None = 0;

        /// <summary>
        /// The outline on the panel's face (正面) as drawn in the CAD file. The open through-millings that the
        /// outline split marks IsOutputShape keep this code, so it is code 0 as well.
        /// </summary>
        public const int 正面 = 0;

        public const int KeyPoints = 1;
        public const int ManualSlot = 2;
        public const int ManualMilling = 3;
    }
}
