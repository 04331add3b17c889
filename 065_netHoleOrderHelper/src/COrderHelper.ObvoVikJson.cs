/*
 * Converts the parsed JSON panel records of a response into Plank objects that carry an outline,
 * edge banding and machining data. For each record it copies the identity text fields and reads
 * the finished and cutting sizes. It builds the outline from the finished profile, else the
 * cutting profile, else a plain rectangle, and derives one edge per outline segment with its
 * thickness taken from the edgeBanding list. The outline is then oriented and processed together
 * with those edges, and an offset is taken from it. That same offset is added to every inner
 * pocket, hole and groove position, and holes and grooves are shifted from centre-based
 * coordinates to a corner origin with their source face ids mapped to faces 1 to 6. Panels are
 * built one at a time in input order, and the count of finished panels feeds the fallback PID.
 */
using netCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using netModel.netBmp;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Reads the list at responseResults["d"]["result"] and returns one Plank per entry in the
        /// same order. Access is dynamic, so a missing "d" or "result" key, a missing required
        /// numeric field, or a value that cannot be cast to double fails at run time, and the
        /// exception leaves the method without returning a list.
        /// </summary>
        public static List<netHole.ObvoVik.Plank> GetPanelsFromObvoVikJson(Dictionary<string, dynamic> responseResults)
        {
            var result = responseResults["d"]["result"];

            // The running count of this list doubles as the index used in the fallback PID, so a
            // panel is appended only once its conversion has fully succeeded.
            var panels = new List<netHole.ObvoVik.Plank>();
            foreach (var plank in result)
            {
                var panel = new netHole.ObvoVik.Plank();
                try
                {
                    // Optional text fields go through IsHasItem and fall back to an empty string,
                    // so absent keys give "" rather than an exception.
                    panel.plankId = IsHasItem(plank, "plankId") ? plank["plankId"] : string.Empty;
                    panel.modelId = IsHasItem(plank, "modelId") ? plank["modelId"] : string.Empty;
                    panel.orderId = IsHasItem(plank, "orderId") ? plank["orderId"] : string.Empty;
                    panel.mergeId = IsHasItem(plank, "mergeId") ? plank["mergeId"] : string.Empty;
                    panel.orderName = IsHasItem(plank, "orderName") ? plank["orderName"] : string.Empty;
                    panel.mergeName = IsHasItem(plank, "mergeName") ? plank["mergeName"] : string.Empty;
                    panel.roomId = IsHasItem(plank, "roomId") ? plank["roomId"] : string.Empty;
                    panel.roomName = IsHasItem(plank, "roomName") ? plank["roomName"] : string.Empty;
                    panel.productId = IsHasItem(plank, "productId") ? plank["productId"] : string.Empty;
                    panel.productName = IsHasItem(plank, "productName") ? plank["productName"] : string.Empty;
                    panel.PID = IsHasItem(plank, "code") ? plank["code"] : string.Empty;
                    if (string.IsNullOrEmpty(panel.PID))
                    {
                        // When no code is given, PID is the current time to the millisecond plus
                        // the number of panels already converted. Two code-less panels made in the
                        // same millisecond therefore still differ; the third panel in the list,
                        // for example, gets the suffix "-2".
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + panels.Count;
                    }
                    panel.Name = IsHasItem(plank, "name") ? plank["name"] : string.Empty;
                    panel.plankType = IsHasItem(plank, "plankType") ? plank["plankType"] : string.Empty;
                    panel.Material = IsHasItem(plank, "material") ? plank["material"] : string.Empty;
                    panel.baseMaterial = IsHasItem(plank, "baseMaterial") ? plank["baseMaterial"] : string.Empty;
                    string _texture = IsHasItem(plank, "texture") ? plank["texture"] : string.Empty;
                    // Only the two exact texture labels set a grain direction, the first giving X
                    // and the second Y; an absent or any other texture gives N.
                    switch (_texture)
                    {
                        case "横纹":
                            panel.Grain = netHoleModel.GrainTypeFlags.X;
                            break;
                        case "竖纹":
                            panel.Grain = netHoleModel.GrainTypeFlags.Y;
                            break;
                        default:
                            panel.Grain = netHoleModel.GrainTypeFlags.N;
                            break;
                    }
                    panel.comment = IsHasItem(plank, "comment") ? plank["comment"] : string.Empty;
                    // Width comes from finishedHeight and Length from finishedWidth, and the
                    // cutting sizes cross the same way. These keys have no IsHasItem guard, so
                    // each must be present and castable to double.
                    panel.Width = (double)plank["finishedHeight"];
                    panel.Length = (double)plank["finishedWidth"];
                    panel.Thickness = (double)plank["thickness"];

                    //outline
                    panel.Vertexes.Clear();
                    panel.CutLength = (double)plank["cuttingWidth"];
                    panel.CutWidth = (double)plank["cuttingHeight"];
                    panel.CutVertexes.Clear();

                    //vertexes
                    var _finishedProfile = IsHasItem(plank, "finishedProfile") ? plank["finishedProfile"] : null;
                    // The outline is tried in three steps: the finished profile, then the cutting
                    // profile, then a plain rectangle. A later step runs only when the earlier
                    // ones produced no vertices, and every step uses the finished Length and Width
                    // with a zero offset.
                    panel.Vertexes.AddRange(
                        KjlProfileOrPathToVertexes(
                            _finishedProfile,
                            panel.Length, panel.Width,
                            netDxf.Vector2.Zero));
                    if (panel.Vertexes.Count < 1)
                    {
                        //没有异型数据，弥补一下平板数据
                        var _cuttingProfile = IsHasItem(plank, "cuttingProfile") ? plank["cuttingProfile"] : null;
                        panel.Vertexes =
                            KjlProfileOrPathToVertexes(
                                _cuttingProfile,
                                panel.Length, panel.Width,
                                netDxf.Vector2.Zero);
                        // The fallback rectangle runs (0,0), (L,0), (L,W), (0,W) and back to
                        // (0,0). For Length 600 and Width 400 this gives five vertices and so four
                        // edges below.
                        if (panel.Vertexes.Count < 1)
                        {
                            //默认为实际开料尺寸
                            panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(0, 0));
                            panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(panel.Length, 0));
                            panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(panel.Length, panel.Width));
                            panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(0, panel.Width));
                            panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(0, 0));
                        }
                    }

                    //edges
                    ArrayList edgeBands = IsHasItem(plank, "edgeBanding") ? plank["edgeBanding"] : new ArrayList();
                    // A missing key gives an empty list, so every edge thickness is 0 and EdgeFBLR
                    // becomes "0,0,0,0". A key present with a null value instead gets four sides
                    // of thickness 1.
                    if (edgeBands == null)
                    {
                        edgeBands = new ArrayList() { 1, 1, 1, 1 };//默认只有四周侧边
                    }
                    // One edge is made per consecutive vertex pair, so a closed outline of n
                    // vertices whose last repeats the first yields n-1 edges. Each edge copies
                    // both endpoints with their bulges and keeps its segment index, and all edges
                    // come from the outline as it stands before the orientation and processing
                    // calls below.
                    for (int index = 0; index < panel.Vertexes.Count - 1; index++)
                    {
                        CEdge edge = new CEdge();
                        edge.StartPoint.Position = panel.Vertexes[index].Position;
                        edge.StartPoint.Bulge = panel.Vertexes[index].Bulge;
                        edge.EndPoint.Position = panel.Vertexes[index + 1].Position;
                        edge.EndPoint.Bulge = panel.Vertexes[index + 1].Bulge;
                        edge.Index = index;
                        // Segments beyond the banding list reuse the thickness of the previous
                        // edge. For example, with {1,1,1,1} and six segments, edges 4 and 5 take
                        // edge 3's thickness; with an empty list the first edge takes 0.
                        edge.Thickness = edgeBands.Count - 1 < index ? (panel.Edges.Count > 0 ? panel.Edges[panel.Edges.Count - 1].Thickness : 0) : double.Parse(edgeBands[index].ToString());
                        panel.Edges.Add(edge);
                    }
                    // Orientation is set first, and the outline is then replaced by the result of
                    // processing it with the edge list, which happens only when vertices exist.
                    // The offset returned next is added to every inner, hole and groove position
                    // below, so those positions share the outline's frame.
                    SetVertexesCounterClockwise(panel.Vertexes);
                    if (panel.Vertexes.Count > 0)
                    {
                        panel.Vertexes = ProcessPanelOutlineAndMilling(panel.Vertexes, panel.Edges, panel.Length, panel.Width);
                    }
                    var _offset = UpdateToFirstQuadrantByOutline(panel.Vertexes);

                    //inners
                    ArrayList _inners = IsHasItem(plank, "inners") ? plank["inners"] : new ArrayList();

                    if (_inners != null)
                    {
                        foreach (var _inner in _inners)
                        {
                            // Each inner contour becomes a closed pocket on face 5 cut through the
                            // full panel thickness. Its start and end are the first and last
                            // converted vertex, and the outline offset is passed into the
                            // conversion.
                            CMachining pocketMachine = new CMachining();
                            pocketMachine.Depth = panel.Thickness;
                            pocketMachine.Face = 5;
                            pocketMachine.Vertexes.AddRange(KjlProfileOrPathToVertexes(_inner, panel.Length, panel.Width, _offset));
                            pocketMachine.X = pocketMachine.Vertexes[0].Position.X;
                            pocketMachine.Y = pocketMachine.Vertexes[0].Position.Y;
                            pocketMachine.EndX = pocketMachine.Vertexes[pocketMachine.Vertexes.Count - 1].Position.X;
                            pocketMachine.EndY = pocketMachine.Vertexes[pocketMachine.Vertexes.Count - 1].Position.Y;
                            pocketMachine.Type = 3;
                            pocketMachine.IsClosed = 1;
                            pocketMachine.Pocket = 1;
                            panel.Machines.Add(pocketMachine);
                        }
                    }

                    //FBLR
                    string edgeF, edgeB, edgeL, edgeR;
                    edgeF =
                    edgeB =
                    edgeL =
                    edgeR = "0";
                    // The banding list is read in the order left, front, right, back, but EdgeFBLR
                    // is written front, back, left, right; for {1,2,3,4} the result is "2,4,1,3".
                    // A list with fewer than four entries leaves all four sides "0".
                    if (edgeBands.Count > 3)
                    {
                        edgeL = edgeBands[0].ToString();
                        edgeF = edgeBands[1].ToString();
                        edgeR = edgeBands[2].ToString();
                        edgeB = edgeBands[3].ToString();
                    }

                    panel.EdgeFBLR = $@"{edgeF},{edgeB},{edgeL},{edgeR}";

                    //holes
                    ArrayList _holes = IsHasItem(plank, "holes") ? plank["holes"] : new ArrayList();

                    // Each hole needs depth, diameter, plankFaceId and a start point. A face id
                    // outside 0 to 5 leaves Face at its default value.
                    foreach (dynamic _hole in _holes)
                    {
                        CMachining hole = new CMachining();
                        hole.Depth = (double)_hole["depth"];
                        hole.Diameter = (double)_hole["diameter"];
                        string _plankFaceId = _hole["plankFaceId"];
                        //{ 0: "芯板Z向上打孔", 5: "芯板Z向下打孔", 4: "Y+向开槽", 2: "X-向打孔", 3: "Y-向打孔", 1: "X+向打孔" }   faceId: {1 前X+， 2 后X-， 3 左Y-， 4 右Y+， 5 上Z+， 6 下Z-}
                        switch (_plankFaceId)
                        {
                            case "0":
                                hole.Face = 5;
                                break;
                            case "5":
                                hole.Face = 6;
                                break;
                            case "4":
                                hole.Face = 1;
                                break;
                            case "2":
                                hole.Face = 2;
                                break;
                            case "3":
                                hole.Face = 3;
                                break;
                            case "1":
                                hole.Face = 4;
                                break;
                            default:
                                break;
                        }
                        // Top and bottom faces give Type 2 and side faces give Type 1.
                        hole.Type = (ushort)((hole.Face == 5 || hole.Face == 6) ? 2 : 1);//上下面打孔


                        // Source positions are measured from the panel centre. Adding half the
                        // size moves the origin to the corner. For example, with Length 600, x =
                        // -300 becomes 0 and x = 0 becomes 300. As for grooves, the quadrant shift is added.
                        hole.X = (double)_hole["start"]["x"] + panel.Length / 2 + _offset.X;
                        hole.Y = (double)_hole["start"]["y"] + panel.Width / 2 + _offset.Y;
                        // Z is shifted by half the thickness, so with thickness 18 a source z of
                        // -9 becomes 0 and a z of 9 becomes 18.
                        hole.Z = (double)_hole["start"]["z"] + panel.Thickness / 2;
                        panel.Machines.Add(hole);
                    }

                    //grooves
                    ArrayList _grooves = IsHasItem(plank, "grooves") ? plank["grooves"] : new ArrayList();

                    foreach (dynamic _groove in _grooves)
                    {
                        CMachining groove = new CMachining();
                        groove.Depth = (double)_groove["depth"];
                        // Width is optional and defaults to 0, which also gives a ROUND_CORNER
                        // rectangle zero height unless a width is supplied.
                        groove.Width = IsHasItem(_groove, "width") ? (double)_groove["width"] : 0;
                        string _plankFaceId = _groove["plankFaceId"];
                        //{ 0: "芯板Z向上打孔", 5: "芯板Z向下打孔", 4: "Y+向开槽", 2: "X-向打孔", 3: "Y-向打孔", 1: "X+向打孔" }   faceId: {1 前X+， 2 后X-， 3 左Y-， 4 右Y+， 5 上Z+， 6 下Z-}
                        switch (_plankFaceId)
                        {
                            case "0":
                                groove.Face = 5;
                                break;
                            case "5":
                                groove.Face = 6;
                                break;
                            case "4":
                                groove.Face = 1;
                                break;
                            case "2":
                                groove.Face = 2;
                                break;
                            case "3":
                                groove.Face = 3;
                                break;
                            case "1":
                                groove.Face = 4;
                                break;
                            default:
                                break;
                        }
                        {
                            // Start and end are converted the same way as hole positions. Both are
                            // read for every geometry type, so they are required even for PATH and
                            // SPECIAL_SHAPED, which then take their positions from vertices
                            // instead.
                            double x = (double)_groove["start"]["x"] + panel.Length / 2 + _offset.X;
                            double y = (double)_groove["start"]["y"] + panel.Width / 2 + _offset.Y;
                            double z = (double)_groove["start"]["z"] + panel.Thickness / 2;

                            double ex = (double)_groove["end"]["x"] + panel.Length / 2 + _offset.X;
                            double ey = (double)_groove["end"]["y"] + panel.Width / 2 + _offset.Y;
                            double ez = (double)_groove["end"]["z"] + panel.Thickness / 2;

                            string type = _groove["geometryType"];

                            switch (type)
                            {
                                case "SQUARE":   //直线
                                    groove.X = x;
                                    groove.Y = y;
                                    groove.Z = z;
                                    groove.EndX = ex;
                                    groove.EndY = ey;
                                    groove.EndZ = ez;
                                    // Length is the larger axis span; from (100,50) to (400,50) it
                                    // is 300.
                                    groove.Length = Math.Max(Math.Abs(groove.X - groove.EndX), Math.Abs(groove.Y - groove.EndY));

                                    string mTyie = IsHasItem(_groove, "type") ? _groove["type"] : string.Empty;
                                    // A groove without a type becomes Type 4 and LAMELLO becomes
                                    // Type 1002. Any other type string leaves Type at its default.
                                    if (string.IsNullOrEmpty(mTyie))
                                    {
                                        groove.Type = 4;
                                    }
                                    else if (mTyie.Equals("LAMELLO"))
                                    {//在长度方向上的中心位置
                                        groove.Type = 1002;
                                        // A LAMELLO is placed at the midpoint of start and end.
                                        // Direction is 1 when the two x values differ by less than
                                        // 0.1, so the slot runs along Y, and 0 otherwise.
                                        groove.X = (x + ex) / 2;
                                        groove.Y = (y + ey) / 2;
                                        groove.Z = (z + ez) / 2;
                                        groove.Direction = Math.Abs(x - ex) < 0.1 ? 1 : 0;
                                    }
                                    break;
                                case "PATH":   //path造型
                                    // A PATH groove is an open, non-pocket contour whose start and
                                    // end are its first and last vertex.
                                    groove.Vertexes.AddRange(KjlProfileOrPathToVertexes(_groove["path"], panel.Length, panel.Width, _offset));
                                    groove.X = groove.Vertexes[0].Position.X;
                                    groove.Y = groove.Vertexes[0].Position.Y;
                                    groove.EndX = groove.Vertexes[groove.Vertexes.Count - 1].Position.X;
                                    groove.EndY = groove.Vertexes[groove.Vertexes.Count - 1].Position.Y;
                                    groove.Type = 3;
                                    groove.IsClosed = 0;
                                    groove.Pocket = 0;
                                    break;
                                case "ROUND_CORNER":   //圆角
                                    groove.X = x;
                                    groove.Y = y;
                                    groove.Z = z;
                                    groove.EndX = ex;
                                    groove.EndY = ey;
                                    groove.EndZ = ez;
                                    // The rectangle is centred on the start-end midpoint, as long
                                    // as the larger axis span and as tall as the groove width. For
                                    // start (100,200), end (300,200) and width 20, the corners
                                    // span x 100 to 300 and y 190 to 210.
                                    double length = Math.Max(Math.Abs(groove.X - groove.EndX), Math.Abs(groove.Y - groove.EndY));
                                    double centerX = (groove.X + groove.EndX) / 2;
                                    double centerY = (groove.Y + groove.EndY) / 2;
                                    List<netDxf.Entities.LwPolylineVertex> _roundVertexes =
                                        new List<netDxf.Entities.LwPolylineVertex>();
                                    netDxf.Entities.LwPolylineVertex topLeft = new netDxf.Entities.LwPolylineVertex(centerX - (length / 2), centerY + (groove.Width / 2));
                                    netDxf.Entities.LwPolylineVertex bottomLeft = new netDxf.Entities.LwPolylineVertex(centerX - (length / 2), centerY - (groove.Width / 2));
                                    netDxf.Entities.LwPolylineVertex bottomRight = new netDxf.Entities.LwPolylineVertex(centerX + (length / 2), centerY - (groove.Width / 2));
                                    netDxf.Entities.LwPolylineVertex topRight = new netDxf.Entities.LwPolylineVertex(centerX + (length / 2), centerY + (groove.Width / 2));
                                    // closingVertex repeats topLeft to close the rectangle.
                                    netDxf.Entities.LwPolylineVertex closingVertex = new netDxf.Entities.LwPolylineVertex(centerX - (length / 2), centerY + (groove.Width / 2));

                                    // The vertices run top-left, bottom-left, bottom-right,
                                    // top-right and back to top-left.
                                    _roundVertexes.Add(topLeft);
                                    _roundVertexes.Add(bottomLeft);
                                    _roundVertexes.Add(bottomRight);
                                    _roundVertexes.Add(topRight);
                                    _roundVertexes.Add(closingVertex);

                                    var ps = netCore.netMap.CoreGeoUtil.GetPanelCenter(_roundVertexes);
                                    // radius is required. A positive radius passes each of the
                                    // four corner vertices to InsertRCornerToVertexes, while zero
                                    // or less keeps the corners sharp.
                                    double circleR = (double)_groove["radius"];

                                    if (circleR > 0)
                                    {
                                        netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(_roundVertexes, topLeft, circleR);
                                        netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(_roundVertexes, bottomLeft, circleR);
                                        netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(_roundVertexes, bottomRight, circleR);
                                        netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(_roundVertexes, topRight, circleR);
                                    }

                                    groove.Vertexes.AddRange(_roundVertexes);
                                    // The rectangle, rounded or not, is cut as a closed pocket.
                                    groove.Type = 3;
                                    groove.IsClosed = 1;
                                    groove.Pocket = 1;
                                    break;
                                case "SPECIAL_SHAPED"://特殊外形
                                    // A SPECIAL_SHAPED groove turns its profile into a closed
                                    // pocket, positioned like the inner contours.
                                    groove.Vertexes.AddRange(KjlProfileOrPathToVertexes(_groove["profile"], panel.Length, panel.Width, _offset));
                                    groove.X = groove.Vertexes[0].Position.X;
                                    groove.Y = groove.Vertexes[0].Position.Y;
                                    groove.EndX = groove.Vertexes[groove.Vertexes.Count - 1].Position.X;
                                    groove.EndY = groove.Vertexes[groove.Vertexes.Count - 1].Position.Y;
                                    groove.Type = 3;
                                    groove.IsClosed = 1;
                                    groove.Pocket = 1;
                                    break;
                                // An unknown geometry type still adds the groove, but with only
                                // depth, width and face set.
                                default:
                                    break;
                            }
                        }
                        panel.Machines.Add(groove);
                    }

                    // Once all machining is read, the outline is closed by appending a copy of the
                    // first vertex if the last one does not already match it.
                    if (panel.Vertexes.Count > 0 && !panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position))
                    {
                        panel.Vertexes.Add(new netDxf.Entities.LwPolylineVertex(panel.Vertexes[0].Position));
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                panels.Add(panel);
            }

            return panels;
        }
    }
}
