/*
 * Turns an XML panel list (root "xmlRoot", child "all_panel") into CPanel objects, one per child
 * element of "all_panel", in document order. Each panel takes its size, material and grain from
 * attributes, then its sub-elements are dispatched by name: "Outlines" gives the contour and inner
 * pockets, the "*_side_hole" groups give drilled holes and the "*_side_groove" groups give
 * grooves, all collected in Machines. After the sub-elements are read, the contour is closed if
 * its last vertex does not repeat its first.
 */
using System.Collections.Generic;
using System.Xml;
using netDxf;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Tables;
using System;
using netHoleModel;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        public static List<CPanel> GetPanelsFromAerFaJiaXml(XmlDocument xml)
        {
            var allPanel = new List<CPanel>();
            // The whole list is built in one pass; a numeric attribute that fails Double.Parse
            // throws and aborts the import, so no partial list is returned.
            foreach (XmlNode p in xml.SelectSingleNode("xmlRoot").SelectSingleNode("all_panel").ChildNodes) {
                var onepanel = new CPanel();
                var node = (XmlElement) p;
                onepanel.PID = node.GetAttribute("barcode");
                // The fallback ID is a millisecond timestamp plus the count of panels already
                // added, e.g. the third barcode-less panel gets a suffix of "-2", so panels parsed
                // in the same millisecond still differ.
                if (string.IsNullOrEmpty(onepanel.PID))
                    onepanel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + allPanel.Count;
                onepanel.Name = node.GetAttribute("name");
                onepanel.Width = Double.Parse(node.GetAttribute("width"));
                onepanel.Length = Double.Parse(node.GetAttribute("length"));
                // The thickness attribute is spelled "thiness" in the input, and must stay that
                // way for lookups to match.
                onepanel.Thickness = Double.Parse(node.GetAttribute("thiness"));
                onepanel.Material = node.GetAttribute("material");
                var stripes = node.GetAttribute("stripes");
                // Only the exact strings "180" and "90" set a grain direction; a missing attribute
                // (empty string) or any other value gives GrainTypeFlags.No.
                switch (stripes) {
                    case "180":
                        onepanel.Grain = GrainTypeFlags.Width;
                        break;
                    case "90":
                        onepanel.Grain = GrainTypeFlags.Length;
                        break;
                    default:
                        onepanel.Grain = GrainTypeFlags.No;
                        break;
                }

                // Sub-elements with names not listed in the switch fall to the default case and
                // are ignored.
                foreach (XmlNode m in p.ChildNodes) {
                    switch (m.Name) {
                        case "Outlines":
                            int allnum;
                            // If "count" is missing or not an integer, TryParse leaves allnum at 0
                            // and no outlines are read.
                            int.TryParse(((XmlElement) m).GetAttribute("count"), out allnum);
                            // Outlines are looked up as "Outline1" to "OutlineN"; number 1 is
                            // taken as the panel contour and every later one as an inner closed
                            // shape.
                            for (int i = 1; i <= allnum; i++) {
                                var vertexes = new List<LwPolylineVertex>();
                                var segmentNumber = 0;
                                foreach (var outline in m.SelectSingleNode("Outline" + i).ChildNodes) {
                                    var or = (XmlElement) outline;
                                    segmentNumber++;
                                    // Each segment element adds only its end point; the start
                                    // point is added just for the first segment, since every later
                                    // segment starts at the previous end.
                                    if (segmentNumber == 1)
                                        vertexes.Add(new LwPolylineVertex(Double.Parse(or.GetAttribute("StartX")),
                                            Double.Parse(or.GetAttribute("StartY"))));
                                    vertexes.Add(new LwPolylineVertex(Double.Parse(or.GetAttribute("EndX")),
                                        Double.Parse(or.GetAttribute("EndY"))));
                                    // The bulge belongs to the segment's start vertex, which is
                                    // always the second-to-last entry after the end point is
                                    // added. Bulge is tan(angle/4) with the sign flipped: Angle
                                    // 180 gives tan(-45°) = -1, a half circle, and Angle 0 gives
                                    // 0, a straight segment.
                                    vertexes[vertexes.Count - 2].Bulge =
                                        Math.Tan(-Double.Parse(or.GetAttribute("Angle")) * Math.PI / 180 / 4);
                                }

                                if (i == 1) {
                                    onepanel.Vertexes.AddRange(vertexes);
                                }
                                else {
                                    // An inner outline becomes a disabled machining on face 5, cut
                                    // through the full panel thickness, with start and end both at
                                    // the shape's first vertex and the whole vertex list kept for
                                    // the path.
                                    var machining = new CMachining();
                                    machining.IsEnable = false;
                                    machining.Type = 3;
                                    machining.Face = 5;
                                    machining.Depth = onepanel.Thickness;
                                    machining.X = vertexes[0].Position.X;
                                    machining.Y = vertexes[0].Position.Y;
                                    machining.Z = 0;
                                    machining.EndX = machining.X;
                                    machining.EndY = machining.Y;
                                    machining.IsClosed = 1;
                                    machining.Pocket = 1;
                                    machining.Vertexes.AddRange(vertexes);
                                    onepanel.Machines.Add(machining);
                                }
                            }
                            break;
                        case "a_side_hole":
                        case "b_side_hole":
                        case "top_side_hole":
                        case "buttom_side_hole":
                        case "left_side_hole":
                        case "right_side_hole":
                            // An empty group is skipped before the per-child casts.
                            if(!m.HasChildNodes)
                                break;
                            foreach (var h in m.ChildNodes) {
                                var child = (XmlElement) h;
                                double radius = 0;
                                double.TryParse(child.GetAttribute("radius"), out radius);
                                // A hole is kept only if its radius parses above zero and both
                                // centre coordinates are present; otherwise it is dropped
                                // silently.
                                if (radius > 0 && child.GetAttribute("cen_x") != "" && child.GetAttribute("cen_y") != "") {
                                    var cmachining = new CMachining();
                                    cmachining.ID = Guid.NewGuid().ToString("N");
                                    // The input gives a radius, e.g. radius 4 becomes Diameter 8.
                                    cmachining.Diameter = radius*2;
                                    cmachining.X = Double.Parse(child.GetAttribute("cen_x"));
                                    cmachining.Y = Double.Parse(child.GetAttribute("cen_y"));
                                    // Z and depth are optional: a failed TryParse writes 0 into
                                    // the field.
                                    Double.TryParse(child.GetAttribute("cen_z"), out cmachining.Z);
                                    Double.TryParse(child.GetAttribute("depth"), out cmachining.Depth);
                                    // Group names map to face codes 1 to 6 (top 1, buttom 2, right
                                    // 3, left 4, a 5, b 6); the four edge groups use Type 1 and
                                    // the two broad faces Type 2.
                                    if (m.Name == "top_side_hole") {
                                        cmachining.Face = 1;
                                        cmachining.Type = 1;
                                    }else if (m.Name == "buttom_side_hole") {
                                        cmachining.Face = 2;
                                        cmachining.Type = 1;
                                    }else if (m.Name == "left_side_hole") {
                                        cmachining.Face = 4;
                                        cmachining.Type = 1;
                                    }else if (m.Name == "right_side_hole") {
                                        cmachining.Face = 3;
                                        cmachining.Type = 1;
                                    }else if (m.Name == "a_side_hole") {
                                        cmachining.Face = 5;
                                        cmachining.Type = 2;
                                        // Only a-side holes are shifted by the panel thickness,
                                        // e.g. cen_z 0 on an 18 thick panel gives Z = 18; b-side
                                        // holes keep the Z given.
                                        cmachining.Z += onepanel.Thickness;
                                    }else if (m.Name == "b_side_hole") {
                                        cmachining.Face = 6;
                                        cmachining.Type = 2;
                                    }
                                    onepanel.Machines.Add(cmachining);
                                }
                            }
                            break;
                        case "a_side_groove":
                        case "b_side_groove":
                        case "top_side_groove":
                        case "buttom_side_groove":
                        case "left_side_groove":
                        case "right_side_groove":
                            if(!m.HasChildNodes)
                                break;
                            // Unlike holes, grooves are not filtered: every child element becomes
                            // a Type 4 machining.
                            foreach (var g in m.ChildNodes) {
                                var child = (XmlElement) g;
                                var cmachining = new CMachining();
                                cmachining.ID = Guid.NewGuid().ToString("N");
                                cmachining.Type = 4;
                                // Start X and Y are required and parsed strictly; every other
                                // groove value is optional and becomes 0 when missing.
                                cmachining.X = Double.Parse(child.GetAttribute("start_x"));
                                cmachining.Y = Double.Parse(child.GetAttribute("start_y"));
                                Double.TryParse(child.GetAttribute("start_z"), out cmachining.Z);
                                Double.TryParse(child.GetAttribute("end_x"), out cmachining.EndX);
                                Double.TryParse(child.GetAttribute("end_y"), out cmachining.EndY);
                                Double.TryParse(child.GetAttribute("end_z"), out cmachining.EndZ);
                                Double.TryParse(child.GetAttribute("depth"), out cmachining.Depth);
                                Double.TryParse(child.GetAttribute("width"), out cmachining.Width);
                                // Face codes follow the same mapping as holes, but a-side grooves
                                // get no thickness offset on Z.
                                if (m.Name == "top_side_groove") {
                                    cmachining.Face = 1;
                                }else if (m.Name == "buttom_side_groove") {
                                    cmachining.Face = 2;
                                }else if (m.Name == "left_side_groove") {
                                    cmachining.Face = 4;
                                }else if (m.Name == "right_side_groove") {
                                    cmachining.Face = 3;
                                }else if (m.Name == "a_side_groove") {
                                    cmachining.Face = 5;
                                }else if (m.Name == "b_side_groove") {
                                    cmachining.Face = 6;
                                }
                                onepanel.Machines.Add(cmachining);
                            }
                          
                            break;
                        default:
                            break;
                    }

                }

                //闭合
                if (onepanel.Vertexes.Count > 0) {
                    // Only the panel contour is closed here; inner outline shapes keep their
                    // vertices as read. The comparison uses the position's Equals, so the closing
                    // point is added unless the two positions compare equal.
                    if (!onepanel.Vertexes[0].Position.Equals(onepanel.Vertexes[onepanel.Vertexes.Count - 1].Position)) {
                        onepanel.Vertexes.Add(new LwPolylineVertex(onepanel.Vertexes[0].Position));
                    }
                }

                allPanel.Add(onepanel);
            }


            // The list holds one panel per child element of "all_panel", and is empty if that
            // element has no children.
            return allPanel;
        }
    }
}
