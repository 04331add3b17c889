// Stand-in for netDxf (not served): DxfWriter, writes a DxfDocument as ASCII DXF (HEADER and ENTITIES sections).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using netDxf.Entities;
using netDxf.Header;

namespace netDxf.IO
{
    /// <summary>Writes LINE, ARC, CIRCLE, ELLIPSE, POINT and LWPOLYLINE entities; any other kind is refused.</summary>
    internal sealed class DxfWriter
    {
        private readonly TextWriter writer;

        private DxfWriter(TextWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// The output is always ASCII, while netDxf can also save binary DXF.
        /// </summary>
        public static void Write(DxfDocument doc, string file)
        {
            // build the text first, so an entity that can't be written leaves no half-written file
            var text = new StringWriter(CultureInfo.InvariantCulture);
            new DxfWriter(text).WriteDocument(doc);
            File.WriteAllText(file, text.ToString(), new UTF8Encoding(false));
        }

        private void WriteDocument(DxfDocument doc)
        {
            Pair(0, "SECTION");
            Pair(2, "HEADER");
            Pair(9, "$ACADVER");
            Pair(1, HeaderVariables.VersionCode(doc.DrawingVariables.AcadVer));
            Pair(9, "$INSUNITS");
            Pair(70, ((int)doc.DrawingVariables.InsUnits).ToString(CultureInfo.InvariantCulture));
            Pair(0, "ENDSEC");

            // No TABLES, BLOCKS or OBJECTS sections are written, while netDxf writes them.
            Pair(0, "SECTION");
            Pair(2, "ENTITIES");
            foreach (EntityObject entity in doc.Entities)
                WriteEntity(entity);
            Pair(0, "ENDSEC");
            Pair(0, "EOF");
        }

        private void WriteEntity(EntityObject entity)
        {
            // No subclass markers (group 100) are written, while netDxf writes them.
            Pair(0, entity.CodeName);
            Pair(5, entity.Handle);
            Pair(8, entity.Layer == null ? "0" : entity.Layer.Name);
            switch (entity)
            {
                case Line line:
                    Number(39, line.Thickness);
                    Point(10, line.StartPoint);
                    Point(11, line.EndPoint);
                    break;
                case Arc arc:
                    Number(39, arc.Thickness);
                    Point(10, arc.Center);
                    Number(40, arc.Radius);
                    Number(50, arc.StartAngle);
                    Number(51, arc.EndAngle);
                    break;
                case Circle circle:
                    Number(39, circle.Thickness);
                    Point(10, circle.Center);
                    Number(40, circle.Radius);
                    break;
                case Ellipse ellipse:
                    double rotation = ellipse.Rotation * MathHelper.DegToRad;
                    double ratio = ellipse.MinorAxis / ellipse.MajorAxis;
                    Point(10, ellipse.Center);
                    // the end of the major axis relative to the centre: half the axis length
                    Point(11, new Vector3(0.5 * ellipse.MajorAxis * Math.Cos(rotation), 0.5 * ellipse.MajorAxis * Math.Sin(rotation), 0));
                    Number(40, ratio);
                    // equal start and end angles are the full ellipse, 0 to 2 pi; an arc's polar
                    // angles become parameters, the end past the start
                    double start = 0, end = MathHelper.TwoPI;
                    if (!MathHelper.IsEqual(((ellipse.StartAngle % 360) + 360) % 360, ((ellipse.EndAngle % 360) + 360) % 360))
                    {
                        start = EllipseParameter(ellipse.StartAngle, ratio);
                        end = EllipseParameter(ellipse.EndAngle, ratio);
                        if (end <= start) end += MathHelper.TwoPI;
                    }
                    Number(41, start);
                    Number(42, end);
                    break;
                case Point point:
                    Point(10, point.Position);
                    break;
                case LwPolyline polyline:
                    Pair(90, polyline.Vertexes.Count.ToString(CultureInfo.InvariantCulture));
                    Pair(70, polyline.IsClosed ? "1" : "0");
                    Number(38, polyline.Elevation);
                    Number(39, polyline.Thickness);
                    foreach (LwPolylineVertex v in polyline.Vertexes)
                    {
                        Number(10, v.Position.X);
                        Number(20, v.Position.Y);
                        Number(40, v.StartWidth);
                        Number(41, v.EndWidth);
                        Number(42, v.Bulge);
                    }
                    break;
                default:
                    throw new NotSupportedException("Writing " + entity.CodeName + " entities is not supported.");
            }
            Point(210, entity.Normal);
        }

        private static double EllipseParameter(double angle, double ratio)
        {
            double radians = angle * MathHelper.DegToRad;
            double parameter = Math.Atan2(Math.Sin(radians), ratio * Math.Cos(radians));
            return parameter < 0 ? parameter + MathHelper.TwoPI : parameter;
        }

        private void Point(int xCode, Vector3 p)
        {
            Number(xCode, p.X);
            Number(xCode + 10, p.Y);
            Number(xCode + 20, p.Z);
        }

        private void Number(int code, double value)
        {
            Pair(code, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private void Pair(int code, string value)
        {
            writer.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            writer.WriteLine(value);
        }
    }
}
