using System;
using netToolLib;
using System.Collections.Generic;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 自定义图形 (custom diagram) parameters; ParamObj of BaseCustomDiagram.
    /// CHoleVar holds the current default instance.
    /// </summary>
    [Serializable]
    public class CCustomDiagramParam
    {
        /// <summary>加工面</summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>方向 (the side the feature is set out from)</summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.None;
        /// <summary>箭头方向</summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.None;
        /// <summary>是否加工; false leaves the feature unprocessed</summary>
        public bool IsProcess { get; set; } = true;
        /// <summary>坐标方式: 0 absolute, otherwise each point is relative to the previous one</summary>
        public int CoordinateMethod { get; set; }
        /// <summary>图形顶点</summary>
        public System.Collections.ObjectModel.ObservableCollection<CustomPosition> CustomerPosCoors { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomPosition>();
        /// <summary>矩形铣</summary>
        public List<CustomRectangle> CustomerRectangles { get; set; } = new List<CustomRectangle>();
        /// <summary>圆孔</summary>
        public List<CustomHole> CustomerHoles { get; set; } = new List<CustomHole>();
        public double Depth { get; set; }
        public string ToolNo { get; set; } = "";
        public string ToolNoClearEdge { get; set; } = "";
        public string MachineId { get; set; }
        public string MachineIdClearEdge { get; set; }
        public string ParentMachineId { get; set; }
        /// <summary>加工方式: 0 along the line (closed outlines inside), 1, 2, 3 the other ways</summary>
        public int MachiningMethod { get; set; }
        /// <summary>加工方向 1:顺时针 2:逆时针</summary>
        public int MachiningDirection { get; set; }
        public bool IsReverse { get; set; }
        public bool NeedClearEdge { get; set; }
        /// <summary>清边方向, 2 逆时针</summary>
        public int ClearEdgeDirection { get; set; }
        public double ClearEdgeSpeed { get; set; }
        public double ClearEdgeThickness { get; set; }
        public bool NeedBrokenSide { get; set; }
        public double BrokenSkinSpeed { get; set; }
        public double BrokenSkinThickness { get; set; }
    }
}
