/*
 * Describes a door-handle machining feature whose plan-view extent comes from an outline of
 * polyline vertexes and is widened by values in its CDoorHandleParam. Each X and Y bound getter
 * starts from the smallest or largest vertex coordinate. For the InnerRectangle type and the two
 * OxHorn…2 types, it then adds room on the side named by ParamObj.Direction; other handle types
 * keep the bare vertex box. Vertexes and ParamObj must both be set before any bound is read. The
 * other members link related handles, a slot and per-style display outlines, and build a localized
 * label.
 */
namespace netHole
{
    using netDxf.Entities;
    using netModel.Enum;
    using netModel.netG;
    using netModel.netHole;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obledex.Phoenix.Localization;

    [Serializable]
    public class CBaseDoorHandle : BaseCamObject
    {
        /// <summary>
        /// Starts as NaN until the handle is placed; ZMax and ToString read it, and a NaN Z carries
        /// straight through into ZMax.
        /// </summary>
        public netDxf.Vector3 CenterPoint = netDxf.Vector3.NaN;
        /// <summary>
        /// Outline the X and Y bounds are measured from; LINQ Min and Max over an empty list throw
        /// InvalidOperationException, so every bound getter needs at least one vertex.
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        private double _zMax;
        /// <summary>
        /// Read by every bound getter for the handle type, direction and widths; while it is null
        /// those getters throw NullReferenceException.
        /// </summary>
        public CDoorHandleParam ParamObj;
        public bool BindParentCamObj;
        public int SortedId;
        /// <summary>
        /// Outlines kept per MachineStyleEnum, each paired with a double; the bound getters measure
        /// Vertexes, not these.
        /// </summary>
        public Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>> DicVertexesForShow = new Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>>();

        /// <summary>
        /// Starts from the largest vertex X and widens toward +X. For InnerRectangle with Direction
        /// Left, it adds Width minus NarrowWidth and then InnerSlotWidth: vertex max 200, Width 40,
        /// NarrowWidth 30 and InnerSlotWidth 5 give 200 + 10 + 5 = 215. Each step is skipped when
        /// the parameter it tests is not positive.
        /// </summary>
        public override double XMax
        {
            get
            {
                double xMax = this.Vertexes.Max<LwPolylineVertex>(o => o.Position.X);
                // Only InnerRectangle takes the NarrowWidth step; the OxHorn branch below applies
                // the slot steps alone.
                if (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.InnerRectangle)
                {
                    // The step adds the difference between full and narrow width, so Width 40 and
                    // NarrowWidth 30 add 10; a NarrowWidth larger than Width makes this difference
                    // negative and the bound moves inward.
                    if ((this.ParamObj.NarrowWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left))
                    {
                        xMax += this.ParamObj.Width - this.ParamObj.NarrowWidth;
                    }
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left))
                    {
                        xMax += this.ParamObj.InnerSlotWidth;
                    }
                    // The lengthening runs across the direction: a Front or Back handle grows
                    // along X at both ends, because XMin subtracts the same InnerSlotLengthen.
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)))
                    {
                        xMax += this.ParamObj.InnerSlotLengthen;
                    }
                }
                else if ((this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornThree2) || (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornSmallThree2))
                {
                    // For OxHornThree2 and OxHornSmallThree2 the NarrowWidth step does not apply;
                    // on the Left side only the inner slot width is added.
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left))
                    {
                        xMax += this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)))
                    {
                        xMax += this.ParamObj.InnerSlotWidth;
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
        /// Mirror of XMax toward -X, with the extras applied when Direction is Right. With the same
        /// numbers and a vertex minimum of 100, the result is 100 - 10 - 5 = 85.
        /// </summary>
        public override double XMin
        {
            get
            {
                double xMin = this.Vertexes.Min<LwPolylineVertex>(o => o.Position.X);
                if (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.InnerRectangle)
                {
                    if ((this.ParamObj.NarrowWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right))
                    {
                        xMin -= this.ParamObj.Width - this.ParamObj.NarrowWidth;
                    }
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right))
                    {
                        xMin -= this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)))
                    {
                        xMin -= this.ParamObj.InnerSlotLengthen;
                    }
                }
                else if ((this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornThree2) || (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornSmallThree2))
                {
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right))
                    {
                        xMin -= this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)))
                    {
                        xMin -= this.ParamObj.InnerSlotWidth;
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
        /// The same scheme on the Y axis: Front widens YMax, Back widens YMin, and Left or Right
        /// with InnerSlotLengthen &gt; 0 lengthens both Y bounds.
        /// </summary>
        public override double YMax
        {
            get
            {
                double yMax = this.Vertexes.Max<LwPolylineVertex>(o => o.Position.Y);
                if (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.InnerRectangle)
                {
                    if ((this.ParamObj.NarrowWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front))
                    {
                        yMax += this.ParamObj.Width - this.ParamObj.NarrowWidth;
                    }
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front))
                    {
                        yMax += this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)))
                    {
                        yMax += this.ParamObj.InnerSlotLengthen;
                    }
                }
                else if ((this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornThree2) || (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornSmallThree2))
                {
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front))
                    {
                        yMax += this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)))
                    {
                        yMax += this.ParamObj.InnerSlotWidth;
                    }
                }
                return yMax;
            }
            set
            {
                this._yMax = value;
            }
        }

        /// <summary>
        /// Widens toward -Y when Direction is Back: vertex min Y 50, Width 40, NarrowWidth 30 and
        /// InnerSlotWidth 5 give 50 - 10 - 5 = 35.
        /// </summary>
        public override double YMin
        {
            get
            {
                double yMin = this.Vertexes.Min<LwPolylineVertex>(o => o.Position.Y);
                if (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.InnerRectangle)
                {
                    if ((this.ParamObj.NarrowWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back))
                    {
                        yMin -= this.ParamObj.Width - this.ParamObj.NarrowWidth;
                    }
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back))
                    {
                        yMin -= this.ParamObj.InnerSlotWidth;
                    }
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)))
                    {
                        yMin -= this.ParamObj.InnerSlotLengthen;
                    }
                }
                else if ((this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornThree2) || (this.ParamObj.DoorHandleType == netModel.netHole.EnumFlags.DoorHandlesType.OxHornSmallThree2))
                {
                    if ((this.ParamObj.InnerSlotWidth > 0.0) && (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back))
                    {
                        yMin -= this.ParamObj.InnerSlotWidth;
                    }
                    // As in YMax, this condition tests InnerSlotLengthen, so the two Y bounds
                    // grow under the same conditions.
                    if ((this.ParamObj.InnerSlotLengthen > 0.0) && ((this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left) || (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)))
                    {
                        yMin -= this.ParamObj.InnerSlotWidth;
                    }
                }
                return yMin;
            }
            set
            {
                this._yMin = value;
            }
        }

        /// <summary>
        /// Top of the handle, half the parameter depth above the center: CenterPoint.Z 10 and Depth
        /// 6 give 13. Unlike X and Y, it ignores the vertexes entirely.
        /// </summary>
        public override double ZMax
        {
            get
            {
                return (this.CenterPoint.Z + (this.ParamObj.Depth * 0.5));
            }
            set
            {
                this._zMax = value;
            }
        }

        /// <summary>
        /// A fixed type tag, separate from ParentSourceType, which ToString inspects to choose its
        /// prefix.
        /// </summary>
        public override netModel.netG.CamObjectType ObjectType
        {
            get
            {
                return netModel.netG.CamObjectType.DoorHandle;
            }
        }

        public bool HasSideSlot { get; set; }

        public double FormingToolDiameter { get; set; }

        public double InnerToolDiameter { get; set; }

        /// <summary>
        /// Starts null, unlike Vertexes and DicVertexesForShow, which are allocated at
        /// construction.
        /// </summary>
        public List<CamObjectMachineType> MachineTypeList { get; set; }

        /// <summary>
        /// NarrowHandle, WideHandle and HandleSideSlot are further CBaseDoorHandle instances, so a
        /// handle can hold child handles. They are plain auto-properties that start null and do not
        /// feed this handle's bounds.
        /// </summary>
        public CBaseDoorHandle NarrowHandle { get; set; }

        public CBaseDoorHandle WideHandle { get; set; }

        public CBaseDoorHandle HandleSideSlot { get; set; }

        public CBaseSlot HandleInnerSlot { get; set; }

        public HandleSubType SubHandleType { get; set; }

        /// <summary>
        /// Builds a label from a prefix chosen by ParentSourceType (door handle, door hinge or
        /// skeletal line), the localized operate-plane caption, the plane and CenterPoint. Any
        /// other parent type gets no prefix.
        /// </summary>
        public override string ToString()
        {
            string label = "";
            if (this.ParentSourceType == netModel.netG.CamObjectType.DoorHandle)
            {
                label = label + Localizer.LS("netG.DoorHandleName", "拉手 ");
            }
            else if (this.ParentSourceType == netModel.netG.CamObjectType.DoorHinge)
            {
                label = label + Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
            }
            else if (this.ParentSourceType == netModel.netG.CamObjectType.SkeletalLine)
            {
                label = label + Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
            }
            return (label + Localizer.LS("netG.OperatePlane", "操作面：") + base.OperatePlane.ToString() + " " + this.CenterPoint.ToString());
        }
    }
}
