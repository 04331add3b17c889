namespace netModel.Attachment
{
    /// <summary>
    /// 色带上的 分割槽 块
    /// </summary>
   public class AdsorptionBlock
    {
        /// <summary>
        /// 色带长度
        /// </summary>
        public double Length;
        /// <summary>
        /// 色带宽度
        /// </summary>
        public double Width;
        /// <summary>
        /// 色带 距 板件起算点的坐标X
        /// </summary>
        public double CoorX;

        /// <summary>
        /// 色带 距 板件起算点的坐标 Y
        /// </summary>
        public double CoorY;
    }
}
