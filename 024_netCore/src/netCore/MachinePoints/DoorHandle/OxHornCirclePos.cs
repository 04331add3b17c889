/*
 * Builds the back-side outline vertices of a handle pocket cut down from the panel's top edge. The
 * pocket is specialLength long, placed specialDistanceX in from one end, with a bottom line
 * bottomRadius deep. ArcSpecialNoQurant lets DistanceY set that depth apart from the Radius used
 * for the arcs. When GetSideSlotInfo reports an edge slot of depth topDistance, insertLength trims
 * the pocket's top vertices to where the slot line meets the arcs. Vertices are ordered per view
 * type, and insertRightDownPos and normalBottomRightPos are then handed with topRadius to
 * CMathHelper.ChangeRCornerToVertexes.
 */
using System;
using System.Collections.Generic;
using netDxf.Entities;
using System.Windows;
using netModel.Enum;
using netCore.ParamHelper;
using netModel;

namespace netCore.MachinePoints.DoorHandle
{
public class OxHornCirclePos : BaseHandlePos
{
/// <summary>
/// Returns an empty list for 切穿内弧 when the inner-slot test fails, and for any view type other than
/// 有切槽, 无切槽 and 上面. 有切槽 and 无切槽 end with a new vertex at the first vertex's coordinates; 上面 stays
/// open.
/// </summary>
public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, netHole.CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
{

var results = new List<LwPolylineVertex>();
double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);

var panelMaxX = tempPanel.MaxX;
var panelMinX = tempPanel.MinX;
var panelMaxY = tempPanel.MaxY;
var panelMinY = tempPanel.MinY;

double topDistance = 0;
double topRadius = tempParam.Radius;
// A zero radius becomes 0.1, so every later radius use, including the corner calls, gets a
// positive value.
if (topRadius == 0)
{
    topRadius = 0.1;
}
double bottomRadius = topRadius;
// Without ArcSpecialNoQurant the bottom line's depth equals the arc radius; with it, DistanceY
// sets that depth on its own.
if (tempParam.ArcSpecialNoQurant)
{
    bottomRadius = tempParam.DistanceY;
}

// 绘制插入圆弧相关的点位
var sideSlotLeftTopPos = new LwPolylineVertex();
var sideSlotRightTopPos = new LwPolylineVertex();
var sideSlotLeftDownPos = new LwPolylineVertex();
var sideSlotRightDownPos = new LwPolylineVertex();
// 切穿内弧的时候,绘制出来内弧之后,不再绘制方形的
if (styleEnum == MachineStyleEnum.切穿内弧)
{
    // For 切穿内弧 the whole outline moves inward by InnerSlotWidth. Length 100, offset 20, radius 15
    // and width 3 give length 94, offset 23 and radius 12. A zero width, a width not strictly
    // below both radii, or CutThrough returns no vertices. This branch never asks for slot data,
    // so topDistance stays 0.
    if (!tempParam.CutThrough && tempParam.InnerSlotWidth > 0 && tempParam.InnerSlotWidth < topRadius && tempParam.InnerSlotWidth < bottomRadius)
    {
        specialLength -= tempParam.InnerSlotWidth * 2;
        specialDistanceX += tempParam.InnerSlotWidth;
        topRadius -= tempParam.InnerSlotWidth;
        bottomRadius = topRadius;
        if (tempParam.ArcSpecialNoQurant)
        {
            bottomRadius = tempParam.DistanceY - tempParam.InnerSlotWidth;
        }
    }
    else
    {
        return new List<LwPolylineVertex>();
    }
}
else if (handleVertexType != HandleViewType.无切槽)
{
    // Item1 is the slot depth and Items 2–5 are the slot corners. The corners are kept only for a
    // positive depth; otherwise they stay default, and topDistance 0 selects the slot-less vertex
    // order below.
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

var direction = netModel.Enum.CornerDirection.右上;
double insertLength = 0;
// insertLength stays 0 unless a slot exists and is shallower than the bottom line.
if (topDistance > 0 && bottomRadius > 0 && topRadius > 0 && bottomRadius > topDistance)
{
    if (bottomRadius == topRadius)
    {
        if (topRadius > 0)
        {
            // d·tan(asin(d/r)/2) equals r − √(r² − d²). For r 10 and d 6 that is 6·tan(0.3218) = 2
            // = 10 − 8.
            insertLength = topDistance * Math.Tan(Math.Asin(topDistance / topRadius) * 0.5);
        }
    }
    else if (bottomRadius > topRadius)  // y 大于x
    {
        // When the extra depth bottomRadius − topRadius exceeds the slot depth, the slot line
        // crosses the straight part above the arc, so nothing is trimmed.
        if (bottomRadius - topRadius > topDistance)
        {
            insertLength = 0;
        }
        else
        {
            // Only the part of the slot depth that reaches into the arc counts. Radius 10, bottom
            // 13 and depth 6 give remainD 3 and insertLength 10 − √91 ≈ 0.46.
            var remainD = topDistance - (bottomRadius - topRadius);
            insertLength = remainD * Math.Tan(Math.Asin(remainD / topRadius) * 0.5);
        }
    }
    else if (bottomRadius < topRadius)  // x 大于 y
    {
        // For radius 10, bottom 6 and depth 2: acos(0.6) ≈ 0.927, r·sin ≈ 8 and √(6·14) ≈ 9.17, so
        // insertLength ≈ 1.17. The bottomRadius > topDistance guard keeps the acos argument below
        // 1.
        var angularCenter = Math.Acos((topRadius - bottomRadius + topDistance) / topRadius);
        insertLength = Math.Sqrt(bottomRadius * (2 * topRadius - bottomRadius)) - topRadius * Math.Sin(angularCenter);
    }
}


// 绘制盲孔槽的点位
var insertRightTopPos = new LwPolylineVertex();
var insertRightDownPos = new LwPolylineVertex();
var normalTopLeftPos = new LwPolylineVertex();
var normalTopRightPos = new LwPolylineVertex();
var normalBottomLeftPos = new LwPolylineVertex();
var normalBottomRightPos = new LwPolylineVertex();
// Inset of the two bottom-line vertices from the pocket ends. For a shallower bottom it is the
// half-chord √(r² − (r − b)²) of the radius-r circle at depth b; radius 10 and bottom 6 give √84 ≈
// 9.17.
var normalRealY = topRadius;
if (bottomRadius < topRadius)
{
    normalRealY = Math.Sqrt(bottomRadius * (2 * topRadius - bottomRadius));
}
direction = netModel.Enum.CornerDirection.左上;
// 背面 measures X rightward from panelMinX + specialDistanceX. Any other face measures leftward from
// panelMaxX − specialDistanceX. Every Y is a depth below panelMaxY.
if ((tempParam as netModel.netHole.BaseParam3D).ArrowFace == netToolLib.OperatePlaneFlags.背面)
{
    if (bottomRadius > topRadius)
    {
        if (bottomRadius - topRadius > topDistance)
        {
            // Here each side drops straight from the slot depth to bottomRadius − topRadius before
            // its arc starts, which adds insertRightTopPos and normalTopLeftPos.
            insertRightTopPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - topDistance);
            insertRightDownPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - (bottomRadius - topRadius));

            normalTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - topRadius, panelMaxY - bottomRadius);
            normalBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + topRadius, panelMaxY - bottomRadius);

            normalBottomLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - (bottomRadius - topRadius));
            normalTopLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - topDistance);
        }
        else
        {
            insertRightDownPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - insertLength, panelMaxY - topDistance);
            normalTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - topRadius, panelMaxY - bottomRadius);

            normalBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + topRadius, panelMaxY - bottomRadius);
            normalBottomLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX + insertLength, panelMaxY - topDistance);
        }
    }
    else
    {
        insertRightDownPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - insertLength, panelMaxY - topDistance);
        normalTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - normalRealY, panelMaxY - bottomRadius);

        normalBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + normalRealY, panelMaxY - bottomRadius);
        normalBottomLeftPos = new LwPolylineVertex(panelMinX + specialDistanceX + insertLength, panelMaxY - topDistance);
    }
}
else
{
    if (bottomRadius > topRadius)
    {
        if (bottomRadius - topRadius > topDistance)
        {
            insertRightTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - topDistance);
            insertRightDownPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - (bottomRadius - topRadius));

            normalTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - topRadius, panelMaxY - bottomRadius);
            normalBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + topRadius, panelMaxY - bottomRadius);
            normalBottomLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - (bottomRadius - topRadius));
            normalTopLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - topDistance);
        }
        else
        {
            insertRightTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - topDistance);
            insertRightDownPos = new LwPolylineVertex(panelMaxX - specialDistanceX - insertLength, panelMaxY - topDistance);

            normalTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - topRadius, panelMaxY - bottomRadius);
            normalBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + topRadius, panelMaxY - bottomRadius);
            normalBottomLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + insertLength, panelMaxY - topDistance);
            normalTopLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - topDistance);
        }
    }
    else
    {
        insertRightDownPos = new LwPolylineVertex(panelMaxX - specialDistanceX - insertLength, panelMaxY - topDistance);
        normalTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - normalRealY, panelMaxY - bottomRadius);
        normalBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + normalRealY, panelMaxY - bottomRadius);
        normalBottomLeftPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + insertLength, panelMaxY - topDistance);
    }
}
// With a slot, the path starts on the slot's top corners, runs around the pocket and returns via
// the slot's lower corners before closing.
if (handleVertexType == HandleViewType.有切槽)
{
    if (topDistance == 0)
    {
        if (bottomRadius > topRadius)
        {
            results.Add(insertRightTopPos);
        }
        results.Add(insertRightDownPos);
        results.Add(normalTopRightPos);
        results.Add(normalBottomRightPos);
        results.Add(normalBottomLeftPos);
        if (bottomRadius > topRadius)
        {
            results.Add(normalTopLeftPos);
        }
        // The closing vertex is a new vertex built from results[0]'s coordinates.
        results.Add(new LwPolylineVertex(results[0].Position.X, results[0].Position.Y));
    }
    else
    {
        results.Add(sideSlotLeftTopPos);
        results.Add(sideSlotRightTopPos);
        if (bottomRadius - topRadius > topDistance)
        {
            results.Add(insertRightTopPos);
        }
        results.Add(insertRightDownPos);
        results.Add(normalTopRightPos);
        results.Add(normalBottomRightPos);
        results.Add(normalBottomLeftPos);
        if (bottomRadius - topRadius > topDistance)
        {
            results.Add(normalTopLeftPos);
        }
        results.Add(sideSlotLeftDownPos);
        results.Add(sideSlotRightDownPos);
        results.Add(new LwPolylineVertex(results[0].Position.X, results[0].Position.Y));
    }
    // Both corner calls come after the list is complete, because each receives the list together
    // with a vertex already in it.
    CMathHelper.ChangeRCornerToVertexes(results, insertRightDownPos, topRadius, direction);
    CMathHelper.ChangeRCornerToVertexes(results, normalBottomRightPos, topRadius, direction);
}
// 只有该孔,忽略边缘槽
else if (handleVertexType == HandleViewType.无切槽)
{
    // 无切槽 never fetched slot data, so topDistance is 0 here and the list matches the slot-less
    // case of 有切槽.
    if (bottomRadius > topRadius)
    {
        results.Add(insertRightTopPos);
    }
    results.Add(insertRightDownPos);
    results.Add(normalTopRightPos);
    results.Add(normalBottomRightPos);
    results.Add(normalBottomLeftPos);
    if (bottomRadius > topRadius)
    {
        results.Add(normalTopLeftPos);
    }
    results.Add(new LwPolylineVertex(results[0].Position.X, results[0].Position.Y));

    CMathHelper.ChangeRCornerToVertexes(results, insertRightDownPos, topRadius, direction);
    CMathHelper.ChangeRCornerToVertexes(results, normalBottomRightPos, topRadius, direction);
}
else if (handleVertexType == HandleViewType.上面)
{
    // 上面 adds the same pocket vertices and corner calls, but no closing vertex.
    if (bottomRadius > topRadius)
    {
        results.Add(insertRightTopPos);
    }
    results.Add(insertRightDownPos);
    results.Add(normalTopRightPos);
    results.Add(normalBottomRightPos);
    results.Add(normalBottomLeftPos);
    if (bottomRadius > topRadius)
    {
        results.Add(normalTopLeftPos);
    }
    CMathHelper.ChangeRCornerToVertexes(results, insertRightDownPos, topRadius, direction);
    CMathHelper.ChangeRCornerToVertexes(results, normalBottomRightPos, topRadius, direction);
}
return results;
}

}
}
