using System.Drawing;

namespace netMap
{
    /// <summary>
    /// 地图控件的图标 (the image resources are not in the tree: blank 16x16 placeholders of the names the map reads)
    /// </summary>
    internal static class Icons
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        private static Bitmap geoLineSelected, capCutR, dqOff, dqOffCj;

        internal static Bitmap geo_line_selected
        {
            get { return geoLineSelected ?? (geoLineSelected = Blank()); }
        }

        internal static Bitmap cap_cut_r
        {
            get { return capCutR ?? (capCutR = Blank()); }
        }

        internal static Bitmap dq_off
        {
            get { return dqOff ?? (dqOff = Blank()); }
        }

        internal static Bitmap dq_off_cj
        {
            get { return dqOffCj ?? (dqOffCj = Blank()); }
        }
    }
}
