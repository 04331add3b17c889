using System;
using System.Xml.Serialization;
using netModel.netG;

namespace netModel.Enum
{
    // 轨道加工的加工类型
    public enum MillingMachingType
    {
        /// <summary>
        /// None is 0 and Slow is 1; the rest follow as 2 to 5.
        /// </summary>
        None = 0,
        Slow = 1, // 正常的缓降
        ToolFromOutPanel, // 正常的刀从板外进刀
        ToolFromOutPanelLen, // 足够长的刀从板外进刀
        SideHole, // 打侧孔进刀
        TwoOutSide,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        BrokenSkin1PIH = 8,
        BrokenSkin1PCX = 9,
        BrokenSkinEndMilling = 10,
        BrokenSkin2PIH = 11,
        // -- end of netCore names --
    };

    /// <summary>
    /// Each member names the two axes of a plane; XOY is 0.
    /// </summary>
    public enum PlaneXYZEnum
    {
        XOY,
        XOZ,
        YOZ
    }
}
