/*
 * Builds the back-side outline of a pocket whose bottom line lies Radius + Width below the panel
 * top, with sides that run straight to depth Width before the bottom corners. A positive Radius2
 * adds an extra arc at each top end where it meets an edge slot, sized from the slot depth as
 * insertTop and insertYPoint. Vertices run down the right end, along the bottom and up the left
 * end, placed from MinX or MaxX by ArrowFace. Corner triples then go to
 * ParamToDoorHandle.InsertRCorner: with isClockDirection for the Radius corners, and inverted for
 * the Radius2 arcs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf.Entities;
using System.Windows;
using netModel.Enum;
using netCore.ParamHelper;

namespace netCore.MachinePoints.DoorHandle
{
public class OxHornLineCirclePos : BaseHandlePos
{
    /// <summary>
    /// Only 有切槽, 无切槽 and 上面 add vertices. The first two close the path by adding results[0] again
    /// rather than a new vertex; 上面 stays open.
    /// </summary>
    public override List<LwPolylineVertex> GetVertexesFromBackSide(netModel.PanelSimpleForRotate tempPanel, netHole.CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
    {
        var results = new List<LwPolylineVertex>();
        double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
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
        var width = tempParam.Width;
        var topRadius = tempParam.Radius;
        var topRadius2 = tempParam.Radius2;
        // A zero Width with Radius above 0.1 becomes a 0.1 straight stretch taken from the radius,
        // so bottomDistance keeps its total. Width 0 and Radius 5 become 0.1 and 4.9, still 5 in
        // all.
        if (width < 0.00005 && topRadius > 0.1)
        {
            width = 0.1;
            topRadius -= 0.1;
        }

        // A zero radius becomes 0.1, which the topRadius > 0.1 tests below treat as no rounding.
        if (topRadius == 0)
        {
            topRadius = 0.1;
        }
        // 底部距离
        double bottomDistance = topRadius + width;
        // 一般情况下A槽 交界处弧线变化圆实际半径
        var angleBottom = Math.PI / 4;
        Math.Cos(angleBottom);

        // 两个弧线互相交叉的
        double insertTop = 0;
        double insertRadius = 0;
        double insertXPoint = 0;
        double insertYPoint = 0;
        // Radius2 applies only while the slot is shallower than it. A slot at least as deep zeroes
        // it, which leaves insertRadius 0 so the extra arc vertices and calls are skipped.
        if (topRadius2 > 0)
        {
            if (topDistance >= topRadius2)
            {
                topRadius2 = 0;
            }
            else
            {
                // y^2 = 2rx - x^2
                insertTop = Math.Sqrt(2 * topRadius2 * topDistance - topDistance * topDistance);
                // With Radius2 5 and slot depth 2, insertTop above is √(20 − 4) = 4. insertXPoint
                // keeps the slot depth and insertRadius keeps the arc radius.
                insertXPoint = topDistance;
                insertRadius = topRadius2;
                // In the same example, (6·(−2) + 10·2) / (2·3) = 4/3, so insertYPoint ≈ 3.33. With
                // topDistance 0, both insertTop and insertYPoint come out 0.
                insertYPoint = insertXPoint + ((topDistance + insertTop) * (topDistance - insertTop) + 2 * topRadius2 * (insertTop - topDistance)) / (2 * (topRadius2 - topDistance));
            }
        }

        var insertTopArcTopPos = new LwPolylineVertex();
        var insertTopArcBottomPos = new LwPolylineVertex();
        var BottomInsertArcTopPos = new LwPolylineVertex();
        var BottomInsertArcRightPos = new LwPolylineVertex();
        var insertTopArcBottomRightPos = new LwPolylineVertex();
        var insertTopArcTopRightPos = new LwPolylineVertex();
        // 底部圆弧相关圆弧特征
        var insertBottomArcLeftBottomPos = new LwPolylineVertex();
        var insertBottomArcLeftTopPos = new LwPolylineVertex();
        var BottomInsertArcBottomPos = new LwPolylineVertex();
        var BottomInsertArcTopRightPos = new LwPolylineVertex();
        var insertBottomArcLeftTopRightPos = new LwPolylineVertex();
        var insertBottomArcLeftBottomRightPos = new LwPolylineVertex();


        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tmpTopCircleInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tmpBottomCircleInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tmpTopArcInfo = null;
        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> tmpBottomArcInfo = null;

        // 背面 measures from panelMinX + specialDistanceX, with the right end at + specialLength.
        // Other faces measure from panelMaxX − specialDistanceX, with the left end at −
        // specialLength. Y values are depths below panelMaxY.
        if ((tempParam as netModel.netHole.BaseParam3D).ArrowFace == netToolLib.OperatePlaneFlags.背面)
        {
            // Names do not follow position, so go by coordinates. The first six points lie on the
            // right end: two arc points, the side at depths max(slot, Radius2), Width and
            // bottomDistance, then the bottom point inset by Radius. The last six mirror them on
            // the left.
            insertTopArcTopPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength + topRadius2 - insertTop, panelMaxY - insertXPoint);
            insertTopArcBottomPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength + topRadius2 - insertRadius, panelMaxY - insertYPoint);
            BottomInsertArcTopPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - Math.Max(topDistance, topRadius2));
            insertTopArcBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - width);
            insertBottomArcLeftBottomPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength, panelMaxY - bottomDistance);
            insertBottomArcLeftTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + specialLength - topRadius, panelMaxY - bottomDistance);
            BottomInsertArcTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX + topRadius, panelMaxY - bottomDistance);
            insertBottomArcLeftBottomRightPos = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - bottomDistance);

            insertTopArcTopRightPos = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - width);
            BottomInsertArcRightPos = new LwPolylineVertex(panelMinX + specialDistanceX, panelMaxY - Math.Max(topDistance, topRadius2));
            BottomInsertArcBottomPos = new LwPolylineVertex(panelMinX + specialDistanceX - topRadius2 + insertRadius, panelMaxY - insertYPoint);
            insertBottomArcLeftTopPos = new LwPolylineVertex(panelMinX + specialDistanceX - topRadius2 + insertTop, panelMaxY - insertXPoint);
        }
        else
        {
            insertTopArcTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX + topRadius2 - insertTop, panelMaxY - insertXPoint);
            insertTopArcBottomPos = new LwPolylineVertex(panelMaxX - specialDistanceX + topRadius2 - insertRadius, panelMaxY - insertYPoint);
            BottomInsertArcTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - Math.Max(topDistance, topRadius2));
            insertTopArcBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - width);
            insertBottomArcLeftBottomPos = new LwPolylineVertex(panelMaxX - specialDistanceX, panelMaxY - bottomDistance);
            insertBottomArcLeftTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - topRadius, panelMaxY - bottomDistance);
            BottomInsertArcTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength + topRadius, panelMaxY - bottomDistance);
            insertBottomArcLeftBottomRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - bottomDistance);

            insertTopArcTopRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - width);
            BottomInsertArcRightPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength, panelMaxY - Math.Max(topDistance, topRadius2));
            BottomInsertArcBottomPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength - topRadius2 + insertRadius, panelMaxY - insertYPoint);
            insertBottomArcLeftTopPos = new LwPolylineVertex(panelMaxX - specialDistanceX - specialLength - topRadius2 + insertTop, panelMaxY - insertXPoint);
        }
        // Each triple is a corner vertex followed by a point on each adjoining edge.
        // tmpBottomCircleInfo, for example, is the right-bottom corner, the right side at depth
        // Width and the bottom point inset by Radius. A radius of 0.1 or less leaves both triples
        // null.
        if (topRadius > 0.1)
        {
            tmpTopCircleInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(insertBottomArcLeftBottomRightPos,
                    BottomInsertArcTopRightPos, insertTopArcTopRightPos);
            tmpBottomCircleInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(insertBottomArcLeftBottomPos,
                    insertTopArcBottomRightPos, insertBottomArcLeftTopRightPos);
        }
        // Radius2 triples: the side point at insertYPoint is the corner, with the slot-line point
        // and the side point at depth max(slot, Radius2) as its neighbours.
        if (insertRadius > 0.1)
        {
            tmpTopArcInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(BottomInsertArcBottomPos,
                BottomInsertArcRightPos, insertBottomArcLeftTopPos);
            tmpBottomArcInfo = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(insertTopArcBottomPos,
                insertTopArcTopPos, BottomInsertArcTopPos);
        }
        bool isClockDirection = true;

        if (handleVertexType == HandleViewType.有切槽)
        {
            if (topDistance == 0)
            {
                // Slot-less order. It starts at the Radius2 arc's top point when that arc exists,
                // otherwise on the right side at depth Radius2.
                if (insertRadius > 0)
                {
                    results.Add(insertTopArcTopPos);
                    results.Add(insertTopArcBottomPos);
                }
                results.Add(BottomInsertArcTopPos);
                results.Add(insertTopArcBottomRightPos);
                results.Add(insertBottomArcLeftBottomPos);
                results.Add(insertBottomArcLeftTopRightPos);
                results.Add(BottomInsertArcTopRightPos);
                results.Add(insertBottomArcLeftBottomRightPos);
                results.Add(insertTopArcTopRightPos);
                results.Add(BottomInsertArcRightPos);
                if (insertRadius > 0)
                {
                    results.Add(BottomInsertArcBottomPos);
                    results.Add(insertBottomArcLeftTopPos);
                }
                results.Add(results[0]);
            }
            else
            {
                // With a slot, the path begins and ends on the slot rectangle's corners and wraps
                // the pocket between them.
                results.Add(sideSlotLeftTopPos);
                results.Add(sideSlotRightTopPos);
                if (insertRadius > 0)
                {
                    results.Add(insertTopArcTopPos);
                    results.Add(insertTopArcBottomPos);
                }
                results.Add(BottomInsertArcTopPos);
                results.Add(insertTopArcBottomRightPos);
                results.Add(insertBottomArcLeftBottomPos);
                results.Add(insertBottomArcLeftTopRightPos);
                results.Add(BottomInsertArcTopRightPos);
                results.Add(insertBottomArcLeftBottomRightPos);
                results.Add(insertTopArcTopRightPos);
                results.Add(BottomInsertArcRightPos);
                if (insertRadius > 0)
                {
                    results.Add(BottomInsertArcBottomPos);
                    results.Add(insertBottomArcLeftTopPos);
                }
                results.Add(sideSlotLeftDownPos);
                results.Add(sideSlotRightDownPos);
                results.Add(results[0]);
            }
            // Each InsertRCorner call receives the finished list and a triple of vertices already
            // in it. The Radius corners are handled before the Radius2 arcs.
            if (topRadius > 0.1)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomCircleInfo, isClockDirection, topRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopCircleInfo, isClockDirection, topRadius);
            }
            if (insertRadius > 0)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomArcInfo, !isClockDirection, insertRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopArcInfo, !isClockDirection, insertRadius);
            }
        }
        // 只有该孔,忽略边缘槽
        else if (handleVertexType == HandleViewType.无切槽)
        {
            // 无切槽 never asks for slot data, so topDistance is 0 and, whenever Radius2 is set,
            // insertTop and insertYPoint are 0.
            if (insertRadius > 0)
            {
                results.Add(insertTopArcTopPos);
                results.Add(insertTopArcBottomPos);
            }
            results.Add(BottomInsertArcTopPos);
            results.Add(insertTopArcBottomRightPos);
            results.Add(insertBottomArcLeftBottomPos);
            results.Add(insertBottomArcLeftTopRightPos);
            results.Add(BottomInsertArcTopRightPos);
            results.Add(insertBottomArcLeftBottomRightPos);
            results.Add(insertTopArcTopRightPos);
            results.Add(BottomInsertArcRightPos);
            if (insertRadius > 0)
            {
                results.Add(BottomInsertArcBottomPos);
                results.Add(insertBottomArcLeftTopPos);
            }
            results.Add(results[0]);
            if (topRadius > 0.1)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomCircleInfo, isClockDirection, topRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopCircleInfo, isClockDirection, topRadius);
            }
            if (insertRadius > 0)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomArcInfo, !isClockDirection, insertRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopArcInfo, !isClockDirection, insertRadius);
            }
        }
        else if (handleVertexType == HandleViewType.上面)
        {
            // 上面 uses the same vertices and corner calls as 无切槽, but adds no closing vertex.
            if (insertRadius > 0)
            {
                results.Add(insertTopArcTopPos);
                results.Add(insertTopArcBottomPos);
            }
            results.Add(BottomInsertArcTopPos);
            results.Add(insertTopArcBottomRightPos);
            results.Add(insertBottomArcLeftBottomPos);
            results.Add(insertBottomArcLeftTopRightPos);
            results.Add(BottomInsertArcTopRightPos);
            results.Add(insertBottomArcLeftBottomRightPos);
            results.Add(insertTopArcTopRightPos);
            results.Add(BottomInsertArcRightPos);
            if (insertRadius > 0)
            {
                results.Add(BottomInsertArcBottomPos);
                results.Add(insertBottomArcLeftTopPos);
            }
            if (topRadius > 0.1)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomCircleInfo, isClockDirection, topRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopCircleInfo, isClockDirection, topRadius);
            }
            if (insertRadius > 0)
            {
                ParamToDoorHandle.InsertRCorner(results, tmpBottomArcInfo, !isClockDirection, insertRadius);
                ParamToDoorHandle.InsertRCorner(results, tmpTopArcInfo, !isClockDirection, insertRadius);
            }
        }
        return results;
    }

}
}
