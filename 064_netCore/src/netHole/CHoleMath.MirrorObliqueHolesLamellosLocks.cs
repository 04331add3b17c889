/*
 * Produces mirrored copies of a panel's oblique holes, lamellos and locks, reflected across the
 * YZ, XZ or XY plane through a reference point. Each method works on a deep copy of every input
 * item, flips the copy's position or face parameters, and collects the results in a new list.
 * Items that carry a parameter object are mirrored at the parameter level and then rebuilt against
 * the panel by ParamToObliqueHole, ParamToLamello or ParamToLock. Items without one have their
 * center coordinate reflected and their faces swapped directly. Every item placed in a result list
 * is first passed to ObjCollectionUtil.RatateMirrorCamObjectSuffix with true, after any rebuild,
 * so a rebuilt object is the one that receives it.
 */
using System.Collections.Generic;
using netHole;
using netDxf;
using netHoleModel;
using System.Windows.Forms;
using netCore;
using netCore.ParamHelper;
using netToolLib;
using netModel.netUiData;
namespace netHole
{
    public partial class CHoleMath
    {
        /// <summary>
        /// Returns one mirrored hole per input hole, in input order; an empty input yields an empty
        /// list. refPtV is a point on the mirror plane, and only its coordinate on the axis normal
        /// to that plane is used for the center. panel is used only when a customized hole is
        /// rebuilt from its parameters.
        /// </summary>
        private static List<CBaseObliqueHole> MirrorObliqueHoles(List<CBaseObliqueHole> oldObliqueHoles, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            List<CBaseObliqueHole> temps = new List<CBaseObliqueHole>();
            foreach (CBaseObliqueHole realObliqueHole in oldObliqueHoles)
            {
                // All edits below are made on this copy; realObliqueHole is still read afterwards
                // for its IsHypotenuseCustomize flag, its ParamObj and its HypotenuseVector.
                CBaseObliqueHole holeObliqueMirror = ObjectHelper.DeepCopy(realObliqueHole);
                switch (mirrorPlane)
                {
                    case MirrorPlane.YZ:
                        // Reflection about the plane x = refPtV.X: x' = 2*refX - x. For refX = 300
                        // and a center at x = 100, the mirror lands at 500; a center lying on the
                        // plane keeps its x.
                        holeObliqueMirror.CenterPoint.X = (refPtV.X) * 2 - holeObliqueMirror.CenterPoint.X;

                        // An X reflection swaps only the left and right faces, so OperatePlane,
                        // ObliqueFace2 and ObliqueFace each trade LeftSide and RightSide and keep
                        // any other value.
                        if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.RightSide)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.LeftSide;
                        }
                        else if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.LeftSide)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.RightSide;
                        }

                        if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.RightSide)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.LeftSide;
                        }
                        else if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.LeftSide)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.RightSide;
                        }

                        if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.RightSide)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.LeftSide;
                        }
                        else if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.LeftSide)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.RightSide;
                        }

                        else
                        {
                            holeObliqueMirror.ObliqueFace = holeObliqueMirror.ObliqueFace;
                        }
                        break;

                    case MirrorPlane.XZ:
                        // The same reflection along Y, y' = 2*refY - y, with Front and Back
                        // swapped on all three face fields.
                        holeObliqueMirror.CenterPoint.Y = (refPtV.Y) * 2 - holeObliqueMirror.CenterPoint.Y;

                        if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.Back)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.Front;
                        }
                        else if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.Front)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.Back;
                        }

                        if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.Back)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.Front;
                        }
                        else if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.Front)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.Back;
                        }

                        if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.Back)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.Front;
                        }
                        else if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.Front)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.Back;
                        }

                        else
                        {
                            holeObliqueMirror.ObliqueFace = holeObliqueMirror.ObliqueFace;
                        }
                        break;
                    case MirrorPlane.XY:
                        // Along Z, z' = 2*refZ - z, with Top and Bottom swapped on all three face
                        // fields.
                        holeObliqueMirror.CenterPoint.Z = (refPtV.Z) * 2 - holeObliqueMirror.CenterPoint.Z;

                        if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.Top)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.Bottom;
                        }
                        else if (holeObliqueMirror.OperatePlane == OperatePlaneFlags.Bottom)
                        {
                            holeObliqueMirror.OperatePlane = OperatePlaneFlags.Top;
                        }

                        if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.Top)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.Bottom;
                        }
                        else if (holeObliqueMirror.ObliqueFace2 == OperatePlaneFlags.Bottom)
                        {
                            holeObliqueMirror.ObliqueFace2 = OperatePlaneFlags.Top;
                        }

                        if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.Top)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.Bottom;
                        }
                        else if (holeObliqueMirror.ObliqueFace == OperatePlaneFlags.Bottom)
                        {
                            holeObliqueMirror.ObliqueFace = OperatePlaneFlags.Top;
                        }

                        else
                        {
                            holeObliqueMirror.ObliqueFace = holeObliqueMirror.ObliqueFace;
                        }
                        break;
                    // Any other MirrorPlane value leaves the copy's center and faces unchanged,
                    // but the copy is still suffixed and returned.
                    default:
                        break;
                }
                // Customized hypotenuse holes are rebuilt from their parameters; the updated
                // points and clockwise flags are written to the deep copy's ParamObj, so the
                // original panel's parameters are not changed.
                if (realObliqueHole.IsHypotenuseCustomize)
                {
                    // The null test reads the original hole's ParamObj, while the updates that
                    // follow are made on the copy's ParamObj.
                    if (realObliqueHole.ParamObj != null)
                    {

                        
                        // The hypotenuse start and end points are reflected by
                        // UpdateHypotenusePoints with the same plane and reference point as the
                        // center.
                        holeObliqueMirror.ParamObj.HypotenuseStartEndPoint = UpdateHypotenusePoints(mirrorPlane, refPtV, holeObliqueMirror.ParamObj.HypotenuseStartEndPoint);



                        // Only YZ and XZ mirrors invert the winding flags here; an XY mirror keeps
                        // IsClockWise and IsClockWiseBottom as they are.
                        if (mirrorPlane == netHoleModel.MirrorPlane.YZ || mirrorPlane == netHoleModel.MirrorPlane.XZ)
                        {
                            if (holeObliqueMirror.ParamObj.IsClockWise == true)
                            {
                                holeObliqueMirror.ParamObj.IsClockWise = false;
                            }
                            else if (holeObliqueMirror.ParamObj.IsClockWise == false)
                            {
                                holeObliqueMirror.ParamObj.IsClockWise = true;
                            }



                            // IsClockWiseBottom is an integer code: 1 and 2 are swapped, and any
                            // other value, such as 0, is left unchanged.
                            if (holeObliqueMirror.ParamObj.IsClockWiseBottom == 1)
                            {
                                holeObliqueMirror.ParamObj.IsClockWiseBottom = 2;
                            }
                            else if(holeObliqueMirror.ParamObj.IsClockWiseBottom == 2)
                            {
                                holeObliqueMirror.ParamObj.IsClockWiseBottom = 1;
                            }
                        }
            

                        bool isConvert = false;
                        // Rebuilds the hole on the panel from the mirrored parameters, passing the
                        // original hole as well; isConvert starts false and is read back through
                        // ref after the call.
                        var tempHole = ParamToObliqueHole.GetHypotenuseHoleFromParam(panel, holeObliqueMirror.ParamObj, realObliqueHole, ref isConvert);
                    
                        // Only a successful conversion replaces the copy; otherwise the
                        // face-swapped, center-reflected copy is returned, with its ParamObj
                        // already mirrored.
                        if (isConvert)
                        {
                            holeObliqueMirror = tempHole;
                        }
                    }
                    else
                    {
                        // Without parameters the hypotenuse direction is flipped directly: YZ
                        // negates its X component and XZ its Y component, so (3, 4) becomes (-3,
                        // 4) or (3, -4). An XY mirror leaves the vector as it was.
                        if (mirrorPlane == netHoleModel.MirrorPlane.YZ)
                        {
                            holeObliqueMirror.HypotenuseVector = new Vector2(-realObliqueHole.HypotenuseVector.X, realObliqueHole.HypotenuseVector.Y);
                        }
                        else if (mirrorPlane == netHoleModel.MirrorPlane.XZ)
                        {
                            holeObliqueMirror.HypotenuseVector = new Vector2(realObliqueHole.HypotenuseVector.X, -realObliqueHole.HypotenuseVector.Y);
                        }
                    }
                }


                // Applied to whichever object ends up in the list, so a hole rebuilt from
                // parameters also receives it.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(holeObliqueMirror, true);
                temps.Add(holeObliqueMirror);
            }
            return temps;
        }



        /// <summary>
        /// Mirrors lamellos in input order. Parameterized lamellos are mirrored through their
        /// parameters and rebuilt, so refPtV reaches them only through the hypotenuse points. Plain
        /// lamellos get the direct center reflection and an OperatePlane swap, without the
        /// oblique-face handling used for holes.
        /// </summary>
        private static List<CBaseLamello> MirrorLamellos(List<CBaseLamello> oldLamellos, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            List<CBaseLamello> temps = new List<CBaseLamello>();
            foreach (CBaseLamello realLamello in oldLamellos)
            {
                CBaseLamello lamelloMirror = ObjectHelper.DeepCopy(realLamello);
                // lamelloParam refers to the copy's parameter object, so the assignments below
                // change the copy's ParamObj directly.
                LamelloParam lamelloParam = lamelloMirror.ParamObj;

                if (lamelloParam != null)
                {
                  

                    // The lamello's current face, direction and arrow face are mapped together as
                    // a three-item tuple for the given plane. The Z datum face is mapped on its
                    // own by UpdateFaceDirectionMirrorResult.
                    var result = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, lamelloParam.CurFace, lamelloParam.Direction, lamelloParam.ArrowFace);
                    lamelloParam.CurFace = result.Item1;
                    lamelloParam.Direction = result.Item2;
                    lamelloParam.ArrowFace = result.Item3;
                    lamelloParam.ZDirDatumFace = UpdateFaceDirectionMirrorResult(mirrorPlane, lamelloParam.ZDirDatumFace);

                    // ParamSourceObj is accessed through dynamic. When it is a LamelloParam it
                    // receives the same mirrored values, so it stays consistent with ParamObj
                    // before both are handed to the rebuild below.
                    if (((dynamic)lamelloMirror).ParamSourceObj != null && ((dynamic)lamelloMirror).ParamSourceObj is LamelloParam)
                    {
                        ((dynamic)lamelloMirror).ParamSourceObj.CurFace = lamelloParam.CurFace;
                        ((dynamic)lamelloMirror).ParamSourceObj.Direction = lamelloParam.Direction;
                        ((dynamic)lamelloMirror).ParamSourceObj.ArrowFace = lamelloParam.ArrowFace ;
                        ((dynamic)lamelloMirror).ParamSourceObj.ZDirDatumFace = lamelloParam.ZDirDatumFace;

                    }

                    // The customize flag is read from the original lamello's parameters. When it
                    // is true, the hypotenuse points are reflected and copied into ParamSourceObj
                    // as well.
                    if (realLamello.ParamObj.IsHypotenuseCustomize)
                    {
                        lamelloParam.HypotenuseStartEndPoint = UpdateHypotenusePoints(mirrorPlane, refPtV, lamelloParam.HypotenuseStartEndPoint);

                        if (((dynamic)lamelloMirror).ParamSourceObj != null && ((dynamic)lamelloMirror).ParamSourceObj is LamelloParam)
                        {

                            ((dynamic)lamelloMirror).ParamSourceObj.HypotenuseStartEndPoint = lamelloParam.HypotenuseStartEndPoint;

                        }
          
                    }


                    // Rebuilds the lamello from the mirrored parameters, keeping the copy's
                    // ParentMainGuIdCode and source parameters. The result replaces the copy, so
                    // its position comes from the parameters rather than from a direct center
                    // reflection.
                    lamelloMirror = ((CBaseLamello)ParamToLamello.ConvertParamToCLamello(lamelloParam, panel, lamelloMirror.ParentMainGuIdCode,((dynamic)lamelloMirror).ParamSourceObj));


                    // Suffixing happens after the rebuild, so it acts on the newly built lamello.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(lamelloMirror, true);

                    temps.Add(lamelloMirror);
                }
                else
                {
                    // Lamellos with no parameters are mirrored directly. The center coordinate
                    // normal to the plane becomes 2*ref - value, so y = 40 about refY = 100 gives
                    // 160. The two faces on that axis trade places, and other faces and unknown
                    // planes are left unchanged.
                    switch (mirrorPlane)
                    {
                        case MirrorPlane.YZ:
                            lamelloMirror.CenterPoint.X = (refPtV.X) * 2 - lamelloMirror.CenterPoint.X;

                            if (lamelloMirror.OperatePlane == OperatePlaneFlags.RightSide)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.LeftSide;
                            }
                            else if (lamelloMirror.OperatePlane == OperatePlaneFlags.LeftSide)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.RightSide;
                            }
                            break;

                        case MirrorPlane.XZ:
                            lamelloMirror.CenterPoint.Y = (refPtV.Y) * 2 - lamelloMirror.CenterPoint.Y;

                            if (lamelloMirror.OperatePlane == OperatePlaneFlags.Back)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.Front;
                            }
                            else if (lamelloMirror.OperatePlane == OperatePlaneFlags.Front)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.Back;
                            }
                            break;
                        case MirrorPlane.XY:
                            lamelloMirror.CenterPoint.Z = (refPtV.Z) * 2 - lamelloMirror.CenterPoint.Z;

                            if (lamelloMirror.OperatePlane == OperatePlaneFlags.Top)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.Bottom;
                            }
                            else if (lamelloMirror.OperatePlane == OperatePlaneFlags.Bottom)
                            {
                                lamelloMirror.OperatePlane = OperatePlaneFlags.Top;
                            }
                            break;
                        default:
                            break;
                    }


                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(lamelloMirror, true);
                    temps.Add(lamelloMirror);
                }

   

            
            }
            return temps;
        }
        /// <summary>
        /// Mirrors locks through their parameters only and rebuilds each one against the panel;
        /// refPtV is not read here, so positions come from the rebuild. A lock whose copy has no
        /// ParamObj, or whose rebuild ends with isMapping false, is not added, so the result can be
        /// shorter than oldLocks.
        /// </summary>
        private static List<CBaseLock> MirrorLocks(List<CBaseLock> oldLocks, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            List<CBaseLock> temps = new List<CBaseLock>();
            foreach (CBaseLock realLock in oldLocks)
            {
                CBaseLock lockMirror = ObjectHelper.DeepCopy(realLock);
                if (lockMirror.ParamObj != null) 
                {
                    // lockParam is taken from the deep copy, so the face and direction changes
                    // below do not touch the original lock's parameters.
                    CLockParam lockParam = lockMirror.ParamObj;

                 

                    // CurFace, DirectionFace and ArrowFace go through the same face mapping used
                    // for lamellos. The lock's own Direction enum is handled separately below.
                    var result = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, lockParam.CurFace, lockParam.DirectionFace, lockParam.ArrowFace);
                    lockParam.CurFace = result.Item1;
                    lockParam.DirectionFace = result.Item2;
                    lockParam.ArrowFace = result.Item3;



                    // Direction is swapped in pairs: YZ exchanges LeftToRightDown and RightToLeft,
                    // and XZ exchanges BackToFrontDown and FrontToBackUp. Every other direction,
                    // and every XY mirror, keeps its value.
                    switch (mirrorPlane)
                    {
                        case MirrorPlane.YZ:
                            if (lockParam.Direction == LockDirection.LeftToRightDown)
                            {
                                lockParam.Direction = LockDirection.RightToLeft;
                            }
                            else if (lockMirror.ParamObj.Direction == LockDirection.RightToLeft)
                            {
                                lockParam.Direction = LockDirection.LeftToRightDown;
                            }
                            break;
                        case MirrorPlane.XZ:
                            if (lockParam.Direction == LockDirection.BackToFrontDown)
                            {
                                lockParam.Direction = LockDirection.FrontToBackUp;
                            }
                            else if (lockParam.Direction == LockDirection.FrontToBackUp)
                            {
                                lockParam.Direction = LockDirection.BackToFrontDown;
                            }
                            break;
                        default:
                            break;
                    }


                    // isMapping starts true and is read back after GetLockFromParam, which
                    // receives the original lock alongside the mirrored parameters.
                    bool isMapping = true;
                    lockMirror = ParamToLock.GetLockFromParam(panel, lockParam, realLock, ref isMapping);

                    // lockMirror already holds the call's return value at this point; it is
                    // suffixed and kept only when isMapping is still true.
                    if (isMapping)
                    {
                        ObjCollectionUtil.RatateMirrorCamObjectSuffix(lockMirror, true);
                        temps.Add(lockMirror);
                    }
                }
            }
            return temps;
        }
    }
}
