/*
 * Builds machining points and outline vertices for a rectangular handle pocket with individually
 * rounded corners. GetMachingPoints produces points only when the handle tool works on a Z face,
 * picking the clear-edge variant for C61 and the normal variant otherwise. GetVertexesFromBackSide
 * places a rectangle of tempLength by tempParam.Width below the top edge, offset by DistanceY, and
 * clamps four corner radii. With no rounding it returns five sharp-corner points. Otherwise it
 * lists eight tangent points, drops one point of each unrounded corner and rounds the rest through
 * CMathHelper.ChangeRCornerToVertexes.
 */
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netG;
using netToolLib;
using netCore.ParamHelper;
using netModel.netHole;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// Rectangular-pocket handle position whose corners can each carry their own radius.
    /// </summary>
    public class SquareMoonPos : BaseHandlePos
    {
        /// <summary>
        /// Reads handleTool and machineStyle from the base class. Any operate plane other than
        /// FacePosZ and FaceNegZ yields an empty list.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            if (handleTool.OperatePlane == OperatePlaneFlags.FacePosZ || handleTool.OperatePlane == OperatePlaneFlags.FaceNegZ)
            {
                if (machineStyle == MachineStyleEnum.C61)
                {
                    return GetSpeedPointsClearEdgeCloseInside();
                }
                return GetSpeedPointsNormalCloseInside();
            }
            else
            {
                return new List<MachiningSpeedPoint>();
            }
        }

        /// <summary>
        /// FacePosY measures X from minX, and other faces measure from maxX. The pocket's top edge
        /// lies at maxY − DistanceY and its bottom edge a further Width below.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {

            List<LwPolylineVertex> resPoints = new List<LwPolylineVertex>();
            double tempLength = tempParam.GetSpecialLength(tempPanel.Length, tempPanel.Width);
            double tempDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double tempDistanceY = tempParam.DistanceY;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double tempZ = tempParam.Width;
            // bigRadius is the only radius used when RadiusUnanimous is set. Clamping keeps each
            // corner radius at most half the length and half the depth, so facing fillets can meet
            // but not overlap; length 60, depth 20 and radius 15 clamp to 10.
            double bigRadius = tempParam.Radius;    ///暂时把大R角当作R角
            if (bigRadius > tempLength * 0.5)       //R角不得超过一半
            {
                bigRadius = tempLength * 0.5;
            }
            if (bigRadius > tempZ * 0.5)
            {
                bigRadius = tempZ * 0.5;
            }
            double smallRadius = bigRadius;
            double smallRadius2 = bigRadius;
            double smallRadius3 = bigRadius;
            // Otherwise Radius2, Radius3 and Radius4 give the other three corners, each clamped to
            // the same upper limits with negatives raised to 0; bigRadius itself has no lower
            // clamp.
            if (!tempParam.RadiusUnanimous)
            {
                smallRadius = tempParam.Radius2;
                if (smallRadius < 0)
                {
                    smallRadius = 0;
                }
                if (smallRadius > tempLength * 0.5)
                {
                    smallRadius = tempLength * 0.5;
                }
                if (smallRadius > tempZ * 0.5)
                {
                    smallRadius = tempZ * 0.5;
                }
                smallRadius2 = tempParam.Radius3;
                if (smallRadius2 < 0)
                {
                    smallRadius2 = 0;
                }
                if (smallRadius2 > tempLength * 0.5)
                {
                    smallRadius2 = tempLength * 0.5;
                }
                if (smallRadius2 > tempZ * 0.5)
                {
                    smallRadius2 = tempZ * 0.5;
                }
                smallRadius3 = tempParam.Radius4;
                if (smallRadius3 < 0)
                {
                    smallRadius3 = 0;
                }
                if (smallRadius3 > tempLength * 0.5)
                {
                    smallRadius3 = tempLength * 0.5;
                }
                if (smallRadius3 > tempZ * 0.5)
                {
                    smallRadius3 = tempZ * 0.5;
                }
            }

            // With no corner rounded, a plain rectangle of five points is returned, the fifth
            // repeating the first corner to close it.
            if (bigRadius <= 0 && smallRadius <= 0 && smallRadius2 <= 0 && smallRadius3 <= 0)
            {
                LwPolylineVertex vertex1 = new LwPolylineVertex();
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                LwPolylineVertex vertex3 = new LwPolylineVertex();
                LwPolylineVertex vertex4 = new LwPolylineVertex();
                LwPolylineVertex vertex5 = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                {
                    // Starts at the bottom-right corner, runs up the right side, along the top and
                    // down the left side, then returns to the start.
                    vertex1 = new LwPolylineVertex(minX + tempDistanceX + tempLength, maxY - tempDistanceY - tempZ);
                    vertex2 = new LwPolylineVertex(minX + tempDistanceX + tempLength, maxY - tempDistanceY);
                    vertex3 = new LwPolylineVertex(minX + tempDistanceX, maxY - tempDistanceY);
                    vertex4 = new LwPolylineVertex(minX + tempDistanceX, maxY - tempDistanceY - tempZ);
                    vertex5 = new LwPolylineVertex(minX + tempDistanceX + tempLength, maxY - tempDistanceY - tempZ);
                }
                else
                {
                    // Same corner order, measured leftward from maxX.
                    vertex1 = new LwPolylineVertex(maxX - tempDistanceX, maxY - tempDistanceY - tempZ);
                    vertex2 = new LwPolylineVertex(maxX - tempDistanceX, maxY - tempDistanceY);
                    vertex3 = new LwPolylineVertex(maxX - tempDistanceX - tempLength, maxY - tempDistanceY);
                    vertex4 = new LwPolylineVertex(maxX - tempDistanceX - tempLength, maxY - tempDistanceY - tempZ);
                    vertex5 = new LwPolylineVertex(maxX - tempDistanceX, maxY - tempDistanceY - tempZ);
                }
                resPoints.Add(vertex1);
                resPoints.Add(vertex2);
                resPoints.Add(vertex3);
                resPoints.Add(vertex4);
                resPoints.Add(vertex5);
            }
            else
            {
                // Two tangent points per corner, listed around the rectangle; each pair's first
                // vertex is later passed to the rounding helper with that corner's radius.
                LwPolylineVertex vertex1 = new LwPolylineVertex();
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                LwPolylineVertex vertex3 = new LwPolylineVertex();
                LwPolylineVertex vertex4 = new LwPolylineVertex();
                LwPolylineVertex vertex5 = new LwPolylineVertex();
                LwPolylineVertex vertex6 = new LwPolylineVertex();
                LwPolylineVertex vertex7 = new LwPolylineVertex();
                LwPolylineVertex vertex8 = new LwPolylineVertex();

                // FacePosY layout: bigRadius at bottom-right (vertex1, vertex2), smallRadius3 at
                // top-right (vertex3, vertex4), smallRadius2 at top-left (vertex5, vertex6) and
                // smallRadius at bottom-left (vertex7, vertex8).
                if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                {
                    vertex1 = new LwPolylineVertex(minX + tempDistanceX + tempLength - bigRadius, maxY - tempDistanceY - tempZ);
                    vertex2 = new LwPolylineVertex(minX + tempDistanceX + tempLength, maxY - tempDistanceY - tempZ + bigRadius);
                    vertex3 = new LwPolylineVertex(minX + tempDistanceX + tempLength, maxY - tempDistanceY - smallRadius3);
                    vertex4 = new LwPolylineVertex(minX + tempDistanceX + tempLength - smallRadius3, maxY - tempDistanceY);
                    vertex5 = new LwPolylineVertex(minX + tempDistanceX + smallRadius2, maxY - tempDistanceY);
                    vertex6 = new LwPolylineVertex(minX + tempDistanceX, maxY - tempDistanceY - smallRadius2);
                    vertex7 = new LwPolylineVertex(minX + tempDistanceX, maxY - tempDistanceY - tempZ + smallRadius);
                    vertex8 = new LwPolylineVertex(minX + tempDistanceX + smallRadius, maxY - tempDistanceY - tempZ);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                {
                    // FaceNegY mirrors the layout: smallRadius at bottom-right, smallRadius2 at
                    // top-right, smallRadius3 at top-left and bigRadius at bottom-left.
                    vertex1 = new LwPolylineVertex(maxX - tempDistanceX - smallRadius, maxY - tempDistanceY - tempZ);
                    vertex2 = new LwPolylineVertex(maxX - tempDistanceX, maxY - tempDistanceY - tempZ + smallRadius);
                    vertex3 = new LwPolylineVertex(maxX - tempDistanceX, maxY - tempDistanceY - smallRadius2);
                    vertex4 = new LwPolylineVertex(maxX - tempDistanceX - smallRadius2, maxY - tempDistanceY);
                    vertex5 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + smallRadius3, maxY - tempDistanceY);
                    vertex6 = new LwPolylineVertex(maxX - tempDistanceX - tempLength, maxY - tempDistanceY - smallRadius3);
                    vertex7 = new LwPolylineVertex(maxX - tempDistanceX - tempLength, maxY - tempDistanceY - tempZ + bigRadius);
                    vertex8 = new LwPolylineVertex(maxX - tempDistanceX - tempLength + bigRadius, maxY - tempDistanceY - tempZ);
                }
                resPoints.Add(vertex1);
                resPoints.Add(vertex2);
                resPoints.Add(vertex3);
                resPoints.Add(vertex4);
                resPoints.Add(vertex5);
                resPoints.Add(vertex6);
                resPoints.Add(vertex7);
                resPoints.Add(vertex8);

                // Corners are handled one at a time. A positive radius rounds the corner at its
                // pair's first vertex. A zero radius puts both vertices of the pair on the same
                // corner point, so the second one is removed, leaving one sharp corner.
                if (bigRadius > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, bigRadius, CornerDirection.RightInside);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex7, bigRadius, CornerDirection.RightInside);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        resPoints.Remove(vertex2);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        resPoints.Remove(vertex8);
                    }
                }
                // Bottom-left corner on FacePosY, bottom-right on FaceNegY.
                if (smallRadius > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex7, smallRadius, CornerDirection.RightInside);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex1, smallRadius, CornerDirection.RightInside);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        resPoints.Remove(vertex8);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        resPoints.Remove(vertex2);
                    }
                }
                // Top-left corner on FacePosY, top-right on FaceNegY.
                if (smallRadius2 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex5, smallRadius2, CornerDirection.RightInside);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, smallRadius2, CornerDirection.RightInside);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        resPoints.Remove(vertex6);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        resPoints.Remove(vertex4);
                    }
                }
                // Top-right corner on FacePosY, top-left on FaceNegY.
                if (smallRadius3 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex3, smallRadius3, CornerDirection.RightInside);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        CMathHelper.ChangeRCornerToVertexes(resPoints, vertex5, smallRadius3, CornerDirection.RightInside);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.FacePosY)
                    {
                        resPoints.Remove(vertex4);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.FaceNegY)
                    {
                        resPoints.Remove(vertex6);
                    }
                }
                // Appends the list's current first element, the same object, to close the outline.
                // This runs after all rounding, so it repeats whatever now sits first.
                resPoints.Add(resPoints[0]);//加个闭合效果
            }
            return resPoints;
        }

    }
}
