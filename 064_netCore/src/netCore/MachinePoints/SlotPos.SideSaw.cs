/*
 * Plans the tool path for cutting a slot into a panel side with a side saw blade. The method first
 * finds the straight panel outline edge that holds the slot centre. It then shortens each end of
 * the cut so the blade stays clear of the neighbouring corners: concave corners get one clearance
 * and convex corners another, and blind slots get a further limit from the blade's arc. The cut is
 * split into parallel passes when the slot is wider than the blade.
 * GetSideSawMachinePositionsForSlowSkin turns the passes into rapid and cut moves, and GetZComp
 * shifts every Z for the panel height compensation.
 */
using Clipper2Lib;
using DoorToolManagement;
using netCore.Model;
using netCore.netMap;
using netDxf;
using netDxf.Collections;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

#pragma warning disable CA1416

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// 侧支撑开槽-兼容锯锋刀片开槽
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachingPointsForSideSaw(CBaseSlot slotBase,
            CTool Tool, GlobalProcessParamUtil paramStation, Vector3 startPoint, Vector3 endPoint, bool isHorByX,
            OperatePlaneFlags Face, double slotZMin, bool IsSideObject, Vector3 obliqueNormal,
            Vector3 obliqueZPlusNormal, double YMin, double YMax, double XMin, double XMax, Vector3 slotCenter,
            Vector3 obliqueZMinusNormal, double slotwidth, bool IsNeedReverse,
            bool IsDoorStraightenerNeedHeadFace, bool IsDoorStraightenerNeedHeadFacePlus,
            Tuple<bool, bool> minAndMaxValueInPanelEdge, OperatePlaneFlags upDownSlotPanelEdgeSideFace,
            int addedEdgeSlotType, double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight,
            bool IsThroughCut, Tuple<double, double> normalRegion, bool isMinValueInPanelEdge, bool isMaxValueInPanelEdge,
            bool IsDoorStraightener, CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis,
            double UpDownToolXOffDiff, List<Vector3> PanelOutlinePoints, List<LwPolylineVertex> PanelOutlineVertexes, bool IsBlindSlot, SideSlotLocationType sideSlotType, double length, ToolMachineFaceEnum ToolMachingFace, double slotXMax, double slotXMin, double slotYMax, double slotYMin, OperatePlaneFlags ObliqueFace, double Radius, double slotdepth)
#pragma warning restore
        {
            // Builds the side saw path in stages: end offsets (xDif at the start end, yDif at the
            // finish end), then blade centre start/end points, then width passes, then depth
            // moves, then the Z shift; each stage reads the values left by the one before.
            List<MachiningSpeedPoint> myList = new List<MachiningSpeedPoint>();
            Vector3 vector3O = Vector3.Zero;
            Vector3 vector3S = Vector3.NaN;
            Vector3 vector3E = Vector3.NaN;
            double xDif = 0, yDif = 0;
            Vector2 slotCenterXY = new Vector2(slotCenter.X, slotCenter.Y);
            Vector2 vector2O = Vector2.Zero;
            Vector2 vector2Unique = Vector2.Zero;
            Vector2 vector2SO = Vector2.Zero;
            Vector2 vector2UL = Vector2.Zero;
            // Stays -1 when no straight outline edge holds the slot centre; the side-slot fallback
            // further down then supplies the end offsets.
            int findPanelEdgeIndex = -1;
            for (int i = 1; i < PanelOutlineVertexes.Count; i++)
            {
                vector2O = PanelOutlineVertexes[i - 1].Position;
                vector2Unique = PanelOutlineVertexes[i].Position;
                // An edge qualifies only if its bulge is near zero (a straight segment), the
                // centre lies within 0.0001 of its line, and PointInSegment returns 0 for the
                // centre against the segment ends.
                if (Math.Abs(PanelOutlineVertexes[i - 1].Bulge) <= 0.0001f
                    && MathHelper.PointLineDistance(slotCenterXY, vector2O, Vector2.Normalize(vector2Unique-vector2O)) < 0.0001f
                    && MathHelper.PointInSegment(slotCenterXY, vector2O, vector2Unique) == 0)
                {
                    findPanelEdgeIndex = i - 1;
                    // vector2UL is the vertex before the edge and vector2SO the vertex after it.
                    // The wrap-around uses Count-2 and indexes 1 and 2, which steps over the final
                    // vertex as if it repeated the first one.
                    if (findPanelEdgeIndex == 0)
                    {
                        vector2UL = PanelOutlineVertexes[PanelOutlineVertexes.Count - 2].Position;
                        vector2SO = PanelOutlineVertexes[2].Position;
                    }
                    else if (findPanelEdgeIndex == PanelOutlineVertexes.Count - 2)
                    {
                        vector2SO = PanelOutlineVertexes[1].Position;
                        vector2UL = PanelOutlineVertexes[PanelOutlineVertexes.Count - 3].Position;
                    }
                    else
                    {
                        vector2UL = PanelOutlineVertexes[i - 2].Position;
                        vector2SO = PanelOutlineVertexes[i + 1].Position;
                    }
                    break;
                }
            }
            // Angles are in degrees. AjustAngle is called on each one, and the result is then
            // compared with 180 to tell the two kinds of corner apart.
            if (findPanelEdgeIndex >= 0)
            {
                double angle = 0;
                double angle_p = 0;
                bool boolflag = true;
                // boolflag is false when the slot's startPoint lies nearer vector2Unique than
                // endPoint does. The corner angles are then swapped between angle and angle_p, so
                // hor1 is always the clearance of the corner at the start end.
                if (Vector2.Distance(vector2Unique, new Vector2(startPoint.X, startPoint.Y)) < Vector2.Distance(vector2Unique, new Vector2(endPoint.X, endPoint.Y)))
                {
                    boolflag = false;
                    angle = Vector2.AngleBetween(vector2O - vector2Unique, vector2SO - vector2Unique) * MathHelper.RadToDeg;
                    GeoMathUtil.AjustAngle(vector2SO, vector2Unique, vector2O, ref angle);
                    angle_p = Vector2.AngleBetween(vector2UL - vector2O, vector2Unique - vector2O) * MathHelper.RadToDeg;
                    GeoMathUtil.AjustAngle(vector2Unique, vector2O, vector2UL, ref angle_p);
                }
                else
                {
                    angle_p = Vector2.AngleBetween(vector2O - vector2Unique, vector2SO - vector2Unique) * MathHelper.RadToDeg;
                    GeoMathUtil.AjustAngle(vector2SO, vector2Unique, vector2O, ref angle_p);
                    angle = Vector2.AngleBetween(vector2UL - vector2O, vector2Unique - vector2O) * MathHelper.RadToDeg;
                    GeoMathUtil.AjustAngle(vector2Unique, vector2O, vector2UL, ref angle);
                }
                // Above 180 degrees the corner takes the edge clearance
                // (HorSlotToPanelEdgeAvoidDistance), otherwise the concave corner clearance. hor1
                // belongs to the corner scored by angle and hor2 to the one scored by angle_p.
                double hor1 = angle > 180 ? paramStation.HorSlotToPanelEdgeAvoidDistance : paramStation.HorSlotToPanelConcaveAngelAvoidDistance;
                double hor2 = angle_p > 180 ? paramStation.HorSlotToPanelEdgeAvoidDistance : paramStation.HorSlotToPanelConcaveAngelAvoidDistance;
                // Per face, each slot end's gap to its corner is compared with the clearance less
                // a 0.1 tolerance. When it falls short, the offset is set so the gap becomes
                // exactly the clearance.
                switch (Face)
                {
                    case OperatePlaneFlags.Z_PLUS:
                        if (boolflag)
                        {
                            // Example: vector2O.X = 0, hor1 = 5, slotXMin = 2. The gap 2 is below
                            // 4.9, so xDif = 0 + 5 - 2 = 3, and the cut later starts at X = 5.
                            if (slotXMin - vector2O.X < hor1 - 0.1)
                            {
                                xDif = (vector2O.X + hor1 - slotXMin); //向内侧偏移量
                            }
                            if (vector2Unique.X - slotXMax < hor2 - 0.1)
                            {
                                yDif = slotXMax - (vector2Unique.X - hor2);  //向外侧偏移量
                            }
                        }
                        else
                        {
                            if (slotXMin - vector2O.X < hor2 - 0.1)
                            {
                                yDif = (vector2O.X + hor2 - slotXMin);  //向外侧偏移量
                            }
                            if (vector2Unique.X - slotXMax < hor1 - 0.1)
                            {
                                xDif = slotXMax - (vector2Unique.X - hor1);  //向内侧偏移量
                            }
                        }
                        break;
                    case OperatePlaneFlags.Z_MINUS:
                        // On Z_MINUS the outline runs the other way along X, so the gaps are
                        // measured from vector2O down to slotXMax and from slotXMin down to
                        // vector2Unique.
                        if (boolflag)
                        {
                            if (vector2O.X - slotXMax < hor1 - 0.1)
                            {
                                xDif = slotXMax - (vector2O.X - hor1); //向内侧偏移量
                            }
                            if (slotXMin - vector2Unique.X < hor2 - 0.1)
                            {
                                yDif = (vector2Unique.X + hor2 - slotXMin); //向外侧偏移量
                            }
                        }
                        else
                        {
                            if (vector2O.X - slotXMax < hor2 - 0.1)
                            {
                                yDif = slotXMax - (vector2O.X - hor2);  //向外侧偏移量
                            }
                            if (slotXMin - vector2Unique.X < hor1 - 0.1)
                            {
                                xDif = (vector2Unique.X + hor1 - slotXMin); //向内侧偏移量
                            }
                        }
                        break;
                    // The Y faces repeat the same gap test along Y, with Y_PLUS measured like
                    // Z_MINUS and Y_MINUS like Z_PLUS.
                    case OperatePlaneFlags.Y_PLUS:
                        if (boolflag)
                        {
                            if (vector2O.Y - slotYMax < hor1 - 0.1)
                            {
                                xDif = slotYMax - (vector2O.Y - hor1);
                            }
                            if (slotYMin - vector2Unique.Y < hor2 - 0.1)
                            {
                                yDif = (vector2Unique.Y + hor2 - slotYMin);
                            }
                        }
                        else
                        {
                            if (vector2O.Y - slotYMax < hor2 - 0.1)
                            {
                                yDif = slotYMax - (vector2O.Y - hor2);
                            }
                            if (slotYMin - vector2Unique.Y < hor1 - 0.1)
                            {
                                xDif = (vector2Unique.Y + hor1 - slotYMin);
                            }
                        }
                        break;
                    case OperatePlaneFlags.Y_MINUS:
                        if (boolflag)
                        {
                            if (slotYMin - vector2O.Y < hor1 - 0.1)
                            {
                                xDif = (vector2O.Y + hor1 - slotYMin);
                            }
                            if (vector2Unique.Y - slotYMax < hor2 - 0.1)
                            {
                                yDif = slotYMax - (vector2Unique.Y - hor2);
                            }
                        }
                        else
                        {
                            if (slotYMin - vector2O.Y < hor2 - 0.1)
                            {
                                yDif = (vector2O.Y + hor2 - slotYMin);
                            }
                            if (vector2Unique.Y - slotYMax < hor1 - 0.1)
                            {
                                xDif = slotYMax - (vector2Unique.Y - hor1);
                            }
                        }
                        break;
                }
            }
            else if (sideSlotType != SideSlotLocationType.None)
            {
                // With no matching edge, both ends start with the concave clearance. An end is
                // raised to the edge clearance when its extreme point falls outside the panel
                // bounding box according to IsInPanel.
                xDif = yDif = paramStation.HorSlotToPanelConcaveAngelAvoidDistance;
                switch (Face)
                {
                    case OperatePlaneFlags.Z_PLUS:
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotXMin, slotCenter.Y))
                        {
                            xDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotXMax, slotCenter.Y))
                        {
                            yDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }

                        break;
                    case OperatePlaneFlags.Z_MINUS:
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotXMax, slotCenter.Y))
                        {
                            xDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotXMin, slotCenter.Y))
                        {
                            yDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        break;
                    case OperatePlaneFlags.Y_PLUS:
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotCenter.X, slotYMax))
                        {
                            xDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotCenter.X, slotYMin))
                        {
                            yDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        break;
                    case OperatePlaneFlags.Y_MINUS:
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotCenter.X, slotYMin))
                        {
                            xDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        if (!CPanelUtil.IsInPanel(PanelMaxX, PanelMinX, PanelMaxY, PanelMinY, slotCenter.X, slotYMax))
                        {
                            yDif = paramStation.HorSlotToPanelEdgeAvoidDistance;
                        }
                        break;
                }
            }
            double pathDis = 0;

            // Only used for blind slots with blind type 2. pathDis is the half chord of the blade
            // circle at the slot depth, sqrt(r² - (r - d)²), which is how far the blade's cut
            // reaches past its centre along the surface.
            if (IsBlindSlot && paramStation.SlotBlindMachingType == 2)
            {
                // Example: diameter 100 and depth 10 give r = 50 and sqrt(2500 - 1600) = 30, so
                // each end offset is raised to at least 30.
                pathDis = Math.Sqrt(Math.Pow(Tool.Diameter / 2, 2) - Math.Pow(Tool.Diameter / 2 - slotdepth, 2));
                if (xDif < pathDis)
                {
                    xDif = pathDis;
                }
                if (yDif < pathDis)
                {
                    yDif = pathDis;
                }
            }

            // The blade centre sits one radius away from the slot along the oblique normal when
            // one is given. Otherwise it sits one radius along the axis across the face, with the
            // sign set per face. Z is placed half a saw thickness above slotZMin, so the blade's
            // lower side lies on slotZMin.
            switch (Face)
            {
                case OperatePlaneFlags.Z_PLUS:
                    if (!Vector3.IsNaNOrZero(obliqueNormal))
                        vector3O = Tool.Diameter / 2 * obliqueNormal;
                    else
                        vector3O.Y = -Tool.Diameter / 2;
                    // On Z_PLUS the cut runs from low X to high X. xDif shortens the start and
                    // yDif shortens the finish; the faces below mirror this along their own axis.
                    vector3S = new Vector3(slotXMin + xDif, 0, slotZMin + Tool.SawThickness / 2) + vector3O;
                    vector3E = new Vector3(slotXMax - yDif, 0, slotZMin + Tool.SawThickness / 2) + vector3O;
                    break;
                case OperatePlaneFlags.Z_MINUS:
                    if (!Vector3.IsNaNOrZero(obliqueNormal))
                        vector3O = Tool.Diameter / 2 * obliqueNormal;
                    else
                        vector3O.Y = Tool.Diameter / 2;
                    vector3S = new Vector3(slotXMax - xDif, 0, slotZMin + Tool.SawThickness / 2) + vector3O;
                    vector3E = new Vector3(slotXMin + yDif, 0, slotZMin + Tool.SawThickness / 2) + vector3O;
                    break;
                case OperatePlaneFlags.Y_PLUS:
                    if (!Vector3.IsNaNOrZero(obliqueNormal))
                        vector3O = Tool.Diameter / 2 * obliqueNormal;
                    else
                        vector3O.X = -Tool.Diameter / 2;
                    vector3S = new Vector3(0, slotYMax - xDif, slotZMin + Tool.SawThickness / 2) + vector3O;
                    vector3E = new Vector3(0, slotYMin + yDif, slotZMin + Tool.SawThickness / 2) + vector3O;
                    break;
                case OperatePlaneFlags.Y_MINUS:
                    if (!Vector3.IsNaNOrZero(obliqueNormal))
                        vector3O = Tool.Diameter / 2 * obliqueNormal;
                    else
                        vector3O.X = Tool.Diameter / 2;
                    vector3S = new Vector3(0, slotYMin + xDif, slotZMin + Tool.SawThickness / 2) + vector3O;
                    vector3E = new Vector3(0, slotYMax - yDif, slotZMin + Tool.SawThickness / 2) + vector3O;
                    break;
            }

            //恒加工方向
            if (!paramStation.IsSideSawAntiClockWiseMachining)
            {
                // Swapping start and end when anticlockwise machining is off reverses every pass,
                // because the width passes and the depth moves are all built from these two
                // points.
                Vector3 dir = vector3S;
                vector3S = vector3E;
                vector3E = dir;
            }

            // Rounding to 0.1 makes a slot only marginally wider than the blade round to zero, so
            // it gets a single pass.
            double deltaDownWidth = slotwidth - Tool.SawThickness;
            deltaDownWidth = Math.Round(deltaDownWidth, 1);

            List<List<Vector3>> linePointsList = new List<List<Vector3>>();
            // endForNumerator is the result of CompareDouble on the rounded extra width and
            // 0.0001. When it is true, the slot gets one pass along the nominal start and end
            // points.
            bool endForNumerator = GeoMathUtil.CompareDouble(deltaDownWidth, 0.0001f);
            int roundCount = 0;
            if (endForNumerator)
            {
                List<Vector3> line = new List<Vector3>();
                line.Add(vector3S);
                line.Add(vector3E);
                linePointsList.Add(line);
            }
            else
            {
                double adjustDistance = Tool.SawThickness;
                // The passes step by one saw thickness. Example: width 10 and thickness 4 give an
                // extra width of 6, so roundCount = ceil(1.5) = 2, and the loop makes three lines
                // for i = 0, 1 and 2.
                roundCount = (int)Math.Ceiling(deltaDownWidth / adjustDistance);
                for (int i = 0; i <= roundCount; i++)
                {
                    List<Vector3> list = new List<Vector3>();
                    Vector3 vector = GetMovePoint(adjustDistance, i, true, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
                    if (i == roundCount)
                    {
                        // The last pass's Z offset is capped at the extra width, so that pass
                        // cannot move beyond the slot's far side.
                        vector.Z = Math.Min(vector.Z, deltaDownWidth);
                    }
                    list.Add(vector3S + vector);
                    list.Add(vector3E + vector);
                    linePointsList.Add(list);
                }
            }

            // loops is fixed at 1, so the single pass uses the full slotdepth. The cutDepth
            // stepping branch applies only if loops is raised.
            double cutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, IsSideObject, false, false, null);
            double nowdepth = 0;
            int loops = 1;
            for (int i = 0; i < loops; i++)
            {
                if (i == loops || loops == 1)
                {
                    nowdepth = slotdepth;
                }
                else
                {
                    nowdepth += cutDepth;
                }

                // depthVector places the blade at cutting depth and upZVector at the safe plane
                // for that depth. Both are added to every pass point in the next call.
                Vector3 depthVector = GetCuttingDepthPoint(nowdepth, obliqueNormal, Tool, startPoint, IsSideObject, Face, PanelHeight);
                Vector3 upZVector = GetSafePlanePoint(depthVector, nowdepth, obliqueNormal, Tool, IsSideObject, Face);
                myList.AddRange(GetSideSawMachinePositionsForSlowSkin(linePointsList, depthVector, upZVector, isHorByX, paramStation, Tool, UpDownToolXOffDiff, Face, normalRegion));
            }
            //对于锯锋刀，Z轴基准是开槽方向面，需要加偏移量
            double zHei = GetZComp(paramStation.PanelHeightComp, slotBase.IsZMiddle, slotBase.ZReferenceFace);
            // zHei is added to every point after the path is built. Each point is read, updated
            // and written back into the list.
            for (int i = 0; i < myList.Count; i++)
            {
                var point = myList[i];
                point.UpdateZValue(myList[i].Point.Z + zHei);
                myList[i] = point;
            }
            return myList;
        }


        /// <summary>
        /// Returns half the panel height compensation when the slot is referenced to the panel's Z
        /// middle, the full amount when ZReferenceFace is Z, and zero otherwise. Example: a
        /// compensation of 0.4 gives 0.2, 0.4 or 0.
        /// </summary>
        private static double GetZComp(double panelHeightComp, bool IsZMiddle, OperatePlaneFlags ZReferenceFace)
        {
            //对于锯锋刀，Z轴基准是开槽方向面，需要加偏移量
            double comp = 0;
            if (IsZMiddle)
            {
                comp = panelHeightComp * 0.5;
            }
            else if (ZReferenceFace == OperatePlaneFlags.Z)
            {
                comp = panelHeightComp;
            }
            return comp;
        }

        /// <summary>
        /// 边刀慢速走刀轨迹
        /// </summary>
        private static List<MachiningSpeedPoint> GetSideSawMachinePositionsForSlowSkin(List<List<Vector3>> linePointsList,
            Vector3 depthVector, Vector3 upZVector, bool isHorByX, GlobalProcessParamUtil paramStation, CTool Tool, double UpDownToolXOffDiff,
            OperatePlaneFlags Face, Tuple<double, double> normalRegion)
        {
            // lowVector is the BrokenSkinDistance and highVector twice the saw thickness, both
            // along the slot's horizontal axis. They lengthen or shorten the entry and exit legs
            // next to the boundaries of normalRegion.
            Vector3 lowVector = isHorByX ? new Vector3(paramStation.BrokenSkinDistance, 0, 0) : new Vector3(0, paramStation.BrokenSkinDistance, 0);
            Vector3 highVector = isHorByX ? new Vector3(Tool.SawThickness * 2, 0, 0) : new Vector3(0, Tool.SawThickness * 2, 0);

            Vector3 lowIntoVector = Vector3.Zero;
            Vector3 highOutVector = Vector3.Zero;
            Vector3 highIntoVector = Vector3.Zero;
            Vector3 lowOutVector = Vector3.Zero;

            // GetMultiSlotAdjustPoint fills the four extra offsets for the face and
            // UpDownToolXOffDiff. They are added to the entry and exit points, and they stay zero
            // if it sets none.
            GetMultiSlotAdjustPoint(isHorByX, UpDownToolXOffDiff, Face, ref lowOutVector, ref lowIntoVector, ref highIntoVector, ref highOutVector);

            List<MachiningSpeedPoint> sidePointList = new List<MachiningSpeedPoint>();
            // Each line is one width pass. Its points go into sidePointList in pass order, each
            // starting with its own approach point.
            foreach (var line in linePointsList)
            {
                List<MachiningSpeedPoint> points = new List<MachiningSpeedPoint>();
                for (int i = 1; i < line.Count; i++)
                {
                    // start and end are the coordinates along the cutting axis. They decide the
                    // direction of travel, and normalRegion.Item1 and Item2 are used as its low
                    // and high bounds.
                    double start = isHorByX ? line[i - 1].X : line[i - 1].Y;
                    double end = isHorByX ? line[i].X : line[i].Y;

                    // Travel toward lower values: the start end is checked against the high bound
                    // and the finish end against the low bound. The branch below mirrors this for
                    // travel toward higher values.
                    if (end < start) //刀从右往左边走
                    {
                        // A start more than 0.1 beyond the high bound gets a lead-in. The blade
                        // drops rapidly at a point highVector further out, then the point shifted
                        // lowVector inward is tagged Cut. Otherwise it drops straight onto the
                        // start.
                        if (start > normalRegion.Item2 + 0.1)
                        {
                            points.Add(new MachiningSpeedPoint(line[i - 1] + upZVector + highVector + highOutVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector + highVector + highOutVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector - lowVector + highIntoVector, SpeedType.Cut));
                        }
                        else
                        {
                            points.Add(new MachiningSpeedPoint(line[i - 1] + upZVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector, SpeedType.Rapid));
                        }

                        // A finish more than 0.1 below the low bound gets a lead-out. The point
                        // lowVector before the end is tagged Rapid and the point highVector past
                        // it Cut, before the blade rises to the safe plane.
                        if (end < normalRegion.Item1 - 0.1)
                        {
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector + lowVector + lowIntoVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector - highVector + lowOutVector, SpeedType.Cut));
                            points.Add(new MachiningSpeedPoint(line[i] + upZVector - highVector + lowOutVector, SpeedType.Rapid));
                        }
                        else
                        {
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i] + upZVector, SpeedType.Rapid));
                        }
                    }
                    else
                    {
                        if (start < normalRegion.Item1 - 0.1)
                        {
                            points.Add(new MachiningSpeedPoint(line[i - 1] + upZVector - highVector + lowOutVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector - highVector + lowOutVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector + lowVector + lowIntoVector, SpeedType.Cut));
                        }
                        else
                        {
                            points.Add(new MachiningSpeedPoint(line[i - 1] + upZVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i - 1] + depthVector, SpeedType.Rapid));
                        }

                        // This test has no 0.1 tolerance, so a finish even slightly past the high
                        // bound gets the lead-out.
                        if (end > normalRegion.Item2)
                        {
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector - lowVector + highIntoVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector + highVector + highOutVector, SpeedType.Cut));
                            points.Add(new MachiningSpeedPoint(line[i] + upZVector + highVector + highOutVector, SpeedType.Rapid));
                        }
                        else
                        {
                            points.Add(new MachiningSpeedPoint(line[i] + depthVector, SpeedType.Rapid));
                            points.Add(new MachiningSpeedPoint(line[i] + upZVector, SpeedType.Rapid));
                        }
                    }
                }
                // An Approach point at the first point's position, copying its CanXYZGanged flag,
                // is put before each pass. Every line built by GetMachingPointsForSideSaw has two
                // points, so points[0] exists.
                points.Insert(0, new MachiningSpeedPoint(points[0].Point, SpeedType.Approach, points[0].CanXYZGanged));
                sidePointList.AddRange(points);
            }
            return sidePointList;
        }
    }
}
