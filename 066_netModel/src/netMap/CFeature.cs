using System;
using netMapModel;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    /// <summary>
    /// Selectable item wrapping one geometry and its process settings. Shape is null until it is
    /// assigned.
    /// </summary>
    [Serializable]
	public class CFeature
	{
		public IGeometry Shape = null;
        public bool IsSelected { get; set; } = false;

        public bool IsDashedLine { get; set; } = false;

        public bool IsProcessDir = true;
        public MapEnum.ProcessTypeEnum ProcessType = MapEnum.ProcessTypeEnum.AreaClear;

        public bool IsMarkLine { get; set; }

        // -- members the netMap control uses --
        /// <summary>The DXF entity this feature was read from (null for features drawn on the map).</summary>
        [NonSerialized]
        public netDxf.Entities.EntityObject DxfEntity;

        /// <summary>The geometries the feature is drawn from; the first is the feature's own shape.</summary>
        public System.Collections.Generic.List<IGeometry> PrimitiveItems = new System.Collections.Generic.List<IGeometry>();

        /// <summary>Processing order number (the shape's SortedId).</summary>
        public int SortedId
        {
            get { return Shape == null ? 0 : Shape.SortedId; }
            set { if (Shape != null) Shape.SortedId = value; }
        }

        /// <summary>Index of the plate slot the feature is cached under.</summary>
        public int Sorted { get; set; }

        /// <summary>Feature kind (the shape's geometry type as a number).</summary>
        public int Type
        {
            get { return Shape == null ? (int)GeometryTypeFlags.gtUnKnown : (int)Shape.GeoType; }
        }

        /// <summary>0 ordinary; 1 and 2 mark auxiliary features (lead lines, cut-off lines).</summary>
        public int FeatureFlag { get; set; }

        /// <summary>The feature's number (its shape's GenID; 0 without a shape).</summary>
        public int ID
        {
            get { return Shape == null ? 0 : Shape.GenID; }
        }

        public double? Material { get; set; } = 0;

        public double? FillType { get; set; } = 0;

        // -- members the MatrixControl callers use --
        /// <summary>The outline points of the shape in drawing order (empty without a shape).</summary>
        public System.Collections.Generic.List<netDxf.Vector3> Points
        {
            get { return Shape == null ? new System.Collections.Generic.List<netDxf.Vector3>() : GeoPoints.Of(Shape); }
        }

        /// <summary>The lead-line sort number of the shape (polylines only; null otherwise).</summary>
        public string LineSortNo
        {
            get
            {
                if (Shape is CLwPolyLine)
                    return ((CLwPolyLine)Shape).LineSortNo;
                if (Shape is CPolyline)
                    return ((CPolyline)Shape).LineSortNo;
                return null;
            }
        }

        /// <summary>The index of the shape in the drawing (its GenID), kept when the shape is converted.</summary>
        public int ShapeIndex
        {
            get { return Shape == null ? 0 : Shape.GenID; }
        }

        /// <summary>Cutter compensation side of the feature's path.</summary>
        public CutCompLeftRight CutComp { get; set; } = CutCompLeftRight.Off;
    }

    /// <summary>Cutter compensation side of a path: none, left (G41) or right (G42).</summary>
    public enum CutCompLeftRight
    {
        Off,
        Left,
        Right
    }
}
