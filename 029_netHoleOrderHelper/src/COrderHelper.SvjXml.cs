/*
 * Parses an XML cutting list into CPanel objects: for each Panel under every Root/Cabinet/Panels
 * it reads size, material and grain, then slope edges, outline points, edge banding and machining
 * operations. Slope edges are read before the other children so the SlopeFace lookup they fill is
 * complete when Machines are parsed, whatever the XML order. Machining paths become netDxf
 * polyline vertices with bulges, and some operation types are rewritten into other type codes with
 * recomputed endpoints. When tool marks are enabled in the GlobalProcessParamUtil, each enabled
 * operation's tool is checked through MatchXmlTool, which records failures on the panel rather
 * than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using Obledex.Phoenix.Localization;
using System.Xml;
using netDxf.Tables;
using netDxf.Blocks;
using netDxf.Objects;
using netCore.Model;
using netCore.Entity.COB;
using netCore;
using netModel;
using netDxf.Entities;
using netDXFHelper;
using netCore.Entity;
using netHoleModel;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Returns one CPanel per parsed Panel element, in document order; a non-empty
        /// specialPanelID keeps only the panel whose ID equals it. A missing Root, Panels or
        /// required numeric attribute makes the parse throw, since SelectSingleNode then returns
        /// null and Parse rejects the empty string GetAttribute returns.
        /// </summary>
        public static List<CPanel> GetPanelsFromSVJXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil, string specialPanelID = "")
        {
            // Its Count also serves as the numeric suffix for generated panel IDs.
            List<CPanel> retPlanes = new List<CPanel>();
            foreach (XmlNode node in xml.SelectSingleNode("Root").SelectNodes("Cabinet"))
            {
                // Cabinets with no Panels child make SelectSingleNode return null, so this line
                // throws a NullReferenceException.
                XmlNodeList nodes_Panels = node.SelectSingleNode("Panels").SelectNodes("Panel");
                foreach (XmlNode nodePanel in nodes_Panels)
                {
                    try
                    {
                        // Each panel is built inside its own try block, but the catch rethrows, so
                        // one malformed panel stops the whole parse and no partial list is
                        // returned.
                        CPanel plane = new CPanel();
                        XmlElement nodePanel_element = (XmlElement)nodePanel;
                        plane.PID = nodePanel_element.GetAttribute("ID");
                        if (string.IsNullOrEmpty(plane.PID))
                        {
                            // A panel without an ID gets the current time to the millisecond plus
                            // the number of panels kept so far, e.g. "20xx...123-2" for the third
                            // kept panel.
                            plane.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + retPlanes.Count;
                        }
                        // The filter runs after the ID fallback, so it compares against the
                        // generated ID for panels that had none.
                        if (specialPanelID.Length > 0 && plane.PID != specialPanelID) continue;
                        plane.Name = nodePanel_element.GetAttribute("Name");
                        // Width, Length and Thickness are required: double.Parse throws when the
                        // attribute is absent or not numeric, unlike the TryParse reads further
                        // down that fall back to 0.
                        plane.Width = Double.Parse(nodePanel_element.GetAttribute("Width"));
                        plane.Length = Double.Parse(nodePanel_element.GetAttribute("Length"));
                        plane.Thickness = Double.Parse(nodePanel_element.GetAttribute("Thickness"));
                        plane.Material = nodePanel_element.GetAttribute("Material");
                        String isAccurate = nodePanel_element.GetAttribute("IsAccurate");
                        var Grain = nodePanel_element.GetAttribute("Grain");
                        // Any grain value other than exactly "H" or "V", including a missing
                        // attribute, leaves the panel with no grain.
                        switch (Grain)
                        {
                            case "H": plane.Grain = GrainTypeFlags.Horizontal; break;
                            case "V": plane.Grain = GrainTypeFlags.Vertical; break;
                            default: plane.Grain = GrainTypeFlags.None; break;
                        }
                        // Maps each SlopeFace ID to its IsFaceUp flag so Type 6 machinings below
                        // can look up which face their slope belongs to; the first entry for an ID
                        // wins.
                        Dictionary<string, string> dictionarySlopeEdgeGroup = new Dictionary<string, string>();
                        XmlNode nodeSlopeEdgeGroup = nodePanel_element.SelectSingleNode("SlopeEdgeGroup");
                        if (nodeSlopeEdgeGroup != null)
                        {
                            // Every child is cast to XmlElement, so the group is expected to hold
                            // only element nodes.
                            foreach (XmlElement nodeSlopeEdge in nodeSlopeEdgeGroup.ChildNodes)
                            {
                                // Each slope edge becomes its own machining on the panel,
                                // independent of any Machining elements.
                                CMachining slotMachining = new CMachining();
                                String ID = nodeSlopeEdge.GetAttribute("SlopeFace");
                                String isFaceUp = nodeSlopeEdge.GetAttribute("IsFaceUp");
                                // IsFaceUp "1" selects face 5; any other value, including a
                                // missing attribute, selects face 6.
                                slotMachining.Face = isFaceUp == "1" ? (ushort)5 : (ushort)6;
                                if (nodeSlopeEdge.HasAttribute("Face"))
                                {
                                    slotMachining.ObliqueFace = ushort.Parse(nodeSlopeEdge.GetAttribute("Face"));
                                }
                                // A missing or invalid Angle leaves ObliqueAngle at 0, and a
                                // missing DeltaZ leaves deltaZ at 0.
                                double.TryParse(nodeSlopeEdge.GetAttribute("Angle"), out slotMachining.ObliqueAngle);
                                double deltaZ;
                                double.TryParse(nodeSlopeEdge.GetAttribute("DeltaZ"), out deltaZ);
                                CObliqueSlotParam obliqueSlotParam = new CObliqueSlotParam();
                                slotMachining.Type = 1006;
                                obliqueSlotParam.Angle = slotMachining.ObliqueAngle;
                                obliqueSlotParam.CurFace = (netToolLib.OperatePlaneFlags)slotMachining.Face;
                                // DepthLeave is the material left under the slope: with Thickness
                                // 18 and DeltaZ 5 it is 13, and with no DeltaZ it is the full
                                // thickness.
                                obliqueSlotParam.DepthLeave = plane.Thickness - deltaZ;
                                slotMachining.ParamObj = obliqueSlotParam;
                                plane.Machines.Add(slotMachining);
                                if (!dictionarySlopeEdgeGroup.ContainsKey(ID))
                                {
                                    dictionarySlopeEdgeGroup.Add(ID, isFaceUp);
                                }
                            }
                        }
                        // Only the children named below are handled; SlopeEdgeGroup was already
                        // consumed above and anything else is skipped.
                        foreach (XmlNode nodePanelChild in nodePanel.ChildNodes)
                        {
                            switch (nodePanelChild.Name)
                            {
                                // Both spellings of the outline element are accepted.
                                case "Outline":
                                case "OutLine":
                                    foreach (XmlElement nodeVertex in nodePanelChild.SelectNodes("Point"))
                                    {
                                        CXHPoint xhPoint = new CXHPoint();
                                        xhPoint.X = double.Parse(nodeVertex.GetAttribute("X"));
                                        xhPoint.Y = double.Parse(nodeVertex.GetAttribute("Y"));
                                        // Radius is optional and defaults to 0, meaning a straight
                                        // segment from this point to the next.
                                        double.TryParse(nodeVertex.GetAttribute("Radius"), out xhPoint.Radius);
                                        plane.Points.Add(xhPoint);
                                    }
                                    break;
                                case "EdgeGroup":
                                    // Each side keeps the thickness of the last Edge seen with
                                    // that face value; faces other than 1 to 4 are ignored.
                                    string fEdge = string.Empty, bEdge = string.Empty, lEdge = string.Empty, rEdge = string.Empty;
                                    foreach (XmlElement edge in nodePanelChild.SelectNodes("Edge"))
                                    {
                                        CEdge cEdge = new CEdge();
                                        cEdge.Meterial = edge.GetAttribute("Meterial");
                                        cEdge.Thickness = double.Parse(edge.GetAttribute("Thickness"));
                                        cEdge.Face = ushort.Parse(edge.GetAttribute("Face"));
                                        if (cEdge.Face == 2)
                                        {
                                            fEdge = cEdge.Thickness.ToString();
                                        }
                                        else if (cEdge.Face == 1)
                                        {
                                            bEdge = cEdge.Thickness.ToString();
                                        }
                                        else if (cEdge.Face == 4)
                                        {
                                            lEdge = cEdge.Thickness.ToString();
                                        }
                                        else if (cEdge.Face == 3)
                                        {
                                            rEdge = cEdge.Thickness.ToString();
                                        }
                                    }
                                    // The string is built only when all four sides were found, so
                                    // a panel missing any side keeps its previous EdgeFBLR.
                                    // Example: faces 2=1, 1=0.5, 4=1, 3=2 give "1,0.5,1,2".
                                    if (!string.IsNullOrEmpty(fEdge) && !string.IsNullOrEmpty(bEdge) && !string.IsNullOrEmpty(rEdge) && !string.IsNullOrEmpty(lEdge))
                                        plane.EdgeFBLR = fEdge + "," + bEdge + "," + lEdge + "," + rEdge;  //前后左右
                                    break;
                                case "Machines":
                                    foreach (XmlElement machining in nodePanelChild.SelectNodes("Machining"))
                                    {
                                        CMachining cMachining = new CMachining();
                                        cMachining.ID = machining.GetAttribute("ID");
                                        // IsGenCode is required; only the value 2 marks the
                                        // operation as enabled, which in turn decides whether tool
                                        // matching and empty-mark errors apply.
                                        cMachining.IsGenCode = UInt16.Parse(machining.GetAttribute("IsGenCode"));
                                        cMachining.IsEnable = cMachining.IsGenCode == 2;
                                        cMachining.Face = ushort.Parse(machining.GetAttribute("Face"));
                                        cMachining.X = double.Parse(machining.GetAttribute("X"));
                                        cMachining.Y = double.Parse(machining.GetAttribute("Y"));
                                        if (machining.HasAttribute("Z"))
                                        {
                                            cMachining.Z = double.Parse(machining.GetAttribute("Z"));
                                        }
                                        cMachining.ToolOffset = machining.GetAttribute("ToolOffset");
                                        // These optional values fall back to 0 when absent or not
                                        // numeric.
                                        double.TryParse(machining.GetAttribute("Depth"), out cMachining.Depth);
                                        double.TryParse(machining.GetAttribute("Diameter"), out cMachining.Diameter);
                                        double.TryParse(machining.GetAttribute("Width"), out cMachining.Width);
                                        double.TryParse(machining.GetAttribute("EndX"), out cMachining.EndX);
                                        double.TryParse(machining.GetAttribute("EndY"), out cMachining.EndY);
                                        double.TryParse(machining.GetAttribute("EndZ"), out cMachining.EndZ);
                                        if (machining.HasAttribute("Pocket"))
                                        {
                                            int.TryParse(machining.GetAttribute("Pocket"), out cMachining.Pocket);
                                        }
                                        if (machining.HasAttribute("IsClosed"))
                                        {
                                            int.TryParse(machining.GetAttribute("IsClosed"), out cMachining.IsClosed);
                                        }
                                        // With tool marks enabled, every operation's ToolMark is
                                        // read and prefixed with "T" when it lacks one, so "5"
                                        // becomes "T5" while "t5" is kept as is.
                                        if (sixSideDrillParamUtil.IsSVJXMLEnableToolMark)
                                        {
                                            cMachining.ToolNumber = machining.GetAttribute("ToolMark");    // T001/T002/T003/T004……                                            
                                            if (cMachining.ToolNumber.Length > 0 && !cMachining.ToolNumber.ToUpper().StartsWith("T")) cMachining.ToolNumber = "T" + cMachining.ToolNumber;
                                            // An enabled operation with no tool mark flags the
                                            // panel; a later error on the same panel replaces
                                            // PanelErrorMsg, so only the last message survives.
                                            if (string.IsNullOrEmpty(cMachining.ToolNumber) && cMachining.IsEnable)
                                            {
                                                plane.PanelError = true;
                                                plane.PanelErrorMsg = Localizer.LS("NcMatrix.UI.HasEmptyToolMark", "存在ToolMark为空");
                                            }
                                            else
                                            {
                                                // For disabled operations MatchXmlTool returns at
                                                // once, so only enabled ones are checked against the
                                                // tool table.
                                                MatchXmlTool(sixSideDrillParamUtil, plane, cMachining.IsEnable, ref cMachining);
                                            }
                                        }
                                        string grooveType = machining.GetAttribute("GrooveType");
                                        var xhPoint = machining.SelectSingleNode("Lines");
                                        // Optional corner lines describe the operation's path as a
                                        // chain of segment endpoints, each with an arc angle.
                                        List<CCornerLinePoint> lineCCornerLines = new List<CCornerLinePoint>();
                                        if (xhPoint != null)
                                        {
                                            foreach (XmlElement corLine in xhPoint.SelectNodes("Line"))
                                            {
                                                CCornerLinePoint cCornerLinePoint = new CCornerLinePoint();
                                                int.TryParse(corLine.GetAttribute("LineID"), out cCornerLinePoint.LineID);
                                                double.TryParse(corLine.GetAttribute("EndX"), out cCornerLinePoint.EndX);
                                                double.TryParse(corLine.GetAttribute("EndY"), out cCornerLinePoint.EndY);
                                                double.TryParse(corLine.GetAttribute("Angle"), out cCornerLinePoint.Angle);
                                                lineCCornerLines.Add(cCornerLinePoint);
                                            }
                                        }
                                        // The path starts at the operation's own X/Y and then adds
                                        // each line's end, so it is empty or holds at least two
                                        // vertices.
                                        List<LwPolylineVertex> currvers = new List<LwPolylineVertex>();
                                        if (lineCCornerLines.Count > 0)
                                        {
                                            currvers.Add(new LwPolylineVertex(cMachining.X, cMachining.Y));
                                            for (int i = 0; i < lineCCornerLines.Count; i++)
                                            {
                                                currvers.Add(new LwPolylineVertex(lineCCornerLines[i].EndX, lineCCornerLines[i].EndY));
                                                // The bulge belongs to the vertex that starts the
                                                // segment, hence Count - 2 after adding the
                                                // segment's end; bulge is tan of a quarter of the
                                                // arc angle, so Angle 90 gives tan(22.5°) ≈ 0.414,
                                                // 180 gives 1 and 0 gives a straight segment.
                                                currvers[currvers.Count - 2].Bulge = Math.Tan(lineCCornerLines[i].Angle * (Math.PI / 180) / 4);
                                            }
                                        }
                                        
                                        String Type = machining.GetAttribute("Type");
                                        // Type is required; its numeric value is stored first and
                                        // then replaced for the string cases handled below.
                                        cMachining.Type = UInt16.Parse(Type);
                                        switch (Type)
                                        {
                                            //线型圆弧凹槽
                                            case "5":
                                                // Type 5 is stored as type 4 with a flat Z, and its
                                                // endpoints are reduced to a single straight run
                                                // taken from the path's extent along the face's
                                                // direction.
                                                cMachining.Type = 4;
                                                cMachining.EndZ = cMachining.Z;
                                                if (currvers.Count > 2)
                                                {
                                                    // Each face picks a different edge of the path's
                                                    // bounding box. For face 1 with vertices (0,0),
                                                    // (50,20), (100,0) the run goes from X 0 to 100 at Y
                                                    // 20; face 2 would use Y 0. Other face values leave
                                                    // the coordinates as read.
                                                    switch (cMachining.Face)
                                                    {
                                                        case 1:
                                                            {
                                                                cMachining.X = currvers.Min(o => o.Position.X);
                                                                cMachining.EndX = currvers.Max(o => o.Position.X);
                                                                cMachining.Y = currvers.Max(o => o.Position.Y);
                                                                cMachining.EndY = cMachining.Y;
                                                            }
                                                            break;
                                                        case 2:
                                                            {
                                                                cMachining.X = currvers.Min(o => o.Position.X);
                                                                cMachining.EndX = currvers.Max(o => o.Position.X);
                                                                cMachining.Y = currvers.Min(o => o.Position.Y);
                                                                cMachining.EndY = cMachining.Y;
                                                            }
                                                            break;
                                                        case 3:
                                                            {
                                                                cMachining.Y = currvers.Min(o => o.Position.Y);
                                                                cMachining.EndY = currvers.Max(o => o.Position.Y);
                                                                cMachining.X = currvers.Max(o => o.Position.X);
                                                                cMachining.EndX = cMachining.X;
                                                            }
                                                            break;
                                                        case 4:
                                                            {
                                                                cMachining.X = currvers.Min(o => o.Position.X);
                                                                cMachining.EndX = cMachining.X;
                                                                cMachining.Y = currvers.Min(o => o.Position.Y);
                                                                cMachining.EndY = currvers.Max(o => o.Position.Y);
                                                            }
                                                            break;
                                                    }
                                                    // Width is replaced by Height here, and becomes 0
                                                    // when Height is absent or invalid.
                                                    double.TryParse(machining.GetAttribute("Height"), out cMachining.Width);
                                                }
                                                else if (currvers.Count > 0)
                                                {
                                                    // With exactly two vertices (start plus one line),
                                                    // only the end point is taken from the single corner
                                                    // line.
                                                    cMachining.EndX = currvers[currvers.Count - 1].Position.X;
                                                    cMachining.EndY = currvers[currvers.Count - 1].Position.Y;
                                                }
                                                break;
                                            case "6":
                                                // Type 6 is stored as type 1002 and treated as a
                                                // straight slot from start to end.
                                                cMachining.Type = 1002;
                                                Vector3 start = new Vector3(cMachining.X, cMachining.Y, cMachining.Z);
                                                Vector3 end = new Vector3(cMachining.EndX, cMachining.EndY, cMachining.EndZ);
                                                //采用直线斜槽的方式 起点、端点根据cornerlines计算
                                                if (lineCCornerLines.Count > 0)
                                                {
                                                    // Only the first corner line sets the end point and
                                                    // the end Z is forced to the start Z, so the length
                                                    // is measured in the plane.
                                                    end.X = lineCCornerLines[0].EndX;
                                                    end.Y = lineCCornerLines[0].EndY;
                                                    end.Z = start.Z;
                                                }
                                                // The slot is then described by its length and
                                                // midpoint: start (0,0) to end (100,0) gives Length
                                                // 100 and X/Y (50,0).
                                                cMachining.Length = netDxf.Vector3.Distance(start, end);
                                                //不以开料左下角为原点的情况坐标点设置
                                                Vector3 mid = Vector3.MidPoint(start, end);
                                                cMachining.X = mid.X;
                                                cMachining.Y = mid.Y;
                                                var SlopeFace = machining.GetAttribute("SlopeFace");
                                                if (machining.HasAttribute("JumpingDistance"))
                                                {
                                                    double JumpingDistance;
                                                    double.TryParse(machining.GetAttribute("JumpingDistance"), out JumpingDistance);
                                                    cMachining.JumpingDistance = JumpingDistance;
                                                }
                                                bool isObliqueSlot = false;
                                                isObliqueSlot |= cMachining.Face == 5
                                                    || cMachining.Face == 6;
                                                // A SlopeFace reference takes precedence: it picks
                                                // face 5 or 6 from the slope edge's IsFaceUp flag,
                                                // and an ID not in the slope edge group defaults to
                                                // 5.
                                                if (SlopeFace.Length > 0)
                                                {
                                                    if (dictionarySlopeEdgeGroup.ContainsKey(SlopeFace))
                                                    {
                                                        cMachining.ObliqueFace = dictionarySlopeEdgeGroup[SlopeFace] == "1"
                                                            ? (ushort)5 : (ushort)6;
                                                    }
                                                    else
                                                    {
                                                        cMachining.ObliqueFace = 5;
                                                    }
                                                }
                                                else if (isObliqueSlot)
                                                {
                                                    //斜槽
                                                    cMachining.Direction = Math.Abs(end.X - start.X) < 0.1 ? 1 : 0;
                                                }
                                                break;
                                            //斜槽
                                            case "8":
                                                {
                                                    // Type 8 always reads and matches its tool mark,
                                                    // even when IsSVJXMLEnableToolMark is off, so it may
                                                    // be matched twice when the setting is on.
                                                    cMachining.ToolNumber = machining.GetAttribute("ToolMark");    // T001/T002/T003/T004……                                            
                                                    if (cMachining.ToolNumber.Length > 0 && !cMachining.ToolNumber.ToUpper().StartsWith("T")) cMachining.ToolNumber = "T" + cMachining.ToolNumber;
                                                    cMachining.VertexesType = 3;
                                                    MatchXmlTool(sixSideDrillParamUtil, plane, cMachining.IsEnable, ref cMachining);
                                                }
                                                break;
                                        }
                                    

                                        // A closed type 3 path (more than three vertices, first
                                        // and last within 0.1) with GrooveType "0" on a panel
                                        // marked IsAccurate "1" is merged into the panel contour
                                        // instead of being kept as a machining; those vertices
                                        // come before the outline points added below.
                                        if (cMachining.Type == 3 && grooveType == "0" && isAccurate == "1" && currvers.Count > 3 && netDxf.Vector2.Distance(currvers[0].Position, currvers[currvers.Count - 1].Position) < 0.1)
                                        {
                                            plane.Vertexes.AddRange(currvers);
                                        }
                                        else
                                        {
                                            // Every other operation, including empty paths, is
                                            // kept with its path vertices.
                                            cMachining.Vertexes.AddRange(currvers);
                                            plane.Machines.Add(cMachining);
                                        }
                                    }
                                    break;
                            }
                        }
                        // Outline points are appended after any contour merged above, so the
                        // radius of point i-1 shapes the segment from point i-1 to point i.
                        for (int i = 0; i < plane.Points.Count; i++)
                        {
                            plane.Vertexes.Add(new LwPolylineVertex(plane.Points[i].X, plane.Points[i].Y));
                            if (i > 0 && Math.Abs(plane.Points[i - 1].Radius) > 0)
                            {
                                // The bulge is tan of a quarter of the sweep angle that
                                // CMathHelper.GetArcSmallSweepAngle returns for the chord and the
                                // radius's absolute value; a negative radius flips the bulge sign,
                                // reversing the arc's direction.
                                double Bulge = Math.Tan(CMathHelper.GetArcSmallSweepAngle(plane.Vertexes[plane.Vertexes.Count - 2].Position, plane.Vertexes[plane.Vertexes.Count - 1].Position, Math.Abs(plane.Points[i - 1].Radius)) / 4);
                                if (plane.Points[i - 1].Radius < 0)
                                {
                                    Bulge *= -1;
                                }
                                plane.Vertexes[plane.Vertexes.Count - 2].Bulge = Bulge;
                            }
                        }
                        if (plane.Vertexes.Count > 0)
                        {
                            var start = plane.Vertexes[0].Position;
                            var end = plane.Vertexes[plane.Vertexes.Count - 1].Position;
                            // The polyline is closed by repeating the first vertex only when the
                            // last one differs exactly, so an outline already closed in the XML is
                            // not doubled.
                            if (!start.Equals(end))
                            {
                                plane.Vertexes.Add(new LwPolylineVertex(plane.Vertexes[0].Position));
                            }
                        }

                        retPlanes.Add(plane);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            return retPlanes;
        }

        /// <summary>
        /// Checks an operation's tool number against the "ToolMatchInfoes" table in the process
        /// parameters; on failure the panel is flagged and the message ends with the tool number
        /// being looked up.
        /// </summary>
        static void MatchXmlTool(GlobalProcessParamUtil sixSideDrillParamUtil, CPanel plane, bool isNeedMatch, ref CMachining machining)
        {
            if (!isNeedMatch) return;
            // ProcessParames must be a Dictionary<string, object> holding this key, or the cast or
            // the lookup throws.
            dynamic _toolMatchInfo = ((Dictionary<string, object>)sixSideDrillParamUtil.ProcessParames)["ToolMatchInfoes"];
            // The tool number is passed by ref so the match can replace it with the value it
            // resolves to.
            bool isMatched = netCore.ToolMatchInfoUtil.MatchXmlTool(_toolMatchInfo, ref machining.ToolNumber);
            if (!isMatched)
            {
                plane.PanelError = true;
                plane.PanelErrorMsg = Localizer.LS("NcMatrix.UI.HasUnmatchedToolNo", "存在未匹配刀具号") + ": " + machining.ToolNumber;
            }
        }
    }
}
