/*
 * Turns a door-hinge slot's parameters into an ordered list of tool points (position, speed type,
 * feed) for a CNC router. GetMachingPoints picks one of four generators from the milling mode and
 * machine style. GetVertexesFromBackSide builds the slot outline as a four-corner open rectangle.
 * Each generator then offsets that outline for the tool radius, orders the passes and repeats the
 * XY path at each step-down depth. The result is then either mirrored in Z and rotated for top or
 * bottom faces, or mapped onto an edge face through the panel-offset transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Model;
using netModel.Enum;
using NceCrcHelper;
using netHole;
using netModel;
using netDxf;
using netToolLib;
using netG;
using netDxf.Entities;
using netCore.netMap;
using netCore.ParamHelper;
using System.Windows.Forms;
using netCore.RotatePanel;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// 合页槽常规（前铣铣，铣坐标体，铣边带）
    /// </summary>
    public class SpecialSlotHingeNormalPos : BaseSpecialSlotPos
    {
        /// <summary>
        /// Picks the generator from two settings. ForwardOrBackwardMilling below 3 (0, 1 or 2)
        /// selects the straight-pass generators; 3 and above selects the closed-loop ones.
        /// machineStyle then picks the edge-band variant (Style4BrokenSkeleton) or the plain one
        /// (Style1NewConstruction). For example, mode 4 with Style1NewConstruction goes to
        /// GetCircularMachingPoints.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Modes 0, 1 and 2 mean alternating, one-way and reversed passes inside the
            // generators. Modes 3 and 4 are the climb and conventional loop directions read by the
            // circular generators.
            if (((CDoorHingeParam)ParamSource).ForwardOrBackwardMilling < 3)
            {
                if (machineStyle == MachineStyleEnum.Style4BrokenSkeleton)
                {
                    //前后铣，并且有边带的
                    return GetForwardOrBackwardMachiningPointsClearEdge();
                }
                else if (machineStyle == MachineStyleEnum.Style1NewConstruction)
                {
                    //铣坐标体-常规
                    return GetForwardOrBackwardMachiningPointsInBack();
                }
            }
            else
            {
                //前后铣，并且有边带的
                if (machineStyle == MachineStyleEnum.Style4BrokenSkeleton)
                {
                    return GetForwardOrBackwardMachiningPointsCircleClearEdge();
                }
                else if (machineStyle == MachineStyleEnum.Style1NewConstruction)
                {
                    //铣坐标体-常规
                    return GetCircularMachingPoints();
                }
            }

            // Any machine style other than the two handled ones falls through to here, so callers
            // receive null rather than an empty list.
            return null;
        }

        /// <summary>
        /// Builds the slot outline as four corners in panel coordinates. Corners 1 and 4 sit on the
        /// panel edge and corners 2 and 3 sit Width inside it, giving a U shape open at the edge.
        /// The list is forced counterclockwise, and the two inner corners are rounded. For any
        /// other machine style the list stays empty.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.FrontFace)
        {
            List<LwPolylineVertex> VertexList = new List<LwPolylineVertex>();
            // Only these two styles produce vertices. Every other style returns the empty list
            // created above.
            if (machineStyle == MachineStyleEnum.Style1NewConstruction || machineStyle == MachineStyleEnum.Style4BrokenSkeleton)
            {
                CDoorHingeParam tempCamParam = (CDoorHingeParam)tempParam;

                // These bounds are used for the top and bottom face case. The edge-face branch
                // below overwrites the X bounds with 0..Length.
                double panelMaxX = tempPanel.MaxX;
                double panelMinX = tempPanel.MinX;
                double panelMaxY = tempPanel.MaxY;
                double panelMinY = tempPanel.MinY;
                double panelLength = tempPanel.Length;

                LwPolylineVertex tempNewVertex1 = new LwPolylineVertex();
                LwPolylineVertex tempNewVertex2 = new LwPolylineVertex();
                LwPolylineVertex tempNewVertex3 = new LwPolylineVertex();
                LwPolylineVertex tempNewVertex4 = new LwPolylineVertex();

                // Stays 0, so the plus and minus threePosBulge terms below do not move any vertex.
                double threePosBulge = 0;
                double hingeDistanceXUp = tempCamParam.DistanceXUp;//铰链上部X距离
                // Converts a bottom-measured position into the same top-measured offset used for
                // upper slots. For example, panel length 2000, DistanceXDown 100 and slot Length
                // 35 give 2000 - 100 - 35 = 1865 from the top.
                if (tempCamParam.isDownPos)//下部槽
                {
                    hingeDistanceXUp = panelLength - tempCamParam.DistanceXDown - tempCamParam.Length;
                }
                double length = tempCamParam.Length;
                double width = tempCamParam.Width;
                double radius = tempCamParam.Radius;
                // Clamps the corner radius so the two rounded inner corners fit. It may not exceed
                // the slot depth into the panel, nor half the length. For example, width 10,
                // length 16 and radius 12 become 10 and then 8.
                if (radius > width)
                {
                    radius = width;
                }
                if (radius > length * 0.5)
                {
                    radius = length * 0.5;
                }

                // Top or bottom face: the slot's open side lies on panelMaxY and its inner side on
                // panelMaxY - width.
                if (tempCamParam.CurMachiningFace == OperatePlaneFlags.UpFace || tempCamParam.CurMachiningFace == OperatePlaneFlags.DownFace)
                {
                    // With the arrow on the right, the hinge offset is measured leftwards from
                    // panelMaxX. Corners 1 to 4 run from the right end to the left end.
                    if (tempCamParam.ArrowFace == OperatePlaneFlags.RightFace)
                    {
                        tempNewVertex1 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - threePosBulge
                          , panelMaxY);
                        tempNewVertex2 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - threePosBulge
                            , panelMaxY - width);
                        tempNewVertex3 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - length + threePosBulge
                            , panelMaxY - width);
                        tempNewVertex4 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - length + threePosBulge
                            , panelMaxY);
                    }
                    else if (tempCamParam.ArrowFace == OperatePlaneFlags.LeftFace)
                    {
                        // With the arrow on the left, the offset is measured rightwards from
                        // panelMinX. The slot therefore spans [MinX + offset, MinX + offset +
                        // length].
                        tempNewVertex1 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + threePosBulge
                           , panelMaxY);
                        tempNewVertex2 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + threePosBulge
                            , panelMaxY - width);
                        tempNewVertex3 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + length - threePosBulge
                            , panelMaxY - width);
                        tempNewVertex4 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + length - threePosBulge
                            , panelMaxY);
                    }
                }
                else
                {
                    //边向
                    panelMaxX = tempPanel.Length;
                    // Edge-face view: X runs 0..Length along the edge and Y runs across the
                    // thickness. The open side is at Y = Thickness, or at Y = 0 when CurFace is
                    // DownFace.
                    panelMinX = 0;
                    double panelPositionY = tempPanel.Thickness;
                    double multipleNum = 1;
                    // For a bottom-face slot the open side moves to Y = 0, and multipleNum = -1
                    // makes the inner side lie at +width. For example, thickness 18 and width 5
                    // give Y 18 and 13 on top, or 0 and 5 on the bottom.
                    if (tempCamParam.CurFace == OperatePlaneFlags.DownFace)
                    {
                        multipleNum = -1;
                        panelPositionY = 0;
                    }

                    // In this view the arrow sides are swapped relative to the top/bottom case:
                    // LeftFace measures from panelMaxX. If ArrowFace is neither Left nor Right,
                    // all four corners keep their default-constructed values.
                    if (tempCamParam.ArrowFace == OperatePlaneFlags.LeftFace)
                    {
                        tempNewVertex1 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - threePosBulge
                          , panelPositionY * multipleNum);
                        tempNewVertex2 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - threePosBulge
                            , panelPositionY - width * multipleNum);
                        tempNewVertex3 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - length + threePosBulge
                            , panelPositionY - width * multipleNum);
                        tempNewVertex4 = new LwPolylineVertex(panelMaxX - hingeDistanceXUp - length + threePosBulge
                            , panelPositionY);
                    }
                    else if (tempCamParam.ArrowFace == OperatePlaneFlags.RightFace)
                    {
                        tempNewVertex1 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + threePosBulge
                            , panelPositionY);
                        tempNewVertex2 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + threePosBulge
                            , panelPositionY - width * multipleNum);
                        tempNewVertex3 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + length - threePosBulge
                            , panelPositionY - width * multipleNum);
                        tempNewVertex4 = new LwPolylineVertex(panelMinX + hingeDistanceXUp + length - threePosBulge
                            , panelPositionY);
                    }
                }

                // The order (edge, inner, inner, edge) is what the generators rely on. vertexes[0]
                // and the last vertex are the two points on the panel edge.
                VertexList.Add(tempNewVertex1);
                VertexList.Add(tempNewVertex2);
                VertexList.Add(tempNewVertex3);
                VertexList.Add(tempNewVertex4);

                // A closed list repeats corner 1 at the end. Open lists, which every generator
                // here requests, stay at four points.
                if (VertexType == SpacialSlotViewVertexType.PolylineCloseList)
                {
                    VertexList.Add(tempNewVertex1);
                }

                // Reverses the list in place when it winds clockwise, so the later offsets always
                // see counterclockwise input.
                if (!GeoMathUtil.IsPolygonAntiClockWise(VertexList.Select(o => o.Position).ToList()))
                {
                    GeoMapHelper.SetVertexReverse(VertexList);
                }

                // Only corners 2 and 3 are rounded. They are the inner corners, while corners 1
                // and 4 stay sharp on the panel edge. The vertex objects themselves are passed to
                // locate the corners, so this must run after any reversal.
                if (radius > 0)
                {
                    GeoMapHelper.InsertRCornerToVertexes(VertexList, tempNewVertex2, radius);
                    GeoMapHelper.InsertRCornerToVertexes(VertexList, tempNewVertex3, radius);
                }
            }

            return VertexList;
        }

        /// <summary>
        /// Returns how far the broken-skin strokes reach, or 0 when BrokenSkinThickness is not
        /// positive. Values under half the tool diameter are returned as is. Larger ones are capped
        /// at the tool radius unless allowBig is set. For example, with a tool of diameter 6:
        /// thickness 2 gives 2; thickness 5 gives 3, or 5 with allowBig.
        /// </summary>
        public static double GetHingeStepBrokenLen(CDoorHingeParam camParam, CTool tool, GlobalProcessParamUtil paramStation, bool allowBig = false)
        {
            // Zero or negative thickness disables the broken-skin strokes, and callers test for a
            // result above 0.
            if (camParam.BrokenSkinThickness > 0)
            {
                if (camParam.BrokenSkinThickness < tool.Diameter * 0.5)
                {
                    return camParam.BrokenSkinThickness;
                }
                else
                {
                    // A thickness exactly equal to the radius also ends up returning the radius,
                    // so the two branches agree at that boundary.
                    if (allowBig && camParam.BrokenSkinThickness > tool.Diameter * 0.5)
                    {
                        return camParam.BrokenSkinThickness;
                    }
                    else
                    {
                        return tool.Diameter * 0.5;
                    }
                }
            }
            return 0;
        }


        #region 前后铣


        #region 铣边带

        /// <summary>
        /// Builds the plain straight-pass path. It starts with optional broken-skin plunges at both
        /// slot ends and optional edge-band passes across the opening. Then come nested offset
        /// outlines, cut innermost first. The whole XY path is repeated at each step-down depth and
        /// finally placed on the machining face.
        /// </summary>
        List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsInBack()
        {
            CDoorHingeParam camParam = (CDoorHingeParam)this.ParamSource;
            OperatePlaneFlags paramDirection = camParam.Direction;//非常重要的理解： Direction为打孔的钻杯方向
            OperatePlaneFlags curFace = camParam.CurFace;
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;
            OperatePlaneFlags calVertesesFaceType = paramDirection;

            bool isDriectionSetting = false;
            // With no machining face set, the drilling Direction is used. isDriectionSetting
            // records this and is passed on to the depth-per-pass calculation.
            if (curMachiningFace == OperatePlaneFlags.NonFace)
            {
                curMachiningFace = camParam.Direction;//加工面为基准方向
                isDriectionSetting = true;
            }

            var result = default(Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic>);
            // Top or bottom faces take the outline in the FrontFace view, and edge faces in the
            // BackFace view. calVertesesFaceType keeps that choice for the final face mapping.
            if (curMachiningFace == OperatePlaneFlags.UpFace || curMachiningFace == OperatePlaneFlags.DownFace)
            {
                //向下钻孔
                calVertesesFaceType = OperatePlaneFlags.FrontFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }
            else
            {
                //向侧面钻孔
                calVertesesFaceType = OperatePlaneFlags.BackFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }
            var vertexes = result.Item2;
            var lst3d = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
            PanelSimpleForRotate curPanelSimple = result.Item1;
            CDoorHingeParam param = result.Item3;
            // baseVector2 is the direction in which retract positions are pushed off the first
            // vertex. It flips to -Y only for an edge-face slot whose CurFace is DownFace,
            // matching the flipped edge-face outline.
            Vector2 baseVector2 = new Vector2(0, 1);
            if (curMachiningFace != OperatePlaneFlags.UpFace && curMachiningFace != OperatePlaneFlags.DownFace && curFace == OperatePlaneFlags.DownFace)
            {
                baseVector2 = new Vector2(0, -1);
            }

            //如果Poyline不是逆时针的，换成逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(lst3d))//判断逆时针 
            {
                // Only the 3D copy used for offsetting is reversed. vertexes keeps its order, so
                // vertexes[0] and the last vertex still mark the two edge corners used below.
                lst3d.Reverse();
            }

            double cutterR = Tool.Diameter;//刀具直径
            double cutterRHalf = cutterR * 0.5;//刀具半径
            //无单偏，边带起始点已经做过偏移了
            Vector2 lineVectorFirstLast = GeoMathUtil.GetVectorFromPoints(vertexes[0].Position, vertexes[vertexes.Count - 1].Position);
            // Moves each edge corner by half the tool diameter along the line joining them,
            // towards the other corner. For example, corners at X 100 and 140 with a 6 mm tool
            // give tool-centre positions near X 103 and 137.
            Vector2 lineVectorFirstPoint = GeoMathUtil.MovePointAlongVector(vertexes[0].Position, lineVectorFirstLast, cutterRHalf);
            Vector2 lineVectorLastPoint = GeoMathUtil.MovePointAlongVector(vertexes[vertexes.Count - 1].Position, -lineVectorFirstLast, cutterRHalf);

            // firstPoint's Y is the retract line used by every Routing move below. Only its Y is
            // read; the X values always come from the point being approached or left.
            double safeDis = CommonHelper.GetSideAvoidDistance(Tool, paramStation, true);
            var firstPoint = GeoMathUtil.MovePointAlongVector(lineVectorFirstPoint, baseVector2, safeDis);//起点安全位置

            bool isHingeStepBrokenLen = false;
            // A positive result turns on the two end plunges. A result of 0.1 or less is then
            // replaced by the tool radius, so a thickness of 0.05 still enables the plunges but at
            // radius depth.
            double brokenLen = GetHingeStepBrokenLen(param, Tool, paramStation, true);
            if (brokenLen > 0)
            {
                isHingeStepBrokenLen = true;
            }
            // brokenLen only matters inside the isHingeStepBrokenLen block, so the fallback has no
            // effect when the plunges are off.
            if (brokenLen <= 0.1)//大于0.1视碎边为有效值
            {
                brokenLen = cutterRHalf;
            }
            // The plunge reach never goes deeper into the panel than the slot's own Width.
            if (brokenLen > param.Width)//碎边为超出大板最大宽度
            {
                brokenLen = param.Width;
            }

            List<List<Vector3>> vertexListAll = new List<List<Vector3>>();

            double doStepNumAll = 0;
            //步距，碎边步距
            double DoStepping = CommonPosUtil.GetCutLengthForDiameter(cutterR, paramStation.SlotToolSpacing, true);
            // Edge-band passes are straight two-point lines parallel to the opening. Each one
            // steps DoStepping further into the panel, and the last one is clamped to
            // ClearEdgeThickness.
            if (param.ClearEdgeThickness > 0)
            {
                //边带
                double clearEdgeThickness = param.ClearEdgeThickness;
                // Caps the edge band at 20 passes, whatever the thickness and step.
                int tempEdgeOut = 20;
                Vector2 edgeStartPoint = GeoMathUtil.MovePointAlongVector(lineVectorFirstPoint, baseVector2, cutterRHalf);
                Vector2 edgeEndPoint = GeoMathUtil.MovePointAlongVector(lineVectorLastPoint, baseVector2, cutterRHalf);
                // The 5e-05 margin stops float drift from adding an extra pass once doStepNumAll
                // has already reached the thickness.
                while (tempEdgeOut > 0 && doStepNumAll < clearEdgeThickness - 5e-05)
                {
                    tempEdgeOut--;
                    List<Vector3> edgeList = new List<Vector3>();
                    // For example, thickness 5 and step 2 give passes at 2, 4 and then 5.
                    // doStepNumAll keeps this total and later adds to the ring-stop threshold.
                    doStepNumAll += DoStepping;
                    if (doStepNumAll > clearEdgeThickness)
                    {
                        doStepNumAll = clearEdgeThickness;
                    }
                    // The ends start half a tool diameter outside the inset points along
                    // baseVector2, then move back by the running total. With base Y 600 and radius
                    // 3, passes at 2, 4 and 5 land at Y 601, 599 and 598.
                    Vector2 edgeFirst = GeoMathUtil.MovePointAlongVector(edgeStartPoint, -baseVector2, doStepNumAll);
                    Vector2 edgeLast = GeoMathUtil.MovePointAlongVector(edgeEndPoint, -baseVector2, doStepNumAll);
                    edgeList.Add(new Vector3(edgeFirst.X, edgeFirst.Y, 0));
                    edgeList.Add(new Vector3(edgeLast.X, edgeLast.Y, 0));
                    vertexListAll.Add(edgeList);
                }
            }

            NceCrcApi.crc_t dif = default(NceCrcApi.crc_t);
            // With a clear-edge tool number starting with "T", the first outline is pushed 1
            // further in, past the tool radius.
            double toolOffset = camParam.ToolNoClearEdge.StartsWith("T") ? 1 : 0;
            // First tool-centre outline: the slot outline offset by the tool radius (plus
            // toolOffset). It is the outermost ring and is cut last.
            var camPoints = GeoMathUtil.PoylinePtVsDoCrc(lst3d, dif, cutterR / 2 + toolOffset, default(NceCrcApi.insert_t), false);
            var camPoylines = camPoints;
            List<List<Vector3>> lstCamRes = new List<List<Vector3>>();
            lstCamRes.Add(camPoints);

            // cutStepping is compared with the slot Length and grows by two steps per ring, since
            // rings shrink from both ends. cutStepping1 is compared with the slot Width and grows
            // by one step, since the open side does not shrink. It also starts past the edge-band
            // depth.
            var cutStepping = cutterR + DoStepping;
            var cutStepping1 = doStepNumAll + cutterR * 0.5 + DoStepping * 0.5;
            int tempOut = 100;
            // For example, tool 6, step 4, no edge band, Length 30 and Width 12 start at 10 and 5.
            // After two rings the thresholds are 26 and 13, so 12 > 13 fails and three outlines
            // are cut in total.
            if (camPoylines.Count > 1 && param.Length > cutStepping && param.Width > cutStepping1)
            {
                bool hasSpecial = false;
                while (tempOut > 0 && camPoylines.Count > 2 && param.Length > cutStepping && param.Width > cutStepping1)
                {
                    tempOut--;
                    // Each new ring is offset by one step from the previous one. The loop stops at
                    // 100 rings, when a ring has two points or fewer, or when either size
                    // threshold is reached.
                    var camPointsOuter = GeoMathUtil.PoylinePtVsDoCrc(camPoylines, dif, DoStepping, default(NceCrcApi.insert_t), false);
                    cutStepping1 += DoStepping;
                    cutStepping += DoStepping * 2;
                    //第一个循环内边点和其它循环的外边点数量可能相等，需要特殊处理下
                    if (camPointsOuter.Count <= 1)
                    {
                        // When a full step collapses the ring to one point or none, a half step is
                        // tried once. The loop then breaks even if that also fails.
                        camPointsOuter = GeoMathUtil.PoylinePtVsDoCrc(camPoylines, dif, DoStepping * 0.5, default(NceCrcApi.insert_t), false);
                        hasSpecial = true;
                        cutStepping1 = -DoStepping * 0.5;
                        cutStepping = -DoStepping;
                    }
                    // A ring with one point or none is never added, and the loop keeps offsetting
                    // from the last good ring.
                    if (camPointsOuter.Count > 1)
                    {
                        lstCamRes.Add(camPointsOuter);
                        camPoylines = camPointsOuter;
                    }

                    if (hasSpecial)
                    {
                        break;
                    }
                }
            }
            else if (camPoylines.Count <= 1)
            {
                // Raised only when the first outline itself collapses, which means the tool cannot
                // fit in the slot at all.
                throw new CamException(
                    Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" +
                    "ToolsDiameterBigPositionError",
                    string.Empty);
            }

            // Puts the innermost ring first and the first outline last, so the slot is cleared
            // from the inside out.
            lstCamRes.Reverse();

            //写加工点
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            int edgeSwitchNumber = 0;
            // edgeSwitchNumber 1 reverses every edge pass and 2 keeps every pass as built, both
            // giving one-way passes. 0 (any other CleanEdgeDirection) alternates them. For Z+ in
            // the FrontFace view, first inset X < last inset X gives 2; BackFace and Z- each flip
            // that choice.
            if (param.CleanEdgeDirection == 1)//Z+
            {
                if (calVertesesFaceType == OperatePlaneFlags.FrontFace)
                {
                    if (lineVectorFirstPoint.X < lineVectorLastPoint.X)
                    {
                        edgeSwitchNumber = 2;
                    }
                    else
                    {
                        edgeSwitchNumber = 1;
                    }
                }
                else if (calVertesesFaceType == OperatePlaneFlags.BackFace)
                {
                    if (lineVectorFirstPoint.X < lineVectorLastPoint.X)
                    {
                        edgeSwitchNumber = 1;
                    }
                    else
                    {
                        edgeSwitchNumber = 2;
                    }
                }
            }
            else if (param.CleanEdgeDirection == 2)//Z-
            {
                // Z- mirrors the Z+ table: FrontFace with first X < last X gives 1, BackFace gives
                // 2, and the other X order swaps both.
                if (calVertesesFaceType == OperatePlaneFlags.FrontFace)
                {
                    if (lineVectorFirstPoint.X < lineVectorLastPoint.X)
                    {
                        edgeSwitchNumber = 1;
                    }
                    else
                    {
                        edgeSwitchNumber = 2;
                    }
                }
                else if (calVertesesFaceType == OperatePlaneFlags.BackFace)
                {
                    if (lineVectorFirstPoint.X < lineVectorLastPoint.X)
                    {
                        edgeSwitchNumber = 2;
                    }
                    else
                    {
                        edgeSwitchNumber = 1;
                    }
                }
            }

            // Writes the edge-band passes at Z 0. Their depth is added later when the whole path
            // is repeated per layer.
            for (int i = 0; i < vertexListAll.Count; i++)
            {
                var tempList = vertexListAll[i];
                // Zigzag mode reverses every second pass, so each pass starts where the previous
                // one ended.
                if (edgeSwitchNumber == 0)
                {
                    if (i % 2 == 1)
                    {
                        tempList.Reverse();
                    }
                }
                else if (edgeSwitchNumber == 1)
                {
                    tempList.Reverse();
                }

                var firstPointBrokenEdge = tempList[0];
                if (i > 0)
                {
                    // One-way passes need a return move: out to the retract line at the current X,
                    // across to the next pass's start X, then a Lead move back in. Zigzag passes
                    // join directly. Pass 0 has no predecessor here, because it follows the
                    // plunges or the list start.
                    if (edgeSwitchNumber == 1 || edgeSwitchNumber == 2)
                    {
                        //有前后边的
                        var lastMachinePoint = machinePositions[machinePositions.Count - 1];
                        var lastPoint = lastMachinePoint.Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, firstPoint.Y, lastPoint.Z), SpeedType.Routing, false));
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstPointBrokenEdge.X, firstPoint.Y, lastPoint.Z), SpeedType.Routing, false));
                        machinePositions.Add(new MachiningSpeedPoint(firstPointBrokenEdge, SpeedType.Lead, false));
                    }
                }

                //将边带加入切割路径中
                tempList.ForEach(t =>
                {
                    // Edge-band points carry the ClearEdge speed type and the slot's own
                    // ClearEdgeSpeed, not the tool's cutting speed.
                    machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.ClearEdge, false, param.ClearEdgeSpeed));
                });

                // After the last edge pass the tool leaves to the retract line before the rings
                // start.
                if (i == vertexListAll.Count - 1)
                {
                    //变向
                    var lastMachinePoint = machinePositions[machinePositions.Count - 1];
                    var lastPoint = lastMachinePoint.Point;
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, firstPoint.Y, 0),
                        SpeedType.Routing, false));
                }
            }

            List<MachiningSpeedPoint> firstAndEndList = new List<MachiningSpeedPoint>();
            // Broken-skin strokes: at each slot end the tool moves along baseVector2 from the
            // retract line down to the skin depth and back. These strokes are placed ahead of
            // everything else.
            if (isHingeStepBrokenLen)
            {
                List<Vector2> lineFirstEndPoints = new List<Vector2>() { lineVectorFirstPoint, lineVectorLastPoint };
                // When edge passes follow, the two ends are swapped if needed so the second stroke
                // is at the end away from where the first edge pass begins. That pass then starts
                // right after it.
                if (vertexListAll.Count > 0)
                {
                    //碎边终点靠近第一刀起点
                    if (Math.Abs(machinePositions[0].Point.X - lineFirstEndPoints[0].X) <
                        Math.Abs(machinePositions[0].Point.X - lineFirstEndPoints[1].X))
                    {
                        lineFirstEndPoints.Reverse();
                    }
                }

                // Stroke target = inset point moved brokenLen into the panel, then moved back by
                // the tool radius (the sign depends on CurFace). For example, Y 600, brokenLen 2
                // and radius 3 give 598 + 3 = 601.
                double changeDirectionPoint = curFace == OperatePlaneFlags.DownFace ? -cutterRHalf : cutterRHalf;
                var safePos = GeoMathUtil.MovePointAlongVector(lineVectorFirstPoint, -baseVector2, brokenLen);

                // First stroke: over the end on the retract line, in to the target at
                // BrokenSkinSpeed, back out.
                firstAndEndList.Add(new MachiningSpeedPoint(new Vector3(lineFirstEndPoints[0].X, firstPoint.Y, 0),
                    SpeedType.Routing, false));
                firstAndEndList.Add(new MachiningSpeedPoint(
                    new Vector3(lineFirstEndPoints[0].X, safePos.Y + changeDirectionPoint, 0), SpeedType.CorssMoveFr,
                    false, param.BrokenSkinSpeed));
                firstAndEndList.Add(new MachiningSpeedPoint(new Vector3(lineFirstEndPoints[0].X, firstPoint.Y, 0),
                    SpeedType.Routing, false));

                firstAndEndList.Add(new MachiningSpeedPoint(new Vector3(lineFirstEndPoints[1].X, firstPoint.Y, 0),
                    SpeedType.Routing, false));
                firstAndEndList.Add(new MachiningSpeedPoint(
                    new Vector3(lineFirstEndPoints[1].X, safePos.Y + changeDirectionPoint, 0), SpeedType.CorssMoveFr,
                    false, param.BrokenSkinSpeed));
                // With edge passes, the second stroke runs straight into the first edge pass.
                // Without them, it needs its own exit to the retract line.
                if (vertexListAll.Count < 1)
                {
                    //如果没有边带，需要补上抬刀
                    firstAndEndList.Add(new MachiningSpeedPoint(new Vector3(lineFirstEndPoints[1].X, firstPoint.Y, 0),
                        SpeedType.Routing, false));
                }
            }

            // Puts the strokes ahead of the edge passes, so the order is plunges, edge band,
            // rings.
            machinePositions.InsertRange(0, firstAndEndList);

            // On the top face the one-way directions 1 and 2 are swapped. Mode 0 (alternating) is
            // left as it is.
            int machiningDirection = camParam.ForwardOrBackwardMilling;
            if (curMachiningFace == OperatePlaneFlags.UpFace)
            {
                if (machiningDirection == 1)
                {
                    machiningDirection = 2;
                }
                else if (machiningDirection == 2)
                {
                    machiningDirection = 1;
                }
            }

            //写加工点
            for (int i = 0; i < lstCamRes.Count; i++)
            {
                // Mode 0 reverses every second ring, 2 reverses every ring and 1 keeps the offset
                // order.
                var tempList = lstCamRes[i];
                if (machiningDirection == 0)
                {
                    if (i % 2 == 1)
                    {
                        tempList.Reverse();
                    }
                }
                else if (machiningDirection == 2)
                {
                    tempList.Reverse();
                }

                var firstPoint1 = tempList[0];
                // The first ring is reached along the retract line and entered with a Lead move,
                // whatever the mode.
                if (i == 0)
                {
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstPoint1.X, firstPoint.Y, firstPoint1.Z), SpeedType.Routing, false));
                    machinePositions.Add(new MachiningSpeedPoint(firstPoint1, SpeedType.Lead, false));
                }
                else
                {
                    // In alternating mode later rings continue from the end of the previous ring
                    // with no exit. Modes 1 and 2 go out to the retract line, across, and back in.
                    if (machiningDirection == 1 || machiningDirection == 2)
                    {
                        //有前后铣的
                        var lastMachinePoint = machinePositions[machinePositions.Count - 1];
                        var lastPoint = lastMachinePoint.Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, firstPoint.Y, lastPoint.Z), SpeedType.Routing, false));
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstPoint1.X, firstPoint.Y, lastPoint.Z), SpeedType.Routing, false));
                        machinePositions.Add(new MachiningSpeedPoint(firstPoint1, SpeedType.Lead, false));
                    }
                }

                tempList.ForEach(t =>
                {
                    // Ring points take the tool's machining speed as adjusted by the advance
                    // settings.
                    machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.Default, false, ParamCommonHelper.GetMachineSpeed(Tool.MachingSpeed, AdvanceEnable, AdvanceSetting)));
                });
            }

            //变向
            var lastMachinePoint1 = machinePositions[machinePositions.Count - 1];
            // Leaves the last ring to the retract line, so the next depth layer starts from
            // outside the slot.
            var lastPoint1 = lastMachinePoint1.Point;
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint1.X, firstPoint.Y, lastPoint1.Z), SpeedType.Routing, false));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            // camDepth is the total slot depth. Every layer below replaces the Z of each XY point
            // with its own negative depth.
            double camDepth = param.Depth;
            double camSafeHeight = Tool.SafeDist;
            //写Z方向加工点
            if (machinePositions.Count > 0)
            {
                #region 0 排序Z方向

                #region 0.1 防止排序多余最上面一步比较快的问题

                double doDepthNumAll = 0;//本次需要加工的深度
                // The first layer may use the advance FirstMachingDepth, but only when it is
                // positive and less than SingleMaxMachingDepth. Otherwise it uses the normal step.
                var doDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isDriectionSetting, false, AdvanceEnable, AdvanceSetting);
                var doDepthFirst = doDepth;
                if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
                {
                    doDepthFirst = AdvanceSetting.FirstMachingDepth;
                }
                // Layers = 1 + ceil((depth - first) / step). For example, depth 12, first 5 and
                // step 4 give 1 + ceil(7 / 4) = 3 layers at 5, 9 and 13, the last clamped to 12. A
                // depth at or below the first step gives one layer at full depth.
                var doDepthNum = 1;
                if (camDepth > doDepthFirst)
                {
                    doDepthNum += (int)Math.Ceiling((camDepth - doDepthFirst) / (doDepth));
                }
                Vector3 zCoorSafe = new Vector3(0, 0, camSafeHeight);
                for (int k = 0; k < doDepthNum; k++)
                {
                    if (k == 0)
                    {
                        doDepthNumAll += doDepthFirst;
                    }
                    else
                    {
                        doDepthNumAll += doDepth;
                    }

                    if (doDepthNumAll > camDepth)
                    {
                        doDepthNumAll = camDepth;
                    }

                    Vector3 zCoor = new Vector3(0, 0, -doDepthNumAll);

                    #endregion
                    // Every point in a layer has the same depth, so the Routing moves above leave
                    // the slot sideways along Y to the retract line rather than lifting in Z.
                    // Layers follow each other with no lift between them.
                    machinePositions.ForEach(p => { machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, false, p.MillingSpeed)); });
                }

                #region 0.1 防止排序多余最上面一步比较快的问题

                // The only Z lifts are one safe-height point above the first position and one
                // above the last. The safe height is SafeDist above Z 0.
                var firstPoint1 = machinePositions[0].Point;
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(firstPoint1.X, firstPoint1.Y, 0) + zCoorSafe, SpeedType.Routing, false));
                var endPoint = machinePositions[machinePositions.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, 0) + zCoorSafe, SpeedType.Routing, false));

                #endregion

                #endregion
            }

            #region 镜像处理

            //镜像初始化
            Vector3 zMirrorVector = new Vector3(0, 0, 0);
            // Top or bottom face output is flipped in Z here. Edge-face output is instead
            // converted through the face mapping in the else branch.
            int zMirrorUp = 1;
            OperatePlaneFlags targetFace = param.CurMachiningFace;
            double thickness = result.Item1.Thickness;
            double maxX = result.Item1.MaxX;
            double minX = result.Item1.MinX;
            double maxY = result.Item1.MaxY;
            double minY = result.Item1.MinY;
            double length = result.Item1.Length;
            double width = result.Item1.Width;
            if (targetFace == OperatePlaneFlags.NonFace)
            {
                targetFace = param.Direction;
            }
            // On the top face Z becomes thickness + z. On the bottom face Z becomes -z with no
            // shift, so depth points sit above Z 0 and the safe points below it.
            if (targetFace == OperatePlaneFlags.UpFace || targetFace == OperatePlaneFlags.DownFace)
            {
                //置Z为0，判断镜像功能是否打开
                if (targetFace == OperatePlaneFlags.UpFace)
                {
                    zMirrorVector = new Vector3(0, 0, thickness);
                    zMirrorUp = 1;
                }
                else if (targetFace == OperatePlaneFlags.DownFace)
                {
                    zMirrorVector = new Vector3(0, 0, 0);
                    zMirrorUp = -1;
                }
                //镜像处理
                for (int i = 0; i < machinePositionsResult.Count; i++)
                {
                    var tempPoint = machinePositionsResult[i].Point;
                    // For example, thickness 18 and z = -5 give 13 on the top face, and 5 on the
                    // bottom face.
                    Vector3 tempPointMirror = new Vector3(tempPoint.X, tempPoint.Y, zMirrorUp * tempPoint.Z) + zMirrorVector;
                    machinePositionsResult[i] = new MachiningSpeedPoint(tempPointMirror, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }

                //镜像上下面
                if (paramDirection != OperatePlaneFlags.FrontFace)
                {
                    // When the drilling Direction is not FrontFace, the finished points are
                    // rotated about curPanelSimple by the angle between FrontFace and
                    // slotBase.ParamObj.Direction.
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FrontFace, slotBase.ParamObj.Direction);
                    var pResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, curPanelSimple, machinePositionsResult);
                    machinePositionsResult = pResult.Item2;
                }

                return machinePositionsResult;
            }
            else
            {
                // Edge faces: curPositionFacePanel is the edge's coordinate on panelSimple, moved
                // inwards by OffsetDistance. For example, BackFace with MinY 0 and offset 9 gives
                // 9. It stays 0 if the face is none of the four sides.
                double faceOffset = param.OffsetDistance;
                List<MachiningSpeedPoint> machiningPositionsFacePanelX = new List<MachiningSpeedPoint>();
                double curPositionFacePanel = 0;//获取实际坐标值差
                if (curMachiningFace == OperatePlaneFlags.BackFace)
                {
                    curPositionFacePanel = panelSimple.MinY + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.FrontFace)
                {
                    curPositionFacePanel = panelSimple.MaxY - faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.LeftFace)
                {
                    curPositionFacePanel = panelSimple.MinX + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.RightFace)
                {
                    curPositionFacePanel = panelSimple.MaxX - faceOffset;
                }
                foreach (var p in machinePositionsResult)
                {
                    netDxf.Vector2 point = new netDxf.Vector2(p.Point.X, p.Point.Y);
                    // Each flat (X, Y, depth) point is mapped into panel space. The mapping uses
                    // the view face, the target face, the edge position and both the view panel
                    // bounds and panelSimple's bounds.
                    Vector3 vec = GeoMathUtil.GetVector3FromVertexByFaceNormal(calVertesesFaceType, curMachiningFace, curPositionFacePanel, 0, point, p.Point.Z, minX, minY, maxX, maxY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, width, length);
                    machiningPositionsFacePanelX.Add(new MachiningSpeedPoint(new Vector3(vec.X, vec.Y, vec.Z), p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                }

                return machiningPositionsFacePanelX;
            }

            #endregion
        }

        #endregion


        #region 铣边带

        /// <summary>
        /// Edge-band variant of the straight path: a single tool-radius offset of the outline,
        /// entered and left along the retract line and cut in repeated depth layers. Unlike the
        /// plain variant, it lifts to safe height between layers.
        /// </summary>
        List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsClearEdge()
        {
            CDoorHingeParam camParam = (CDoorHingeParam)this.ParamSource;
            OperatePlaneFlags paramDirection = camParam.Direction;//非常重要的理解： Direction为打孔的钻杯方向
            OperatePlaneFlags curFace = camParam.CurFace;
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;
            OperatePlaneFlags calVertesesFaceType = paramDirection;

            bool isDriectionSetting = false;
            if (curMachiningFace == OperatePlaneFlags.NonFace)
            {
                curMachiningFace = camParam.Direction;//加工面为基准方向
                isDriectionSetting = true;
            }

            var result = default(Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic>);
            if (curMachiningFace == OperatePlaneFlags.UpFace || curMachiningFace == OperatePlaneFlags.DownFace)
            {
                //向下钻孔
                calVertesesFaceType = OperatePlaneFlags.FrontFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }
            else
            {
                //向侧面钻孔
                calVertesesFaceType = OperatePlaneFlags.BackFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }
            var vertexes = result.Item2;
            var lst3d = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
            PanelSimpleForRotate curPanelSimple = result.Item1;
            CDoorHingeParam param = result.Item3;
            // Same retract direction rule as the plain variant. Here firstPoint is pushed from the
            // raw first vertex, with no half-diameter inset.
            Vector2 baseVector2 = new Vector2(0, 1);
            if (curMachiningFace != OperatePlaneFlags.UpFace && curMachiningFace != OperatePlaneFlags.DownFace && curFace == OperatePlaneFlags.DownFace)
            {
                baseVector2 = new Vector2(0, -1);
            }
            //如果Poyline不是逆时针的，换成逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(lst3d))//判断逆时针 
            {
                lst3d.Reverse();
            }

            double cutterR = Tool.Diameter;//刀具直径
            //无单偏，边带起始点已经做过偏移了
            Vector2 lineVectorFirst = vertexes[0].Position;

            // firstPoint again only provides the retract-line Y for the entry and exit moves.
            double safeDis = CommonHelper.GetSideAvoidDistance(Tool, paramStation, true);
            var firstPoint = GeoMathUtil.MovePointAlongVector(lineVectorFirst, baseVector2, safeDis);//起点安全位置

            NceCrcApi.crc_t dif = default(NceCrcApi.crc_t);
            // There is only one offset outline and no inner rings, so slot sizes are not checked.
            // An empty or one-point result would fail at the index below.
            var camPoylines = GeoMathUtil.PoylinePtVsDoCrc(lst3d, dif, cutterR / 2, default(NceCrcApi.insert_t), false);

            // Only direction 2 (after the top-face swap) reverses the path. With a single path,
            // modes 0 and 1 both cut in offset order.
            int machiningDirection = camParam.ForwardOrBackwardMilling;
            if (curMachiningFace == OperatePlaneFlags.UpFace)
            {
                if (machiningDirection == 1)
                {
                    machiningDirection = 2;
                }
                else if (machiningDirection == 2)
                {
                    machiningDirection = 1;
                }
            }
            // The list is reversed in place before the entry point is read, so the entry is always
            // at whichever end is cut first.
            if (machiningDirection == 2)
            {
                camPoylines.Reverse();
            }

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            //前后下刀
            var firstPoint1 = camPoylines[0];
            // Entry: over the start on the retract line, then a Lead move to the start.
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstPoint1.X, firstPoint.Y, firstPoint1.Z), SpeedType.Routing, false));
            machinePositions.Add(new MachiningSpeedPoint(firstPoint1, SpeedType.Lead, false));

            camPoylines.ForEach(t =>
            {
                machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.Default, false, ParamCommonHelper.GetMachineSpeed(Tool.MachingSpeed, AdvanceEnable, AdvanceSetting)));
            });
            // Exit: out to the retract line at the end of the path.
            var firstPoint2 = camPoylines[camPoylines.Count - 1];
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(firstPoint2.X, firstPoint.Y, firstPoint2.Z), SpeedType.Routing, false));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            double camDepth = param.Depth;
            double camSafeHeight = Tool.SafeDist;
            //写Z方向加工点
            if (machinePositions.Count > 0)
            {
                #region 0 排序Z方向

                #region 0.1 防止排序多余最上面一步比较快的问题

                double doDepthNumAll = 0;//本次需要加工的深度
                // Step-down depths follow the same first-step rule and layer count as the plain
                // variant.
                var doDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isDriectionSetting, false, AdvanceEnable, AdvanceSetting);
                var doDepthFirst = doDepth;
                if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
                {
                    doDepthFirst = AdvanceSetting.FirstMachingDepth;
                }
                var doDepthNum = 1;
                if (camDepth > doDepthFirst)
                {
                    doDepthNum += (int)Math.Ceiling((camDepth - doDepthFirst) / (doDepth));
                }
                Vector3 zCoorSafe = new Vector3(0, 0, camSafeHeight);
                for (int k = 0; k < doDepthNum; k++)
                {
                    if (k == 0)
                    {
                        doDepthNumAll += doDepthFirst;
                    }
                    else
                    {
                        doDepthNumAll += doDepth;
                    }

                    if (doDepthNumAll > camDepth)
                    {
                        doDepthNumAll = camDepth;
                    }

                    Vector3 zCoor = new Vector3(0, 0, -doDepthNumAll);
                    // From the second layer on, the tool lifts at the end of the previous layer
                    // before moving over the start. Each layer is therefore a separate lift, move
                    // and descent.
                    if (machinePositionsResult.Count > 0)
                    {
                        var lastPoint = machinePositionsResult[machinePositionsResult.Count - 1];
                        var lastP = lastPoint.Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(lastP.X, lastP.Y, 0) + zCoorSafe, SpeedType.Routing, false));
                    }
                    // Moves at safe height above machinePositions[0], which is the entry point on
                    // the retract line rather than the slot start.
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + zCoorSafe, SpeedType.Routing, false));
                    #endregion
                    machinePositions.ForEach(p =>
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                    });
                }
                #region 0.1 防止排序多余最上面一步比较快的问题
                // Final lift above the exit point of the last layer.
                var endPoint = machinePositions[machinePositions.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, 0) + zCoorSafe, SpeedType.Routing, false));
                #endregion
                #endregion
            }

            #region 镜像处理

            //镜像初始化
            Vector3 zMirrorVector = new Vector3(0, 0, 0);
            int zMirrorUp = 1;
            // Same Z flip, rotation and edge-face mapping as the plain variant, applied to this
            // variant's layered points.
            OperatePlaneFlags targetFace = param.CurMachiningFace;
            double thickness = result.Item1.Thickness;
            double maxX = result.Item1.MaxX;
            double minX = result.Item1.MinX;
            double maxY = result.Item1.MaxY;
            double minY = result.Item1.MinY;
            double length = result.Item1.Length;
            double width = result.Item1.Width;
            if (targetFace == OperatePlaneFlags.NonFace)
            {
                targetFace = param.Direction;
            }
            if (targetFace == OperatePlaneFlags.UpFace || targetFace == OperatePlaneFlags.DownFace)
            {
                //置Z为0，判断镜像功能是否打开
                if (targetFace == OperatePlaneFlags.UpFace)
                {
                    zMirrorVector = new Vector3(0, 0, thickness);
                    zMirrorUp = 1;
                }
                else if (targetFace == OperatePlaneFlags.DownFace)
                {
                    zMirrorVector = new Vector3(0, 0, 0);
                    zMirrorUp = -1;
                }
                //镜像处理
                for (int i = 0; i < machinePositionsResult.Count; i++)
                {
                    var tempPoint = machinePositionsResult[i].Point;
                    Vector3 tempPointMirror = new Vector3(tempPoint.X, tempPoint.Y, zMirrorUp * tempPoint.Z) + zMirrorVector;
                    machinePositionsResult[i] = new MachiningSpeedPoint(tempPointMirror, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }
                //镜像上下面
                if (paramDirection != OperatePlaneFlags.FrontFace)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FrontFace, slotBase.ParamObj.Direction);
                    var pResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, curPanelSimple, machinePositionsResult);
                    machinePositionsResult = pResult.Item2;
                }
                return machinePositionsResult;
            }
            else
            {
                // Edge-face placement uses the same panelSimple edges and OffsetDistance rule as
                // the plain variant.
                double faceOffset = param.OffsetDistance;
                List<MachiningSpeedPoint> machiningPositionsFacePanelX = new List<MachiningSpeedPoint>();
                double curPositionFacePanel = 0;//获取实际坐标值差
                if (curMachiningFace == OperatePlaneFlags.BackFace)
                {
                    curPositionFacePanel = panelSimple.MinY + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.FrontFace)
                {
                    curPositionFacePanel = panelSimple.MaxY - faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.LeftFace)
                {
                    curPositionFacePanel = panelSimple.MinX + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.RightFace)
                {
                    curPositionFacePanel = panelSimple.MaxX - faceOffset;
                }
                foreach (var p in machinePositionsResult)
                {
                    netDxf.Vector2 point = new netDxf.Vector2(p.Point.X, p.Point.Y);
                    Vector3 vec = GeoMathUtil.GetVector3FromVertexByFaceNormal(calVertesesFaceType, curMachiningFace, curPositionFacePanel, 0, point, p.Point.Z, minX, minY, maxX, maxY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, width, length);
                    machiningPositionsFacePanelX.Add(new MachiningSpeedPoint(new Vector3(vec.X, vec.Y, vec.Z), p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                }
                return machiningPositionsFacePanelX;
            }

            #endregion
        }

        #endregion

        #endregion

        #region 圆弧划痕
        /// <summary>
        /// 圆弧划痕常规
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetCircularMachingPoints()
        {
            // Clears the slot with closed loops from the outline inwards, plus a centre line or
            // point when the middle is left. It then cuts them centre-first at each depth and
            // places the result on the machining face.
            CDoorHingeParam camParam = (CDoorHingeParam)this.ParamSource;
            double camDepth = camParam.Depth;//深度
            double camLength = camParam.Length;//长度
            double camWidth = camParam.Width;//宽度

            // Fixed at 0, so the centre path below always lies along X or Y.
            double camAngle = 0;//角度
            OperatePlaneFlags paramDirection = camParam.Direction;//非常重要的理解： Direction为打孔的钻杯方向
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;
            OperatePlaneFlags selectedFace = paramDirection;

            // The face fallback mirrors the other generators. The depth step below is always
            // computed with true, whatever the face.
            if (curMachiningFace == OperatePlaneFlags.NonFace)
            {
                curMachiningFace = camParam.Direction;//加工面为基准方向
            }

            var result = default(Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic>);
            if (curMachiningFace == OperatePlaneFlags.UpFace || curMachiningFace == OperatePlaneFlags.DownFace)
            {
                //向下钻孔
                selectedFace = OperatePlaneFlags.FrontFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, selectedFace);
            }
            else
            {
                //向侧面钻孔
                selectedFace = OperatePlaneFlags.BackFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, selectedFace);
            }

            var vertexes = result.Item2;
            var lst3d = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
            // Closes the polyline by repeating the first point, so the offsets produce closed
            // loops.
            lst3d.Add(new Vector3(lst3d[0].X, lst3d[0].Y, lst3d[0].Z));
            PanelSimpleForRotate curPanelSimple = result.Item1;
            CDoorHingeParam param = result.Item3;

            // point1 is the centre of the outline's bounding box. It is used for the centre pass
            // and as the fallback start.
            double xMin = lst3d.Min(p => p.X);
            double xMax = lst3d.Max(p => p.X);
            double yMin = lst3d.Min(p => p.Y);
            double yMax = lst3d.Max(p => p.Y);
            Vector3 point1 = new Vector3();
            point1.Z = 0;
            point1.X = (xMin + xMax) / 2;
            point1.Y = (yMin + yMax) / 2;

            NceCrcApi.crc_t dif = default(NceCrcApi.crc_t);
            //如果Poyline不是逆时针的，换成逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(lst3d))//判断逆时针 
            {
                lst3d.Reverse();
            }

            // Mode 3 keeps the counterclockwise loop and mode 4 reverses it. On the top face the
            // two are swapped, because viewing from above inverts the winding.
            bool haveCrcInShare = camParam.ForwardOrBackwardMilling == 3;//顺铣
            if (camParam.ForwardOrBackwardMilling == 4)//逆铣
            {
                haveCrcInShare = false;
            }
            if (curMachiningFace == OperatePlaneFlags.UpFace)
            {
                if (camParam.ForwardOrBackwardMilling == 3)
                {
                    haveCrcInShare = false;
                }
                else if (camParam.ForwardOrBackwardMilling == 4)
                {
                    haveCrcInShare = true;
                }
            }

            // Reversing the loop to clockwise also needs the compensation side switched to 左补偿, so
            // the offsets still go inwards.
            if (!haveCrcInShare)
            {
                dif = NceCrcApi.crc_t.左补偿;
                lst3d.Reverse();
            }

            double camSafeHeight = Tool.SafeDist;
            double cutterR = Tool.Diameter;//刀具直径
            double firstSpacing = 1;
            // The first loop is offset by the tool radius plus 1 from the outline, leaving a 1 mm
            // gap.
            double offsetDis = cutterR / 2 + firstSpacing;//第一圈偏移距离
            List<List<Vector3>> lstCutPaths = new List<List<Vector3>>();
            List<Vector3> firstPath = new List<Vector3>();
            double remainLength = camLength;
            double remainWidth = camWidth;
            // remainRadius, remainLength and remainWidth track the uncut inner region. For
            // example, a 40 x 20 slot with a 6 mm tool starts at radius 10 > 4. After the first
            // loop, 10 - 7 = 3, 40 - 14 = 26 and 20 - 14 = 6 remain.
            double remainRadius = Math.Min(remainLength, remainWidth) / 2;
            if (remainRadius > offsetDis)
            {
                // If half the shorter side is not larger than the first offset, no loop is made,
                // and the later loops are skipped because they need one to offset from.
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(lst3d, ref firstPath, dif, offsetDis, default(NceCrcApi.insert_t));
                remainRadius -= cutterR + firstSpacing;
                remainLength -= cutterR * 2 + firstSpacing * 2;
                remainWidth -= cutterR * 2 + firstSpacing * 2;
                lstCutPaths.Add(firstPath);
            }

            //步距
            double stepping = CommonPosUtil.GetCutLengthForDiameter(cutterR, paramStation.SlotToolSpacing, true);
            // Every later loop is offset from the previous one by one step of the slot tool
            // spacing.
            offsetDis = stepping;
            // Sets the number of further loops so that they cover remainRadius. A value of 0 or
            // less gives none.
            int stepNum = (int)Math.Ceiling(remainRadius / stepping);
            bool needCenterPath = false;
            for (int i = 0; i < stepNum; i++)
            {
                if (lstCutPaths.Count >= 1)
                {
                    // On the last step, when less than half a step (plus 0.1) remains, the final
                    // loop is skipped and a centre pass is made instead. For example, with 3
                    // remaining and a step of 8, 2.9 < 4 selects the centre.
                    if (i == stepNum - 1 && remainRadius - 0.1 < offsetDis / 2)
                    {
                        needCenterPath = true;
                        break;
                    }
                    List<Vector3> offsetPath = new List<Vector3>();
                    // Loops chain from the latest one, so each shrinks by one step and the
                    // remaining sizes shrink by two steps.
                    GeoMathUtil.PoylinePtVsDoCrcJudgeException(lstCutPaths[lstCutPaths.Count - 1], ref offsetPath, dif, offsetDis, default(NceCrcApi.insert_t));
                    remainRadius -= offsetDis;
                    remainLength -= offsetDis * 2;
                    remainWidth -= offsetDis * 2;
                    lstCutPaths.Add(offsetPath);
                }
            }

            //中间剩余部分
            if (needCenterPath && lstCutPaths.Count > 0)
            {
                List<Vector3> centerPath = new List<Vector3>();
                // If the remaining region's half-diagonal is within the tool radius (with 0.1
                // margin), a single plunge at the centre is enough. For example, 26 x 6 gives
                // sqrt(169 + 9) ≈ 13.3, so a line is needed.
                if (Math.Sqrt(remainLength * remainLength * 0.25 + remainWidth * remainWidth * 0.25) - 0.1 < cutterR / 2)
                {
                    centerPath.Add(point1);
                }
                else
                {
                    Vector3 sidePoint1;
                    Vector3 sidePoint2;
                    // The centre line runs along the longer remaining side, reaching half that
                    // side's length each way from point1. For example, 26 long gives points at X ±
                    // 13.
                    if (remainLength > remainWidth)
                    {
                        sidePoint1 = new Vector3(point1.X + Math.Cos(camAngle * MathHelper.DegToRad) * remainLength / 2, point1.Y + Math.Sin(camAngle * MathHelper.DegToRad) * remainLength / 2, 0);
                        sidePoint2 = new Vector3(point1.X + Math.Cos((camAngle + 180) * MathHelper.DegToRad) * remainLength / 2, point1.Y + Math.Sin((camAngle + 180) * MathHelper.DegToRad) * remainLength / 2, 0);
                    }
                    else
                    {
                        sidePoint1 = new Vector3(point1.X + Math.Cos((camAngle + 90) * MathHelper.DegToRad) * remainWidth / 2, point1.Y + Math.Sin((camAngle + 90) * MathHelper.DegToRad) * remainWidth / 2, 0);
                        sidePoint2 = new Vector3(point1.X + Math.Cos((camAngle - 90) * MathHelper.DegToRad) * remainWidth / 2, point1.Y + Math.Sin((camAngle - 90) * MathHelper.DegToRad) * remainWidth / 2, 0);
                    }
                    // Measured from the last point of the innermost loop. The nearer side point
                    // ends up last after the reverse below.
                    Vector3 lastPathPoint = lstCutPaths.LastOrDefault().LastOrDefault();
                    if (Vector3.DistanceXY(lastPathPoint, sidePoint1) < Vector3.DistanceXY(lastPathPoint, sidePoint2))
                    {
                        centerPath.Add(sidePoint1);
                        centerPath.Add(sidePoint2);
                    }
                    else
                    {
                        centerPath.Add(sidePoint2);
                        centerPath.Add(sidePoint1);
                    }
                    centerPath.Reverse();
                }
                lstCutPaths.Add(centerPath);
            }

            // startPoint is the first point of the last path, or point1 when there is none. It is
            // added at both ends before the whole list is reversed, giving start, centre, inner
            // loops, outer loop, start.
            Vector3 startPoint = point1;
            if (lstCutPaths.Count > 0 && lstCutPaths[lstCutPaths.Count - 1].Count > 0)
            {
                startPoint = lstCutPaths[lstCutPaths.Count - 1][0];
            }
            lstCutPaths.Insert(0, new List<Vector3>() { startPoint });
            lstCutPaths.Add(new List<Vector3>() { startPoint });
            lstCutPaths.Reverse();

            Vector3 zCoorSafe = new Vector3(0, 0, camSafeHeight);
            //写Z方向加工点
            double doDepthNumAll = 0;//本次需要加工的深度
            // The depth step is always computed with true here.
            var doDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, true, false, AdvanceEnable, AdvanceSetting);
            var doDepthFirst = doDepth;
            if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
            {
                doDepthFirst = AdvanceSetting.FirstMachingDepth;
            }
            var doDepthNum = 1;
            if (camDepth > doDepthFirst)
            {
                doDepthNum += (int)Math.Ceiling((camDepth - doDepthFirst) / (doDepth));
            }
            List<List<MachiningSpeedPoint>> lstDepthCutList = new List<List<MachiningSpeedPoint>>();
            for (int k = 0; k < doDepthNum; k++)
            {
                if (k == 0)
                {
                    doDepthNumAll += doDepthFirst;
                }
                else
                {
                    doDepthNumAll += doDepth;
                }

                if (doDepthNumAll > camDepth)
                {
                    doDepthNumAll = camDepth;
                }

                Vector3 zCoor = new Vector3(0, 0, -doDepthNumAll);
                List<MachiningSpeedPoint> machinePositionsCutList = new List<MachiningSpeedPoint>();
                lstCutPaths.ForEach(p =>
                {
                    p.ForEach(pp =>
                    {
                        // All loop points use the Default speed type with feed 0 at this stage.
                        machinePositionsCutList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.Default, false, 0));
                    });
                });
                if (machinePositionsCutList.Count > 0)
                {
                    // Each layer begins with a Lead move into its first point.
                    machinePositionsCutList[0] = new MachiningSpeedPoint(machinePositionsCutList[0].Point, SpeedType.Lead, machinePositionsCutList[0].CanXYZGanged, 0);
                }
                // The trailing return to startPoint is dropped on the last layer only. Earlier
                // layers return there, so the next layer can start with no lift.
                if (k == doDepthNum - 1)
                {
                    machinePositionsCutList.RemoveAt(machinePositionsCutList.Count - 1);
                }
                lstDepthCutList.Add(machinePositionsCutList);
            }

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            for (int i = 0; i < lstDepthCutList.Count; i++)
            {
                // Consecutive layers that start within the tool diameter (plus 0.1) of where the
                // previous one ended are joined directly. An UpHeightForLamination above 0 adds a
                // short lift there.
                if (machinePositionsResult.Count > 0)
                {
                    var lastPoint = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                    var nextPoint = lstDepthCutList[i][0].Point;
                    if (Vector3.DistanceXY(lastPoint, nextPoint) < cutterR + 0.1)
                    {
                        if (paramStation.UpHeightForLamination > 0)
                        {
                            Vector3 zLamination = new Vector3(0, 0, paramStation.UpHeightForLamination);
                            machinePositionsResult.Add(new MachiningSpeedPoint(lastPoint + zLamination, SpeedType.Default, false, 0));
                        }
                    }
                    else
                    {
                        // Layers that start further away are linked by a lift to safe height and a
                        // move over the next start.
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, lastPoint.Y, 0) + zCoorSafe, SpeedType.Lead, false, 0));
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(nextPoint.X, nextPoint.Y, 0) + zCoorSafe, SpeedType.Routing, false, 0));
                    }
                }
                machinePositionsResult.AddRange(lstDepthCutList[i]);
            }

            // Adds a safe-height point above the first and the last point. The first is then
            // changed to Lead.
            if (machinePositionsResult.Count > 0)
            {
                var firstPoint2 = machinePositionsResult[0].Point;
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(firstPoint2.X, firstPoint2.Y, 0) + zCoorSafe, SpeedType.Default, false, 0));
                var endPoint = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, 0) + zCoorSafe, SpeedType.Default, false, 0));
            }
            if (machinePositionsResult.Count > 0)
            {
                machinePositionsResult[0] = new MachiningSpeedPoint(machinePositionsResult[0].Point, SpeedType.Lead, machinePositionsResult[0].CanXYZGanged, 0);
            }

            #region 镜像处理

            //镜像初始化
            Vector3 zMirrorVector = new Vector3(0, 0, 0);
            int zMirrorUp = 1;
            // Top or bottom output is flipped in Z and rotated, and edge-face output is mapped
            // through panelSimple, in the same way as the straight-pass generators.
            OperatePlaneFlags targetFace = param.CurMachiningFace;
            double thickness = result.Item1.Thickness;
            double maxX = result.Item1.MaxX;
            double minX = result.Item1.MinX;
            double maxY = result.Item1.MaxY;
            double minY = result.Item1.MinY;
            double length = result.Item1.Length;
            double width = result.Item1.Width;
            if (targetFace == OperatePlaneFlags.NonFace)
            {
                targetFace = param.Direction;
            }
            if (targetFace == OperatePlaneFlags.UpFace || targetFace == OperatePlaneFlags.DownFace)
            {
                //置Z为0，判断镜像功能是否打开
                if (targetFace == OperatePlaneFlags.UpFace)
                {
                    zMirrorVector = new Vector3(0, 0, thickness);
                    zMirrorUp = 1;
                }
                else if (targetFace == OperatePlaneFlags.DownFace)
                {
                    zMirrorVector = new Vector3(0, 0, 0);
                    zMirrorUp = -1;
                }
                //镜像处理
                for (int i = 0; i < machinePositionsResult.Count; i++)
                {
                    var tempPoint = machinePositionsResult[i].Point;
                    Vector3 tempPointMirror = new Vector3(tempPoint.X, tempPoint.Y, zMirrorUp * tempPoint.Z) + zMirrorVector;
                    machinePositionsResult[i] = new MachiningSpeedPoint(tempPointMirror, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }
                //镜像上下面
                if (paramDirection != OperatePlaneFlags.FrontFace)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FrontFace, slotBase.ParamObj.Direction);
                    var pResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, curPanelSimple, machinePositionsResult);
                    machinePositionsResult = pResult.Item2;
                }
                return machinePositionsResult;
            }
            else
            {
                double faceOffset = param.OffsetDistance;
                List<MachiningSpeedPoint> machiningPositionsFacePanelX = new List<MachiningSpeedPoint>();
                double curPositionFacePanel = 0;//获取实际坐标值差
                if (curMachiningFace == OperatePlaneFlags.BackFace)
                {
                    curPositionFacePanel = panelSimple.MinY + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.FrontFace)
                {
                    curPositionFacePanel = panelSimple.MaxY - faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.LeftFace)
                {
                    curPositionFacePanel = panelSimple.MinX + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.RightFace)
                {
                    curPositionFacePanel = panelSimple.MaxX - faceOffset;
                }
                foreach (var p in machinePositionsResult)
                {
                    netDxf.Vector2 point = new netDxf.Vector2(p.Point.X, p.Point.Y);
                    Vector3 vec = GeoMathUtil.GetVector3FromVertexByFaceNormal(selectedFace, curMachiningFace, curPositionFacePanel, 0, point, p.Point.Z, minX, minY, maxX, maxY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, width, length);
                    machiningPositionsFacePanelX.Add(new MachiningSpeedPoint(new Vector3(vec.X, vec.Y, vec.Z), p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                }
                return machiningPositionsFacePanelX;
            }

            #endregion
        }

        #endregion

        #region 前后铣 对称顶部

        /// <summary>
        /// Edge-band closed-loop variant: one tool-radius offset loop whose start is moved to the
        /// second vertex. It may add a second corner loop when the clear-edge tool is small, and is
        /// then cut in depth layers with no lifts between them.
        /// </summary>
        List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsCircleClearEdge()
        {
            CDoorHingeParam camParam = (CDoorHingeParam)this.ParamSource;
            OperatePlaneFlags paramDirection = camParam.Direction;//非常重要的理解： Direction为打孔的钻杯方向
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;
            OperatePlaneFlags calVertesesFaceType = paramDirection;

            bool isDriectionSetting = false;
            if (curMachiningFace == OperatePlaneFlags.NonFace)
            {
                curMachiningFace = camParam.Direction;//加工面为基准方向
                isDriectionSetting = true;
            }

            var result = default(Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic>);
            if (curMachiningFace == OperatePlaneFlags.UpFace || curMachiningFace == OperatePlaneFlags.DownFace)
            {
                //向下钻孔
                calVertesesFaceType = OperatePlaneFlags.FrontFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }
            else
            {
                //向侧面钻孔
                calVertesesFaceType = OperatePlaneFlags.BackFace;
                result = GetVertexesFromParam(SpacialSlotViewVertexType.PolylineOpenList, calVertesesFaceType);
            }

            var vertexes = result.Item2;
            var lst3d = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
            PanelSimpleForRotate curPanelSimple = result.Item1;
            CDoorHingeParam param = result.Item3;

            //如果Poyline不是逆时针的，换成逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(lst3d))//判断逆时针 
            {
                lst3d.Reverse();
            }

            double cutterR = Tool.Diameter;//刀具直径
            NceCrcApi.crc_t dif = default(NceCrcApi.crc_t);
            // The loop is offset by the tool radius only, with no extra gap and no inner loops.
            var camPoylines = GeoMathUtil.PoylinePtVsDoCrc(lst3d, dif, cutterR / 2, default(NceCrcApi.insert_t), false);
            //起点后移一个点并闭合
            camPoylines.Add(new Vector3(camPoylines[0].X, camPoylines[0].Y, camPoylines[0].Z));
            // Moves the start to the second point and closes the loop. For example, [A, B, C, D]
            // becomes [B, C, D, A] and then [B, C, D, A, B].
            camPoylines.RemoveAt(0);
            camPoylines.Add(new Vector3(camPoylines[0].X, camPoylines[0].Y, camPoylines[0].Z));

            // Both tools are looked up by number in CTool.Tools. A tool that is not found makes
            // the corner loop below impossible.
            var mainTool = CTool.Tools.FirstOrDefault(t => t.Number == camParam.ToolNo);
            var clearEdgeTool = CTool.Tools.FirstOrDefault(t => t.Number == camParam.ToolNoClearEdge);
            double toolRadius = mainTool != null ? mainTool.Diameter / 2 : 0;
            // cornerRemain is compared with the clear-edge tool's radius. For example, a 10 mm
            // main tool gives 5 + 1 - 5/√2 ≈ 2.46, so a clear-edge tool under about 4.9 mm adds
            // the corner loop.
            double cornerRemain = toolRadius + 1 - toolRadius / Math.Sqrt(2);
            if (mainTool != null && clearEdgeTool != null && clearEdgeTool.Diameter / 2 < cornerRemain)
            {
                // The corner loop is rotated to the second vertex before offsetting, the reverse
                // of the order used for the main loop. It is then appended after the main loop.
                var cornerPoylines = GeoMapHelper.LwPolylineToPolyline(vertexes, false, true);
                cornerPoylines.Add(new Vector3(cornerPoylines[0].X, cornerPoylines[0].Y, cornerPoylines[0].Z));
                cornerPoylines.RemoveAt(0);
                cornerPoylines.Add(new Vector3(cornerPoylines[0].X, cornerPoylines[0].Y, cornerPoylines[0].Z));
                cornerPoylines = GeoMathUtil.PoylinePtVsDoCrc(cornerPoylines, dif, cutterR / 2, default(NceCrcApi.insert_t), false);
                camPoylines.AddRange(cornerPoylines);
            }

            // Same climb/conventional rule as the circular generator, including the top-face swap.
            // Here only the point order is reversed, and the offset side is not switched.
            bool haveCrcInShare = camParam.ForwardOrBackwardMilling == 3;//顺铣
            if (camParam.ForwardOrBackwardMilling == 4)//逆铣
            {
                haveCrcInShare = false;
            }
            if (curMachiningFace == OperatePlaneFlags.UpFace)
            {
                if (camParam.ForwardOrBackwardMilling == 3)
                {
                    haveCrcInShare = false;
                }
                else if (camParam.ForwardOrBackwardMilling == 4)
                {
                    haveCrcInShare = true;
                }
            }

            // Reversing the combined list also reverses the order of the main and corner loops.
            if (!haveCrcInShare)
            {
                camPoylines.Reverse();
            }

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            // The Lead entry repeats the first loop point before the cutting points.
            var firstPoint1 = camPoylines[0];
            machinePositions.Add(new MachiningSpeedPoint(firstPoint1, SpeedType.Lead, false));
            camPoylines.ForEach(t =>
            {
                machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.Default, false, ParamCommonHelper.GetMachineSpeed(Tool.MachingSpeed, AdvanceEnable, AdvanceSetting)));
            });

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            double camDepth = param.Depth;
            double camSafeHeight = Tool.SafeDist;
            //写Z方向加工点
            if (machinePositions.Count > 0)
            {
                #region 0 排序Z方向

                #region 0.1 防止排序多余最上面一步比较快的问题

                double doDepthNumAll = 0;//本次需要加工的深度
                var doDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isDriectionSetting, false, AdvanceEnable, AdvanceSetting);
                var doDepthFirst = doDepth;
                if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
                {
                    doDepthFirst = AdvanceSetting.FirstMachingDepth;
                }
                var doDepthNum = 1;
                if (camDepth > doDepthFirst)
                {
                    doDepthNum += (int)Math.Ceiling((camDepth - doDepthFirst) / (doDepth));
                }
                Vector3 zCoorSafe = new Vector3(0, 0, camSafeHeight);
                for (int k = 0; k < doDepthNum; k++)
                {
                    if (k == 0)
                    {
                        doDepthNumAll += doDepthFirst;
                    }
                    else
                    {
                        doDepthNumAll += doDepth;
                    }

                    if (doDepthNumAll > camDepth)
                    {
                        doDepthNumAll = camDepth;
                    }

                    Vector3 zCoor = new Vector3(0, 0, -doDepthNumAll);

                    #endregion
                    // Every layer repeats the whole loop at its own depth. Consecutive layers join
                    // at the loop's end and start with no lift.
                    machinePositions.ForEach(p => { machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, p.CanXYZGanged, p.MillingSpeed)); });
                }

                #region 0.1 防止排序多余最上面一步比较快的问题

                // The only lifts are at safe height above the first and last points.
                var firstPoint3 = machinePositions[0].Point;
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(firstPoint3.X, firstPoint3.Y, 0) + zCoorSafe, SpeedType.Routing, false));
                var endPoint = machinePositions[machinePositions.Count - 1].Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, 0) + zCoorSafe, SpeedType.Routing, false));

                #endregion

                #endregion
            }

            #region 镜像处理

            //镜像初始化
            Vector3 zMirrorVector = new Vector3(0, 0, 0);
            int zMirrorUp = 1;
            // Z flip, rotation and edge-face mapping are the same as in the other generators.
            OperatePlaneFlags targetFace = param.CurMachiningFace;
            double thickness = result.Item1.Thickness;
            double maxX = result.Item1.MaxX;
            double minX = result.Item1.MinX;
            double maxY = result.Item1.MaxY;
            double minY = result.Item1.MinY;
            double length = result.Item1.Length;
            double width = result.Item1.Width;
            if (targetFace == OperatePlaneFlags.NonFace)
            {
                targetFace = param.Direction;
            }
            if (targetFace == OperatePlaneFlags.UpFace || targetFace == OperatePlaneFlags.DownFace)
            {
                //置Z为0，判断镜像功能是否打开
                if (targetFace == OperatePlaneFlags.UpFace)
                {
                    zMirrorVector = new Vector3(0, 0, thickness);
                    zMirrorUp = 1;
                }
                else if (targetFace == OperatePlaneFlags.DownFace)
                {
                    zMirrorVector = new Vector3(0, 0, 0);
                    zMirrorUp = -1;
                }
                //镜像处理
                for (int i = 0; i < machinePositionsResult.Count; i++)
                {
                    var tempPoint = machinePositionsResult[i].Point;
                    Vector3 tempPointMirror = new Vector3(tempPoint.X, tempPoint.Y, zMirrorUp * tempPoint.Z) + zMirrorVector;
                    machinePositionsResult[i] = new MachiningSpeedPoint(tempPointMirror, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }
                //镜像上下面
                if (paramDirection != OperatePlaneFlags.FrontFace)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FrontFace, slotBase.ParamObj.Direction);
                    var pResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, curPanelSimple, machinePositionsResult);
                    machinePositionsResult = pResult.Item2;
                }
                return machinePositionsResult;
            }
            else
            {
                // Edge faces use panelSimple's edge moved inwards by OffsetDistance. A face that
                // is none of the four sides leaves the position at 0.
                double faceOffset = param.OffsetDistance;
                List<MachiningSpeedPoint> machiningPositionsFacePanelX = new List<MachiningSpeedPoint>();
                double curPositionFacePanel = 0;//获取实际坐标值差
                if (curMachiningFace == OperatePlaneFlags.BackFace)
                {
                    curPositionFacePanel = panelSimple.MinY + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.FrontFace)
                {
                    curPositionFacePanel = panelSimple.MaxY - faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.LeftFace)
                {
                    curPositionFacePanel = panelSimple.MinX + faceOffset;
                }
                else if (curMachiningFace == OperatePlaneFlags.RightFace)
                {
                    curPositionFacePanel = panelSimple.MaxX - faceOffset;
                }
                foreach (var p in machinePositionsResult)
                {
                    netDxf.Vector2 point = new netDxf.Vector2(p.Point.X, p.Point.Y);
                    Vector3 vec = GeoMathUtil.GetVector3FromVertexByFaceNormal(calVertesesFaceType, curMachiningFace, curPositionFacePanel, 0, point, p.Point.Z, minX, minY, maxX, maxY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, width, length);
                    machiningPositionsFacePanelX.Add(new MachiningSpeedPoint(new Vector3(vec.X, vec.Y, vec.Z), p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                }
                return machiningPositionsFacePanelX;
            }
            #endregion
        }

        #endregion

    }
}
