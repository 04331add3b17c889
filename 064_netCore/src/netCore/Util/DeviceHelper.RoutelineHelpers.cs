/*
 * Builds and adjusts milling toolpaths for a rectangular panel. It splits a route into slowed
 * lead-in and lead-out stretches, chooses which end a groove path should start from, and finds an
 * entry point on the bisector of the first corner. It also turns a skin-breaking path into rapid
 * and feed moves that approach from outside the nearest panel edge, and extends path ends past the
 * panel edges. Other helpers measure a path's bounding box against the panel and strip G-code
 * tokens for disabled axes. No fields are used: each method works only on its arguments, appending
 * MachiningSpeedPoint entries or editing vertex lists in place.
 */
using netDxf;
using netG;
using netModel.Enum;
using netModel.Model;
using netToolLib;
using System;
using Obledex.Phoenix.Localization;
using ToolParaManagement;
using System.Collections.Generic;
using System.Linq;
using netDxf.Entities;
using netCore.netMap;
using NceCrcHelper;
using netCore.MachinePoints;

namespace netCore.Util
{ 
    public partial class DeviceHelper
    { 

        /// <summary>
        /// Splits millingPoints at two distances measured along the path, inserts the split
        /// vertices into the list in place, then appends one MachiningSpeedPoint per vertex, lifted
        /// by zCoor, to machinePositions. millingPoints must hold at least one point.
        /// </summary>
        private static void InsertSlowPointToRouteline(netCore.Model.GlobalProcessParamUtil paramStation,List<Vector3> millingPoints, List<MachiningSpeedPoint> machinePositions, Vector3 zCoor)
        {
            #region 进入点以及退出点先加减速比点
            // The parameter is read as "inRatio-inFeed;outRatio-outFeed", for example
            // "0.1-500;0.9-300". Ratios are fractions of the total path length. A part that fails
            // to parse leaves 0, because TryParse writes 0 on failure.
            string[] SlowParamArry = paramStation.RoutlineStartEndSlowRatioSpeed.Split(';');
            //进入最前面和最后一个点设置减速比，在路由中，根据与板子边距开始进入点和退出点
            double leadInLengthsPih = 0;
            // Only a string with no ';' keeps this 1, which puts the lead-out split at the path's
            // end. A second part that is present but unparsable sets it to 0, and the clamp below
            // then raises it to the lead-in ratio.
            double leadOutLengthsPih = 1;//默认快速
            double leadInFeedRate = 0;
            double leadOutFeedRate = 0;
            if (SlowParamArry.Length > 1)
            {
                string[] OutSlowArry = SlowParamArry[1].Split('-');
                if (OutSlowArry.Length > 1)
                {
                    double.TryParse(OutSlowArry[1], out leadOutFeedRate);
                }
                if (OutSlowArry.Length > 0)
                {
                    double.TryParse(OutSlowArry[0], out leadOutLengthsPih );
                }
            }
            if (SlowParamArry.Length > 0)
            {
                string[] InSlowArry = SlowParamArry[0].Split('-');
                if (InSlowArry.Length > 1)
                {
                    double.TryParse(InSlowArry[1], out leadInFeedRate);
                }
                if (InSlowArry.Length > 0)
                {
                    double.TryParse(InSlowArry[0], out leadInLengthsPih);
                }
            }
            // The lead-out split must not come before the lead-in split along the path.
            if (leadOutLengthsPih < leadInLengthsPih)
            {
                leadOutLengthsPih = leadInLengthsPih;
            }
            
            // Sum of segment lengths. The two ratios scale this total, so total 100 with ratios
            // 0.1 and 0.9 gives splits at 10 and 90.
            double ALLMillingDis = 0;
            for (int i = 0; i < millingPoints.Count - 1; i++)
            {
                ALLMillingDis += Vector3.Distance(millingPoints[i], millingPoints[i + 1]); 
            }
            double leadInLengths = leadInLengthsPih * ALLMillingDis;
            double leadOutLengths = leadOutLengthsPih * ALLMillingDis;

            // These defaults stay when a distance falls on no segment, for example a ratio above
            // 1. A count equal to millingPoints.Count then matches no segment in the insertion
            // loop, so nothing is inserted.
            Vector3 tempIn = millingPoints[0];
            Vector3 tempOut = millingPoints[millingPoints.Count - 1];
            double leadInTempCount = millingPoints.Count;
            double leadOutTempCount = millingPoints.Count;
            double tempLeadInLength = 0;
            // tempLeadInLength is the path length up to vertex i. A split lies on segment i when
            // it falls between that length and the length plus this segment.
            for (int i = 0; i < millingPoints.Count - 1; i++)
            {
                double tempLineDis = Vector3.Distance(millingPoints[i], millingPoints[i + 1]);
                if (tempLeadInLength <= leadInLengths && leadInLengths <= tempLeadInLength + tempLineDis)
                {
                    // A split within 0.1 of either end of the segment snaps to that vertex and
                    // gets an integer index instead of a new interpolated point.
                    if (Math.Abs(tempLeadInLength - leadInLengths) < 0.1)
                    {
                        tempIn = millingPoints[i];
                        leadInTempCount = i;
                    }
                    else if (Math.Abs(tempLeadInLength + tempLineDis - leadInLengths) < 0.1)
                    {
                        tempIn = millingPoints[i + 1];
                        leadInTempCount = i + 1;
                    }
                    else
                    {
                        //减速比点距离上一个点的距离
                        double distanceFromVertex = (leadInLengths - tempLeadInLength);
                        Vector3 offset = millingPoints[i + 1] - millingPoints[i];
                        offset.Normalize();
                        offset *= (distanceFromVertex);
                        tempIn = millingPoints[i] + offset;
                        // Fractional index: a split 3 into a 10-long segment starting at vertex 2
                        // gives 2.3, placing the new point between vertices 2 and 3.
                        leadInTempCount = i + (distanceFromVertex / tempLineDis);
                    }
                }
                // Same search for the lead-out distance, run on the same segment walk.
                if (tempLeadInLength <= leadOutLengths && leadOutLengths <= tempLeadInLength + tempLineDis)
                {
                    if (Math.Abs(tempLeadInLength - leadOutLengths) < 0.1)
                    {
                        tempOut = millingPoints[i];
                        leadOutTempCount = i;
                    }
                    else if (Math.Abs(tempLeadInLength + tempLineDis - leadOutLengths) < 0.1)
                    {
                        tempOut = millingPoints[i + 1];
                        leadOutTempCount = i + 1;
                    }
                    else
                    {
                        //减速比点距离上一个点的距离
                        double distanceFromVertex = (leadOutLengths - tempLeadInLength);
                        Vector3 offset = millingPoints[i + 1] - millingPoints[i];
                        offset.Normalize();
                        offset *= (distanceFromVertex);
                        tempOut = millingPoints[i] + offset;
                        leadOutTempCount = i + (distanceFromVertex / tempLineDis);
                    }
                }
                tempLeadInLength += tempLineDis;
            }
            // Insertion runs from the last segment back to the first, so an insert at i+1 never
            // shifts the indices still to be checked. These positions record where the split
            // points end up and default to the list ends.
            int tempIntInPosition = 0;
            int tempIntOutPosition = millingPoints.Count;
            //从后往前插入点坐标
            for (int i = millingPoints.Count - 2; i >= 0; i--)
            {
                if (i <= leadOutTempCount && leadOutTempCount <= i + 1)
                {
                    millingPoints.Insert(i+1,tempOut);
                    tempIntOutPosition =i + 1;
                }
                if (i <= leadInTempCount && leadInTempCount <= i + 1)
                {
                    millingPoints.Insert(i + 1, tempIn);
                    tempIntInPosition = i + 1;
                    // The in-point is inserted at a lower or equal index after the out-point,
                    // which pushes the out-point one place later. With both splits on segment i,
                    // out goes to i+1 and then moves to i+2.
                    tempIntOutPosition++;
                }
            }
            #endregion

            #region 没有Gcode时按位置设置减速比
            //根据减速比切割点位
            for (int i = 0; i < millingPoints.Count; i++)
            {
                // Vertices up to and including the in-split get the lead-in feed, and vertices
                // after the out-split get the lead-out feed. A feed of 0 makes that stretch fall
                // through to the default branch.
                if (i <= tempIntInPosition && leadInFeedRate > 0)
                {
                    machinePositions.Add(new MachiningSpeedPoint(millingPoints[i] + zCoor, SpeedType.FeedMillign, true, leadInFeedRate)); 
                }
                else if (i > tempIntOutPosition && leadOutFeedRate > 0)
                {
                    machinePositions.Add(new MachiningSpeedPoint(millingPoints[i] + zCoor, SpeedType.FeedMillign, true, leadOutFeedRate)); 
                }
                else
                {
                    // Everything between the two splits, and any stretch whose feed is 0, is added
                    // as G00 with the flag false and speed 0.
                    machinePositions.Add(new MachiningSpeedPoint(millingPoints[i] + zCoor, SpeedType.G00, false, 0)); 
                }
            }
            #endregion
        }

        /// <summary>
        /// 根据刀沟左右边出铣点位置确认是否反转顺序
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        private static bool IsOutMillingNeedReverse(List<Vector3> millingVertexs, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Decides whether to run the groove path backwards. It compares how close each end
            // vertex lies to the panel edges on the axis where the path stays inside the panel.
            // Max and Min throw on an empty list.
            double maxx = millingVertexs.Max(p => p.X);
            double minx = millingVertexs.Min(p => p.X);
            double maxy = millingVertexs.Max(p => p.Y);
            double miny = millingVertexs.Min(p => p.Y);
             
            Vector3 firstV = millingVertexs[0];
            Vector3 lastV = millingVertexs[millingVertexs.Count - 1]; 
            // The path's X extent stays more than 0.1 inside both X edges, so its ends are judged
            // by X distance to the nearer X edge.
            if ((maxx < (panelMaxX -0.1)) && minx > (panelMinX + 0.1))
            { 
                //横向刀沟，判断左右
                double fistcouent = Math.Min(Math.Abs(firstV.X - panelMaxX), Math.Abs(firstV.X - panelMinX));
                double lastcouent = Math.Min(Math.Abs(lastV.X - panelMaxX), Math.Abs(lastV.X - panelMinX));
                // True when the first vertex is farther from an edge than the last. Reversing then
                // starts at the end closer to an edge.
                return fistcouent > lastcouent; 
            }
            else if ((maxy <( panelMaxY - 0.1)) && miny >( panelMinY + 0.1))
            { 
                //纵向刀沟，判断左右
                double fistcouent = Math.Min(Math.Abs(firstV.Y - panelMaxY), Math.Abs(firstV.Y - panelMinY));
                double lastcouent = Math.Min(Math.Abs(lastV.Y - panelMaxY), Math.Abs(lastV.Y - panelMinY));
                return fistcouent > lastcouent; 
            }
            // The path reaches within 0.1 of an edge on both axes, so the order is kept.
            return false;
        }

        /// <summary>
        /// 外边刀沟进刀点需要从最后一个点和最前面一个点的夹角计算
        /// </summary>
        /// <returns></returns>
        private static Vector3 GetLeadingEdgePointCollection(List<MachiningSpeedPoint> machinePositions,double distance)
        { 
            // The corner is formed at entry 0, using entry 1 and the entry at Count-2 rather than
            // the final entry. At least three entries are needed.
            Vector3 lastPos = machinePositions[machinePositions.Count-2].Point;
            Vector3 firstPos = machinePositions[0].Point;
            Vector3 secondPos = machinePositions[1].Point;
            double vector1x = lastPos.X - firstPos.X;
            double vector1y = lastPos.Y - firstPos.Y;
            double vector2x = secondPos.X - firstPos.X;
            double vector2y = secondPos.Y - firstPos.Y;
            double vector1count = Math.Sqrt(vector1x * vector1x + vector1y * vector1y);
            double vector2count = Math.Sqrt(vector2x * vector2x + vector2y * vector2y);
            double vector1ux = vector1x / vector1count;
            double vector1uy = vector1y / vector1count;
            double vector2ux = vector2x / vector2count;
            double vector2uy = vector2y / vector2count;
            // The two unit vectors from the first point are summed, and normalising the sum gives
            // the bisector of the corner angle there.
            double vectoruxAdd = vector1ux + vector2ux;
            double vectoruyAdd = vector1uy + vector2uy;
            //向量和计算距离
            double vectorAddCount = Math.Sqrt(vectoruxAdd * vectoruxAdd + vectoruyAdd * vectoruyAdd);
            // Example: first (0,0), neighbour (10,0), second (0,10). The sum (1,1) normalises to
            // (0.707,0.707), so distance 5 gives about (3.54,3.54).
            double tempdiusx = vectoruxAdd / vectorAddCount;
            double tempdiusy = vectoruyAdd / vectorAddCount; 
            double leadInDistanceTemp = distance;
            // A 1000-unit segment along the bisector is intersected with the whole path to see how
            // far the bisector can go before it meets the path again.
            List<Tuple<int, Vector2>> tempInterInPt = GeoMathUtil.LineIntersect(new List<Vector3>() { firstPos, new Vector3(firstPos.X+1000*tempdiusx,firstPos.Y + 1000 * tempdiusy,0) },
                machinePositions.Select(p=>p.Point).ToList());
            if (tempInterInPt.Count > 0)
            {
                for (int i = 0; i < tempInterInPt.Count; i++)
                {
                    // Intersections within 0.1 of the first point on both X and Y are the corner
                    // itself and are ignored.
                    if (Math.Abs(tempInterInPt[i].Item2.X - firstPos.X) < 0.1)
                    {
                        if ( Math.Abs(tempInterInPt[i].Item2.Y - firstPos.Y) < 0.1)
                        {
                            continue;
                        }
                    }
                    //进刀点与交点的距离小于默认距离，取一半
                    double tempNewDis = Math.Sqrt(Math.Pow(tempInterInPt[i].Item2.X - firstPos.X, 2) + Math.Pow(tempInterInPt[i].Item2.Y - firstPos.Y, 2)); 
                    if (tempNewDis < distance)
                    { 
                        // Only the first intersection that is not skipped is used. If it is closer
                        // than the requested distance, the entry point moves to half of that gap,
                        // so a hit at 4 with distance 5 gives 2.
                        leadInDistanceTemp = tempNewDis / 2.0;
                    }
                    break;
                } 
            }
            // The result uses only X and Y and always has Z 0.
            double tempPointX = firstPos.X + leadInDistanceTemp * tempdiusx;
            double tempPointY = firstPos.Y +leadInDistanceTemp * tempdiusy;

            return new Vector3(tempPointX, tempPointY,0);
        }

        
        /// <summary>
        /// 添加破皮点位（是否带进退刀）
        /// </summary>
        /// <param name="singleMillingLeftPoints">刀沟左边去的铣刀路径</param>
        /// <param name="zCoor">工作平台+刀頭高度</param>
        /// <param name="upZCoor">二级破皮一致性（G00A类型：在铣刀离开板面一定距离高度插补一段进给），抬刀的高度</param>
        /// <param name="machinePositions">匹配的铣刀路径</param>
        /// <param name="panelMaxX">板子最大Xx</param>
        /// <param name="panelMinX">板子最小x</param>
        /// <param name="panelMaxY">板子最大y</param>
        /// <param name="panelMinY">板子最小y</param>
        /// <param name="panellength">板子长度</param>
        /// <param name="panelwidth">板子宽度</param>
        /// <param name="panelCenter">板子中心点</param>
        /// <param name="paramStation">参数配置</param>
        /// <param name="tooldiamer">刀具直径</param>
        /// <param name="machingtype">铣刀加工方式</param>
        public static void AddBrokenSkinStyle1Or2MachingPoints(List<Vector3> singleMillingLeftPoints
            , Vector3 zCoor, Vector3 upZCoor,List<MachiningSpeedPoint> machinePositions
            , double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panellength, double panelwidth, Vector3 panelCenter
            , netCore.Model.GlobalProcessParamUtil paramStation, double tooldiamer, MillingMachingType machingtype)
        {
            // The approach rapid starts over the first vertex at working height. Its X or Y may be
            // pushed outside the panel below.
            Vector3 Castpos11 = singleMillingLeftPoints[0] + zCoor;

            double differX11 = Math.Abs(singleMillingLeftPoints[0].X - panelMaxX);
            double differX12 = Math.Abs(singleMillingLeftPoints[0].X - panelMinX);
            double differY11 = Math.Abs(singleMillingLeftPoints[0].Y - panelMaxY);
            double differY12 = Math.Abs(singleMillingLeftPoints[0].Y - panelMinY);
            // Clearance beyond the panel edge is the larger of 10 and the tool diameter, or 0 for
            // BrokenSkin1PIH.
            double addDistanceCommon = 10;//定义为刀直径
            if (tooldiamer > addDistanceCommon)
            {
                addDistanceCommon = tooldiamer;
            }
            if (machingtype == MillingMachingType.BrokenSkin1PIH)//激光破皮不额外增加进刀退刀点
            {
                addDistanceCommon = 0;
            }
            // With a non-negative diameter this test fails only when the clearance was set to 0.
            // Any other clearance, at least 10 or the diameter, exceeds the radius.
            if (addDistanceCommon > tooldiamer * 0.5)
            {
                // The first vertex is moved outward past whichever edge it is closest to: only X
                // changes for an X edge, otherwise only Y changes.
                if (Math.Min(differX11, differX12) < Math.Min(differY11, differY12))
                {
                    Castpos11.X = differX11 < differX12 ? panelMaxX + addDistanceCommon : panelMinX - addDistanceCommon;
                }
                else
                {
                    Castpos11.Y = differY11 < differY12 ? panelMaxY + addDistanceCommon : panelMinY - addDistanceCommon;
                }
            }
            machinePositions.Add(new MachiningSpeedPoint(Castpos11, SpeedType.G00, false, 0));

            // Panel outline corners in order, with the first corner repeated to close the
            // rectangle.
            List<Vector3> WkPanelPointCollection = new List<Vector3>();
            WkPanelPointCollection.Add(panelCenter + new Vector3(-panellength / 2.0, -panelwidth / 2.0, 0));
            WkPanelPointCollection.Add(panelCenter + new Vector3(panellength / 2.0, -panelwidth / 2.0, 0));
            WkPanelPointCollection.Add(panelCenter + new Vector3(panellength / 2.0, panelwidth / 2.0, 0));
            WkPanelPointCollection.Add(panelCenter + new Vector3(-panellength / 2.0, panelwidth / 2.0, 0));
            WkPanelPointCollection.Add(panelCenter + new Vector3(-panellength / 2.0, -panelwidth / 2.0, 0));
            // The outline is offset with left compensation by BrokenSkinDistance, and the path's
            // crossings with that offset outline mark where the working part begins.
            List<Vector3> NewGetMachineStartPointColletion = GeoMathUtil.PoylinePtVsDoCrc(WkPanelPointCollection, NceCrcApi.crc_t.CRC_LEFT, paramStation.BrokenSkinDistance, NceCrcApi.insert_t.ADD, false);
            List<Tuple<int, Vector2>> templastinterInfomation = GeoMathUtil.LineIntersect(singleMillingLeftPoints, NewGetMachineStartPointColletion);
            if (templastinterInfomation.Count == 0)
            {
                // With no crossing, the test is repeated with an offset of 1.
                NewGetMachineStartPointColletion = GeoMathUtil.PoylinePtVsDoCrc(WkPanelPointCollection, NceCrcApi.crc_t.CRC_LEFT, 1, NceCrcApi.insert_t.ADD, false);
                templastinterInfomation = GeoMathUtil.LineIntersect(singleMillingLeftPoints, NewGetMachineStartPointColletion); 
            }
            //没有交点
            if (templastinterInfomation.Count < 2)
            {
                // Fewer than two crossings: the whole path is emitted as G01 after the approach
                // rapid, and no split or return leg is built.
                singleMillingLeftPoints.ForEach(p =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.G01, true, 0)); 
                });
                return;
            }
            //取较远的交点
            Vector2 temp1 = templastinterInfomation[0].Item2;
            Vector2 temp2 = new Vector2(Castpos11.X, Castpos11.Y);
            // Of the first two crossings, the one farther in XY from the approach position is kept
            // as the split point.
            if (Vector2.Distance(temp2, temp1) < Vector2.Distance(temp2, templastinterInfomation[1].Item2))
            {
                temp1 = templastinterInfomation[1].Item2;
            }
            Vector3 tempintersectPoint = new Vector3(temp1.X, temp1.Y, 0);

            // Vertices are copied into the first list until the segment holding the split point is
            // found. The split point closes that list and opens the second list, which takes every
            // later vertex.
            bool IsAddSecondPoint = false;
            List<Vector3> SmallerMillignPoints = new List<Vector3>();
            List<Vector3> BiggerMillignPoints = new List<Vector3>();
            //获取大小刀响铣刀路径
            for (int i = 0; i < singleMillingLeftPoints.Count-1 ; i++)
            {
                if (IsAddSecondPoint == true)
                {
                    BiggerMillignPoints.Add(singleMillingLeftPoints[i]);  
                }
                else
                {
                    SmallerMillignPoints.Add(singleMillingLeftPoints[i]);
                } 
                //求交点 
                if (MathHelper.PointInSegmentContainExtremePoint(tempintersectPoint, singleMillingLeftPoints[i], singleMillingLeftPoints[i + 1]) == 0
                    && MathHelper.PointLineDistance(tempintersectPoint, singleMillingLeftPoints[i], Vector3.Normalize(singleMillingLeftPoints[i + 1] - singleMillingLeftPoints[i])) < 0.1)
                {
                    // A helper result of 0 together with a point-to-line distance under 0.1 is
                    // taken to mean the split point lies on segment i.
                    IsAddSecondPoint = true; 
                    SmallerMillignPoints.Add(tempintersectPoint);
                    BiggerMillignPoints.Add(tempintersectPoint);
                }
                // The loop stops before the final vertex. Once the split is found, on the last
                // segment or an earlier one, the end vertex is added here so the working part
                // does not stop short of the path's end.
                if (IsAddSecondPoint && i == (singleMillingLeftPoints.Count - 2))
                {
                    BiggerMillignPoints.Add(singleMillingLeftPoints[i + 1]); 
                }
            } 
            // Everything up to the split point is added as G00 with the flag true.
            SmallerMillignPoints.ForEach(p => {
                machinePositions.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.G00, true, 0));
            });
            //需要退刀
            if (machingtype == MillingMachingType.BrokenSkin1PCX)
            {
                //外边刀工作面
                for (int i = 1; i < BiggerMillignPoints.Count; i++)
                {
                    // Index 0 is the split point, already added as the last entry of the first
                    // list, so it is skipped.
                    machinePositions.Add(new MachiningSpeedPoint(BiggerMillignPoints[i] + zCoor , SpeedType.G01, true, 0)); 
                } 
            }
            else if (machingtype == MillingMachingType.BrokenSkinEndMilling || machingtype == MillingMachingType.BrokenSkin2PIH || machingtype == MillingMachingType.BrokenSkin1PIH)
            {
                //添加起铣点（二级破皮一致性，进刀到离开板面之间一小段进给，使得G00变成进给动作），匹配时要一致（G00A类型：在铣刀离开板面一定距离高度插补一段进给）
                Castpos11 = tempintersectPoint + upZCoor;
                // Rapid to the split point at the raised height given by upZCoor.
                machinePositions.Add(new MachiningSpeedPoint(Castpos11, SpeedType.G00, false, 0));
                // After reversing, the second list starts at the path's end and finishes at the
                // split point, so the tool returns toward it.
                BiggerMillignPoints.Reverse();
                differX11 = Math.Abs(tempintersectPoint.X - panelMaxX);
                differX12 = Math.Abs(tempintersectPoint.X - panelMinX);
                differY11 = Math.Abs(tempintersectPoint.Y - panelMaxY);
                differY12 = Math.Abs(tempintersectPoint.Y - panelMinY);
                // With clearance, the raised point is moved past the panel edge nearest the split
                // point. It is emitted there and then again with Z replaced: X and Y with 0 Z,
                // plus zCoor.
                if (addDistanceCommon > tooldiamer*0.5)
                {
                    if (Math.Min(differX11, differX12) < Math.Min(differY11, differY12))
                    {
                        Castpos11.X = differX11 < differX12 ? panelMaxX + addDistanceCommon : panelMinX - addDistanceCommon;
                    }
                    else
                    {
                        Castpos11.Y = differY11 < differY12 ? panelMaxY + addDistanceCommon : panelMinY - addDistanceCommon;
                    }
                    machinePositions.Add(new MachiningSpeedPoint(Castpos11, SpeedType.G00, false, 0));
                    Castpos11 = new Vector3(Castpos11.X, Castpos11.Y, 0) + zCoor;
                    machinePositions.Add(new MachiningSpeedPoint(Castpos11, SpeedType.G00, false, 0));
                }
                else//不清针情况（激光二级破皮，或者一级破皮1 point ih）
                { 
                    // Without clearance, the raised rapid goes straight above the start of the
                    // reversed list. The list needs at least one entry here.
                    machinePositions.Add(new MachiningSpeedPoint(BiggerMillignPoints[0] + upZCoor, SpeedType.G00, true, 0));
                } 
                //外边刀工作面
                BiggerMillignPoints.ForEach(p => {
                    // The reversed working part is added as G01 at zCoor height. Machining types
                    // not named in these two branches get only the approach and the first part.
                    machinePositions.Add(new MachiningSpeedPoint(p + zCoor , SpeedType.G01, true, 0));
                });
            } 
        }
         
        /// <summary>
        /// 判断板材是否激活中间额外添加的轴参数
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panellength"></param>
        /// <param name="panelwidth"></param>
        /// <returns></returns>
        public static bool GetIsActiveSpindleDistance(netCore.Model.GlobalProcessParamUtil paramStation, double panellength, double panelwidth)
        {
            bool IsActiveAuxiliaryMachine = false;
            // Type 2 always activates. Type 1 activates only for long strips, for example
            // threshold 3 with a 600 by 150 panel gives ratio 4. A zero width with positive length
            // gives an infinite ratio and passes.
            if (paramStation.SpindleForSlotType == 2 || ( paramStation.SpindleForSlotType == 1 && paramStation.LongStripPanelLWSize > 0 && (panellength / panelwidth) >= paramStation.LongStripPanelLWSize))
            { 
                IsActiveAuxiliaryMachine = true; 
            }
            return IsActiveAuxiliaryMachine;
        }

        /// <summary>
        /// Gcode去除 禁用的轴
        /// 禁用的轴可能用到了isActiveAuxiliaryMachine，为了通用，相同的轴只取其中一个参数
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="content"></param>
        public static void DeletedDisableAxisGCode(netCore.Model.GlobalProcessParamUtil paramStation, ref string content)
        {
            //禁用的轴Gcode删除 
            var disableAxisArr = paramStation.DisableAxisID;
            // Every disabled ID is checked against each of the four Y/Z axis pairs and the two V
            // axes. After the first removal the "ID=" text is gone, so a second matching axis
            // leaves content unchanged.
            for (int i = 0; i < disableAxisArr.Count; i++)
            {
                SetDisableAxisGCode(paramStation.Y1AxisID, paramStation.Z1AxisID, disableAxisArr[i], ref content);
                SetDisableAxisGCode(paramStation.Y2AxisID, paramStation.Z2AxisID, disableAxisArr[i], ref content);
                SetDisableAxisGCode(paramStation.Y3AxisID, paramStation.Z3AxisID, disableAxisArr[i], ref content);
                SetDisableAxisGCode(paramStation.Y4AxisID, paramStation.Z4AxisID, disableAxisArr[i], ref content);
                SetDisableAxisGCode(paramStation.V1AxisID, disableAxisArr[i], ref content);
                SetDisableAxisGCode(paramStation.V2AxisID, disableAxisArr[i], ref content);
            }
        }

        private static void SetDisableAxisGCode(string yAxisID, string zAxisID, string disableAxisID,  ref string content)
        {
            // Null or empty IDs are ignored, so blank entries in the disabled list remove nothing.
            if (string.IsNullOrEmpty(disableAxisID))
            {
                return;
            }
            if ((yAxisID == disableAxisID) || (zAxisID == disableAxisID))
            {
                if (content.Contains(disableAxisID + "="))
                {
                    // Tokens split on single spaces are kept unless they contain "ID=" as a
                    // substring. For example "G01 Y1=10 Z1=5 F100" with ID "Z1" becomes "G01 Y1=10
                    // F100 ".
                    var contentArr = content.Split(' ');
                    content = "";
                    for (int i = 0; i < contentArr.Length; i++)
                    {
                        if (!contentArr[i].Contains(disableAxisID + "="))
                        {
                            // Each kept token, empty ones from double spaces included, is followed
                            // by one space, so the rebuilt content always ends with a space.
                            content = content + contentArr[i] + " ";
                        }
                    }
                }
            }
        }

        private static void SetDisableAxisGCode(string yAxisID, string disableAxisID, ref string content)
        {
            if (string.IsNullOrEmpty(disableAxisID))
            {
                return;
            }
            // Single-axis form used for the V axes. It behaves like the pair form but compares
            // only one ID.
            if (yAxisID == disableAxisID)
            {
                if (content.Contains(yAxisID + "="))
                {
                    var contentArr = content.Split(' ');
                    content = "";
                    for (int i = 0; i < contentArr.Length; i++)
                    {
                        if (!contentArr[i].Contains(yAxisID + "="))
                        {
                            content = content + contentArr[i] + " ";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 长条板计算X和Y距离最大的距离
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="millingPointsTemp"></param>
        /// <param name="needAddMachineLine"></param>
        public static void GetDistanceXYAndMaxMinInner(netCore.Model.GlobalProcessParamUtil paramStation, List<Vector3> millingPointsTemp, List<Vector3> needAddMachineLine
            ,double tooldiam,ref double tempdistanceY,ref double tempdistanceX)
        {
            // The output list is cleared first, so it holds only the points produced by this call.
            // It stays empty when the box is wide in both directions.
            needAddMachineLine.Clear();

            double maxy = millingPointsTemp.Max(o => o.Y);
            double maxx = millingPointsTemp.Max(o => o.X);
            double miny = millingPointsTemp.Min(o => o.Y);
            double minx = millingPointsTemp.Min(o => o.X);
             
            //Y<=2tooldiam 只需要做一个孔
            double temptooldiam = CommonPosUtil.GetCutLengthForDiameter(tooldiam, paramStation.SlotToolSpacing, false);
            // The box width and height are returned through the ref parameters. They are compared
            // with twice the cut length from the tool spacing, plus 0.1.
            tempdistanceY = maxy - miny ;
            tempdistanceX = maxx - minx; 
            //Y<=2tooldiam 只需要做一个孔
            if (tempdistanceX <= temptooldiam * 2+0.1 && tempdistanceY <= temptooldiam * 2 + 0.1)
            {
                //画一个孔
                Vector3 addPoints = new Vector3((maxx + minx) * 0.5, (maxy + miny) * 0.5, 0);
                // Both sides are narrow, so one point at the box centre is produced.
                needAddMachineLine.Add(addPoints); 
            }
            else if (tempdistanceX <= temptooldiam * 2 + 0.1)
            {
                //纵向 X<=2tooldiam
                Vector3 P1 = new Vector3((maxx + minx) * 0.5, miny, 0);
                // Only X is narrow: a vertical line at centre X from the bottom to the top of the
                // box. For example, with a cut length of 3, a 5 by 40 box gives this line.
                Vector3 P2 = new Vector3((maxx + minx) * 0.5, maxy, 0);
                needAddMachineLine.Add(P1);
                needAddMachineLine.Add(P2); 
            }
            else if (tempdistanceY <= temptooldiam * 2 + 0.1)
            {
                //横向 Y<=2tooldiam
                Vector3 P3 = new Vector3(maxx , (maxy + miny) * 0.5, 0);
                // Only Y is narrow: a horizontal line at centre Y, listed from the maximum X to
                // the minimum X.
                Vector3 P4 = new Vector3(minx, (maxy + miny) * 0.5, 0);
                needAddMachineLine.Add(P3);
                needAddMachineLine.Add(P4);  
            }
        }

        /// <summary>
        /// 长条板计算X,Y可以铣时的最大距离
        /// </summary>
        /// <param name="millingPointsTemp"></param>
        /// <param name="camObjRangeface"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        public static double GetDistanceToSideMax(List<Vector3> millingPointsTemp, OperatePlaneFlags camObjRangeface
            , double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        { 
            // Returns how far the path reaches from the panel edge named by the face. For example,
            // Down measures from the panel's minimum Y to the path's maximum Y. Faces other than
            // these four return 0.
            double  tempdistance=0;
            double maxy = millingPointsTemp.Max(o => o.Y);
            double maxx = millingPointsTemp.Max(o => o.X);
            double miny = millingPointsTemp.Min(o => o.Y);
            double minx = millingPointsTemp.Min(o => o.X);
             
            if (camObjRangeface == OperatePlaneFlags.Down)
            {
                tempdistance = maxy - panelMinY;
            }
            else if (camObjRangeface == OperatePlaneFlags.Up)
            { 
                tempdistance = panelMaxY - miny; 
            }
            else if (camObjRangeface == OperatePlaneFlags.Left)
            { 
                tempdistance = maxx - panelMinX; 
            }
            else if (camObjRangeface == OperatePlaneFlags.Right)
            { 
                tempdistance = panelMaxX - minx; 
            }
            // Rounded to three decimals with Math.Round's default to-even midpoint rule, so
            // 120.12345 gives 120.123.
            tempdistance = Math.Round(tempdistance, 3); //四舍五入
            return tempdistance;
        }

        /// <summary>
        /// 铣刀路径延长：首尾一个点延长（修复铣刀路径超出板子一定距离）
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="length"></param>
        /// <param name="firstorend"></param>
        public static void GetExtendMillingVertex(List<Vector3> millingVertexs, double length, int firstorend = 0)
        {
            // firstorend 0 extends both ends, 1 only the start, 2 only the end, and any other
            // value changes nothing. At least two vertices are needed.
            if (firstorend == 0 || firstorend == 1)
            {
                Vector3 secondV = millingVertexs[1];
                Vector3 firstV = millingVertexs[0];
                Vector3 fistvector = firstV - secondV;
                fistvector.Normalize();
                // The end vertex is moved outward along its own segment by length: second (0,0),
                // first (10,0), length 5 gives (15,0).
                fistvector *= (Vector3.Distance(firstV, secondV) + length);
                firstV = secondV + fistvector;
                millingVertexs[0] = firstV;
            }
            if (firstorend == 0 || firstorend == 2)
            {
                // Same move at the tail, using the last segment's direction.
                Vector3 lastOneV = millingVertexs[millingVertexs.Count - 2];
                Vector3 lastV = millingVertexs[millingVertexs.Count-1];
                Vector3 lastVector = lastV - lastOneV;
                lastVector.Normalize();
                lastVector *= (Vector3.Distance(lastV, lastOneV) + length);
                lastV = lastOneV + lastVector;
                millingVertexs[millingVertexs.Count - 1] = lastV;
            }
        }


        /// <summary>
        ///铣刀路径延长：根据首尾两个点的延长集合判断，延长量需要修复到板子边缘情况，需要保证多延长一段距离（修复铣刀路径只覆盖中间没覆盖刀宽范围），超出边缘情况延长到边界
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="length"></param>
        /// <param name="tooldiam"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="firstorend"></param>
        public static void GetExtendMillingVertexByDistance(List<Vector3> millingVertexs, double length,double tooldiam , double panelMaxX, double panelMinX, double panelMaxY, double panelMinY
            , int firstorend = 0,bool posCanInPanel=false,OperatePlaneFlags direction = OperatePlaneFlags.None)
        {
            // The base extension is length plus the tool diameter. For slanted end segments it is
            // scaled so the reach across the edge equals this amount.
            double reallength = length + tooldiam;//刀头半径长度已除去，故延长的长度应把刀头半径补上
            double addlength = reallength;
            bool IsAddTwoPoint = false;
            double addDistance = 0;
            if (firstorend == 0 || firstorend == 1)
            {
                Vector3 secondV = millingVertexs[1];
                Vector3 firstV = millingVertexs[0];
                double wangu_Dis = Vector3.Distance(firstV, secondV);
                double xishu = 0;
                // The start vertex lies within 0.1 of an X edge. Scaling applies only when the
                // segment is neither level in Y nor vertical.
                if (MathHelper.IsEqual(firstV.X, panelMaxX, 0.1) || MathHelper.IsEqual(firstV.X, panelMinX, 0.1))
                {
                    if (!MathHelper.IsEqual(firstV.Y, secondV.Y, 0.1) && Math.Abs(secondV.X - firstV.X) > 0)
                    {
                        // xishu is the cosine of the segment's angle to the X axis. Dividing by it
                        // makes the X advance equal reallength: length 2 and diameter 3 give 5,
                        // and at 60° (cosine 0.5) the extension is 10.
                        xishu = Math.Abs(secondV.X - firstV.X) / wangu_Dis; 
                        addlength = reallength / xishu;
                        if (direction != OperatePlaneFlags.None)
                        {
                            double xAddDis = Math.Abs(secondV.Y - firstV.Y) / wangu_Dis;
                            // With a direction set, the extension is capped at the tool diameter
                            // divided by the perpendicular share. At 60° that is 3/0.866, about
                            // 3.464, which is less than 10.
                            double temptooldiam = tooldiam / xAddDis;
                            if (temptooldiam < addlength)
                            {
                                addlength = temptooldiam;
                                IsAddTwoPoint = true;
                                // The X reach lost by the cap, 5 - 3.464 × 0.5 ≈ 3.268, is added
                                // afterwards as a separate straight vertex.
                                addDistance = reallength - temptooldiam * xishu;
                            }
                        }
                        
                    }
                }
                else if (MathHelper.IsEqual(firstV.Y, panelMaxY, 0.1) || MathHelper.IsEqual(firstV.Y, panelMinY, 0.1))
                {
                    if (!MathHelper.IsEqual(firstV.X, secondV.X, 0.1) && Math.Abs(secondV.Y - firstV.Y) > 0)
                    {
                        xishu = Math.Abs(secondV.Y - firstV.Y) / wangu_Dis;
                        addlength = reallength / xishu;
                        if (direction != OperatePlaneFlags.None)
                        {
                            double yAddDis = Math.Abs(secondV.X - firstV.X) / wangu_Dis;
                            double temptooldiam = tooldiam / yAddDis;
                            if (temptooldiam < addlength)
                            {
                                addlength = temptooldiam;
                                IsAddTwoPoint = true;
                                addDistance = reallength - temptooldiam * xishu;
                            }
                        }
                    }
                }
                else if (!posCanInPanel)
                {
                    // A start vertex on no panel edge throws unless posCanInPanel is set. In that
                    // case it is extended straight by reallength.
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nGetExtendMillingVertexByDistance", "");
                }
                // The start is extended first. The extra vertex is then inserted before the new
                // start, offset along the axis given by direction.
                GetExtendMillingVertex(millingVertexs, addlength,1);
                if (IsAddTwoPoint && addDistance > 0)
                {
                    if (direction == OperatePlaneFlags.Up)
                    {
                        millingVertexs.Insert(0,new Vector3(millingVertexs[0].X, millingVertexs[0].Y + addDistance, millingVertexs[0].Z));
                    }
                    else if (direction == OperatePlaneFlags.Down)
                    {
                        millingVertexs.Insert(0, new Vector3(millingVertexs[0].X, millingVertexs[0].Y - addDistance, millingVertexs[0].Z));
                    }
                    else if (direction == OperatePlaneFlags.Left)
                    {
                        millingVertexs.Insert(0, new Vector3(millingVertexs[0].X - addDistance, millingVertexs[0].Y, millingVertexs[0].Z));
                    }
                    else if (direction == OperatePlaneFlags.Right)
                    {
                        millingVertexs.Insert(0, new Vector3(millingVertexs[0].X + addDistance, millingVertexs[0].Y, millingVertexs[0].Z));
                    }
                }
            }
    
            // Tail handling mirrors the start. It runs on the list as changed above, so any vertex
            // inserted at the front does not affect the last two indices.
            if (firstorend == 0 || firstorend == 2)
            {
                Vector3 secondV = millingVertexs[millingVertexs.Count - 2];
                Vector3 firstV = millingVertexs[millingVertexs.Count - 1];
                // The flag and extension are reset for the tail. addDistance is only read when the
                // flag is set again, and that branch also rewrites it.
                IsAddTwoPoint = false;
                addlength = reallength;
                double wangu_Dis = Vector3.Distance(firstV, secondV);
                double xishu = 0;
                if (MathHelper.IsEqual(firstV.X, panelMaxX, 0.1) || MathHelper.IsEqual(firstV.X, panelMinX, 0.1))
                {
                    if (!MathHelper.IsEqual(firstV.Y, secondV.Y, 0.1) && Math.Abs(secondV.X - firstV.X) > 0)
                    {
                        xishu = Math.Abs(secondV.X - firstV.X) / wangu_Dis;
                        addlength = reallength / xishu;
                        if (direction != OperatePlaneFlags.None)
                        {
                            double xAddDis = Math.Abs(secondV.Y - firstV.Y) / wangu_Dis;
                            double temptooldiam = tooldiam / xAddDis;
                            if (temptooldiam < addlength)
                            {
                                addlength = temptooldiam;
                                IsAddTwoPoint = true;
                                addDistance = reallength - temptooldiam * xishu;
                            }
                        }
                         
                    }
                }
                else if (MathHelper.IsEqual(firstV.Y, panelMaxY, 0.1) || MathHelper.IsEqual(firstV.Y, panelMinY, 0.1))
                {
                    if (!MathHelper.IsEqual(firstV.X, secondV.X, 0.1) && Math.Abs(secondV.Y - firstV.Y) > 0)
                    {
                        xishu = Math.Abs(secondV.Y - firstV.Y) / wangu_Dis;
                        addlength = reallength / xishu;
                        if (direction != OperatePlaneFlags.None)
                        {
                            double yAddDis = Math.Abs(secondV.X - firstV.X) / wangu_Dis;
                            double temptooldiam = tooldiam / yAddDis;
                            if (temptooldiam < addlength)
                            {
                                addlength = temptooldiam;
                                IsAddTwoPoint = true;
                                addDistance = reallength - temptooldiam * xishu;
                            }
                        }
                    }
                }
                else if (!posCanInPanel)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nGetExtendMillingVertexByDistance", "");
                }
                // The tail is extended, and any extra vertex is appended after the new last
                // vertex.
                GetExtendMillingVertex(millingVertexs, addlength, 2);
                if (IsAddTwoPoint && addDistance > 0)
                {
                    if (direction == OperatePlaneFlags.Up)
                    {
                        millingVertexs.Add(new Vector3(millingVertexs[millingVertexs.Count-1].X, millingVertexs[millingVertexs.Count - 1].Y + addDistance, millingVertexs[millingVertexs.Count - 1].Z));
                    }
                    else if (direction == OperatePlaneFlags.Down)
                    {
                        millingVertexs.Add(new Vector3(millingVertexs[millingVertexs.Count - 1].X, millingVertexs[millingVertexs.Count - 1].Y - addDistance, millingVertexs[millingVertexs.Count - 1].Z));
                    }
                    else if (direction == OperatePlaneFlags.Left)
                    {
                        millingVertexs.Add(new Vector3(millingVertexs[millingVertexs.Count - 1].X - addDistance, millingVertexs[millingVertexs.Count - 1].Y, millingVertexs[millingVertexs.Count - 1].Z));
                    }
                    else if (direction == OperatePlaneFlags.Right)
                    {
                        millingVertexs.Add(new Vector3(millingVertexs[millingVertexs.Count - 1].X + addDistance, millingVertexs[millingVertexs.Count - 1].Y, millingVertexs[millingVertexs.Count - 1].Z));
                    }
                } 
            }
        }

        /// <summary>
        /// 沿起点到目标点的方向，X/Y方向超出指定距离时按该距离线性截取
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="targetPos"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Vector2 GetExtendPosByDistanceDirection(Vector2 startPos, Vector2 targetPos,double distance)
        {
            // Each axis is limited on its own: a coordinate more than distance from the start is
            // set to exactly distance from it, in the direction of the target. The other
            // coordinate keeps the target's value.
            Vector2 vector = targetPos - startPos;
            vector.Normalize();
            //单坐标 进行线性延长
            Vector2 tempV = targetPos;
            // Example: start (0,0), target (10,4), distance 5 gives (5,4). X is limited to 5 while
            // Y stays 4, so the result is generally off the start-to-target line.
            if (Math.Abs(targetPos.X - startPos.X) > distance)
            { 
                var tt = distance / Math.Abs(vector.X);
                tempV.X = startPos.X + vector.X * tt;
            }
            if (Math.Abs(targetPos.Y - startPos.Y) > distance)
            { 
                var tt = distance / Math.Abs(vector.Y);
                tempV.Y = startPos.Y + vector.Y * tt;
            }

            return tempV;
        }
    }
}
