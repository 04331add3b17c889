/*
 * Plain coordinate value types: Point2D and Point3D hold two or three doubles, while Pos2D and
 * Pos2DArray fix sequential layout with 8-byte packing for native interop.
 */
using System;
using System.Runtime.InteropServices;


namespace NcTune
{
    /// <summary>
    /// 世界坐标系/逻辑坐标系
    /// </summary>
    public struct Point2D
    {
        /// <summary>
        /// AXIS
        /// </summary>
        public double Abscissa;
        /// <summary>
        /// AXIS2
        /// </summary>
        public double Ordinate;

    }


    public struct Point3D
    {
        public double LeftCoor;
        public double RightCoor;
        public double ThirdCoor;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct Pos2D
    {
        public double LeftPos;
        public double RightPos;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct Pos2DArray
    {
        public int Cnt;
        /// <summary>
        /// Internal, so only this assembly can set the pointer that Cnt accompanies.
        /// </summary>
        internal IntPtr Pos2Dptr;
    }
}
