/*
 * Turns a 2D tool path into 3D points on a curved panel face. For each input point it asks
 * PanelUtil3D for one or more arc vertex pairs, then rebuilds MachiningSpeedPoints from them,
 * keeping the source point's speed type, ganged flag and milling speed. The xory switch picks the
 * axis pair: 1 uses the centre's X and Z with the X-direction helper, and 2 uses Y and Z with the
 * Y-direction helper. The centre index and its two preceding coordinates are found once per call.
 * The last index and the previous point are passed by ref through every helper call, so points
 * must arrive in path order.
 */
using netDxf;
using netDxf.Entities;
using netG;
using netModel.Attachment;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.MachinePoints
{
    public class CommonPosUtil3D
	{
        
        /// <summary>
        /// Any xory other than 1 or 2 yields an empty list. An empty pointsXoY also yields an empty
        /// list, though the centre lookup still runs.
        /// </summary>
        public static List<MachiningSpeedPoint> GetArcPointFromXOY(List<MachiningSpeedPoint> pointsXoY, List<VectorExpandForDxf3D> DxfVerterex, Vector3 centerXoY, Vector3 center3D, int xory)
        {
            List<MachiningSpeedPoint> retPointStrs = new List<MachiningSpeedPoint>();

            //将垂直于X轴进来的一条线顶点，转变成Z Y轴垂直于X轴时候的顶点（只针对上侧面和下侧面）
            if (xory == 1)
            {
                Vector2 startPointZ = new Vector2(center3D.X, center3D.Z);
                Tuple<int, double, double> cenPreIndex = Holes.PanelUtil3D.GetCenterIndexPre(DxfVerterex, startPointZ);
                // The centre index is kept half a step past the index returned by the lookup, as a
                // float like IndexLastTemp.
                float CenIndex = cenPreIndex.Item1 + 0.5f;
                double FirstPreX = cenPreIndex.Item2;
                double FirstPreY = cenPreIndex.Item3;

                // IndexLastTemp starts at -1 and PreXoY at NaN, so the first helper call sees no
                // previous state; both are updated by ref and carried on to the next point.
                float IndexLastTemp = -1;
                Vector3 PreXoY = Vector3.NaN;
                for (int i = 0; i < pointsXoY.Count; i++)
                {
                    MachiningSpeedPoint xoyP = pointsXoY[i];
                    Vector3 point = xoyP.Point;
                    // The first point, and any point within 0.1 in X of its predecessor, keeps a
                    // slope of 0. Otherwise the slope is |dY/dX|, made negative when Y decreases:
                    // from (0,0) to (2,-1) it is -0.5.
                    double PointZAngle = 0;
                    if (i > 0)
                    {
                        Vector3 lastP = pointsXoY[i - 1].Point;
                        if (Math.Abs(point.X - lastP.X) > 0.1)
                        {
                            PointZAngle = Math.Abs((point.Y - lastP.Y) / (point.X - lastP.X));
                            if (point.Y < lastP.Y)
                            {
                                PointZAngle = -PointZAngle;
                            }
                        }
                    }

                    List<Tuple<Vector3, Vector3>> zoyTemps = Holes.PanelUtil3D.GetArcVertexForPointsSubInX(DxfVerterex, point, centerXoY, startPointZ, ref IndexLastTemp, CenIndex, FirstPreX, FirstPreY, PointZAngle, ref PreXoY);
                    for (int zi = 0; zi < zoyTemps.Count; zi++)
                    {
                        Tuple<Vector3, Vector3> point3D = zoyTemps[zi];
                        // One input point can expand into several output points, each carrying the
                        // same speed settings.
                        retPointStrs.Add(new MachiningSpeedPoint(point3D.Item1, point3D.Item2, xoyP.SpeedType, xoyP.CanXYZGanged, xoyP.MillingSpeed));
                    }
                }
                return retPointStrs;
            }
            else if (xory == 2)
            {
                Vector2 startPointZ = new Vector2(center3D.Y, center3D.Z);
                Tuple<int, double, double> cenPreIndex = Holes.PanelUtil3D.GetCenterIndexPre(DxfVerterex, startPointZ);
                float CenIndex = cenPreIndex.Item1 + 0.5f;
                double FirstPreX = cenPreIndex.Item2;
                double FirstPreY = cenPreIndex.Item3;

                float IndexLastTemp = -1;
                Vector3 PreXoY = Vector3.NaN;
                for (int i = 0; i < pointsXoY.Count; i++)
                {
                    MachiningSpeedPoint xoyP = pointsXoY[i];
                    Vector3 point = xoyP.Point;
                    double PointZAngle = 0;
                    // This is the X branch's slope with the axes swapped: |dX/dY|, which needs a
                    // change of more than 0.1 in Y and is negative when X decreases.
                    if (i > 0)
                    {
                        Vector3 lastP = pointsXoY[i - 1].Point;
                        if (Math.Abs(point.Y - lastP.Y) > 0.1)
                        {
                            PointZAngle = Math.Abs((point.X - lastP.X) / (point.Y - lastP.Y));
                            if (point.X < lastP.X)
                            {
                                PointZAngle = -PointZAngle;
                            }
                        }
                    }
                    List<Tuple<Vector3, Vector3>> zoyTemps = Holes.PanelUtil3D.GetArcVertexForPointsSubInY(DxfVerterex, point, centerXoY, startPointZ, ref IndexLastTemp, CenIndex, FirstPreX, FirstPreY, PointZAngle, ref PreXoY);
                    for (int zi = 0; zi < zoyTemps.Count; zi++)
                    {
                        Tuple<Vector3, Vector3> point3D = zoyTemps[zi];
                        retPointStrs.Add(new MachiningSpeedPoint(point3D.Item1, point3D.Item2, xoyP.SpeedType, xoyP.CanXYZGanged, xoyP.MillingSpeed));
                    }
                }
                return retPointStrs;
            }
            else
            {
                return retPointStrs;
            }

        }
    }
}
