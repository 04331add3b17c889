/*
 * Declares the managed side of a call into a native library. A polyline of nodes, a parameter
 * block, a side and a radius go in through DoCrc, and a second polyline plus a length come back
 * through caller-supplied arguments. The structs and enums mirror native types, so their field
 * order, sizes and enum values must stay as they are. Most enum members are aliases that share one
 * of a few underlying values.
 */
using System.Runtime.InteropServices;

namespace NceCrcHelper
{
    public class NceCrcApi
    {
        /// <summary>
        /// The runtime resolves this library when DoCrc is first called, so a missing library
        /// surfaces as a DllNotFoundException from that call rather than when the class loads.
        /// </summary>
        private const string dllName = "netNceCrc.dll";
        
        /// <summary>
        /// Sequential layout gives two 4-byte ints followed by three 8-byte doubles, 32 bytes with
        /// no padding, and the native node type must match it field for field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NODE
        {
            public int nID;
            public int nReserved;
            public double nEndX, nEndY, nBulge;
        }

        /// <summary>
        /// The aliases share the values -1, 0 and 1, so any alias compares equal to its canonical
        /// member. ToString on such a value may return any of the names that share it.
        /// </summary>
        public enum crc_t
        {
            crc_invalid = -1,
            crc_left = 0,
            crc_right = 1,

            // Names the callers use for the same three values (version skew). Left of the direction
            // of travel is the inside of a counter-clockwise outline, right is the outside.
            NO_CRC = crc_invalid, none = crc_invalid, None = crc_invalid, NONE = crc_invalid, CRC_NONE = crc_invalid,
            CRC_NULL = crc_invalid, NCE_NOCRC = crc_invalid, E_CRC_NA = crc_invalid, crct_UNKNOWN = crc_invalid,
            CRCTOOL_NON = crc_invalid, CRC_ERROR = crc_invalid, CenterPolyLineStartControlFlagNoControl = crc_invalid,
            CRC_LEFT = crc_left, CRC_L = crc_left, LEFT_CRC = crc_left, left = crc_left, Left = crc_left, LEFT = crc_left,
            crc_l = crc_left, crc_t_l = crc_left, crL = crc_left, cDirLeft = crc_left, E_CRC_LEFT = crc_left,
            CRC_COMPENSATION_LEFT = crc_left, CRC_TYPE_LEFT = crc_left, NCE_CRC_LEFT = crc_left, RADIUS_LEFT = crc_left,
            G41 = crc_left, DoubleGLeft = crc_left, inner = crc_left, INSIDE = crc_left, Complex = crc_left,
            CRC_COMPLETE = crc_left, NCE_DEFAULT = crc_left, crct_POSITIVE = crc_left,
            CRC_RIGHT = crc_right, CRC_RIGH = crc_right, RIGHT_CRC = crc_right, right = crc_right, RIGHT = crc_right,
            crc_r = crc_right, crc_t_r = crc_right, cDirRight = crc_right, E_CRC_RIGHT = crc_right,
            CRC_COMPENSATION_RIGHT = crc_right, CRC_TYPE_RIGHT = crc_right, NCE_CRC_RIGHT = crc_right, RADIUS_RIGHT = crc_right,
            G42 = crc_right, DoubleGRight = crc_right, outer = crc_right, TCRC_OUT = crc_right, 外边 = crc_right,
            CRC_SMART = crc_left, 左补偿 = crc_left,
        }

        /// <summary>
        /// Passed by reference, so the native side receives a pointer to these 8 bytes: a 4-byte
        /// unsigned size, then the insert type as its 4-byte int value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Parameter
        {
            public uint nSize;
            public insert_t nInsertType;
        }

        /// <summary>
        /// There are four distinct values, from -1 to 2, and as in crc_t every other member is an
        /// alias of one of them.
        /// </summary>
        public enum insert_t
        {
            insert_invalid = -1,
            insert_line = 0,
            insert_arc = 1,
            insert_sharpline = 2,

            // Names the callers use for the same values (version skew): what is put at a corner
            // between two offset segments - nothing, a straight link, an arc, or the sharp meeting point.
            INSERT_NONE = insert_invalid, NOT_INSERT = insert_invalid, INSERT_NO = insert_invalid, NONE = insert_invalid,
            none = insert_invalid, Off = insert_invalid,
            LINE = insert_line, insert_t_linear = insert_line, ins_law = insert_line, PARALLEL_TO_INSERT = insert_line,
            insert_ATTACH = insert_line, move_to_start = insert_line, Insert = insert_line, ADD = insert_line, On = insert_line,
            Head = insert_line, insert_mid = insert_line, add_note_1_to_crc_path_interfer_segment = insert_line,
            TOOL_IN_LEFT = insert_line, LEFT = insert_line, left = insert_line,
            INSERT_TYPE_ARC = insert_arc, CRC_LINKING_ARC = insert_arc, TOL_CIRCLE = insert_arc, INSERT_CIRCLE = insert_arc,
            INSERT_ROUND = insert_arc, insert_t_arc = insert_arc, INSERT_CURVE_CORNER = insert_arc, 线弧 = insert_arc,
            SHARP_CORNER = insert_sharpline, KCPT_ANGLE = insert_sharpline, No_Corner = insert_sharpline,
            I_NONE_CORNER = insert_sharpline, delta_0_0 = insert_sharpline, OVERLAP = insert_sharpline, ExtendStart = insert_sharpline,
            Outside = insert_arc, Inside = insert_line,
        }

        /// <summary>
        /// The bool result is marshalled as a 4-byte Win32 BOOL by default. inLen is passed
        /// separately from the array, so it tells the native side how many entries to read.
        /// pOutPolyline must already be allocated by the caller because the marshaller never
        /// resizes an array. outLen is passed by reference so the native code can both read and
        /// update it.
        /// </summary>
        [DllImport(dllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DoCrc([In] NODE[] pInPolyline, int inLen, ref Parameter pParameter, crc_t nCrcType, double nCrcRadius, [Out] NODE[] pOutPolyline, ref int outLen);
    }
}
