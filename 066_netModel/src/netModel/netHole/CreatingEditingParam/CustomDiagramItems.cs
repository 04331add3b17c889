using System;
using System.Collections.Generic;
using netDxf;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 自定义图形的一个顶点: X/Y (absolute or relative to the previous point, see
    /// CCustomDiagramParam.CoordinateMethod) and the fillet radius R at the point.
    /// </summary>
    [Serializable]
    public class CustomPosition
    {
        /// <summary>The point's number as the custom-diagram XML stores it (attribute ID).</summary>
        public string ID { get; set; }
        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>圆角半径; 0 is a sharp corner.</summary>
        public double R { get; set; }

        /// <summary>The point as a vector (reads and writes X and Y).</summary>
        public Vector2 Position
        {
            get { return new Vector2(X, Y); }
            set { X = value.X; Y = value.Y; }
        }
    }

    /// <summary>自定义图形里的矩形铣: centre, size, depth and its tools.</summary>
    [Serializable]
    public class CustomRectangle
    {
        /// <summary>The rectangle's number as the custom-diagram XML stores it (attribute ID).</summary>
        public string ID { get; set; }
        public double CenterPointX { get; set; }
        public double CenterPointY { get; set; }
        public double XLength { get; set; }
        public double YLength { get; set; }
        public double Depth { get; set; }
        public string ToolNo { get; set; } = "";

        /// <summary>清角刀</summary>
        public string ClearAngleToolNo { get; set; } = "";

        /// <summary>清边刀; the clear-edge pass is made only when there is one.</summary>
        public List<string> ToolNumsClearEdge { get; set; } = new List<string>();

        public string MachineId { get; set; }
        public string MachineIdClearEdge { get; set; }

        /// <summary>The rectangle's outline as last built.</summary>
        public List<Vector2> Points { get; set; } = new List<Vector2>();
    }

    /// <summary>自定义图形里的圆孔.</summary>
    [Serializable]
    public class CustomHole
    {
        /// <summary>The hole's number as the custom-diagram XML stores it (attribute ID).</summary>
        public string ID { get; set; }
        public double CenterPointX { get; set; }
        public double CenterPointY { get; set; }
        public double Diameter { get; set; }
        public double Depth { get; set; }
        public string ToolNo { get; set; } = "";
        public string MachineId { get; set; }
    }
}
