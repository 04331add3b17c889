/*
 * Describes a door-hinge feature whose plan-view bounds come from the slots and holes that make it
 * up, chosen by ParamObj.HingeType. Step and Normal hinges take all four bounds from
 * HingeSpecialSlot. Invisible hinges take the union of the outer and inner slots, any sub-holes,
 * and a second inner slot when IsInner2Enable is set; any other type reports 0.0 for each bound.
 * ParamObj must be set, and HingeSpecialSlot assigned for Step or Normal, before the bounds or
 * ToString are read. ToString picks its name and reference point by the same type.
 */
using netModel.netHole;
namespace netHole
{
    using netModel.Enum;
    using netModel.netG;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Obledex.Phoenix.Localization;
    using netModel.netHole.BasePanelHoleSlot;

    [Serializable]
    public class CBaseDoorHinge : BaseCamObject
    {
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        /// <summary>
        /// Public field with no default; every bound getter and ToString dereference it.
        /// </summary>
        public CDoorHingeParam ParamObj;
        /// <summary>
        /// Extra holes counted only for Invisible hinges; each getter skips an empty list, because
        /// Max and Min throw on empty sequences.
        /// </summary>
        public List<CBaseHole> SubHoleList = new List<CBaseHole>();
        /// <summary>
        /// Not initialized here, unlike the CBaseSlot fields below, so the Step and Normal paths
        /// throw NullReferenceException until it is assigned.
        /// </summary>
        public CBaseSpecialSlot HingeSpecialSlot;

        /// <summary>
        /// For an Invisible hinge, takes the larger of the outer and inner slot XMax, raises it by
        /// any larger sub-hole XMax, then by HingeSlotInner2 when enabled. Out 50, inner 60,
        /// sub-holes 55 and inner2 70 give 70 with IsInner2Enable and 60 without.
        /// </summary>
        public override double XMax
        {
            get
            {
                double xMax = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    xMax = this.HingeSpecialSlot.XMax;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double outXMax = this.HingeSlotOut.XMax;
                    double innerXMax = this.HingeSlotInner.XMax;
                    xMax = (outXMax > innerXMax) ? outXMax : innerXMax;
                    if (this.SubHoleList.Count > 0)
                    {
                        double subHoleXMax = this.SubHoleList.Max<CBaseHole>(o => o.XMax);
                        if (subHoleXMax > xMax)
                        {
                            xMax = subHoleXMax;
                        }
                    }
                    // HingeSlotInner2 always exists because it is allocated at construction, but
                    // its extent counts only when the parameter enables it.
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.XMax > xMax))
                    {
                        xMax = this.HingeSlotInner2.XMax;
                    }
                }
                return xMax;
            }
            set
            {
                this._xMax = value;
            }
        }

        /// <summary>
        /// The same union as XMax, taking the smallest values; the 0.0 start survives only for a
        /// HingeType that is none of Step, Normal or Invisible.
        /// </summary>
        public override double XMin
        {
            get
            {
                double xMin = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    xMin = this.HingeSpecialSlot.XMin;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double outXMin = this.HingeSlotOut.XMin;
                    double innerXMin = this.HingeSlotInner.XMin;
                    xMin = (outXMin < innerXMin) ? outXMin : innerXMin;
                    if (this.SubHoleList.Count > 0)
                    {
                        double subHoleXMin = this.SubHoleList.Min<CBaseHole>(o => o.XMin);
                        if (subHoleXMin < xMin)
                        {
                            xMin = subHoleXMin;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.XMin < xMin))
                    {
                        xMin = this.HingeSlotInner2.XMin;
                    }
                }
                return xMin;
            }
            set
            {
                this._xMin = value;
            }
        }

        /// <summary>
        /// Y counterpart of XMax, with the same per-type choice and the same union order; YMin
        /// below mirrors XMin.
        /// </summary>
        public override double YMax
        {
            get
            {
                double yMax = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    yMax = this.HingeSpecialSlot.YMax;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double outYMax = this.HingeSlotOut.YMax;
                    double innerYMax = this.HingeSlotInner.YMax;
                    yMax = (outYMax > innerYMax) ? outYMax : innerYMax;
                    if (this.SubHoleList.Count > 0)
                    {
                        double subHoleYMax = this.SubHoleList.Max<CBaseHole>(o => o.YMax);
                        if (subHoleYMax > yMax)
                        {
                            yMax = subHoleYMax;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.YMax > yMax))
                    {
                        yMax = this.HingeSlotInner2.YMax;
                    }
                }
                return yMax;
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
                double yMin = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    yMin = this.HingeSpecialSlot.YMin;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double outYMin = this.HingeSlotOut.YMin;
                    double innerYMin = this.HingeSlotInner.YMin;
                    yMin = (outYMin < innerYMin) ? outYMin : innerYMin;
                    if (this.SubHoleList.Count > 0)
                    {
                        double subHoleYMin = this.SubHoleList.Min<CBaseHole>(o => o.YMin);
                        if (subHoleYMin < yMin)
                        {
                            yMin = subHoleYMin;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.YMin < yMin))
                    {
                        yMin = this.HingeSlotInner2.YMin;
                    }
                }
                return yMin;
            }
            set
            {
                this._yMin = value;
            }
        }

        public override netModel.netG.CamObjectType ObjectType
        {
            get
            {
                return netModel.netG.CamObjectType.DoorHinge;
            }
        }

        /// <summary>
        /// Both distances start at 100.0 until a caller sets them.
        /// </summary>
        public double DistanceXUp { get; set; } = 100.0;

        public double DistanceXDown { get; set; } = 100.0;

        [Obsolete]
        public CBaseDoorHandle HingeDoorHandle = new CBaseDoorHandle();

        public CBaseDoorHandle HingeDoorHandlePre = new CBaseDoorHandle();

        /// <summary>
        /// The three slots are created at construction, so the Invisible branch of each bound
        /// getter can read them without a null check; their extents still depend on what callers
        /// put into them.
        /// </summary>
        public CBaseSlot HingeSlotOut = new CBaseSlot();

        public CBaseSlot HingeSlotInner = new CBaseSlot();

        public CBaseSlot HingeSlotInner2 = new CBaseSlot();

        /// <summary>
        /// The label names the hinge type, then the operate plane, then a reference point.
        /// Invisible hinges use HingeSlotOut.StartPoint. Step and Normal hinges use the first
        /// vertex of HingeSpecialSlot, which must have at least one vertex. Any other type returns
        /// the label with no point.
        /// </summary>
        public override string ToString()
        {
            string label = "";
            if (this.ParamObj.HingeType == HingeTypeEnum.Normal)
            {
                label = label + Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
            }
            else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
            {
                label = label + Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
            }
            else if (this.ParamObj.HingeType == HingeTypeEnum.Step)
            {
                label = label + Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
            }
            label = label + Localizer.LS("netG.OperatePlane", "操作面：") + base.OperatePlane.ToString();
            if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
            {
                return (label + " " + this.HingeSlotOut.StartPoint.ToString());
            }
            if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
            {
                return (label + " " + this.HingeSpecialSlot.Vertexes[0].Position.ToString());
            }
            return label;
        }
    }
}
