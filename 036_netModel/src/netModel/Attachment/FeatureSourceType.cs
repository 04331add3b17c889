using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using netModel.Enum;
using netToolLib;

namespace netModel.Attachment
{
    /// <summary>
    /// UnKown is 0, the default. The later members tag absorption-strip and absorption-block
    /// features and their marks.
    /// </summary>
    public enum  FeatureSourceType
    {
        UnKown,
        /// <summary>
        /// 用于 吸附条
        /// </summary>
        AbsorptionStrip,
        /// <summary>
        /// 用于 吸附槽块 底 基本
        /// </summary>
        AbsorptionBlock,
        /// <summary>
        ///  最终精排位置
        /// </summary>
        Location,
        /// <summary>
        /// 进出刀 区域
        /// </summary>
        InterRange,
        /// <summary>
        ///  标记
        ///  11-04深度键显示符号
        /// </summary>
        AbsorptionStripMark,
        /// <summary>
        ///  标记
        /// 
        /// </summary>
        AbsorptionBlockMark,

        /// <summary>
        /// 特制刀贴边槽 用
        /// </summary>
        AbsorptionBlockMarkSpecial,
    }
}
