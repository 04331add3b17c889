/*
 * Builds operator instructions for turning or flipping a panel from one orientation state to
 * another, and checks whether the machining objects on a panel have tools chosen. GetRotateMsg
 * first maps each back-side state to its front-side twin. It then picks one of three cases, based
 * on which groups the two states fall into, and joins localized text pieces with a clockwise angle
 * in degrees. HasSelectedTools walks the panel's object collection and then its separate
 * door-handle and door-hinge lists. It hands each object to the ParamHelper checker for its type
 * and stops at the first failure. AddStepRotatePanelCanList moves a state from a candidate
 * dictionary into an ordered list when that state's candidate strings overlap a given set.
 */
using Clipper2Lib;
using netCore;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using netCore.ParamHelper;
using netModel.netHole.BasePanelHoleSlot;
using netDxf;
using ParamHelper = netCore.ParamHelper;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// Appends stepRotatePanelEnum to sortList only when objallTemp is non-empty, the
        /// dictionary holds that key, and at least one string in the key's list also appears in
        /// objallTemp. A missing key or an empty objallTemp leaves both collections unchanged.
        /// </summary>
        private static void AddStepRotatePanelCanList(List<RotatePanelEnum> sortList, List<string> objallTemp, Dictionary<RotatePanelEnum, List<string>> subpanelcanlist, RotatePanelEnum stepRotatePanelEnum)
        {
            // ContainsKey is tested before the indexer, and && short-circuits, so a missing key
            // never reaches the lookup that would throw KeyNotFoundException.
            if (objallTemp.Count > 0 && subpanelcanlist.ContainsKey(stepRotatePanelEnum) &&
                subpanelcanlist[stepRotatePanelEnum].Exists(o => objallTemp.Contains(o)))
            {
                sortList.Add(stepRotatePanelEnum);
                // Removing the key after adding it means later calls with the same state find no
                // entry, so each state enters sortList at most once.
                subpanelcanlist.Remove(stepRotatePanelEnum);
            }
        }

        /// <summary>
        /// Returns an empty string when no instruction is produced: the states match after mapping,
        /// or the pair fits none of the three cases, such as a flip state followed by a plain one.
        /// Only prePanelState is mapped to its front-side twin, so a back-side nextPanelState falls
        /// through to the empty result. panelLength and panelWidth are read only in the
        /// plain-to-flip case.
        /// </summary>
        public static string GetRotateMsg(RotatePanelEnum prePanelState, RotatePanelEnum nextPanelState, string panelLength, string panelWidth)
        {
            string msg = "";
            //还原正反转数字
            if (prePanelState == RotatePanelEnum.NGBack)
            {
                prePanelState = RotatePanelEnum.Origin;
            }
            else if (prePanelState == RotatePanelEnum.Rotate90Back)
            {
                prePanelState = RotatePanelEnum.Rotate90;
            }
            else if (prePanelState == RotatePanelEnum.Rotate180Back)
            {
                prePanelState = RotatePanelEnum.Rotate180;
            }
            else if (prePanelState == RotatePanelEnum.Rotate270Back)
            {
                prePanelState = RotatePanelEnum.Rotate270;
            }
            else if (prePanelState == RotatePanelEnum.Rotate90VFlipBack)
            {
                prePanelState = RotatePanelEnum.Rotate90VFlip;
            }
            else if (prePanelState == RotatePanelEnum.Rotate90HFlipRback)
            {
                prePanelState = RotatePanelEnum.Rotate90HFlip;
            }
            else if (prePanelState == RotatePanelEnum.Rotate270VFlipBack)
            {
                prePanelState = RotatePanelEnum.Rotate270VFlip;
            }
            else if (prePanelState == RotatePanelEnum.Rotate270HFlipBack)
            {
                prePanelState = RotatePanelEnum.Rotate270HFlip;
            }

            // Equal states need no action, so the message stays empty.
            if (prePanelState == nextPanelState)
            {
                return msg;
            }
            // Plain-rotation case: both states are Origin or a pure rotation, so the message is
            // just a clockwise turn.
            if (prePanelState == RotatePanelEnum.Origin || prePanelState == RotatePanelEnum.Rotate90 ||
                prePanelState == RotatePanelEnum.Rotate180 || prePanelState == RotatePanelEnum.Rotate270)
            {
                if (nextPanelState == RotatePanelEnum.Origin || nextPanelState == RotatePanelEnum.Rotate90 ||
                    nextPanelState == RotatePanelEnum.Rotate180 || nextPanelState == RotatePanelEnum.Rotate270)
                {
                    msg += Localizer.LS("MatrixControl.Please", "请");
                    msg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                    msg += Localizer.LS("MatrixControl.Rotate", "旋转");
                    // Origin keeps the default angle of 0 because none of the assignments below
                    // match it.
                    double dX = 0;
                    double dNextX = 0;
                    if (prePanelState == RotatePanelEnum.Rotate90)
                    {
                        dX = 90;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate180)
                    {
                        dX = 180;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate270)
                    {
                        dX = 270;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate90)
                    {
                        dNextX = 90;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate180)
                    {
                        dNextX = 180;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate270)
                    {
                        dNextX = 270;
                    }
                    // C# % keeps the sign of the dividend, so 360 is added first to stay
                    // non-negative. For example, pre Rotate270 and next Rotate90 give (90 - 270 +
                    // 360) % 360 = 180.
                    double dAngle = (dNextX - dX + 360) % (360);
                    // The "0" format prints the angle as a whole number with no decimals.
                    msg += dAngle.ToString("0");
                    msg += Localizer.LS("MatrixControl.DU", "度");
                    return msg;
                }
            }
            // Flip-to-flip case. The angles used are Rotate90HFlip 90, Rotate90VFlip 180,
            // Rotate270VFlip 270, and Rotate270HFlip the default 0, so each of the four flip
            // states gets its own angle.
            if (prePanelState == RotatePanelEnum.Rotate90VFlip || prePanelState == RotatePanelEnum.Rotate90HFlip ||
                   prePanelState == RotatePanelEnum.Rotate270VFlip || prePanelState == RotatePanelEnum.Rotate270HFlip)
            {
                if (nextPanelState == RotatePanelEnum.Rotate90VFlip || nextPanelState == RotatePanelEnum.Rotate90HFlip ||
                    nextPanelState == RotatePanelEnum.Rotate270VFlip || nextPanelState == RotatePanelEnum.Rotate270HFlip)
                {
                    msg += Localizer.LS("MatrixControl.Please", "请");
                    msg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                    msg += Localizer.LS("MatrixControl.Rotate", "旋转");
                    double dX = 0;
                    double dNextX = 0;
                    if (prePanelState == RotatePanelEnum.Rotate90HFlip)
                    {
                        dX = 90;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate90VFlip)
                    {
                        dX = 180;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate270VFlip)
                    {
                        dX = 270;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate90HFlip)
                    {
                        dNextX = 90;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate90VFlip)
                    {
                        dNextX = 180;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate270VFlip)
                    {
                        dNextX = 270;
                    }
                    // For example, pre Rotate270HFlip (0) and next Rotate90VFlip (180) give (180 -
                    // 0 + 360) % 360 = 180.
                    double dAngle = (dNextX - dX + 360) % (360);
                    msg += dAngle.ToString("0");
                    msg += Localizer.LS("MatrixControl.DU", "度");
                    return msg;
                }
            }
            // Plain-to-flip case: the message names a flip axis and then, if needed, a clockwise
            // turn.
            if (prePanelState == RotatePanelEnum.Origin || prePanelState == RotatePanelEnum.Rotate90 ||
                prePanelState == RotatePanelEnum.Rotate180 || prePanelState == RotatePanelEnum.Rotate270)
            {
                if (nextPanelState == RotatePanelEnum.Rotate90VFlip || nextPanelState == RotatePanelEnum.Rotate90HFlip ||
                   nextPanelState == RotatePanelEnum.Rotate270VFlip || nextPanelState == RotatePanelEnum.Rotate270HFlip)
                {
                    double dHeight = 0;
                    double dWidth = 0;
                    // A string that fails to parse leaves its value at 0. If both fail, the
                    // dimensions are equal, neither comparison below holds, and the left-right
                    // flip is chosen.
                    double.TryParse(panelLength, out dHeight);
                    double.TryParse(panelWidth, out dWidth);
                    //垂直翻转
                    bool bVertical = true;

                    // The previous angles are negative here, so subtracting dX adds the previous
                    // rotation. For example, pre Rotate90 and next Rotate90VFlip give (180 + 90 +
                    // 360) % 360 = 270.
                    double dX = 0;
                    double dNextX = 0;
                    if (prePanelState == RotatePanelEnum.Rotate90)
                    {
                        dX = -90;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate180)
                    {
                        dX = -180;
                    }
                    if (prePanelState == RotatePanelEnum.Rotate270)
                    {
                        dX = -270;
                    }
                    // An up-down flip is chosen when length exceeds width and the panel sits at
                    // Origin or Rotate180, or width exceeds length at Rotate90 or Rotate270. Equal
                    // dimensions and every other combination keep the left-right flip.
                    if (dHeight > dWidth && (prePanelState == RotatePanelEnum.Origin || prePanelState == RotatePanelEnum.Rotate180))
                    {
                        bVertical = false;
                    }
                    else if (dHeight < dWidth && (prePanelState == RotatePanelEnum.Rotate90 || prePanelState == RotatePanelEnum.Rotate270))
                    {
                        bVertical = false;
                    }

                    if (nextPanelState == RotatePanelEnum.Rotate90HFlip)
                    {
                        dNextX = 90;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate90VFlip)
                    {
                        dNextX = 180;
                    }
                    if (nextPanelState == RotatePanelEnum.Rotate270VFlip)
                    {
                        dNextX = 270;
                    }
                    // dNextX - dX lies between 0 and 540, so after adding 360 the modulo brings
                    // the result into the range 0 to 359.
                    double dNewAngle = (dNextX - dX + 360) % 360;
                    msg += Localizer.LS("MatrixControl.Please", "请");
                    if (!bVertical)
                    {
                        msg += Localizer.LS("MatrixControl.UpDown", "上下");
                        // An up-down flip stands in for 180 degrees of the turn, so 180 is
                        // subtracted and the result wrapped again. For example, 270 becomes 90,
                        // 180 becomes 0, and 90 becomes 270.
                        dNewAngle -= 180;
                        dNewAngle = (dNewAngle + 360) % 360;//把需要旋转减浅180度
                    }
                    else
                    {
                        msg += Localizer.LS("MatrixControl.LeftRight", "左右");
                    }
                    msg += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                    // A remaining angle of 0 means the flip alone reaches the target, so the
                    // rotate clause is left out.
                    if (dNewAngle > 0)
                    {
                        msg += Localizer.LS("MatrixControl.And", "再");
                        msg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                        msg += Localizer.LS("MatrixControl.Rotate", "旋转");
                        msg += dNewAngle.ToString("0");
                        msg += Localizer.LS("MatrixControl.DU", "度");
                    }

                }
            }

            // Reached with the built text in the plain-to-flip case, and with an empty string for
            // pairs that no branch handles.
            return msg;
        }

        /// <summary>
        /// Returns true only when every object it examines passes its type's checker; a panel with
        /// no objects returns true. Objects whose ObjectType is not listed are not checked. Each
        /// cast assumes ObjectType matches the runtime class, and a mismatch throws
        /// InvalidCastException.
        /// </summary>
        public static bool HasSelectedTools(CBasePanel panel)
        {
            // The Count guard only skips the loop; an empty collection would give the same result
            // without it.
            if (panel.ObjCollection.Count > 0)
            {
                foreach (var item in panel.ObjCollection)
                {
                    if (item.ObjectType == CamObjectType.DoorHole)
                    {
                        // The method returns at the first object without selected tools, so later
                        // objects are never examined.
                        if (!ParamHelper.ParamToDoorHole.HasSelectedTools((CBaseDoorHole)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.SkeletalLine)
                    {
                        if (!ParamHelper.ParamToSkeletalLine.HasSelectedTools((CBaseSkeletalLine)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.Skeleton_T)
                    {
                        // For Skeleton_T, Skeleton_L and DoorDovetail, the checker receives the
                        // object's ParamObj rather than the object itself.
                        if (!ParamHelper.ParamToSkeletonT.HasSelectedTools(((CBaseSkeletonDoorBoardT)item).ParamObj))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.Skeleton_L)
                    {
                        if (!ParamHelper.ParamToSkeletalBoardL.HasSelectedTools(((CBaseSkeletonDoorBoardL)item).ParamObj))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorHandle)
                    {
                        if (!ParamHelper.ParamToDoorHandle.HasSelectedTools((CBaseDoorHandle)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorHinge)
                    {
                        if (!ParamHelper.ParamToDoorHinge.HasSelectedTools((CBaseDoorHinge)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorLock)
                    {
                        if (!ParamHelper.ParamToDoorLock.HasSelectedTools((CBaseDoorLock)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorCloser)
                    {
                        if (!ParamHelper.ParamToDoorCloser.HasSelectedTools((CBaseDoorCloser)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.WindowBlind)
                    {
                        if (!ParamHelper.ParamToWindowBlind.HasSelectedTools((CBaseWindowBlind)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.WaistDowel)
                    {
                        if (!ParamHelper.ParamToWaistDowel.HasSelectedTools((CBaseWaistDowel)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorDovetail)
                    {
                        if (!ParamHelper.ParamToDoorDovetail.HasSelectedTools(((BaseDoorDovetail)item).ParamObj))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.TenonJointKnife)
                    {
                        if (!ParamHelper.ParamToTenonJointKnife.HasSelectedTools((BaseTenonJointKnife)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.CustomDiagram)
                    {
                        if (!ParamHelper.ParamToCustomDiagram.HasSelectedTools((BaseCustomDiagram)item))
                            return false;
                    }
                    else if (item.ObjectType == CamObjectType.SpecialSlot)
                    {
                        if (!ParamHelper.ParamToSpecialSlot.HasSelectedTools((CBaseSpecialSlot)item))
                            return false;
                    }
                }
            }

            // DoorHandles and DoorHinges are checked in addition to ObjCollection, using the same
            // handle and hinge checkers as the loop above.
            if (panel.DoorHandles.Count > 0)
            {
                foreach (CBaseDoorHandle item in panel.DoorHandles)
                {
                    if (!ParamHelper.ParamToDoorHandle.HasSelectedTools(item))
                        return false;
                }
            }

            if (panel.DoorHinges.Count > 0)
            {
                foreach (CBaseDoorHinge item in panel.DoorHinges)
                {
                    if (!ParamHelper.ParamToDoorHinge.HasSelectedTools(item))
                        return false;
                }
            }

            // Reached only when no examined object failed its check.
            return true;
        }
    }
}
