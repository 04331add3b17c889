/*
 * Turns a keyhole made of a small and a large circle into a layered milling path. The public
 * method builds rings of offset contours in two groups. One group comes from the caller's contour
 * in millingVertex, with the number of passes set by the small radius. The other comes from the
 * large keyhole polyline built from the parameters; when the tool is too wide for the small
 * circle, a straight back-and-forth slot stands in for the small rings. The rings are then chained
 * into one point list, each ring turned to start near the previous end, and that list is repeated
 * at every depth layer after a plunge at the keyhole centre. The private helper splits a contour
 * by which side of a start point each vertex lies on along the placement axis, and caps each part
 * with the start and end points.
 */
using netCore.Model;
using netCore.netMap;
using netCore.ParamHelper;
using netG;
using netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using static NceCrcHelper.NceCrcApi;

namespace netCore.MachinePoints
{
    public class DoorKeyHolePos
    {
        /// <summary>
        /// 加工门板的锁孔
        /// </summary>
        /// <param name="keyholeParam">锁孔参数</param>
        /// <param name="panelheight">门板厚度</param>
        /// <param name="tooldiam">铣刀直径</param>
        /// <param name="toolSafeDist">铣刀安全高度</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetSpeedPointsForLockKeyHole(GlobalProcessParamUtil paramStation, List<netDxf.Vector3> millingVertex, CDoorKeyHoleParam keyholeParam,
            double tooldiam, double toolSafeDist, double panelheight, double panelShowHeight, CTool machineTool,bool advanceSettingEnable,
            netModel.Attachment.AdvanceSettingEntity advanceSetting)
        {
            // Both values are radii despite their names: half of each circle diameter, raised to
            // at least 0.1 so the comparisons below always see a positive radius.
            double bigDiameter = keyholeParam.CircleGreatDiameter / 2;
            double smallDiameter = keyholeParam.CircleSmallDiameter / 2;
            if (bigDiameter < 0.1)
                bigDiameter = 0.1;
            if (smallDiameter < 0.1)
                smallDiameter = 0.1;

            // Puts the caller's list into anticlockwise order in place, so the caller's
            // millingVertex is changed here. In the wide-circle branch below it is also
            // overwritten with the first offset ring.
            if (!GeoMathUtil.IsPolygonAntiClockWise(millingVertex))
                millingVertex.Reverse();

            // Radial step between successive offset rings, taken from the tool diameter and the
            // station's slot tool spacing. Every ring count, remainder and range test below is
            // measured in this unit.
            double cutdepth = CommonPosUtil.GetCutLengthForDiameter(tooldiam, paramStation.SlotToolSpacing, false);

            
            // Each entry is one complete offset ring. Rings are appended in generation order, each
            // one offset from the previous, and the list is reversed before chaining.
            List<List<netDxf.Vector3>> smallPts = new List<List<netDxf.Vector3>>();
            List<List<netDxf.Vector3>> bigPts = new List<List<netDxf.Vector3>>();

            // Working contour for the large-circle rings: it starts from poslist and is replaced
            // by each new offset. It stays empty when no large ring is set up, which skips both
            // large-ring loops.
            List<netDxf.Vector3> lastCutPts = new List<netDxf.Vector3>();


            // Running total of offset already applied to millingVertex: the tool radius, plus
            // every full step, plus the finishing step. The first large ring is placed relative to
            // this total.
            double bigLastDis = 0;//小铣刀加大铣刀更新的距离
            int smallCutCount = 0;//小刀具切割次数
            int bigCutCount = 0;//大刀具切割次数
            double bigCutLast = 0;//大刀最后一刀切的距离
            double smallCutLast = 0;//小刀具最后一刀切的距离


            // Outline of the large keyhole shape built from the parameters and converted to a
            // point polyline. Every large-circle offset starts from it.
            List<netDxf.Vector3> poslist = GeoMapHelper.LwPolylineToPolyline(ParamToDoorKeyHole.GetKeyHoleVertexesFromParamBig(keyholeParam, true), false, true);

            // isReverse starts true and becomes false only when ForwardOrBackwardMilling is 1. The
            // blocks below then give millingVertex and poslist the same orientation: anticlockwise
            // with left compensation when isReverse is true, otherwise clockwise with right
            // compensation.
            bool isReverse = true;//是否反向切割
            crc_t crctype = crc_t.CRC_TYPE_LEFT;

            //如果切割方向是相反，那么
            //根据逆时针还是顺时针判断，判断是走G41还是G42
            if (keyholeParam.ForwardOrBackwardMilling > 0 && keyholeParam.ForwardOrBackwardMilling == 1)
                isReverse = !isReverse;
            if (GeoMathUtil.IsPolygonAntiClockWise(millingVertex))
            {
                if (!isReverse)
                {
                    crctype = crc_t.CRC_TYPE_RIGHT;
                    millingVertex.Reverse();
                }

            }
            else
            {
                crctype = crc_t.CRC_TYPE_RIGHT;
                if (isReverse)
                {
                    crctype = crc_t.CRC_TYPE_LEFT;
                    millingVertex.Reverse();
                }
            }

            if (GeoMathUtil.IsPolygonAntiClockWise(poslist))
            {
                if (!isReverse)
                    poslist.Reverse();
            }
            else
            {
                if (isReverse)
                    poslist.Reverse();
            }

            //记录的是切割的圆心
            List<netDxf.Vector3> pts = new List<netDxf.Vector3>();

            //用作空刀到第一个点的点
            List<netDxf.Vector3> spacePath = new List<netDxf.Vector3>();
            List<netDxf.Vector3> bigLastCutStopPathPts = new List<netDxf.Vector3>();

            // The small circle is at most 0.1 wider than the tool, so no offset rings fit inside
            // it. The tool instead runs from the centre to the point DistanceBetweenCircles away
            // in the placement direction and back, and only large rings are generated.
            if (keyholeParam.CircleSmallDiameter < tooldiam + 0.1)
            {
                //圆心点
                netDxf.Vector3 centerPt = new netDxf.Vector3(keyholeParam.XCoor, keyholeParam.YCoor, 0);
                // Stays at the origin when PlacementDirection is outside 0 to 3, so the slot would
                // then run to (0,0).
                netDxf.Vector3 rightHolePt = new netDxf.Vector3();
                if (keyholeParam.PlacementDirection == 0)//0：上 1：右 2：下 3：左
                {
                    rightHolePt.X = keyholeParam.XCoor;
                    rightHolePt.Y = keyholeParam.YCoor + keyholeParam.DistanceBetweenCircles;
                }
                else if (keyholeParam.PlacementDirection == 1)
                {
                    rightHolePt.X = keyholeParam.XCoor + keyholeParam.DistanceBetweenCircles;
                    rightHolePt.Y = keyholeParam.YCoor;
                }
                else if (keyholeParam.PlacementDirection == 2)
                {
                    rightHolePt.X = keyholeParam.XCoor;
                    rightHolePt.Y = keyholeParam.YCoor - keyholeParam.DistanceBetweenCircles;
                }
                else if (keyholeParam.PlacementDirection == 3)
                {
                    rightHolePt.X = keyholeParam.XCoor - keyholeParam.DistanceBetweenCircles;
                    rightHolePt.Y = keyholeParam.YCoor;
                }
                //圆心点-右侧点 往返加工
                spacePath = new List<netDxf.Vector3>() { centerPt, rightHolePt, centerPt };

                // First large ring: the keyhole outline offset by the tool radius. AddRange copies
                // it into the separate bigLastCutStopPathPts list, so later reassignments of
                // lastCutPts leave that copy intact.
                lastCutPts = poslist;
                if (lastCutPts.Count > 0)
                {
                    lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, tooldiam * 0.5, insert_t.INSERT_TYPE_ARC, false);
                    if (lastCutPts.Count > 1)
                    {
                        bigLastCutStopPathPts.Clear();
                        bigLastCutStopPathPts.AddRange(lastCutPts);
                    }
                }

                // Ring count for the remaining large-circle width. Example: radius 10, tool 6 and
                // step 2 give 10 - 6 - 1 = 3, which is one full ring plus a last ring of 1. A
                // negative width truncates to zero or fewer rings, and its negative remainder sets
                // no last ring.
                if (bigDiameter > (tooldiam * 0.5) && bigDiameter > cutdepth)
                {
                    double lastcutdis = bigDiameter - tooldiam - cutdepth * 0.5;
                    bigCutCount = (int)(lastcutdis / cutdepth);
                    double tmpdis = lastcutdis % cutdepth;
                    if (tmpdis > 0)
                        bigCutLast = tmpdis;
                }
                
            }
            else
            {
                // The first small ring is millingVertex offset by the tool radius. It is kept in
                // pts and milled at the very end of each layer. If the offset collapses to one
                // point or fewer, the whole path is aborted with CamException.
                pts = GeoMathUtil.PoylinePtVsDoCrc(millingVertex, crctype, tooldiam * 0.5, insert_t.INSERT_TYPE_ARC, false);
                if (pts.Count > 1)
                {
                    millingVertex.Clear();
                    millingVertex.AddRange(pts);
                    bigLastDis += tooldiam * 0.5;
                }
                else
                    throw new CamException(Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！") +  "\r\nGetSpeedPointsForLockKeyHole small", string.Empty);

                // Width left beyond the first ring. Example with step 2: radius 10 leaves 8, which
                // is 4 rings with remainder 0; the rule below turns that into 3 rings plus a
                // finishing step of 1. Radius 9 leaves 7, which is 3 rings with remainder 1 and no
                // finishing step, because 1 is not above half a step.
                double lastDis = smallDiameter - cutdepth;
                //小铣刀切割
                if (smallDiameter > tooldiam * 0.5 && smallDiameter > cutdepth)
                {
                    smallCutCount = (int)(lastDis / cutdepth);
                    double tmpdis = lastDis % cutdepth;
                    // The remainder tests are applied in this order, so the second branch is
                    // reached only when tmpdis is 0.1 or more. A remainder under 0.1 drops one
                    // full pass in favour of a half-step finishing pass.
                    if (tmpdis < 0.1)
                    {
                        smallCutCount--;
                        smallCutLast = cutdepth * 0.5;
                    }
                    else if (tmpdis > cutdepth * 0.5)
                        smallCutLast = tmpdis * 0.5;
                }
                // Iteration cap of twice the large diameter over the tool diameter, truncated; for
                // example 30 / 6 * 2 gives 10. The loop also stops early once an offset collapses
                // to one point or fewer.
                int whilecount = (int)(keyholeParam.CircleGreatDiameter / tooldiam * 2);
                while (whilecount > 0 && smallCutCount > 0)
                {
                    smallCutCount--;
                    whilecount--;
                    // Each ring is offset from the previous ring rather than from the original
                    // contour, so the offsets accumulate; bigLastDis keeps the running total.
                    millingVertex = GeoMathUtil.PoylinePtVsDoCrc(millingVertex, crctype, cutdepth, insert_t.INSERT_TYPE_ARC, false);
                    if (millingVertex.Count <= 1)
                        break;

                    smallPts.Add(millingVertex);
                    bigLastDis += cutdepth;
                }
                // Finishing ring at the shorter smallCutLast distance, added only while the last
                // ring still has more than one point.
                if (millingVertex.Count > 1 && smallCutLast > 0)
                {
                    millingVertex = GeoMathUtil.PoylinePtVsDoCrc(millingVertex, crctype, smallCutLast, insert_t.INSERT_TYPE_ARC, false);
                    if (millingVertex.Count > 1)
                    {
                        smallPts.Add(millingVertex);
                        bigLastDis += smallCutLast;
                    }
                }

                // Radius still left for the large circle beyond the offset already covered. The
                // ranges below, measured in steps, decide how far from poslist the first large
                // ring sits and how many rings follow. Example: radius 20, 9 covered and step 2
                // leave 11, which is above 1.5 steps.
                lastDis = bigDiameter - bigLastDis;
                
                if (lastDis <= cutdepth * 0.5)
                {
                    //不切
                }
                else if (lastDis > cutdepth * 0.5 && lastDis <= cutdepth)
                {
                    lastCutPts = poslist;
                    if (lastCutPts.Count > 0)
                    {
                        // Between half a step and one step left: one ring at the covered distance
                        // plus half a step, and no further rings.
                        lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, bigLastDis + cutdepth * 0.5, insert_t.INSERT_TYPE_ARC, false);
                        if (lastCutPts.Count > 1)
                        {
                            bigLastCutStopPathPts.Clear();
                            bigLastCutStopPathPts.AddRange(lastCutPts);
                        }
                    }
                }
                else if (lastDis > cutdepth && lastDis <= cutdepth * 1.5)
                {
                    lastCutPts = poslist;
                    if (lastCutPts.Count > 0)
                    {
                        // Up to one and a half steps left: one ring at the covered distance plus a
                        // full step, and no further rings.
                        lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, bigLastDis + cutdepth, insert_t.INSERT_TYPE_ARC, false);
                        if (lastCutPts.Count > 1)
                        {
                            bigLastCutStopPathPts.Clear();
                            bigLastCutStopPathPts.AddRange(lastCutPts);
                        }
                    }
                }
                else if (lastDis > cutdepth * 1.5)
                {
                    lastCutPts = poslist;
                    if (lastCutPts.Count > 0)
                    {
                        lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, bigLastDis + cutdepth, insert_t.INSERT_TYPE_ARC, false);
                        if (lastCutPts.Count > 1)
                        {
                            bigLastCutStopPathPts.Clear();
                            bigLastCutStopPathPts.AddRange(lastCutPts);
                        }
                    }
                    // The rest is split like the small-circle count. Up to the tool radius, or up
                    // to half a step, adds nothing; up to a full step adds a half-step ring.
                    // Continuing the example, 9 left with tool radius 3 and step 2 gives 4 rings,
                    // remainder 1, and no last ring.
                    lastDis -= cutdepth;
                    if (lastDis <= (tooldiam * 0.5))
                    {
                        //不切
                    }
                    else
                    {
                        if (lastDis <= cutdepth * 0.5)
                        {
                            //舍弃
                        }
                        else if (lastDis > cutdepth * 0.5 && lastDis <= cutdepth)
                            bigCutLast = cutdepth * 0.5;
                        else if (lastDis > cutdepth)
                        {
                            bigCutCount = (int)(lastDis / cutdepth);
                            double tmpdis = lastDis % cutdepth;
                            if (tmpdis < 0.1)
                            {
                                bigCutCount--;
                                bigCutLast = cutdepth * 0.5;
                            }
                            else if (tmpdis > cutdepth * 0.5)
                                bigCutLast = tmpdis * 0.5;
                        }
                    }
                }
            }
            // Same iteration cap as the small loop. Each large ring is offset one more step from
            // the previous one, starting from the first large ring held in lastCutPts.
            int bigwhilecount = (int)(keyholeParam.CircleGreatDiameter / tooldiam * 2);
            if (lastCutPts.Count > 0 && bigCutCount > 0)
            {
                while (bigwhilecount > 0 && bigCutCount > 0)
                {
                    bigCutCount--;
                    bigwhilecount--;
                    lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, cutdepth, insert_t.INSERT_TYPE_ARC, false);
                    if (lastCutPts.Count <= 1)
                        break;

                    bigPts.Add(lastCutPts);
                }
            }
           
            // Finishing large ring at bigCutLast beyond the last ring, kept only if the offset
            // still has more than one point.
            if (lastCutPts.Count > 1 && bigCutLast > 0)
            {
                lastCutPts = GeoMathUtil.PoylinePtVsDoCrc(lastCutPts, crctype, bigCutLast, insert_t.INSERT_TYPE_ARC, false);
                if (lastCutPts.Count > 1)
                {
                    bigPts.Add(lastCutPts);
                }
            }
            //开始计算加工起始点了
            //先加一个外面去的空刀  小刀先切
            //初始化空刀
            List<netDxf.Vector3> cutThePts = new List<netDxf.Vector3>();
            // The chained path starts with the centre slot, which is empty in the wide-circle
            // branch. It then takes the large rings from last generated to first, the first large
            // ring, the small rings from last generated to first, and finally the tool-radius ring
            // pts.
            cutThePts.AddRange(spacePath);

            if (bigPts.Count > 0)
            {
                // Each ring is reversed when its end lies nearer the current path end than its
                // start, so the link into it is the shorter one. When the path is still empty, the
                // first ring keeps its order.
                bigPts.Reverse();
                netDxf.Vector3 preEndPt = netDxf.Vector3.NaN;
                for (int i = 0; i < bigPts.Count; i++)
                {
                    if (cutThePts.Count > 0)
                    {
                        preEndPt = cutThePts.Last();
                        netDxf.Vector3 tmpStPt = bigPts[i][0];//起始点
                        netDxf.Vector3 tmpEpPt = bigPts[i][bigPts[i].Count - 1];//结束点
                        if (netDxf.Vector3.Distance(preEndPt, tmpStPt) > netDxf.Vector3.Distance(preEndPt, tmpEpPt))
                            bigPts[i].Reverse();
                    }
                    cutThePts.AddRange(bigPts[i]);
                }
            }
            // The same nearest-end rule orients the first large ring after the other large rings.
            if (bigLastCutStopPathPts.Count > 0)
            {
                netDxf.Vector3 preEndPt = netDxf.Vector3.NaN;
                if (cutThePts.Count > 0)
                {
                    preEndPt = cutThePts.Last();
                    netDxf.Vector3 tmpStPt = bigLastCutStopPathPts[0];//起始点
                    netDxf.Vector3 tmpEpPt = bigLastCutStopPathPts[bigLastCutStopPathPts.Count - 1];//结束点
                    if (netDxf.Vector3.Distance(preEndPt, tmpStPt) > netDxf.Vector3.Distance(preEndPt, tmpEpPt))
                        bigLastCutStopPathPts.Reverse();
                }
                cutThePts.AddRange(bigLastCutStopPathPts);
            }

            // Keyhole centre. Every depth layer plunges here, and every layer except the last
            // returns here.
            netDxf.Vector3 tmpPt = new netDxf.Vector3(keyholeParam.XCoor, keyholeParam.YCoor, 0);
            if (smallPts.Count > 0)
            {
                // Small rings are chained in reverse generation order, oriented by the same
                // nearest-end rule.
                smallPts.Reverse();
                netDxf.Vector3 preEndPt = netDxf.Vector3.NaN;
                for (int i = 0; i < smallPts.Count; i++)
                {
                    if (cutThePts.Count > 0)
                    {
                        preEndPt = cutThePts.Last();
                        netDxf.Vector3 tmpStPt = smallPts[i][0];//起始点
                        netDxf.Vector3 tmpEpPt = smallPts[i][smallPts[i].Count - 1];//结束点
                        if (netDxf.Vector3.Distance(preEndPt, tmpStPt) > netDxf.Vector3.Distance(preEndPt, tmpEpPt))
                            smallPts[i].Reverse();
                    }
                    cutThePts.AddRange(smallPts[i]);
                }
            }
            // The tool-radius ring closes every layer, oriented to join the previous end.
            if (pts.Count > 0)
            {
                netDxf.Vector3 preEndPt = netDxf.Vector3.NaN;
                if (cutThePts.Count > 0)
                {
                    preEndPt = cutThePts.Last();
                    netDxf.Vector3 tmpStPt = pts[0];//起始点
                    netDxf.Vector3 tmpEpPt = pts[pts.Count - 1];//结束点
                    if (netDxf.Vector3.Distance(preEndPt, tmpStPt) > netDxf.Vector3.Distance(preEndPt, tmpEpPt))
                        pts.Reverse();
                }
                cutThePts.AddRange(pts);
            }

            
            //开始点为圆心点，门板的加工深度
            double bigPosPanelDepth = keyholeParam.Depth;
            netToolLib.OperatePlaneFlags cutType = keyholeParam.CurFace;
            // A depth at or beyond the shown panel height on a bottom or top-and-bottom face is
            // replaced by the full panel thickness.
            if (bigPosPanelDepth >= panelShowHeight)
            {
                if (cutType == netToolLib.OperatePlaneFlags.BtmFace || cutType == netToolLib.OperatePlaneFlags.TopBtm)
                {
                    bigPosPanelDepth = panelheight;
                }
            }

            //加工深度
            double machiningDepth = bigPosPanelDepth;
            //如果门板的厚度比孔的加工深度小，并且门板的厚度大于0.1，那么切割门板加工深度
            if (paramStation.AdditionalDepthKeyHole > 0 && bigPosPanelDepth > (panelheight - 0.1))
            {
                // Extra keyhole depth applies only when the depth reaches within 0.1 of
                // panelheight.
                machiningDepth += paramStation.AdditionalDepthKeyHole;
            }
            double curMachinePos = 0;

            // Depth per layer for this tool. The advance settings may set the first layer instead,
            // but only when that value is positive and below their single maximum depth.
            double perDepth = CommonPosUtil.GetCutDepthForTool(machineTool, paramStation, false, false,advanceSettingEnable, advanceSetting);
            double firstRealDepth = perDepth;

            if (advanceSettingEnable && advanceSetting != null)
            {
                if (advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
                    firstRealDepth = advanceSetting.FirstMachingDepth;
            }


            int cuttedCount = 1;//第一次精加工，2次粗加工
            if (machiningDepth > firstRealDepth)
            {
                // Example: depth 18, first layer 5 and 6 per layer give 1 + ceil(13 / 6) = 4
                // layers, at 5, 11, 17 and 18. The last one is clamped to machiningDepth.
                cuttedCount = cuttedCount + (int)Math.Ceiling((machiningDepth - firstRealDepth) / perDepth);
            }

            List<MachiningSpeedPoint> speedPoints = new List<MachiningSpeedPoint>();

            //如果超过加工平台的高度
            for (int i = 0; i < cuttedCount; i++)
            {
                if (i == 0)//第一次进给刀路
                    curMachinePos += firstRealDepth;
                else
                    curMachinePos += perDepth;

                if (curMachinePos > machiningDepth)
                    curMachinePos = machiningDepth;


                netDxf.Vector3 tmpC = new netDxf.Vector3(0, 0,0);
                
                // On the bottom face Z counts down from panelheight, so depth 5 on an 18 panel
                // gives Z 13. On any other face Z equals the accumulated depth.
                if (cutType == netToolLib.OperatePlaneFlags.BtmFace)
                    tmpC = new netDxf.Vector3(0, 0, panelheight - curMachinePos);
                else
                    tmpC = new netDxf.Vector3(0, 0, curMachinePos);

                netDxf.Vector3 startP = new netDxf.Vector3(tmpPt.X, tmpPt.Y, 0) + tmpC;

                // Each layer plunges at the centre, then follows every chained point at the same Z
                // as linear moves.
                speedPoints.Add(new MachiningSpeedPoint(startP, SpeedType.Plunge, true));
                for (int j = 0; j < cutThePts.Count; j++)
                {
                    speedPoints.Add(new MachiningSpeedPoint(
                        new netDxf.Vector3(cutThePts[j].X, cutThePts[j].Y, 0) + tmpC,
                        SpeedType.Linear,
                        true));
                }
                // Returns to the centre at the current depth between layers. After the last layer
                // the path ends at the last chained point.
                if (i + 1 < cuttedCount)
                    speedPoints.Add(new MachiningSpeedPoint(new netDxf.Vector3(tmpPt.X, tmpPt.Y, 0) + tmpC,
                    SpeedType.Linear,
                    true));
            }
            return speedPoints;
        }

        /// <summary>
        /// Vertices below cutfirstPos for direction 0, left of it for 1, above it for 2 and right
        /// of it for 3 go to bigMillingVecs; all others, including equal coordinates, go to
        /// smallMillingVecs. Both output lists are cleared first, and any other direction leaves
        /// both empty.
        /// </summary>
        private static void GetBigAndSmallPoints(List<netDxf.Vector3> millingVertex, List<netDxf.Vector3> bigMillingVecs, List<netDxf.Vector3> smallMillingVecs,
            netDxf.Vector3 cutfirstPos,netDxf.Vector3 cutendPos, int placementDirection)
        {
            smallMillingVecs.Clear();
            bigMillingVecs.Clear();
            // Scanning stops one index after the first vertex at which both sides have been seen,
            // so the copy below starts there and wraps to the front. If both sides never appear,
            // stPt stays 0 and the wrap-around loop adds nothing.
            int stPt = 0;
            bool isBreak = false;
            bool isbigBreak = false;
            for (int i = 0; i < millingVertex.Count; i++)
            {
                netDxf.Vector3 tmprtPos = millingVertex[i];
                if (!isbigBreak || !isBreak)
                {
                    if (placementDirection == 0)
                    {
                        if (cutfirstPos.Y > tmprtPos.Y)
                        {
                            isBreak = true;
                        }
                        else
                            isbigBreak = true;
                    }
                    else if (placementDirection == 1)
                    {
                        if (cutfirstPos.X > tmprtPos.X)
                        {
                            isBreak = true;
                        }
                        else
                            isbigBreak = true;
                    }
                    else if (placementDirection == 2)
                    {
                        if (cutfirstPos.Y < tmprtPos.Y)
                        {
                            isBreak = true;
                        }
                        else
                            isbigBreak = true;
                    }
                    else if (placementDirection == 3)
                    {
                        if (cutfirstPos.X < tmprtPos.X)
                        {
                            isBreak = true;
                        }
                        else
                            isbigBreak = true;
                    }
                }
                else
                {
                    stPt = i;

                    break;
                }
            }

            for (int i = stPt; i < millingVertex.Count; i++)
            {
                netDxf.Vector3 tmprtPos = millingVertex[i];
                if (placementDirection == 0)
                {
                    if (cutfirstPos.Y > tmprtPos.Y)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 1)
                {
                    if (cutfirstPos.X > tmprtPos.X)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 2)
                {
                    if (cutfirstPos.Y < tmprtPos.Y)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 3)
                {
                    if (cutfirstPos.X < tmprtPos.X)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
            }


            // Wrap-around pass over the indexes below stPt - 1, applying the same side test.
            for (int i = 0; i < millingVertex.Count && i < (stPt - 1); i++)
            {
                netDxf.Vector3 tmprtPos = millingVertex[i];
                if (placementDirection == 0)
                {
                    if (cutfirstPos.Y > tmprtPos.Y)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 1)
                {
                    if (cutfirstPos.X > tmprtPos.X)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 2)
                {
                    if (cutfirstPos.Y < tmprtPos.Y)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
                else if (placementDirection == 3)
                {
                    if (cutfirstPos.X < tmprtPos.X)
                    {
                        bigMillingVecs.Add(tmprtPos);
                    }
                    else
                    {
                        smallMillingVecs.Add(tmprtPos);
                    }
                }
            }

            // Each non-empty part is capped. When its first vertex is nearer cutfirstPos, it
            // becomes cutfirstPos, the vertices, cutendPos, cutfirstPos; otherwise the two points
            // swap roles. Either way the part ends where it began.
            if (bigMillingVecs.Count > 0)
            {
                if (netDxf.Vector3.Distance(bigMillingVecs[0], cutfirstPos) <
                    netDxf.Vector3.Distance(bigMillingVecs[0], cutendPos))
                {
                    bigMillingVecs.Insert(0, cutfirstPos);
                    bigMillingVecs.Add(cutendPos);
                    bigMillingVecs.Add(cutfirstPos);
                }
                else
                {
                    bigMillingVecs.Insert(0, cutendPos);
                    bigMillingVecs.Add(cutfirstPos);
                    bigMillingVecs.Add(cutendPos);
                }
            }

            if (smallMillingVecs.Count > 0)
            {
                if (netDxf.Vector3.Distance(smallMillingVecs[0], cutfirstPos) <
                    netDxf.Vector3.Distance(smallMillingVecs[0], cutendPos))
                {
                    smallMillingVecs.Insert(0, cutfirstPos);
                    smallMillingVecs.Add(cutendPos);
                    smallMillingVecs.Add(cutfirstPos);
                }
                else
                {
                    smallMillingVecs.Insert(0, cutendPos);
                    smallMillingVecs.Add(cutfirstPos);
                    smallMillingVecs.Add(cutendPos);
                }
            }


        }
    }
}
