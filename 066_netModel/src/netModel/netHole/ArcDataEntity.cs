/*
 * Serializable description of one arc in netDxf vectors: endpoints, center, bulge, direction flag,
 * radius and start and end angles. Each is set independently, and nothing here keeps them
 * consistent with each other.
 */
using netDxf;
using System;

namespace netModel.netHole
{
    [Serializable]
    public class ArcDataEntity
    {
        public Vector2 Start { get; set; }
        public Vector2 End { get; set; }
        public Vector2 Center { get; set; }
        public double Bulge { get; set; }
        public bool IsClockwise { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
    }
}
