/*
 * Describes a line by its public StartPoint and EndPoint fields plus machining attributes, and
 * exposes it to netMapModel code through explicit IGeometry members. Those members map ID to GenID
 * and Type to LayerIndex, and take start, end, leftmost and rightmost points from GeoPoints
 * helpers, passing this object.
 */
using netMapModel;
using netDxf;
using netCore;

namespace netMap
{
	public class CSimuLine : IGeometry
	{
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// For netMapModel callers, the layer index serves as the geometry type.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        /// <summary>
        /// The interface's StartPoint and EndPoint come from GeoPoints given this object, not from
        /// the public fields of the same names.
        /// </summary>
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        /// <summary>
        /// LeftMost and RightMost both call GeoPoints.Extreme and differ only in the flag: false
        /// for left, true for right.
        /// </summary>
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

		/// <summary>
		/// Code that holds this object as a netMapModel.IGeometry sees the GeoPoints result instead
		/// of this field.
		/// </summary>
		public Vector3 StartPoint;

		public Vector3 EndPoint;

		private Vector3 normal;

		private int layerIndex;

		private GCodeTypeFlags ncTraceType;

		private float speed;

		private string toolNo;

		private float distance;

		private double time;

		private int genId;

		private int genID;

		private string guIdCode;

		private string parentGuIdCode;

		private bool isCanNotChangeMode;

		private bool needBias;

		private int sourceType;

		private bool bindParentCamObj;

		private int sortedId;

		private bool isHypotenuseCustomize;

		private Vector2 hypotenuseVector;

		public Vector3 Normal
		{
			get
			{
				return default(Vector3);
			}
			set
			{
			}
		}

		public int LayerIndex
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public GCodeTypeFlags NcTraceType
		{
			get
			{
				return default(GCodeTypeFlags);
			}
			set
			{
			}
		}

		public float Speed
		{
			get
			{
				return 0f;
			}
			set
			{
			}
		}

		public string ToolNo
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public float Distance
		{
			get
			{
				return 0f;
			}
			set
			{
			}
		}

		public double Time
		{
			get
			{
				return 0.0;
			}
			set
			{
			}
		}

		public int GenId
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public int GenID
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public string GuIdCode
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public string ParentGuIdCode
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public bool IsCanNotChangeMode
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public bool NeedBias
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public int SourceType
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public bool BindParentCamObj
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public int SortedId
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// Extent and GeoType are explicit implementations, so they can be reached only through an
		/// IGeometry reference.
		/// </summary>
		CRectangle IGeometry.Extent
		{
			get
			{
				return null;
			}
		}

		GeometryTypeFlags IGeometry.GeoType
		{
			get
			{
				return default(GeometryTypeFlags);
			}
		}

		public int HandleCount
		{
			get
			{
				return 0;
			}
		}

		public bool IsHypotenuseCustomize
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public Vector2 HypotenuseVector
		{
			get
			{
				return default(Vector2);
			}
			set
			{
			}
		}

		public CSimuLine()
		{
		}
	}
}
