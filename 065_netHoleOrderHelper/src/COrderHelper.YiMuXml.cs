/*
 * Turns an XML order document into a list of CPanel objects, one per plate element, each carrying
 * its size, material, grain, banding, outline and machining operations. Each plate's child
 * sections (bandings, grooves, slotlines, points, holes, slottings) are read in document order and
 * append to panel.Machines or panel.Points. After all children are read, the collected points
 * become a closed bulged polyline in panel.Vertexes. Edges are then built from that polyline when
 * all four banding values agree. Source Y coordinates are shifted by panel.Width, and each
 * machining face is chosen from a side flag or a drill direction vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHoleModel;
using netCore;
using netCore.Model;
using netToolLib;
using System.Windows;
using System.Xml;
using netDxf.Entities;
using netModel.netBmp;
using netModel.netHole;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Reads every plate under patchs/patch/plates. If specialPanelID is empty, every plate is
        /// returned; otherwise only plates whose resolved PID equals it are returned.
        /// sixSideDrillParamUtil is read only when a type "13" slotline has a toolname, to map that
        /// tool name. Numeric attributes read with double.Parse must be present and numeric, or the
        /// whole load throws.
        /// </summary>
        public static List<CPanel> GetPanelsFromYiMuXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil, string specialPanelID = "")
        {
            List<CPanel> listPanel = new List<CPanel>();
            // Each SelectSingleNode returns the first match, so only the first patch and its first
            // plates element are read, and the root must be named patchs.
            XmlNodeList myNode = ((XmlElement)xml.SelectSingleNode("patchs").SelectSingleNode("patch").SelectSingleNode("plates")).SelectNodes("plate");
            foreach (XmlNode x in myNode)
            {
                CPanel panel = new CPanel();
                XmlElement xmlEle = (XmlElement)x;
                // The PID comes from newnumbercode when that attribute is non-empty, and from
                // numbercode otherwise.
                panel.PID = xmlEle.GetAttribute("newnumbercode");
                if (String.IsNullOrEmpty(panel.PID))
                {
                    panel.PID = xmlEle.GetAttribute("numbercode");
                }
                //尝试特殊板件
                if (specialPanelID.Length <= 0 || panel.PID == specialPanelID)
                {
                    if (String.IsNullOrEmpty(panel.PID))
                    {
                        // The fallback ID is a millisecond timestamp plus the count of panels
                        // already added. For example, the third kept plate gets "<timestamp>-2",
                        // so IDs stay distinct within one call even when the clock has not moved.
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + listPanel.Count.ToString();
                    }
                    panel.Name = xmlEle.GetAttribute("platenickname");
                    // The XML width becomes Length, depth becomes Width and height becomes
                    // Thickness. The Y shifts and edge tests below rely on this mapping.
                    panel.Length = double.Parse(xmlEle.GetAttribute("width"));
                    panel.Width = double.Parse(xmlEle.GetAttribute("depth"));
                    panel.Thickness = double.Parse(xmlEle.GetAttribute("height"));
                    panel.Material = xmlEle.GetAttribute("texturename");
                    string platecaLss = xmlEle.GetAttribute("platecalssid");
                    string mapsType = xmlEle.GetAttribute("mapstype");
                    // The mapping of mapstype to grain is reversed when platecalssid is "1". With
                    // that class, "竖纹" gives XING and "横纹" gives SHU; with any other class they
                    // give SHU and XING. Any other mapstype gives WU.
                    switch (platecaLss)
                    {
                        case "1":
                            switch (mapsType)
                            {
                                case "竖纹":
                                    panel.Grain = GrainTypeFlags.XING;
                                    break;
                                case "横纹":
                                    panel.Grain = GrainTypeFlags.SHU;
                                    break;
                                default:
                                    panel.Grain = GrainTypeFlags.WU;
                                    break;
                            }
                            break;
                        default:
                            switch (mapsType)
                            {
                                case "竖纹":
                                    panel.Grain = GrainTypeFlags.SHU;
                                    break;
                                case "横纹":
                                    panel.Grain = GrainTypeFlags.XING;
                                    break;
                                default:
                                    panel.Grain = GrainTypeFlags.WU;
                                    break;
                            }
                            break;
                    }
                    // These four values hold the parsed banding thicknesses. They stay 0 when a
                    // plate has no bandings element or a value does not parse, which also makes
                    // them count as equal in the edge step at the end.
                    double FB = 0;
                    double FL = 0;
                    double FR = 0;
                    double LR = 0;
                    XmlNodeList myChildNode = xmlEle.ChildNodes;
                    foreach (XmlNode childNode in myChildNode)
                    {
                        string nodeName = childNode.Name;
                        switch (nodeName)
                        {
                            case "bandings":
                                // Only the first banding element is read, and it must carry all
                                // four attributes, because the indexer's .Value is read directly.
                                XmlAttributeCollection bandings = childNode.SelectSingleNode("banding").Attributes;

                                string bandingFront = bandings["bandingfront"].Value;
                                string bandingBack = bandings["bandingback"].Value;
                                string bandingLeft = bandings["bandingleft"].Value;
                                string bandingRight = bandings["bandingright"].Value;

                                // The values go into FB, FL, FR and LR in front, back, left, right
                                // order. Only their equality and FB are used later, as the uniform
                                // edge thickness.
                                double.TryParse(bandingFront, out FB);
                                double.TryParse(bandingBack, out FL);
                                double.TryParse(bandingLeft, out FR);
                                double.TryParse(bandingRight, out LR);

                                // EdgeFBLR keeps the raw attribute strings joined by commas in
                                // front, back, left, right order, for example "1,1,0.5,0.5".
                                panel.EdgeFBLR = bandingFront + "," +
                                    bandingBack + "," +
                                    bandingLeft + "," +
                                    bandingRight;
                                break;
                            case "grooves":
                                //deal with special grooves
                                XmlNodeList grooveLines = childNode.SelectNodes("groove");
                                foreach (XmlElement grooXmlEle in grooveLines)
                                {
                                    CMachining machine = new CMachining();
                                    machine.ID = Guid.NewGuid().ToString("N");
                                    machine.Type = (ushort)MachiningTypeFlags.SLOT_XinTao;
                                    string pointSide = grooXmlEle.GetAttribute("positionside");
                                    // positionside "1" maps to POS_Z_ROBOT and "0" to
                                    // OPPO_Z_ROBOT. Any other value leaves Face at CMachining's
                                    // default.
                                    switch (pointSide)
                                    {
                                        case "1":
                                            machine.Face = (ushort)OperatePlaneFlags.POS_Z_ROBOT;
                                            break;
                                        case "0":
                                            machine.Face = (ushort)OperatePlaneFlags.OPPO_Z_ROBOT;
                                            break;
                                    }
                                    if (grooXmlEle.HasAttribute("isclosed"))
                                    {
                                        // IsClosed is written only when the attribute exists. A
                                        // value that does not parse is stored as 0.
                                        int.TryParse(grooXmlEle.GetAttribute("isclosed"), out machine.IsClosed);
                                    }
                                    double depth;
                                    double.TryParse(grooXmlEle.GetAttribute("depth"), out depth);
                                    machine.Depth = depth;
                                    List<LwPolylineVertex> lineVertexes = new List<LwPolylineVertex>();
                                    List<CCornerLinePoint> lineBasePoints = new List<CCornerLinePoint>();
                                    // TranslatePointToVertex fills both lists for each point:
                                    // polyline vertices for the path, and base points whose End
                                    // coordinates give the start and end positions. panel.Width is
                                    // passed in so the same Y shift can be applied there.
                                    foreach (XmlNode childNode2 in grooXmlEle.SelectNodes("point"))
                                    {
                                        TranslatePointToVertex(childNode2, panel.Width, lineVertexes, lineBasePoints);
                                    }
                                    machine.Vertexes.AddRange(lineVertexes);
                                    if (lineBasePoints.Count > 0)
                                    {
                                        // The machining start is taken from the first base point
                                        // and its end from the last base point. With no points,
                                        // X/Y/Z keep their defaults.
                                        CCornerLinePoint start = lineBasePoints[0];
                                        CCornerLinePoint end = lineBasePoints[lineBasePoints.Count - 1];
                                        machine.X = start.EndX;
                                        machine.Y = start.EndY;
                                        machine.Z = start.EndZ;
                                        machine.EndX = end.EndX;
                                        machine.EndY = end.EndY;
                                        machine.EndZ = end.EndZ;
                                    }
                                    // A closed groove is machined as a pocket, with ToolOffset set
                                    // to "左".
                                    if (machine.IsClosed == 1)
                                    {
                                        machine.ToolOffset = "左";
                                        machine.Pocket = 1;
                                    }
                                    panel.Machines.Add(machine);
                                }
                                break;
                            case "slotlines":
                                //deal with special slotlines
                                XmlNodeList slotLines = childNode.SelectNodes("slotline");
                                foreach (XmlElement tmpXmlEle in slotLines)
                                {
                                    string type = tmpXmlEle.GetAttribute("specialtype");
                                    List<LwPolylineVertex> lineVertexes = new List<LwPolylineVertex>();
                                    List<CCornerLinePoint> lineBasePoints = new List<CCornerLinePoint>();
                                    foreach (XmlNode childNode2 in tmpXmlEle.SelectNodes("point"))
                                    {
                                        TranslatePointToVertex(childNode2, panel.Width, lineVertexes, lineBasePoints);
                                    }
                                    // pointSideOffset is the Z height used by the straight
                                    // segments. It is panel.Thickness for side "1" and 0
                                    // otherwise, so segments on the top face sit at the panel's
                                    // upper surface.
                                    ushort pointSideType = (ushort)OperatePlaneFlags.POS_Z_ROBOT;
                                    double pointSideOffset = 0;
                                    string pointSide = tmpXmlEle.GetAttribute("positionside");
                                    switch (pointSide)
                                    {
                                        case "1":
                                            pointSideType = (ushort)OperatePlaneFlags.POS_Z_ROBOT;
                                            pointSideOffset = panel.Thickness;
                                            break;
                                        case "0":
                                            pointSideType = (ushort)OperatePlaneFlags.OPPO_Z_ROBOT;
                                            break;
                                    }
                                    double depth;
                                    double.TryParse(tmpXmlEle.GetAttribute("depth"), out depth);
                                    double width;
                                    double.TryParse(tmpXmlEle.GetAttribute("width"), out width);
                                    string toolname = tmpXmlEle.GetAttribute("toolname");

                                    // The contour branch mirrors the groove handling, but it is
                                    // tagged with VertexesType 8 and may carry a tool number.
                                    if (type == "13")
                                    {
                                        CMachining machine = new CMachining();
                                        machine.VertexesType = 8;
                                        machine.ID = Guid.NewGuid().ToString("N");
                                        machine.Type = (ushort)MachiningTypeFlags.SLOT_XinTao;
                                        machine.Face = pointSideType;
                                        machine.Depth = depth;
                                        machine.Vertexes.AddRange(lineVertexes);
                                        if (lineBasePoints.Count > 0)
                                        {
                                            CCornerLinePoint start = lineBasePoints[0];
                                            CCornerLinePoint end = lineBasePoints[lineBasePoints.Count - 1];
                                            machine.X = start.EndX;
                                            machine.Y = start.EndY;
                                            machine.Z = start.EndZ;
                                            machine.EndX = end.EndX;
                                            machine.EndY = end.EndY;
                                            machine.EndZ = end.EndZ;
                                        }
                                        if (!String.IsNullOrEmpty(toolname))
                                        {
                                            // ToolMatchInfoes is read from the process parameters
                                            // as dynamic. MatchXmlTool may rewrite toolname
                                            // through ref, and the result is stored whether or not
                                            // it reports a match.
                                            dynamic ToolMatchInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];
                                            bool matched = ToolMatchInfoUtil.MatchXmlTool(ToolMatchInfoes, ref toolname);
                                            machine.ToolNumber = toolname;
                                        }
                                        panel.Machines.Add(machine);
                                    }
                                    else
                                    {
                                        // A polyline of n vertices yields n-1 segments of type 4,
                                        // so a slotline with 0 or 1 points adds no machining.
                                        // Bulges on the vertices are not used here; each segment
                                        // runs straight from one vertex position to the next.
                                        for (int i = 0; i < lineVertexes.Count - 1; i++)
                                        {
                                            CMachining machine = new CMachining();
                                            machine.ID = Guid.NewGuid().ToString("N");
                                            machine.Face = pointSideType;
                                            machine.Type = 4;
                                            machine.X = lineVertexes[i].Position.X;
                                            machine.Y = lineVertexes[i].Position.Y;
                                            machine.Z = pointSideOffset;
                                            machine.EndX = lineVertexes[i + 1].Position.X;
                                            machine.EndY = lineVertexes[i + 1].Position.Y;
                                            machine.EndZ = pointSideOffset;
                                            machine.Width = width;
                                            machine.Depth = depth;
                                            panel.Machines.Add(machine);
                                        }
                                    }


                                }
                                break;
                            case "points":
                                // Outline points are stored in document order. Each radius
                                // describes the arc from that point to the next one and is turned
                                // into a bulge after all children are read.
                                XmlNodeList points = childNode.SelectNodes("point");
                                foreach (XmlElement p in points)
                                {
                                    CXHPoint pointObj = new CXHPoint();
                                    // startpoint is parsed as "(x,y)". Y is shifted by
                                    // panel.Width, so a source y of -100 on a 600 wide panel
                                    // becomes 500.
                                    string[] str = p.GetAttribute("startpoint").Trim('(').Trim(')').Split(',');
                                    pointObj.X = double.Parse(str[0]);
                                    pointObj.Y = double.Parse(str[1]) + panel.Width;
                                    double.TryParse(p.GetAttribute("radius"), out pointObj.Radius);
                                    string arc = p.GetAttribute("arcdirection");
                                    // arcdirection "1" negates the radius, which later flips the
                                    // bulge sign. "3" forces a straight segment, and other values
                                    // keep the radius as parsed.
                                    switch (arc)
                                    {
                                        case "1": pointObj.Radius = pointObj.Radius * -1; break;
                                        case "3": pointObj.Radius = 0; break;
                                    }
                                    panel.Points.Add(pointObj);
                                }
                                // With three or more points, the first point is appended again so
                                // the outline returns to its start. That final closing segment
                                // takes its arc from the last original point's radius.
                                if (panel.Points.Count > 2)
                                {
                                    panel.Points.Add(panel.Points[0]);
                                }
                                break;
                            case "holes":
                                XmlNodeList holes = childNode.SelectNodes("hole");
                                foreach (XmlElement p in holes)
                                {
                                    CMachining machine = new CMachining();
                                    // direction "0" marks a VERTICAL hole and any other value
                                    // marks a HORIZONTAL one. The face comes separately from
                                    // drilldirection.
                                    machine.Type = (ushort)(p.GetAttribute("direction") == "0" ? MachiningTypeFlags.VERTICAL : MachiningTypeFlags.HORIZONTAL);
                                    double.TryParse(p.GetAttribute("depth"), out machine.Depth);
                                    double.TryParse(p.GetAttribute("diameter"), out machine.Diameter);
                                    // drilldirection is matched as an exact string after its
                                    // parentheses are stripped. "(0,0,-1)", a drill pointing down,
                                    // maps to POS_Z_ROBOT, and each axis maps to the face it
                                    // enters from. A vector written any other way, for example
                                    // with spaces, leaves Face at its default.
                                    string strDire = p.GetAttribute("drilldirection").Trim('(').Trim(')');
                                    switch (strDire)
                                    {
                                        case "0,0,-1":
                                            machine.Face = (ushort)(OperatePlaneFlags.POS_Z_ROBOT);
                                            break;
                                        case "0,0,1":
                                            machine.Face = (ushort)(OperatePlaneFlags.OPPO_Z_ROBOT);
                                            break;
                                        case "0,-1,0":
                                            machine.Face = (ushort)(OperatePlaneFlags.POS_Y_ROBOT);//前
                                            break;
                                        case "0,1,0":
                                            machine.Face = (ushort)(OperatePlaneFlags.OPPO_Y_ROBOT);//后
                                            break;
                                        case "-1,0,0":
                                            machine.Face = (ushort)(OperatePlaneFlags.POS_X_ROBOT);//左
                                            break;
                                        case "1,0,0":
                                            machine.Face = (ushort)(OperatePlaneFlags.OPPO_X_ROBOT);//右
                                            break;
                                    }
                                    string[] pointS = p.GetAttribute("point").Trim('(').Trim(')').Split(',');
                                    machine.X = double.Parse(pointS[0]);
                                    machine.Y = double.Parse(pointS[1]) + panel.Width;
                                    // Z is taken from an optional third coordinate. TryParse on
                                    // null yields 0 when the point has only x and y.
                                    double.TryParse(pointS.Length > 2 ? pointS[2] : null, out machine.Z);
                                    // For top and bottom face holes the parsed Z is replaced by
                                    // the face height: Thickness for POS_Z and 0 for OPPO_Z.
                                    if (machine.Face == (int)OperatePlaneFlags.POS_Z_ROBOT)
                                    {
                                        machine.Z = panel.Thickness;
                                    }
                                    else if (machine.Face == (int)OperatePlaneFlags.OPPO_Z_ROBOT)
                                    {
                                        machine.Z = 0;
                                    }
                                    panel.Machines.Add(machine);
                                }
                                break;
                            case "slottings":
                                XmlNodeList slottings = childNode.SelectNodes("slotting");
                                foreach (XmlElement p in slottings)
                                {
                                    string specialType = p.GetAttribute("specialtype");
                                    // Start and end Y values get the same panel.Width shift as
                                    // outline points and holes. The midpoint is used only by
                                    // specialtype "4".
                                    double startX = double.Parse(p.GetAttribute("slottingstartx"));
                                    double startY = double.Parse(p.GetAttribute("slottingstarty")) + panel.Width;
                                    double startZ = double.Parse(p.GetAttribute("slottingstartz"));
                                    double endX = double.Parse(p.GetAttribute("slottingendx"));
                                    double endY = double.Parse(p.GetAttribute("slottingendy")) + panel.Width;
                                    double endZ = double.Parse(p.GetAttribute("slottingendz"));
                                    Vector3 Point1 = new Vector3(startX, startY, startZ);
                                    Vector3 Point2 = new Vector3(endX, endY, endZ);
                                    Vector3 MidPoint = Vector3.MidPoint(Point1, Point2);
                                    double width = double.Parse(p.GetAttribute("slottingwidth"));
                                    double depth = double.Parse(p.GetAttribute("slottingdepth"));
                                    string pointSide = p.GetAttribute("positionside");
                                    string strDire = p.GetAttribute("drilldirection").Trim('(').Trim(')');
                                    ushort facetype = 1;
                                    // Side directions pick an X or Y face. Any Z direction, or any
                                    // unmatched string, falls to positionside instead: "0" selects
                                    // OPPO_Z_ROBOT and anything else, including a missing value,
                                    // selects POS_Z_ROBOT.
                                    switch (strDire)
                                    {
                                        case "0,-1,0":
                                            facetype = (ushort)OperatePlaneFlags.POS_Y_ROBOT;
                                            break;
                                        case "0,1,0":
                                            facetype = (ushort)OperatePlaneFlags.OPPO_Y_ROBOT;//后
                                            break;
                                        case "-1,0,0":
                                            facetype = (ushort)OperatePlaneFlags.POS_X_ROBOT;//左
                                            break;
                                        case "1,0,0":
                                            facetype = (ushort)OperatePlaneFlags.OPPO_X_ROBOT;//右
                                            break;
                                        case "0,0,-1":
                                        case "0,0,1":
                                        default:
                                            if (pointSide == "0")
                                            {
                                                facetype = (ushort)OperatePlaneFlags.OPPO_Z_ROBOT;
                                            }
                                            else
                                            {
                                                facetype = (ushort)OperatePlaneFlags.POS_Z_ROBOT;
                                            }
                                            break;
                                    }
                                    string toolname = p.GetAttribute("toolname");
                                    CMachining machine = new CMachining();
                                    // specialtype "14" is a 45 degree oblique slot along one panel
                                    // edge. ObliqueFace is picked by which edge the slot lies on,
                                    // using a 0.1 tolerance.
                                    if (specialType == "14")
                                    {
                                        machine.Type = (ushort)MachiningTypeFlags.SPECIAL_OBLIQUE;
                                        machine.X = Point1.X;
                                        machine.Y = Point1.Y;
                                        machine.Z = Point1.Z;
                                        machine.EndX = Point2.X;
                                        machine.EndY = Point2.Y;
                                        machine.EndZ = Point2.Z;
                                        machine.ObliqueAngle = 45;
                                        machine.Face = facetype;
                                        // A slot whose X barely changes runs along the left or
                                        // right edge. At X near 0 it gets OPPO_X, and near Length
                                        // it gets POS_X. A slot with nearly constant Y is tested
                                        // against Width and 0 in the same way. A slot on no edge
                                        // keeps the default ObliqueFace.
                                        if (Math.Abs(machine.EndX - machine.X) < 0.1)
                                        {
                                            if (machine.X < 0.1)
                                            {
                                                machine.ObliqueFace = (ushort)OperatePlaneFlags.OPPO_X_ROBOT;
                                            }
                                            else if (machine.X > panel.Length - 0.1)
                                            {
                                                machine.ObliqueFace = (ushort)OperatePlaneFlags.POS_X_ROBOT;
                                            }
                                        }
                                        else if (Math.Abs(machine.EndY - machine.Y) < 0.1)
                                        {
                                            if (machine.Y > panel.Width - 0.1)
                                            {
                                                machine.ObliqueFace = (ushort)OperatePlaneFlags.POS_Y_ROBOT;
                                            }
                                            else if (machine.Y < 0.1)
                                            {
                                                machine.ObliqueFace = (ushort)OperatePlaneFlags.OPPO_Y_ROBOT;
                                            }
                                        }
                                        var param = new CObliqueSlotParam();
                                        param.Angle = 45;
                                        // CurFace is POS_Z_ROBOT only when the slot face is POS_Z;
                                        // every other face, including side faces, becomes
                                        // OPPO_Z_ROBOT.
                                        param.CurFace = machine.Face == (ushort)OperatePlaneFlags.POS_Z_ROBOT ? OperatePlaneFlags.POS_Z_ROBOT : OperatePlaneFlags.OPPO_Z_ROBOT;
                                        // Direction is the face opposite ObliqueFace, for example
                                        // POS_Y to OPPO_Y. When ObliqueFace matched no edge,
                                        // Direction is left unset.
                                        switch (machine.ObliqueFace)
                                        {
                                            case (ushort)OperatePlaneFlags.POS_Y_ROBOT:
                                                param.Direction = OperatePlaneFlags.OPPO_Y_ROBOT;
                                                break;
                                            case (ushort)OperatePlaneFlags.OPPO_Y_ROBOT:
                                                param.Direction = OperatePlaneFlags.POS_Y_ROBOT;
                                                break;
                                            case (ushort)OperatePlaneFlags.OPPO_X_ROBOT:
                                                param.Direction = OperatePlaneFlags.POS_X_ROBOT;
                                                break;
                                            case (ushort)OperatePlaneFlags.POS_X_ROBOT:
                                                param.Direction = OperatePlaneFlags.OPPO_X_ROBOT;
                                                break;
                                        }
                                        // DepthLeave is the material left under the slot. For
                                        // example, an 18 thick panel with slottingdepth 5 gives
                                        // 13.
                                        param.DepthLeave = panel.Thickness - depth;
                                        machine.ParamObj = param;
                                    }
                                    else if (specialType == "4")
                                    {
                                        // specialtype "4" is stored as a type 1002 machining
                                        // centred on the slot midpoint. The shorter of
                                        // slottingwidth and the start-end distance becomes Width,
                                        // and the longer becomes Length. For example, width 6 over
                                        // a 100 long path gives Width 6 and Length 100.
                                        machine.Type = 1002;
                                        machine.Face = facetype;
                                        machine.X = MidPoint.X;
                                        machine.Y = MidPoint.Y;
                                        machine.Z = MidPoint.Z;
                                        machine.Depth = depth;
                                        double distance = Vector3.Distance(Point1, Point2);
                                        machine.Width = Math.Min(width, distance);
                                        machine.Length = Math.Max(width, distance);
                                        machine.JumpingDistance = 1.4;
                                        string isTilt = p.GetAttribute("istilt");
                                        double tiltZ;
                                        double.TryParse(p.GetAttribute("tiltz"), out tiltZ);
                                        string tiltDirection = p.GetAttribute("tiltdirection");
                                        double tiltAngle;
                                        double.TryParse(p.GetAttribute("tiltangle"), out tiltAngle);
                                        string directionDescription = p.GetAttribute("directiondescription");
                                        if(isTilt == "1")
                                        {
                                            // When tilted, both heights are measured from the
                                            // bottom if tiltAngle is positive and from the top
                                            // otherwise. Their difference shifts the centre away
                                            // from the entry face. For example, with Thickness 18,
                                            // tiltAngle 30, tiltz 12 and Z 9, the surface is 12,
                                            // the slot is 9, and the offset is 3. On a POS_Y face
                                            // this lowers Y by 3.
                                            double obliqueSurface = tiltAngle > 0 ? Math.Abs(tiltZ) : Math.Abs((panel.Thickness - tiltZ));
                                            machine.ObliqueSurfaceHeight = obliqueSurface;
                                            double slottingZ = tiltAngle > 0 ? Math.Abs(machine.Z) : Math.Abs((panel.Thickness - machine.Z));
                                            machine.ObliqueFace = tiltAngle > 0 ? (ushort)OperatePlaneFlags.POS_Z_ROBOT : (ushort)OperatePlaneFlags.OPPO_Z_ROBOT;
                                            double offsetDis = Math.Abs(slottingZ - obliqueSurface);
                                            switch (machine.Face)
                                            {
                                                case (ushort)OperatePlaneFlags.POS_Y_ROBOT:
                                                    machine.Y = machine.Y - offsetDis ;
                                                    break;
                                                case (ushort)OperatePlaneFlags.OPPO_Y_ROBOT:
                                                    machine.Y = machine.Y + offsetDis;
                                                    break;
                                                case (ushort)OperatePlaneFlags.POS_X_ROBOT:
                                                    machine.X = machine.X - offsetDis;
                                                    break;
                                                case (ushort)OperatePlaneFlags.OPPO_X_ROBOT:
                                                    machine.X = machine.X + offsetDis;
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other specialtype becomes a plain SLOT that uses the
                                        // parsed start and end points unchanged.
                                        machine.Type = (ushort)MachiningTypeFlags.SLOT;
                                        machine.Face = facetype;
                                        machine.X = startX;
                                        machine.Y = startY;
                                        machine.Z = startZ;
                                        machine.EndX = endX;
                                        machine.EndY = endY;
                                        machine.EndZ = endZ;
                                        machine.Width = width;
                                        machine.Depth = depth;
                                    }
                                    panel.Machines.Add(machine);
                                }
                                break;
                        }
                    }
                    // Each point becomes a vertex. Once its successor exists, a nonzero radius on
                    // the previous point is turned into a bulge on the previous vertex, which is
                    // the vertex that starts that arc.
                    for (int i = 0; i < panel.Points.Count; i++)
                    {
                        double px = panel.Points[i].X;
                        double y = panel.Points[i].Y;
                        panel.Vertexes.Add(new LwPolylineVertex(px, y));
                        if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                        {
                            // Bulge is tan(sweep/4), using the sweep returned by
                            // CMathHelper.GetArcSmallSweepAngle for the chord and radius. For
                            // example, a half circle with a sweep of pi gives a bulge of 1. A
                            // negative stored radius makes the bulge negative, reversing the arc
                            // direction.
                            double bulge = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position,
                            panel.Vertexes[panel.Vertexes.Count - 1].Position,
                              Math.Abs(panel.Points[i - 1].Radius)) / 4);
                            if (panel.Points[i - 1].Radius < 0)
                                bulge = bulge * -1;
                            panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulge;
                        }
                    }
                    // The outline is closed if its last vertex differs from the first. This covers
                    // outlines of one or two points, which were not closed in the points step.
                    if (panel.Vertexes.Count > 0)
                    {
                        Vector2 startVertex = panel.Vertexes[0].Position;
                        Vector2 endVertex = panel.Vertexes[panel.Vertexes.Count - 1].Position;
                        if (!startVertex.Equals(endVertex))
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                    // Edges are rebuilt only when all four banding values lie within 0.1 of each
                    // other in sequence. Each polyline segment then becomes one CEdge with
                    // thickness FB, so n vertices give n-1 edges. Otherwise panel.Edges is left as
                    // CPanel creates it.
                    if (Math.Abs(FB - FL) < 0.1 && Math.Abs(FL - FR) < 0.1 && Math.Abs(FR - LR) < 0.1)
                    {
                        panel.Edges.Clear();
                        for (int i = 0; i < panel.Vertexes.Count - 1; i++)
                        {
                            CEdge edge = new CEdge();
                            edge.StartPoint.Position = panel.Vertexes[i].Position;
                            edge.StartPoint.Bulge = panel.Vertexes[i].Bulge;
                            edge.EndPoint.Position = panel.Vertexes[i + 1].Position;
                            edge.EndPoint.Bulge = panel.Vertexes[i + 1].Bulge;
                            edge.Index = i;
                            edge.Thickness = FB;
                            panel.Edges.Add(edge);
                        }
                    }
                    listPanel.Add(panel);
                }
            }
            return listPanel;
        }
    }
}
