/*
 * Builds the prompt that tells an operator how to turn or flip a panel between two placement
 * states, and checks that every machining object on a panel has tools chosen. GetRotateMsg first
 * folds in-progress states into resting ones. It then handles three pairings of state groups:
 * turning within the plain group, turning within the Regular group, and moving from plain to
 * Regular, which needs a flip plus an optional turn. Each prompt is joined from localized
 * fragments fetched by key. HasSelectedTools walks the panel's object collection, then its handle
 * and hinge lists, and stops at the first failed check.
 */
using netCore;
using netModel.Dao;
using netModel.Enum;
using netModel.Interface;
using netModel.Model;
using netModel.netG;
using netModel.netHole;
using netModel.netMatrix;
using netModel.netPublic;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netHole
{
    /// <summary>
    /// 板件规则---通用方法类
    /// </summary>
    public static partial class CPanelUtil
    {

        /// <summary>
        /// Appends stepRotatePanelEnum to sortList only when objallTemp is non-empty, the map has
        /// that key, and at least one of the key's strings also appears in objallTemp. The key is
        /// then removed, so calling again with the same state adds nothing more. For example, with
        /// objallTemp ["a","b"] and subpanelcanlist[X] = ["c","b"], X is added and its entry
        /// dropped; with objallTemp ["c"] and subpanelcanlist[X] = ["d"], nothing changes.
        /// </summary>
        private static void AddStepRotatePanelCanList(List<RotatePanelEnum> sortList, List<string> objallTemp, Dictionary<RotatePanelEnum, List<string>> subpanelcanlist, RotatePanelEnum stepRotatePanelEnum)
        {
            if (objallTemp.Count > 0 && subpanelcanlist.ContainsKey(stepRotatePanelEnum) && subpanelcanlist[stepRotatePanelEnum].Exists(o =>
            {
                return objallTemp.Contains(o);
            }))
            {
                sortList.Add(stepRotatePanelEnum);
                subpanelcanlist.Remove(stepRotatePanelEnum);
            }
        }

        /// <summary>
        /// 获取板件转换过程中旋转度数提示信息
        /// </summary>
        /// <param name="prePanelState"></param>
        /// <param name="nextPanelState"></param>
        /// <returns></returns>
        public static string GetRotateMsg(RotatePanelEnum prePanelState, RotatePanelEnum nextPanelState, string panelLength, string panelWidth)
        {
            // Returned as an empty string when the states match and for any pairing the three
            // blocks below do not cover, such as a Regular state going to a plain one, or a next
            // state that is still an in-progress value.
            string rotateMsg = "";

            #region //不是旋转中的状态统一变为非旋转中的状态
            // Only prePanelState is folded: each RotateIng value becomes the resting state with
            // the same quarter turn. nextPanelState is compared exactly as given.
            if (prePanelState == RotatePanelEnum.RotateIng0)
                prePanelState = RotatePanelEnum.noRotating;
            else if (prePanelState == RotatePanelEnum.RotateIng1)
                prePanelState = RotatePanelEnum.ClockWise1;
            else if (prePanelState == RotatePanelEnum.RotateIng2)
                prePanelState = RotatePanelEnum.ClockWise2;
            else if (prePanelState == RotatePanelEnum.RotateIng3)
                prePanelState = RotatePanelEnum.ClockWise3;
            else if (prePanelState == RotatePanelEnum.RotateIng0Regular)
                prePanelState = RotatePanelEnum.noRotatingRegular0;
            else if (prePanelState == RotatePanelEnum.RotateIngRegular1)
                prePanelState = RotatePanelEnum.noRotatingRegular1;
            else if (prePanelState == RotatePanelEnum.RotateIngRegular2)
                prePanelState = RotatePanelEnum.noRotatingRegular2;
            else if (prePanelState == RotatePanelEnum.RotateIngRegular3)
                prePanelState = RotatePanelEnum.noRotatingRegular3;
            #endregion

            // This comparison runs after the folding, so RotateIng1 followed by ClockWise1 counts
            // as no change and yields an empty prompt.
            if (prePanelState == nextPanelState)//板件相对刀路位置没有改变则不提示旋转度数
                return rotateMsg;

            //A区域和B区域板件转换需要提示输入板件旋转度数
            if ((prePanelState == RotatePanelEnum.noRotating
                  || prePanelState == RotatePanelEnum.ClockWise1
                  || prePanelState == RotatePanelEnum.ClockWise2
                  || prePanelState == RotatePanelEnum.ClockWise3)
                 && (nextPanelState == RotatePanelEnum.noRotating
                  || nextPanelState == RotatePanelEnum.ClockWise1
                  || nextPanelState == RotatePanelEnum.ClockWise2
                  || nextPanelState == RotatePanelEnum.ClockWise3))
            {
                // Plain-to-plain move, giving "please rotate clockwise N degrees". noRotating
                // counts as 0 and ClockWise1..3 as 90, 180 and 270.
                rotateMsg = Localizer.LS("MatrixControl.Please", "请");
                rotateMsg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                rotateMsg += Localizer.LS("MatrixControl.Rotate", "旋转");

                double prePanelStateDegree = 0.00;
                double nextPanelStateDegree = 0.00;
                if (prePanelState == RotatePanelEnum.ClockWise1)
                    prePanelStateDegree = 90.00;
                if (prePanelState == RotatePanelEnum.ClockWise2)
                    prePanelStateDegree = 180.00;
                if (prePanelState == RotatePanelEnum.ClockWise3)
                    prePanelStateDegree = 270.00;

                if (nextPanelState == RotatePanelEnum.ClockWise1)
                    nextPanelStateDegree = 90.00;
                if (nextPanelState == RotatePanelEnum.ClockWise2)
                    nextPanelStateDegree = 180.00;
                if (nextPanelState == RotatePanelEnum.ClockWise3)
                    nextPanelStateDegree = 270.00;

                // Adding 360 before the modulo keeps the result in 0..359 when the target angle is
                // smaller. Example: ClockWise3 (270) to ClockWise1 (90) gives (90 - 270 + 360) %
                // 360 = 180. Because the two states already differ, the result here is never 0.
                double totalDegree = (nextPanelStateDegree - prePanelStateDegree + 360.00) % 360.00;
                rotateMsg += totalDegree.ToString("0");

                rotateMsg += Localizer.LS("MatrixControl.DU", "度");
            }

            //C区域和D区域板件转换需要提示输入板件旋转度数
            if ((prePanelState == RotatePanelEnum.noRotatingRegular0
                  || prePanelState == RotatePanelEnum.noRotatingRegular1
                  || prePanelState == RotatePanelEnum.noRotatingRegular2
                  || prePanelState == RotatePanelEnum.noRotatingRegular3)
                 && (nextPanelState == RotatePanelEnum.noRotatingRegular0
                  || nextPanelState == RotatePanelEnum.noRotatingRegular1
                  || nextPanelState == RotatePanelEnum.noRotatingRegular2
                  || nextPanelState == RotatePanelEnum.noRotatingRegular3))
            {
                // Same calculation for the Regular group, with noRotatingRegular0..3 standing for
                // 0, 90, 180 and 270 degrees.
                rotateMsg = Localizer.LS("MatrixControl.Please", "请");
                rotateMsg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                rotateMsg += Localizer.LS("MatrixControl.Rotate", "旋转");

                double prePanelStateDegree = 0.00;
                double nextPanelStateDegree = 0.00;
                if (prePanelState == RotatePanelEnum.noRotatingRegular1)
                    prePanelStateDegree = 90.00;
                if (prePanelState == RotatePanelEnum.noRotatingRegular2)
                    prePanelStateDegree = 180.00;
                if (prePanelState == RotatePanelEnum.noRotatingRegular3)
                    prePanelStateDegree = 270.00;

                if (nextPanelState == RotatePanelEnum.noRotatingRegular1)
                    nextPanelStateDegree = 90.00;
                if (nextPanelState == RotatePanelEnum.noRotatingRegular2)
                    nextPanelStateDegree = 180.00;
                if (nextPanelState == RotatePanelEnum.noRotatingRegular3)
                    nextPanelStateDegree = 270.00;

                // Example: Regular1 (90) to Regular0 (0) gives (0 - 90 + 360) % 360 = 270, so the
                // prompt asks for a 270 degree clockwise turn.
                double totalDegree = (nextPanelStateDegree - prePanelStateDegree + 360.00) % 360.00;
                rotateMsg += totalDegree.ToString("0");

                rotateMsg += Localizer.LS("MatrixControl.DU", "度");
            }

            // A区和B区转到C区和D区，提示翻板转
            if ((prePanelState == RotatePanelEnum.noRotating
                   || prePanelState == RotatePanelEnum.ClockWise1
                   || prePanelState == RotatePanelEnum.ClockWise2
                   || prePanelState == RotatePanelEnum.ClockWise3)
                  && (nextPanelState == RotatePanelEnum.noRotatingRegular0
                   || nextPanelState == RotatePanelEnum.noRotatingRegular1
                   || nextPanelState == RotatePanelEnum.noRotatingRegular2
                   || nextPanelState == RotatePanelEnum.noRotatingRegular3)
                 )
            {
                //根据长宽判断一下放置翻板转的方向
                double panelLengthW = 0;
                double panelWidthW = 0;

                // A value that fails to parse stays 0. If both fail, or length equals width,
                // neither size branch below runs and the flip stays left-right.
                double.TryParse(panelLength, out panelLengthW);
                double.TryParse(panelWidth, out panelWidthW);

                // Left-right is the default flip; the two size checks below switch to an up-down
                // flip for certain starting orientations.
                bool isLeftRight = true;

                //前张板到C区和D区都是需要两次旋转：1，左右翻转+任意角度旋转 2，上下翻转+任意角度旋转
                double prePanelStateDegree = 0.00;

                // The starting angle is stored as a negative number, so the subtraction below adds
                // the starting quarter turns to the target angle.
                if (prePanelState == RotatePanelEnum.ClockWise1)
                    prePanelStateDegree = -90.00;
                if (prePanelState == RotatePanelEnum.ClockWise2)
                    prePanelStateDegree = -180.00;
                if (prePanelState == RotatePanelEnum.ClockWise3)
                    prePanelStateDegree = -270.00;

                // For a panel longer than wide, starting at noRotating or ClockWise2 selects the
                // up-down flip.
                if (panelLengthW > panelWidthW)//长板
                {
                    if (prePanelState == RotatePanelEnum.noRotating
                        || prePanelState == RotatePanelEnum.ClockWise2)
                        isLeftRight = false;
                }
                // For a panel wider than long, starting at ClockWise1 or ClockWise3 selects the
                // up-down flip instead.
                if (panelLengthW < panelWidthW)//宽板
                {
                    if (prePanelState == RotatePanelEnum.ClockWise1
                        || prePanelState == RotatePanelEnum.ClockWise3)
                        isLeftRight = false;
                }


                double nextPanelStateDegree = 0.00;

                if (nextPanelState == RotatePanelEnum.noRotatingRegular1)
                    nextPanelStateDegree = 90.00;
                if (nextPanelState == RotatePanelEnum.noRotatingRegular2)
                    nextPanelStateDegree = 180.00;
                if (nextPanelState == RotatePanelEnum.noRotatingRegular3)
                    nextPanelStateDegree = 270.00;


                // Example: ClockWise1 (-90) to Regular2 (180) gives (180 + 90 + 360) % 360 = 270
                // before any flip adjustment.
                double totalDegree = (nextPanelStateDegree - prePanelStateDegree + 360.00) % 360.00;

                rotateMsg = Localizer.LS("MatrixControl.Please", "请");
                if (isLeftRight == false)
                {
                    rotateMsg += Localizer.LS("MatrixControl.UpDown", "上下");//上下翻转
                    // An up-down flip equals a left-right flip plus a half turn, so 180 is
                    // subtracted and the result wrapped back into 0..359. Continuing the example,
                    // 270 becomes 90; a total of 0 would become 180.
                    totalDegree = totalDegree - 180.00;
                    totalDegree = (totalDegree + 360.00) % 360.00;
                }
                else
                    rotateMsg += Localizer.LS("MatrixControl.LeftRight", "左右");//左右翻转

                rotateMsg += Localizer.LS("MatrixControl.OverTurn1", "翻板");//翻板

                // When the remaining angle is 0, the prompt ends after the flip instruction.
                // Otherwise "then rotate clockwise N degrees" is appended.
                if (totalDegree > 0)//第一次翻转之后的旋转角度大于0时才需要再次旋转提示
                {
                    rotateMsg += Localizer.LS("MatrixControl.And", "再");//再
                    rotateMsg += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");//顺时针
                    rotateMsg += Localizer.LS("MatrixControl.Rotate", "旋转");//旋转
                    rotateMsg += totalDegree.ToString("0");//度数
                    rotateMsg += Localizer.LS("MatrixControl.DU", "度");//度
                }
            }

            // At most one of the three blocks can match, because their pairs of state groups do
            // not overlap.
            return rotateMsg;
        }

        /// <summary>
        /// 是否选择刀具
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CBasePanel panel)
        {
            // Returns false as soon as any checked object reports no selected tools. Objects whose
            // type is not listed below are skipped and do not affect the result.
            if (panel.ObjCollection.Count > 0)
            {
                foreach (var item in panel.ObjCollection)
                {
                    if (item.ObjectType == CamObjectType.DoorHoleDrill)
                    {
                        // Each branch casts the item to the class that matches its ObjectType and
                        // passes it to the matching ParamHelper checker. If ObjectType and the
                        // runtime class disagree, the cast throws.
                        if (!ParamHelper.ParamToDoorHole.HasSelectedTools((CBaseDoorHole)item)) return false;
                    }
                    else if (item.ObjectType == CamObjectType.SkeletalLine)
                    {
                        if (!ParamHelper.ParamToSkeletalLine.HasSelectedTools((CBaseSkeletalLine)item)) return false;
                    }
                    else if (item.ObjectType == CamObjectType.SkeletonDoorBoardT)
                    {
                        // The skeleton T, skeleton L and dovetail checkers take the object's
                        // ParamObj rather than the object itself.
                        if (!ParamHelper.ParamToSkeletonT.HasSelectedTools(((CBaseSkeletonDoorBoardT)item).ParamObj)) return false;
                    }
                    else if (item.ObjectType == CamObjectType.SkeletonDoorBoardL)
                    {
                        if (!ParamHelper.ParamToSkeletalBoardL.HasSelectedTools(((CBaseSkeletonDoorBoardL)item).ParamObj)) return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorHandle)
                    {
                        if (!ParamHelper.ParamToDoorHandle.HasSelectedTools(((CBaseDoorHandle)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorHinge)
                    {
                        if (!ParamHelper.ParamToDoorHinge.HasSelectedTools(((CBaseDoorHinge)item))) return false;
                    }

                    else if (item.ObjectType == CamObjectType.DoorLock)
                    {
                        if (!ParamHelper.ParamToDoorLock.HasSelectedTools(((CBaseDoorLock)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorCloser)
                    {
                        if (!ParamHelper.ParamToDoorCloser.HasSelectedTools(((CBaseDoorCloser)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.WindowBlind)
                    {
                        if (!ParamHelper.ParamToWindowBlind.HasSelectedTools(((BasePanelHoleSlot.CBaseWindowBlind)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.WaistDowel)
                    {
                        if (!ParamHelper.ParamToWaistDowel.HasSelectedTools(((BasePanelHoleSlot.CBaseWaistDowel)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.DoorDovetail)
                    {
                        if (!ParamHelper.ParamToDoorDovetail.HasSelectedTools(((BasePanelHoleSlot.BaseDoorDovetail)item).ParamObj)) return false;
                    }
                    else if (item.ObjectType == CamObjectType.TenonJointKnife)
                    {
                        if (!ParamHelper.ParamToTenonJointKnife.HasSelectedTools(((BasePanelHoleSlot.BaseTenonJointKnife)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.CustomDiagram)
                    {
                        if (!ParamHelper.ParamToCustomDiagram.HasSelectedTools(((BasePanelHoleSlot.BaseCustomDiagram)item))) return false;
                    }
                    else if (item.ObjectType == CamObjectType.SpecialSlot)
                    {
                        if (!ParamHelper.ParamToSpecialSlot.HasSelectedTools(((BasePanelHoleSlot.CBaseSpecialSlot)item))) return false;
                    }
                }
            }
            // Handles and hinges in the panel's own lists are checked in addition to any that
            // appear in ObjCollection.
            if (panel.DoorHandles.Count > 0)
            {
                foreach (var item in panel.DoorHandles)
                {
                    if (!ParamHelper.ParamToDoorHandle.HasSelectedTools(item)) return false;
                }
            }
            if (panel.DoorHinges.Count > 0)
            {
                foreach (var item in panel.DoorHinges)
                {
                    if (!ParamHelper.ParamToDoorHinge.HasSelectedTools(item)) return false;
                }
            }
            // Reached when no check failed, including a panel with no objects, handles or hinges
            // at all.
            return true;
        }

    }
}
