/*
 * Reads a plate-list XML document into a list of CPanel objects, one per plate element under
 * patchs/patch/plates. For each plate it reads attributes for identity, size, material and grain.
 * It then walks the plate's child elements in document order, turning banding, groove, slot-line,
 * outline point, hole and slotting entries into edge thicknesses, outline points and CMachining
 * records on the panel. After that walk, the outline points are turned into a closed polyline with
 * arc bulges, and edges are built from it only when all four banding thicknesses agree. An
 * optional panel ID limits the output to matching plates.
 */
using netCore;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Returns panels in the order their plate elements appear. A non-empty specialPanelID
        /// keeps only plates whose resolved ID equals it, so the result may be empty.
        /// sixSideDrillParamUtil is only read when a type-13 slot line names a tool.
        /// </summary>
        public static List<CPanel> GetPanelsFromYiMuXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil, string specialPanelID = "")
        {
            List<CPanel> panels = new List<CPanel>();
            // SelectSingleNode returns null when nothing matches, so a document lacking patchs,
            // patch or plates fails here with a NullReferenceException. Only the first patch and
            // the first plates element are read; plates in any later patch are ignored.
            XmlNodeList plateList = xml.SelectSingleNode("patchs").SelectSingleNode("patch").SelectSingleNode("plates").SelectNodes("plate");
            //node相当于块  
            foreach (XmlNode plate in plateList)
            {
                // Each plate gets a fresh panel, so banding, points and machinings never leak from
                // one plate into the next.
                CPanel panel = new CPanel();
                //数据存在在块中的属性里面  
                XmlElement xe = (XmlElement)plate;
                // GetAttribute returns an empty string for a missing attribute, which is why the
                // fallback to numbercode tests for empty rather than null.
                panel.PID = xe.GetAttribute("newnumbercode");
                if (String.IsNullOrEmpty(panel.PID))
                {
                    panel.PID = xe.GetAttribute("numbercode");
                }
                // The filter runs before the generated ID is assigned. A plate with neither code
                // has an empty PID here, so it can never match a non-empty filter and is skipped.
                if (specialPanelID.Length > 0) {
                    if (panel.PID != specialPanelID) {
                        continue;
                    }
                }
                if (String.IsNullOrEmpty(panel.PID))
                {
                    // The suffix is the number of panels already kept, so two generated IDs made
                    // in the same millisecond still differ; for example the third kept panel gets
                    // "-2".
                    panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + panels.Count;
                }

                panel.Name = xe.GetAttribute("platenickname");
                // The XML width becomes Length, depth becomes Width and height becomes Thickness.
                // Double.Parse uses the current culture and throws on a missing or non-numeric
                // value, which aborts the whole import.
                panel.Length = Double.Parse(xe.GetAttribute("width"));
                panel.Width = Double.Parse(xe.GetAttribute("depth"));
                panel.Thickness = Double.Parse(xe.GetAttribute("height"));
                panel.Material = xe.GetAttribute("texturename");

                // platecalssid "1" swaps how the two mapstype texts map to grain direction. Any
                // other mapstype value, including a missing one, gives no grain in both branches.
                var platecalssid = xe.GetAttribute("platecalssid");
                var mapstype = xe.GetAttribute("mapstype");
                if (platecalssid == "1") {
                    switch (mapstype) {
                        case "竖纹":
                            panel.Grain = GrainTypeFlags.Horisonal;
                            break;
                        case "横纹":
                            panel.Grain = GrainTypeFlags.Vertical;
                            break;
                        default:
                            panel.Grain = GrainTypeFlags.None;
                            break;
                    }
                } else {
                    switch (mapstype)
                    {
                        case "竖纹":
                            panel.Grain = GrainTypeFlags.Vertical;
                            break;
                        case "横纹":
                            panel.Grain = GrainTypeFlags.Horisonal;
                            break;
                        default:
                            panel.Grain = GrainTypeFlags.None;
                            break;
                    }
                }
              
                // These stay 0 when a plate has no bandings child. Four equal zeros still pass the
                // uniform-edge test at the end, so such a panel gets edges of thickness 0.
                double thicknessUp = 0.0;
                double thicknessDown = 0.0;
                double thicknessLeft = 0.0;
                double thicknessRight = 0.0;

                // Children are handled in document order. The outline is only assembled after this
                // loop, so a points element may appear before or after the machining elements
                // without changing the result.
                IEnumerator childNode = xe.ChildNodes.GetEnumerator();
                while (childNode.MoveNext())
                {
                    XmlNode node = (XmlNode)childNode.Current;
                    switch (node.Name) {
                        case "bandings":
                            // Only the first banding element is used. An indexer miss on any of
                            // the four attributes returns null, and reading .Value on it throws.
                            XmlAttributeCollection xmlAttributes = node.SelectSingleNode("banding").Attributes;
                            var bandingfront = xmlAttributes["bandingfront"].Value;
                            var bandingback = xmlAttributes["bandingback"].Value;
                            var bandingleft = xmlAttributes["bandingleft"].Value;
                            var bandingright = xmlAttributes["bandingright"].Value;
                            // Front maps to Up and back to Down. A failed TryParse leaves that
                            // side at 0, while EdgeFBLR below still keeps the raw text, e.g.
                            // "1,1,0.5,".
                            double.TryParse(bandingfront, out thicknessUp);
                            double.TryParse(bandingback, out thicknessDown);
                            double.TryParse(bandingleft, out thicknessLeft);
                            double.TryParse(bandingright, out thicknessRight);
                            panel.EdgeFBLR = bandingfront + "," + bandingback + "," + bandingleft + "," + bandingright;
                            break;
                        case "grooves":
                            IEnumerator grooveNodes = node.SelectNodes("groove").GetEnumerator();
                            while (grooveNodes.MoveNext())
                            {
                                XmlElement grooveNode = (XmlElement)(XmlNode)grooveNodes.Current;
                                CMachining machining = new CMachining();

                                // Format "N" gives 32 hex digits with no hyphens.
                                machining.ID = Guid.NewGuid().ToString("N");

                                // Type 3 is the polyline-path machining; the slotline type-13
                                // branch below builds the same type.
                                machining.Type = 3;
                                String positionSide = grooveNode.GetAttribute("positionside");
                                // positionside "1" selects face 5 and "0" selects face 6. Any
                                // other value leaves Face at whatever CMachining starts with.
                                if (positionSide == "1")
                                {
                                    machining.Face = 5;
                                }
                                else if (positionSide == "0")
                                {
                                    machining.Face = 6;
                                }
                                if (grooveNode.HasAttribute("isclosed")) {
                                    // TryParse writes straight into the field and sets it to 0
                                    // when parsing fails, so a malformed isclosed counts as open.
                                    int.TryParse(grooveNode.GetAttribute("isclosed"), out machining.IsClosed);
                                }
                                double.TryParse(grooveNode.GetAttribute("depth"), out machining.Depth);

                                List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                                List<CCornerLinePoint> pointList = new List<CCornerLinePoint>();
                                IEnumerator pNodes = grooveNode.SelectNodes("point").GetEnumerator();
                                while (pNodes.MoveNext())
                                {
                                    // Both lists start empty and are read only after this loop, so
                                    // whatever TranslatePointToVertex appends decides the path
                                    // vertices and the start and end coordinates. It receives
                                    // panel.Width, the same value the other sections add to Y.
                                    TranslatePointToVertex((XmlNode)pNodes.Current, panel.Width, vertexes, pointList);
                                }
                                machining.Vertexes.AddRange(vertexes);
                                // Start coordinates come from the first point and end coordinates
                                // from the last. With a single point, start and end are equal.
                                // With no points, X/Y/Z keep their initial values.
                                if (pointList.Count > 0) {
                                    CCornerLinePoint point = pointList[0];
                                    CCornerLinePoint point1 = pointList[pointList.Count - 1];
                                    machining.X = point.EndX;
                                    machining.Y = point.EndY;
                                    machining.Z = point.EndZ;

                                    machining.EndX = point1.EndX;
                                    machining.EndY = point1.EndY;
                                    machining.EndZ = point1.EndZ;
                                }
                                // Only a groove parsed as closed (IsClosed == 1) gets the
                                // tool-offset side and pocket flag. Open grooves keep the
                                // defaults.
                                if (machining.IsClosed == 1)
                                {
                                    machining.ToolOffset = "左";
                                    machining.Pocket = 1;
                                }
                                panel.Machines.Add(machining);
                            }
                            break;
                        case "slotlines":
                            IEnumerator slotlineNodes = node.SelectNodes("slotline").GetEnumerator();
                            while (slotlineNodes.MoveNext())
                            {
                                XmlElement slotlineNode = (XmlElement)(XmlNode)slotlineNodes.Current;
                                var specialtype = slotlineNode.GetAttribute("specialtype");

                                List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();

                                List<CCornerLinePoint> pointList = new List<CCornerLinePoint>();
                                IEnumerator pNodes1 = slotlineNode.SelectNodes("point").GetEnumerator();
                                while (pNodes1.MoveNext())
                                {
                                    TranslatePointToVertex((XmlNode)pNodes1.Current, panel.Width, vertexes, pointList);
                                }
                                // Defaults give Top with height 0. When positionside is neither
                                // "1" nor "0", the face stays Top but height stays 0, unlike the
                                // "1" case, which uses the panel thickness.
                                ushort face = Face.Top;
                                double height = 0.0;
                                String positionSide = slotlineNode.GetAttribute("positionside");

                                if (positionSide == "1")
                                {
                                    face = Face.Top;
                                    height = panel.Thickness;
                                }
                                else if (positionSide == "0")
                                {
                                    face = Face.Bottom;
                                }
                                // Missing or bad depth and width parse to 0 rather than throwing,
                                // unlike the slotting section below.
                                double depth = 0.0, width = 0.0;
                                double.TryParse(slotlineNode.GetAttribute("depth"), out depth);
                                double.TryParse(slotlineNode.GetAttribute("width"), out width);

                                String toolName = slotlineNode.GetAttribute("toolname");

                                // specialtype "13" keeps the slot line as one polyline machining.
                                // Every other value breaks it into separate straight Type 4 cuts.
                                if (specialtype == "13")
                                {

                                    CMachining machining = new CMachining();
                                    machining.VertexesType = 8;
                                    machining.ID = Guid.NewGuid().ToString("N");

                                    machining.Type = 3;
                                    machining.Face = face;
                                    machining.Depth = depth;


                                    machining.Vertexes.AddRange(vertexes);
                                    if (pointList.Count > 0)
                                    {
                                        CCornerLinePoint point = pointList[0];
                                        CCornerLinePoint point1 = pointList[pointList.Count - 1];
                                        machining.X = point.EndX;
                                        machining.Y = point.EndY;
                                        machining.Z = point.EndZ;

                                        machining.EndX = point1.EndX;
                                        machining.EndY = point1.EndY;
                                        machining.EndZ = point1.EndZ;
                                    }
                                    if (!String.IsNullOrEmpty(toolName))
                                    {
                                        // The lookup goes through dynamic, so a missing
                                        // "ToolMatchInfoes" key or an unexpected value type only
                                        // fails at run time. MatchXmlTool takes toolName by ref,
                                        // and whatever value it leaves is stored as the tool
                                        // number.
                                        dynamic toolInfoes = sixSideDrillParamUtil.ProcessParames["ToolMatchInfoes"];
                                        ToolMatchInfoUtil.MatchXmlTool(toolInfoes, ref toolName);
                                        machining.ToolNumber = toolName;
                                    }
                                    panel.Machines.Add(machining);
                                }
                                else
                                {
                                    // One straight cut is made per pair of consecutive vertices: 4
                                    // vertices give 3 cuts, and 0 or 1 vertex gives none. Any
                                    // bulge on the vertices is dropped, and both ends sit at the
                                    // single height chosen above.
                                    for (int i = 0; i < vertexes.Count - 1; i++)
                                    {
                                        CMachining machining = new CMachining();
                                        machining.ID = Guid.NewGuid().ToString("N");
                                        machining.Face = face;
                                        machining.Type = 4;

                                        machining.X = vertexes[i].Position.X;
                                        machining.Y = vertexes[i].Position.Y;
                                        machining.Z = height;

                                        machining.EndX = vertexes[i + 1].Position.X;
                                        machining.EndY = vertexes[i + 1].Position.Y;
                                        machining.EndZ = height;

                                        machining.Width = width;
                                        machining.Depth = depth;
                                        panel.Machines.Add(machining);
                                    }

                                }

                                
                            }
                            break;
                        case "points":
                            IEnumerator enumerator = node.SelectNodes("point").GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                XmlElement pointNode = (XmlElement)(XmlNode)enumerator.Current;
                                CXHPoint point = new CXHPoint();
                                // Only a leading "(" and a trailing ")" are stripped before
                                // splitting. For example "(10,-200)" on a panel of Width 600 gives
                                // X 10 and Y 400. A missing second value throws
                                // IndexOutOfRangeException.
                                string[] pointpostionss = pointNode.GetAttribute("startpoint").Trim('(').Trim(')').Split(',');

                                point.X = Double.Parse(pointpostionss[0]);
                                point.Y = Double.Parse(pointpostionss[1]) + panel.Width;
                                double.TryParse(pointNode.GetAttribute("radius"), out point.Radius);
                                String arcdirection = pointNode.GetAttribute("arcdirection");
                                // Radius describes the segment that starts at this point.
                                // Direction "1" negates it, and the sign later becomes the bulge
                                // sign. Direction "3" zeroes it, making the segment straight.
                                if (arcdirection == "1")
                                {
                                    point.Radius = point.Radius * -1;
                                }
                                else if (arcdirection == "3") {
                                    point.Radius = 0;
                                }
                                
                                panel.Points.Add(point);
                            }
                            // More than two points get the first point appended again as the same
                            // object, closing the outline. Shorter lists rely on the closure check
                            // after the loop instead.
                            if (panel.Points.Count > 2) {
                                panel.Points.Add(panel.Points[0]);
                            }
                           
                            break;
                        case "holes":
                            IEnumerator holeEnumerator = node.SelectNodes("hole").GetEnumerator();
                            while (holeEnumerator.MoveNext())
                            {
                                XmlElement holeNode = (XmlElement)(XmlNode)holeEnumerator.Current;
                                CMachining mach = new CMachining();
                                // Only direction "0" gives Type 1; any other value, including a
                                // missing one, gives Type 2.
                                mach.Type = holeNode.GetAttribute("direction") == "0" ? (UInt16)1 : (UInt16)2;
                                double.TryParse(holeNode.GetAttribute("depth"), out mach.Depth);
                                double.TryParse(holeNode.GetAttribute("diameter"), out mach.Diameter);
                                string drilldirection = holeNode.GetAttribute("drilldirection").Trim('(').Trim(')');
                                // The drill vector is matched as exact text after trimming. A
                                // value such as "0, 0, -1" with spaces, or any non-axis vector,
                                // matches no case and leaves Face at its default.
                                switch (drilldirection)
                                {
                                    case "0,0,-1":
                                        mach.Face = Face.Top;
                                        break;
                                    case "0,0,1":
                                        mach.Face = Face.Bottom;
                                        break;
                                    case "0,-1,0":
                                        mach.Face = Face.Front;
                                        break;
                                    case "0,1,0":
                                        mach.Face = Face.Back;
                                        break;
                                    case "-1,0,0":
                                        mach.Face = Face.Left;
                                        break;
                                    case "1,0,0":
                                        mach.Face = Face.Right;
                                        break;
                                }
                                string[] positionss = holeNode.GetAttribute("point").Trim('(').Trim(')').Split(',');

                                mach.X = Double.Parse(positionss[0]);
                                mach.Y = Double.Parse(positionss[1]) + panel.Width;
                                // Z comes from an optional third coordinate. TryParse on null
                                // returns false and sets Z to 0.
                                double.TryParse(positionss.Length > 2 ? positionss[2] : null, out mach.Z);
                                // Face codes 5 and 6 ignore the parsed Z and pin it to the panel's
                                // thickness or to 0. Side holes keep the parsed Z.
                                if (mach.Face == 5)
                                {
                                    mach.Z = panel.Thickness;
                                }
                                else if (mach.Face == 6) {
                                    mach.Z = 0;
                                }
                                panel.Machines.Add(mach);
                            }
                            break;
                        case "slottings":
                            IEnumerator slotEnumerator = node.SelectNodes("slotting").GetEnumerator();
                            while (slotEnumerator.MoveNext())
                            {
                                XmlElement slottingNode = (XmlElement)(XmlNode)slotEnumerator.Current;
                                var specialtype = slottingNode.GetAttribute("specialtype");

                                // Every coordinate, width and depth here uses Double.Parse, so any
                                // missing slotting attribute throws. Both Y values are shifted by
                                // panel.Width, as in the holes and points sections.
                                double startX = Double.Parse(slottingNode.GetAttribute("slottingstartx"));
                                double startY = Double.Parse(slottingNode.GetAttribute("slottingstarty")) + panel.Width;
                                double startZ = Double.Parse(slottingNode.GetAttribute("slottingstartz"));
                                double endX = Double.Parse(slottingNode.GetAttribute("slottingendx"));
                                double endY = Double.Parse(slottingNode.GetAttribute("slottingendy")) + panel.Width;
                                double endZ = Double.Parse(slottingNode.GetAttribute("slottingendz"));
                                var startPoint = new Vector3(startX, startY, startZ);
                                var endPoint = new Vector3(endX, endY, endZ);
                                var midPoint = Vector3.MidPoint(startPoint, endPoint);

                                double slottingWidth = Double.Parse(slottingNode.GetAttribute("slottingwidth"));
                                double slottingDepth = Double.Parse(slottingNode.GetAttribute("slottingdepth"));
                                String positionSide = slottingNode.GetAttribute("positionside");

                                UInt16 face = 1;
                                // The four horizontal drill vectors give side faces 1 to 4.
                                // Vertical vectors and any unrecognised text fall through to
                                // positionside, where only "0" gives face 6 and everything else
                                // gives 5.
                                switch (slottingNode.GetAttribute("drilldirection").Trim('(').Trim(')'))
                                {
                                    case "0,-1,0":
                                        face = 1;
                                        break;
                                    case "0,1,0":
                                        face = 2;
                                        break;
                                    case "-1,0,0":
                                        face = 3;
                                        break;
                                    case "1,0,0":
                                        face = 4;
                                        break;
                                    case "0,0,-1":
                                    case "0,0,1":
                                    default:
                                        
                                        if (positionSide == "0")
                                        {
                                            face = 6;
                                        }
                                        else
                                        {
                                            face = 5;
                                        }
                                        break;
                                }

                                String toolName = slottingNode.GetAttribute("toolname");

                                CMachining machining = new CMachining();
                                // specialtype "14" becomes an oblique Type 1006 cut, "4" a Type
                                // 1002 centred slot, and anything else a plain Type 4 straight
                                // slot.
                                if (specialtype == "14")
                                {
                                    machining.Type = 1006;
                                    machining.X = startPoint.X;
                                    machining.Y = startPoint.Y;
                                    machining.Z = startPoint.Z;
                                    machining.EndX = endPoint.X;
                                    machining.EndY = endPoint.Y;
                                    machining.EndZ = endPoint.Z;
                                    machining.ObliqueAngle = 45;

                                    machining.Face = face;
                                    // The oblique side is chosen by which panel border the slot
                                    // runs along, within 0.1. For example start X 0.02 and end X
                                    // 0.05 on any Y counts as vertical at the left border, giving
                                    // ObliqueFace 4. A slot that lies along no border leaves
                                    // ObliqueFace at its default, so no Direction is set below.
                                    if (Math.Abs(machining.EndX - machining.X) < 0.1)
                                    {
                                        if (machining.X < 0.1)
                                        {
                                            machining.ObliqueFace = 4;

                                        }
                                        else if (machining.X > panel.Length - 0.1)
                                        {
                                            machining.ObliqueFace = 3;

                                        }
                                    }
                                    else if (Math.Abs(machining.EndY - machining.Y) < 0.1)
                                    {
                                        if (machining.Y > (panel.Width - 0.1))
                                        {
                                            machining.ObliqueFace = 1;

                                        }
                                        else if (machining.Y < 0.1)
                                        {
                                            machining.ObliqueFace = 2;

                                        }
                                    }

                                    var obliqueSlotParam = new CObliqueSlotParam();
                                    obliqueSlotParam.Angle = 45;
                                    // CurFace is Top only for face code 5. Every other face code,
                                    // including side faces, maps to Bottom.
                                    obliqueSlotParam.CurFace = machining.Face != 5 ? netToolLib.OperatePlaneFlags.Bottom : netToolLib.OperatePlaneFlags.Top;
                                    switch (machining.ObliqueFace)
                                    {
                                        case 1:
                                            obliqueSlotParam.Direction = netToolLib.OperatePlaneFlags.Right;
                                            break;
                                        case 2:
                                            obliqueSlotParam.Direction = netToolLib.OperatePlaneFlags.Left;
                                            break;
                                        case 3:
                                            obliqueSlotParam.Direction = netToolLib.OperatePlaneFlags.Down;
                                            break;
                                        case 4:
                                            obliqueSlotParam.Direction = netToolLib.OperatePlaneFlags.Up;
                                            break;
                                    }
                                    // DepthLeave is the material left under the cut; a panel 18
                                    // thick with slotting depth 12 leaves 6.
                                    obliqueSlotParam.DepthLeave = panel.Thickness - slottingDepth;
                                    machining.ParamObj = obliqueSlotParam;

                                }
                                else if (specialtype == "4")
                                {
                                    machining.Type = 1002;
                                    machining.Face = face;

                                    // This slot is stored by its centre, not its ends. Width takes
                                    // the smaller and Length the larger of the slotting width and
                                    // the start–end distance. For example width 8 and distance 100
                                    // give Width 8 and Length 100, whichever way the XML orders
                                    // them.
                                    machining.X = midPoint.X;
                                    machining.Y = midPoint.Y;
                                    machining.Z = midPoint.Z;
                                    machining.Depth = slottingDepth;
                                    machining.Width = Math.Min(slottingWidth, Vector3.Distance(startPoint, endPoint));
                                    machining.Length = Math.Max(slottingWidth, Vector3.Distance(startPoint, endPoint));
                                    machining.JumpingDistance = 1.4;

                                    String isTiltCut = slottingNode.GetAttribute("istilt");
                                    double tiltZ = 0;

                                    double.TryParse(slottingNode.GetAttribute("tiltz"), out tiltZ);

                                    string tiltDir = slottingNode.GetAttribute("tiltdirection");

                                    double tiltAngle = 0;
                                    double.TryParse(slottingNode.GetAttribute("tiltangle"), out tiltAngle);

                                    string descript = slottingNode.GetAttribute("directiondescription");

                                    // Only istilt "1" changes the slot. A positive tilt angle
                                    // measures from Z 0 and selects ObliqueFace 5; zero or
                                    // negative measures from the panel thickness and selects 6.
                                    // The centre is shifted by the gap d2 between the slot's depth
                                    // from that surface and the tilt height.
                                    if (isTiltCut == "1")
                                    {
                                        machining.ObliqueSurfaceHeight = tiltAngle > 0 ? Math.Abs(tiltZ) : Math.Abs(panel.Thickness - tiltZ);
                                        var d = tiltAngle > 0 ? Math.Abs(machining.Z) : Math.Abs(panel.Thickness - machining.Z);
                                        machining.ObliqueFace = tiltAngle > 0 ? (ushort)5 : (ushort)6;

                                        // Worked case: thickness 18, tiltangle 30, tiltZ 10,
                                        // centre Z 9 gives ObliqueSurfaceHeight 10, d 9 and d2 1.
                                        // On the Front face, Y then drops by 1. Top and bottom
                                        // faces match no case and are not shifted.
                                        var d2 = Math.Abs(d - machining.ObliqueSurfaceHeight);
                                        switch (machining.Face) {
                                            case Face.Front:
                                                machining.Y = machining.Y - d2;
                                                break;
                                            case Face.Back:
                                                machining.Y = machining.Y + d2;
                                                break;
                                            case Face.Left:
                                                machining.X = machining.X - d2;
                                                break;
                                            case Face.Right:
                                                machining.X = machining.X + d2;
                                                break;
                                        }
                                        
                                    }
                                }
                                else
                                {
                                    // The straight slot keeps the raw start and end points with Y
                                    // already shifted, so it takes no width/length reordering.
                                    machining.Type = 4;
                                    machining.Face = face;
                                    machining.X = startX;
                                    machining.Y = startY;
                                    machining.Z = startZ;
                                    machining.EndX = endX;
                                    machining.EndY = endY;
                                    machining.EndZ = endZ;
                                    machining.Width = slottingWidth;
                                    machining.Depth = slottingDepth;
                                }

                              
                                // Every slotting element yields exactly one machining, whichever
                                // branch built it.
                                panel.Machines.Add(machining);
                            }
                            break;
                    }

                }

                #region 处理多段线
                // Vertex i is added first. If the previous point had a radius, the arc from point
                // i-1 to point i is written as the bulge of vertex i-1. That vertex is the one at
                // Count-2, because a polyline vertex's bulge describes the segment leading to the
                // next vertex.
                for (var i = 0; i < panel.Points.Count; i++)
                {
                    var px = panel.Points[i].X;
                    var py = panel.Points[i].Y;
                    panel.Vertexes.Add(new LwPolylineVertex(px, py));
                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                    {
                        // The bulge is tan of a quarter of the arc's sweep angle, the usual DXF
                        // definition. A negative stored radius, from arcdirection "1", flips it,
                        // which under the DXF convention turns the arc clockwise.
                        var bulge = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, Math.Abs(panel.Points[i - 1].Radius)) / 4);
                        if (panel.Points[i - 1].Radius < 0)
                        {
                            bulge = bulge * -1;
                        }
                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulge;
                    }
                }

                // Vector2.Equals compares exactly, so a last point that differs from the first by
                // any rounding amount still gets a closing vertex appended.
                if (panel.Vertexes.Count > 0)
                {
                    Vector2 first = panel.Vertexes[0].Position;
                    //多段线end一定要与start重合
                    if (!first.Equals(panel.Vertexes[panel.Vertexes.Count-1].Position))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }

                }
                #region 封边处理
                // Each pair of adjacent sides is compared in a chain, not all against one value.
                // Thicknesses 1.0, 1.08, 1.16 and 1.24 pass despite a 0.24 spread, and all edges
                // then use the front value. When the test fails, Edges is neither cleared nor
                // rebuilt.
                if (Math.Abs(thicknessUp - thicknessDown) < 0.1 && Math.Abs(thicknessDown - thicknessLeft) < 0.1 && Math.Abs(thicknessLeft - thicknessRight) < 0.1)
                {
                    panel.Edges.Clear();
                    // One edge is made per polyline segment, with both end bulges copied. Because
                    // the outline is closed, n vertices give n−1 edges indexed from 0.
                    for (var i = 0; i < panel.Vertexes.Count - 1; i++) {
                        var edge = new CEdge();
                        edge.StartPoint.Position = panel.Vertexes[i].Position;
                        edge.StartPoint.Bulge = panel.Vertexes[i].Bulge;
                        edge.EndPoint.Position = panel.Vertexes[i+1].Position;
                        edge.EndPoint.Bulge = panel.Vertexes[i+1].Bulge;
                        edge.Index = i;
                        edge.Thickness = thicknessUp;
                        panel.Edges.Add(edge);
                    }
                }
                #endregion
                #endregion
                // Plates skipped by the ID filter never reach this line, because continue jumped
                // past the whole body.
                panels.Add(panel);

            }
            // The list may be empty when the filter matched nothing or when plates has no plate
            // children.
            return panels;
        }
    }
}
