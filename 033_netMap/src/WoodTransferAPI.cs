/*
 * Declares sequential-layout structs and Cdecl entry points into the native WoodTranslator
 * library: one call turns a weighted spline (control points, weights, knots, degree) into NODE
 * entries, and the other takes a NODE polyline with trimming parameters and writes out several
 * polylines.
 */
using netMapModel;
using System.Runtime.InteropServices;
namespace netMap
{
    public class WoodTransferAPI
    {
        /// <summary>
        /// Fields are laid out in declaration order, so their order must match the native struct;
        /// the bool marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct IntersectionTrimingParam
        {
            public double nMicroLenth;//最近点距离
            public double nTrimRatio;//距离比例
            public bool bDeleteUnClosed;//删除链表
            public double nOvalScatterParam;//椭圆散列参数
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct POINT
        {
            public double nX;
            public double nY;
        };
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NODE
        {
            public int nID;
            public int nReserved;
            public double nEndX;
            public double nEndY;
            public double nBulge;
        };
        /// <summary>
        /// The caller must allocate outPolyline before the call; [Out] copies what the native code
        /// writes back, and outLen is passed by reference.
        /// </summary>
        [DllImport("\\WoodTranslator\\WoodTranslator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TranslateSplineToPolyline(
            [In] POINT[] points,
            [In] double[] weights,
            [In] double[] knots,
            int ctrlPointLen,
            int knotsLen,
            int degree,
            double deflection,
            [Out] NODE[] outPolyline,
            ref int outLen
            );
        /// <summary>
        /// outPolyline, outPolylineLens and isOutClosed are all allocated by the caller, and
        /// outPolylineCount is passed by reference.
        /// </summary>
        [DllImport("\\WoodTranslator\\WoodTranslator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IntersectionTriming(
            [In] NODE[] inPolyline,
            int inLen,
            bool isClosed,
            IntersectionTrimingParam trimParam,
            [Out] NODE[] outPolyline,
            [Out] int[] outPolylineLens,
            [Out] bool[] isOutClosed,
            ref int outPolylineCount
            );
    }
}
