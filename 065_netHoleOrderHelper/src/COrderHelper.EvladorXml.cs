/*
 * Reads an XML panel description into a CPanel: its size, thickness, name, an outline with a
 * banding value per edge, and a list of machining steps. GetPanelFromEVLADORXml walks the root's
 * children in order. A PANEL node fills the panel fields and the parameter dictionary. Each CAD
 * node becomes one CMachining whose face, Z, geometry and tool offset depend on its TypeNo. Most
 * coordinates pass through EvalExpress with that dictionary, so a coordinate can be an expression
 * over its keys. Arcs are stored as polyline vertices whose bulge comes from
 * CMathHelper.GetArcSmallSweepAngle, and pocket outlines are built by GeoMapHelper.
 */
using netCore;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Builds a CPanel from a EVLADORPanelFormat document. Children of the root are read in
        /// document order, so a Params block must come before any outline vertex or CAD step whose
        /// coordinates use its keys, or EvalExpress sees an incomplete dictionary. Missing required
        /// child nodes throw NullReferenceException, and unparsable numbers throw FormatException.
        /// </summary>
        public static CPanel GetPanelFromEVLADORXml(XmlDocument xml, string pID)
        {
            // SelectSingleNode on the document matches only a root element named
            // EVLADORPanelFormat. Any other root gives null, and the foreach below then throws.
            var rootNode = xml.SelectSingleNode("EVLADORPanelFormat");
            CPanel panel = new CPanel();
            panel.PID = pID;
            // Holds the keys and raw value strings from every Params block. It is the only state
            // the PANEL and CAD branches share, and EvalExpress reads it for each coordinate
            // expression. Dictionary.Add throws ArgumentException on a duplicate key, even when
            // the two keys sit in separate Params blocks.
            Dictionary<string, string> m_dic_panelParam = new Dictionary<string, string>();
            // A panel ID ending in "B" moves TypeNo 1 and 6 steps to the BACK face at Z 0 instead
            // of the FRONT face at the panel thickness. A null pID throws here.
            bool isPanelB = pID.EndsWith("B");
            // Only children named PANEL or CAD match a case of the switch below; any other name
            // matches none.
            foreach (XmlNode childNode in rootNode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "PANEL":
                        // Fields inside PANEL are applied in document order. Length, Width and
                        // Thickness use double.Parse with the current culture and skip
                        // EvalExpress, so they must be plain numbers.
                        foreach (XmlNode node in childNode.ChildNodes)
                        {
                            switch (node.Name)
                            {
                                case "PanelLength":
                                    panel.Length = double.Parse(node.InnerText);
                                    break;
                                case "PanelWidth":
                                    panel.Width = double.Parse(node.InnerText);
                                    break;
                                case "PanelThickness":
                                    // CAD steps read panel.Thickness to place front-face Z, so
                                    // PanelThickness must come before any CAD node that uses it;
                                    // otherwise they see the value the CPanel constructor left.
                                    panel.Thickness = double.Parse(node.InnerText);
                                    break;
                                case "PanelName":
                                    panel.Name = node.InnerText;
                                    break;
                                case "PanelOutline":
                                    XmlElement outlineEleParant = node as XmlElement;
                                    /** outline nodes example
                                        <PanelOutline>
	                                    <Vertex>	
		                                    <X1>0</X1>
		                                    <Y1>0</Y1>
		                                    <Bulge>0</Bulge>
		                                    <Banding>0</Banding>
	                                    </Vertex>
	                                    <Vertex>	
		                                    <X1>768.16</X1>
		                                    <Y1>0</Y1>
		                                    <Bulge>0</Bulge>
		                                    <Banding>1</Banding>
	                                    </Vertex>
	                                    <Vertex>	
	                                    </Vertex>
	                                    <Vertex>
	                                    </Vertex>
	                                    <Vertex>
		                                    <X1>0</X1>
		                                    <Y1>0</Y1>
		                                    <Bulge>0</Bulge>
		                                    <Banding>0</Banding>
	                                    </Vertex>
                                    </PanelOutline>
                                    **/
                                    List<double> bandingValueList = new List<double>();
                                    // Each Vertex needs X1 and Y1, which are evaluated as
                                    // expressions. Bulge and Banding are plain numbers, and each
                                    // defaults to 0 when its node is missing or empty.
                                    foreach (XmlNode p in outlineEleParant.SelectNodes("Vertex"))
                                    {
                                        double x1 = EvalExpress(m_dic_panelParam, p.SelectSingleNode("X1").InnerText);
                                        double y1 = EvalExpress(m_dic_panelParam, p.SelectSingleNode("Y1").InnerText);
                                        XmlNode bulgeNode = p.SelectSingleNode("Bulge");
                                        double bulge = bulgeNode != null && bulgeNode.InnerText.Length >= 1 ? double.Parse(bulgeNode.InnerText) : 0;
                                        panel.Vertexes.Add(new LwPolylineVertex(
                                            new Vector2(x1, y1),
                                            bulge
                                            ));
                                        // bandingValueList gets one entry per vertex and stays in
                                        // step with the vertices read here. Index i therefore
                                        // holds the banding of the edge that starts at vertex i.
                                        XmlNode bandingNode = p.SelectSingleNode("Banding");
                                        double bandingValue1 = bandingNode != null && bandingNode.InnerText.Length >= 1 ? double.Parse(bandingNode.InnerText) : 0;
                                        bandingValueList.Add(bandingValue1);
                                    }
                                    // Only outlines with more than two vertices are closed. When
                                    // the last vertex lies more than 0.1 from the first, a vertex
                                    // at the first position is appended together with a banding of
                                    // 0. Example: for (0,0), (768.16,0), (768.16,400), (0,400),
                                    // the gap is 400, so (0,0) is added. The closing edge from
                                    // (0,400) takes the banding read at (0,400), and the appended
                                    // 0 only pads the list. With a gap of 0.05 nothing is added.
                                    if (panel.Vertexes.Count > 2)
                                    {
                                        if(Vector2.Distance(panel.Vertexes[0].Position,panel.Vertexes[panel.Vertexes.Count - 1].Position)>0.1)
                                        {
                                            panel.Vertexes.Add(new LwPolylineVertex(
                                                panel.Vertexes[0].Position
                                                ));
                                            bandingValueList.Add(0);
                                        }
                                    }
                                    // Edges are built only when every vertex has a banding value.
                                    // If panel.Vertexes already held entries before this outline,
                                    // the two counts differ and no edge is made.
                                    if (bandingValueList.Count == panel.Vertexes.Count)
                                    {
                                        // Edge i joins vertex i to vertex i+1 and copies both
                                        // positions and bulges, so n vertices give n−1 edges.
                                        // Example: five vertices with banding 0,1,0,1,0 give four
                                        // edges with Index 0 to 3 and Thickness 0,1,0,1.
                                        for (int i = 0; i < panel.Vertexes.Count - 1; i++)
                                        {
                                            CEdge edge = new CEdge();
                                            edge.StartPoint.Position = panel.Vertexes[i].Position;
                                            edge.StartPoint.Bulge = panel.Vertexes[i].Bulge;

                                            edge.EndPoint.Position = panel.Vertexes[i + 1].Position;
                                            edge.EndPoint.Bulge = panel.Vertexes[i + 1].Bulge;
                                            edge.Index = i;
                                            edge.Thickness = bandingValueList[i];
                                            panel.Edges.Add(edge);
                                        }
                                    }
                                    break;
                                case "Params":
                                    // Each Param adds its Key and Value attributes. The value is
                                    // stored as the raw string, exactly as written.
                                    foreach (XmlElement childEle in node.SelectNodes("Param"))
                                    {
                                        String sKey = childEle.GetAttribute("Key");
                                        String sValue = childEle.GetAttribute("Value");
                                        m_dic_panelParam.Add(sKey, sValue);
                                    }
                                    break;
                            }
                        }
                        break;
                    case "CAD":
                        // Each CAD node yields one CMachining, which is added at the end of this
                        // case whatever its TypeNo.
                        CMachining pm = new CMachining();
                        XmlNode nodeEnable = childNode.SelectSingleNode("Enable");
                        int nEnable = 0;
                        // A missing Enable node counts as "1", so the step is enabled. An
                        // unparsable value leaves nEnable at 0, and any value other than 1
                        // disables the step.
                        int.TryParse(((nodeEnable == null) ? "1" : nodeEnable.InnerText), out nEnable);
                        pm.IsEnable = nEnable == 1;
                        // TypeNo is matched as text, so "01" or a value padded with whitespace
                        // matches no case. A step whose TypeNo matches no case is still added,
                        // with only IsEnable set here.
                        String sTypeNo = childNode.SelectSingleNode("TypeNo").InnerText;
                        // ToolName is optional. Only TypeNo 7, 17, 21, 22 and 31 copy it into
                        // ToolNumber, and they use an empty string when it is absent.
                        XmlNode nodeToolName = childNode.SelectSingleNode("ToolName");
                        switch (sTypeNo)
                        {
                            // TypeNo 1 and 8 are single-point steps at X1/Y1 with a Depth and a
                            // Diameter. Type 1 is on the front, or on the back for a B panel; type
                            // 8 is always on the back. Z is the surface the tool enters: the panel
                            // thickness for FRONT, 0 for BACK.
                            case "1":
                            case "8":
                                pm.Type = (int)CMachining.EMachType.ARC;
                                if (sTypeNo == "1")
                                {
                                    if (isPanelB)
                                    {
                                        pm.Face = (int)CMachining.EMachFace.BACK;
                                        pm.Z = 0;
                                    }
                                    else
                                    {
                                        pm.Face = (int)CMachining.EMachFace.FRONT;
                                        pm.Z = panel.Thickness;
                                    }
                                }
                                else if (sTypeNo == "8")
                                {
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                    pm.Z = 0;
                                }
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("X1").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Y1").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                pm.Diameter = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Diameter").InnerText);
                                break;
                            // TypeNo 2 sits on a side face chosen by Quadrant, using the same
                            // four-way mapping as types 22 and 23. Any other Quadrant leaves Face
                            // as the constructor set it. Unlike the face steps, Z is read from Z1.
                            case "2":
                                pm.Type = (int)CMachining.EMachType.STOP_DOWNWARD;
                                int nQuadrant = int.Parse(childNode.SelectSingleNode("Quadrant").InnerText);
                                switch (nQuadrant)
                                {
                                    case 1:
                                        pm.Face = (int)CMachining.EMachFace.TOP_BOTTOM; break;
                                    case 2:
                                        pm.Face = (int)CMachining.EMachFace.BOTTOM_TOP; break;
                                    case 3:
                                        pm.Face = (int)CMachining.EMachFace.LEFT_RIGHT; break;
                                    case 4:
                                        pm.Face = (int)CMachining.EMachFace.RIGHT_LEFT; break;
                                }
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("X1").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Y1").InnerText);
                                pm.Z = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Z1").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                pm.Diameter = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Diameter").InnerText);
                                break;
                            // TypeNo 3 (front) and 13 (back) are straight slots from BeginX/BeginY
                            // to EndX/EndY with a Width.
                            case "3":
                            case "13":
                                if (sTypeNo == "3")
                                {
                                    pm.Face = (int)CMachining.EMachFace.FRONT;
                                    pm.Z = panel.Thickness;
                                }
                                else if (sTypeNo == "13")
                                {
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                    pm.Z = 0;
                                }
                                pm.Type = (int)CMachining.EMachType.SLOT;
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("BeginX").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("BeginY").InnerText);
                                pm.EndX = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndX").InnerText);
                                pm.EndY = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndY").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                pm.Width = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                // Correction shifts an axis-aligned slot by half its width to one
                                // side of its travel direction. A value of 1 shifts it left, 2
                                // shifts it right, and 0 or a missing node leaves it in place. The
                                // tests compare doubles exactly, so a slot that is not exactly
                                // horizontal or vertical is never shifted. Example: Begin
                                // (100,50), End (0,50), Width 8, Correction 1. Travel is −X, so
                                // the first branch moves both Y values to 46.
                                int nCorrect3 = 0;
                                XmlNode nodeCorrect3 = childNode.SelectSingleNode("Correction");
                                if (nodeCorrect3 != null)
                                    int.TryParse(nodeCorrect3.InnerText, out nCorrect3);
                                if ((nCorrect3 == 1 && pm.Y == pm.EndY && pm.X > pm.EndX) ||
                                    (nCorrect3 == 2 && pm.Y == pm.EndY && pm.X < pm.EndX))
                                {
                                    pm.Y = pm.Y - pm.Width / 2;
                                    pm.EndY = pm.EndY - pm.Width / 2;
                                }
                                else if ((nCorrect3 == 1 && pm.Y == pm.EndY && pm.X < pm.EndX) ||
                                        (nCorrect3 == 2 && pm.Y == pm.EndY && pm.X > pm.EndX))
                                {
                                    pm.Y = pm.Y + pm.Width / 2;
                                    pm.EndY = pm.EndY + pm.Width / 2;
                                }
                                else if ((nCorrect3 == 1 && pm.Y > pm.EndY && pm.X == pm.EndX) ||
                                        (nCorrect3 == 2 && pm.Y < pm.EndY && pm.X == pm.EndX))
                                {
                                    pm.X = pm.X + pm.Width / 2;
                                    pm.EndX = pm.EndX + pm.Width / 2;
                                }
                                else if ((nCorrect3 == 1 && pm.X == pm.EndX && pm.Y < pm.EndY) ||
                                    (nCorrect3 == 2 && pm.X == pm.EndX && pm.Y > pm.EndY))
                                {
                                    pm.X = pm.X - pm.Width / 2;
                                    pm.EndX = pm.EndX - pm.Width / 2;
                                }
                                break;
                            // TypeNo 4 and 14 mill one arc from StartX/StartY to EndX/EndY on the
                            // given Radius. The Radius is used only to compute the sweep and is
                            // not stored. Of the two vertices, only the start carries the bulge,
                            // and that bulge describes the single segment.
                            case "4":
                            case "14":
                                pm.Type = (int)CMachining.EMachType.CIRCULAR_SLOT;
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("StartX").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("StartY").InnerText);
                                double nRadius4 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Radius").InnerText);
                                pm.EndX = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndX").InnerText);
                                pm.EndY = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndY").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                pm.Width = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                List<LwPolylineVertex> vertexes4 = new List<LwPolylineVertex>();
                                vertexes4.Add(new LwPolylineVertex(pm.X, pm.Y));
                                vertexes4.Add(new LwPolylineVertex(pm.EndX, pm.EndY));
                                // Direction is required and parsed as an integer. A value outside
                                // 0–3 leaves the bulge at 0, so the path becomes a straight line.
                                int direction4 = int.Parse(childNode.SelectSingleNode("Direction").InnerText);
                                // A Correction of 0, or a missing or unparsable node, gives the
                                // "中" offset; 1 gives "左" and 2 gives "右". Any other value leaves
                                // ToolOffset as the constructor set it.
                                int offSet4 = 0;
                                XmlNode nodeOffSet = childNode.SelectSingleNode("Correction");
                                if (nodeOffSet != null)
                                    int.TryParse(nodeOffSet.InnerText, out offSet4);
                                if (offSet4 == 0)
                                {
                                    pm.ToolOffset = "中";
                                }
                                else if (offSet4 == 1)
                                {
                                    pm.ToolOffset = "左";
                                }
                                else if (offSet4 == 2)
                                {
                                    pm.ToolOffset = "右";
                                }
                                // The bulge is tan(sweep/4). Directions 2 and 3 take the large
                                // arc, 2π − sweep. Directions 0 and 2 negate the bulge, which makes
                                // the arc clockwise. For example, a 90° small arc gives bulge
                                // tan(22.5°) ≈ 0.414, and its large arc gives tan(67.5°) ≈ 2.414.
                                double sweepAngle4 = CMathHelper.GetArcSmallSweepAngle(vertexes4[0].Position, vertexes4[1].Position, nRadius4);
                                double bulge4 = 0;
                                if (direction4 == 0 || direction4 == 1)
                                {
                                    bulge4 = Math.Tan(sweepAngle4 / 4);
                                }
                                else if (direction4 == 2 || direction4 == 3)
                                {
                                    bulge4 = Math.Tan((2 * Math.PI - sweepAngle4) / 4);
                                }
                                if (direction4 == 0 || direction4 == 2)
                                {
                                    bulge4 = bulge4 * -1;
                                }
                                vertexes4[0].Bulge = bulge4;
                                // The single arc is an open path and not a pocket.
                                pm.Pocket = 0;
                                pm.IsClosed = 0;
                                // Z and EndZ span the Depth from the entry surface. Example:
                                // thickness 18 and Depth 5 give Z 18 to EndZ 13 for type 4, or Z 0
                                // to EndZ 5 for type 14.
                                if (sTypeNo == "4")
                                {
                                    pm.Z = panel.Thickness;
                                    pm.EndZ = panel.Thickness - pm.Depth;
                                    pm.Face = (int)CMachining.EMachFace.FRONT;
                                }
                                else if (sTypeNo == "14")
                                {
                                    pm.Z = 0;
                                    pm.EndZ = pm.Depth;
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                }
                                // AddRange appends to whatever pm.Vertexes already holds rather
                                // than replacing it.
                                pm.Vertexes.AddRange(vertexes4);
                                break;
                            // TypeNo 5 (front) and 15 (back) mill a full closed circle of the
                            // given Radius around CenterX/CenterY, always with the "左" offset and
                            // without pocketing.
                            case "5":
                            case "15":
                                pm.Type = (int)CMachining.EMachType.CIRCULAR_SLOT;
                                if (sTypeNo == "5")
                                {
                                    pm.Z = panel.Thickness;
                                    pm.Face = (int)CMachining.EMachFace.FRONT;
                                }
                                else if (sTypeNo == "15")
                                {
                                    pm.Z = 0;
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                }
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("CenterX").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("CenterY").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                double nRadius5 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Radius").InnerText);
                                // The circle is four quarter arcs through the left, bottom, right
                                // and top points, then back to the left point. Example: centre
                                // (50,50) and radius 10 give (40,50), (50,40), (60,50), (50,60),
                                // (40,50).
                                List<LwPolylineVertex> vertexes5 = new List<LwPolylineVertex>();
                                vertexes5.Add(new LwPolylineVertex(pm.X - nRadius5, pm.Y));
                                vertexes5.Add(new LwPolylineVertex(pm.X, pm.Y - nRadius5));
                                vertexes5.Add(new LwPolylineVertex(pm.X + nRadius5, pm.Y));
                                vertexes5.Add(new LwPolylineVertex(pm.X, pm.Y + nRadius5));
                                vertexes5.Add(new LwPolylineVertex(pm.X - nRadius5, pm.Y));
                                // All four quarters share one sweep, so a single bulge is computed
                                // from the first chord and set on the first four vertices. It
                                // stays positive, matching the counter-clockwise order left,
                                // bottom, right, top. The fifth vertex only closes the path and is
                                // given no bulge here.
                                double sweepAngle5 = CMathHelper.GetArcSmallSweepAngle(vertexes5[0].Position, vertexes5[1].Position, nRadius5);
                                double bulge5 = Math.Tan(sweepAngle5 / 4);
                                for (int i = 1; i < vertexes5.Count; i++)
                                {
                                    vertexes5[i - 1].Bulge = bulge5;
                                }
                                // This assigns the list itself instead of calling AddRange, so any
                                // vertices pm already held are replaced.
                                pm.Vertexes = vertexes5;
                                pm.ToolOffset = "左";
                                pm.IsClosed = 1;
                                pm.Pocket = 0;
                                break;
                            // TypeNo 6 and 16 are closed rectangular pockets. X1/Y1 is a corner,
                            // and Length and Width are the sizes along X and Y. Type 6 goes on the
                            // back face of a B panel and on the front otherwise; type 16 is always
                            // on the back.
                            case "6":
                            case "16":
                                pm.Type = (int)CMachining.EMachType.CIRCULAR_SLOT;
                                if (sTypeNo == "6")
                                {
                                    if (isPanelB)
                                    {
                                        pm.Z = 0;
                                        pm.Face = (int)CMachining.EMachFace.BACK;
                                    }
                                    else
                                    {
                                        pm.Z = panel.Thickness;
                                        pm.Face = (int)CMachining.EMachFace.FRONT;

                                    }
                                }
                                else if (sTypeNo == "16")
                                {
                                    pm.Z = 0;
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                }
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("X1").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Y1").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                double nRadius6 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Radius").InnerText);
                                double nLength = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Length").InnerText);
                                double nWidth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                // The start and end points coincide because the pocket outline is
                                // closed.
                                pm.EndX = pm.X;
                                pm.EndY = pm.Y;
                                pm.IsClosed = 1;
                                pm.Pocket = 1;
                                // The centre handed to GeoMapHelper is the corner plus half the
                                // size. Example: X1 100, Y1 200, Length 60, Width 40 give a centre
                                // of (130,220). The Width read here is passed on but not stored in
                                // pm.Width.
                                List<LwPolylineVertex> vertexes = GeoMapHelper.GetPocketMillingNewVertexesFromParam(
                                   nLength,
                                   nWidth,
                                   pm.X + nLength / 2,
                                   pm.Y + nWidth / 2,
                                   nRadius6,
                                   0);
                                pm.Vertexes.AddRange(vertexes);
                                break;
                            // TypeNo 7 and 17 mill a free path built from the Vertexes node.
                            // Whether the path is open or closed comes from Close, which is stored
                            // as the parsed integer.
                            case "7":
                            case "17":
                                pm.Type = (int)CMachining.EMachType.CIRCULAR_SLOT;
                                if (sTypeNo == "7")
                                {
                                    pm.Z = panel.Thickness;
                                    pm.Face = (int)CMachining.EMachFace.FRONT;
                                }
                                else if (sTypeNo == "17")
                                {
                                    pm.Z = 0;
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                }
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                double swidth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                pm.Width = swidth;
                                int closed = int.Parse(childNode.SelectSingleNode("Close").InnerText);
                                pm.IsClosed = closed;
                                pm.ToolNumber = nodeToolName == null ? "" : nodeToolName.InnerText;
                                pm.Pocket = 0;
                                int convention = 0;
                                XmlNode nodeConvention = childNode.SelectSingleNode("Correction");
                                if (nodeConvention != null)
                                    int.TryParse(nodeConvention.InnerText, out convention);
                                // Correction maps to ToolOffset in the same way as for types 4 and
                                // 14. Only a value of 0 also sets VertexesType to 2.
                                if (convention == 0)
                                {
                                    pm.ToolOffset = "中";
                                    pm.VertexesType = 2;
                                }
                                else if (convention == 1)
                                {
                                    pm.ToolOffset = "左";
                                }
                                else if (convention == 2)
                                {
                                    pm.ToolOffset = "右";
                                }
                                List<LwPolylineVertex> vertexes7 = new List<LwPolylineVertex>();
                                // Point, Line and Arc children each append one vertex at their
                                // X1/Y1, and children with other names are skipped. A Point also
                                // overwrites pm.X and pm.Y, so those end at the last Point read,
                                // which need not be the first vertex.
                                foreach (XmlNode vs7 in childNode.SelectSingleNode("Vertexes").ChildNodes)
                                {
                                    if (vs7.Name == "Point")
                                    {
                                        pm.X = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("X1").InnerText);
                                        pm.Y = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("Y1").InnerText);
                                        vertexes7.Add(new LwPolylineVertex(pm.X, pm.Y));
                                    }
                                    else if (vs7.Name == "Line")
                                    {
                                        double x1 = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("X1").InnerText);
                                        double y1 = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("Y1").InnerText);
                                        vertexes7.Add(new LwPolylineVertex(x1, y1));
                                    }
                                    else if (vs7.Name == "Arc")
                                    {
                                        double x1 = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("X1").InnerText);
                                        double y1 = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("Y1").InnerText);
                                        vertexes7.Add(new LwPolylineVertex(x1, y1));
                                        double arc_r = EvalExpress(m_dic_panelParam, vs7.SelectSingleNode("Radius").InnerText);
                                        int dir = int.Parse(vs7.SelectSingleNode("Direction").InnerText);
                                        double arc_angle = CMathHelper.GetArcSmallSweepAngle(vertexes7[vertexes7.Count - 2].Position, vertexes7[vertexes7.Count - 1].Position, arc_r);
                                        double bulge = 0;
                                        if (dir == 0 || dir == 1)
                                        {
                                            bulge = Math.Tan(arc_angle / 4);
                                        }
                                        else if (dir == 2 || dir == 3)
                                        {
                                            bulge = Math.Tan((2 * Math.PI - arc_angle) / 4);
                                        }
                                        if (dir == 0 || dir == 2)
                                        {
                                            bulge = bulge * -1;
                                        }
                                        vertexes7[vertexes7.Count - 2].Bulge = bulge;
                                    }
                                }
                                // The end point is the last vertex collected. An empty Vertexes
                                // node makes the index −1 and throws.
                                pm.EndX = vertexes7[vertexes7.Count - 1].Position.X;
                                pm.EndY = vertexes7[vertexes7.Count - 1].Position.Y;
                                pm.Vertexes.AddRange(vertexes7);
                                break;
                            // TypeNo 21 (front), 31 (back) and 22 (a side face picked by Quadrant)
                            // are LINEWAY cuts. Their Length is derived from a Diameter and a
                            // Depth, and a jumping distance is derived from two widths.
                            case "21":
                            case "22":
                            case "31":
                                pm.Type = (int)CMachining.EMachType.LINEWAY;
                                double angle2 = 0d;
                                if (sTypeNo == "21")
                                {
                                    pm.Face = (int)CMachining.EMachFace.FRONT;
                                    angle2 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Angle").InnerText);
                                    // Direction is 0 when the Angle equals 0 or 180 by
                                    // CompareDouble; every other angle gives Direction 1.
                                    if (CMathHelper.CompareDouble(angle2, 0) ||
                                     CMathHelper.CompareDouble(angle2, 180))
                                    {
                                        pm.Direction = 0;
                                    }
                                    else
                                    {
                                        pm.Direction = 1;
                                    }
                                }
                                else if (sTypeNo == "31")
                                {
                                    pm.Face = (int)CMachining.EMachFace.BACK;
                                    angle2 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Angle").InnerText);
                                    if (CMathHelper.CompareDouble(angle2, 0) ||
                                     CMathHelper.CompareDouble(angle2, 180))
                                    {
                                        pm.Direction = 0;
                                    }
                                    else
                                    {
                                        pm.Direction = 1;
                                    }
                                }
                                else if (sTypeNo == "22")
                                {
                                    int quad = int.Parse(childNode.SelectSingleNode("Quadrant").InnerText);
                                    switch (quad)
                                    {
                                        case 1:
                                            pm.Face = (int)CMachining.EMachFace.TOP_BOTTOM; break;
                                        case 2:
                                            pm.Face = (int)CMachining.EMachFace.BOTTOM_TOP; break;
                                        case 3:
                                            pm.Face = (int)CMachining.EMachFace.LEFT_RIGHT; break;
                                        case 4:
                                            pm.Face = (int)CMachining.EMachFace.RIGHT_LEFT; break;
                                    }
                                    // Only type 22 reads Z, from CenterZ; for types 21 and 31 this
                                    // case does not set pm.Z. TryParse writes 0 when the text does
                                    // not parse.
                                    double.TryParse(childNode.SelectSingleNode("CenterZ").InnerText, out pm.Z);
                                }
                                // CenterX and CenterY go through double.TryParse and not
                                // EvalExpress, so they must be plain numbers. A parameter key or
                                // any other unparsable text yields 0 without raising an error.
                                double.TryParse(childNode.SelectSingleNode("CenterX").InnerText, out pm.X);
                                double.TryParse(childNode.SelectSingleNode("CenterY").InnerText, out pm.Y);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                double nWidth2 = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                // half is the half-chord that a circle of the given Diameter cuts
                                // at the given Depth: sqrt(r² − (r − d)²) = sqrt((D − d)·d).
                                // Example: Diameter 100 and Depth 10 give sqrt(90·10) = 30, so
                                // Length is 60. A Depth larger than the Diameter makes the product
                                // negative, and Length becomes NaN.
                                double half = Math.Sqrt((EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Diameter").InnerText) - pm.Depth) * pm.Depth);
                                pm.Length = half * 2;
                                pm.ToolNumber = (nodeToolName == null) ? "" : nodeToolName.InnerText;
                                // InnerWidth is optional; when present, it becomes pm.Width.
                                if (childNode.SelectSingleNode("InnerWidth") != null)
                                {
                                    pm.Width = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("InnerWidth").InnerText);
                                }
                                // When pm.Width equals zero, it becomes Width plus 2.8 and
                                // JumpingDistance becomes 1.4, half of the added 2.8. Otherwise
                                // JumpingDistance is half the margin between the two widths.
                                // Example: InnerWidth 10 and Width 6 give a distance of 2;
                                // InnerWidth 0 and Width 6 give pm.Width 8.8 and a distance of
                                // 1.4.
                                if (CMathHelper.CompareDouble(pm.Width, 0))
                                {
                                    pm.Width = nWidth2 + 2.8;
                                    pm.JumpingDistance = 1.4;
                                }
                                else
                                {
                                    pm.JumpingDistance = (pm.Width - nWidth2) / 2;
                                }
                                break;
                            // TypeNo 23 is a straight slot on a side face. Begin and End give its
                            // run, Z gives its height, EndZ starts equal to Z, and Quadrant picks
                            // the face.
                            case "23":
                                pm.Type = (int)CMachining.EMachType.SLOT;
                                pm.X = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("BeginX").InnerText);
                                pm.Y = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("BeginY").InnerText);
                                pm.Z = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Z").InnerText);
                                pm.EndZ = pm.Z;
                                pm.EndX = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndX").InnerText);
                                pm.EndY = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("EndY").InnerText);
                                pm.Depth = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Depth").InnerText);
                                pm.Width = EvalExpress(m_dic_panelParam, childNode.SelectSingleNode("Width").InnerText);
                                int nCorrect23 = 0;
                                XmlNode nodeCorrect23 = childNode.SelectSingleNode("Correction");
                                if (nodeCorrect23 != null)
                                    int.TryParse(nodeCorrect23.InnerText, out nCorrect23);
                                int quadrant23 = int.Parse(childNode.SelectSingleNode("Quadrant").InnerText);
                                switch (quadrant23)
                                {
                                    case 1:
                                        pm.Face = (int)CMachining.EMachFace.TOP_BOTTOM; break;
                                    case 2:
                                        pm.Face = (int)CMachining.EMachFace.BOTTOM_TOP; break;
                                    case 3:
                                        pm.Face = (int)CMachining.EMachFace.LEFT_RIGHT; break;
                                    case 4:
                                        pm.Face = (int)CMachining.EMachFace.RIGHT_LEFT; break;
                                }
                                // k is the sign of the half-width shift along Z, chosen from the
                                // face, the travel direction and Correction. Correction 0, or a
                                // missing node, keeps k at 0 and leaves Z unchanged. Left and
                                // right faces check only the X order and top and bottom faces only
                                // the Y order, so equal coordinates fall to the else branch.
                                int k = 0;
                                if (pm.Face == (int)CMachining.EMachFace.LEFT_RIGHT)//左侧孔+X
                                {
                                    if (pm.X < pm.EndX)
                                    {
                                        if (nCorrect23 == 1)//左刀
                                        {
                                            k = -1;
                                        }
                                        else if (nCorrect23 == 2)//右刀
                                        {
                                            k = 1;
                                        }
                                    }
                                    else
                                    {
                                        if (nCorrect23 == 1)
                                        {
                                            k = 1;
                                        }
                                        else if (nCorrect23 == 2)
                                        {
                                            k = -1;
                                        }
                                    }
                                }
                                else if (pm.Face == (int)CMachining.EMachFace.RIGHT_LEFT)//右侧孔-X
                                {
                                    if (pm.X < pm.EndX)
                                    {
                                        if (nCorrect23 == 1)//左刀
                                        {
                                            k = 1;
                                        }
                                        else if (nCorrect23 == 2)//右刀
                                        {
                                            k = -1;
                                        }
                                    }
                                    else
                                    {
                                        if (nCorrect23 == 1)
                                        {
                                            k = -1;
                                        }
                                        else if (nCorrect23 == 2)
                                        {
                                            k = 1;
                                        }
                                    }
                                }
                                else if (pm.Face == (int)CMachining.EMachFace.TOP_BOTTOM)//上侧孔-Y
                                {
                                    if (pm.Y < pm.EndY)
                                    {
                                        if (nCorrect23 == 1)//左刀
                                        {
                                            k = 1;
                                        }
                                        else if (nCorrect23 == 2)//右刀
                                        {
                                            k = -1;
                                        }
                                    }
                                    else
                                    {
                                        if (nCorrect23 == 1)
                                        {
                                            k = -1;
                                        }
                                        else if (nCorrect23 == 2)
                                        {
                                            k = 1;
                                        }
                                    }
                                }
                                else if (pm.Face == (int)CMachining.EMachFace.BOTTOM_TOP)//下侧孔+Y
                                {
                                    if (pm.Y < pm.EndY)
                                    {
                                        if (nCorrect23 == 1)//左刀
                                        {
                                            k = -1;
                                        }
                                        else if (nCorrect23 == 2)//右刀
                                        {
                                            k = 1;
                                        }
                                    }
                                    else
                                    {
                                        if (nCorrect23 == 1)
                                        {
                                            k = 1;
                                        }
                                        else if (nCorrect23 == 2)
                                        {
                                            k = -1;
                                        }
                                    }
                                }
                                // Example: LEFT_RIGHT face, X below EndX and Correction 1 give k
                                // −1. With Z 9 and Width 4, both Z and EndZ become 7.
                                pm.Z = pm.Z + k * pm.Width / 2;
                                pm.EndZ = pm.EndZ + k * pm.Width / 2;
                                break;
                        }
                        // Disabled steps are added as well; they differ only in carrying IsEnable
                        // false.
                        panel.Machines.Add(pm);
                        break;
                }
                // Each entry of panel.Points becomes a vertex. A non-zero Radius on point i−1
                // turns the segment from point i−1 to point i into an arc. Its bulge is tan of a
                // quarter of the sweep for that radius, stored on the start vertex and negated
                // when the radius is negative. A zero Radius leaves the segment straight.
                for (int i = 0; i < panel.Points.Count; i++)
                {
                    panel.Vertexes.Add(new LwPolylineVertex(
                        panel.Points[i].X,
                        panel.Points[i].Y));
                    if (i > 0 && Math.Abs(panel.Points[i - 1].Radius) > 0)
                    {
                        double bulge = Math.Tan(CMathHelper.GetArcSmallSweepAngle(panel.Vertexes[panel.Vertexes.Count - 2].Position,
                            panel.Vertexes[panel.Vertexes.Count - 1].Position,
                            Math.Abs(panel.Points[i - 1].Radius)) / 4);
                        if (panel.Points[i - 1].Radius < 0)
                        {
                            bulge = bulge * -1;
                        }
                        panel.Vertexes[panel.Vertexes.Count - 2].Bulge = bulge;
                    }
                }
                // This closing check uses exact Equals instead of the 0.1 tolerance of the outline
                // branch. An end point that differs from the first by any amount gets a copy of
                // the first vertex appended.
                if (panel.Vertexes.Count > 0)
                {
                    if (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(
                         panel.Vertexes[0].Position
                            ));
                    }
                }
            }
            // The panel is returned even when the root had no PANEL or CAD children, holding only
            // the PID and whatever the constructor set.
            return panel;
        }
    }
}
