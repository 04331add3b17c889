/*
 * Builds the full milling path for one skeletal-line feature as a list of MachiningSpeedPoint
 * records for a single vertical cutter, each a position with a speed type and feed.
 * GetMachiningSpeedPoints drives the work: it widens a main slot pass by pass, can add an
 * inner-slot path with corner strokes, cuts the side lines described by four-vertex groups, and
 * then merges every group into one list in a fixed order. GetVectFromDirection turns the feature
 * direction and a width into a sideways offset, and GetSkeletaLineMachingPos lengthens the side
 * lines for the cutter. GetSlowListPos, GetSlowPointsDiv and GetMachingListSlowlyFromSide split a
 * line into slow entry or exit parts and a full-speed middle. The caller keeps four point lists
 * (pointFirst, pointCenter, pointTail, pointCenterSlowly) that these helpers clear and refill on
 * each call, so their contents hold only until the next such call.
 */
namespace netCore.MachinePoints
{
    using netCore.Model;
    using netCore.netMap;
    using netCore.Util;
    using netDxf;
    using netDxf.Entities;
    using netG;
    using netModel;
    using netModel.Enum;
    using netModel.netHole;
    using netToolLib;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Has no fields and only static methods; all working data lives in locals that are passed
    /// between the methods.
    /// </summary>
    public class SkeletalLinePos
    {
        /// <summary>
        /// 对相应的数据得出路径数据
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="handleTool"></param>
        /// <param name="baseCamObj"></param>
        /// <param name="machineStyle"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(GlobalProcessParamUtil paramStation, CTool handleTool, CBaseSkeletalLine baseCamObj, MachineStyleEnum machineStyle,
            double panelheight, double panellength, double panelwidth, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // ParamObj supplies the feature settings read throughout the method: widths, depths,
            // speeds, direction, cut method and slow lengths.
            CSkeletalLineParam tmpSample = (baseCamObj).ParamObj;
            double tmpWidth = handleTool.Diameter;  //铣刀直径
            double tmpWidth05 = tmpWidth * 0.5;    //铣刀半径

            OperatePlaneFlags curface = tmpSample.CurFace;  //加工的面

            // Item1 is the endpoint pair of the main line; Item2 is a list of four-vertex groups,
            // one per side line, used by the inner-slot strokes and by GetSkeletaLineMachingPos.
            Tuple<Tuple<LwPolylineVertex, LwPolylineVertex>, List<Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>>> ret = ParamHelper.ParamToSkeletalLine.GetMachineVertexByLines(tmpSample,
                panellength, panelwidth, panelMaxX, panelMinX, panelMaxY, panelMinY);
            Tuple<LwPolylineVertex, LwPolylineVertex> verticesFirst = ret.Item1;
            List<Vector3> lineTemp = new List<Vector3>();//首先创建一条直线。这个直线要伸出去。
            // The main line is kept at z = 0; the depth loops later in this method add z as an
            // offset.
            lineTemp.Add(new Vector3(verticesFirst.Item1.Position.X, verticesFirst.Item1.Position.Y, 0));
            lineTemp.Add(new Vector3(verticesFirst.Item2.Position.X, verticesFirst.Item2.Position.Y, 0));

            // lineTemp is handed over together with the cutter radius and the panel limits; every
            // later pass is an offset copy of these two points, so whatever this call does to them
            // carries into all passes.
            DeviceHelper.GetExtendMillingVertexByDistance(lineTemp, 0, tmpWidth05, panelMaxX, panelMinX, panelMaxY, panelMinY);

            List<List<MachiningSpeedPoint>> fixedPositionList = new List<List<MachiningSpeedPoint>>();

            List<MachiningSpeedPoint> handleToolMachningSpeedPoints = new List<MachiningSpeedPoint>(); //最终返回的
            List<MachiningSpeedPoint> clearEdgePointsList = new List<MachiningSpeedPoint>();//存储去除边角料的加工坐标路径
            List<MachiningSpeedPoint> tempSkeletalLinePointsList = new List<MachiningSpeedPoint>();//存储那些直线的加工坐标路径
            double clearEdgeThickness = tmpSample.ClearEdgeThickness;//去除边角料宽度，
            double skeletalLineTotalWidth = tmpSample.LineSlotWidth;//骨架线加工宽度，
            // A clear-edge strip at least as wide as the whole slot is dropped: with thickness 0
            // no clear-edge pass is built and the widening loop starts from the slot's first edge.
            if (skeletalLineTotalWidth <= clearEdgeThickness)
            {
                clearEdgeThickness = 0;
            }

            //加工一刀的宽度
            double toolAWidth = CommonPosUtil.GetCutLengthForDiameter(tmpWidth, paramStation.SlotToolSpacing,false);
            // Example: a computed step of 8 with HandleToolMaxFeedLength 6 gives passes 6 wide; a
            // zero or negative limit leaves the computed step unchanged.
            if (paramStation.HandleToolMaxFeedLength>0 && paramStation.HandleToolMaxFeedLength<toolAWidth)//如果切削刀具最大进刀槽口宽度小于计算要求宽度
            {
                toolAWidth = paramStation.HandleToolMaxFeedLength;
            }

            Vector3 clearEdgeTempXYVector = new Vector3(0);

            // sourceHeight is used only as the target depth of the side-line cuts, so those go
            // AdditionalDepth below the panel, while the clear-edge and slot passes go to
            // LineSlotDepth.
            double sourceHeight = panelheight + paramStation.AdditionalDepth;//板件的高度+额外的加工高度.
            
            if (clearEdgeThickness > 0)
            {
                // The clear-edge pass is the main line shifted sideways by the strip thickness
                // less one radius, run once from lineTemp[0] to lineTemp[1] with ClearEdgeSpeed on
                // both points.
                clearEdgeTempXYVector = GetVectFromDirection(tmpSample.Direction, clearEdgeThickness, tmpWidth05);

                clearEdgePointsList.Add(new MachiningSpeedPoint(lineTemp[0] + clearEdgeTempXYVector, SpeedType.CustomSpeed, false, tmpSample.ClearEdgeSpeed));
                clearEdgePointsList.Add(new MachiningSpeedPoint(lineTemp[1] + clearEdgeTempXYVector, SpeedType.CustomSpeed, false, tmpSample.ClearEdgeSpeed));
            }
            // The widening loop below reads the Count of this result to decide whether a
            // clear-edge pass exists.
            fixedPositionList = CommonPosUtil.GetPosListForLevelDepth(clearEdgePointsList, panelheight, tmpSample.LineSlotDepth, handleTool, paramStation,curface,tmpSample.CutPerDepth);//得到铣除去除边角料的加工的坐标信息

            //将边缘的槽口清空完成之后开始进行骨架线之间的间歇，具体的思路为从一条直线的开始的位置然后向槽口两段拓展.其实这种展开的方式是从漩涡开始一家一家的内收
            double width = clearEdgeThickness;
            // Set once the next step would pass the full slot width; the pass at the clamped width
            // is then the last one.
            bool ifHandleOver = false;
            List<Vector3> pointFirst = new List<Vector3>();//开始段
            List<Vector3> pointTail = new List<Vector3>(); //尾部，口径
            List<Vector3> pointCenter = new List<Vector3>();//中间段
            List<Vector3> pointCenterSlowly = new List<Vector3>();//机床逐渐进入板材的路程点
            double slowLen = tmpSample.SlowLen;
            // Example: slot width 20, clear edge 5 and step 6 give passes at widths 11 and 17,
            // then 23 is clamped to 20 and ends the loop, three passes in all, each the main line
            // offset by its width.
            while (skeletalLineTotalWidth > clearEdgeThickness&& skeletalLineTotalWidth > width)
            {
                //每次进刀一次槽口宽度
                width += toolAWidth;
                if (width>skeletalLineTotalWidth)
                {
                    ifHandleOver = true;
                    width = skeletalLineTotalWidth;
                }
                Vector3 vectxyWidth = GetVectFromDirection(tmpSample.Direction, width, tmpWidth05);//用来拓展槽口宽度之用

                // Reference point for pass direction: the end of the last slot pass, else the end
                // of the clear-edge pass; with no clear-edge levels it stays lineTemp[0], and
                // every pass then runs from lineTemp[0] to lineTemp[1].
                Vector3 tmppoint = lineTemp[0];
                if (fixedPositionList.Count > 0)
                {
                    MachiningSpeedPoint machining = clearEdgePointsList[clearEdgePointsList.Count - 1];
                    tmppoint = machining.Point;
                    if (tempSkeletalLinePointsList.Count>0)
                    {
                        machining = tempSkeletalLinePointsList[tempSkeletalLinePointsList.Count - 1];
                        tmppoint = machining.Point;
                    }
                }

                List<Vector3> tempSkeletalLinePoints = new List<Vector3>();

                // The pass starts at whichever end lies nearer the reference point, so consecutive
                // passes alternate direction instead of crossing back over the panel.
                if (Vector3.Distance(tmppoint, lineTemp[0]) > Vector3.Distance(tmppoint, lineTemp[1]))
                {
                    tempSkeletalLinePoints.Add(lineTemp[1] + vectxyWidth);
                    tempSkeletalLinePoints.Add(lineTemp[0] + vectxyWidth);
                }
                else
                {
                    tempSkeletalLinePoints.Add(lineTemp[0] + vectxyWidth);
                    tempSkeletalLinePoints.Add(lineTemp[1] + vectxyWidth);
                }

                if (slowLen>0)
                {
                    // Arguments bind by position, so the method's pointTail output lands in the
                    // local pointCenter and its pointCenter output in the local pointTail; below,
                    // pointTail holds the inner pair and pointCenter the outer tail pair.
                    GetSlowPointsDiv(tempSkeletalLinePoints,panelMaxX, panelMinX, panelMaxY, panelMinY,
                        slowLen,pointFirst,pointCenter,pointTail);
                    // All three lists hold two points only when both ends, moved inward by
                    // slowLen, still count as inside the panel.
                    if (pointFirst.Count==2 && pointTail.Count==2 && pointCenter.Count==2)
                    {
                        // The pass then runs original start, inner start, inner end, original end,
                        // with SlowSpeed tagged on the inner start and the original end and
                        // machining speed on the other two.
                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(pointFirst[0], SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(pointTail[0], SpeedType.SlowSpeed, false, tmpSample.SlowSpeed));

                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(pointTail[1], SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));//慢-》快-》慢-》快
                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(pointCenter[1], SpeedType.SlowSpeed, false, tmpSample.SlowSpeed));
                    }
                    else
                    {
                        // Fallback when the split does not yield two points in every list: the
                        // plain two-point pass, its end tagged with ClearEdgeSpeed.
                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(tempSkeletalLinePoints[0], SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
                        tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(tempSkeletalLinePoints[1], SpeedType.ConstantSpeed, false, tmpSample.ClearEdgeSpeed));
                    }

                }
                else
                {
                    // No slow length: the same plain two-point pass as the fallback above.
                    tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(tempSkeletalLinePoints[0], SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
                    tempSkeletalLinePointsList.Add(new MachiningSpeedPoint(tempSkeletalLinePoints[1], SpeedType.ConstantSpeed, false, tmpSample.ClearEdgeSpeed));
                }

                if (ifHandleOver) break;
            }
            // Slot passes are layered down to LineSlotDepth by CutPerDepth, in the same way as the
            // clear-edge pass.
            List<List<MachiningSpeedPoint>> skeletalLinePositionList = CommonPosUtil.GetPosListForLevelDepth(tempSkeletalLinePointsList, panelheight, tmpSample.LineSlotDepth, handleTool, paramStation, curface,tmpSample.CutPerDepth);//得到骨架槽的加工的坐标信息

            // The four-vertex groups; the inner-slot block reads index 0, so it needs at least one
            // group or the indexer throws.
            var verticesScendList = ret.Item2;
          

            //速度坐标
            List<Vector3> wencuilist = new List<Vector3>();
            // wencuilist is a separate list of the two endpoints, so reversing it leaves lineTemp
            // in its original order for the side-line step further down.
            wencuilist.AddRange(lineTemp);
            List<MachiningSpeedPoint> innerSlotMachinePosList = new List<MachiningSpeedPoint>();
           // Runs only for SkeletalLineStyleEnum.InnerSlot; otherwise innerSlotMachinePosList
           // stays empty and is still merged below.
           if (tmpSample.SkeletalLineStyle == SkeletalLineStyleEnum.InnerSlot)
            {
                #region 用法兰铣刀来去除骨架内部多余部分
                //1.铣刀下降铣刀宽度,2.水平推动铣刀至internaledgedis的长度，3.开始依次连线进行铣冲，加工方向，4.

                double tmpTooltTotalWidth = tmpSample.InnerEdgeDis + handleTool.Diameter;//运动路径的宽度总和
                // GetVectFromDirection subtracts one radius, so the first inner pass puts the
                // cutter centre at InnerEdgeDis plus one radius from the line.
                Vector3 vectxyWidthInner = GetVectFromDirection(tmpSample.Direction, tmpTooltTotalWidth, tmpWidth05);//用来拓展槽口宽度之用

                // When slot layers exist, the inner pass starts at the end nearer the final point
                // of the deepest slot layer.
                if (skeletalLinePositionList.Count > 0 && skeletalLinePositionList[skeletalLinePositionList.Count - 1].Count > 0)
                {
                    List<MachiningSpeedPoint> lastLevel = skeletalLinePositionList[skeletalLinePositionList.Count - 1];
                    Vector3 lastSlotPoint = lastLevel[lastLevel.Count - 1].Point;
                    if (Vector3.Distance(lastSlotPoint, wencuilist[0]) > Vector3.Distance(lastSlotPoint, wencuilist[1]))
                    {
                        wencuilist.Reverse();
                    }
                }

                List<Vector3> TriANglePoints = new List<Vector3>();
                TriANglePoints.Add(wencuilist[0] + vectxyWidthInner);
                TriANglePoints.Add(wencuilist[1] + vectxyWidthInner);

                // Direction of the inner pass, compared below with the direction between the first
                // group's two strokes.
                Vector3 lineVect = wencuilist[1] - wencuilist[0];
                Vector2 lineDirection = new Vector2(lineVect.X, lineVect.Y);

                var firstTriAngle = verticesScendList[0];

                // vect1 runs along the first group's Item1 to Item2 edge and vect2 along Item4 to
                // Item3; both come from the first group only and set the stroke direction for
                // every group.
                var vect1 = firstTriAngle.Item2.Position - firstTriAngle.Item1.Position;
                var vect2 = firstTriAngle.Item3.Position - firstTriAngle.Item4.Position;

                double tmpCut1 = Vector2.Distance(Vector2.Zero, vect1);
                double tmpCut2 = Vector2.Distance(Vector2.Zero, vect2);

                List<List<Vector2>> triAnglePoint1s = new List<List<Vector2>>();
                List<List<Vector2>> triAnglePoint2s = new List<List<Vector2>>();
                // Corner stroke length is InnerEdgeDis times the square root of 2, e.g. 10 gives
                // about 14.14, measured from each group's Item1 and Item4 along those directions.
                double triAngleLength = tmpSample.InnerEdgeDis * Math.Sqrt(2);
                foreach (var item in verticesScendList)
                {
                    Vector2 _1_1 = item.Item1.Position + ((vect1 / tmpCut1) * triAngleLength);
                    // _1_2 is _1_1 shifted in Y by a radius-scaled amount whose sign follows
                    // vect1.Y; the X part is masked out by UnitY.
                    Vector2 _1_2 =_1_1+ tmpWidth05* vect1/Math.Abs(vect1.Y)* Vector2.UnitY;
                    // Each stroke list is out, in and out again: the cutter moves to the corner
                    // point _1_1 and returns to _1_2.
                    List<Vector2> list1 = new List<Vector2>()
                    {
                        _1_2,
                        _1_1,
                        _1_2,
                    };
                    triAnglePoint1s.Add(list1);

                    Vector2 _2_1 = item.Item4.Position + ((vect2 / tmpCut2) * triAngleLength);
                    Vector2 _2_2 =_2_1+ tmpWidth05* vect2/Math.Abs(vect2.Y)* Vector2.UnitY;
                    List<Vector2> list2 = new List<Vector2>()
                    {
                        _2_2,
                        _2_1,
                        _2_2,
                    };
                    triAnglePoint2s.Add(list2);

                }
                var tmpVec = triAnglePoint2s[0][0] - triAnglePoint1s[0][0];
                lineDirection.Normalize();
                tmpVec.Normalize();
                // True when, within a 0.00005 tolerance, the stroke-to-stroke direction of the
                // first group matches the pass direction; otherwise the whole stroke sequence is
                // reversed so strokes are visited along the pass.
                bool ifSameOri = lineDirection.Equals(tmpVec,0.00005);


                List<Vector3> innerlines = new List<Vector3>();
                // Strokes are chained group by group, the Item1-side stroke first and then the
                // Item4-side stroke, each at z = 0.
                for (int i = 0; i < triAnglePoint1s.Count; i++)
                {
                    List<Vector3> inners1 = new List<Vector3>();
                    triAnglePoint1s[i].ForEach(p =>
                    {
                        inners1.Add(new Vector3(p.X, p.Y, 0));
                    });
                    List<Vector3> innerlines2 = new List<Vector3>();
                    triAnglePoint2s[i].ForEach(p =>
                    {
                        innerlines2.Add(new Vector3(p.X, p.Y, 0));
                    });
                    innerlines.AddRange(inners1);
                    innerlines.AddRange(innerlines2);
                }

                if (!ifSameOri)
                {
                    innerlines.Reverse();
                }

                // The offset endpoints bracket the strokes, so the path enters at one end of the
                // offset line, visits every corner stroke and leaves at the other end.
                innerlines.Insert(0, TriANglePoints[0]);
                innerlines.Add(TriANglePoints[1]);

                // Extra widening passes when the inner slot is wider than the cutter. Example:
                // InnerEdgeDis 10, diameter 6, InnerSlotWidth 15: the total goes 16, then 22, then
                // 28 clamped to 25, adding two passes.
                if (tmpSample.InnerSlotWidth > handleTool.Diameter)
                {
                    while (tmpTooltTotalWidth < tmpSample.InnerEdgeDis + tmpSample.InnerSlotWidth)
                    {
                        Vector3 tmpTool = innerlines[innerlines.Count - 1];
                        tmpTooltTotalWidth += handleTool.Diameter;
                        if (tmpTooltTotalWidth > tmpSample.InnerEdgeDis + tmpSample.InnerSlotWidth)//如果超出地话
                        {
                            tmpTooltTotalWidth = tmpSample.InnerEdgeDis + tmpSample.InnerSlotWidth;
                        }
                        vectxyWidthInner = GetVectFromDirection(tmpSample.Direction, tmpTooltTotalWidth, tmpWidth05);
                        // Same zig-zag rule as the main slot; wencuilist is reversed in place, so
                        // its orientation carries into the next iteration.
                        if (Vector3.Distance(tmpTool, wencuilist[0]) > Vector3.Distance(tmpTool, wencuilist[1]))
                        {
                            wencuilist.Reverse();
                        }
                        innerlines.Add(wencuilist[0]+ vectxyWidthInner);
                        innerlines.Add(wencuilist[1] + vectxyWidthInner);
                    }
                }

                //偏移。进行加工。
                double everydepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(tmpSample.CutPerDepth, handleTool, paramStation,false);
                // Layer count rounds up. Example: depth 5 at 2 per cut gives 3 layers at 2, 4 and
                // 5, the last clamped by the check below.
                int count = (int)Math.Ceiling(tmpSample.InnerSlotDepth / everydepth);
                double allheight = 0;

                for (int i = 0; i < count; i++)
                {
                    // Clearance height: SafeDist above the panel top on the top face, otherwise
                    // SafeDist below z = 0.
                    Vector3 heightSafePos = (curface == OperatePlaneFlags.ZPlaneTopSide) ? new Vector3(0, 0, panelheight + handleTool.SafeDist) : new Vector3(0, 0, -1 * handleTool.SafeDist);//加工时到的之前的z轴位置

                    // Each layer is a rapid move to the start at clearance height, the whole inner
                    // path at the layer depth, then a rapid move back up at the final point.
                    innerSlotMachinePosList.Add(new MachiningSpeedPoint(innerlines[0] + heightSafePos, SpeedType.Rapid));
                    allheight += everydepth;
                    if (allheight > tmpSample.InnerSlotDepth)
                    {
                        allheight = tmpSample.InnerSlotDepth;
                    }

                    // On the top face depth is measured down from panelheight; on any other face
                    // it is measured up from z = 0.
                    Vector3 perZ = (curface == OperatePlaneFlags.ZPlaneTopSide) ? new Vector3(0, 0, panelheight - allheight) : new Vector3(0, 0, allheight);

                    innerlines.ForEach(p =>
                    {
                        innerSlotMachinePosList.Add(new MachiningSpeedPoint(p + perZ, SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
                    });
                    innerSlotMachinePosList.Add(new MachiningSpeedPoint(innerlines[innerlines.Count - 1] + heightSafePos, SpeedType.Rapid));

                }


                #endregion
            }

            //外边
            List<List<MachiningSpeedPoint>> fixedPositionListsecond = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> fixedListSecond = new List<List<MachiningSpeedPoint>>();
            List<MachiningSpeedPoint> cutItemMachinePosList = new List<MachiningSpeedPoint>();
            double resteMovelength = 0;
            bool ifMoveNext = false;
            // Only cut method 0 with both CutLeftLength and CutLeftHeight positive leaves
            // material: segments flagged with ifMoveNext stop at CutLeftHeight, and
            // resteMovelength sets how long the flagged end parts are.
            if (tmpSample.CutMethod == 0)
            {
                if (tmpSample.CutLeftLength > 0 && tmpSample.CutLeftHeight > 0)
                {
                    ifMoveNext = true;
                    resteMovelength = tmpSample.CutLeftLength;
                }
            }

            // Per tuple, Item1 and Item2 are one lengthened side edge, Item5 and Item4 the
            // opposite edge in the same start-to-end order, and Item3 the midpoint of Item2 and
            // Item4.
            List<Tuple<Vector3, Vector3, Vector3, Vector3, Vector3>> verticalVertices = GetSkeletaLineMachingPos(verticesScendList, tmpWidth05, handleTool.SafeDist);
            if (verticalVertices.Count > 0)
            {
                for (int i = 0; i < verticalVertices.Count; i++)
                {
                    List<Vector3> itemXYvectorsMM = new List<Vector3>();
                    List<Vector3> itemPointXYM_Handle = new List<Vector3>();
                    itemXYvectorsMM.Add(verticalVertices[i].Item1);
                    itemXYvectorsMM.Add(verticalVertices[i].Item2);
                    itemPointXYM_Handle.Add(verticalVertices[i].Item5);
                    itemPointXYM_Handle.Add(verticalVertices[i].Item4);
                    // Cut method 1 extends the second edge to the midpoint, so that path ends
                    // between the two edges.
                    if (tmpSample.CutMethod == 1)
                    {
                        itemPointXYM_Handle.Add(verticalVertices[i].Item3);
                    }

                    List<Vector3> firstSlowPoints = CommonPosUtil.GetPointsInPanelRangeInner(itemXYvectorsMM, tmpWidth, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    List<Vector3> glidePointsInner = CommonPosUtil.GetPointsInPanelRangeInner(itemPointXYM_Handle, tmpWidth, panelMaxX, panelMinX, panelMaxY, panelMinY);
                  
                    // Each slowed end covers slowLen plus the diameter times the square root of 2,
                    // e.g. 10 + 8.49 with a cutter of diameter 6.
                    double toolDiameterroot = tmpWidth*Math.Sqrt(2);
                    #region
                    if (firstSlowPoints.Count > 0)
                    {
                        // If the edge ends outside the panel, slowType 0 slows both entry and
                        // exit; otherwise only the entry is slowed and the rest runs at machining
                        // speed.
                        if (PointHelper.JuglePointIsOutPanel(firstSlowPoints[firstSlowPoints.Count - 1], panelMaxX, panelMinX, panelMaxY, panelMinY, 0))
                        {
                            GetSlowListPos(firstSlowPoints, slowLen, toolDiameterroot, pointFirst, pointCenter, pointTail,pointCenterSlowly, 0);
                        }
                        else
                        {
                            GetSlowListPos(firstSlowPoints, slowLen, toolDiameterroot, pointFirst, pointCenter, pointTail, pointCenterSlowly, 1);//慢速在板材上走
                        }
                        
                        // pointCenter and pointTail are passed swapped again, which undoes the
                        // swap at the GetSlowListPos call: the helper's tail reaches pointTailSub
                        // and its centre reaches pointCenterSub.
                        List<MachiningSpeedPoint> speedTemp = GetMachingListSlowlyFromSide(pointFirst, pointCenter, pointTail,pointCenterSlowly, tmpSample.SlowSpeed, handleTool.MachingSpeed, Vector3.Zero);
                        // Side-line edges are layered down to sourceHeight, through the panel plus
                        // AdditionalDepth.
                        fixedPositionListsecond.AddRange(CommonPosUtil.GetPosListForLevelDepth(speedTemp, panelheight, sourceHeight, handleTool, paramStation,curface,tmpSample.CutPerDepth));

                    }

                    if (glidePointsInner.Count > 0)
                    {
                        // Cut method 1 always slows only the entry of the second edge, whatever
                        // side of the panel its end lies on.
                        if (tmpSample.CutMethod == 1)//这个比较复杂啊
                        {
                            GetSlowListPos(glidePointsInner, slowLen, toolDiameterroot, pointFirst, pointCenter, pointTail, pointCenterSlowly, 1);
                            List<MachiningSpeedPoint> speedTemp = GetMachingListSlowlyFromSide(pointFirst, pointCenter, pointTail, pointCenterSlowly, tmpSample.SlowSpeed, handleTool.MachingSpeed, Vector3.Zero);
                            fixedPositionListsecond.AddRange(CommonPosUtil.GetPosListForLevelDepth(speedTemp, panelheight, sourceHeight, handleTool, paramStation, curface, tmpSample.CutPerDepth));
                        }
                        else
                        {
                            if (PointHelper.JuglePointIsOutPanel(glidePointsInner[glidePointsInner.Count - 1], panelMaxX, panelMinX, panelMaxY, panelMinY, 0))
                            {
                                GetSlowListPos(glidePointsInner, slowLen, toolDiameterroot, pointFirst, pointCenter, pointTail, pointCenterSlowly, 0);
                            }
                            else
                            {
                                GetSlowListPos(glidePointsInner, slowLen, toolDiameterroot, pointFirst, pointCenter, pointTail, pointCenterSlowly, 1);
                            }
                            List<MachiningSpeedPoint> speedTemp = GetMachingListSlowlyFromSide(pointFirst, pointCenter, pointTail, pointCenterSlowly, tmpSample.SlowSpeed, handleTool.MachingSpeed, Vector3.Zero);
                            fixedPositionListsecond.AddRange(CommonPosUtil.GetPosListForLevelDepth(speedTemp, panelheight, sourceHeight, handleTool, paramStation, curface, tmpSample.CutPerDepth));
                        }
                    }
                    #endregion
                }
            }

            // Full line width plus one diameter, less the radius removed in GetVectFromDirection,
            // gives the far boundary line whose ends start and finish the optional leftover cuts.
            width = tmpSample.LineWidth + tmpWidth;
            Vector3 vectxyThrougHLong = GetVectFromDirection(tmpSample.Direction, width, tmpWidth05);

            Vector3 pointFirstLine1 = lineTemp[0] + vectxyThrougHLong;
            Vector3 pointFirstLine2 = lineTemp[1] + vectxyThrougHLong;


            // 得到最终的数据。这个数量应该少一个。。。用头尾来代替
            List<Tuple<Vector3, Vector3, bool>> vectosReally = new List<Tuple<Vector3, Vector3, bool>>();

            // Cut method 1: each segment ends at its group's midpoint Item3; with NeedCutLeft == 1
            // segments chain from pointFirstLine1 or the previous group's Item4, otherwise each
            // starts at its own Item2.
            if (tmpSample.CutMethod==1)
            {
                for (int i = 0; i < verticalVertices.Count; i++)
                {
                    if (tmpSample.NeedCutLeft == 1)
                    {
                        if (i == 0)
                        {
                            vectosReally.Add(new Tuple<Vector3, Vector3, bool>(pointFirstLine1, verticalVertices[i].Item3, false));
                        }
                        else
                        {
                            vectosReally.Add(new Tuple<Vector3, Vector3, bool>(verticalVertices[i - 1].Item4, verticalVertices[i].Item3, false));
                        }

                    }
                    else
                    {
                        vectosReally.Add(new Tuple<Vector3, Vector3, bool>(verticalVertices[i].Item2, verticalVertices[i].Item3, false));
                    }
                }

                if (tmpSample.NeedCutLeft == 1&& vectosReally.Count>0&&verticalVertices.Count>0)//如果最后面留有余量需要加工
                {
                    // Closes the chain with a segment from the boundary line's other end to the
                    // last group's Item4.
                    vectosReally.Add(new Tuple<Vector3, Vector3, bool>(pointFirstLine2, verticalVertices[verticalVertices.Count-1].Item4, false));
                }
            }
            else
            {
                // Other cut methods: optional gap segments between groups, then each group's Item2
                // to Item4 segment, possibly split so its ends leave material.
                for (int i = 0; i < verticalVertices.Count; i++)
                {
                    // With NeedCutLeft == 1 the stretch before the first group and the gaps
                    // between groups are also cut; these segments are never flagged, so they
                    // always reach full depth.
                    if (tmpSample.NeedCutLeft == 1)
                    {
                        if (i==0)
                        {
                            // The leading segment from pointFirstLine1 is added only when that
                            // point is farther from Item4 than Item2 is.
                            if (Vector3.Distance(pointFirstLine1, verticalVertices[i].Item4) > Vector3.Distance(verticalVertices[i].Item2, verticalVertices[i].Item4))
                            {
                                vectosReally.Add(new Tuple<Vector3, Vector3, bool>(pointFirstLine1, verticalVertices[i].Item2,false));
                            }
                        }
                        else
                        {
                            // 判断距离
                            if (Vector3.Distance(verticalVertices[i - 1].Item2, verticalVertices[i - 1].Item4) < Vector3.Distance(verticalVertices[i - 1].Item2, verticalVertices[i].Item2))
                            {
                                // A gap segment is added only when the previous group's own span
                                // is shorter than the distance between the two groups' Item2
                                // points.
                                vectosReally.Add(new Tuple<Vector3, Vector3, bool>( verticalVertices[i - 1].Item4, verticalVertices[i].Item2,false));
                            }
                        }
                      
                    }

                    Vector3 exinner;
                    Vector3 exintertmp;
                    exinner = verticalVertices[i].Item2;
                    exintertmp = verticalVertices[i].Item4;
                    if (i>0)
                    {
                        // When the previous group's span reaches past this group's Item2, this
                        // segment starts at the previous group's Item4 instead.
                        if (Vector3.Distance(verticalVertices[i - 1].Item2, verticalVertices[i - 1].Item4) > Vector3.Distance(verticalVertices[i - 1].Item2, verticalVertices[i].Item2))
                        {
                            exinner = verticalVertices[i - 1].Item4;
                        }
                    }

                    double aa = Vector3.Distance(exinner, exintertmp);
                    // Splits only when the leftover length leaves room. Example: span 100, radius
                    // 3, CutLeftLength 10: 10 < 50 - 6 = 44, so end parts of 16 each are flagged
                    // and the middle 68 is cut to full depth.
                    if (resteMovelength > 0 && resteMovelength < aa * 0.5 - tmpWidth05*2)
                    {
                        Vector3 vect = GeoMathUtil.GetVector3FromPoints(exinner, exintertmp);
                        Vector3 exin = GeoMathUtil.MovePointAlongVector(exinner, vect, resteMovelength + tmpWidth05 * 2);
                        Vector3 extin = GeoMathUtil.MovePointAlongVector(exintertmp, -vect, resteMovelength + tmpWidth05 * 2);
                        // The two end parts carry ifMoveNext and the middle carries false, so only
                        // the ends stop at CutLeftHeight.
                        vectosReally.Add(new Tuple<Vector3, Vector3, bool>(exinner, exin, ifMoveNext));
                        vectosReally.Add(new Tuple<Vector3, Vector3, bool>(exin, extin, false));
                        vectosReally.Add(new Tuple<Vector3, Vector3, bool>(extin, exintertmp, ifMoveNext));
                    
                    }
                    else
                    {
                        // Too short to split, or no leftover length: the whole segment carries the
                        // flag.
                        vectosReally.Add(new Tuple<Vector3, Vector3, bool>(exinner, exintertmp, ifMoveNext));
                    }

                }
                if (tmpSample.NeedCutLeft == 1 && vectosReally.Count > 0 && verticalVertices.Count > 0)//如果最后面留有余量需要加工
                {
                    vectosReally.Add(new Tuple<Vector3, Vector3, bool>(pointFirstLine2, verticalVertices[verticalVertices.Count - 1].Item4, false));
                }
            }
            double depthAll = CommonPosUtil.GetCutDepthBySetPerCutDepth(tmpSample.CutPerDepth, handleTool, paramStation,false);
            double height = 0;
            double sourceHeight_add = sourceHeight;

            // Example: panel 18 with AdditionalDepth 0.5 at 6 per cut gives 4 layers at 6, 12, 18
            // and 18.5.
            int counttemp = (int)Math.Ceiling(sourceHeight_add / depthAll);

            // Stopping height for flagged segments: CutLeftHeight above z = 0 on the top face, or
            // CutLeftHeight below panelheight on other faces, leaving that thickness uncut.
            Vector3 trimheight= curface == OperatePlaneFlags.ZPlaneTopSide ? new Vector3(0, 0, tmpSample.CutLeftHeight) : new Vector3(0, 0, panelheight - tmpSample.CutLeftHeight);//加工时到的之前的z轴位置

            for (int i = 0; i < counttemp; i++)
            {
                height += depthAll;
                if (height > sourceHeight_add)
                {
                    height = sourceHeight_add; 
                }
                Vector3 perZ = curface == OperatePlaneFlags.ZPlaneTopSide ? new Vector3(0, 0, panelheight - height) : new Vector3(0, 0,height);//加工时到的之前的z轴位置

                for (int j = 0; j < vectosReally.Count; j++)
                {
                    Vector3 zItemCoorSub = perZ;
                    if(tmpSample.CutLeftHeight > 0)
                    {
                        // Continuing the example with CutLeftHeight 2 on the top face: layers 18
                        // and 18.5 exceed 16, so flagged segments are held at z = 2 there while
                        // others reach full depth.
                        if (height > panelheight - tmpSample.CutLeftHeight && vectosReally[j].Item3)
                        {
                            zItemCoorSub = trimheight;
                        }
                    }
                    List<Vector3> itemXYvectorsMM = new List<Vector3>();
                    itemXYvectorsMM.Add(vectosReally[j].Item1);
                    itemXYvectorsMM.Add(vectosReally[j].Item2);
                    // Segments whose start is judged outside the panel get a slow entry (slowLen,
                    // no extra length, slowType 1) with the layer z passed as bias; the rest are
                    // cut straight at machining speed.
                    if (PointHelper.JuglePointIsOutPanel(vectosReally[j].Item1, panelMaxX, panelMinX, panelMaxY, panelMinY, 0))
                    {
                        GetSlowListPos(itemXYvectorsMM, slowLen, 0, pointFirst, pointCenter, pointTail, pointCenterSlowly, 1);
                        List<MachiningSpeedPoint> speedTemp = GetMachingListSlowlyFromSide(pointFirst, pointCenter, pointTail, pointCenterSlowly, tmpSample.SlowSpeed, handleTool.MachingSpeed, zItemCoorSub);
                        fixedListSecond.Add(speedTemp);
                    }
                    else
                    {
                        // The shared buffer is cleared per segment and copied into a new list, so
                        // entries already stored in fixedListSecond keep their own points.
                        cutItemMachinePosList.Clear();
                        itemXYvectorsMM.ForEach(o =>
                        {
                            cutItemMachinePosList.Add(new MachiningSpeedPoint(o + zItemCoorSub, SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
                        });
                        fixedListSecond.Add(new List<MachiningSpeedPoint>(cutItemMachinePosList));
                    }
                }

            }

            #region 整合排序加工点数据
            // Merge order sets machining order: clear edge, slot passes, inner slot, side-line
            // edges, then boundary segments, each handed with the running result list to
            // MergeMchinePosintsForVerticalTool.
            foreach (var item in fixedPositionList)
            {
                CommonPosUtil.MergeMchinePosintsForVerticalTool(handleToolMachningSpeedPoints, item, paramStation, tmpSample.CurFace, handleTool, panelMaxX,panelMinX,panelMaxY,panelMinY,panelheight);

            }
            foreach (var item in skeletalLinePositionList)
            {
                CommonPosUtil.MergeMchinePosintsForVerticalTool(handleToolMachningSpeedPoints, item, paramStation, tmpSample.CurFace, handleTool, panelMaxX,panelMinX,panelMaxY,panelMinY,panelheight);
            }

            CommonPosUtil.MergeMchinePosintsForVerticalTool(handleToolMachningSpeedPoints, innerSlotMachinePosList, paramStation, tmpSample.CurFace, handleTool, panelMaxX,panelMinX,panelMaxY,panelMinY,panelheight);

            foreach (var item in fixedPositionListsecond)
            {
                CommonPosUtil.MergeMchinePosintsForVerticalTool(handleToolMachningSpeedPoints, item, paramStation, tmpSample.CurFace, handleTool, panelMaxX,panelMinX,panelMaxY,panelMinY,panelheight);
            }

            foreach (var item in fixedListSecond)
            {
                CommonPosUtil.MergeMchinePosintsForVerticalTool(handleToolMachningSpeedPoints, item, paramStation, tmpSample.CurFace, handleTool, panelMaxX,panelMinX,panelMaxY,panelMinY,panelheight);
            }

            // The merged list must hold at least one point here; indexing an empty list throws.
            MachiningSpeedPoint firstPoint = handleToolMachningSpeedPoints[0];
            var firstPointPoi = firstPoint.Point;

            MachiningSpeedPoint lastPoint = handleToolMachningSpeedPoints[handleToolMachningSpeedPoints.Count-1];
            var lastPointPos = lastPoint.Point;

            // Retract and approach positions come from GetSafePositionForFeedBackTool with the
            // default OperatePlaneFlags value rather than curface.
            Vector3 posLast = CommonPosUtil.GetSafePositionForFeedBackTool(lastPointPos, panelMaxX, panelMinX, panelMaxY, panelMinY, tmpWidth, default(OperatePlaneFlags));
            Vector3 posFirst = CommonPosUtil.GetSafePositionForFeedBackTool(firstPointPoi, panelMaxX, panelMinX, panelMaxY, panelMinY, tmpWidth, default(OperatePlaneFlags));
            // Added only when more than 0.1 away from the existing end point, so an end already at
            // that position is not repeated.
            if (!posFirst.Equals(firstPointPoi, 0.1))
            {
                handleToolMachningSpeedPoints.Insert(0, new MachiningSpeedPoint(posFirst, SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
            }

            if (!posLast.Equals(lastPointPos, 0.1))
            {
                handleToolMachningSpeedPoints.Add(new MachiningSpeedPoint(posLast, SpeedType.ConstantSpeed, false, handleTool.MachingSpeed));
            }

            #endregion
            return handleToolMachningSpeedPoints;

        }

        /// <summary>
        /// 按照这个逻辑先保存第一个大三角形的垂直坐标,将第一个位置的边框线去除
        /// </summary>
        /// <param name="lwpolylinestempLine">
        ///  一组.第一项是骨架线的右边的左右点的垂直线.从左到右分别是左边的线的两个端点.右边的线的两个端点.
        /// </param>
        /// <returns> 个人理解为 Item1.Position.X, 为3角形的端点。然后计算对应的偏移位置，Item1是获得首部坐标，偏移的点.Item3计算
        /// 得到偏移的末尾的坐标.Item2获得尾部的坐标，偏移的点.Item4计算得到末尾的坐标
        /// </returns>
        private static List<Tuple<Vector3, Vector3, Vector3, Vector3, Vector3>> GetSkeletaLineMachingPos(List<Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>> lwpolylinestempLine, double tooldiamHalf, double safeDist)
        {
            // Per group, side A is Item1 to Item2 and side B is Item4 to Item3, both at z = 0; the
            // result tuple is (A start, A end, midpoint, B end, B start), so the caller reads
            // Item5 then Item4 to get B in A's order.
            List<Tuple<Vector3, Vector3, Vector3, Vector3,Vector3>> handleVertics = new List<Tuple<Vector3, Vector3, Vector3, Vector3, Vector3>>();
            for (int i = 0; i < lwpolylinestempLine.Count; i++)
            {
                Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> itemTriangle = lwpolylinestempLine[i];
                List<Vector3> itemXYvectorsMM = new List<Vector3>();
                List<Vector3> itemPointXYM_Handle = new List<Vector3>();
                itemXYvectorsMM.Add(new Vector3(itemTriangle.Item1.Position.X, itemTriangle.Item1.Position.Y, 0));
                itemXYvectorsMM.Add(new Vector3(itemTriangle.Item2.Position.X, itemTriangle.Item2.Position.Y, 0));

                itemPointXYM_Handle.Add(new Vector3(itemTriangle.Item4.Position.X, itemTriangle.Item4.Position.Y, 0));
                itemPointXYM_Handle.Add(new Vector3(itemTriangle.Item3.Position.X, itemTriangle.Item3.Position.Y, 0));

                itemXYvectorsMM.Add(Vector3.NaN); itemPointXYM_Handle.Add(Vector3.NaN);

                // Each A end is moved against its matching B end by radius times the square root
                // of 2, then each B end against the A end already moved; the order matters because
                // the B step reads the updated A points. Radius 3 gives about 4.24.
                itemXYvectorsMM[0] = GeoMathUtil.GetProLongPoint(itemXYvectorsMM[0], itemPointXYM_Handle[0], tooldiamHalf*Math.Sqrt(2));
                itemXYvectorsMM[1] = GeoMathUtil.GetProLongPoint(itemXYvectorsMM[1], itemPointXYM_Handle[1], tooldiamHalf*Math.Sqrt(2));

                itemPointXYM_Handle[0] = GeoMathUtil.GetProLongPoint(itemPointXYM_Handle[0], itemXYvectorsMM[0], tooldiamHalf* Math.Sqrt(2));
                itemPointXYM_Handle[1] = GeoMathUtil.GetProLongPoint(itemPointXYM_Handle[1], itemXYvectorsMM[1], tooldiamHalf* Math.Sqrt(2));

                // 这边的长度是保证来得起钻，加安全距离
                itemXYvectorsMM[0] = GeoMathUtil.GetProLongPoint(itemXYvectorsMM[0], itemXYvectorsMM[1], safeDist + tooldiamHalf * Math.Sqrt(2));
                // Along each side the first end moves by safeDist plus radius times the square
                // root of 2 and the second by radius times the square root of 2: with safeDist 5
                // and radius 3, about 9.24 and 4.24.
                itemXYvectorsMM[1] = GeoMathUtil.GetProLongPoint(itemXYvectorsMM[1], itemXYvectorsMM[0], tooldiamHalf * Math.Sqrt(2));

                itemPointXYM_Handle[0] = GeoMathUtil.GetProLongPoint(itemPointXYM_Handle[0], itemPointXYM_Handle[1], safeDist + tooldiamHalf* Math.Sqrt(2));
                itemPointXYM_Handle[1] = GeoMathUtil.GetProLongPoint(itemPointXYM_Handle[1], itemPointXYM_Handle[0], tooldiamHalf * Math.Sqrt(2));

                // Midpoint of the two second ends, used as the stopping point for cut method 1.
                Vector3 vectmid = (itemXYvectorsMM[1] + itemPointXYM_Handle[1]) * 0.5;

                handleVertics.Add(new Tuple<Vector3, Vector3, Vector3,Vector3,Vector3>(itemXYvectorsMM[0], itemXYvectorsMM[1], vectmid, itemPointXYM_Handle[1], itemPointXYM_Handle[0]));
            }

            return handleVertics;
        }


        /// <summary>
        /// Turns split lists into speed points shifted by itemBias: a whole-slow path has its first
        /// point at machining speed and the rest slow; otherwise the entry is slow after its first
        /// point, the centre runs at machining speed and any tail is slow after its first point; a
        /// centre alone runs entirely at machining speed, and empty inputs give an empty list.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachingListSlowlyFromSide(List<Vector3> pointFirstSub, List<Vector3> pointTailSub, List<Vector3> pointCenterSub,List<Vector3> pointCenterSlowlySub, double slowSpeed, double machingSpeed, Vector3 itemBias)
        {

            List<MachiningSpeedPoint> machiningsTemp = new List<MachiningSpeedPoint>();
            if (pointCenterSlowlySub.Count > 0)
            {
                machiningsTemp.Add(new MachiningSpeedPoint(pointCenterSlowlySub[0] + itemBias, SpeedType.ConstantSpeed, false, machingSpeed));
                for (int i = 1; i < pointCenterSlowlySub.Count; i++)
                {
                    machiningsTemp.Add(new MachiningSpeedPoint(pointCenterSlowlySub[i] + itemBias, SpeedType.SlowSpeed, false, slowSpeed));
                }
            }
            else if (pointFirstSub.Count > 0 && pointCenterSub.Count > 0)
            {
                machiningsTemp.Add(new MachiningSpeedPoint(pointFirstSub[0] + itemBias, SpeedType.ConstantSpeed, false, machingSpeed));
                for (int i = 1; i < pointFirstSub.Count; i++)
                {
                    machiningsTemp.Add(new MachiningSpeedPoint(pointFirstSub[i] + itemBias, SpeedType.SlowSpeed, false, slowSpeed));
                }
                for (int i = 0; i < pointCenterSub.Count; i++)
                {
                    machiningsTemp.Add(new MachiningSpeedPoint(pointCenterSub[i] + itemBias, SpeedType.ConstantSpeed, false, machingSpeed));
                }
                if (pointTailSub.Count > 0)
                {
                    machiningsTemp.Add(new MachiningSpeedPoint(pointTailSub[0] + itemBias, SpeedType.ConstantSpeed, false, machingSpeed));
                    for (int i = 1; i < pointTailSub.Count; i++)
                    {
                        machiningsTemp.Add(new MachiningSpeedPoint(pointTailSub[i] + itemBias, SpeedType.SlowSpeed, false, slowSpeed));
                    }
                }

            }
            else if (pointCenterSub.Count > 0)
            {
                pointCenterSub.ForEach(o =>
                {
                    machiningsTemp.Add(new MachiningSpeedPoint(o + itemBias, SpeedType.ConstantSpeed, false, machingSpeed));
                });
            }

            return machiningsTemp;
        }


        /// <summary>
        /// 获得方向
        /// </summary>
        /// <param name="face"></param>
        /// <param name="distance"></param>
        private static Vector3 GetVectFromDirection(OperatePlaneFlags face, double distance, double toolHalfDiam)
        {
            // Only four faces map to an offset: XPlaneFrontSide gives -Y, YPlaneBackSide +Y,
            // YPlaneLeftSide +X, YPlaneRightSide -X; any other value returns the zero vector. The
            // length is distance less the radius, so the cutter edge reaches distance: distance 11
            // with radius 3 gives 8.
            Vector3 vect= new Vector3(0);
            if (face == OperatePlaneFlags.XPlaneFrontSide)
            {
                vect.Y = -distance + toolHalfDiam;
            }
            else if (face == OperatePlaneFlags.YPlaneBackSide)
            {
                vect.Y = distance - toolHalfDiam;

            }
            else if (face == OperatePlaneFlags.YPlaneLeftSide)
            {
                vect.X = distance - toolHalfDiam;
            }
            else if (face == OperatePlaneFlags.YPlaneRightSide)
            {
                vect.X = -distance + toolHalfDiam;
            }

            return vect;
        }


        /// <summary>
        /// 从始末端得到渐进点坐标集
        /// </summary>
        /// <param name="millingPoints">原始ACD铣切数据</param>
        /// <param name="slowLen">渐进长度</param>
        /// <param name="slowOutLen">二次渐进长度</param>
        /// <param name="pointFirst">开始渐进数据集</param>
        /// <param name="pointTail">尾部渐进数据集</param>
        /// <param name="pointCenter">主体数据集</param>
        /// <param name="slowType">是否需要二次渐进。（主要用于主体数据有一段在普通数据上，有一段在其他上的情况）0,1</param>
        private static void GetSlowListPos(List<Vector3> millingPoints, double slowLen, double slowOutLen,
            List<Vector3> pointFirst, List<Vector3> pointTail, List<Vector3> pointCenter,List<Vector3> pointCenterSlowly, int slowType = 1)
        {

            // All four output lists are cleared first, so the caller's lists hold only this call's
            // result.
            pointFirst.Clear();
            pointTail.Clear();
            pointCenter.Clear();
            pointCenterSlowly.Clear();
            double countStart = 0; // 首端
            double countEnd = 0;   // 末端
            // countAll is the slow length at each end; the calls in this file pass the diameter
            // times the square root of 2, or 0, as slowOutLen.
            double countAll = slowLen + slowOutLen;
            // With fewer than two points or no slow length, every point after the first goes to
            // pointCenter and the other lists stay empty.
            if (millingPoints.Count >= 2 && slowLen > 0)
            {
                int firstIndex = -1;
                int lastIndex = millingPoints.Count;
                //计算开头相应的渐进点坐标集,把大于渐进长度的点找到
                pointFirst.Add(millingPoints[0]);//先把第一个放进去
                firstIndex = 0;
                // Walks forward summing segment lengths. Example: points at 0, 30 and 100 along a
                // line with countAll 20: the first segment exceeds 20, so pointFirst becomes the
                // start plus a point cut 20 into that segment and firstIndex stays 0.
                for (int i = 1; i < millingPoints.Count; i++)
                {
                    double leng = countAll - countStart;
                    double distem = Vector3.Distance(millingPoints[i - 1], millingPoints[i]);
                    if (distem > leng)
                    {
                        Vector3 cutp = LineHelper.GetVectorFromStartByLenth(millingPoints[i - 1], millingPoints[i], leng);//加点
                        pointFirst.Add(cutp);
                        countStart += leng;
                        break;
                    }
                    else
                    {
                        pointFirst.Add(millingPoints[i]);//加点
                        countStart += distem;
                        firstIndex = i;
                        // The 0.00005 tolerance ends the walk when a whole point lands on the slow
                        // length.
                        if (countStart >= countAll - 0.00005)
                        {
                            break;
                        }
                      
                    }
                }
                // 计算末尾相应的渐进点坐标集,同上.
                if (slowType == 0)
                {
                    // The exit part is collected walking backward from the last point, so
                    // pointTail lists points in reverse path order and lastIndex is the lowest
                    // index taken whole.
                    pointTail.Add(millingPoints[millingPoints.Count - 1]);
                    lastIndex = millingPoints.Count - 1;
                    for (int i = millingPoints.Count - 2; i >= 0; i--)
                    {
                        double leng = countAll - countEnd;
                        double distem = Vector3.Distance(millingPoints[i + 1], millingPoints[i]);
                        //如果距离小于规定的渐进点，则把此坐标继续放到末端排序。
                        if (distem >= leng)
                        {
                            Vector3 cutp = LineHelper.GetVectorFromStartByLenth(millingPoints[i + 1], millingPoints[i], leng);//加点
                            pointTail.Add(cutp);
                            countEnd += leng;
                            break;
                        }
                        else
                        {
                            pointTail.Add(millingPoints[i]);//加点
                            countEnd += distem;
                            lastIndex = i;
                            if (countEnd >= countAll - 0.00005)
                            {
                                break;
                            }
                           
                        }
                    }
                }
               
                // 因为槽口的点是封闭的，所以中点需要考滤。
                if (slowType==1)
                {
                    // slowType 1: the centre starts at the end of the entry part and runs to the
                    // last point; there is no exit part.
                    for (int i = firstIndex + 1; i < millingPoints.Count; i++)
                    {
                        pointCenter.Add(millingPoints[i]);//加点
                    }
                    pointCenter.Insert(0, pointFirst[pointFirst.Count - 1]);
                }
                else
                {
                    // Entry and exit meet, or the entry already took the whole path: every point
                    // after the first goes to pointCenterSlowly. Example: two points 20 apart with
                    // countAll 24.24 give firstIndex 1, the last index.
                    if (firstIndex>=lastIndex || firstIndex==millingPoints.Count-1)
                    {
                        pointFirst.Clear();
                        pointTail.Clear();
                        pointCenter.Clear();
                        for (int i = 1; i <  millingPoints.Count; i++)
                        {
                            pointCenterSlowly.Add(millingPoints[i]);
                        }
                    }
                    else
                    {
                        // The centre holds the points strictly between the entry and exit parts,
                        // led by the entry's final point.
                        for (int i = firstIndex + 1; i < lastIndex; i++)
                        {
                            pointCenter.Add(millingPoints[i]);//加点
                        }
                        pointCenter.Insert(0, pointFirst[pointFirst.Count - 1]);
                        pointCenter.Add(pointTail[0]);
                    }
                   
                }

            }
            else//直接走
            {
                for (int i =1; i < millingPoints.Count; i++) 
                {
                    pointCenter.Add(millingPoints[i]);//加点
                }
            }
        }


        /// <summary>
        ///  获得靠近板件两端渐进点集
        /// </summary>
        /// <param name="millingPoints">原始数据</param>
        /// <param name="panelMaxX">板件限位</param>
        /// <param name="panelMinX">板件限位</param>
        /// <param name="panelMaxY">板件限位</param>
        /// <param name="panelMinY">板件限位</param>
        /// <param name="slowLen">渐进长度</param>
        /// <param name="pointFirst">首端数据</param>
        /// <param name="pointTail">末端数据</param>
        /// <param name="pointCenter">中间数据集</param>
        private static void GetSlowPointsDiv(List<Vector3> millingPoints, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double slowLen,
            List<Vector3> pointFirst, List<Vector3> pointTail, List<Vector3> pointCenter)
        {
            // Outputs are cleared first; the caller decides what to do from their counts.
            pointFirst.Clear();
            pointTail.Clear();
            pointCenter.Clear();

            // The points are checked with -slowLen as the inset; the result's count picks the
            // split, and any count other than 1 or 2 leaves all three lists empty.
            List<Vector3> pointPosIn = CommonPosUtil.GetPointsInPanelRangeInner(millingPoints, -slowLen, panelMaxX, panelMinX, panelMaxY, panelMinY);
            if (pointPosIn.Count == 2) //往里移slowLen后，如果正好只有2个点，表示两个端点都在范围内了，中间就没有点了，所以分出来的点都可以分到头部和尾部
            {
                pointCenter.AddRange(pointPosIn);

                // Entry runs from the original start to the first inner point and tail from the
                // last inner point to the original end, with the inner pair as centre.
                pointFirst.Add(millingPoints[0]);
                pointFirst.Add(pointPosIn[0]);
                pointTail.Add(pointPosIn[pointPosIn.Count - 1]);
                pointTail.Add(millingPoints[millingPoints.Count - 1]);
            }
            else if (pointPosIn.Count == 1)
            {
                // One inner point: entry runs from the start to it, the centre runs from it to the
                // original end, and there is no tail.
                pointFirst.Add(millingPoints[0]);
                pointFirst.Add(pointPosIn[0]);

                pointCenter.AddRange(pointPosIn);
                pointCenter.Add(millingPoints[millingPoints.Count - 1]);
            }

        }


    }
}
