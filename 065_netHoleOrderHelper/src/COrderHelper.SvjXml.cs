/*
 * Reads panels from an XML document rooted at Root. It walks each Cabinet's Panels/Panel elements
 * and turns each one into a CPanel with size, material, grain, edge banding, outline and machining
 * operations. GetPanelsFromSVJXml parses each panel in one pass. Slope edges come first, so their
 * face map is ready when type 6 machinings look it up. Then come the Outline, EdgeGroup and
 * Machines children, and last the outline points become a closed polyline with arc bulges.
 * MatchXmlTool is called from the Machines step to look up tool numbers in the ToolMatchInfoes
 * process parameter and flag the panel when a lookup fails.
 */
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Obledex.Phoenix.Localization;
using netCore;
using Obledex.Phoenix.Log;
using netModel.netBmp;
using netModel.netHole;


namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Returns panels in document order across all cabinets. When specialPanelID is non-empty,
        /// only the panel with that ID is kept. Required numbers use Parse and throw on absent or
        /// unreadable text, while optional ones use TryParse and fall to 0. The SelectSingleNode
        /// calls expect Root and each cabinet's Panels element to exist.
        /// </summary>
        public static List<CPanel> GetPanelsFromSVJXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil, string specialPanelID = "")
        {
            List<CPanel> newPanels = new List<CPanel>();
            foreach (XmlNode cabinetNode in xml.SelectSingleNode("Root").SelectNodes("Cabinet"))
            {
                foreach (XmlNode nodePanel in cabinetNode.SelectSingleNode("Panels").SelectNodes("Panel"))
                {
                    try
                    {
                        CPanel panel = new CPanel();
                        XmlElement dicPanElement = (XmlElement)nodePanel;
                        panel.PID = dicPanElement.GetAttribute("ID");
                        if (string.IsNullOrEmpty(panel.PID))
                        {
                            // The fallback ID joins a millisecond timestamp with the number of
                            // panels collected so far, so panels without an ID attribute read in
                            // the same millisecond still get distinct IDs.
                            panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + newPanels.Count;
                        }

                        // Filtering happens before any other attribute is parsed, so a skipped
                        // panel cannot throw on its own bad data.
                        if (specialPanelID.Length > 0 && panel.PID != specialPanelID)
                        {
                            continue;
                        }

                        panel.Name = dicPanElement.GetAttribute("Name");
                        // Width, Length and Thickness are required: an absent attribute gives an
                        // empty string, double.Parse throws, and the rethrow below ends the whole
                        // call.
                        panel.Width = double.Parse(dicPanElement.GetAttribute("Width"));
                        panel.Length = double.Parse(dicPanElement.GetAttribute("Length"));
                        panel.Thickness = double.Parse(dicPanElement.GetAttribute("Thickness"));
                        panel.Material = (dicPanElement.GetAttribute("Material"));
                        // IsAccurate is kept as text and only checked at the end of each
                        // machining, when deciding whether a closed groove joins the panel
                        // contour.
                        string IsAccurate = dicPanElement.GetAttribute("IsAccurate");
                        string Grain = dicPanElement.GetAttribute("Grain");

                        // Any Grain value other than exactly "H" or "V", including an absent
                        // attribute, gives NONE; the match is case-sensitive.
                        switch (Grain)
                        {
                            case "H": panel.Grain = GrainTypeFlags.TEXTURE_H; break;
                            case "V": panel.Grain = GrainTypeFlags.TEXTURE_V; break;
                            default: panel.Grain = GrainTypeFlags.NONE; break;
                        }

                        // faces maps each SlopeFace name to its IsFaceUp text; it is filled before
                        // the Machines child is read, so type 6 machinings can find which side
                        // their slope edge is on.
                        Dictionary<string, string> faces = new Dictionary<string, string>();
                        XmlNode slopeEdgesNodes = dicPanElement.SelectSingleNode("SlopeEdgeGroup");
                        if (slopeEdgesNodes != null)
                        {
                            // Each child of SlopeEdgeGroup becomes a type 1006 oblique-slot
                            // machining, on face 5 when IsFaceUp is "1" and on face 6 otherwise.
                            foreach (XmlElement slopeEdgeNode in slopeEdgesNodes.ChildNodes)
                            {
                                CMachining machining = new CMachining();
                                string slopeEdgeFace = slopeEdgeNode.GetAttribute("SlopeFace");
                                string isFaceUp = slopeEdgeNode.GetAttribute("IsFaceUp");
                                machining.Face = (ushort)((isFaceUp == "1") ? 5 : 6);

                                if (slopeEdgeNode.HasAttribute("Face"))
                                {
                                    // ObliqueFace is set only when a Face attribute exists;
                                    // otherwise it keeps the value CMachining starts with.
                                    machining.ObliqueFace = ushort.Parse(slopeEdgeNode.GetAttribute("Face"));
                                }

                                // A missing or unreadable Angle or DeltaZ leaves 0.
                                double.TryParse(slopeEdgeNode.GetAttribute("Angle"), out machining.ObliqueAngle);
                                double deltaZ = 0;
                                double.TryParse(slopeEdgeNode.GetAttribute("DeltaZ"), out deltaZ);
                                CObliqueSlotParam param = new CObliqueSlotParam();
                                machining.Type = 1006;
                                param.Angle = machining.ObliqueAngle;
                                param.CurFace = machining.Face == 5 ? OperatePlaneFlags.PLANE_UP : OperatePlaneFlags.PLANE_DOWN;
                                // DepthLeave is the thickness minus DeltaZ: with Thickness 18 and
                                // DeltaZ 5 it is 13, and with no DeltaZ it equals the full
                                // thickness.
                                param.DepthLeave = (panel.Thickness - deltaZ);
                                machining.ParamObj = param;
                                panel.Machines.Add(machining);

                                // Only the first slope edge for a given SlopeFace is recorded;
                                // later ones with that name still add their machining but do not
                                // change the map.
                                if (!faces.ContainsKey(slopeEdgeFace))
                                    faces.Add(slopeEdgeFace, isFaceUp);
                            }
                        }
                        foreach (XmlNode nodeDicSub in dicPanElement.ChildNodes)
                        {
                            switch (nodeDicSub.Name)
                            {
                                // Both spellings of the outline element are accepted. Each Point
                                // needs X and Y; Radius is optional, and 0 means the segment to
                                // the next point is straight. Points are only stored here and
                                // become vertices after all children are read.
                                case "Outline":
                                case "OutLine":
                                    foreach (XmlElement nodePoint in nodeDicSub.SelectNodes("Point"))
                                    {
                                        CXHPoint point = new CXHPoint();
                                        point.X = (double.Parse(nodePoint.GetAttribute("X")));
                                        point.Y = (double.Parse(nodePoint.GetAttribute("Y")));
                                        double.TryParse(nodePoint.GetAttribute("Radius"), out point.Radius);
                                        panel.Points.Add(point);
                                    }
                                    break;
                                case "EdgeGroup":
                                    // Edge thickness strings are gathered per face code: face 2
                                    // fills the first slot, 1 the second, 4 the third and 3 the
                                    // fourth. A repeated face overwrites the earlier value, and
                                    // any other code is ignored.
                                    string edgeA = string.Empty, edgeB = string.Empty, edgeC = string.Empty, edgeD = string.Empty;
                                    foreach (XmlElement nodeEdge in nodeDicSub.SelectNodes("Edge"))
                                    {
                                        CEdge edge = new CEdge();
                                        edge.Meterial = nodeEdge.GetAttribute("Meterial");
                                        edge.Thickness = double.Parse(nodeEdge.GetAttribute("Thickness"));
                                        edge.Face = ushort.Parse(nodeEdge.GetAttribute("Face"));
                                        if (edge.Face == 2)
                                            edgeA = edge.Thickness.ToString();
                                        else if (edge.Face == 1)
                                            edgeB = edge.Thickness.ToString();
                                        else if (edge.Face == 4)
                                            edgeC = edge.Thickness.ToString();
                                        else if (edge.Face == 3)
                                            edgeD = edge.Thickness.ToString();
                                    }

                                    // EdgeFBLR is set only when all four slots are filled. For
                                    // example, thicknesses 2, 1, 0.5 and 1 on faces 2, 1, 4 and 3
                                    // give "2,1,0.5,1". With any side missing, EdgeFBLR keeps its
                                    // prior value.
                                    if (!string.IsNullOrEmpty(edgeA) && !string.IsNullOrEmpty(edgeB) && !string.IsNullOrEmpty(edgeC) && !string.IsNullOrEmpty(edgeD))
                                    {
                                        panel.EdgeFBLR = edgeA + "," + edgeB + "," + edgeC + "," + edgeD;
                                    }

                                    break;
                                case "Machines":
                                    foreach (XmlElement nodeMachine in nodeDicSub.SelectNodes("Machining"))
                                    {
                                        CMachining machining = new CMachining();
                                        machining.ID = nodeMachine.GetAttribute("ID");
                                        machining.IsGenCode = ushort.Parse(nodeMachine.GetAttribute("IsGenCode"));
                                        // Only IsGenCode 2 counts as enabled. Disabled machinings
                                        // are still read and added, but they skip tool matching
                                        // and the empty ToolMark error.
                                        machining.IsEnable = machining.IsGenCode == 2;
                                        machining.Face = ushort.Parse(nodeMachine.GetAttribute("Face"));

                                        machining.X = double.Parse(nodeMachine.GetAttribute("X"));
                                        machining.Y = double.Parse(nodeMachine.GetAttribute("Y"));
                                        if (nodeMachine.HasAttribute("Z"))
                                        {
                                            machining.Z = double.Parse(nodeMachine.GetAttribute("Z"));
                                        }

                                        machining.ToolOffset = nodeMachine.GetAttribute("ToolOffset");
                                        // These optional values fall to 0 when absent or
                                        // unreadable.
                                        double.TryParse(nodeMachine.GetAttribute("Depth"), out machining.Depth);
                                        double.TryParse(nodeMachine.GetAttribute("Diameter"), out machining.Diameter);
                                        double.TryParse(nodeMachine.GetAttribute("Width"), out machining.Width);
                                        double.TryParse(nodeMachine.GetAttribute("EndX"), out machining.EndX);
                                        double.TryParse(nodeMachine.GetAttribute("EndY"), out machining.EndY);
                                        double.TryParse(nodeMachine.GetAttribute("EndZ"), out machining.EndZ);
                                        // Pocket and IsClosed keep their initial value when the
                                        // attribute is absent; when it is present but unreadable,
                                        // TryParse sets them to 0.
                                        if (nodeMachine.HasAttribute("Pocket"))
                                        {
                                            int.TryParse(nodeMachine.GetAttribute("Pocket"), out machining.Pocket);
                                        }
                                        if (nodeMachine.HasAttribute("IsClosed"))
                                        {
                                            int.TryParse(nodeMachine.GetAttribute("IsClosed"), out machining.IsClosed);
                                        }
                                        if (sixSideDrillParamUtil.IsSVJXMLEnableToolMark)
                                        {
                                            machining.ToolNumber = nodeMachine.GetAttribute("ToolMark");
                                            // A non-empty tool mark without a leading T or t gets
                                            // "T" prepended, so "12" becomes "T12" while "t12"
                                            // stays as is.
                                            if (machining.ToolNumber.Length > 0 && !machining.ToolNumber.ToUpper().StartsWith("T"))
                                            {
                                                machining.ToolNumber = "T" + machining.ToolNumber;
                                            }
                                            // An enabled machining with no tool mark flags the
                                            // panel instead of being matched; the message replaces
                                            // any earlier message on the same panel.
                                            if (string.IsNullOrEmpty(machining.ToolNumber) && machining.IsEnable)
                                            {
                                                panel.PanelError = true;
                                                panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.HasEmptyToolMark", "存在ToolMark为空");
                                            }
                                            else
                                            {
                                                // MatchXmlTool returns at once for a disabled
                                                // machining, so only enabled ones are looked up.
                                                MatchXmlTool(sixSideDrillParamUtil, panel, machining.IsEnable, ref machining);
                                            }
                                        }
                                        // GrooveType is read now but only checked at the end,
                                        // together with Type and IsAccurate.
                                        string grooveType = nodeMachine.GetAttribute("GrooveType");

                                        XmlNode lineNode = nodeMachine.SelectSingleNode("Lines");
                                        List<CCornerLinePoint> points = new List<CCornerLinePoint>();
                                        if (lineNode != null)
                                        {
                                            // Each Line element is one segment ending at EndX,
                                            // EndY. Its Angle is the arc sweep in degrees, and 0
                                            // makes the segment straight.
                                            foreach (XmlElement node in lineNode.SelectNodes("Line"))
                                            {
                                                CCornerLinePoint point = new CCornerLinePoint();
                                                int.TryParse(node.GetAttribute("LineID"), out point.LineID);
                                                double.TryParse(node.GetAttribute("EndX"), out point.EndX);
                                                double.TryParse(node.GetAttribute("EndY"), out point.EndY);
                                                double.TryParse(node.GetAttribute("Angle"), out point.Angle);
                                                points.Add(point);
                                            }
                                        }
                                        // Vertices start at the machining's X, Y and then follow
                                        // each line end in document order; a machining without
                                        // Lines gets no vertices.
                                        List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                                        if (points.Count > 0)
                                        {
                                            vertexes.Add(new LwPolylineVertex(machining.X, machining.Y));
                                            for (int i = 0; i < points.Count; i++)
                                            {
                                                vertexes.Add(new LwPolylineVertex(points[i].EndX, points[i].EndY));
                                                // The bulge belongs to the vertex where a segment
                                                // starts, which is the one before the vertex just
                                                // added. Bulge is the tangent of a quarter of the
                                                // sweep, so Angle 90 gives tan(22.5°) ≈ 0.414 and
                                                // Angle 180 gives 1, a half circle. Negative angles
                                                // bend the other way.
                                                vertexes[vertexes.Count - 2].Bulge = Math.Tan(points[i].Angle * Math.PI / 180 / 4);
                                            }
                                        }
                                        string type = nodeMachine.GetAttribute("Type");
                                        // Type is required, and ushort.Parse throws when it is
                                        // missing. Types 5, 6 and 8 are remapped or completed
                                        // below; every other value is kept as parsed.
                                        machining.Type = ushort.Parse(type);
                                        switch (type)
                                        {
                                            case "5":
                                                machining.Type = 4;
                                                machining.EndZ = machining.Z;

                                                // With three or more vertices, the path becomes a
                                                // straight line along one edge of its bounding box,
                                                // chosen by face. Face 1 runs from min X to max X at
                                                // max Y, face 2 does the same at min Y, face 3 runs
                                                // from min Y to max Y at max X, and face 4 does the
                                                // same at min X. For face 1 and vertices (0,0),
                                                // (100,0), (100,50), that gives X 0 to 100 at Y 50.
                                                // Other faces leave X and Y untouched.
                                                if (vertexes.Count > 2)
                                                {
                                                    switch (machining.Face)
                                                    {
                                                        case 1:
                                                            machining.X = vertexes.Min(v => v.Position.X);
                                                            machining.EndX = vertexes.Max(v => v.Position.X);
                                                            machining.Y = vertexes.Max(v => v.Position.Y);
                                                            machining.EndY = machining.Y;
                                                            break;
                                                        case 2:
                                                            machining.X = vertexes.Min(v => v.Position.X);
                                                            machining.EndX = vertexes.Max(v => v.Position.X);
                                                            machining.Y = vertexes.Min(v => v.Position.Y);
                                                            machining.EndY = machining.Y;
                                                            break;
                                                        case 3:
                                                            machining.Y = vertexes.Min(v => v.Position.Y);
                                                            machining.EndY = vertexes.Max(v => v.Position.Y);
                                                            machining.EndX = machining.X = vertexes.Max(v => v.Position.X);
                                                            break;
                                                        case 4:
                                                            machining.Y = vertexes.Min(v => v.Position.Y);
                                                            machining.EndY = vertexes.Max(v => v.Position.Y);
                                                            machining.X = vertexes.Min(v => v.Position.X);
                                                            machining.EndX = machining.X;
                                                            break;
                                                    }
                                                    // Width is then replaced by the Height attribute, or
                                                    // by 0 if it is absent.
                                                    double.TryParse(nodeMachine.GetAttribute("Height"), out machining.Width);
                                                }
                                                else if (vertexes.Count > 0)
                                                {
                                                    // Reached with two vertices (one Line); with none,
                                                    // the end keeps its value.
                                                    machining.EndX = vertexes[vertexes.Count - 1].Position.X;
                                                    machining.EndY = vertexes[vertexes.Count - 1].Position.Y;
                                                }

                                                break;
                                            case "6":
                                                // Type 6 becomes 1002 and is stored by its midpoint
                                                // and length. The start is X, Y, Z. The end is EndX,
                                                // EndY, EndZ, or the first line's end at the start's
                                                // Z when Lines exist. From (0,0,0) to (100,0,0) the
                                                // cut gets Length 100 and X 50, Y 0, while Z stays
                                                // at the start.
                                                machining.Type = 1002;
                                                Vector3 pointFrom = new Vector3(machining.X, machining.Y, machining.Z);
                                                Vector3 endFrom = new Vector3(machining.EndX, machining.EndY, machining.EndZ);
                                                if (points.Count > 0)
                                                {
                                                    endFrom.X = points[0].EndX;
                                                    endFrom.Y = points[0].EndY;
                                                    endFrom.Z = pointFrom.Z;
                                                }
                                                machining.Length = Vector3.Distance(pointFrom, endFrom);
                                                Vector3 centerMachiningPoint = Vector3.MidPoint(pointFrom, endFrom);
                                                machining.X = centerMachiningPoint.X;
                                                machining.Y = centerMachiningPoint.Y;

                                                string slopeFace = nodeMachine.GetAttribute("SlopeFace");

                                                if (nodeMachine.HasAttribute("JumpingDistance"))
                                                {
                                                    double jumpingDis = 0;
                                                    double.TryParse(nodeMachine.GetAttribute("JumpingDistance"), out jumpingDis);
                                                    machining.JumpingDistance = jumpingDis;
                                                }

                                                // Direction is only set for faces 5 and 6 when no
                                                // SlopeFace is given: 1 when the cut's X changes by
                                                // less than 0.1, so it runs along Y, and 0
                                                // otherwise.
                                                bool needSetDirection = (machining.Face == 5 || machining.Face == 6);
                                                if (slopeFace.Length > 0)
                                                {
                                                    // A known SlopeFace takes face 5 or 6 from its slope
                                                    // edge's IsFaceUp; an unknown name falls back to
                                                    // face 5.
                                                    if (faces.ContainsKey(slopeFace))
                                                    {
                                                        machining.ObliqueFace = (ushort)(faces[slopeFace] == "1" ? 5 : 6);
                                                    }
                                                    else
                                                    {
                                                        machining.ObliqueFace = 5;
                                                    }
                                                }
                                                else if (needSetDirection)
                                                {
                                                    machining.Direction = Math.Abs(endFrom.X - pointFrom.X) < 0.1 ? 1 : 0;
                                                }

                                                break;
                                            case "8":
                                                // Type 8 reads and prefixes ToolMark whether or not
                                                // the tool-mark option is on, replacing any tool
                                                // number set above, and then matches it if the
                                                // machining is enabled.
                                                machining.ToolNumber = nodeMachine.GetAttribute("ToolMark");
                                                if (machining.ToolNumber.Length > 0 && !machining.ToolNumber.ToUpper().StartsWith("T"))
                                                {
                                                    machining.ToolNumber = "T" + machining.ToolNumber;
                                                }

                                                machining.VertexesType = 3;
                                                MatchXmlTool(sixSideDrillParamUtil, panel, machining.IsEnable, ref machining);

                                                break;
                                        }
                                        // A type 3 groove qualifies only when GrooveType is 0,
                                        // IsAccurate is 1, it has at least four vertices, and its
                                        // first and last vertices lie within 0.1. Such a groove
                                        // has its vertices moved into panel.Vertexes, and the
                                        // machining itself is not added. Every other machining
                                        // keeps its vertices and is added to the panel.
                                        if (machining.Type == 3 && grooveType == "0" && IsAccurate == "1" && vertexes.Count > 3
                                            && Vector2.Distance(vertexes[0].Position, vertexes[vertexes.Count - 1].Position) < 0.1)//闭合
                                        {
                                            panel.Vertexes.AddRange(vertexes);
                                        }
                                        else
                                        {
                                            machining.Vertexes.AddRange(vertexes);
                                            panel.Machines.Add(machining);
                                        }
                                    }
                                    break;
                            }
                        }

                        // Outline points are appended after any groove vertices added above. A
                        // nonzero Radius on a point bends the segment to the next point. The last
                        // point's radius is never read, because no point follows it in this loop.
                        for (int i = 0; i < panel.Points.Count; i++)
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Points[i].X, panel.Points[i].Y));
                            if (i > 0)
                            {
                                if (Math.Abs(panel.Points[i - 1].Radius) > 0)
                                {
                                    // Count - 2 is the previous point's vertex, since the current
                                    // one was just added; the bulge is the tangent of a quarter of
                                    // the sweep that GetArcSmallSweepAngle returns for this chord
                                    // and radius.
                                    double bulge = Math.Tan(panel.Vertexes[panel.Vertexes.Count - 2].Position.GetArcSmallSweepAngle(
                                        panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);

                                    // A negative radius flips the bulge sign, so the arc bends to
                                    // the other side of the chord.
                                    if (panel.Points[i - 1].Radius < 0)
                                    {
                                        bulge = bulge * -1;
                                    }
                                    panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulge;
                                }
                            }
                        }
                        // The polyline is closed by repeating the first vertex when the last one
                        // differs by exact equality; a list whose ends already match is left as
                        // is.
                        if (panel.Vertexes.Count > 0)
                        {
                            Vector2 firstPosition = panel.Vertexes[0].Position;
                            if (!firstPosition.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                            {
                                panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                            }
                        }
                        newPanels.Add(panel);
                    }
                    catch (Exception)
                    {
                        // The rethrow keeps the original exception, so one bad panel ends the call
                        // and no partial list is returned.
                        throw;
                    }

                }
            }
            return newPanels;
        }

        /// <summary>
        /// Looks up machining.ToolNumber in the ToolMatchInfoes process parameter through
        /// ToolMatchInfoUtil.MatchXmlTool, which receives the number by ref. The parameter is read
        /// as dynamic, so that call is bound at run time. On a failed match, the panel is flagged
        /// and the message names the tool number as it stands after the attempt.
        /// </summary>
        private static void MatchXmlTool(GlobalProcessParamUtil sixSideDrillParamUtil, CPanel plane, bool isNeedMatch, ref CMachining machining)
        {
            // Disabled machinings are never matched, so they cannot flag the panel here.
            if (!isNeedMatch) return;

            dynamic toolInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];

            if (!ToolMatchInfoUtil.MatchXmlTool(toolInfoes, ref machining.ToolNumber))
            {
                plane.PanelError = true;
                plane.PanelErrorMsg = Localizer.LS("NcMatrix.UI.HasUnmatchedToolNo", "存在未匹配刀具号") + ": " + machining.ToolNumber;
            }
        }
    }
}
