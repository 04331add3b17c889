/*
 * Carries a direction vector, its VertexLineDirectionEnum kind and a nullable arc center.
 */
using System;
using netDxf;
using netModel.Enum;

namespace netModel.netHole
{
    public class ArcTangentForLineVertex
    {
        public Vector2 Direction { get; set; }
        public VertexLineDirectionEnum Type { get; set; }
        public Vector2? ArcCenter { get; set; }
    }
}
