/*
 * Small WPF extension helpers: one turns a GDI icon into an image source, the other marks a
 * label's access key.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Startup
{
    internal static class Util
    {
        internal static ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
        /// <summary>
        /// Text that already has an underscore is returned unchanged. Otherwise a leading
        /// underscore makes the first character the access key, so "Save" becomes "_Save".
        /// </summary>
        internal static string TryAddKeyboardAccellerator(this string input)
        {
            if (input.Contains("_"))
            {
                return input;
            }

            return "_" + input;
        }
    }
}
