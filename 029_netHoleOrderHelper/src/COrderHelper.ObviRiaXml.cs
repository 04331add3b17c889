/*
 * Builds a CPanel from an XML plate description. The Plate root's attributes give the panel's
 * identity and size. Each recognised child group is then turned into edge-band text, an outline,
 * or CMachining entries, which are appended to panel.Machines in document order. Most sections map
 * positionSide to face 6 with Z at 0 or face 5 with Z at the panel thickness, and map
 * drillDirection to faces 4, 3, 2 and 1 at X of 0, the panel length, Y of 0 and the panel width.
 * Thickness, Length and Width are read before any child, since many sections use them to pin or
 * mirror coordinates. Attributes read with double.Parse throw on missing or malformed text, while
 * those read with TryParse fall back to zero.
 */
using netCore.Model;
using System;
using System.Collections.Generic;
using System.Xml;
using netDxf;
using netDxf.Blocks;
using netDxf.Entities;
using netBaseModel.Machine;
using netCore;
using netToolLib.ParamObject;
using netToolLib;
using netCore.Model.MachineParam;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Returns one panel per call, with every machining created fresh and given a new random ID
        /// where one is assigned. sixSideDrillParamUtil is used only when a HandlePoints group
        /// carries a ToolNo attribute.
        /// </summary>
        public static CPanel GetPanelFromObviRiaXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // The XPath is evaluated from the document node, so it matches only a root element
            // named Plate. Any other root leaves node null, the cast at the next line yields null,
            // and the first GetAttribute call throws NullReferenceException.
            XmlNode node = xml.SelectSingleNode("Plate");
            CPanel panel = new CPanel();
            XmlElement eleNode = (XmlElement)node;
            // XmlElement.GetAttribute returns an empty string rather than null when the attribute
            // is absent, so a missing barCode gives an empty PID instead of failing.
            panel.PID = eleNode.GetAttribute("barCode");
            // The XML's depth becomes Length, width becomes Width and height becomes Thickness.
            // All three use double.Parse with the current culture, so a missing or non-numeric
            // value throws before any child is read.
            panel.Length = double.Parse(eleNode.GetAttribute("depth"));
            panel.Width = double.Parse(eleNode.GetAttribute("width"));
            panel.Thickness = double.Parse(eleNode.GetAttribute("height"));
            panel.Name = eleNode.GetAttribute("plateNickName");
            // Children are visited in document order and their machinings are appended in that
            // order. Names with no matching case fall through the switch untouched, and this
            // includes text and comment nodes, whose Name is "#text" or "#comment".
            foreach (XmlNode xnTmp in eleNode.ChildNodes)
            {
                switch (xnTmp.Name)
                {
                    case "Bandings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Banding":
                                    string eleBackName = string.Empty;
                                    string eleFrontName = string.Empty;
                                    string eleLeftName = string.Empty;
                                    string eleRightName = string.Empty;
                                    // Each Banding is read independently. When several Banding
                                    // elements are present, the last one with all four attributes
                                    // decides EdgeFBLR.
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    eleBackName = eleNodeTmp.GetAttribute("bandingBack");
                                    eleFrontName = eleNodeTmp.GetAttribute("bandingFront");
                                    eleLeftName = eleNodeTmp.GetAttribute("bandingLeft");
                                    eleRightName = eleNodeTmp.GetAttribute("bandingRight");
                                    // The edge string is written only when all four sides are
                                    // non-empty. With one side missing, EdgeFBLR keeps whatever
                                    // value it already held, rather than being given a partial
                                    // list.
                                    if (!string.IsNullOrEmpty(eleBackName)
                                        && !string.IsNullOrEmpty(eleFrontName)
                                        && !string.IsNullOrEmpty(eleLeftName)
                                        && !string.IsNullOrEmpty(eleRightName))
                                    {
                                        // The order is back, front, left, right, joined by commas.
                                        // For example, bandingBack "B1", bandingFront "B2",
                                        // bandingLeft "B3" and bandingRight "B4" give
                                        // "B1,B2,B3,B4".
                                        panel.EdgeFBLR = eleBackName + "," + eleFrontName + "," + eleLeftName + "," + eleRightName;
                                    }
                                    break;
                            }
                        }
                        break;
                        #region 孔
                    case "Holes":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Hole":
                                    CMachining m = new CMachining();
                                    // The "N" format gives 32 hex digits with no hyphens. IDs
                                    // differ on every parse, so they cannot be used to match holes
                                    // across two reads of the same XML.
                                    m.ID = System.Guid.NewGuid().ToString("N");
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    // Trim('(') and then Trim(')') strip the parentheses at both
                                    // ends, turning "(10,20,5)" into "10,20,5". The point needs at
                                    // least three comma-separated parts, or the indexing below
                                    // throws IndexOutOfRangeException.
                                    string xyz = eleNodeTmp.GetAttribute("point").Trim('(').Trim(')');
                                    string[] arrXYZ = xyz.Split(',');
                                    m.X = double.Parse(arrXYZ[0]);
                                    m.Y = double.Parse(arrXYZ[1]);
                                    m.Z = double.Parse(arrXYZ[2]);
                                    m.Depth = double.Parse(eleNodeTmp.GetAttribute("depth"));
                                    m.Diameter = double.Parse(eleNodeTmp.GetAttribute("diameter"));
                                    // direction "1" makes Type 2 and direction "0" makes Type 1.
                                    // Any other value leaves Type at its CMachining default, which
                                    // matches neither branch below, so the hole keeps its XML
                                    // coordinates and gets no face.
                                    string drillType = eleNodeTmp.GetAttribute("direction");
                                    if (drillType == "1")
                                    {
                                        m.Type = 2;
                                    }
                                    else if (drillType == "0")
                                    {
                                        m.Type = 1;
                                    }
                                    string position = eleNodeTmp.GetAttribute("positionSide");
                                    string drillDirection = eleNodeTmp.GetAttribute("drillDirection");
                                    // For a Type 2 hole, positionSide chooses the face, and Z is
                                    // pinned to that surface whatever the point's Z was. "1" gives
                                    // face 6 with Z 0, and "0" gives face 5 with Z equal to
                                    // Thickness, for example 18.
                                    if (m.Type == 2)
                                    {
                                        if (position == "1")
                                        {
                                            m.Face = 6;
                                            m.Z = 0;
                                        }
                                        else if (position == "0")
                                        {
                                            m.Face = 5;
                                            m.Z = panel.Thickness;
                                        }
                                    }
                                    else if (m.Type == 1)
                                    {
                                        // For a Type 1 hole, positionSide "0" mirrors Z through
                                        // the panel thickness. With Thickness 18 and a point Z of
                                        // 5, the hole ends up at Z 13, while "1" keeps Z at 5.
                                        if (position == "0")
                                        {
                                            m.Z = panel.Thickness - m.Z;
                                        }
                                        // drillDirection is compared as exact text. A value
                                        // written with spaces, such as "(1, 0, 0)", matches no
                                        // branch and leaves Face unset, with X and Y as read.
                                        if (drillDirection == "(1,0,0)")
                                        {
                                            // Drilling along +X starts at the X=0 edge, so the
                                            // hole goes on face 4 and X is forced to 0. For
                                            // example, a point (3,120,9) becomes (0,120,9).
                                            m.Face = 4;
                                            m.X = 0;
                                        }
                                        else if (drillDirection == "(-1,0,0)")
                                        {
                                            // Drilling along -X starts at the far X edge: with
                                            // Length 600, X becomes 600 and the face is 3.
                                            m.Face = 3;
                                            m.X = panel.Length;
                                        }
                                        else if (drillDirection == "(0,1,0)")
                                        {
                                            // Drilling along +Y enters at Y=0, giving face 2.
                                            // Drilling along -Y, in the next branch, enters at Y
                                            // equal to Width, giving face 1.
                                            m.Face = 2;
                                            m.Y = 0;
                                        }
                                        else if (drillDirection == "(0,-1,0)")
                                        {
                                            m.Face = 1;
                                            m.Y = panel.Width;
                                        }
                                    }
                                    // IsEnable is touched only when isCuted exists. "0" gives true
                                    // and "1" gives false. Unparsable text also gives true,
                                    // because TryParse leaves isEnable at 0. Without the
                                    // attribute, IsEnable keeps its CMachining default.
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                    #endregion
                    #region 直槽
                    case "Slottings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Slotting":
                                    // Surface slots get Type 4. Z comes only from positionSide,
                                    // since no slottingStartZ is read in this section.
                                    CMachining m = new CMachining();
                                    m.ID = System.Guid.NewGuid().ToString("N");
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    m.Type = 4;
                                    string position1 = eleNodeTmp.GetAttribute("positionSide");
                                    // positionSide "1" gives face 6 at Z 0, and "0" gives face 5
                                    // at Z equal to Thickness. EndZ copies Z so the slot runs
                                    // level. Any other value leaves Face, Z and EndZ at their
                                    // defaults.
                                    if (position1 == "1")
                                    {
                                        m.Face = 6;
                                        m.Z = 0;
                                        m.EndZ = m.Z;
                                    }
                                    else if (position1 == "0")
                                    {
                                        m.Face = 5;
                                        m.Z = panel.Thickness;
                                        m.EndZ = m.Z;
                                    }
                                    // All six slot values use double.Parse, so every slot must
                                    // carry slottingStartX/Y, slottingEndX/Y, slottingDepth and
                                    // slottingWidth. A missing one throws and aborts the whole
                                    // panel.
                                    m.X = double.Parse(eleNodeTmp.GetAttribute("slottingStartX"));
                                    m.Y = double.Parse(eleNodeTmp.GetAttribute("slottingStartY"));
                                    m.EndX = double.Parse(eleNodeTmp.GetAttribute("slottingEndX"));
                                    m.EndY = double.Parse(eleNodeTmp.GetAttribute("slottingEndY"));
                                    m.Depth = double.Parse(eleNodeTmp.GetAttribute("slottingDepth"));
                                    m.Width = double.Parse(eleNodeTmp.GetAttribute("slottingWidth"));
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                    case "H_Slottings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Slotting":
                                    // These slots also get Type 4. Unlike the Slottings section,
                                    // they take their Z from the XML and their face from
                                    // drillDirection.
                                    CMachining m = new CMachining();
                                    m.ID = System.Guid.NewGuid().ToString("N");
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    m.Type = 4;
                                   
                                    m.X = double.Parse(eleNodeTmp.GetAttribute("slottingStartX"));
                                    m.Y = double.Parse(eleNodeTmp.GetAttribute("slottingStartY"));
                                    // slottingStartZ and slottingEndZ are both required here, and
                                    // double.Parse throws when either is absent.
                                    m.Z = double.Parse(eleNodeTmp.GetAttribute("slottingStartZ"));

                                    m.EndX = double.Parse(eleNodeTmp.GetAttribute("slottingEndX"));
                                    m.EndY = double.Parse(eleNodeTmp.GetAttribute("slottingEndY"));
                                    m.EndZ = double.Parse(eleNodeTmp.GetAttribute("slottingEndZ"));

                                    m.Depth = double.Parse(eleNodeTmp.GetAttribute("slottingDepth"));
                                    m.Width = double.Parse(eleNodeTmp.GetAttribute("slottingWidth"));
                                    // positionSide "0" mirrors the start Z through the thickness,
                                    // and EndZ is overwritten with that same value. With Thickness
                                    // 18 and slottingStartZ 6, both Z and EndZ become 12, and
                                    // slottingEndZ is dropped.
                                    if (eleNodeTmp.GetAttribute("positionSide") == "0")
                                    {
                                        m.Z = panel.Thickness - m.Z;
                                        m.EndZ = m.Z;
                                    }
                                    string drillDirection = eleNodeTmp.GetAttribute("drillDirection");
                                    // The direction pins one coordinate of both ends to the panel
                                    // edge being cut. For example, "(0,-1,0)" with Width 400 sets
                                    // Y and EndY to 400 on face 1. With no match, Face stays at
                                    // its default and both ends keep their XML values.
                                    if (drillDirection == "(1,0,0)")
                                    {
                                        m.Face = 4;
                                        m.X = 0;
                                        m.EndX = m.X;
                                    }
                                    else if (drillDirection == "(-1,0,0)")
                                    {
                                        m.Face = 3;
                                        m.X = panel.Length;
                                        m.EndX = m.X;
                                    }
                                    else if (drillDirection == "(0,1,0)")
                                    {
                                        m.Face = 2;
                                        m.Y = 0;
                                        m.EndY = m.Y;
                                    }
                                    else if (drillDirection == "(0,-1,0)")
                                    {
                                        m.Face = 1;
                                        m.Y = panel.Width;
                                        m.EndY = m.Y;
                                    }
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                        #endregion
                    #region 异形槽
                    case "Points":
                        {
                        // The Points in this group form contours, and the five maps are keyed by
                        // millingIndex. Points of different contours may interleave in the XML and
                        // still be assembled per index, in the order they appear.
                        Dictionary<int, List<LwPolylineVertex>> dicMachineVertes = new Dictionary<int, List<LwPolylineVertex>>();
                        Dictionary<int, int> dicMachineIsLargestEdge = new Dictionary<int, int>();
                        Dictionary<int, double> dicMachineHeight = new Dictionary<int, double>();
                        Dictionary<int, string> dicMachineSide = new Dictionary<int, string>();
                        Dictionary<int, int> dicMachineIsEnable = new Dictionary<int, int>();
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Point":
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    string sMillingIndex = eleNodeTmp.GetAttribute("millingIndex");
                                    int millingIndex;
                                    // A missing or unparsable millingIndex becomes 0, so such
                                    // Points all join contour 0.
                                    int.TryParse(sMillingIndex, out millingIndex);
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        if (!dicMachineIsEnable.ContainsKey(millingIndex))
                                        {
                                            // An index records an isCuted entry only if one of its
                                            // Points has the attribute. When machinings are built,
                                            // a contour without an entry keeps the CMachining
                                            // default for IsEnable.
                                            dicMachineIsEnable.Add(millingIndex, isEnable);
                                        }
                                    }
                                    // radius, arcDirection, cutHeight and isLagestEdge fall back
                                    // to 0 when absent or unparsable. An arcDirection of 0 then
                                    // makes the Point a straight segment.
                                    double radius;
                                    double.TryParse(eleNodeTmp.GetAttribute("radius"), out radius);
                                    int arcDirection;
                                    int.TryParse(eleNodeTmp.GetAttribute("arcDirection"), out arcDirection);
                                    double cutHeight;
                                    double.TryParse(eleNodeTmp.GetAttribute("cutHeight"), out cutHeight);
                                    string cutPositionSide = eleNodeTmp.GetAttribute("cutPositionSide");
                                    int isLagestEdge;
                                    int.TryParse(eleNodeTmp.GetAttribute("isLagestEdge"), out isLagestEdge);
                                    // Only the first Point seen for an index sets that contour's
                                    // largest-edge flag, height and side, and later Points with
                                    // different values do not change them. Because every Point
                                    // adds a key here, each key also has a vertex list, created at
                                    // the next check.
                                    if (!dicMachineIsLargestEdge.ContainsKey(millingIndex))
                                    {
                                        dicMachineIsLargestEdge.Add(millingIndex, isLagestEdge);
                                    }
                                    if (!dicMachineHeight.ContainsKey(millingIndex))
                                    {
                                        dicMachineHeight.Add(millingIndex, cutHeight);
                                    }
                                    if (!dicMachineSide.ContainsKey(millingIndex))
                                    {
                                        dicMachineSide.Add(millingIndex, cutPositionSide);
                                    }
                                    CCornerLinePoint lp = new CCornerLinePoint();
                                    CCornerLinePoint lpEnd = new CCornerLinePoint();
                                    // CCornerLinePoint serves only to hold the parsed start and
                                    // end coordinates. The Z parts are read but the polyline
                                    // vertices are planar, so they do not reach the contour.
                                    string[] arrCoord = eleNodeTmp.GetAttribute("startPoint").Trim('(').Trim(')').Split(',');
                                    lp.EndX = double.Parse(arrCoord[0]);
                                    lp.EndY = double.Parse(arrCoord[1]);
                                    lp.EndZ = double.Parse(arrCoord[2]);
                                    arrCoord = eleNodeTmp.GetAttribute("endPoint").Trim('(').Trim(')').Split(',');
                                    lpEnd.EndX = double.Parse(arrCoord[0]);
                                    lpEnd.EndY = double.Parse(arrCoord[1]);
                                    lpEnd.EndZ = double.Parse(arrCoord[2]);
                                    // The list is created before the segment type is checked. A
                                    // Point whose arcDirection is not 0, 1 or 2 therefore still
                                    // creates an entry, and it may stay empty.
                                    if (!dicMachineVertes.ContainsKey(millingIndex))
                                    {
                                        dicMachineVertes.Add(millingIndex, new List<LwPolylineVertex>());
                                    }
                                    // A straight segment adds its start vertex with bulge 0 unless
                                    // it lies within 0.10 of the previous vertex, and then always
                                    // adds its end. For example, (0,0)-(100,0) followed by
                                    // (100,0)-(100,50) gives the vertices (0,0), (100,0) and
                                    // (100,50).
                                    if (arcDirection == 0)
                                    {
                                        LwPolylineVertex startVert = new LwPolylineVertex(lp.EndX, lp.EndY, 0);
                                        if (dicMachineVertes[millingIndex].Count > 0)
                                        {
                                            if (Vector2.Distance(startVert.Position, dicMachineVertes[millingIndex][dicMachineVertes[millingIndex].Count - 1].Position) > 0.10)
                                            {
                                                dicMachineVertes[millingIndex].Add(startVert);
                                            }
                                        }
                                        else
                                        {
                                            dicMachineVertes[millingIndex].Add(startVert);
                                        }
                                        dicMachineVertes[millingIndex].Add(new LwPolylineVertex(lpEnd.EndX, lpEnd.EndY, 0));
                                    }
                                    else if (arcDirection == 1 || arcDirection == 2)
                                    {
                                        // A vertex's bulge describes the segment to the next
                                        // vertex and equals the tangent of a quarter of the arc's
                                        // sweep. Math.Tan takes radians, so a sweep of π/2 gives
                                        // about 0.414, and π gives 1.
                                        double octant = Math.Tan(CMathHelper.GetArcSmallSweepAngle(new Vector2(lp.EndX, lp.EndY), new Vector2(lpEnd.EndX, lpEnd.EndY), radius) / 4);
                                        // arcDirection 2 negates the bulge, giving the opposite
                                        // turning sense to arcDirection 1 over the same start and
                                        // end points.
                                        if (arcDirection == 2)
                                        {
                                            octant *= -1;
                                        }
                                        LwPolylineVertex startVert = new LwPolylineVertex(lp.EndX, lp.EndY, octant);
                                        if (dicMachineVertes[millingIndex].Count > 0)
                                        {
                                            if (Vector2.Distance(startVert.Position, dicMachineVertes[millingIndex][dicMachineVertes[millingIndex].Count - 1].Position) > 0.10)
                                            {
                                                dicMachineVertes[millingIndex].Add(startVert);
                                            }
                                            else
                                            {
                                                // When the arc starts where the previous segment
                                                // ended, no duplicate vertex is added. Instead the
                                                // previous end vertex, which was added with bulge 0,
                                                // takes the arc's bulge so that it carries the arc
                                                // to the new end.
                                                dicMachineVertes[millingIndex][dicMachineVertes[millingIndex].Count - 1].Bulge = octant;
                                            }
                                        }
                                        else
                                        {
                                            dicMachineVertes[millingIndex].Add(startVert);
                                        }
                                        // The end vertex starts with bulge 0. A following arc that
                                        // shares this point will later set its bulge at the branch
                                        // above.
                                        dicMachineVertes[millingIndex].Add(new LwPolylineVertex(lpEnd.EndX, lpEnd.EndY, 0));
                                    }
                                    break;
                            }
                        }
                        // Every index that had at least one Point is visited here, and each one
                        // becomes either the panel outline or one pocket machining.
                        foreach (var index in dicMachineIsLargestEdge.Keys)
                        {
                            // A contour flagged 1 becomes the panel outline and produces no
                            // machining. The list itself is assigned, and if several indices carry
                            // the flag, each assignment replaces the one before.
                            if (dicMachineIsLargestEdge[index] == 1)
                            {
                                panel.Vertexes = dicMachineVertes[index];
                            }
                            else
                            {
                                // The other contours become closed Type 3 pockets, with ToolOffset
                                // "左" and Pocket 1. Their depth is the first Point's cutHeight.
                                CMachining m = new CMachining();
                                m.ID = System.Guid.NewGuid().ToString("N");
                                m.Type = 3;
                                m.IsClosed = 1;
                                m.Depth = dicMachineHeight[index];
                                m.ToolOffset = "左";
                                m.Pocket = 1;
                                m.Vertexes.AddRange(dicMachineVertes[index]);
                                // Side "正面" gives face 6 with Z at the depth, and any other text
                                // gives face 5 with Z at Thickness minus the depth. With Thickness
                                // 18 and cutHeight 5, that is Z 5 on face 6 or Z 13 on face 5.
                                if (dicMachineSide[index] == "正面")
                                {
                                    m.Face = 6;
                                    m.Z = m.Depth;
                                    m.EndZ = m.Depth;
                                }
                                else
                                {
                                    m.Face = 5;
                                    m.Z = panel.Thickness - m.Depth;
                                    m.EndZ = panel.Thickness - m.Depth;
                                }
           
                                // Start and end X/Y come from the first and last vertices. The
                                // check keeps an empty contour, made only of unsupported
                                // arcDirection Points, from throwing; such a contour keeps default
                                // coordinates.
                                if (dicMachineVertes[index].Count > 0)
                                {
                                    LwPolylineVertex lp = dicMachineVertes[index][0];
                                    LwPolylineVertex lpEnd = dicMachineVertes[index][dicMachineVertes[index].Count - 1];
                                    m.X = lp.Position.X;
                                    m.Y = lp.Position.Y;
                                    m.EndX = lpEnd.Position.X;
                                    m.EndY = lpEnd.Position.Y;
                                }
                                int isEnableValue;
                                if (dicMachineIsEnable.TryGetValue(index, out isEnableValue))
                                {
                                    m.IsEnable = isEnableValue == 0;
                                }
                                panel.Machines.Add(m);
                            }
                        }
                        break;
                        }
                    #endregion
                    #region 圆心异形槽
                    case "YXJSlottings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "YXJSlotting":
                                    // These slots get Type 1001 and take their position from
                                    // drillDirection, together with the narrow length below.
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    CMachining m = new CMachining();
                                    m.ID = System.Guid.NewGuid().ToString("N");
                                    m.Type = 1001;
                                    // All six start and end coordinates use double.Parse and are
                                    // required, even though each direction branch uses only some
                                    // of them.
                                    double slottingStartX = double.Parse(eleNodeTmp.GetAttribute("slottingStartX"));
                                    double slottingStartY = double.Parse(eleNodeTmp.GetAttribute("slottingStartY"));
                                    double slottingStartZ = double.Parse(eleNodeTmp.GetAttribute("slottingStartZ"));

                                    double slottingEndX = double.Parse(eleNodeTmp.GetAttribute("slottingEndX"));
                                    double slottingEndY = double.Parse(eleNodeTmp.GetAttribute("slottingEndY"));
                                    double slottingEndZ = double.Parse(eleNodeTmp.GetAttribute("slottingEndZ"));
                                    string position = eleNodeTmp.GetAttribute("positionSide");
                                    // positionSide gives face 6 at Z 0 or face 5 at Z equal to
                                    // Thickness, and any other value leaves both at their
                                    // defaults.
                                    if (position == "1")
                                    {
                                        m.Face = 6;
                                        m.Z = 0;
                                    }
                                    else if (position == "0")
                                    {
                                        m.Face = 5;
                                        m.Z = panel.Thickness;
                                    }
                                    // aLength and bLength are optional. Without aLength,
                                    // NarrowLength keeps its default, and that default is what the
                                    // direction branches below add or subtract.
                                    if (eleNodeTmp.HasAttribute("aLength"))
                                    {
                                        m.NarrowLength = double.Parse(eleNodeTmp.GetAttribute("aLength"));
                                    }
                                    if (eleNodeTmp.HasAttribute("bLength"))
                                    {
                                        m.WideLength = double.Parse(eleNodeTmp.GetAttribute("bLength"));
                                    }
                                    // aWidth, bWidth and slottingDepth are required. ShallowDepth
                                    // starts equal to DeepDepth and is replaced by an endpoint Z
                                    // only when drillDirection matches one of the four axes.
                                    m.NarrowWidth = double.Parse(eleNodeTmp.GetAttribute("aWidth"));
                                    m.WideWidth = double.Parse(eleNodeTmp.GetAttribute("bWidth"));
                                    m.DeepDepth = double.Parse(eleNodeTmp.GetAttribute("slottingDepth"));
                                    m.ShallowDepth = double.Parse(eleNodeTmp.GetAttribute("slottingDepth"));

                                    string drillDirection = eleNodeTmp.GetAttribute("drillDirection");
                                    // LockDirection stores the enum member's name as text. For
                                    // "(0,-1,0)", the endpoint with the larger Y is chosen. Start
                                    // Y 300, end Y 200 and aLength 20 give Y 280, with
                                    // ShallowDepth taken from slottingStartZ.
                                    if (drillDirection == "(0,-1,0)")
                                    {
                                        m.LockDirection = LockDirection.Down.ToString();
                                        if (slottingStartY > slottingEndY)
                                        {
                                            m.ShallowDepth = slottingStartZ;
                                            m.Y = slottingStartY - m.NarrowLength;
                                        }
                                        else
                                        {
                                            m.ShallowDepth = slottingEndZ;
                                            m.Y = slottingEndY - m.NarrowLength;
                                        }
                                        m.X = slottingStartX;
                                    }
                                    else if (drillDirection == "(0,1,0)")
                                    {
                                        // For "(0,1,0)", the endpoint with the smaller Y is used
                                        // and NarrowLength is added. Start Y 200, end Y 300 and
                                        // aLength 20 give Y 220, with ShallowDepth from
                                        // slottingStartZ.
                                        m.LockDirection = LockDirection.Up.ToString();
                                        if (slottingStartY > slottingEndY)
                                        {
                                            m.ShallowDepth = slottingEndZ;
                                            m.Y = slottingEndY + m.NarrowLength;
                                        }
                                        else
                                        {
                                            m.ShallowDepth = slottingStartZ;
                                            m.Y = slottingStartY + m.NarrowLength;
                                        }
                                        m.X = slottingStartX;
                                    }
                                    else if(drillDirection== "(1,0,0)")
                                    {
                                        // For "(1,0,0)", the endpoint with the larger X is used
                                        // and NarrowLength is subtracted, and Y is taken from the
                                        // start. Start X 500, end X 400 and aLength 20 give X 480.
                                        m.LockDirection = LockDirection.Right.ToString();
                                        if (slottingStartX > slottingEndX)
                                        {
                                            m.ShallowDepth = slottingStartZ;
                                            m.X = slottingStartX - m.NarrowLength;
                                        }
                                        else
                                        {
                                            m.ShallowDepth = slottingEndZ;
                                            m.X = slottingEndX - m.NarrowLength;
                                        }
                                        m.Y = slottingStartY;
                                    }
                                    else if(drillDirection== "(-1,0,0)")
                                    {
                                        // For "(-1,0,0)", the endpoint with the smaller X is used
                                        // and NarrowLength is added. With no matching direction,
                                        // X, Y and LockDirection keep their defaults.
                                        m.LockDirection = LockDirection.Left.ToString();
                                        if (slottingStartX > slottingEndX)
                                        {
                                            m.ShallowDepth = slottingEndZ;
                                            m.X = slottingEndX + m.NarrowLength;
                                        }
                                        else
                                        {
                                            m.ShallowDepth = slottingStartZ;
                                            m.X = slottingStartX + m.NarrowLength;
                                        }
                                        m.Y = slottingStartY;
                                    }
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        

                        break;
                    #endregion
                    #region L型槽
                    case "LMN_Slottings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Slotting":
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    // Every numeric value in this section uses TryParse, so a
                                    // missing length, depth, width or offset becomes 0 instead of
                                    // throwing.
                                    string positionSide = eleNodeTmp.GetAttribute("positionSide");
                                    double length;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingLength"), out length);
                                    double depth;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingDepth"), out depth);
                                    double width;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingWidth"), out width);
                                    // Each of point, start and end must split into at least three
                                    // parts, or the array indexing throws
                                    // IndexOutOfRangeException. Parts that fail to parse become 0.
                                    string sPoint = eleNodeTmp.GetAttribute("point").Trim('(').Trim(')');
                                    string[] arrPoint = sPoint.Split(',');
                                    double pointx = 0;
                                    double.TryParse(arrPoint[0], out pointx);
                                    double pointy = 0;
                                    double.TryParse(arrPoint[1], out pointy);
                                    double pointz = 0;
                                    double.TryParse(arrPoint[2], out pointz);
                                    var point = new Vector3(pointx, pointy, pointz);

                                    string sStart = eleNodeTmp.GetAttribute("start").Trim('(').Trim(')');
                                    string[] arrStart = sStart.Split(',');
                                    double startx = 0;
                                    double.TryParse(arrStart[0], out startx);
                                    double starty = 0;
                                    double.TryParse(arrStart[1], out starty);
                                    double startz = 0;
                                    double.TryParse(arrStart[2], out startz);
                                    var start = new Vector3(startx, starty, startz);

                                    string sEnd = eleNodeTmp.GetAttribute("end").Trim('(').Trim(')');
                                    string[] arrEnd = sEnd.Split(',');
                                    double endx = 0;
                                    double.TryParse(arrEnd[0], out endx);
                                    double endy = 0;
                                    double.TryParse(arrEnd[1], out endy);
                                    double endz = 0;
                                    double.TryParse(arrEnd[2], out endz);
                                    var end = new Vector3(endx, endy, endz);

                                    // The machining sits at the midpoint of start and end. For
                                    // example, (0,100,9) and (200,100,9) give (100,100,9).
                                    var mid = Vector3.MidPoint(start, end);

                                    string slottingOffsetDirection = eleNodeTmp.GetAttribute("slottingOffsetDirection");
                                    // Direction is 0 only when slottingOffsetDirection is exactly
                                    // "(0,1,0)". Every other value, including an absent one, gives
                                    // 1.
                                    int orientation = 1;
                                    if (slottingOffsetDirection == "(0,1,0)")
                                    {
                                        orientation = 0;
                                    }
                                    double offset;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingOffset"), out offset);
                                    string drillDirection = eleNodeTmp.GetAttribute("drillDirection");
                                    // Face 5 is the fallback for unmatched directions. Side faces
                                    // keep the averaged Z of start and end, while the two Z
                                    // directions pin Z to 0 or Thickness according to
                                    // positionSide.
                                    ushort toolFace = 5;
                                    switch (drillDirection)
                                    {
                                        case "(1,0,0)":
                                            toolFace = 4;
                                            break;
                                        case "(-1,0,0)":
                                            toolFace = 3;
                                            break;
                                        case "(0,1,0)":
                                            toolFace = 2;
                                            break;
                                        case "(0,-1,0)":
                                            toolFace = 1;
                                            break;
                                        case "(0,0,1)":
                                        case "(0,0,-1)":
                                            {
                                                if (positionSide == "1")
                                                {
                                                    toolFace = 6;
                                                    mid.Z = 0;
                                                }
                                                else if (positionSide == "0")
                                                {
                                                    toolFace = 5;
                                                    mid.Z = panel.Thickness;
                                                }
                                            }
                                            break;
                                    }

                                    // toolOblique stays 0 unless inclinedDriection names one of
                                    // the four side axes, and 0 means the slot is not tilted.
                                    string inclinedDriection = eleNodeTmp.GetAttribute("inclinedDriection");
                                    ushort toolOblique = 0;
                                    switch (inclinedDriection)
                                    {
                                        case "(1,0,0)":
                                            toolOblique = 4;
                                            break;
                                        case "(-1,0,0)":
                                            toolOblique = 3;
                                            break;
                                        case "(0,1,0)":
                                            toolOblique = 2;
                                            break;
                                        case "(0,-1,0)":
                                            toolOblique = 1;
                                            break;
                                    }
                                    // Every machining in this section is created with Type 1002.
                                    // When tilted, it uses a fixed 45 degree angle, since no angle
                                    // attribute is read here.
                                    double obliqueAngle = 45;
                                    CMachining m = new CMachining()
                                    {
                                        Type = 1002,
                                        Face = (ushort)toolFace,
                                        Direction = orientation,
                                        X = mid.X,
                                        Y = mid.Y,
                                        Z = mid.Z,
                                        Depth = depth,
                                        Length = length,
                                        Width = width
                                    };
                                    // A tilted slot moves its Face to the side face given by the
                                    // incline. ObliqueFace is 5 when positionSide is "1" and 6
                                    // otherwise, the reverse of the face chosen for an untilted
                                    // slot at 594 and 599.
                                    if (toolOblique > 0)
                                    {
                                        m.ObliqueAngle = obliqueAngle;
                                        m.Face = (ushort)toolOblique;
                                        m.ObliqueFace = 6;
                                        if (positionSide == "1")
                                        {
                                            m.ObliqueFace = 5;
                                        }
                                    }
                                    // slottingOffset is stored as JumpingDistance, and it is 0
                                    // when the attribute is missing or unparsable.
                                    m.JumpingDistance = offset;
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                        #endregion
                    #region 水平槽
                    case "LZQ_Slottings":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Slotting":
                                    CMachining m = new CMachining();
                                    m.ID = System.Guid.NewGuid().ToString("N");
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    // These slots get Type 4, and their face and level come from
                                    // positionSide exactly as in the Slottings section.
                                    m.Type = 4;
                                    string position1 = eleNodeTmp.GetAttribute("positionSide");
                                    if (position1 == "1")
                                    {
                                        m.Face = 6;
                                        m.Z = 0;
                                        m.EndZ = m.Z;
                                    }
                                    else if (position1 == "0")
                                    {
                                        m.Face = 5;
                                        m.Z = panel.Thickness;
                                        m.EndZ = m.Z;
                                    }
                                    // All values use TryParse, so missing coordinates become 0
                                    // instead of aborting the panel. Only X/Y, depth and width
                                    // reach the machining, and Z stays as set from positionSide.
                                    double slottingStartX;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingStartX"),out slottingStartX);
                                    double slottingStartY;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingStartY"), out slottingStartY);
                                    double slottingStartZ;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingStartZ"), out slottingStartZ);

                                    double slottingEndX;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingEndX"), out slottingEndX);
                                    double slottingEndY;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingEndY"), out slottingEndY);
                                    double slottingEndZ;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingEndZ"), out slottingEndZ);

                                    double slottingDepth;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingDepth"), out slottingDepth);
                                    double slottingWidth;
                                    double.TryParse(eleNodeTmp.GetAttribute("slottingWidth"), out slottingWidth);

                                    m.X = slottingStartX;
                                    m.Y = slottingStartY;
                                    m.EndX = slottingEndX;
                                    m.EndY = slottingEndY;
                                    m.Depth = slottingDepth;
                                    m.Width = slottingWidth;
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                    #endregion
                    #region 手指缺
                    case "HandlePoints":
                        {
                        // One contour is built from all the Points in the group. These values are
                        // shared across its Points, so the last Point that sets each one decides
                        // it for the whole contour.
                        double cutHeight = 0;
                        string cutPositionSide = "";
                        int isEnableTmp = 0;
                        List<LwPolylineVertex> lwPoints = new List<LwPolylineVertex>();
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "Point":
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    // isEnableTmp changes only on Points that carry isCuted, so
                                    // the last such Point decides whether the contour is enabled.
                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnableTmp);
                                    }
                                    double radius;
                                    double.TryParse(eleNodeTmp.GetAttribute("radius"), out radius);
                                    int arcDirection;
                                    int.TryParse(eleNodeTmp.GetAttribute("arcDirection"), out arcDirection);
                                    // cutHeight and cutPositionSide are overwritten on every
                                    // Point. A last Point without cutHeight resets it to 0, and
                                    // one without cutPositionSide gives an empty side, which
                                    // selects face 5 below.
                                    double.TryParse(eleNodeTmp.GetAttribute("cutHeight"), out cutHeight);
                                    cutPositionSide = eleNodeTmp.GetAttribute("cutPositionSide");
                                    // Both points need at least three comma-separated parts, or
                                    // the indexing throws. Unparsable parts become 0.
                                    string[] arrCoord = eleNodeTmp.GetAttribute("startPoint").Trim('(').Trim(')').Split(',');
                                    double StartPointX;
                                    double.TryParse(arrCoord[0], out StartPointX);
                                    double StartPointY;
                                    double.TryParse(arrCoord[1], out StartPointY);
                                    double StartPointZ;
                                    double.TryParse(arrCoord[2], out StartPointZ);
                                    arrCoord = eleNodeTmp.GetAttribute("endPoint").Trim('(').Trim(')').Split(',');
                                    double EndPointX;
                                    double.TryParse(arrCoord[0], out EndPointX);
                                    double EndPointY;
                                    double.TryParse(arrCoord[1], out EndPointY);
                                    double EndPointZ;
                                    double.TryParse(arrCoord[2], out EndPointZ);

                                    // Vertices are chained exactly as in the Points section: a
                                    // start within 0.10 of the previous vertex is merged, and an
                                    // arc that starts there moves its bulge onto the previous
                                    // vertex.
                                    if (arcDirection == 0)
                                    {
                                        LwPolylineVertex startVert = new LwPolylineVertex(StartPointX, StartPointY, 0);
                                        if (lwPoints.Count > 0)
                                        {
                                            if (Vector2.Distance(startVert.Position, lwPoints[lwPoints.Count - 1].Position) > 0.10)
                                            {
                                                lwPoints.Add(startVert);
                                            }
                                        }
                                        else
                                        {
                                            lwPoints.Add(startVert);
                                        }
                                        lwPoints.Add(new LwPolylineVertex(EndPointX, EndPointY, 0));
                                    }
                                    else if (arcDirection == 1 || arcDirection == 2)
                                    {
                                        double tempOctant = Math.Tan(CMathHelper.GetArcSmallSweepAngle(new Vector2(StartPointX, StartPointY), new Vector2(EndPointX, EndPointY), radius) / 4);
                                        if (arcDirection == 2)
                                        {
                                            tempOctant *= -1;
                                        }
                                        LwPolylineVertex startVert = new LwPolylineVertex(StartPointX, StartPointY, tempOctant);
                                        if (lwPoints.Count > 0)
                                        {
                                            if (Vector2.Distance(startVert.Position, lwPoints[lwPoints.Count - 1].Position) > 0.10)
                                            {
                                                lwPoints.Add(startVert);
                                            }
                                            else
                                            {
                                                lwPoints[lwPoints.Count - 1].Bulge = tempOctant;
                                            }
                                        }
                                        else
                                        {
                                            lwPoints.Add(startVert);
                                        }
                                        lwPoints.Add(new LwPolylineVertex(EndPointX, EndPointY, 0));
                                    }
                                    break;
                            }
                        }
                        // A contour needs at least two vertices. It counts as closed when its
                        // first and last vertices lie within 0.10 of each other, and a closed
                        // contour also needs a third vertex. Two coincident vertices are therefore
                        // dropped, while an open two-vertex line is kept.
                        if (lwPoints.Count >= 2)
                        {
                            bool isClosed = Vector2.Distance(lwPoints[0].Position, lwPoints[lwPoints.Count - 1].Position) < 0.10;
                            if (!isClosed || lwPoints.Count >= 3)
                            {
                                CMachining m = new CMachining();
                                // The machining takes the accumulated list itself as its Vertexes.
                                m.Vertexes = lwPoints;
                                m.Type = 3;
                                // "正面" gives face 6 with Z at cutHeight, and anything else gives
                                // face 5 at Thickness minus cutHeight. With Thickness 18 and
                                // cutHeight 4, that is Z 4 or Z 14.
                                if (cutPositionSide == "正面")
                                {
                                    m.Face = 6;
                                    m.Z = cutHeight;
                                    m.EndZ = cutHeight;
                                }
                                else
                                {
                                    m.Face = 5;
                                    m.Z = panel.Thickness - cutHeight;
                                    m.EndZ = panel.Thickness - cutHeight;
                                }
                                m.Depth = cutHeight;
                                // Only a closed contour becomes a pocket. An open contour stays a
                                // Type 3 path with Pocket, ClosedPocketNCMode and IsClosed left at
                                // their defaults.
                                if (isClosed)
                                {
                                    m.Pocket = 1;
                                    m.ClosedPocketNCMode = 1;
                                    m.IsClosed = 1;
                                }
                                // ToolNo is read from the HandlePoints element itself, not from
                                // its Points. ProcessToolNo receives the drill parameters, the new
                                // machining, that text and the panel.
                                XmlElement ele = (XmlElement)xnTmp;
                                if (ele.HasAttribute("ToolNo"))
                                {
                                    string ToolNo = ele.GetAttribute("ToolNo");
                                    ProcessToolNo(sixSideDrillParamUtil, m, ToolNo, panel);
                                }
                                // Unlike the other sections, IsEnable is always assigned here.
                                // With no isCuted on any Point, isEnableTmp stays 0 and the
                                // contour is enabled.
                                m.IsEnable = isEnableTmp == 0;
                                panel.Machines.Add(m);
                            }
                        }
                        break;
                        }
                    #endregion
                    case "inclinedSide":
                        foreach (XmlNode xnTmp1 in xnTmp.ChildNodes)
                        {
                            switch (xnTmp1.Name)
                            {
                                case "inclinedInfo":
                                    XmlElement eleNodeTmp = (XmlElement)xnTmp1;
                                    // All numeric values use TryParse and become 0 when missing.
                                    // positionSide is compared as text below.
                                    string position = eleNodeTmp.GetAttribute("positionSide");
                                    double startX;
                                    double.TryParse(eleNodeTmp.GetAttribute("startX"), out startX);
                                    double startY;
                                    double.TryParse(eleNodeTmp.GetAttribute("startY"), out startY);
                                    double endX;
                                    double.TryParse(eleNodeTmp.GetAttribute("endX"), out endX);
                                    double endY;
                                    double.TryParse(eleNodeTmp.GetAttribute("endY"), out endY);
                                    double angle;
                                    double.TryParse(eleNodeTmp.GetAttribute("angle"), out angle);
                                    double cutDepth;
                                    double.TryParse(eleNodeTmp.GetAttribute("cutDepth"), out cutDepth);
                                    CMachining m = new CMachining();
                                    // These machinings get Type 1006, running from the start point
                                    // to the end point in X/Y.
                                    m.Type = 1006;
                                    m.X = startX;
                                    m.Y = startY;
                                    // The face mapping here is the reverse of the other sections:
                                    // positionSide "0" gives face 6 at Z 0, and "1" gives face 5
                                    // at Z equal to Thickness. Other values leave Face and Z at
                                    // their defaults.
                                    if (position == "0")
                                    {
                                        m.Face = 6;
                                        m.Z = 0;
                                        m.EndZ = m.Z;
                                    }
                                    else if (position == "1")
                                    {
                                        m.Face = 5;
                                        m.Z = panel.Thickness;
                                        m.EndZ = m.Z;
                                    }
                                    m.EndX = endX;
                                    m.EndY = endY;
                                    // ObliqueAngle keeps the parsed angle. The slot parameter
                                    // below uses a fixed 45 instead.
                                    m.ObliqueAngle = angle;
                                    // A run whose X changes by less than 0.10 lies along Y. If it
                                    // is within half the cut depth plus 0.10 of an X edge, it gets
                                    // that edge's face. With cutDepth 10 and Length 600, X 3 gives
                                    // ObliqueFace 4 and X 597 gives 3.
                                    if (Math.Abs(m.EndX - m.X) < 0.10)
                                    {
                                        if (m.X < 0.10 + cutDepth / 2)
                                        {
                                            m.ObliqueFace = 4;
                                        }
                                        else if (m.X > panel.Length - cutDepth / 2 - 0.10)
                                        {
                                            m.ObliqueFace = 3;
                                        }
                                    }
                                    else if (Math.Abs(m.EndY - m.Y) < 0.10)
                                    {
                                        if (m.Y > panel.Width - cutDepth / 2 - 0.10)
                                        {
                                            m.ObliqueFace = 1;
                                        }
                                        else if (m.Y < cutDepth / 2 + 0.10)
                                        {
                                            m.ObliqueFace = 2;
                                        }
                                    }

                                    //处理未通槽的参数
                                    CObliqueSlotParam slotParam = new CObliqueSlotParam();
                                    // CurFace is StartPoint_Point only for face 5. Face 6, and an
                                    // unset face, both give EndPoint_Point.
                                    slotParam.CurFace = m.Face == 5
                                        ? OperatePlaneFlags.StartPoint_Point
                                        : OperatePlaneFlags.EndPoint_Point;
                                    slotParam.Angle = 45;
                                    // DepthLeave is the material left below the cut. Thickness 18
                                    // and cutDepth 10 leave 8.
                                    slotParam.DepthLeave = panel.Thickness - cutDepth;
                                    m.ParamObj = slotParam;

                                    if (eleNodeTmp.HasAttribute("isCuted"))
                                    {
                                        int isEnable;
                                        int.TryParse(eleNodeTmp.GetAttribute("isCuted"), out isEnable);
                                        m.IsEnable = isEnable == 0;
                                    }
                                    panel.Machines.Add(m);
                                    break;
                            }
                        }
                        break;
                }
            }
            // The panel is returned even when it has no recognised children, in which case it
            // carries only the root attributes and an empty Machines list.
            return panel;
        }
    }
}
