/*
 * Static helpers meant to rotate or mirror a panel left-right or up-down, each taking a quadrant
 * and an angle. The bodies are empty, so each call leaves the panel unchanged.
 */
using netCore;
using netHole;
using netHoleModel;
using netModel;

namespace netMap
{
    public class MapHelperAboutPanel
    {
        public static void GetPanelRotateLeftRight(CBasePanel panel, Quadrant quadrant, double angle)
        {
        }

        public static void GetPanelRotateUpDown(CBasePanel panel, Quadrant quadrant, double angle)
        {
        }

        public static void GetPanelMirrorLeftRight(CBasePanel panel, Quadrant quadrant, double angle)
        {
        }

        public static void GetPanelMirrorUpDown(CBasePanel panel, Quadrant quadrant, double angle)
        {
        }
    }
}
