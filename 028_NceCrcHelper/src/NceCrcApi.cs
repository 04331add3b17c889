using System.Runtime.InteropServices;

namespace NceCrcHelper
{
    public class NceCrcApi
    {
        private const string dllName = "netNceCrc.dll";
        
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NODE
        {
            /// <summary>
            /// Sequential layout keeps the fields in declared order for the native call.
            /// </summary>
            public int nID;
            public int nReserved;
            /// <summary>
            /// nBulge appears with each end point because the path mixes line and arc points.
            /// </summary>
            public double nEndX, nEndY, nBulge;
        }

        public enum crc_t
        {
            crc_invalid = -1,
            crc_left = 0,
            crc_right = 1,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Parameter
        {
            /// <summary>
            /// nSize is a uint and sits first, followed by nInsertType as a 32-bit enum.
            /// </summary>
            public uint nSize;
            public insert_t nInsertType;
        }

        public enum insert_t
        {
            insert_invalid = -1,
            insert_line = 0,
            insert_arc = 1,
            insert_sharpline = 2,
        }

        [DllImport(dllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DoCrc([In] NODE[] pInPolyline, int inLen, ref Parameter pParameter, crc_t nCrcType, double nCrcRadius, [Out] NODE[] pOutPolyline, ref int outLen);
    }
}
