/*
 * Generates tool paths as MachiningSpeedPoint lists for pockets milled inside a panel and for
 * corner clearing. GetRouterMillingInsideMachiningPoints makes the pocket counter-clockwise and
 * clips it to the panel when it nears the edge. For each piece it cuts an inward-offset contour
 * and a zig-zag fill grouped into chains, and CheckIsKnife decides where a move needs a detour or
 * a lift. Pieces touching the edge add edge-band passes, optional side stabs and entry and exit
 * routes through the edge, and the whole list is repeated per depth step.
 * GetClearAngleMachiningPoints stacks offset rings counted by CalDoCrcNum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NceCrcHelper;
using netToolLib;
using netDxf;
using netCore.Model;
using netG;
using netCore.netMap;
using netCore.MachinePoints;
using netDxf.Entities;
using System.Drawing.Drawing2D;

using netModel.netHole.CreatingEditingParam;
using static netCore.CommonHelper;

using Clipper2Lib;
using static NceCrcHelper.NceCrcApi;

namespace netCore.Util
{
    /// <summary>
    /// Holds only static methods and no fields, so state passes through arguments. Several methods
    /// reverse caller-owned lists in place to make them counter-clockwise, and the edge helpers
    /// fill lists passed by ref.
    /// </summary>
    public class InternalMillingHelper
    {
        /// <summary>
        /// 镂铣机、刀旋机内部开槽坐标列表
        /// </summary>
        /// <param name="millingVertexs">开槽顶点</param>
        /// <param name="depth">开槽深度</param> 
        /// <param name="paramStation">背靠压点位方式工艺参数Util类</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetRouterMillingInsideMachiningPoints(List<Vector3> millingVertexs, double depth, double panelheight, double length, double width, netToolLib.CTool machineTool, GlobalProcessParamUtil paramStation, List<netDxf.Vector3> panelOutLinePoints, CCustomDiagramParam customDiagramParam = null)
        {
            // A non-null customDiagramParam switches edge handling to its broken-side, clear-edge
            // and direction options. With null, the DXF edge settings from paramStation are used
            // and the cutting direction stays as the offset produced it.
            bool isCustomDiagram = customDiagramParam != null;   //是否为异型图打孔
                                                                 //安全高度
            double moveSafeDis = machineTool.SafeDist;
            //刀具直径
            double toolDiameter = machineTool.Diameter;
            //刀具下切工作台表面的Z
            Vector3 zCoor = machineTool.OperatePlane == OperatePlaneFlags.Operation_Bottom ? new Vector3(0, 0, depth) : new Vector3(0, 0, panelheight - depth);

            // The left-hand radius offset below and the edge-direction tests in the helpers rely
            // on counter-clockwise vertex order. When the order is clockwise, the caller's list is
            // reversed in place.
            if (!netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
            {
                millingVertexs.Reverse();
            }


            // Retract height for lifts and traverses: SafeDist above the top face when the tool
            // works from the top, else SafeDist below zero. Example: panel 18 with SafeDist 20
            // gives 38 or -20.
            Vector3 upZCoorForO = machineTool.OperatePlane == OperatePlaneFlags.Operation_Top ? new Vector3(0, 0, panelheight + moveSafeDis) : new Vector3(0, 0, -moveSafeDis);
            // gaplen is the distance beyond the panel edge at which edge passes and side stabs
            // start and end.
            double gaplen = GetSideAvoidDistance(machineTool, paramStation, false);
            //定义出边界外的一个矩形轮廓
            double left = panelOutLinePoints.Min(it => it.X);
            // The panel is reduced to its bounding box. These four bounds drive every edge test in
            // this method, with tolerance 0.1 here and 0.00005 inside the edge helpers.
            double right = panelOutLinePoints.Max(it => it.X);
            double top = panelOutLinePoints.Max(it => it.Y);
            double bottom = panelOutLinePoints.Min(it => it.Y);
            //计算开槽坐标与板件轮廓左相交和相差0.1以下直接作为一个图形加工
            List<List<Vector3>> points = new List<List<Vector3>>();
            // By default the whole pocket is a single piece; the clipping below may replace it
            // with several.
            points.Add(millingVertexs);


            // Only a pocket whose bounding box comes within 0.1 of a panel bound is clipped to the
            // outline. The intersection may split it into several polygons. An empty intersection
            // leaves the list as it was.
            if (millingVertexs.Min(it => it.X) < left + 0.1
                || millingVertexs.Max(it => it.X) > right - 0.1
                || millingVertexs.Max(it => it.Y) > top - 0.1
                || millingVertexs.Min(it => it.Y) < bottom + 0.1)
            {
                // The outline is the clip path and closing is requested, so each resulting piece
                // comes back as a ring whose last point repeats its first.
                points = PolygonIntersection(points, new List<List<Vector3>>() { panelOutLinePoints }, true);
            }


            // Three separate outputs: edge-band passes, side stabs for custom diagrams, and the
            // final assembled list. They are joined in a fixed order after the loop.
            List<MachiningSpeedPoint> boardEdgeMillingPositions = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> brokenSideMillingPoints = new List<MachiningSpeedPoint>();
            // toolLength, computed next, is the stepover between fill lines: the diameter minus
            // SlotToolSpacing, or half the diameter when that difference is zero or less. Example:
            // diameter 6 with spacing 1 steps 5; spacing 6 or more steps 3.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            //刀具位置立铣刀长度设置为直径-开槽刀间距
            double toolLength = toolDiameter - paramStation.SlotToolSpacing <= 0.0 ? toolDiameter / 2 : toolDiameter - paramStation.SlotToolSpacing;

            // MinValue acts as a sentinel meaning no piece has been cut yet, so the first piece
            // gets no linking moves. Afterwards it holds the last point of the previous piece that
            // produced points.
            Vector3 lastPoint = new Vector3(double.MinValue, double.MinValue, 0);
            //是否存在正方形
            bool IsHaveSquare = false;

            // lastMachinePositions collects the pocket paths of all pieces in order. points3d
            // keeps the offset contour of the last piece after the loop, where its size decides
            // whether an entry route is built.
            List<MachiningSpeedPoint> lastMachinePositions = new List<MachiningSpeedPoint>();
            List<Vector3> points3d = new List<Vector3>();
            // Each piece is handled alone. A piece counts as touching the panel edge when more
            // than one of its vertices lies within 0.1 of a bounding line, and only such pieces
            // get edge passes.
            for (int i = 0; i < points.Count; i++)
            {
                //判断如果开槽坐标正好是板件大小的矩形，要走板面一周，否则不用走
                if (points[i].Where(it => GeoMathUtil.CompareDouble(it.X, left, 0.1) || GeoMathUtil.CompareDouble(it.X, right, 0.1) || GeoMathUtil.CompareDouble(it.Y, top, 0.1) || GeoMathUtil.CompareDouble(it.Y, bottom, 0.1)).ToList().Count > 1)
                {
                    // Set when any piece touches the edge. After the loop it decides whether side
                    // stabs are placed at the front of the output.
                    IsHaveSquare = true;
                    if (isCustomDiagram)
                    {
                        // Side stabs are produced only when the custom diagram asks for them,
                        // using its own speed and thickness.
                        if (customDiagramParam.NeedBrokenSide)
                        {
                            double brokenSpeed = customDiagramParam.BrokenSkinSpeed;
                            double brokenThickness = customDiagramParam.BrokenSkinThickness;
                            // Side stabs for a piece are collected before its clear-edge pass, and
                            // they end up ahead of all edge passes in the output.
                            GetBrokenPositions(points[i], panelOutLinePoints, toolDiameter, brokenThickness, gaplen, upZCoorForO, zCoor, brokenSpeed, ref brokenSideMillingPoints);
                        }
                        if (customDiagramParam.NeedClearEdge)
                        {
                            double clearEdgeSpeed = customDiagramParam.ClearEdgeSpeed;
                            //排边厚度如果大于刀半径，则用刀半径来排边
                            double clearEdgeThickness = (customDiagramParam.ClearEdgeThickness > 0 && customDiagramParam.ClearEdgeThickness < (toolDiameter / 2)) ? customDiagramParam.ClearEdgeThickness : toolDiameter / 2;
                            // Example of the thickness clamp: with diameter 6 a thickness of 2
                            // stays 2, while 0 or 4 becomes the radius 3.
                            GetBoardEdgeMillingPositions(points[i], panelOutLinePoints, toolDiameter, clearEdgeThickness, gaplen, upZCoorForO, zCoor, clearEdgeSpeed, ref boardEdgeMillingPositions);
                            // Direction value 2 reverses the whole edge list gathered so far,
                            // including passes from earlier pieces, not only this piece's pass.
                            if (customDiagramParam.ClearEdgeDirection == 2)//逆时针
                            {
                                boardEdgeMillingPositions.Reverse();
                            }
                        }
                    }
                    else
                    {
                        // DXF panels get two edge-band passes per touching piece at the same
                        // speed. The first is as wide as the clamped thickness, at most a radius,
                        // and the second is a full diameter wide.
                        double cutSpeed = paramStation.DXFMchineEdgeSpeed;
                            //排边厚度如果大于刀半径，则用刀半径来排边
                            double millEdgeThickness = (paramStation.DXFMillEdgeThickness > 0 && paramStation.DXFMillEdgeThickness < (toolDiameter / 2)) ? paramStation.DXFMillEdgeThickness : toolDiameter / 2;
                        //加工DXF板件轮廓
                        GetBoardEdgeMillingPositions(points[i], panelOutLinePoints, toolDiameter, millEdgeThickness, gaplen, upZCoorForO, zCoor, cutSpeed, ref boardEdgeMillingPositions);
                        //加工切穿
                        GetBoardEdgeMillingPositions(points[i], panelOutLinePoints, toolDiameter, toolDiameter, gaplen, upZCoorForO, zCoor, cutSpeed, ref boardEdgeMillingPositions);
                    }

                }
                // The piece is offset next by a tool radius to the left of travel. For a
                // counter-clockwise polygon that side is inward, so the result is the tool-centre
                // contour that is cut first.
                List<MachiningSpeedPoint> currentMachinePositions = new List<MachiningSpeedPoint>();
                //顺时逆时针倒刀补 真实外形点
                points3d = GeoMathUtil.PoylinePtVsDoCrc(points[i], crc_t.DoubleGLeft, toolDiameter / 2, insert_t.No_Corner, false);

                //第一个路径点从上一个路径的终点开始，直接开槽的话，物理意义上行程最短
                if ((lastPoint.X != double.MinValue && lastPoint.Y != double.MinValue) && points3d.Count > 0)
                {
                    //先移动到下一个加工链表的起点
                    currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, lastPoint.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                    // From the second piece on, the tool traverses at retract height from the
                    // previous end to above the new contour start. It then plunges there at
                    // LargeSpeedCut.
                    currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(points3d[0].X, points3d[0].Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                    currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(points3d[0].X, points3d[0].Y, 0) + zCoor, SpeedType.LargeSpeedCut, false, 0));
                }
                // A contour of two points or fewer is not cut, and the fill below is skipped for
                // it too.
                if (points3d.Count > 2)
                {
                    points3d.ForEach(p => currentMachinePositions.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.Cut, false, 0)));
                }

                // Custom diagrams may force the contour direction. DXF panels keep whatever order
                // the offset returned.
                if (isCustomDiagram)
                {
                    // Orientation is tested on the whole list, linking moves included. Value 2
                    // yields counter-clockwise order and value 1 clockwise; any other value keeps
                    // the order unchanged.
                    var isAntiColckWise = IsPolygonAntiClockWise(currentMachinePositions);
                    if (customDiagramParam.MachiningDirection == /*加工方向 1:顺时针*/ 2)
                    {
                        if (!isAntiColckWise)
                        {
                            currentMachinePositions.Reverse();
                        }
                    }
                    else if (customDiagramParam.MachiningDirection == /*加工方向 1:顺时针*/ 1)
                    {
                        if (isAntiColckWise)
                        {
                            currentMachinePositions.Reverse();
                        }
                    }
                }

                // Zig-zag fill of the offset contour. Parallel lines are stepped by toolLength,
                // each line is split into the spans that lie inside the contour, and the spans are
                // collected into chains that are appended after the contour.
                if (points3d.Count > 2)
                {
                    //X坐标最小值,X坐标最大值,Y坐标最大值,Y坐标最小值,添加短边
                    bool addShort = false;
                    double pointXMin = points3d.Min(it => it.X);
                    double pointXMax = points3d.Max(it => it.X);
                    double pointYMax = points3d.Max(it => it.Y);
                    double pointYMin = points3d.Min(it => it.Y);
                    // Last vertex of the unoffset piece. The half of the bounding box it lies in
                    // picks the starting end and the direction of the zig-zag.
                    var previousEndPoints = points[i][points[i].Count - 1];
                    //X坐标最大最小之差大于Y坐标最大最小之差则横向开槽
                    var lengthFlag = false;
                    var differenceValueFlag = false;
                    // Lines run along the taller side. When the contour is narrower in X than in
                    // Y, lines are vertical at X = currentValue and step across X; otherwise they
                    // are horizontal and step across Y. Example: 40 wide by 200 tall gives
                    // vertical lines.
                    lengthFlag = pointXMax - pointXMin < pointYMax - pointYMin;
                    var currentValue = 0.0;
                    if (lengthFlag)
                    {
                        // The sweep range is pulled in by 0.1 at both ends so the outer lines do
                        // not lie on the contour itself. If less than a tool radius remains,
                        // differenceValueFlag skips the fill and the contour pass alone clears the
                        // piece.
                        pointXMin = pointXMin + 0.1;
                        pointXMax = pointXMax - 0.1;
                        // Example: an X range from 10 to 12.7 shrinks to 10.1 to 12.6. The
                        // remaining 2.5 is under radius 3 for diameter 6, so no fill lines are
                        // made.
                        if (Math.Abs(pointXMin - pointXMax) < toolDiameter / 2)
                        {
                            differenceValueFlag = true;
                        }
                    }
                    else
                    {
                        pointYMin = pointYMin + 0.1;
                        pointYMax = pointYMax - 0.1;
                        if (Math.Abs(pointYMin - pointYMax) < toolDiameter / 2)
                        {
                            differenceValueFlag = true;
                        }
                    }

                    // addShort: the first line runs from the high end to the low end when the
                    // previous end lies in the upper half for vertical lines, or the right half
                    // for horizontal lines. It flips after each line.
                    addShort = lengthFlag ? (previousEndPoints.Y > (pointYMax + pointYMin) / 2) : previousEndPoints.X > (pointXMax + pointXMin) / 2;
                    bool maxFlag = true;
                    // maxFlag: the sweep starts at the minimum and steps up when the previous end
                    // lies below the middle of the step axis. Otherwise it starts at the maximum
                    // and steps down.
                    maxFlag = lengthFlag ? previousEndPoints.X < (pointXMax + pointXMin) / 2 : previousEndPoints.Y < (pointYMax + pointYMin) / 2;
                    currentValue = maxFlag ? (lengthFlag ? pointXMin : pointYMin) : (lengthFlag ? pointXMax : pointYMax);
                    // passChains: each chain is a run of fill lines that can follow one another
                    // without leaving the contour. A new chain opens when no existing one can take
                    // the next span.
                    var passChains = new List<List<MachiningSpeedPoint>>();
                    if (!differenceValueFlag)
                    {
                        // The condition includes the far bound. The step below clamps currentValue
                        // onto that bound, so the last line lies exactly on it.
                        while (maxFlag ? (lengthFlag ? (currentValue <= pointXMax) : currentValue <= pointYMax) : (lengthFlag ? currentValue >= pointXMin : currentValue >= pointYMin))
                        {
                            // These start as the bounding values and are narrowed to each span's
                            // pair of intersections. In the horizontal case minValue and maxValue
                            // are the X bounds without the 0.1 shrink.
                            double minValue = pointXMin;
                            double maxValue = pointXMax;
                            double maxPointValue = pointYMax;
                            double minPointValue = pointYMin;
                            // Each fill line is trimmed by an eighth of the diameter at both ends
                            // so it stops short of the contour. Example: diameter 6 trims 0.75 at
                            // each end.
                            double dis = toolDiameter / 8;
                            if (lengthFlag)
                            {
                                // Intersections of the full-height vertical line with the closed
                                // contour. They are sorted by Y so that consecutive pairs bound
                                // the spans.
                                var currentlineIntersect = GeoMathUtil.LineIntersectContainTerminal(points3d, new List<Vector3>() { new Vector3(currentValue, addShort ? maxPointValue : minPointValue, 0), new Vector3(currentValue, addShort ? minPointValue : maxPointValue, 0) });
                                currentlineIntersect.Sort((it1, it2) =>
                                {
                                    if (it1.Item2.Y > it2.Item2.Y)
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return -1;
                                    }
                                });
                                if (currentlineIntersect.Count > 1)
                                {
                                    // Intersections are taken in pairs (j, j+1). A j-- followed by
                                    // continue makes the net step one instead of two, so the
                                    // second point of a rejected pair starts the next pair.
                                    for (int j = 0; j < currentlineIntersect.Count; j += 2)
                                    {
                                        if (j + 1 < currentlineIntersect.Count)
                                        {
                                            minPointValue = currentlineIntersect[j].Item2.Y;
                                            maxPointValue = currentlineIntersect[j + 1].Item2.Y;

                                            // Spans no longer than a tool radius minus 0.1 are
                                            // skipped. Example: radius 3 skips a span of 2.8.
                                            if (maxPointValue - minPointValue <= toolDiameter / 2 - 0.1)
                                            {
                                                j--;
                                                continue;
                                            }
                                            // A pair whose midpoint is outside the contour bounds
                                            // a gap between two spans, not material, and goes to
                                            // the else branch.
                                            if (GeoMathUtil.PointInPolygon(currentValue, (minPointValue + maxPointValue) / 2, points3d))
                                            {
                                                int index = -1;
                                                // Chain choice takes the first chain whose last
                                                // line's middle lies within this span (±0.1).
                                                // Failing that, it takes the first chain whose last
                                                // point reaches this line's start in a move that
                                                // CheckIsKnife accepts. That test's midpoint is
                                                // shifted 0.1 along the line direction.
                                                for (var n = 0; n < passChains.Count; n++)
                                                {
                                                    var currentMachinePointY = double.MinValue;
                                                    var currentMachinePoints = passChains[n];
                                                    //计算上一条线最后两个点经过间隙点的坐标

                                                    if (currentMachinePoints.Count > 1)
                                                    {
                                                        // With two or more points, a chain's last line is
                                                        // its final two points, so their average is the
                                                        // line's middle on this axis.
                                                        currentMachinePointY = (currentMachinePoints[currentMachinePoints.Count - 1].Point.Y + currentMachinePoints[currentMachinePoints.Count - 2].Point.Y) / 2;
                                                    }
                                                    else if (currentMachinePoints.Count > 0)
                                                    {
                                                        currentMachinePointY = currentMachinePoints[currentMachinePoints.Count - 1].Point.Y;
                                                    }
                                                    // The 0.1 margin lets a chain continue into a span
                                                    // whose ends have shifted slightly from the previous
                                                    // line.
                                                    if (currentMachinePointY >= minPointValue - 0.1 && currentMachinePointY <= maxPointValue + 0.1)
                                                    {
                                                        index = n;
                                                        break;
                                                    }
                                                    Vector3 curMachinePoint = passChains[n][passChains[n].Count - 1].Point;
                                                    //添加点位与线不发生碰撞时，接在该路径之后
                                                    bool isLineKnife = CheckIsKnife(curMachinePoint, new Vector3(currentValue, addShort ? maxPointValue - dis : minPointValue + dis, 0), points3d, 0, addShort ? -0.1 : 0.1);
                                                    if (!isLineKnife)
                                                    {
                                                        index = n;
                                                        break;
                                                    }

                                                }
                                                // When no chain fits, a new chain opens. With no
                                                // chains at all, index 0 is used and that chain is
                                                // created just below.
                                                if (index == -1 && passChains.Count > 0)
                                                {
                                                    passChains.Add(new List<MachiningSpeedPoint>());
                                                    index = passChains.Count - 1;
                                                }
                                                else if (index == -1)
                                                {
                                                    index = 0;
                                                }
                                                if (passChains.Count < 1)
                                                {
                                                    passChains.Add(new List<MachiningSpeedPoint>());
                                                }
                                                var isKnife = false;
                                                // Linking inside a chain: a straight move that would
                                                // leave the contour is replaced by
                                                // GetMidVectForInter detour points cut at depth,
                                                // which then count as an inside move. Without detour
                                                // points the tool lifts and traverses instead.
                                                if (passChains[index].Count > 0)
                                                {
                                                    Vector3 previousEndPoint = passChains[index][passChains[index].Count - 1].Point;
                                                    Vector3 currentEndPoint = new Vector3(currentValue, addShort ? maxPointValue - dis : minPointValue + dis, 0);
                                                    //来刀判断
                                                    isKnife = CheckIsKnife(previousEndPoint, currentEndPoint, points3d, 0, addShort ? -0.1 : 0.1);
                                                    if (isKnife)

                                                    {
                                                        List<Vector3> collection = GeoMathUtil.GetMidVectForInter(previousEndPoint, currentEndPoint, points3d);

                                                        if (collection.Count > 0)
                                                        {
                                                            isKnife = false;
                                                            for (int m = 0; m < collection.Count; m++)
                                                            {
                                                                Vector3 midPoint = collection[m];
                                                                passChains[index].Add(new MachiningSpeedPoint(midPoint + zCoor, SpeedType.Cut, false, 0));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Lift at the chain's last point and traverse at
                                                            // retract height to above the new line start.
                                                            passChains[index].Add(new MachiningSpeedPoint(new Vector3(previousEndPoint.X, previousEndPoint.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                                            passChains[index].Add(new MachiningSpeedPoint(currentEndPoint + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                                        }
                                                    }
                                                }
                                                // After a lift the line start becomes a
                                                // LargeSpeedCut plunge; otherwise the tool cuts
                                                // straight to it.
                                                if (isKnife)
                                                {
                                                    passChains[index].Add(new MachiningSpeedPoint(new Vector3(currentValue, addShort ? maxPointValue - dis : minPointValue + dis, 0) + zCoor, SpeedType.LargeSpeedCut, false, 0));
                                                }
                                                else
                                                {
                                                    passChains[index].Add(new MachiningSpeedPoint(new Vector3(currentValue, addShort ? maxPointValue - dis : minPointValue + dis, 0) + zCoor, SpeedType.Cut, false, 0));
                                                }

                                                // Line end, trimmed by dis, on the opposite side
                                                // from the start.
                                                passChains[index].Add(new MachiningSpeedPoint(new Vector3(currentValue, addShort ? minPointValue + dis : maxPointValue - dis, 0) + zCoor, SpeedType.Cut, false, 0));
                                            }
                                            else//删除短边
                                            {
                                                // For a gap pair a new chain is opened holding only
                                                // the lower intersection. Chains that still hold a
                                                // single point when the sweep ends are not joined
                                                // below.
                                                passChains.Add(new List<MachiningSpeedPoint>());
                                                passChains[passChains.Count - 1].Add(new MachiningSpeedPoint(new Vector3(currentValue, minPointValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                                j--;
                                                continue;
                                            }
                                        }
                                    }
                                }
                                else if (currentlineIntersect.Count == 1)
                                {
                                    // A single intersection, such as a line through a vertex, adds
                                    // just that point to the first chain.
                                    if (passChains.Count < 1)
                                    {
                                        passChains.Add(new List<MachiningSpeedPoint>());
                                    }
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(currentValue, currentlineIntersect[0].Item2.Y, 0) + zCoor, SpeedType.Cut, false, 0));
                                }
                                else
                                {
                                    // With no intersections, the full untrimmed line across the
                                    // bounding range is added to the first chain.
                                    if (passChains.Count < 1)
                                    {
                                        passChains.Add(new List<MachiningSpeedPoint>());
                                    }
                                    // The pair follows the current zig-zag direction between the
                                    // bounding Y values.
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(currentValue, addShort ? maxPointValue : minPointValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(currentValue, addShort ? minPointValue : maxPointValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                }
                            }
                            else
                            {
                                // Horizontal lines mirror the vertical case with X and Y swapped,
                                // and the intersections are sorted by X.
                                var currentlineIntersect = GeoMathUtil.LineIntersectContainTerminal(points3d, new List<Vector3>() { new Vector3(addShort ? maxValue : minValue, currentValue, 0), new Vector3(addShort ? minValue : maxValue, currentValue, 0) });
                                currentlineIntersect.Sort((it1, it2) =>
                                {
                                    if (it1.Item2.X > it2.Item2.X)
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return -1;
                                    }
                                });
                                if (currentlineIntersect.Count > 1)
                                {
                                    for (int j = 0; j < currentlineIntersect.Count; j += 2)
                                    {
                                        if (j + 1 < currentlineIntersect.Count)
                                        {
                                            minValue = currentlineIntersect[j].Item2.X;
                                            maxValue = currentlineIntersect[j + 1].Item2.X;
                                            // Here the skip threshold is a full diameter minus 0.1
                                            // rather than a radius. Example: diameter 6 skips
                                            // spans of 5.9 or less.
                                            if (maxValue - minValue <= toolDiameter - 0.1)
                                            {
                                                j--;
                                                continue;
                                            }
                                            if (GeoMathUtil.PointInPolygon((minValue + maxValue) / 2, currentValue, points3d))
                                            {
                                                int index = -1;
                                                for (int n = 0; n < passChains.Count; n++)
                                                {
                                                    var currentMachinePointX = double.MinValue;
                                                    var currentMachinePoints = passChains[n];
                                                    //计算上一条线最后两个点经过间隙点的坐标

                                                    if (currentMachinePoints.Count > 1)
                                                    {
                                                        currentMachinePointX = (currentMachinePoints[currentMachinePoints.Count - 1].Point.X + currentMachinePoints[currentMachinePoints.Count - 2].Point.X) / 2;
                                                    }
                                                    else if (currentMachinePoints.Count > 0)
                                                    {
                                                        currentMachinePointX = currentMachinePoints[currentMachinePoints.Count - 1].Point.X;
                                                    }
                                                    if (currentMachinePointX >= minValue - 0.1 && currentMachinePointX <= maxValue + 0.1)
                                                    {
                                                        index = n;
                                                        break;
                                                    }
                                                    //添加点位与线不发生碰撞时，接在该路径之后
                                                    Vector3 curMachinePoint = passChains[n][passChains[n].Count - 1].Point;
                                                    // Same reach test as in the vertical case, with its
                                                    // 0.1 midpoint shift applied along X instead of Y.
                                                    bool isLineKnife = CheckIsKnife(curMachinePoint, new Vector3(addShort ? maxValue - dis : minValue + dis, currentValue, 0), points3d, addShort ? -0.1 : 0.1, 0);
                                                    if (!isLineKnife)
                                                    {
                                                        index = n;
                                                        break;
                                                    }
                                                }
                                                if (index == -1 && passChains.Count > 0)
                                                {
                                                    passChains.Add(new List<MachiningSpeedPoint>());
                                                    index = passChains.Count - 1;
                                                }
                                                else if (index == -1)
                                                {
                                                    index = 0;
                                                }
                                                if (passChains.Count < 1)
                                                {
                                                    passChains.Add(new List<MachiningSpeedPoint>());
                                                }
                                                var isKnife = false;
                                                if (passChains[index].Count > 0)
                                                {
                                                    Vector3 previousEndPoint = passChains[index][passChains[index].Count - 1].Point;
                                                    Vector3 currentEndPoint = new Vector3(addShort ? maxValue - dis : minValue + dis, currentValue, 0);
                                                    //来刀判断
                                                    isKnife = CheckIsKnife(previousEndPoint, currentEndPoint, points3d, addShort ? -0.1 : 0.1, 0);
                                                    if (isKnife)

                                                    {
                                                        List<Vector3> collection = GeoMathUtil.GetMidVectForInter(previousEndPoint, currentEndPoint, points3d);

                                                        if (collection.Count > 0)
                                                        {
                                                            isKnife = false;
                                                            for (int m = 0; m < collection.Count; m++)
                                                            {
                                                                Vector3 midPoint = collection[m];
                                                                passChains[index].Add(new MachiningSpeedPoint(midPoint + zCoor, SpeedType.Cut, false, 0));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            passChains[index].Add(new MachiningSpeedPoint(new Vector3(previousEndPoint.X, previousEndPoint.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                                            passChains[index].Add(new MachiningSpeedPoint(currentEndPoint + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                                        }
                                                    }
                                                }
                                                if (isKnife)
                                                {
                                                    passChains[index].Add(new MachiningSpeedPoint(new Vector3(addShort ? maxValue - dis : minValue + dis, currentValue, 0) + zCoor, SpeedType.LargeSpeedCut, false, 0));
                                                }
                                                else
                                                {
                                                    passChains[index].Add(new MachiningSpeedPoint(new Vector3(addShort ? maxValue - dis : minValue + dis, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                                }
                                                passChains[index].Add(new MachiningSpeedPoint(new Vector3(addShort ? minValue + dis : maxValue - dis, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                            }
                                            else
                                            {
                                                //删除短边
                                                passChains.Add(new List<MachiningSpeedPoint>());
                                                // As in the vertical case, the gap pair seeds a
                                                // one-point chain, here at its lower X.
                                                passChains[passChains.Count - 1].Add(new MachiningSpeedPoint(new Vector3(minValue, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                                j--;
                                                continue;
                                            }
                                        }
                                    }
                                }
                                else if (currentlineIntersect.Count == 1)
                                {
                                    if (passChains.Count < 1)
                                    {
                                        passChains.Add(new List<MachiningSpeedPoint>());
                                    }
                                    // Only the touching point is recorded for this line.
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(currentlineIntersect[0].Item2.X, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                }
                                else
                                {
                                    if (passChains.Count < 1)
                                    {
                                        passChains.Add(new List<MachiningSpeedPoint>());
                                    }
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(addShort ? maxValue : minValue, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                    passChains[0].Add(new MachiningSpeedPoint(new Vector3(addShort ? minValue : maxValue, currentValue, 0) + zCoor, SpeedType.Cut, false, 0));
                                }
                            }
                            //判断移动点是不是起点和终点中的一点、如果是、就结束生成路径、否则就进行值变换
                            if (maxFlag ? (lengthFlag ? currentValue == pointXMax : currentValue == pointYMax) : (lengthFlag ? currentValue == pointXMin : currentValue == pointYMin))
                            {
                                // Exact equality ends the loop because currentValue is clamped
                                // onto the bound. Example: a sweep from 0.1 to 18.1 with step 5
                                // visits 0.1, 5.1, 10.1 and 15.1. The next step, 20.1, clamps to
                                // 18.1, and the check after that line ends the loop.
                                break;
                            }
                            else
                            {
                                currentValue += maxFlag ? toolLength : -toolLength;
                                // An overshoot is clamped onto the far bound, so the last line
                                // lies on it.
                                if (maxFlag ? (lengthFlag ? currentValue > pointXMax : currentValue > pointYMax) : (lengthFlag ? currentValue < pointXMin : currentValue < pointYMin))
                                {
                                    currentValue = maxFlag ? (lengthFlag ? pointXMax : pointYMax) : (lengthFlag ? pointXMin : pointYMin);
                                }
                                addShort = !addShort; //短边要反向
                            }
                        }
                    }
                    // Chains are appended after the contour in creation order, each linked from
                    // the current end. The link is straight when it stays inside, uses detour
                    // points when available, and otherwise lifts, traverses and plunges at the
                    // chain's first point.
                    if (passChains.Count > 0)
                    {
                        // Linking starts from the contour's last point. firstvector3 then tracks
                        // the end of whatever was appended last.
                        Vector3 firstvector3 = currentMachinePositions[currentMachinePositions.Count - 1].Point;
                        for (int l = 0; l < passChains.Count; l++)
                        {
                            // Chains with fewer than two points are left out.
                            if (passChains[l].Count > 1)
                            {
                                Vector3 endVector3 = passChains[l][0].Point;

                                //来刀判断
                                bool isKnife = CheckIsKnife(firstvector3, endVector3, points3d);

                                if (isKnife)

                                {
                                    List<Vector3> collection = GeoMathUtil.GetMidVectForInter(firstvector3, endVector3, points3d);

                                    if (collection.Count > 0)
                                    {
                                        for (int m = 0; m < collection.Count; m++)
                                        {
                                            Vector3 midPoint = collection[m];
                                            // Detour points take the Z of the current end, which
                                            // is the cut depth.
                                            currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(midPoint.X, midPoint.Y, firstvector3.Z), SpeedType.Cut, false, 0));
                                        }
                                    }
                                    else
                                    {
                                        // With no detour, the tool lifts at the current end,
                                        // traverses to above the chain's first point and plunges
                                        // onto it, keeping that point's CanXYZGanged flag.
                                        currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(firstvector3.X, firstvector3.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                        firstvector3 = passChains[l][0].Point;
                                        currentMachinePositions.Add(new MachiningSpeedPoint(new Vector3(firstvector3.X, firstvector3.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove, false, 0));
                                        currentMachinePositions.Add(new MachiningSpeedPoint(firstvector3, SpeedType.LargeSpeedCut, passChains[l][0].CanXYZGanged));
                                    }
                                }
                                // The chain is appended whole, including any lifts and detours
                                // recorded inside it.
                                currentMachinePositions.AddRange(passChains[l]);
                                firstvector3 = passChains[l][passChains[l].Count - 1].Point;
                            }
                        }
                    }
                }
                // A piece that produced no points leaves lastPoint as it was, so the next piece
                // links from the earlier end.
                if (currentMachinePositions.Count > 0)
                {
                    lastPoint = currentMachinePositions[currentMachinePositions.Count - 1].Point;
                    lastMachinePositions.AddRange(currentMachinePositions);
                }
            }

            //碰首加工链表
            if (IsHaveSquare)
            {
                // Only custom diagrams with side stabs change the order. The stabs come first,
                // followed by a lift over the first edge-pass point. With no edge pass, a lift and
                // descent over the first pocket point come instead.
                if (isCustomDiagram && brokenSideMillingPoints.Count > 0)
                {
                    machinePositions.AddRange(brokenSideMillingPoints);
                    //用于补充刀旋机/铣刀机碰首时从起点直接刀旋到最后的问题
                    if (boardEdgeMillingPositions.Count > 0)
                    {
                        var point = boardEdgeMillingPositions[0].Point;
                        // Lift over the first edge-pass point, so the edge pass is entered from
                        // retract height after the stabs.
                        boardEdgeMillingPositions.Insert(0, new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));//倒铣刀抬刀
                    }
                    else if (lastMachinePositions.Count > 0)
                    {
                        // With no edge pass, the tool goes up over the first pocket point and then
                        // down onto it at rapid speed.
                        var point = lastMachinePositions[0].Point;
                        //用于补充刀旋机/铣刀机碰首时从起点直接刀旋到最后的问题
                        var newPoints = new List<MachiningSpeedPoint>() {
                            new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove),
                            new MachiningSpeedPoint(new Vector3(point.X, point.Y, point.Z), SpeedType.LargeSpeedMove)
                        };
                        machinePositions.AddRange(newPoints);
                    }

                }

            }

            // With edge passes the order is: edge passes ending in a lift, an entry route, the
            // pocket paths and an exit route. Without edge passes only the pocket paths follow any
            // stabs.
            if (boardEdgeMillingPositions.Count > 0)
            {
                var point = boardEdgeMillingPositions[boardEdgeMillingPositions.Count - 1].Point;

                // A final lift closes the edge passes before the entry route.
                boardEdgeMillingPositions.Add(new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));
                machinePositions.AddRange(boardEdgeMillingPositions);

                // The longer panel side sets the length of the straight exit rays, so a ray from a
                // point inside the panel passes its edge.
                double maxLength = Math.Max(length, width);
                //寻找最近的出刀点
                List<MachiningSpeedPoint> endPointPos = new List<MachiningSpeedPoint>();
                if (points3d.Count > 2)
                {
                    // The route from the first offset contour point to the panel edge is built as
                    // an exit path. It is only built when the last contour has more than two
                    // points.
                    endPointPos = CompleteExitToolPointInMillingMachinePositions(points.FirstOrDefault(), points3d.FirstOrDefault(), panelOutLinePoints, maxLength, machineTool, zCoor);
                }
                if (endPointPos.Count > 0)
                {
                    // After reversal the first point is the one outside the panel, and the route
                    // leads in toward the contour start. The pocket paths then begin there.
                    endPointPos.Reverse();
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(endPointPos[0].Point.X, endPointPos[0].Point.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));
                    machinePositions.AddRange(endPointPos);
                }
                machinePositions.AddRange(lastMachinePositions);
                // Exit route from the last point gathered so far. It ends with a move out of the
                // panel.
                machinePositions.AddRange(CompleteExitToolPointInMillingMachinePositions(points.FirstOrDefault(), machinePositions.LastOrDefault().Point, panelOutLinePoints, maxLength, machineTool, zCoor));
            }
            else
            {
                // Without edge passes, no entry or exit route is added.
                machinePositions.AddRange(lastMachinePositions);
            }
            if (machinePositions.Count > 0)
            {
                // The first point is rebuilt at its own position with LargeSpeedCut.
                machinePositions[0] = new MachiningSpeedPoint(machinePositions[0].Point, SpeedType.LargeSpeedCut);
            }
            //根据实际钻深度来取裁的深度来分多次分开加工
            double toolCutNumber = CommonPosUtil.GetCutDepthForTool(machineTool, paramStation, false, false, false);
            // The per-pass depth comes from the tool and station parameters. Only more than 0.1 of
            // extra depth triggers multiple passes.
            if (depth - toolCutNumber > 0.1)
            {
                // passPositions collects all depth passes in order.
                List<MachiningSpeedPoint> passPositions = new List<MachiningSpeedPoint>();
                //开始判断直线上升和直线下降
                List<MachiningSpeedPoint> firstMachinePositions = new List<MachiningSpeedPoint>();
                //倒序
                List<MachiningSpeedPoint> trailingSafePositions = new List<MachiningSpeedPoint>();
                // Points at retract height at the start are emitted once before all passes, and
                // those at the end once after them. The backward scan stops before index 0.
                double currentDepth = 0;
                int firstIndex = 0;
                // firstIndex and lastIndex bound the part repeated per pass: after the leading
                // retract points and before the trailing ones.
                int lastIndex = machinePositions.Count;

                //判断起点处是不是垂直下降
                for (int i = 0; i < machinePositions.Count; i++)
                {
                    // Retract points are recognised by an exact Z match with upZCoorForO.
                    if (machinePositions[i].Point.Z != upZCoorForO.Z)
                    {
                        break;
                    }
                    else
                    {
                        firstMachinePositions.Add(machinePositions[i]);
                        firstIndex = i + 1;
                    }
                }
                //判断终点处时候为直线
                for (int i = machinePositions.Count - 1; i > 0; i--)
                {
                    if (machinePositions[i].Point.Z != upZCoorForO.Z)
                    {
                        break;
                    }
                    else
                    {
                        trailingSafePositions.Add(machinePositions[i]);
                        lastIndex = i;
                    }
                }

                // Example: depth 18 with a step of 8 cuts passes at 8, 16 and 18. A remainder of
                // 0.1 or less gets no extra pass.
                while (depth - currentDepth > 0.1)
                {
                    // Depth grows by one step per pass and is clamped to the full depth on the
                    // last pass.
                    currentDepth = currentDepth + toolCutNumber;
                    if (currentDepth > depth)
                    {
                        currentDepth = depth;
                    }

                    // Pass depth follows the same bottom-or-top rule as zCoor.
                    var finalCoorPoint = machineTool.OperatePlane == OperatePlaneFlags.Operation_Bottom ? new Vector3(0, 0, currentDepth) : new Vector3(0, 0, panelheight - currentDepth);
                    if (machinePositions.Count > 0)
                    {
                        // Every point not at retract height moves to the pass depth as a plain
                        // Cut, so rapid and plunge types at depth are not kept. Passes are
                        // concatenated without an added lift between them.
                        for (int i = firstIndex; i < lastIndex; i++)
                        {
                            var point = machinePositions[i].Point;
                            if (point.Z != upZCoorForO.Z)
                            {
                                // Only X and Y are kept; Z becomes the pass depth.
                                passPositions.Add(new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + finalCoorPoint, SpeedType.Cut, false, 0));
                            }
                            else
                            {
                                // Retract-height points inside the repeated part are copied
                                // unchanged into every pass.
                                passPositions.Add(machinePositions[i]);
                            }
                        }
                    }
                }
                
                passPositions.InsertRange(0, firstMachinePositions);
                // Trailing retract points are appended once, in the order they were collected from
                // the end.
                passPositions.AddRange(trailingSafePositions);
                return passPositions;
            }

            return machinePositions;

        }

        /// <summary>
        /// 获取刀旋机清角加工坐标列表
        /// </summary>
        /// <param name="millingVertexsSrc">镂铣板铣路径</param>
        /// <param name="depth">开槽深度</param>
        /// <param name="Radius">圆角半径</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetClearAngleMachiningPoints(List<LwPolylineVertex> millingVertexsSrc, double depth, double panelheight, double Radius, netToolLib.CTool machineTool, crc_t crc_T)
        {
            //刀补数
            List<Vector3> vecs = GeoMapHelper.LwPolylineToPolyline(millingVertexsSrc, false, true);


            // n is the number of extra rings needed by the tightest measured corner. Zero leaves
            // only the first ring.
            int n = CalDoCrcNum(millingVertexsSrc, Radius, machineTool.Diameter / 2);

            List<Vector3> newPoints = new List<Vector3>();
            // First ring: the path offset by the tool radius in the caller's crc_T direction.
            GeoMathUtil.PoylinePtVsDoCrcJudgeException(vecs, ref newPoints, crc_T, machineTool.Diameter / 2, insert_t.No_Corner);

            List<Vector3> lastpoints = newPoints;
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            List<List<Vector3>> multiList = new List<List<Vector3>>();

            // An offset of one point or none yields no rings and an empty list.
            if (lastpoints.Count > 1)
            {
                multiList.Add(lastpoints);
                // At most 10 extra rings are built, whatever n says. Each offsets the previous
                // ring by a full diameter, so neighbouring rings are one diameter apart. Building
                // stops when a ring has two points or fewer or an offset collapses to one point.
                int judegAngleCount = 10;
                while (judegAngleCount > 0 && lastpoints.Count > 2 && n > 0)
                {
                    judegAngleCount--;
                    n = n - 1;
                    GeoMathUtil.PoylinePtVsDoCrcJudgeException(lastpoints, ref lastpoints, crc_T, machineTool.Diameter, insert_t.No_Corner);
                    if (lastpoints.Count <= 1)
                    {
                        break;
                    }
                    multiList.Add(lastpoints);
                }
            }


            // Depth is always measured from the top face here, whatever the tool's operate plane.
            Vector3 zCoordinate = new Vector3(0, 0, panelheight - depth);///刀具下切工作台表面的Z   //算刀旋机工艺参数的时候已经传入了depth
            for (int i = 0; i < multiList.Count; i++)
            {
                // Rings are emitted in the order built, as Cut points with no lift between them. Z
                // is set on the lambda's copy before that copy is stored, which is what puts the
                // depth into each point.
                multiList[i].ForEach(it =>
                {
                    it.Z = zCoordinate.Z;
                    machinePositions.Add(new MachiningSpeedPoint(it, SpeedType.Cut, false, 0));
                });
            }


            return machinePositions;

        }

        /// <summary>
        /// Returns how many extra rings the path's convex straight corners need, given the corner
        /// radius Radius and the tool radius radius. It returns zero for an open path (ends 0.1 or
        /// more apart), when Radius is less than radius + 0.1, or with three vertices or fewer.
        /// </summary>
        private static int CalDoCrcNum(List<LwPolylineVertex> millingVertexs, double Radius, double radius)
        {
            int max = 0;
            List<Vector3> vecs = GeoMapHelper.LwPolylineToPolyline(millingVertexs, false, true);

            // Open paths get no extra rings.
            if (Vector3.Distance(vecs[0], vecs[vecs.Count - 1]) >= 0.1)
            {
                return 0;
            }

            // Example: Radius 3.05 with tool radius 3 returns zero, as does any Radius below 2.9.
            if (Math.Abs(Radius - radius) < 0.1 || (Radius + 0.1 < radius))
            {
                return 0;
            }

            if (millingVertexs.Count <= 3)
            {
                return 0;
            }

            // When the order is clockwise, the caller's vertex list is reversed in place. After
            // that, left turns below mean convex corners.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vecs))
            {
                millingVertexs.Reverse();
            }


            List<int> ringCounts = new List<int>();

            // Vertex 0 and the last vertex are skipped because both need neighbours. On a closed
            // path they are the same point, so the corner at the start is not measured.
            for (int i = 0; i < millingVertexs.Count; i++)
            {
                if (i == 0 || i == millingVertexs.Count - 1)
                {
                    continue;
                }
                LwPolylineVertex nodePre = millingVertexs[i - 1];
                LwPolylineVertex nodeCur = millingVertexs[i];
                LwPolylineVertex nodeNext = millingVertexs[i + 1];

                // Only corners between two straight segments (bulge 0 on the previous and current
                // vertex) that turn left are measured.
                if (nodeCur.Bulge == 0 && nodePre.Bulge == 0 && IsNeedCalCrc(nodePre.Position, nodeCur.Position, nodeNext.Position))
                {
                    Vector2 toPre = nodePre.Position - nodeCur.Position;
                    Vector2 toNext = nodeNext.Position - nodeCur.Position;
                    // Angle between the vectors to the two neighbours, that is, the corner's
                    // opening angle, used in the inscribed-arc terms below.
                    double angle = Vector2.AngleBetween(toPre, toNext);
                    // r1 and r2 are the gaps from the corner point to an inscribed arc of each
                    // radius. For a 90° corner with Radius 30 and radius 3: r1 = 12.43, r2 = 1.24,
                    // shortfall = 12.43 − 1.24 − 6 = 5.19, and ceil(5.19 / 6) = 1 ring.
                    double r1 = Radius / Math.Sin(angle / 2.0) - Radius;
                    double r2 = radius / Math.Sin(angle / 2.0) - radius;

                    double shortfall = r1 - r2 - radius * 2.0;
                    // shortfall zero or below means the first ring already reaches far enough. For
                    // Radius 10 and radius 3 at 90°, shortfall is about −3.1.
                    int ringCount = shortfall > 0 ? (int)Math.Ceiling(shortfall / (radius * 2.0)) : 0;
                    ringCounts.Add(ringCount);
                }
            }

            if (ringCounts.Count > 0)
            {
                // The deepest corner decides. No qualifying corner gives zero.
                max = ringCounts.Max();
            }

            return max;
        }

        /// <summary>
        /// 判断多边形是否为逆时针
        /// </summary>
        /// <param name="ptV"></param>
        /// <returns></returns>
        public static bool IsPolygonAntiClockWise(List<MachiningSpeedPoint> ptV)
        {
            // Collects the positions and reuses the Vector3 orientation test.
            List<Vector3> points = new List<Vector3>();

            foreach (MachiningSpeedPoint p in ptV)
            {
                points.Add(p.Point);
            }

            return GeoMathUtil.IsPolygonAntiClockWise(points);
        }

        /// <summary>
        /// 是否需要计算倒角
        /// </summary>
        /// <param name="preP">前一个</param>
        /// <param name="curP">当前</param>
        /// <param name="nextP">后一个</param>
        /// <returns></returns>
        private static bool IsNeedCalCrc(Vector2 preP, Vector2 curP, Vector2 nextP)
        {
            // The closed triangle previous, current, next is counter-clockwise exactly when the
            // path turns left at the current point. On a counter-clockwise polygon that marks a
            // convex corner.
            List<Vector2> triangle = new List<Vector2>();
            triangle.Add(preP);
            triangle.Add(curP);
            triangle.Add(nextP);
            // Repeating preP closes the triangle for the orientation test.
            triangle.Add(preP);

            if (!GeoMathUtil.IsPolygonAntiClockWise(triangle))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="newOutlineMillingPoints">开槽顶点</param>
        /// <param name="lastMachinedVector3Point">开槽链表最后一个点</param>
        /// <param name="panelOutLinePoints">板件的全部点</param>
        /// <param name="maxLength">加工坐标点中板件最长一条边</param>
        /// <param name="tool">刀具</param>
        /// <param name="zCoor">目标点高度</param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> CompleteExitToolPointInMillingMachinePositions(List<Vector3> newOutlineMillingPoints, Vector3 lastMachinedVector3Point, List<Vector3> panelOutLinePoints, double maxLength, CTool tool, Vector3 zCoor)
        {
            // Builds a route from lastMachinedVector3Point to the panel edge: Cut points at zCoor,
            // then a LargeSpeedCut move out of the panel; the list is empty when nothing
            // qualifies. Candidates are straight rays to each side, plus contour routes when at
            // most one ray qualifies, and the shortest key wins.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            double left = panelOutLinePoints.Min(it => it.X);
            double right = panelOutLinePoints.Max(it => it.X);
            double top = panelOutLinePoints.Max(it => it.Y);
            double bottom = panelOutLinePoints.Min(it => it.Y);

            double toolDiameter = tool.Diameter;
            double toolRadius = toolDiameter / 2;
            Vector2 lastMachinedVector2Point = new Vector2(lastMachinedVector3Point.X, lastMachinedVector3Point.Y);
            // NaN marks an intersection not yet found; the intersection call fills these by ref.
            Vector2 point1 = Vector2.NaN;
            Vector2 point2 = Vector2.NaN;
            Vector2 point3 = Vector2.NaN;
            Vector2 point4 = Vector2.NaN;
            // Four rays of length maxLength from the last point, one toward each panel side.
            Vector2 topPoint = lastMachinedVector2Point + new Vector2(0, maxLength);
            Vector2 leftPoint = lastMachinedVector2Point - new Vector2(maxLength, 0);
            Vector2 bottomPoint = lastMachinedVector2Point - new Vector2(0, maxLength);
            Vector2 rightPoint = lastMachinedVector2Point + new Vector2(maxLength, 0);
            // When the order is clockwise, the caller's list is reversed in place. The edge tests
            // below assume counter-clockwise order: the left edge runs down, the bottom right, the
            // right edge up and the top left.
            if (!GeoMathUtil.IsPolygonAntiClockWise(newOutlineMillingPoints))
            {
                newOutlineMillingPoints.Reverse();
            }
            //存储碰首点位时，需要走的路程减小的点集合
            Dictionary<double, List<Vector2>> distancePointsDic = new Dictionary<double, List<Vector2>>();
            // Works in 2D with Z dropped. The next step reorders the points so the list starts
            // where the contour meets an edge.
            List<Vector2> vector2s = newOutlineMillingPoints.Select(p => new Vector2(p.X, p.Y)).ToList();
            //重排序vector2s中的点，把在板件的四条边上的点重排到最前面，为了下一步的判断
            vector2s = ReorderPointsToSetFirstPointInPanelEdge(vector2s, left, right, top, bottom, toolDiameter);
            //接下来确保所有边上都会出现碰首点位的情况
            for (int i = 0; i < vector2s.Count - 1; i++)
            {
                //确保左边界至少出现一次碰首点位
                if (Math.Abs(vector2s[i].X - left) < 0.00005 && Math.Abs(vector2s[i + 1].X - left) < 0.00005 && vector2s[i].Y - vector2s[i + 1].Y >= toolDiameter)
                {
                    //求出排边上的两条线，与上一个点开槽的出刀点构成的两条线段的交点，将交点当做第二个点位，分别计算出下一个点的坐标，进行碰撞检测，如果检测不到交点大于一个的情况，停止本次循环
                    if (!LineHelper.GetIntersectionPointFromLineSegment(new Vector2(vector2s[i].X, vector2s[i].Y - toolRadius), new Vector2(vector2s[i + 1].X, vector2s[i + 1].Y + toolRadius), lastMachinedVector2Point, leftPoint, ref point1))
                    {
                        // A left-edge segment running down at least a diameter is trimmed by a
                        // radius at each end and intersected with the leftward ray; no hit skips
                        // it. Example: a segment from Y 100 to 60 with radius 3 accepts hits from
                        // 97 to 63.
                        continue;
                    }
                    // The ray is offset by a radius to both sides to form the tool's two flanks.
                    List<Vector2> craftPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2>() { lastMachinedVector2Point, point1 }, crc_t.DoubleGLeft, toolRadius, insert_t.No_Corner);

                    List<Vector2> craftRightPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2>() { lastMachinedVector2Point, point1 }, crc_t.DoubleGRight, toolRadius, insert_t.No_Corner);


                    // Each flank must cross the pocket boundary exactly once, otherwise the
                    // candidate is dropped. The flanks' first and last points are the ends tested.
                    if (CalculateIntersectionPointCount(vector2s, craftPoints.FirstOrDefault(), craftPoints.LastOrDefault()) != 1 || CalculateIntersectionPointCount(vector2s, craftRightPoints.FirstOrDefault(), craftRightPoints.LastOrDefault()) != 1)
                    {
                        continue;
                    }
                    //加到字典里
                    AddItemToDistancePointsDic(Vector2.Distance(lastMachinedVector2Point, point1), new List<Vector2>() { point1 }, ref distancePointsDic);

                    // A candidate is keyed by its straight length; equal keys keep the list with
                    // fewer points.
                    continue;
                }
                // Bottom, right and top repeat the left test with their own direction and
                // trimming. The top case adds its candidate inside the check instead of skipping
                // with continue, with the same effect.
                if (Math.Abs(vector2s[i].Y - bottom) < 0.00005 && Math.Abs(vector2s[i + 1].Y - bottom) < 0.00005 && vector2s[i + 1].X - vector2s[i].X >= toolDiameter)
                {
                    if (!LineHelper.GetIntersectionPointFromLineSegment(new Vector2(vector2s[i].X + toolRadius, vector2s[i].Y), new Vector2(vector2s[i + 1].X - toolRadius, vector2s[i + 1].Y), lastMachinedVector2Point, bottomPoint, ref point2))
                    {
                        continue;
                    }
                    List<Vector2> craftPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point2 }, crc_t.DoubleGLeft, toolRadius, insert_t.No_Corner);


                    List<Vector2> craftRightPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point2 }, crc_t.DoubleGRight, toolRadius, insert_t.No_Corner);


                    if (CalculateIntersectionPointCount(vector2s, craftPoints.FirstOrDefault(), craftPoints.LastOrDefault()) != 1 || CalculateIntersectionPointCount(vector2s, craftRightPoints.FirstOrDefault(), craftRightPoints.LastOrDefault()) != 1)
                    {
                        continue;
                    }
                    AddItemToDistancePointsDic(Vector2.Distance(lastMachinedVector2Point, point2), new List<Vector2>() { point2 }, ref distancePointsDic);

                    continue;
                }
                if (Math.Abs(vector2s[i].X - right) < 0.00005 && Math.Abs(vector2s[i + 1].X - right) < 0.00005 && vector2s[i + 1].Y - vector2s[i].Y >= toolDiameter)
                {
                    if (!LineHelper.GetIntersectionPointFromLineSegment(new Vector2(vector2s[i].X, vector2s[i].Y + toolRadius), new Vector2(vector2s[i + 1].X, vector2s[i + 1].Y - toolRadius), lastMachinedVector2Point, rightPoint, ref point3))
                    {
                        continue;
                    }
                    List<Vector2> craftPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point3 }, crc_t.DoubleGLeft, toolRadius, insert_t.No_Corner);


                    List<Vector2> craftRightPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point3 }, crc_t.DoubleGRight, toolRadius, insert_t.No_Corner);


                    if (CalculateIntersectionPointCount(vector2s, craftPoints.FirstOrDefault(), craftPoints.LastOrDefault()) != 1 || CalculateIntersectionPointCount(vector2s, craftRightPoints.FirstOrDefault(), craftRightPoints.LastOrDefault()) != 1)
                    {
                        continue;
                    }
                    AddItemToDistancePointsDic(Vector2.Distance(lastMachinedVector2Point, point3), new List<Vector2>() { point3 }, ref distancePointsDic);

                    continue;
                }
                if (Math.Abs(vector2s[i].Y - top) < 0.00005 && Math.Abs(vector2s[i + 1].Y - top) < 0.00005 && vector2s[i].X - vector2s[i + 1].X >= toolDiameter)
                {
                    if (!LineHelper.GetIntersectionPointFromLineSegment(new Vector2(vector2s[i].X - toolRadius, vector2s[i].Y), new Vector2(vector2s[i + 1].X + toolRadius, vector2s[i + 1].Y), lastMachinedVector2Point, topPoint, ref point4))
                    {
                        continue;
                    }
                    List<Vector2> craftPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point4 }, crc_t.DoubleGLeft, toolRadius, insert_t.No_Corner);


                    List<Vector2> craftRightPoints = GeoMathUtil.PoylinePtVsDoCrc(new List<Vector2> { lastMachinedVector2Point, point4 }, crc_t.DoubleGRight, toolRadius, insert_t.No_Corner);

                    if (CalculateIntersectionPointCount(vector2s, craftPoints.FirstOrDefault(), craftPoints.LastOrDefault()) == 1 && CalculateIntersectionPointCount(vector2s, craftRightPoints.FirstOrDefault(), craftRightPoints.LastOrDefault()) == 1)
                    {


                        AddItemToDistancePointsDic(Vector2.Distance(lastMachinedVector2Point, point4), new List<Vector2>() { point4 }, ref distancePointsDic);

                    }
                }
            }
            //如果距离之差的点集合数量大于1的情况下，往后的走刀就无需进行计算了，否则需要计算得到一条走刀
            if (distancePointsDic.Count <= 1)
            {
                // Contour routes follow the inward-offset contour. Its edge-parallel segments are
                // moved back onto the edge line and trimmed by a radius, so the routes end where
                // the tool centre reaches the edge.
                List<Vector2> craftvector2s = GeoMathUtil.PoylinePtVsDoCrc(vector2s, crc_t.DoubleGLeft, toolRadius, insert_t.No_Corner);
                craftvector2s = UpdateCraftPointsInPanelEdge(craftvector2s, left, right, top, bottom, toolRadius);
                // The contour point nearest the last point starts both routes, and its distance is
                // their base cost.
                Vector2 nearestPoint = GetNearestDistancePoint(lastMachinedVector2Point, craftvector2s);
                // IndexOf finds the first occurrence, so on a closed list the start point maps to
                // index 0.
                var nearestPointIndex = craftvector2s.IndexOf(nearestPoint);
                var addPoints = new List<Vector2>();
                int neadCutPointsTempIndex = 0;
                double minDistance = Vector2.Distance(nearestPoint, lastMachinedVector2Point);
                double maxDistance = minDistance;
                // The walk accumulates segment lengths in maxDistance and resets it after each
                // edge segment. At the nearest point a backward route is stored, and the first
                // edge segment after it closes a forward route. Each is keyed by the base distance
                // plus the length accumulated.
                for (int i = 0; i < craftvector2s.Count - 1; i++)
                {
                    if (i == nearestPointIndex)
                    {
                        // Points from just after the previous edge segment up to the nearest
                        // point. They are reversed so the route runs from the nearest point back
                        // toward that edge.
                        var nearestPoints = craftvector2s.Skip(neadCutPointsTempIndex).Take(i - neadCutPointsTempIndex + 1).ToList();
                        nearestPoints.Reverse();
                        AddItemToDistancePointsDic(maxDistance, nearestPoints, ref distancePointsDic);
                        maxDistance = minDistance;
                        addPoints.Add(nearestPoint);
                    }
                    // Edge segments here only need to lie within a radius of the edge and run the
                    // counter-clockwise way; there is no minimum length.
                    if (IsLineSegmentInPanelEdgeAndAllowExitTool(craftvector2s[i], craftvector2s[i + 1], toolDiameter, left, right, top, bottom, true, toolRadius))
                    {
                        if (addPoints.Count > 0)
                        {
                            // Points from the nearest point through the start of this edge segment
                            // form the forward route.
                            var neadcutpoints = craftvector2s.Skip(nearestPointIndex).Take(i - nearestPointIndex + 1).ToList();

                            AddItemToDistancePointsDic(maxDistance, neadcutpoints, ref distancePointsDic);
                            addPoints.Clear();
                        }
                        maxDistance = minDistance;
                        neadCutPointsTempIndex = i + 1;
                    }
                    else
                    {
                        // Segments not on an edge add their length to the running cost.
                        maxDistance += Vector2.Distance(craftvector2s[i], craftvector2s[i + 1]);
                    }
                }
            }


            if (distancePointsDic.Count > 0)
            {
                // The smallest key wins. Its points become Cut points at zCoor, and a
                // LargeSpeedCut step from the last one leaves the panel.
                List<Vector2> points = distancePointsDic[distancePointsDic.Keys.Min()];
                points.ForEach(p => { machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + zCoor, SpeedType.Cut, false, 0)); });
                // A last point on no edge gives a zero vector, so the final move repeats that
                // point.
                Vector3 outVector3 = GetOutPanelVector3(points.LastOrDefault(), toolRadius, tool.SafeDistForSide, left, right, top, bottom);

                // The exit step keeps the route's Z because outVector3 has zero Z.
                machinePositions.Add(new MachiningSpeedPoint(machinePositions.LastOrDefault().Point + outVector3, SpeedType.LargeSpeedCut));

            }
            return machinePositions;
        }

        /// <summary>
        /// 计算线段和另两点交点数量
        /// </summary>
        /// <param name="vector2s"></param>
        /// <param name="firstPoint"></param>
        /// <param name="secondPoint"></param>
        /// <returns></returns>
        private static int CalculateIntersectionPointCount(List<Vector2> vector2s, Vector2 firstPoint, Vector2 secondPoint)
        {
            // Counts boundary segments crossed by the segment from firstPoint to secondPoint. A
            // segment also counts when the point written back equals either end, so touching at an
            // end counts too.
            int pointCount = 0;
            for (int j = 0; j < vector2s.Count - 1; j++)
            {
                Vector2 intersectionPoint = Vector2.NaN;
                bool isIntersect = LineHelper.GetIntersectionPointFromLineSegment(new Vector2(vector2s[j].X, vector2s[j].Y), new Vector2(vector2s[j + 1].X, vector2s[j + 1].Y), firstPoint, secondPoint, ref intersectionPoint);
                if (isIntersect || intersectionPoint.Equals(firstPoint) || intersectionPoint.Equals(secondPoint))
                {
                    pointCount += 1;
                }
            }
            return pointCount;
        }

        /// <summary>
        /// 添加对应字典项，如果相同就保留点更少的
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="points"></param>
        /// <param name="distancePointsDic"></param>
        private static void AddItemToDistancePointsDic(double distance, List<Vector2> points, ref Dictionary<double, List<Vector2>> distancePointsDic)
        {
            // On a repeated distance the shorter list replaces the stored one. With equal counts
            // the first stays.
            if (distancePointsDic.ContainsKey(distance))
            {
                if (distancePointsDic[distance].Count > points.Count)
                {
                    distancePointsDic[distance] = points;
                }
            }
            else
            {
                distancePointsDic.Add(distance, points);
            }
        }

        /// <summary>
        /// 修正开槽点位里的跟板件四条边重合的点，需要进行刀补
        /// </summary>
        /// <param name="vector2s"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="errorRange"></param>
        /// <returns></returns>
        private static List<Vector2> UpdateCraftPointsInPanelEdge(List<Vector2> vector2s, double left, double right, double top, double bottom, double errorRange)
        {
            // newVector2s is the same list as vector2s, so every replacement lands in the caller's
            // list and is seen by later iterations. Each insert is paired with a remove, keeping
            // the count constant.
            List<Vector2> newVector2s = vector2s;
            bool isIndex = false;
            for (int i = 0; i < vector2s.Count - 1; i++)
            {
                Vector2 panelEdgeStartPoint = Vector2.Zero;
                Vector2 panelEdgeEndPoint = Vector2.Zero;
                //如果在误差范围内，各个边所在坐标要增加或者减少以便错开刀补点
                if (Math.Abs(vector2s[i].X - left) - errorRange < 0.00005 && Math.Abs(vector2s[i + 1].X - left) - errorRange < 0.00005 && vector2s[i].Y - vector2s[i + 1].Y >= 0)
                {
                    // A segment within errorRange of the left edge and running down is shifted
                    // left by errorRange onto the edge line. Example: left 0, radius 3, the
                    // segment (3,50)–(3,10) becomes (0,50)–(0,10).
                    panelEdgeStartPoint = vector2s[i] - new Vector2(errorRange, 0);
                    panelEdgeEndPoint = vector2s[i + 1] - new Vector2(errorRange, 0);
                    isIndex = true;
                }
                else if (Math.Abs(vector2s[i].Y - bottom) - errorRange < 0.00005 && Math.Abs(vector2s[i + 1].Y - bottom) - errorRange < 0.00005 && vector2s[i + 1].X - vector2s[i].X >= 0)
                {
                    // Bottom, right and top mirror this, each shifted outward by errorRange.
                    panelEdgeStartPoint = vector2s[i] - new Vector2(0, errorRange);
                    panelEdgeEndPoint = vector2s[i + 1] - new Vector2(0, errorRange);
                    isIndex = true;
                }
                else if (Math.Abs(vector2s[i].X - right) - errorRange < 0.00005 && Math.Abs(vector2s[i + 1].X - right) - errorRange < 0.00005 && vector2s[i + 1].Y - vector2s[i].Y >= 0)
                {
                    panelEdgeStartPoint = vector2s[i] + new Vector2(errorRange, 0);
                    panelEdgeEndPoint = vector2s[i + 1] + new Vector2(errorRange, 0);
                    isIndex = true;
                }
                else if (Math.Abs(vector2s[i].Y - top) - errorRange < 0.00005 && Math.Abs(vector2s[i + 1].Y - top) - errorRange < 0.00005 && vector2s[i].X - vector2s[i + 1].X >= 0)
                {
                    panelEdgeStartPoint = vector2s[i] + new Vector2(0, errorRange);
                    panelEdgeEndPoint = vector2s[i + 1] + new Vector2(0, errorRange);
                    isIndex = true;
                }
                if (isIndex)
                {
                    // The two endpoints of segment i are replaced in place. The ends of the closed
                    // list use wrap-around indices, and after the last segment the closing point
                    // is copied again from the first.
                    var previousIndex = 0;
                    var subsequentIndex = 0;
                    //使用寻点来确定需要加减坐标点的位置
                    if (i == 0)
                    {
                        previousIndex = vector2s.Count - 2;
                        subsequentIndex = 2;
                    }
                    else if (i == vector2s.Count - 2)
                    {
                        previousIndex = vector2s.Count - 3;
                        subsequentIndex = 1;
                    }
                    else
                    {
                        previousIndex = i - 1;
                        subsequentIndex = i + 2;
                    }
                    // Each end is pulled in by errorRange along the segment. Example continued:
                    // (0,50)–(0,10) with radius 3 becomes (0,47)–(0,13).
                    Vector2 diffVector2 = Vector2.Normalize(panelEdgeEndPoint - panelEdgeStartPoint) * errorRange;
                    //判断点位在直线上以后，加减坐标，进行刀补
                    Vector2 firstPoint = panelEdgeStartPoint + diffVector2;
                    Vector2 newFirstPoint = LineHelper.LinePointProjection(panelEdgeStartPoint, panelEdgeEndPoint, firstPoint);
                    Vector2 secondPoint = panelEdgeEndPoint - diffVector2;
                    Vector2 newSecondPoint = LineHelper.LinePointProjection(panelEdgeStartPoint, panelEdgeEndPoint, secondPoint);
                    newVector2s.Insert(previousIndex + 1, newFirstPoint);
                    newVector2s.RemoveAt(previousIndex + 2);
                    newVector2s.Insert(subsequentIndex - 1, newSecondPoint);
                    newVector2s.RemoveAt(subsequentIndex);


                    if (i == vector2s.Count - 2)
                    {
                        newVector2s.RemoveAt(newVector2s.Count - 1);
                        newVector2s.Add(newVector2s.FirstOrDefault());
                    }
                    isIndex = false;
                }
            }


            return newVector2s;
        }

        /// <summary>
        /// 对点集重新排序，将在板件边缘上的点重排到数组的最前面，且相同边上的点集如果数量大于两个只保留两个，
        /// 如果数组末尾点和开头点不在同一条边，也做相同处理只是数组不需要后移
        /// 重排后第一个点必须是不在板件边缘上的点
        /// </summary>
        /// <param name="vector2s"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="toolDiam"></param>
        /// <returns></returns>
        private static List<Vector2> ReorderPointsToSetFirstPointInPanelEdge(List<Vector2> vector2s, double left, double right, double top, double bottom, double toolDiam)
        {
            // The first pass copies points in order but collapses runs of consecutive edge points.
            // While later edge points stay in line with the last two kept, the last kept point is
            // replaced, so a straight run keeps only its ends.
            List<Vector2> reducedPoints = new List<Vector2>();
            int tempIndex = 0;
            int pointCountInEdge = 0;
            //判断点是否在板件边缘上
            for (int i = 0; i < vector2s.Count; i++)
            {

                if (IsPointInPanelEdge(vector2s[i], left, right, top, bottom))
                {
                    //定义一个在边缘上的点规值
                    pointCountInEdge += 1;
                    //如果之前没有确定在当前位置，并且之前的点不是一个边上点，且下一个点是边上的点，就把这个点和下一个点添加进去，说明遇到了在同一条边上的第一个和第二个点
                    if (tempIndex == 0 && i < vector2s.Count - 1 && IsPointInPanelEdge(vector2s[i + 1], left, right, top, bottom))
                    {
                        // Both points of the pair are added. continue leaves the second point to
                        // be examined again on the next iteration, against the pair just added.
                        reducedPoints.Add(vector2s[i]);
                        reducedPoints.Add(vector2s[i + 1]);
                        tempIndex = 2;
                        continue;
                    }
                    //如果是当前在该边上的第一个点，就把该点添加进去
                    if (tempIndex == 1)
                    {
                        reducedPoints.Add(vector2s[i]);
                        tempIndex += 1;
                        //判断当前点和之前点是不是在同一条直线上，如果在同一条直线上就把点替换即可，不需要添加点
                    }
                    else if (tempIndex == 2)
                    {
                        // When the new point is in line with the last two kept, the run is
                        // extended by replacing its last point.
                        if (LineHelper.IsPointInLine(reducedPoints[reducedPoints.Count - 1], reducedPoints[reducedPoints.Count - 2], vector2s[i]))
                        {
                            reducedPoints.RemoveAt(reducedPoints.Count - 1);
                            reducedPoints.Add(vector2s[i]);
                        }
                        else
                        {
                            // A turn on the edge keeps the corner and starts a new run; tempIndex
                            // 1 then adds the next edge point directly.
                            reducedPoints.Add(vector2s[i]);
                            tempIndex = 1;
                        }
                    }
                    else
                    {
                        // An edge point that does not start a run of edge points is kept as is.
                        reducedPoints.Add(vector2s[i]);
                    }
                }
                else
                {
                    //添加末尾至以后，在边上的点结束，需要把定标重置为0，说明接下来的点要重排了
                    reducedPoints.Add(vector2s[i]);
                    // A point off the edge ends the current run.
                    tempIndex = 0;
                }
            }
            //如果所有点都在板件的边上，不做任何修改，返回原始点列表
            if (pointCountInEdge == vector2s.Count)
            {
                // When every point lies on an edge, the original list comes back unchanged.
                return vector2s;
            }
            //定义一个集合，该集合中的数据为不在边上的数据
            List<Vector2> lastPointsInPanelEdgeVector2s = new List<Vector2>();
            //定义一个集合，该集合中的数据是最后面的连续的数据
            List<Vector2> continuousPointsInPanelEdgeVector2s = new List<Vector2>();
            //遍历
            for (int i = 0; i < reducedPoints.Count - 1; i++)
            {
                //如果第一个点和第二个点都在板件的边上，且重新排序以后第一个点的不等于最后一个点
                if (IsLineSegmentInPanelEdgeAndAllowExitTool(reducedPoints[i], reducedPoints[i + 1], toolDiam, left, right, top, bottom, false))
                {
                    // The search stops at the first segment that lies on an edge, runs
                    // counter-clockwise and is at least toolDiam long. If that segment ends at the
                    // original first point, the compressed list is returned as is.
                    if (Vector2.Equals(vector2s.FirstOrDefault(), reducedPoints[i + 1]))
                    {
                        return reducedPoints;
                    }
                    // Otherwise the points before the segment, including its start, are moved
                    // behind its end. The list then starts at the segment's end and closes at its
                    // start.
                    lastPointsInPanelEdgeVector2s.Add(reducedPoints[i]);
                    continuousPointsInPanelEdgeVector2s.AddRange(reducedPoints.Skip(i + 1));
                    break;
                }
                lastPointsInPanelEdgeVector2s.Add(reducedPoints[i]);
            }
            // With no qualifying edge segment, the original list is returned.
            if (continuousPointsInPanelEdgeVector2s.Count == 0)
            {
                return vector2s;
            }
            // The closing duplicate is dropped before splicing, and a new closing point is
            // appended.
            continuousPointsInPanelEdgeVector2s.RemoveAt(continuousPointsInPanelEdgeVector2s.Count - 1);
            continuousPointsInPanelEdgeVector2s.AddRange(lastPointsInPanelEdgeVector2s);
            continuousPointsInPanelEdgeVector2s.Add(continuousPointsInPanelEdgeVector2s.FirstOrDefault());
            //如果第一个点不是在边上的点，或者第一个点和第二个点在边上，进行递归操作
            if (!IsPointInPanelEdge(continuousPointsInPanelEdgeVector2s[0], left, right, top, bottom) || IsPointInPanelEdge(continuousPointsInPanelEdgeVector2s[1], left, right, top, bottom))
            {
                // The method recurses until the first point lies on an edge and the second does
                // not.
                continuousPointsInPanelEdgeVector2s = ReorderPointsToSetFirstPointInPanelEdge(continuousPointsInPanelEdgeVector2s, left, right, top, bottom, toolDiam);
            }
            return continuousPointsInPanelEdgeVector2s;
        }
        /// <summary>
        /// 判断点是否在板件四条边上
        /// </summary>
        /// <param name="vector2"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        private static bool IsPointInPanelEdge(Vector2 vector2, double left, double right, double top, double bottom)
        {
            // Uses a tolerance of 0.00005 from any bounding line; corner points match two lines.
            if (Math.Abs(vector2.X - left) < 0.00005 || Math.Abs(vector2.X - right) < 0.00005 || Math.Abs(vector2.Y - top) < 0.00005 || Math.Abs(vector2.Y - bottom) < 0.00005)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断线段位置是否在板边上且占位大于刀具直径
        /// </summary>
        /// <param name="firstVector2"></param>
        /// <param name="secondVector2"></param>
        /// <param name="tooldiam">刀具直径</param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="isCraft">是否需要计算刀补，计算刀补的话误差范围需要在刀半径的基础上进行增减</param>
        /// <param name="errorRange"></param>
        /// <returns></returns>
        private static bool IsLineSegmentInPanelEdgeAndAllowExitTool(Vector2 firstVector2, Vector2 secondVector2, double tooldiam, double left, double right, double top, double bottom, bool isCraft, double errorRange = 0)
        {
            // cutValue is the minimum length in the edge's counter-clockwise direction: the
            // diameter normally, 0.00005 with isCraft. errorRange widens the allowed distance from
            // the edge line. Example: left 0 with errorRange 3 accepts X from -3.00005 to 3.00005.
            double cutValue = isCraft ? 0.00005 : tooldiam;
            if (Math.Abs(firstVector2.X - left) - errorRange < 0.00005 && Math.Abs(secondVector2.X - left) - errorRange < 0.00005 && firstVector2.Y - secondVector2.Y >= cutValue)
            {
                return true;
            }
            // The bottom runs right, the right edge up and the top left, matching
            // counter-clockwise travel.
            if (Math.Abs(firstVector2.Y - bottom) - errorRange < 0.00005 && Math.Abs(secondVector2.Y - bottom) - errorRange < 0.00005 && secondVector2.X - firstVector2.X >= cutValue)
            {
                return true;
            }
            if (Math.Abs(firstVector2.X - right) - errorRange < 0.00005 && Math.Abs(secondVector2.X - right) - errorRange < 0.00005 && secondVector2.Y - firstVector2.Y >= cutValue)
            {
                return true;
            }
            if (Math.Abs(firstVector2.Y - top) - errorRange < 0.00005 && Math.Abs(secondVector2.Y - top) - errorRange < 0.00005 && firstVector2.X - secondVector2.X >= cutValue)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取出刀点对应的坐标
        /// </summary>
        /// <param name="lastPanelEdgePoint">出刀点位</param>
        /// <param name="toolRadius">刀具半径</param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        private static Vector3 GetOutPanelVector3(Vector2 lastPanelEdgePoint, double toolRadius, double avoidDis, double left, double right, double top, double bottom)
        {
            // Exit distance is two radii when avoidDis is under 1, else the radius plus avoidDis.
            // Example: radius 3 with avoidDis 5 gives 8, and avoidDis 0.5 gives 6.
            double cutLen = avoidDis < 1 ? toolRadius * 2 : toolRadius + avoidDis;
            Vector3 outVector3 = Vector3.Zero;
            // The first matching edge decides, in the order left, right, top, bottom.
            if (Math.Abs(lastPanelEdgePoint.X - left) < 0.00005)
            {
                outVector3 = new Vector3(-cutLen, 0, 0);
            }
            else if (Math.Abs(lastPanelEdgePoint.X - right) < 0.00005)
            {
                outVector3 = new Vector3(cutLen, 0, 0);
            }
            else if (Math.Abs(lastPanelEdgePoint.Y - top) < 0.00005)
            {
                outVector3 = new Vector3(0, cutLen, 0);
            }
            else if (Math.Abs(lastPanelEdgePoint.Y - bottom) < 0.00005)
            {
                outVector3 = new Vector3(0, -cutLen, 0);
            }
            return outVector3;
        }
        /// <summary>
        /// 获取点集合中离指定点位最近的点位
        /// </summary>
        /// <param name="vector2"></param>
        /// <param name="vector2s"></param>
        /// <returns></returns>
        private static Vector2 GetNearestDistancePoint(Vector2 vector2, List<Vector2> vector2s)
        {
            // Keyed by distance, so equal distances keep the first point. An empty list makes
            // Keys.Min throw.
            Dictionary<double, Vector2> distancePointDic = new Dictionary<double, Vector2>();
            foreach (Vector2 candidate in vector2s)
            {
                double distance = Vector2.Distance(vector2, candidate);
                if (!distancePointDic.ContainsKey(distance))
                {
                    distancePointDic.Add(distance, candidate);
                }
            }
            return distancePointDic[distancePointDic.Keys.Min()];
        }

        /// <summary>
        /// 检测是否来刀
        /// </summary>
        /// <param name="curPoint">当前点</param>
        /// <param name="nextPosint">下个点</param>
        /// <param name="points">点集</param>
        /// <param name="xAddValue">x轴偏移量</param>
        /// <param name="yAddValue">y轴偏移量</param>
        /// <param name="isOutLine">是否为轮廓</param>
        /// <returns></returns>
        private static bool CheckIsKnife(Vector3 curPoint, Vector3 nextPosint, List<Vector3> points, double xAddValue = 0, double yAddValue = 0, bool isOutLine = false)
        {
            // Returns true when the straight move is unacceptable. In normal mode that means its
            // shifted midpoint lies outside points; with isOutLine it means the midpoint lies
            // inside. If the midpoint test passes, a boundary crossing away from both ends still
            // returns true.
            bool isKnife = false;
            if (!GeoMathUtil.PointInPolygon((curPoint.X + nextPosint.X) / 2 + xAddValue, (curPoint.Y + nextPosint.Y) / 2 + yAddValue, points))
            {
                if (!isOutLine)
                {
                    isKnife = true;
                }
            }
            else
            {
                if (isOutLine)
                {
                    isKnife = true;
                }
            }

            if (!isKnife)
            {
                // Crossings of the move with the polygon boundary; those near the ends are
                // discarded below.
                List<Tuple<int, Vector2>> crossings = GeoMathUtil.LineIntersect(new List<Vector3>() { curPoint, nextPosint }, points);
                // A crossing is kept only if it differs by more than 0.1 from curPoint in X or Y
                // and also from nextPosint in X or Y.
                for (int i = crossings.Count - 1; i >= 0; i--)
                {
                    if (Math.Abs(crossings[i].Item2.X - curPoint.X) > 0.1 || Math.Abs(crossings[i].Item2.Y - curPoint.Y) > 0.1)
                    {
                        if (Math.Abs(crossings[i].Item2.X - nextPosint.X) > 0.1)
                        {
                            continue;
                        }
                        if (Math.Abs(crossings[i].Item2.Y - nextPosint.Y) > 0.1)
                        {
                            continue;
                        }
                    }

                    crossings.RemoveAt(i);
                }
                // Any remaining crossing means the move passes through the boundary between its
                // ends.
                isKnife = crossings.Count() > 0;
            }
            return isKnife;

        }

        /// <summary>
        /// 两图形取交集
        /// </summary>
        /// <param name="points">点集1</param>
        /// <param name="points1">点集2</param>
        /// <param name="isAllorClose">是否做闭环处理,线做与运算的时候 不做闭环处理 面做运算的时候 需要做闭环处理</param>
        /// <returns></returns>
        static List<List<Vector3>> PolygonIntersection(List<List<Vector3>> points, List<List<Vector3>> points1, bool isAllorClose = true)
        {
            List<List<Vector3>> pointList = new List<List<Vector3>>();
            // Clipper2 intersection of the subject paths with the clip paths under NonZero
            // filling, rounded to 3 decimal places. Z is dropped, and results come back at Z 0.
            PathsD pathsD = Clipper.Intersect(List_Vector3_To_Paths64(points), List_Vector3_To_Paths64(points1), FillRule.NonZero, 3);
            if (pathsD.Count > 0)
            {
                for (int i = 0; i < pathsD.Count; i++)
                {
                    List<Vector3> listVector3 = new List<Vector3>();
                    pathsD[i].ForEach(it =>
                    {
                        listVector3.Add(new Vector3(it.x, it.y, 0));
                    });
                    // With isAllorClose each result is closed by repeating its first point. The
                    // edge helpers pass false and work without the repeated point.
                    if (isAllorClose && listVector3[0] != listVector3[listVector3.Count - 1])
                    {
                        listVector3.Add(listVector3[0]);
                    }
                    pointList.Add(listVector3);
                }
            }
            else
            {
                // An empty intersection returns the subject list itself.
                return points;
            }
            return pointList;
        }

        static PathsD List_Vector3_To_Paths64(List<List<Vector3>> points)
        {
            // Copies X and Y of every point into PointD paths; Z is not carried.
            PathsD pathsD = new PathsD(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                int pointCount = points[i].Count;
                PathD pathD = new PathD(pointCount);
                for (int j = 0; j < pointCount; j++)
                {
                    pathD.Add(new PointD(points[i][j].X, points[i][j].Y));
                }
                pathsD.Add(pathD);
            }
            return pathsD;
        }
        /// <summary>
        /// 获取避让点
        /// </summary>
        /// <param name="curP">当前点</param>
        /// <param name="avoidanceDis">避让距离</param>
        /// <param name="left">左</param>
        /// <param name="right">右</param>
        /// <param name="bottom">下</param>
        /// <param name="top">上</param>
        /// <returns></returns>
        private static bool getAvoidancePoint(ref Vector3 curP, double avoidanceDis, double left, double right, double bottom, double top)
        {

            // Moves a point at or beyond a bound (within 0.00005) outward by avoidanceDis on each
            // such axis; a negative distance moves it inward. Returns whether it moved. Example:
            // (0,100) with left 0 and distance 10 becomes (-10,100).
            double addx = 0;
            double addy = 0;
            if (curP.X < left + 0.00005)
            {
                addx = -avoidanceDis;
            }
            else if (curP.X > right - 0.00005)
            {
                addx = avoidanceDis;
            }
            // Y is tested separately from X, so a corner point moves diagonally.
            if (curP.Y < bottom + 0.00005)
            {
                addy = -avoidanceDis;
            }
            else if (curP.Y > top - 0.00005)
            {
                addy = avoidanceDis;
            }
            curP = curP + new Vector3(addx, addy, 0);
            return addx != 0 || addy != 0;
        }

        /// <summary>
        /// 走板件边缘
        /// </summary>
        /// <param name="millingPoints"></param>
        /// <param name="panelOutLinePoints"></param>
        /// <param name="tooldiam"></param>
        /// <param name="millEdgeThickness"></param>
        /// <param name="gaplen"></param>
        /// <param name="upZCoorForO"></param>
        /// <param name="zCoor"></param>
        /// <param name="cutSpeed"></param>
        /// <param name="boardEdgeMillingPositions"></param>
        private static void GetBoardEdgeMillingPositions(List<Vector3> millingPoints, List<Vector3> panelOutLinePoints, double tooldiam, double millEdgeThickness, double gaplen, Vector3 upZCoorForO, Vector3 zCoor, double cutSpeed, ref List<MachiningSpeedPoint> boardEdgeMillingPositions)
        {
            // Cuts the part of the pocket lying in a band millEdgeThickness wide along the panel
            // edge, one open path per clipped piece. Each path starts and ends gaplen outside the
            // edge and is appended to boardEdgeMillingPositions, linked from what is already
            // there.
            double left = panelOutLinePoints.Min(it => it.X);
            double right = panelOutLinePoints.Max(it => it.X);
            double top = panelOutLinePoints.Max(it => it.Y);
            double bottom = panelOutLinePoints.Min(it => it.Y);
            List<List<Vector3>> panels = new List<List<Vector3>>();
            panels.Add(panelOutLinePoints);
            // The inset rectangle runs clockwise. Under NonZero filling it cancels a
            // counter-clockwise outline inside itself, leaving a border band to intersect with the
            // pocket.
            panels.Add(GetPanelOutAndInnrLinePoints(left, right, bottom, top, -millEdgeThickness));
            var listPoints = new List<List<Vector3>>() { millingPoints };
            List<List<Vector3>> intersectionPoints = PolygonIntersection(panels, listPoints, false);
            // Each clipped piece yields one pass.
            foreach (var intersectionPoint in intersectionPoints)
            {
                // Counter-clockwise order makes the left offset below fall inside the piece.
                if (!GeoMathUtil.IsPolygonAntiClockWise(intersectionPoint))
                {
                    intersectionPoint.Reverse();
                }
                int index = -1;
                List<Vector3> runPoints = new List<Vector3>();
                // The path starts at the first edge point whose successor is off the edge, where
                // the piece leaves the panel edge. It runs from there to the end of the list.
                for (int i = 0; i < intersectionPoint.Count - 1; i++)
                {
                    var curr = intersectionPoint[i];
                    var next = intersectionPoint[i + 1];
                    if (index == -1)
                    {
                        if ((Math.Abs(curr.X - left) < 0.00005 || Math.Abs(curr.X - right) < 0.00005 || Math.Abs(curr.Y - top) < 0.00005 || Math.Abs(curr.Y - bottom) < 0.00005) &&
                           (Math.Abs(next.X - left) > 0.00005 && Math.Abs(next.X - right) > 0.00005 && Math.Abs(next.Y - top) > 0.00005 && Math.Abs(next.Y - bottom) > 0.00005))
                        {
                            index = i;
                            runPoints.Add(intersectionPoint[i]);
                        }
                    }
                    else
                    {
                        runPoints.Add(intersectionPoint[i]);
                    }
                }
                if (index == -1)
                {
                    // When there is no such point, the path starts from the last point, and the
                    // wrap-around loop below adds points from the start.
                    index = intersectionPoint.Count - 1;
                    runPoints.Add(intersectionPoint[index]);
                }
                else
                {
                    runPoints.Add(intersectionPoint[intersectionPoint.Count - 1]);
                }
                // The wrap-around continues from the start until the first segment with both ends
                // on the edge. That segment is the stretch along the panel edge and is not cut.
                for (int i = 0; i < index; i++)
                {
                    var curr = intersectionPoint[i];
                    var next = intersectionPoint[i + 1];
                    if ((Math.Abs(curr.X - left) < 0.00005 || Math.Abs(curr.X - right) < 0.00005 || Math.Abs(curr.Y - top) < 0.00005 || Math.Abs(curr.Y - bottom) < 0.00005) &&
                        (Math.Abs(next.X - left) < 0.00005 || Math.Abs(next.X - right) < 0.00005 || Math.Abs(next.Y - top) < 0.00005 || Math.Abs(next.Y - bottom) < 0.00005))
                    {
                        // If the path already ends on the edge, the start of that segment is not
                        // added.
                        if (runPoints.Count > 0 && (Math.Abs(runPoints[runPoints.Count - 1].X - left) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].X - right) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].Y - top) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].Y - bottom) < 0.00005))
                        {
                            break;
                        }
                        runPoints.Add(intersectionPoint[i]);
                        break;
                    }
                    runPoints.Add(intersectionPoint[i]);
                }
                // The path is offset inward by a radius.
                var offsetRunPoints = GeoMathUtil.PoylinePtVsDoCrc(runPoints, crc_t.DoubleGLeft, tooldiam / 2, insert_t.No_Corner, false);
                if (offsetRunPoints.Count > 1)//判断生成后的点大于一个点的情况下只排板件边缘一个点
                {
                    var newCurrentPoint = offsetRunPoints.FirstOrDefault();
                    // Ends lying on an edge get an extra point gaplen outside the panel, so the
                    // pass enters and leaves from outside.
                    if (getAvoidancePoint(ref newCurrentPoint, gaplen, left, right, bottom, top))
                    {
                        offsetRunPoints.Insert(0, newCurrentPoint);
                    }
                    newCurrentPoint = offsetRunPoints.LastOrDefault();
                    if (getAvoidancePoint(ref newCurrentPoint, gaplen, left, right, bottom, top))
                    {
                        offsetRunPoints.Add(newCurrentPoint);
                    }
                    // Later passes are linked from the end of the previous one.
                    if (boardEdgeMillingPositions.Count > 0)
                    {
                        var point = boardEdgeMillingPositions.LastOrDefault().Point;

                        #region ***碰首判断***
                        // The link is checked in outline mode against the panel grown by a radius.
                        // A move is rejected when it passes inside that rectangle or crosses it.
                        List<Vector3> outLineList = GetPanelOutAndInnrLinePoints(left, right, bottom, top, tooldiam / 2);
                        bool isKnife = CheckIsKnife(offsetRunPoints[0], point, outLineList, isOutLine:true);
                        if (isKnife)
                        {
                            // Rejected moves follow detour points as rapids at depth when there
                            // are any.
                            List<Vector3> collection = GeoMathUtil.GetMidVectForInter(point, offsetRunPoints[0], outLineList);

                            if (collection.Count > 0)
                            {
                                for (int i = 0; i < collection.Count; i++)
                                {
                                    Vector3 midPoint = collection[i];
                                    boardEdgeMillingPositions.Add(new MachiningSpeedPoint(midPoint + zCoor, SpeedType.LargeSpeedMove, false, 0));
                                }
                            }
                            else
                            {
                                // With no detour, the tool lifts at the previous end.
                                boardEdgeMillingPositions.Add(new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));
                            }

                            // Traverse at retract height to above the new start; the first Cut
                            // point of the pass is then the plunge.
                            boardEdgeMillingPositions.Add(new MachiningSpeedPoint(offsetRunPoints[0] + upZCoorForO, SpeedType.LargeSpeedMove));
                        }
                        else
                        {
                            // An accepted move goes straight at depth as a rapid outside the
                            // panel.
                            boardEdgeMillingPositions.Add(new MachiningSpeedPoint(offsetRunPoints[0] + zCoor, SpeedType.LargeSpeedMove));
                        }

                        #endregion
                    }
                    for (int i = 0; i < offsetRunPoints.Count; i++)
                    {

                        // cutSpeed is stored on every point of the pass.
                        boardEdgeMillingPositions.Add(new MachiningSpeedPoint(offsetRunPoints[i] + zCoor, SpeedType.Cut, false, cutSpeed));

                    }
                }
            }
        }
        /// <summary>
        /// 走内部断面
        /// </summary>
        /// <param name="millingPoints"></param>
        /// <param name="panelOutLinePoints"></param>
        /// <param name="tooldiam"></param>
        /// <param name="brokenThickness"></param>
        /// <param name="gaplen"></param>
        /// <param name="upZCoorForO"></param>
        /// <param name="zCoor"></param>
        /// <param name="brokenSideSpeed"></param>
        /// <param name="brokenSideMillingPoints"></param>
        private static void GetBrokenPositions(List<Vector3> millingPoints, List<Vector3> panelOutLinePoints, double tooldiam, double brokenThickness, double gaplen, Vector3 upZCoorForO, Vector3 zCoor, double brokenSideSpeed, ref List<MachiningSpeedPoint> brokenSideMillingPoints)
        {
            // Builds short side stabs where a pocket piece meets the panel edge. It uses the same
            // clipping and path extraction as the edge pass, but with a band one radius wide.
            double left = panelOutLinePoints.Min(it => it.X);
            double right = panelOutLinePoints.Max(it => it.X);
            double top = panelOutLinePoints.Max(it => it.Y);
            double bottom = panelOutLinePoints.Min(it => it.Y);
            List<List<Vector3>> panels = new List<List<Vector3>>();
            panels.Add(panelOutLinePoints);
            panels.Add(GetPanelOutAndInnrLinePoints(left, right, bottom, top, -tooldiam / 2));
            var listPoints = new List<List<Vector3>>() { millingPoints };
            List<List<Vector3>> intersectionPoints = PolygonIntersection(panels, listPoints, false);
            foreach (var intersectionPoint in intersectionPoints)
            {
                if (!GeoMathUtil.IsPolygonAntiClockWise(intersectionPoint))
                {
                    intersectionPoint.Reverse();
                }
                int index = -1;
                List<Vector3> runPoints = new List<Vector3>();
                for (int i = 0; i < intersectionPoint.Count - 1; i++)
                {
                    var curr = intersectionPoint[i];
                    var next = intersectionPoint[i + 1];
                    if (index == -1)
                    {
                        if ((Math.Abs(curr.X - left) < 0.00005 || Math.Abs(curr.X - right) < 0.00005 || Math.Abs(curr.Y - top) < 0.00005 || Math.Abs(curr.Y - bottom) < 0.00005) &&
                           (Math.Abs(next.X - left) > 0.00005 && Math.Abs(next.X - right) > 0.00005 && Math.Abs(next.Y - top) > 0.00005 && Math.Abs(next.Y - bottom) > 0.00005))
                        {
                            index = i;
                            runPoints.Add(intersectionPoint[i]);
                        }
                    }
                    else
                    {
                        runPoints.Add(intersectionPoint[i]);
                    }
                }
                if (index == -1)
                {
                    index = intersectionPoint.Count - 1;
                    runPoints.Add(intersectionPoint[index]);
                }
                else
                {
                    runPoints.Add(intersectionPoint[intersectionPoint.Count - 1]);
                }
                for (int i = 0; i < index; i++)
                {
                    var curr = intersectionPoint[i];
                    var next = intersectionPoint[i + 1];
                    if ((Math.Abs(curr.X - left) < 0.00005 || Math.Abs(curr.X - right) < 0.00005 || Math.Abs(curr.Y - top) < 0.00005 || Math.Abs(curr.Y - bottom) < 0.00005) &&
                        (Math.Abs(next.X - left) < 0.00005 || Math.Abs(next.X - right) < 0.00005 || Math.Abs(next.Y - top) < 0.00005 || Math.Abs(next.Y - bottom) < 0.00005))
                    {
                        if (runPoints.Count > 0 && (Math.Abs(runPoints[runPoints.Count - 1].X - left) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].X - right) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].Y - top) < 0.00005 ||
                            Math.Abs(runPoints[runPoints.Count - 1].Y - bottom) < 0.00005))
                        {
                            break;
                        }
                        runPoints.Add(intersectionPoint[i]);
                        break;
                    }
                    runPoints.Add(intersectionPoint[i]);
                }
                var offsetRunPoints = GeoMathUtil.PoylinePtVsDoCrc(runPoints, crc_t.DoubleGLeft, tooldiam / 2, insert_t.No_Corner, false);
                // Points within 0.1 of a panel corner are dropped, since getAvoidancePoint would
                // move them diagonally.
                offsetRunPoints = FilterBrokenPoints(offsetRunPoints, left, right, bottom, top);
                if (offsetRunPoints.Count > 1)//判断生成后的点大于一个点的情况下只排板件边缘一个点
                {
                    List<List<MachiningSpeedPoint>> bps = new List<List<MachiningSpeedPoint>>();
                    // Each point on an edge gives a traverse above a point gaplen outside, a rapid
                    // descent, an inward cut of brokenThickness minus a radius at brokenSideSpeed,
                    // a cut back out and a lift. Example: point (0,100), gaplen 10, thickness 5,
                    // radius 3 cuts from (-10,100) to (2,100) and back.
                    foreach (var point in offsetRunPoints)
                    {
                        List<MachiningSpeedPoint> tempList = new List<MachiningSpeedPoint>();
                        Vector3 curr = point;
                        // The approach from outside is made only for points on or beyond an edge;
                        // other points produce no moves.
                        if (getAvoidancePoint(ref curr, gaplen, left, right, bottom, top))
                        {
                            tempList.Add(new MachiningSpeedPoint(new Vector3(curr.X, curr.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));
                            tempList.Add(new MachiningSpeedPoint(curr + zCoor, SpeedType.LargeSpeedMove));
                        }
                        curr = point;
                        // A negative distance moves the point inward. A thickness equal to the
                        // radius gives a zero shift and no cut point.
                        if (getAvoidancePoint(ref curr, -(brokenThickness - tooldiam / 2), left, right, bottom, top))
                        {
                            tempList.Add(new MachiningSpeedPoint(curr + zCoor, SpeedType.Cut, false, brokenSideSpeed));
                        }
                        curr = point;
                        // Back out to the approach point at depth, then lift.
                        if (getAvoidancePoint(ref curr, gaplen, left, right, bottom, top))
                        {
                            tempList.Add(new MachiningSpeedPoint(curr + zCoor, SpeedType.Cut, false, 0));
                            tempList.Add(new MachiningSpeedPoint(new Vector3(curr.X, curr.Y, 0) + upZCoorForO, SpeedType.LargeSpeedMove));
                        }
                        bps.Add(tempList);
                    }
                    // Stabs are appended in the order of the path points.
                    foreach (var mList in bps)
                    {
                        brokenSideMillingPoints.AddRange(mList);
                    }
                }


            }
        }
        /// <summary>
        /// 过滤板件轮廓上的点
        /// </summary>
        /// <param name="points"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        private static List<Vector3> FilterBrokenPoints(List<Vector3> points, double left, double right, double bottom, double top)
        {
            List<Vector3> keptPoints = new List<Vector3>();
            foreach (var point in points)
            {
                // Drops points within 0.1 of a panel corner in both coordinates, comparing with
                // CompareDouble at tolerance 0.1. All other points are kept in order.
                if (GeoMathUtil.CompareDouble(point.X, left, 0.1) && GeoMathUtil.CompareDouble(point.Y, top, 0.1))
                {
                    continue;
                }
                if (GeoMathUtil.CompareDouble(point.X, right, 0.1) && GeoMathUtil.CompareDouble(point.Y, top, 0.1))
                {
                    continue;
                }
                if (GeoMathUtil.CompareDouble(point.X, left, 0.1) && GeoMathUtil.CompareDouble(point.Y, bottom, 0.1))
                {
                    continue;
                }
                if (GeoMathUtil.CompareDouble(point.X, right, 0.1) && GeoMathUtil.CompareDouble(point.Y, bottom, 0.1))
                {
                    continue;
                }
                keptPoints.Add(point);
            }
            return keptPoints;
        }


        private static List<Vector3> GetPanelOutAndInnrLinePoints(double left, double right, double bottom, double top, double outDis)
        {
            // Closed five-point rectangle starting at the top-left and running clockwise; a
            // positive outDis grows it and a negative one shrinks it. Example: left 0, right 600,
            // outDis 3 spans X from -3 to 603.
            return new List<Vector3>() { new Vector3(left - outDis, top + outDis, 0), new Vector3(right + outDis, top + outDis, 0), new Vector3(right + outDis, bottom - outDis, 0), new Vector3(left - outDis, bottom - outDis, 0), new Vector3(left - outDis, top + outDis, 0) };
        }
    }

}
