using Obledex.Laser.NcConfig.Data.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using static Obledex.Laser.NcConfig.Data.Interop.InteropValues;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// No DPI scaling is applied: values pass between Rect and RECT unchanged.
    /// </summary>
    internal class ScreenHelper
    {
        /// <summary>
        /// Finds a rectangle representing the intersection between the user-specified window and a single monitor. 
        /// This rectangle represents the portion of the user-specified window that appears in a single monitor.
        /// </summary>
        /// <param name="windowRect">The user-specified rectangle. This rectangle usually represents a window.</param>
        /// <param name="screenSubRect">The out value. This rectangle represents the intersection between the user-specified window and a single monitor.</param>
        /// <param name="monitorRect">The out value. This rectangle represents the boundaries of a single monitor.</param>
        internal static void FindMaximumSingleMonitorRectangle(Rect windowRect, out Rect screenSubRect, out Rect monitorRect)
        {
            Interop.InteropValues.RECT subScreenRect;
            Interop.InteropValues.RECT monitorRectangle;
            
            FindMaximumSingleMonitorRectangle(new InteropValues.RECT(windowRect), out subScreenRect, out monitorRectangle);
            screenSubRect = new Rect(subScreenRect.Position, subScreenRect.Size);
            monitorRect = new Rect(monitorRectangle.Position, monitorRectangle.Size);
        }

        /// <summary>
        /// Finds a rectangle representing the intersection between the user-specified window and a single monitor. 
        /// This rectangle represents the portion of the user-specified window that appears in a single monitor.
        /// </summary>
        /// <param name="windowRect">The user-specified rectangle. This rectangle usually represents a window.</param>
        /// <param name="screenSubRect">The out value. This rectangle represents the intersection between the user-specified window and a single monitor.</param>
        /// <param name="monitorRect">The out value. This rectangle represents the boundaries of a single monitor.</param>
        private static void FindMaximumSingleMonitorRectangle(RECT windowRect, out RECT screenSubRect, out RECT monitorRect)
        {
            // Work areas are collected in enumeration order, which decides ties below.
            List<Interop.InteropValues.RECT> rects = new List<Interop.InteropValues.RECT>();
            Interop.InteropMethods.EnumDisplayMonitors(
                IntPtr.Zero,  // We don't limit the search onto any specified monitor.
                IntPtr.Zero,  // We don't limit the search onto any specified monititor's device context.
                (IntPtr hMonitor, IntPtr hdcMonitor, ref RECT rect, IntPtr lpData) =>  // We need a delegate.
                                                    // For each monitor...
                                                    {
                                                        // The `ref RECT rect ` parameter in previous signature seems
                                                        // the same as `ref windowRect` and equals to NULL.
                                                        // But it could actually get available value by specified monitor.

                                                        // So we use `GetMonitorInfo` instead.
                                                        MONITORINFO mi = new MONITORINFO();
                                                        // cbSize must be set before GetMonitorInfo, or the
                                                        // call fails and rcWork stays zero.
                                                        mi.cbSize = (uint)Marshal.SizeOf(typeof(MONITORINFO));
                                                        InteropMethods.GetMonitorInfo(hMonitor, ref mi);
                                                    
                                                        // rcWork is the work area, which excludes the
                                                        // taskbar, not the full monitor bounds.
                                                        rects.Add(mi.rcWork);  // Gets the specified monitor's WorkingArea.
                                                        return true;  // Continue to the next monitor.
                                                    },
                IntPtr.Zero);  // No matter what would pass delegate.

            // The comparison is strict and starts from zero. A window touching no monitor leaves
            // both outputs empty, and on equal areas the first enumerated monitor wins.
            long maxArea = 0;
            screenSubRect = new RECT { Left = 0, Right = 0, Top = 0, Bottom = 0 };
            monitorRect = new RECT { Left = 0, Right = 0, Top = 0, Bottom = 0 };
            foreach (var rect in rects)
            {
                // A foreach iteration variable cannot be passed by ref, hence the copy.
                var iterateRect = rect;
                RECT subScreenRect;
                InteropMethods.IntersectRect(out subScreenRect, ref iterateRect, ref windowRect);  // Gets the intersect Rect between monitor Rect and window Rect.
                // For example, a 1000x800 window with 600 px on one monitor and 400 px on the next
                // gives areas of 480000 and 320000, so the first monitor wins.
                long area = subScreenRect.Width * subScreenRect.Height;  // Computes the area.
                                                                            // If the return is TRUE in enum method, it would enum all monitors.
                                                                            // And we got the intersect Rect for each monitor, so need to
                                                                            // compare area size.
                if (area > maxArea)
                {
                    screenSubRect = subScreenRect;
                    monitorRect = rect;
                    maxArea = area;
                }
            }
        }

        /// <summary>
        /// Finds a rectangle representing the intersection between the user-specified window and a single monitor. 
        /// This rectangle represents the portion of the user-specified window that appears in a single monitor.
        /// </summary>
        /// <param name="point">The current cursor position.</param>
        /// <param name="monitorRect">The out value. This rectangle represents the boundaries of a monitor from the specified point.</param>
        /// <param name="workAreaRect">The out value. This rectangle represents the boundaries of the monitor WorkArea from the specified point.</param>
        internal static void FindMonitorRectsFromPoint(Point point, out Rect monitorRect, out Rect workAreaRect)
        {
            // The casts truncate fractional coordinates. MONITOR_DEFAULTTONEAREST returns the
            // closest monitor even for a point outside every screen.
            var hmonitor = InteropMethods.MonitorFromPoint(new POINT
                                                {
                                                    X = (int)point.X,
                                                    Y = (int)point.Y
                                                }, (uint)InteropValues.MonitorOptions.MONITOR_DEFAULTTONEAREST);

            monitorRect = new Rect(0, 0, 0, 0);
            workAreaRect = new Rect(0, 0, 0, 0);
            // If no handle comes back, both outputs stay zero-sized.
            if (hmonitor != IntPtr.Zero)
            {
                var mi = new MONITORINFO();
                mi.cbSize = (uint)Marshal.SizeOf(typeof(MONITORINFO));
                InteropMethods.GetMonitorInfo(hmonitor, ref mi);
                monitorRect = new Rect(mi.rcMonitor.Position, mi.rcMonitor.Size);
                workAreaRect = new Rect(mi.rcWork.Position, mi.rcWork.Size);
            }
        }
  
    }
}
