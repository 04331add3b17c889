using System;
using netDxf;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// Parameters for rounding a side corner with a milling tool.
    /// </summary>
    [Serializable]
    public class CSideRCornerParam
    {
        /// <summary>
        /// Datum face for depth. The default is the bottom face.
        /// </summary>
        public OperatePlaneFlags ZDirDatumFace { get; set; } = OperatePlaneFlags.Down;

        /// <summary>
        /// 方向面
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNo = string.Empty;

        /// <summary>
        /// 铣刀半径
        /// </summary>
        public double Radius;

        /// <summary>
        /// 铣刀深度
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// 铣刀位置
        /// </summary>
        public Vector3 Position = Vector3.NaN;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 铣刀顺时针/逆时针
        /// </summary>
        public int MillingDirction;

        /// <summary>
        /// 加工样式
        /// </summary>
        public int CornerStyle { get; set; }
    }
}

namespace netHoleModel
{
    /// <summary>Codes of CSideRCornerParam.CornerStyle (an int): 0 a rounded (convex) corner, 1 a concave one.</summary>
    public static class SideRCornerParamCornerStyle
    {
        public const int Convex = 0;
        public const int Concave = 1;
    }
}
