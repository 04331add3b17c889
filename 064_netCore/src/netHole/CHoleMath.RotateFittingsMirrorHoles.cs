/*
 * Rotates and mirrors the fittings and holes on a panel, as one part of the partial CHoleMath
 * class. For a rotation, GetRotateAxis first turns the normal vector into a face flag. The angle
 * is then sorted three ways against PI (above, below, exactly equal) to pick one of the
 * face-remapping helpers, and the same split drives the placement-direction step. Each Rotate*
 * method walks its input list, remaps the faces of every item from the same axis and angle,
 * rebuilds or updates the item and returns a new list. Most of them stamp the result with
 * RatateMirrorCamObjectSuffix(…, false). MirrorHoles instead reflects hole centres about a
 * reference point, swaps the face pair of the mirror axis and passes true to that helper.
 */
using netHoleModel;
using netCore;
using netCore.ParamHelper;
using netToolLib;
using System;
using System.Collections.Generic;
using netModel.Enum;
using netDxf;
using netModel.netHole;
namespace netHole
{
    public partial class CHoleMath
    {

        #region 镜像、旋转相关方法

        /// <summary>
        /// 按指定方向更新点位的空间面
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="rotateOperateType"></param>
        /// <param name="paramObjCurFace"></param>
        /// <returns></returns>
        private static OperatePlaneFlags UpdateFaceDirectionRotateResult(double rAngle,
                  OperatePlaneFlags rotateOperateType, OperatePlaneFlags paramObjCurFace)
        {
            OperatePlaneFlags ruleFace = paramObjCurFace;
            // The angle is sorted three ways against PI, in radians. Any value above PI, such as
            // 3π/2, takes the 270-degree helper. Any value below PI, such as π/2 and also 0, takes
            // the 90-degree helper. Only a value exactly equal to PI reaches the plain
            // ChangeOtherOperateType branch.
            if (rAngle > MathHelper.PI)
            {
                ruleFace = ChangeOtherOperateTypeBy270D(rotateOperateType, paramObjCurFace);
            }
            else if (rAngle < MathHelper.PI)
            {
                ruleFace = ChangeOtherOperateTypeBy90D(rotateOperateType, paramObjCurFace);
            }
            else
            {
                ruleFace = ChangeOtherOperateType(rotateOperateType, paramObjCurFace);
            }
            return ruleFace;
        }

        /// <summary>
        /// 按指定方向同时更新点位、布局方向（箭头方向）和定位面（箭头所在面）
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="rotateOperateType"></param>
        /// <param name="paramObjCurFace"></param>
        /// <param name="paramObjDirection"></param>
        /// <param name="paramObjArrowFace"></param>
        /// <returns></returns>
        public static Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> UpdateFaceArrowDirectionRotateResult(double rAngle,
                  OperatePlaneFlags rotateOperateType, OperatePlaneFlags paramObjCurFace,
                  OperatePlaneFlags paramObjDirection, OperatePlaneFlags paramObjArrowFace)
        {
            // All three values start as the inputs and go through the same helper in each branch,
            // so the face, the direction and the arrow face always turn by the same step.
            OperatePlaneFlags ruleCurFace = paramObjCurFace;
            OperatePlaneFlags ruleDirection = paramObjDirection;
            OperatePlaneFlags ruleArrowFace = paramObjArrowFace;

            if (rAngle > MathHelper.PI)
            {
                ruleCurFace = ChangeOtherOperateTypeBy270D(rotateOperateType, paramObjCurFace);
                ruleDirection = ChangeOtherOperateTypeBy270D(rotateOperateType, paramObjDirection);
                ruleArrowFace = ChangeOtherOperateTypeBy270D(rotateOperateType, paramObjArrowFace);
            }
            else if (rAngle < MathHelper.PI)
            {
                ruleCurFace = ChangeOtherOperateTypeBy90D(rotateOperateType, paramObjCurFace);
                ruleDirection = ChangeOtherOperateTypeBy90D(rotateOperateType, paramObjDirection);
                ruleArrowFace = ChangeOtherOperateTypeBy90D(rotateOperateType, paramObjArrowFace);
            }
            else
            {
                ruleCurFace = ChangeOtherOperateType(rotateOperateType, paramObjCurFace);
                ruleDirection = ChangeOtherOperateType(rotateOperateType, paramObjDirection);
                ruleArrowFace = ChangeOtherOperateType(rotateOperateType, paramObjArrowFace);
            }
            // The tuple order is (current face, direction, arrow face). The Rotate* callers read
            // Item1, Item2 and Item3 in exactly that order, so reordering it here would swap
            // fields on every rotated slot and handle.
            return new Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags>(ruleCurFace, ruleDirection, ruleArrowFace);
        }


        #endregion

        #region 旋转

        /// <summary>
        /// 旋转通用槽
        /// </summary>
        /// <param name="oldUniversalSlots"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseUniversalSlot> RotateUniversalSlots(List<CBaseUniversalSlot> oldUniversalSlots,
            Vector3 normal, double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseUniversalSlot> newObjs = new List<CBaseUniversalSlot>();

            // The axis flag is computed once per call, because every item in the list turns about
            // the same normal.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);
            foreach (var item in oldUniversalSlots)
            {
                // The rotated faces are written back into ParamObj before the rebuild, so the
                // builder below sees the new faces rather than the old ones.
                CUniversalSlotParam param = item.ParamObj;
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> rotatedFaces = UpdateFaceArrowDirectionRotateResult(rAngle,
                    rotateOperateType, param.CurFace, param.Direction, param.ArrowFace);
                param.CurFace = rotatedFaces.Item1;
                param.Direction = rotatedFaces.Item2;
                param.ArrowFace = rotatedFaces.Item3;
                // The slot is rebuilt from the updated parameters against the panel, with the old
                // slot also passed in. No success flag exists here, so each input slot gives
                // exactly one output slot.
                CBaseUniversalSlot slot = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, param, item);
                newObjs.Add(slot);
            }
            return newObjs;
        }

        /// <summary>
        /// 旋转斜槽
        /// </summary>
        /// <param name="oldObliqueSlots"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseObliqueSlot> RotateObliqueSlots(List<CBaseObliqueSlot> oldObliqueSlots,
            Vector3 normal, double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseObliqueSlot> newObjs = new List<CBaseObliqueSlot>();

            // The same axis flag and three-way angle split as the universal slots.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);
            Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> rotatedFaces;
            foreach (var item in oldObliqueSlots)
            {
                CObliqueSlotParam param = item.ParamObj;
                rotatedFaces = UpdateFaceArrowDirectionRotateResult(rAngle,
                    rotateOperateType, param.CurFace, param.Direction, param.ArrowFace);
                param.CurFace = rotatedFaces.Item1;
                param.Direction = rotatedFaces.Item2;
                param.ArrowFace = rotatedFaces.Item3;

                // Only a slot with a customised hypotenuse carries explicit start and end points.
                // Those points are turned with the normal, the angle and the offset vector
                // deltaPtV.
                if (item.ParamObj.IsHypotenuseCustomize)
                {
                    param.HypotenuseStartEndPoint = ChangeRotateHypotenusePoints(normal, rAngle, deltaPtV, item.ParamObj.HypotenuseStartEndPoint);
                }
                // ret starts true and goes to the builder by ref. If the builder sets it false,
                // the slot is dropped, so the returned list can be shorter than the input.
                bool ret = true;
                //用 param 创建 slot
                CBaseObliqueSlot slot = ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(param, panel, ref ret, item);
                if (ret)
                {
                    // false marks this as a rotation for the suffix helper; MirrorHoles passes
                    // true for a mirror.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(slot, false);
                    newObjs.Add(slot);
                }
            }
            return newObjs;
        }

        /// <summary>
        /// 旋转门拉手
        /// </summary>
        /// <param name="oldDoorHandles"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseDoorHandle> RotateDoorHandles(List<CBaseDoorHandle> oldDoorHandles,
            Vector3 normal, double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseDoorHandle> newObjs = new List<CBaseDoorHandle>();
            // One axis flag serves every handle in the list.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);
            foreach (var item in oldDoorHandles)
            {
                CDoorHandleParam param = item.ParamObj;
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> rotatedFaces = UpdateFaceArrowDirectionRotateResult(rAngle,
                   rotateOperateType, param.CurFace, param.Direction, param.ArrowFace);
                param.CurFace = rotatedFaces.Item1;
                param.Direction = rotatedFaces.Item2;
                param.ArrowFace = rotatedFaces.Item3;
                // Handles are rebuilt from their remapped parameters and then get the rotation
                // suffix. Like universal slots, every input handle yields one output handle.
                CBaseDoorHandle rotatedHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, param, item);
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(rotatedHandle, false);

                newObjs.Add(rotatedHandle);
            }
            return newObjs;
        }

        /// <summary>
        /// 旋转门搭扣
        /// </summary>
        /// <param name="oldDoorGemels"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseDoorGemel> RotateDoorGemels(List<CBaseDoorGemel> oldDoorGemels,
            Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
            List<CBaseDoorGemel> newObjs = new List<CBaseDoorGemel>();
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);
            foreach (var item in oldDoorGemels)
            {
                // Work is done on the copy from DeepCopy. The new faces are read from the
                // untouched original item, so overwriting the copy's fields in any order gives the
                // same result.
                CBaseDoorGemel doorGemel = (CBaseDoorGemel)item.DeepCopy();
                //先更新doorGemel本身的属性
                if (rAngle > MathHelper.PI)
                {
                    // This is the same split on PI as UpdateFaceArrowDirectionRotateResult. The
                    // gemel's own OperatePlane is remapped as well as the three parameter faces.
                    doorGemel.OperatePlane = ChangeOtherOperateTypeBy270D(rotateOperateType, item.OperatePlane);
                    doorGemel.ParamObj.CurFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.CurFace);
                    doorGemel.ParamObj.Direction = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.Direction);
                    doorGemel.ParamObj.ArrowFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.ArrowFace);
                }
                else if (rAngle < MathHelper.PI)
                {
                    doorGemel.OperatePlane = ChangeOtherOperateTypeBy90D(rotateOperateType, item.OperatePlane);
                    doorGemel.ParamObj.CurFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.CurFace);
                    doorGemel.ParamObj.Direction = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.Direction);
                    doorGemel.ParamObj.ArrowFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.ArrowFace);
                }
                else
                {
                    doorGemel.OperatePlane = ChangeOtherOperateType(rotateOperateType, item.OperatePlane);
                    doorGemel.ParamObj.CurFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.CurFace);
                    doorGemel.ParamObj.Direction = ChangeOtherOperateType(rotateOperateType, item.ParamObj.Direction);
                    doorGemel.ParamObj.ArrowFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.ArrowFace);

                }

                //更新里面的孔位
                List<CBaseHole> holes = new List<CBaseHole>() { doorGemel.GemelHole };
                // RotateHoles works on lists, so the single gemel hole is wrapped in a one-element
                // list and element 0 of the result is taken back.
                doorGemel.GemelHole = RotateHoles(holes, normal, rAngle, deltaPtV)[0];
                // The screw holes are rotated from the copy's list with the same normal, angle and
                // offset.
                doorGemel.ScrewHoleList = RotateHoles(doorGemel.ScrewHoleList, normal, rAngle, deltaPtV);
                // The suffix is applied only after the inner holes are replaced, so it sees the
                // finished gemel.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(doorGemel, false);
                newObjs.Add(doorGemel);
            }
            return newObjs;
        }

        /// <summary>
        /// 根据当前的布局方向获取旋转后的布局方向
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="rotateOperateType"></param>
        /// <param name="oldPlacementDirection"></param>
        /// <returns></returns>
        private static int GetPlaceDirection(double rAngle,
                  OperatePlaneFlags rotateOperateType, int oldPlacementDirection)
        {
            // A placement direction is one of four quarter-turn steps, 0 to 3. For inputs in that
            // range, every branch keeps the result in 0 to 3.
            int newPlacementDirection = oldPlacementDirection;

            if (rAngle > MathHelper.PI)
            {
                // Above PI the direction steps forward by one, so 3 becomes (1+3)%4 = 0.
                newPlacementDirection = (1 + oldPlacementDirection) % 4;
            }
            else if (rAngle < MathHelper.PI)
            {
                // Below PI it steps back by one, written as +3 so the remainder never goes
                // negative: 0 becomes (3+0)%4 = 3.
                newPlacementDirection = (3 + oldPlacementDirection) % 4;
            }
            else if (rotateOperateType == OperatePlaneFlags.XNEG || rotateOperateType == OperatePlaneFlags.XPOS)
            {
                // At exactly PI about an X-flag axis only the odd directions flip, 1 to 3 and 3 to
                // 1. Directions 0 and 2 are kept.
                if (oldPlacementDirection == 1 || oldPlacementDirection == 3)
                {
                    newPlacementDirection = (2 + oldPlacementDirection) % 4;
                }
            }
            else if (rotateOperateType == OperatePlaneFlags.YNEG || rotateOperateType == OperatePlaneFlags.YPOS)
            {
                // About a Y-flag axis only the even directions flip, 0 to 2 and 2 to 0.
                if (oldPlacementDirection == 0 || oldPlacementDirection == 2)
                {
                    newPlacementDirection = (2 + oldPlacementDirection) % 4;
                }
            }
            else
            {
                // Any other axis, that is the Z flags, reverses every direction: 1 becomes 3 and 2
                // becomes 0.
                newPlacementDirection = (2 + oldPlacementDirection) % 4;
            }
            return newPlacementDirection;
        }

        /// <summary>
        /// 根据当前的布局方向获取镜像后的布局方向
        /// </summary>
        /// <param name="rAngle"></param>
        /// <param name="mirrorPlane"></param>
        /// <param name="oldPlacementDirection"></param>
        /// <returns></returns>
        private static int GetPlaceDirectionMirror(double rAngle,
                  MirrorPlane mirrorPlane, int oldPlacementDirection)
        {
            // This uses the same quarter steps as GetPlaceDirection, but at exactly PI the mirror
            // plane picks the case. A plane other than X, Y or Z then leaves the direction
            // unchanged, where the rotation version reverses it.
            int newPlacementDirection = oldPlacementDirection;

            if (rAngle > MathHelper.PI)
            {
                newPlacementDirection = (1 + oldPlacementDirection) % 4;
            }
            else if (rAngle < MathHelper.PI)
            {
                newPlacementDirection = (3 + oldPlacementDirection) % 4;
            }
            else if (mirrorPlane == MirrorPlane.XMirror)
            {
                // The X mirror flips only the odd directions, 1 and 3.
                if (oldPlacementDirection == 1 || oldPlacementDirection == 3)
                {
                    newPlacementDirection = (2 + oldPlacementDirection) % 4;
                }
            }
            else if (mirrorPlane == MirrorPlane.YMirror)
            {
                // The Y mirror flips only the even directions, 0 and 2.
                if (oldPlacementDirection == 0 || oldPlacementDirection == 2)
                {
                    newPlacementDirection = (2 + oldPlacementDirection) % 4;
                }
            }
            else if (mirrorPlane == MirrorPlane.ZMirror)
            {
                // The Z mirror reverses all four: (2+old)%4.
                newPlacementDirection = (2 + oldPlacementDirection) % 4;
            }
            return newPlacementDirection;
        }

        /// <summary>
        /// 旋转门锁孔
        /// </summary>
        /// <param name="oldDoorKeyHoles"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseDoorKeyHole> RotateDoorKeyHoles(List<CBaseDoorKeyHole> oldDoorKeyHoles,
            Vector3 normal, double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseDoorKeyHole> newObjs = new List<CBaseDoorKeyHole>();
            // The axis flag is shared by every key hole in the list.
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);

            foreach (var item in oldDoorKeyHoles)
            {
                // The copy is edited, while the new faces are read from the original item.
                CBaseDoorKeyHole doorKeyHole = (CBaseDoorKeyHole)item.DeepCopy();

                //修改doorKeyHole信息
                if (rAngle > MathHelper.PI)
                {
                    doorKeyHole.ParamObj.CurFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.CurFace);
                    doorKeyHole.ParamObj.Direction = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.Direction);
                    doorKeyHole.ParamObj.ArrowFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.ArrowFace);
                    // PlacementDirection is read from the copy, which still holds the original
                    // value at this point. GetPlaceDirection repeats the same PI test to choose
                    // its step, so all three branches make the same call.
                    doorKeyHole.ParamObj.PlacementDirection = GetPlaceDirection(rAngle, rotateOperateType, doorKeyHole.ParamObj.PlacementDirection);
                }
                else if (rAngle < MathHelper.PI)
                {
                    doorKeyHole.ParamObj.CurFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.CurFace);
                    doorKeyHole.ParamObj.Direction = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.Direction);
                    doorKeyHole.ParamObj.ArrowFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.ArrowFace);
                    doorKeyHole.ParamObj.PlacementDirection = GetPlaceDirection(rAngle, rotateOperateType, doorKeyHole.ParamObj.PlacementDirection);
                }
                else
                {
                    doorKeyHole.ParamObj.CurFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.CurFace);
                    doorKeyHole.ParamObj.Direction = ChangeOtherOperateType(rotateOperateType, item.ParamObj.Direction);
                    doorKeyHole.ParamObj.ArrowFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.ArrowFace);
                    doorKeyHole.ParamObj.PlacementDirection = GetPlaceDirection(rAngle, rotateOperateType, doorKeyHole.ParamObj.PlacementDirection);
                }
                // The key hole is rebuilt from its updated parameters, and the rebuilt object
                // replaces the copy. The suffix is then applied to the rebuilt key hole.
                doorKeyHole = ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel,
                    doorKeyHole.ParamObj, doorKeyHole);
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(doorKeyHole, false);
                newObjs.Add(doorKeyHole);
            }
            return newObjs;
        }

        /// <summary>
        /// 旋转门铰链
        /// </summary>
        /// <param name="oldDoorHinges"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        private static List<CBaseDoorHinge> RotateDoorHinges(List<CBaseDoorHinge> oldDoorHinges, Vector3 normal,
            double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            List<CBaseDoorHinge> newObjs = new List<CBaseDoorHinge>();
            OperatePlaneFlags rotateOperateType = GetRotateAxis(normal);
            foreach (var item in oldDoorHinges)
            {
                // The faces are remapped on the copy from the original item's values, as for
                // gemels and key holes.
                CBaseDoorHinge doorHinge = (CBaseDoorHinge)item.DeepCopy();
                //先更新doorHinge本身的属性
                if (rAngle > MathHelper.PI)
                {
                    doorHinge.OperatePlane = ChangeOtherOperateTypeBy270D(rotateOperateType, item.OperatePlane);
                    doorHinge.ParamObj.CurFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.CurFace);
                    doorHinge.ParamObj.Direction = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.Direction);
                    doorHinge.ParamObj.ArrowFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.ArrowFace);
                    // Hinges also carry a machining face, which turns with the other faces.
                    doorHinge.ParamObj.CurMachiningFace = ChangeOtherOperateTypeBy270D(rotateOperateType, item.ParamObj.CurMachiningFace);
                    // A null or empty Holes list is skipped. Otherwise the own face of each hinge
                    // hole inside the copy is remapped in place, from that hole's current value.
                    if (doorHinge.ParamObj.Holes != null && doorHinge.ParamObj.Holes.Count > 0)
                    {
                        foreach (var hingeHole in doorHinge.ParamObj.Holes)
                        {
                            hingeHole.CurFace = ChangeOtherOperateTypeBy270D(rotateOperateType, hingeHole.CurFace);
                        }
                    }
                }
                else if (rAngle < MathHelper.PI)
                {
                    doorHinge.OperatePlane = ChangeOtherOperateTypeBy90D(rotateOperateType, item.OperatePlane);
                    doorHinge.ParamObj.CurFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.CurFace);
                    doorHinge.ParamObj.Direction = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.Direction);
                    doorHinge.ParamObj.ArrowFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.ArrowFace);
                    doorHinge.ParamObj.CurMachiningFace = ChangeOtherOperateTypeBy90D(rotateOperateType, item.ParamObj.CurMachiningFace);
                    if (doorHinge.ParamObj.Holes != null && doorHinge.ParamObj.Holes.Count > 0)
                    {
                        foreach (var hingeHole in doorHinge.ParamObj.Holes)
                        {
                            hingeHole.CurFace = ChangeOtherOperateTypeBy90D(rotateOperateType, hingeHole.CurFace);
                        }
                    }
                }
                else
                {
                    doorHinge.OperatePlane = ChangeOtherOperateType(rotateOperateType, item.OperatePlane);
                    doorHinge.ParamObj.CurFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.CurFace);
                    doorHinge.ParamObj.Direction = ChangeOtherOperateType(rotateOperateType, item.ParamObj.Direction);
                    doorHinge.ParamObj.ArrowFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.ArrowFace);
                    doorHinge.ParamObj.CurMachiningFace = ChangeOtherOperateType(rotateOperateType, item.ParamObj.CurMachiningFace);
                    if (doorHinge.ParamObj.Holes != null && doorHinge.ParamObj.Holes.Count > 0)
                    {
                        foreach (var hingeHole in doorHinge.ParamObj.Holes)
                        {
                            hingeHole.CurFace = ChangeOtherOperateType(rotateOperateType, hingeHole.CurFace);
                        }
                    }
                }
                //更新里面的孔位
                if (doorHinge.ParamObj.HingeType == HingeTypeEnum.Normal || doorHinge.ParamObj.HingeType == HingeTypeEnum.Face)
                {
                    // Normal and Face hinges are rebuilt from the remapped parameters, with an
                    // empty string and the original hinge passed in. This path does not call the
                    // suffix helper.
                    CBaseDoorHinge newDoorHinge = ParamToDoorHinge.GetDoorHingeFromParamSub(doorHinge.ParamObj, panel, "", item);
                    newObjs.Add(newDoorHinge);
                }
                else
                {
                    // Other hinge types keep the copied geometry and rotate their parts directly.
                    if (doorHinge.ParamObj.HingeType == HingeTypeEnum.LongSlot)
                    {
                        // A LongSlot hinge rotates its outer and two inner slots one at a time,
                        // each through a one-element list, taking element 0 back.
                        doorHinge.HingeSlotOut = RotateSlots(new List<CBaseSlot>() { doorHinge.HingeSlotOut }, normal, rAngle, deltaPtV)[0];

                        doorHinge.HingeSlotInner = RotateSlots(new List<CBaseSlot>() { doorHinge.HingeSlotInner }, normal, rAngle, deltaPtV)[0];

                        doorHinge.HingeSlotInner2 = RotateSlots(new List<CBaseSlot>() { doorHinge.HingeSlotInner2 }, normal, rAngle, deltaPtV)[0];
                    }
                    // The sub-holes are rotated from the original item's list, and the result
                    // replaces the copy's list.
                    doorHinge.SubHoleList = RotateHoles(item.SubHoleList, normal, rAngle, deltaPtV);
                    // The rotation suffix is applied after all the parts are replaced.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(doorHinge, false);
                    newObjs.Add(doorHinge);
                }
            }
            return newObjs;
        }



        #endregion
        #region 镜像

        /// <summary>
        /// 获取旋转轴
        /// </summary>
        /// <param name="operateType"></param>
        /// <returns></returns>
        private static Vector3 GetRotateAxis(OperatePlaneFlags operateType)
        {
            // Maps a face flag back to an axis vector. The pairing crosses axes: X flags give the
            // Y axis and Y flags give the X axis. For the six axis directions it is the inverse of
            // the Vector3 overload below.
            switch (operateType)
            {
                case OperatePlaneFlags.XNEG:
                    return -1 * Vector3.UnitY;
                case OperatePlaneFlags.XPOS:
                    return Vector3.UnitY;
                case OperatePlaneFlags.YNEG:
                    return -1 * Vector3.UnitX;
                case OperatePlaneFlags.YPOS:
                    return Vector3.UnitX;
                case OperatePlaneFlags.ZNEG:
                    return -1 * Vector3.UnitZ;
                case OperatePlaneFlags.ZPOS:
                // ZPOS and any flag not listed above both give +Z.
                default:
                    return Vector3.UnitZ;
            }
        }

        /// <summary>
        /// 获取旋转轴
        /// </summary>
        /// <param name="normal"></param>
        /// <returns></returns>
        private static OperatePlaneFlags GetRotateAxis(Vector3 normal)
        {
            // Turns a rotation normal into the face flag the remapping helpers expect. +X gives
            // YPOS and −Y gives XNEG, crossing X and Y in the same way as the other overload.
            if (Vector3.Equals(normal, Vector3.UnitX))
            {
                return OperatePlaneFlags.YPOS;
            }
            else if (Vector3.Equals(normal, -1 * Vector3.UnitX))
            {
                return OperatePlaneFlags.YNEG;
            }
            else if (Vector3.Equals(normal, -1 * Vector3.UnitY))
            {
                return OperatePlaneFlags.XNEG;
            }
            else if (Vector3.Equals(normal, Vector3.UnitY))
            {
                return OperatePlaneFlags.XPOS;
            }
            else if (Vector3.Equals(normal, -1 * Vector3.UnitZ))
            {
                return OperatePlaneFlags.ZNEG;
            }
            else
            {
                // A normal that matches none of the five directions above ends here and maps to
                // ZPOS. This covers +Z itself, a tilted vector and a zero vector.
                return OperatePlaneFlags.ZPOS;
            }
        }



        /// <summary>
        /// 镜像点集
        /// </summary>
        /// <param name="oldHoles"></param>
        /// <param name="refPtV"></param>
        /// <param name="mirrorPlane"></param>
        /// <returns></returns>
        private static List<CBaseHole> MirrorHoles(List<CBaseHole> oldHoles, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            List<CBaseHole> newObjs = new List<CBaseHole>();
            foreach (var item in oldHoles)
            {
                // Each hole is copied with DeepCopy, so the returned list holds copies and the
                // input holes are not edited here.
                CBaseHole hole = (CBaseHole)item.DeepCopy();
                switch (mirrorPlane)
                {
                    case MirrorPlane.XMirror:
                        // The coordinate is reflected about the reference point as new = 2·ref −
                        // old. For example, ref.X = 300 and X = 100 give 500, while a hole at X =
                        // 300 stays where it is.
                        hole.CenterPoint.X = refPtV.X * 2 - hole.CenterPoint.X;
                        // Under the X mirror the X face pair swaps (a hole drilled into the left
                        // edge now enters from the right). Faces of the other pairs are kept.
                        if (hole.OperatePlane == OperatePlaneFlags.XNEG)
                        {
                            hole.OperatePlane = OperatePlaneFlags.XPOS;
                        }
                        else if (hole.OperatePlane == OperatePlaneFlags.XPOS)
                        {
                            hole.OperatePlane = OperatePlaneFlags.XNEG;
                        }
                        if (hole.AnchorFace == OperatePlaneFlags.XNEG)
                        {
                            hole.AnchorFace = OperatePlaneFlags.XPOS;
                        }
                        else if (hole.AnchorFace == OperatePlaneFlags.XPOS)
                        {
                            hole.AnchorFace = OperatePlaneFlags.XNEG;
                        }
                        break;
                    case MirrorPlane.YMirror:
                        // Under the Y mirror the Y coordinate is reflected, and the Y face pair
                        // swaps for both the working face and the anchor face.
                        hole.CenterPoint.Y = refPtV.Y * 2 - hole.CenterPoint.Y;
                        if (hole.OperatePlane == OperatePlaneFlags.YPOS)
                        {
                            hole.OperatePlane = OperatePlaneFlags.YNEG;
                        }
                        else if (hole.OperatePlane == OperatePlaneFlags.YNEG)
                        {
                            hole.OperatePlane = OperatePlaneFlags.YPOS;
                        }
                        if (hole.AnchorFace == OperatePlaneFlags.YPOS)
                        {
                            hole.AnchorFace = OperatePlaneFlags.YNEG;
                        }
                        else if (hole.AnchorFace == OperatePlaneFlags.YNEG)
                        {
                            hole.AnchorFace = OperatePlaneFlags.YPOS;
                        }
                        break;
                    case MirrorPlane.ZMirror:
                        // The Z mirror reflects Z and swaps ZPOS and ZNEG for both face fields,
                        // the same way as the X and Y cases.
                        hole.CenterPoint.Z = refPtV.Z * 2 - hole.CenterPoint.Z;
                        if (hole.OperatePlane == OperatePlaneFlags.ZPOS)
                        {
                            hole.OperatePlane = OperatePlaneFlags.ZNEG;
                        }
                        else if (hole.OperatePlane == OperatePlaneFlags.ZNEG)
                        {
                            hole.OperatePlane = OperatePlaneFlags.ZPOS;
                        }
                        if (hole.AnchorFace == OperatePlaneFlags.ZPOS)
                        {
                            hole.AnchorFace = OperatePlaneFlags.ZNEG;
                        }
                        else if (hole.AnchorFace == OperatePlaneFlags.ZNEG)
                        {
                            hole.AnchorFace = OperatePlaneFlags.ZPOS;
                        }
                        break;
                    default:
                        // Any other mirror plane leaves the position and the faces as copied.
                        break;
                }
                // A customised hypotenuse direction is a 2D vector read from the original item.
                // The X mirror negates its X part and the Y mirror negates its Y part. The Z
                // mirror leaves it as copied.
                if (hole.IsHypotenuseCustomize)
                {
                    if (mirrorPlane == MirrorPlane.XMirror)
                    {
                        hole.HypotenuseVector = new Vector2(-item.HypotenuseVector.X, item.HypotenuseVector.Y);
                    }
                    else if (mirrorPlane == MirrorPlane.YMirror)
                    {
                        hole.HypotenuseVector = new Vector2(item.HypotenuseVector.X, -item.HypotenuseVector.Y);
                    }
                }
                // true marks this as a mirror for the suffix helper, where the rotation methods
                // pass false.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(hole, true);
                newObjs.Add(hole);
            }
            return newObjs;
        }
        /// <summary>
        /// Reflects one coordinate of a point about refPtV and keeps the other two. For example,
        /// with YMirror, refPtV.Y = 50 and vector.Y = 20 the new Y is 80. Vector3 in netDxf is a
        /// struct, so the caller's value is not changed.
        /// </summary>
        public static Vector3 MirrorSingleFaceVector3(Vector3 vector, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            Vector3 newVector = vector;
            switch (mirrorPlane)
            {
                case MirrorPlane.XMirror:
                    newVector.X = refPtV.X * 2 - vector.X;
                    break;
                case MirrorPlane.YMirror:
                    newVector.Y = refPtV.Y * 2 - vector.Y;
                    break;
                case MirrorPlane.ZMirror:
                    newVector.Z = refPtV.Z * 2 - vector.Z;
                    break;
                default:
                    break;
            }
            return newVector;
        }
        /// <summary>
        /// The 2D counterpart has only X and Y to reflect. ZMirror and any other plane return the
        /// vector unchanged.
        /// </summary>
        private static Vector2 MirrorSingleFaceVector2(Vector2 vector, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            Vector2 newVector = vector;
            switch (mirrorPlane)
            {
                case MirrorPlane.XMirror:
                    newVector.X = refPtV.X * 2 - vector.X;
                    break;
                case MirrorPlane.YMirror:
                    newVector.Y = refPtV.Y * 2 - vector.Y;
                    break;
                case MirrorPlane.ZMirror:
                    break;
                default:
                    break;
            }
            return newVector;
        }
        #endregion
    }
}
