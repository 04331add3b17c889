using System.Runtime.InteropServices;

namespace NcTune
{
    /// <summary>
    /// Pack 8 with three doubles and an int gives 32 bytes, the int padded by four; StudyCondition
    /// nests this layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct FixedCircleGroup
    {
        public double Radius;
        public double MinSpeed;
        public double MaxSpeed;
        /// <summary>
        /// Percentage as an int, not a fraction.
        /// </summary>
        public int OffsetPercent;

        /// <summary>
        /// Newer layout: the number of circles at RunCircles (an array of RunCircle) to learn.
        /// </summary>
        public int Count;

        public System.IntPtr RunCircles;
    }
}
