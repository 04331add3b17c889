/*
 * Describes an angled drilled hole from a top CenterPoint, a Diameter and an axis direction; the
 * bottom center is CenterPoint minus the axis times Depth. The axis comes from OperatePlaneUtil,
 * using the operate plane and two oblique faces. When IsHypotenuseCustomize is set, it comes
 * instead from HypotenuseVector, with optional side-face rotations. ObliqueNormal and
 * BottomCenterPoint cache their results in fields that hold NaN until computed. Setting
 * ObliqueFace rebuilds both at once, while setting HypotenuseVector or IsClockWiseBottom resets
 * them to NaN so the next read rebuilds them.
 */
namespace netHole
{
    using netModel.netG;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public partial class CBaseObliqueHole : BaseCamObject
    {
        public double Angle = 45.0;
        public netDxf.Vector3 bottomCenterPoint = netDxf.Vector3.NaN;
        public netDxf.Vector3 CenterPoint = netDxf.Vector3.NaN;
        public double Diameter;
        public netHoleModel.HoleTypeFlags HoleType;
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        private double _zMax;
        /// <summary>
        /// Backing store for HypotenuseVector; while it is NaN, the custom branch of ObliqueNormal
        /// computes nothing and returns the cached NaN.
        /// </summary>
        private netDxf.Vector2 inclinedVector = netDxf.Vector2.NaN;
        /// <summary>
        /// Backing field; assigning it directly skips the cache reset that the IsClockWiseBottom
        /// property performs.
        /// </summary>
        public int isClockWiseBottom;
        public bool BindParentCamObj;
        public bool IsSetTool;
        public bool IsFromObliquePlane;
        public bool IsLamelloRelated;
        public CObliqueHoleParam ParamObj;
        private netToolLib.OperatePlaneFlags obliqueFace;
        /// <summary>
        /// Second face passed to GetObliqueHoleNormal. Assigning it triggers nothing, so it takes
        /// effect only if set before ObliqueFace or while the cached normal and bottom are NaN.
        /// </summary>
        public netToolLib.OperatePlaneFlags ObliqueFace2;
        /// <summary>
        /// Cached axis; the bottom center lies at CenterPoint minus this times Depth, and a NaN or
        /// zero value makes both getters recompute it.
        /// </summary>
        public netDxf.Vector3 obliqueNormal = netDxf.Vector3.NaN;
        /// <summary>
        /// Declared with new, so it hides the base field of the same name; code holding the object
        /// as BaseCamObject reads the base field instead.
        /// </summary>
        public new netModel.netG.CamObjectType SourceType = netModel.netG.CamObjectType.ObliqueHole;

        /// <summary>
        /// Envelope of the top and bottom circles in plan: CenterPoint.X 100, bottom X 80 and
        /// Diameter 10 give max(105, 85) = 105, and XMin gives min(95, 75) = 75. Reading it may
        /// trigger the lazy BottomCenterPoint computation.
        /// </summary>
        public override double XMax
        {
            get
            {
                return Math.Max(CenterPoint.X + (Diameter * 0.5), BottomCenterPoint.X + (Diameter * 0.5));
            }
            set
            {
                this._xMax = value;
            }
        }

        public override double XMin
        {
            get
            {
                return Math.Min(CenterPoint.X - (Diameter * 0.5), BottomCenterPoint.X - (Diameter * 0.5));
            }
            set
            {
                this._xMin = value;
            }
        }

        /// <summary>
        /// The same top-and-bottom envelope on Y as XMax and XMin.
        /// </summary>
        public override double YMax
        {
            get
            {
                return Math.Max(CenterPoint.Y + (Diameter * 0.5), BottomCenterPoint.Y + (Diameter * 0.5));
            }
            set
            {
                this._yMax = value;
            }
        }

        public override double YMin
        {
            get
            {
                return Math.Min(CenterPoint.Y - (Diameter * 0.5), BottomCenterPoint.Y - (Diameter * 0.5));
            }
            set
            {
                this._yMin = value;
            }
        }

        /// <summary>
        /// Highest of the two centers, with no radius added, unlike the X and Y bounds.
        /// </summary>
        public override double ZMax
        {
            get
            {
                return Math.Max(CenterPoint.Z, BottomCenterPoint.Z);
            }
            set
            {
                this._zMax = value;
            }
        }

        public override netModel.netG.CamObjectType ObjectType
        {
            get
            {
                return netModel.netG.CamObjectType.ObliqueHole;
            }
        }

        /// <summary>
        /// Stores the face first so GetObliqueHoleNormal sees the new value. Then, outside custom
        /// mode, it rebuilds the normal and bottom at once through their setters. In custom mode
        /// only the face is stored, and the cached values stay as they were.
        /// </summary>
        public netToolLib.OperatePlaneFlags ObliqueFace
        {
            get
            {
                return this.obliqueFace;
            }
            set
            {
                this.obliqueFace = value;
                if (!this.IsHypotenuseCustomize)
                {
                    this.ObliqueNormal = netToolLib.OperatePlaneUtil.GetObliqueHoleNormal(base.OperatePlane, this.ObliqueFace, this.ObliqueFace2);
                    this.BottomCenterPoint = this.CenterPoint - (this.ObliqueNormal * this.Depth);
                }
            }
        }

        /// <summary>
        /// Recomputed only when the cached value is NaN or zero. For a non-side custom hole, the
        /// incline is added to the face normal (+Z, or -Z on the Down plane) and normalized:
        /// incline (1, 0) on the top gives (1, 0, 1) normalized, about (0.707, 0, 0.707). Side
        /// holes take the reversed incline, optionally tilted toward +Z, then turned about Z when
        /// IsClockWiseBottom is 1 or 2.
        /// </summary>
        public netDxf.Vector3 ObliqueNormal
        {
            get
            {
                if (netDxf.Vector3.IsNaNOrZero(this.obliqueNormal))
                {
                    if (!this.IsHypotenuseCustomize)
                    {
                        this.obliqueNormal = netToolLib.OperatePlaneUtil.GetObliqueHoleNormal(base.OperatePlane, this.ObliqueFace, this.ObliqueFace2);
                    }
                    else if (this.IsHypotenuseCustomize && !netDxf.Vector2.IsNaN(this.inclinedVector))
                    {
                        // Reached only when a custom incline has been set; the face normal is
                        // chosen by plane, so Down holes lean from -Z.
                        if (!base.IsSide)
                        {
                            netDxf.Vector3 faceNormal = new netDxf.Vector3(0.0, 0.0, 1.0);
                            if (base.OperatePlane == netToolLib.OperatePlaneFlags.Down)
                            {
                                faceNormal = new netDxf.Vector3(0.0, 0.0, -1.0);
                            }
                            netDxf.Vector3 normal = new netDxf.Vector3(this.inclinedVector.X, this.inclinedVector.Y, 0.0) + faceNormal;
                            normal.Normalize();
                            this.obliqueNormal = normal;
                        }
                        else
                        {
                            // Side holes reverse the plan incline before any rotation: incline (1,
                            // 0) starts as (-1, 0, 0).
                            netDxf.Vector3 direction = new netDxf.Vector3(-this.inclinedVector.X, -this.inclinedVector.Y, 0.0);
                            if (this.IsFromObliquePlane)
                            {
                                // This tilts toward +Z, the same as the matching
                                // BottomCenterPoint branch, so both yield the same normal.
                                netDxf.Vector3 targetDir = new netDxf.Vector3(0.0, 0.0, 1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorTowards(direction, targetDir, 45.0);
                            }
                            // Value 1 turns about -Z and 2 about +Z, opposite senses by the same
                            // angle; any other value leaves the direction unrotated.
                            if (this.IsClockWiseBottom == 1)
                            {
                                netDxf.Vector3 axis = new netDxf.Vector3(0.0, 0.0, -1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorAroundAxis(direction, axis, 0.78539816339744828);
                            }
                            else if (this.IsClockWiseBottom == 2)
                            {
                                netDxf.Vector3 axis = new netDxf.Vector3(0.0, 0.0, 1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorAroundAxis(direction, axis, 0.78539816339744828);
                            }
                            direction.Normalize();
                            this.obliqueNormal = direction;
                        }
                    }
                }
                return this.obliqueNormal;
            }
            set
            {
                this.obliqueNormal = value;
            }
        }

        /// <summary>
        /// Derives the bottom as CenterPoint minus the axis times Depth, overwriting the cached
        /// normal along the way with the same formulas as ObliqueNormal rather than reading that
        /// property. In custom mode it stays NaN until CenterPoint is non-zero and non-NaN.
        /// Example: center (0, 0, 18), axis (0, 0, 1) and Depth 10 give (0, 0, 8).
        /// </summary>
        public netDxf.Vector3 BottomCenterPoint
        {
            get
            {
                if (netDxf.Vector3.IsNaNOrZero(this.bottomCenterPoint))
                {
                    if (!this.IsHypotenuseCustomize)
                    {
                        this.obliqueNormal = netToolLib.OperatePlaneUtil.GetObliqueHoleNormal(base.OperatePlane, this.ObliqueFace, this.ObliqueFace2);
                        this.bottomCenterPoint = this.CenterPoint - (this.obliqueNormal * this.Depth);
                    }
                    else if (this.IsHypotenuseCustomize && !netDxf.Vector3.IsNaNOrZero(this.CenterPoint))
                    {
                        if (!base.IsSide)
                        {
                            netDxf.Vector3 faceNormal = new netDxf.Vector3(0.0, 0.0, 1.0);
                            if (base.OperatePlane == netToolLib.OperatePlaneFlags.Down)
                            {
                                faceNormal = new netDxf.Vector3(0.0, 0.0, -1.0);
                            }
                            netDxf.Vector3 inclined = new netDxf.Vector3(this.inclinedVector.X, this.inclinedVector.Y, 0.0);
                            this.obliqueNormal = inclined + faceNormal;
                            this.obliqueNormal.Normalize();
                            this.bottomCenterPoint = this.CenterPoint - (this.obliqueNormal * this.Depth);
                        }
                        else
                        {
                            netDxf.Vector3 direction = new netDxf.Vector3(-this.inclinedVector.X, -this.inclinedVector.Y, 0.0);
                            if (this.IsFromObliquePlane)
                            {
                                netDxf.Vector3 targetDir = new netDxf.Vector3(0.0, 0.0, 1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorTowards(direction, targetDir, 45.0);
                            }
                            if (this.IsClockWiseBottom == 1)
                            {
                                netDxf.Vector3 axis = new netDxf.Vector3(0.0, 0.0, -1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorAroundAxis(direction, axis, 0.78539816339744828);
                            }
                            else if (this.IsClockWiseBottom == 2)
                            {
                                netDxf.Vector3 axis = new netDxf.Vector3(0.0, 0.0, 1.0);
                                direction = netDxf.VectorRotateHelper.RotateVectorAroundAxis(direction, axis, 0.78539816339744828);
                            }
                            this.obliqueNormal = direction;
                            this.obliqueNormal.Normalize();
                            this.bottomCenterPoint = this.CenterPoint - (this.obliqueNormal * this.Depth);
                        }
                    }
                    return this.bottomCenterPoint;
                }
                return this.bottomCenterPoint;
            }
            set
            {
                this.bottomCenterPoint = value;
            }
        }

        /// <summary>
        /// In custom mode, a new rotation choice clears both cached values through their setters,
        /// so the next read of ObliqueNormal or BottomCenterPoint rebuilds them with the new
        /// rotation. Outside custom mode the value is only stored.
        /// </summary>
        public int IsClockWiseBottom
        {
            get
            {
                return this.isClockWiseBottom;
            }
            set
            {
                this.isClockWiseBottom = value;
                if (this.IsHypotenuseCustomize)
                {
                    this.ObliqueNormal = netDxf.Vector3.NaN;
                    this.BottomCenterPoint = netDxf.Vector3.NaN;
                }
            }
        }

        /// <summary>
        /// Same invalidation as IsClockWiseBottom: in custom mode a new incline resets the normal
        /// and bottom to NaN for a lazy rebuild.
        /// </summary>
        public override netDxf.Vector2 HypotenuseVector
        {
            get
            {
                return this.inclinedVector;
            }
            set
            {
                this.inclinedVector = value;
                if (this.IsHypotenuseCustomize)
                {
                    this.ObliqueNormal = netDxf.Vector3.NaN;
                    this.BottomCenterPoint = netDxf.Vector3.NaN;
                }
            }
        }

        public string RelatedId { get; set; } = string.Empty;

        public double DepthLeave { get; set; }

        /// <summary>
        /// Uses a fixed English prefix, unlike the localized labels of the sibling feature classes,
        /// followed by the plane, diameter and top center.
        /// </summary>
        public override string ToString()
        {
            return "ObliqueHole: " + base.OperatePlane.ToString() + " " + this.Diameter.ToString() + " " + this.CenterPoint.ToString();
        }
    }
}
