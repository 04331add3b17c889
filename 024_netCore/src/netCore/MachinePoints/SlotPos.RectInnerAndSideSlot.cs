/*
 * Builds tool-path point lists for milling slots. GetMachiningPosForRectInnerSlotIn walks a
 * radius-offset outline of a rectangular slot at one or two heights.
 * GetMachiningSpeedPointsSlotSide steps down in depth along a side slot, using back-and-forth or
 * looping passes. ChangePointsZCompForSideSlot shifts a finished list in Z by a per-face value.
 * Each method returns MachiningSpeedPoint objects in travel order, and the methods share no state;
 * the Z shift works on a list the caller already holds, so it can be applied to the side-slot
 * result afterwards.
 */
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netMapUtil;
using netMapUtil.MapUtil;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.MopTools;
using NceCrcHelper.NceCrcApi;
using netModel;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using ToolParaManagement;


namespace netCore.MachinePoints
{
    public partial class SlotPos
    {

        #region 在口替位置加工
        /// <summary>
        /// 在口替位置加工
        /// </summary>
        /// <param name="slotBase"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningPosForRectInnerSlotIn(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelwidth, double panelheight, double panellength, CTool slotTool)
        {
            // Every point added here is an Empty move. The method returns null rather than an
            // empty list when neither InnerHeightStart nor InnerHeightEnd is positive, because
            // then neither pass below adds anything.
            List<MachiningSpeedPoint> machinePosList = new List<MachiningSpeedPoint>();
            CSlotParam slotParam = slotBase.ParamObj;  
            //获取方向矢量
            List<LwPolylineVertex> LwPolylineVertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slotBase, true);
            //获取口替位置的中心点
            if (LwPolylineVertexes.Count <= 0) throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nRectInnerSlot vertexes null");
            // The centre is the middle of the vertices' bounding box, not their average. It is the
            // entry and exit point at every height, and its Z stays 0 so the height vectors can
            // simply be added to it.
            double minX = LwPolylineVertexes.Min(o => o.Position.X);
            double maxX = LwPolylineVertexes.Max(o => o.Position.X);
            double miny = LwPolylineVertexes.Min(o => o.Position.Y);
            double maxY = LwPolylineVertexes.Max(o => o.Position.Y);
            Vector3 centerDim = new Vector3((minX + maxX) / 2.0, (miny + maxY) / 2.0, 0);

            List<Vector3> polylineVectors = LwPolylineVertexes.LwPolylineToPolyline(true, true);
            // The offset below needs a counter-clockwise loop, whose interior lies to the left of
            // travel.
            if (!GeoMathUtil.IsPolygonAntiClockWise(polylineVectors))
            {
                polylineVectors.Reverse();//若生成的多段线顺序为顺时针，则反转
            }
            List<Vector3> realpolylineVectors = polylineVectors;
            // CRC_L shifts the path left of travel by the tool radius, with curved corners
            // inserted. On the counter-clockwise loop this keeps the tool centre a radius inside
            // the slot wall.
            realpolylineVectors = GeoMathUtil.PoylinePtVsDoCrc(polylineVectors, NceCrcHelper.NceCrcApi.crc_t.CRC_L, slotTool.Diameter / 2.0, NceCrcHelper.NceCrcApi.insert_t.INSERT_CURVE_CORNER, false);
            //空跑的安全距离
            Vector3 vectorZSafe = slotParam.CurFace == OperatePlaneFlags.Bottom ? new Vector3(0, 0, panelheight + slotTool.SafeDist) : new Vector3(0, 0, -slotTool.SafeDist);
            // On the bottom face, heights are measured from the far side of the panel. With
            // panelheight 18 and SafeDist 10, the safe point is at Z 28 and an InnerHeightStart of
            // 5 becomes Z 13; on other faces the same values give Z -10 and Z 5.
            if (slotParam.InnerHeightStart > 0)
            {     //先空跑到安全位置
                // First pass: the safe point above the centre, down to the centre at the start
                // height, then around the offset outline at that height.
                machinePosList.Add(new MachiningSpeedPoint(centerDim + vectorZSafe, SpeedType.Empty));
                //空跑到起铣高度
                Vector3 vectorStartZ = slotParam.CurFace == OperatePlaneFlags.Bottom ? new Vector3(0, 0, panelheight - slotParam.InnerHeightStart) : new Vector3(0, 0, slotParam.InnerHeightStart); ;
                machinePosList.Add(new MachiningSpeedPoint(centerDim + vectorStartZ, SpeedType.Empty));
                realpolylineVectors.ForEach(o => { machinePosList.Add(new MachiningSpeedPoint(o + vectorStartZ, SpeedType.Empty)); });
            }
            // A second pass runs only for a positive InnerHeightEnd that differs from the start
            // height. Otherwise the two passes would repeat the same outline.
            if (slotParam.InnerHeightEnd > 0 && slotParam.InnerHeightStart != slotParam.InnerHeightEnd)
            {          //空跑到终止高度
                Vector3 endvector = slotParam.CurFace == OperatePlaneFlags.Bottom ? new Vector3(0, 0, panelheight - slotParam.InnerHeightEnd) : new Vector3(0, 0, slotParam.InnerHeightEnd);
                // After a first pass, the tool goes back to the centre at that pass's height
                // before changing Z, so the height change happens at the centre rather than on the
                // outline.
                if (machinePosList.Count > 0)
                {
                    MachiningSpeedPoint last = machinePosList.Last();
                    machinePosList.Add(new MachiningSpeedPoint(centerDim + new Vector3(0, 0, last.Point.Z), SpeedType.Empty));
                }
                else
                {
                    //先空跑到安全位置
                    machinePosList.Add(new MachiningSpeedPoint(centerDim + vectorZSafe, SpeedType.Empty));
                }
                machinePosList.Add(new MachiningSpeedPoint(centerDim + endvector, SpeedType.Empty));
                //空跑至终止高度的多段线
                realpolylineVectors.ForEach(o => { machinePosList.Add(new MachiningSpeedPoint(o + endvector, SpeedType.Empty)); });
            }

            // Closes the path: back to the centre at the last height, then up to the safe point.
            // Only these two points carry the tool's FeedSpeed.
            if (machinePosList.Count > 0)
            {
                machinePosList.Add(new MachiningSpeedPoint(centerDim + new Vector3(0, 0, machinePosList[machinePosList.Count - 1].Point.Z), SpeedType.Empty, false, slotTool.FeedSpeed));
                machinePosList.Add(new MachiningSpeedPoint(centerDim + vectorZSafe, SpeedType.Empty, false, slotTool.FeedSpeed)); //最后返回安全位置
                return machinePosList;

            }
            return null;
        }
        #endregion


        #region 获取侧边槽的点
        /// <summary>
        /// 获取侧边槽的点
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="slotwidth"></param>
        /// <param name="slotdepth"></param>
        /// <param name="paramStation"></param>
        /// <param name="machineFace"></param>
        /// <param name="slotTool"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPointsSlotSide(Vector3 startPos, Vector3 endPos, double slotwidth, double slotdepth, GlobalProcessParamUtil paramStation, Vector3 machineFace, CTool slotTool)
        {
            //铣刀半径
            double toolRadius = slotTool.Diameter / 2.0;
            //槽的中心点，面朝下
            Vector3 centerDim = new Vector3((startPos.X + endPos.X) * 0.5, (startPos.Y + endPos.Y) * 0.5, (startPos.Z + endPos.Z) * 0.5);
            //起点半径补偿
            Vector3 newStartPos = LineHelper.GetVectorFromStartByLenth(startPos, endPos, toolRadius);
            //终点半径补偿
            Vector3 newEndPos = LineHelper.GetVectorFromStartByLenth(endPos, startPos, toolRadius);

            // Each cutting point is moved along machineFace by the current depth, so machineFace
            // points into the material; its opposite is used for lifts and for the safe moves.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            /**1.如果铣刀直径大于侧边槽的宽度，则只需铣两刀****/
            double slotMachinedepth = slotdepth;//返回值会用到，可能是改变后的槽深
            // A slot no wider than the tool plus 0.1 is cut with one centreline pass per depth. In
            // both branches, a start-to-end length under the diameter minus 0.1 throws.
            if (slotwidth < (slotTool.Diameter + 0.1))
            {
                double diff = Vector3.Distance(startPos, endPos);
                if (diff < slotTool.Diameter - 0.1)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError");
                }

                // vectorlenth is the depth per pass. With slotdepth 12 and a step of 5, cutCount
                // is 3, the passes reach 5, 10 and 12 with the last one clipped to the slot depth,
                // and slotMachinedepth becomes 5. A slotdepth of 0 gives no passes and an empty
                // list.
                double vectorlenth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation);
                double lenthDiffer = slotdepth;
                double cuttDepth = 0;
                double lastCutDepth = 0;
                int cutCount = (int)Math.Ceiling(lenthDiffer / vectorlenth);
                List<Vector3> bothCutPoints = new List<Vector3>() { newStartPos, newEndPos };
                //来回铣削
                for (int i = 0; i < cutCount; i++)
                {
                    cuttDepth += vectorlenth;
                    if (cuttDepth > lenthDiffer) cuttDepth = lenthDiffer;
                    if (i == 0)
                    {
                        slotMachinedepth = cuttDepth;//txt中记录的之后修槽的深度
                    }
                    if (machinePositions.Count > 0)
                    {
                        MachiningSpeedPoint last = machinePositions[machinePositions.Count - 1];
                        Vector3 lastPoint = last.Point;
                        // The pair is flipped so each pass starts at the end nearest the tool,
                        // which gives a zig-zag: each depth runs the opposite way from the one
                        // before.
                        if (Vector3.Distance(lastPoint, bothCutPoints[0]) > Vector3.Distance(lastPoint, bothCutPoints[1]))
                        {
                            bothCutPoints.Reverse();
                        }
                        // From the second depth on, when UpHeightForLamination is set, the tool
                        // backs off that far against machineFace. It then moves to the next pass
                        // start at the previous depth and only then goes down, instead of plunging
                        // straight down at the end of the last pass.
                        if (i > 0 && paramStation.UpHeightForLamination > 0)
                        {
                            Vector3 airVector2 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                            machinePositions.Add(new MachiningSpeedPoint(lastPoint + airVector2, SpeedType.Work));

                            Vector3 movedPos1 = GeoMathUtil.MovePointAlongVector(bothCutPoints[0], machineFace, lastCutDepth);
                            machinePositions.Add(new MachiningSpeedPoint(movedPos1, SpeedType.Work));

                        }
                    }
                    // Both ends are cut at the current depth, so one pass is a straight run along
                    // the slot.
                    bothCutPoints.ForEach(o =>
                    {
                        Vector3 newpos = GeoMathUtil.MovePointAlongVector(o, machineFace, cuttDepth);
                        machinePositions.Add(new MachiningSpeedPoint(newpos, SpeedType.Work, false, 0));
                    });
                    lastCutDepth = cuttDepth;
                }
            }
            else
            {
                /**1.如果铣刀直径小于等于侧边槽的宽度，则需要反复铣削******/
                double diffx = Vector3.Distance(startPos, endPos);
                if (diffx < slotTool.Diameter - 0.1)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError");
                }

                //铣外边线
                Vector3 vectorx = GeoMathUtil.GetVector3FromPoints(startPos, endPos);//矢量
                // vector1x is the slot direction turned 90 degrees about machineFace, so it points
                // across the slot. The two outer lines sit slotwidth/2 minus the tool radius on
                // either side of the centreline, which puts the tool edge on each slot wall.
                Vector3 vector1x = GeoMathUtil.RotateVectorAroundAxis(machineFace, vectorx, Math.PI / 2);
                Vector3 outStartPosx1 = GeoMathUtil.MovePointAlongVector(newStartPos, vector1x, slotwidth / 2 - toolRadius);//外边线起点1
                Vector3 outEndPosx1 = GeoMathUtil.MovePointAlongVector(newEndPos, vector1x, slotwidth / 2 - toolRadius);//外边线终点1
                Vector3 outStartPosx2 = GeoMathUtil.MovePointAlongVector(newStartPos, -vector1x, slotwidth / 2 - toolRadius);//外边线起点2
                Vector3 outEndPosx2 = GeoMathUtil.MovePointAlongVector(newEndPos, -vector1x, slotwidth / 2 - toolRadius);//外边线终点2

                // Run back to back, these two lists form a loop: out from the centreline start to
                // one wall, along it, in to the centreline end, out to the other wall, back along
                // it, and in to the centreline start.
                List<Vector3> bothCutPoints0 = new List<Vector3>() { newStartPos, outStartPosx1, outEndPosx1, newEndPos };//从起点到终点，从左向右铣削
                List<Vector3> bothCutPoints1 = new List<Vector3>() { newEndPos, outEndPosx2, outStartPosx2, newStartPos };//反过来,从右向左铣削

                List<List<Vector3>> preCutPoints = new List<List<Vector3>>();
                // cutdepth1 is the sideways step between passes. A non-positive value is forced to
                // 1 so the while loop below always advances.
                double cutdepth1 = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);//每一刀的间距
                if (cutdepth1 <= 0) cutdepth1 = 1;
                // Only slots wider than twice the diameter get extra straight passes between the
                // walls, stepped from the first wall toward the other. Example: width 30, diameter
                // 10 and step 6 give diff2 14 and passes at 6, 12 and 18 from the first wall,
                // which lies 20 from the second.
                if (slotwidth > 2 * slotTool.Diameter)
                {
                    double d = 0;
                    double diff2 = slotwidth - slotTool.Diameter - cutdepth1;
                    while (d < diff2)
                    {
                        d = d + cutdepth1;
                        Vector3 newpoint1 = GeoMathUtil.MovePointAlongVector(outStartPosx1, -vector1x, d);
                        Vector3 newpoint2 = GeoMathUtil.MovePointAlongVector(outEndPosx1, -vector1x, d);
                        List<Vector3> list = new List<Vector3>() { newpoint1, newpoint2 };
                        preCutPoints.Add(list);
                    }
                }
                //来回铣削
                double vectorlenth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation);
                double lenthDiffer = slotdepth;
                double cuttDepth2 = 0;
                double lastCutDepth = 0;
                int cutCount = (int)Math.Ceiling(lenthDiffer / vectorlenth);
                // cutNoDone limits the lift for a new depth to one, made before whichever segment
                // is cut first at that depth.
                bool cutNoDone = true;
                for (int i = 0; i < cutCount; i++)
                {
                    cuttDepth2 += vectorlenth;
                    if (cuttDepth2 > lenthDiffer) cuttDepth2 = lenthDiffer;
                    if (i == 0)
                    {
                        slotMachinedepth = cuttDepth2;//txt中记录的之后修槽的深度
                    }
                    cutNoDone = true;

                    // Each extra pass is flipped to start at its end nearer the tool. Reverse
                    // changes the stored list, so the new direction carries into the next depth.
                    for (int j = 0; j < preCutPoints.Count; j++)
                    {
                        List<Vector3> list = preCutPoints[j];
                        if (machinePositions.Count > 0)
                        {
                            MachiningSpeedPoint last = machinePositions[machinePositions.Count - 1];
                            Vector3 lastPoint = last.Point;
                            Vector3 newStart = list[0];
                            Vector3 newEnd = list[list.Count - 1];
                            if (Vector3.Distance(lastPoint, newStart) > Vector3.Distance(lastPoint, newEnd))
                                list.Reverse();
                            if (cutNoDone && i > 0 && paramStation.UpHeightForLamination > 0)
                            {
                                Vector3 airVector2 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                                machinePositions.Add(new MachiningSpeedPoint(lastPoint + airVector2, SpeedType.Work));//沿槽的方向空跑
                                cutNoDone = false;

                                Vector3 movedPos1 = GeoMathUtil.MovePointAlongVector(list[0], machineFace, lastCutDepth);
                                machinePositions.Add(new MachiningSpeedPoint(movedPos1, SpeedType.Work));

                            }
                        }
                        list.ForEach(o =>
                        {
                            Vector3 newpos = GeoMathUtil.MovePointAlongVector(o, machineFace, cuttDepth2);
                            machinePositions.Add(new MachiningSpeedPoint(newpos, SpeedType.Work, false, 0));
                        });
                    }

                    // The outline loop runs after the extra passes at every depth. If the tool is
                    // nearer the centreline end, the loop starts with bothCutPoints1 so it begins
                    // at that end.
                    if (bothCutPoints0.Count > 0 && bothCutPoints1.Count > 0)
                    {
                        List<Vector3> moveandCut = new List<Vector3>();
                        if (machinePositions.Count > 0)
                        {
                            MachiningSpeedPoint last = machinePositions[machinePositions.Count - 1];
                            Vector3 lastPoint = last.Point;
                            Vector3 newStart0 = bothCutPoints0[0];
                            Vector3 newEnd1 = bothCutPoints0[bothCutPoints0.Count - 1];
                            if (Vector3.Distance(lastPoint, newStart0) > Vector3.Distance(lastPoint, newEnd1))
                            {
                                moveandCut.AddRange(bothCutPoints1);
                                moveandCut.AddRange(bothCutPoints0);
                            }
                            else
                            {
                                moveandCut.AddRange(bothCutPoints0);
                                moveandCut.AddRange(bothCutPoints1);
                            }
                            if (cutNoDone && i > 0 && paramStation.UpHeightForLamination > 0)
                            {
                                Vector3 airVector2 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -machineFace, paramStation.UpHeightForLamination);
                                machinePositions.Add(new MachiningSpeedPoint(lastPoint + airVector2, SpeedType.Work));
                                cutNoDone = false;

                                Vector3 movedPos1 = GeoMathUtil.MovePointAlongVector(moveandCut[0], machineFace, lastCutDepth);
                                machinePositions.Add(new MachiningSpeedPoint(movedPos1, SpeedType.Work));
                            }
                        }
                        else
                        {
                            moveandCut.AddRange(bothCutPoints0);
                            moveandCut.AddRange(bothCutPoints1);
                        }
                        moveandCut.ForEach(o =>
                        {
                            Vector3 newpos = GeoMathUtil.MovePointAlongVector(o, machineFace, cuttDepth2);
                            machinePositions.Add(new MachiningSpeedPoint(newpos, SpeedType.Work, false, 0));
                        });
                    }
                    // The depth just cut is kept so the next depth's lift can come back down to
                    // this level before plunging.
                    lastCutDepth = cuttDepth2;
                }
            }
            ///**找中心位置**/
            if (machinePositions.Count > 0)
            {
                #region 找中心位置空跑的修正
                // Lead-in and lead-out: air1 is the slot centre at the first-pass depth and air2
                // is the slot centre at full depth. If the first or last cutting point is more
                // than a tool radius from its centre point, a point one radius from that cut,
                // toward the centre, is added before the first cut or after the last.
                MachiningSpeedPoint machFirPoset = machinePositions[0];
                Vector3 machFirst = machFirPoset.Point;
                machFirPoset = machinePositions[machinePositions.Count - 1];
                Vector3 machLast = machFirPoset.Point;
                Vector3 vector1 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), machineFace, slotMachinedepth);
                Vector3 vector2 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), machineFace, slotdepth);
                Vector3 air1 = centerDim + vector1;
                Vector3 air2 = centerDim + vector2;
                Vector3 move1Vector = GeoMathUtil.GetVector3FromPoints(machFirst, air1);//缩进矢量
                Vector3 move2Vector = GeoMathUtil.GetVector3FromPoints(machLast, air2);//缩进矢量
                if ((Vector3.Distance(machFirst, air1) > slotTool.Diameter / 2.0))
                {
                    Vector3 newair1 = GeoMathUtil.MovePointAlongVector(machFirst, move1Vector, slotTool.Diameter / 2.0);
                    machinePositions.Insert(0, new MachiningSpeedPoint(newair1, SpeedType.Work));//铣削起点前的点,从外射入时才插入点
                }


                if (Vector3.Distance(machLast, air2) > slotTool.Diameter / 2.0)
                {
                    Vector3 newair2 = GeoMathUtil.MovePointAlongVector(machLast, move2Vector, slotTool.Diameter / 2.0);
                    machinePositions.Add(new MachiningSpeedPoint(newair2, SpeedType.Work));//铣削终点前的点,从外射入时才插入点
                }
                #endregion

                // The list is then wrapped with approach and retract points. air3 backs off from
                // the first cut by the first-pass depth plus SafeDist, and air4 backs off from the
                // last cut by the full depth plus SafeDist, so both end SafeDist behind the level
                // the cuts are measured from. air3 is built from machFirst and inserted last at
                // index 0, so it comes before the lead-in point.
                Vector3 vector3 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -machineFace, slotMachinedepth + slotTool.SafeDist);
                Vector3 vector4 = GeoMathUtil.MovePointAlongVector(new Vector3(0, 0, 0), -machineFace, slotdepth + slotTool.SafeDist);
                Vector3 air3 = machFirst + vector3;
                Vector3 air4 = machLast + vector4;
                machinePositions.Insert(0, new MachiningSpeedPoint(air3, SpeedType.Work));//最开始空跑
                machinePositions.Add(new MachiningSpeedPoint(air4, SpeedType.Work));//最后空跑
            }

            return machinePositions;
        }
        #endregion


        #region 修整侧边槽的z轴高度
        /// <summary>
        /// 修正铣侧边槽的时候，前后1500跑的刀路会有误差，为了消除这样的误差，从导入的工艺参数
        /// </summary>
        /// <param name="machingPointsList"></param>
        /// <param name="Face"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> ChangePointsZCompForSideSlot(List<MachiningSpeedPoint> machingPointsList, OperatePlaneFlags Face, GlobalProcessParamUtil paramStation)
        {
            // Only Front, Back, Left and Right have an offset; any other face keeps ZComp 0. Only
            // Z changes, whatever the face. For example, with SideSlotZCompDiffFront set to 0.2, a
            // point at Z 10 becomes Z 10.2.
            double ZComp = 0;
            if (Face == OperatePlaneFlags.Front)
            {
                ZComp = paramStation.SideSlotZCompDiffFront;
            }
            else if (Face == OperatePlaneFlags.Back)
            {
                ZComp = paramStation.SideSlotZCompDiffBack;
            }
            else if (Face == OperatePlaneFlags.Left)
            {
                ZComp = paramStation.SideSlotZCompDiffLeft;
            }
            else if (Face == OperatePlaneFlags.Right)
            {
                ZComp = paramStation.SideSlotZCompDiffRight;
            }
            // With no offset for this face, the caller gets back the same list. Otherwise new
            // points are made, and each keeps the speed it had before.
            if (ZComp != 0)
            {
                List<MachiningSpeedPoint> newmachinePositions = new List<MachiningSpeedPoint>();
                foreach (MachiningSpeedPoint p1 in machingPointsList)
                {
                    newmachinePositions.Add(new MachiningSpeedPoint(new Vector3(p1.Point.X, p1.Point.Y, p1.Point.Z + ZComp), p1.SpeedType, p1.CanXYZGanged, p1.MillingSpeed));
                }
                machingPointsList = newmachinePositions;
            }
            return machingPointsList;
        }
        #endregion

    }
}
