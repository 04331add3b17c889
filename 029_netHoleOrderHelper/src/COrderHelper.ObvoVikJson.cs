/*
 * Builds machining panels (Plank objects) from a parsed JSON response whose entries are read
 * dynamically from responseResults["d"]["result"]. Each entry yields one panel with its identity
 * strings, grain, finished and cutting sizes, outline vertices and one CEdge per outline segment
 * with its banding thickness. The outline is reoriented and processed with those edges, then
 * shifted into the first quadrant. The returned offset is added to the X and Y of every inner
 * cut-out, hole and groove so they stay aligned with the moved outline. Any exception leaves the
 * method, so one bad entry stops the whole conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using netDxf;
using netHole.VinylMethod;
using netHole.ObvoVik;
using netDxf.Entities;
using netCore.netMap;
using Obledex.Phoenix.Framework.Log;
using netCore.Constant;
using netModel.Equipment;
using netModel.Equipment.MpmEquipment;
using netModel.Equipment.HoleEquipment;
using netModel.graph;
using netCore.netMap.Vertex;
using netCore.netMap.Bend;
using netCore.AutoSaw;
using netCore.MixLayout;
using netCore.DrillingMethod;
using netHole.Equipment;
using netHole.Common;
using netHoleModel;
using netCore.Machining.LaminatingLabel;
using netCore;
using netCore.netMap.Hole;
using netCore.Machining;
using netCore.Machining.LabelMethod;
using Obledex.Phoenix.Framework.Loader;
using netCore.Machining.NamingPlate;
using netCore.Machining.MagneticStripe;
using netDxf.Tables;
using netModel;
using netHole.Hole;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Expects a "d" entry whose "result" value can be enumerated. The numeric fields
        /// finishedHeight, finishedWidth, thickness, cuttingWidth and cuttingHeight are read
        /// without an IsHasItem check, so every entry must carry them.
        /// </summary>
        public static List<Plank> GetPanelsFromObvoVikJson(Dictionary<string, object> responseResults)
        {
            dynamic KjlOrders = responseResults["d"];
            var Orders = KjlOrders["result"];
            List<Plank> planks = new List<Plank>();
            // Each entry produces exactly one panel, which is appended at the end of the loop
            // body.
            foreach (var order in Orders)
            {
                Plank panel = new Plank();
                try
                {
                    // Optional string fields fall back to an empty string when IsHasItem reports
                    // the key as absent.
                    panel.plankId = IsHasItem(order, "plankId") ? order["plankId"] : string.Empty;
                    panel.modelId = IsHasItem(order, "modelId") ? order["modelId"] : string.Empty;
                    panel.orderId = IsHasItem(order, "orderId") ? order["orderId"] : string.Empty;
                    panel.mergeId = IsHasItem(order, "mergeId") ? order["mergeId"] : string.Empty;
                    panel.orderName = IsHasItem(order, "orderName") ? order["orderName"] : string.Empty;
                    panel.mergeName = IsHasItem(order, "mergeName") ? order["mergeName"] : string.Empty;
                    panel.roomId = IsHasItem(order, "roomId") ? order["roomId"] : string.Empty;
                    panel.roomName = IsHasItem(order, "roomName") ? order["roomName"] : string.Empty;
                    panel.productId = IsHasItem(order, "productId") ? order["productId"] : string.Empty;
                    panel.productName = IsHasItem(order, "productName") ? order["productName"] : string.Empty;
                    panel.PID = IsHasItem(order, "code") ? order["code"] : string.Empty;
                    // Without a code, the PID is a millisecond timestamp plus the number of panels
                    // already built, so the first panel gets suffix "-0" and the third "-2". This
                    // keeps panels created within the same millisecond distinct.
                    if (string.IsNullOrEmpty(panel.PID))
                        panel.PID = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + planks.Count;
                    panel.Name = IsHasItem(order, "name") ? order["name"] : string.Empty;
                    panel.plankType = IsHasItem(order, "plankType") ? order["plankType"] : string.Empty;
                    panel.Material = IsHasItem(order, "material") ? order["material"] : string.Empty;
                    panel.baseMaterial = IsHasItem(order, "baseMaterial") ? order["baseMaterial"] : string.Empty;
                    string texture = IsHasItem(order, "texture") ? order["texture"] : string.Empty;
                    // Only the two listed texture values set a grain direction; an empty or any
                    // other value gives GrainTypeFlags.None.
                    switch (texture)
                    {
                        case "横纹": panel.Grain = GrainTypeFlags.Horizontal; break;
                        case "竖纹": panel.Grain = GrainTypeFlags.Vertical; break;
                        default: panel.Grain = GrainTypeFlags.None; break;
                    }
                    panel.comment = IsHasItem(order, "comment") ? order["comment"] : string.Empty;
                    // The axes are crossed: Length takes the JSON width and Width the JSON height,
                    // and the cutting sizes follow the same pattern.
                    panel.Width = (double)order["finishedHeight"];
                    panel.Length = (double)order["finishedWidth"];
                    panel.Thickness = (double)order["thickness"];
                    panel.Vertexes.Clear();
                    panel.CutLength = (double)order["cuttingWidth"];
                    panel.CutWidth = (double)order["cuttingHeight"];
                    panel.CutVertexes.Clear();
                    var outline_lines = IsHasItem(order, "finishedProfile") ? order["finishedProfile"] : null;
                    // The outline is converted with a zero offset because the first-quadrant shift
                    // is worked out later from this very outline.
                    panel.Vertexes.AddRange(KjlProfileOrPathToVertexes(outline_lines, panel.Length, panel.Width, Vector2.Zero));
                    // Fallback order is finished profile, then cutting profile, then a closed
                    // rectangle. For Length 600 and Width 400 the rectangle is
                    // (0,0),(600,0),(600,400),(0,400),(0,0), with the origin repeated to close it.
                    if (panel.Vertexes.Count < 1)
                    {
                        var cutting_lines = IsHasItem(order, "cuttingProfile") ? order["cuttingProfile"] : null;
                        panel.Vertexes = KjlProfileOrPathToVertexes(cutting_lines, panel.Length, panel.Width, Vector2.Zero);
                        if (panel.Vertexes.Count < 1)
                        {
                            panel.Vertexes.Add(new LwPolylineVertex(0, 0));
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Length, 0));
                            panel.Vertexes.Add(new LwPolylineVertex(panel.Length, panel.Width));
                            panel.Vertexes.Add(new LwPolylineVertex(0, panel.Width));
                            panel.Vertexes.Add(new LwPolylineVertex(0, 0));
                        }
                    }
                    ArrayList KjlThicknes = IsHasItem(order, "edgeBanding") ?
                       order["edgeBanding"] : new ArrayList();
                    // A banding key that is present but null becomes four edges of thickness 1. A
                    // missing key gives an empty list instead.
                    if (KjlThicknes == null) { KjlThicknes = new ArrayList(); KjlThicknes.AddRange(new List<object>() { 1, 1, 1, 1 }); }
                    // One edge per consecutive vertex pair, so a closed outline of n vertices
                    // gives n-1 edges. The five-vertex rectangle yields edges 0 to 3, each copying
                    // position and bulge from both ends.
                    for (int i = 0; i < panel.Vertexes.Count - 1; i++)
                    {
                        CEdge edge = new CEdge();
                        edge.StartPoint.Position = panel.Vertexes[i].Position;
                        edge.StartPoint.Bulge = panel.Vertexes[i].Bulge;
                        edge.EndPoint.Position = panel.Vertexes[i + 1].Position;
                        edge.EndPoint.Bulge = panel.Vertexes[i + 1].Bulge;
                        edge.Index = i;
                        // When the banding list is shorter than the edge count, the edge reuses
                        // the previous edge's thickness; for i = 0 with an empty list the edge
                        // takes thickness 0.
                        edge.Thickness = KjlThicknes.Count - 1 < i ?
                            (panel.Edges.Count > 0 ? panel.Edges[panel.Edges.Count - 1].Thickness : 0) : double.Parse(KjlThicknes[i].ToString());
                        panel.Edges.Add(edge);
                    }
                    #region 加工中心排版相关
                    // Edges were built from the vertex order as parsed, before this orientation
                    // call and the outline processing. Their indices therefore follow the source
                    // outline, not the processed one.
                    SetVertexesCounterClockwise(panel.Vertexes);
                    if (panel.Vertexes.Count > 0)
                    {
                        // ProcessPanelOutlineAndMilling receives the edges and both sizes, and the
                        // list it returns replaces the outline.
                        panel.Vertexes = ProcessPanelOutlineAndMilling(panel.Vertexes, panel.Edges, panel.Length, panel.Width);
                    }
                    //化成第一象限
                    Vector2 offset = UpdateToFirstQuadrantByOutline(panel.Vertexes);
                    // The offset from the first-quadrant shift is passed into every later profile
                    // conversion and added to hole and groove coordinates. Because of that, all
                    // machining must be read after the shift.
                    ArrayList kjl_inners = IsHasItem(order, "inners") ?
                        order["inners"] : new ArrayList();
                    if (kjl_inners != null)
                    {
                        foreach (var inn in kjl_inners)
                        {
                            // Each inner contour becomes a closed pocket cut through the full
                            // panel thickness on face 5.
                            CMachining m = new CMachining();
                            m.Depth = panel.Thickness;
                            m.Face = 5;
                            m.Vertexes.AddRange(KjlProfileOrPathToVertexes(inn, panel.Length, panel.Width, offset));
                            // Start and end come from the first and last converted vertex, so an
                            // inner contour that converts to no vertices throws here.
                            m.X = m.Vertexes[0].Position.X; m.Y = m.Vertexes[0].Position.Y;
                            m.EndX = m.Vertexes[m.Vertexes.Count - 1].Position.X; m.EndY = m.Vertexes[m.Vertexes.Count - 1].Position.Y;
                            m.Type = 3; m.IsClosed = 1; m.Pocket = 1;
                            panel.Machines.Add(m);
                        }
                    }
                    // Side banding values are taken only when at least four exist. They are
                    // written as VT,VB,HR,HL, which are indices 1,3,0,2. For example, [0.5,1,2,3]
                    // gives "1,3,0.5,2", while fewer than four values give "0,0,0,0".
                    string VT = "0", VB = "0", HR = "0", HL = "0";
                    if (KjlThicknes.Count > 3)
                    {
                        HR = KjlThicknes[0].ToString();
                        VT = KjlThicknes[1].ToString();
                        HL = KjlThicknes[2].ToString();
                        VB = KjlThicknes[3].ToString();
                    }
                    panel.EdgeFBLR = VT + "," + VB + "," + HR + "," + HL;
                    ArrayList holes = IsHasItem(order, "holes") ? order["holes"] : new ArrayList();
                    foreach (dynamic hole in holes)
                    {
                        CMachining m = new CMachining();
                        m.Depth = (double)hole["depth"];
                        m.Diameter = (double)hole["diameter"];
                        string holeFace = hole["plankFaceId"];
                        // Source face ids 0 to 5 map to machine faces 5,6,1,2,3,4. An id outside
                        // this set leaves Face at the value CMachining already holds.
                        switch (holeFace)
                        {
                            case "0": m.Face = 5; break;
                            case "5": m.Face = 6; break;
                            case "4": m.Face = 1; break;
                            case "2": m.Face = 2; break;
                            case "3": m.Face = 3; break;
                            case "1": m.Face = 4; break;
                        }
                        // Faces 5 and 6 give type 2; every other face value gives type 1.
                        m.Type = m.Face == 5 || m.Face == 6 ? (ushort)2 : (ushort)1;
                        // Hole coordinates come centred on the panel, so half the length, width
                        // and thickness move them to a corner origin; as for grooves, the outline
                        // offset is added here.
                        m.X = (double)hole["start"]["x"] + panel.Length / 2 + offset.X;
                        m.Y = (double)hole["start"]["y"] + panel.Width / 2 + offset.Y;
                        // Z gets only the half-thickness shift because the first-quadrant offset
                        // is planar.
                        m.Z = (double)hole["start"]["z"] + panel.Thickness / 2;
                        panel.Machines.Add(m);
                    }
                    // Grooves share the face mapping used for holes. Any groove whose geometry
                    // type matches no case below is still added, with only depth, width and face
                    // set.
                    ArrayList grooves = IsHasItem(order, "grooves") ? order["grooves"] : new ArrayList();
                    foreach (dynamic groove in grooves)
                    {
                        CMachining m = new CMachining();
                        m.Depth = (double)groove["depth"];
                        // Width is optional and defaults to 0. For ROUND_CORNER it sets the height
                        // of the pocket rectangle, so a missing width gives a zero-height pocket.
                        m.Width = IsHasItem(groove, "width") ? (double)groove["width"] : 0;
                        string grooveFace = groove["plankFaceId"];
                        switch (grooveFace)
                        {
                            case "0": m.Face = 5; break;
                            case "5": m.Face = 6; break;
                            case "4": m.Face = 1; break;
                            case "2": m.Face = 2; break;
                            case "3": m.Face = 3; break;
                            case "1": m.Face = 4; break;
                        }
                        // Start and end are converted once for all geometry types. PATH and
                        // SPECIAL_SHAPED ignore them and take their ends from the vertex list
                        // instead.
                        double startX = (double)groove["start"]["x"] + panel.Length / 2 + offset.X;
                        double startY = (double)groove["start"]["y"] + panel.Width / 2 + offset.Y;
                        double startZ = (double)groove["start"]["z"] + panel.Thickness / 2;
                        double endX = (double)groove["end"]["x"] + panel.Length / 2 + offset.X;
                        double endY = (double)groove["end"]["y"] + panel.Width / 2 + offset.Y;
                        double endZ = (double)groove["end"]["z"] + panel.Thickness / 2;

                        string geometryType = groove["geometryType"];
                        switch (geometryType)
                        {
                            case "SQUARE":
                                {
                                    m.X = startX;
                                    m.Y = startY;
                                    m.Z = startZ;
                                    m.EndX = endX;
                                    m.EndY = endY;
                                    m.EndZ = endZ;
                                    // Length is the larger axis span. For example, (100,50) to
                                    // (400,60) gives max(300,10) = 300.
                                    m.Length = Math.Max(Math.Abs(m.X - m.EndX), Math.Abs(m.Y - m.EndY));
                                    string grooveType = IsHasItem(groove, "type") ? groove["type"] : string.Empty;
                                    // An empty type gives a plain groove of type 4. Any non-empty
                                    // type other than LAMELLO keeps the Type that CMachining
                                    // already holds.
                                    if (string.IsNullOrEmpty(grooveType))
                                    {
                                        m.Type = 4;
                                    }
                                    else if (grooveType.Equals("LAMELLO"))
                                    {
                                        // A LAMELLO slot is placed at the midpoint of start and
                                        // end. Direction is 1 when the X span is under 0.1,
                                        // meaning the slot runs along Y, and 0 otherwise.
                                        m.Type = 1002;
                                        m.X = (startX + endX) / 2;
                                        m.Y = (startY + endY) / 2;
                                        m.Z = (startZ + endZ) / 2;
                                        m.Direction = Math.Abs(startX - endX) < 0.1 ? 1 : 0;
                                    }
                                    break;
                                }
                            case "PATH":
                                {
                                    // A path groove is an open contour (IsClosed 0, Pocket 0),
                                    // unlike the closed pockets produced by the other shaped
                                    // cases.
                                    m.Vertexes.AddRange(KjlProfileOrPathToVertexes(groove["path"], panel.Length, panel.Width, offset));

                                    m.X = m.Vertexes[0].Position.X; m.Y = m.Vertexes[0].Position.Y;
                                    m.EndX = m.Vertexes[m.Vertexes.Count - 1].Position.X; m.EndY = m.Vertexes[m.Vertexes.Count - 1].Position.Y;
                                    m.Type = 3; m.IsClosed = 0; m.Pocket = 0;
                                    break;
                                }
                            case "ROUND_CORNER":
                                {
                                    m.X = startX;
                                    m.Y = startY;
                                    m.Z = startZ;
                                    m.EndX = endX;
                                    m.EndY = endY;
                                    m.EndZ = endZ;
                                    // An axis-aligned rectangle is centred on the midpoint, with
                                    // length l and height equal to the groove width, and is closed
                                    // by repeating v1. For example, start (100,200), end (300,200)
                                    // and width 20 give l 200, centre (200,200), x from 100 to 300
                                    // and y from 190 to 210.
                                    double l = Math.Max(Math.Abs(m.X - m.EndX), Math.Abs(m.Y - m.EndY));
                                    double mix_x = (m.X + m.EndX) / 2;
                                    double mix_y = (m.Y + m.EndY) / 2;
                                    List<LwPolylineVertex> v_list = new List<LwPolylineVertex>();
                                    LwPolylineVertex v1 = new LwPolylineVertex(mix_x - l / 2, mix_y + m.Width / 2);
                                    LwPolylineVertex v2 = new LwPolylineVertex(mix_x - l / 2, mix_y - m.Width / 2);
                                    LwPolylineVertex v3 = new LwPolylineVertex(mix_x + l / 2, mix_y - m.Width / 2);
                                    LwPolylineVertex v4 = new LwPolylineVertex(mix_x + l / 2, mix_y + m.Width / 2);
                                    LwPolylineVertex v5 = new LwPolylineVertex(mix_x - l / 2, mix_y + m.Width / 2);
                                    v_list.Add(v1);
                                    v_list.Add(v2);
                                    v_list.Add(v3);
                                    v_list.Add(v4);
                                    v_list.Add(v5);
                                    CoreGeoUtil.GetPanelCenter(v_list);
                                    double radius = (double)groove["radius"];
                                    // A positive radius rounds the four corners, located by the
                                    // vertex objects v1 to v4. A zero or negative radius leaves
                                    // sharp corners. The radius is cast without a presence check,
                                    // so a ROUND_CORNER groove must carry it.
                                    if (radius > 0)
                                    {
                                        GeoMapHelper.InsertRCornerToVertexes(v_list, v1, radius);
                                        GeoMapHelper.InsertRCornerToVertexes(v_list, v2, radius);
                                        GeoMapHelper.InsertRCornerToVertexes(v_list, v3, radius);
                                        GeoMapHelper.InsertRCornerToVertexes(v_list, v4, radius);
                                    }
                                    m.Vertexes.AddRange(v_list);
                                    m.Type = 3;
                                    m.IsClosed = 1;
                                    m.Pocket = 1;
                                    break;
                                }
                            case "SPECIAL_SHAPED":
                                {
                                    // A special-shaped groove is a closed pocket following the
                                    // given profile, shifted by the same offset as the outline.
                                    m.Vertexes.AddRange(KjlProfileOrPathToVertexes(groove["profile"], panel.Length, panel.Width, offset));

                                    m.X = m.Vertexes[0].Position.X; m.Y = m.Vertexes[0].Position.Y;
                                    m.EndX = m.Vertexes[m.Vertexes.Count - 1].Position.X; m.EndY = m.Vertexes[m.Vertexes.Count - 1].Position.Y;

                                    m.Type = 3; m.IsClosed = 1; m.Pocket = 1;
                                    break;
                                }
                        }
                        panel.Machines.Add(m);
                    }
                    #endregion

                    // The outline is closed after processing by repeating its first vertex when
                    // the last differs. Any non-empty outline therefore leaves this method closed.
                    if (panel.Vertexes.Count > 0 && (!panel.Vertexes[0].Position.Equals(panel.Vertexes[panel.Vertexes.Count - 1].Position)))
                    {
                        panel.Vertexes.Add(new LwPolylineVertex(panel.Vertexes[0].Position));
                    }

                }
                catch (Exception)
                {
                    throw;
                }

                // The panel is added only after every step succeeded, since an exception above
                // skips this line.
                planks.Add(panel);
            }

            // The result is in the same order as the entries in the response, with one panel per
            // entry.
            return planks;
        }
    }
}
