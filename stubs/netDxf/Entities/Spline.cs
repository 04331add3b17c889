// Stand-in for netDxf (not served): Spline entity (DXF SPLINE) with its control points.
using System;
using System.Collections.Generic;

namespace netDxf.Entities
{
    [Serializable]
    public class SplineVertex
    {
        public SplineVertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }

    [Serializable]
    public class Spline : EntityObject
    {
        public Spline() : this(new List<SplineVertex>())
        {
        }

        public Spline(List<SplineVertex> controlPoints) : base("SPLINE")
        {
            ControlPoints = controlPoints ?? new List<SplineVertex>();
        }

        public List<SplineVertex> ControlPoints { get; }
    }
}
