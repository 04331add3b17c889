/*
 * Holds one cutter-compensation path for a feature: its points, the side it lies on, the cutter
 * radius and the compensation type, plus how it is drawn (colour and dash style). Geo offers the
 * same points as a netDxf Polyline, either reading the point list or replacing it.
 */
using NceCrcHelper;
using netDxf;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace netMap
{
    public class CCutterCompensationLine
    {
        public int FeatureID { get; set; }
        public string GuIdCode { get; set; }
        /// <summary>
        /// Starts as an empty list; the Points setter stores whatever list it is given, including
        /// null.
        /// </summary>
        private List<Vector3> points = new List<Vector3>();
        public List<Vector3> Points 
        {
            get
            {
                return this.points;
            }
            set
            {
                this.points = value;
            }
        }
        //曲线左右
        public bool IsLeft { get; set; }
        /// <summary>
        /// Defaults to 10 until set.
        /// </summary>
        private double cutterRadius = 10;
        public double CutterRadius
        {
            get { return this.cutterRadius; }
            set { this.cutterRadius = value; }
        }
        //刀补类型
        private NceCrcApi.crc_t crcType;
        public NceCrcApi.crc_t CrcType
        {
            get { return this.crcType; }
            set { this.crcType = value; }
        }
        private Color lineColor = Color.OrangeRed;
        public Color LineColor
        {
            get { return this.lineColor; }
            set { this.lineColor = value; }
        }

        public DashStyle DashStyle { get; set; }

        public CCutterCompensationLine()
        {

        }

        /// <summary>A line drawn in the given colour.</summary>
        public CCutterCompensationLine(Color color)
        {
            this.lineColor = color;
        }

        /// <summary>The path as a DXF polyline (the older callers' name for Points).</summary>
        public netDxf.Entities.Polyline Geo
        {
            // Each read builds a new Polyline from the current points.
            get { return new netDxf.Entities.Polyline(this.points); }
            // A null polyline leaves an empty list; otherwise the list is rebuilt from each
            // vertex's Position, in vertex order.
            set { this.points = value == null ? new List<Vector3>() : value.Vertexes.ConvertAll(v => v.Position); }
        }
    }

}
