/*
 * FindPath returns true and leaves the four ref line lists as they were passed in, and
 * FindNearestPoint returns 0 for any point and list. AutoLineFeatrue is a partial class of public
 * fields: a CFeature with its point lists, extreme points and their indices, neighbour lists
 * grouped by direction, and a State counter. IntersectFeature pairs one such feature with a list
 * of point indices and a dontDel flag.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using netDxf.Entities;
using netDxf;
using netDxf.Blocks;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using netCore;
using netDxf.Tables;

namespace netMap
{
    public static class AutolineGeneratePath
    {
        public static bool FindPath(bool leftInLeftOut, List<AutoLineFeatrue> items, ref List<List<Vector3>> upLines, ref List<List<Vector3>> downLines, ref List<List<Vector3>> downdisplayLines, ref List<List<Vector3>> updisplayLines)
        {
            return true;
        }
        private static int FindNearestPoint(Vector3 point, List<Vector3> points)
        {
            return 0;
        }
    }

    public partial class AutoLineFeatrue
    {
        public List<Vector3> SplitPoints;

        /// <summary>The cut path of the entry (its lead lines are InLines and OutLines).</summary>
        public CFeature Polyline;

        public List<Vector3> RawPoints;
        public List<Vector3> InLines;
        public List<Vector3> OutLines;

        public Vector3 UpRight;
        public int RawUpRightIndex;
        public int RawUpLeftIIndex;
        public int RawLowLeftIndex;

        public Vector3 LowLeft;

        public double LowestY;
        public Vector3 BiggestXPoint;
        public Vector3 LowestXPoint;
        public Vector3 CenterPoint;
        public List<AutoLineFeatrue> RestricLeftFeatures;
        public List<AutoLineFeatrue> LeftFeatures;

        public List<AutoLineFeatrue> DownFeatures;
        public List<AutoLineFeatrue> RestricDownFeatures;

        public List<AutoLineFeatrue> UpFeatures;
        public List<AutoLineFeatrue> RestricUpFeatures;

        /// <summary>
        /// A new instance starts at State 0. Its point and neighbour lists start null and must be
        /// assigned before any code reads them.
        /// </summary>
        public int State = 0;

    }

    public class IntersectFeature
    {
        public AutoLineFeatrue Feature;
        public List<int> InterPointsIndex;

        public bool dontDel;
    }
}
