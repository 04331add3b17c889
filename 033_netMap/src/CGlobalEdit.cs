using System.Collections.Generic;

namespace netMap
{
    /// <summary>
    /// 牌位上的板件: the features placed on one plate slot
    /// </summary>
    public class Shopplatepart
    {
        public List<CFeature> Features { get; } = new List<CFeature>();
    }

    /// <summary>
    /// 全局编辑状态
    /// </summary>
    public static class CGlobalEdit
    {
        /// <summary>
        /// 主牌位
        /// </summary>
        public static Shopplatepart MainShopPlate { get; set; } = new Shopplatepart();
    }
}
