// Stand-in for Obledex.Phoenix.Core (controller UI core, not available): MessageService shows a message box,
// IconBitmap draws an image at a given size.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obledex.Phoenix.Framework
{
    public static class MessageService
    {
        /// <summary>Shows <paramref name="message"/> to the operator.</summary>
        public static void ShowCore(string message)
        {
            MessageBox.Show(message);
        }
    }
}

namespace Obledex.Phoenix.Core
{
    /// <summary>An icon drawn at a given size: Parse renders the source into Raster.</summary>
    public class IconBitmap
    {
        readonly Image source;
        readonly Size size;

        public IconBitmap(Image source, Size size)
        {
            this.source = source;
            this.size = size;
        }

        public Bitmap Raster { get; private set; }

        public void Parse()
        {
            var bmp = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            if (source != null)
                using (var g = Graphics.FromImage(bmp))
                    g.DrawImage(source, new Rectangle(Point.Empty, bmp.Size));
            Raster = bmp;
        }
    }
}
