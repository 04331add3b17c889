/*
 * Describes an ellipse or elliptic arc by centre, full axis lengths, rotation in degrees, and
 * start and end angles, and exposes it through IGeometry. Its extent is an oriented rectangle,
 * worked out with netDxf MathHelper between world coordinates and the object coordinates given by
 * Normal. HandleCount depends on IsFullEllips, not on the angles.
 */
using System;
using netMapModel;
using netDxf;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
    public class CEllipse : IGeometry
    {
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// Type reads LayerIndex and ID reads GenID; the point members come from GeoPoints.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

        /// <summary>
        /// NaN until set, which spreads NaN into every extent corner.
        /// </summary>
        public Vector3 Center = Vector3.NaN;
        public double MajorAxis { get; set; }
        public double MinorAxis { get; set; }
        public bool IsSideFaceVertexesFunc = false;
        public double Rotation { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public bool IsFullEllips { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class keeps it in step with StartAngle and EndAngle.
        /// </summary>
        public double SweepAngle { get; set; }
        public double Thickness { get; set; }
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }

        public string ParentGuIdCode { get; set; } = null;

        public bool IsCanNotChangeMode { get; set; } = false;

        //消息来源: 0默认读取  1数控机床  2鼠标绘图  3文本绘图 4范围线绘图 5 手动输入坐标绘图
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// 是否需要更新偏置
        /// </summary>
        public bool NeedBias { get; set; } = true;

        public double Elevation { get; set; }
        /// <summary>
        /// 是自定义斜边,用于里拐角延长
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }

        public bool BindParentCamObj { get; set; } = false;
        /// <summary>
        /// Oriented box, not axis-aligned. The corners are built around the origin, rotated by
        /// Rotation about the object Z axis, moved to the centre in object coordinates, then taken
        /// back to world. A new rectangle is built on every call.
        /// </summary>
        CRectangle IGeometry.Extent
        {
            get
            {
                CRectangle extent = null;
                if (extent == null)
                {
                    // Center is treated as world coordinates and taken into the object frame of
                    // Normal. This lets it be added to the rotated corner offsets before the final
                    // return to world.
                    Vector3 WCSelliCenter = MathHelper.Transform(Center, this.Normal, CoordinateSystem.World, CoordinateSystem.Object);
                    extent = new CRectangle();
                    extent.LowLeft = new Vector3(0);
                    // MajorAxis and MinorAxis are full lengths, so each is halved: MajorAxis 10
                    // and MinorAxis 4 give offsets of ±5 and ±2.
                    extent.LowLeft.X = -MajorAxis / 2;
                    extent.LowLeft.Y = -MinorAxis / 2;
                    extent.UpLeft = new Vector3(0);
                    extent.UpLeft.X = -MajorAxis / 2;
                    extent.UpLeft.Y = MinorAxis / 2;
                    extent.UpRight = new Vector3(0);
                    extent.UpRight.X = MajorAxis / 2;
                    extent.UpRight.Y = MinorAxis / 2;
                    extent.LowRight = new Vector3();
                    extent.LowRight.X = MajorAxis / 2;
                    extent.LowRight.Y = -MinorAxis / 2;
                    // Rotation is in degrees and turned into radians. At 90°, the usual
                    // counter-clockwise turn about Z takes the offset (-5,-2) to (2,-5) before the
                    // centre is added.
                    extent.LowLeft = MathHelper.RotateAboutAxis(extent.LowLeft, Vector3.UnitZ, Rotation * (Math.PI / 180)) + WCSelliCenter;
                    extent.UpLeft = MathHelper.RotateAboutAxis(extent.UpLeft, Vector3.UnitZ, Rotation * (Math.PI / 180)) + WCSelliCenter;
                    extent.UpRight = MathHelper.RotateAboutAxis(extent.UpRight, Vector3.UnitZ, Rotation * (Math.PI / 180)) + WCSelliCenter;
                    extent.LowRight = MathHelper.RotateAboutAxis(extent.LowRight, Vector3.UnitZ, Rotation * (Math.PI / 180)) + WCSelliCenter;
                    // This step comes after the centre is added, because the whole point, not just
                    // the offset, is in object coordinates at this stage.
                    extent.LowLeft = MathHelper.Transform(extent.LowLeft, Normal, CoordinateSystem.Object, CoordinateSystem.World);
                    extent.UpLeft = MathHelper.Transform(extent.UpLeft, Normal, CoordinateSystem.Object, CoordinateSystem.World);
                    extent.UpRight = MathHelper.Transform(extent.UpRight, Normal, CoordinateSystem.Object, CoordinateSystem.World);
                    extent.LowRight = MathHelper.Transform(extent.LowRight, Normal, CoordinateSystem.Object, CoordinateSystem.World);
                }
                return extent;
            }
        }
       
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtEllipse;
            }
        }

        public int HandleCount
        {
            get
            {
                // Five handles for a full ellipse, seven for an elliptic arc.
                if (IsFullEllips)
                    return 5;
                else
                    return 7;
            }
        }
    }
}
