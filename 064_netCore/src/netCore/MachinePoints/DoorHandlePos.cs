/*
 * Splits a door-handle milling path into speed sections. GetMachiningSpeedPoints hands the handle
 * to a position object and returns that object's points. On flip-framework machines the object is
 * a side-preparation one; otherwise it is chosen by handle type. GetBrokenPointsForDistance looks
 * up a broken length, and GetSplitPointsForDistance cuts the path into an outside lead, a slow
 * head and tail of that length, and a middle. GetVectorInterByPanelOutLine finds where the path
 * crosses a line one tool radius outside the panel edge. GetPointByOutLineInterAndSide separately
 * cuts a path at its crossings with a given line.
 */
using netCore.MachinePoints.DoorHandle;
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netHole;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls; results go to return values or
    /// to lists the caller passes in.
    /// </summary>
    public  class DoorHandlePos
    {

        /// <summary>
        /// Both branches set the same eight properties before calling GetMachingPoints, so a
        /// property the position objects need must be set in both. The flip-framework test comes
        /// before the factory, so on those machines DoorHandleType does not choose the object.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseDoorHandle doorhandleBase, PanelSimpleForRotate panelSimple,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, Vector3 panelCenter,
            CTool handleTool, CamObjectMachineType handlemachinetype, MachineStyleEnum machineStyle, bool advanceSettingEnable, AdvanceSettingEntity advanceSetting)
        {
            CDoorHandleParam camParam = doorhandleBase.ParamObj;
            var resultPoints = new List<MachiningSpeedPoint>();

            if (machineStyle == MachineStyleEnum.FlipFramework)
            {
                return new HandlePreSidePos()
                {
                    camParamSource = doorhandleBase.ParamObj,
                    paramStation = paramStation,
                    handleTool = handleTool,
                    doorhandleBase = doorhandleBase,
                    machineStyle = machineStyle,
                    panelSimple = panelSimple,
                    AdvanceEnable = advanceSettingEnable,
                    AdvanceSetting = advanceSetting,
                }.GetMachingPoints();
            }

            // The position class is chosen from the handle type of the parameter object, which is
            // taken from the same doorhandleBase that is assigned below.
            var tmpHandlePos = DoorHandle.HandlePosFactory.GetHandlePos(camParam.DoorHandleType);
            tmpHandlePos.camParamSource = doorhandleBase.ParamObj;
            tmpHandlePos.paramStation = paramStation;
            tmpHandlePos.handleTool = handleTool;
            tmpHandlePos.doorhandleBase = doorhandleBase;
            tmpHandlePos.machineStyle = machineStyle;
            tmpHandlePos.panelSimple = panelSimple;
            tmpHandlePos.AdvanceEnable = advanceSettingEnable;
            tmpHandlePos.AdvanceSetting = advanceSetting;

            return tmpHandlePos.GetMachingPoints();
        }

        /// <summary>
        /// 按轮廓线外轮廓识别外伸点、侧加工、相切判断，返回外伸点集 侧加工线 及其余加工点集
        /// </summary>
        public static Tuple<List<Vector3>, List<Vector3>, List<Vector3>> GetPointByOutLineInterAndSide(List<Vector3> millingPoints, List<Vector3> lineList, List<Vector3> lineSub)
        {
            List<Vector3> lineExt = new List<Vector3>();
            List<Vector3> linehd = new List<Vector3>();
            List<Vector3> lineMillings = new List<Vector3>();

            // All three result lists stay empty unless at least two crossings between the path and
            // lineList are reported. With two or more, the path is cut at the first and last
            // crossing and any crossings between them are ignored.
            List<Tuple<int, Vector2>> keyRel = GeoMathUtil.LineIntersectContainTerminal(millingPoints, lineList);
            if (keyRel.Count > 1)
            {
                // lineExt keeps path points up to and including the index given with the first
                // crossing; lineMillings keeps only points after the index given with the last.
                int indexFirst = keyRel[0].Item1;
                int indexlast = keyRel[keyRel.Count - 1].Item1;

                for (int i = 0; i <= indexFirst && i < millingPoints.Count; i++)
                {
                    lineExt.Add(millingPoints[i]);
                }

                // The side line is the first crossing, then lineSub unchanged, then the last
                // crossing; the crossing points get Z 0 rather than the path's Z.
                linehd.Add(new Vector3(keyRel[0].Item2.X, keyRel[0].Item2.Y, 0));
                linehd.AddRange(lineSub);
                linehd.Add(new Vector3(keyRel[keyRel.Count - 1].Item2.X, keyRel[keyRel.Count - 1].Item2.Y, 0));

                for (int i = indexlast + 1; i < millingPoints.Count; i++)
                {
                    lineMillings.Add(millingPoints[i]);
                }
            }

            return new Tuple<List<Vector3>, List<Vector3>, List<Vector3>>(lineExt, linehd, lineMillings);
        }

        /// <summary>
        /// The six lists are outputs: they are cleared and refilled, so callers pass their own
        /// lists and read them afterwards. With brokenType 1 only the outside, head and tail lists
        /// are filled.
        /// </summary>
        public static void GetBrokenPointsForDistance(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation,
            CTool handleTool, CDoorHandleParam camParam, 
            List<Vector3> pointFirstSubExt, List<Vector3> pointFirstSub, List<Vector3> pointTailSub, List<Vector3> pointTailSubExt, List<Vector3> pointCenterSub, List<Vector3> pointCenterSlowlySub , int brokenType = 2)
        {
            // 获取断刀长度
            double brokenLen = CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);
            GetSplitPointsForDistance(millingPoints, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, handleTool, brokenLen,
                pointFirstSubExt, pointFirstSub, pointTailSub, pointTailSubExt, pointCenterSub, pointCenterSlowlySub, brokenType);
        }

        /// <summary>
        /// Fills pointFirstSubExt and pointTailSubExt with the leads outside the panel,
        /// pointFirstSub and pointTailSub with slow sections up to brokenLen long next to them, and
        /// pointCenterSub with the rest. pointCenterSlowlySub is filled instead of these when head
        /// and tail overlap.
        /// </summary>
        private static void GetSplitPointsForDistance(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation,
          CTool handleTool, double brokenLen,
          List<Vector3> pointFirstSubExt, List<Vector3> pointFirstSub, List<Vector3> pointTailSub, List<Vector3> pointTailSubExt, List<Vector3> pointCenterSub, List<Vector3> pointCenterSlowlySub, int brokenType = 2)
        {
            // Clearing first keeps points from an earlier call out of the results; with fewer than
            // two path points every list stays empty.
            pointFirstSubExt.Clear();
            pointTailSubExt.Clear();

            pointFirstSub.Clear();
            pointTailSub.Clear();

            pointCenterSub.Clear();
            pointCenterSlowlySub.Clear();

            // A point counts as part of the outside lead only while it is at least one tool radius
            // past the edge, so the cutter does not yet touch the panel.
            double toolR = handleTool.Diameter * 0.5;

            int firstSubFlag = 0;// 起点按1断刀距离径向	插补直线，速度固定低速（比如正常速度的1/5~1/6），分断刀段，按1断刀距离
            int tailSubFlag = 4;// 终点按1断刀距离径向	插补直线，速度固定低速（比如正常速度的1/5~1/6），分断刀段，按1断刀距离

            // Lengths already covered by the slow head and tail; each stops growing once it
            // reaches brokenLen.
            double pSumLen = 0;
            double tSumLen = 0;

            if (millingPoints.Count >= 2)
            {
                // The start positions hold the index of the last whole path point used by the head
                // or tail. Their initial values of -1 and Count mean that section is absent, so
                // the middle loops below then reach the path's ends.
                int firstSubStartPos = -1;
                int tailSubStartPos = millingPoints.Count;

                int centerSubStartPos = -1;
                int centerSubEndPos = millingPoints.Count;


                // Head sections are built only when the helper reports the first point as outside
                // the panel bounds; otherwise the head lists stay empty.
                bool isNotFirstSinglePoint = PointHelper.JuglePointIsOutPanel(millingPoints[0], panelMaxX, panelMinX, panelMaxY, panelMinY);
                // 头部判断
                if (isNotFirstSinglePoint)
                {
                    var dataTuple = PointHelper.GetDistanceFromOutPos(millingPoints[0], panelMaxX, panelMinX, panelMaxY, panelMinY);
                    double distance = dataTuple.Item2;
                    OperatePlaneFlags flg = dataTuple.Item1;
                    // Points more than a tool radius out form the outside lead. Later points are
                    // measured against the same side flag found for the first point, so a path
                    // running along a corner stays tied to one edge.
                    if (distance > toolR)
                    {
                        pointFirstSubExt.Add(millingPoints[0]);
                        firstSubStartPos = 0;
                        centerSubStartPos = 0;

                        for (int i = 1; i < millingPoints.Count; i++)
                        {
                            double distanceUI = PointHelper.GetDistanceFromOutPos(millingPoints[i], panelMaxX, panelMinX, panelMaxY, panelMinY, flg).Item2;
                            if (distanceUI >= toolR)
                            {
                                pointFirstSubExt.Add(millingPoints[i]);
                                firstSubStartPos = i;
                                centerSubStartPos = i;
                            }
                            else if (distanceUI < toolR)
                            {
                                // The segment from the last outside point to the first near point
                                // is cut where it crosses a line toolR outside the panel edge.
                                // That crossing ends the outside lead and starts the slow head.
                                Vector2 arc = new Vector2(millingPoints[i - 1].X, millingPoints[i - 1].Y);
                                Vector2 dir = new Vector2(millingPoints[i].X, millingPoints[i].Y);

                                Vector2 outPos = GetVectorInterByPanelOutLine(arc, dir,
                                  panelMaxX, panelMinX, panelMaxY, panelMinY, toolR);

                                // Without a crossing, both ends of the segment go into the head
                                // and the point's edge distance is counted as covered length.
                                if (Vector2.IsNaN(outPos))
                                {
                                    pointFirstSub.Add(millingPoints[i - 1]);
                                    pointFirstSub.Add(millingPoints[i]);

                                    pSumLen += distanceUI;
                                    firstSubFlag = 1;
                                    firstSubStartPos = i;
                                    break;
                                }
                                else
                                {
                                    var endPos = outPos.X;
                                    var endPos1 = outPos.Y;

                                    // The crossing takes the Z of the outside point before it.
                                    Vector3 extPoint = new Vector3(endPos, endPos1, millingPoints[i - 1].Z);

                                    pointFirstSubExt.Add(extPoint);
                                    pointFirstSub.Add(extPoint);
                                    double distanceFromOut = Vector3.Distance(extPoint, millingPoints[i]);

                                    // If this first inside segment alone is longer than brokenLen,
                                    // the head ends at a new point brokenLen along it, and flag 2
                                    // marks the head complete.
                                    if (distanceFromOut > brokenLen)
                                    {
                                        Vector3 normal = LineHelper.GetVectorFromStartByLenth(extPoint, millingPoints[i], brokenLen);
                                        pointFirstSub.Add(normal);

                                        firstSubFlag = 2;
                                        pSumLen += brokenLen;
                                        break;
                                    }
                                    else
                                    {
                                        pointFirstSub.Add(millingPoints[i]);

                                        pSumLen += distanceFromOut;
                                        firstSubFlag = 1;
                                        firstSubStartPos = i;
                                        break;
                                    }
                                }

                            }
                        }
                    }

                    // The flag is still 0 when the first point is outside but within toolR of the
                    // edge, or when every point stayed toolR or more out; in both cases the head
                    // starts at point 0.
                    if (firstSubFlag == 0)
                    {
                        pointFirstSub.Add(millingPoints[0]);
                        firstSubFlag = 1;
                        firstSubStartPos = 0;
                    }

                    // Walks on segment by segment until brokenLen is used up, splitting the
                    // segment that overshoots. Example: brokenLen 10, toolR 3, panel minX 0, path
                    // at y 50 with x values -20, -10, 5 and 30. The points at -20 and -10 go
                    // outside, and the crossing at x -3 starts the head. Point 5 adds length 8,
                    // then the segment to 30 is split 2 along at x 7, giving flag 2.
                    if (firstSubFlag == 1)
                    {
                        for (int i = firstSubStartPos + 1; i < millingPoints.Count; i++)
                        {
                            double remainLen = brokenLen - pSumLen;
                            double distanceCenter = Vector3.Distance(millingPoints[i - 1], millingPoints[i]);
                            if (distanceCenter > remainLen)
                            {
                                Vector3 normal = LineHelper.GetVectorFromStartByLenth(millingPoints[i - 1], millingPoints[i], remainLen);
                                pointFirstSub.Add(normal);
                                firstSubFlag = 2;
                                pSumLen += remainLen;
                                break;
                            }
                            else
                            {
                                pointFirstSub.Add(millingPoints[i]);
                                pSumLen += distanceCenter;
                                firstSubFlag = 1;
                                firstSubStartPos = i;
                                // The tolerance stops the loop when the sum equals brokenLen
                                // except for rounding, instead of splitting off a near-zero piece
                                // on the next segment.
                                if (pSumLen >= brokenLen - 0.00005)
                                {
                                    break;
                                }
                            }
                        }

                    }
                }

                // 尾部判断
                bool isNotLastSinglePoint = PointHelper.JuglePointIsOutPanel(millingPoints[millingPoints.Count - 1], panelMaxX, panelMinX, panelMaxY, panelMinY);
                // The tail mirrors the head, walking backward from the last point. Flags 4, 3 and
                // 2 mean not started, partial and complete, and its points are gathered in reverse
                // path order.
                if (isNotLastSinglePoint)
                {
                    var dataTuple = PointHelper.GetDistanceFromOutPos(millingPoints[millingPoints.Count - 1],
                       panelMaxX, panelMinX, panelMaxY, panelMinY);
                    double distance = dataTuple.Item2;
                    OperatePlaneFlags flg = dataTuple.Item1;

                    if (distance > toolR)
                    {
                        pointTailSubExt.Add(millingPoints[millingPoints.Count - 1]);
                        tailSubStartPos = millingPoints.Count - 1;
                        centerSubEndPos = millingPoints.Count - 1;
                        tailSubFlag = 4;

                        for (int i = millingPoints.Count - 2; i >= 0; i--)
                        {
                            double distanceUI = PointHelper.GetDistanceFromOutPos(millingPoints[i], panelMaxX, panelMinX, panelMaxY, panelMinY, flg).Item2;
                            if (distanceUI >= toolR)
                            {
                                pointTailSubExt.Add(millingPoints[i]);
                                tailSubStartPos = i;
                                centerSubEndPos = i;
                            }
                            else if (distanceUI < toolR)
                            {
                                // Here the segment runs from the outside point at i+1 inward to
                                // point i.
                                Vector2 arc = new Vector2(millingPoints[i + 1].X, millingPoints[i + 1].Y);
                                Vector2 dir = new Vector2(millingPoints[i].X, millingPoints[i].Y);

                                Vector2 outPos = GetVectorInterByPanelOutLine(arc, dir,
                                  panelMaxX, panelMinX, panelMaxY, panelMinY, toolR);

                                if (Vector2.IsNaN(outPos))
                                {
                                    pointTailSub.Add(millingPoints[i + 1]);
                                    pointTailSub.Add(millingPoints[i]);

                                    tSumLen += distanceUI;
                                    tailSubFlag = 3;
                                    tailSubStartPos = i;
                                    break;
                                }
                                else
                                {
                                    var endPos = outPos.X;
                                    var endPos1 = outPos.Y;

                                    Vector3 extPoint = new Vector3(endPos, endPos1, millingPoints[i + 1].Z);

                                    pointTailSubExt.Add(extPoint);

                                    pointTailSub.Add(extPoint);
                                    double distanceFromOut = Vector3.Distance(extPoint, millingPoints[i]);

                                    if (distanceFromOut > brokenLen)
                                    {
                                        Vector3 normal = LineHelper.GetVectorFromStartByLenth(extPoint, millingPoints[i], brokenLen);
                                        pointTailSub.Add(normal);

                                        tailSubFlag = 2;
                                        tSumLen += brokenLen;
                                        break;
                                    }
                                    else
                                    {
                                        pointTailSub.Add(millingPoints[i]);

                                        tSumLen += distanceFromOut;
                                        tailSubFlag = 3;
                                        tailSubStartPos = i;
                                        break;
                                    }
                                }
                            }
                        }

                    }

                    // Same fallback as the head: the tail starts at the last point.
                    if (tailSubFlag == 4)
                    {
                        pointTailSub.Add(millingPoints[millingPoints.Count - 1]);
                        tailSubFlag = 3;
                        tailSubStartPos = millingPoints.Count - 1;
                    }

                    if (tailSubFlag == 3)
                    {
                        for (int i = tailSubStartPos - 1; i >= 0; i--)
                        {
                            double remainLen = brokenLen - tSumLen;
                            double distanceCenter = Vector3.Distance(millingPoints[i + 1], millingPoints[i]);
                            if (distanceCenter > remainLen)
                            {
                                Vector3 normal = LineHelper.GetVectorFromStartByLenth(millingPoints[i + 1], millingPoints[i], remainLen);
                                pointTailSub.Add(normal);
                                tailSubFlag = 2;
                                tSumLen += remainLen;
                                break;
                            }
                            else
                            {
                                pointTailSub.Add(millingPoints[i]);
                                tSumLen += distanceCenter;
                                tailSubFlag = 3;
                                tailSubStartPos = i;
                                if (tSumLen >= brokenLen - 0.00005)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                // Reversing puts the tail lists in path order, so pointTailSubExt[0] and
                // pointTailSub[0] become their inner ends, where the next section joins.
                pointTailSubExt.Reverse();
                pointTailSub.Reverse();

                // With brokenType 1 both middle lists stay empty.
                if (brokenType != 1)
                {

                    if (pointFirstSub.Count > 0 && pointTailSub.Count > 0)
                    {
                        // When the head and tail indexes meet or cross, the path is too short for
                        // separate slow ends. Head, tail and middle are dropped, and the points
                        // strictly between the two outside leads become one slow middle, bounded
                        // by the innermost outside point at each end.
                        if (firstSubStartPos >= tailSubStartPos)
                        {
                            pointFirstSub.Clear();
                            pointTailSub.Clear();
                            pointCenterSub.Clear();
                            pointCenterSlowlySub.Clear();
                            for (int i = centerSubStartPos + 1; i < centerSubEndPos; i++)
                            {
                                pointCenterSlowlySub.Add(millingPoints[i]);
                            }

                            if (pointFirstSubExt.Count > 0)
                            {
                                pointCenterSlowlySub.Insert(0, pointFirstSubExt[pointFirstSubExt.Count - 1]);
                            }
                            if (pointTailSubExt.Count > 0)
                            {
                                pointCenterSlowlySub.Add(pointTailSubExt[0]);
                            }
                        }
                        else
                        {
                            // The middle holds points strictly between the head and tail indexes.
                            // The head's last point and the tail's first point are added so
                            // adjacent sections share ends, including split points that are not
                            // path points.
                            for (int i = firstSubStartPos + 1; i < tailSubStartPos; i++)
                            {
                                pointCenterSub.Add(millingPoints[i]);
                            }

                            pointCenterSub.Insert(0, pointFirstSub[pointFirstSub.Count - 1]);
                            pointCenterSub.Add(pointTailSub[0]);
                        }
                    }
                    else if (pointFirstSub.Count <= 0 && pointTailSub.Count <= 0)
                    {
                        pointFirstSubExt.Clear();
                        pointTailSubExt.Clear();
                        pointFirstSub.Clear();
                        pointTailSub.Clear();
                        pointCenterSub.Clear();
                        pointCenterSlowlySub.Clear();
                    }
                    else if (pointFirstSub.Count > 0 && pointTailSub.Count <= 0)
                    {
                        for (int i = firstSubStartPos + 1; i < tailSubStartPos; i++)
                        {
                            pointCenterSub.Add(millingPoints[i]);
                        }

                        pointCenterSub.Insert(0, pointFirstSub[pointFirstSub.Count - 1]);
                    }
                    else if (pointFirstSub.Count <= 0 && pointTailSub.Count > 0)
                    {
                        for (int i = firstSubStartPos + 1; i < tailSubStartPos; i++)
                        {
                            pointCenterSub.Add(millingPoints[i]);
                        }

                        pointCenterSub.Add(pointTailSub[0]);
                    }
                }
        
            }

        }

        /// <summary>
        /// Picks the panel side that startPos lies beyond, within 0.00005. The segment is
        /// intersected with a line parallel to that side, panelOutDistance outside it, stretched
        /// 200 past the panel at both ends. Past two sides, the larger overshoot wins; on a tie the
        /// earlier check (left, bottom, right, top) wins because the test is strict. Example: panel
        /// x 0..600 and y 0..400, start (-30, 100), distance 3: left wins with 30, and the line is
        /// x -3 from y -200 to 600.
        /// </summary>
        private static Vector2 GetVectorInterByPanelOutLine(Vector2 startPos, Vector2 endPos,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelOutDistance)
        {
            // Starting at -1 lets a point up to the tolerance inside an edge still select that
            // side, since its small negative distance exceeds -1.
            double maxDistance = -1;
            Vector2 extLeftPos = Vector2.NaN;
            Vector2 extRightPos = Vector2.NaN;
            if (startPos.X <= panelMinX + 0.00005) //左方向延伸
            {
                double distance = panelMinX - startPos.X;
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    extLeftPos = new Vector2(panelMinX - panelOutDistance, panelMinY - 200);
                    extRightPos = new Vector2(panelMinX - panelOutDistance, panelMaxY + 200);
                }
            }

            if (startPos.Y <= panelMinY + 0.00005) //下方向延伸
            {
                double distance = panelMinY - startPos.Y;
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    extLeftPos = new Vector2(panelMinX - 200, panelMinY - panelOutDistance);
                    extRightPos = new Vector2(panelMaxX + 200, panelMinY - panelOutDistance);
                }
            }

            if (startPos.X >= panelMaxX - 0.00005) //右方向延伸
            {
                double distance = startPos.X - panelMaxX;
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    extLeftPos = new Vector2(panelMaxX + panelOutDistance, panelMinY - 200);
                    extRightPos = new Vector2(panelMaxX + panelOutDistance, panelMaxY + 200);
                }
            }

            if (startPos.Y >= panelMaxY - 0.00005) //上方向延伸
            {
                double distance = startPos.Y - panelMaxY;
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    extLeftPos = new Vector2(panelMinX - 200, panelMaxY + panelOutDistance);
                    extRightPos = new Vector2(panelMaxX + 200, panelMaxY + panelOutDistance);
                }
            }

            // NaN here means startPos is beyond no side.
            if (Vector2.IsNaN(extLeftPos))
            {
                return Vector2.NaN;
            }

            // The caller treats a NaN result as no crossing and falls back to the segment's own
            // ends.
            return LineHelper.GetVectorInter(startPos, endPos, extLeftPos, extRightPos);
        }
    }
}
