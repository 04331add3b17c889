using System;
using netDxf;

namespace netToolLib
{
    public static class OperatePlaneUtil
    {
        /// <summary>
        /// Outward unit normal of a panel face: Front -Y, Back +Y, Left -X, Right +X, Up +Z, Down -Z;
        /// zero for None.
        /// </summary>
        public static Vector3 GetFaceNormal(OperatePlaneFlags face)
        {
            switch (face)
            {
                case OperatePlaneFlags.Front: return new Vector3(0, -1, 0);
                case OperatePlaneFlags.Back: return new Vector3(0, 1, 0);
                case OperatePlaneFlags.Left: return new Vector3(-1, 0, 0);
                case OperatePlaneFlags.Right: return new Vector3(1, 0, 0);
                case OperatePlaneFlags.Up: return new Vector3(0, 0, 1);
                case OperatePlaneFlags.Down: return new Vector3(0, 0, -1);
                default: return Vector3.Zero;
            }
        }

        /// <summary>Name some callers use for GetFaceNormal (version skew).</summary>
        public static Vector3 GetNormalByOperatePlane(OperatePlaneFlags face)
        {
            return GetFaceNormal(face);
        }

        /// <summary>
        /// Normal of an inclined slot cut into face <paramref name="plane"/> at 45 degrees toward
        /// <paramref name="obliqueFace"/>: the oblique-hole axis with one tilt face.
        /// </summary>
        public static Vector3 GetInclinedSlotNormal(OperatePlaneFlags plane, OperatePlaneFlags obliqueFace)
        {
            return GetObliqueHoleNormal(plane, obliqueFace, obliqueFace);
        }

        /// <summary>
        /// Axis of an oblique hole drilled into face <paramref name="plane"/> and tilted 45 degrees toward
        /// <paramref name="obliqueFace"/> (and toward <paramref name="obliqueFace2"/> as well when that is another
        /// face): the unit vector from the hole's bottom centre to its entry centre, so that
        /// bottom = entry - normal * depth. A side face tilted toward its opposite face leans toward Up.
        /// The straight face normal comes back when no tilt face is given.
        /// </summary>
        public static Vector3 GetObliqueHoleNormal(OperatePlaneFlags plane, OperatePlaneFlags obliqueFace, OperatePlaneFlags obliqueFace2)
        {
            Vector3 main = GetFaceNormal(plane);
            Vector3 normal = main + TiltOf(main, obliqueFace);
            if (obliqueFace2 != obliqueFace)
                normal = normal + TiltOf(main, obliqueFace2);
            normal.Normalize();
            return normal;
        }

        private static Vector3 TiltOf(Vector3 main, OperatePlaneFlags face)
        {
            Vector3 tilt = GetFaceNormal(face);
            if (Vector3.IsZero(tilt) || Vector3.Equals(tilt, main)) return Vector3.Zero;
            if (Vector3.Equals(tilt, -main))
                // the opposite face of a side face: lean toward the top; top and bottom have no such tilt
                return main.Z == 0 ? Vector3.UnitZ : Vector3.Zero;
            return tilt;
        }
    }
}
