/*
 * Declares the UI's enumerations: two display descriptions through a type converter, and two
 * declare alias members that share a value with another member.
 */
using System.ComponentModel;

namespace UISource
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum FillUnfill
    {
        [Description("${LS:UI.FillCut, 阳切}")]
        Fill = 0,
        [Description("${LS:UI.UnFillCut, 阴切}")]
        Unfill = 1,
    }

    public enum FitMethod
    {
        Smooth = 0,
        Linear = 1,
        /// <summary>The curve fit (the dialog's name for Smooth).</summary>
        Curve = Smooth,
    }

    public enum KeyBoardType
    {
        /// <summary>
        /// Numbering starts at 1, so default(KeyBoardType), which is 0, matches no named member.
        /// </summary>
        NUM = 1,
        ABC = 2,
        SYMBOL = 3,
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum LeadLineType
    {
        /// <summary>
        /// As 0, this is also the default value of an unset field.
        /// </summary>
        [Description("${LS:UI.None, 无}")]
        None = 0,
        [Description("${LS:UI.StraightLine, 直线}")]
        StraightLine = 1,
        [Description("${LS:UI.Arc, 圆弧}")]
        Arc = 2,
        [Description("${LS:UI.Hook, 勾形}")]
        Hook = 3,
    }

    [Description("Key")]
    public enum SFKeys
    {
        None = 0,
        /// <summary>
        /// The values do not follow key order (SF1 is 30, SF2 is 18), so compare members rather
        /// than relying on numeric order.
        /// </summary>
        SF1 = 30,
        SF2 = 18,
        SF3 = 35,
        SF4 = 23,
        SF5 = 37,
        SF6 = 38,
    }

    public enum ToolState
    {
        Unworn = 0,
        Wear = 1,
        /// <summary>Not worn (the tool model's name for Unworn).</summary>
        Normal = Unworn,
    }
}
