/*
 * Carries one milling path as an ordered list of polyline vertices, together with tool, speed,
 * pocket and corner settings and stored X/Y extents that callers set. MillingIsOutputShape uses
 * the vertices, the inherited Depth and the panel's outline vertices to decide whether an open
 * path cut through the full panel thickness reaches a panel side. ToString summarises the plane,
 * vertex count and start point for display.
 */
using System;

using System.Collections.Generic;

using System.Linq;


using netHoleModel;

using netModel.netG;

using netDxf.Entities;

using netDxf;

using Obledex.Phoenix.Localization;



namespace netHole

{
    /// <summary>

    /// 铣型

    /// </summary>

    [Serializable]

    public class CBaseMilling : BaseCamObject

    {

        /// <summary>
        /// Path vertices in order. ToString reports the first one as the start point, and
        /// MillingIsOutputShape reads their X/Y bounds.
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>

        /// 刀具编号

        /// </summary>

        public string ToolNumberFromFile = string.Empty;

        /// <summary>

        /// 刀具编号

        /// </summary>

        public string FinishCutToolNo = string.Empty;

        /// <summary>

        /// 清铁面使用的刀具直径

        /// </summary>

        public string ToolDiameterWhenClearAngle = string.Empty;

        /// <summary>

        /// （是否）有清铁面

        /// </summary>

        public bool HasClearAngle;

        /// <summary>

        /// 刀具相对于编程线的偏移量

        /// </summary>

        public ToolOffset ToolOffset = ToolOffset.Middle;

        /// <summary>

        /// 铣型速度

        /// </summary>

        public double FSpeed = -1;

        /// <summary>

        /// 口袋铣

        /// </summary>

        public int Pocket = -1;

        /// <summary>

        /// 是否绑定原始板件数据

        /// </summary>

        public bool BindParentCamObj;

        /// <summary>

        /// 明细标签排序号

        /// </summary>

        public int SortedId = 0;

        /// <summary>

        /// 铣型排序类型：

        /// 0 表示表示从Cad生成的铣型

        /// 1 表示表示从关键点生成的铣型

        /// 2 表示手动生成的直槽铣型

        /// 3 表示手动生成的任意铣型

        /// </summary>

        public int VertexesType;

        /// <summary>

        /// 封闭口袋铣打孔方式

        /// </summary>

        public int ClosedPocketNCMode;

        /// <summary>
        /// 封闭口袋铣时候，R尺寸（计算路径使用）
        /// </summary>

        public double PocketRadius;

        public int FromParamType;//来源 1为标签铣型数据 2为板件参数

        /// <summary>

        /// NC铣型参数

        /// </summary>

        public CPocketMillingParam MillingParam;



        public CSideRCornerParam SideRCornerParam;



        #region 数据信息



        /// <summary>

        /// X的最大值

        /// </summary>

        private double _xMax;

        /// <summary>

        /// 宽

        /// </summary>

        public double Width;

        /// <summary>

        /// X的最大值

        /// </summary>

        public override double XMax

        {

            get { return _xMax; }

            set { _xMax = value; }

        }

        /// <summary>

        /// X的最小值

        /// </summary>

        private double _xMin;

        /// <summary>

        /// X的最小值

        /// </summary>

        public override double XMin

        {

            get { return _xMin; }

            set { _xMin = value; }

        }

        /// <summary>

        /// Y的最大值

        /// </summary>

        private double _yMax;

        /// <summary>

        /// Y的最大值

        /// </summary>

        public override double YMax

        {

            get { return _yMax; }

            set { _yMax = value; }

        }

        /// <summary>

        /// Y的最小值

        /// </summary>

        private double _yMin;

        /// <summary>

        /// Y的最小值

        /// </summary>

        public override double YMin

        {

            get { return _yMin; }

            set { _yMin = value; }

        }



        /// <summary>

        /// 铣型

        /// </summary>

        public override CamObjectType ObjectType

        {

            get { return CamObjectType.Milling; }

        }



        #endregion



        /// <summary>
        /// (是否)外型铣
        /// </summary>
        public bool IsOutputShape;


        /// <summary>
        /// (是否)封闭的铣
        /// </summary>
        public bool IsClosed;

        /// <summary>
        /// (是否)为板件外轮廓铣
        /// </summary>
        public bool IsContour;

        /// <summary>
        /// Returns true only for a path with VertexesType 0 that is not closed, is cut at least as
        /// deep as the panel is thick, and whose bounding box comes within 0.1 of at least one side
        /// of the panel's vertex bounding box.
        /// </summary>
        public bool MillingIsOutputShape(CBasePanel panel)
        {
            if (VertexesType == 0)
            {
                // A closed path, or one shallower than the panel thickness, cannot count wherever
                // it lies; Depth equal to Thickness is enough.
                if (IsClosed == false && Depth >= panel.Thickness)
                {
                    // Max and Min throw InvalidOperationException on an empty sequence, so once
                    // the checks above pass, both this Vertexes list and panel.Vertexes need at
                    // least one vertex.
                    double milX = Vertexes.Max(v => v.Position.X);
                    double minX = Vertexes.Min(v => v.Position.X);
                    double milY = Vertexes.Max(v => v.Position.Y);
                    double minY = Vertexes.Min(v => v.Position.Y);

                    double panX = panel.Vertexes.Max(v => v.Position.X);
                    double panX2 = panel.Vertexes.Min(v => v.Position.X);
                    double panY = panel.Vertexes.Max(v => v.Position.Y);
                    double panY2 = panel.Vertexes.Min(v => v.Position.Y);

                    // Counts the panel sides the path reaches within a 0.1 tolerance. Example:
                    // panel X 0..600 and Y 0..400, path X 0.05..200 and Y 100..300. Only minX 0.05
                    // < 0.1 holds, so n is 1 and the result is true; a path at X 50..200 gives n
                    // 0.
                    int n = 0;
                    if (minX < panX2 + 0.1) n++;
                    if (milX > panX - 0.1) n++;
                    if (minY < panY2 + 0.1) n++;
                    if (milY > panY - 0.1) n++;
                    if (n >= 1)
                        return true;
                }
            }
            // Every other case returns false, including any VertexesType other than 0.
            return false;
        }

        /// <summary>
        /// The label text is fixed, not localized. The start point is left empty when Vertexes has
        /// no entries, so this never indexes an empty list.
        /// </summary>
        public override string ToString()
        {
            return "铣型 操作面：" + this.OperatePlane.ToString()+" Count:"+Vertexes.Count+"起点:"+(Vertexes.Count > 0 ? Vertexes[0].Position.ToString() : string.Empty);

        }
    }

}
