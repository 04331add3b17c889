/*
 * Holds one point of a machining path with its speed class, feed value, optional normal, arc data
 * and active coordinate plane. Both constructors set every property and differ only in whether a
 * normal is given. Without one, PointNormal is Vector3.NaN. Arcs default to none with a zero
 * centre, and the plane defaults to G17.
 */
using netDxf;

namespace netG
{
    public struct MachiningSpeedPoint
    {
        public Vector3 Point { get; private set; }
        /// <summary>
        /// 铣刀轴心点轨迹的法向量（该属性不是铣刀头的法向量）
        /// </summary>
        public Vector3 PointNormal { get; set; }
        public SpeedType SpeedType { get; set; }
        public double MillingSpeed { get; set; }
        /// <summary>
        /// Only the constructors can set this; no method here changes it afterwards.
        /// </summary>
        public bool CanXYZGanged { get; private set; }
        /// <summary>
        /// 当前联动坐标
        /// </summary>
        public CoordinatePlane CurrentCoordinatePlane { get; set; }

        /// <summary>
        /// 当前速度点是否是圆弧，是圆弧还是圆（二维或者三维）
        /// </summary>
        public ArcToType CurrentArcToType { get; set; }

        /// <summary>
        /// 圆弧的中心点
        /// </summary>
        public Vector3 ArcCenter { get; set; }


        /// <summary>
        /// 不包含铣刀轴的法向量
        /// </summary>
        public MachiningSpeedPoint(Vector3 point, SpeedType speedType = SpeedType.Unknown,
            bool canXYZGanged = false, double millingSpeed = 0)
        {
            this.Point = point;
            this.PointNormal = Vector3.NaN;
            this.SpeedType = speedType;
            this.CanXYZGanged = canXYZGanged;
            this.MillingSpeed = millingSpeed;
            this.CurrentArcToType = ArcToType.None;
            this.ArcCenter = netDxf.Vector3.Zero;
            this.CurrentCoordinatePlane = CoordinatePlane.G17;
        }

        /// <summary>
        /// 携带法向量的
        /// </summary>
        public MachiningSpeedPoint(Vector3 point, Vector3 pointNormal, SpeedType speedType = SpeedType.Unknown,
           bool canXYZGanged = false, double millingSpeed = 0)
        {
            this.Point = point;
            this.PointNormal = pointNormal;
            this.SpeedType = speedType;
            this.CanXYZGanged = canXYZGanged;
            this.MillingSpeed = millingSpeed;
            this.CurrentArcToType = ArcToType.None;
            this.ArcCenter = netDxf.Vector3.Zero;
            this.CurrentCoordinatePlane = CoordinatePlane.G17;
        }

        public override string ToString()
        {
            return Point.ToString() + " " + SpeedType.ToString() + " "
                + MillingSpeed.ToString();
        }

        /// <summary>
        /// Rebuilds Point with the new Z and keeps X and Y. Because this is a struct, the change
        /// lands only on the variable or array element the call is made on. A value read from a
        /// List indexer or a property is a copy, so only that copy changes.
        /// </summary>
        public void UpdateZValue(double z)
        {
            Point = new Vector3(Point.X, Point.Y, z);
        }

        public void UpdateSpeedType(SpeedType speedType)
        {
            SpeedType = speedType;
        }
    }
}
