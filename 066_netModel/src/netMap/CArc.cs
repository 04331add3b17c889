/*
 * Describes a circular arc by centre, radius, and start and end angles in degrees, and exposes it
 * through IGeometry. It offers two bounding boxes. The interface Extent returns the box of the
 * full circle. GetExtent returns the tighter box of the swept part, found from the end points plus
 * any quarter points (0°, 90°, 180°, 270°) the arc passes. Both build a new CRectangle on each
 * read.
 */
using System;
using netMapModel;
using netDxf;
using System.Collections.Generic;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
    public class CArc : IGeometry
	{
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// Type reads LayerIndex and ID reads GenID; the point members are worked out by GeoPoints
        /// from this arc.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

		/// <summary>
		/// NaN until set, which makes every derived corner NaN.
		/// </summary>
		public Vector3 Center = Vector3.NaN;
		public double Radius { get; set; }
		public double StartAngle { get; set; }
		public double EndAngle { get; set; }
		public double Thickness { get; set; }
		public Vector3 Normal { get; set; }
        /// <summary>
        /// Stored as given; nothing here derives it from StartAngle and EndAngle or checks it
        /// against them.
        /// </summary>
        public double SweepAngle { get; set; }

        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;

        public string ParentGuIdCode { get; set; } = null;

        public bool IsCanNotChangeMode { get; set; } = false;

        //消息来源: 0默认读取  1数控机床  2鼠标绘图  3文本绘图 4范围线绘图 5 手动输入坐标绘图
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// 是否需要更新偏置
        /// </summary>
        public bool NeedBias { get; set; } = true;
        /// <summary>
        /// 是自定义斜边,用于里拐角延长
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }

        public bool BindParentCamObj { get; set; } = false;
        public int SortedId { get; set; }

        CRectangle IGeometry.Extent
        {
            get
            {
                // Uses the whole circle, so centre (0,0) and radius 2 give the box (-2,-2) to
                // (2,2) whatever the angles are.
                CRectangle extent = null;
                if (extent == null)
                {
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    extent.LowLeft.X = Center.X - Radius;
                    extent.LowLeft.Y = Center.Y - Radius;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = Center.X - Radius;
                    extent.UpLeft.Y = Center.Y + Radius;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = Center.X + Radius;
                    extent.UpRight.Y = Center.Y + Radius;
                    extent.LowRight = new Vector3(0);
                    extent.LowRight.X = Center.X + Radius;
                    extent.LowRight.Y = Center.Y - Radius;
                }
                return extent;
            }
        }
        public CRectangle GetExtent
        {
            get
            {
                CRectangle extent = null;
                if (extent == null)
                {
                    extent = new CRectangle();                  
                    // Angles are in degrees and are turned into radians for Cos and Sin; these are
                    // the arc's two end points.
                    Vector2 StartPoint = new Vector2(Radius * Math.Cos(StartAngle * Math.PI / 180) + Center.X, Radius * Math.Sin(StartAngle * Math.PI / 180) + Center.Y);
                    Vector2 EndPoint = new Vector2(Radius * Math.Cos(EndAngle * Math.PI / 180) + Center.X, Radius * Math.Sin(EndAngle * Math.PI / 180) + Center.Y);

                    // Slots are ordered max X, max Y, min X, min Y, so slot i matches the quarter
                    // point at 90·i degrees: 0° is the rightmost point of the circle, 90° the top,
                    // 180° the leftmost and 270° the bottom.
                    List<double> extentXY = new List<double>() { Math.Max(StartPoint.X, EndPoint.X), Math.Max(StartPoint.Y, EndPoint.Y), Math.Min(StartPoint.X, EndPoint.X), Math.Min(StartPoint.Y, EndPoint.Y) };
                    List<double> extentXYByCircle = new List<double>() { Center.X + Radius, Center.Y + Radius, Center.X - Radius, Center.Y - Radius };

                    // When the arc crosses 0° (EndAngle below StartAngle), 360 is added so the
                    // sweep runs upward, and the ±360 checks below catch quarter points on the
                    // other side of the wrap. Example: start 300 and end 60 give 420, and 0° is
                    // caught as 360, so max X becomes Center.X + Radius.
                    double endAngle = EndAngle < StartAngle ? EndAngle + 360 : EndAngle;
                    for (int i = 0; i < 4; i++)
                    {
                        double tempAngle = 90 * i;
                        // Example: centre (0,0), radius 1, start 30, end 120. The end points give
                        // X in [-0.5, 0.866] and Y in [0.5, 0.866]. 90° lies in the sweep, so max
                        // Y becomes 1 and the box runs from (-0.5, 0.5) to (0.866, 1).
                        if ((StartAngle <= tempAngle && tempAngle <= endAngle) ||
                            (StartAngle <= (tempAngle - 360) && (tempAngle - 360) <= endAngle) ||
                            (StartAngle <= (tempAngle + 360) && (tempAngle + 360) <= endAngle))
                            extentXY[i] = extentXYByCircle[i];
                    }
                    // Every corner gets Z 0 regardless of Center.Z.
                    extent.UpRight = new Vector3(extentXY[0], extentXY[1], 0);                 
                    extent.UpLeft = new Vector3(extentXY[2], extentXY[1], 0);
                    extent.LowLeft = new Vector3(extentXY[2], extentXY[3], 0);        
                    extent.LowRight = new Vector3(extentXY[0], extentXY[3], 0);

                }
                return extent;
            }
        }
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtArc;
            }
        }

        public int HandleCount
        {
            get
            {
                // A fixed four handles for every arc, whatever its sweep.
                return 4;
            }
        }
    }
}
