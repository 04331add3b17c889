/*
 * Enumerates the kinds of feature source with fixed values 0 to 7; strip and block each have a
 * matching mark value.
 */
using System.Xml.Serialization;
using netModel.netHole;
using netModel.netHole.EnumFlags;

namespace netModel.Attachment
{
    public enum FeatureSourceType
    {
        /// <summary>
        /// Zero, so a default-initialized field holds this value.
        /// </summary>
        UnKown = 0,                    // 未知
        AbsorptionStrip = 1,           // 吸装条
        AbsorptionBlock = 2,           // 吸装块
        Location = 3,                  // 定位孔
        InterRange = 4,                // 范围
        AbsorptionStripMark = 5,       // 吸装条标记
        AbsorptionBlockMark = 6,       // 吸装块标记
        AbsorptionBlockMarkSpecial = 7 // 特殊的吸装块标记
    }
}
