using System;
using System.Runtime.InteropServices;

namespace NcTune
{
    /// <summary>
    /// The four quadrant errors of one learnt circle (radius, speed, date). Written raw (marshalled layout) into
    /// QECSError_&lt;channel&gt;.dat.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ArcQuadrantsError
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public double[] ErrorValues;

        public double CurRadius;

        public double CurSpeed;

        public QECDate CurDate;
    }

    /// <summary>
    /// A date stored as an OLE Automation date (8 bytes), the layout a DateTime field takes when the struct is
    /// marshalled on Windows; it converts to and from DateTime.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct QECDate
    {
        private double oaDate;

        public static implicit operator QECDate(DateTime date)
        {
            return new QECDate { oaDate = date.ToOADate() };
        }

        public static implicit operator DateTime(QECDate date)
        {
            return DateTime.FromOADate(date.oaDate);
        }

        public override string ToString()
        {
            return ((DateTime)this).ToString();
        }
    }
}
