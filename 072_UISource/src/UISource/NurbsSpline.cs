/*
 * Fits a NURBS curve of a chosen degree through X/Y points using FPMappingCurve, then looks up Y
 * values for a given X.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using NurbsNet;

namespace UISource
{
    public class NurbsSpline
    {
        private FPMappingCurve fPMappingCurve;

        public NurbsSpline()
        {
            fPMappingCurve = new FPMappingCurve();
        }

        /// <summary>
        /// Splits the first nN points into X and Y lists. If nN is larger than the list, the
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void Initialize(List<Point> pointList, int nN, int nurbsDegree)
        {
            List<double> ValueList = new List<double>();
            List<double> PowerList = new List<double>();

            for (int i = 0; i < nN; ++i)
            {
                ValueList.Add(pointList[i].X);
                PowerList.Add(pointList[i].Y);
            }

            fPMappingCurve.Initialize(ValueList, PowerList, nN, nurbsDegree);
        }

        /// <summary>
        /// Any exception from the lookup gives false and leaves nPower as it was.
        /// </summary>
        public bool GetValue(double nSpeed, ref double nPower)
        {
            try
            {
                nPower = fPMappingCurve.GetNurbsPoint(nSpeed);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
