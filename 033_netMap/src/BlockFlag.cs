/*
 * Lists the roles a figure inside a block can take. Values 0 to 4 carry described meanings, and
 * the IDnnn members tie bare numbers to names.
 */
using netDxf;

namespace netMap
{
    /// <summary>
    /// 图块中图形的用途
    /// </summary>
    public enum BlockFlag
    {
        /// <summary>
        /// 未知
        /// </summary>
        None = 0,

        /// <summary>
        /// 高度尺寸
        /// </summary>
        H = 1,

        /// <summary>
        /// 变高标记
        /// </summary>
        Variable = 2,

        /// <summary>
        /// 圆柱度尺寸
        /// </summary>
        K = 3,

        /// <summary>
        /// 轮廓
        /// </summary>
        Contour = 4,

        /// <summary>
        /// Each member from here has the value written in its name. The run skips numbers such as
        /// 108, so casting such an int gives a BlockFlag with no name instead of an error.
        /// </summary>
        ID100 = 100,

        ID101 = 101,

        ID102 = 102,

        ID103 = 103,

        ID104 = 104,

        ID105 = 105,

        ID106 = 106,

        ID107 = 107,

        ID109 = 109,

        ID112 = 112,

        ID113 = 113,

        ID119 = 119,

        ID121 = 121,

        ID123 = 123,

        ID124 = 124,

        ID127 = 127,

        ID128 = 128,

        ID131 = 131,

        ID133 = 133,

        ID139 = 139,

        ID140 = 140,

        ID141 = 141,

        ID149 = 149,

        ID151 = 151,

        ID152 = 152,

        ID181 = 181,

        ID182 = 182,

        ID188 = 188
    }
}
