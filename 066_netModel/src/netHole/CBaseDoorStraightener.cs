/*
 * Models a door straightener guide slot as a CAM object with one slot, a list of holes and a
 * CDoorStraightenerParam. Its bounding box is computed on each read from the slot's points alone.
 * ToString gives a localized label followed by the operate plane and the slot text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netG;
using Obledex.Phoenix.Localization;
using netDxf;
using netModel.netHole;

namespace netHole
{
    [Serializable]
    // 门板拉直导向槽
    public class CBaseDoorStraightener : BaseCamObject
    {
        #region 变量
        //槽
        public CBaseSlot Slot = new CBaseSlot();

        // 孔
        public List<CBaseHole> Holes = new List<CBaseHole>();

        //参数对象
        public CDoorStraightenerParam ParamObj;

        #region 围绕所有图形元素的
        private double _xMax;

        /// <summary>
        /// Only Slot.Points count toward the box, and Holes are not included. Points must be
        /// non-empty, because Max on an empty sequence throws. Example: points (0,0) and (40,10)
        /// give XMax 40 and XMin 0.
        /// </summary>
        public override double XMax
        {
            get
            {
                var curMax = Slot.Points.Max(o => o.X);
                return curMax;
            }
            set => _xMax = value;
        }


        private double _xMin;

        public override double XMin
        {
            get
            {
                var curMin = Slot.Points.Min(o => o.X);
                return curMin;
            }
            set => _xMin = value;
        }
        private double _yMax;


        public override double YMax
        {
            get
            {
                var curMax = Slot.Points.Max(o => o.Y);
                return curMax;
            }
            set => _yMax = value;
        }
        private double _yMin;

        public override double YMin
        {
            get
            {
                var curMin = Slot.Points.Min(o => o.Y);
                return curMin;
            }
            set => _yMin = value;
        }
        #endregion

        public override CamObjectType ObjectType { get { return CamObjectType.DoorStraightener; } }

        /// <summary>
        /// The text shows the slot but none of the holes.
        /// </summary>
        public override string ToString()
        {
            return "" + Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器") + // 门板拉直导向槽
                   Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane.ToString() + " " + Slot.ToString();
        }
        #endregion
    }
}
