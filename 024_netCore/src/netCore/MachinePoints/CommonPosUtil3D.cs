/*
 * Turns an ordered list of machining points into projected 3D path points, calling PanelUtil3D
 * helpers once per point. GetArcPointFromXOY first asks PanelUtil3D.GetCenterIndexPre for an index
 * and two angles, measured around a 2D center taken from center3D. It then passes each point, with
 * a slope from its predecessor, to the X-direction or Y-direction helper, chosen by xory. Two ref
 * arguments, initLineIndex and a vector starting as NaN, carry state from one helper call to the
 * next, so the points must be processed in list order. Every tuple a helper returns becomes a new
 * point that keeps the source point's speed type, ganging flag and milling speed.
 */
using netCore.Holes;
using netCore.MachinePoints;
using netDxf;
using netDxf.Entities;
using netG;
using netModel;
using netModel.Attachment;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.Util;
using netToolLib;
using netToolLib.SpecialTools;
using netTrunkToolBoxModule.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;

namespace netCore.MachinePoints
{
    public class CommonPosUtil3D
    {
        /// <summary>
        /// 使用内部函数GetArcVertexForPointsSubInX 这个大坑
        /// </summary>
        /// <param name="pointsXoY"></param>
        /// <param name="DxfVerterex"></param>
        /// <param name="centerXoY"></param>
        /// <param name="center3D"></param>
        /// <param name="xory"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetArcPointFromXOY(List<MachiningSpeedPoint> pointsXoY, List<VectorExpandForDxf3D> DxfVerterex, Vector3 centerXoY, Vector3 center3D, int xory)
        {
            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            // xory selects the projection: 1 pairs the center's X with Z and uses
            // GetArcVertexForPointsSubInX, 2 pairs Y with Z and uses GetArcVertexForPointsSubInY,
            // and any other value skips both and returns the empty list.
            if (xory == 1)
            {
                Vector2 centerPoint3D = new Vector2(center3D.X, center3D.Z);


                Tuple<int, double, double> indexBetweenAngleS = PanelUtil3D.GetCenterIndexPre(DxfVerterex, centerPoint3D);
                // The index from GetCenterIndexPre is shifted by 0.5, so an index of 3 becomes
                // 3.5, halfway between vertex indexes 3 and 4.
                float centerIndex = indexBetweenAngleS.Item1 + 0.5f;
                double edage1XoYangle = indexBetweenAngleS.Item2;
                double edage2XoYangle = indexBetweenAngleS.Item3;
                // initLineIndex starts at -1 and use4 at NaN; both go in by ref, so on each point
                // the helper sees the values it left on the previous one.
                float initLineIndex = -1;
                Vector3 use4 = Vector3.NaN;
                for (int i = 0; i < pointsXoY.Count; i++)
                {
                    MachiningSpeedPoint machiningSpeedPoint = pointsXoY[i];
                    Vector3 point3D = machiningSpeedPoint.Point;
                    // Slope stays 0 for the first point and whenever X changes by 0.1 or less,
                    // which also keeps the division away from a near-zero run.
                    double slope = 0;
                    if (i > 0)
                    {
                        Vector3 formerPoint = pointsXoY[i - 1].Point;
                        if (Math.Abs((point3D.X - formerPoint.X)) > 0.1)
                        {
                            // The slope is |dY/dX|, made negative when Y decreases: from (0,0) to
                            // (2,-1) it is first 0.5, then -0.5.
                            slope = Math.Abs((point3D.Y - formerPoint.Y) / (point3D.X - formerPoint.X));
                            if (point3D.Y < formerPoint.Y)
                            {
                                slope = -slope;
                            }
                        }
                    }
                    List<Tuple<Vector3, Vector3>> pOfLine = PanelUtil3D.GetArcVertexForPointsSubInX(DxfVerterex, point3D, centerXoY, centerPoint3D, ref initLineIndex, centerIndex, edage1XoYangle, edage2XoYangle, slope, ref use4);

                    // One input point can yield zero or several output points, each built from one
                    // tuple plus the source point's speed settings.
                    for (int j = 0; j < pOfLine.Count; j++)
                    {
                        Tuple<Vector3, Vector3> com = pOfLine[j];
                        result.Add(new MachiningSpeedPoint(com.Item1, com.Item2, machiningSpeedPoint.SpeedType, machiningSpeedPoint.CanXYZGanged, machiningSpeedPoint.MillingSpeed));
                    }
                }
                return result;
            }
            else if (xory == 2)
            {
                Vector2 centerPoint3D = new Vector2(center3D.Y, center3D.Z);
                Tuple<int, double, double> indexBetweenAngleS = PanelUtil3D.GetCenterIndexPre(DxfVerterex, centerPoint3D);
                float centerIndex = indexBetweenAngleS.Item1 + 0.5f;
                double edage1XoYangle = indexBetweenAngleS.Item2;
                double edage2XoYangle = indexBetweenAngleS.Item3;
                float initLineIndex = -1;
                Vector3 use7 = Vector3.NaN;
                for (int i = 0; i < pointsXoY.Count; i++)
                {
                    MachiningSpeedPoint machiningSpeedPoint = pointsXoY[i];
                    Vector3 point3D = machiningSpeedPoint.Point;
                    double slope = 0;
                    if (i > 0)
                    {
                        Vector3 formerPoint = pointsXoY[i - 1].Point;
                        // The same rule as the X case with the axes swapped: a run in Y above 0.1
                        // is needed, the slope is |dX/dY|, and it is negated when X decreases.
                        if (Math.Abs((point3D.Y - formerPoint.Y)) > 0.1)
                        {
                            slope = Math.Abs((point3D.X - formerPoint.X) / (point3D.Y - formerPoint.Y));
                            if (point3D.X < formerPoint.X)
                            {
                                slope = -slope;
                            }
                        }
                    }
                    List<Tuple<Vector3, Vector3>> pOfLine = PanelUtil3D.GetArcVertexForPointsSubInY(DxfVerterex, point3D, centerXoY, centerPoint3D, ref initLineIndex, centerIndex, edage1XoYangle, edage2XoYangle, slope, ref use7);

                    for (int j = 0; j < pOfLine.Count; j++)
                    {
                        Tuple<Vector3, Vector3> com = pOfLine[j];
                        result.Add(new MachiningSpeedPoint(com.Item1, com.Item2, machiningSpeedPoint.SpeedType, machiningSpeedPoint.CanXYZGanged, machiningSpeedPoint.MillingSpeed));
                    }
                }
                return result;
            }
            return result;
        }
    }
}
