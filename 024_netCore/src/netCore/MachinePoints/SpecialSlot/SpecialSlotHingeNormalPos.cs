/*
 * Builds CNC tool paths for a door-hinge slot cut into a panel, as lists of MachiningSpeedPoint.
 * GetMachingPoints picks one of four private builders from the ForwardOrBackwardMilling setting
 * and machineStyle. Each builder takes the slot outline, the panel frame and the parameter set
 * from GetVertexesFromParam, builds a flat path at Z 0, repeats it once per depth layer, and then
 * maps the result onto the machining face. Front and back faces get a Z flip or shift plus an
 * optional rotation; the other faces go through GeoMathUtil.GetVector3FromVertexByFaceNormal with
 * the panelSimple bounds. GetVertexesFromBackSide draws the slot as a rectangle with rounded inner
 * corners, and GetHingeStepBrokenLen sizes the broken-skin plunge used by the pocketing builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netToolLib;
using netG;
using netModel;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel.Enum;
using NceCrcHelper;
using netCore.RotatePanel;
using netCore.netMap;
using netCore.Model;
using Obledex.Phoenix.Localization;
using static NceCrcHelper.NceCrcApi;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// 铰链槽正常
    /// </summary>
    public class SpecialSlotHingeNormalPos : BaseSpecialSlotPos
    {
        #region 铰链槽加工点
        /// <summary>
        /// 加工点集合
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // ParamSource must hold a CDoorHingeParam, or the cast throws. Settings below 3 lead
            // to straight passes along the slot, and settings of 3 and above lead to closed
            // contours run around the outline.
            var camParam = (CDoorHingeParam)this.ParamSource;
            if (camParam.ForwardOrBackwardMilling < 3)
            {
                // In transverse machining without a straight line, one contour is offset by the
                // tool radius along the outline and repeated per depth layer.
                if (machineStyle == MachineStyleEnum.TRANSVERSE_MACHINING_WITHOUT_STRAIGHT_LINE)    // 横向加工
                {
                    return this.GetForwardOrBackwardMachiningPointsClearEdge();
                }
                else if (machineStyle == MachineStyleEnum.VERTICAL_MACHINING_WITH_STRAIGHT_LINE)     // 背向加工
                {
                    // In vertical machining with a straight line, the slot is pocketed:
                    // broken-skin plunges first, then edge-clearing lines, then nested inward
                    // contours.
                    return this.GetForwardOrBackwardMachiningPointsInBack();
                }
            }
            else
            {
                if (machineStyle == MachineStyleEnum.TRANSVERSE_MACHINING_WITHOUT_STRAIGHT_LINE)    // 横向加工
                {
                    // With a closed-contour setting in transverse mode, the contour becomes one
                    // closed loop that starts one vertex later and is layered in depth.
                    return this.GetForwardOrBackwardMachiningPointsCircleClearEdge();
                }
                else if (machineStyle == MachineStyleEnum.VERTICAL_MACHINING_WITH_STRAIGHT_LINE)     // 背向加工
                {
                    // With a closed-contour setting in vertical mode, the slot is cleared by
                    // concentric contours that run from the middle outward.
                    return this.GetCircularMachingPoints();
                }
            }

            // Any other machineStyle gives null rather than an empty list, so callers have to test
            // the result before using it.
            return null;
        }
        /// <summary>
        /// 获取从反面看的坐标点集合
        /// </summary>
        /// <param name="tempPanel">原木板</param>
        /// <param name="tempParam">特殊槽参数</param>
        /// <param name="VertexType">点集合类型</param>
        /// <param name="targetFace">板件加工面</param>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.FramePlaneDown)
        {
            // The list stays empty, and is returned empty, when machineStyle is neither of the two
            // handled styles.
            List<LwPolylineVertex> tempPointList = new List<LwPolylineVertex>();
            if (machineStyle == MachineStyleEnum.VERTICAL_MACHINING_WITH_STRAIGHT_LINE || machineStyle == MachineStyleEnum.TRANSVERSE_MACHINING_WITHOUT_STRAIGHT_LINE)
            {
                var camParam = (CDoorHingeParam)(tempParam);
                double panelMaxX = tempPanel.MaxX;
                double panelMinX = tempPanel.MinX;
                double panelMaxY = tempPanel.MaxY;
                double panelMinY = tempPanel.MinY;
                double rotatedLength = tempPanel.Length; // 这个是旋转后的板件长
                LwPolylineVertex lt = new LwPolylineVertex();
                LwPolylineVertex lb = new LwPolylineVertex();
                LwPolylineVertex rb = new LwPolylineVertex();
                LwPolylineVertex rt = new LwPolylineVertex();
                // 铰孔到板边的距离
                double length = camParam.DistanceXUp;

                // When the hinge is measured from the far end, the offset becomes a distance from
                // the near end. With a rotated length of 700, DistanceXDown 100 and Length 50, the
                // slot starts at 700 - 100 - 50 = 550.
                if (camParam.isDownPos)
                {
                    length = rotatedLength - camParam.DistanceXDown - camParam.Length;
                }

                double rangeLength = camParam.Length;
                double width = camParam.Width;
                double radius = camParam.Radius;
                // The corner radius is clamped first to the slot width and then to half the slot
                // length, so the two fillets never overlap along the length. Example: Length 20,
                // Width 30, Radius 25 passes the width check and then drops to 10.
                if (radius > width)
                {
                    radius = width;
                }
                if (radius > rangeLength * 0.5)
                {
                    radius = rangeLength * 0.5;
                }

                // On a front or back machining face, the rectangle hangs from the top edge
                // panelMaxY downward by Width. With ArrowFace Right the offset is taken from
                // panelMaxX toward smaller X. With Left it is taken from panelMinX toward larger
                // X.
                if (camParam.CurMachiningFace == OperatePlaneFlags.FramePlaneFront || camParam.CurMachiningFace == OperatePlaneFlags.FramePlaneBack)
                {
                    if (camParam.ArrowFace == OperatePlaneFlags.FramePlaneRight)
                    {
                        lt = new LwPolylineVertex(panelMaxX - length, panelMaxY);
                        lb = new LwPolylineVertex(panelMaxX - length, panelMaxY - width);
                        rb = new LwPolylineVertex(panelMaxX - length - rangeLength, panelMaxY - width);
                        rt = new LwPolylineVertex(panelMaxX - length - rangeLength, panelMaxY);
                    }
                    else if (camParam.ArrowFace == OperatePlaneFlags.FramePlaneLeft)
                    {
                        lt = new LwPolylineVertex(panelMinX + length, panelMaxY);
                        lb = new LwPolylineVertex(panelMinX + length, panelMaxY - width);
                        rb = new LwPolylineVertex(panelMinX + length + rangeLength, panelMaxY - width);
                        rt = new LwPolylineVertex(panelMinX + length + rangeLength, panelMaxY);
                    }
                }
                else
                {
                    // Other faces are viewed from the back side, so X runs from 0 to the rotated
                    // length and Y runs across the thickness. If CurFace is not the back, the slot
                    // spans from Y = thickness down to thickness - width, which is 18 to 13 for
                    // thickness 18 and width 5. For the back, tempzero_One is -1 and the base Y is
                    // 0, so the slot spans from 0 up to width.
                    panelMaxX = tempPanel.Length; // 从反面看 长是X方向
                    panelMinX = 0;
                    double tempdefaultY = tempPanel.Thickness;
                    int tempzero_One = 1;
                    if (camParam.CurFace == OperatePlaneFlags.FramePlaneBack)
                    {
                        tempzero_One = -1;
                        tempdefaultY = 0;
                    }

                    // In this back-side view, Left measures from the maximum X and Right measures
                    // from 0. This is the reverse of the front/back branch above.
                    if (camParam.ArrowFace == OperatePlaneFlags.FramePlaneLeft)
                    {
                        lt = new LwPolylineVertex(panelMaxX - length, tempdefaultY * tempzero_One);
                        lb = new LwPolylineVertex(panelMaxX - length, tempdefaultY - width * tempzero_One);
                        rb = new LwPolylineVertex(panelMaxX - length - rangeLength, tempdefaultY - width * tempzero_One);
                        rt = new LwPolylineVertex(panelMaxX - length - rangeLength, tempdefaultY);
                    }
                    else
                    {
                        if (camParam.ArrowFace == OperatePlaneFlags.FramePlaneRight)
                        {
                            lt = new LwPolylineVertex(panelMinX + length, tempdefaultY);
                            lb = new LwPolylineVertex(panelMinX + length, tempdefaultY - width * tempzero_One);
                            rb = new LwPolylineVertex(panelMinX + length + rangeLength, tempdefaultY - width * tempzero_One);
                            rt = new LwPolylineVertex(panelMinX + length + rangeLength, tempdefaultY);
                        }
                    }
                }

                // The vertices go in as lt, lb, rb, rt. lt and rt lie on the panel edge where the
                // slot opens, and lb and rb are the two corners inside the material. The closed
                // type repeats lt to close the ring.
                tempPointList.Add(lt);
                tempPointList.Add(lb);
                tempPointList.Add(rb);
                tempPointList.Add(rt);
                if (VertexType == SpacialSlotViewVertexType.vertexesPointClosed)
                {
                    tempPointList.Add(lt);
                }

                // The orientation is set to anticlockwise before the fillets are inserted, so the
                // corner insertion always sees the same winding whatever branch built the
                // rectangle.
                if (!GeoMathUtil.IsPolygonAntiClockWise(tempPointList.Select(o => o.Position).ToList()))
                {
                    GeoMapHelper.SetVertexReverse(tempPointList);// 外形点是顺时针 转为逆时针
                }

                // Only lb and rb, the corners inside the panel, get fillets. lt and rt stay sharp
                // where the slot runs out through the edge. A radius of zero or less leaves a
                // plain rectangle.
                if (radius > 0)
                {
                    GeoMapHelper.InsertRCornerToVertexes(tempPointList, lb, radius);
                    GeoMapHelper.InsertRCornerToVertexes(tempPointList, rb, radius);
                }
            }
            return tempPointList;
        }

        /// <summary>
        /// 计算阶梯离始点距离
        /// </summary>
        /// <param name="camParam">铰孔参数</param>
        /// <param name="tool">刀具信息</param>
        /// <param name="paramStation">胶缝阶梯参数</param>
        /// <param name="allowBig">允许超大</param>
        /// <returns>正数为有断皮,反之无断皮</returns>
        public static double GetHingeStepBrokenLen(CDoorHingeParam camParam, CTool tool, GlobalProcessParamUtil paramStation, bool allowBig = false)
        {
            // A BrokenSkinThickness of zero or less returns 0, which the pocketing builder reads
            // as "no broken-skin cut".
            double brokenSkinThickness = camParam.BrokenSkinThickness;
            if (brokenSkinThickness > 0)
            {
                // 如果断皮设置值小于刀径一般，则以断皮设置值为准
                if (brokenSkinThickness < tool.Diameter * 0.5)
                {
                    // A setting below the tool radius is used as it is: with tool diameter 6, a
                    // setting of 2 returns 2.
                    return brokenSkinThickness;
                }
                else
                {

                    // 但是如果断皮设置值大于半径，则以半径值为准
                    if (allowBig)
                    {
                        // allowBig lets a setting above the radius through, so 5 returns 5 with
                        // diameter 6. A setting exactly equal to the radius falls through to the
                        // radius, which is the same value.
                        if (brokenSkinThickness > tool.Diameter * 0.5)
                        {
                            return brokenSkinThickness;
                        }
                    }

                    // Otherwise the result is capped at the tool radius: setting 5, diameter 6 and
                    // allowBig false returns 3.
                    return tool.Diameter * 0.5;
                }
            }
            else
            {
                // Zero here marks the slot as having no broken skin, not a zero-length cut.
                return 0;
            }
        }
        #endregion
        #region 铰链槽加工点集合
        /// <summary>
        /// A1
        /// 背向加工点集合
        /// </summary>
		/// <returns>消息点集合</returns>
		private List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsInBack()
        {
            // camParam supplies the milling direction, CurFace and ToolNoClearEdge. CurFace
            // decides which way the clearance side lies and the sign of the broken-skin offset.
            var camParam = (CDoorHingeParam)this.ParamSource;
            var flagOldFace = camParam.Direction;
            var curFaceForAlignment = camParam.CurFace;
            var curMachineFace = camParam.CurMachiningFace;

            OperatePlaneFlags faceFlag = flagOldFace;
            bool direction = false;

            #region 根据机器类型 判断加工坐标系

            // FramePlaneNothing means no separate machining face is set. Direction stands in for
            // it, and direction becomes true, which GetCutDepthForTool uses later when it picks
            // the depth per layer.
            if (curMachineFace == OperatePlaneFlags.FramePlaneNothing)
            {
                curMachineFace = camParam.Direction;
                direction = true;
            }

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> tempResult = null;

            // Front and back faces build the path in the Down frame; all other faces build it in
            // the Up frame. faceFlag keeps that choice for the clear-edge direction and for the
            // final face mapping.
            if (curMachineFace == OperatePlaneFlags.FramePlaneFront || curMachineFace == OperatePlaneFlags.FramePlaneBack)
            {
                faceFlag = OperatePlaneFlags.FramePlaneDown;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }
            else
            {
                faceFlag = OperatePlaneFlags.FramePlaneUp;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }

            // pointList keeps the outline in its original vertex order and supplies the first and
            // last vertex as the ends of the slot. vertexes is the Vector3 copy that the offset
            // routines work on.
            List<LwPolylineVertex> pointList = tempResult.Item2;

            List<Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(tempResult.Item2, false, true);

            PanelSimpleForRotate currentPanel = tempResult.Item1;

            // tempParam is the parameter set returned together with the frame. Its Width, Length,
            // Depth, speeds and clear-edge values drive the geometry below, while camParam still
            // drives the milling direction.
            CDoorHingeParam tempParam = (CDoorHingeParam)tempResult.Item3;

            #endregion 根据机器类型 判断加工坐标系

            // vectorUpCrc points toward the clearance side. It is +Y, or -Y when a side face is
            // machined and CurFace is the back. The crossing line, the clear-edge lines and the
            // broken-skin depth are all pushed along it or against it.
            Vector2 vectorUpCrc = new Vector2(0, 1);
            if (curMachineFace != OperatePlaneFlags.FramePlaneFront && curMachineFace != OperatePlaneFlags.FramePlaneBack)
            {
                if (curFaceForAlignment == OperatePlaneFlags.FramePlaneBack)
                {
                    vectorUpCrc = new Vector2(0, -1);
                }
            }

            // The winding decides which side a cDirRight offset lands on, so the outline is forced
            // to anticlockwise before any offset is taken.
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }

            double toolDiameter = this.Tool.Diameter;
            double toolRadius = toolDiameter * 0.5;

            // 起点、终点各向内收半刀
            Vector2 edgeVector = GeoMathUtil.GetVectorFromPoints(pointList[0].Position, pointList[pointList.Count - 1].Position);
            // Example: first vertex at X 100, last at X 150, tool radius 3. startPt becomes 103
            // and endPt 147, so the tool's side reaches the slot ends without cutting past them.
            Vector2 startPt = GeoMathUtil.MovePointAlongVector(pointList[0].Position, edgeVector, toolRadius);
            Vector2 endPt = GeoMathUtil.MovePointAlongVector(pointList[pointList.Count - 1].Position, -edgeVector, toolRadius);

            // Only the Y of crossingPoint is used. It is the clearance line, side-avoid distance
            // beyond startPt, on which every ZCoorMillSpeed travel move between passes runs.
            double sideanvoidDis = CommonHelper.GetSideAvoidDistance(this.Tool, paramStation, true);
            Vector2 crossingPoint = GeoMathUtil.MovePointAlongVector(startPt, vectorUpCrc, sideanvoidDis);

            // 断皮距离
            bool hasBrokenSkin = false;
            // allowBig is true, so a setting above the radius is kept. hasBrokenSkin depends only
            // on a positive result; the two adjustments below change only how deep the plunge
            // goes. Example: 0.05 sets hasBrokenSkin, then becomes the radius 3, and a Width of 2
            // caps that at 2.
            double brokenLen = GetHingeStepBrokenLen(tempParam, this.Tool, paramStation, true);
            if (brokenLen > 0)
            {
                hasBrokenSkin = true;
            }
            if (brokenLen <= 0.1)
            {
                brokenLen = toolRadius;
            }
            if (brokenLen > tempParam.Width)
            {
                brokenLen = tempParam.Width;
            }

            #region 清边线段
            List<List<Vector3>> clearEdgeLines = new List<List<Vector3>>();
            double clearedThickness = 0;
            // stepLength is the sideways step between neighbouring passes, taken from the tool
            // diameter and SlotToolSpacing. The clear-edge lines and the inward contours both use
            // it.
            double stepLength = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing, true);
            if (tempParam.ClearEdgeThickness > 0)
            {
                double clearEdgeThickness = tempParam.ClearEdgeThickness;
                // At most 20 clear-edge lines are made, whatever the thickness-to-step ratio.
                int maxLoopCount = 20;
                // The line ends are first moved outward by the radius. Subtracting
                // clearedThickness later puts the tool's inner side clearedThickness inward from
                // the line through startPt. Example: startPt Y 600, radius 3, cleared 2 gives a
                // centre at 601 and an inner side at 598.
                Vector2 clearStart = GeoMathUtil.MovePointAlongVector(startPt, vectorUpCrc, toolRadius);
                Vector2 clearEnd = GeoMathUtil.MovePointAlongVector(endPt, vectorUpCrc, toolRadius);
                // The small tolerance stops a near-zero extra pass caused by floating-point error.
                // Example: thickness 5, step 2 gives passes at 2, 4, then 5 after clamping, so
                // three lines.
                while (maxLoopCount > 0 && clearedThickness < clearEdgeThickness - 5e-05)
                {
                    maxLoopCount--;
                    List<Vector3> clearLine = new List<Vector3>();
                    clearedThickness += stepLength;
                    if (clearedThickness > clearEdgeThickness)
                    {
                        clearedThickness = clearEdgeThickness;
                    }
                    Vector2 lineStart = GeoMathUtil.MovePointAlongVector(clearStart, -vectorUpCrc, clearedThickness);
                    Vector2 lineEnd = GeoMathUtil.MovePointAlongVector(clearEnd, -vectorUpCrc, clearedThickness);
                    clearLine.Add(new Vector3(lineStart.X, lineStart.Y, 0));
                    clearLine.Add(new Vector3(lineEnd.X, lineEnd.Y, 0));
                    clearEdgeLines.Add(clearLine);
                }
            }
            #endregion 清边线段

            #region 向内偏移的轮廓
            // The first contour is offset to the right by the radius, plus 1 when ToolNoClearEdge
            // starts with "T". ToolNoClearEdge must not be null here.
            crc_t crcDir = crc_t.cDirRight;
            double extraOffset = camParam.ToolNoClearEdge.StartsWith("T") ? 1 : 0;
            List<Vector3> resultlist = GeoMathUtil.PoylinePtVsDoCrc(vertexes, crcDir, toolDiameter / 2 + extraOffset, insert_t.TOL_CIRCLE, false);
            List<Vector3> currentLoop = resultlist;
            List<List<Vector3>> loops = new List<List<Vector3>>();
            loops.Add(resultlist);
            // usedLength and usedWidth estimate how much of the slot length and width the contours
            // take up. More contours are added while Length and Width stay larger. Example:
            // diameter 6, step 4, no clear edge gives 10 and 5 to start, and each added contour
            // adds 8 and 4.
            double usedLength = toolDiameter + stepLength;
            double usedWidth = clearedThickness + toolDiameter * 0.5 + stepLength * 0.5;
            int maxOffsetCount = 100;
            if (currentLoop.Count > 1 && tempParam.Length > usedLength && tempParam.Width > usedWidth)
            {
                bool lastLoop = false;
                // The loop stops after 100 contours, when a contour has two or fewer points, or
                // when the slot size is used up.
                while (maxOffsetCount > 0 && currentLoop.Count > 2 && tempParam.Length > usedLength && tempParam.Width > usedWidth)
                {
                    maxOffsetCount--;
                    // Each new contour is the previous one offset by one step, so the contours
                    // nest inward.
                    List<Vector3> nextLoop = GeoMathUtil.PoylinePtVsDoCrc(currentLoop, crcDir, stepLength, insert_t.TOL_CIRCLE, false);
                    usedWidth += stepLength;
                    usedLength += stepLength * 2;
                    // When a full step makes the contour collapse, one half-step offset is tried
                    // instead. lastLoop then ends the loop after this pass, whether or not that
                    // offset survives.
                    if (nextLoop.Count <= 1)
                    {
                        nextLoop = GeoMathUtil.PoylinePtVsDoCrc(currentLoop, crcDir, stepLength * 0.5, insert_t.TOL_CIRCLE, false);
                        lastLoop = true;
                        usedWidth = -stepLength * 0.5;
                        usedLength = -stepLength;
                    }
                    // Collapsed offsets are thrown away, and currentLoop stays on the last valid
                    // contour.
                    if (nextLoop.Count > 1)
                    {
                        loops.Add(nextLoop);
                        currentLoop = nextLoop;
                    }
                    if (lastLoop)
                    {
                        break;
                    }
                }
            }
            else if (currentLoop.Count <= 1)
            {
                // If the very first offset collapses, the tool is too large for the slot outline,
                // and a localized CamException is raised instead of returning points.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
            }
            // The list is reversed so the innermost contour is cut first and the outline-sized
            // contour last.
            loops.Reverse();
            #endregion 向内偏移的轮廓

            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            #region 清边加工点
            // clearEdgeFlag 0 alternates the line direction, 1 reverses every line, and 2 keeps
            // every line running from the start side to the end side. The pick also depends on the
            // frame and on whether startPt lies left of endPt. Example: CleanEdgeDirection 1 with
            // startPt.X < endPt.X gives 2 in the Down frame, so lines run toward +X. In the Up
            // frame it gives 1, so lines run toward -X.
            int clearEdgeFlag = 0;
            if (tempParam.CleanEdgeDirection == 1)
            {
                if (faceFlag == OperatePlaneFlags.FramePlaneDown)
                {
                    clearEdgeFlag = startPt.X < endPt.X ? 2 : 1;
                }
                else if (faceFlag == OperatePlaneFlags.FramePlaneUp)
                {
                    clearEdgeFlag = startPt.X < endPt.X ? 1 : 2;
                }
            }
            else if (tempParam.CleanEdgeDirection == 2)
            {
                if (faceFlag == OperatePlaneFlags.FramePlaneDown)
                {
                    clearEdgeFlag = startPt.X < endPt.X ? 1 : 2;
                }
                else if (faceFlag == OperatePlaneFlags.FramePlaneUp)
                {
                    clearEdgeFlag = startPt.X < endPt.X ? 2 : 1;
                }
            }

            // The lines are reversed in place inside clearEdgeLines, so each list's direction
            // after this loop is its cutting direction.
            for (int i = 0; i < clearEdgeLines.Count; i++)
            {
                List<Vector3> clearLine = clearEdgeLines[i];
                // In alternating mode the odd lines are reversed, so each pass begins where the
                // last one ended and no retract is needed.
                if (clearEdgeFlag == 0)
                {
                    if (i % 2 == 1)
                    {
                        clearLine.Reverse();
                    }
                }
                else if (clearEdgeFlag == 1)
                {
                    clearLine.Reverse();
                }
                Vector3 lineFirst = clearLine[0];
                // In one-way mode each later line gets a lift to the crossing Y over the last
                // point, a travel move to above the next start, and an entry at ScriptMillSpeed.
                if (i > 0)
                {
                    if (clearEdgeFlag == 1 || clearEdgeFlag == 2)
                    {
                        Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, crossingPoint.Y, lastPoint.Z), SpeedType.ZCoorMillSpeed, false, 0));
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lineFirst.X, crossingPoint.Y, lastPoint.Z), SpeedType.ZCoorMillSpeed, false, 0));
                        machinePositions.Add(new MachiningSpeedPoint(lineFirst, SpeedType.ScriptMillSpeed, false, 0));
                    }
                }
                // The clear-edge points carry ClearEdgeSpeed with the parameter's own speed value
                // rather than the tool's milling speed.
                clearLine.ForEach(t => { machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.ClearEdgeSpeed, false, tempParam.ClearEdgeSpeed)); });
                // After the last line the tool moves back to the crossing Y at Z 0, so the contour
                // stage starts from the clearance line.
                if (i == clearEdgeLines.Count - 1)
                {
                    Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, crossingPoint.Y, 0), SpeedType.ZCoorMillSpeed, false, 0));
                }
            }
            #endregion 清边加工点

            #region 断皮加工点
            // The broken-skin cuts are built separately and later placed in front of everything
            // else.
            List<MachiningSpeedPoint> brokenSkinPoints = new List<MachiningSpeedPoint>();
            if (hasBrokenSkin)
            {
                List<Vector2> brokenSkinEnds = new List<Vector2>() { startPt, endPt };
                // The two ends are ordered so that the second end lies nearer the first clear-edge
                // point. The second plunge then leads straight into the clear-edge lines.
                // machinePositions[0] is still the first clear-edge point here, because the
                // broken-skin points have not been inserted yet.
                if (clearEdgeLines.Count > 0)
                {
                    Vector3 firstPoint = machinePositions[0].Point;
                    if (Math.Abs(firstPoint.X - brokenSkinEnds[0].X) < Math.Abs(firstPoint.X - brokenSkinEnds[1].X))
                    {
                        brokenSkinEnds.Reverse();
                    }
                }
                // The plunge centre is brokenLen inward from startPt, shifted back by the radius.
                // For a +Y clearance side, an edge at Y 600 with brokenLen 3 and radius 3 gives a
                // centre at 600, so the tool's inner side reaches 597.
                double brokenOffset = curFaceForAlignment == OperatePlaneFlags.FramePlaneBack ? -toolRadius : toolRadius;
                Vector2 brokenPoint = GeoMathUtil.MovePointAlongVector(startPt, -vectorUpCrc, brokenLen);
                // At each end the tool travels along the crossing line, plunges to the broken-skin
                // line at BrokenSkinSpeed and, at the first end, comes back out. The second end
                // stays down when clear-edge lines follow.
                brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[0].X, crossingPoint.Y, 0), SpeedType.ZCoorMillSpeed, false, 0));
                brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[0].X, brokenPoint.Y + brokenOffset, 0), SpeedType.BrokenSkinSpeed, false, tempParam.BrokenSkinSpeed));
                brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[0].X, crossingPoint.Y, 0), SpeedType.ZCoorMillSpeed, false, 0));
                brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[1].X, crossingPoint.Y, 0), SpeedType.ZCoorMillSpeed, false, 0));
                brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[1].X, brokenPoint.Y + brokenOffset, 0), SpeedType.BrokenSkinSpeed, false, tempParam.BrokenSkinSpeed));
                // Without clear-edge lines, the tool also leaves the second plunge back to the
                // crossing line before the contours begin.
                if (clearEdgeLines.Count < 1)
                {
                    brokenSkinPoints.Add(new MachiningSpeedPoint(new Vector3(brokenSkinEnds[1].X, crossingPoint.Y, 0), SpeedType.ZCoorMillSpeed, false, 0));
                }
            }
            // Inserting at index 0 makes the broken-skin cuts run before the clear-edge lines and
            // the contours.
            machinePositions.InsertRange(0, brokenSkinPoints);
            #endregion 断皮加工点

            // On the front face, settings 1 and 2 are swapped; 0 and any other value stay as they
            // are.
            int forwardbacklogFlag = camParam.ForwardOrBackwardMilling;
            if (curMachineFace == OperatePlaneFlags.FramePlaneFront)
            {
                switch (forwardbacklogFlag)
                {
                    case 1:
                        forwardbacklogFlag = 2;
                        break;
                    case 2:
                        forwardbacklogFlag = 1;
                        break;
                    default:
                        break;
                }
            }

            for (int i = 0; i < loops.Count; i++)
            {
                List<Vector3> loop = loops[i];
                // Setting 0 reverses the odd contours so they alternate, 2 reverses every contour,
                // and 1 keeps them as offset. The reversal is done in place.
                if (forwardbacklogFlag == 0)
                {
                    if (i % 2 == 1)
                    {
                        loop.Reverse();
                    }
                }
                else if (forwardbacklogFlag == 2)
                {
                    loop.Reverse();
                }
                Vector3 loopFirst = loop[0];
                // The first contour is reached by travelling along the crossing line to above its
                // first point. The contour points then follow directly.
                if (i == 0)
                {
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(loopFirst.X, crossingPoint.Y, loopFirst.Z), SpeedType.ZCoorMillSpeed, false, 0));
                }
                else if (forwardbacklogFlag == 1 || forwardbacklogFlag == 2)
                {
                    Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, crossingPoint.Y, lastPoint.Z), SpeedType.ZCoorMillSpeed, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(loopFirst.X, crossingPoint.Y, lastPoint.Z), SpeedType.ZCoorMillSpeed, false, 0));
                    machinePositions.Add(new MachiningSpeedPoint(loopFirst, SpeedType.ScriptMillSpeed, false, 0));
                }
                // The contour points use MillSpeed with the tool's MachingSpeed.
                loop.ForEach(t => { machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.MillSpeed, false, this.Tool.MachingSpeed)); });
            }

            // The flat path ends with a move back to the crossing line above its last point.
            Vector3 endPoint = machinePositions[machinePositions.Count - 1].Point;
            machinePositions.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, crossingPoint.Y, endPoint.Z), SpeedType.ZCoorMillSpeed, false, 0));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();

            double camParamDepth = tempParam.Depth;
            double toolSafeDist = this.Tool.SafeDist;
            if (machinePositions.Count > 0)
            {
                double finishedDepth = 0;
                // 把加工坐标系转为板件坐标系 进行分层
                //*深度分层*
                double layeringDepth = CommonPosUtil.GetCutDepthForTool(this.Tool, paramStation, direction, false);
                // The layer count rounds up, and the last layer is clamped to the full depth.
                // Example: Depth 11 with 4 per layer gives layers at -4, -8 and -11, each a full
                // copy of the flat path.
                int layeringLint = (int)Math.Ceiling(camParamDepth / layeringDepth);
                Vector3 safeHeightZero = new Vector3(0, 0, toolSafeDist);
                for (int i = 0; i < layeringLint; i++)
                {
                    finishedDepth += layeringDepth;
                    if (finishedDepth > camParamDepth)
                    {
                        finishedDepth = camParamDepth;
                    }
                    Vector3 zCoor = new Vector3(0, 0, (-finishedDepth));
                    machinePositions.ForEach(p =>
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, false, p.MillingSpeed));
                    });
                }

                // A point at SafeDist above the first XY opens the path, and one above the last XY
                // closes it. Both are at Z measured before the face mapping.
                machinePositionsResult.Insert(0,
                new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + safeHeightZero,
                SpeedType.ZCoorMillSpeed, false, 0));
                machinePositionsResult.Add(
                new MachiningSpeedPoint(new Vector3(machinePositions[machinePositions.Count - 1].Point.X,
                machinePositions[machinePositions.Count - 1].Point.Y, 0) + safeHeightZero,
                SpeedType.ZCoorMillSpeed, false, 0));
            }

            Vector3 arc = new Vector3(0, 0, 0);
            int dir = 1;

            OperatePlaneFlags flagNewFace = tempParam.CurMachiningFace;
            double thickness = currentPanel.Thickness;
            double maxX = currentPanel.MaxX;
            double minX = currentPanel.MinX;
            double maxY = currentPanel.MaxY;
            double minY = currentPanel.MinY;
            double length = currentPanel.Length;
            double width = currentPanel.Width;

            if (flagNewFace == OperatePlaneFlags.FramePlaneNothing)
            {
                flagNewFace = tempParam.Direction;
            }

            // On the front face the surface sits at Z = thickness, so depths shift up. Thickness
            // 18 maps -4 to 14 and a safe height of 20 to 38. On the back face Z is negated with
            // the surface at 0, so -4 becomes 4 and 20 becomes -20.
            if (flagNewFace == OperatePlaneFlags.FramePlaneFront || flagNewFace == OperatePlaneFlags.FramePlaneBack)
            {
                if (flagNewFace == OperatePlaneFlags.FramePlaneFront)
                {
                    arc = new Vector3(0, 0, thickness);
                    dir = 1;
                }
                else if (flagNewFace == OperatePlaneFlags.FramePlaneBack)
                {
                    arc = new Vector3(0, 0, 0);
                    dir = -1;
                }

                for (int o1 = 0; o1 < machinePositionsResult.Count; o1++)
                {
                    Vector3 o2 = machinePositionsResult[o1].Point;
                    Vector3 end = new Vector3(o2.X, o2.Y, dir * o2.Z) + arc;
                    machinePositionsResult[o1] = new MachiningSpeedPoint(end, machinePositionsResult[o1].SpeedType, machinePositionsResult[o1].CanXYZGanged, machinePositionsResult[o1].MillingSpeed);
                }

                // When Direction is not Down, the points are rotated by the angle from Down to the
                // direction read dynamically from slotBase.ParamObj. Only the point list of the
                // returned pair is kept.
                if (camParam.Direction != OperatePlaneFlags.FramePlaneDown)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FramePlaneDown, ((dynamic)slotBase.ParamObj).Direction);
                    machinePositionsResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, currentPanel, machinePositionsResult).Item2;
                }

                return machinePositionsResult;
            }

            // 之前是回退 是记录在 currentPanel里的 现在回退清掉了 所以这里不需要恢复到原来的加工坐标系,但防止一些特殊机型么 保留向四个面恢复代码
            double offsetDistance = tempParam.OffsetDistance;
            List<MachiningSpeedPoint> machinePositions2 = new List<MachiningSpeedPoint>();

            #region 统一方向 转换为统一的加工坐标系
            // additionalV places the machining face along its normal: the matching panelSimple
            // edge moved inward by OffsetDistance. Example: Down face with MaxY 600 and
            // OffsetDistance 10 gives 590. A face outside these four leaves it at 0.
            double additionalV = 0;
            switch (curMachineFace)
            {
                case OperatePlaneFlags.FramePlaneUp:
                    additionalV = panelSimple.MinY + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneDown:
                    additionalV = panelSimple.MaxY - offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneLeft:
                    additionalV = panelSimple.MinX + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneRight:
                    additionalV = panelSimple.MaxX - offsetDistance;
                    break;
            }

            // Each point is mapped from the frame it was built in (faceFlag, with currentPanel
            // bounds) onto curMachineFace, with panelSimple bounds passed as the original U/V
            // limits.
            foreach (var point in machinePositionsResult)
            {
                Vector2 point2d = new Vector2(point.Point.X, point.Point.Y);
                Vector3 newPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(direction1: faceFlag, faceFlag: curMachineFace, additionalV: additionalV, additionalU: 0, point: point2d, pointZ: point.Point.Z,
                                            minU: minX, minV: minY, maxU: maxX, maxV: maxY, originalMinU: panelSimple.MinX, originalMinV: panelSimple.MinY, originalMaxU: panelSimple.MaxX, originalMaxV: panelSimple.MaxY, width: width, length: length);
                machinePositions2.Add(new MachiningSpeedPoint(new Vector3(newPoint.X, newPoint.Y, newPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
            }
            #endregion
            return machinePositions2;
        }
        #endregion
        #region 铰链槽加工点集合
        /// <summary>
        /// A1
        /// 背向加工点集合
        /// </summary>
		/// <returns>消息点集合</returns>
		private List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsClearEdge()
        {
            // This builder has the same setup as the pocketing one, but cuts a single contour at
            // the tool radius: no clear-edge lines, no broken skin and no inward steps.
            var camParam = (CDoorHingeParam)this.ParamSource;
            var flagOldFace = camParam.Direction;
            var curFaceForAlignment = camParam.CurFace;
            var curMachineFace = camParam.CurMachiningFace;

            OperatePlaneFlags faceFlag = flagOldFace;

            bool direction = false;

            #region 根据机器类型 判断加工坐标系

            // As in the pocketing builder, a missing machining face falls back to Direction and
            // switches the layer depth rule through direction.
            if (curMachineFace == OperatePlaneFlags.FramePlaneNothing)
            {
                curMachineFace = camParam.Direction;
                direction = true;
            }

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> tempResult = null;

            if (curMachineFace == OperatePlaneFlags.FramePlaneFront || curMachineFace == OperatePlaneFlags.FramePlaneBack)
            {
                faceFlag = OperatePlaneFlags.FramePlaneDown;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }
            else
            {
                faceFlag = OperatePlaneFlags.FramePlaneUp;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }

            List<LwPolylineVertex> pointList = tempResult.Item2;

            List<Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(tempResult.Item2, false, true);

            PanelSimpleForRotate currentPanel = tempResult.Item1;

            CDoorHingeParam tempParam = (CDoorHingeParam)tempResult.Item3;

            #endregion 根据机器类型 判断加工坐标系


            // The clearance direction is chosen the same way as in the pocketing builder. Here it
            // only sets the crossing line.
            Vector2 vectorUpCrc = new Vector2(0, 1);
            if (curMachineFace != OperatePlaneFlags.FramePlaneFront && curMachineFace != OperatePlaneFlags.FramePlaneBack)
            {
                if (curFaceForAlignment == OperatePlaneFlags.FramePlaneBack)
                {
                    vectorUpCrc = new Vector2(0, -1);
                }
            }

            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }

            double toolDiameter = this.Tool.Diameter;

            // The start and end are the raw first and last vertices, with no half-tool inset,
            // because the contour itself is offset by the radius.
            var startPt = pointList[0].Position;
            var endPt = pointList[pointList.Count - 1].Position;

            double sideanvoidDis = CommonHelper.GetSideAvoidDistance(this.Tool, paramStation, true);

            Vector2 crossingPoint = GeoMathUtil.MovePointAlongVector(startPt, vectorUpCrc, sideanvoidDis);

            List<Vector3> resultlist = GeoMathUtil.PoylinePtVsDoCrc(vertexes, 0, toolDiameter / 2, insert_t.TOL_CIRCLE, false);// 刀向左偏移

            // On the front face 1 and 2 are swapped; below, only 2 reverses the contour, so 0 and
            // 1 both keep the offset order.
            int forwardbacklogFlag = camParam.ForwardOrBackwardMilling;

            if (curMachineFace == OperatePlaneFlags.FramePlaneFront)
            {
                switch (forwardbacklogFlag)
                {
                    case 1:
                        forwardbacklogFlag = 2;
                        break;
                    case 2:
                        forwardbacklogFlag = 1;
                        break;
                    default:
                        break;
                }
            }

            if (forwardbacklogFlag == 2)
            {
                resultlist.Reverse();
            }

            // The entry is a travel along the crossing line to above the contour start, then a
            // ScriptMillSpeed move down onto it.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>()
            {
               new MachiningSpeedPoint(new Vector3(resultlist[0].X, crossingPoint.Y, resultlist[0].Z), SpeedType.ZCoorMillSpeed,false,0),
               new MachiningSpeedPoint(resultlist[0], SpeedType.ScriptMillSpeed,false,0)
            };

            // The contour start appears again at MillSpeed right after the entry point, so the
            // whole contour is cut at the tool speed.
            resultlist.ForEach(t => { machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.MillSpeed, false, this.Tool.MachingSpeed)); });

            // The path ends by leaving the contour back to the crossing line.
            machinePositions.Add(
                new MachiningSpeedPoint(new Vector3(resultlist[resultlist.Count - 1].X, crossingPoint.Y,
                resultlist[resultlist.Count - 1].Z), SpeedType.ZCoorMillSpeed, false, 0));

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();

            double camParamDepth = tempParam.Depth;
            double toolSafeDist = this.Tool.SafeDist;
            if (machinePositions.Count > 0)
            {
                double finishedDepth = 0;
                // 把加工坐标系转为板件坐标系 进行分层
                //*深度分层*
                double layeringDepth = CommonPosUtil.GetCutDepthForTool(this.Tool, paramStation, direction, false);
                // Each layer after the first begins with a lift to safe height over the last
                // point. Every layer then moves to safe height over the first point and runs the
                // flat path at its depth. Three layers give: safe, layer 1, lift, safe, layer 2,
                // lift, safe, layer 3, then a final safe point.
                int layeringLint = (int)Math.Ceiling(camParamDepth / layeringDepth);
                Vector3 safeHeightZero = new Vector3(0, 0, toolSafeDist);
                for (int i = 0; i < layeringLint; i++)
                {
                    finishedDepth += layeringDepth;
                    if (finishedDepth > camParamDepth)
                    {
                        finishedDepth = camParamDepth;
                    }
                    Vector3 zCoor = new Vector3(0, 0, (-finishedDepth));
                    // This if has no braces, so it guards only the lift; the safe point over the
                    // path start is added for every layer.
                    if (machinePositionsResult.Count > 0)
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositionsResult[machinePositionsResult.Count - 1].Point.X, machinePositionsResult[machinePositionsResult.Count - 1].Point.Y, 0) + safeHeightZero,
                        SpeedType.ZCoorMillSpeed, false, 0));
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + safeHeightZero,
                        SpeedType.ZCoorMillSpeed, false, 0));

                    machinePositions.ForEach(p =>
                    {
                        // Unlike the pocketing builder, the CanXYZGanged flag of each point is
                        // kept through the layering.
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                    });
                }

                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[machinePositions.Count - 1].Point.X, machinePositions[machinePositions.Count - 1].Point.Y, 0) + safeHeightZero,
                    SpeedType.ZCoorMillSpeed, false, 0));
            }

            Vector3 arc = new Vector3(0, 0, 0);
            int dir = 1;

            OperatePlaneFlags flagNewFace = tempParam.CurMachiningFace;
            double thickness = currentPanel.Thickness;
            double maxX = currentPanel.MaxX;
            double minX = currentPanel.MinX;
            double maxY = currentPanel.MaxY;
            double minY = currentPanel.MinY;
            double length = currentPanel.Length;
            double width = currentPanel.Width;

            if (flagNewFace == OperatePlaneFlags.FramePlaneNothing)
            {
                flagNewFace = tempParam.Direction;
            }

            // The front/back Z mapping and the optional rotation work the same as in the pocketing
            // builder.
            if (flagNewFace == OperatePlaneFlags.FramePlaneFront || flagNewFace == OperatePlaneFlags.FramePlaneBack)
            {
                if (flagNewFace == OperatePlaneFlags.FramePlaneFront)
                {
                    arc = new Vector3(0, 0, thickness);
                    dir = 1;
                }
                else if (flagNewFace == OperatePlaneFlags.FramePlaneBack)
                {
                    arc = new Vector3(0, 0, 0);
                    dir = -1;
                }

                for (int o1 = 0; o1 < machinePositionsResult.Count; o1++)
                {
                    Vector3 o2 = machinePositionsResult[o1].Point;
                    Vector3 end = new Vector3(o2.X, o2.Y, dir * o2.Z) + arc;
                    machinePositionsResult[o1] = new MachiningSpeedPoint(end, machinePositionsResult[o1].SpeedType, machinePositionsResult[o1].CanXYZGanged, machinePositionsResult[o1].MillingSpeed);
                }

                if (camParam.Direction != OperatePlaneFlags.FramePlaneDown)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FramePlaneDown, ((dynamic)slotBase.ParamObj).Direction);
                    machinePositionsResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, currentPanel, machinePositionsResult).Item2;
                }

                return machinePositionsResult;
            }

            // 之前是回退 是记录在 currentPanel里的 现在回退清掉了 所以这里不需要恢复到原来的加工坐标系,但防止一些特殊机型么 保留向四个面恢复代码
            double offsetDistance = tempParam.OffsetDistance;
            List<MachiningSpeedPoint> machinePositions2 = new List<MachiningSpeedPoint>();

            #region 统一方向 转换为统一的加工坐标系
            // The face offset and point mapping for the other four faces match the pocketing
            // builder.
            double additionalV = 0;
            switch (curMachineFace)
            {
                case OperatePlaneFlags.FramePlaneUp:
                    additionalV = panelSimple.MinY + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneDown:
                    additionalV = panelSimple.MaxY - offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneLeft:
                    additionalV = panelSimple.MinX + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneRight:
                    additionalV = panelSimple.MaxX - offsetDistance;
                    break;
            }

            foreach (var point in machinePositionsResult)
            {
                Vector2 point2d = new Vector2(point.Point.X, point.Point.Y);
                Vector3 newPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(direction1: faceFlag, faceFlag: curMachineFace, additionalV: additionalV, additionalU: 0, point: point2d, pointZ: point.Point.Z,
                                            minU: minX, minV: minY, maxU: maxX, maxV: maxY, originalMinU: panelSimple.MinX, originalMinV: panelSimple.MinY, originalMaxU: panelSimple.MaxX, originalMaxV: panelSimple.MaxY, width: width, length: length);
                machinePositions2.Add(new MachiningSpeedPoint(new Vector3(newPoint.X, newPoint.Y, newPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
            }
            #endregion
            return machinePositions2;
        }
        /// <summary>
		/// A4 横向分层加工 - 圆形铰孔
		/// </summary>
		/// <returns>消息点集合</returns>
		private List<MachiningSpeedPoint> GetCircularMachingPoints()
        {
            var camParam = (CDoorHingeParam)this.ParamSource;
            var flagOldFace = camParam.Direction;
            var curFaceForAlignment = camParam.CurFace;
            var curMachineFace = camParam.CurMachiningFace;
            // rangeLength and width start as the slot size and shrink as contours are added, so
            // they track the still uncut inner rectangle.
            double rangeLength = camParam.Length;
            double width = camParam.Width;

            // angle stays 0, so the final centre stroke lies along X when the length dominates and
            // along Y otherwise.
            double angle = 0;
            OperatePlaneFlags faceFlag = flagOldFace;
            // No direction flag is kept here; the layer depth is later always requested with true.
            if (curMachineFace == OperatePlaneFlags.FramePlaneNothing)
            {
                curMachineFace = camParam.Direction;
            }

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> tempResult = null;

            if (curMachineFace == OperatePlaneFlags.FramePlaneFront || curMachineFace == OperatePlaneFlags.FramePlaneBack)
            {
                faceFlag = OperatePlaneFlags.FramePlaneDown;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }
            else
            {
                faceFlag = OperatePlaneFlags.FramePlaneUp;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }

            List<LwPolylineVertex> pointList = tempResult.Item2;
            List<Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(tempResult.Item2, false, true);

            // A copy of the first vertex is appended to close the outline before it is offset.
            vertexes.Add(new Vector3(vertexes[0].X, vertexes[0].Y, vertexes[0].Z));
            PanelSimpleForRotate currentPanel = tempResult.Item1;

            CDoorHingeParam tempParam = (CDoorHingeParam)tempResult.Item3;

            // The centre is the middle of the outline's bounding box, and it is used when the
            // contours shrink to nothing.
            double xMinValueForTemp = vertexes.Min(p => p.X);
            double xMaxValueForTemp = vertexes.Max(p => p.X);
            double yMinValueForTemp = vertexes.Min(p => p.Y);
            double yMaxValueForTemp = vertexes.Max(p => p.Y);
            Vector3 centerPointTemp = new Vector3();
            centerPointTemp.Z = 0;
            centerPointTemp.X = (xMinValueForTemp + xMaxValueForTemp) / 2;
            centerPointTemp.Y = (yMinValueForTemp + yMaxValueForTemp) / 2;
            // 由于最终计算时使用了负方向的偏置 所以走刀方向永远是顺时针 ---> 由于 最终计算时 在多边形那段代码使用了负方向的偏置 所以走刀方向永远是顺时针 但是需要确保方向正确 所以有了下面的代码
            crc_t crcDir = crc_t.cDirRight;
            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }
            // valueForTemp is true only for setting 3 on non-front faces. On the front face 3 and
            // 4 are swapped, and every other value gives false.
            bool valueForTemp = camParam.ForwardOrBackwardMilling == 3;
            if (camParam.ForwardOrBackwardMilling == 4)
            {
                valueForTemp = false;
            }
            if (curMachineFace == OperatePlaneFlags.FramePlaneFront)
            {
                switch (camParam.ForwardOrBackwardMilling)
                {
                    case 3:
                        valueForTemp = false;
                        break;

                    case 4:
                        valueForTemp = true;
                        break;

                    default:
                        break;
                }
            }
            // Reversing the outline and switching to a left offset gives the same contour shape,
            // but travelled the other way round. So this choice only sets the cutting direction.
            if (!valueForTemp)
            {
                crcDir = crc_t.cDirLeft;
                vertexes.Reverse();
            }
            double safeDist = this.Tool.SafeDist;
            double toolDia = this.Tool.Diameter;
            // obsDis adds 1 of extra clearance to the first contour only.
            double obsDis = 1;// 放一个障碍距离

            #region 向内偏移实现分层

            var originalResultPoint3DList = new List<List<Vector3>>();

            // initCorssingDistance is half the smaller slot side: how far the cutting must reach
            // from the outline toward the middle.
            double crcDist = toolDia / 2 + obsDis;// 偏置按半刀加障碍距离
            double initCorssingDistance = Math.Min(rangeLength, width) / 2;

            // 先加取耳位点
            List<Vector3> earResultlist = new List<Vector3>();
            // Example: Length 35, Width 20, diameter 6. The half-width 10 exceeds 4, so a contour
            // is offset by 4; the tool's inner side then sits 7 from the outline, leaving 3, and
            // the uncut rectangle becomes 21 by 6. If the half-width is not larger, no contour is
            // made and the path reduces to the centre point.
            if (initCorssingDistance > crcDist)
            {
                GeoMathUtil.PoylinePtVsDoCrcJudgeException(vertexes, ref earResultlist, crcDir, crcDist, insert_t.TOL_CIRCLE);

                initCorssingDistance -= (toolDia + obsDis);

                rangeLength -= toolDia * 2 + obsDis * 2;
                width -= toolDia * 2 + obsDis * 2;

                originalResultPoint3DList.Add(earResultlist);
            }

            #region 转圈加工

            bool noClearEdge = true;
            // Further contours step by stepCrcLen, from the tool diameter and SlotToolSpacing.
            var stepCrcLen = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing, noClearEdge);
            crcDist = stepCrcLen;

            bool resultHalf = false;
            // The pass count rounds up, so a remaining 3 with step 4 gives one more iteration.
            int resultLoopCount = (int)Math.Ceiling(initCorssingDistance / stepCrcLen);

            for (int i = 0; i < resultLoopCount; i++)
            {
                if (originalResultPoint3DList.Count >= 1)
                {
                    // On the last iteration, if the remaining distance minus 0.1 is below half a
                    // step, no more contours are made and a centre stroke finishes instead.
                    // Example: remaining 1.5, step 4 gives 1.4 < 2, so it stops. A remaining 3
                    // gives 2.9, so a full contour is added and the remaining becomes -1.
                    if (i == resultLoopCount - 1 && initCorssingDistance - 0.1 < crcDist / 2)
                    {
                        resultHalf = true;
                        break;
                    }
                    else
                    {
                        List<Vector3> tempresultlist = new List<Vector3>();

                        // Each contour is offset from the previous one by one step; the routine
                        // fills tempresultlist through the ref parameter.
                        GeoMathUtil.PoylinePtVsDoCrcJudgeException(originalResultPoint3DList[originalResultPoint3DList.Count - 1], ref tempresultlist, crcDir, crcDist, insert_t.TOL_CIRCLE);

                        initCorssingDistance -= crcDist;

                        rangeLength -= (crcDist * 2);
                        width -= (crcDist * 2);
                        originalResultPoint3DList.Add(tempresultlist);
                    }
                }
            }

            // The centre stroke is only built when the contour loop stopped early and at least one
            // contour exists.
            if (resultHalf && originalResultPoint3DList.Count > 0)
            {
                List<Vector3> halfEndList = new List<Vector3>();
                double maxSizeForHalfList = Math.Max(rangeLength, width);

                // If the longer remaining side is below twice the diameter plus 0.1, a single
                // centre point is enough. With diameter 6, a side of 12 gives a point and 21 gives
                // a stroke.
                if ((maxSizeForHalfList - toolDia - 0.1) < toolDia)
                {
                    halfEndList.Add(centerPointTemp);
                }
                else
                {
                    Vector3 firstPoint;
                    Vector3 secondPoint;

                    // 以长边为主
                    if (rangeLength > width)
                    {
                        // The stroke runs along the longer side through the centre, with endpoints
                        // half of the remaining rangeLength away. Example: centre X 50 and
                        // rangeLength 21 with angle 0 put the first endpoint at X 60.5 and the
                        // second the same distance on the other side.
                        firstPoint = new Vector3(
                            centerPointTemp.X + Math.Cos(angle * 0.017453292519943295) * rangeLength / 2,
                            centerPointTemp.Y + Math.Sin(angle * 0.017453292519943295) * rangeLength / 2,
                            0);
                        secondPoint = new Vector3(
                                centerPointTemp.X + Math.Cos((angle + 180) * 0.017453292519943295) * rangeLength / 2,
                                centerPointTemp.Y + Math.Sin((angle + 180) * 0.017453292519943295) * rangeLength / 2,
                                0);
                    }
                    else // 这时候选择短边做为主边
                    {
                        // When width is not smaller, the stroke runs across, at right angles to
                        // angle, over half the remaining width on each side of the centre.
                        firstPoint = new Vector3(
                            centerPointTemp.X + Math.Cos((angle + 90) * 0.017453292519943295) * width / 2,
                            centerPointTemp.Y + Math.Sin((angle + 90) * 0.017453292519943295) * width / 2,
                            0);
                        secondPoint = new Vector3(
                            centerPointTemp.X + Math.Cos((angle - 90) * 0.017453292519943295) * width / 2,
                            centerPointTemp.Y + Math.Sin((angle - 90)  * 0.017453292519943295) * width / 2,
                            0);
                    }

                    // lastPoint is the final point of the innermost contour. The nearer endpoint
                    // goes in first and the list is then reversed, so the stroke ends at the
                    // endpoint beside that contour.
                    Vector3 lastPoint = originalResultPoint3DList.LastOrDefault().LastOrDefault();
                    // 以最后一点到新生成的箭头点的距离判断 对新生成的两个箭头插入到列表的顺序
                    if (Vector3.DistanceXY(lastPoint, firstPoint) < Vector3.DistanceXY(lastPoint, secondPoint))
                    {
                        halfEndList.Add(firstPoint);
                        halfEndList.Add(secondPoint);
                    }
                    else
                    {
                        halfEndList.Add(secondPoint);
                        halfEndList.Add(firstPoint);
                    }
                    halfEndList.Reverse();
                }

                originalResultPoint3DList.Add(halfEndList);
            }

            // The start point is the first point of the last list, either the stroke or the
            // innermost contour. It falls back to the bounding-box centre when the list is empty.
            Vector3 resultInsertCenterPoint = centerPointTemp;
            if (originalResultPoint3DList.Count > 0 && originalResultPoint3DList[originalResultPoint3DList.Count - 1].Count > 0)
            {
                resultInsertCenterPoint = originalResultPoint3DList[originalResultPoint3DList.Count - 1][0];
            }
            // The same point is placed at both ends. After the reversal the path starts there,
            // runs from the middle out to the first contour and returns to it, so each deeper
            // layer starts directly below the previous start.
            originalResultPoint3DList.Insert(0, new List<Vector3>() { resultInsertCenterPoint });
            originalResultPoint3DList.Add(new List<Vector3>() { resultInsertCenterPoint });

            #endregion 转圈加工

            // 倒序操作
            originalResultPoint3DList.Reverse();
            #endregion 向内偏移实现分层

            //转换点集合为相对于原始：最长在前 最短在后
            List<List<Vector3>> forthPoints = new List<List<Vector3>>();
            // safeHeight is added to XY points at Z 0, so safe moves sit at SafeDist above the
            // surface before the face mapping.
            Vector3 safeHeight = new Vector3(0, 0, safeDist);

            //*深度分层*
            // 把加工坐标系转为板件坐标系 进行分层
            double layeringDepth = CommonPosUtil.GetCutDepthForTool(this.Tool, paramStation, true, false);

            double resultDepth = camParam.Depth;

            // The layer count rounds up, and the last layer is clamped to Depth. Example: Depth 10
            // with 4 per layer gives -4, -8 and -10.
            int layeringLint = (int)Math.Ceiling(resultDepth / layeringDepth);

            // The Source lists hold per-layer moves built from forthPoints, and the Middle lists
            // hold the main cut. Both get exactly one entry per layer, so their indices match when
            // they are merged.
            List<List<MachiningSpeedPoint>> machinePositionsForthSource = new List<List<MachiningSpeedPoint>>();
            List<List<MachiningSpeedPoint>> machinePositionsForthMiddle = new List<List<MachiningSpeedPoint>>();

            double finishedDepth = 0;

            for (int i = 0; i < layeringLint; i++)
            {
                finishedDepth += layeringDepth;
                if (finishedDepth > resultDepth)
                {
                    finishedDepth = resultDepth;
                }
                Vector3 zCoor = new Vector3(0, 0, (-finishedDepth));
                Vector3 zCoorAndSafeDist = new Vector3(0, 0, (zCoor.Z) + finishedDepth + safeDist);

                List<MachiningSpeedPoint> machinePositionsEdgeList = new List<MachiningSpeedPoint>();

                // Each list in forthPoints after the first is preceded by a lift and a safe-height
                // move to its start, and its points are added at the layer depth.
                foreach (var item in forthPoints)
                {
                    if (machinePositionsEdgeList.Count > 0 && item.Count > 0)
                    {
                        // 之前 起点为安全高 现在加工层切 起点（偏移后提刀）->新点（下刀）
                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(machinePositionsEdgeList[machinePositionsEdgeList.Count - 1].Point.X, machinePositionsEdgeList[machinePositionsEdgeList.Count - 1].Point.Y, 0) + safeHeight, SpeedType.ScriptMillSpeed, false, 0));
                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(item[0].X, item[0].Y, 0) + safeHeight, SpeedType.ZCoorMillSpeed, false, 0));
                    }
                    item.ForEach(pp =>
                    {
                        machinePositionsEdgeList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.MillSpeed, false, 0));
                    });
                }
                if (machinePositionsEdgeList.Count > 0)
                {
                    // The first point of a layer list is re-marked ScriptMillSpeed so the move
                    // into it uses the entry speed.
                    machinePositionsEdgeList[0] = new MachiningSpeedPoint(machinePositionsEdgeList[0].Point, SpeedType.ScriptMillSpeed, machinePositionsEdgeList[0].CanXYZGanged, 0);
                }

                machinePositionsForthSource.Add(machinePositionsEdgeList);
                // 切割层对象
                List<MachiningSpeedPoint> machinePositionsCutList = new List<MachiningSpeedPoint>();

                // Every contour and the stroke are flattened into one run at the layer depth, all
                // with MillSpeed and a speed value of 0.
                originalResultPoint3DList.ForEach(p =>
                {
                    p.ForEach(pp =>
                    {
                        machinePositionsCutList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.MillSpeed, false, 0));
                    });
                });

                if (machinePositionsCutList.Count > 0)
                {
                    machinePositionsCutList[0] = new MachiningSpeedPoint(machinePositionsCutList[0].Point, SpeedType.ScriptMillSpeed, machinePositionsCutList[0].CanXYZGanged, 0);
                }

                // The last layer drops the final point, the return to the start, since no deeper
                // layer follows.
                if (i == layeringLint - 1)
                {
                    machinePositionsCutList.RemoveAt(machinePositionsCutList.Count - 1);
                }

                machinePositionsForthMiddle.Add(machinePositionsCutList);
            }

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            for (int i = 0; i < machinePositionsForthMiddle.Count; i++)
            {
                // 由上个面转到该面时加工是 末 -> 起
                if (machinePositionsForthSource.Count == machinePositionsForthMiddle.Count)
                {
                    machinePositionsResult.AddRange(machinePositionsForthSource[i]);
                }
                if (machinePositionsResult.Count > 0)
                {
                    var machinpoint = machinePositionsResult[machinePositionsResult.Count - 1].Point;
                    var machinpoint2 = machinePositionsForthMiddle[i][0].Point;
                    // If the layer's source list is empty and the next cut starts within diameter
                    // plus 0.1 of the last point in XY, there is no retract, only an optional lift
                    // by UpHeightForLamination at the current depth. Because each layer returns to
                    // its start, that distance is normally 0. Otherwise the tool lifts to safe
                    // height and travels over.
                    if (machinePositionsForthSource[i].Count < 1 && Vector3.DistanceXY(machinpoint, machinpoint2) < toolDia + 0.1)
                    {
                        if (paramStation.UpHeightForLamination > 0)
                        {
                            Vector3 UpHeightForLamination = new Vector3(0, 0, paramStation.UpHeightForLamination);
                            machinePositionsResult.Add(new MachiningSpeedPoint(machinpoint + UpHeightForLamination, SpeedType.MillSpeed, false, 0));
                        }
                    }
                    else
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinpoint.X, machinpoint.Y, 0) + safeHeight, SpeedType.ScriptMillSpeed, false, 0));
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinpoint2.X, machinpoint2.Y, 0) + safeHeight, SpeedType.ZCoorMillSpeed, false, 0));
                    }
                }
                machinePositionsResult.AddRange(machinePositionsForthMiddle[i]);
            }

            // Safe-height points are added above the first and last points, and the first is then
            // re-marked ScriptMillSpeed.
            if (machinePositionsResult.Count > 0)
            {
                machinePositionsResult.Insert(0, new MachiningSpeedPoint(new Vector3(machinePositionsResult[0].Point.X, machinePositionsResult[0].Point.Y, 0) + safeHeight, SpeedType.MillSpeed, false, 0));
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositionsResult[machinePositionsResult.Count - 1].Point.X,
                    machinePositionsResult[machinePositionsResult.Count - 1].Point.Y, 0) + safeHeight,
                    SpeedType.MillSpeed, false, 0));
            }
            if (machinePositionsResult.Count > 0)
            {
                machinePositionsResult[0] = new MachiningSpeedPoint(machinePositionsResult[0].Point, SpeedType.ScriptMillSpeed, machinePositionsResult[0].CanXYZGanged, 0);
            }

            Vector3 arcOut = new Vector3(0, 0, 0);
            int dirOut = 1;

            OperatePlaneFlags pathFace = tempParam.CurMachiningFace;
            double thickness = currentPanel.Thickness;
            double maxX = currentPanel.MaxX;
            double minX = currentPanel.MinX;
            double maxY = currentPanel.MaxY;
            double minY = currentPanel.MinY;
            double length = currentPanel.Length;
            double width2 = currentPanel.Width;

            if (pathFace == OperatePlaneFlags.FramePlaneNothing)
            {
                pathFace = tempParam.Direction;
            }

            // The front/back Z mapping and the optional rotation are the same as in the other
            // builders, applied to the merged layers.
            if (pathFace == OperatePlaneFlags.FramePlaneFront || pathFace == OperatePlaneFlags.FramePlaneBack)
            {
                if (pathFace == OperatePlaneFlags.FramePlaneFront)
                {
                    arcOut = new Vector3(0, 0, thickness);
                    dirOut = 1;
                }
                else if (pathFace == OperatePlaneFlags.FramePlaneBack)
                {
                    arcOut = new Vector3(0, 0, 0);
                    dirOut = -1;
                }
                for (int o1 = 0; o1 < machinePositionsResult.Count; o1++)
                {
                    Vector3 o2 = machinePositionsResult[o1].Point;
                    Vector3 end = new Vector3(o2.X, o2.Y, dirOut * o2.Z) + arcOut;

                    machinePositionsResult[o1] = new MachiningSpeedPoint(end, machinePositionsResult[o1].SpeedType, machinePositionsResult[o1].CanXYZGanged, machinePositionsResult[o1].MillingSpeed);
                }

                if (camParam.Direction != OperatePlaneFlags.FramePlaneDown)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FramePlaneDown, ((dynamic)slotBase.ParamObj).Direction);
                    machinePositionsResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, currentPanel, machinePositionsResult).Item2;
                }

                return machinePositionsResult;
            }

            // 之前是回退 是记录在 currentPanel里的 现在回退清掉了 所以这里不需要恢复到原来的加工坐标系
            double offset = tempParam.OffsetDistance;

            // 变更后续操作图纸坐标系与加工坐标系一致
            List<MachiningSpeedPoint> machinePositions2 = new List<MachiningSpeedPoint>();

            #region 统一方向 转换为统一的加工坐标系
            double additionUV = 0; // 加工坐标系距离配置文件的偏移距离
            // The face offset and the point mapping for the other four faces are the same as in
            // the other builders.
            switch (curMachineFace)
            {
                case OperatePlaneFlags.FramePlaneUp:
                    additionUV = panelSimple.MinY + offset;
                    break;

                case OperatePlaneFlags.FramePlaneDown:
                    additionUV = panelSimple.MaxY - offset;
                    break;

                case OperatePlaneFlags.FramePlaneLeft:
                    additionUV = panelSimple.MinX + offset;
                    break;

                case OperatePlaneFlags.FramePlaneRight:
                    additionUV = panelSimple.MaxX - offset;
                    break;
            }

            foreach (var point in machinePositionsResult)
            {
                Vector2 point2d = new Vector2(point.Point.X, point.Point.Y);
                Vector3 newPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(direction1: faceFlag, faceFlag: curMachineFace, additionalV: additionUV, additionalU: 0, point: point2d, pointZ: point.Point.Z,
                                            minU: minX, minV: minY, maxU: maxX, maxV: maxY, originalMinU: panelSimple.MinX, originalMinV: panelSimple.MinY, originalMaxU: panelSimple.MaxX, originalMaxV: panelSimple.MaxY, width: width2, length: length);
                machinePositions2.Add(new MachiningSpeedPoint(new Vector3(newPoint.X, newPoint.Y, newPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
            }
            #endregion 统一方向 转换为统一的加工坐标系

            return machinePositions2;
        }

        /// <summary>
		/// A4 横向分层加工
		/// </summary>
		/// <returns>消息点集合</returns>
		private List<MachiningSpeedPoint> GetForwardOrBackwardMachiningPointsCircleClearEdge()
        {
            // This builder cuts one closed contour offset by the tool radius. The contour is
            // rotated to start one vertex later and repeated per layer without lifting between
            // layers.
            var camParam = (CDoorHingeParam)this.ParamSource;
            var flagOldFace = camParam.Direction;
            var curFaceForAlignment = camParam.CurFace;
            var curMachineFace = camParam.CurMachiningFace;

            OperatePlaneFlags faceFlag = flagOldFace;
            bool direction = false;

            // 根据机器类型判断加工坐标系
            if (curMachineFace == OperatePlaneFlags.FramePlaneNothing)
            {
                curMachineFace = camParam.Direction;
                direction = true;
            }

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> tempResult = null;

            if (curMachineFace == OperatePlaneFlags.FramePlaneFront || curMachineFace == OperatePlaneFlags.FramePlaneBack)
            {
                faceFlag = OperatePlaneFlags.FramePlaneDown;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }
            else
            {
                faceFlag = OperatePlaneFlags.FramePlaneUp;
                tempResult = GetVertexesFromParam(SpacialSlotViewVertexType.vertexesKeepOriginal, faceFlag);
            }

            List<LwPolylineVertex> pointList = tempResult.Item2;

            List<Vector3> vertexes = GeoMapHelper.LwPolylineToPolyline(pointList, false, true);

            PanelSimpleForRotate currentPanel = tempResult.Item1;
            CDoorHingeParam tempParam = (CDoorHingeParam)tempResult.Item3;



            #region 铰链槽横切代码（长边方向横向铣削）

            Vector2 vectorUpCrc = new Vector2(0, 1);
            if (curMachineFace != OperatePlaneFlags.FramePlaneFront && curMachineFace != OperatePlaneFlags.FramePlaneBack)
            {
                if (curFaceForAlignment == OperatePlaneFlags.FramePlaneBack)
                {
                    vectorUpCrc = new Vector2(0, -1);
                }
            }

            if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes))
            {
                vertexes.Reverse();
            }

            double toolDiameter = this.Tool.Diameter;

            List<Vector3> resultlist = GeoMathUtil.PoylinePtVsDoCrc(vertexes, 0, toolDiameter / 2, insert_t.TOL_CIRCLE, false);// 刀向左偏移

            // 闭合轮廓 起点后移一位
            resultlist.Add(resultlist[0]);
            resultlist.RemoveAt(0);
            resultlist.Add(resultlist[0]);

            // The direction rule matches the circular builder: true only for 3 off the front face,
            // with 3 and 4 swapped on the front. Here false just reverses the closed loop.
            bool valueForTemp = camParam.ForwardOrBackwardMilling == 3;
            if (camParam.ForwardOrBackwardMilling == 4)
            {
                valueForTemp = false;
            }
            if (curMachineFace == OperatePlaneFlags.FramePlaneFront)
            {
                switch (camParam.ForwardOrBackwardMilling)
                {
                    case 3:
                        valueForTemp = false;
                        break;

                    case 4:
                        valueForTemp = true;
                        break;

                    default:
                        break;
                }
            }

            if (!valueForTemp)
            {
                resultlist.Reverse();
            }

            // The first point is the ScriptMillSpeed entry, and the same point follows again at
            // MillSpeed as the start of the cut.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>()
            {
               new MachiningSpeedPoint(resultlist[0], SpeedType.ScriptMillSpeed,false,0)
            };

            resultlist.ForEach(t => { machinePositions.Add(new MachiningSpeedPoint(t, SpeedType.MillSpeed, false, this.Tool.MachingSpeed)); });

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();

            double camParamDepth = tempParam.Depth;
            double toolSafeDist = this.Tool.SafeDist;
            if (machinePositions.Count > 0)
            {
                double finishedDepth = 0;
                // 把加工坐标系转为板件坐标系 进行分层
                //*深度分层*
                double layeringDepth = CommonPosUtil.GetCutDepthForTool(this.Tool, paramStation, direction, false);
                // The layers are simply concatenated. Since the loop ends where it starts, each
                // layer goes straight down to the next depth at the same XY. Example: Depth 10
                // with 5 per layer gives -5 and -10.
                int layeringLint = (int)Math.Ceiling(camParamDepth / layeringDepth);
                Vector3 safeHeightZero = new Vector3(0, 0, toolSafeDist);
                for (int i = 0; i < layeringLint; i++)
                {
                    finishedDepth += layeringDepth;
                    if (finishedDepth > camParamDepth)
                    {
                        finishedDepth = camParamDepth;
                    }
                    Vector3 zCoor = new Vector3(0, 0, (-finishedDepth));
                    machinePositions.ForEach(p =>
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, p.CanXYZGanged, p.MillingSpeed));
                    });
                }

                // A safe-height point opens the path above the loop start, and one closes it above
                // the loop end.
                machinePositionsResult.Insert(0,
                    new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + safeHeightZero, SpeedType.ZCoorMillSpeed, false, 0));

                machinePositionsResult.Add(
                new MachiningSpeedPoint(new Vector3(machinePositions[machinePositions.Count - 1].Point.X, machinePositions[machinePositions.Count - 1].Point.Y, 0) + safeHeightZero, SpeedType.ZCoorMillSpeed, false, 0));
            }
            #endregion




            #region 最终转为到指定面的点集合

            Vector3 arc = new Vector3(0, 0, 0);
            int dir = 1;

            OperatePlaneFlags flagNewFace = tempParam.CurMachiningFace;
            double thickness = currentPanel.Thickness;
            double maxX = currentPanel.MaxX;
            double minX = currentPanel.MinX;
            double maxY = currentPanel.MaxY;
            double minY = currentPanel.MinY;
            double length = currentPanel.Length;
            double width = currentPanel.Width;

            if (flagNewFace == OperatePlaneFlags.FramePlaneNothing)
            {
                flagNewFace = tempParam.Direction;
            }

            // Front and back faces get the same Z flip or shift and optional rotation as the other
            // builders.
            if (flagNewFace == OperatePlaneFlags.FramePlaneFront || flagNewFace == OperatePlaneFlags.FramePlaneBack)
            {
                if (flagNewFace == OperatePlaneFlags.FramePlaneFront)
                {
                    arc = new Vector3(0, 0, thickness);
                    dir = 1;
                }
                else if (flagNewFace == OperatePlaneFlags.FramePlaneBack)
                {
                    arc = new Vector3(0, 0, 0);
                    dir = -1;
                }

                for (int o1 = 0; o1 < machinePositionsResult.Count; o1++)
                {
                    Vector3 o2 = machinePositionsResult[o1].Point;
                    Vector3 end = new Vector3(o2.X, o2.Y, dir * o2.Z) + arc;
                    machinePositionsResult[o1] = new MachiningSpeedPoint(end, machinePositionsResult[o1].SpeedType, machinePositionsResult[o1].CanXYZGanged, machinePositionsResult[o1].MillingSpeed);
                }
                if (camParam.Direction != OperatePlaneFlags.FramePlaneDown)
                {
                    double rotateAngle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FramePlaneDown, ((dynamic)slotBase.ParamObj).Direction);
                    machinePositionsResult = RotateCommon.GetRotateAngleForMachinePoints(rotateAngle, currentPanel, machinePositionsResult).Item2;
                }

                return machinePositionsResult;
            }

            double offsetDistance = tempParam.OffsetDistance;

            List<MachiningSpeedPoint> machinePositions2 = new List<MachiningSpeedPoint>();

            #region 统一方向 转换为统一的加工坐标系
            double additionalV = 0;
            // The other four faces are placed using OffsetDistance from the panelSimple edges and
            // mapped point by point, as in the other builders.
            switch (curMachineFace)
            {
                case OperatePlaneFlags.FramePlaneUp:
                    additionalV = panelSimple.MinY + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneDown:
                    additionalV = panelSimple.MaxY - offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneLeft:
                    additionalV = panelSimple.MinX + offsetDistance;
                    break;

                case OperatePlaneFlags.FramePlaneRight:
                    additionalV = panelSimple.MaxX - offsetDistance;
                    break;
            }

            foreach (var point in machinePositionsResult)
            {
                Vector2 point2d = new Vector2(point.Point.X, point.Point.Y);
                Vector3 newPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(direction1: faceFlag, faceFlag: curMachineFace, additionalV: additionalV, additionalU: 0, point: point2d, pointZ: point.Point.Z,
                                            minU: minX, minV: minY, maxU: maxX, maxV: maxY, originalMinU: panelSimple.MinX, originalMinV: panelSimple.MinY, originalMaxU: panelSimple.MaxX, originalMaxV: panelSimple.MaxY, width: width, length: length);
                machinePositions2.Add(new MachiningSpeedPoint(new Vector3(newPoint.X, newPoint.Y, newPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
            }

            #endregion

            #endregion
            return machinePositions2;
        }
        #endregion
    }
}
