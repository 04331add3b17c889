using System;

namespace netMap
{
    /// <summary>
    /// 标注的种类: 线性 (从板的基准边量起), 角 (从近的板角量起), 半径 (从板中线量起)
    /// </summary>
    public enum eMarkType
    {
        Linear,
        Angle,
        Radius
    }

    /// <summary>
    /// 门板的面: A 正面, B 背面, C 侧面一, D 侧面二
    /// </summary>
    public enum eOperatingPlane
    {
        A,
        B,
        C,
        D
    }

    /// <summary>
    /// 板角: 左下, 左上, 右上, 右下
    /// </summary>
    public enum eCornersType
    {
        LB,
        LT,
        RT,
        RB
    }

    /// <summary>
    /// 双斜孔/斜槽的排列: RA 沿 X, RB 沿 Y
    /// </summary>
    public enum eObliqueHoleAlignment
    {
        RA,
        RB
    }

    /// <summary>
    /// 槽角的特修方式
    /// </summary>
    public enum eDogEarType
    {
        无特修_默认,
        狗耳,
        圆角
    }

    /// <summary>
    /// 中间门洞的位置
    /// </summary>
    public enum MidDoorHoleType
    {
        中间位置_底下,
        中间位置_顶上,
        左上_右下,
        右上_左下
    }

    /// <summary>
    /// 门拉手所在的位置
    /// </summary>
    public enum DoorHandleExistChType
    {
        左中,
        左右,
        右中,
        右左
    }

    /// <summary>
    /// 尺寸标注的标准
    /// </summary>
    public enum eMarkInfoType
    {
        成品尺寸标注,
        开料尺寸标注
    }

    /// <summary>
    /// 定角设置
    /// </summary>
    public class CFixedCorner
    {
        /// <summary>
        /// 标注分面的方式: ProximityPanel 按孔离板中心的远近选标注的一侧, FixedCorner 按孔所在的面, 标注侧由孔自己定
        /// </summary>
        public enum ObliqueEdgeSetupType
        {
            ProximityPanel,
            FixedCorner
        }
    }

    /// <summary>
    /// 实木门槽的常量 (mm)
    /// </summary>
    public static class CConstFefinedData
    {
        /// <summary>猫眼槽的线宽</summary>
        public const double BigSlotLineWidth = 6;

        /// <summary>翻面加工时猫眼槽的线宽</summary>
        public const double BigSlotLineWidthOverturn = 8;

        /// <summary>翻面加工时标注的猫眼槽的最小深度</summary>
        public const double BigSlotOverturnDepth = 10;

        /// <summary>内开 TRT23 / TRT25 猫眼槽的宽 (标志孔)</summary>
        public const double BigSlot_Internal_TRT23 = 23;

        public const double BigSlot_Internal_TRT25 = 25;

        /// <summary>翻面加工时斜槽的线宽</summary>
        public const double SlotLineWidthInternalOverturn = 8;
    }
}
