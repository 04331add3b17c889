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

    /// <summary>
    /// Hinge recess. Its extents come from HingeSpecialSlot for the Step and Normal types, or from
    /// the union of the outer, inner, optional second inner slot and sub-holes for Invisible.
    /// </summary>
    [Serializable]
    public class CBaseDoorHinge : BaseCamObject
    {
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        public CDoorHingeParam ParamObj;
        public List<CBaseHole> SubHoleList = new List<CBaseHole>();
        public CBaseSpecialSlot HingeSpecialSlot;

        public override double XMax
        {
            get
            {
                // Any other hinge type reports 0, not a real bound.
                double num = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    // HingeSpecialSlot is not initialised here, so it must be assigned before the
                    // extents are read for the Step or Normal types.
                    num = this.HingeSpecialSlot.XMax;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double xMax = this.HingeSlotOut.XMax;
                    double num3 = this.HingeSlotInner.XMax;
                    num = (xMax > num3) ? xMax : num3;
                    // The Count check is needed because Max throws on an empty list. Without
                    // sub-holes, the slots alone define the bound.
                    if (this.SubHoleList.Count > 0)
                    {
                        double num4 = this.SubHoleList.Max<CBaseHole>(o => o.XMax);
                        if (num4 > num)
                        {
                            num = num4;
                        }
                    }
                    // HingeSlotInner2 always exists, but it counts toward the bound only when
                    // IsInner2Enable is set, so stale values in it are ignored otherwise.
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.XMax > num))
                    {
                        num = this.HingeSlotInner2.XMax;
                    }
                }
                return num;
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
                double num = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    num = this.HingeSpecialSlot.XMin;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double xMin = this.HingeSlotOut.XMin;
                    double num3 = this.HingeSlotInner.XMin;
                    // This mirrors XMax, taking the smallest value over the same parts.
                    num = (xMin < num3) ? xMin : num3;
                    if (this.SubHoleList.Count > 0)
                    {
                        double num4 = this.SubHoleList.Min<CBaseHole>(o => o.XMin);
                        if (num4 < num)
                        {
                            num = num4;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.XMin < num))
                    {
                        num = this.HingeSlotInner2.XMin;
                    }
                }
                return num;
            }
            set
            {
                this._xMin = value;
            }
        }

        public override double YMax
        {
            get
            {
                double num = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    num = this.HingeSpecialSlot.YMax;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double yMax = this.HingeSlotOut.YMax;
                    double num3 = this.HingeSlotInner.YMax;
                    num = (yMax > num3) ? yMax : num3;
                    if (this.SubHoleList.Count > 0)
                    {
                        double num4 = this.SubHoleList.Max<CBaseHole>(o => o.YMax);
                        if (num4 > num)
                        {
                            num = num4;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.YMax > num))
                    {
                        num = this.HingeSlotInner2.YMax;
                    }
                }
                return num;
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
                double num = 0.0;
                if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
                {
                    num = this.HingeSpecialSlot.YMin;
                }
                else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
                {
                    double yMin = this.HingeSlotOut.YMin;
                    double num3 = this.HingeSlotInner.YMin;
                    num = (yMin < num3) ? yMin : num3;
                    if (this.SubHoleList.Count > 0)
                    {
                        double num4 = this.SubHoleList.Min<CBaseHole>(o => o.YMin);
                        if (num4 < num)
                        {
                            num = num4;
                        }
                    }
                    if (this.ParamObj.IsInner2Enable && (this.HingeSlotInner2.YMin < num))
                    {
                        num = this.HingeSlotInner2.YMin;
                    }
                }
                return num;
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

        public double DistanceXUp { get; set; } = 100.0;

        public double DistanceXDown { get; set; } = 100.0;

        [Obsolete]
        public CBaseDoorHandle HingeDoorHandle = new CBaseDoorHandle();

        /// <summary>
        /// These part objects are created on construction, so the Invisible extents can read them
        /// without null checks.
        /// </summary>
        public CBaseDoorHandle HingeDoorHandlePre = new CBaseDoorHandle();

        public CBaseSlot HingeSlotOut = new CBaseSlot();

        public CBaseSlot HingeSlotInner = new CBaseSlot();

        public CBaseSlot HingeSlotInner2 = new CBaseSlot();

        public override string ToString()
        {
            string str = "";
            if (this.ParamObj.HingeType == HingeTypeEnum.Normal)
            {
                str = str + Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
            }
            else if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
            {
                str = str + Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
            }
            else if (this.ParamObj.HingeType == HingeTypeEnum.Step)
            {
                str = str + Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
            }
            // The label is the localised hinge type, then the face, then one reference point for
            // each type.
            str = str + Localizer.LS("netG.OperatePlane", "操作面：") + base.OperatePlane.ToString();
            if (this.ParamObj.HingeType == HingeTypeEnum.Invisible)
            {
                return (str + " " + this.HingeSlotOut.StartPoint.ToString());
            }
            if ((this.ParamObj.HingeType == HingeTypeEnum.Step) || (this.ParamObj.HingeType == HingeTypeEnum.Normal))
            {
                // This reads the first vertex, so it throws if the special slot's outline is
                // empty.
                return (str + " " + this.HingeSpecialSlot.Vertexes[0].Position.ToString());
            }
            return str;
        }
    }
}
