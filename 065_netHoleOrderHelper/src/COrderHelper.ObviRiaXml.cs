/*
 * Builds a CPanel from an XML document whose root element is Plate, filling in its size, edge-band
 * codes, outline and list of CMachining operations. The Plate size attributes are read first
 * because every child branch needs them: each one passes its Y values through
 * TransferYByPanelWidth with pnl.Width, and places or mirrors Z against pnl.Thickness. Each
 * recognised child group (holes, several slot kinds, milled outlines, handle pockets and inclined
 * sides) is walked element by element and appends its results to pnl.Machines. A closing pass then
 * pairs type 1002 slots with type 1006 inclined sides found anywhere in the document, so it can
 * only run once every group has been read.
 */
using netModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using netDxf.Entities;
using netDxf;
using netCore.Model;
using netCore;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {        
        #region XML处理
        /// <summary>
        /// 获取板件信息_Xml版本
        /// </summary>
        public static CPanel GetPanelFromObviRiaXml(XmlDocument xml, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // SelectSingleNode with the relative path Plate looks for a child element named Plate
            // directly under the document node. The root element must therefore carry that name,
            // because the cast and the GetAttribute calls that follow depend on the node existing.
            XmlNode xnParam = xml.SelectSingleNode("Plate");
            CPanel pnl = new CPanel();
            XmlElement xeParam = (XmlElement)xnParam;
            // GetAttribute returns an empty string for a missing attribute, so a plate without
            // barCode gets an empty PID rather than null.
            pnl.PID = xeParam.GetAttribute("barCode");
            // Length is read from depth and Thickness from height. double.Parse throws
            // FormatException if any of the three size attributes is missing or not a number. It
            // parses with the current culture, so a culture that uses a comma as the decimal
            // separator reads the text differently.
            pnl.Length = double.Parse(xeParam.GetAttribute("depth"));
            pnl.Width = double.Parse(xeParam.GetAttribute("width"));
            pnl.Thickness = double.Parse(xeParam.GetAttribute("height"));
            pnl.Name = xeParam.GetAttribute("plateNickName");
            // ChildNodes also yields comment and text nodes. Their Name, such as #comment, matches
            // no case, so they are skipped in the same way as unknown element names.
            foreach (XmlNode xBase in xeParam.ChildNodes)
            {                
                // nodeName is reused by every inner loop for the child names. The outer switch has
                // already been decided by this point, so overwriting it inside the loop does not
                // change the outer branch.
                string nodeName = xBase.Name;
                switch (nodeName)
                {
                    // Only Banding children are read. Each one that has all four side attributes
                    // replaces EdgeFBLR, so the last complete Banding element is the one that is
                    // kept.
                    case "Bandings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Banding":
                                    string bfront = string.Empty;
                                    string bback = string.Empty;
                                    string bleft = string.Empty;
                                    string bright = string.Empty;
                                    XmlElement xeBand = (XmlElement)chldNode;
                                    bfront = xeBand.GetAttribute("bandingFront");
                                    bback = xeBand.GetAttribute("bandingBack");
                                    bleft = xeBand.GetAttribute("bandingLeft");
                                    bright = xeBand.GetAttribute("bandingRight");
                                    // All four values must be non-empty. If any one is missing,
                                    // the panel keeps its earlier EdgeFBLR. The values are joined
                                    // in the order front, back, left, right; for example 1, 1, 0
                                    // and 0 give the text 1,1,0,0.
                                    if (!string.IsNullOrEmpty(bfront) && !string.IsNullOrEmpty(bback) && !string.IsNullOrEmpty(bleft) && !string.IsNullOrEmpty(bright)) {
                                        pnl.EdgeFBLR = bfront + "," + bback + "," + bleft + "," + bright;
                                    }
                                    break;
                            }
                        }
                        break;
                    case "Holes":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Hole":
                                    // Each hole gets a fresh GUID as its ID, written in format N,
                                    // which is 32 hex digits with no hyphens.
                                    CMachining hole = new CMachining();
                                    hole.ID = Guid.NewGuid().ToString("N");
                                    XmlElement xeHole = (XmlElement)chldNode;
                                    // The point attribute has the form (x,y,z). Trim removes the
                                    // outer parentheses and Split returns the three parts. Fewer
                                    // than three parts raise IndexOutOfRangeException, and a part
                                    // that is not a number raises FormatException.
                                    string[] pt = xeHole.GetAttribute("point").Trim('(').Trim(')').Split(',');
                                    hole.X = double.Parse(pt[0]);                                    
                                    // Only Y goes through TransferYByPanelWidth with the panel
                                    // width. X and Z are used as written.
                                    hole.Y = TransferYByPanelWidth(double.Parse(pt[1]), pnl.Width);
                                    hole.Z = double.Parse(pt[2]);
                                    hole.Depth = double.Parse(xeHole.GetAttribute("depth"));
                                    hole.Diameter = double.Parse(xeHole.GetAttribute("diameter"));
                                    // A direction other than the exact text 0 or 1 leaves Type at
                                    // the CMachining default. In that case neither face branch
                                    // below runs, and Face and all coordinates stay as parsed.
                                    string dirction = xeHole.GetAttribute("direction");
                                    if (dirction == "1")//横向
                                    {
                                        hole.Type = 2;
                                    }
                                    else if (dirction == "0")//纵向
                                    {
                                        hole.Type = 1;
                                    }
                                    string positionSide = xeHole.GetAttribute("positionSide");
                                    // Both attributes are compared as exact strings. Text with
                                    // spaces, such as (1, 0, 0), or a value like (1.0,0,0) matches
                                    // none of the branches, so Face is not set.
                                    string drillDriection = xeHole.GetAttribute("drillDirection");
                                    //面信息的处理
                                    if (hole.Type == 2)//positionSide为1时加工面为正面，0时加工面为反面
                                    {                                        
                                        // For a type 2 hole the parsed Z is discarded and replaced
                                        // by the surface the hole starts from: 0 on the back, or
                                        // the full thickness on the front (18 for a panel 18
                                        // thick). Any other positionSide leaves Face unset and Z
                                        // as parsed.
                                        if (positionSide == "0")
                                        {
                                            hole.Face = 6;//加工面为反面
                                            hole.Z = 0;
                                        }
                                        else if (positionSide == "1")
                                        {
                                            hole.Face = 5;//加工面为正面
                                            hole.Z = pnl.Thickness;
                                        }
                                    }
                                    else if (hole.Type == 1)//需根据drillDirection属性和positionSide属性进行组合处理
                                    {
                                        // For a type 1 hole on side 1, Z is measured from the
                                        // other surface, so it is mirrored against the thickness.
                                        // A thickness of 18 and a z of 6 give Z = 12. Side 0 keeps
                                        // the parsed Z.
                                        if (positionSide == "1")
                                        {
                                            hole.Z = pnl.Thickness - hole.Z;
                                        }
                                        // The drill vector selects an edge face and pins the
                                        // matching coordinate to that edge. A drill along +X
                                        // starts at X = 0, along -X at X = Length, along -Y at Y =
                                        // 0, and along +Y at Y = Width. The other two coordinates
                                        // keep their parsed, transferred values.
                                        if (drillDriection == "(1,0,0)")
                                        {
                                            hole.Face = 4;
                                            hole.X = 0;
                                        }
                                        else if (drillDriection == "(-1,0,0)")
                                        {
                                            hole.Face = 3;
                                            hole.X = pnl.Length;
                                        }
                                        else if (drillDriection == "(0,-1,0)")
                                        {
                                            hole.Face = 2;
                                            hole.Y = 0;
                                        }
                                        else if (drillDriection == "(0,1,0)")
                                        {
                                            hole.Face = 1;
                                            hole.Y = pnl.Width;
                                        }
                                    }
                                    // isCuted is applied only when the attribute is present. A
                                    // value of 0 enables the hole, and so does text that
                                    // int.TryParse cannot read, because the failed parse yields 0.
                                    // Any other number disables it. Without the attribute,
                                    // IsEnable keeps its default. The other branches follow the
                                    // same rule.
                                    if (xeHole.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeHole.GetAttribute("isCuted"), out tempValue);
                                        hole.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(hole);
                                    break;
                            }
                        }
                        break;
                    // Slottings are grooves on a surface. Face and Z come only from positionSide,
                    // and EndZ is set equal to Z, so the groove runs at one height. A positionSide
                    // other than 0 or 1 leaves Face, Z and EndZ unset.
                    case "Slottings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Slotting":
                                    CMachining slottingLine = new CMachining();
                                    slottingLine.ID = Guid.NewGuid().ToString("N");
                                    XmlElement xeSlot = (XmlElement)chldNode;
                                    // Type 4 is used by Slottings, H_Slottings and LZQ_Slottings
                                    // alike. The three differ only in how they set the face, the
                                    // heights and the parsing rules.
                                    slottingLine.Type = 4;
                                    string positionSide = xeSlot.GetAttribute("positionSide");
                                    if (positionSide == "0")
                                    {
                                        slottingLine.Face = 6;
                                        slottingLine.Z = 0;
                                        slottingLine.EndZ = slottingLine.Z;
                                    }
                                    else if (positionSide == "1")
                                    {
                                        slottingLine.Face = 5;
                                        slottingLine.Z = pnl.Thickness;
                                        slottingLine.EndZ = slottingLine.Z;
                                    }
                                    // The start and end X and Y values go through double.Parse, so
                                    // each of these attributes, along with depth and width, must
                                    // be present and numeric. Only the Y values pass through
                                    // TransferYByPanelWidth.
                                    slottingLine.X = double.Parse(xeSlot.GetAttribute("slottingStartX"));
                                    slottingLine.Y = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingStartY")), pnl.Width);
                                    slottingLine.EndX = double.Parse(xeSlot.GetAttribute("slottingEndX"));
                                    slottingLine.EndY = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingEndY")), pnl.Width);
                                    slottingLine.Depth = double.Parse(xeSlot.GetAttribute("slottingDepth"));
                                    slottingLine.Width = double.Parse(xeSlot.GetAttribute("slottingWidth"));
                                    if (xeSlot.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeSlot.GetAttribute("isCuted"), out tempValue);
                                        slottingLine.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(slottingLine);
                                    break;
                            }
                        }
                        break;
                    // Unlike Slottings, H_Slottings take their start and end Z from the element.
                    // The drill direction then chooses an edge face and flattens one coordinate
                    // onto that edge.
                    case "H_Slottings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Slotting":
                                    CMachining slottingLine = new CMachining();
                                    slottingLine.ID = Guid.NewGuid().ToString("N");
                                    XmlElement xeSlot = (XmlElement)chldNode;
                                    slottingLine.Type = 4;
                                    slottingLine.X = double.Parse(xeSlot.GetAttribute("slottingStartX"));
                                    slottingLine.Y = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingStartY")), pnl.Width);
                                    // Start Z and end Z are parsed separately here. The
                                    // positionSide branch below may replace both of them.
                                    slottingLine.Z = double.Parse(xeSlot.GetAttribute("slottingStartZ"));
                                    slottingLine.EndX = double.Parse(xeSlot.GetAttribute("slottingEndX"));
                                    slottingLine.EndY = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingEndY")), pnl.Width);
                                    slottingLine.EndZ = double.Parse(xeSlot.GetAttribute("slottingEndZ"));
                                    slottingLine.Depth = double.Parse(xeSlot.GetAttribute("slottingDepth"));
                                    slottingLine.Width = double.Parse(xeSlot.GetAttribute("slottingWidth"));
                                    string positionSide = xeSlot.GetAttribute("positionSide");
                                    // On side 1 the start Z is mirrored against the thickness, and
                                    // EndZ is overwritten with the result, so both ends share one
                                    // height: a thickness of 18 and a start Z of 5 give Z = EndZ =
                                    // 13. On side 0 the parsed start Z and end Z both remain.
                                    if (positionSide == "1")
                                    {
                                        slottingLine.Z = pnl.Thickness - slottingLine.Z;
                                        slottingLine.EndZ = slottingLine.Z;
                                    }
                                    string drillDriection = xeSlot.GetAttribute("drillDirection");
                                    // As for holes, the drill vector chooses face 1 to 4 and sets
                                    // both the start and the end of the pinned coordinate to that
                                    // edge. For example, (-1,0,0) puts both X and EndX at
                                    // pnl.Length.
                                    if (drillDriection == "(1,0,0)")
                                    {
                                        slottingLine.Face = 4;
                                        slottingLine.X = 0;
                                        slottingLine.EndX = slottingLine.X;
                                    }
                                    else if (drillDriection == "(-1,0,0)")
                                    {
                                        slottingLine.Face = 3;
                                        slottingLine.X = pnl.Length;
                                        slottingLine.EndX = slottingLine.X;
                                    }
                                    else if (drillDriection == "(0,-1,0)")
                                    {
                                        slottingLine.Face = 2;
                                        slottingLine.Y = 0;
                                        slottingLine.EndY = slottingLine.Y;
                                    }
                                    else if (drillDriection == "(0,1,0)")
                                    {
                                        slottingLine.Face = 1;
                                        slottingLine.Y = pnl.Width;
                                        slottingLine.EndY = slottingLine.Y;
                                    }
                                    if (xeSlot.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeSlot.GetAttribute("isCuted"), out tempValue);
                                        slottingLine.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(slottingLine);
                                    break;
                            }
                        }
                        break;
                    // Milled outlines are grouped by millingIndex, and every Point adds one
                    // segment to the polyline for its index. Once all points are read, each index
                    // becomes either the panel outline or a type 3 pocket.
                    case "Points":
                        // These dictionaries hold, for each index, the vertex list and the first
                        // isLagestEdge, cutHeight, cutPositionSide and isCuted seen. They are
                        // created anew for each Points element, so indexes do not carry over
                        // between groups.
                        Dictionary<int, List<LwPolylineVertex>> dicPolyLine = new Dictionary<int, List<LwPolylineVertex>>();
                        Dictionary<int, int> dicIsFNegCutOut = new Dictionary<int, int>();//是否是最大边
                        Dictionary<int, double> dicCutHeight = new Dictionary<int, double>();
                        Dictionary<int, string> dicEndFace = new Dictionary<int, string>();//加工面
                        Dictionary<int, int> dic_IsEnable = new Dictionary<int, int>();
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Point":
                                    XmlElement xePoint = (XmlElement)chldNode;
                                    int millIndex;
                                    // A missing or unreadable millingIndex becomes 0, so all such
                                    // points join the group whose key is 0.
                                    int.TryParse(xePoint.GetAttribute("millingIndex"), out millIndex);
                                    if (xePoint.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xePoint.GetAttribute("isCuted"), out tempValue);
                                        // Only the first isCuted of an index is stored. Later
                                        // points with the same index cannot change it.
                                        if (!dic_IsEnable.ContainsKey(millIndex))
                                        {
                                            dic_IsEnable.Add(millIndex, tempValue);
                                        }
                                    }
                                    // radius, arcDirection and cutHeight use TryParse, so a
                                    // missing attribute gives 0, and arcDirection 0 is the
                                    // straight-line case.
                                    double radius;
                                    double.TryParse(xePoint.GetAttribute("radius"), out radius);
                                    int arcDirection;
                                    int.TryParse(xePoint.GetAttribute("arcDirection"), out arcDirection);
                                    double cutHeight;
                                    double.TryParse(xePoint.GetAttribute("cutHeight"), out cutHeight);
                                    string cutPositionSide = xePoint.GetAttribute("cutPositionSide");
                                    int isMaxEdge;
                                    int.TryParse(xePoint.GetAttribute("isLagestEdge"), out isMaxEdge);
                                    // The first-value-wins rule also applies to isLagestEdge,
                                    // cutHeight and cutPositionSide. In effect, these settings are
                                    // taken from the first Point of each index.
                                    if (!dicIsFNegCutOut.ContainsKey(millIndex))
                                    {
                                        dicIsFNegCutOut.Add(millIndex, isMaxEdge);
                                    }
                                    if (!dicCutHeight.ContainsKey(millIndex))
                                    {
                                        dicCutHeight.Add(millIndex, cutHeight);
                                    }
                                    if (!dicEndFace.ContainsKey(millIndex))
                                    {
                                        dicEndFace.Add(millIndex, cutPositionSide);
                                    }
                                    CCornerLinePoint mPt1 = new CCornerLinePoint();
                                    CCornerLinePoint mPt2 = new CCornerLinePoint();
                                    //矩形孔槽
                                    string[] pt1 = xePoint.GetAttribute("startPoint").Trim('(').Trim(')').Split(',');
                                    // startPoint and endPoint both use the (x,y,z) form and go
                                    // through double.Parse, so each needs three numeric parts. Z
                                    // is kept on the corner points, but only X and Y reach the
                                    // polyline vertices.
                                    mPt1.EndX = double.Parse(pt1[0]);
                                    mPt1.EndY = TransferYByPanelWidth(double.Parse(pt1[1]), pnl.Width);
                                    mPt1.EndZ = double.Parse(pt1[2]);
                                    pt1 = xePoint.GetAttribute("endPoint").Trim('(').Trim(')').Split(',');
                                    mPt2.EndX = double.Parse(pt1[0]);
                                    mPt2.EndY = TransferYByPanelWidth(double.Parse(pt1[1]), pnl.Width);
                                    mPt2.EndZ = double.Parse(pt1[2]);
                                    // The list for an index is created before the arcDirection
                                    // check. A Point whose arcDirection is not 0, 1 or 2 therefore
                                    // registers its index without adding a vertex, and such an
                                    // index can end with an empty list.
                                    if (!dicPolyLine.ContainsKey(millIndex))
                                    {
                                        dicPolyLine.Add(millIndex, new List<LwPolylineVertex>());
                                    }
                                    #region Produce多段线计算(根据联线与联角的混合体结果来处理)
                                    // Segments are chained together. A start point is added only
                                    // if it lies more than 0.1 from the last vertex, and the end
                                    // point is always added. For example, the lines (0,0)-(100,0)
                                    // and (100,0)-(100,50) give three vertices: (0,0), (100,0) and
                                    // (100,50). Straight segments carry a bulge of 0.
                                    if (arcDirection == 0)//直线
                                    {
                                        LwPolylineVertex point1 = new LwPolylineVertex(mPt1.EndX, mPt1.EndY, 0);//这里有可能有圆弧部分有可能有直线部分，所以需已包涵联线与联角
                                        if (dicPolyLine[millIndex].Count > 0)
                                        {
                                            if (Vector2.Distance(point1.Position, dicPolyLine[millIndex][dicPolyLine[millIndex].Count - 1].Position) > 0.1)
                                            {
                                                dicPolyLine[millIndex].Add(point1);
                                            }
                                        }
                                        else
                                        {
                                            dicPolyLine[millIndex].Add(point1);
                                        }
                                        dicPolyLine[millIndex].Add(new LwPolylineVertex(mPt2.EndX, mPt2.EndY, 0));
                                    }
                                    else if (arcDirection == 1 || arcDirection == 2)
                                    {
                                        //根据两点及半径计算小的扇形角度
                                        double sweepAngle = Math.Tan(CMathHelper.GetArcSmallSweepAngle(new Vector2(mPt1.EndX, mPt1.EndY), new Vector2(mPt2.EndX, mPt2.EndY), radius) / 4);
                                        // arcDirection 1 turns the bulge negative, while
                                        // arcDirection 2 keeps the positive value.
                                        if (arcDirection == 1)//逆时针
                                        {
                                            sweepAngle *= -1;
                                        }
                                        // The bulge is tan of a quarter of the angle returned by
                                        // CMathHelper.GetArcSmallSweepAngle, which is the DXF
                                        // bulge convention. If that angle is π/2, the bulge is
                                        // tan(π/8) ≈ 0.414, and arcDirection 1 makes it about
                                        // -0.414.
                                        LwPolylineVertex point1 = new LwPolylineVertex(mPt1.EndX, mPt1.EndY, sweepAngle);
                                        if (dicPolyLine[millIndex].Count > 0)
                                        {
                                            if (Vector2.Distance(point1.Position, dicPolyLine[millIndex][dicPolyLine[millIndex].Count - 1].Position) > 0.1)
                                            {
                                                dicPolyLine[millIndex].Add(point1);
                                            }
                                            else
                                            {
                                                // When the arc starts where the previous segment
                                                // ended, within 0.1, no vertex is added. Instead the
                                                // bulge is written onto that last vertex, because in
                                                // a polyline the bulge belongs to the vertex that
                                                // begins the arc segment.
                                                dicPolyLine[millIndex][dicPolyLine[millIndex].Count - 1].Bulge = sweepAngle;
                                            }
                                        }
                                        else
                                        {
                                            dicPolyLine[millIndex].Add(point1);
                                        }
                                        // The arc's end vertex is added with a bulge of 0. If the
                                        // next segment is an arc that starts here, the branch
                                        // above writes that arc's bulge onto this vertex.
                                        dicPolyLine[millIndex].Add(new LwPolylineVertex(mPt2.EndX, mPt2.EndY, 0));
                                    }
                                    #endregion
                                    break;
                            }
                        }
                        // Each index now becomes one result. An index whose isLagestEdge is 1
                        // replaces pnl.Vertexes with its own list object, not a copy. If several
                        // indexes carry 1, the one handled last is kept.
                        foreach (int key in dicIsFNegCutOut.Keys)
                        {
                            //开空槽
                            if (dicIsFNegCutOut[key] == 1)
                            {
                                pnl.Vertexes = dicPolyLine[key];//给连角的部分付值，完成连角的处理
                            }
                            else
                            {
                                //对Y型槽的处理                          
                                CMachining mach = new CMachining();
                                // Every other index becomes a closed pocket: type 3, IsClosed 1,
                                // Pocket 1, tool offset 左, with its depth taken from the first
                                // cutHeight of that index.
                                mach.ID = Guid.NewGuid().ToString("N");
                                mach.Type = 3;
                                mach.IsClosed = 1;
                                mach.Depth = dicCutHeight[key];
                                mach.ToolOffset = "左";
                                mach.Pocket = 1;
                                // AddRange puts the same vertex objects into the pocket's own
                                // list. The pocket and dicPolyLine then share the vertices but not
                                // the list.
                                mach.Vertexes.AddRange(dicPolyLine[key]);
                                // Any cutPositionSide other than the exact text 正面, including an
                                // empty one, puts the pocket on face 6 with Z at the depth. 正面
                                // puts it on face 5 at thickness minus depth. For example, a
                                // thickness of 18 and a depth of 5 give Z = 13 on face 5 and Z = 5
                                // on face 6.
                                if (dicEndFace[key] != "正面")
                                {
                                    mach.Face = 6;
                                    mach.Z = mach.Depth;
                                    mach.EndZ = mach.Depth;
                                }
                                else
                                {
                                    mach.Face = 5;
                                    mach.Z = pnl.Thickness - mach.Depth;
                                    mach.EndZ = pnl.Thickness - mach.Depth;
                                }
                                // An index whose points added no vertex has an empty list, and
                                // this guard then leaves X, Y, EndX and EndY at their defaults.
                                // Otherwise the start and end come from the first and last
                                // vertices, which coincide for a closed outline.
                                if (dicPolyLine[key].Count > 0)
                                {
                                    LwPolylineVertex firstVertex = dicPolyLine[key][0];
                                    LwPolylineVertex lastVertex = dicPolyLine[key][dicPolyLine[key].Count - 1];
                                    mach.X = firstVertex.Position.X;
                                    mach.Y = firstVertex.Position.Y;
                                    mach.EndX = lastVertex.Position.X;
                                    mach.EndY = lastVertex.Position.Y;
                                }
                                // IsEnable is set only when some Point of this index carried
                                // isCuted. When it is set, a value of 0 means enabled.
                                if (dic_IsEnable.ContainsKey(key))
                                {
                                    mach.IsEnable = dic_IsEnable[key] == 0;
                                }
                                pnl.Machines.Add(mach);
                            }
                        }
                        break;
                    // Each YXJSlotting becomes a type 1001 machining. The drill direction decides
                    // which end supplies the shallow depth and from which end the reference
                    // coordinate is offset.
                    case "YXJSlottings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "YXJSlotting":
                                    XmlElement xeSlot = (XmlElement)chldNode;
                                    //YXJ的2种类型（1002为长跑，1001为横跑，在数据交换处进行处理）
                                    CMachining slot = new CMachining();
                                    slot.ID = Guid.NewGuid().ToString("N");
                                    slot.Type = 1001;
                                    // These six coordinates use double.Parse, so each one must be
                                    // present and numeric. The Y values go through
                                    // TransferYByPanelWidth before the comparisons below.
                                    double startX = double.Parse(xeSlot.GetAttribute("slottingStartX"));
                                    double startY = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingStartY")), pnl.Width);
                                    double startZ = double.Parse(xeSlot.GetAttribute("slottingStartZ"));
                                    double endX = double.Parse(xeSlot.GetAttribute("slottingEndX"));
                                    double endY = TransferYByPanelWidth(double.Parse(xeSlot.GetAttribute("slottingEndY")), pnl.Width);
                                    double endZ = double.Parse(xeSlot.GetAttribute("slottingEndZ"));
                                    string positionSide = xeSlot.GetAttribute("positionSide");
                                    // Z is set to 0 on the back or to the thickness on the front.
                                    // The parsed start and end Z serve only as candidates for the
                                    // shallow depth.
                                    if (positionSide == "0")
                                    {
                                        slot.Face = 6;
                                        slot.Z = 0;
                                    }
                                    else if (positionSide == "1")
                                    {
                                        slot.Face = 5;
                                        slot.Z = pnl.Thickness;
                                    }
                                    // aLength and bLength are optional. When they are absent,
                                    // NarrowLength and WideLength keep their CMachining defaults,
                                    // and NarrowLength is still used below to offset the reference
                                    // point. aWidth, bWidth and slottingDepth are required.
                                    if (xeSlot.HasAttribute("aLength"))
                                    {
                                        slot.NarrowLength = double.Parse(xeSlot.GetAttribute("aLength"));
                                    }
                                    if (xeSlot.HasAttribute("bLength"))
                                    {
                                        slot.WideLength = double.Parse(xeSlot.GetAttribute("bLength"));
                                    }
                                    slot.NarrowWidth = double.Parse(xeSlot.GetAttribute("aWidth"));
                                    slot.WideWidth = double.Parse(xeSlot.GetAttribute("bWidth"));
                                    // Both depths start as slottingDepth. A recognised direction
                                    // then replaces ShallowDepth with one end's Z, while DeepDepth
                                    // stays unchanged. A direction that matches no branch leaves
                                    // both depths equal and X and Y unset.
                                    slot.DeepDepth = double.Parse(xeSlot.GetAttribute("slottingDepth"));
                                    slot.ShallowDepth = double.Parse(xeSlot.GetAttribute("slottingDepth"));
                                    string drillDriection = xeSlot.GetAttribute("drillDirection");
                                    // For +Y, the end with the larger Y supplies the shallow
                                    // depth, and Y is that end moved back by NarrowLength. For
                                    // example, a start Y of 300, an end Y of 200 and an aLength of
                                    // 30 give ShallowDepth = start Z and Y = 270. X is always
                                    // startX. LockDirection stores the name of the enum member as
                                    // text.
                                    if (drillDriection == "(0,1,0)")
                                    {
                                        slot.LockDirection = LockDirection.右.ToString();
                                        if (startY > endY)
                                        {
                                            slot.ShallowDepth = startZ;
                                            slot.Y = startY - slot.NarrowLength;
                                        }
                                        else
                                        {
                                            slot.ShallowDepth = endZ;
                                            slot.Y = endY - slot.NarrowLength;
                                        }
                                        slot.X = startX;
                                    }
                                    else if (drillDriection == "(0,-1,0)")
                                    {
                                        // For -Y, the end with the smaller Y supplies the shallow
                                        // depth, and Y moves forward from it by NarrowLength. For
                                        // example, a start Y of 300, an end Y of 200 and an
                                        // aLength of 30 give ShallowDepth = end Z and Y = 230.
                                        slot.LockDirection = LockDirection.左.ToString();
                                        if (startY > endY)
                                        {
                                            slot.ShallowDepth = endZ;
                                            slot.Y = endY + slot.NarrowLength;
                                        }
                                        else
                                        {
                                            slot.ShallowDepth = startZ;
                                            slot.Y = startY + slot.NarrowLength;
                                        }
                                        slot.X = startX;
                                    }
                                    else if (drillDriection == "(1,0,0)")
                                    {
                                        slot.LockDirection = LockDirection.下.ToString();
                                        // For (1,0,0), the end with the larger X gives the
                                        // shallow depth, and X is moved from that end by
                                        // NarrowLength.
                                        if (startX > endX)
                                        {
                                            slot.ShallowDepth = startZ;
                                            // For example, a start X of 400, an end X of 50 and an
                                            // aLength of 30 give ShallowDepth = start Z and X =
                                            // 370, with Y taken from startY.
                                            slot.X = startX - slot.NarrowLength;
                                        }
                                        else
                                        {
                                            slot.ShallowDepth = endZ;
                                            slot.X = endX - slot.NarrowLength;
                                        }
                                        slot.Y = startY;
                                    }
                                    else if (drillDriection == "(-1,0,0)")
                                    {
                                        // For -X, the end with the smaller X supplies the shallow
                                        // depth, and X moves forward from it by NarrowLength. For
                                        // example, a start X of 50, an end X of 400 and an aLength
                                        // of 30 give ShallowDepth = start Z and X = 80.
                                        slot.LockDirection = LockDirection.上.ToString();
                                        if (startX > endX)
                                        {
                                            slot.ShallowDepth = endZ;
                                            slot.X = endX + slot.NarrowLength;
                                        }
                                        else
                                        {
                                            slot.ShallowDepth = startZ;
                                            slot.X = startX + slot.NarrowLength;
                                        }
                                        slot.Y = startY;
                                    }
                                    if (xeSlot.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeSlot.GetAttribute("isCuted"), out tempValue);
                                        slot.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(slot);
                                    break;
                            }
                        }
                        break;
                    // Each Slotting under LMN_Slottings becomes one type 1002 machining placed at
                    // the midpoint of its start and end. All numbers use TryParse, so missing
                    // values become 0. However, point, start and end must still split into three
                    // comma-separated parts, or the indexing throws.
                    case "LMN_Slottings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Slotting":
                                    //L型跑头及孔下刀
                                    XmlElement xeSlot = (XmlElement)chldNode;
                                    string positionSide = xeSlot.GetAttribute("positionSide");
                                    double slottingLength;
                                    double.TryParse(xeSlot.GetAttribute("slottingLength"), out slottingLength);
                                    double slottingDepth;
                                    double.TryParse(xeSlot.GetAttribute("slottingDepth"), out slottingDepth);
                                    double slottingWidth;
                                    double.TryParse(xeSlot.GetAttribute("slottingWidth"), out slottingWidth);
                                    string[] pt = xeSlot.GetAttribute("point").Trim('(').Trim(')').Split(',');
                                    double ptX;
                                    double.TryParse(pt[0], out ptX);
                                    double ptY;
                                    double.TryParse(pt[1], out ptY);
                                    ptY = TransferYByPanelWidth(ptY, pnl.Width);
                                    double ptZ;
                                    double.TryParse(pt[2], out ptZ);
                                    Vector3 point = new Vector3(ptX, ptY, ptZ);
                                    string[] start = xeSlot.GetAttribute("start").Trim('(').Trim(')').Split(',');
                                    double startX;
                                    double.TryParse(start[0], out startX);
                                    double startY;
                                    double.TryParse(start[1], out startY);
                                    startY = TransferYByPanelWidth(startY, pnl.Width);
                                    double startZ;
                                    double.TryParse(start[2], out startZ);
                                    Vector3 startPoint = new Vector3(startX, startY, startZ);
                                    string[] end = xeSlot.GetAttribute("end").Trim('(').Trim(')').Split(',');
                                    double endX;
                                    double.TryParse(end[0], out endX);
                                    double endY;
                                    double.TryParse(end[1], out endY);
                                    endY = TransferYByPanelWidth(endY, pnl.Width);
                                    double endZ;
                                    double.TryParse(end[2], out endZ);
                                    Vector3 endPoint = new Vector3(endX, endY, endZ);
                                    //计算中心点
                                    Vector3 centerPoint = Vector3.MidPoint(startPoint, endPoint);
                                    double patchLength;
                                    double.TryParse(xeSlot.GetAttribute("slottingOffset"), out patchLength);
                                    // Only an offset direction of exactly (0,1,0) gives Direction
                                    // 0. Any other text, including a missing attribute, gives 1.
                                    // The offset length is kept as the jumping distance.
                                    string offsetDirection = xeSlot.GetAttribute("slottingOffsetDirection");
                                    //孔下刀方向（左右前后）
                                    int direction = 1;
                                    if (offsetDirection == "(0,1,0)")
                                    {
                                        direction = 0;
                                    }
                                    string drillDriection = xeSlot.GetAttribute("drillDirection");
                                    // shapeFace starts at 5. An unknown or missing drillDirection,
                                    // or a vertical direction with a positionSide other than 0 or
                                    // 1, therefore leaves the machining on face 5 at the midpoint
                                    // Z.
                                    ushort shapeFace = 5;
                                    switch (drillDriection)
                                    {
                                        case "(1,0,0)":
                                            shapeFace = 4;
                                            break;
                                        case "(-1,0,0)":
                                            shapeFace = 3;
                                            break;
                                        case "(0,-1,0)":
                                            shapeFace = 2;
                                            break;
                                        case "(0,1,0)":
                                            shapeFace = 1;
                                            break;
                                        // Both vertical vectors are handled alike. The face comes
                                        // from positionSide alone, and Z is placed on that
                                        // surface.
                                        case "(0,0,1)":
                                        case "(0,0,-1)":
                                            if (positionSide == "0")
                                            {
                                                shapeFace = 6;
                                                centerPoint.Z = 0;
                                            }
                                            else if (positionSide == "1")
                                            {
                                                shapeFace = 5;
                                                centerPoint.Z = pnl.Thickness;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    // The attribute is read under the exact name
                                    // inclinedDriection. Its four side vectors map to faces in the
                                    // same way as drillDirection, and anything else leaves
                                    // obliqueFace at 0.
                                    string inclinedDriection = xeSlot.GetAttribute("inclinedDriection");
                                    ushort obliqueFace = 0;
                                    switch (inclinedDriection)
                                    {
                                        case "(1,0,0)":
                                            obliqueFace = 4;
                                            break;
                                        case "(-1,0,0)":
                                            obliqueFace = 3;
                                            break;
                                        case "(0,-1,0)":
                                            obliqueFace = 2;
                                            break;
                                        case "(0,1,0)":
                                            obliqueFace = 1;
                                            break;
                                        default:
                                            break;
                                    }
                                    // For side faces 1 to 4, Z comes from the depth in point and
                                    // is mirrored unless the side is 0. For example, a ptZ of 6 on
                                    // a panel 18 thick gives 6 on side 0 and 12 otherwise; here,
                                    // any positionSide other than 0 counts as the front.
                                    if (shapeFace < 5)
                                    {
                                        centerPoint.Z = positionSide == "0" ? ptZ : pnl.Thickness - ptZ;
                                    }
                                    // The 45-degree angle is applied only when an inclination face
                                    // was found.
                                    double angle = 45;
                                    // Length, Width and Depth come straight from the slotting
                                    // attributes, and each is 0 when its attribute is absent.
                                    CMachining mach = new CMachining { Type = 1002, Face = shapeFace, Direction = direction, X = centerPoint.X, Y = centerPoint.Y, Z = centerPoint.Z, Depth = slottingDepth, Length = slottingLength, Width = slottingWidth };
                                    if (obliqueFace > 0)     //孔下刀2，为横向孔下刀
                                    {
                                        mach.ObliqueAngle = angle;
                                        // With an inclination, the main Face becomes that side
                                        // face and ObliqueFace records the surface, 6 or 5
                                        // depending on positionSide. Slots whose ObliqueFace is
                                        // above 4 are the ones the closing pass looks for.
                                        mach.Face = obliqueFace;
                                        mach.ObliqueFace = 6;
                                        if (positionSide == "1")
                                        {
                                            mach.ObliqueFace = 5;
                                        }
                                    }
                                    //跳刀距离
                                    mach.JumpingDistance = patchLength;
                                    if (xeSlot.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeSlot.GetAttribute("isCuted"), out tempValue);
                                        mach.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(mach);
                                    break;
                            }
                        }
                        break;
                    // LZQ_Slottings are read like Slottings, with face and height taken from
                    // positionSide. The difference is that every number goes through TryParse, so
                    // missing or bad values become 0 instead of throwing.
                    case "LZQ_Slottings":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Slotting":
                                    CMachining slottingLine = new CMachining();
                                    slottingLine.ID = Guid.NewGuid().ToString("N");
                                    XmlElement xeSlot = (XmlElement)chldNode;
                                    slottingLine.Type = 4;
                                    string positionSide = xeSlot.GetAttribute("positionSide");
                                    if (positionSide == "0")
                                    {
                                        slottingLine.Face = 6;
                                        slottingLine.Z = 0;
                                        slottingLine.EndZ = slottingLine.Z;
                                    }
                                    else if (positionSide == "1")
                                    {
                                        slottingLine.Face = 5;
                                        slottingLine.Z = pnl.Thickness;
                                        slottingLine.EndZ = slottingLine.Z;
                                    }
                                    double slottingStartX;
                                    double.TryParse(xeSlot.GetAttribute("slottingStartX"), out slottingStartX);
                                    double slottingStartY;
                                    double.TryParse(xeSlot.GetAttribute("slottingStartY"), out slottingStartY);
                                    slottingStartY = TransferYByPanelWidth(slottingStartY, pnl.Width);
                                    double slottingStartZ;
                                    double.TryParse(xeSlot.GetAttribute("slottingStartZ"), out slottingStartZ);
                                    double slottingEndX;
                                    double.TryParse(xeSlot.GetAttribute("slottingEndX"), out slottingEndX);
                                    double slottingEndY;
                                    double.TryParse(xeSlot.GetAttribute("slottingEndY"), out slottingEndY);
                                    slottingEndY = TransferYByPanelWidth(slottingEndY, pnl.Width);
                                    double slottingEndZ;
                                    double.TryParse(xeSlot.GetAttribute("slottingEndZ"), out slottingEndZ);
                                    double slottingDepth;
                                    double.TryParse(xeSlot.GetAttribute("slottingDepth"), out slottingDepth);
                                    double slottingWidth;
                                    double.TryParse(xeSlot.GetAttribute("slottingWidth"), out slottingWidth);
                                    slottingLine.X = slottingStartX;
                                    slottingLine.Y = slottingStartY;
                                    slottingLine.EndX = slottingEndX;
                                    slottingLine.EndY = slottingEndY;
                                    slottingLine.Depth = slottingDepth;
                                    slottingLine.Width = slottingWidth;
                                    if (xeSlot.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xeSlot.GetAttribute("isCuted"), out tempValue);
                                        slottingLine.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(slottingLine);
                                    break;
                            }
                        }
                        break;
                    // All Point children of one HandlePoints element form a single polyline and
                    // produce one pocket. Depth and face text are overwritten by each Point, so
                    // the last Point decides them for the whole pocket. The cut flag changes only
                    // when a Point carries isCuted.
                    case "HandlePoints":
                        double tDepth = 0;
                        string tFace = "";
                        int cutted = 0;
                        List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "Point":
                                    XmlElement xePoint = (XmlElement)chldNode;
                                    if (xePoint.HasAttribute("isCuted"))
                                    {
                                        int.TryParse(xePoint.GetAttribute("isCuted"), out cutted);
                                    }
                                    double radius;
                                    double.TryParse(xePoint.GetAttribute("radius"), out radius);
                                    int arcDirection;
                                    int.TryParse(xePoint.GetAttribute("arcDirection"), out arcDirection);
                                    double.TryParse(xePoint.GetAttribute("cutHeight"), out tDepth);
                                    tFace = xePoint.GetAttribute("cutPositionSide");
                                    //矩形孔槽
                                    string[] pt1 = xePoint.GetAttribute("startPoint").Trim('(').Trim(')').Split(',');
                                    double pointX, pointY, pointZ;
                                    double.TryParse(pt1[0], out pointX);
                                    double.TryParse(pt1[1], out pointY);
                                    pointY = TransferYByPanelWidth(pointY, pnl.Width);
                                    double.TryParse(pt1[2], out pointZ);

                                    pt1 = xePoint.GetAttribute("endPoint").Trim('(').Trim(')').Split(',');
                                    double pointX2, pointY2, pointZ2;
                                    double.TryParse(pt1[0], out pointX2);
                                    double.TryParse(pt1[1], out pointY2);
                                    pointY2 = TransferYByPanelWidth(pointY2, pnl.Width);
                                    double.TryParse(pt1[2], out pointZ2);

                                    // Points are chained the same way as milled outlines: a start
                                    // within 0.1 of the last vertex is dropped, and the end point
                                    // is always added. A closed rectangle of four lines therefore
                                    // gives five vertices, with the last equal to the first.
                                    if (arcDirection == 0)//直线
                                    {
                                        //同个多段线，端点相同则不加入
                                        LwPolylineVertex point1 = new LwPolylineVertex(pointX, pointY, 0);
                                        if (vertexes.Count > 0)
                                        {
                                            if (Vector2.Distance(point1.Position, vertexes[vertexes.Count - 1].Position) > 0.1)
                                            {
                                                vertexes.Add(point1);
                                            }
                                        }
                                        else
                                        {
                                            vertexes.Add(point1);
                                        }
                                        vertexes.Add(new LwPolylineVertex(pointX2, pointY2, 0));
                                    }
                                    else if (arcDirection == 1 || arcDirection == 2)
                                    {
                                        //根据两点及半径计算小的扇形角度
                                        double sweepAngle = Math.Tan(CMathHelper.GetArcSmallSweepAngle(new Vector2(pointX, pointY), new Vector2(pointX2, pointY2), radius) / 4);
                                        if (arcDirection == 1)//逆时针
                                        {
                                            sweepAngle *= -1;
                                        }
                                        LwPolylineVertex point1 = new LwPolylineVertex(pointX, pointY, sweepAngle);
                                        if (vertexes.Count > 0)
                                        {
                                            if (Vector2.Distance(point1.Position, vertexes[vertexes.Count - 1].Position) > 0.1)
                                            {
                                                vertexes.Add(point1);
                                            }
                                            else
                                            {
                                                // An arc that starts on the previous end writes its
                                                // bulge onto that end vertex instead of adding a
                                                // duplicate vertex.
                                                vertexes[vertexes.Count - 1].Bulge = sweepAngle;
                                            }
                                        }
                                        else
                                        {
                                            vertexes.Add(point1);
                                        }
                                        vertexes.Add(new LwPolylineVertex(pointX2, pointY2, 0));
                                    }
                                    break;
                            }
                        }
                        // A pocket needs at least two vertices. If the first and last are within
                        // 0.1, the outline counts as closed, and then at least three vertices are
                        // required. A segment that returns to its own start, giving two equal
                        // vertices, is therefore dropped, while an open path of two vertices is
                        // kept.
                        if (vertexes.Count >= 2)
                        {
                            bool isClosedPocket = Vector2.Distance(vertexes[0].Position, vertexes[vertexes.Count - 1].Position) < 0.1;
                            if (!isClosedPocket || vertexes.Count >= 3)
                            {
                                // The pocket takes the vertex list object itself, not a copy. The
                                // list is created anew for each HandlePoints element, so pockets
                                // do not share it.
                                CMachining pocket = new CMachining();
                                pocket.Vertexes = vertexes;
                                pocket.Type = 3;
                                // The face and Z follow the same rule as milled pockets: only the
                                // exact text 正面 gives face 5 at thickness minus depth. For
                                // example, a thickness of 18 and a depth of 3 give Z = 15; any
                                // other text gives face 6 at Z = 3.
                                if (tFace != "正面")
                                {
                                    pocket.Face = 6;
                                    pocket.Z = tDepth;
                                    pocket.EndZ = tDepth;
                                }
                                else
                                {
                                    pocket.Face = 5;
                                    pocket.Z = pnl.Thickness - tDepth;
                                    pocket.EndZ = pnl.Thickness - tDepth;
                                }
                                pocket.Depth = tDepth;
                                // Only closed outlines are marked as pocket, closed, and using
                                // closed-pocket NC mode 1. Open outlines keep the defaults for
                                // these settings.
                                if (isClosedPocket)
                                {
                                    pocket.Pocket = 1;
                                    pocket.ClosedPocketNCMode = 1;
                                    pocket.IsClosed = 1;
                                }
                                // ToolNo is read from the HandlePoints element itself, not from
                                // its Points. ProcessToolNo then receives the parameter object
                                // passed into this method, which this method uses only here.
                                XmlElement xeHandle = (XmlElement)xBase;
                                if (xeHandle.HasAttribute("ToolNo"))
                                {
                                    string toolNo = xeHandle.GetAttribute("ToolNo");
                                    ProcessToolNo(sixSideDrillParamUtil, pocket, toolNo, pnl);
                                }
                                // Unlike the other branches, IsEnable is always set here. cutted
                                // starts at 0, so a pocket with no isCuted attribute is enabled.
                                pocket.IsEnable = cutted == 0;
                                pnl.Machines.Add(pocket);
                            }
                        }
                        break;
                    // Each inclinedInfo becomes a type 1006 machining between a start point and an
                    // end point on the front or back surface. Missing numbers read as 0, and this
                    // type is what the closing pass matches against type 1002 slots.
                    case "inclinedSide":
                        foreach (XmlNode chldNode in xBase.ChildNodes)
                        {
                            nodeName = chldNode.Name;
                            switch (nodeName)
                            {
                                case "inclinedInfo":
                                    double sx, sy, sz, ex, ey, eAngle;
                                    XmlElement xePoint = (XmlElement)chldNode;
                                    CMachining obliqueSlot = new CMachining();
                                    string positionSide = xePoint.GetAttribute("positionSide");
                                    double.TryParse(xePoint.GetAttribute("startX"), out sx);
                                    double.TryParse(xePoint.GetAttribute("startY"), out sy);
                                    sy = TransferYByPanelWidth(sy, pnl.Width);
                                    double.TryParse(xePoint.GetAttribute("endX"), out ex);
                                    double.TryParse(xePoint.GetAttribute("endY"), out ey);
                                    ey = TransferYByPanelWidth(ey, pnl.Width);
                                    // The element's angle is stored in ObliqueAngle, while the
                                    // CObliqueSlotParam built below always uses 45.
                                    double.TryParse(xePoint.GetAttribute("angle"), out eAngle);
                                    double cutDepth;
                                    double.TryParse(xePoint.GetAttribute("cutDepth"), out cutDepth);
                                    obliqueSlot.Type = 1006;
                                    obliqueSlot.X = sx;
                                    obliqueSlot.Y = sy;
                                    if (positionSide == "0")
                                    {
                                        obliqueSlot.Face = 6;
                                        obliqueSlot.Z = 0;
                                        obliqueSlot.EndZ = obliqueSlot.Z;
                                    }
                                    else if (positionSide == "1")
                                    {
                                        obliqueSlot.Face = 5;
                                        obliqueSlot.Z = pnl.Thickness;
                                        obliqueSlot.EndZ = obliqueSlot.Z;
                                    }
                                    obliqueSlot.EndX = ex;
                                    obliqueSlot.EndY = ey;
                                    obliqueSlot.ObliqueAngle = eAngle;
                                    //横孔
                                    if (Math.Abs(obliqueSlot.EndX - obliqueSlot.X) < 0.1)
                                    {
                                        // A line with constant X, within 0.1, gets ObliqueFace 4
                                        // if it lies near X = 0 and 3 if it lies near X = Length.
                                        // The margin is half the cut depth plus 0.1. For example,
                                        // a length of 800 and a cutDepth of 10 need X below 5.1
                                        // for face 4 or above 794.9 for face 3. A line anywhere
                                        // else keeps the default ObliqueFace.
                                        if (obliqueSlot.X < 0.1 + cutDepth / 2)
                                        {
                                            obliqueSlot.ObliqueFace = 4;
                                        }
                                        else if (obliqueSlot.X > pnl.Length - cutDepth / 2 - 0.1)
                                        {
                                            obliqueSlot.ObliqueFace = 3;
                                        }
                                    }
                                    else if (Math.Abs(obliqueSlot.EndY - obliqueSlot.Y) < 0.1)
                                    {
                                        // The same test is applied on Y. For example, a width of
                                        // 600 and a cutDepth of 10 give face 1 above Y 594.9 and
                                        // face 2 below Y 5.1.
                                        if (obliqueSlot.Y > pnl.Width - cutDepth / 2 - 0.1)
                                        {
                                            obliqueSlot.ObliqueFace = 1;
                                        }
                                        else if (obliqueSlot.Y < cutDepth / 2 + 0.1)
                                        {
                                            obliqueSlot.ObliqueFace = 2;
                                        }
                                    }

                                    // CurFace is FACE0 only for face 5. Face 6, and the case where
                                    // positionSide is neither 0 nor 1, give FACE1. DepthLeave is
                                    // what remains under the cut: a thickness of 18 and a cutDepth
                                    // of 10 leave 8.
                                    CObliqueSlotParam param = new CObliqueSlotParam();
                                    param.CurFace = obliqueSlot.Face == 5 ? netToolLib.OperatePlaneFlags.FACE0 : netToolLib.OperatePlaneFlags.FACE1;
                                    param.Angle = 45;
                                    param.DepthLeave = pnl.Thickness - cutDepth;
                                    obliqueSlot.ParamObj = param;
                                    if (xePoint.HasAttribute("isCuted"))
                                    {
                                        int tempValue;
                                        int.TryParse(xePoint.GetAttribute("isCuted"), out tempValue);
                                        obliqueSlot.IsEnable = tempValue == 0;
                                    }
                                    pnl.Machines.Add(obliqueSlot);
                                    break;
                            }
                        }
                        break;
                }
            }
            #region  ------ 指定转化 ------ 

            // This pass runs after every group has been read, so a type 1006 element may appear
            // before or after the type 1002 slot it pairs with. Slots from the LMN branch carry
            // ObliqueFace 5 or 6 only when an inclination was given.
            List<CMachining> obliqueSlotList = pnl.Machines.Where(m => m.Type == 1002 && m.ObliqueFace > 0x04).ToList();
            List<CMachining> handlerSlotList = pnl.Machines.Where(m => m.Type == 1006).ToList();

            foreach (CMachining slot in obliqueSlotList)
            {
                // A slot pairs with the first inclined side whose edge face equals the slot's side
                // face. If several inclined sides share that edge, the one earliest in
                // pnl.Machines is used.
                CMachining oBlique = handlerSlotList.FirstOrDefault(o => o.ObliqueFace == slot.Face);
                if (oBlique != null)
                {
                    // If the slot's surface differs from the inclined side's surface, the slot
                    // takes that surface and its Z is mirrored: a Z of 6 on a panel 18 thick
                    // becomes 12. When the surfaces already match, nothing changes.
                    if (slot.ObliqueFace != oBlique.Face)
                    {
                        slot.ObliqueFace = oBlique.Face;
                        slot.Z = pnl.Thickness - slot.Z;
                    }
                }
            }

            #endregion
            // Machines follow the order in which the groups appear in the XML. Within a Points
            // group, the pockets are added only after all of that group's points have been read.
            return pnl;
        }
        #endregion
    }
}
