/*
 * Serializable point with X, Y and a radius value.
 */
using System;

namespace netModel.netHole
{
    /// <summary>
    /// 点
    /// </summary>
    [Serializable]
    public class CXHPoint
    {
        public double X, Y,Radius;
    }
}
