/*
 * Produces the points for a rectangular handle cut whose four corners may each be rounded.
 * GetMachingPoints returns speed points only when the handle tool works on the Trim1 or Trim2
 * plane and an empty list otherwise. GetVertexesFromBackSide builds the outline itself: a
 * rectangle specialLength long and width tall whose top lies distanceY below the panel's top,
 * measured distanceX from the left end for Header or from the right end for Footer. Each corner
 * radius is clamped, then the corner is either passed to CMathHelper.ChangeRCornerToVertexes or
 * collapsed to a sharp point.
 */
using netG;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.MachinePoints.DoorHandle
{
    public class SquareMoonPos : BaseHandlePos
    {
        #region 刀具机床使用的点 MachiningSpeedPoint
        /// <summary>
        /// 根据具体类型取不同的点位
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Only the Trim1 and Trim2 planes yield points: the C120 style uses
            // GetSpeedPointsClearEdgeCloseInside, every other style
            // GetSpeedPointsNormalCloseInside, and any other plane gets an empty list.
            if (this.handleTool.OperatePlane == OperatePlaneFlags.Trim1
                || this.handleTool.OperatePlane == OperatePlaneFlags.Trim2)
            {
                if (this.machineStyle == MachineStyleEnum.C120)
                {
                    return this.GetSpeedPointsClearEdgeCloseInside();
                }
                else
                {
                    return this.GetSpeedPointsNormalCloseInside();
                }
            }
            return new List<MachiningSpeedPoint>();
        }
        #endregion

        #region 旧方法获取点 LwPolylineVertex

        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> vertexs = new List<LwPolylineVertex>();

            double specialLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            double distanceX = this.GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            // The cut's top edge lies distanceY below maxY and its bottom edge width further down;
            // ArrowFace picks which panel end distanceX is measured from.
            double distanceY = tempParam.DistanceY;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            double radius = tempParam.Radius;
            double width = tempParam.Width;

            //有一个角取参数R值
            //方孔R太大
            //Radius R值很大，最大特定不能超过一半
            //方孔R导致无底
            double radius1 = tempParam.Radius;
            // Clamping to half the length and then to half the width means the two arcs on any
            // edge together never exceed that edge. Example: length 100, width 30, Radius 40
            // passes the first check (40 ≤ 50) but fails the second, so radius1 becomes 15.
            if (radius1 > specialLength * 0.5)
            {
                radius1 = specialLength * 0.5;
            }
            //方孔R导致地孔宽无底问题
            if (radius1 > width * 0.5)
            {
                radius1 = width * 0.5;
            }


            // With RadiusUnanimous set, all four corners share radius1; otherwise Radius2 to
            // Radius4 are read one by one, negatives become 0, and each gets the same two clamps.
            double radiusHeader2 = radius1;
            double radiusHeader3 = radius1;
            double radiusHeader4 = radius1;
            //当次孔样式非四个角R值一样时
            if (!tempParam.RadiusUnanimous)
            {
                radiusHeader2 = tempParam.Radius2;
                if (null == radiusHeader2 || radiusHeader2 < 0)
                {
                    radiusHeader2 = 0;
                }
                //方孔R导致无底
                if (radiusHeader2 > specialLength * 0.5)
                {
                    radiusHeader2 = specialLength * 0.5;
                }
                //方孔R导致地孔宽无底问题
                if (radiusHeader2 > width * 0.5)
                {
                    radiusHeader2 = width * 0.5;
                }

                radiusHeader3 = tempParam.Radius3;
                if (null == radiusHeader3 || radiusHeader3 < 0)
                {
                    radiusHeader3 = 0;
                }
                //方孔R导致无底
                if (radiusHeader3 > specialLength * 0.5)
                {
                    radiusHeader3 = specialLength * 0.5;
                }
                //方孔R导致地孔宽无底问题
                if (radiusHeader3 > width * 0.5)
                {
                    radiusHeader3 = width * 0.5;
                }

                radiusHeader4 = tempParam.Radius4;
                if (null == radiusHeader4 || radiusHeader4 < 0)
                {
                    radiusHeader4 = 0;
                }
                //方孔R导致无底
                if (radiusHeader4 > specialLength * 0.5)
                {
                    radiusHeader4 = specialLength * 0.5;
                }
                //方孔R导致地孔宽无底问题
                if (radiusHeader4 > width * 0.5)
                {
                    radiusHeader4 = width * 0.5;
                }
            }

            // Every radius at most zero gives a plain rectangle, walked from its bottom right
            // corner up, across the top, down the left side and back along the bottom. vertexLast
            // repeats vertex1's position to close it. Header places the right end at minX +
            // distanceX + specialLength, and every other face at maxX − distanceX.
            if (radius1 <= 0 && radiusHeader2 <= 0 && radiusHeader3 <= 0 && radiusHeader4 <= 0)
            {
                LwPolylineVertex vertex1 = new LwPolylineVertex();
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                LwPolylineVertex vertex3 = new LwPolylineVertex();
                LwPolylineVertex vertex4 = new LwPolylineVertex();
                LwPolylineVertex vertexLast = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                {
                    vertex1 = new LwPolylineVertex(minX + distanceX + specialLength, maxY - distanceY - width);
                    vertex2 = new LwPolylineVertex(minX + distanceX + specialLength, maxY - distanceY);
                    vertex3 = new LwPolylineVertex(minX + distanceX, maxY - distanceY);
                    vertex4 = new LwPolylineVertex(minX + distanceX, maxY - distanceY - width);
                    vertexLast = new LwPolylineVertex(minX + distanceX + specialLength, maxY - distanceY - width);
                }
                else
                {
                    vertex1 = new LwPolylineVertex(maxX - distanceX, maxY - distanceY - width);
                    vertex2 = new LwPolylineVertex(maxX - distanceX, maxY - distanceY);
                    vertex3 = new LwPolylineVertex(maxX - distanceX - specialLength, maxY - distanceY);
                    vertex4 = new LwPolylineVertex(maxX - distanceX - specialLength, maxY - distanceY - width);
                    vertexLast = new LwPolylineVertex(maxX - distanceX, maxY - distanceY - width);
                }

                vertexs.Add(vertex1);
                vertexs.Add(vertex2);
                vertexs.Add(vertex3);
                vertexs.Add(vertex4);
                vertexs.Add(vertexLast);
            }
            else
            {
                // Rounded case: two points per corner, each set back from the corner by that
                // corner's radius, listed from the bottom edge up the right side, across the top,
                // down the left side and back along the bottom.
                LwPolylineVertex vertex2 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader2 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader8 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader7 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader6 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader5 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader4 = new LwPolylineVertex();
                LwPolylineVertex vertexHeader3 = new LwPolylineVertex();
                if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                {
                    // Header maps the radii as bottom right radius1, top right radiusHeader4, top
                    // left radiusHeader3, bottom left radiusHeader2.
                    vertex2 = new LwPolylineVertex(minX + distanceX + specialLength - radius1, maxY - distanceY - width);
                    vertexHeader2 = new LwPolylineVertex(minX + distanceX + specialLength, maxY - distanceY - width + radius1);
                    vertexHeader8 = new LwPolylineVertex(minX + distanceX + specialLength, maxY - distanceY - radiusHeader4);
                    vertexHeader7 = new LwPolylineVertex(minX + distanceX + specialLength - radiusHeader4, maxY - distanceY);
                    vertexHeader6 = new LwPolylineVertex(minX + distanceX + radiusHeader3, maxY - distanceY);
                    vertexHeader5 = new LwPolylineVertex(minX + distanceX, maxY - distanceY - radiusHeader3);
                    vertexHeader4 = new LwPolylineVertex(minX + distanceX, maxY - distanceY - width + radiusHeader2);
                    vertexHeader3 = new LwPolylineVertex(minX + distanceX + radiusHeader2, maxY - distanceY - width);
                }
                else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                {
                    // Footer mirrors the mapping, with bottom right radiusHeader2, top right
                    // radiusHeader3, top left radiusHeader4 and bottom left radius1, while the
                    // walking order stays the same.
                    vertex2 = new LwPolylineVertex(maxX - distanceX - radiusHeader2, maxY - distanceY - width);
                    vertexHeader2 = new LwPolylineVertex(maxX - distanceX, maxY - distanceY - width + radiusHeader2);
                    vertexHeader8 = new LwPolylineVertex(maxX - distanceX, maxY - distanceY - radiusHeader3);
                    vertexHeader7 = new LwPolylineVertex(maxX - distanceX - radiusHeader3, maxY - distanceY);
                    vertexHeader6 = new LwPolylineVertex(maxX - distanceX - specialLength + radiusHeader4, maxY - distanceY);
                    vertexHeader5 = new LwPolylineVertex(maxX - distanceX - specialLength, maxY - distanceY - radiusHeader4);
                    vertexHeader4 = new LwPolylineVertex(maxX - distanceX - specialLength, maxY - distanceY - width + radius1);
                    vertexHeader3 = new LwPolylineVertex(maxX - distanceX - specialLength + radius1, maxY - distanceY - width);
                }

                vertexs.Add(vertex2);
                vertexs.Add(vertexHeader2);
                vertexs.Add(vertexHeader8);
                vertexs.Add(vertexHeader7);
                vertexs.Add(vertexHeader6);
                vertexs.Add(vertexHeader5);
                vertexs.Add(vertexHeader4);
                vertexs.Add(vertexHeader3);

                // The corners are handled one at a time on the shared list. A positive radius
                // passes the first of that corner's two points, in walking order, to
                // ChangeRCornerToVertexes. A zero radius places both points on the corner itself,
                // so the second one is removed and no duplicate vertex is left.
                if (radius1 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex2, radius1, CornerDirection.Outward);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader4, radius1, CornerDirection.Outward);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        // Example: with radius1 at 0, vertex2 and vertexHeader2 both sit at (minX
                        // + distanceX + specialLength, bottom edge), so vertexHeader2 is dropped.
                        vertexs.Remove(vertexHeader2);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        vertexs.Remove(vertexHeader3);
                    }
                }

                if (radiusHeader2 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader4, radiusHeader2, CornerDirection.Outward);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertex2, radiusHeader2, CornerDirection.Outward);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        vertexs.Remove(vertexHeader3);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        vertexs.Remove(vertexHeader2);
                    }
                }

                if (radiusHeader3 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader6, radiusHeader3, CornerDirection.Outward);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader8, radiusHeader3, CornerDirection.Outward);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        vertexs.Remove(vertexHeader5);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        vertexs.Remove(vertexHeader7);
                    }
                }

                if (radiusHeader4 > 0)
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader8, radiusHeader4, CornerDirection.Outward);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        CMathHelper.ChangeRCornerToVertexes(vertexs, vertexHeader6, radiusHeader4, CornerDirection.Outward);
                    }
                }
                else
                {
                    if (tempParam.ArrowFace == OperatePlaneFlags.Header)
                    {
                        vertexs.Remove(vertexHeader7);
                    }
                    else if (tempParam.ArrowFace == OperatePlaneFlags.Footer)
                    {
                        vertexs.Remove(vertexHeader5);
                    }
                }

                // Closing comes last, after every corner call and removal, by appending whatever
                // element is first at that point.
                vertexs.Add(vertexs[0]);
            }


            return vertexs;
        }

        #endregion
    }
}
