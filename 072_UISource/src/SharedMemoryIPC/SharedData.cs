/*
 * Defines a record laid out for marshaling: fields in declared order, packed to single bytes with
 * no padding, and each array fixed at eight slots.
 */
using System.Runtime.InteropServices;

namespace SharedMemoryIPC
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SharedData
    {
        public int Count;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public string[] Name;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public string[] ShowName;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public double[] Coors;
    }
}
