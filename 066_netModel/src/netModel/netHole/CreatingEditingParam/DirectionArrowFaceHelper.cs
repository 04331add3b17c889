using netDxf;
using netToolLib;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// Where a feature's offsets are measured from: the edge face it is placed against (direction)
    /// and the face its arrow points to (arrowFace). The front edge lies at the panel's minimum Y, the
    /// back edge at its maximum Y, the left edge at its minimum X and the right edge at its maximum X,
    /// as netCore's GeoMapHelper applies the offsets from this corner.
    /// </summary>
    public static class DirectionArrowFaceHelper
    {
        /// <summary>
        /// The datum corner: on the direction edge, at the end the arrow face names (the right end
        /// for arrow Right, the back end for arrow Back, else the left/front end).
        /// </summary>
        public static Vector2 GetDatumPointByDirectionArrowFace(OperatePlaneFlags direction, OperatePlaneFlags arrowFace,
            double minX, double minY, double maxX, double maxY)
        {
            switch (direction)
            {
                case OperatePlaneFlags.FrontDirected:
                    return new Vector2(arrowFace == OperatePlaneFlags.RightDirected ? maxX : minX, minY);
                case OperatePlaneFlags.BackDirected:
                    return new Vector2(arrowFace == OperatePlaneFlags.RightDirected ? maxX : minX, maxY);
                case OperatePlaneFlags.LeftDirected:
                    return new Vector2(minX, arrowFace == OperatePlaneFlags.BackDirected ? maxY : minY);
                case OperatePlaneFlags.RightDirected:
                    return new Vector2(maxX, arrowFace == OperatePlaneFlags.BackDirected ? maxY : minY);
                default:
                    return new Vector2(minX, minY);
            }
        }

        /// <summary>
        /// Distance along the edge from the datum end to the first feature: on the top or bottom face
        /// the X offset for a front/back edge and the Y offset for a left/right edge; on a side face the
        /// side offset.
        /// </summary>
        public static double GetUpDistanceXByDirectionArrowFace(OperatePlaneFlags curFace, OperatePlaneFlags direction,
            OperatePlaneFlags arrowFace, double xOffset, double yOffset, double sideOffset)
        {
            if (OperatePlaneUtil.GetFaceNormal(curFace).Z == 0)
            {
                return sideOffset;
            }
            return OperatePlaneUtil.GetFaceNormal(direction).X != 0 ? yOffset : xOffset;
        }
    }
}
