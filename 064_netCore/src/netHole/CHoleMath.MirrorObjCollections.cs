/*
 * Rebuilds a panel's CAM objects as their mirror images across a given mirror plane and returns
 * the new objects in input order. For each object it branches on ObjectType and casts to the
 * concrete class. It passes the parameter object's face, direction and arrow-face flags through
 * UpdateFaceArrowDirectionMirrorResult, then adjusts any faces, angles, vectors or coordinates
 * specific to that type. The parameter object, the panel and the old object then go to the
 * matching ParamHelper builder. Each rebuilt object goes through
 * ObjCollectionUtil.RatateMirrorCamObjectSuffix before it is added, and objects whose type has no
 * branch are left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHoleModel;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using netModel.netHole;

namespace netHole
{
    using netG = netModel.netG;
    public partial class CHoleMath
    {
        /// <summary>
        /// 镜像集合的CAM对象。
        /// </summary>
        /// <param name="oldObjCollections"></param>
        /// <param name="mirrorPlane"></param>
        /// <returns></returns>
        private static List<BaseCamObject> MirrorObjCollections(List<BaseCamObject> oldObjCollections, MirrorPlane mirrorPlane, CBasePanel panel, Vector3 delPtV)
        {
            // Starts empty, so an empty input list, or a list whose types are all unhandled,
            // returns an empty list rather than null.
            List<BaseCamObject> result = new List<BaseCamObject>();
            // Each branch writes the mirrored values onto the parameter object before it calls the
            // builder, because the builder reads the new CurFace, Direction and ArrowFace from
            // that object.
            foreach (BaseCamObject baseObj in oldObjCollections)
            {
                //##########门锁孔
                if (baseObj.ObjectType == netG.CamObjectType.DoorHole)
                {
                    netModel.netHole.CBaseDoorHole doorHole = (netModel.netHole.CBaseDoorHole)baseObj;
                    var doorHoleParam = doorHole.ParamObj;
                    // The returned triple is written back in the same order it was passed: Item1
                    // to CurFace, Item2 to Direction, Item3 to ArrowFace. The other branches
                    // follow the same pattern.
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                        UpdateFaceArrowDirectionMirrorResult(mirrorPlane, doorHoleParam.CurFace, doorHoleParam.Direction, doorHoleParam.ArrowFace);
                    doorHoleParam.CurFace = mirrorResult.Item1;
                    doorHoleParam.Direction = mirrorResult.Item2;
                    doorHoleParam.ArrowFace = mirrorResult.Item3;
                    var newCamObj = netCore.ParamHelper.ParamToDoorHole.GetDoorHoleFromParam(panel, doorHoleParam, doorHole);
                    // Only this branch and the door closer branch check the builder result for
                    // null; a null door hole is skipped instead of being added.
                    if (newCamObj != null)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                        result.Add(newCamObj);
                    }

                }
                #region //##########门吸
                else if (baseObj.ObjectType == netG.CamObjectType.DoorHandle)
                {
                    // Door handles follow the plain pattern: the three flags are remapped, then
                    // the handle is rebuilt from the updated parameters.
                    CBaseDoorHandle doorHandle = (CBaseDoorHandle)baseObj;
                    CDoorHandleParam doorHandleParam = doorHandle.ParamObj;

                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                       UpdateFaceArrowDirectionMirrorResult(mirrorPlane, doorHandleParam.CurFace, doorHandleParam.Direction, doorHandleParam.ArrowFace);
                    doorHandleParam.CurFace = mirrorResult.Item1;
                    doorHandleParam.Direction = mirrorResult.Item2;
                    doorHandleParam.ArrowFace = mirrorResult.Item3;
                    var newCamObj = netCore.ParamHelper.ParamToDoorHandle.GetDoorHandleFromParam(panel, doorHandleParam, doorHandle);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region //##########通用骨架线
                else if (baseObj.ObjectType == netG.CamObjectType.SkeletalLine)
                {
                    // Skeletal lines split on IsLine. A plain line only needs the flag remap.
                    // Otherwise the machine IDs kept per through-drill side must be moved to the
                    // mirrored sides by hand.
                    netModel.netHole.CBaseSkeletalLine skeletal = (netModel.netHole.CBaseSkeletalLine)baseObj;
                    netModel.netHole.CSkeletalLineParam skeletalLineParam = skeletal.ParamObj;

                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                       UpdateFaceArrowDirectionMirrorResult(mirrorPlane, skeletalLineParam.CurFace, skeletalLineParam.Direction, skeletalLineParam.ArrowFace);
                    skeletalLineParam.CurFace = mirrorResult.Item1;
                    skeletalLineParam.Direction = mirrorResult.Item2;
                    skeletalLineParam.ArrowFace = mirrorResult.Item3;
                    // In the line case no machine-ID remapping is done, so the IDs stay as the
                    // builder sets them.
                    if (skeletalLineParam.IsLine)
                    {
                        var newCamObj = netCore.ParamHelper.ParamToSkeletalLine.GetSkeletalLineFromParam(panel, skeletalLineParam, skeletal);
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                        result.Add(newCamObj);
                    }
                    else
                    {
                        //获取设备字典
                        Dictionary<OperatePlaneFlags, string> machineIdDic = new Dictionary<OperatePlaneFlags, string>();
                        // The keys are read from the original object's parameters before the
                        // rebuild. Front, back, left and right become Face1 to Face4, and any
                        // other MachineStyleEnum key is ignored. The four keys map to four
                        // different faces, so Add never meets a duplicate.
                        foreach (netModel.Enum.MachineStyleEnum item in skeletal.ParamObj.MachineIdDic.Keys)
                        {
                            if (item == netModel.Enum.MachineStyleEnum.DrillThroughFront)
                            {
                                machineIdDic.Add(OperatePlaneFlags.Face1, skeletal.ParamObj.MachineIdDic[item]);
                            }
                            else if (item == netModel.Enum.MachineStyleEnum.DrillThroughBack)
                            {
                                machineIdDic.Add(OperatePlaneFlags.Face2, skeletal.ParamObj.MachineIdDic[item]);
                            }
                            else if (item == netModel.Enum.MachineStyleEnum.DrillThroughLeft)
                            {
                                machineIdDic.Add(OperatePlaneFlags.Face3, skeletal.ParamObj.MachineIdDic[item]);
                            }
                            else if (item == netModel.Enum.MachineStyleEnum.DrillThroughRight)
                            {
                                machineIdDic.Add(OperatePlaneFlags.Face4, skeletal.ParamObj.MachineIdDic[item]);
                            }
                        }
                        // Rebuilt before the IDs are reassigned, because the loop below writes
                        // onto the new object's ThroughHandle members.
                        var newCamObj = netCore.ParamHelper.ParamToSkeletalLine.GetSkeletalLineFromParam(panel, skeletalLineParam, skeletal);
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                        result.Add(newCamObj);
                        //退刀ID单独镜像赋值
                        foreach (OperatePlaneFlags item in machineIdDic.Keys)
                        {
                            // Each ID follows its face through the mirror. For example, if the
                            // plane maps Face3 to Face4, the ID that was on the left
                            // through-handle is written to ThroughHandleRight.
                            string onceMachineId = machineIdDic[item];
                            // A face that maps to something other than Face1 to Face4 matches no
                            // branch below, so its ID is not assigned to any handle.
                            OperatePlaneFlags mirrorDir = UpdateFaceDirectionMirrorResult(mirrorPlane, item);
                            if (mirrorDir == OperatePlaneFlags.Face1)
                            {
                                newCamObj.ThroughHandleFront.GuIdCode = onceMachineId;
                            }
                            else if (mirrorDir == OperatePlaneFlags.Face2)
                            {
                                newCamObj.ThroughHandleBack.GuIdCode = onceMachineId;
                            }
                            else if (mirrorDir == OperatePlaneFlags.Face3)
                            {
                                newCamObj.ThroughHandleLeft.GuIdCode = onceMachineId;
                            }
                            else if (mirrorDir == OperatePlaneFlags.Face4)
                            {
                                newCamObj.ThroughHandleRight.GuIdCode = onceMachineId;
                            }
                        }

                        // The GUID codes just set on the handles are copied back into
                        // MachineIdDic. Only keys that already exist are updated, so the
                        // dictionary and the handles agree after the mirror.
                        if (newCamObj.ParamObj.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DrillThroughFront))
                        {
                            newCamObj.ParamObj.MachineIdDic[netModel.Enum.MachineStyleEnum.DrillThroughFront] = newCamObj.ThroughHandleFront.GuIdCode;
                        }
                        if (newCamObj.ParamObj.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DrillThroughBack))
                        {
                            newCamObj.ParamObj.MachineIdDic[netModel.Enum.MachineStyleEnum.DrillThroughBack] = newCamObj.ThroughHandleBack.GuIdCode;
                        }
                        if (newCamObj.ParamObj.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DrillThroughLeft))
                        {
                            newCamObj.ParamObj.MachineIdDic[netModel.Enum.MachineStyleEnum.DrillThroughLeft] = newCamObj.ThroughHandleLeft.GuIdCode;
                        }
                        if (newCamObj.ParamObj.MachineIdDic.ContainsKey(netModel.Enum.MachineStyleEnum.DrillThroughRight))
                        {
                            newCamObj.ParamObj.MachineIdDic[netModel.Enum.MachineStyleEnum.DrillThroughRight] = newCamObj.ThroughHandleRight.GuIdCode;
                        }
                    }

                }
                #endregion


                #region//##########干板

                else if (baseObj.ObjectType == netG.CamObjectType.SkeletonT)//##########干板
                {
                    // Board T and board L pieces need only the three-flag remap before they are
                    // rebuilt by their own builders.
                    netModel.netHole.CBaseSkeletonDoorBoardT skeletonT = (netModel.netHole.CBaseSkeletonDoorBoardT)baseObj;
                    var paramObj = skeletonT.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    var newCamObj = netCore.ParamHelper.ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, paramObj, skeletonT);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                else if (baseObj.ObjectType == netG.CamObjectType.SkeletonL)
                {
                    netModel.netHole.CBaseSkeletonDoorBoardL skeletonL = (netModel.netHole.CBaseSkeletonDoorBoardL)baseObj;
                    var paramObj = skeletonL.ParamObj;

                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                        UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;

                    // The L board uses ParamToSkeletalBoardL, a different builder from the T board
                    // one above.
                    var newCamObj = netCore.ParamHelper.ParamToSkeletalBoardL.GetBoardFromParam(panel, paramObj, skeletonL);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }

                #endregion

                #region//##########通用槽

                else if (baseObj.ObjectType == netG.CamObjectType.UniversalSlot)
                {
                    // Universal slots need only the flag remap before they are rebuilt.
                    CBaseUniversalSlot basePanelMain = (CBaseUniversalSlot)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    var newCamObj = netCore.ParamHelper.ParamToUniversalSlot.GetUniversalSlotFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion

                #region//##########门直线器

                else if (baseObj.ObjectType == netG.CamObjectType.DoorStraightener)
                {
                    CBaseDoorStraightener basePanelMain = (CBaseDoorStraightener)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // Besides the three flags, the straightener's through-head face is mirrored
                    // separately with MirrorSingleFace, because it is a face stored apart from
                    // CurFace.
                    paramObj.ThroughStraiteneHeadFace = MirrorSingleFace(paramObj.ThroughStraiteneHeadFace, mirrorPlane);
                    var newCamObj = netCore.ParamHelper.ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########门锁
                else if (baseObj.ObjectType == netG.CamObjectType.DoorLock)
                {
                    // Door locks also carry sub-features: holes, key holes and circle slots. Each
                    // is remapped after the lock's own flags, because the holes read the new
                    // Direction.
                    CBaseDoorLock basePanelMain = (CBaseDoorLock)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // A null or empty Holes list skips this step; the same guard is used for
                    // KeyHoles and CircleSlots.
                    if (paramObj.Holes != null && paramObj.Holes.Count > 0)
                    {
                        for (int i = 0; i < paramObj.Holes.Count; i++)
                        {
                            // Holes on Face5 or Face6 keep their face.
                            if (paramObj.Holes[i].CurFace != OperatePlaneFlags.Face5
                                && paramObj.Holes[i].CurFace != OperatePlaneFlags.Face6)
                            {
                                // Any other hole is moved to the lock's mirrored Direction, so
                                // side holes follow the lock.
                                paramObj.Holes[i].CurFace = paramObj.Direction;
                            }
                        }
                    }
                    if (paramObj.KeyHoles != null && paramObj.KeyHoles.Count > 0)
                    {
                        for (int i = 0; i < paramObj.KeyHoles.Count; i++)
                        {
                            // Placement directions of key holes are remapped with
                            // GetPlaceDirectionMirror, passing Math.PI and the mirror plane.
                            // Circle slots below use the same call.
                            paramObj.KeyHoles[i].PlacementDirection =
                                GetPlaceDirectionMirror(Math.PI, mirrorPlane, paramObj.KeyHoles[i].PlacementDirection);
                        }
                    }
                    if (paramObj.CircleSlots != null && paramObj.CircleSlots.Count > 0)
                    {
                        for (int i = 0; i < paramObj.CircleSlots.Count; i++)
                        {
                            paramObj.CircleSlots[i].PlacementDirection =
                                GetPlaceDirectionMirror(Math.PI, mirrorPlane, paramObj.CircleSlots[i].PlacementDirection);
                        }
                    }
                    // The builder returns a list. Only its first element is post-processed and
                    // kept, and an empty list adds nothing for this lock.
                    List<CBaseDoorLock> newCamObjList = netCore.ParamHelper.ParamToDoorLock.GetDoorLockFromParam(panel, paramObj, basePanelMain);
                    if (newCamObjList.Count > 0)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObjList[0]);//post镜像后的处理
                        result.Add(newCamObjList[0]);
                    }
                }
                #endregion
                #region//##########门弓器
                else if (baseObj.ObjectType == netG.CamObjectType.DoorCloser)
                {
                    CBaseDoorCloser basePanelMain = (CBaseDoorCloser)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // This builder takes the parameter object before the panel, unlike the other
                    // builders here.
                    var newCamObj =
                          netCore.ParamHelper.ParamToDoorCloser.GetDoorClosersFromParamSub(paramObj, panel, basePanelMain);
                    // A null door closer is skipped rather than added.
                    if (newCamObj != null)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                        result.Add(newCamObj);
                    }
                }
                #endregion

                #region//##########天地侧板
                else if (baseObj.ObjectType == netG.CamObjectType.HeavenEarthSide)
                {
                    CBaseHeavenEarthSide basePanelMain = (CBaseHeavenEarthSide)baseObj;
                    CHeavenEarthSideParam paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // The side board also stores ZMidFace. It is mirrored as a single face so it
                    // stays consistent with the remapped CurFace.
                    paramObj.ZMidFace = UpdateFaceDirectionMirrorResult(mirrorPlane, paramObj.ZMidFace);
                    var newCamObj =
                          netCore.ParamHelper.ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########天地顶板
                else if (baseObj.ObjectType == netG.CamObjectType.HeavenEarthUp)
                {
                    CBaseHeavenEarthUp basePanelMain = (CBaseHeavenEarthUp)baseObj;
                    CHeavenEarthUpParam paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // Top boards need only the three-flag remap before they are rebuilt.
                    var newCamObj =
                          netCore.ParamHelper.ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion

                #region//##########活窗扇
                else if (baseObj.ObjectType == netG.CamObjectType.WindowBlind)
                {
                    CBaseWindowBlind basePanelMain = (CBaseWindowBlind)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    // The rotation normal is a direction, so it is mirrored about Vector3.Zero
                    // instead of a panel point.
                    paramObj.RotateAngleNormal = MirrorSingleFaceVector3(paramObj.RotateAngleNormal, Vector3.Zero, mirrorPlane);
                    // The angle is recomputed from the mirrored normal, so this must come after
                    // the line above; the other way round, the old normal would set the angle.
                    paramObj.RotateAngle = netCore.ParamHelper.ParamToWindowBlind.GetRotateAngleFromVector3(paramObj);//三位向量求角度
                    var newCamObj =
                          netCore.ParamHelper.ParamToWindowBlind.GetWindowBlindFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########腰圆榫
                else if (baseObj.ObjectType == netG.CamObjectType.WaistDowel)
                {
                    CBaseWaistDowel basePanelMain = (CBaseWaistDowel)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    // For waist dowels the first slot of the triple is ZDirDatumFace, not CurFace.
                    // The datum face takes Item1, and CurFace is mirrored on its own below.
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.ZDirDatumFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.ZDirDatumFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    paramObj.ObliquePlaneFace = UpdateFaceDirectionMirrorResult(mirrorPlane, paramObj.ObliquePlaneFace);
                    // CurFace is mirrored here, before the branch below, because that branch tests
                    // the mirrored value.
                    paramObj.CurFace = UpdateFaceDirectionMirrorResult(mirrorPlane, paramObj.CurFace);
                    // When the mirrored CurFace is Face0, the male and female tenon normals are
                    // mirrored about the origin and their angles are recomputed from them. Other
                    // faces use the angle formula in the else branch.
                    if (paramObj.CurFace == OperatePlaneFlags.Face0)
                    {
                        paramObj.MaleTenonParam.RotateAngleNormal = MirrorSingleFaceVector3(paramObj.MaleTenonParam.RotateAngleNormal, Vector3.Zero, mirrorPlane);
                        paramObj.FemaleTenonParam.RotateAngleNormal = MirrorSingleFaceVector3(paramObj.FemaleTenonParam.RotateAngleNormal, Vector3.Zero, mirrorPlane);
                        // The angle is derived from the new CurFace, Direction and normal, so all
                        // three must already be mirrored.
                        paramObj.MaleTenonParam.RotateAngle = netCore.ParamHelper.ParamToWaistDowel.GetRotateAngleFromVector3(paramObj.CurFace, paramObj.Direction, paramObj.MaleTenonParam.RotateAngleNormal);//三位向量求角度
                        paramObj.FemaleTenonParam.RotateAngle = netCore.ParamHelper.ParamToWaistDowel.GetRotateAngleFromVector3(paramObj.CurFace, paramObj.Direction, paramObj.FemaleTenonParam.RotateAngleNormal);//三位向量求角度
                    }
                    else
                    {
                        //底面的角度需要镜像Math.PI
                        if (basePanelMain.ParamObj.MaleTenonParam.RotateAngle > 0)
                        {
                            // The angle is taken as 180 minus itself, for example 30 becomes 150.
                            // Angles of zero or below are left as they are.
                            basePanelMain.ParamObj.MaleTenonParam.RotateAngle = 180 - basePanelMain.ParamObj.MaleTenonParam.RotateAngle;
                        }
                        // The female tenon angle gets the same treatment, independently of the
                        // male tenon.
                        if (basePanelMain.ParamObj.FemaleTenonParam.RotateAngle > 0)
                        {
                            basePanelMain.ParamObj.FemaleTenonParam.RotateAngle = 180 - basePanelMain.ParamObj.FemaleTenonParam.RotateAngle;
                        }

                    }



                    var newCamObj =
                          netCore.ParamHelper.ParamToWaistDowel.GetWaistDowelFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########肋形榫头
                else if (baseObj.ObjectType == netG.CamObjectType.DoorDovetail)
                {
                    // Dovetails remap the three flags and also the oblique plane face, which is
                    // stored apart from CurFace.
                    BaseDoorDovetail basePanelMain = (BaseDoorDovetail)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ArrowFace = mirrorResult.Item3;
                    paramObj.ObliquePlaneFace = UpdateFaceDirectionMirrorResult(mirrorPlane, paramObj.ObliquePlaneFace);
                    var newCamObj =
                          netCore.ParamHelper.ParamToDoorDovetail.GetDoorDovetailFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########胀榫刀
                else if (baseObj.ObjectType == netG.CamObjectType.TenonJointKnife)
                {
                    BaseTenonJointKnife basePanelMain = (BaseTenonJointKnife)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    // Here the third slot is ZDirDatumFace instead of ArrowFace, so the triple's
                    // Item3 is written back to ZDirDatumFace.
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ZDirDatumFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    paramObj.Direction = mirrorResult.Item2;
                    paramObj.ZDirDatumFace = mirrorResult.Item3;
                    var newCamObj =
                          netCore.ParamHelper.ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
                #region//##########自定义图形
                else if (baseObj.ObjectType == netG.CamObjectType.CustomDiagram)
                {
                    BaseCustomDiagram basePanelMain = (BaseCustomDiagram)baseObj;
                    var paramObj = basePanelMain.ParamObj;
                    // The triple is computed, but only Item1 is used, so CurFace is the only flag
                    // changed here. Direction and ArrowFace keep their values.
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult =
                            UpdateFaceArrowDirectionMirrorResult(mirrorPlane, paramObj.CurFace, paramObj.Direction, paramObj.ArrowFace);
                    paramObj.CurFace = mirrorResult.Item1;
                    // Points are turned into absolute positions first, using the diagram's
                    // CoordinateMethod, and lifted to Vector3 with Z = 0 so they can be mirrored
                    // as a group. The loop below pairs them with CustomerPosCoors by index, so it
                    // needs the conversion to keep the same count and order.
                    var oldPtVs = netCore.ParamHelper.ParamToCustomDiagram.ConvertToAbsolutePosition(paramObj.CustomerPosCoors, basePanelMain.ParamObj.CoordinateMethod)
                        .Select(it => new Vector3(it.Position.X, it.Position.Y, 0)).ToList();
                    // Unlike the normals, diagram points are mirrored relative to delPtV, the
                    // point supplied by the caller.
                    oldPtVs = oldPtVs.Select(it => MirrorSingleFaceVector3(it, delPtV, mirrorPlane)).ToList();
                    // Mirrored absolute X and Y are written back. Z was only filler and is
                    // dropped.
                    for (int i = 0; i < paramObj.CustomerPosCoors.Count; i++)
                    {
                        paramObj.CustomerPosCoors[i].X = oldPtVs[i].X;
                        paramObj.CustomerPosCoors[i].Y = oldPtVs[i].Y;
                    }
                    // When CoordinateMethod is 1 the stored points are turned back into step
                    // offsets. The first point keeps its absolute value, and each later point
                    // becomes its difference from the previous absolute point.
                    if (basePanelMain.ParamObj.CoordinateMethod == 1)
                    {
                        // curPt tracks the absolute position of the last point handled. For
                        // example, absolute points (10,0), (15,5), (15,20) are stored as (10,0),
                        // (5,5), (0,15).
                        Vector2 curPt = Vector2.Zero;
                        for (int i = 0; i < paramObj.CustomerPosCoors.Count; i++)
                        {
                            if (i == 0)
                            {
                                curPt = paramObj.CustomerPosCoors[i].Position;
                            }
                            else
                            {
                                // This subtraction uses the absolute value written by the loop
                                // above, so this block must run after it.
                                paramObj.CustomerPosCoors[i].X = paramObj.CustomerPosCoors[i].X - curPt.X;
                                paramObj.CustomerPosCoors[i].Y = paramObj.CustomerPosCoors[i].Y - curPt.Y;
                                // Adding the new offset back rebuilds the absolute position of
                                // this point for the next step: (10,0) plus (5,5) gives (15,5).
                                curPt.X = curPt.X + paramObj.CustomerPosCoors[i].X;
                                curPt.Y = curPt.Y + paramObj.CustomerPosCoors[i].Y;
                            }
                        }
                    }
                    // Rectangles are mirrored by center and by each corner, so their orientation
                    // follows the mirror and not only their position.
                    oldPtVs = paramObj.CustomerRectangles.Select(it => new Vector3(it.CenterPointX, it.CenterPointY, 0)).ToList();
                    oldPtVs = oldPtVs.Select(it => MirrorSingleFaceVector3(it, delPtV, mirrorPlane)).ToList();
                    for (int i = 0; i < paramObj.CustomerRectangles.Count; i++)
                    {
                        paramObj.CustomerRectangles[i].CenterPointX = oldPtVs[i].X;
                        paramObj.CustomerRectangles[i].CenterPointY = oldPtVs[i].Y;

                        // The corner list is read again for each rectangle. Its count sets how
                        // many mirrored corners are written back.
                        List<Vector3> oldCornerPtVs = paramObj.CustomerRectangles[i].Points.Select(it => new Vector3(it.X, it.Y, 0)).ToList();
                        oldCornerPtVs = oldCornerPtVs.Select(it => MirrorSingleFaceVector3(it, delPtV, mirrorPlane)).ToList();
                        for (int j = 0; j < paramObj.CustomerRectangles[i].Points.Count; j++)
                        {
                            // Each corner is replaced with a new Vector2 built from the mirrored X
                            // and Y.
                            paramObj.CustomerRectangles[i].Points[j] = new Vector2(oldCornerPtVs[j].X, oldCornerPtVs[j].Y);
                        }
                    }

                    // Holes are moved only by their center points; no other hole value is changed
                    // here.
                    oldPtVs = paramObj.CustomerHoles.Select(it => new Vector3(it.CenterPointX, it.CenterPointY, 0)).ToList();
                    oldPtVs = oldPtVs.Select(it => MirrorSingleFaceVector3(it, delPtV, mirrorPlane)).ToList();
                    for (int i = 0; i < paramObj.CustomerHoles.Count; i++)
                    {
                        paramObj.CustomerHoles[i].CenterPointX = oldPtVs[i].X;
                        paramObj.CustomerHoles[i].CenterPointY = oldPtVs[i].Y;
                    }
                    // The builder receives the diagram with its mirrored points, rectangles and
                    // holes.
                    var newCamObj =
                          netCore.ParamHelper.ParamToCustomDiagram.GetCustomDiagramFromParam(panel, paramObj, basePanelMain);
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newCamObj);//post镜像后的处理

                    result.Add(newCamObj);
                }
                #endregion
            }
            // Objects are in input order. Each handled object contributes at most one entry, and
            // unhandled types add none.
            return result;
        }
    }
}
