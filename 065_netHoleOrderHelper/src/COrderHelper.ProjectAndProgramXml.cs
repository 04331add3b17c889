/*
 * Parses panel descriptions from two XML layouts into CPanel objects: a Root/Project/Panels
 * document that can hold many panels, and a single PROGRAM document that holds one. Each reader
 * fills in the panel's size and ID, then its machinings, converting some machining types into a
 * different stored form along the way. Both finish the same way. The panel's Points list becomes
 * LwPolylineVertex entries, a point's Radius becomes the bulge of the vertex before the next
 * point, and the outline is closed by repeating the first vertex when needed. The two methods
 * share no state, and every call builds new objects.
 */
using netCore;
using netDxf;
using netDxf.Entities;
using netHole.OrderHelper;
using netHoleModel;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using netModel.netBmp;
using netModel.netHole;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 读取板件xml信息
        /// </summary>
        /// <param name="xml">XmlDocument</param>
        /// <returns></returns>
        public static List<CPanel> GetPanels(XmlDocument xml)
        {
            // One CPanel is produced per Panel element, in document order; the list's current
            // count also serves as the index in generated IDs.
            List<CPanel> list = new List<CPanel>();
            // If Root, Project or Panels is missing, SelectSingleNode returns null and the chain
            // fails with a NullReferenceException before any panel is read.
            foreach (XmlNode node in xml.SelectSingleNode("Root").SelectSingleNode("Project").SelectSingleNode("Panels").SelectNodes("Panel"))
            {
                CPanel panel = new CPanel();
                XmlElement xe = (XmlElement)node;
                panel.PID = xe.GetAttribute("ID");
                if (string.IsNullOrEmpty(panel.PID))
                {
                    // A panel without an ID gets a millisecond timestamp plus its index in the
                    // list, so two ID-less panels read within the same millisecond still differ,
                    // for example by the suffixes "-0" and "-1".
                    panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + list.Count;
                }
                panel.Name = xe.GetAttribute("Name");
                // GetAttribute returns an empty string for a missing attribute, and double.Parse
                // throws on it, so Width, Length and Thickness are required; parsing follows the
                // current culture's number format.
                panel.Width = double.Parse(xe.GetAttribute("Width"));
                panel.Length = double.Parse(xe.GetAttribute("Length"));
                panel.Thickness = double.Parse(xe.GetAttribute("Thickness"));
                panel.Material = xe.GetAttribute("Material");
                // Whatever the Grain attribute holds, including "L", the panel ends up with
                // GrainTypeFlags.无.
                switch (xe.GetAttribute("Grain"))
                {
                    case "L":
                        {
                            panel.Grain = GrainTypeFlags.无;
                            break;
                        }
                    default:
                        {
                            panel.Grain = GrainTypeFlags.无;
                            break;
                        }
                }

                // Only the child names handled below are read; any other child element, comment or
                // text node falls through the switch and is ignored.
                foreach (XmlNode childNode in xe.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case "Outline":
                        // Both spellings of the outline element are accepted and handled
                        // identically.
                        case "OutLine":
                            {
                                foreach (XmlElement point in childNode.SelectNodes("Point"))
                                {
                                    CXHPoint outLine = new CXHPoint();
                                    outLine.X = double.Parse(point.GetAttribute("X"));
                                    outLine.Y = double.Parse(point.GetAttribute("Y"));
                                    // Radius is optional: TryParse leaves it at 0 when the
                                    // attribute is missing or malformed, and a zero radius later
                                    // means a straight segment.
                                    double.TryParse(point.GetAttribute("Radius"), out outLine.Radius);
                                    panel.Points.Add(outLine);
                                }
                                break;
                            }
                        case "EdgeGroup":
                            {
                                // These hold each face's edge thickness as text; if a face appears
                                // in several Edge elements, the last one wins.
                                string edgeF = string.Empty;
                                string edgeB = string.Empty;
                                string edgeL = string.Empty;
                                string edgeR = string.Empty;
                                foreach (XmlElement edge in childNode.SelectNodes("Edge"))
                                {
                                    CEdge e = new CEdge();
                                    e.Meterial = edge.GetAttribute("Meterial");
                                    e.Thickness = double.Parse(edge.GetAttribute("Thickness"));
                                    e.Face = ushort.Parse(edge.GetAttribute("Face"));
                                    // Face codes map to sides as follows: 2 is F, 1 is B, 4 is L
                                    // and 3 is R. Edges with any other face code are parsed but
                                    // not recorded in the string.
                                    if (e.Face == 2) { edgeF = e.Thickness.ToString(); }
                                    else if (e.Face == 1) { edgeB = e.Thickness.ToString(); }
                                    else if (e.Face == 4) { edgeL = e.Thickness.ToString(); }
                                    else if (e.Face == 3) { edgeR = e.Thickness.ToString(); }
                                }
                                // EdgeFBLR is set only when all four sides were found, in F,B,L,R
                                // order, for example "1,0.5,1,0.5"; if any side is missing, the
                                // property is left as it was.
                                if (!string.IsNullOrEmpty(edgeF) && !string.IsNullOrEmpty(edgeB) && !string.IsNullOrEmpty(edgeL) && !string.IsNullOrEmpty(edgeR))
                                {
                                    panel.EdgeFBLR = edgeF + "," + edgeB + "," + edgeL + "," + edgeR;
                                }

                                break;
                            }
                        case "Machines":
                            {
                                foreach (XmlElement machine in childNode.SelectNodes("Machining"))
                                {
                                    CMachining machineInfo = new CMachining();
                                    machineInfo.ID = machine.GetAttribute("ID");
                                    // Type, IsGenCode and Face are required and must parse as
                                    // ushort; a missing or non-numeric value throws.
                                    machineInfo.Type = ushort.Parse(machine.GetAttribute("Type"));
                                    machineInfo.IsGenCode = ushort.Parse(machine.GetAttribute("IsGenCode"));
                                    // A machining counts as enabled only when IsGenCode is exactly
                                    // 2.
                                    machineInfo.IsEnable = machineInfo.IsGenCode == 2;
                                    machineInfo.Face = ushort.Parse(machine.GetAttribute("Face"));
                                    machineInfo.X = double.Parse(machine.GetAttribute("X"));
                                    machineInfo.Y = double.Parse(machine.GetAttribute("Y"));

                                    double z;
                                    // The optional numeric attributes below use TryParse, so a
                                    // missing or malformed value leaves the property at whatever
                                    // the new CMachining holds instead of throwing.
                                    if (double.TryParse(machine.GetAttribute("Z"), out z))
                                    {
                                        machineInfo.Z = z;
                                    }

                                    machineInfo.ToolOffset = machine.GetAttribute("ToolOffset");
                                    double depth;
                                    if (double.TryParse(machine.GetAttribute("Depth"), out depth))
                                    {
                                        machineInfo.Depth = depth;
                                    }
                                    double diameter;
                                    if (double.TryParse(machine.GetAttribute("Diameter"), out diameter))
                                    {
                                        machineInfo.Diameter = diameter;

                                    }
                                    double width;
                                    if (double.TryParse(machine.GetAttribute("Width"), out width))
                                    {
                                        machineInfo.Width = width;
                                    }

                                    double endX;
                                    if (double.TryParse(machine.GetAttribute("EndX"), out endX))
                                    {
                                        machineInfo.EndX = endX;
                                    }

                                    double endY;
                                    if (double.TryParse(machine.GetAttribute("EndY"), out endY))
                                    {
                                        machineInfo.EndY = endY;
                                    }

                                    double endZ;
                                    if (double.TryParse(machine.GetAttribute("EndZ"), out endZ))
                                    {
                                        machineInfo.EndZ = endZ;
                                    }
                                    // Pocket and Closed are only read when the attribute exists,
                                    // and are set only when they parse as integers.
                                    if (machine.HasAttribute("Pocket"))
                                    {
                                        int pocket;
                                        if (int.TryParse(machine.GetAttribute("Pocket"), out pocket))
                                        {
                                            machineInfo.Pocket = pocket;
                                        }
                                    }
                                    if (machine.HasAttribute("Closed"))
                                    {
                                        int closed;
                                        if (int.TryParse(machine.GetAttribute("Closed"), out closed))
                                        {
                                            machineInfo.IsClosed = closed;
                                        }
                                    }

                                    // The stored shape depends on Type. Type 3 becomes a polyline,
                                    // type 2 on face 5 gets its Z shifted, types 5, 52 and 62 are
                                    // rewritten as type 1002, and 1001 reads extra lock
                                    // dimensions.
                                    if (machineInfo.Type == 3)
                                    {
                                        XmlNode linesNode = machine.SelectSingleNode("Lines");
                                        if (linesNode == null)
                                        {
                                            // A type 3 machining without a Lines child is skipped
                                            // entirely: continue jumps past the Add, so it never
                                            // reaches panel.Machines.
                                            continue;
                                        }
                                        XmlNodeList nodeList = linesNode.SelectNodes("Line");
                                        List<CCornerLinePoint> kcPoints = new List<CCornerLinePoint>();
                                        foreach (XmlElement line in nodeList)
                                        {
                                            // Line attributes that are missing or malformed leave
                                            // the corresponding CCornerLinePoint fields as the new
                                            // object holds them.
                                            CCornerLinePoint point = new CCornerLinePoint();
                                            int lineID;
                                            if (int.TryParse(line.GetAttribute("LineID"), out lineID))
                                            {
                                                point.LineID = lineID;
                                            }

                                            double lineEndX;
                                            if (double.TryParse(line.GetAttribute("EndX"), out lineEndX))
                                            {
                                                point.EndX = lineEndX;
                                            }

                                            double lineEndY;
                                            if (double.TryParse(line.GetAttribute("EndY"), out lineEndY))
                                            {
                                                point.EndY = lineEndY;
                                            }
                                            double lineAngle;
                                            if (double.TryParse(line.GetAttribute("Angle"), out lineAngle))
                                            {
                                                point.Angle = lineAngle;
                                            }
                                            kcPoints.Add(point);
                                        }

                                        // The polyline starts at the machining's own X,Y, and each
                                        // Line contributes its end point, giving Count+1 vertices.
                                        List<LwPolylineVertex> wideLineVertexes = new List<LwPolylineVertex>();
                                        wideLineVertexes.Add(new LwPolylineVertex(machineInfo.X, machineInfo.Y));
                                        for (int i = 0; i < kcPoints.Count; i++)
                                        {
                                            wideLineVertexes.Add(new LwPolylineVertex(kcPoints[i].EndX, kcPoints[i].EndY));                                           
                                            // A bulge belongs to the vertex where its segment
                                            // starts, so it is set on the vertex before the one
                                            // just added. It equals tan(-Angle/4) in radians; an
                                            // Angle of 90 gives tan(-π/8) ≈ -0.414, and the minus
                                            // sign reverses the arc direction relative to netDxf's
                                            // positive, counterclockwise bulge.
                                            wideLineVertexes[wideLineVertexes.Count - 2].Bulge = Math.Tan((-1 * kcPoints[i].Angle) * (Math.PI / 180) / 4);  //圆弧弧度转二维节点凸起
                                        }
                                        machineInfo.Vertexes.AddRange(wideLineVertexes);
                                    }
                                    else if (machineInfo.Type == 2)
                                    {
                                        if (machineInfo.Face == 5)
                                        {
                                            // For face 5, Z is offset by the panel thickness, so a
                                            // parsed Z of 0 on an 18 thick panel becomes 18; if Z
                                            // was absent, the offset is added to the default
                                            // value.
                                            machineInfo.Z = machineInfo.Z + panel.Thickness;
                                        }
                                    }
                                    else if (machineInfo.Type == 5 || machineInfo.Type==52 || machineInfo.Type == 62)
                                    {
                                        // Type 52 marks oblique face 5 and type 62 marks oblique
                                        // face 6; plain type 5 leaves ObliqueFace untouched.
                                        if (machineInfo.Type == 52)
                                        {
                                            machineInfo.ObliqueFace = 5;
                                        }
                                        else if (machineInfo.Type == 62)
                                        {
                                            machineInfo.ObliqueFace = 6;
                                        }

                                        Vector2 pointOne = new Vector2(machineInfo.X, machineInfo.Y);
                                        Vector2 pointTwo = new Vector2(machineInfo.EndX, machineInfo.EndY);

                                        // The start/end pair is reduced to a length and a centre
                                        // point. For example, (0,0) to (100,0) gives Length 100
                                        // and a new X,Y of (50,0).
                                        machineInfo.Length = Vector2.Distance(pointOne, pointTwo);
                                        Vector2 pMove = Vector2.MidPoint(pointOne, pointTwo);

                                        machineInfo.X = pMove.X;
                                        machineInfo.Y = pMove.Y;

                                        // This replaces any Z read earlier: face 5 puts it at the
                                        // panel thickness, face 6 at 0, and other faces keep the
                                        // parsed value.
                                        if (machineInfo.Face == 5)
                                        {
                                            machineInfo.Z = panel.Thickness;
                                        }
                                        else if (machineInfo.Face == 6)
                                        {
                                            machineInfo.Z = 0d;
                                        }

                                        // Direction is 1 when both ends share X within 0.1,
                                        // meaning the line runs along Y; otherwise it is 0. In the
                                        // example above, |0-100| gives 0.
                                        machineInfo.Direction = Math.Abs(pointOne.X - pointTwo.X) < 0.1 ? 1 : 0;
                                        //修改类型
                                        machineInfo.Type = 1002;
                                    }
                                    else if (machineInfo.Type == 1001)
                                    {
                                        // Unlike the generic fields, the six lock dimensions use
                                        // double.Parse, so type 1001 requires them all and throws
                                        // if any is missing.
                                        machineInfo.LockDirection = machine.GetAttribute("Direction");
                                        machineInfo.WideLength = double.Parse(machine.GetAttribute("WideLength"));
                                        machineInfo.NarrowLength = double.Parse(machine.GetAttribute("NarrowLength"));

                                        machineInfo.WideWidth = double.Parse(machine.GetAttribute("WideWidth"));
                                        machineInfo.NarrowWidth = double.Parse(machine.GetAttribute("NarrowWidth"));

                                        machineInfo.ShallowDepth = double.Parse(machine.GetAttribute("ShallowDepth"));
                                        machineInfo.DeepDepth = double.Parse(machine.GetAttribute("DeepDepth"));
                                    }

                                    panel.Machines.Add(machineInfo);
                                }

                                break;
                            }
                    }
                }

                // Each Radius is stored on the point where its arc starts, so point i-1 decides
                // the bulge of the segment from vertex i-1 to vertex i; that is why the bulge is
                // computed only once vertex i exists.
                for (int i = 0; i < panel.Points.Count; i++)
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));

                    //将R 转换为 bulge
                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                    {
                        // The sweep angle for the chord between the two vertices at radius
                        // |Radius| is divided by 4, and its tangent is the DXF bulge.
                        var bugle = System.Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position,
                              panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                        if (panel.Points[i - 1].Radius < 0)
                        {
                            // A negative Radius selects the opposite arc direction by flipping the
                            // bulge's sign.
                            bugle = bugle * -1;
                        }
                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bugle;
                    }
                }

                if (panel.Vertexes.Count > 0)
                {
                    Vector2 v_1 = panel.Vertexes[0].Position;
                    // If the outline does not already end at its first vertex, a copy of the first
                    // position is appended so the polyline forms a closed loop; an already closed
                    // outline is left as is.
                    if (!v_1.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }
                list.Add(panel);
            }
            return list;
        }

        /// <summary>
        /// 读取板件xml信息
        /// </summary>
        /// <param name="xml">XmlDocument</param>
        /// <returns></returns>
        public static CPanel GetPanelFromProgramXml(XmlDocument xml)
        {
            // A document without a PROGRAM element makes xe null, and the first GetAttribute call
            // then throws a NullReferenceException.
            XmlNode node = xml.SelectSingleNode("PROGRAM");
            CPanel panel = new CPanel();
            XmlElement xe = (XmlElement)node;
            panel.PID = xe.GetAttribute("PROGRAMNAME");
            if (string.IsNullOrEmpty(panel.PID))
            {
                // With no PROGRAMNAME, the ID is just a millisecond timestamp; no index suffix is
                // needed because this method returns a single panel.
                panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            // This layout carries no grain information, so every panel gets GrainTypeFlags.无.
            panel.Grain = GrainTypeFlags.无;

            foreach (XmlNode item in xe.ChildNodes)
            {
                switch (item.Name)
                {
                    case "HEADER":
                        XmlElement header = (XmlElement)item;
                        // HEADER maps DX to Length, DY to Width and DZ to Thickness; all three are
                        // required and throw if missing or non-numeric.
                        panel.Length = double.Parse(header.GetAttribute("DX"));
                        panel.Width = double.Parse(header.GetAttribute("DY"));
                        panel.Thickness = double.Parse(header.GetAttribute("DZ"));
                        break;
                    case "CONTENT":
                        // Every HOLE element inside CONTENT becomes one enabled machining, with no
                        // IsGenCode check, in document order.
                        foreach (XmlNode holeNode in item.SelectNodes("HOLE"))
                        {
                            XmlElement machine = (XmlElement)holeNode;
                            CMachining machineInfo = new CMachining();
                            machineInfo.IsEnable = true;
                            machineInfo.ID = machine.GetAttribute("GUID");
                            machineInfo.X = double.Parse(machine.GetAttribute("X"));
                            machineInfo.Y = double.Parse(machine.GetAttribute("Y"));
                            // Here X, Y and Z are all required, while DEPTH and DIAMETER are
                            // optional and keep their defaults when unreadable.
                            machineInfo.Z = double.Parse(machine.GetAttribute("Z"));
                            double depth;
                            if (double.TryParse(machine.GetAttribute("DEPTH"), out depth))
                            {
                                machineInfo.Depth = depth;
                            }
                            double diameter;
                            if (double.TryParse(machine.GetAttribute("DIAMETER"), out diameter))
                            {
                                machineInfo.Diameter = diameter;

                            }
                            // FACENORMAL is matched as an exact string, so spacing or number
                            // format must match character for character. A normal pointing down
                            // the Z axis gives face 5, the four side normals give faces 4, 3, 2
                            // and 1 with type 1, and anything else, including (0;0;1), gives face
                            // 6.
                            switch (machine.GetAttribute("FACENORMAL"))
                            {
                                case "(0;0;-1)":
                                    machineInfo.Face = 5;
                                    machineInfo.Type = 2;
                                    break;
                                case "(1;0;0)":
                                    machineInfo.Face = 4;
                                    machineInfo.Type = 1;
                                    break;
                                case "(-1;0;0)":
                                    machineInfo.Face = 3;
                                    machineInfo.Type = 1;
                                    break;
                                case "(0;1;0)":
                                    machineInfo.Face = 2;
                                    machineInfo.Type = 1;
                                    break;
                                case "(0;-1;0)":
                                    machineInfo.Face = 1;
                                    machineInfo.Type = 1;
                                    break;
                                case "(0;0;1)":
                                default:
                                    machineInfo.Face = 6;
                                    machineInfo.Type = 2;
                                    break;
                            }
                            panel.Machines.Add(machineInfo);
                        }
                        break;
                }
            }
        
            // This is the same radius-to-bulge conversion as in GetPanels; it only has an effect
            // if panel.Points holds entries, since nothing above adds points in this method.
            for (int i = 0; i < panel.Points.Count; i++)
            {
                panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));

                //将R 转换为 bulge
                if (i > 0 && Math.Abs(panel.Points[i-1].Radius) > 0)
                {
                    var bugle = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position,
                              panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                    if (panel.Points[i - 1].Radius < 0)
                    {
                        bugle = bugle * -1;
                    }
                    panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bugle;
                }
            }

            if (panel.Vertexes.Count > 0)
            {
                // The closing step matches GetPanels: the first vertex is repeated at the end
                // unless the loop is already closed.
                if (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                }
            }

            return panel;
        }
    }
}
