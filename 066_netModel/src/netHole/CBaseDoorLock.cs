/*
 * Models a door-strip lock bladder as a CAM object made of an outer slot, an inner slot,
 * sub-holes, circle slots, inner rectangular slots, keyholes and side label slots, with a
 * CDoorLockParam alongside. Its bounding-box properties are not stored. Each read recomputes the
 * extreme coordinate across all of those parts, so the box follows whatever has been added to the
 * lists. ObjectType and ToString let callers identify the object and list it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using Obledex.Phoenix.Localization;

namespace netHole
{
    /// <summary>
    /// Serializable, so the slots, the part lists and ParamObj are all written out with the object.
    /// </summary>
    [Serializable]
    // 封门条锁胆
    public class CBaseDoorLock : BaseCamObject
    {
        #region 变量
        //外侧卡槽
        public CBaseSlot LockOutSlot = new CBaseSlot();
        //内侧跟外侧卡槽，一样但还是新定义的。可能轮廓一样，但是孔的坐标或者孔的种类一看就不一样的
        public CBaseSlot LockInsideSlot = new CBaseSlot();
        //卡槽上的子孔
        public List<CBaseHole> SubHoleList = new List<CBaseHole>();
        //卡槽上的圆形槽
        public List<CBaseSlot> SubCircleSlotList = new List<CBaseSlot>();
        //卡槽上内部矩形槽
        public List<CBaseSlot> SubRectInnerSlotList = new List<CBaseSlot>();
        // 卡槽上的钥匙孔
        public List<CBaseDoorKeyHole> SubKeyHoleList = new List<CBaseDoorKeyHole>();


        //参数对象
        public CDoorLockParam ParamObj;

        //外侧面标注
        public List<CBaseSlot> SideLabelSlot = new List<CBaseSlot>();

        //外侧面标注(特殊一些符号)
        public List<CBaseSpecialSlot> SideLabelSpecialSlot = new List<CBaseSpecialSlot>();
        public int SortedId;

        #region 围绕所有图形元素的
        private double _xMax;

        /// <summary>
        /// Largest X over all parts. The outer and inner slots are read without a null check, so
        /// both must stay non-null. Each list is read only when it is non-empty, because
        /// Enumerable.Max on an empty sequence of doubles throws. Example: outer slot XMax 120,
        /// inner 118, one sub-hole at 125 and every other list empty gives 120 after the slots,
        /// then 125.
        /// </summary>
        public override double XMax
        {
            get
            {
                // The two slots seed the result, so an object whose lists are all empty still has
                // a box taken from its slots.
                var curMax = LockOutSlot.XMax;
                var insideMax = LockInsideSlot.XMax;
                if (curMax < insideMax)
                {
                    curMax = insideMax;
                }

                // The label lists use Math.Max and the sub-part lists below use an explicit
                // comparison. Both forms only raise curMax and never lower it, so the order of the
                // parts does not change the result.
                if (SideLabelSlot.Count > 0)
                {
                    curMax = Math.Max(curMax, SideLabelSlot.Max(o => o.XMax));
                }

                if (SideLabelSpecialSlot.Count > 0)
                {
                    curMax = Math.Max(curMax, SideLabelSpecialSlot.Max(o => o.XMax));
                }


                if (SubHoleList.Count > 0)
                {
                    var max = SubHoleList.Max(o => o.XMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubCircleSlotList.Count > 0)
                {
                    var max = SubCircleSlotList.Max(o => o.XMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubRectInnerSlotList.Count > 0)
                {
                    var max = SubRectInnerSlotList.Max(o => o.XMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubKeyHoleList.Count > 0)
                {
                    var max = SubKeyHoleList.Max(o => o.XMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                return curMax;
            }
            // The stored value is not read by the getter, which always recomputes from the parts.
            set => _xMax = value;
        }


        private double _xMin;

        /// <summary>
        /// Smallest X, using the same scheme as XMax with the comparisons reversed. Example: outer
        /// slot XMin 0, inner slot 2 and a side label at -5 give 0 after the slots, then -5. Empty
        /// lists are skipped because Min on them would throw.
        /// </summary>
        public override double XMin
        {
            get
            {
                // Start from the smaller of the two slot minima. Both slots must be non-null here
                // as well.
                var curMin = LockOutSlot.XMin;
                var insideMin = LockInsideSlot.XMin;
                if (curMin > insideMin)
                {
                    curMin = insideMin;
                }

                if (SideLabelSlot.Count > 0)
                {
                    curMin = Math.Min(curMin, SideLabelSlot.Min(o => o.XMin));
                }

                if (SideLabelSpecialSlot.Count > 0)
                {
                    curMin = Math.Min(curMin, SideLabelSpecialSlot.Min(o => o.XMin));
                }


                if (SubHoleList.Count > 0)
                {
                    var min = SubHoleList.Min(o => o.XMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubCircleSlotList.Count > 0)
                {
                    var min = SubCircleSlotList.Min(o => o.XMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubRectInnerSlotList.Count > 0)
                {
                    var min = SubRectInnerSlotList.Min(o => o.XMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubKeyHoleList.Count > 0)
                {
                    var min = SubKeyHoleList.Min(o => o.XMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                return curMin;
            }
            set => _xMin = value;
        }
        private double _yMax;


        /// <summary>
        /// Largest Y, found by the same pass over the slots, labels, holes, circle slots,
        /// rectangular slots and keyholes. Only a larger value replaces curMax.
        /// </summary>
        public override double YMax
        {
            get
            {
                var curMax = LockOutSlot.YMax;
                var insideMax = LockInsideSlot.YMax;
                if (curMax < insideMax)
                {
                    curMax = insideMax;
                }

                if (SideLabelSlot.Count > 0)
                {
                    curMax = Math.Max(curMax, SideLabelSlot.Max(o => o.YMax));
                }

                if (SideLabelSpecialSlot.Count > 0)
                {
                    curMax = Math.Max(curMax, SideLabelSpecialSlot.Max(o => o.YMax));
                }


                if (SubHoleList.Count > 0)
                {
                    var max = SubHoleList.Max(o => o.YMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubCircleSlotList.Count > 0)
                {
                    var max = SubCircleSlotList.Max(o => o.YMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubRectInnerSlotList.Count > 0)
                {
                    var max = SubRectInnerSlotList.Max(o => o.YMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                if (SubKeyHoleList.Count > 0)
                {
                    var max = SubKeyHoleList.Max(o => o.YMax);
                    if (max > curMax)
                    {
                        curMax = max;
                    }
                }

                return curMax;
            }
            set => _yMax = value;
        }
        private double _yMin;

        /// <summary>
        /// Smallest Y, taken over the same parts in the same order. Only a smaller value replaces
        /// curMin, and empty lists are skipped.
        /// </summary>
        public override double YMin
        {
            get
            {
                var curMin = LockOutSlot.YMin;
                var insideMin = LockInsideSlot.YMin;
                if (curMin > insideMin)
                {
                    curMin = insideMin;
                }

                if (SideLabelSlot.Count > 0)
                {
                    curMin = Math.Min(curMin, SideLabelSlot.Min(o => o.YMin));
                }

                if (SideLabelSpecialSlot.Count > 0)
                {
                    curMin = Math.Min(curMin, SideLabelSpecialSlot.Min(o => o.YMin));
                }


                if (SubHoleList.Count > 0)
                {
                    var min = SubHoleList.Min(o => o.YMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubCircleSlotList.Count > 0)
                {
                    var min = SubCircleSlotList.Min(o => o.YMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubRectInnerSlotList.Count > 0)
                {
                    var min = SubRectInnerSlotList.Min(o => o.YMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                if (SubKeyHoleList.Count > 0)
                {
                    var min = SubKeyHoleList.Min(o => o.YMin);
                    if (min < curMin)
                    {
                        curMin = min;
                    }
                }

                return curMin;
            }
            set => _yMin = value;
        }
        #endregion

        /// <summary>
        /// Reports DoorLock, so code that dispatches on ObjectType treats this object as a door
        /// lock.
        /// </summary>
        public override CamObjectType ObjectType { get { return CamObjectType.DoorLock; } }

        /// <summary>
        /// Concatenates the localized lock label, the localized operate-plane prefix, the
        /// OperatePlane value, a space and the outer slot's own text. The inner slot and the
        /// sub-parts do not appear in it.
        /// </summary>
        public override string ToString()
        {
            return "" + Localizer.LS("NcMatrix.UI.DoorLockBladder", "锁胆") + // 封门条卡槽
                   Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane.ToString() + " " + LockOutSlot.ToString();
        }
        #endregion
    }
}
