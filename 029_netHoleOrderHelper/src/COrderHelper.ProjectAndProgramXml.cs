/*
 * Reads panel data out of two XML layouts into CPanel objects: a project document
 * (Root/Project/Panels/Panel) that yields a list of panels, and a program document (PROGRAM) that
 * yields a single panel. Each path first reads the panel's size and identity, then walks its child
 * elements to collect machining operations into panel.Machines. Outline points are then turned
 * into LwPolylineVertex entries carrying arc bulges. If the last vertex differs from the first, a
 * copy of the first is appended so the outline comes out as a closed loop.
 */
using System;
using System.Collections.Generic;

using System.Xml;

using netCore;
using netDxf.Entities;
using netDxf;
using netHoleModel;

namespace netHole.OrderHelper
{
    /// <summary>
    /// 订单解析套件
    /// </summary>
    public partial class COrderHelper
    {

        /// <summary>
        /// 获取数控面板
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static List<CPanel> GetPanels(XmlDocument xml)
        {
            // Besides holding the result, the list's current Count serves as the suffix of
            // generated IDs.
            var panels = new List<CPanel>();

            // SelectSingleNode returns null when an element is missing, so an absent Root, Project
            // or Panels element makes the next call in this chain throw a NullReferenceException.
            XmlNodeList panelNodeList = xml.SelectSingleNode(@"Root").SelectSingleNode(@"Project").SelectSingleNode(@"Panels").SelectNodes(@"Panel");
            foreach (XmlNode item in panelNodeList)
            {
                CPanel panel = new CPanel();

                XmlElement panelEle = (XmlElement)item;
                // When ID is missing or empty, the fallback joins a millisecond timestamp with the
                // panel's index in the list, such as a value ending in "-0" for the first panel,
                // so panels parsed within the same millisecond still get distinct IDs.
                panel.PID = panelEle.GetAttribute(@"ID");
                if (string.IsNullOrEmpty(panel.PID))
                {
                    panel.PID = DateTime.Now.ToString(@"yyyyMMddHHmmssfff") + "-" + panels.Count;
                }
                panel.Name = panelEle.GetAttribute(@"Name");
                // double.Parse throws on a missing or non-numeric attribute, so Width, Length and
                // Thickness are required; parsing follows the current culture's number format.
                panel.Width = double.Parse(panelEle.GetAttribute(@"Width"));
                panel.Length = double.Parse(panelEle.GetAttribute(@"Length"));
                panel.Thickness = double.Parse(panelEle.GetAttribute(@"Thickness"));
                panel.Material = panelEle.GetAttribute(@"Material");
                // Grain is always NONE here, whatever the XML contains.
                panel.Grain = GrainTypeFlags.NONE;

                foreach (XmlNode panelChild in panelEle.ChildNodes)
                {
                    switch (panelChild.Name)
                    {
                        // Both spellings of the outline element are accepted.
                        case @"Outline":
                        case @"OutLine":
                            foreach (XmlElement pointEle in panelChild.SelectNodes(@"Point"))
                            {
                                CXHPoint point = new CXHPoint();
                                point.X = double.Parse(pointEle.GetAttribute(@"X"));
                                point.Y = double.Parse(pointEle.GetAttribute(@"Y"));
                                // Radius is optional; on failure TryParse leaves 0, which the
                                // vertex loop further down treats as a straight segment.
                                double.TryParse(pointEle.GetAttribute(@"Radius"), out point.Radius);
                                panel.Points.Add(point);
                            }
                            break;
                        case @"EdgeGroup":
                            // Each side stays empty until an Edge with a matching Face is found.
                            string FEdgeStr = string.Empty;
                            string BEdgeStr = string.Empty;
                            string LEdgeStr = string.Empty;
                            string REdgeStr = string.Empty;
                            foreach (XmlElement edgeEle in panelChild.SelectNodes(@"Edge"))
                            {
                                CEdge edge = new CEdge();
                                edge.Meterial = edgeEle.GetAttribute(@"Meterial");
                                edge.Thickness = double.Parse(edgeEle.GetAttribute(@"Thickness"));
                                edge.Face = ushort.Parse(edgeEle.GetAttribute(@"Face"));
                                // Face 2 fills the F slot, 1 the B slot, 4 the L slot and 3 the R
                                // slot; a later Edge with the same face overwrites an earlier one,
                                // and other face values are ignored.
                                if (edge.Face == 2)
                                {
                                    FEdgeStr = edge.Thickness.ToString();
                                }
                                else if (edge.Face == 1)
                                {
                                    BEdgeStr = edge.Thickness.ToString();
                                }
                                else if (edge.Face == 4)
                                {
                                    LEdgeStr = edge.Thickness.ToString();
                                }
                                else if (edge.Face == 3)
                                {
                                    REdgeStr = edge.Thickness.ToString();
                                }
                            }
                            // This continue applies to the loop over the panel's child nodes, so
                            // if any of the four sides is missing, EdgeFBLR is left unset and
                            // parsing moves on to the next child element.
                            if (string.IsNullOrEmpty(FEdgeStr) || string.IsNullOrEmpty(BEdgeStr) || string.IsNullOrEmpty(LEdgeStr) || string.IsNullOrEmpty(REdgeStr))
                            {
                                continue;
                            }

                            // For example, front 1, back 1, left 0.5 and right 0.5 give
                            // "1,1,0.5,0.5", always in F,B,L,R order.
                            panel.EdgeFBLR = FEdgeStr + "," + BEdgeStr + "," + LEdgeStr + "," + REdgeStr;

                            break;
                        case @"Machines":
                            foreach (XmlElement machineEle in panelChild.SelectNodes(@"Machining"))
                            {
                                CMachining machine = new CMachining();
                                machine.ID = machineEle.GetAttribute(@"ID");
                                machine.Type = ushort.Parse(machineEle.GetAttribute(@"Type"));
                                machine.IsGenCode = ushort.Parse(machineEle.GetAttribute(@"IsGenCode"));
                                // IsEnable is true only when IsGenCode equals 2.
                                machine.IsEnable = machine.IsGenCode == 2;

                                machine.Face = ushort.Parse(machineEle.GetAttribute(@"Face"));
                                machine.X = double.Parse(machineEle.GetAttribute(@"X"));
                                machine.Y = double.Parse(machineEle.GetAttribute(@"Y"));
                                // Z and the size and end-point attributes below are optional; on
                                // failure TryParse leaves 0.
                                double.TryParse(machineEle.GetAttribute(@"Z"), out machine.Z);
                                machine.ToolOffset = machineEle.GetAttribute(@"ToolOffset");

                                double.TryParse(machineEle.GetAttribute(@"Depth"), out machine.Depth);
                                double.TryParse(machineEle.GetAttribute(@"Diameter"), out machine.Diameter);
                                double.TryParse(machineEle.GetAttribute(@"Width"), out machine.Width);

                                double.TryParse(machineEle.GetAttribute(@"EndX"), out machine.EndX);
                                double.TryParse(machineEle.GetAttribute(@"EndY"), out machine.EndY);
                                double.TryParse(machineEle.GetAttribute(@"EndZ"), out machine.EndZ);
                                // Pocket and Closed are only written when the attribute exists, so
                                // otherwise the machining keeps whatever value CMachining starts
                                // with.
                                if (machineEle.HasAttribute(@"Pocket"))
                                {
                                    int.TryParse(machineEle.GetAttribute(@"Pocket"), out machine.Pocket);
                                }

                                if (machineEle.HasAttribute(@"Closed"))
                                {
                                    //是否封闭：0（否）、1（是）
                                    int.TryParse(machineEle.GetAttribute(@"Closed"), out int isClosed);
                                    machine.IsClosed = isClosed;
                                }

                                //四角线
                                if (machine.Type == 3)
                                {
                                    XmlNode linesNode = machineEle.SelectSingleNode(@"Lines");
                                    if (linesNode == null)
                                    {
                                        // Without a Lines child, continue skips the rest of this
                                        // Machining, so it is never added to panel.Machines.
                                        continue;
                                    }

                                    XmlNodeList lineList = linesNode.SelectNodes(@"Line");
                                    List<CCornerLinePoint> cornerLinePoints = new List<CCornerLinePoint>();
                                    foreach (XmlElement lineElement in lineList)
                                    {
                                        CCornerLinePoint cornerPoint = new CCornerLinePoint();
                                        int.TryParse(lineElement.GetAttribute(@"LineID"), out cornerPoint.LineID);
                                        double.TryParse(lineElement.GetAttribute(@"EndX"), out cornerPoint.EndX);
                                        double.TryParse(lineElement.GetAttribute(@"EndY"), out cornerPoint.EndY);
                                        double.TryParse(lineElement.GetAttribute(@"Angle"), out cornerPoint.Angle);
                                        cornerLinePoints.Add(cornerPoint);
                                    }

                                    // The path starts at the machining's X,Y and adds each line's
                                    // end point in document order.
                                    List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                                    vertexes.Add(new LwPolylineVertex(machine.X, machine.Y));
                                    for (int i = 0; i < cornerLinePoints.Count; i++)
                                    {
                                        vertexes.Add(new LwPolylineVertex(cornerLinePoints[i].EndX, cornerLinePoints[i].EndY));
                                        // Each line's Angle becomes the bulge of the vertex before
                                        // its end point, using bulge = tan(sweep/4) with the sign
                                        // flipped. For example, Angle 90 gives tan(-π/8) ≈ -0.414,
                                        // and Angle 0 gives a straight segment.
                                        vertexes[vertexes.Count - 2].Bulge = Math.Tan(-cornerLinePoints[i].Angle * (Math.PI / 180) / 4);
                                    }

                                    machine.Vertexes.AddRange(vertexes);
                                }
                                else if (machine.Type == 2)
                                {
                                    // Type 2 on face 5 has the panel thickness added to Z;
                                    // Thickness is already known because panel attributes are
                                    // parsed before the child elements.
                                    if (machine.Face == 5)
                                    {
                                        machine.Z += panel.Thickness;
                                    }
                                }
                                else if (machine.Type == 1002)
                                {

                                }
                                //斜线
                                else if (machine.Type == 5 || machine.Type == 52 || machine.Type == 62)
                                {
                                    // Types 52 and 62 record face 5 or 6 in ObliqueFace; type 5
                                    // leaves ObliqueFace unchanged.
                                    if (machine.Type == 52)
                                    {
                                        machine.ObliqueFace = 5;
                                    }
                                    else if (machine.Type == 62)
                                    {
                                        machine.ObliqueFace = 6;
                                    }
                                    // The start-to-end segment is stored as a length plus a
                                    // centre. For example, (0,0) to (0,100) gives Length 100 and
                                    // X,Y = (0,50), and the original start point is overwritten.
                                    Vector2 startPoint = new Vector2(machine.X, machine.Y);
                                    Vector2 endPoint = new Vector2(machine.EndX, machine.EndY);
                                    machine.Length = Vector2.Distance(startPoint, endPoint);
                                    Vector2 middePoint = Vector2.MidPoint(startPoint, endPoint);
                                    machine.X = middePoint.X;
                                    machine.Y = middePoint.Y;
                                    // Z is put on the top surface (panel thickness) for face 5 and
                                    // at 0 for face 6; other faces keep the parsed Z.
                                    if (machine.Face == 5)
                                    {
                                        machine.Z = panel.Thickness;
                                    }
                                    else if (machine.Face == 6)
                                    {
                                        machine.Z = 0;
                                    }
                                    // Direction is 1 when the two X values differ by less than
                                    // 0.1, that is, a nearly vertical line; otherwise it is 0.
                                    machine.Direction = Math.Abs(startPoint.X - endPoint.X) < 0.1 ? 1 : 0;
                                    // All three input types leave this branch as type 1002, so
                                    // later code only sees 1002 for them.
                                    machine.Type = 1002;
                                }
                                else if (machine.Type == 1001)
                                {
                                    // Type 1001 requires all six dimension attributes, and
                                    // double.Parse throws if any of them is absent.
                                    machine.LockDirection = machineEle.GetAttribute(@"Direction");
                                    machine.WideLength = double.Parse(machineEle.GetAttribute(@"WideLength"));
                                    machine.NarrowLength = double.Parse(machineEle.GetAttribute(@"NarrowLength"));
                                    machine.WideWidth = double.Parse(machineEle.GetAttribute(@"WideWidth"));
                                    machine.NarrowWidth = double.Parse(machineEle.GetAttribute(@"NarrowWidth"));
                                    machine.ShallowDepth = double.Parse(machineEle.GetAttribute(@"ShallowDepth"));
                                    machine.DeepDepth = double.Parse(machineEle.GetAttribute(@"DeepDepth"));

                                }

                                panel.Machines.Add(machine);
                            }
                            break;
                        default:
                            break;
                    }
                }

                // A point's Radius describes the arc from that point to the next one, so the bulge
                // is written onto vertex i-1 only once vertex i exists. The sweep angle from
                // CMathHelper.GetArcSmallSweepAngle for that chord and |Radius| is quartered and
                // passed through tan, and a negative Radius flips the sign. The last point's
                // Radius is never read.
                for (int i = 0; i < panel.Points.Count; i++)
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));
                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                    {
                        //计算凸度
                        double angele = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                        if (panel.Points[i - 1].Radius < 0)
                        {
                            angele = angele * (-1);
                        }
                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = angele;
                    }
                }

                // The outline is closed by appending a copy of the first vertex, with no bulge,
                // whenever Equals reports that the first and last positions differ; an outline
                // that already repeats its start is left as is.
                if (panel.Vertexes.Count > 0)
                {
                    Vector2 first = panel.Vertexes[0].Position;
                    Vector2 last = panel.Vertexes[panel.Vertexes.Count - 1].Position;

                    if (!first.Equals(last))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }

                panels.Add(panel);
            }

            return panels;
        }

        /// <summary>
        /// 从program.xml格式转换
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static CPanel GetPanelFromProgramXml(XmlDocument xml)
        {
            // If the PROGRAM element is missing, programNode and panelEle are null and the
            // GetAttribute call below throws.
            XmlNode programNode = xml.SelectSingleNode(@"PROGRAM");
            CPanel panel = new CPanel();
            XmlElement panelEle = (XmlElement)programNode;
            // Unlike GetPanels, the fallback ID here is the timestamp alone, with no index suffix,
            // because only one panel is produced.
            panel.PID = panelEle.GetAttribute(@"PROGRAMNAME");
            if (string.IsNullOrEmpty(panel.PID))
            {
                panel.PID = DateTime.Now.ToString(@"yyyyMMddHHmmssfff");
            }
            panel.Grain = GrainTypeFlags.NONE;

            foreach (XmlNode panelChild in panelEle.ChildNodes)
            {
                switch (panelChild.Name)
                {
                    // DX fills Length and DY fills Width, so the axis order differs from the
                    // attribute names; all three values are required.
                    case @"HEADER":
                        XmlElement headerEle = (XmlElement)panelChild;
                        panel.Length = double.Parse(headerEle.GetAttribute(@"DX"));
                        panel.Width = double.Parse(headerEle.GetAttribute(@"DY"));
                        panel.Thickness = double.Parse(headerEle.GetAttribute(@"DZ"));
                        break;
                    case @"CONTENT":
                        //孔
                        foreach (XmlElement machineEle in panelChild.SelectNodes(@"HOLE"))
                        {
                            CMachining machine = new CMachining();
                            machine.IsEnable = true;
                            machine.ID = machineEle.GetAttribute(@"GUID");
                            machine.X = double.Parse(machineEle.GetAttribute(@"X"));
                            machine.Y = double.Parse(machineEle.GetAttribute(@"Y"));
                            machine.Z = double.Parse(machineEle.GetAttribute(@"Z"));
                            double.TryParse(machineEle.GetAttribute(@"DEPTH"), out machine.Depth);
                            double.TryParse(machineEle.GetAttribute(@"DIAMETER"), out machine.Diameter);

                            string faceNormal = machineEle.GetAttribute(@"FACENORMAL");
                            // FACENORMAL is compared as exact text, so spacing or number-format
                            // differences fall through to the default case.
                            switch (faceNormal)
                            {
                                // A downward normal maps to face 5 with type 2. The four side
                                // normals map to type 1 on faces 4, 3, 2 and 1, which are the same
                                // face numbers GetPanels uses for the L, R, F and B edges.
                                case @"(0;0;-1)":
                                    machine.Face = 5;
                                    machine.Type = 2;
                                    break;
                                case @"(1;0;0)":
                                    machine.Face = 4;
                                    machine.Type = 1;
                                    break;
                                case @"(-1;0;0)":
                                    machine.Face = 3;
                                    machine.Type = 1;
                                    break;
                                case @"(0;1;0)":
                                    machine.Face = 2;
                                    machine.Type = 1;
                                    break;
                                case @"(0;-1;0)":
                                    machine.Face = 1;
                                    machine.Type = 1;
                                    break;
                                // Any other normal, including a missing attribute, is treated as a
                                // type 2 hole on face 6.
                                default:
                                    machine.Face = 6;
                                    machine.Type = 2;
                                    break;
                            }

                            panel.Machines.Add(machine);
                        }
                        break;
                    default:
                        break;
                }
            }

            // The vertex step matches GetPanels. This method adds nothing to panel.Points itself,
            // so vertices come only from points the CPanel already holds.
            for (int i = 0; i < panel.Points.Count; i++)
            {
                panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));
                //端点连线处理
                if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                {
                    //计算凸度
                    double angele = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                    if (panel.Points[i - 1].Radius < 0)
                    {
                        angele = angele * (-1);
                    }
                    panel.Vertexes[panel.Vertexes.Count - 2].Bulge = angele;
                }
            }

            // The outline is closed as in GetPanels: a copy of the first vertex is added when the
            // last vertex differs from it.
            if (panel.Vertexes.Count > 0)
            {
                if (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                {
                    panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                }
            }

            return panel;
        }
    }
}
