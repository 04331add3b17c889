/*
 * Builds a machining path for a slot cut along a hypotenuse edge. It moves the slot into a local
 * frame, has a tool-specific routine build the path there, then maps the path back.
 * GetMachingPointsForHypotenuse rotates the slot about its midpoint and shifts it so the midpoint
 * sits on the minimum Y edge of a rectangle that serves as the panel outline. It works out which
 * slot ends reach that edge from the buckle lengths and picks a routine by tool type. It then adds
 * approach and retreat points at transfer speed and undoes the shift and the rotation, in that
 * order. GetMachingPointsForVerticalSaw, one of those routines, spaces saw passes one saw
 * thickness apart across the slot width and turns them into positions using a cut point and a safe
 * point.
 */
using DrillService;
using netCore.Model;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using ToolParaManagement;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// Returns the path in the slot's own coordinates, or an empty list when no tool branch
        /// below applies. coorQuadrant picks which quadrant the local panel rectangle lies in; a
        /// value outside 1 to 4 leaves all four bounds at zero. PanelHeight and SourceObjectType
        /// are only passed on to the chosen routine.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachingPointsForHypotenuse(CBaseSlot slotBase, CTool Tool, GlobalProcessParamUtil paramStation, double PanelHeight, CamObjectType SourceObjectType,int coorQuadrant)
        {
            // +Y is the reference for the rotation angle, and its negation is the starting outward
            // normal for oblique slots.
            Vector2 refVector = new Vector2(0, 1);
            // Midpoint of the slot ends in XY. Both rotations turn about it, so it stays in place
            // while the ends move. For example, ends (100, 0) and (100, 200) give (100, 100).
            Vector2 center = new Vector2((slotBase.StartPoint.X + slotBase.EndPoint.X) * 0.5,
                                      (slotBase.StartPoint.Y + slotBase.EndPoint.Y) * 0.5);
            // A 3D distance, so any Z difference between the ends counts; the chosen routine
            // receives it as the slot length.
            double slotLen = Vector3.Distance(slotBase.StartPoint, slotBase.EndPoint);

            Vector3 pointStartTemp = slotBase.StartPoint;
            Vector3 pointEndTemp = slotBase.EndPoint;

            // Gets the angle between +Y and the hypotenuse direction. The slot ends and the
            // hypotenuse ends are rotated by it about the slot midpoint (center), so the same
            // angle and centre must be used when the points are rotated back at the end.
            double angleInSlot = GeoMathUtil.CalculateAngle(refVector, slotBase.HypotenuseVector, false, 2);
            pointStartTemp = GeoMathUtil.RotatePointClockwise3(pointStartTemp, new Vector3(center.X, center.Y, pointStartTemp.Z), angleInSlot);
            pointEndTemp = GeoMathUtil.RotatePointClockwise3(pointEndTemp, new Vector3(center.X, center.Y, pointStartTemp.Z), angleInSlot);
            
            // The hypotenuse ends turn by the same angle about the same centre, so they stay
            // aligned with the rotated slot; only their 2D positions are kept.
            Vector2 start_HypotenuseStartEndPoint = GeoMathUtil.RotatePointClockwise(slotBase.ParamObj.HypotenuseStartEndPoint.Item1, center, angleInSlot);
            Vector2 end_HypotenuseStartEndPoint = GeoMathUtil.RotatePointClockwise(slotBase.ParamObj.HypotenuseStartEndPoint.Item2, center, angleInSlot);

            double dis1 = 0;
            double dis2 = 0;
            // The distances come from the unrotated hypotenuse ends. A rotation about center keeps
            // distances to it, so the rotated ends would give the same values. One of them becomes
            // the midpoint's X in the local frame.
            dis1 = Vector2.Distance(slotBase.ParamObj.HypotenuseStartEndPoint.Item1, center);
            dis2 = Vector2.Distance(slotBase.ParamObj.HypotenuseStartEndPoint.Item2, center);

            double panelMinY = 0;
            double panelMaxY = 0;
            double panelMinX = 0;
            double panelMaxX = 0;
            // The hypotenuse length sets the X extent of the local rectangle; the Y extent is a
            // fixed 1000.
            double PanelEdgeSlotLenth = Vector2.Distance(start_HypotenuseStartEndPoint, end_HypotenuseStartEndPoint);

            // Quadrant 1 example: a hypotenuse 600 long gives X 0..600 and Y 0..1000. Quadrants 2
            // and 3 put X at -600..0, and quadrants 3 and 4 put Y at -1000..0.
            if(coorQuadrant == 1)
            {
                panelMinY = 0;
                panelMaxY = 1000;
                panelMinX = 0;
                panelMaxX = PanelEdgeSlotLenth;
            }
            else if(coorQuadrant == 2)
            {
                panelMinY = 0;
                panelMaxY = 1000;
                panelMinX = -PanelEdgeSlotLenth;
                panelMaxX = 0;
            }
            else if(coorQuadrant ==3)
            {
                panelMinY = -1000;
                panelMaxY = 0;
                panelMinX = -PanelEdgeSlotLenth;
                panelMaxX = 0;
            }
            else if(coorQuadrant == 4)
            {
                panelMinY = -1000;
                panelMaxY = 0;
                panelMinX = 0;
                panelMaxX = PanelEdgeSlotLenth;
            }
            // The outline is closed, so the first corner is repeated at the end: five points for
            // four sides.
            List<Vector3> PanelOutlinePoints = new List<Vector3>();
            PanelOutlinePoints.Add(new Vector3(panelMinX, panelMinY, 0));
            PanelOutlinePoints.Add(new Vector3(panelMaxX, panelMinY, 0));
            PanelOutlinePoints.Add(new Vector3(panelMaxX, panelMaxY, 0));
            PanelOutlinePoints.Add(new Vector3(panelMinX, panelMaxY, 0));
            PanelOutlinePoints.Add(new Vector3(panelMinX, panelMinY, 0));

            //板边slot点击模块点变化量
            double YMove = center.Y - panelMinY;


            // YMove brings the midpoint onto the min Y edge. This default XMove is overwritten by
            // one of the branches below unless an X value is NaN.
            double XMove = center.X;

            // The midpoint is placed that far from X = 0: the distance of the smaller-X hypotenuse
            // end in quadrants 1 and 4, and minus the distance of the larger-X end in quadrants 2
            // and 3. For example, in quadrant 1, rotated ends at X 700 and 100 give XMove = dis2.
            if (start_HypotenuseStartEndPoint.X >= end_HypotenuseStartEndPoint.X)
            {
                if (coorQuadrant == 2 || coorQuadrant == 3)
                {
                    XMove = 0 - dis1;
                }
                else
                {
                    XMove = dis2;
                }

            }
            else if (start_HypotenuseStartEndPoint.X < end_HypotenuseStartEndPoint.X)
            {
                if (coorQuadrant == 2 || coorQuadrant == 3)
                {
                    XMove = 0 - dis2;
                }
                else
                {
                    XMove = dis1;
                }
            }
            // XOffset and YMove are kept so the shift can be undone at the end.
            double XOffset = center.X - XMove;

            // After this shift the rotated midpoint sits at (XMove, panelMinY). For example,
            // center (100, 100) in quadrant 1 with XMove 300 gives XOffset -200 and YMove 100, so
            // every X gains 200 and every Y loses 100.
            pointStartTemp = new Vector3(pointStartTemp.X - XOffset, pointStartTemp.Y - YMove, pointStartTemp.Z);
            pointEndTemp = new Vector3(pointEndTemp.X - XOffset, pointEndTemp.Y - YMove, pointEndTemp.Z);

            Vector2 start_HypotenuseStartEndPoint1 = new Vector2(start_HypotenuseStartEndPoint.X - XOffset, start_HypotenuseStartEndPoint.Y - YMove);
            Vector2 end_HypotenuseStartEndPoint1 = new Vector2(end_HypotenuseStartEndPoint.X - XOffset, end_HypotenuseStartEndPoint.Y - YMove);

            // The same five corners are kept twice: as 2D points for the direction test and as
            // polyline vertices for the routines that take them.
            List<Vector2> outlinePath = new List<Vector2>();
            foreach (var item in PanelOutlinePoints)
            {
                outlinePath.Add(new Vector2(item.X, item.Y));
            }

            List<LwPolylineVertex> PanelOutlineVertexes = new List<LwPolylineVertex>();
            foreach (var item in PanelOutlinePoints)
            {
                PanelOutlineVertexes.Add(new LwPolylineVertex(new Vector2(item.X, item.Y)));
            }

            // Only Item2 is read below. It is compared with IsNeedReverse to decide which side,
            // min or max, each buckle check marks as the panel edge.
            var isSameDirection = GeoMathUtil.GetIsSameClockDirection(new Tuple<Vector2, Vector2>(start_HypotenuseStartEndPoint1, end_HypotenuseStartEndPoint1), outlinePath);

            double slotWidth = slotBase.Width;
            bool skip = true;
            // Face stays XY_SRC_MAX and skip stays true in this method; every routine receives
            // both.
            OperatePlaneFlags Face = OperatePlaneFlags.XY_SRC_MAX;
            bool IsSideObject = true;
            Vector3 obliqueNormal = Vector3.Zero;
            Vector3 obliqueZPlusNormal = Vector3.Zero;
            Vector3 obliqueZMinusNormal = Vector3.Zero;

            // Only oblique slots get non-zero normals. For other slots all three stay
            // Vector3.Zero, so each later IsNaNOrZero(obliqueNormal) check takes the flat-slot
            // case.
            if (slotBase.ParamObj.IsObliqueSlot)
            {
                // refVector is (0, 1), so temp points toward -Y, which is out of the panel edge. The
                // oblique face tilts it up or down by 45° before normalising.
                Vector3 temp = new Vector3(-refVector.X, -refVector.Y, 0);
                if (slotBase.ObliqueFace == OperatePlaneFlags.YZ_SRC_MAX)
                {
                    temp.Z = 1;
                }
                else if (slotBase.ObliqueFace == OperatePlaneFlags.YZ_SRC_MIN)
                {
                    temp.Z = -1;
                }
                // With Z at 1 or -1 this gives Y of about -0.707 and Z of about ±0.707. If
                // ObliqueFace is neither YZ face, Z stays 0 and the normal is (0, -1, 0).
                temp.Normalize();
                obliqueNormal = temp;
                if (!Vector3.IsNaNOrZero(obliqueNormal))
                {
                    // The two axes are the normal crossed with -Z and then with +Z, so they point
                    // opposite ways. A quarter turn of the normal about each gives two opposite
                    // directions at right angles to the normal; the saw routine uses them to place
                    // its base pass and step its passes.
                    Vector3 Xplus = Vector3.CrossProduct(obliqueNormal, -Vector3.UnitZ);
                    Xplus.Normalize();
                    obliqueZMinusNormal = MathHelper.RotateAboutAxis(obliqueNormal, Xplus, Math.PI / 2);
                    obliqueZMinusNormal.Normalize();

                    Xplus = Vector3.CrossProduct(obliqueNormal, Vector3.UnitZ);
                    Xplus.Normalize();
                    obliqueZPlusNormal = MathHelper.RotateAboutAxis(obliqueNormal, Xplus, Math.PI / 2);
                    obliqueZPlusNormal.Normalize();
                }
            }

            // A value of 2 orders the ends so X rises from start to end and sets IsNeedReverse. A
            // value of 1 orders them so X falls. Any other value keeps the existing order with
            // IsNeedReverse false.
            bool IsNeedReverse = false;
            // slot方向规则
            if (paramStation.SlotHypotenuseProcessingDir == 2)
            {
                IsNeedReverse = true;
                if (pointStartTemp.X > pointEndTemp.X)
                {
                    Vector3 xx = pointEndTemp;
                    pointEndTemp = pointStartTemp;
                    pointStartTemp = xx;
                }
            }
            else if (paramStation.SlotHypotenuseProcessingDir == 1)
            {
                IsNeedReverse = false;
                if (pointStartTemp.X < pointEndTemp.X)
                {
                    Vector3 xx = pointEndTemp;
                    pointEndTemp = pointStartTemp;
                    pointStartTemp = xx;
                }
            }

            // Lower Z bound of the slot, taking the width as measured in Z about the start point's
            // Z.
            double slotZMin = pointStartTemp.Z - slotWidth * 0.5;

            Vector3 slotCenter = Vector3.MidPoint(pointStartTemp, pointEndTemp);
            double YMin = panelMinY;
            // In Y the slot runs from the panel's min Y edge to Depth inside the panel; the X
            // bounds come from the ordered ends.
            double YMax = panelMinY + slotBase.Depth;
            double XMin = Math.Min(pointStartTemp.X, pointEndTemp.X);
            double XMax = Math.Max(pointStartTemp.X, pointEndTemp.X);

            bool IsDoorStraightener = false;
            bool IsDoorStraightenerNeedHeadFace = false;
            bool IsDoorStraightenerNeedHeadFacePlus = false;

            bool IsUpDown = false;
            Tuple<bool, bool> minAndMaxValueInPanelEdge = new Tuple<bool, bool>(false, false);
            bool isMinValueInPanelEdge = false;
            bool isMaxValueInPanelEdge = false;

            // A buckle length under 0.1 marks that side as reaching the panel edge. BuckleLenL
            // marks the min side when IsNeedReverse equals Item2 and the max side otherwise;
            // BuckleLenR does the opposite. With both lengths under 0.1, both sides are marked.
            if (slotBase.ParamObj.BuckleLenL < 0.1)
            {
                if (IsNeedReverse == isSameDirection.Item2)
                {
                    isMinValueInPanelEdge = true;
                }
                else if (IsNeedReverse == !isSameDirection.Item2)
                {
                    isMaxValueInPanelEdge = true;
                }
            }
            if (slotBase.ParamObj.BuckleLenR < 0.1)
            {
                if (IsNeedReverse == isSameDirection.Item2)
                {
                    isMaxValueInPanelEdge = true;
                }
                else if (IsNeedReverse == !isSameDirection.Item2)
                {
                    isMinValueInPanelEdge = true;
                }
            }

            bool finalIsMinPointInPanelEdge = false;
            bool finalIsMaxPointInPanelEdge = false;

            // When not reversed, the final flags are set only by the BuckleLenL and BuckleLenR checks above.
            if (IsNeedReverse)
            {
                finalIsMaxPointInPanelEdge = isMaxValueInPanelEdge;
                finalIsMinPointInPanelEdge = isMinValueInPanelEdge;
            }


            // PanelEdgeXMin and PanelEdgeXMax may be inset below, while XMIn, XMaxx, YMInn and
            // YMaxx keep the plain bounds of the ordered ends.
            double PanelEdgeXMin = Math.Min(pointStartTemp.X, pointEndTemp.X);
            double PanelEdgeXMax = Math.Max(pointStartTemp.X, pointEndTemp.X);

            double XMIn = Math.Min(pointStartTemp.X, pointEndTemp.X);
            double XMaxx = Math.Max(pointStartTemp.X, pointEndTemp.X);
            double YMInn = Math.Min(pointStartTemp.Y, pointEndTemp.Y);
            double YMaxx = Math.Max(pointStartTemp.Y, pointEndTemp.Y);

            // This stays true only when neither buckle length is positive.
            bool skipReIdenftityIsPanelEdgeSlot = true;
            if (slotBase.ParamObj.BuckleLenL > 0 || slotBase.ParamObj.BuckleLenR > 0)
            {
                skipReIdenftityIsPanelEdgeSlot = false;
            }
            //胶边特有
            bool isBrokenSkinStyle = paramStation.BrokenSkinStyle == 1 || paramStation.BrokenSkinStyle == 4;

            // This maps the side flags onto the lower-X end: the min flag applies when start is
            // left of end, the max flag when it is right. With BrokenSkinStyle 1 or 4 that end
            // moves inward by BrokenSkinDistance; for example, ends at 0 and 500 with a distance
            // of 3 give a range starting at 3. Ends with equal X match neither test.
            if ((pointStartTemp.X < pointEndTemp.X && isMinValueInPanelEdge) || (pointStartTemp.X > pointEndTemp.X && isMaxValueInPanelEdge))
            {
                PanelEdgeXMin = isBrokenSkinStyle ? PanelEdgeXMin + paramStation.BrokenSkinDistance : PanelEdgeXMin;
                finalIsMinPointInPanelEdge = true;
            }

            // The same mapping applies to the higher-X end, which is pulled back by
            // BrokenSkinDistance, so 500 becomes 497 in the example above.
            if ((pointStartTemp.X < pointEndTemp.X && isMaxValueInPanelEdge) || (pointStartTemp.X > pointEndTemp.X && isMinValueInPanelEdge))
            {
                PanelEdgeXMax = isBrokenSkinStyle ? PanelEdgeXMax - paramStation.BrokenSkinDistance : PanelEdgeXMax;
                finalIsMaxPointInPanelEdge = true;
            }

            // Fixed at (false, 0) here and handed on as two separate arguments.
            Tuple<bool, double> slotHasInsideHGlass = new Tuple<bool, double>(false, 0);

            OperatePlaneFlags ObliqueFace = slotBase.ObliqueFace;
            double Radius = slotBase.CornerRadius;
            OperatePlaneFlags upDownSlotPanelEdgeSideFace = 0;
            
            // The possibly inset X range, which each routine receives as the edge-attached region.
            var SlotAttachedEdgeInfo = new System.Tuple<double, double>(PanelEdgeXMin, PanelEdgeXMax);
            int addedEdgeSlotType = 0;

            ToolMachineFaceEnum ToolMachineFaceEnum = ToolMachineFaceEnum.TMF_XY_SRC_MAX;

            // Any oblique face switches the machining face from the top XY face to the YZ face.
            if (ObliqueFace != 0)
            {
                ToolMachineFaceEnum = ToolMachineFaceEnum.TMF_YZ_SRC_MAX;

            }
            List<MachiningSpeedPoint> resultPoints = new List<MachiningSpeedPoint>();

            // 斜出异形铣刀处理，用slot标准流程
            if (Tool.ToolType.Contains("MILLING_TOOL") || Tool.ToolType == VisualType.DOWN.ToString())
            {
                // The corner routine runs only when the radius is over 0.1 and the tool is
                // narrower than the slot; every other milling case goes to the plain milling
                // routine.
                if (Radius > 0.1 && Tool.Diameter < slotBase.Width)
                {
                    //倒角处理
                    resultPoints = SlotPos.GetMachingPointsForSlotCircleCorner(slotBase, Tool, paramStation,
                          pointStartTemp, pointEndTemp, skip, Face, slotZMin,
                         IsSideObject, obliqueNormal, obliqueZPlusNormal, YMin, YMax, XMin, XMax, slotCenter, obliqueZMinusNormal, slotWidth,
                         IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, IsUpDown, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, addedEdgeSlotType,
                         PanelMinY: panelMinY, PanelMaxY: panelMaxY, PanelMinX: panelMinX, PanelMaxX: panelMaxX, PanelHeight, false, SlotAttachedEdgeInfo, finalIsMinPointInPanelEdge, finalIsMaxPointInPanelEdge, IsDoorStraightener, SourceObjectType, slotHasInsideHGlass.Item1, slotHasInsideHGlass.Item2,
                         PanelOutlinePoints, PanelOutlineVertexes, skipReIdenftityIsPanelEdgeSlot, slotLen, ToolMachineFaceEnum,
                        XMaxx, XMIn, YMaxx, YMInn, ObliqueFace, Radius,slotBase.Depth, false);
                }
                else
                {

                    //普铣也可以铣槽
                    resultPoints = SlotPos.GetMachingPointsForNormalMillingTool(slotBase, Tool, paramStation,
                          pointStartTemp, pointEndTemp, skip, Face, slotZMin,
                         IsSideObject, obliqueNormal, obliqueZPlusNormal, YMin, YMax, XMin, XMax, slotCenter, obliqueZMinusNormal, slotWidth,
                         IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, IsUpDown, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, addedEdgeSlotType,
                         PanelMinY: panelMinY, PanelMaxY: panelMaxY, PanelMinX: panelMinX, PanelMaxX: panelMaxX, PanelHeight, false, SlotAttachedEdgeInfo, finalIsMinPointInPanelEdge, finalIsMaxPointInPanelEdge, IsDoorStraightener, SourceObjectType, slotHasInsideHGlass.Item1, slotHasInsideHGlass.Item2,
                         PanelOutlinePoints, slotLen, ToolMachineFaceEnum, XMaxx, XMIn, YMaxx, YMInn, ObliqueFace, Radius, out _, out _, false);
                }


                // The first and last path points are copied to make the approach and the retreat.
                // For a flat slot only Y changes, to SafeDist outside panelMinY; X and Z are kept.
                double delZHeight = 0;
                Vector3 StartSafePlanePoint = resultPoints[0].Point;
                Vector3 EndSafePlanePoint = resultPoints[resultPoints.Count - 1].Point;

                // For an oblique slot both points move along the outward normal by SafeDist plus
                // the slot depth, so they clear the full depth along the tilt.
                if (Vector3.IsNaNOrZero(obliqueNormal))
                {
                    StartSafePlanePoint.Y = panelMinY - Tool.SafeDist - delZHeight;
                    EndSafePlanePoint.Y = panelMinY - Tool.SafeDist - delZHeight;
                }
                else
                {
                    StartSafePlanePoint += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                    EndSafePlanePoint += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                }

                // Added at both ends at transfer speed, with the ganged flag off and a milling
                // speed of 0.
                resultPoints.Insert(0, new MachiningSpeedPoint(StartSafePlanePoint, SpeedType.TRANSFER_SPEED, false,0));
                resultPoints.Add(new MachiningSpeedPoint(EndSafePlanePoint, SpeedType.TRANSFER_SPEED, false,0));

            }
            else if (Tool.ToolType == "SIDE_SAW" && !slotBase.ParamObj.IsObliqueSlot)     //横切为横切锯片的时候 横锯异形 并且非斜出
            {

                // The location type is passed in unresolved. This branch runs only for non-oblique
                // slots, so the flat-slot case of the safe-point step below is the one taken.
                SideSlotLocationType sideSlotLocationType = SideSlotLocationType.NoKnowned;

                resultPoints = SlotPos.GetMachingPointsForSideSaw(slotBase, Tool, paramStation,
                          pointStartTemp, pointEndTemp, skip, Face, slotZMin,
                         IsSideObject, obliqueNormal, obliqueZPlusNormal, YMin, YMax, XMin, XMax, slotCenter, obliqueZMinusNormal, slotWidth,
                         IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, IsUpDown, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, addedEdgeSlotType,
                         PanelMinY: panelMinY, PanelMaxY: panelMaxY, PanelMinX: panelMinX, PanelMaxX: panelMaxX, PanelHeight, false, SlotAttachedEdgeInfo, finalIsMinPointInPanelEdge, finalIsMaxPointInPanelEdge, IsDoorStraightener, SourceObjectType, slotHasInsideHGlass.Item1, slotHasInsideHGlass.Item2,
                         PanelOutlinePoints, PanelOutlineVertexes, skipReIdenftityIsPanelEdgeSlot,
                         sideSlotLocationType, slotLen, ToolMachineFaceEnum, XMaxx,
                         XMIn, YMaxx, YMInn, ObliqueFace, Radius,slotBase.Depth);


                //横切目前不支持倒角 所以走相同的流程 半个锯片厚度进行加工的长度增加                
                double halfsulfSawThickness = (Tool.Diameter) * 0.5;
                Vector3 safeHeightPoint3 = resultPoints[0].Point;
                Vector3 safePoint4 = resultPoints[resultPoints.Count - 1].Point;

                if (Vector3.IsNaNOrZero(obliqueNormal))
                {
                    // The saw also clears by half its Diameter. For example, a diameter of 180 and
                    // a SafeDist of 20 put the retreat 110 outside panelMinY.
                    safeHeightPoint3.Y = panelMinY - Tool.SafeDist - halfsulfSawThickness;
                    safePoint4.Y = panelMinY - Tool.SafeDist - halfsulfSawThickness;
                }
                else
                {
                    safeHeightPoint3 += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                    safePoint4 += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                }

                resultPoints.Insert(0, new MachiningSpeedPoint(safeHeightPoint3, SpeedType.TRANSFER_SPEED, false, 0));
                resultPoints.Add(new MachiningSpeedPoint(safePoint4, SpeedType.TRANSFER_SPEED, false,0));

            }
            else if (Tool.ToolType == "XSAW" || Tool.ToolType == "YSAW" || (Tool.ToolType == "SIDE_SAW" && Face == OperatePlaneFlags.YZ_SRC_MAX))
            {

                //立锯
                resultPoints = SlotPos.GetMachingPointsForVerticalSaw(slotBase, Tool, paramStation,
                         pointStartTemp, pointEndTemp, skip, Face, slotZMin,
                        IsSideObject, obliqueNormal, obliqueZPlusNormal, YMin, YMax, XMin, XMax, slotCenter, obliqueZMinusNormal, slotWidth,
                        IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, IsUpDown,
                        minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, addedEdgeSlotType, PanelMinY: panelMinY,
                        PanelMaxY: panelMaxY, PanelMinX: panelMinX, PanelMaxX: panelMaxX, PanelHeight, false,
                        SlotAttachedEdgeInfo, finalIsMinPointInPanelEdge, finalIsMaxPointInPanelEdge, IsDoorStraightener, SourceObjectType, slotHasInsideHGlass.Item1, slotHasInsideHGlass.Item2,
                        PanelOutlinePoints, PanelOutlineVertexes, skipReIdenftityIsPanelEdgeSlot, slotLen, ToolMachineFaceEnum,
                        XMaxx, XMIn, YMaxx, YMInn, ObliqueFace, Radius,slotBase.Depth);

                // Same approach and retreat rule as the side-saw branch, with half the Diameter
                // added for flat slots.
                double halfsulfSawThickness = (Tool.Diameter) * 0.5;
                Vector3 safeHeightPoint3 = resultPoints[0].Point;
                Vector3 safePoint4 = resultPoints[resultPoints.Count - 1].Point;

                if (Vector3.IsNaNOrZero(obliqueNormal))
                {
                    safeHeightPoint3.Y = panelMinY - Tool.SafeDist - halfsulfSawThickness;
                    safePoint4.Y = panelMinY - Tool.SafeDist - halfsulfSawThickness;
                }
                else
                {
                    safeHeightPoint3 += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                    safePoint4 += obliqueNormal * (Tool.SafeDist + slotBase.Depth);
                }

                resultPoints.Insert(0, new MachiningSpeedPoint(safeHeightPoint3, SpeedType.TRANSFER_SPEED, false, 0));
                resultPoints.Add(new MachiningSpeedPoint(safePoint4, SpeedType.TRANSFER_SPEED, false, 0));
            }

            // The list is empty here only when no branch matched the tool type, and it is then
            // returned without the shift or rotation.
            if (resultPoints.Count == 0)
            {
                return resultPoints;
            }

            //记得还原平移缩放
            for (int i = 0; i < resultPoints.Count; i++)
            {
                // Undoes the XOffset/YMove shift before the rotation back. Reversing this order
                // would rotate about the slot midpoint while the points are still shifted, and
                // they would land in the wrong place.
                resultPoints[i] = new MachiningSpeedPoint(new Vector3(resultPoints[i].Point.X + XOffset, resultPoints[i].Point.Y + YMove, resultPoints[i].Point.Z), resultPoints[i].SpeedType, resultPoints[i].CanXYZGanged, resultPoints[i].MillingSpeed);
            }


            // This is the same angle as angleInSlot but with the flag set to true, so it should rotate
            // the points back around the same midpoint. MillingSpeed is kept here, as in
            // the shift loop above.
            double angle_b = GeoMathUtil.CalculateAngle(refVector, slotBase.HypotenuseVector, true, 2);
            // Each point turns about center at its own Z, so the heights the routine set are kept.
            var results2 = new List<MachiningSpeedPoint>();
            for (int i = 0; i < resultPoints.Count; i++)
            {
                results2.Add(new MachiningSpeedPoint(GeoMathUtil.RotatePointClockwise3(resultPoints[i].Point, new Vector3(center.X, center.Y, resultPoints[i].Point.Z), angle_b), resultPoints[i].SpeedType, resultPoints[i].CanXYZGanged, resultPoints[i].MillingSpeed));
            }

            return results2;
        }

        /// <summary>
        /// Arguments bind by position. From the hypotenuse caller, isHorByX receives skip (true)
        /// and IsNeedReverse receives IsDoorStraightenerNeedHeadFace. normalRegion receives
        /// SlotAttachedEdgeInfo, IsBlindSlot receives skipReIdenftityIsPanelEdgeSlot, and slotXMin
        /// and slotYMin receive the plain end bounds.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachingPointsForVerticalSaw(CBaseSlot slotBase, CTool Tool, GlobalProcessParamUtil paramStation, Vector3 startPoint, Vector3 endPoint, bool isHorByX, OperatePlaneFlags Face, double slotZMin, bool IsSideObject, Vector3 obliqueNormal, Vector3 obliqueZPlusNormal, double YMin, double YMax, double XMin, double XMax, Vector3 slotCenter, Vector3 obliqueZMinusNormal, double slotwidth, bool IsNeedReverse, bool IsDoorStraightenerNeedHeadFace, bool IsDoorStraightenerNeedHeadFacePlus, Tuple<bool, bool> minAndMaxValueInPanelEdge, OperatePlaneFlags upDownSlotPanelEdgeSideFace, int addedEdgeSlotType, double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight, bool IsThroughCut, Tuple<double, double> normalRegion, bool isMinValueInPanelEdge,
            bool isMaxValueInPanelEdge, bool IsDoorStraightener, CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis, double UpDownToolXOffDiff, List<Vector3> PanelOutlinePoints, List<LwPolylineVertex> PanelOutlineVertexes, bool IsBlindSlot,
             double length, ToolMachineFaceEnum ToolMachingFace, double slotXMax, double slotXMin, double slotYMax, double slotYMin,
            OperatePlaneFlags ObliqueFace, double Radius,double slotdepth)
        {
            //横着立这把锯
            List<MachiningSpeedPoint> results = new List<MachiningSpeedPoint>();

            //绝对坐标点
            Vector3 pointStart = Vector3.NaN;
            // Both ends start as NaN and are set in whichever axis branch runs below. SawZMinValue
            // puts the saw's centre half a thickness above slotZMin.
            Vector3 pointEnd = Vector3.NaN;
            //立锯的Z原点就是锯片顶部
            double SawZMinValue = slotZMin + Tool.SawThickness / 2;

            // The across-slot coordinate of the base pass for tilted slots; it stays 0 and goes
            // unread for flat slots.
            double oblueZMinValueY = 0;

            // The base pass starts at the inclined slot base and moves along obliqueZMinusNormal
            // by half the width less half the saw. The Z of that point replaces the flat
            // SawZMinValue.
            if (IsSideObject && !Vector3.IsNaNOrZero(obliqueNormal))
            {
                var tempCenterPoint = GetInclinedSlotBaseByObliqueNormal(obliqueNormal, slotCenter) + obliqueZMinusNormal * (slotwidth / 2 - Tool.SawThickness / 2);

                oblueZMinValueY = isHorByX ? tempCenterPoint.Y : tempCenterPoint.X;

                //我的坐标定义中Z和Y
                SawZMinValue = tempCenterPoint.Z;
            }



            // isHorByX selects a slot that runs along X; from the hypotenuse caller it is always
            // true.
            if (isHorByX)
            {
                double startx = startPoint.X;
                double endx = endPoint.X;

                //盲槽处理
                if (IsBlindSlot && paramStation.SlotBlindMachingType == 2)
                {
                    // This is the run-out of a disc of radius r cutting to depth d, sqrt(r² - (r -
                    // d)²). Both ends move inward by it, and equal ends are left as they are. For
                    // example, a diameter of 200 and a depth of 10 give sqrt(10000 - 8100) ≈ 43.6.
                    double p = Math.Sqrt(Math.Pow((Tool.Diameter) / 2, 2) - Math.Pow((Tool.Diameter) / 2 - slotdepth, 2));

                    if (startx > endx)
                    {
                        startx -= p;
                        endx += p;
                    }
                    else if (startx < endx)
                    {
                        startx += p;
                        endx -= p;
                    }
                }



                //窗台Slot行进方向规则
                if ((paramStation.HorXSawSlotProcessingDir == 1 && startx > endx) ||
                     (paramStation.HorXSawSlotProcessingDir == 2 && startx < endx))
                {
                    // HorXSawSlotProcessingDir 1 makes X rise from start to end and 2 makes it
                    // fall. This runs after the blind trim, which already moved both ends inward.
                    var forBackup = startx;
                    startx = endx;
                    endx = forBackup;
                }

                // For flat slots the pass runs at the slot's lowest Y plus half the saw thickness,
                // at Z 0.
                pointStart = new Vector3(startx, slotYMin + Tool.SawThickness / 2, 0);
                pointEnd = new Vector3(endx, slotYMin + Tool.SawThickness / 2, 0);


                if (!Vector3.IsNaNOrZero(obliqueNormal))
                {
                    pointStart = new Vector3(startx, oblueZMinValueY, SawZMinValue);
                    pointEnd = new Vector3(endx, oblueZMinValueY, SawZMinValue);
                }

            }
            else
            {

                // The Y-running case applies the same blind trim but no direction rule, and places
                // the pass at the slot's lowest X plus half the saw thickness.
                double starty = startPoint.Y;
                double endy = endPoint.Y;

                if (IsBlindSlot && paramStation.SlotBlindMachingType == 2)
                {
                    double p = Math.Sqrt(Math.Pow((Tool.Diameter) / 2, 2) - Math.Pow((Tool.Diameter) / 2 - slotdepth, 2));

                    if (starty > endy)
                    {
                        starty -= p;
                        endy += p;
                    }
                    else if (starty < endy)
                    {
                        starty += p;
                        endy -= p;
                    }
                }

                pointStart = new Vector3(slotXMin + Tool.SawThickness / 2, starty, 0);
                pointEnd = new Vector3(slotXMin + Tool.SawThickness / 2, endy, 0);

                if (!Vector3.IsNaNOrZero(obliqueNormal))
                {
                    pointStart = new Vector3(oblueZMinValueY, starty, SawZMinValue);
                    pointEnd = new Vector3(oblueZMinValueY, endy, SawZMinValue);
                }

            }


            //先计算模 点集合

            double interval = slotwidth - Tool.SawThickness;

            // Rounding to one decimal comes before the single-cut test. For example, a width of
            // 6.02 and a thickness of 6 give 0.02, which rounds to 0.
            interval = Math.Round(interval, 1);

            List<List<Vector3>> outlistPoints = new List<List<Vector3>>();

            // When the rounded interval compares equal to this near-zero value, one pass runs
            // straight from pointStart to pointEnd.
            bool isSingleCut = GeoMathUtil.CompareDouble(interval, 0.0001f);

            int exceCount = 0;

            if (isSingleCut)
            {
                List<Vector3> lstVector3 = new List<Vector3>();
                lstVector3.Add(pointStart);
                lstVector3.Add(pointEnd);
                outlistPoints.Add(lstVector3);
            }
            else
            {
                //分多少刀
                double width = Tool.SawThickness;
                // The loop runs exceCount + 1 passes, one saw thickness apart. For example, a
                // width of 18 with a saw of 4 gives an interval of 14, a count of 4, and 5 passes.
                // The last pass is clamped below so it does not step beyond the interval.
                exceCount = (int)Math.Ceiling(interval / width);
                for (int i = 0; i <= exceCount; i++)
                {
                    List<Vector3> lstVector3 = new List<Vector3>();

                    var normalStepVector = GetMovePoint(width, i, true, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);

                    //这里控制大于的情况
                    if (i == exceCount)
                    {
                        // On the last pass of a tilted slot, the step is replaced by one of
                        // exactly the interval when its Z exceeds the interval's Z along
                        // obliqueZPlusNormal. For flat slots the across-slot component is capped
                        // at the interval.
                        if (!Vector3.IsNaNOrZero(obliqueNormal))
                        {
                            if (normalStepVector.Z > (obliqueZPlusNormal * interval).Z)
                            {
                                normalStepVector = GetMovePoint(interval, 1, true, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
                            }
                        }
                        else
                        {
                            if (isHorByX)
                            {
                                normalStepVector.Y = Math.Min(normalStepVector.Y, interval);
                            }
                            else
                            {
                                normalStepVector.X = Math.Min(normalStepVector.X, interval);
                            }
                        }
                    }

                    lstVector3.Add(pointStart + normalStepVector);
                    lstVector3.Add(pointEnd + normalStepVector);
                    outlistPoints.Add(lstVector3);
                }

            }

            // The loop below reads CutDepth only for count above 0.
            double CutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, IsSideObject, false, false, null);
            double curZDepth = 0;
            // frequency is 1, so the loop runs once and the first-cut branch sets curZDepth to the
            // full slot depth.
            int frequency = 1;
            for (int count = 0; count < frequency; count++)
            {

                //第一刀
                if (count == frequency || frequency == 1)
                {
                    curZDepth = slotdepth;
                }
                else if (count > 0)
                {
                    curZDepth += CutDepth;
                }

                // The cut point is built from the startPoint parameter (the caller's ordered slot
                // start), not from the trimmed pointStart.
                Vector3 cutPoint = GetCuttingDepthPoint(curZDepth, obliqueNormal, Tool, startPoint, IsSideObject,
                         Face, PanelHeight);
                Vector3 safePoint = GetSafePlanePoint(cutPoint, curZDepth, obliqueNormal, Tool, IsSideObject, Face);

                // Every pass in outlistPoints uses the same cut point and safe point; normalRegion
                // carries the edge-attached X range.
                results.AddRange(GetSideSawMachinePositionsForSlowSkin(outlistPoints, cutPoint, safePoint, isHorByX, paramStation, Tool, UpDownToolXOffDiff, Face, normalRegion));
            }


            // With AxisABOnlyRotateTool 1 or 2, every point rises by half the saw Diameter and
            // keeps its speed type, ganged flag and milling speed.
            if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)
            {
                double sawDepthAddPositionZ = (Tool.Diameter) * 0.5;

                for (int i = 0; i < results.Count; i++)
                {
                    Vector3 tempp = results[i].Point;
                    tempp.Z = tempp.Z + sawDepthAddPositionZ;
                    results[i] = new MachiningSpeedPoint(tempp, results[i].SpeedType, results[i].CanXYZGanged, results[i].MillingSpeed);
                }
            }

            return results;
        }
    }
}
