/*
 * Holds the settings for one pocket milling as a serializable bag of fields. These cover position,
 * size, depth and corner radii, face and direction, tool and speed choices, an optional inner
 * groove at the bottom, and automatic line routing settings. Nothing here combines these values;
 * the only computed member is IsSide.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netModel;
using netModel.Enum;
using netModel.Param;
using netToolLib;

namespace netHoleModel
{
    /// <summary>
    /// 口袋铣孔参数
    /// </summary>
    [Serializable]
    public class CPocketMillingParam
    {
        public double XCoor;

        public double YCoor;

        public double Length;

        public double Width;

        public double Depth;

        public double Radius;

        public double Angle;

        /// <summary>
        /// True for any face other than Up or Down, judged from CurFace.
        /// </summary>
        public bool IsSide => this.CurFace != OperatePlaneFlags.Up && this.CurFace != OperatePlaneFlags.Down;

        #region 板件厚度补偿

        public double ZCoor = 9;

        #endregion

        /// <summary>
        /// Defaults to the upper face, so IsSide starts false.
        /// </summary>
        public OperatePlaneFlags CurFace = OperatePlaneFlags.Up;

        /// <summary>
        /// Defaults to Back, while ArrowFace defaults to Right.
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        public double SideOffset = 100;

        [Obsolete]
        public List<Vector3> VectorForRCorner = new List<Vector3>();

        public int PocketMillingType;

        public bool IsDistanceMiddle;

        public bool IsSinglySet;

        /// <summary>
        /// Four separate radii kept beside Radius; this class does not choose between them.
        /// </summary>
        public double Radius1;

        public double Radius2;

        public double Radius3;

        public double Radius4;

        /// <summary>
        /// 顺铣（1）逆铣（0）.
        /// </summary>
        public int ForwardOrBackwardMilling;

        /// <summary>
        /// 加工速度.
        /// </summary>
        public double ProcessingSpeed;

        /// <summary>
        /// 下刀速度.
        /// </summary>
        public double DownSpeed;

        #region 加工设置

        public string MachineId { get; set; }

        /// <summary>
        /// 是否加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 加工刀具号
        /// </summary>
        public string SetToolNum = string.Empty;

        /// <summary>
        /// 修边整形刀具号
        /// </summary>
        public string ToolNoClearEdge = string.Empty;

        /// <summary>
        /// 加工速度
        /// </summary>
        public double MachiningSpeed { get; set; } = 500;
        #endregion

        #region  口袋铣孔底部清粉槽

        /// <summary>
        /// 是否加工
        /// </summary>
        public bool IsInnerCraftEnable { get; set; }
        /// <summary>
        /// 加工刀具号
        /// </summary>
        public string InnerCraftToolNo { get; set; } = string.Empty;
        /// <summary>
        /// 加工深度
        /// </summary>
        public double InnerDepth { get; set; }
        /// <summary>
        /// 槽的高度
        /// </summary>
        public double InnerHeight { get; set; }
        #endregion

        /// <summary>   
        /// 自动走线参数
        /// </summary>   
        public ParamAutoLineForMilling AutoLine { get; set; } = new ParamAutoLineForMilling();

    }
}
