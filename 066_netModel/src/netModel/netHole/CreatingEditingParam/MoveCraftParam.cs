using System;
using netDxf;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// The move applied to features by the move-craft edit (CHoleVar.MoveCraftParam): distances along +X, +Y, +Z
    /// and the same XY move as a vector.
    /// </summary>
    [Serializable]
    public class MoveCraftParam
    {
        public double XPlusMoveDistance { get; set; }
        public double YPlusMoveDistance { get; set; }
        public double ZPlusMoveDistance { get; set; }

        /// <summary>(XPlusMoveDistance, YPlusMoveDistance).</summary>
        public Vector2 MoveVector2
        {
            get { return new Vector2(XPlusMoveDistance, YPlusMoveDistance); }
        }
    }
}
