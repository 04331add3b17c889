/*
 * Defines four enums: process type, line type, transparency and line weight. Each names
 * EnumDescriptionTypeConverter as its type converter, and every member carries a Description
 * string, either a ${LS:key, text} form pairing a key with Chinese text or a plain literal such as
 * "0.25mm". In Transparency and Lineweight the numeric value is a list position, not the quantity
 * its description shows.
 */
using System.ComponentModel;
using Obledex.Phoenix.Localization;

namespace MatrixControl.SolidWood
{    
    /// <summary>
    /// 工艺
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))] 
    public enum TechnicType
    {
        /// <summary>
        /// Values are implicit, Cut being 0 and Slot 3; each ${LS:...} key ends in Layer although
        /// the member name does not.
        /// </summary>
        [Description("${LS:SolidWood.CutLayer, 开料}")]
        Cut,

        [Description("${LS:SolidWood.DrillLayer, 钻孔}")]
        Drill,

        [Description("${LS:SolidWood.SinkSlotLayer, 铣型}")]
        SinkSlot,

        [Description("${LS:SolidWood.SlotLayer, 切割}")]
        Slot
    }
    /// <summary>
    /// 线型
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))] 
    public enum Linetype
    {
        /// <summary>
        /// Implicit values run from Continuous at 0 to Custom at 5, so reordering members changes
        /// any stored number.
        /// </summary>
        [Description("${LS:SolidWood.LinetypeContinuous, 实线}")]
        Continuous,
        [Description("${LS:SolidWood.LinetypeDashed, 虚线}")]
        Dashed,
        [Description("${LS:SolidWood.LinetypeDot, 点}")]
        Dot,
        [Description("${LS:SolidWood.LinetypeDashDot, 点划线}")]
        Dashdot,
        [Description("${LS:SolidWood.LinetypeDashDotDot, 双点划线}")]
        DashDotDot,
        [Description("${LS:SolidWood.LinetypeCustom, 自定义}")]
        Custom
    }

    /// <summary>
    /// 透明度
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum Transparency
    {
        /// <summary>
        /// The member for -1 is written Transparency_1 because an identifier cannot hold a minus
        /// sign; its value is 0 and each later member adds one, so Transparency50 is 6.
        /// </summary>
        [Description("-1")]
        Transparency_1,

        [Description("0")]
        Transparency0,

        [Description("10")]
        Transparency10,

        [Description("20")]
        Transparency20,

        [Description("30")]
        Transparency30,

        [Description("40")]
        Transparency40,

        [Description("50")]
        Transparency50,

        [Description("60")]
        Transparency60,

        [Description("70")]
        Transparency70,

        [Description("80")]
        Transparency80,

        [Description("90")]
        Transparency90,

        [Description("100")]
        Transparency100
    }

    /// <summary>
    /// CAD的线宽字典
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum Lineweight
    {
        [Description("ByBlock")]
        ByBlock = 0,

        [Description("ByLayer")]
        ByLayer = 1,

        [Description("${LS:SolidWood.Default, 默认}")]
        Default = 2,

        /// <summary>
        /// Widths start at 3 because ByBlock, ByLayer and Default take 0 to 2; digits in a name are
        /// hundredths of a millimetre, so W25, value 10, shows 0.25mm.
        /// </summary>
        [Description("0.00mm")]
        W0 = 3,

        [Description("0.05mm")]
        W5 = 4,

        [Description("0.09mm")]
        W9 = 5,

        [Description("0.13mm")]
        W13 = 6,

        [Description("0.15mm")]
        W15 = 7,

        [Description("0.18mm")]
        W18 = 8,

        [Description("0.20mm")]
        W20 = 9,

        [Description("0.25mm")]
        W25 = 10,

        [Description("0.30mm")]
        W30 = 11,

        [Description("0.35mm")]
        W35 = 12,

        [Description("0.40mm")]
        W40 = 13,

        [Description("0.50mm")]
        W50 = 14,

        [Description("0.53mm")]
        W53 = 15,

        [Description("0.60mm")]
        W60 = 16,

        [Description("0.70mm")]
        W70 = 17,

        [Description("0.80mm")]
        W80 = 18,

        [Description("0.90mm")]
        W90 = 19,

        [Description("1.00mm")]
        W100 = 20,

        [Description("1.06mm")]
        W106 = 21,

        [Description("1.20mm")]
        W120 = 22,

        [Description("1.40mm")]
        W140 = 23,

        [Description("1.58mm")]
        W158 = 24,

        [Description("2.00mm")]
        W200 = 25,

        /// <summary>
        /// W211 is the widest entry and holds the largest value, 26.
        /// </summary>
        [Description("2.11mm")]
        W211 = 26
    }
}
