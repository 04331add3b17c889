/*
 * Rotates every machining feature on a panel by rebuilding it from its parameters. The single
 * method, RotateObjCollection, looks at each object's type, turns that type's face, direction and
 * arrow settings with the shared face-rotation helpers, and writes the results back into the
 * object's parameter object. A ParamTo… factory then builds a fresh object from the panel, the
 * updated parameters and the old object. Most branches then refresh the object's suffix and append
 * it to a new list. Custom diagrams also have their point coordinates rotated numerically, and
 * through-hole machine ids on skeletal lines are moved to the faces they land on.
 */
using Clipper2Lib;
using System;
using System.Collections.Generic;
using System.Linq;

using netDxf;
using netCore.ParamHelper;


using netToolLib;
using DoorToolManagement;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netModel.Enum;
using netEnum = netModel.Enum;
using Obledex.Phoenix.Localization;

namespace netHole
{
    public partial class CHoleMath
    {
        #region 旋转对象处理
        /// <summary>
        /// Returns a new list rather than editing oldBaseCamObject. An object whose ObjectType
        /// matches none of the branches below is not carried into the result, and neither is a
        /// special slot of an unhandled slot or hinge type. ObjectType must agree with the runtime
        /// class, because each branch casts with "as" and then reads ParamObj straight away; a
        /// mismatch gives null and a NullReferenceException. delPtV is only used by the custom
        /// diagram branch, and normal is used directly only by the window blind, waist dowel and
        /// custom diagram branches.
        /// </summary>
        private static List<BaseCamObject> RotateObjCollection(List<BaseCamObject> oldBaseCamObject, Vector3 normal, double rAngle, Vector3 delPtV, CBasePanel panel)
        {
            // Rebuilt objects are collected here in input order, one per handled input at most.
            List<BaseCamObject> newList = new List<BaseCamObject>();
            // The axis is derived once from the normal and reused by every face update in the
            // loop, so all features are turned about the same axis.
            OperatePlaneFlags rotateAxis = GetRotateAxis(normal);
            // Each branch below follows the same order: rotate faces in ParamObj first, then
            // rebuild from that ParamObj. The factories read the faces while they build, so the
            // updates must come first.
            foreach (var camObject in oldBaseCamObject)
            {
                // Template holes are rebuilt through the door-hole factory; a null rebuild is
                // skipped so no null entry reaches the list.
                if (camObject.ObjectType == CamObjectType.TemplateHole)
                {
                    CBaseDoorHole tmpHoleObj = camObject as CBaseDoorHole;
                    BaseParam3D paramObj = tmpHoleObj.ParamObj;
                    // Item1, Item2 and Item3 of the result are the new current face, direction and
                    // arrow face, in that order, and they are written back in the same order.
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;
                    // The old object is passed along with the updated parameters, so the factory
                    // can take settings from it that the parameters do not hold.
                    CBaseDoorHole tmpHoleNewObj = ParamToDoorHole.GetDoorHoleFromParam(panel, paramObj, tmpHoleObj);

                    if (tmpHoleNewObj != null)
                    {
                        // The suffix is refreshed only after the rebuild, so the name on the new
                        // object reflects the rotation.
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(tmpHoleNewObj);
                        newList.Add(tmpHoleNewObj);
                    }
                }
                else if (camObject.ObjectType == CamObjectType.DoorHandle)
                {
                    CBaseDoorHandle baseHandleObj = camObject as CBaseDoorHandle;
                    CDoorHandleParam paramObj = baseHandleObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    // Door handles, T and L skeleton boards and universal slots differ from the
                    // template hole only in their factory, and their results are added without a
                    // null check.
                    CBaseDoorHandle newObj = ParamToDoorHandle.GetDoorHandleFromParam(panel, paramObj, baseHandleObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);

                }
                else if (camObject.ObjectType == CamObjectType.SkeletalLine)
                {
                    CBaseSkeletalLine skeletalLineObj = camObject as CBaseSkeletalLine;
                    CSkeletalLineParam paramObj = skeletalLineObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;
                    // A skeletal line with IsLine set is rebuilt directly. Otherwise it is a
                    // through-hole line whose machine ids are tied to faces and must follow the
                    // rotation.
                    if (paramObj.IsLine == true)
                    {
                        CBaseSkeletalLine newObj = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, paramObj, skeletalLineObj);
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                        newList.Add(newObj);
                    }
                    else
                    {
                        // Captures the machine id stored under each of the four through-hole GUID
                        // keys, keyed by the face that key stands for, before the rebuild. Each
                        // key appears at most once in MachineIdDic, so Add never sees a face
                        // twice.
                        var tmpFrontGuid = new Dictionary<OperatePlaneFlags, string>();
                        foreach (var keyId in skeletalLineObj.ParamObj.MachineIdDic.Keys)
                        {
                            if (keyId == MachineStyleEnum.IntersectionThroughHoleFrontGuid)
                            {
                                tmpFrontGuid.Add(OperatePlaneFlags.Front, skeletalLineObj.ParamObj.MachineIdDic[keyId]);
                            }
                            else if (keyId == MachineStyleEnum.IntersectionThroughHoleBackGuid)
                            {
                                tmpFrontGuid.Add(OperatePlaneFlags.Back, skeletalLineObj.ParamObj.MachineIdDic[keyId]);
                            }
                            else if (keyId == MachineStyleEnum.IntersectionThroughHoleLeftGuid)
                            {
                                tmpFrontGuid.Add(OperatePlaneFlags.Left, skeletalLineObj.ParamObj.MachineIdDic[keyId]);
                            }
                            else if (keyId == MachineStyleEnum.IntersectionThroughHoleRightGuid)
                            {
                                tmpFrontGuid.Add(OperatePlaneFlags.Right, skeletalLineObj.ParamObj.MachineIdDic[keyId]);
                            }
                        }
                        // The rebuild must happen before the GUID reassignment below, because the
                        // reassignment writes into the ThroughHandle members of the rebuilt
                        // object.
                        var cBaseSkeletalLine = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, paramObj, skeletalLineObj);
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(cBaseSkeletalLine);
                        newList.Add(cBaseSkeletalLine);
                        // Each captured id moves to the handle on the face its original face
                        // rotates onto. For example, if the rotation maps Left to Right, the id
                        // read from the Left key is stored in ThroughHandleRight. A rotated face
                        // other than these four leaves the id unassigned.
                        foreach (var face in tmpFrontGuid.Keys)
                        {
                            var avalue = tmpFrontGuid[face];
                            // Uses the single-face helper, since only the face itself is being
                            // mapped here and there is no direction or arrow to carry.
                            var newFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, face);
                            if (newFace == OperatePlaneFlags.Front)
                            {
                                cBaseSkeletalLine.ThroughHandleFront.GuIdCode = avalue;
                            }
                            else if (newFace == OperatePlaneFlags.Back)
                            {
                                cBaseSkeletalLine.ThroughHandleBack.GuIdCode = avalue;

                            }
                            else if (newFace == OperatePlaneFlags.Left)
                            {
                                cBaseSkeletalLine.ThroughHandleLeft.GuIdCode = avalue;

                            }
                            else if (newFace == OperatePlaneFlags.Right)
                            {
                                cBaseSkeletalLine.ThroughHandleRight.GuIdCode = avalue;
                            }
                        }
                        // Writes the handle GUIDs back into MachineIdDic so the dictionary matches
                        // the new face layout. Only keys that already exist are updated, so no new
                        // key is ever added and the dictionary keeps its original set of faces.
                        if (cBaseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.IntersectionThroughHoleFrontGuid))
                        {
                            cBaseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.IntersectionThroughHoleFrontGuid] = cBaseSkeletalLine.ThroughHandleFront.GuIdCode;

                        }
                        if (cBaseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.IntersectionThroughHoleBackGuid))
                        {
                            cBaseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.IntersectionThroughHoleBackGuid] = cBaseSkeletalLine.ThroughHandleBack.GuIdCode;

                        }
                        if (cBaseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.IntersectionThroughHoleLeftGuid))
                        {
                            cBaseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.IntersectionThroughHoleLeftGuid] = cBaseSkeletalLine.ThroughHandleLeft.GuIdCode;

                        }
                        if (cBaseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.IntersectionThroughHoleRightGuid))
                        {
                            cBaseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.IntersectionThroughHoleRightGuid] = cBaseSkeletalLine.ThroughHandleRight.GuIdCode;

                        }
                    }
                }
                else if (camObject.ObjectType == CamObjectType.SkeletonBoardT)
                {
                    CBaseSkeletonDoorBoardT skeletonBoardObj = camObject as CBaseSkeletonDoorBoardT;
                    CSkeletonDoorBoardTParam paramObj = skeletonBoardObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    CBaseSkeletonDoorBoardT newObj = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, paramObj, skeletonBoardObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.SkeletonBoardL)
                {
                    CBaseSkeletonDoorBoardL skeletonBoardObj = camObject as CBaseSkeletonDoorBoardL;
                    CSkeletonDoorBoardLParam paramObj = skeletonBoardObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;
                    CBaseSkeletonDoorBoardL newObj = ParamToSkeletalBoardL.GetBoardFromParam(panel, paramObj, skeletonBoardObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.UniversalSlot)
                {
                    CBaseUniversalSlot universalSlotObject = camObject as CBaseUniversalSlot;
                    CUniversalSlotParam paramObj = universalSlotObject.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;
                    CBaseUniversalSlot newObj = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, paramObj, universalSlotObject);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.DoorStraightener)
                {
                    CBaseDoorStraightener doorStraightener = camObject as CBaseDoorStraightener;
                    CDoorStraightenerParam paramObj = doorStraightener.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    // Straighteners have an extra head face that must turn with the rest, using
                    // RatateSingleFace, which takes the axis before the angle.
                    paramObj.ThroughStraiteneHeadFace = RatateSingleFace(rotateAxis, rAngle, paramObj.ThroughStraiteneHeadFace);

                    CBaseDoorStraightener newObj = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, paramObj, doorStraightener);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.DoorLock)
                {
                    CBaseDoorLock CBaseDoorLockObj = camObject as CBaseDoorLock;
                    CDoorLockParam cDoorLockParam = CBaseDoorLockObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, cDoorLockParam.CurFace, cDoorLockParam.Direction, cDoorLockParam.ArrowFace);
                    cDoorLockParam.CurFace = result.Item1;
                    cDoorLockParam.Direction = result.Item2;
                    cDoorLockParam.ArrowFace = result.Item3;

                    // Door locks carry a Z reference face and several sub-feature lists, and each
                    // of these holds its own face that has to be rotated separately from the
                    // lock's main faces.
                    cDoorLockParam.ZReferenceFace = RatateSingleFace(rotateAxis, rAngle, cDoorLockParam.ZReferenceFace);

                    // Each sub-list is guarded for null and empty, so a lock without that kind of
                    // sub-feature passes through unchanged.
                    if (cDoorLockParam.Holes != null && cDoorLockParam.Holes.Count > 0)
                    {
                        for (int i = 0; i < cDoorLockParam.Holes.Count; i++)
                        {
                            cDoorLockParam.Holes[i].CurFace = RatateSingleFace(rotateAxis, rAngle, cDoorLockParam.Holes[i].CurFace);
                        }
                    }
                    if (cDoorLockParam.KeyHoles != null && cDoorLockParam.KeyHoles.Count > 0)
                    {
                        for (int i = 0; i < cDoorLockParam.KeyHoles.Count; i++)
                        {
                            // Key holes and circle slots also have a placement direction that
                            // turns with the face. Rectangular inner slots below have only their
                            // face rotated.
                            cDoorLockParam.KeyHoles[i].CurFace = RatateSingleFace(rotateAxis,
                                rAngle, cDoorLockParam.KeyHoles[i].CurFace);
                            cDoorLockParam.KeyHoles[i].PlacementDirection = GetPlaceDirection(rAngle, rotateAxis,
                                cDoorLockParam.KeyHoles[i].PlacementDirection);
                        }
                    }
                    if (cDoorLockParam.CircleSlots != null && cDoorLockParam.CircleSlots.Count > 0)
                    {
                        for (int i = 0; i < cDoorLockParam.CircleSlots.Count; i++)
                        {
                            cDoorLockParam.CircleSlots[i].CurFace = RatateSingleFace(rotateAxis,
                                rAngle, cDoorLockParam.CircleSlots[i].CurFace);
                            cDoorLockParam.CircleSlots[i].PlacementDirection = GetPlaceDirection(rAngle, rotateAxis,
                                cDoorLockParam.CircleSlots[i].PlacementDirection);

                        }
                    }
                    if (cDoorLockParam.RectInnerSlots != null && cDoorLockParam.RectInnerSlots.Count > 0)
                    {
                        for (int i = 0; i < cDoorLockParam.RectInnerSlots.Count; i++)
                        {
                            cDoorLockParam.RectInnerSlots[i].CurFace = RatateSingleFace(rotateAxis,
                                rAngle, cDoorLockParam.RectInnerSlots[i].CurFace);

                        }
                    }
                    // The lock factory returns a list, and only its first element is kept. An
                    // empty list means the lock is not carried into the result.
                    List<CBaseDoorLock> holeList = ParamToDoorLock.GetDoorLockFromParam(panel, cDoorLockParam, CBaseDoorLockObj, null);
                    if (holeList.Count > 0)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(holeList[0]);
                        newList.Add(holeList[0]);
                    }
                }
                else if (camObject.ObjectType == CamObjectType.DoorCloser)
                {
                    CBaseDoorCloser tmpCloserObj = camObject as CBaseDoorCloser;
                    CDoorCloserParam paramObj = tmpCloserObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    // Door closers also rotate their Z datum face. As with template holes, a null
                    // result from the factory is skipped.
                    paramObj.ZDirDatumFace = RatateSingleFace(rotateAxis, rAngle, paramObj.ZDirDatumFace);

                    CBaseDoorCloser tmpCloserNewObj = ParamToDoorCloser.GetDoorClosersFromParamSub(paramObj, panel, tmpCloserObj);

                    if (tmpCloserNewObj != null)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(tmpCloserNewObj);
                        newList.Add(tmpCloserNewObj);
                    }
                }
                else if (camObject.ObjectType == CamObjectType.HeavenEarthSide)
                {
                    CBaseHeavenEarthSide baseHeavenSideObj = camObject as CBaseHeavenEarthSide;
                    CHeavenEarthSideParam paramObj = baseHeavenSideObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    // The Z middle face of a heaven-earth side is rotated with the same
                    // single-face mapping used elsewhere.
                    paramObj.ZMidFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, paramObj.ZMidFace);

                    CBaseHeavenEarthSide newObj = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, paramObj, baseHeavenSideObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }

                else if (camObject.ObjectType == CamObjectType.HeavenEarthUp)
                {
                    CBaseHeavenEarthUp baseHeavenUpObj = camObject as CBaseHeavenEarthUp;
                    CHeavenEarthUpParam paramObj = baseHeavenUpObj.ParamObj;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = result.Item1;
                    paramObj.Direction = result.Item2;
                    paramObj.ArrowFace = result.Item3;

                    //增加镜像
                    if (Math.Abs(rAngle - Math.PI) > 0.00005)
                    {
                        // The shallow-direction flag flips for every angle except a half turn,
                        // within a tolerance of 0.00005 rad. For example, rAngle = π/2 differs
                        // from π by about 1.5708, so the flag flips; rAngle = π leaves it
                        // unchanged.
                        paramObj.IsXShallowXDir = !paramObj.IsXShallowXDir;
                    }

                    CBaseHeavenEarthUp newObj = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, paramObj, baseHeavenUpObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);
                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.WindowBlind)
                {
                    CBaseWindowBlind baseWindowBlindObj = camObject as CBaseWindowBlind;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, baseWindowBlindObj.ParamObj.CurFace, baseWindowBlindObj.ParamObj.Direction, baseWindowBlindObj.ParamObj.ArrowFace);
                    baseWindowBlindObj.ParamObj.CurFace = result.Item1;
                    baseWindowBlindObj.ParamObj.Direction = result.Item2;
                    baseWindowBlindObj.ParamObj.ArrowFace = result.Item3;
                    // The blind's normal vector is turned about the rotation normal by the same
                    // angle, so the vector follows the panel rotation.
                    baseWindowBlindObj.ParamObj.RotateAngleNormal = MathHelper.RotateAboutAxis(baseWindowBlindObj.ParamObj.RotateAngleNormal, normal, rAngle);
                    // The angle is then recomputed from the whole parameter object, which already
                    // holds the rotated faces and normal. The order of these two lines matters.
                    baseWindowBlindObj.ParamObj.RotateAngle = ParamToWindowBlind.GetRotateAngleFromVector3(baseWindowBlindObj.ParamObj);
                    CWindowBlindParam paramObj = baseWindowBlindObj.ParamObj;
                    CBaseWindowBlind newObj = ParamToWindowBlind.GetWindowBlindFromParam(panel, paramObj, baseWindowBlindObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);

                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.WaistDowel)
                {
                    CBaseWaistDowel baseWaistDowelObj = camObject as CBaseWaistDowel;
                    // For waist dowels the first face slot is ZDirDatumFace, not CurFace, so the
                    // result's Item1 is written back to ZDirDatumFace. CurFace is rotated on its
                    // own below.
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, baseWaistDowelObj.ParamObj.ZDirDatumFace, baseWaistDowelObj.ParamObj.Direction, baseWaistDowelObj.ParamObj.ArrowFace);
                    baseWaistDowelObj.ParamObj.ZDirDatumFace = result.Item1;
                    baseWaistDowelObj.ParamObj.Direction = result.Item2;
                    baseWaistDowelObj.ParamObj.ArrowFace = result.Item3;
                    // The oblique plane face turns with the other faces.
                    baseWaistDowelObj.ParamObj.ObliquePlaneFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, baseWaistDowelObj.ParamObj.ObliquePlaneFace);
                    // The original CurFace is kept so the code can tell below whether the rotation
                    // moved the dowel to another face.
                    OperatePlaneFlags curFace = baseWaistDowelObj.ParamObj.CurFace;
                    baseWaistDowelObj.ParamObj.CurFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, curFace);
                    // On the Up face, both tenon normals are rotated as vectors and their angles
                    // recomputed from the new CurFace and Direction. This is why CurFace and
                    // Direction are updated before this block.
                    if (baseWaistDowelObj.ParamObj.CurFace == OperatePlaneFlags.Up)
                    {
                        baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngleNormal = MathHelper.RotateAboutAxis(baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngleNormal, normal, rAngle);
                        baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngleNormal = MathHelper.RotateAboutAxis(baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngleNormal, normal, rAngle);
                        baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngle = ParamToWaistDowel.GetRotateAngleFromVector3(baseWaistDowelObj.ParamObj.CurFace, baseWaistDowelObj.ParamObj.Direction, baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngleNormal);
                        baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngle = ParamToWaistDowel.GetRotateAngleFromVector3(baseWaistDowelObj.ParamObj.CurFace, baseWaistDowelObj.ParamObj.Direction, baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngleNormal);
                    }
                    else if (baseWaistDowelObj.ParamObj.CurFace != curFace)
                    {
                        // When the dowel moves to another face that is not Up, each positive tenon
                        // angle is mirrored as 180 minus itself; for example, 30 becomes 150.
                        // Angles of zero or less stay as they are, and nothing changes if the face
                        // stayed the same.
                        if (baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngle > 0)
                            baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngle = 180 - baseWaistDowelObj.ParamObj.MaleTenonParam.RotateAngle;
                        if (baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngle > 0)
                            baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngle = 180 - baseWaistDowelObj.ParamObj.FemaleTenonParam.RotateAngle;
                    }
                    CWaistDowelParam paramObj = baseWaistDowelObj.ParamObj;
                    CBaseWaistDowel newObj = ParamToWaistDowel.GetWaistDowelFromParam(panel, paramObj, baseWaistDowelObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);

                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.DoorDovetail)
                {
                    BaseDoorDovetail baseDovetailObj = camObject as BaseDoorDovetail;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, baseDovetailObj.ParamObj.CurFace, baseDovetailObj.ParamObj.Direction, baseDovetailObj.ParamObj.ArrowFace);
                    baseDovetailObj.ParamObj.CurFace = result.Item1;
                    baseDovetailObj.ParamObj.Direction = result.Item2;
                    baseDovetailObj.ParamObj.ArrowFace = result.Item3;
                    // Dovetails rotate their oblique plane face in addition to the usual three
                    // faces.
                    baseDovetailObj.ParamObj.ObliquePlaneFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, baseDovetailObj.ParamObj.ObliquePlaneFace);
                    DoorDovetailParam paramObj = baseDovetailObj.ParamObj;
                    BaseDoorDovetail newObj = ParamToDoorDovetail.GetDoorDovetailFromParam(panel, paramObj, baseDovetailObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);

                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.TenonJointKnife)
                {
                    BaseTenonJointKnife baseTenonJointKnifeObj = camObject as BaseTenonJointKnife;
                    // For tenon-joint knives the third slot is ZDirDatumFace instead of ArrowFace,
                    // so Item3 is written back there.
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, baseTenonJointKnifeObj.ParamObj.CurFace, baseTenonJointKnifeObj.ParamObj.Direction, baseTenonJointKnifeObj.ParamObj.ZDirDatumFace);
                    baseTenonJointKnifeObj.ParamObj.CurFace = result.Item1;
                    baseTenonJointKnifeObj.ParamObj.Direction = result.Item2;
                    baseTenonJointKnifeObj.ParamObj.ZDirDatumFace = result.Item3;
                    TenonJointKnifeParam paramObj = baseTenonJointKnifeObj.ParamObj;
                    BaseTenonJointKnife newObj = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, paramObj, baseTenonJointKnifeObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);

                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.CustomDiagram)
                {
                    BaseCustomDiagram customDiagramObj = camObject as BaseCustomDiagram;
                    var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, customDiagramObj.ParamObj.CurFace, customDiagramObj.ParamObj.Direction, customDiagramObj.ParamObj.ArrowFace);
                    customDiagramObj.ParamObj.CurFace = result.Item1;
                    customDiagramObj.ParamObj.Direction = result.Item2;
                    customDiagramObj.ParamObj.ArrowFace = result.Item3;
                    // Point coordinates may be stored relative to each other, so they are first
                    // turned into absolute positions with Z set to 0. That way every point rotates
                    // about the same origin offset delPtV.
                    var startPositions = ParamToCustomDiagram.ConvertToAbsolutePosition(customDiagramObj.ParamObj.CustomerPosCoors, customDiagramObj.ParamObj.CoordinateMethod).Select(it => new Vector3(it.Position.X, it.Position.Y, 0)).ToList();
                    // Writing back by index relies on RotateVectors returning one vector per
                    // input, in the same order.
                    var positions = RotateVectors(startPositions, normal, rAngle, delPtV);
                    for (int i = 0; i < customDiagramObj.ParamObj.CustomerPosCoors.Count; i++)
                    {
                        customDiagramObj.ParamObj.CustomerPosCoors[i].X = positions[i].X;
                        customDiagramObj.ParamObj.CustomerPosCoors[i].Y = positions[i].Y;
                    }
                    // With CoordinateMethod 1 the rotated absolute points are turned back into
                    // increments: the first point stays absolute and each later point becomes its
                    // offset from the previous absolute point. For example, absolute (10,0),
                    // (10,5), (20,5) become (10,0), (0,5), (10,0).
                    if (customDiagramObj.ParamObj.CoordinateMethod == 1)
                    {
                        Vector2 prePos = Vector2.Zero;
                        for (int i = 0; i < customDiagramObj.ParamObj.CustomerPosCoors.Count; i++)
                        {
                            if (i == 0)
                            {
                                prePos = customDiagramObj.ParamObj.CustomerPosCoors[i].Position;
                            }
                            else
                            {
                                // prePos is advanced by the new increment, which brings it back to
                                // this point's absolute position for the next step.
                                customDiagramObj.ParamObj.CustomerPosCoors[i].X -= prePos.X;
                                customDiagramObj.ParamObj.CustomerPosCoors[i].Y -= prePos.Y;
                                prePos.X += customDiagramObj.ParamObj.CustomerPosCoors[i].X;
                                prePos.Y += customDiagramObj.ParamObj.CustomerPosCoors[i].Y;
                            }
                        }
                    }
                    // Rectangle centres are rotated first, then each rectangle's corner points are
                    // rotated one by one in the loop.
                    var recPositions = customDiagramObj.ParamObj.CustomerRectangles.Select(it => new Vector3(it.CenterPointX, it.CenterPointY, 0)).ToList();
                    recPositions = RotateVectors(recPositions, normal, rAngle, delPtV);
                    for (int i = 0; i < customDiagramObj.ParamObj.CustomerRectangles.Count; i++)
                    {
                        customDiagramObj.ParamObj.CustomerRectangles[i].CenterPointX = recPositions[i].X;
                        customDiagramObj.ParamObj.CustomerRectangles[i].CenterPointY = recPositions[i].Y;
                        // Corner points are lifted to Z = 0, rotated with the same normal, angle
                        // and offset as the centres, then stored back as Vector2 in their original
                        // order.
                        var tmpPoints = customDiagramObj.ParamObj.CustomerRectangles[i].Points.Select(it => new Vector3(it.X, it.Y, 0)).ToList();
                        tmpPoints = RotateVectors(tmpPoints, normal, rAngle, delPtV);
                        for (int j = 0; j < customDiagramObj.ParamObj.CustomerRectangles[i].Points.Count; j++)
                        {
                            customDiagramObj.ParamObj.CustomerRectangles[i].Points[j] = new Vector2(tmpPoints[j].X, tmpPoints[j].Y);
                        }
                    }
                    // Lengths are recomputed as the bounding extents of the rotated corners. For
                    // example, corners spanning x 0–40 and y 0–100 give XLength 40 and YLength
                    // 100. This needs at least one point per rectangle, because Max and Min throw
                    // on an empty sequence.
                    for (int i = 0; i < customDiagramObj.ParamObj.CustomerRectangles.Count; i++)
                    {
                        customDiagramObj.ParamObj.CustomerRectangles[i].XLength = customDiagramObj.ParamObj.CustomerRectangles[i].Points.Max(it => it.X) - customDiagramObj.ParamObj.CustomerRectangles[i].Points.Min(it => it.X);
                        customDiagramObj.ParamObj.CustomerRectangles[i].YLength = customDiagramObj.ParamObj.CustomerRectangles[i].Points.Max(it => it.Y) - customDiagramObj.ParamObj.CustomerRectangles[i].Points.Min(it => it.Y);
                    }
                    // Hole centres are rotated in the same way; the holes' other fields are left
                    // unchanged.
                    var holePositions = customDiagramObj.ParamObj.CustomerHoles.Select(it => new Vector3(it.CenterPointX, it.CenterPointY, 0)).ToList();
                    holePositions = RotateVectors(holePositions, normal, rAngle, delPtV);
                    for (int i = 0; i < customDiagramObj.ParamObj.CustomerHoles.Count; i++)
                    {
                        customDiagramObj.ParamObj.CustomerHoles[i].CenterPointX = holePositions[i].X;
                        customDiagramObj.ParamObj.CustomerHoles[i].CenterPointY = holePositions[i].Y;
                    }

                    // The diagram is rebuilt from its own ParamObj after all coordinates have been
                    // rotated.
                    BaseCustomDiagram newObj = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, customDiagramObj.ParamObj, customDiagramObj);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newObj);

                    newList.Add(newObj);
                }
                else if (camObject.ObjectType == CamObjectType.SpecialSlot)
                {
                    CBaseSpecialSlot tmpObj = camObject as CBaseSpecialSlot;
                    // Hinge slots handle both hinge variants checked here. The explicit cast
                    // throws if ParamObj is not a CDoorHingeParam, unlike the pattern match used
                    // for locks below.
                    if (tmpObj.SlotType == SpecialSlotEnum.ForDoorHingeNoDivide4 || tmpObj.SlotType == SpecialSlotEnum.ForDoorHingeNoDivide3)
                    {
                        CDoorHingeParam doorHingeParamObj = (CDoorHingeParam)tmpObj.ParamObj;
                        var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, doorHingeParamObj.CurFace,
                                              doorHingeParamObj.Direction, doorHingeParamObj.ArrowFace);
                        doorHingeParamObj.CurFace = result.Item1;
                        doorHingeParamObj.Direction = result.Item2;
                        doorHingeParamObj.ArrowFace = result.Item3;

                        // The machining face and every hole face of the hinge are rotated with the
                        // single-face mapping, in addition to the hinge's three main faces.
                        doorHingeParamObj.CurMachiningFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, doorHingeParamObj.CurMachiningFace);

                        if (doorHingeParamObj.Holes != null && doorHingeParamObj.Holes.Count > 0)
                        {
                            foreach (CDoorHingeHoleParam hole in doorHingeParamObj.Holes)
                            {
                                hole.CurFace = UpdateFaceDirectionRotateResult(rAngle, rotateAxis, hole.CurFace);
                            }
                        }
                        // Only these two hinge types are rebuilt and added, and this path does not
                        // refresh the suffix. Any other hinge type gets its faces rotated but is
                        // not returned.
                        if (doorHingeParamObj.HingeType == HingeTypeEnum.FourMorTise || doorHingeParamObj.HingeType == HingeTypeEnum.TwoMorTise)
                        {
                            CBaseSpecialSlot cBaseSpecialSlot = ParamToSpecialSlot.GetSpecialSlotFromHingeParam(doorHingeParamObj, panel, tmpObj);
                            newList.Add(cBaseSpecialSlot);
                        }

                    }
                    else if (tmpObj.SlotType == SpecialSlotEnum.ForDoorLockNoDivide)
                    {
                        // Lock-based special slots are handled only when ParamObj really is a
                        // CDoorLockParam; otherwise the slot is left out of the result.
                        if (tmpObj.ParamObj is CDoorLockParam lockParam)
                        {
                            var result = UpdateFaceArrowDirectionRotateResult(rAngle, rotateAxis, lockParam.CurFace,
                                      lockParam.Direction, lockParam.ArrowFace);
                            lockParam.CurFace = result.Item1;
                            lockParam.Direction = result.Item2;
                            lockParam.ArrowFace = result.Item3;

                            // Unlike the door lock branch above, only the lock's three main faces
                            // are rotated here before the label slot is rebuilt.
                            CBaseSpecialSlot newSlotSpecialObj = ParamToSpecialSlot.GetSpecialSlotFromLockParamForLabel(lockParam, panel, tmpObj);
                            ObjCollectionUtil.RatateMirrorCamObjectSuffix(newSlotSpecialObj);
                            newList.Add(newSlotSpecialObj);
                        }

                    }

                }
            }

            // The returned list can be shorter than the input when an object's type is unhandled
            // or a factory produced nothing usable.
            return newList;

        }
        #endregion
    }
}
