using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Obledex.Laser.NcConfig.Data.Interop
{
    /// <summary>user32 monitor functions (Windows only).</summary>
    internal static class InteropMethods
    {
        /// <summary>
        /// Callback for EnumDisplayMonitors. Returning true goes on to the next monitor, and false
        /// stops the enumeration.
        /// </summary>
        internal delegate bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, ref InteropValues.RECT lprcMonitor, IntPtr dwData);

        [DllImport("user32.dll")]
        internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumProc lpfnEnum, IntPtr dwData);

        /// <summary>
        /// cbSize must be set to Marshal.SizeOf of MONITORINFO before the call, or the call fails.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, ref InteropValues.MONITORINFO lpmi);

        /// <summary>
        /// Returns false and gives an empty lprcDst when the rectangles do not overlap.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool IntersectRect(out InteropValues.RECT lprcDst, ref InteropValues.RECT lprcSrc1, ref InteropValues.RECT lprcSrc2);

        /// <summary>
        /// dwFlags takes a MonitorOptions value cast to uint.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr MonitorFromPoint(InteropValues.POINT pt, uint dwFlags);
    }

    internal static class InteropValues
    {
        internal enum MonitorOptions : uint
        {
            /// <summary>
            /// With this flag, a point that is on no monitor gives IntPtr.Zero.
            /// </summary>
            MONITOR_DEFAULTTONULL = 0x00000000,
            MONITOR_DEFAULTTOPRIMARY = 0x00000001,
            MONITOR_DEFAULTTONEAREST = 0x00000002
        }

        /// <summary>
        /// Sequential layout keeps the field order that the user32 structs expect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// The casts truncate toward zero, so 10.7 becomes 10 and -0.5 becomes 0.
            /// </summary>
            public RECT(Rect rect)
            {
                Left = (int)rect.Left;
                Top = (int)rect.Top;
                Right = (int)rect.Right;
                Bottom = (int)rect.Bottom;
            }

            /// <summary>
            /// Right and Bottom are exclusive, so Left 100 and Right 300 give a width of 200.
            /// </summary>
            public int Width => Right - Left;

            public int Height => Bottom - Top;

            public Point Position => new Point(Left, Top);

            public Size Size => new Size(Width, Height);
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct MONITORINFO
        {
            public uint cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }
    }
}
