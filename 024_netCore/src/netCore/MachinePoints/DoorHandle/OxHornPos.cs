/*
 * Builds the back-side outline of a pocket with slanted sides. The pocket is Width deep, and each
 * side is pulled inward by Width / tan(SideAngle) between top and bottom. With RadiusForDistanceY,
 * Radius2 sets a rounding where each slant meets the top line; otherwise DistanceY adds a vertical
 * drop before the slant. GetSideSlotInfo supplies the edge-slot depth and corners. Vertices are
 * placed by ArrowFace and ordered per view type. The Radius bottom corners and Radius2 top corners
 * then go to ParamToDoorHandle.InsertRCorner, and repeated end vertices are dropped.
 */
using System;
using System.Collections.Generic;
using netDxf.Entities;
using System.Windows;
using netModel.Enum;
using netCore.ParamHelper;

namespace netCore.MachinePoints.DoorHandle
{
public class OxHornPos : BaseHandlePos
{
    /// <summary>
    /// Rounding and end clean-up run after the view-type branches, so they apply to 有切槽, 无切槽 and 上面
    /// alike. Any other view type adds no vertices.
    /// </summary>
    public override List<LwPolylineVertex> GetVertexesFromBackSide(netModel.PanelSimpleForRotate tempPanel, netHole.CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
    {
        var results = new List<LwPolylineVertex>();
        double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
        //计算当前门板下特定的距离X
        double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
        var panelMaxX = tempPanel.MaxX;
        var panelMinX = tempPanel.MinX;
        var panelMaxY = tempPanel.MaxY;
        var panelMinY = tempPanel.MinY;
        // top的距离实际就是开始绘制的点位
        double topDistance = 0;
        // 绘制插入圆弧相关的点位
        var sideSlotLeftTopPos = new LwPolylineVertex();
        var sideSlotRightTopPos = new LwPolylineVertex();
        var sideSlotLeftDownPos = new LwPolylineVertex();
        var sideSlotRightDownPos = new LwPolylineVertex();
        if (handleVertexType != HandleViewType.无切槽)
        {
            // Item1 is the slot depth and Items 2–5 are the slot corners; the corners are kept
            // only for a positive depth.
            var tmpInfo = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
            topDistance = tmpInfo.Item1;
            if (topDistance > 0)
            {
                sideSlotLeftTopPos = tmpInfo.Item2;
                sideSlotRightTopPos = tmpInfo.Item3;
                sideSlotRightDownPos = tmpInfo.Item4;
                sideSlotLeftDownPos = tmpInfo.Item5;
            }
        }
        var sideAngle = tempParam.SideAngle;  //上下倾斜角度
        var width = tempParam.Width;  // 上下高度
        var topRadius = tempParam.Radius;  //底部圆弧半径
        // SideAngle is given in degrees and is converted to radians for the trigonometry.
        double angleGap = tempParam.SideAngle * (Math.PI / 180);
        double tmpActualDistanceX = 0;
        // Horizontal run of a side Width deep at SideAngle: Width 10 at 45° gives 10. Outside the
        // open range 0–90 the run stays 0.
        if (sideAngle > 0 && sideAngle < 90)
        {
            tmpActualDistanceX = width / Math.Tan(angleGap);  //如果是0 – 90之间，宽度除以tan(倾斜角度)，会得到一个结果
        }
        // The run is capped just under half the length. Length 16 with a run of 10 gives 7.
        if (tmpActualDistanceX > specialLength * 0.5)
        {
            tmpActualDistanceX = specialLength * 0.5 - 1;
        }
        var distanceYLength = 0.0;
        var distanceY = 0.0;
        var bottomDistance = 0.0;
        var insertLeftBottomDistance = 0.0;
        var insertLineLength = 0.0;

        if (tempParam.RadiusForDistanceY)  // 是否斜距离
        {
            // bottomDistance is the top rounding radius. insertLeftBottomDistance is its tangent
            // length r·tan(θ/2) along the top line, and realDistance is that length's vertical
            // drop. Radius2 4 at 60° gives ≈ 2.31 and 2.0.
            bottomDistance = tempParam.Radius2;
            insertLeftBottomDistance = bottomDistance * Math.Tan(angleGap * 0.5);
            double realDistance = insertLeftBottomDistance * Math.Sin(angleGap);
            // The top rounding is kept only if its drop fits within Width, also leaving room for
            // the bottom rounding's drop when Radius exceeds 0.1. When kept, the slanted part
            // moves inward by the tangent length at each end, and insertRightTopPos and
            // insertLeftTopPos add it back, so the top opening keeps its ends.
            if (realDistance < width)
            {
                if (topRadius > 0.1)
                {
                    double tmpRealDistance = topRadius * Math.Tan(angleGap * 0.5) * Math.Sin(angleGap);
                    if (realDistance < width - tmpRealDistance)
                    {
                        specialLength -= insertLeftBottomDistance * 2;
                        specialDistanceX += insertLeftBottomDistance;
                    }
                    else
                    {
                        insertLeftBottomDistance = 0;
                    }
                }
                else
                {
                    specialLength -= insertLeftBottomDistance * 2;
                    specialDistanceX += insertLeftBottomDistance;
                }
            }
            else
            {
                insertLeftBottomDistance = 0;
            }
            // With a slot, the slant starts d/tan θ in from the ends. A slot deeper than
            // realDistance drops the top rounding; otherwise the tangent length shrinks by
            // d/tan(θ/2). At 60° with Radius2 4 and depth 1: 2.31 − 1.73 ≈ 0.58, and
            // insertLineLength ≈ 0.58.
            if (insertLeftBottomDistance > 0 && realDistance > 0 && topDistance > 0)
            {
                insertLineLength = topDistance / Math.Tan(angleGap);
                if (topDistance > realDistance)
                {
                    insertLeftBottomDistance = 0;
                }
                else
                {
                    insertLeftBottomDistance -= topDistance / Math.Tan(angleGap * 0.5);
                    insertLineLength = topDistance / Math.Tan(angleGap);
                }
            }
        }
        else
        {
            distanceY = tempParam.DistanceY;
            // For 切斜边 with ClearEdgeNeedLine 2, the drop is folded into the length instead.
            // DistanceY 5 at 45° adds 5 at each end (length +10, offset −5), and both drop values
            // return to 0.
            if (styleEnum == MachineStyleEnum.切斜边 && tempParam.ClearEdgeNeedLine == 2)
            {
                if (distanceY > 0.00005)
                {
                    distanceYLength = distanceY / Math.Tan(angleGap);
                }
                specialLength += distanceYLength * 2;
                specialDistanceX -= distanceYLength;
                distanceY = 0;
                distanceYLength = 0;
            }
            else
            {
                // 如果数量大于距离,距离就赋值为0 
                if (topDistance >= distanceY)
                {
                    // A slot at least DistanceY deep swallows the drop, and the slant starts at
                    // the slot depth, d/tan θ in from each end.
                    distanceY = 0;
                    insertLineLength = topDistance / Math.Tan(angleGap);
                }
                // 距离小于数量,则减去差值,如果y是5,那么6.86-5 = 1.86
                else if (distanceY > topDistance)
                {
                    // Otherwise the bottom points move outward by DistanceY/tan θ, and only the
                    // drop below the slot remains.
                    distanceYLength = distanceY / Math.Tan(angleGap);
                    distanceY -= topDistance;
                }
            }
        }

        var insertRightTopPos = new LwPolylineVertex();
        var sideSlotRightTopPos1 = new LwPolylineVertex();
        var normalTopRightPos = new LwPolylineVertex();
        var normalBottomRightPos = new LwPolylineVertex();
        var normalBottomLeftPos = new LwPolylineVertex();
        var normalTopLeftPos = new LwPolylineVertex();
        var sideSlotLeftTopPos1 = new LwPolylineVertex();
        var insertLeftTopPos = new LwPolylineVertex();
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> insertYPointPosInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> insertXPointPosInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> topCircleInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> bottomCircleInfo = null;
        // 设置中间绘制部分的坐标x
        if ((tempParam as netModel.netHole.BaseParam3D).ArrowFace == netToolLib.OperatePlaneFlags.背面)
        {
            // 背面 measures from panelMinX + specialDistanceX, and 前面 leftward from panelMaxX −
            // specialDistanceX; any other face leaves every vertex at its default. Y depths are
            // the slot depth, slot depth plus DistanceY, and Width for the bottom.
            insertRightTopPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength + insertLeftBottomDistance, panelMaxY - topDistance);
            sideSlotRightTopPos1 = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - topDistance);
            normalTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - insertLineLength, panelMaxY - topDistance - distanceY);
            normalBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength + distanceYLength - tmpActualDistanceX, panelMaxY - width);
            normalBottomLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX - distanceYLength + tmpActualDistanceX, panelMaxY - width);
            normalTopLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX + insertLineLength, panelMaxY - topDistance - distanceY);
            sideSlotLeftTopPos1 = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - topDistance);
            insertLeftTopPos = new LwPolylineVertex(panelMinX + specialDistanceX - insertLeftBottomDistance, panelMaxY - topDistance);
        }
        else if ((tempParam as netModel.netHole.BaseParam3D).ArrowFace == netToolLib.OperatePlaneFlags.前面)
        {
            insertRightTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX + insertLeftBottomDistance, panelMaxY - topDistance);
            sideSlotRightTopPos1 = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - topDistance);
            normalTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - insertLineLength, panelMaxY - topDistance - distanceY);
            normalBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX + distanceYLength - tmpActualDistanceX, panelMaxY - width);
            normalBottomLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength - distanceYLength + tmpActualDistanceX, panelMaxY - width);
            normalTopLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + insertLineLength, panelMaxY - topDistance - distanceY);
            sideSlotLeftTopPos1 = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - topDistance);
            insertLeftTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength - insertLeftBottomDistance, panelMaxY - topDistance);
        }
        // Each triple is a corner vertex followed by a point on each adjoining edge. The bottom
        // corners use Radius; the top corners are built only while the top rounding survives.
        if (topRadius > 0.1)
        {
            topCircleInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(normalBottomRightPos, normalTopRightPos, normalBottomLeftPos);
            bottomCircleInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(normalBottomLeftPos, normalBottomRightPos, normalTopLeftPos);
        }
        if (bottomDistance > 0.1 && insertLeftBottomDistance > 0)
        {
            insertYPointPosInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(normalTopRightPos, insertRightTopPos, normalBottomRightPos);
            insertXPointPosInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(normalTopLeftPos, normalBottomLeftPos, insertLeftTopPos);
        }
        bool isClockDirection = true;
        // At most one of distanceY and insertLeftBottomDistance is positive, since each is set
        // only in its own branch above. The path starts at the vertical-drop point, else at the
        // outer top point, else at the slant's top end.
        if (handleVertexType == HandleViewType.有切槽)
        {
            if (topDistance == 0)
            {
                if (distanceY > 0)
                {
                    results.Add(sideSlotRightTopPos1);
                }
                else if (insertLeftBottomDistance > 0)
                {
                    results.Add(insertRightTopPos);
                }
                results.Add(normalTopRightPos);
                results.Add(normalBottomRightPos);
                results.Add(normalBottomLeftPos);
                results.Add(normalTopLeftPos);
                if (distanceY > 0)
                {
                    results.Add(sideSlotLeftTopPos1);
                }
                else if (insertLeftBottomDistance > 0)
                {
                    results.Add(insertLeftTopPos);
                }

                results.Add(new LwPolylineVertex(results[0].Position.X, results[0].Position.Y));
            }
            else
            {
                results.Add(sideSlotLeftTopPos);
                results.Add(sideSlotRightTopPos);
                if (distanceY > 0)
                {
                    results.Add(sideSlotRightTopPos1);
                }
                else if (insertLeftBottomDistance > 0)
                {
                    results.Add(insertRightTopPos);
                }
                results.Add(normalTopRightPos);
                results.Add(normalBottomRightPos);
                results.Add(normalBottomLeftPos);
                results.Add(normalTopLeftPos);

                if (distanceY > 0)
                {
                    results.Add(sideSlotLeftTopPos1);
                }
                else if (insertLeftBottomDistance > 0)
                {
                    results.Add(insertLeftTopPos);
                }
                results.Add(sideSlotLeftDownPos);
                results.Add(sideSlotRightDownPos);
                // With a slot, the closing vertex copies sideSlotLeftTopPos, which is results[0].
                results.Add(new LwPolylineVertex(sideSlotLeftTopPos.Position.X, sideSlotLeftTopPos.Position.Y));
            }
        }
        // 只有该孔,忽略边缘槽
        else if (handleVertexType == HandleViewType.无切槽)
        {
            if (distanceY > 0)
            {
                results.Add(sideSlotRightTopPos1);
            }
            else if (insertLeftBottomDistance > 0)
            {
                results.Add(insertRightTopPos);
            }

            results.Add(normalTopRightPos);
            results.Add(normalBottomRightPos);
            results.Add(normalBottomLeftPos);
            results.Add(normalTopLeftPos);
            if (distanceY > 0)
            {
                results.Add(sideSlotLeftTopPos1);
            }
            else if (insertLeftBottomDistance > 0)
            {
                results.Add(insertLeftTopPos);
            }
            results.Add(new LwPolylineVertex(results[0].Position.X, results[0].Position.Y));
        }
        else if (handleVertexType == HandleViewType.上面)
        {
            if (distanceY > 0)
            {
                results.Add(sideSlotRightTopPos1);
            }
            else if (insertLeftBottomDistance > 0)
            {
                results.Add(insertRightTopPos);
            }
            results.Add(normalTopRightPos);
            results.Add(normalBottomRightPos);
            results.Add(normalBottomLeftPos);
            results.Add(normalTopLeftPos);
            if (distanceY > 0)
            {
                results.Add(sideSlotLeftTopPos1);
            }
            else if (insertLeftBottomDistance > 0)
            {
                results.Add(insertLeftTopPos);
            }
        }
        // The bottom corners go with isClockDirection, and the top corners with it inverted and
        // radius bottomDistance.
        if (topRadius > 0.1)
        {
            ParamToDoorHandle.InsertRCorner(results, topCircleInfo, isClockDirection, topRadius);
            ParamToDoorHandle.InsertRCorner(results, bottomCircleInfo, isClockDirection, topRadius);
        }
        if (insertLeftBottomDistance > 0 && bottomDistance > 0)
        {
            ParamToDoorHandle.InsertRCorner(results, insertYPointPosInfo, !isClockDirection, bottomDistance);
            ParamToDoorHandle.InsertRCorner(results, insertXPointPosInfo, !isClockDirection, bottomDistance);
            // After rounding, an exactly repeated vertex is removed at each end of the list: the
            // last pair is checked first, then the first pair. Coordinates are compared as exact
            // doubles.
            if (results.Count > 2 && results[results.Count - 1].Position.X == results[results.Count - 2].Position.X)
            {
                if (results[results.Count - 1].Position.Y == results[results.Count - 2].Position.Y)
                {
                    results.RemoveAt(results.Count - 1);
                }
            }
            if (results.Count > 2 && results[0].Position.X == results[1].Position.X)
            {
                if (results[0].Position.Y == results[1].Position.Y)
                {
                    results.RemoveAt(0);
                }
            }
        }
        return results;
    }
}
}
