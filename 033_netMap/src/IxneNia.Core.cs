/*
 * Supplies the 16×16 marker bitmaps for DXF display. The first-point, end-point and id-index
 * getters return resource images directly, while the two selected variants wrap a resource in an
 * IconBitmap, parse it and return its raster.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using netDxf;
using netDxf.Entities;
using netDxf.Blocks;
using netDxf.Header;
using netDxf.Tables;
using netDxf.Objects;
using Obledex.Phoenix.Framework;

using netModel;
using netMapModel;
using Clipper2Lib;
using Obledex.Phoenix.Core;

namespace netMap
{
    partial class IxneNia
    {
        #region Colores properties
        public Bitmap DxfSelectedRaster
        {
            get
            {
                // Each read builds and parses a new IconBitmap, so every access yields its own
                // raster. Parse is called before Raster is read, the same order the selected
                // id-index getter keeps.
                IconBitmap icon = new IconBitmap(Icons.geo_line_selected, new Size(16, 16));
                icon.Parse();
                return icon.Raster;
            }
        }

        public Bitmap DxfFirstPointRaster
        {
            get
            {
                // The first-point and end-point getters return the same resource image.
                return Icons.cap_cut_r;
            }
        }

        public Bitmap DxfEndPointRaster
        {
            get
            {
                return Icons.cap_cut_r;
            }
        }

        public Bitmap DxfIdIndexRaster
        {
            get
            {
                return Icons.dq_off;
            }
        }

        public Bitmap DxfSelectedIdIndexRaster
        {
            get
            {
                IconBitmap icon = new IconBitmap(Icons.dq_off_cj, new Size(16, 16));
                icon.Parse();
                return icon.Raster;
            }
        }
        #endregion
    }
}
