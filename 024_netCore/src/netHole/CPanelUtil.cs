/*
 * Moves a panel and its machining features into a chosen quadrant of the machine coordinate
 * system, then rebuilds each feature from its parameter object. It also holds helpers that decide
 * whether a sub-panel's quadrant is mirrored: GetQuadrantForSubPanel asks GetIsSymmetryQuadrant
 * whether the station type and panel rotation call for mirroring and, if so, swaps the quadrant
 * through GetQuadrantSymmetry. ChangeCoorQurant first runs UpdateToCurQuadrantFromFirst, which
 * shifts the geometry so one outline corner lands on the origin. Only after that are locks, slots,
 * hinges and the other feature kinds regenerated from their params against the moved panel,
 * replacing or removing entries in the panel's lists in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHoleModel;
using netModel.netG;
using netToolLib;
using netModel.netHole;
using netModel.Enum;
using netCore;
using netCore.Model;
using netModel.netHole.CreatingEditingParam;
using netHole.Model;
using netCore.ParamHelper;
using netMatrix.Property;
using netModel;
using netCore.netMap;
using Obledex.Phoenix.Localization;
using ParamHelper = netCore.ParamHelper;
using netMap = netCore.netMap;

namespace netHole
{
    public static partial class CPanelUtil
    {

        /// <summary>
        /// 机台若支持镜像，并且旋转方向对称，则板内孔位要切换对象象限
        /// </summary>
        /// <param name="codesSym"></param>
        /// <param name="stationType"></param>
        /// <param name="CoorAngle"></param>
        /// <param name="rotatePanel"></param>
        /// <returns></returns>
        public static bool GetIsSymmetryQuadrant(bool codesSym, int stationType, double CoorAngle, RotatePanelEnum rotatePanel)
        {
            bool isSymmetryQuadrant = false;//是否对称
            // When the codes are not symmetric, the station type and rotation are never looked at,
            // so every rotation yields false.
            if (!codesSym)//不对称
            {
                return isSymmetryQuadrant;
            }
            //ZS发生改变
            if (stationType == 1)
            {
                // For station type 1, mirroring is chosen for Vertically, Vertically180,
                // ReversalOfUpAndDown and LeftRightInversionOfUpDown. The Horizontal pair,
                // FrontAndBackOfUpDown and InversionOfUpDown give false, and any other enum value
                // falls to default and keeps false.
                switch (rotatePanel)
                {
                    case RotatePanelEnum.Horizontal:                        
                    case RotatePanelEnum.Horizontal180:                        
                        isSymmetryQuadrant = false;
                        break;
                    case RotatePanelEnum.Vertically:                        
                    case RotatePanelEnum.Vertically180:                        
                        isSymmetryQuadrant = true;
                        break;
                    case RotatePanelEnum.ReversalOfUpAndDown:
                    case RotatePanelEnum.LeftRightInversionOfUpDown:                    
                        isSymmetryQuadrant = true;
                        break;
                    case RotatePanelEnum.FrontAndBackOfUpDown:
                    case RotatePanelEnum.InversionOfUpDown:                       
                        isSymmetryQuadrant = false;//前后反转状态下不对称
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Every station type other than 1 uses a different table: mirroring for
                // Horizontal180, Vertically180, ReversalOfUpAndDown and InversionOfUpDown. Note
                // that InversionOfUpDown and LeftRightInversionOfUpDown give opposite results from
                // the type-1 table.
                switch (rotatePanel)
                {
                    case RotatePanelEnum.Horizontal:
                    case RotatePanelEnum.Vertically:
                        isSymmetryQuadrant = false;//坐标不上下调转
                        break;
                    case RotatePanelEnum.Horizontal180:
                    case RotatePanelEnum.Vertically180:
                        isSymmetryQuadrant = true;//坐标上下调转
                        break;

                    case RotatePanelEnum.ReversalOfUpAndDown:
                    case RotatePanelEnum.InversionOfUpDown:

                        isSymmetryQuadrant = true;
                        break;

                    case RotatePanelEnum.FrontAndBackOfUpDown:
                    case RotatePanelEnum.LeftRightInversionOfUpDown:                       
                        isSymmetryQuadrant = false;//前后反转状态下不对称
                        break;
                    default:
                        break;
                }
            }

            return isSymmetryQuadrant;
        }
        /// <summary>
        /// 根据机台参数是否对称计算板在机台坐标系内象限
        /// </summary>
        /// <param name="codesSym"></param>
        /// <param name="quadrant"></param>
        /// <param name="CoorAngle"></param>
        /// <param name="stationType"></param>
        /// <returns></returns>
        public static int GetQuadrantForSubPanel(bool codesSym,int quadrant, double CoorAngle, int stationType, RotatePanelEnum rotatePanel)
        {
            // Example: codesSym true, stationType 1, rotatePanel Vertically and quadrant 3 gives
            // symmetry true, so the result is 4. With Horizontal instead, 3 is returned unchanged.
            if (!GetIsSymmetryQuadrant(codesSym,stationType, CoorAngle, rotatePanel))//不对称
            {
                return quadrant;
            }
            // Only reached when mirroring applies, so a quadrant outside 1..4 becomes 0 here,
            // while on the non-mirrored path it would be returned as given.
            return GetQuadrantSymmetry(quadrant);
        }

        /// <summary>
        /// Mirrors a quadrant across the vertical axis: 1 and 2 swap, and 3 and 4 swap.
        /// </summary>
        public static int GetQuadrantSymmetry(int coorquadrant)
        {
            if (coorquadrant == 1)
            {
                return 2;
            }

            if (coorquadrant == 2)
            {
                return 1;
            }

            if (coorquadrant == 3)
            {
                return 4;
            }

            if (coorquadrant == 4)
            {
                return 3;
            }

            // Any value other than 1 to 4 maps to 0 instead of being passed through.
            return 0;
        }
        /// <summary>
        /// 切换对象象限
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="coorAngle"></param>
        /// <param name="sixSideDrillParamUtil"></param>
        public static void ChangeCoorQurant(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            //先根据 第一个象限（水平方向左下角，或指定方向的左下角），更新为当前象限，最后进行全部对象相关坐标更新
            UpdateToCurQuadrantFromFirst(panel, curQuadrant);

            #region 锁的象限对应的锁孔对象互换           

            // Locks without a ParamObj are left as they are. The lock offsets were already shifted
            // by the translation step above, so the rebuild works from the moved offsets.
            for (int i = 0; i < panel.Locks.Count; i++)
            {
                if (panel.Locks[i].ParamObj != null)
                {
                    var hasSubChange = true;//是否有修改
                    // hasSubChange is passed by ref; the builder can clear it, and in that case
                    // the existing lock is kept instead of lockTemp.
                    var lockTemp = ParamHelper.ParamToLock.GetLockFromParam(panel, panel.Locks[i].ParamObj, panel.Locks[i], ref hasSubChange);

                    if (hasSubChange)
                    {
                        panel.Locks[i] = lockTemp;
                    }
                }
            }
            #endregion


            if (panel.Slots.Count > 0)
            {
                for (int j = 0; j < panel.Slots.Count; j++)
                {
                    // A slot with no param, or one whose face is UnKnown, first gets a param
                    // derived from its translated geometry, so the rebuild below has something to
                    // work from.
                    if (panel.Slots[j].ParamObj == null || panel.Slots[j].ParamObj.Face == OperatePlaneFlags.UnKnown)
                    {
                        panel.Slots[j].ParamObj = ParamHelper.ParamToSlot.GetParamFromBaseSlot(panel.Slots[j], panel);
                    }
                    if (panel.Slots[j].ParamObj != null)
                    {
                        var hasSubChange = true;
                        // As with locks, the rebuilt slot replaces the old one only when the
                        // builder leaves hasSubChange true.
                        var slot = ParamHelper.ParamToSlot.GetSlotFromParam(panel.Slots[j].ParamObj, panel.Slots[j], panel, ref hasSubChange);
                        if (hasSubChange)
                        {
                            panel.Slots[j] = slot;
                        }
                    }
                }
            }

            if (panel.DoorHandles.Count > 0)
            {
                for (int j = 0; j < panel.DoorHandles.Count; j++)
                {
                    // Door handles are rebuilt with no null or change check, so whatever the
                    // builder returns is stored in the list.
                    panel.DoorHandles[j] = ParamHelper.ParamToDoorHandle.GetDoorHandleFromParam(panel, panel.DoorHandles[j].ParamObj, panel.DoorHandles[j]);
                }
            }

            if (panel.DoorHinges.Count > 0)
            {
                // Hinges generated from one param share a ParentMainGuIdCode, so taking the first
                // of each group gives one param per hinge set.
                var doorHinges = panel.DoorHinges.GroupBy(param => param.ParentMainGuIdCode).Select(g => g.First()).ToList();
                

                for (int k = 0; k < doorHinges.Count; k++)
                {
                    // The param is copied from the group's first hinge before the group is
                    // removed, so the regeneration does not read from objects that have just left
                    // the list.
                    CDoorHingeParam param = (CDoorHingeParam)ObjectHelper.DeepCopy(doorHinges[k].ParamObj);
                    // Removes the whole set, including hinges that are not the group
                    // representative, so the regenerated set replaces it rather than adding to it.
                    // Passing null below means the hinges are built fresh and do not edit an
                    // existing one.
                    panel.DoorHinges.RemoveAll(it => it.ParentMainGuIdCode == doorHinges[k].ParentMainGuIdCode);
                    panel.DoorHinges.AddRange(ParamToDoorHinge.GetDoorHingesFromParam(panel, param, null));
                }              
             
            }
            if (panel.DoorGemels.Count > 0)
            {
                for (int k = 0; k < panel.DoorGemels.Count; k++)
                {
                    CDoorGemelParam param = panel.DoorGemels[k].ParamObj;
                    // The builder returns a list, and only its first element replaces the current
                    // gemel, so the list count stays the same.
                    panel.DoorGemels[k] = ParamToDoorGemel.GetEditDoorGemelFromParamSub(panel, param, panel.DoorGemels[k],panel.DoorGemels[k].ParentGuIdCode)[0];
                }
            }

            if (panel.Lamellos.Count > 0)
            {
                for (int j = 0; j < panel.Lamellos.Count; j++)
                {
                    var param = panel.Lamellos[j].ParamObj;
                    // Lamellos with no parent code or no param are skipped and keep their
                    // translated geometry.
                    if(!string.IsNullOrEmpty(panel.Lamellos[j].ParentMainGuIdCode)&& param!=null)
                    {
                        // The tuple holds the rebuilt lamello (Item1), the linked hole (Item2) and
                        // the linked oblique hole (Item3). The holes are found in the panel by
                        // GuIdCode through the param's HoleMachineId and ObliqueHoleMachineId.
                        var lamelloTuple = ParamHelper.ParamToLamello.GetLamelloSubFromParam(param, panel, sixSideDrillParamUtil, panel.Lamellos[j].ParentMainGuIdCode);
                        if (lamelloTuple != null &&lamelloTuple.Item1!=null)
                        {
                            bool notnull = true;
                            if (lamelloTuple.Item1.IsHypotenuseCustomize == true)
                            {
                                notnull = false;
                            }
                            // A lamello with IsHypotenuseCustomize true is accepted without the
                            // in-plane test; any other lamello is accepted only when
                            // IsLamelloInPlane reports it lies on the moved panel.
                            if (notnull == false || ParamHelper.ParamToLamello.IsLamelloInPlane(panel, lamelloTuple.Item1))
                            {
                                panel.Lamellos[j] = lamelloTuple.Item1;
                                // The linked hole is swapped in place at the index of the matching
                                // GuIdCode, so its position in the Holes list is kept.
                                if(lamelloTuple.Item2!=null&&!string.IsNullOrEmpty(param.HoleMachineId)&& panel.Holes.Exists(o=>o.GuIdCode== param.HoleMachineId))
                                {
                                    var k= panel.Holes.FindIndex(o => o.GuIdCode == param.HoleMachineId);
                                    panel.Holes[k] = lamelloTuple.Item2;
                                }
                                if (lamelloTuple.Item3 != null && !string.IsNullOrEmpty(param.ObliqueHoleMachineId) && panel.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId))
                                {
                                    var k = panel.ObliqueHoles.FindIndex(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                    panel.ObliqueHoles[k] = lamelloTuple.Item3;
                                }
                            }
                            else
                            {
                                // When the rebuilt lamello is rejected, its linked hole and
                                // oblique hole are removed from the panel instead of being
                                // replaced.
                                if (lamelloTuple.Item2 != null && !string.IsNullOrEmpty(param.HoleMachineId) && panel.Holes.Exists(o => o.GuIdCode == param.HoleMachineId))
                                {
                                    panel.Holes.RemoveAll(o => o.GuIdCode == param.HoleMachineId);
                                }
                                if (lamelloTuple.Item3 != null && !string.IsNullOrEmpty(param.ObliqueHoleMachineId) && panel.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId))
                                {
                                    panel.ObliqueHoles.RemoveAll(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                }
                            }
                        }
                    }                                              
                }
            }

            if (panel.DoorKeyHoles.Count > 0)
            {
                for (int j = 0; j < panel.DoorKeyHoles.Count; j++)
                {
                    panel.DoorKeyHoles[j] = ParamHelper.ParamToDoorKeyHole.GetEditDoorKeyHoleFromParam(panel, panel.DoorKeyHoles[j].ParamObj, panel.DoorKeyHoles[j]);
                }
            }

            if (panel.ObliqueSlots.Count > 0)
            {
                // The loop walks backwards because entries may be removed with RemoveAt; going
                // forwards would skip the element after each removal.
                for (int j = panel.ObliqueSlots.Count - 1; j >= 0; j--)
                {
                    var subChange = true;
                    var obliqueSlotTemp = ParamHelper.ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(panel.ObliqueSlots[j].ParamObj, panel, ref subChange, panel.ObliqueSlots[j]);
                    if (subChange)
                    {
                        panel.ObliqueSlots[j] = obliqueSlotTemp;
                    }
                    else
                    {
                        // A false subChange from the builder drops the oblique slot from the panel
                        // entirely.
                        panel.ObliqueSlots.RemoveAt(j);
                    }
                }
            }



            // Each generic feature is dispatched on its ObjectType, cast to the matching class,
            // and replaced by the result of its own param builder, called with the panel as it now
            // stands after translation.
            for (int i = 0; i < panel.ObjCollection.Count; i++)
            {
                if (panel.ObjCollection[i].ObjectType == CamObjectType.BaseDoorHole)//如果当前特征是门孔
                {
                    CBaseDoorHole doorParam = (CBaseDoorHole)panel.ObjCollection[i];
                    // Door holes are the only entry here with a null guard; if the builder returns
                    // null, the translated original stays.
                    CBaseDoorHole selDoor = ParamHelper.ParamToDoorHole.GetDoorHoleFromParam(panel, doorParam.ParamObj, doorParam);
                    if (selDoor != null)
                    {
                        panel.ObjCollection[i] = selDoor;
                    }
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseDoorRectify)//矫门器
                {
                    CBaseDoorStraightener doorStreighternerParam = (CBaseDoorStraightener)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToDoorStreighterner.GetDoorStraightenerFeaturedFromParam(panel, doorStreighternerParam.ParamObj, doorStreighternerParam);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseUniversalSlot)//通用槽
                {
                    CBaseUniversalSlot universalSlotParam = (CBaseUniversalSlot)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToUniversalSlot.GetUniversalSlotFromParam(panel, universalSlotParam.ParamObj, universalSlotParam);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseSkeletalLine)//骨架线轮廓
                {
                    CBaseSkeletalLine skeletalLineParam = (CBaseSkeletalLine)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToSkeletalLine.GetSkeletalLineFromParam(panel, skeletalLineParam.ParamObj, skeletalLineParam);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseSkeletonDoorBoardT)//骨架-T型门骨架             
                {
                    CBaseSkeletonDoorBoardT skeTParam = (CBaseSkeletonDoorBoardT)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToSkeletonT.GetSkeletonDoorBoardTFromParam(panel, skeTParam.ParamObj, skeTParam);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseSkeletonDoorBoardL)//骨架-L型门骨架             
                {
                    CBaseSkeletonDoorBoardL skeLParam = (CBaseSkeletonDoorBoardL)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToSkeletalBoardL.GetBoardFromParam(panel, skeLParam.ParamObj, skeLParam);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseDoorHandle)//门把
                {
                    CBaseDoorHandle p = (CBaseDoorHandle)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToDoorHandle.GetDoorHandleFromParam(panel, p.ParamObj, p);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseDoorLock)//锁盒
                {
                    CBaseDoorLock p = (CBaseDoorLock)panel.ObjCollection[i];
                    // The lock-box builder returns a list, and only its first element is kept.
                    panel.ObjCollection[i] = ParamHelper.ParamToDoorLock.GetDoorLockFromParam(panel, p.ParamObj, p)[0];
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseDoorCloser)//暗铰
                {
                    CBaseDoorCloser p = (CBaseDoorCloser)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamHelper.ParamToDoorCloser.GetDoorClosersFromParamSub(p.ParamObj, panel, p);
                   
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseHeavenEarthSide)//暗铰（直边）
                {
                    var doorMortice = (BasePanelHoleSlot.CBaseHeavenEarthSide)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToHeavenEarth.GetHeavenEarthSideFromParam(panel, doorMortice.ParamObj, doorMortice);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseHeavenEarthUp)//暗铰（上）
                {
                    var doorMortice = (BasePanelHoleSlot.CBaseHeavenEarthUp)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, doorMortice.ParamObj, doorMortice);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseWindowBlind)//百叶窗
                {
                    var window = (BasePanelHoleSlot.CBaseWindowBlind)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToWindowBlind.GetWindowBlindFromParam(panel, window.ParamObj, window);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseWaistDowel)//腰销
                {
                    var dowel = (BasePanelHoleSlot.CBaseWaistDowel)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToWaistDowel.GetWaistDowelFromParam(panel, dowel.ParamObj, dowel);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseDoorDovetail)//燕尾榫
                {
                    var dov = (BasePanelHoleSlot.BaseDoorDovetail)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToDoorDovetail.GetDoorDovetailFromParam(panel, dov.ParamObj, dov);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseTenonJointKnife)
                {
                    var knife = (BasePanelHoleSlot.BaseTenonJointKnife)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToTenonJointKnife.GetTenonJointKnifeFromParam(panel, knife.ParamObj, knife);
                }
                else if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseCustomDiagram)//平面切口
                {
                    var diagram = (BasePanelHoleSlot.BaseCustomDiagram)panel.ObjCollection[i];
                    panel.ObjCollection[i] = ParamToCustomDiagram.GetCustomDiagramFromParam(panel, diagram.ParamObj, diagram);
                }
            }
        }
        /// <summary>
        /// 根据第一个象限，象限角度，更新特征位置
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curQuadrant"></param>
        private static void UpdateToCurQuadrantFromFirst(CBasePanel panel, Quadrant curQuadrant)
        {
            // The bounding box of the outline is the base for the shift: it gives the four corner
            // coordinates one of which becomes the new origin.
            double leftX = 0;
            double rightX = 0;
            double topY = 0;
            double bottomY = 0;

            var panelPoints = netMap.GeoMapHelper.LwPolylineToPolyline(panel.Vertexes, false, true);

            rightX = panelPoints.Max(v => v.X);
            leftX = panelPoints.Min(v => v.X);
            topY = panelPoints.Max(v => v.Y);
            bottomY = panelPoints.Min(v => v.Y);

            // The outline's extents must match Length and Width within 0.1. On a mismatch the
            // panel is flagged with an error, but the shift still goes ahead using the outline
            // box.
            if (Math.Abs(rightX - leftX - panel.Length) > 0.1 || Math.Abs(topY - bottomY - panel.Width) > 0.1)
            {
                panel.PanelError = true;
                // The message reports the length difference when that one is out of tolerance, and
                // otherwise the width difference.
                panel.PanelErrorMsg = Localizer.LS("Matrix.Panel", "板材：") + panel.PID + "\r\n" + Localizer.LS("netG.PanelOutlineNotMatchLengthOrWidth", "板材长宽与轮廓不匹配！") + (Math.Abs(rightX - leftX - panel.Length) > 0.1 ? Math.Abs(rightX - leftX - panel.Length).ToString() : Math.Abs(topY - bottomY - panel.Width).ToString());
            }

            // refV is the negated chosen corner, so adding it moves that corner onto the origin.
            Vector2 refV = Vector2.Zero;
            switch (curQuadrant)
            {
                // Example: an outline from (0,0) to (600,400) with Quadrant.One gives refV
                // (-600,0), putting the bottom-right corner at the origin. Quadrant.Two gives
                // (-600,-400), Quadrant.Three gives (0,-400), and Four or any other value gives
                // (0,0), the bottom-left corner.
                case Quadrant.One:
                    refV -= new Vector2(rightX, bottomY);
                    break;
                case Quadrant.Two:
                    refV -= new Vector2(rightX, topY);
                    break;
                case Quadrant.Three:
                    refV -= new Vector2(leftX, topY);
                    break;
                case Quadrant.Four:
                default:
                    refV -= new Vector2(leftX, bottomY);
                    break;
            }

            // Only a CPlane panel adds its absolute thickness to the Z of holes, slots, lamellos
            // and oblique holes. Other panels get an XY shift only, and outline vertices and
            // millings are always shifted in XY only.
            double z = 0;
            if (panel is CPlane)
            {
                z = Math.Abs(panel.Thickness);
            }
            for (int i = 0; i < panel.Vertexes.Count; i++)
            {
                panel.Vertexes[i].Position += refV;
            }
            for (int i = 0; i < panel.Holes.Count; i++)
            {
                panel.Holes[i].CenterPoint += new Vector3(refV.X, refV.Y, z);
            }
            for (int i = 0; i < panel.ObjCollection.Count; i++)
            {
                if (panel.ObjCollection[i].ObjectType == CamObjectType.CBaseCustomDiagram)
                {
                    CCustomDiagramParam customDiagram = ((BasePanelHoleSlot.BaseCustomDiagram)panel.ObjCollection[i]).ParamObj;
                    // The stored points may be relative, depending on CoordinateMethod. They are
                    // converted to absolute positions so the shift can be applied, and the shifted
                    // absolute values are then written back.
                    var customerPosCoors = ParamToCustomDiagram.ConvertToAbsolutePosition(customDiagram.CustomerPosCoors, customDiagram.CoordinateMethod).Select(it => it.Position).ToList();
                    customerPosCoors = customerPosCoors.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int j = 0; j < customerPosCoors.Count; j++)
                    {
                        customDiagram.CustomerPosCoors[j].X = customerPosCoors[j].X;
                        customDiagram.CustomerPosCoors[j].Y = customerPosCoors[j].Y;
                    }

                    // For CoordinateMethod 1, the absolute points are turned back into steps from
                    // the previous point, with the first point left absolute.
                    if (customDiagram.CoordinateMethod == 1)
                    {
                        var startPoint = Vector2.Zero;
                        for (int j = 0; j < customDiagram.CustomerPosCoors.Count; j++)
                        {
                            if (j == 0)
                            {
                                startPoint = customDiagram.CustomerPosCoors[j].Position;
                            }
                            else
                            {
                                // Example: shifted absolutes (10,10), (20,15), (25,15) are stored
                                // as (10,10), (10,5), (5,0). startPoint keeps the running absolute
                                // position, so each step is taken from the previous absolute
                                // point.
                                customDiagram.CustomerPosCoors[j].X = customDiagram.CustomerPosCoors[j].X - startPoint.X;
                                customDiagram.CustomerPosCoors[j].Y = customDiagram.CustomerPosCoors[j].Y - startPoint.Y;
                                startPoint.X += customDiagram.CustomerPosCoors[j].X;
                                startPoint.Y += customDiagram.CustomerPosCoors[j].Y;

                            }
                        }
                    }

                    // Rectangle and hole centres are stored absolute and are shifted directly,
                    // without any conversion.
                    var customerRectangle = customDiagram.CustomerRectangles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                    customerRectangle = customerRectangle.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int j = 0; j < customDiagram.CustomerRectangles.Count; j++)
                    {
                        customDiagram.CustomerRectangles[j].CenterPointX = customerRectangle[j].X;
                        customDiagram.CustomerRectangles[j].CenterPointY = customerRectangle[j].Y;
                    }

                    var customerHoles = customDiagram.CustomerHoles.Select(it => new Vector2(it.CenterPointX, it.CenterPointY)).ToList();
                    customerHoles = customerHoles.Select(it => it = it + new Vector2(refV.X, refV.Y)).ToList();
                    for (int j = 0; j < customDiagram.CustomerHoles.Count; j++)
                    {
                        customDiagram.CustomerHoles[j].CenterPointX = customerHoles[j].X;
                        customDiagram.CustomerHoles[j].CenterPointY = customerHoles[j].Y;
                    }

                }
            }
            // The outline is rebuilt after the vertices have moved, so slot clipping below tests
            // against the panel in its new position.
            var movedPanelPoints = netMap.GeoMapHelper.LwPolylineToPolyline(panel.Vertexes, false, true);
            for (int i = 0; i < panel.Slots.Count; i++)
            {
                panel.Slots[i].StartPoint += new Vector3(refV.X, refV.Y, z);
                panel.Slots[i].EndPoint += new Vector3(refV.X, refV.Y, z);
                // Only top and bottom face slots are clipped to the outline. Side-face slots are
                // only shifted.
                if (panel.Slots[i].OperatePlane == OperatePlaneFlags.OperatePlaneTop || panel.Slots[i].OperatePlane == OperatePlaneFlags.OperatePlaneBottom)
                {
                    var startPZ = panel.Slots[i].StartPoint.Z;
                    var endPZ = panel.Slots[i].EndPoint.Z;
                    Vector2 intersectP2d = new Vector2();
                    List<Vector3> lineP = new List<Vector3>();
                    lineP.Add(panel.Slots[i].StartPoint);
                    lineP.Add(panel.Slots[i].EndPoint);
                    Vector3 middle = Vector3.MidPoint(panel.Slots[i].StartPoint, panel.Slots[i].EndPoint);
                    // The midpoint is taken before any clipping, so both ends are clipped along
                    // the slot's own line toward its centre.
                    bool inPlane = netMap.GeoMathUtil.PointInPolygon(panel.Slots[i].EndPoint, movedPanelPoints);
                    bool isline = false;
                    if (inPlane)
                    {
                        isline = false;
                    }
                    else
                    {
                        // An end point outside the polygon is still left alone if it lies within
                        // 0.1 of the lines x=0, y=0, x=Length or y=Width.
                        isline = netMap.GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.X, 0, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.Y, 0, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.X, panel.Length, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].EndPoint.Y, panel.Width, 0.1);
                    }
                    if (!inPlane && !isline)
                    {
                        // The end point is clipped by intersecting the midpoint-to-end segment
                        // with the outline. The new end keeps its original Z.
                        lineP[0] = middle;
                        bool intersect = netMap.GeoMathUtil.LineIntersect(lineP, movedPanelPoints, ref intersectP2d);
                        if (intersect)
                        {
                            panel.Slots[i].EndPoint = new Vector3(intersectP2d.X, intersectP2d.Y, endPZ);
                        }
                    }
                    // The start point gets the same test, with the start-to-midpoint segment; the
                    // edge-line check is only made when the point is outside the polygon.
                    bool inPlaneF = netMap.GeoMathUtil.PointInPolygon(panel.Slots[i].StartPoint, movedPanelPoints);
                    if (!inPlaneF)
                    {
                        isline = netMap.GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.X, 0, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.Y, 0, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.X, panel.Length, 0.1) || netMap.GeoMathUtil.CompareDouble(panel.Slots[i].StartPoint.Y, panel.Width, 0.1);
                    }
                    else {
                        isline = false;
                    }

                    if (!inPlaneF)
                    {
                        lineP[0] = panel.Slots[i].StartPoint;
                        lineP[1] = middle;
                        if (!isline)
                        {
                            bool intersect = netMap.GeoMathUtil.LineIntersect(lineP, movedPanelPoints, ref intersectP2d);
                            if (intersect)
                            {
                                panel.Slots[i].StartPoint = new Vector3(intersectP2d.X, intersectP2d.Y, startPZ);
                            }
                        }
                    }
                }
                // A slot with a corner radius above 0.1 gets its outline vertices recomputed from
                // the clipped end points, so this must come after the clipping above.
                if (panel.Slots[i].OperatePlane == OperatePlaneFlags.OperatePlaneTop || panel.Slots[i].OperatePlane == OperatePlaneFlags.OperatePlaneBottom)
                {
                    if (panel.Slots[i].CornerRadius > 0.1)//有第5轴采用滚刀铣削，0度
                    {
                        panel.Slots[i].Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(panel.Slots[i], false);//计算矩形槽轮廓点
                    }
                }
                // Runs for every slot, whatever its face, after its points have been moved and
                // clipped.
                CSlotUtil.UpdateSlotPoints(panel.Slots[i]);
            }
            for (int i = 0; i < panel.Millings.Count; i++)
            {
                // For side millings, only the rounded-corner reference point of FromParamType 5 is
                // moved, in XY. Side millings of other types are not shifted here.
                if (panel.Millings[i].IsSide)
                {
                    if (panel.Millings[i].FromParamType == 5)//异型铣应圆弧连接走刀
                    {
                        panel.Millings[i].SideRCornerParam.Position += new Vector3(refV.X, refV.Y, 0);
                    }
                }
                else
                {
                    // Face millings are shifted by moving each vertex in XY.
                    for (int j = 0; j < panel.Millings[i].Vertexes.Count; j++)
                    {
                        panel.Millings[i].Vertexes[j].Position += refV;
                    }
                }
            }
            for (int i = 0; i < panel.Lamellos.Count; i++)
            {
                // Lamello centres are shifted here, before ChangeCoorQurant rebuilds them from
                // their params.
                panel.Lamellos[i].CenterPoint += new Vector3(refV.X, refV.Y, z);
            }
            for (int i = 0; i < panel.Locks.Count; i++)
            {
                // A lock offset is shifted only when both X and Y offsets are nonzero. An offset
                // with either component zero stays as it is. Locks without ParamObj are skipped,
                // as in the rebuild loop later on.
                if (panel.Locks[i].ParamObj != null && panel.Locks[i].ParamObj.XOffset != 0 && panel.Locks[i].ParamObj.YOffset != 0)
                {
                    panel.Locks[i].ParamObj.XOffset += refV.X;
                    panel.Locks[i].ParamObj.YOffset += refV.Y;
                }
            }
            // Both the top and bottom centre of an oblique hole get the same offset, including the
            // thickness Z, which keeps the hole's direction unchanged.
            for (int i = 0; i < panel.ObliqueHoles.Count; i++)
            {
                panel.ObliqueHoles[i].CenterPoint += new Vector3(refV.X, refV.Y, z);//中心点
                panel.ObliqueHoles[i].BottomCenterPoint += new Vector3(refV.X, refV.Y, z);//下底中心点
            }

        }

    }
}
