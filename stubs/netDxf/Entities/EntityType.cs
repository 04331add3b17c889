// Stand-in for netDxf (not served): EntityType, the kind of a drawing entity, read from the entity's class.
namespace netDxf.Entities
{
    /// <summary>
    /// netDxf's enum also has kinds such as Text, Insert and Hatch.
    /// </summary>
    public enum EntityType
    {
        Arc,
        Circle,
        Ellipse,
        Line,
        LwPolyline,
        Point,
        Polyline,
        Ray,
        Spline,
        XLine,
        Unknown
    }

    internal static class EntityTypes
    {
        internal static EntityType Of(EntityObject entity)
        {
            if (entity is Arc) return EntityType.Arc;
            if (entity is Circle) return EntityType.Circle;
            if (entity is Ellipse) return EntityType.Ellipse;
            if (entity is Line) return EntityType.Line;
            if (entity is LwPolyline) return EntityType.LwPolyline;
            if (entity is Point) return EntityType.Point;
            if (entity is Polyline) return EntityType.Polyline;
            if (entity is Ray) return EntityType.Ray;
            if (entity is Spline) return EntityType.Spline;
            if (entity is XLine) return EntityType.XLine;
            return EntityType.Unknown;
        }
    }
}
