/*
 * Rotates a panel's machining features (door holes, handles, skeletal lines, locks, hinges, custom
 * diagrams and others) about one axis and rebuilds each feature for the same panel.
 * RotateObjCollection works out a single axis face from the normal. For each input object it casts
 * by ObjectType and rotates the face, direction and arrow-face fields of the parameter object
 * through UpdateFaceArrowDirectionRotateResult. It then rotates any extra faces, angles, normals
 * or points that type carries, and hands the parameters and the original object to the matching
 * ParamTo builder. Rebuilt objects are collected in input order into a new list, and some branches
 * add nothing when the builder yields null or the parameters don't qualify.
 */
using netCore.ParamHelper;
using netDxf;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using System;
using System.Collections.Generic;
using System.Linq;
using netToolLib;

namespace netHole
{
    public partial class CHoleMath
    {
        /// <summary>
        /// The input list is only read, never added to or removed from. rAngle is compared with
        /// Math.PI, so it is in the same angular unit. delPtV is used only by the custom-feature
        /// branch, and panel is passed to every builder.
        /// </summary>
        private static List<BaseCamObject> RotateObjCollection(List<BaseCamObject> oldBaseCamObject, Vector3 normal,
           double rAngle, Vector3 delPtV, CBasePanel panel)
        {
            // Filled in input order. An input object whose ObjectType matches no branch gets no
            // entry, so the result can be shorter than the input.
            List<BaseCamObject> lNewBaseCamObjects = new List<BaseCamObject>();
            // The axis face is derived once and reused by every face-rotation helper below, so all
            // faces of all features turn about the same axis.
            OperatePlaneFlags oldRotateFace = GetRotateAxis(normal);

            // Dispatch uses ObjectType alone. The cast in each branch relies on the runtime type
            // matching that value, and a mismatch raises InvalidCastException.
            foreach (BaseCamObject bco in oldBaseCamObject)
            {
                if (bco.ObjectType == CamObjectType.DoorHole)
                {
                    CBaseDoorHole ctDoorHole = (CBaseDoorHole)bco;
                    BaseParam3D tBaseParam3D = ctDoorHole.ParamObj;

                    // The tuple returns the three fields in argument order. Item1 goes back to
                    // CurFace, Item2 to Direction and Item3 to ArrowFace, and most branches below
                    // repeat this write-back.
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tBaseParam3D.CurFace,
                        tBaseParam3D.Direction,
                        tBaseParam3D.ArrowFace
                        );
                    tBaseParam3D.CurFace = tempTuple.Item1;
                    tBaseParam3D.Direction = tempTuple.Item2;
                    tBaseParam3D.ArrowFace = tempTuple.Item3;

                    // The builder gets both the rotated parameters and the original object. A null
                    // result is skipped, so only built door holes enter the list.
                    CBaseDoorHole baseDoorHole = ParamToDoorHole.GetDoorHoleFromParam(panel, tBaseParam3D, ctDoorHole);
                    if (baseDoorHole != null)
                    {
                        lNewBaseCamObjects.Add(baseDoorHole);
                    }
                }
                else if (bco.ObjectType == CamObjectType.DoorHandle)
                {
                    CBaseDoorHandle ctDoorHandle = (CBaseDoorHandle)bco;
                    CDoorHandleParam tCDoorHandleParam = ctDoorHandle.ParamObj;

                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCDoorHandleParam.CurFace,
                        tCDoorHandleParam.Direction,
                        tCDoorHandleParam.ArrowFace
                        );
                    tCDoorHandleParam.CurFace = tempTuple.Item1;
                    tCDoorHandleParam.Direction = tempTuple.Item2;
                    tCDoorHandleParam.ArrowFace = tempTuple.Item3;

                    CBaseDoorHandle baseDooerHandle = ParamToDoorHandle.GetDoorHandleFromParam(panel, tCDoorHandleParam, ctDoorHandle);
                    lNewBaseCamObjects.Add(baseDooerHandle);
                
                }
                else if (bco.ObjectType == CamObjectType.SkeletalLine)
                {
                    //骨架线：单侧加工对应机床中的立卡槽或者动态横销，双侧加工对应横销
                    CBaseSkeletalLine ctSkeletalLine = (CBaseSkeletalLine)bco;
                    CSkeletalLineParam tCSkeletalLineParam = ctSkeletalLine.ParamObj;

                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCSkeletalLineParam.CurFace,
                        tCSkeletalLineParam.Direction,
                        tCSkeletalLineParam.ArrowFace);

                    tCSkeletalLineParam.CurFace = tempTuple.Item1;
                    tCSkeletalLineParam.Direction = tempTuple.Item2;
                    tCSkeletalLineParam.ArrowFace = tempTuple.Item3;

                    // A line-type skeletal line needs only the face update before it is rebuilt.
                    // The other kind also carries machine ids per side, and those ids must follow
                    // the rotation.
                    if (tCSkeletalLineParam.IsLine)
                    {
                        CBaseSkeletalLine baseSkeletalLine = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, tCSkeletalLineParam, ctSkeletalLine);
                        lNewBaseCamObjects.Add(baseSkeletalLine);
                    }
                    else
                    {
                        // Maps the ids stored under the four side keys of MachineIdDic to the face
                        // each key names, keyed by the face before rotation: SideFrontT to
                        // FrontFace, SideBackT to BackFace, SideLeftT to LeftFace and SideRightT
                        // to RightFace. Other keys are not copied. Each enum key occurs once and
                        // maps to a distinct face, so Add never meets a duplicate.
                        Dictionary<OperatePlaneFlags, string> hahaDic = new Dictionary<OperatePlaneFlags, string>();
                        // The ids are read from the parameters before the rebuild below, so they
                        // still describe the pre-rotation sides.
                        foreach (MachineStyleEnum keyName in ctSkeletalLine.ParamObj.MachineIdDic.Keys)
                        {
                            if (keyName == MachineStyleEnum.SideFrontT)
                            {
                                hahaDic.Add(OperatePlaneFlags.FrontFace, ctSkeletalLine.ParamObj.MachineIdDic[keyName]);
                            }
                            else if (keyName == MachineStyleEnum.SideBackT)
                            {
                                hahaDic.Add(OperatePlaneFlags.BackFace, ctSkeletalLine.ParamObj.MachineIdDic[keyName]);
                            }
                            else if (keyName == MachineStyleEnum.SideLeftT)
                            {
                                hahaDic.Add(OperatePlaneFlags.LeftFace, ctSkeletalLine.ParamObj.MachineIdDic[keyName]);
                            }
                            else if (keyName == MachineStyleEnum.SideRightT)
                            {
                                hahaDic.Add(OperatePlaneFlags.RightFace, ctSkeletalLine.ParamObj.MachineIdDic[keyName]);
                            }
                        }

                        // The rebuild has to happen first because the ids are written onto the
                        // through-handle members of the rebuilt object, not the original.
                        CBaseSkeletalLine baseSkeletalLine = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, tCSkeletalLineParam, ctSkeletalLine);
                        lNewBaseCamObjects.Add(baseSkeletalLine);

                        // Each id moves to the side its old face turns into. Example: if the
                        // rotation turns LeftFace into FrontFace, the id stored under SideLeftT
                        // lands on ThroughHandleFront. If a face rotates to anything other than
                        // these four faces, its id is not assigned.
                        foreach (OperatePlaneFlags keyName in hahaDic.Keys)
                        {
                            string guidCode = hahaDic[keyName];
                            OperatePlaneFlags dicValue = UpdateFaceDirectionRotateResult(rAngle, oldRotateFace, keyName);

                            if (dicValue == OperatePlaneFlags.FrontFace)
                            {
                                baseSkeletalLine.ThroughHandleFront.GuIdCode = guidCode;
                            }
                            else if (dicValue == OperatePlaneFlags.BackFace)
                            {
                                baseSkeletalLine.ThroughHandleBack.GuIdCode = guidCode;
                            }
                            else if (dicValue == OperatePlaneFlags.LeftFace)
                            {
                                baseSkeletalLine.ThroughHandleLeft.GuIdCode = guidCode;
                            }
                            else if (dicValue == OperatePlaneFlags.RightFace)
                            {
                                baseSkeletalLine.ThroughHandleRight.GuIdCode = guidCode;
                            }
                        }

                        // Copies the handle ids back into the rebuilt object's MachineIdDic so the
                        // side keys agree with the rotated handles. Only keys already present are
                        // overwritten; none are added. Continuing the example, SideFrontT now
                        // receives the id that was under SideLeftT.
                        if (baseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.SideFrontT))
                        {
                            //layer0为A边动态横销    边上立卡槽 切换面向上
                            baseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.SideFrontT] = baseSkeletalLine.ThroughHandleFront.GuIdCode;
                        }
                        if (baseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.SideBackT))
                        {
                            //layer1为B边动态横销    边上立卡槽 切换面向上
                            baseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.SideBackT] = baseSkeletalLine.ThroughHandleBack.GuIdCode;
                        }
                        if (baseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.SideLeftT))
                        {
                            //layer2为C边动态横销    边上立卡槽 切换面向上
                            baseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.SideLeftT] = baseSkeletalLine.ThroughHandleLeft.GuIdCode;
                        }
                        if (baseSkeletalLine.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.SideRightT))
                        {
                            //layer3为D边动态横销    边上立卡槽 切换面向上
                            baseSkeletalLine.ParamObj.MachineIdDic[MachineStyleEnum.SideRightT] = baseSkeletalLine.ThroughHandleRight.GuIdCode;
                        }
                    }
                }
                else if (bco.ObjectType == CamObjectType.SkeletonDoorBoardT)
                {
                    // This board feature has no extra face fields, so the standard three-field
                    // update is all it needs before the rebuild.
                    CBaseSkeletonDoorBoardT ctSkeBoardT = (CBaseSkeletonDoorBoardT)bco;
                    CSkeletonDoorBoardTParam tCSkeletonDoorBoardTParam = ctSkeBoardT.ParamObj;

                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCSkeletonDoorBoardTParam.CurFace,
                        tCSkeletonDoorBoardTParam.Direction,
                        tCSkeletonDoorBoardTParam.ArrowFace);

                    tCSkeletonDoorBoardTParam.CurFace = tempTuple.Item1;
                    tCSkeletonDoorBoardTParam.Direction = tempTuple.Item2;
                    tCSkeletonDoorBoardTParam.ArrowFace = tempTuple.Item3;

                    CBaseSkeletonDoorBoardT baseSkeletonDoorBoardT = ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, tCSkeletonDoorBoardTParam, ctSkeBoardT);
                    lNewBaseCamObjects.Add(baseSkeletonDoorBoardT);
                }
                else if (bco.ObjectType == CamObjectType.SkeletonDoorBoardL)
                {
                    // As with the T board, only the standard face, direction and arrow face change
                    // before rebuilding.
                    CBaseSkeletonDoorBoardL ctSkeBoardL = (CBaseSkeletonDoorBoardL)bco;
                    CSkeletonDoorBoardLParam tCSkeletonDoorBoardLParam = ctSkeBoardL.ParamObj;

                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCSkeletonDoorBoardLParam.CurFace,
                        tCSkeletonDoorBoardLParam.Direction,
                        tCSkeletonDoorBoardLParam.ArrowFace);

                    tCSkeletonDoorBoardLParam.CurFace = tempTuple.Item1;
                    tCSkeletonDoorBoardLParam.Direction = tempTuple.Item2;
                    tCSkeletonDoorBoardLParam.ArrowFace = tempTuple.Item3;

                    CBaseSkeletonDoorBoardL baseSkeletonDoorBoardL = ParamToSkeletalBoardL.GetBoardFromParam(panel, tCSkeletonDoorBoardLParam, ctSkeBoardL);
                    lNewBaseCamObjects.Add(baseSkeletonDoorBoardL);
                }

                else if (bco.ObjectType == CamObjectType.HeightSlot)
                {
                    //万能锁槽
                    CBaseUniversalSlot ctUniSlot = (CBaseUniversalSlot)bco;
                    CUniversalSlotParam tCUniversalSlotParam = ctUniSlot.ParamObj;

                    // The universal slot likewise rotates only its three standard fields.
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCUniversalSlotParam.CurFace,
                        tCUniversalSlotParam.Direction,
                        tCUniversalSlotParam.ArrowFace);

                    tCUniversalSlotParam.CurFace = tempTuple.Item1;
                    tCUniversalSlotParam.Direction = tempTuple.Item2;
                    tCUniversalSlotParam.ArrowFace = tempTuple.Item3;

                    CBaseUniversalSlot baseUniSlot = ParamToUniversalSlot.GetUniversalSlotFromParam(panel, tCUniversalSlotParam, ctUniSlot);
                    lNewBaseCamObjects.Add(baseUniSlot);
                }

                else if (bco.ObjectType == CamObjectType.DoorStraightenerT)
                {
                    //门校直器
                    CBaseDoorStraightener ctDoorSt = (CBaseDoorStraightener)bco;
                    CDoorStraightenerParam tCDoorStParam = ctDoorSt.ParamObj;

                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        tCDoorStParam.CurFace,
                        tCDoorStParam.Direction,
                        tCDoorStParam.ArrowFace);

                    tCDoorStParam.CurFace = tempTuple.Item1;
                    tCDoorStParam.Direction = tempTuple.Item2;
                    tCDoorStParam.ArrowFace = tempTuple.Item3;

                    // Besides the standard fields, the through-head face is turned with
                    // RatateSingleFace. That helper takes the axis face before the angle, the
                    // reverse of UpdateFaceDirectionRotateResult's argument order.
                    tCDoorStParam.ThroughStraiteneHeadFace = RatateSingleFace(oldRotateFace, rAngle, tCDoorStParam.ThroughStraiteneHeadFace);
                    CBaseDoorStraightener baseDoorSt = ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, tCDoorStParam, ctDoorSt);
                    lNewBaseCamObjects.Add(baseDoorSt);
                }
                else if (bco.ObjectType == CamObjectType.DoorLockFeature)
                {
                    //门锁==================
                    CBaseDoorLock ctDoorLock = (CBaseDoorLock)bco;
                    CDoorLockParam tCDoorLockParam = ctDoorLock.ParamObj;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                       oldRotateFace,
                       tCDoorLockParam.CurFace,
                       tCDoorLockParam.Direction,
                       tCDoorLockParam.ArrowFace);

                    tCDoorLockParam.CurFace = tempTuple.Item1;
                    tCDoorLockParam.Direction = tempTuple.Item2;
                    tCDoorLockParam.ArrowFace = tempTuple.Item3;

                    // The Z reference face and every sub-feature face of the lock use the same
                    // axis and angle. This keeps the lock's holes, key holes and slots on faces
                    // consistent with the rotated lock.
                    tCDoorLockParam.ZReferenceFace = RatateSingleFace(oldRotateFace, rAngle,
                        tCDoorLockParam.ZReferenceFace);

                    // Each sub-list is skipped when it is null or empty, so a lock without that
                    // kind of sub-feature passes through unchanged there.
                    if (tCDoorLockParam.Holes != null && tCDoorLockParam.Holes.Count > 0)
                    {
                        for (int i = 0; i < tCDoorLockParam.Holes.Count; i++)
                        {
                            tCDoorLockParam.Holes[i].CurFace = RatateSingleFace(oldRotateFace, rAngle, tCDoorLockParam.Holes[i].CurFace);
                        }
                    }
                    if (tCDoorLockParam.KeyHoles != null && tCDoorLockParam.KeyHoles.Count > 0)
                    {
                        for (int i = 0; i < tCDoorLockParam.KeyHoles.Count; i++)
                        {
                            tCDoorLockParam.KeyHoles[i].CurFace = RatateSingleFace(oldRotateFace, rAngle, tCDoorLockParam.KeyHoles[i].CurFace);
                            // Key holes and circle slots also carry a placement direction, which
                            // GetPlaceDirection turns with the same angle and axis face. Plain
                            // holes and rectangular inner slots change only their face.
                            tCDoorLockParam.KeyHoles[i].PlacementDirection = GetPlaceDirection(rAngle, oldRotateFace, tCDoorLockParam.KeyHoles[i].PlacementDirection);
                        }
                    }
                    if (tCDoorLockParam.CircleSlots != null && tCDoorLockParam.CircleSlots.Count > 0)
                    {
                        for (int i = 0; i < tCDoorLockParam.CircleSlots.Count; i++)
                        {
                            tCDoorLockParam.CircleSlots[i].CurFace = RatateSingleFace(oldRotateFace, rAngle, tCDoorLockParam.CircleSlots[i].CurFace);
                            tCDoorLockParam.CircleSlots[i].PlacementDirection = GetPlaceDirection(rAngle, oldRotateFace, tCDoorLockParam.CircleSlots[i].PlacementDirection);
                        }
                    }
                    if (tCDoorLockParam.RectInnerSlots != null && tCDoorLockParam.RectInnerSlots.Count > 0)
                    {
                        for (int i = 0; i < tCDoorLockParam.RectInnerSlots.Count; i++)
                        {
                            tCDoorLockParam.RectInnerSlots[i].CurFace = RatateSingleFace(oldRotateFace, rAngle, tCDoorLockParam.RectInnerSlots[i].CurFace);
                        }
                    }

                    // The lock builder returns a list. Only its first element is kept, and an
                    // empty list adds nothing for this lock.
                    var ltBaseDoorLock = ParamToDoorLock.GetDoorLockFromParam(panel, tCDoorLockParam, ctDoorLock);
                    if (ltBaseDoorLock.Count > 0)
                    {
                        lNewBaseCamObjects.Add(ltBaseDoorLock[0]);
                    }
                }
                else if (bco.ObjectType == CamObjectType.DoorCloserFeature)
                {
                    //顺序器==================
                    CBaseDoorCloser ctDoorCloser = (CBaseDoorCloser)bco;
                    CDoorCloserParam tCDoorCloser = ctDoorCloser.ParamObj;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                       oldRotateFace,
                       tCDoorCloser.CurFace,
                       tCDoorCloser.Direction,
                       tCDoorCloser.ArrowFace);

                    tCDoorCloser.CurFace = tempTuple.Item1;
                    tCDoorCloser.Direction = tempTuple.Item2;
                    tCDoorCloser.ArrowFace = tempTuple.Item3;


                    // The closer's Z datum face turns before the rebuild. This builder takes the
                    // parameters before the panel, and a null result adds nothing.
                    tCDoorCloser.ZDirDatumFace = RatateSingleFace(oldRotateFace, rAngle,
                        tCDoorCloser.ZDirDatumFace);
                    var ltBaseDoorLock = ParamToDoorCloser.GetDoorClosersFromParamSub(tCDoorCloser, panel, ctDoorCloser);
                    if (ltBaseDoorLock != null)
                    {
                        lNewBaseCamObjects.Add(ltBaseDoorLock);
                    }
                }
                else if (bco.ObjectType == CamObjectType.HeavenEarthSide)
                {
                    //天地销 中横
                    CBaseHeavenEarthSide ctHeavenEarth = (CBaseHeavenEarthSide)bco;
                    CHeavenEarthSideParam tCHeavenEarthSide = ctHeavenEarth.ParamObj;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                       oldRotateFace,
                       tCHeavenEarthSide.CurFace,
                       tCHeavenEarthSide.Direction,
                       tCHeavenEarthSide.ArrowFace);

                    tCHeavenEarthSide.CurFace = tempTuple.Item1;
                    tCHeavenEarthSide.Direction = tempTuple.Item2;
                    tCHeavenEarthSide.ArrowFace = tempTuple.Item3;

                    // The middle Z face is rotated with UpdateFaceDirectionRotateResult (angle
                    // first). The straightener, lock and closer branches use RatateSingleFace
                    // (axis face first) for their extra faces.
                    tCHeavenEarthSide.ZMidFace = UpdateFaceDirectionRotateResult(rAngle, oldRotateFace,
                        tCHeavenEarthSide.ZMidFace);

                    CBaseHeavenEarthSide heavenEarthSide = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, tCHeavenEarthSide, ctHeavenEarth);
                    lNewBaseCamObjects.Add(heavenEarthSide);

                }
                else if (bco.ObjectType == CamObjectType.HeavenEarthUp)
                {
                    //天地销 顶横销
                    CBaseHeavenEarthUp ctHeavenEarth = (CBaseHeavenEarthUp)bco;
                    CHeavenEarthUpParam tCHeavenEarthSide = ctHeavenEarth.ParamObj;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                       oldRotateFace,
                       tCHeavenEarthSide.CurFace,
                       tCHeavenEarthSide.Direction,
                       tCHeavenEarthSide.ArrowFace);

                    tCHeavenEarthSide.CurFace = tempTuple.Item1;
                    tCHeavenEarthSide.Direction = tempTuple.Item2;
                    tCHeavenEarthSide.ArrowFace = tempTuple.Item3;

                    // The X-direction flag flips for every angle except a half turn, with a
                    // tolerance of 50/1000/1000 = 5e-5. Example: rAngle = π/2 differs from π by
                    // about 1.571, so the flag toggles; rAngle = π leaves it as is.
                    if (Math.Abs(rAngle - Math.PI) > 50.0 / 1000.0 / 1000.0)
                    {
                        tCHeavenEarthSide.IsXShallowXDir =!tCHeavenEarthSide.IsXShallowXDir;
                    }

                    CBaseHeavenEarthUp heavenEarthUp = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, tCHeavenEarthSide, ctHeavenEarth);
                    lNewBaseCamObjects.Add(heavenEarthUp);
                }
                else if (bco.ObjectType == CamObjectType.UpBlindSlotFeature)
                {
                    //提手 硬
                    CBaseWindowBlind ctWinBlind = (CBaseWindowBlind)bco;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        ctWinBlind.ParamObj.CurFace,
                        ctWinBlind.ParamObj.Direction,
                        ctWinBlind.ParamObj.ArrowFace);

                    ctWinBlind.ParamObj.CurFace = tempTuple.Item1;
                    ctWinBlind.ParamObj.Direction = tempTuple.Item2;
                    ctWinBlind.ParamObj.ArrowFace = tempTuple.Item3;

                    
                    // The blind's rotation normal turns about the same normal and angle.
                    // RotateAngle is derived afterwards from the whole parameter object, so the
                    // faces and normal it receives have already been rotated.
                    ctWinBlind.ParamObj.RotateAngleNormal = MathHelper.RotateAboutAxis(ctWinBlind.ParamObj.RotateAngleNormal, normal, rAngle);
                    ctWinBlind.ParamObj.RotateAngle = ParamToWindowBlind.GetRotateAngleFromVector3(ctWinBlind.ParamObj);

                    CWindowBlindParam tCWindowBlindParam = ctWinBlind.ParamObj;
                    CBaseWindowBlind baseWinBlind = ParamToWindowBlind.GetWindowBlindFromParam(panel, tCWindowBlindParam, ctWinBlind);
                    lNewBaseCamObjects.Add(baseWinBlind);
                }
                else if (bco.ObjectType == CamObjectType.WaistDowelFeature)
                {
                    //腰圆销
                    CBaseWaistDowel ctWaistDowel = (CBaseWaistDowel)bco;
                    // Here the Z datum face, not CurFace, fills the first tuple slot, so Item1
                    // goes back to ZDirDatumFace. CurFace is rotated separately below.
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        ctWaistDowel.ParamObj.ZDirDatumFace,
                        ctWaistDowel.ParamObj.Direction,
                        ctWaistDowel.ParamObj.ArrowFace);

                    ctWaistDowel.ParamObj.ZDirDatumFace = tempTuple.Item1;
                    ctWaistDowel.ParamObj.Direction = tempTuple.Item2;
                    ctWaistDowel.ParamObj.ArrowFace = tempTuple.Item3;

                    ctWaistDowel.ParamObj.ObliquePlaneFace = UpdateFaceDirectionRotateResult(rAngle,
                        oldRotateFace, ctWaistDowel.ParamObj.ObliquePlaneFace);

                    // The pre-rotation face is kept so the code can tell whether the rotation
                    // moved the dowel onto another face.
                    var oldFace = ctWaistDowel.ParamObj.CurFace;
                    ctWaistDowel.ParamObj.CurFace = UpdateFaceDirectionRotateResult(rAngle, oldRotateFace,
                        oldFace);
                    // When the rotated face comes back as None, the male and female tenon normals
                    // are turned about the axis. Their angles are then recomputed from the new
                    // vectors instead of being adjusted numerically.
                    if (ctWaistDowel.ParamObj.CurFace == OperatePlaneFlags.None)
                    {
                        ctWaistDowel.ParamObj.MaleTenonParam.RotateAngleNormal = MathHelper.RotateAboutAxis(ctWaistDowel.ParamObj.MaleTenonParam.RotateAngleNormal, normal, rAngle);
                        ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngleNormal = MathHelper.RotateAboutAxis(ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngleNormal, normal, rAngle);

                        // The recomputation uses the already rotated CurFace and Direction, so
                        // these must be written before this call.
                        ctWaistDowel.ParamObj.MaleTenonParam.RotateAngle = ParamToWaistDowel.GetRotateAngleFromVector3(
                            ctWaistDowel.ParamObj.CurFace,
                            ctWaistDowel.ParamObj.Direction,
                            ctWaistDowel.ParamObj.MaleTenonParam.RotateAngleNormal);

                        ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngle = ParamToWaistDowel.GetRotateAngleFromVector3(
                            ctWaistDowel.ParamObj.CurFace,
                            ctWaistDowel.ParamObj.Direction,
                            ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngleNormal);
                    }
                    else if (ctWaistDowel.ParamObj.CurFace != oldFace)
                    {
                        // When the face changed, each positive tenon angle is mirrored to its
                        // supplement; for example 30 becomes 150. Zero or negative angles stay,
                        // and nothing changes if the face is the same.
                        if (ctWaistDowel.ParamObj.MaleTenonParam.RotateAngle > 0)
                        {
                            ctWaistDowel.ParamObj.MaleTenonParam.RotateAngle =
                                180 - ctWaistDowel.ParamObj.MaleTenonParam.RotateAngle;
                        }
                        if (ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngle > 0)
                        {
                            ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngle =
                                180 - ctWaistDowel.ParamObj.FemaleTenonParam.RotateAngle;
                        }
                    }

                    CWaistDowelParam tCWaistDowelParam = ctWaistDowel.ParamObj;
                    CBaseWaistDowel baseWaistDowel = ParamToWaistDowel.GetWaistDowelFromParam(panel, tCWaistDowelParam, ctWaistDowel);
                    lNewBaseCamObjects.Add(baseWaistDowel);
                }

                else if (bco.ObjectType == CamObjectType.DoorDovetailFeature)
                {
                    //燕尾槽
                    BaseDoorDovetail ctDoorDov = (BaseDoorDovetail)bco;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        ctDoorDov.ParamObj.CurFace,
                        ctDoorDov.ParamObj.Direction,
                        ctDoorDov.ParamObj.ArrowFace);

                    ctDoorDov.ParamObj.CurFace = tempTuple.Item1;
                    ctDoorDov.ParamObj.Direction = tempTuple.Item2;
                    ctDoorDov.ParamObj.ArrowFace = tempTuple.Item3;

                    // The dovetail's oblique plane face turns with the same axis and angle as its
                    // main faces.
                    ctDoorDov.ParamObj.ObliquePlaneFace = UpdateFaceDirectionRotateResult(rAngle,
                       oldRotateFace, ctDoorDov.ParamObj.ObliquePlaneFace);


                    DoorDovetailParam tDoorDovTlParam = ctDoorDov.ParamObj;
                    BaseDoorDovetail baseDoorDov = ParamToDoorDovetail.GetDoorDovetailFromParam(panel, tDoorDovTlParam, ctDoorDov);
                    lNewBaseCamObjects.Add(baseDoorDov);
                }
                else if (bco.ObjectType == CamObjectType.TenonJointKnifeFeature)
                {
                    //插接暗特征
                    BaseTenonJointKnife ctTenonJointKnife = (BaseTenonJointKnife)bco;
                    // The third slot carries the Z datum face instead of an arrow face, so Item3
                    // is written back to ZDirDatumFace.
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        ctTenonJointKnife.ParamObj.CurFace,
                        ctTenonJointKnife.ParamObj.Direction,
                        ctTenonJointKnife.ParamObj.ZDirDatumFace);

                    ctTenonJointKnife.ParamObj.CurFace = tempTuple.Item1;
                    ctTenonJointKnife.ParamObj.Direction = tempTuple.Item2;
                    ctTenonJointKnife.ParamObj.ZDirDatumFace = tempTuple.Item3;

                    TenonJointKnifeParam tTenonJKnifeParam = ctTenonJointKnife.ParamObj;
                    BaseTenonJointKnife baseTenonJKnife = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, tTenonJKnifeParam, ctTenonJointKnife);
                    lNewBaseCamObjects.Add(baseTenonJKnife);

                }
                else if (bco.ObjectType == CamObjectType.CustomFeature)
                {

                    //自定义特征
                    BaseCustomDiagram ctCustom = (BaseCustomDiagram)bco;
                    var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                        oldRotateFace,
                        ctCustom.ParamObj.CurFace,
                        ctCustom.ParamObj.Direction,
                        ctCustom.ParamObj.ArrowFace);

                    // The custom feature takes its rotated face from the tuple. Its geometry is
                    // then rotated point by point below.
                    ctCustom.ParamObj.CurFace = tempTuple.Item1;

                    //CustomPosition  	
                    List<Vector3> customPts = ParamToCustomDiagram.
                         ConvertToAbsolutePosition(ctCustom.ParamObj.CustomerPosCoors, ctCustom.ParamObj.CoordinateMethod).
                         Select(it => new Vector3(it.Position.X, it.Position.Y, 0.0)).ToList();
                    // Positions are first made absolute according to CoordinateMethod and lifted
                    // to Vector3 with z = 0 for RotateVectors, which also takes delPtV. The
                    // write-back indexes by position, so it relies on one rotated point per stored
                    // coordinate, in the same order.
                    customPts = RotateVectors(customPts, normal, rAngle, delPtV);
                    for (int i = 0; i < ctCustom.ParamObj.CustomerPosCoors.Count; i++)
                    {
                        ctCustom.ParamObj.CustomerPosCoors[i].X = customPts[i].X;
                        ctCustom.ParamObj.CustomerPosCoors[i].Y = customPts[i].Y;
                    }
                    // For coordinate method 1 the absolute values are turned back into offsets.
                    // The first point stays absolute, each later one becomes its difference from
                    // the previous absolute point, and priorCoor accumulates that absolute
                    // position. Example: rotated (10,5), (30,5), (30,25) are stored as (10,5),
                    // (20,0), (0,20).
                    if (ctCustom.ParamObj.CoordinateMethod == 1)
                    {
                        Vector2 priorCoor = Vector2.Zero;
                        for (int i = 0; i < ctCustom.ParamObj.CustomerPosCoors.Count; i++)
                        {
                            if (i == 0) { priorCoor = ctCustom.ParamObj.CustomerPosCoors[i].Position; }
                            else
                            {
                                ctCustom.ParamObj.CustomerPosCoors[i].X = ctCustom.ParamObj.CustomerPosCoors[i].X - priorCoor.X;
                                ctCustom.ParamObj.CustomerPosCoors[i].Y = ctCustom.ParamObj.CustomerPosCoors[i].Y - priorCoor.Y;
                                priorCoor.X += ctCustom.ParamObj.CustomerPosCoors[i].X;
                                priorCoor.Y += ctCustom.ParamObj.CustomerPosCoors[i].Y;
                            }
                        }
                    }

                    // custom rectagnle
                    customPts = ctCustom.ParamObj.CustomerRectangles.Select(it =>
                              new Vector3(it.CenterPointX, it.CenterPointY, 0.0)).ToList();
                    // Rectangle centres are rotated with the same normal, angle and delPtV as the
                    // positions.
                    customPts = RotateVectors(customPts, normal, rAngle, delPtV);
                    for (int i = 0; i < ctCustom.ParamObj.CustomerRectangles.Count; i++)
                    {
                        ctCustom.ParamObj.CustomerRectangles[i].CenterPointX = customPts[i].X;
                        ctCustom.ParamObj.CustomerRectangles[i].CenterPointY = customPts[i].Y;

                        List<Vector3> csPts = ctCustom.ParamObj.CustomerRectangles[i].Points.
                            Select(it => new Vector3(it.X, it.Y, 0.0)).ToList();
                        // The corner points are rotated as well, so each rectangle keeps its shape
                        // around its rotated centre.
                        csPts = RotateVectors(csPts, normal, rAngle, delPtV);
                        for (int j = 0; j < ctCustom.ParamObj.CustomerRectangles[i].Points.Count; j++)
                        {
                            ctCustom.ParamObj.CustomerRectangles[i].Points[j] = new Vector2(csPts[j].X, csPts[j].Y);
                        }

                        // The lengths are recomputed as the X and Y extents of the rotated
                        // corners. A quarter turn in the XY plane therefore swaps them: a 40 by 20
                        // rectangle gets XLength 20 and YLength 40. Points must be non-empty,
                        // since Max and Min throw on an empty sequence.
                        ctCustom.ParamObj.CustomerRectangles[i].XLength = ctCustom.ParamObj.CustomerRectangles[i].Points.Max(it => it.X) -
                            ctCustom.ParamObj.CustomerRectangles[i].Points.Min(it => it.X); ;
                        ctCustom.ParamObj.CustomerRectangles[i].YLength = ctCustom.ParamObj.CustomerRectangles[i].Points.Max(it => it.Y) -
                            ctCustom.ParamObj.CustomerRectangles[i].Points.Min(it => it.Y);
                    }

                    customPts = ctCustom.ParamObj.CustomerHoles.Select(it =>
                                new Vector3(it.CenterPointX, it.CenterPointY, 0.0)).ToList();
                    // Custom hole centres are rotated the same way. Only their centre coordinates
                    // are written back.
                    customPts = RotateVectors(customPts, normal, rAngle, delPtV);
                    for (int i = 0; i < ctCustom.ParamObj.CustomerHoles.Count; i++)
                    {
                        ctCustom.ParamObj.CustomerHoles[i].CenterPointX = customPts[i].X;
                        ctCustom.ParamObj.CustomerHoles[i].CenterPointY = customPts[i].Y;
                    }

                    CustomDiagramParam tCustomDiagParam = ctCustom.ParamObj;
                    BaseCustomDiagram baseCustomDiag = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, tCustomDiagParam, ctCustom);
                    lNewBaseCamObjects.Add(baseCustomDiag);
                }

                else if (bco.ObjectType == CamObjectType.SpecialSlotFeature)
                {
                    //特殊槽
                    CBaseSpecialSlot ctSpecialSlot = (CBaseSpecialSlot)bco;
                    // Hinge-door and hinge-trigon slots take the hinge path and lock slots take
                    // the lock path. Any other special-slot type adds nothing to the result.
                    if (ctSpecialSlot.SlotType == SpecialSlotEnum.HingeDoor || ctSpecialSlot.SlotType == SpecialSlotEnum.HingeTrigon)
                    {
                        CDoorHingeParam tCDoorHingeParam = ctSpecialSlot.ParamObj;

                        var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                            oldRotateFace,
                            tCDoorHingeParam.CurFace,
                            tCDoorHingeParam.Direction,
                            tCDoorHingeParam.ArrowFace);

                        tCDoorHingeParam.CurFace = tempTuple.Item1;
                        tCDoorHingeParam.Direction = tempTuple.Item2;
                        tCDoorHingeParam.ArrowFace = tempTuple.Item3;

                        // The machining face and each hinge hole face turn with the same axis and
                        // angle as the hinge itself.
                        tCDoorHingeParam.CurMachiningFace = UpdateFaceDirectionRotateResult(rAngle, oldRotateFace, tCDoorHingeParam.CurMachiningFace);

                        if (tCDoorHingeParam.Holes != null && tCDoorHingeParam.Holes.Count > 0)
                        {
                            foreach (var it in tCDoorHingeParam.Holes)
                            {
                                it.CurFace = UpdateFaceDirectionRotateResult(rAngle, oldRotateFace, it.CurFace);
                            }
                        }

                        // A hinge slot is rebuilt and added only for hinge types T2 and T0. Other
                        // hinge types have their faces rotated but produce no entry.
                        if (tCDoorHingeParam.HingeType == HingeTypeEnum.T2 || tCDoorHingeParam.HingeType == HingeTypeEnum.T0)
                        {
                            //T2、T0专用槽
                            CBaseSpecialSlot tCBaseSpecialSlot =
                                ParamToSpecialSlot.GetSpecialSlotFromHingeParam(tCDoorHingeParam, panel, ctSpecialSlot);
                            lNewBaseCamObjects.Add(tCBaseSpecialSlot);
                        }
                    }
                    else if (ctSpecialSlot.SlotType == SpecialSlotEnum.Lock)
                    {
                        CDoorLockParam tCDoorLockParam;
                        // Lock slots are handled only when their parameters are a CDoorLockParam.
                        // Otherwise the slot is left out of the result.
                        if ((tCDoorLockParam = (ctSpecialSlot.ParamObj as CDoorLockParam)) != null)
                        {
                            var tempTuple = UpdateFaceArrowDirectionRotateResult(rAngle,
                                oldRotateFace,
                                tCDoorLockParam.CurFace,
                                tCDoorLockParam.Direction,
                                tCDoorLockParam.ArrowFace);

                            tCDoorLockParam.CurFace = tempTuple.Item1;
                            tCDoorLockParam.Direction = tempTuple.Item2;
                            tCDoorLockParam.ArrowFace = tempTuple.Item3;
                            //锁 标签 特殊槽处理
                            CBaseSpecialSlot tCBaseSpecialSlot =
                                ParamToSpecialSlot.GetSpecialSlotFromLockParamForLabel(tCDoorLockParam, panel, ctSpecialSlot);
                            lNewBaseCamObjects.Add(tCBaseSpecialSlot);
                        }
                    }
                }

            }

            // Returns the collected features; an empty input gives an empty list.
            return lNewBaseCamObjects;
        }
    }
}
