// Stand-in for netDxf (not served): DxfReader, reads the HEADER and ENTITIES sections of an ASCII DXF file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;
using netDxf.Units;

namespace netDxf.IO
{
    /// <summary>
    /// Reads the group code/value pairs of an ASCII DXF file. Entities read: LINE, ARC, CIRCLE, ELLIPSE, POINT,
    /// LWPOLYLINE, POLYLINE (with its VERTEX records), SPLINE (degree, knots, control points), RAY and XLINE; other entities and
    /// the other sections are skipped.
    /// </summary>
    internal sealed class DxfReader
    {
        private readonly List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
        private int index;

        private DxfReader(TextReader reader)
        {
            string codeLine;
            while ((codeLine = reader.ReadLine()) != null)
            {
                string value = reader.ReadLine();
                if (value == null) throw new FormatException("The DXF file ends inside a group.");
                // A binary DXF file fails here with a FormatException, while netDxf reads binary
                // files too.
                if (!int.TryParse(codeLine.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code))
                    throw new FormatException("Not an ASCII DXF group code: '" + codeLine + "'.");
                pairs.Add(new KeyValuePair<int, string>(code, value.Trim()));
            }
        }

        public static DxfDocument Read(string file)
        {
            // The file is read as UTF-8 whatever $DWGCODEPAGE says, while netDxf decodes older
            // files by that code page.
            using (var reader = new StreamReader(file, Encoding.UTF8, true))
            {
                return new DxfReader(reader).ReadDocument();
            }
        }

        private int Code { get { return pairs[index].Key; } }
        private string Value { get { return pairs[index].Value; } }
        private bool AtEnd { get { return index >= pairs.Count; } }

        private DxfDocument ReadDocument()
        {
            var doc = new DxfDocument();
            bool sawSection = false;
            while (!AtEnd)
            {
                if (Code == 0 && Value == "EOF") break;
                if (Code == 0 && Value == "SECTION")
                {
                    sawSection = true;
                    index++;
                    string name = !AtEnd && Code == 2 ? Value : string.Empty;
                    index++;
                    if (name == "HEADER") ReadHeader(doc);
                    else if (name == "ENTITIES") ReadEntities(doc);
                    else SkipToEndSection();
                    continue;
                }
                index++;
            }
            if (!sawSection) throw new FormatException("The file holds no DXF section.");
            return doc;
        }

        private void SkipToEndSection()
        {
            while (!AtEnd && !(Code == 0 && Value == "ENDSEC")) index++;
            index++;
        }

        private void ReadHeader(DxfDocument doc)
        {
            while (!AtEnd && !(Code == 0 && Value == "ENDSEC"))
            {
                if (Code == 9 && Value == "$ACADVER")
                {
                    index++;
                    if (!AtEnd && Code == 1) doc.DrawingVariables.AcadVer = HeaderVariables.ParseVersion(Value);
                }
                else if (Code == 9 && Value == "$INSUNITS")
                {
                    index++;
                    if (!AtEnd && Code == 70) doc.DrawingVariables.InsUnits = (DrawingUnits)int.Parse(Value, CultureInfo.InvariantCulture);
                }
                index++;
            }
            index++;
        }

        private void ReadEntities(DxfDocument doc)
        {
            while (!AtEnd && !(Code == 0 && Value == "ENDSEC"))
            {
                if (Code != 0)
                {
                    index++;
                    continue;
                }
                string type = Value;
                index++;
                List<KeyValuePair<int, string>> groups = ReadGroups();
                EntityObject entity;
                switch (type)
                {
                    case "LINE": entity = ReadLine(groups); break;
                    case "ARC": entity = ReadArc(groups); break;
                    case "CIRCLE": entity = ReadCircle(groups); break;
                    case "ELLIPSE": entity = ReadEllipse(groups); break;
                    case "POINT": entity = new Point(Point3(groups, 10)); break;
                    case "LWPOLYLINE": entity = ReadLwPolyline(groups); break;
                    case "POLYLINE": entity = ReadPolyline(groups); break;
                    case "SPLINE": entity = ReadSpline(groups); break;
                    case "RAY": entity = new Ray(Point3(groups, 10), Point3(groups, 11)); break;
                    case "XLINE": entity = new XLine(Point3(groups, 10), Point3(groups, 11)); break;
                    default: entity = null; break;
                }
                if (entity == null) continue;
                string layer = Text(groups, 8);
                // Each entity gets a Layer of its own, with nothing from the LAYER table, while
                // netDxf entities on one layer share the table's Layer. Colour, linetype and
                // handle groups are not read.
                if (layer != null) entity.Layer = new Layer(layer);
                Vector3 normal = new Vector3(Number(groups, 210, 0), Number(groups, 220, 0), Number(groups, 230, 1));
                if (!Vector3.IsNaNOrZero(normal)) entity.Normal = normal;
                doc.Entities.Add(entity);
            }
            index++;
        }

        /// <summary>The groups of the current record, up to the next group 0.</summary>
        private List<KeyValuePair<int, string>> ReadGroups()
        {
            var groups = new List<KeyValuePair<int, string>>();
            while (!AtEnd && Code != 0)
            {
                groups.Add(pairs[index]);
                index++;
            }
            return groups;
        }

        private static EntityObject ReadLine(List<KeyValuePair<int, string>> g)
        {
            return new Line(Point3(g, 10), Point3(g, 11)) { Thickness = Number(g, 39, 0) };
        }

        private static EntityObject ReadArc(List<KeyValuePair<int, string>> g)
        {
            return new Arc(Point3(g, 10), Number(g, 40, 0), Number(g, 50, 0), Number(g, 51, 0)) { Thickness = Number(g, 39, 0) };
        }

        private static EntityObject ReadCircle(List<KeyValuePair<int, string>> g)
        {
            return new Circle(Point3(g, 10), Number(g, 40, 0)) { Thickness = Number(g, 39, 0) };
        }

        private static EntityObject ReadEllipse(List<KeyValuePair<int, string>> g)
        {
            // group 11 runs from the centre to the end of the major axis: half its length
            Vector3 axis = Point3(g, 11);
            double major = 2 * axis.Modulus();
            double ratio = Number(g, 40, 1);
            var ellipse = new Ellipse(Point3(g, 10), major, major * ratio);
            ellipse.Rotation = Math.Atan2(axis.Y, axis.X) * MathHelper.RadToDeg;
            // groups 41 and 42 are the start and end parameters; an arc keeps them as the polar
            // angles of its ends, in degrees, while a full ellipse keeps both at 0
            double start = Number(g, 41, 0), end = Number(g, 42, MathHelper.TwoPI);
            if (!MathHelper.IsEqual(Math.Abs(end - start), MathHelper.TwoPI, 1e-9))
            {
                ellipse.StartAngle = EllipseAngle(start, ratio);
                ellipse.EndAngle = EllipseAngle(end, ratio);
            }
            return ellipse;
        }

        private static double EllipseAngle(double parameter, double ratio)
        {
            double angle = Math.Atan2(ratio * Math.Sin(parameter), Math.Cos(parameter)) * MathHelper.RadToDeg;
            return angle < 0 ? angle + 360 : angle;
        }

        private static EntityObject ReadLwPolyline(List<KeyValuePair<int, string>> g)
        {
            var polyline = new LwPolyline();
            LwPolylineVertex current = null;
            foreach (var pair in g)
            {
                switch (pair.Key)
                {
                    case 10:
                        current = new LwPolylineVertex(ToDouble(pair.Value), 0);
                        polyline.Vertexes.Add(current);
                        break;
                    case 20:
                        if (current != null) current.Position = new Vector2(current.Position.X, ToDouble(pair.Value));
                        break;
                    case 40:
                        if (current != null) current.StartWidth = ToDouble(pair.Value);
                        break;
                    case 41:
                        if (current != null) current.EndWidth = ToDouble(pair.Value);
                        break;
                    case 42:
                        if (current != null) current.Bulge = ToDouble(pair.Value);
                        break;
                    case 38:
                        polyline.Elevation = ToDouble(pair.Value);
                        break;
                    case 39:
                        polyline.Thickness = ToDouble(pair.Value);
                        break;
                    case 70:
                        polyline.IsClosed = (int.Parse(pair.Value, CultureInfo.InvariantCulture) & 1) != 0;
                        break;
                }
            }
            return polyline;
        }

        private EntityObject ReadPolyline(List<KeyValuePair<int, string>> g)
        {
            var polyline = new Polyline();
            // Only bit 1 of group 70 is used, so 2-D polylines and polyface meshes also come back
            // as Polyline, while netDxf turns them into other entity types.
            polyline.IsClosed = (((int)Number(g, 70, 0)) & 1) != 0;
            while (!AtEnd && Code == 0 && Value == "VERTEX")
            {
                index++;
                List<KeyValuePair<int, string>> v = ReadGroups();
                polyline.Vertexes.Add(new PolylineVertex(Point3(v, 10)));
            }
            if (!AtEnd && Code == 0 && Value == "SEQEND")
            {
                index++;
                ReadGroups();
            }
            return polyline;
        }

        private static EntityObject ReadSpline(List<KeyValuePair<int, string>> g)
        {
            var spline = new Spline { Degree = (short)Number(g, 71, 3) };
            var knots = new List<double>();
            for (int i = 0; i < g.Count; i++)
            {
                if (g[i].Key == 40) knots.Add(ToDouble(g[i].Value));
                if (g[i].Key != 10) continue;
                double x = ToDouble(g[i].Value), y = 0, z = 0;
                if (i + 1 < g.Count && g[i + 1].Key == 20) y = ToDouble(g[i + 1].Value);
                if (i + 2 < g.Count && g[i + 2].Key == 30) z = ToDouble(g[i + 2].Value);
                // Weights, fit points and the flags in group 70 are not read, while netDxf keeps
                // them.
                spline.ControlPoints.Add(new SplineVertex(new Vector3(x, y, z)));
            }
            if (knots.Count > 0) spline.Knots = knots.ToArray();
            return spline;
        }

        private static Vector3 Point3(List<KeyValuePair<int, string>> g, int xCode)
        {
            return new Vector3(Number(g, xCode, 0), Number(g, xCode + 10, 0), Number(g, xCode + 20, 0));
        }

        private static double Number(List<KeyValuePair<int, string>> g, int code, double fallback)
        {
            foreach (var pair in g)
                if (pair.Key == code) return ToDouble(pair.Value);
            return fallback;
        }

        private static string Text(List<KeyValuePair<int, string>> g, int code)
        {
            foreach (var pair in g)
                if (pair.Key == code) return pair.Value;
            return null;
        }

        private static double ToDouble(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
