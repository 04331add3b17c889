/*
 * Builds the ordered tool positions and feed speeds for a tenon-joint knife operation on a
 * rectangular panel. GetMachiningSpeedPoints picks one of six private generators from the
 * processing method and the IsSide flag. Each generator returns one point list per pass, stepping
 * the cut by SingleFeedRate until it reaches Width. GetMachiningSpeedPoints then closes every
 * non-empty pass with a fast retract, opens every later pass with a fast approach, and joins the
 * passes into one flat list. Side cuts retract sideways through GetSideUpPoint and face cuts
 * retract to a safe Z height; nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netHole.BasePanelHoleSlot;
using netG;
using netDxf;
using netCore;
using netModel;
using netModel.netHole.CreatingEditingParam;
using netToolLib;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds only static generators; every method works on its arguments alone.
    /// </summary>
    public class TenonJointKnifePos
    {
        /// <summary>
        /// Returns the full toolpath for the knife operation: the per-pass lists from the chosen
        /// generator, joined in pass order with retract and approach moves added. If
        /// ProcessingMethod matches none of the three handled values, the pass list stays empty and
        /// an empty list is returned. Only ParamObj is read from the first argument.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(BaseTenonJointKnife tenonJointKnifeBase, PanelSimpleForRotate panelSimple, CTool tool)
        {
            // ParamObj supplies every dimension, speed, face and direction used below.
            TenonJointKnifeParam paramObj = tenonJointKnifeBase.ParamObj;
            List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();
            // Stays empty when no branch below matches, so the joining loops then add nothing.
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();

            // Each processing method has a face variant and a side variant. The face variant steps
            // the cut sideways at a fixed Z, and the side variant steps it through the thickness
            // in Z at a fixed lateral position.
            if (paramObj.ProcessingMethod == TenonJointKnifeProcessingMethodEnum.NOT_SET)
            {
                if (paramObj.IsSide)
                {
                    passPointList = GetSideNotSetProcessingMethodMachiningPoints(paramObj, panelSimple, tool);
                }
                else
                {
                    passPointList = GetNotSetProcessingMethodMachiningPoints(paramObj, panelSimple, tool);
                }
            }
            else if (paramObj.ProcessingMethod == TenonJointKnifeProcessingMethodEnum.USE_SLOW_SPEED)
            {
                if (paramObj.IsSide)
                {
                    passPointList = GetSideUseSlowSpeedMachiningPoints(paramObj, panelSimple, tool);
                }
                else
                {
                    passPointList = GetUseSlowSpeedMachiningPoints(paramObj, panelSimple, tool);
                }
            }
            else if (paramObj.ProcessingMethod == TenonJointKnifeProcessingMethodEnum.TWO_END_FEED)
            {
                if (paramObj.IsSide)
                {
                    passPointList = GetSideTwoEndFeedMachiningPoints(paramObj, panelSimple, tool);
                }
                else
                {
                    passPointList = GetTwoEndFeedMachiningPoints(paramObj, panelSimple, tool);
                }
            }

            // Side passes retract horizontally out through the panel edge, and face passes retract
            // vertically to a safe Z. The joining logic is otherwise the same in both branches.
            if (paramObj.IsSide)
            {
                for (int i = 0; i < passPointList.Count; i++)
                {
                    // A pass is empty when Direction is none of the four handled axes. Such passes
                    // are skipped entirely and get no retract or approach.
                    if (passPointList[i].Count > 0)
                    {
                        // point1 is the pass's last cutting point and point2 its first; both are
                        // read before the Add and Insert below shift any indices.
                        Vector3 point1 = passPointList[i][passPointList[i].Count - 1].Point;
                        Vector3 point2 = passPointList[i][0].Point;
                        // Offsetting by GetSideUpPoint moves the tool outward along Direction by
                        // Depth + SafeDist. For MINUS_Y with the cut line at MinY + Depth, this
                        // lands at MinY - SafeDist, outside the edge.
                        Vector3 upPoint1 = point1 + GetSideUpPoint(paramObj, tool);
                        Vector3 upPoint2 = point2 + GetSideUpPoint(paramObj, tool);
                        // The retract is tagged FAST_SPEED with speed value 0, unlike the cutting
                        // points, which carry a configured speed.
                        passPointList[i].Add(new MachiningSpeedPoint(upPoint1, SpeedType.FAST_SPEED, false, 0));
                        // The first pass gets no approach point, so the path starts directly at
                        // its first cutting point. Each later pass starts from a point offset from
                        // its own first cut, reached from the previous pass's retract.
                        if (i != 0)
                        {
                            passPointList[i].Insert(0, new MachiningSpeedPoint(upPoint2, SpeedType.FAST_SPEED, false, 0));
                        }
                        // Passes are appended in generation order, so the output runs from the
                        // smallest cumulative feed to the full Width.
                        machiningSpeedPoints.AddRange(passPointList[i]);
                    }
                }
            }
            else
            {
                // The safe height lies on the same side of the panel as the face being cut. With
                // Thickness 18 and SafeDist 10, NEGATIVE_Z gives Z 28 and any other face gives Z
                // -10.
                Vector3 safePoint = paramObj.CurFace == OperatePlaneFlags.NEGATIVE_Z ? new Vector3(0, 0, panelSimple.Thickness + tool.SafeDist) : new Vector3(0, 0, -tool.SafeDist);
                for (int i = 0; i < passPointList.Count; i++)
                {
                    if (passPointList[i].Count > 0)
                    {
                        Vector3 point1 = passPointList[i][passPointList[i].Count - 1].Point;
                        Vector3 point2 = passPointList[i][0].Point;
                        // Only Z is replaced, so the retract is a vertical lift straight above the
                        // last cutting point.
                        passPointList[i].Add(new MachiningSpeedPoint(new Vector3(point1.X, point1.Y, safePoint.Z), SpeedType.FAST_SPEED, false, 0));
                        if (i != 0)
                        {
                            // The approach sits straight above the first cutting point of the
                            // pass, so the tool descends vertically into it.
                            passPointList[i].Insert(0, new MachiningSpeedPoint(new Vector3(point2.X, point2.Y, safePoint.Z), SpeedType.FAST_SPEED, false, 0));
                        }
                        machiningSpeedPoints.AddRange(passPointList[i]);
                    }
                }
            }

            // For n non-empty passes, the list holds all generated points plus n retracts and n -
            // 1 approaches.
            return machiningSpeedPoints;
        }

        /// <summary>
        /// Returns the outward offset used to back a side cut out of the panel: Depth + SafeDist
        /// along the axis named by Direction, signed toward that side. Any other Direction gives
        /// the zero vector, so the offset points then coincide with the points they offset.
        /// Example: Depth 5, SafeDist 10 and PLUS_X give (15, 0, 0).
        /// </summary>
        private static Vector3 GetSideUpPoint(TenonJointKnifeParam ParamObj, CTool tool)
        {
            Vector3 result = new Vector3(0, 0, 0);
            if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
            {
                result = new Vector3(0, -(ParamObj.Depth + tool.SafeDist), 0);
            }
            else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
            {
                result = new Vector3(0, ParamObj.Depth + tool.SafeDist, 0);
            }
            else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
            {
                result = new Vector3(-(ParamObj.Depth + tool.SafeDist), 0, 0);
            }
            else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
            {
                result = new Vector3(ParamObj.Depth + tool.SafeDist, 0, 0);
            }
            return result;
        }

        /// <summary>
        /// Face variant with one constant speed. Each pass is a single straight stroke at a fixed Z
        /// across the full panel length. Each pass is shifted sideways by SingleFeedRate until the
        /// cut reaches Width in from the edge named by Direction.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetNotSetProcessingMethodMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            // The pass count rounds up so that a final partial step still reaches Width; Width
            // 10.0 with SingleFeedRate 4.0 gives 3 passes. A Width of 0 with a positive
            // SingleFeedRate gives no passes and an empty result.
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);
            double halfToolDiameter = tool.Diameter / 2;

            // Running total of lateral feed into the panel. It carries over between passes, and
            // each pass's position derives from it.
            double cumulativeFeed = 0;
            for (int i = 0; i < passCount; i++)
            {
                // passPoints is one buffer reused by every pass, so it is emptied here and copied
                // out at the end of the iteration.
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                // Clamping makes the last pass land exactly on Width: the 3-pass example above
                // feeds 4, then 8, then 12 clamped to 10.
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                // The cutting Z is the same for every pass: Depth above Z 0, or Thickness - Depth
                // when CurFace is NEGATIVE_Z. With Thickness 18 and Depth 5, that is Z 5 or Z 13.
                Vector3 currDepth = ParamObj.CurFace == OperatePlaneFlags.NEGATIVE_Z ? new Vector3(0, 0, panelSimple.Thickness - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);

                // Only the four axis directions produce points; any other value leaves this pass
                // empty.
                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    // The tool centre starts half a diameter outside MinY and moves in by the
                    // feed, so its leading edge reaches cumulativeFeed inside the edge. Diameter 6
                    // and feed 4 put the centre at MinY + 1 and the edge at MinY + 4.
                    double y = panelSimple.MinY - halfToolDiameter + cumulativeFeed;
                    // The stroke starts and ends a full diameter beyond MinX and MaxX, so the tool
                    // is fully off the panel at both ends.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    // Mirror of MINUS_Y from the MaxY edge: the centre is at MaxY + radius - feed,
                    // and the edge cuts the feed distance inward.
                    double y = panelSimple.MaxY + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // Same stepping along X from the MinX edge; here the stroke runs in Y.
                    double x = panelSimple.MinX - halfToolDiameter + cumulativeFeed;
                    // X-direction strokes start a diameter beyond MaxY and run down past MinY.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Mirror of MINUS_X from the MaxX edge, with the same Y-running stroke.
                    double x = panelSimple.MaxX + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                // GetRange copies the buffer into a new list. Adding passPoints itself would make
                // every entry the same list, which the next Clear would empty.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            // One inner list per pass, each holding two points, or none if Direction matched no
            // branch.
            return passPointList;
        }

        /// <summary>
        /// Side variant of the constant-speed pass. The lateral position stays fixed at Depth
        /// inside the edge named by Direction. Each pass instead steps through the panel thickness
        /// in Z by SingleFeedRate until the cut reaches Width from the datum face.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetSideNotSetProcessingMethodMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            // Same round-up pass count as the face variant, but here Width is measured along Z.
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);
            double halfToolDiameter = tool.Diameter / 2;

            double cumulativeFeed = 0;
            for (int i = 0; i < passCount; i++)
            {
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                // The tool centre starts half a diameter outside the datum face and moves in by
                // the feed. With Thickness 18, diameter 6 and feed 4, NEGATIVE_Z puts the centre
                // at 17 with the edge at 14, which is 4 below Thickness. Any other face puts the
                // centre at 1 with the edge at 4.
                double toolCenterZ = ParamObj.ZDirDatumFace == OperatePlaneFlags.NEGATIVE_Z ? (panelSimple.Thickness + halfToolDiameter - cumulativeFeed) : (-halfToolDiameter + cumulativeFeed);

                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    // The centre sits Depth inside the MinY edge, a lateral position shared by
                    // every pass.
                    double y = panelSimple.MinY + ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    // Here Depth is measured in from MaxY instead.
                    double y = panelSimple.MaxY - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // Depth in from MinX; the stroke runs in Y from beyond MaxY to beyond MinY.
                    double x = panelSimple.MinX + ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Depth in from MaxX, with the same Y-running stroke.
                    double x = panelSimple.MaxX - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                // Copied out of the reused buffer, as in the face variant.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            return passPointList;
        }

        /// <summary>
        /// Face variant that changes speed near the panel ends. Each stroke has the same two outer
        /// endpoints as the constant-speed variant, plus two points at BrokenSkinThickness in from
        /// each end. This lets the entry and exit stretches carry BrokenSkinSpeed while the middle
        /// carries MachiningSpeed.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetUseSlowSpeedMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            // Stepping, clamping and cutting Z below follow the same rules as
            // GetNotSetProcessingMethodMachiningPoints.
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);

            double cumulativeFeed = 0;
            double halfToolDiameter = tool.Diameter / 2;

            for (int i = 0; i < passCount; i++)
            {
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                Vector3 currDepth = ParamObj.CurFace == OperatePlaneFlags.NEGATIVE_Z ? new Vector3(0, 0, panelSimple.Thickness - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);

                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    double y = panelSimple.MinY - halfToolDiameter + cumulativeFeed;
                    // Speeds alternate Machining, BrokenSkin, Machining, BrokenSkin. If each
                    // point's speed governs the move ending at it, two moves run at
                    // BrokenSkinSpeed: the move into MinX + BrokenSkinThickness and the move from
                    // MaxX - BrokenSkinThickness out past MaxX.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // With MinX 0 and BrokenSkinThickness 20, this point is at X 20. The four
                    // points stay in stroke order only while twice BrokenSkinThickness is less
                    // than MaxX - MinX.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    // Same four-point stroke, on the feed line stepped in from MaxY.
                    double y = panelSimple.MaxY + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // X directions run the stroke from beyond MaxY toward MinY, so the slow zones
                    // sit at MaxY - BrokenSkinThickness and MinY + BrokenSkinThickness.
                    double x = panelSimple.MinX - halfToolDiameter + cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Mirror from the MaxX edge, with the same Y-running stroke.
                    double x = panelSimple.MaxX + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }

                // Four points per pass, copied from the reused buffer.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            return passPointList;
        }

        /// <summary>
        /// Side variant of the end-slow stroke. The lateral position is fixed at Depth inside the
        /// Direction edge, and Z steps through the thickness as in
        /// GetSideNotSetProcessingMethodMachiningPoints. Each stroke is split into the same four
        /// points, with BrokenSkinThickness zones at both ends.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetSideUseSlowSpeedMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);

            double cumulativeFeed = 0;
            double halfToolDiameter = tool.Diameter / 2;

            for (int i = 0; i < passCount; i++)
            {
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                // Z stepping from the datum face, identical to the constant-speed side variant.
                double toolCenterZ = ParamObj.ZDirDatumFace == OperatePlaneFlags.NEGATIVE_Z ? (panelSimple.Thickness + halfToolDiameter - cumulativeFeed) : (-halfToolDiameter + cumulativeFeed);

                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    double y = panelSimple.MinY + ParamObj.Depth;
                    // Stroke along X on the line MinY + Depth, with the speed pattern of the face
                    // variant.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    double y = panelSimple.MaxY - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // Stroke along Y at X = MinX + Depth, with slow zones at MaxY -
                    // BrokenSkinThickness and MinY + BrokenSkinThickness.
                    double x = panelSimple.MinX + ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Same stroke at X = MaxX - Depth.
                    double x = panelSimple.MaxX - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                }

                // Four points per pass, copied from the reused buffer.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            return passPointList;
        }

        /// <summary>
        /// Face variant that cuts both panel ends before the middle. Per pass, it enters from the
        /// near end to the first BrokenSkinThickness mark, backs out, lifts to safe Z, crosses
        /// above the panel and plunges beyond the far end. It then cuts in to the far mark and cuts
        /// the middle back toward the near mark. Every move, including the lift and crossing, is
        /// tagged NORMAL_SPEED; only the end cuts carry BrokenSkinSpeed.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetTwoEndFeedMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);

            double cumulativeFeed = 0;
            double halfToolDiameter = tool.Diameter / 2;

            for (int i = 0; i < passCount; i++)
            {
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                // Same cutting Z rule as the other face variants.
                Vector3 currDepth = ParamObj.CurFace == OperatePlaneFlags.NEGATIVE_Z ? new Vector3(0, 0, panelSimple.Thickness - ParamObj.Depth) : new Vector3(0, 0, ParamObj.Depth);
                // Same safe height as the retracts added in GetMachiningSpeedPoints; here it is
                // used for the mid-pass lift and crossing.
                Vector3 safePoint = ParamObj.CurFace == OperatePlaneFlags.NEGATIVE_Z ? new Vector3(0, 0, panelSimple.Thickness + tool.SafeDist) : new Vector3(0, 0, -tool.SafeDist);

                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    double y = panelSimple.MinY - halfToolDiameter + cumulativeFeed;
                    // Near-end cut: from a diameter outside MinX in to MinX + BrokenSkinThickness,
                    // then straight back out along the same line.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // Lift at the near end, cross at safe Z to a diameter beyond MaxX, then plunge
                    // back to cutting Z.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // Far-end cut in to MaxX - BrokenSkinThickness, then the middle cut back to
                    // MinX + BrokenSkinThickness, where it meets the near-end cut.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    // The pass ends inside the panel at the near-end mark, so the vertical retract
                    // added by GetMachiningSpeedPoints lifts from there.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    // Same sequence from the MaxY edge, with one more point appended at the end.
                    double y = panelSimple.MaxY + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // This ninth point carries the middle cut back out to a diameter beyond MinX,
                    // so the retract lifts from outside the panel.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // X directions run the same eight-point sequence along Y, with the near end at
                    // MaxY and the far end at MinY.
                    double x = panelSimple.MinX - halfToolDiameter + cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // Lift above MaxY + diameter and cross at safe Z to beyond MinY.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    // Ends at MaxY - BrokenSkinThickness, the near-end mark inside the panel.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Mirror from the MaxX edge, with the same eight points along Y.
                    double x = panelSimple.MaxX + halfToolDiameter - cumulativeFeed;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, safePoint.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, currDepth.Z), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }

                // Eight points per pass for MINUS_Y and both X directions, nine for PLUS_Y.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            return passPointList;
        }

        /// <summary>
        /// Side variant of the two-end sequence. The lateral position is fixed at Depth inside the
        /// Direction edge, and Z steps per pass through the thickness. The lift and crossing move
        /// outward through the edge by GetSideUpPoint instead of up to a safe Z, keeping the pass's
        /// Z.
        /// </summary>
        private static List<List<MachiningSpeedPoint>> GetSideTwoEndFeedMachiningPoints(TenonJointKnifeParam ParamObj, PanelSimpleForRotate panelSimple, CTool tool)
        {
            List<MachiningSpeedPoint> passPoints = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> passPointList = new List<List<MachiningSpeedPoint>>();
            int passCount = (int)Math.Ceiling(ParamObj.Width / ParamObj.SingleFeedRate);

            double cumulativeFeed = 0;
            double halfToolDiameter = tool.Diameter / 2;

            for (int i = 0; i < passCount; i++)
            {
                passPoints.Clear();
                cumulativeFeed += ParamObj.SingleFeedRate;
                if (cumulativeFeed > ParamObj.Width)
                {
                    cumulativeFeed = ParamObj.Width;
                }

                // Z stepping identical to the other side variants.
                double toolCenterZ = ParamObj.ZDirDatumFace == OperatePlaneFlags.NEGATIVE_Z ? (panelSimple.Thickness + halfToolDiameter - cumulativeFeed) : (-halfToolDiameter + cumulativeFeed);

                if (ParamObj.Direction == OperatePlaneFlags.MINUS_Y)
                {
                    // With Depth 5 and SafeDist 10, the cut line is MinY + 5 and the crossing line
                    // is MinY - 10.
                    double y = panelSimple.MinY + ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // The near-end exit point, offset outward through the edge; the next point
                    // crosses to beyond MaxX along that outer line.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    // Back in to the cut line beyond MaxX before cutting the far end.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    // Ends at the near-end mark inside the panel; the wrapper then retracts
                    // outward from here.
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_Y)
                {
                    // Same nine-point sequence as the face PLUS_Y branch, ending a diameter beyond
                    // MinX.
                    double y = panelSimple.MaxY - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX + tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + ParamObj.BrokenSkinThickness, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX - tool.Diameter, y, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.MINUS_X)
                {
                    // Eight points along Y at X = MinX + Depth, with the crossing outside the
                    // panel at MinX - SafeDist.
                    double x = panelSimple.MinX + ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }
                else if (ParamObj.Direction == OperatePlaneFlags.PLUS_X)
                {
                    // Mirror at X = MaxX - Depth; the crossing runs at MaxX + SafeDist.
                    double x = panelSimple.MaxX - ParamObj.Depth;
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY + tool.Diameter, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ) + GetSideUpPoint(ParamObj, tool), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY - tool.Diameter, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MinY + ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.BrokenSkinSpeed));
                    passPoints.Add(new MachiningSpeedPoint(new Vector3(x, panelSimple.MaxY - ParamObj.BrokenSkinThickness, toolCenterZ), SpeedType.NORMAL_SPEED, false, ParamObj.MachiningSpeed));
                }

                // Copied out of the reused buffer, as in every generator.
                passPointList.Add(passPoints.GetRange(0, passPoints.Count));
            }
            // An inner list is empty when Direction matched none of the four branches; the wrapper
            // skips such passes.
            return passPointList;
        }
    }
}
