/*
 * Packed without padding, so the fields map byte-for-byte onto one tool record of the DSP system's
 * binary tool library during marshalling.
 */
using System.Runtime.InteropServices;

namespace Obledex.Wood.EngTool
{
    /// <summary>
    /// 进迪DSP系统的刀具描述
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    struct JD_TOOL
    {
        /// <summary>
        /// Marshalled as a fixed 60-character buffer; longer names get cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string szToolName;
        private uint nToolType;
        private uint nUK1;
        private float nToolDiameter;//刀具直径
        private float nToolWear;//刀具耗损
        private float nToolHeight;//刀具高度
        private float nAngle;//刀头开角/待开角
    }
}
