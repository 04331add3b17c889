/*
 * Reads an XML export laid out as Root/Project/Panels/Panel into CPanel objects, and writes plane
 * codes into XML attributes. For each panel it reads size and material, then outline points,
 * edge-band thicknesses and machinings. From these it builds a closed vertex polyline, taken
 * either from the outline or from a through-cut milling contour that IsOutMachingByVertexes
 * recognises. Last, it moves edge machinings that sit one depth inside a panel edge onto that
 * edge. Tool names are resolved through ToolMatchInfoUtil using the "ToolMatchInfoes" entry of the
 * passed parameter object. The two face helpers map OperatePlaneFlags onto digit codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using netCore.Model;
using netDxf.Entities;
using netHoleModel;
using Obledex.Phoenix.LogService;
using netCore;
using netToolLib;
using netModel.netBmp;
using netModel.netHole;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Writes the plane as a digit into the "Face" attribute: 下平面 1, 上平面 2, 内侧面 3, 外侧面 4, 封边前面
        /// 5, 封边后面 6 and 未知 0. Any other value leaves the attribute untouched, so a Face value
        /// already on the element survives.
        /// </summary>
        private static void SetXmlFaceInfomation(XmlElement itemXml, OperatePlaneFlags operatePlane)
        {
            switch (operatePlane)
            {
                case OperatePlaneFlags.上平面:
                    itemXml.SetAttribute("Face", "2");
                    break;
                case OperatePlaneFlags.下平面:
                    itemXml.SetAttribute("Face", "1");
                    break;
                case OperatePlaneFlags.外侧面:
                    itemXml.SetAttribute("Face", "4");
                    break;
                case OperatePlaneFlags.内侧面:
                    itemXml.SetAttribute("Face", "3");
                    break;
                case OperatePlaneFlags.封边前面:
                    itemXml.SetAttribute("Face", "5");
                    break;
                case OperatePlaneFlags.封边后面:
                    itemXml.SetAttribute("Face", "6");
                    break;
                case OperatePlaneFlags.未知:
                    itemXml.SetAttribute("Face", "0");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the same digit mapping as SetXmlFaceInfomation but writes into the attribute named
        /// by attrName. 未知 has no case here, so an unknown plane writes nothing rather than "0".
        /// </summary>
        private static void SetXmlCustomerFaceInfomation(XmlElement itemXml, string attrName, OperatePlaneFlags operatePlane)
        {
            switch (operatePlane)
            {
                case OperatePlaneFlags.上平面:
                    itemXml.SetAttribute(attrName, "2");
                    break;
                case OperatePlaneFlags.下平面:
                    itemXml.SetAttribute(attrName, "1");
                    break;
                case OperatePlaneFlags.外侧面:
                    itemXml.SetAttribute(attrName, "4");
                    break;
                case OperatePlaneFlags.内侧面:
                    itemXml.SetAttribute(attrName, "3");
                    break;
                case OperatePlaneFlags.封边前面:
                    itemXml.SetAttribute(attrName, "5");
                    break;
                case OperatePlaneFlags.封边后面:
                    itemXml.SetAttribute(attrName, "6");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据卫伦格式的XML文件获取板件集合
        /// </summary>
        public static List<CPanel> GetPanelsFromWeiLunXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            var panels = new List<CPanel>();

            var pID = "";
            // If Root, Project or Panels is missing, SelectSingleNode yields null and the chained
            // call throws, which lands in the catch below.
            try
            {
                //获取板件
                foreach (XmlNode panelXml in xml.SelectSingleNode("Root").
                       SelectSingleNode("Project").SelectSingleNode("Panels").
                       SelectNodes("Panel"))
                {
                    var panel = new CPanel();
                    var panelNode = (XmlElement)panelXml;
                    panel.PID = panelNode.GetAttribute("ID");
                    // pID is taken before an empty ID is replaced by a timestamp plus "-" and the
                    // count of panels already added (the third panel read gets "-2"). So the log
                    // in the catch shows the raw, possibly empty, ID.
                    pID = panel.PID;

                    //没有订单号，生成一个订单号
                    if (string.IsNullOrEmpty(panel.PID))
                    {
                        //订单号：日期+序号
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + panels.Count;
                    }
                    panel.Name = panelNode.GetAttribute("Name");
                    // Width, Length and Thickness use double.Parse, so a missing or bad value
                    // throws. The outer catch logs it and rethrows, so the import fails rather
                    // than returning only the panels already added.
                    panel.Width = double.Parse(panelNode.GetAttribute("Width"));
                    panel.Length = double.Parse(panelNode.GetAttribute("Length"));
                    panel.Thickness = double.Parse(panelNode.GetAttribute("Thickness"));
                    panel.Material = panelNode.GetAttribute("Material");
                    switch (panelNode.GetAttribute("Grain"))
                    {
                        case "L":
                            //长度方向
                            panel.Grain = GrainTypeFlags.未知;
                            break;
                        default:
                            panel.Grain = GrainTypeFlags.未知;
                            break;
                    }


                    // Collects milling contours that IsOutMachingByVertexes judges to cut around
                    // the whole panel. They are kept out of panel.Machines, and only the first one
                    // can stand in for the panel outline below.
                    var pocketMachines = new List<CMachining>();
                    foreach (XmlNode node in panelNode.ChildNodes)
                    {
                        // Children are matched by element name, with both the "Outline" and
                        // "OutLine" spellings accepted; any other child is ignored.
                        switch (node.Name)
                        {
                            case "Outline":
                            case "OutLine":
                                foreach (XmlElement outlinePoint in node.SelectNodes("Point"))
                                {
                                    var p = new CXHPoint();
                                    p.X = double.Parse(outlinePoint.GetAttribute("X"));
                                    p.Y = double.Parse(outlinePoint.GetAttribute("Y"));
                                    // Radius is optional; TryParse leaves 0 when it is missing or
                                    // unreadable, which later means a straight segment. X and Y
                                    // use Parse and throw instead.
                                    double.TryParse(outlinePoint.GetAttribute("Radius"), out p.Radius);
                                    panel.Points.Add(p);
                                }
                                break;
                            case "EdgeGroup":
                                string edgeThickness_F = string.Empty, edgeThickness_B = string.Empty, edgeThickness_L = string.Empty, edgeThickness_R = string.Empty;
                                foreach (XmlElement edgeXml in node.SelectNodes("Edge"))
                                {
                                    var edge = new CEdge();
                                    edge.Meterial = edgeXml.GetAttribute("Meterial");
                                    edge.Thickness = double.Parse(edgeXml.GetAttribute("Thickness"));
                                    // Face must parse as a ushort. The four strings fill from
                                    // faces A, B, C and D, and a repeated face overwrites the
                                    // earlier thickness.
                                    edge.Face = ushort.Parse(edgeXml.GetAttribute("Face"));
                                    if (edge.Face == (ushort)EdgeABCDType.A型面)
                                        edgeThickness_F = edge.Thickness.ToString();
                                    else if (edge.Face == (ushort)EdgeABCDType.B型面)
                                        edgeThickness_B = edge.Thickness.ToString();
                                    else if (edge.Face == (ushort)EdgeABCDType.C型面)
                                        edgeThickness_L = edge.Thickness.ToString();
                                    else if (edge.Face == (ushort)EdgeABCDType.D型面)
                                        edgeThickness_R = edge.Thickness.ToString();
                                }
                                // EdgeFBLR is set only when all four faces were seen, in the order
                                // A, B, C, D; thicknesses 1, 1, 0.5, 0.5 give "1,1,0.5,0.5". A
                                // partial group leaves it empty, so the pocket fallback further
                                // down may fill it.
                                if (!(string.IsNullOrEmpty(edgeThickness_F) || string.IsNullOrEmpty(edgeThickness_B) ||
                                    string.IsNullOrEmpty(edgeThickness_L) || string.IsNullOrEmpty(edgeThickness_R)))
                                    panel.EdgeFBLR = edgeThickness_F + "," + edgeThickness_B + "," + edgeThickness_L + "," + edgeThickness_R;



                                break;
                            case "Machines":
                                foreach (XmlElement machiningXml in node.SelectNodes("Machining"))
                                {
                                    var m = new CMachining();
                                    m.ID = machiningXml.GetAttribute("ID");
                                    // Type, IsGenCode, Face, X and Y are required and throw
                                    // through Parse. The attributes read later are optional and
                                    // default to 0 through TryParse.
                                    m.Type = ushort.Parse(machiningXml.GetAttribute("Type"));
                                    m.IsGenCode = ushort.Parse(machiningXml.GetAttribute("IsGenCode"));
                                    // IsEnable starts true only for 开机生成Gcode; the milling branch
                                    // below may still switch it on.
                                    m.IsEnable = m.IsGenCode == (ushort)IsGenCodeFlags.开机生成Gcode;
                                    m.Face = ushort.Parse(machiningXml.GetAttribute("Face"));
                                    m.X = double.Parse(machiningXml.GetAttribute("X"));
                                    m.Y = double.Parse(machiningXml.GetAttribute("Y"));
                                    // 20240620-add 通过校验位来检查 XML 中是否存在 Z 属性时，存在输入文件中有Z位与校验位不一致的情况
                                    var existZ = machiningXml.HasAttribute("Z");
                                    // existZ is read first because a missing Z and an explicit Z
                                    // of 0 both leave m.Z at 0. Only the flag tells them apart for
                                    // the drilling default further down.
                                    double.TryParse(machiningXml.GetAttribute("Z"), out m.Z);
                                    m.ToolOffset = machiningXml.GetAttribute("ToolOffset");

                                    // Only for 边加工 on 封边后面 are the 左 and 右 tool offsets swapped;
                                    // other offset values and faces are left as read.
                                    if (m.Face == (ushort)PanelFaceType.封边后面 && m.Type == (ushort)MachiningTypeFlags.边加工)
                                    {
                                        //卫伦软件的 边加工 左右 设计机制，与加工坐标系不一致，反向下刀来确保切割正确
                                        if (m.ToolOffset == "左")
                                        {
                                            m.ToolOffset = "右";
                                        }
                                        else if (m.ToolOffset == "右")
                                        {
                                            m.ToolOffset = "左";
                                        }
                                    }

                                    if (machiningXml.HasAttribute("ToolName"))
                                    {
                                        //有刀具信息直接用
                                        m.ToolNumber = machiningXml.GetAttribute("ToolName");
                                    }
                                    dynamic toolMatchInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];
                                    // MatchXmlTool may rewrite ToolNumber through ref, which holds
                                    // ToolName when the attribute exists. Its result decides
                                    // whether the diameter fallback runs.
                                    bool isNeedMatchTool = ToolMatchInfoUtil.MatchXmlTool(toolMatchInfoes, ref m.ToolNumber);
                                    double.TryParse(machiningXml.GetAttribute("Depth"), out m.Depth);
                                    double.TryParse(machiningXml.GetAttribute("Diameter"), out m.Diameter);
                                    double.TryParse(machiningXml.GetAttribute("Width"), out m.Width);
                                    // Width from the XML is read first, so when the diameter
                                    // fallback matches, the number left in ToolNumber overwrites
                                    // it and ToolNumber is cleared. If that text is not numeric,
                                    // TryParse sets Width to 0.
                                    if (!isNeedMatchTool)
                                    {
                                        //没有匹配到刀具，可能有宽度转刀名简写
                                        if (ToolMatchInfoUtil.MatchXmlToolDiameter(toolMatchInfoes, ref m.ToolNumber))
                                        {
                                            //如果是刀具直径，可以使用宽度算法
                                            double.TryParse(m.ToolNumber, out m.Width);
                                            //指定新的加工方法
                                            m.ToolNumber = "";
                                        }
                                    }

                                    // These end coordinates are optional; for milling, EndZ may be
                                    // replaced again by a Line's EndZ below.
                                    double.TryParse(machiningXml.GetAttribute("EndX"), out m.EndX);
                                    double.TryParse(machiningXml.GetAttribute("EndY"), out m.EndY);
                                    double.TryParse(machiningXml.GetAttribute("EndZ"), out m.EndZ);
                                    // Pocket and IsClosed become 1 only when IsArea parses as a
                                    // boolean true. bool.TryParse accepts "true" in any letter
                                    // case but not "1", which leaves a normal machining.
                                    m.Pocket = 0;
                                    if (machiningXml.HasAttribute("IsArea")) //是否是腔体
                                    {
                                        var isArea = false;
                                        bool.TryParse(machiningXml.GetAttribute("IsArea"), out isArea);
                                        if (isArea)
                                        {
                                            m.Pocket = 1;
                                            m.IsClosed = 1;
                                        }
                                    }
                                    // VertexesType 6 is given only to non-pocket milling that has
                                    // a tool and lies on the faces numbered from 封边前面 upward.
                                    if (m.Type == (ushort)MachiningTypeFlags.铣削
                                        && m.Face >= (ushort)PanelFaceType.封边前面
                                        && m.Pocket < 1
                                        && !string.IsNullOrEmpty(m.ToolNumber))
                                    {
                                        //直线型的项圈，尽可能不走三方法，以免连接路径冲突
                                        m.VertexesType = 6;
                                    }

                                    // EdgeThickness is read only when EdgeABThickness exists. It
                                    // reaches the panel's edge string only through the first
                                    // pocket contour.
                                    if (machiningXml.HasAttribute("EdgeABThickness"))
                                    {
                                        double.TryParse(machiningXml.GetAttribute("EdgeABThickness"), out m.EdgeThickness);
                                    }
                                    // Milling on the faces from 上平面 to 内侧面 that the file marks
                                    // 机器不生成Gcode is still enabled when
                                    // IsWLXMLType3SideGenCode1Process is set.
                                    if (m.Type == (ushort)MachiningTypeFlags.铣削)
                                    {
                                        //铣削，标示不生成代码，实际需要生成代码
                                        if (m.Face >= (ushort)PanelFaceType.上平面
                                            && m.Face <= (ushort)PanelFaceType.内侧面
                                            && m.IsGenCode == (ushort)IsGenCodeFlags.机器不生成Gcode
                                            && sixSideDrillParamUtil.IsWLXMLType3SideGenCode1Process)
                                        {
                                            m.IsEnable = true;
                                        }
                                        var linesXml = machiningXml.SelectSingleNode("Lines");
                                        if (linesXml == null)
                                        {
                                            // Without a Lines child, continue skips the rest of
                                            // this machining, so it is added to neither list and
                                            // gets no Z default.
                                            continue;
                                        }
                                        var lineXmls = linesXml.SelectNodes("Line");
                                        var lines = new List<CCornerLinePoint>();
                                        foreach (XmlElement lineXml in lineXmls)
                                        {
                                            var line = new CCornerLinePoint();
                                            int.TryParse(lineXml.GetAttribute("LineID"), out line.LineID);
                                            double.TryParse(lineXml.GetAttribute("EndX"), out line.EndX);
                                            double.TryParse(lineXml.GetAttribute("EndY"), out line.EndY);
                                            if (lineXml.HasAttribute("EndZ"))
                                            {
                                                //20220608 end为0 的会丢失角度信息
                                                double.TryParse(lineXml.GetAttribute("EndZ"), out m.EndZ);
                                            }
                                            double.TryParse(lineXml.GetAttribute("Angle"), out line.Angle);
                                            lines.Add(line);
                                        }
                                        //设置点位信息
                                        var pointlist = new List<LwPolylineVertex>();
                                        //设置起点
                                        pointlist.Add(new LwPolylineVertex(m.X, m.Y));
                                        // The contour starts at the machining's X and Y, and each
                                        // line end adds a vertex. The line's Angle, in degrees,
                                        // sets the bulge of the vertex before it as tan(-radians /
                                        // 4), so 0 gives a straight segment and 90 gives about
                                        // -0.414. The flipped sign makes a positive Angle a
                                        // clockwise arc in the DXF bulge convention.
                                        for (int i = 0; i < lines.Count; i++)
                                        {
                                            pointlist.Add(new LwPolylineVertex(lines[i].EndX, lines[i].EndY));
                                            pointlist[pointlist.Count - 2].Bulge = Math.Tan(-lines[i].Angle * (Math.PI / 180) / 4);
                                        }
                                        m.Vertexes.AddRange(pointlist);
                                    }
                                    if (!existZ)
                                    {
                                        //旧的XML不能识别Z坐标,20240620-add
                                        if (m.Type == (ushort)MachiningTypeFlags.钻孔)
                                        {
                                            // When the file has no Z at all, a drilling on 封边前面
                                            // starts at the panel thickness and any other drilling
                                            // starts at 0. A Z that is present but unreadable
                                            // stays 0.
                                            m.Z = m.Face == (ushort)PanelFaceType.封边前面 ? panel.Thickness : 0;
                                        }
                                    }
                                    // Milling that cuts around the whole panel goes to
                                    // pocketMachines instead of panel.Machines. It is therefore
                                    // not moved by the edge snapping below.
                                    if (m.Type == (ushort)MachiningTypeFlags.铣削
                                        && IsOutMachingByVertexes(m.Vertexes, m.Depth, panel.Length, panel.Width, panel.Thickness))
                                    {
                                        pocketMachines.Add(m);
                                    }
                                    else
                                    {
                                        panel.Machines.Add(m);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    //有顶点
                    if (panel.Points.Count > 0)
                    {
                        // Outline points become vertices in order. A nonzero Radius on a point
                        // turns the segment from it to the next point into an arc, stored as the
                        // bulge of the earlier vertex.
                        for (int i = 0; i < panel.Points.Count; i++)
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));
                            if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                            {
                                // The bulge is the tangent of a quarter of the small sweep angle
                                // for that chord and |Radius|. It is made negative when Radius is
                                // negative, which reverses the arc's direction.
                                var mitre = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position,
                                        panel.Vertexes[panel.Vertexes.Count - 1].Position,
                                        Math.Abs(panel.Points[i - 1].Radius)) / 4);
                                if (panel.Points[i - 1].Radius < 0)
                                {
                                    mitre = mitre * -1;
                                }
                                panel.Vertexes[panel.Vertexes.Count - 2].Bulge = mitre;
                            }
                        }
                    }
                    else if (pocketMachines.Count > 0)
                    {
                        // With no outline points, the first pocket milling contour serves as the
                        // panel outline. When no complete EdgeGroup set EdgeFBLR, that contour's
                        // EdgeThickness fills all four sides, so 1 becomes "1.00,1.00,1.00,1.00".
                        panel.Vertexes = pocketMachines[0].Vertexes;
                        if (string.IsNullOrEmpty(panel.EdgeFBLR) && pocketMachines[0].EdgeThickness > 0)
                        {
                            var edgethickness = pocketMachines[0].EdgeThickness.ToString("0.00");
                            panel.EdgeFBLR = edgethickness + "," + edgethickness + "," + edgethickness + "," + edgethickness;
                        }
                    }
                    if (panel.Vertexes.Count > 0)
                    {
                        var ltPosition = panel.Vertexes[0].Position;
                        // The list is closed by repeating the first position when the last one
                        // differs; an already closed list gets no extra vertex.
                        if (!ltPosition.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                        }
                    }
                    #region "2023-12-1 修正靠近板边的边加工坐标"
                    if (panel.Machines.Count > 0)
                    {
                        for (int i = 0; i < panel.Machines.Count; i++)
                        {
                            var machine = panel.Machines[i];
                            #region "2023-12-1 修正靠近板边的边加工坐标"
                            // Only 边加工 items in panel.Machines are touched, with start and end
                            // checked separately. The face decides the coordinate: Y against MaxY
                            // or MinY for 上平面 and 下平面, X against MaxX or MinX for 外侧面 and 内侧面, and
                            // Z against Thickness or 0 for the two 封边 faces.
                            if (machine.Type == (ushort)MachiningTypeFlags.边加工)
                            {
                                if (machine.Face == (ushort)PanelFaceType.上平面)
                                {

                                    // A coordinate inside the open range of one Depth from the
                                    // edge, ±0.1, moves onto the edge. With MaxY 600 and Depth 18,
                                    // Y 582.05 lies between 581.9 and 582.1 and becomes 600, while
                                    // 582.1 itself stays.
                                    if (machine.Y > panel.MaxY - machine.Depth - 0.1 && machine.Y < panel.MaxY - machine.Depth + 0.1)
                                    {
                                        machine.Y = panel.MaxY;
                                    }
                                    if (machine.EndY > panel.MaxY - machine.Depth - 0.1 && machine.EndY < panel.MaxY - machine.Depth + 0.1)
                                    {
                                        machine.EndY = panel.MaxY;
                                    }
                                }
                                else if (machine.Face == (ushort)PanelFaceType.下平面)
                                {
                                    if (machine.Y > panel.MinY + machine.Depth - 0.1 && machine.Y < panel.MinY + machine.Depth + 0.1)
                                    {
                                        machine.Y = panel.MinY;
                                    }
                                    if (machine.EndY > panel.MinY + machine.Depth - 0.1 && machine.EndY < panel.MinY + machine.Depth + 0.1)
                                    {
                                        machine.EndY = panel.MinY;
                                    }
                                }
                                else if (machine.Face == (ushort)PanelFaceType.外侧面)
                                {
                                    if (machine.X > panel.MaxX - machine.Depth - 0.1 && machine.X < panel.MaxX - machine.Depth + 0.1)
                                    {
                                        machine.X = panel.MaxX;
                                    }
                                    if (machine.EndX > panel.MaxX - machine.Depth - 0.1 && machine.EndX < panel.MaxX - machine.Depth + 0.1)
                                    {
                                        machine.EndX = panel.MaxX;
                                    }
                                }
                                else if (machine.Face == (ushort)PanelFaceType.内侧面)
                                {
                                    if (machine.X > panel.MinX + machine.Depth - 0.1 && machine.X < panel.MinX + machine.Depth + 0.1)
                                    {
                                        machine.X = panel.MinX;
                                    }
                                    if (machine.EndX > panel.MinX + machine.Depth - 0.1 && machine.EndX < panel.MinX + machine.Depth + 0.1)
                                    {
                                        machine.EndX = panel.MinX;
                                    }
                                }
                                else if (machine.Face == (ushort)PanelFaceType.封边前面)
                                {
                                    //实际的 z 如果和整块的 Thickness 数值一致还是会出现mod问题，所以这里要作精度处理
                                    if (machine.Z > panel.Thickness - machine.Depth - 0.1 && machine.Z < panel.Thickness - machine.Depth + 0.1)
                                    {
                                        machine.Z = panel.Thickness;
                                    }
                                    if (machine.EndZ > panel.Thickness - machine.Depth - 0.1 && machine.EndZ < panel.Thickness - machine.Depth + 0.1)
                                    {
                                        machine.EndZ = panel.Thickness;
                                    }
                                }
                                else if (machine.Face == (ushort)PanelFaceType.封边后面)
                                {
                                    // On 封边后面 the edge is Z 0, so a Z near Depth becomes 0.
                                    if (machine.Z > 0 + machine.Depth - 0.1 && machine.Z < 0 + machine.Depth + 0.1)
                                    {
                                        machine.Z = 0;
                                    }
                                    if (machine.EndZ > 0 + machine.Depth - 0.1 && machine.EndZ < 0 + machine.Depth + 0.1)
                                    {
                                        machine.EndZ = 0;
                                    }
                                }
                            }
                            #endregion
                        }

                    }
                    #endregion

                    panels.Add(panel);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the ID of the panel being read and rethrown, so the
                // caller never takes the panels read so far for the whole file.
                Log.Information(pID + "：" + ex.Message, null);
                throw;
            }

            return panels;
        }

        /// <summary>
        /// 通过顶点判断加工是否是突出型加工
        /// </summary>
        /// <param name="vertexes"></param>
        /// <returns></returns>
        private static bool IsOutMachingByVertexes(List<LwPolylineVertex> vertexes, double machingdepth, double panellength, double panelwidth, double panelthickness)
        {
            // The contour qualifies only if its depth reaches the panel thickness within 0.00005,
            // it has at least three vertices, and its first and last positions match within 0.1.
            if (machingdepth < panelthickness - 0.00005 || vertexes.Count < 3 ||
                !vertexes[0].Position.Equals(vertexes[vertexes.Count - 1].Position, 0.1))
            {
                return false;
            }


            var maxy = vertexes.Max(o => o.Position.Y);
            var miny = vertexes.Min(o => o.Position.Y);

            var maxx = vertexes.Max(o => o.Position.X);
            var minx = vertexes.Min(o => o.Position.X);

            // The bounding box must exceed the panel in both directions, comparing the Y extent
            // with the width and the X extent with the length. A contour exactly panel-sized fails
            // by the 0.00005 margin.
            if (maxy - miny < (panelwidth + 0.00005) || maxx - minx < (panellength + 0.00005))
            {
                return false;
            }
            //有折弯的，需要线与线比较

            for (int i = 0; i < vertexes.Count - 1; i++)
            {
                //竖直方向，是否有突出（误差修正为0.00005）
                if (vertexes[i + 1].Position.X == vertexes[i].Position.X &&
                    ((vertexes[i].Position.X > (-0.00005) && vertexes[i].Position.X < 0.00005) ||
                    (vertexes[i].Position.X > (panellength - 0.00005) && vertexes[i].Position.X < (panellength + 0.00005))) &&
                    Math.Abs(vertexes[i + 1].Position.Y - vertexes[i].Position.Y) > (panelwidth - 0.00005))
                {
                    // Returns true at the first segment that is exactly vertical, starts on X 0 or
                    // X length and spans more than the width. Example: a panel 800 by 400 by 18,
                    // depth 18, with contour (0,-10),(0,410),(810,410),(810,-10),(0,-10). Its box
                    // is 810 by 420, and the first segment lies on X 0 and spans 420, so the
                    // result is true. Bulges are ignored; only vertex positions count.
                    return true;
                }
                //横方向，是否有突出
                else if (vertexes[i + 1].Position.Y == vertexes[i].Position.Y &&
                    ((vertexes[i].Position.Y > (-0.00005) && vertexes[i].Position.Y < (0.00005)) ||
                    (vertexes[i].Position.Y > (panelwidth - 0.00005) && vertexes[i].Position.Y < (panelwidth + 0.00005))) &&
                    Math.Abs(vertexes[i + 1].Position.X - vertexes[i].Position.X) > (panellength - 0.00005))
                {
                    // This is the horizontal twin: an exactly horizontal segment on Y 0 or Y width
                    // that spans more than the panel length.
                    return true;
                }
            }
            // A contour whose long straight sides do not lie on the panel's edge lines ends here
            // with false, even when its box is larger than the panel.
            return false;
        }
    }
}
