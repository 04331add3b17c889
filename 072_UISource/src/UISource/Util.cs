/*
 * Extension helpers for the message box window: icon conversion and button caption preparation.
 */
using System;
using System.Drawing;
using System.Linq;

namespace UISource
{
    using System;
    using System.Windows.Interop;
    using System.Windows.Media;

    internal static class Util
    {
        internal static ImageSource ToImageSource(this Icon icon)
        {
            // Copies the icon at its native size into a WPF BitmapSource.
            return Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        internal static string TryAddKeyboardAccellerator(this string input)
        {
            // Both branches return the input unchanged; null input throws.
            if (input.Contains("_"))
            {
                return input;
            }
            return input;
        }
    }
}
