/*
 * Converts a panel-layout XML document into CPanel objects carrying outlines, edge-banding
 * thicknesses and machinings, and maps tool-plane flags to numeric face codes written as XML
 * attributes. GetPanelsFromWeiLunXml walks Root/Project/Panels/Panel and fills each panel from its
 * attributes and from its Outline, EdgeGroup and Machines children. Tool matching uses the
 * ToolMatchInfoes entry of the supplied parameter object. Type 3 machinings whose polyline passes
 * IsOutMachingByVertexes are held aside, and when the panel has no outline points the first of
 * them becomes the panel contour. Each contour is then closed by appending its first vertex if
 * needed.
 */
using netCore;
using netCore.Model;
using netDxf.Entities;
using netHoleModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Obledex.Phoenix.LogService;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// 设置xml面信息
        /// </summary>
        /// <param name="itemXml"></param>
        /// <param name="operatePlane"></param>
        private static void SetXmlFaceInfomation(XmlElement itemXml, netToolLib.OperatePlaneFlags operatePlane)
        {
            // Face codes are Front 0, Bottom 1, Back 2, Right 3, Left 4, Top 5 and OtherSide 6.
            // Any other flag value writes nothing, so a Face attribute already on the element
            // stays as it was.
            switch (operatePlane)
            {
                case netToolLib.OperatePlaneFlags.Back:
                    itemXml.SetAttribute("Face", "2");
                    break;
                case netToolLib.OperatePlaneFlags.Bottom:
                    itemXml.SetAttribute("Face", "1");
                    break;
                case netToolLib.OperatePlaneFlags.Left:
                    itemXml.SetAttribute("Face", "4");
                    break;
                case netToolLib.OperatePlaneFlags.Right:
                    itemXml.SetAttribute("Face", "3");
                    break;
                case netToolLib.OperatePlaneFlags.Top:
                    itemXml.SetAttribute("Face", "5");
                    break;
                case netToolLib.OperatePlaneFlags.OtherSide:
                    itemXml.SetAttribute("Face", "6");
                    break;
                case netToolLib.OperatePlaneFlags.Front:
                    itemXml.SetAttribute("Face", "0");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置xml面信息
        /// </summary>
        /// <param name="itemXml"></param>
        /// <param name="operatePlane"></param>
        private static void SetXmlCustomerFaceInfomation(XmlElement itemXml, string attrName, netToolLib.OperatePlaneFlags operatePlane)
        {
            // Uses the same codes as SetXmlFaceInfomation but under the attribute name the caller
            // passes. Front falls through to default, so Front, like unknown flags, writes no
            // attribute.
            switch (operatePlane)
            {
                case netToolLib.OperatePlaneFlags.Back:
                    itemXml.SetAttribute(attrName, "2");
                    break;
                case netToolLib.OperatePlaneFlags.Bottom:
                    itemXml.SetAttribute(attrName, "1");
                    break;
                case netToolLib.OperatePlaneFlags.Left:
                    itemXml.SetAttribute(attrName, "4");
                    break;
                case netToolLib.OperatePlaneFlags.Right:
                    itemXml.SetAttribute(attrName, "3");
                    break;
                case netToolLib.OperatePlaneFlags.Top:
                    itemXml.SetAttribute(attrName, "5");
                    break;
                case netToolLib.OperatePlaneFlags.OtherSide:
                    itemXml.SetAttribute(attrName, "6");
                    break;
                case netToolLib.OperatePlaneFlags.Front:
                default:
                    break;
            }
        }

        /// <summary>
        /// 伟伦xml板件
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static List<CPanel> GetPanelsFromWeiLunXml(XmlDocument xml,GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            var dt_panels = new List<CPanel>();
            // id holds the raw ID attribute of the panel being read and only tags the log entry on
            // failure. It stays empty for panels whose ID is generated below.
            string id = "";
            // Any failure while reading is logged with the current id and rethrown. This includes
            // a missing Root, Project or Panels element, where SelectSingleNode returns null and
            // the chained call throws.
            try
            {
                //排版机xml
                XmlNodeList xnl_panel = xml.SelectSingleNode("Root").SelectSingleNode("Project").SelectSingleNode("Panels").SelectNodes("Panel");

                foreach (XmlNode node in xnl_panel)
                {

                    CPanel panel = new CPanel();
                    XmlElement xe1 = (XmlElement)node;
                    panel.PID = xe1.GetAttribute("ID");
                    id = panel.PID;
                    if (string.IsNullOrEmpty(panel.PID))
                    {
                        // The fallback ID is the local time to the millisecond plus the number of
                        // panels already read. That suffix is this panel's index in the list, so
                        // two ID-less panels built in the same millisecond still differ.
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + dt_panels.Count;
                    }

                    panel.Name = xe1.GetAttribute("Name");
                    // double.Parse throws on a missing or malformed number. The catch below logs
                    // it and rethrows, so the import fails rather than returning the panels read so far.
                    panel.Width = double.Parse(xe1.GetAttribute("Width"));
                    panel.Length = double.Parse(xe1.GetAttribute("Length"));
                    panel.Thickness = double.Parse(xe1.GetAttribute("Thickness"));
                    panel.Material = xe1.GetAttribute("Material");
                    /**设置颗粒**/
                    string GrainStr = xe1.GetAttribute("Grain");
                    // Every Grain value, "L" or anything else, sets Grain to 0, so the attribute
                    // does not change the result.
                    switch (GrainStr)
                    {
                        case "L":
                            panel.Grain = 0;
                            break;
                        default:
                            panel.Grain = 0;
                            break;
                    }
                    #region 轮廓转换
                    // Collects this panel's type 3 machinings that IsOutMachingByVertexes accepts;
                    // they are contour candidates and never go into panel.Machines.
                    List<CMachining> huituMachings = new List<CMachining>();
                    // Child elements are handled in document order. Names other than
                    // Outline/OutLine, EdgeGroup and Machines are ignored.
                    foreach (XmlNode itemNode in xe1.ChildNodes)
                    {
                        switch (itemNode.Name)
                        {
                            //轮廓
                            case "Outline":
                            case "OutLine":
                                foreach (XmlElement xep1 in itemNode.SelectNodes("Point"))
                                {
                                    CXHPoint point = new CXHPoint();
                                    // X and Y must parse. A missing or malformed Radius leaves 0,
                                    // which yields a straight segment when the outline is turned
                                    // into vertexes below.
                                    point.X = double.Parse(xep1.GetAttribute("X"));
                                    point.Y = double.Parse(xep1.GetAttribute("Y"));
                                    double.TryParse(xep1.GetAttribute("Radius"), out point.Radius);
                                    panel.Points.Add(point);
                                }
                                break;
                            //封边
                            case "EdgeGroup":
                                string edgeF = string.Empty, edgeB = string.Empty, edgeL = string.Empty, edgeR = string.Empty;
                                foreach (XmlElement xep2 in itemNode.SelectNodes("Edge"))
                                {
                                    CEdge edge = new CEdge();
                                    edge.Meterial = xep2.GetAttribute("Meterial");
                                    edge.Thickness = double.Parse(xep2.GetAttribute("Thickness"));
                                    edge.Face = ushort.Parse(xep2.GetAttribute("Face"));
                                    // Face 2 fills the first EdgeFBLR slot, face 1 the second,
                                    // face 4 the third and face 3 the fourth. Other faces are
                                    // parsed but ignored, and a later edge on the same face
                                    // overwrites an earlier one.
                                    if (edge.Face == 2)
                                    {
                                        edgeF = edge.Thickness.ToString();
                                    }
                                    else if (edge.Face == 1)
                                    {
                                        edgeB = edge.Thickness.ToString();
                                    }
                                    else if (edge.Face == 4)
                                    {
                                        edgeL = edge.Thickness.ToString();
                                    }
                                    else if (edge.Face == 3)
                                    {
                                        edgeR = edge.Thickness.ToString();
                                    }
                                }
                                // If any slot is missing, EdgeFBLR stays unset; continue just
                                // moves to the next child node, and a contour machining's edge
                                // thickness may fill it later. Example: thicknesses 1, 2, 1, 2 on
                                // faces 2, 1, 4, 3 give "1,2,1,2".
                                if (string.IsNullOrEmpty(edgeF) ||
                                    string.IsNullOrEmpty(edgeB) ||
                                    string.IsNullOrEmpty(edgeL) ||
                                    string.IsNullOrEmpty(edgeR))
                                {
                                    continue;
                                }
                                panel.EdgeFBLR = edgeF + "," + edgeB + "," + edgeL + "," + edgeR;
                                break;

                            //加工
                            case "Machines":
                                foreach (XmlElement xep3 in itemNode.SelectNodes("Machining"))
                                {
                                    CMachining machining = new CMachining();
                                    machining.ID = xep3.GetAttribute("ID");

                                    // Type, IsGenCode and Face must be valid ushort text or the
                                    // whole import fails. IsEnable starts true only for IsGenCode
                                    // 2.
                                    machining.Type = ushort.Parse(xep3.GetAttribute("Type"));
                                    machining.IsGenCode = ushort.Parse(xep3.GetAttribute("IsGenCode"));
                                    machining.IsEnable = machining.IsGenCode == 2;
                                    machining.Face = ushort.Parse(xep3.GetAttribute("Face"));
                                    machining.X = double.Parse(xep3.GetAttribute("X"));
                                    machining.Y = double.Parse(xep3.GetAttribute("Y"));
                                    // hasZ is taken before parsing because TryParse leaves Z at 0
                                    // both when the attribute is absent and when it is malformed.
                                    // Only absence triggers the type 2 default further down.
                                    bool hasZ = xep3.HasAttribute("Z");
                                    double.TryParse(xep3.GetAttribute("Z"), out machining.Z);
                                    machining.ToolOffset = xep3.GetAttribute("ToolOffset");
                                    //正面
                                    if (machining.Face == 6 && machining.Type == 4)
                                    {
                                        if (machining.ToolOffset == "左")
                                        {
                                            machining.ToolOffset = "右";
                                        }
                                        else if (machining.ToolOffset == "右")
                                        {
                                            machining.ToolOffset = "左";
                                        }
                                    }
                                    if (xep3.HasAttribute("ToolName"))
                                    {
                                        machining.ToolNumber = xep3.GetAttribute("ToolName");
                                    }
                                    // ProcessParames must be a Dictionary<string, object> holding
                                    // ToolMatchInfoes, or the cast or lookup throws and the import
                                    // fails. The value is dynamic, so the matching calls bind at
                                    // run time.
                                    dynamic arr = ((Dictionary<string, object>)sixSideDrillParamUtil.ProcessParames)["ToolMatchInfoes"];
                                    // MatchXmlTool takes ToolNumber by reference and may replace
                                    // it. Both branches read Depth, Diameter and Width alike. On a
                                    // failed name match a diameter match is tried, and on success
                                    // the ToolNumber it leaves is parsed as the width and then
                                    // cleared, so the machining keeps no tool name.
                                    if (ToolMatchInfoUtil.MatchXmlTool(arr, ref machining.ToolNumber))
                                    {
                                        double.TryParse(xep3.GetAttribute("Depth"), out machining.Depth);
                                        double.TryParse(xep3.GetAttribute("Diameter"), out machining.Diameter);
                                        double.TryParse(xep3.GetAttribute("Width"), out machining.Width);
                                    }
                                    else
                                    {
                                        double.TryParse(xep3.GetAttribute("Depth"), out machining.Depth);
                                        double.TryParse(xep3.GetAttribute("Diameter"), out machining.Diameter);
                                        double.TryParse(xep3.GetAttribute("Width"), out machining.Width);
                                        if (ToolMatchInfoUtil.MatchXmlToolDiameter(arr, ref machining.ToolNumber))
                                        {
                                            double.TryParse(machining.ToolNumber, out machining.Width);
                                            machining.ToolNumber = "";
                                        }
                                    }
                                    double.TryParse(xep3.GetAttribute("EndX"), out machining.EndX);
                                    double.TryParse(xep3.GetAttribute("EndY"), out machining.EndY);
                                    double.TryParse(xep3.GetAttribute("EndZ"), out machining.EndZ);
                                    // Pocket defaults to 0. Only IsArea text that bool.TryParse
                                    // reads as true (case-insensitive "true") marks a closed
                                    // pocket; "1" or malformed text counts as false.
                                    machining.Pocket = 0;
                                    if (xep3.HasAttribute("IsArea"))
                                    {
                                        bool isPocket;
                                        bool.TryParse(xep3.GetAttribute("IsArea"), out isPocket);
                                        if (isPocket)
                                        {
                                            machining.Pocket = 1;
                                            machining.IsClosed = 1;
                                        }

                                    }
                                    // A type 3 on face 5 or higher that is not a pocket and still
                                    // has a tool name gets VertexesType 6. A ToolNumber cleared by
                                    // the diameter match above excludes it.
                                    if (machining.Type == 3 && machining.Face >= 5 && machining.Pocket < 1 && !string.IsNullOrEmpty(machining.ToolNumber))
                                    {
                                        machining.VertexesType = 6;
                                    }
                                    if (xep3.HasAttribute("EdgeABThickness"))
                                    {
                                        double.TryParse(xep3.GetAttribute("EdgeABThickness"), out machining.EdgeThickness);
                                    }
                                    if (machining.Type == 3)
                                    {
                                        //上下 前后
                                        if (machining.Face == 1 || machining.Face == 2 || machining.Face == 3 || machining.Face == 4)
                                        {
                                            // On faces 1 to 4, IsGenCode 1 also enables a type 3
                                            // machining when the IsWLXMLType3SideGenCode1Process
                                            // setting is on.
                                            if (machining.IsGenCode == 1 && sixSideDrillParamUtil.IsWLXMLType3SideGenCode1Process)
                                            {
                                                machining.IsEnable = true;
                                            }
                                        }
                                        var lines = xep3.SelectSingleNode("Lines");
                                        // Without a Lines element, continue skips the rest of this
                                        // body. The type 3 machining then joins neither
                                        // panel.Machines nor the contour candidates and is
                                        // dropped.
                                        if (lines == null)
                                        {
                                            continue;
                                        }
                                        var xml_CornerLines = lines.SelectNodes("Line");
                                        List<CCornerLinePoint> cornerLinePoints = new List<CCornerLinePoint>();
                                        foreach (XmlElement item in xml_CornerLines)
                                        {
                                            CCornerLinePoint cornerLinePoint = new CCornerLinePoint();
                                            int.TryParse(item.GetAttribute("LineID"), out cornerLinePoint.LineID);
                                            double.TryParse(item.GetAttribute("EndX"), out cornerLinePoint.EndX);
                                            double.TryParse(item.GetAttribute("EndY"), out cornerLinePoint.EndY);
                                            if (item.HasAttribute("EndZ"))
                                            {
                                                // A Line's EndZ is written to the machining itself,
                                                // so with several lines the last one carrying EndZ
                                                // wins.
                                                double.TryParse(item.GetAttribute("EndZ"), out machining.EndZ);
                                            }
                                            double.TryParse(item.GetAttribute("Angle"), out cornerLinePoint.Angle);
                                            cornerLinePoints.Add(cornerLinePoint);
                                        }
                                        // The polyline starts at the machining's X, Y. Each line
                                        // appends its end point and sets the bulge of the vertex
                                        // before it to tan(-Angle in radians / 4). Example: Angle
                                        // 90 gives tan(-π/8) ≈ -0.414, a quarter arc turning
                                        // clockwise in the DXF bulge convention. Angle 0 gives a
                                        // straight segment.
                                        List<LwPolylineVertex> vs = new List<LwPolylineVertex>();
                                        vs.Add(new LwPolylineVertex(machining.X, machining.Y));
                                        for (int i = 0; i < cornerLinePoints.Count; i++)
                                        {
                                            vs.Add(new LwPolylineVertex(cornerLinePoints[i].EndX, cornerLinePoints[i].EndY));
                                            vs[vs.Count - 2].Bulge = Math.Tan(-cornerLinePoints[i].Angle * (Math.PI / 180) / 4);
                                        }
                                        machining.Vertexes.AddRange(vs);
                                    }

                                    // A type 2 machining with no Z attribute gets Z equal to the
                                    // panel thickness on face 5, and 0 on any other face.
                                    if (!hasZ && machining.Type == 2)
                                    {
                                        machining.Z = machining.Face == 5 ? panel.Thickness : 0;
                                    }
                                    // Only type 3 polylines can become contour candidates. Every
                                    // other machining that reaches this point goes to
                                    // panel.Machines.
                                    if (machining.Type == 3 && IsOutMachingByVertexes(machining.Vertexes, machining.Depth, panel.Length, panel.Width, panel.Thickness))
                                    {
                                        huituMachings.Add(machining);
                                    }
                                    else
                                    {
                                        panel.Machines.Add(machining);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // Outline points take priority. When present, any contour machinings collected
                    // above are discarded.
                    if (panel.Points.Count > 0)
                    {
                        for (int i = 0; i < panel.Points.Count; i++)
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));
                            // A point's Radius describes the arc to the next point, so the bulge
                            // goes on the previous vertex. It is the tangent of a quarter of
                            // GetArcSmallSweepAngle for the two positions and |Radius|, negated
                            // for a negative Radius. The last point's Radius has no following
                            // point in this loop and so no effect.
                            if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                            {
                                var tanAngle = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                                if (panel.Points[i - 1].Radius < 0)
                                {
                                    tanAngle = tanAngle * -1;
                                }
                                panel.Vertexes[panel.Vertexes.Count - 2].Bulge = tanAngle;
                            }
                        }
                    }
                    else if (huituMachings.Count > 0)
                    {
                        // With no outline, the first contour machining's vertex list becomes the
                        // panel outline as the same list object, so the closing vertex below is
                        // added to it too. Its edge thickness fills all four EdgeFBLR slots only
                        // when EdgeGroup left them unset; for example, 1 gives
                        // "1.00,1.00,1.00,1.00".
                        panel.Vertexes = huituMachings[0].Vertexes;
                        if (string.IsNullOrEmpty(panel.EdgeFBLR) && huituMachings[0].EdgeThickness > 0)
                        {
                            var et = huituMachings[0].EdgeThickness.ToString("0.00");
                            panel.EdgeFBLR = et + "," + et + "," + et + "," + et;
                        }
                    }
                    if (panel.Vertexes.Count > 0)
                    {
                        // Closes the contour by appending a copy of the first position when the
                        // last one differs. This comparison is exact, unlike the 0.1 tolerance in
                        // IsOutMachingByVertexes.
                        var point = panel.Vertexes[0].Position;
                        if (!point.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                        }
                    }
                    #endregion
                    dt_panels.Add(panel);
                }
            }
            catch (Exception ex)
            {
                // The entry carries the raw ID of the failing panel, which is empty if it had
                // none. throw rethrows the original exception with its stack trace.
                Log.Information(id + "：" + ex.Message);
                throw;
            }
            return dt_panels;
        }


        /// <summary>
        /// 判断是否是要输出的回形铣
        /// </summary>
        /// <param name="vertexes"></param>
        /// <param name="machingdepth"></param>
        /// <param name="panellength"></param>
        /// <param name="panelwidth"></param>
        /// <param name="panelthickness"></param>
        /// <returns></returns>
        private static bool IsOutMachingByVertexes(List<LwPolylineVertex> vertexes,double machingdepth, double panellength, double panelwidth, double panelthickness)
        {
            // Rejects paths that cut less deep than the panel thickness (5e-05 tolerance), that
            // have fewer than three vertexes, or whose end lies more than 0.1 from the start.
            if (machingdepth<panelthickness-5e-05 || vertexes.Count < 3 || !vertexes[0].Position.Equals(vertexes[vertexes.Count - 1].Position,0.1))
            {
                return false;
            }
            // The Y extent is compared with the panel width and the X extent with the panel
            // length. Both must reach past the panel, so a path lying inside it returns false.
            var max = vertexes.Max(o => o.Position.Y);
            var min = vertexes.Min(o => o.Position.Y);
            var maxX = vertexes.Max(o => o.Position.X);
            var minX = vertexes.Min(o => o.Position.X);
            if (max - min < panelwidth +5e-05 || maxX - minX < panellength + 5e-05)
            {
                return false;
            }
            // Returns true at the first segment that lies on a panel edge line and spans almost
            // the whole edge. That is a vertical segment at X 0 or X equal to the length and
            // longer than width - 5e-05, or a horizontal one at Y 0 or Y equal to the width and
            // longer than length - 5e-05. Example: a 600 × 400 × 18 panel, depth 18, and path
            // (0,-5),(0,405),(605,405),(605,-5),(0,-5). The extents 605 and 410 pass, and the
            // first segment at X 0 spans 410, so the result is true.
            for (int i = 0; i < vertexes.Count - 1; i++)
            {
                if (vertexes[i + 1].Position.X != vertexes[i].Position.X || (!(vertexes[i].Position.X > -5e-05 && vertexes[i].Position.X < 5e-05) && !(vertexes[i].Position.X > panellength - 5e-05 && vertexes[i].Position.X< panellength + 5e-05)) ||  Math.Abs(vertexes[i + 1].Position.Y - vertexes[i].Position.Y) <= panelwidth - 5e-05  )
                {
                    // The segment is not a qualifying vertical one. It can still qualify as
                    // horizontal if its two Y values are exactly equal, it sits at Y 0 or Y equal
                    // to the width, and its length exceeds length - 5e-05; otherwise the next
                    // segment is tried.
                    if (vertexes[i + 1].Position.Y != vertexes[i].Position.Y)
                    {
                        continue;
                    }
                    if (!((vertexes[i].Position.Y > -5e-05 && vertexes[i].Position.Y < 5e-05) ||( vertexes[i].Position.Y > panelwidth - 5e-05 && vertexes[i].Position.Y < panelwidth + 5e-05)))
                    {
                        continue;
                    }
                    if (Math.Abs(vertexes[i + 1].Position.X - vertexes[i].Position.X) <= panellength -5e-05)
                    {
                        continue;
                    }
                }
                return true;
            }
            // No segment follows a panel edge, so the path is not taken as an outer contour.
            return false;
        }
    }
}
