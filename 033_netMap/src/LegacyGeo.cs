using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 旧版要素层 (the older join-line path's layer names). In this map a geometry's kind is the layer it lies on
    /// (IGeometry.Type reads LayerIndex), so each name is a layer number; PERSON is every layer the user drew on.
    /// </summary>
    public static class FeatureLayer
    {
        public const int PERSON = -1;
        public const int CUTTER_COMPENSATION_PATH = 5;
        public const int CUTTER_JOIN_PATH = 6;
    }

    /// <summary>
    /// 旧版要素类型: the layer numbers of the solid-wood panel, its cutter paths and lead lines.
    /// </summary>
    public static class FeatureType
    {
        public const int SOLIDWOOD_PANEL = 0;
        public const int CUTTERPATH = 1;
        public const int INFEED_LINE = 2;
        public const int RETREAT_LINE = 3;
    }

    /// <summary>
    /// 新版要素类型 (tool paths named by what they cut)
    /// </summary>
    public static class NewFeatureType
    {
        /// <summary>锯槽刀路 (sawing-groove tool path)</summary>
        public const int TOOLPATH_OF_SAWING_GROOVE = 4;
        /// <summary>斜角刀路 (corner-sloping tool path)</summary>
        public const int TOOLPATH_OF_CORNER_SLOPING = 7;
    }

    /// <summary>
    /// 实木板: insertion point and the far corner as an offset from it.
    /// </summary>
    public class CSolidWoodPanel
    {
        public Vector3 InsPt;
        public Vector3 EndPt;
    }

    /// <summary>
    /// 按行写文本文件 (each value on its own line)
    /// </summary>
    public class LineWriter : IDisposable
    {
        private readonly StreamWriter writer;

        public LineWriter(string path)
        {
            writer = new StreamWriter(path, false, System.Text.Encoding.UTF8);
        }

        public void WriteLine(object value)
        {
            writer.WriteLine(value);
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }

    /// <summary>
    /// 点与线段关系
    /// </summary>
    public static class LineOperator
    {
        /// <summary>
        /// point lies on the segment start-end (within 1e-4)
        /// </summary>
        public static bool IsOnLine(Vector3 start, Vector3 point, Vector3 end)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1e-9)
                return Math.Abs(point.X - start.X) < 1e-4 && Math.Abs(point.Y - start.Y) < 1e-4;
            double cross = (point.X - start.X) * dy - (point.Y - start.Y) * dx;
            if (Math.Abs(cross) / len > 1e-4)
                return false;
            double t = ((point.X - start.X) * dx + (point.Y - start.Y) * dy) / (len * len);
            return t >= -1e-9 && t <= 1 + 1e-9;
        }
    }

    /// <summary>
    /// 线段求交
    /// </summary>
    public static class HMath
    {
        /// <summary>
        /// Intersection of segment a1-a2 with segment b1-b2 (ends included); false when they do not meet or are parallel.
        /// </summary>
        public static bool LineAndLineSegment(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2, out double x, out double y)
        {
            x = 0;
            y = 0;
            double d = (a2.X - a1.X) * (b2.Y - b1.Y) - (a2.Y - a1.Y) * (b2.X - b1.X);
            if (Math.Abs(d) < 1e-12)
                return false;
            double t = ((b1.X - a1.X) * (b2.Y - b1.Y) - (b1.Y - a1.Y) * (b2.X - b1.X)) / d;
            double u = ((b1.X - a1.X) * (a2.Y - a1.Y) - (b1.Y - a1.Y) * (a2.X - a1.X)) / d;
            if (t < -1e-9 || t > 1 + 1e-9 || u < -1e-9 || u > 1 + 1e-9)
                return false;
            x = a1.X + t * (a2.X - a1.X);
            y = a1.Y + t * (a2.Y - a1.Y);
            return true;
        }
    }

    /// <summary>
    /// 折线角度
    /// </summary>
    public static class userFunctions
    {
        /// <summary>
        /// Direction of the polyline's first segment in degrees, 0..360 counter-clockwise from +X.
        /// </summary>
        public static double ReturnTheAngle(CPolyline line)
        {
            return CoordinateSystem.calculateLineAngle(line.Points[0], line.Points[1]);
        }
    }

    /// <summary>
    /// 坐标系: directions in degrees counter-clockwise from +X, offset points and reference rays.
    /// </summary>
    public class CoordinateSystem
    {
        private static readonly CoordinateSystem instance = new CoordinateSystem();

        /// <summary>
        /// 逆时针旋转轴的累计角度 (shared; the join-line search turns it in 5-degree steps)
        /// </summary>
        public static double RotateAxisCounterClockwiseAngle;

        public static CoordinateSystem GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Direction of the line from start to end, degrees in [0, 360).
        /// </summary>
        public static double calculateLineAngle(Vector3 start, Vector3 end)
        {
            double a = Math.Atan2(end.Y - start.Y, end.X - start.X) * 180 / Math.PI;
            return a < 0 ? a + 360 : a;
        }

        /// <summary>
        /// The point at distance from point in the direction angle (degrees), with that angle.
        /// </summary>
        public static Tuple<Vector3, double> _GetOffsetPointAndAngle(Vector3 point, double distance, double angle)
        {
            double r = angle * Math.PI / 180;
            return Tuple.Create(new Vector3(point.X + distance * Math.Cos(r), point.Y + distance * Math.Sin(r), point.Z), angle);
        }

        public Tuple<Vector3, double> GetForwardOffsetPointAndAngle(Vector3 point, double distance, double angle)
        {
            return _GetOffsetPointAndAngle(point, distance, angle);
        }

        /// <summary>
        /// A point one unit from curPoint: the base direction is verticalAngle (added to the direction of
        /// prePoint-curPoint when the two differ), turned counter-clockwise by referenceAngle.
        /// </summary>
        public static Vector3 ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(Vector3 prePoint, Vector3 curPoint, double verticalAngle, double referenceAngle)
        {
            double baseAngle = prePoint.Equals(curPoint) ? verticalAngle : calculateLineAngle(prePoint, curPoint) + verticalAngle;
            return _GetOffsetPointAndAngle(curPoint, 1, baseAngle + referenceAngle).Item1;
        }

        /// <summary>
        /// A point at distance from the polyline's last point, in the direction of its last segment turned
        /// clockwise by angle degrees.
        /// </summary>
        public static Vector3 ReferenceAnglePointToRaysClockwise(CPolyline poly, double angle, double distance)
        {
            var pts = poly.Points;
            var last = pts[pts.Count - 1];
            double dir = calculateLineAngle(pts[pts.Count - 2], last);
            return _GetOffsetPointAndAngle(last, distance, dir - angle).Item1;
        }

        /// <summary>
        /// Angle in degrees (0..90) between the polyline's first segment and the X axis.
        /// </summary>
        public static double GetPolyLineOnlyX(CPolyline poly)
        {
            var pts = poly.Points;
            double dx = Math.Abs(pts[1].X - pts[0].X), dy = Math.Abs(pts[1].Y - pts[0].Y);
            return Math.Atan2(dy, dx) * 180 / Math.PI;
        }
    }

    /// <summary>
    /// The older map API's names on features and geometries (getStart, getPoints ...), read from the built model.
    /// </summary>
    public static class LegacyGeoExtensions
    {
        public static Vector3 getStart(this IGeometry geo)
        {
            return GeoPoints.Start(geo);
        }

        public static Vector3 getEnd(this IGeometry geo)
        {
            return GeoPoints.End(geo);
        }

        public static Vector3[] getPoints(this IGeometry geo)
        {
            return GeoPoints.Of(geo).ToArray();
        }

        public static IGeometry getGeometry(this CFeature feature)
        {
            return feature.Shape;
        }

        public static Vector3[] getPoints(this CFeature feature)
        {
            return feature.Shape == null ? new Vector3[0] : GeoPoints.Of(feature.Shape).ToArray();
        }

        /// <summary>
        /// Centre of the feature's bounding box.
        /// </summary>
        public static Vector3 getCenter(this CFeature feature)
        {
            var ext = feature.Shape == null ? null : feature.Shape.Extent;
            if (ext == null)
                return Vector3.NaN;
            return new Vector3((ext.LowLeft.X + ext.UpRight.X) / 2, (ext.LowLeft.Y + ext.UpRight.Y) / 2, 0);
        }

        /// <summary>
        /// equal within 1e-6
        /// </summary>
        public static bool NearlyEqual(this double a, double b)
        {
            return Math.Abs(a - b) < 1e-6;
        }
    }
}
