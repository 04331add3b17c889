/*
 * Mirroring helpers for the features on a panel (oblique slots, door handles, gemels, key holes
 * and hinges), plus point tests on panel and milling outlines. The face helpers swap the paired X,
 * Y or Top/Bottom flags according to the mirror plane. Each feature routine runs those helpers
 * over its parameter object and then rebuilds or mirrors the geometry with the shared hole and
 * slot helpers. IsMillingLPoint, IsPanelCorner and IsPanelLPoint search outline vertices for a
 * point and write what they hit into the static CHoleVar.LRCornerParam. Callers must read
 * LRCornerParam right after the test that filled it, because the next call overwrites it.
 */
using netCore;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netHole
{
    public partial class CHoleMath
    {


        /// <summary>
        /// 当镜像时，更新斜旋槽、拉手孔孔内斜边坐标
        /// </summary>
        /// <param name="mirrorPlane"></param>
        /// <param name="refPtV"></param>
        /// <param name="oldHypotenusePoints"></param>
        /// <returns></returns>
        static Tuple<Vector2, Vector2> UpdateHypotenusePoints(MirrorPlane mirrorPlane, Vector3 refPtV, Tuple<Vector2, Vector2> oldHypotenusePoints)
        {
            // Null passes straight through, so slots without a custom hypotenuse keep a null pair.
            if (oldHypotenusePoints == null)
            {
                return null;
            }

            // The 2D points are lifted to Vector3 with Z = 0 so the X and Y fields can be
            // reflected in place before the pair is rebuilt as Vector2.
            Vector2 v1 = oldHypotenusePoints.Item1;
            Vector2 v2 = oldHypotenusePoints.Item2;
            var oldPts = new Vector3(v1.X, v1.Y, 0);
            var oldPtm = new Vector3(v2.X, v2.Y, 0);
            switch (mirrorPlane)
            {
                case MirrorPlane.x_0_Plane:
                    {
                        // Reflection across the line X = refPtV.X uses x' = 2·ref − x. For
                        // example, ref 300 and x 100 give 500, while a point on the line stays
                        // where it is.
                        oldPts.X = refPtV.X * 2 - oldPts.X;
                        oldPtm.X = refPtV.X * 2 - oldPtm.X;
                    }
                    break;
                case MirrorPlane.y_0_Plane:
                    {
                        // Reflection across Y = refPtV.Y works the same way: ref 200 and y 50 give
                        // 350.
                        oldPts.Y = refPtV.Y * 2 - oldPts.Y;
                        oldPtm.Y = refPtV.Y * 2 - oldPtm.Y;
                    }
                    break;
                // A z_0_Plane mirror, or any other plane, leaves the coordinates unchanged, but a
                // new tuple is still returned.
                default:
                    {
                        break;
                    }
            }
            // A new tuple is always built, so the caller's original tuple is never modified.
            return new Tuple<Vector2, Vector2>(new Vector2(oldPts.X, oldPts.Y), new Vector2(oldPtm.X, oldPtm.Y));
        }

        /// <summary>
        /// 镜面功能 ： 更新参数对象 -》属性编辑框里面的 主面（ 操作平面），方向（正方向），箭头面
        /// </summary>
        /// <param name="mirrorPlane"></param>
        /// <param name="paramObjCurFace"></param>
        /// <param name="paramObjDirection"></param>
        /// <param name="paramObjArrowFace"></param>
        /// <returns></returns>
        static Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> UpdateFaceArrowDirectionMirrorResult(MirrorPlane mirrorPlane, OperatePlaneFlags paramObjCurFace, OperatePlaneFlags paramObjDirection, OperatePlaneFlags paramObjArrowFace)
        {
            // Each of the three flags starts as its input, so any face the chosen plane does not
            // affect comes back unchanged.
            var resCurFace = paramObjCurFace;
            var resDirection = paramObjDirection;
            var resArrowFace = paramObjArrowFace;

            switch (mirrorPlane)
            {
                #region 这里默认镜像是左右镜像的，这种情况下，上下的2个面不处理
                // For x_0_Plane all three flags swap MinX and MaxX. Y faces and Top/Bottom pass
                // through.
                case MirrorPlane.x_0_Plane:
                    {
                        if (paramObjDirection == OperatePlaneFlags.PlaneFlagMinX)
                        {
                            resDirection = OperatePlaneFlags.PlaneFlagMaxX;
                        }
                        else if (paramObjDirection == OperatePlaneFlags.PlaneFlagMaxX)
                        {
                            resDirection = OperatePlaneFlags.PlaneFlagMinX;
                        }

                        if (paramObjArrowFace == OperatePlaneFlags.PlaneFlagMaxX)
                        {
                            resArrowFace = OperatePlaneFlags.PlaneFlagMinX;
                        }
                        else if (paramObjArrowFace == OperatePlaneFlags.PlaneFlagMinX)
                        {
                            resArrowFace = OperatePlaneFlags.PlaneFlagMaxX;
                        }

                        if (paramObjCurFace == OperatePlaneFlags.PlaneFlagMaxX)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagMinX;
                        }
                        else if (paramObjCurFace == OperatePlaneFlags.PlaneFlagMinX)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagMaxX;
                        }
                    }
                    break;
                #endregion
                #region 上下镜像
                // For y_0_Plane all three flags swap MinY and MaxY. Example: a Direction of
                // PlaneFlagMinY becomes PlaneFlagMaxY.
                case MirrorPlane.y_0_Plane:
                    {
                        //按下面坐标系去转换
                        //↑：y
                        //→：x
                        if (paramObjDirection == OperatePlaneFlags.PlaneFlagMinY)
                        {
                            resDirection = OperatePlaneFlags.PlaneFlagMaxY;
                        }
                        else if (paramObjDirection == OperatePlaneFlags.PlaneFlagMaxY)
                        {
                            resDirection = OperatePlaneFlags.PlaneFlagMinY;
                        }

                        if (paramObjArrowFace == OperatePlaneFlags.PlaneFlagMinY)
                        {
                            resArrowFace = OperatePlaneFlags.PlaneFlagMaxY;
                        }
                        else if (paramObjArrowFace == OperatePlaneFlags.PlaneFlagMaxY)
                        {
                            resArrowFace = OperatePlaneFlags.PlaneFlagMinY;
                        }

                        if (paramObjCurFace == OperatePlaneFlags.PlaneFlagMinY)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagMaxY;
                        }
                        else if (paramObjCurFace == OperatePlaneFlags.PlaneFlagMaxY)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagMinY;
                        }
                    }
                    break;
                #endregion
                #region 正反镜像
                // For z_0_Plane only CurFace swaps Top and Bottom. Direction and ArrowFace are
                // returned as they came in.
                case MirrorPlane.z_0_Plane:
                    {
                        if (paramObjCurFace == OperatePlaneFlags.PlaneFlagTop)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagBottom;
                        }
                        else if (paramObjCurFace == OperatePlaneFlags.PlaneFlagBottom)
                        {
                            resCurFace = OperatePlaneFlags.PlaneFlagTop;
                        }
                    }
                    break;
                default:
                    {
                        break;
                    }
                    #endregion
            }
            // The tuple order is (CurFace, Direction, ArrowFace), and callers read Item1 to Item3
            // in that order.
            return new Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags>(resCurFace, resDirection, resArrowFace);
        }

        /// <summary>
        /// 镜面功能 ： 更新参数对象 -》属性编辑框里面的 拉延方向
        /// </summary>
        /// <param name="mirrorPlane"></param>
        /// <param name="paramObjDirection"></param>
        /// <returns></returns>
        static OperatePlaneFlags UpdateFaceDirectionMirrorResult(MirrorPlane mirrorPlane, OperatePlaneFlags paramObjDirection)
        {
            // Maps a single flag. X and Y planes swap their Min/Max pair, and z_0_Plane swaps Top
            // and Bottom. This is the same mapping as MirrorSingleFace, and it is used here for
            // each hinge hole's face.
            var ret = paramObjDirection;
            switch (mirrorPlane)
            {
                #region 这里默认镜像是左右镜像的，这种情况下，上下的2个面不处理
                case MirrorPlane.x_0_Plane:
                    {
                        if (paramObjDirection == OperatePlaneFlags.PlaneFlagMinX)
                        {
                            ret = OperatePlaneFlags.PlaneFlagMaxX;
                        }
                        else if (paramObjDirection == OperatePlaneFlags.PlaneFlagMaxX)
                        {
                            ret = OperatePlaneFlags.PlaneFlagMinX;
                        }
                    }
                    break;
                #endregion
                #region 上下镜像
                case MirrorPlane.y_0_Plane:
                    {
                        //按下面坐标系去转换
                        //↑：y
                        //→：x
                        if (paramObjDirection == OperatePlaneFlags.PlaneFlagMinY)
                        {
                            ret = OperatePlaneFlags.PlaneFlagMaxY;
                        }
                        else if (paramObjDirection == OperatePlaneFlags.PlaneFlagMaxY)
                        {
                            ret = OperatePlaneFlags.PlaneFlagMinY;
                        }
                    }
                    break;
                #endregion
                #region 正反镜像
                case MirrorPlane.z_0_Plane:
                    {
                        if (paramObjDirection == OperatePlaneFlags.PlaneFlagTop)
                        {
                            ret = OperatePlaneFlags.PlaneFlagBottom;
                        }
                        else if (paramObjDirection == OperatePlaneFlags.PlaneFlagBottom)
                        {
                            ret = OperatePlaneFlags.PlaneFlagTop;
                        }
                    }
                    break;
                default:
                    {
                        break;
                    }
                    #endregion
            }
            return ret;
        }

        /// <summary>
        /// 单个面 -》旋转
        /// </summary>
        /// <param name="rotateOperateType"></param>
        /// <param name="rAngle"></param>
        /// <param name="itemOperatePlane"></param>
        /// <returns></returns>
        static OperatePlaneFlags RatateSingleFace(OperatePlaneFlags rotateOperateType, double rAngle, OperatePlaneFlags itemOperatePlane)
        {
            // PlaneFlagNone is only a starting value, because every branch below overwrites it.
            OperatePlaneFlags ret = OperatePlaneFlags.PlaneFlagNone;
            // The angle is in radians and compared with π. Example: 3π/2 takes the 270-degree
            // helper, π/2 takes the 90-degree helper, and any value below π, zero included, also
            // takes the 90-degree helper.
            if (rAngle > Math.PI)
            {
                ret = ChangeOtherOperateTypeBy270D(rotateOperateType, itemOperatePlane);
            }
            else if (rAngle < Math.PI)
            {
                ret = ChangeOtherOperateTypeBy90D(rotateOperateType, itemOperatePlane);
            }
            else//180度
            {
                // Reached only when rAngle equals Math.PI exactly, which selects the 180-degree
                // helper.
                ret = ChangeOtherOperateType(rotateOperateType, itemOperatePlane);
            }
            return ret;
        }

        /// <summary>
        /// 镜面功能 ： 更新参数对象 -》属性编辑框里面的 主面（ 操作平面），方向（正方向），箭头面
        /// </summary>
        /// <param name="oldSingleFace"></param>
        /// <param name="mirrorPlane"></param>
        /// <returns></returns>
        static OperatePlaneFlags MirrorSingleFace(OperatePlaneFlags oldSingleFace, MirrorPlane mirrorPlane)
        {
            // Same flag mapping as UpdateFaceDirectionMirrorResult: x_0 swaps MinX/MaxX, y_0 swaps
            // MinY/MaxY and z_0 swaps Top/Bottom. Every other flag is returned unchanged.
            OperatePlaneFlags res = oldSingleFace;
            switch (mirrorPlane)
            {
                #region 这里默认镜像是左右镜像的，这种情况下，上下的2个面不处理
                case MirrorPlane.x_0_Plane:
                    {
                        if (oldSingleFace == OperatePlaneFlags.PlaneFlagMinX)
                        {
                            res = OperatePlaneFlags.PlaneFlagMaxX;
                        }
                        else if (oldSingleFace == OperatePlaneFlags.PlaneFlagMaxX)
                        {
                            res = OperatePlaneFlags.PlaneFlagMinX;
                        }
                    }
                    break;
                #endregion
                #region 上下镜像
                case MirrorPlane.y_0_Plane:
                    {
                        //按下面坐标系去转换
                        //↑：y
                        //→：x
                        if (oldSingleFace == OperatePlaneFlags.PlaneFlagMinY)
                        {
                            res = OperatePlaneFlags.PlaneFlagMaxY;
                        }
                        else if (oldSingleFace == OperatePlaneFlags.PlaneFlagMaxY)
                        {
                            res = OperatePlaneFlags.PlaneFlagMinY;
                        }
                    }
                    break;
                #endregion
                #region 正反镜像
                case MirrorPlane.z_0_Plane:
                    {
                        if (oldSingleFace == OperatePlaneFlags.PlaneFlagTop)
                        {
                            res = OperatePlaneFlags.PlaneFlagBottom;
                        }
                        else if (oldSingleFace == OperatePlaneFlags.PlaneFlagBottom)
                        {
                            res = OperatePlaneFlags.PlaneFlagTop;
                        }
                    }
                    break;
                default:
                    {
                        break;
                    }
                    #endregion
            }
            return res;
        }
        /// <summary>
        /// 镜像斜旋槽
        /// </summary>
        /// <param name="oldObliqueSlots"></param>
        /// <param name="mirrorPlane"></param>
        /// <param name="panel"></param>
        /// <param name="refPtV"></param>
        /// <returns></returns>
        static List<CBaseObliqueSlot> MirrorObliqueSlots(List<CBaseObliqueSlot> oldObliqueSlots, MirrorPlane mirrorPlane, CBasePanel panel, Vector3 refPtV)
        {
            // A new list is filled, but the slots' parameter objects are changed in place. Nothing
            // here deep-copies them.
            List<CBaseObliqueSlot> res = new List<CBaseObliqueSlot>();
            foreach (CBaseObliqueSlot item in oldObliqueSlots)
            {
                // ParamObj is the live object of the input slot, so the mirrored faces and
                // hypotenuse points are written back into the original item too.
                var paramObj = item.ParamObj;
                //镜像修改发生变化的属性后,重新计算
                var mirroredFaces = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                paramObj.CurFace = mirroredFaces.Item1;
                paramObj.Direction = mirroredFaces.Item2;
                paramObj.ArrowFace = mirroredFaces.Item3;

                // Only slots with a user-defined hypotenuse have stored points to reflect about
                // refPtV. The others are expected to get their edge back from the rebuild below.
                if (paramObj.IsHypotenuseCustomize)
                {
                    paramObj.HypotenuseStartEndPoint = UpdateHypotenusePoints(mirrorPlane, refPtV, paramObj.HypotenuseStartEndPoint);
                }
                bool canCreate = true;
                // The slot is rebuilt from the mirrored parameters and the panel. The original
                // item is passed in as well, and canCreate starts as true so that only the builder
                // can turn it off.
                var slot = ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(paramObj, panel, ref canCreate, item);
                // Slots whose rebuild reports failure through canCreate are dropped, so the result list
                // can be shorter than the input.
                if (canCreate)
                {
                    // The mirror suffix is applied to the rebuilt slot before it is added.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(slot, true);
                    res.Add(slot);

                }
            }
            return res;
        }


        /// <summary>
        /// 镜像拉手孔
        /// </summary>
        /// <param name="oldDoorHandles"></param>
        /// <param name="refPtV"></param>
        /// <param name="mirrorPlane"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        static List<CBaseDoorHandle> MirrorDoorHandles(List<CBaseDoorHandle> oldDoorHandles, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            // As with oblique slots, item.ParamObj is mirrored in place. The geometry comes from
            // rebuilding against the panel, not from mirroring coordinates directly.
            List<CBaseDoorHandle> res = new List<CBaseDoorHandle>();
            foreach (CBaseDoorHandle item in oldDoorHandles)
            {

                var paramObj = item.ParamObj;
                //镜像修改发生变化的属性后,重新计算
                var mirroredFaces = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                paramObj.CurFace = mirroredFaces.Item1;
                paramObj.Direction = mirroredFaces.Item2;
                paramObj.ArrowFace = mirroredFaces.Item3;
                // The handle is rebuilt from the mirrored parameters, and every input produces one
                // output because no create flag is checked.
                var door_handle = ParamToDoorHandle.GetDoorHandleFromParam(panel, paramObj, item);
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(door_handle, true);
                res.Add(door_handle);
            }
            return res;
        }

        /// <summary>
        /// 镜像门铰链
        /// </summary>
        /// <param name="oldDoorGemels"></param>
        /// <param name="refPtV"></param>
        /// <param name="mirrorPlane"></param>
        /// <returns></returns>
        static List<CBaseDoorGemel> MirrorDoorGemels(List<CBaseDoorGemel> oldDoorGemels, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            // Unlike handles and slots, each gemel is deep-copied first, so the input list and its
            // parameter objects stay untouched.
            List<CBaseDoorGemel> res = new List<CBaseDoorGemel>();
            foreach (CBaseDoorGemel item in oldDoorGemels)
            {

                CBaseDoorGemel newGemel = ObjectHelper.DeepCopy(item);
                var paramObj = newGemel.ParamObj;
                //镜像修改发生变化的属性后,重新计算
                var mirroredFaces = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                paramObj.CurFace = mirroredFaces.Item1;
                paramObj.Direction = mirroredFaces.Item2;
                paramObj.ArrowFace = mirroredFaces.Item3;
                // OperatePlane on the copy follows the mirrored CurFace, so the plane shown
                // matches the flipped parameters.
                newGemel.OperatePlane = paramObj.CurFace;
                // The single GemelHole is wrapped in a list so the list-based MirrorHoles can be
                // reused. First() then takes the result back out, and it throws if that list comes
                // back empty.
                List<CBaseHole> gemelHoles = new List<CBaseHole>() { newGemel.GemelHole };
                newGemel.GemelHole = MirrorHoles(gemelHoles, refPtV, mirrorPlane).First();
                // The screw holes are mirrored as a list with the same reference point and plane
                // as the main hole.
                newGemel.ScrewHoleList = MirrorHoles(newGemel.ScrewHoleList, refPtV, mirrorPlane);

                ObjCollectionUtil.RatateMirrorCamObjectSuffix(newGemel, true);
                res.Add(newGemel);
            }
            return res;
        }

        /// <summary>
        /// 镜像门锁孔
        /// </summary>
        /// <param name="oldDoorKeyHoles"></param>
        /// <param name="refPtV"></param>
        /// <param name="mirrorPlane"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        static List<CBaseDoorKeyHole> MirrorDoorKeyHoles(List<CBaseDoorKeyHole> oldDoorKeyHoles, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            // Each key hole is deep-copied before its parameters are mirrored, so the input
            // objects keep their old faces.
            List<CBaseDoorKeyHole> res = new List<CBaseDoorKeyHole>();
            foreach (CBaseDoorKeyHole item in oldDoorKeyHoles)
            {


                CBaseDoorKeyHole newKeyHole = ObjectHelper.DeepCopy(item);
                var paramObj = newKeyHole.ParamObj;
                //镜像修改发生变化的属性后,重新计算
                var mirroredFaces = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                paramObj.CurFace = mirroredFaces.Item1;
                paramObj.Direction = mirroredFaces.Item2;
                paramObj.ArrowFace = mirroredFaces.Item3;
                // The placement direction goes through GetPlaceDirectionMirror with an angle of π
                // together with the mirror plane.
                paramObj.PlacementDirection = GetPlaceDirectionMirror(Math.PI, mirrorPlane, paramObj.PlacementDirection);
                // The copy is replaced by what GetEditDoorKeyHoleFromParam rebuilds from the
                // mirrored parameters, with the copy passed in as its base object.
                newKeyHole = ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel, newKeyHole.ParamObj, newKeyHole);


                ObjCollectionUtil.RatateMirrorCamObjectSuffix(newKeyHole, true);
                res.Add(newKeyHole);
            }
            return res;
        }

        /// <summary>
        /// 镜像门铰链
        /// </summary>
        /// <param name="oldDoorHinges"></param>
        /// <param name="refPtV"></param>
        /// <param name="mirrorPlane"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        static List<CBaseDoorHinge> MirrorDoorHinges(List<CBaseDoorHinge> oldDoorHinges, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            // Each hinge is deep-copied. Its sub-hole list is then mirrored from the original
            // item's list, not from the copy's, and the result is stored on the copy.
            List<CBaseDoorHinge> res = new List<CBaseDoorHinge>();
            foreach (CBaseDoorHinge item in oldDoorHinges)
            {
                CBaseDoorHinge newHinge = ObjectHelper.DeepCopy(item);
                var paramObj = newHinge.ParamObj;
                //镜像修改发生变化的属性后,重新计算
                var mirroredFaces = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                paramObj.CurFace = mirroredFaces.Item1;
                paramObj.Direction = mirroredFaces.Item2;
                paramObj.ArrowFace = mirroredFaces.Item3;
                //镜像4个门铰链孔方位元组
                if (paramObj.Holes != null && paramObj.Holes.Count > 0)
                {
                    foreach (var item2 in paramObj.Holes)
                    {
                        // Each hinge hole's own face is mapped with the single-flag helper, so in
                        // a z_0 mirror its Top/Bottom swaps, unlike the hinge's Direction and
                        // ArrowFace.
                        item2.CurFace = UpdateFaceDirectionMirrorResult(mirrorPlane, item2.CurFace);
                    }
                }
                //镜像子孔集合
                newHinge.SubHoleList = MirrorHoles(item.SubHoleList, refPtV, mirrorPlane);
                // The machining face is mirrored separately from CurFace, and it decides below
                // which face is shown.
                paramObj.CurMachiningFace = MirrorSingleFace(paramObj.CurMachiningFace, mirrorPlane);
                //设置显示的加工面
                newHinge.OperatePlane = paramObj.CurFace;
                //假如门铰链是末端加工的，显示门铰链的沉头外孔所在的面：
                if (paramObj.CurMachiningFace == OperatePlaneFlags.PlaneFlagTop || paramObj.CurMachiningFace == OperatePlaneFlags.PlaneFlagBottom)
                {
                    // A hinge machined on the top or bottom end shows that face instead of
                    // CurFace.
                    newHinge.OperatePlane = paramObj.CurMachiningFace;
                }

                // Ribbon and straight hinges are rebuilt from the mirrored parameters, and the
                // copy itself is dropped. The builder receives the original item and an empty
                // string.
                if (newHinge.ParamObj.HingeType == HingeTypeEnum.RibbonHingeHole || newHinge.ParamObj.HingeType == HingeTypeEnum.StraightHingeHole)
                {
                    var door_hinge = ParamToDoorHinge.GetDoorHingeFromParamSub(paramObj, panel, "", item);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(door_hinge, true);
                    res.Add(door_hinge);
                }
                else
                {
                    // Other hinge types keep the copy. A rectangular hinge also has its outer slot
                    // and both inner slots mirrored one at a time, each wrapped in a one-element
                    // list, with First() taking the result back out.
                    if (newHinge.ParamObj.HingeType == HingeTypeEnum.RectHingeHole)
                    {
                        newHinge.HingeSlotOut = MirrorSlotLs(new List<CBaseSlot>() { newHinge.HingeSlotOut }, refPtV, mirrorPlane).First();
                        newHinge.HingeSlotInner = MirrorSlotLs(new List<CBaseSlot>() { newHinge.HingeSlotInner }, refPtV, mirrorPlane).First();
                        newHinge.HingeSlotInner2 = MirrorSlotLs(new List<CBaseSlot>() { newHinge.HingeSlotInner2 }, refPtV, mirrorPlane).First();
                    }
                    // The suffix is applied on both paths just before the hinge is added, so every
                    // input hinge produces exactly one output.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newHinge, true);
                    res.Add(newHinge);
                }


            }
            return res;
        }
        /// <summary>
        /// 是否为铣槽L点
        /// </summary>
        /// <param name="millings">铣槽</param>
        /// <param name="curPtV">当前点坐标值</param>
        /// <returns></returns>
        public static bool IsMillingLPoint(List<CBaseMilling> millings, Vector3 curPtV)
        {
            // The ID and index are reset to −1 first, so a false return leaves them marking "no
            // hit". DirXMaxLen, DirYMaxLen and GuIdCode are not reset and may still hold values
            // from an earlier call.
            CHoleVar.LRCornerParam.HitMillingID = -1;
            CHoleVar.LRCornerParam.HitMillingPtVIndex = -1;
            foreach (var item in millings)
            {
                // Millings with fewer than two vertices are skipped, because the neighbour lookups
                // below need index i + 1 at index 0.
                if (item.Vertexes.Count >= 2)
                {
                    LwPolylineVertex pointPreV = null;
                    LwPolylineVertex curPointV = null;
                    LwPolylineVertex pointNextV = null;
                    // The outline is treated as closed: index 0's previous vertex is the last one,
                    // and the last index's next vertex is index 0. With exactly two vertices, both
                    // neighbours of index 0 are vertex 1.
                    for (int i = 0; i < item.Vertexes.Count; i++)
                    {
                        curPointV = item.Vertexes[i];
                        if (i == 0)
                        {
                            pointPreV = item.Vertexes[item.Vertexes.Count - 1];
                            pointNextV = item.Vertexes[i + 1];
                        }
                        else if (i == item.Vertexes.Count - 1)
                        {
                            pointPreV = item.Vertexes[i - 1];
                            pointNextV = item.Vertexes[0];
                        }
                        else
                        {
                            pointPreV = item.Vertexes[i - 1];
                            pointNextV = item.Vertexes[i + 1];
                        }

                        // The point matches a vertex when both X and Y are within PointPrecision,
                        // inclusive. A vertex that matches but fails the L test falls through to
                        // later vertices and later millings.
                        if (Math.Abs(curPointV.Position.X - curPtV.X) <= CHoleVar.PointPrecision)
                        {
                            if (Math.Abs(curPointV.Position.Y - curPtV.Y) <= CHoleVar.PointPrecision)
                            {
                                //查找到点是面板的第n-1个点
                                if (i == item.Vertexes.Count - 1)
                                {
                                    // At the last vertex, the previous vertex's bulge describes
                                    // the segment coming into this point, as with DXF lightweight
                                    // polylines. If that segment is an arc, the point is not
                                    // counted as an L point.
                                    if (Math.Abs(pointPreV.Bulge) > CHoleVar.BulgePrecision)
                                    {
                                        continue;
                                    }

                                    // At the last vertex a hit needs only one straight edge, from
                                    // the previous vertex, running along an axis. No edge lengths
                                    // are recorded on this path.
                                    if (Math.Abs(curPointV.Position.X - pointPreV.Position.X) < CHoleVar.PointPrecision)
                                    {
                                        CHoleVar.LRCornerParam.HitMillingID = 1;
                                        CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                        CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                        return true;
                                    }
                                    else if (Math.Abs(curPointV.Position.Y - pointPreV.Position.Y) < CHoleVar.PointPrecision)
                                    {
                                        CHoleVar.LRCornerParam.HitMillingID = 1;
                                        CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                        CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                        return true;
                                    }
                                }
                                //查找到点是面板的第0个点
                                else if (i == 0)
                                {
                                    // At index 0, the vertex's own bulge describes the outgoing
                                    // segment to vertex 1. An arc there rejects the point.
                                    if (Math.Abs(curPointV.Bulge) > CHoleVar.BulgePrecision)
                                    {
                                        continue;
                                    }

                                    // An outgoing edge along the Y axis (same X as the next
                                    // vertex) sets DirXMaxLen. The length stored is the distance
                                    // between the previous and next vertices, not from the hit
                                    // point.
                                    if (Math.Abs(curPointV.Position.X - pointNextV.Position.X) < CHoleVar.PointPrecision)
                                    {
                                        CHoleVar.LRCornerParam.DirXMaxLen = (float)netDxf.Vector2.Distance(pointPreV.Position, pointNextV.Position);
                                        CHoleVar.LRCornerParam.HitMillingID = 1;
                                        CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                        CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                        return true;
                                    }
                                    else if (Math.Abs(curPointV.Position.Y - pointNextV.Position.Y) < CHoleVar.PointPrecision)
                                    {
                                        // An outgoing edge along the X axis sets DirYMaxLen, also
                                        // measured from the previous vertex to the next one.
                                        CHoleVar.LRCornerParam.DirYMaxLen = (float)netDxf.Vector2.Distance(pointPreV.Position, pointNextV.Position);
                                        CHoleVar.LRCornerParam.HitMillingID = 1;
                                        CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                        CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                        return true;
                                    }
                                }
                                else
                                {
                                    // An inner vertex needs both adjacent segments to be straight.
                                    // The previous bulge covers the incoming segment and the
                                    // vertex's own bulge covers the outgoing one.
                                    if (Math.Abs(pointPreV.Bulge) > CHoleVar.BulgePrecision || Math.Abs(curPointV.Bulge) > CHoleVar.BulgePrecision)
                                    {
                                        continue;
                                    }

                                    // First L orientation: same X as the previous vertex and same
                                    // Y as the next. Example: cur (100,100), prev (100,300), next
                                    // (400,100) gives DirXMaxLen 200 from the prev edge and
                                    // DirYMaxLen 300 from the next edge.
                                    if (Math.Abs(curPointV.Position.X - pointPreV.Position.X) < CHoleVar.PointPrecision)
                                    {
                                        if (Math.Abs(curPointV.Position.Y - pointNextV.Position.Y) < CHoleVar.PointPrecision)
                                        {
                                            // In this orientation DirXMaxLen is the length of the
                                            // edge that shares X, and DirYMaxLen is the length of
                                            // the edge that shares Y.
                                            CHoleVar.LRCornerParam.DirXMaxLen = (float)netDxf.Vector2.Distance(curPointV.Position, pointPreV.Position);
                                            CHoleVar.LRCornerParam.DirYMaxLen = (float)netDxf.Vector2.Distance(curPointV.Position, pointNextV.Position);
                                            CHoleVar.LRCornerParam.HitMillingID = 1;
                                            CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                            CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                            return true;
                                        }
                                    }
                                    // Mirror orientation: same X as the next vertex and same Y as
                                    // the previous. The lengths are assigned the same way, taken
                                    // from the matching edges.
                                    if (Math.Abs(curPointV.Position.X - pointNextV.Position.X) < CHoleVar.PointPrecision)
                                    {
                                        if (Math.Abs(curPointV.Position.Y - pointPreV.Position.Y) < CHoleVar.PointPrecision)
                                        {
                                            CHoleVar.LRCornerParam.DirXMaxLen = (float)netDxf.Vector2.Distance(curPointV.Position, pointNextV.Position);
                                            CHoleVar.LRCornerParam.DirYMaxLen = (float)netDxf.Vector2.Distance(curPointV.Position, pointPreV.Position);
                                            CHoleVar.LRCornerParam.HitMillingID = 1;
                                            CHoleVar.LRCornerParam.GuIdCode = item.GuIdCode;
                                            CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // False means no milling vertex matched as an L point. The ID and index then stay at
            // −1.
            return false;
        }

        /// <summary>
        /// 是不是面板角点
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curPtV"></param>
        /// <returns></returns>
        public static bool IsPanelCorner(CBasePanel panel, Vector3 curPtV)
        {
            // The same reset as in IsMillingLPoint. A hit here writes ID 0 to mark the panel
            // outline, not a milling.
            CHoleVar.LRCornerParam.HitMillingID = -1;
            CHoleVar.LRCornerParam.HitMillingPtVIndex = -1;
            // These are netDxf Vector2 values. Their fields are overwritten for each vertex before
            // they are read.
            Vector2 pointPreV = Vector2.NaN;
            Vector2 curPointV = Vector2.NaN;
            Vector2 pointNextV = Vector2.NaN;
            for (int i = 0; i < panel.Vertexes.Count; i++)
            {
                curPointV.X = panel.Vertexes[i].Position.X;
                curPointV.Y = panel.Vertexes[i].Position.Y;
                if (i == 0)
                {
                    // When the closing vertex repeats vertex 0 within PointPrecision, the real
                    // previous vertex of index 0 is the one at Count − 2. Otherwise it is the last
                    // vertex. At least two vertices are required, because index 0 reads vertex 1.
                    if (Vector2.Equals(panel.Vertexes[0].Position, panel.Vertexes[panel.Vertexes.Count - 1].Position, CHoleVar.PointPrecision))
                    {
                        pointPreV.X = panel.Vertexes[panel.Vertexes.Count - 2].Position.X;
                        pointPreV.Y = panel.Vertexes[panel.Vertexes.Count - 2].Position.Y;
                    }
                    else
                    {
                        pointPreV.X = panel.Vertexes[panel.Vertexes.Count - 1].Position.X;
                        pointPreV.Y = panel.Vertexes[panel.Vertexes.Count - 1].Position.Y;
                    }

                    pointNextV.X = panel.Vertexes[i + 1].Position.X;
                    pointNextV.Y = panel.Vertexes[i + 1].Position.Y;
                }
                else if (i == panel.Vertexes.Count - 1)
                {
                    pointPreV.X = panel.Vertexes[i - 1].Position.X;
                    pointPreV.Y = panel.Vertexes[i - 1].Position.Y;

                    pointNextV.X = panel.Vertexes[0].Position.X;
                    pointNextV.Y = panel.Vertexes[0].Position.Y;
                }
                else
                {
                    pointPreV.X = panel.Vertexes[i - 1].Position.X;
                    pointPreV.Y = panel.Vertexes[i - 1].Position.Y;

                    pointNextV.X = panel.Vertexes[i + 1].Position.X;
                    pointNextV.Y = panel.Vertexes[i + 1].Position.Y;
                }
                // The match here uses a strict comparison with PointPrecision, unlike the
                // inclusive test in the L-point searches. No bulge is checked, so any matching
                // vertex returns true, and the first match in index order wins.
                if (Math.Abs(curPointV.X - curPtV.X) < CHoleVar.PointPrecision)
                {
                    if (Math.Abs(curPointV.Y - curPtV.Y) < CHoleVar.PointPrecision)
                    {
                        // Each of the four checks records the length of the edge that runs along
                        // one axis from the hit point. Example: at (0,0) with previous (0,500) and
                        // next (300,0), the first check sets DirYMaxLen = 500 and the fourth sets
                        // DirXMaxLen = 300. Checks that do not match leave the value from an
                        // earlier call in place.
                        if (Math.Abs(curPointV.X - pointPreV.X) < CHoleVar.PointPrecision && Math.Abs(curPointV.Y - pointPreV.Y) > CHoleVar.PointPrecision)
                        {
                            CHoleVar.LRCornerParam.DirYMaxLen = (float)Vector2.Distance(curPointV, pointPreV);
                        }
                        if (Math.Abs(curPointV.X - pointNextV.X) < CHoleVar.PointPrecision && Math.Abs(curPointV.Y - pointNextV.Y) > CHoleVar.PointPrecision)
                        {
                            CHoleVar.LRCornerParam.DirYMaxLen = (float)Vector2.Distance(curPointV, pointNextV);
                        }
                        if (Math.Abs(curPointV.X - pointPreV.X) > CHoleVar.PointPrecision && Math.Abs(curPointV.Y - pointPreV.Y) < CHoleVar.PointPrecision)
                        {
                            CHoleVar.LRCornerParam.DirXMaxLen = (float)Vector2.Distance(curPointV, pointPreV);
                        }
                        if (Math.Abs(curPointV.X - pointNextV.X) > CHoleVar.PointPrecision && Math.Abs(curPointV.Y - pointNextV.Y) < CHoleVar.PointPrecision)
                        {
                            CHoleVar.LRCornerParam.DirXMaxLen = (float)Vector2.Distance(curPointV, pointNextV);
                        }
                        // ID 0 and the vertex index are set whether or not any axis-aligned edge
                        // was found. In that case both lengths may hold values from a previous
                        // call.
                        CHoleVar.LRCornerParam.HitMillingID = 0;
                        CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                        return true;
                    }
                }
            }
            // False leaves the ID and index at −1 and the lengths as they were.
            return false;
        }


        /// <summary>
        /// 是不是面板角点
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curPtV"></param>
        /// <returns></returns>
        public static bool IsPanelVertex(CBasePanel panel, Vector2 curPtV)
        {
            // Only the bounding box is used: the point must lie within a fixed 0.00005 of MinX or
            // MaxX and of MinY or MaxY. For a 0..600 by 0..400 panel, (600,0) is true and
            // (600,200) is false. No shared state is touched.
            if (Math.Abs(curPtV.X - panel.MinX) < 0.00005 || Math.Abs(curPtV.X - panel.MaxX) < 0.00005)//几何世界的x和y都是minmax
            {
                if (Math.Abs(curPtV.Y - panel.MinY) < 0.00005 || Math.Abs(curPtV.Y - panel.MaxY) < 0.00005)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 是不是面板L点
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curPtV"></param>
        /// <returns></returns>
        public static bool IsPanelLPoint(CBasePanel panel, Vector3 curPtV)
        {
            // Only the index is reset here, not HitMillingID, so after a false return the ID still
            // holds whatever an earlier call left.
            CHoleVar.LRCornerParam.HitMillingPtVIndex = -1;
            LwPolylineVertex pointPreV = null;
            LwPolylineVertex curPointV = null;
            LwPolylineVertex pointNextV = null;
            for (int i = 0; i < panel.Vertexes.Count; i++)
            {
                curPointV = panel.Vertexes[i];
                if (i == 0)
                {
                    // Index 0 always takes vertex Count − 2 as its previous vertex, without the
                    // closing-vertex check used in IsPanelCorner. With only two vertices, that is
                    // vertex 0 itself.
                    pointPreV = panel.Vertexes[panel.Vertexes.Count - 2];
                    pointNextV = panel.Vertexes[i + 1];
                }
                else if (i == panel.Vertexes.Count - 1)
                {
                    // At the last index the previous vertex is the one just before it.
                    pointPreV = panel.Vertexes[i - 1];
                    pointNextV = panel.Vertexes[0];
                }
                else
                {
                    pointPreV = panel.Vertexes[i - 1];
                    pointNextV = panel.Vertexes[i + 1];
                }

                if (Math.Abs(curPointV.Position.X - curPtV.X) <= CHoleVar.PointPrecision)
                {
                    if (Math.Abs(curPointV.Position.Y - curPtV.Y) <= CHoleVar.PointPrecision)
                    {
                        //查找到点是面板的第n-1个点
                        if (i == panel.Vertexes.Count - 1)
                        {
                            // At the last vertex, an arc arriving from the previous vertex rules
                            // the point out. The search then continues, so a closing vertex that
                            // repeats index 0 is not tested again here.
                            if (Math.Abs(pointPreV.Bulge) > CHoleVar.BulgePrecision)
                            {
                                continue;
                            }
                            // At the last index one axis-aligned edge from the previous vertex is
                            // enough. A match sets ID 0 and the index but records no edge lengths.
                            if (Math.Abs(curPointV.Position.X - pointPreV.Position.X) < CHoleVar.PointPrecision ||
                                Math.Abs(curPointV.Position.Y - pointPreV.Position.Y) < CHoleVar.PointPrecision)
                            {
                                CHoleVar.LRCornerParam.HitMillingID = 0;
                                CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                return true;
                            }
                        }
                        //查找到点是面板的第0个点
                        else if (i == 0)
                        {
                            // At index 0 the vertex's own bulge covers the outgoing segment, and
                            // an arc there skips the point.
                            if (Math.Abs(curPointV.Bulge) > CHoleVar.BulgePrecision)
                            {
                                continue;
                            }

                            // Index 0 needs only the outgoing edge to be vertical or horizontal,
                            // matching the single-edge rule used at the last index.
                            if (Math.Abs(curPointV.Position.X - pointNextV.Position.X) < CHoleVar.PointPrecision ||
                                Math.Abs(curPointV.Position.Y - pointNextV.Position.Y) < CHoleVar.PointPrecision)
                            {
                                CHoleVar.LRCornerParam.HitMillingID = 0;
                                CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                return true;
                            }
                        }
                        else
                        {
                            // Inner vertices with an arc on either side are skipped, because an L
                            // point is defined here only by two straight edges.
                            if (Math.Abs(pointPreV.Bulge) > CHoleVar.BulgePrecision || Math.Abs(curPointV.Bulge) > CHoleVar.BulgePrecision)
                            {
                                continue;
                            }

                            // This is the same two-orientation L test as in IsMillingLPoint.
                            // Example: cur (0,200), prev (0,0), next (300,200) matches the first
                            // form. Nothing records edge lengths or a GuIdCode on this path.
                            if ((Math.Abs(curPointV.Position.X - pointPreV.Position.X) < CHoleVar.PointPrecision &&
                                Math.Abs(curPointV.Position.Y - pointNextV.Position.Y) < CHoleVar.PointPrecision) ||
                                (Math.Abs(curPointV.Position.X - pointNextV.Position.X) < CHoleVar.PointPrecision &&
                                Math.Abs(curPointV.Position.Y - pointPreV.Position.Y) < CHoleVar.PointPrecision))
                            {
                                CHoleVar.LRCornerParam.HitMillingID = 0;
                                CHoleVar.LRCornerParam.HitMillingPtVIndex = i;
                                return true;
                            }
                        }
                    }
                }
            }
            // False means no outline vertex at the point passed the L-point test.
            return false;
        }
    }
}
