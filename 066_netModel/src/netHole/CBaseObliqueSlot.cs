/*
 * Describes an oblique slot whose plan-view bounds are the box around its polyline Vertexes. The
 * ForTool bounds start from that box and, depending on ParamObj.Direction, swap one bound for the
 * opposite edge. Vertexes must be non-empty and ParamObj set before these are read, since LINQ Min
 * and Max throw on an empty list.
 */
namespace netHole
{
    using netDxf.Entities;
    using netModel.netG;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Obledex.Phoenix.Localization;

    [Serializable]
    public class CBaseObliqueSlot : BaseCamObject
    {
        public netDxf.Vector3 EndPoint = netDxf.Vector3.NaN;
        public double Length;
        public CObliqueSlotParam ParamObj;
        public netDxf.Vector3 StartPoint = netDxf.Vector3.NaN;
        public double Width;
        public double XCoor;
        public double YCoor;
        public double ZCoor;
        public int FeedDirection;
        public bool BindParentCamObj;
        public int SortedId;
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>
        /// Largest vertex X; the four bound getters rescan Vertexes on every read, so edits to the
        /// list show up at once.
        /// </summary>
        public override double XMax
        {
            get
            {
                return this.Vertexes.Max<LwPolylineVertex>(o => o.Position.X);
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
                return this.Vertexes.Min<LwPolylineVertex>(o => o.Position.X);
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
                return this.Vertexes.Max<LwPolylineVertex>(o => o.Position.Y);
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
                return this.Vertexes.Min<LwPolylineVertex>(o => o.Position.Y);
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
                return netModel.netG.CamObjectType.ObliqueSlot;
            }
        }

        /// <summary>
        /// When Direction is Right, the minimum is replaced by XMax. With vertexes spanning X 100
        /// to 140, Direction Right makes XMinForTool and XMaxForTool both return 140, Left makes
        /// both return 100, and other directions keep 100 and 140.
        /// </summary>
        public override double XMinForTool
        {
            get
            {
                if (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
                {
                    return this.XMax;
                }
                return this.XMin;
            }
        }

        public override double XMaxForTool
        {
            get
            {
                if (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
                {
                    return this.XMin;
                }
                return this.XMax;
            }
        }

        /// <summary>
        /// Y counterpart: Back makes both YMinForTool and YMaxForTool report YMax, and Front makes
        /// both report YMin.
        /// </summary>
        public override double YMinForTool
        {
            get
            {
                if (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)
                {
                    return this.YMax;
                }
                return this.YMin;
            }
        }

        public override double YMaxForTool
        {
            get
            {
                if (this.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front)
                {
                    return this.YMin;
                }
                return this.YMax;
            }
        }

        /// <summary>
        /// Joins the localized slot name, the localized operate-plane caption, the plane and
        /// StartPoint in that order; the nested Concat calls over object arrays only concatenate
        /// these parts.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(new object[] { string.Concat(new object[] { "", Localizer.LS("netG.ObliqueSlot", "斜槽"), Localizer.LS("netG.OperatePlane", "操作面："), base.OperatePlane.ToString() }), " ", this.StartPoint.ToString() });
        }
    }
}
