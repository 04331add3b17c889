using System.Collections.Generic;

namespace netModel.Attachment
{
    /// <summary>
    /// 按照Y方向 均匀设置 的一条色带
    /// </summary>
   public class AdsorptionStrip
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
        /// 色带 距 板件起算点的坐标（此坐标点代表 左下角点  在板件坐标系下 的坐标）
        /// </summary>
        public double CoorX;

        /// <summary>
        /// 分割槽 块
        /// </summary>
        public List<AdsorptionBlock> Blocks;


    }
}
