/*
 * Rotates a panel's slots, locks and millings about an axis by a given angle, then shifts them by
 * an offset, and returns new lists built from the rotated items. Each Rotate* method looks up the
 * rotation axis from the normal, then for each item remaps its machining faces and direction
 * fields through the face-table helpers. Geometry is rotated first and translated after.
 * Param-backed slots and locks are rebuilt from their updated parameters and are kept only when
 * the rebuild reports it finished. Millings are always kept and get their depth limits recomputed.
 * The angle picks the face table: above π uses the 270° table, below π the 90° table, and exactly
 * π a swap within each opposite face pair.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netHoleModel;
using netToolLib;
using netMap;
using netHole;
using netCore;
using netCore.netMap;
using netModel.netHole;
using ParamHelper = netCore.ParamHelper;

namespace netHole
{
    /// <summary>
    /// 规则排孔锁口类
    /// </summary>
    public partial class CHoleMath
    {
        /// <summary>
        /// 旋转BaseSlot的参数——旧版直接创建BaseSlot
        /// </summary>
        /// <param name="oldSlots"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        /// <param name="deltaPtV"></param>
        /// <returns></returns>
        private static List<CBaseSlot> RotateSlots(List<CBaseSlot> oldSlots, netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV)
        {
            List<CBaseSlot> slots = new List<CBaseSlot>();
            // The axis face class returned here decides which face pairs stay fixed and which get
            // remapped in the helper tables below.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal); //旋转轴 
            foreach (CBaseSlot item in oldSlots)
            {
                CBaseSlot slot = netCore.ObjectHelper.DeepCopy(item);
                // Start and end are only rotated here; the offset is added after the face remap,
                // while Points get rotation and offset together in the loop below.
                slot.StartPoint = MathHelper.RotateAboutAxis(item.StartPoint, normal, rAngle);
                slot.EndPoint = MathHelper.RotateAboutAxis(item.EndPoint, normal, rAngle);
                // A NaN or zero oblique normal is left as it is, since rotating it would give no
                // usable direction.
                if (!Vector3.IsNaNOrZero(slot.ObliqueNormal))
                {
                    slot.ObliqueNormal = MathHelper.RotateAboutAxis(item.ObliqueNormal, normal, rAngle);
                }
                for (int i = 0; i < slot.Points.Count; i++)
                {
                    // Each point is read from slot.Points and written back at the same index, so
                    // the count and order of points stay the same.
                    slot.Points[i] = MathHelper.RotateAboutAxis(slot.Points[i], normal, rAngle) + deltaPtV;
                }
                // Example: rAngle = 3π/2 takes the 270° table, π/2 takes the 90° table, and a
                // value that is neither above nor below π (exactly π) falls to the pair swap in
                // the else branch.
                if (rAngle > Math.PI)
                {
                    slot.OperatePlane = ChangeOtherOperateTypeBy270D(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ObliqueFace);
                    // Only a quarter turn about the Face5/Face6 axis swaps Left and Right slot
                    // types; other slot types and other axes keep their type.
                    if (rotateOperateType == OperatePlaneFlags.Face5 || rotateOperateType == OperatePlaneFlags.Face6)
                    {
                        if (slot.SlotType == SlotTypeFlags.Left)
                        {
                            slot.SlotType = SlotTypeFlags.Right;
                        }
                        else if (slot.SlotType == SlotTypeFlags.Right)
                        {
                            slot.SlotType = SlotTypeFlags.Left;
                        }
                    }
                }
                else if (rAngle < Math.PI)
                {
                    slot.OperatePlane = ChangeOtherOperateTypeBy90D(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ObliqueFace);
                    if (rotateOperateType == OperatePlaneFlags.Face5 || rotateOperateType == OperatePlaneFlags.Face6)
                    {
                        if (slot.SlotType == SlotTypeFlags.Left)
                        {
                            slot.SlotType = SlotTypeFlags.Right;
                        }
                        else if (slot.SlotType == SlotTypeFlags.Right)
                        {
                            slot.SlotType = SlotTypeFlags.Left;
                        }
                    }
                }
                else
                {
                    // At a half turn the slot type is kept, and each face outside the axis pair
                    // flips to its opposite.
                    slot.OperatePlane = ChangeOtherOperateType(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateType(rotateOperateType, item.ObliqueFace);
                }
                // The offset is applied only after all rotation, so the rotation happens about the
                // original origin.
                slot.StartPoint += deltaPtV;
                slot.EndPoint += deltaPtV;
                // Vertexes are rebuilt from the updated points and faces, so this must stay after
                // every change above it.
                slot.Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot);
                slots.Add(slot);
            }
            return slots;
        }
        /// <summary>
        /// 根据轴向获取反方向轴
        /// </summary>
        /// <param name="rotateOperateType">旋转轴向</param>
        /// <param name="itemOperateType">反向操作的轴向</param>
        /// <returns></returns>
        private static OperatePlaneFlags ChangeOtherOperateType(OperatePlaneFlags rotateOperateType, OperatePlaneFlags itemOperateType)
        {
            // Example: with axis Face5, Face1 becomes Face2 and Face4 becomes Face3, while Face5
            // and Face6 stay the same because they lie on the axis; None and any other value pass
            // through unchanged.
            OperatePlaneFlags newOperateType = itemOperateType;
            switch (itemOperateType)
            {
                case OperatePlaneFlags.Face1:
                case OperatePlaneFlags.Face2:
                    if (rotateOperateType != OperatePlaneFlags.Face1 && rotateOperateType != OperatePlaneFlags.Face2)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face2 ? OperatePlaneFlags.Face1 : OperatePlaneFlags.Face2;
                    }
                    break;
                case OperatePlaneFlags.Face3:
                case OperatePlaneFlags.Face4:
                    if (rotateOperateType != OperatePlaneFlags.Face3 && rotateOperateType != OperatePlaneFlags.Face4)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face4 ? OperatePlaneFlags.Face3 : OperatePlaneFlags.Face4;
                    }
                    break;
                case OperatePlaneFlags.Face5:
                case OperatePlaneFlags.Face6:
                    if (rotateOperateType != OperatePlaneFlags.Face5 && rotateOperateType != OperatePlaneFlags.Face6)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face6 ? OperatePlaneFlags.Face5 : OperatePlaneFlags.Face6;
                    }
                    break;
                default:
                    break;
            }
            return newOperateType;
        }
        /// <summary>
        /// 旋转270度,根据轴向获取反方向操作轴
        /// </summary>
        /// <param name="rotateOperateType">旋转轴</param>
        /// <param name="itemOperateType">反方向操作的轴向</param>
        /// <returns></returns>
        private static OperatePlaneFlags ChangeOtherOperateTypeBy270D(OperatePlaneFlags rotateOperateType, OperatePlaneFlags itemOperateType)
        {
            OperatePlaneFlags newOperateType = itemOperateType;
            // For axis Face5/Face6 this maps Face1→Face3→Face2→Face4→Face1, a four-step cycle that
            // is the inverse of the 90° table; applying it twice gives the same result as the pair
            // swap in ChangeOtherOperateType.
            switch (rotateOperateType)
            {
                case OperatePlaneFlags.Face5:
                case OperatePlaneFlags.Face6:
                    if (itemOperateType == OperatePlaneFlags.Face1 || itemOperateType == OperatePlaneFlags.Face2)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face2 ? OperatePlaneFlags.Face4 : OperatePlaneFlags.Face3;
                    }
                    // This test reads the original itemOperateType, not the result of the test
                    // above, so one call applies exactly one step of the cycle.
                    if (itemOperateType == OperatePlaneFlags.Face3 || itemOperateType == OperatePlaneFlags.Face4)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face4 ? OperatePlaneFlags.Face1 : OperatePlaneFlags.Face2;
                    }
                    break;
                case OperatePlaneFlags.Face3:
                case OperatePlaneFlags.Face4:
                    if (itemOperateType == OperatePlaneFlags.Face1 || itemOperateType == OperatePlaneFlags.Face2)
                    {
                        // For axis Face3/Face4 the cycle is Face1→Face5→Face2→Face6→Face1; Face3
                        // and Face4 keep their value.
                        newOperateType = itemOperateType == OperatePlaneFlags.Face2 ? OperatePlaneFlags.Face6 : OperatePlaneFlags.Face5;
                    }
                    if (itemOperateType == OperatePlaneFlags.Face5 || itemOperateType == OperatePlaneFlags.Face6)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face6 ? OperatePlaneFlags.Face1 : OperatePlaneFlags.Face2;
                    }
                    break;
                case OperatePlaneFlags.Face1:
                case OperatePlaneFlags.Face2:
                    if (itemOperateType == OperatePlaneFlags.Face3 || itemOperateType == OperatePlaneFlags.Face4)
                    {
                        // For axis Face1/Face2 the cycle is Face3→Face5→Face4→Face6→Face3.
                        newOperateType = itemOperateType == OperatePlaneFlags.Face4 ? OperatePlaneFlags.Face6 : OperatePlaneFlags.Face5;
                    }
                    if (itemOperateType == OperatePlaneFlags.Face5 || itemOperateType == OperatePlaneFlags.Face6)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face6 ? OperatePlaneFlags.Face3 : OperatePlaneFlags.Face4;
                    }
                    break;
                default:
                    break;
            }
            return newOperateType;
        }
        /// <summary>
        /// 旋转90度,根据轴向获取反方向操作轴
        /// </summary>
        /// <param name="rotateOperateType">旋转轴</param>
        /// <param name="itemOperateType">反方向操作的轴向</param>
        /// <returns></returns>
        private static OperatePlaneFlags ChangeOtherOperateTypeBy90D(OperatePlaneFlags rotateOperateType, OperatePlaneFlags itemOperateType)
        {
            OperatePlaneFlags newOperateType = itemOperateType;
            // For axis Face5/Face6 this gives Face1→Face4→Face2→Face3→Face1, the reverse of the
            // 270° cycle; faces on the axis pair and unlisted values come back unchanged.
            switch (rotateOperateType)
            {
                case OperatePlaneFlags.Face5:
                case OperatePlaneFlags.Face6:
                    if (itemOperateType == OperatePlaneFlags.Face1 || itemOperateType == OperatePlaneFlags.Face2)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face1 ? OperatePlaneFlags.Face4 : OperatePlaneFlags.Face3;
                    }
                    if (itemOperateType == OperatePlaneFlags.Face3 || itemOperateType == OperatePlaneFlags.Face4)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face3 ? OperatePlaneFlags.Face1 : OperatePlaneFlags.Face2;
                    }
                    break;
                case OperatePlaneFlags.Face3:
                case OperatePlaneFlags.Face4:
                    if (itemOperateType == OperatePlaneFlags.Face1 || itemOperateType == OperatePlaneFlags.Face2)
                    {
                        // For axis Face3/Face4: Face1→Face6, Face6→Face2, Face2→Face5,
                        // Face5→Face1.
                        newOperateType = itemOperateType == OperatePlaneFlags.Face1 ? OperatePlaneFlags.Face6 : OperatePlaneFlags.Face5;
                    }
                    if (itemOperateType == OperatePlaneFlags.Face5 || itemOperateType == OperatePlaneFlags.Face6)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face5 ? OperatePlaneFlags.Face1 : OperatePlaneFlags.Face2;
                    }
                    break;
                case OperatePlaneFlags.Face1:
                case OperatePlaneFlags.Face2:
                    if (itemOperateType == OperatePlaneFlags.Face3 || itemOperateType == OperatePlaneFlags.Face4)
                    {
                        // For axis Face1/Face2: Face3→Face6, Face6→Face4, Face4→Face5,
                        // Face5→Face3.
                        newOperateType = itemOperateType == OperatePlaneFlags.Face3 ? OperatePlaneFlags.Face6 : OperatePlaneFlags.Face5;
                    }
                    if (itemOperateType == OperatePlaneFlags.Face5 || itemOperateType == OperatePlaneFlags.Face6)
                    {
                        newOperateType = itemOperateType == OperatePlaneFlags.Face5 ? OperatePlaneFlags.Face3 : OperatePlaneFlags.Face4;
                    }
                    break;
                default:
                    break;
            }
            return newOperateType;
        }
        /// <summary>
        /// 旋转BaseSlot的参数――新版用ParamHelper创建Slot
        /// </summary>
        /// <param name="oldSlots"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        /// <param name="deltaPtV"></param>
        /// <returns></returns>
        private static List<CBaseSlot> RotateSlotsForParam(List<CBaseSlot> oldSlots, netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseSlot> slots = new List<CBaseSlot>();
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal); //旋转轴
            foreach (CBaseSlot item in oldSlots)
            {
                // Slots that carry a parameter object are rebuilt from that object after its faces
                // are rotated; slots without one take the geometric path.
                CSlotParam param = item.ParamObj;
                if (param == null)
                {
                    // This uses the same point rotation and face remap as RotateSlots, for a
                    // single slot.
                    slots.Add(RotateSlotsOldSingle(item,rotateOperateType, normal, rAngle, deltaPtV));
                    continue;
                }
                // The result tuple holds the new current face, direction and arrow face, in that
                // order.
                var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateOperateType, param.CurFace, param.Direction, param.ArrowFace);
                param.CurFace = result.Item1;
                // Face is kept equal to CurFace so both fields name the same face after rotation.
                param.Face = param.CurFace;
                param.Direction = result.Item2;
                if (param.IsObliqueFace || param.IsObliqueSlot)
                {
                    // For oblique faces or slots, the oblique face follows the rotated direction.
                    param.ObliqueFace = param.Direction;
                }
                param.ArrowFace = result.Item3;
                // Example: CurFace Face5 with Direction Face3 gives vertical; CurFace Face5 with
                // Direction Face1 gives not vertical; CurFace Face3 or Face4 gives vertical
                // whatever the direction.
                if (((param.CurFace == OperatePlaneFlags.Face5 || param.CurFace == OperatePlaneFlags.Face6) && (param.Direction == OperatePlaneFlags.Face3 || param.Direction == OperatePlaneFlags.Face4)) ||
                    (param.CurFace == OperatePlaneFlags.Face3 || param.CurFace == OperatePlaneFlags.Face4))
                {
                    param.IsVertical = true;
                }
                else
                {
                    param.IsVertical = false;
                }

                //新添加的旋转斜边孔位置
                if (item.ParamObj.IsHypotenuseCustomize)
                {//获取真实的点去掉Z轴
                    // The custom hypotenuse end points get the same rotation and offset as the
                    // slot, so the rebuilt slot keeps its edge in place relative to the panel.
                    param.HypotenuseStartEndPoint = ChangeRotateHypotenusePoints(normal, rAngle, deltaPtV, item.ParamObj.HypotenuseStartEndPoint);
                }
                // A zero side slot center is left as it is; any other center gets rotated and then
                // shifted by only the X and Y of the offset.
                if (!Vector2.Equals(Vector2.Zero, param.SideSlotCenter))
                {
                    param.SideSlotCenter = netDxf.MathHelper.RotateAboutAxis(param.SideSlotCenter, normal, rAngle) + new netDxf.Vector2(deltaPtV.X, deltaPtV.Y);
                }

                bool finished = true;
                // finished starts true and the builder may clear it; a slot whose rebuild does not
                // finish is dropped, so the returned list can be shorter than oldSlots.
                CBaseSlot nSlot = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(param, item, panel, ref finished); //根据新参数创建槽
                if (finished)
                {
                    // The suffix step runs only on rebuilt slots; slots from the geometric
                    // fallback skip it.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(nSlot);
                    slots.Add(nSlot);
                }
            }
            return slots;
        }
        /// <summary>
        /// 旋转BaseLock的参数
        /// </summary>
        /// <param name="oldLocks"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        /// <param name="deltaPtV"></param>
        /// <returns></returns>
        private static List<CBaseLock> RotateLocks(List<CBaseLock> oldLocks, netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseLock> locks = new List<CBaseLock>();
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal); //旋转轴
            foreach (CBaseLock item in oldLocks)
            {
                CBaseLock Lock = netCore.ObjectHelper.DeepCopy(item);
                // Locks without a parameter object are not added at all, so they are missing from
                // the returned list.
                if (Lock.ParamObj != null)
                {
                    CLockParam param = item.ParamObj;
                    // The current values are read from the copy's parameters and the rotated ones
                    // are written into item.ParamObj, which is then passed to the builder.
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateOperateType,
                        Lock.ParamObj.CurFace, Lock.ParamObj.DirectionFace, Lock.ParamObj.ArrowFace);
                    param.CurFace = result.Item1;
                    param.DirectionFace = result.Item2;
                    param.ArrowFace = result.Item3;
                    // The lock's own direction is turned separately through the axis and angle
                    // rules of GetLockDirectionForRotate.
                    param.Direction = GetLockDirectionForRotate(rotateOperateType, rAngle, param.Direction);
                    bool finished = true;
                    // The deep copy is replaced by a lock built from the rotated parameters; it is
                    // added only when the builder leaves finished true.
                    Lock = netCore.ParamHelper.ParamToLock.GetLockFromParam(panel, param, item, ref finished); //根据新参数创建锁口
                    if (finished)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(Lock);
                        locks.Add(Lock);
                    }
                }
            }
            return locks;
        }

        

        /// <summary>
        /// Rotates a pair of 2D points as if they lay on the z = 0 plane, adds the offset, and
        /// drops Z again, so any Z produced by a non-Z axis is lost.
        /// </summary>
        private static System.Tuple<netDxf.Vector2, netDxf.Vector2> ChangeRotateHypotenusePoints(netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV, System.Tuple<netDxf.Vector2, netDxf.Vector2> oldPoints)
        {
            var s = oldPoints.Item1;
            var e = oldPoints.Item2;
            var start = new netDxf.Vector3(s.X, s.Y, 0);
            var end = new netDxf.Vector3(e.X, e.Y, 0);

            // Both points get the same rotation and offset, so the segment keeps its length.
            start = MathHelper.RotateAboutAxis(start, normal, rAngle) + deltaPtV;
            end = MathHelper.RotateAboutAxis(end, normal, rAngle) + deltaPtV;
            return  new System.Tuple<netDxf.Vector2, netDxf.Vector2>(new netDxf.Vector2(start.X,start.Y), new netDxf.Vector2(end.X, end.Y));
        }

        /// <summary>
        /// Maps a lock direction through the same rotation as its faces. The Face1/Face2 and
        /// Face3/Face4 axes ignore rAngle and act as mirrors; only the Face5/Face6 axis depends on
        /// the angle.
        /// </summary>
        public static LockDirection GetLockDirectionForRotate(OperatePlaneFlags rotateOperateType, double rAngle, LockDirection lockDirection)
        {
            switch (rotateOperateType)
            {
                case OperatePlaneFlags.Face1:
                case OperatePlaneFlags.Face2:
                    {
                        // About the Face1/Face2 axis, Up and Down trade places while Left and
                        // Right stay as they are.
                        if (lockDirection == LockDirection.Down) { return LockDirection.Up; }
                        if (lockDirection == LockDirection.Up) { return LockDirection.Down; }
                        // InLeft and InRight swap on both the Face1/Face2 and Face3/Face4 axes and
                        // reach the shared return at the end; any other value comes back
                        // unchanged.
                        if (lockDirection == LockDirection.InLeft) { lockDirection = LockDirection.InRight; }
                        else if (lockDirection == LockDirection.InRight) { lockDirection = LockDirection.InLeft; }
                    }
                    break;
                case OperatePlaneFlags.Face3:
                case OperatePlaneFlags.Face4:
                    {
                        // About the Face3/Face4 axis, Left and Right trade places while Up and
                        // Down stay as they are.
                        if (lockDirection == LockDirection.Left) { return LockDirection.Right; }
                        if (lockDirection == LockDirection.Right) { return LockDirection.Left; }
                        if (lockDirection == LockDirection.InLeft) { lockDirection = LockDirection.InRight; }
                        else if (lockDirection == LockDirection.InRight) { lockDirection = LockDirection.InLeft; }
                    }
                    break;
                case OperatePlaneFlags.Face5:
                case OperatePlaneFlags.Face6:
                    {
                        // Above π the cycle is Down→Left→Up→Right→Down; below π it runs the other
                        // way, Down→Right→Up→Left→Down.
                        if (rAngle > Math.PI)
                        {
                            if (lockDirection == LockDirection.Down) { return LockDirection.Left; }
                            if (lockDirection == LockDirection.Left) { return LockDirection.Up; }
                            if (lockDirection == LockDirection.Up) { return LockDirection.Right; }
                            if (lockDirection == LockDirection.Right) { return LockDirection.Down; }
                        }
                        else if (rAngle < Math.PI)
                        {
                            if (lockDirection == LockDirection.Down) { return LockDirection.Right; }
                            if (lockDirection == LockDirection.Right) { return LockDirection.Up; }
                            if (lockDirection == LockDirection.Up) { return LockDirection.Left; }
                            if (lockDirection == LockDirection.Left) { return LockDirection.Down; }
                        }
                        else
                        {
                            // At exactly π each direction flips to its opposite; InLeft and
                            // InRight never change for this axis.
                            if (lockDirection == LockDirection.Down) { return LockDirection.Up; }
                            if (lockDirection == LockDirection.Up) { return LockDirection.Down; }
                            if (lockDirection == LockDirection.Right) { return LockDirection.Left; }
                            if (lockDirection == LockDirection.Left) { return LockDirection.Right; }
                        }
                    }
                    break;
            }
            return lockDirection;
        }

        /// <summary>
        /// Does the same work as one pass of the RotateSlots loop. The caller passes the axis face
        /// it already computed, so GetRotateAxis is not called again for each slot.
        /// </summary>
        private static CBaseSlot RotateSlotsOldSingle(CBaseSlot item, OperatePlaneFlags rotateOperateType,netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV)
        {
             CBaseSlot slot = netCore.ObjectHelper.DeepCopy(item);
                slot.StartPoint = MathHelper.RotateAboutAxis(item.StartPoint, normal, rAngle);
                slot.EndPoint = MathHelper.RotateAboutAxis(item.EndPoint, normal, rAngle);
                if (!Vector3.IsNaNOrZero(slot.ObliqueNormal))
                {
                    slot.ObliqueNormal = MathHelper.RotateAboutAxis(item.ObliqueNormal, normal, rAngle);
                }
                for (int i = 0; i < slot.Points.Count; i++)
                {
                    slot.Points[i] = MathHelper.RotateAboutAxis(slot.Points[i], normal, rAngle) + deltaPtV;
                }
                // The same angle thresholds as RotateSlots: above π uses the 270° table, below π
                // the 90° table, and exactly π the pair swap.
                if (rAngle > Math.PI)
                {
                    slot.OperatePlane = ChangeOtherOperateTypeBy270D(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ObliqueFace);
                    if (rotateOperateType == OperatePlaneFlags.Face5 || rotateOperateType == OperatePlaneFlags.Face6)
                    {
                        if (slot.SlotType == SlotTypeFlags.Left)
                        {
                            slot.SlotType = SlotTypeFlags.Right;
                        }
                        else if (slot.SlotType == SlotTypeFlags.Right)
                        {
                            slot.SlotType = SlotTypeFlags.Left;
                        }
                    }
                }
                else if (rAngle < Math.PI)
                {
                    slot.OperatePlane = ChangeOtherOperateTypeBy90D(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ObliqueFace);
                    if (rotateOperateType == OperatePlaneFlags.Face5 || rotateOperateType == OperatePlaneFlags.Face6)
                    {
                        if (slot.SlotType == SlotTypeFlags.Left)
                        {
                            slot.SlotType = SlotTypeFlags.Right;
                        }
                        else if (slot.SlotType == SlotTypeFlags.Right)
                        {
                            slot.SlotType = SlotTypeFlags.Left;
                        }
                    }
                }
                else
                {
                    slot.OperatePlane = ChangeOtherOperateType(rotateOperateType, item.OperatePlane);
                    slot.ObliqueFace = ChangeOtherOperateType(rotateOperateType, item.ObliqueFace);
                }
                // The offset comes after rotation here too, and the vertexes are rebuilt last from
                // the final values.
                slot.StartPoint += deltaPtV;
                slot.EndPoint += deltaPtV;
                slot.Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot);

                return slot;
        }

        /// <summary>
        /// 旋转BaseMilling的参数
        /// </summary>
        /// <param name="oldMillings"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        /// <param name="deltaPtV"></param>
        /// <returns></returns>
        private static List<CBaseMilling> RotateMillings(List<CBaseMilling> oldMillings, netDxf.Vector3 normal, double rAngle, netDxf.Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseMilling> millings = new List<CBaseMilling>();
            // Millings are never dropped: each input produces one output, whatever branches it
            // takes.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal); //旋转轴
            foreach (CBaseMilling item in oldMillings)
            {
                CBaseMilling milling = netCore.ObjectHelper.DeepCopy(item);
                // Only Face5/Face6 millings have their 2D outline rotated here; millings on other
                // faces keep their vertexes and only get a new operate plane.
                if (item.OperatePlane == OperatePlaneFlags.Face5 || item.OperatePlane == OperatePlaneFlags.Face6)
                {
                    Vector3 v = Vector3.Zero;
                    for (int i = 0; i < milling.Vertexes.Count; i++)
                    {
                        // Only X and Y are read from each vertex. Z is reset to 0 on every pass of
                        // the loop.
                        v.X = milling.Vertexes[i].Position.X;
                        v.Y = milling.Vertexes[i].Position.Y;
                        v.Z = 0;
                        // The offset's Z is added as well, but only X and Y are stored back.
                        v = MathHelper.RotateAboutAxis(v, normal, rAngle) + deltaPtV;
                        milling.Vertexes[i].Position = new Vector2(v.X, v.Y);
                    }
                    //旋转铣加工时,如果是旋转的非XY平面,这个时候顶点需要重新排列,使之后续是逆时针的.
                    if (!normal.Equals(Vector3.UnitZ) && !normal.Equals(-Vector3.UnitZ))
                    {
                        List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
                        for (int j = 0; j < milling.Vertexes.Count; j++)
                        {
                            LwPolylineVertex vertex = new LwPolylineVertex(milling.Vertexes[j].Position);
                            // Each new vertex takes the bulge of the vertex before it (the first
                            // takes the last one's bulge), because after reversing, the arc that
                            // ended at a vertex now starts from it.
                            if (j > 0 && milling.Vertexes[j - 1].Bulge != 0)
                            {
                                vertex.Bulge = milling.Vertexes[j - 1].Bulge;
                            }
                            else if (j == 0 && milling.Vertexes[milling.Vertexes.Count - 1].Bulge != 0)
                            {
                                vertex.Bulge = milling.Vertexes[milling.Vertexes.Count - 1].Bulge;
                            }
                            // Inserting at index 0 builds the list in reverse order.
                            vertexes.Insert(0, vertex);
                        }
                        // The reverse helper and the tool offset swap run only when the first and
                        // last positions differ.
                        if (!Vector2.Equals(milling.Vertexes[0].Position, milling.Vertexes[milling.Vertexes.Count - 1].Position))
                        {
                            //反转顶点
                            GeoMapHelper.SetVertexReverse(vertexes);
                            // Left and Right trade places; any other tool offset is kept.
                            milling.ToolOffset = milling.ToolOffset == ToolOffset.Left ? ToolOffset.Right : (milling.ToolOffset == ToolOffset.Right ? ToolOffset.Left : milling.ToolOffset);
                        }
                        // Clear and AddRange replace the contents of the copy's vertex list with
                        // the rebuilt one.
                        milling.Vertexes.Clear();
                        milling.Vertexes.AddRange(vertexes);
                        //Face5和Face6的开模铣需要转换轴向
                        if (!milling.MillingIsOutputShape(panel) || milling.VertexesType != VertexesTypeFlags.None)
                        {
                            // This runs only for millings that are not output shapes or that have
                            // a vertex type set; others keep Face5 or Face6.
                            milling.OperatePlane = ChangeOtherOperateType(rotateOperateType, item.OperatePlane);
                        }
                    }
                }
                else
                {
                    // Non Face5/Face6 millings take their new plane from the single-face rule for
                    // this axis and angle.
                    milling.OperatePlane = RatateSingleFace(rotateOperateType, rAngle, item.OperatePlane);
                }
                //刷新铣的参数
                if (item.FromParamType == 1 && item.MillingParam != null)
                {
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateOperateType, item.MillingParam.CurFace, item.MillingParam.Direction, item.MillingParam.ArrowFace);
                    milling.MillingParam.CurFace = result.Item1;
                    milling.MillingParam.Direction = result.Item2;
                    milling.MillingParam.ArrowFace = result.Item3;

                    // Example: a milling whose current face changes with Angle 30 gets 150; an
                    // Angle of 0 or less is kept.
                    if (milling.MillingParam.CurFace != item.MillingParam.CurFace && milling.MillingParam.Angle > 0)
                    {
                        milling.MillingParam.Angle = 180 - milling.MillingParam.Angle;
                    }
                    // XCoor and YCoor swap only for the +Z normal at about 90° or 270° (within
                    // 0.1°); a half turn and the −Z normal keep them as they are.
                    if (normal == Vector3.UnitZ && (Math.Abs(rAngle * MathHelper.RadToDeg - 90) < 0.1 ||
                        Math.Abs(rAngle * MathHelper.RadToDeg - 270) < 0.1))
                    {
                        var tmp = milling.MillingParam.XCoor;
                        milling.MillingParam.XCoor = milling.MillingParam.YCoor;
                        milling.MillingParam.YCoor = tmp;
                    }

                    //存在旋转方孔X、Y交换，旋转90、180；对顶点进行校准
                    if (item.IsSide == true)
                    {
                        // Side millings get their vertexes rebuilt from the rotated parameters,
                        // which replaces the rotated outline from above.
                        milling.Vertexes.Clear();
                        milling.Vertexes.AddRange(GeoMapHelper.GetPocketMillingNewVertexesFromParam(milling.MillingParam, panel));
                    }
                }
                if (item.FromParamType == 5 && item.SideRCornerParam != null)
                {//同时需要更新旋转轴对应的录入数据
                    // The side R corner has no arrow face, so None is passed and the third tuple
                    // item is not used.
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateOperateType, item.SideRCornerParam.ZDirDatumFace, item.SideRCornerParam.Direction, 
                        OperatePlaneFlags.None);
                    milling.SideRCornerParam.ZDirDatumFace = result.Item1;
                    milling.SideRCornerParam.Direction = result.Item2;
                    // The corner position gets the same rotation and offset as the geometry, and
                    // the vertexes are then rebuilt from it.
                    milling.SideRCornerParam.Position = MathHelper.RotateAboutAxis(milling.SideRCornerParam.Position, normal, rAngle) + deltaPtV;
                    milling.Vertexes = GeoMapHelper.GetSideRCornerNewVertexesFromParam(panel, milling.SideRCornerParam);
                }
                //更新最大深度
                ParamHelper.ParamToMilling.GetAndBindMaxMinForMilling(milling, panel);
                // The suffix step runs for each milling, whatever branch it took.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(milling);
                millings.Add(milling);
            }
            return millings;
        }
    }
}
