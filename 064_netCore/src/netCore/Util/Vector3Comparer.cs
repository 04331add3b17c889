/*
 * Orders points by their angle around a fixed reference point, measured with Atan2 in the XY
 * plane; distance and Z play no part.
 */
using netDxf;
using System;
using System.Collections.Generic;

namespace netCore.Util
{
    public class Vector3Comparer : IComparer<Vector3>
    {
        private Vector3 referencePoint;

        public Vector3Comparer(Vector3 referencePoint)
        {
            this.referencePoint = referencePoint;
        }

        /// <summary>
        /// Angles run over (-π, π], so with reference (0,0) the order is (0,-1), (1,0), (0,1),
        /// (-1,0).
        /// </summary>
        public int Compare(Vector3 p1, Vector3 p2)
        {
            var cmp1 = Math.Atan2(p1.Y - referencePoint.Y, p1.X - referencePoint.X);
            var cmp2 = Math.Atan2(p2.Y - referencePoint.Y, p2.X - referencePoint.X);
            if (cmp1 > cmp2)
            {
                return 1;
            }

            if (cmp1 < cmp2)
            {
                return -1;
            }

            return 0;
        }
    }
}
