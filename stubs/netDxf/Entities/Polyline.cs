// Stand-in for netDxf (not served): Polyline (DXF POLYLINE with VERTEX records, 3-D points).
using System;
using System.Collections.Generic;

namespace netDxf.Entities
{
    [Serializable]
    public class PolylineVertex
    {
        public PolylineVertex() : this(Vector3.Zero)
        {
        }

        public PolylineVertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }

    [Serializable]
    public class Polyline : EntityObject
    {
        public Polyline() : this(new List<PolylineVertex>(), false)
        {
        }

        public Polyline(List<PolylineVertex> vertexes, bool isClosed) : base("POLYLINE")
        {
            // A null list gives an empty polyline here, while netDxf throws ArgumentNullException.
            Vertexes = vertexes ?? new List<PolylineVertex>();
            IsClosed = isClosed;
        }

        /// <summary>An open polyline through the given points.</summary>
        public Polyline(IEnumerable<Vector3> vertexes) : this(new List<PolylineVertex>(), false)
        {
            foreach (var v in vertexes)
                Vertexes.Add(new PolylineVertex(v));
        }

        public List<PolylineVertex> Vertexes { get; }
        public bool IsClosed { get; set; }
    }
}
