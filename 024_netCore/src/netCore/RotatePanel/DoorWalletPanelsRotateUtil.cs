/*
 * Splits a door panel's processed features into an up part holding back-side work and a down part
 * holding left-side work, expanding composite fittings into plain holes, slots, millings and
 * handles. RotateSubPanelForDoorFace drives the flow: it builds the parts, adds Z-axis rotated
 * copies on door-wall devices, drops entries that are oversize, unmachinable or covered by another
 * entry, then orders them and concatenates each sub-panel's machining sort. All state travels on
 * the CBasePanel passed in and on a source panel that receives the results. The other public
 * helpers rotate, score or enumerate rotated panels.
 */
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netG;
using netHole;
using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Controller;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.EnumFlags;
using netModel.netHoleModel;
using netModel.netToolsManagement;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.RotatePanel
{
    /// <summary>
    /// Stateless static helpers: every result is written onto the CBasePanel objects passed in,
    /// chiefly UpPartPanel, DownPartPanel, SubPartRotatePanelDic, SubPanelMachineSort and
    /// CamMachingSort.
    /// </summary>
    public class DoorWalletPanelsRotateUtil
    {
        /// <summary>
        /// 门板分解上下板，生成各旋转分板并求出加工顺序
        /// </summary>
        /// <param name="curQuadrant"></param>
        /// <param name="coorAngle"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <param name="sourcepanel"></param>
        /// <returns></returns>
        public static CBasePanel RotateSubPanelForDoorFace(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            // The second argument of these timing calls rises with nesting depth in this method: 1
            // marks the whole method and the final sort, 2 marks stages, and 3 marks single
            // rotation steps. Each message carries the panel PID so the stages of one panel can be
            // matched.
            CommonHelper.GetCheckTimeContent("Start RotateSubPanelForDoorFace: " + panel.PID, 1);
            // The whole decomposition runs once per panel object. HasCreateUpAndDown is set near
            // the end of this block on both panel and sourcepanel, so a later call returns the
            // panel unchanged, with its dictionary and sort as they were. To force a rebuild, a
            // caller must clear that flag first.
            if (!panel.HasCreateUpAndDown)
            {
                // Min/max values are bound on every milling before GetPanelObjList and the
                // through-milling split further down, because both of them read the panel's
                // millings.
                foreach (CBaseMilling item in panel.Millings)
                {
                    ParamToMilling.GetAndBindMaxMinForMilling(item, panel);
                }
                // This limit entity uses the station's default, non-symmetric travel limits. It is
                // reused for every later check that does not move a sub-panel into the symmetric
                // quadrant, for the non-door-wall branch and for the final ordering call.
                AxisTripLimitEntity limitEntity = PhoenixHelper.GetLimitEntity(paramStation);
                List<BaseCamObject> allList = CPanelUtil.GetPanelObjList(panel, paramStation, limitEntity,false);
                // Both lists on the parent are emptied, and every collected object has its status
                // and message reset. This keeps reasons recorded by an earlier evaluation from
                // leaking into the checks made on the new sub-panels.
                panel.CanMachineList.Clear();
                panel.CanNotMachineList.Clear();
                foreach (BaseCamObject item in allList)
                {
                    item.MachineStatus = CanNotMachineReasonType.Default;
                    item.MachineStatusErrorMsg = string.Empty;
                }
                //求出分解的上下板（的主件板）
                CommonHelper.GetCheckTimeContent("Start CreateUpAndDownPartPanelForDoor: " + panel.PID, 2);
                // On return, UpPartPanel and DownPartPanel hold the split parts and the two Has
                // flags say which exist. At least one flag is true, because the split falls back
                // to an up part holding everything. SubPartRotatePanelDic and SubPanelMachineSort
                // are also cleared there, so the Add calls below start from empty.
                CreateUpAndDownPartPanelForDoor(panel, paramStation);
                CommonHelper.GetCheckTimeContent("End CreateUpAndDownPartPanelForDoor: " + panel.PID, 2);
                // The up part is entered unrotated as OriginalPanel. Only door-wall devices get
                // three more rotated copies of it.
                if (panel.HasUpPartPanel)
                {
                    panel.UpPartPanel.SubPanelRotateType = RotatePanelEnum.OriginalPanel;
                    panel.SubPartRotatePanelDic.Add(RotatePanelEnum.OriginalPanel, panel.UpPartPanel);
                    if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        // A deep copy is rotated so that UpPartPanel and the OriginalPanel entry
                        // keep the unrotated geometry. Each rotation below repeats the same copy,
                        // offset and rotate steps with its own angle.
                        CBasePanel uprotatepanel180 = (CBasePanel)ObjectHelper.DeepCopy(panel.UpPartPanel);
                        Vector3 upaxis = Vector3.UnitZ;
                        // The offset comes from the copy's length, width and thickness before
                        // rotation and from the station quadrant. It is passed to RotatePanel
                        // together with the angle, so it must be computed for the same angle that
                        // is then applied.
                        Vector3 deltapt = RotateCommon.GetDeltaPtvFromRotateAxis(upaxis, uprotatepanel180.Length,
                            uprotatepanel180.Width, uprotatepanel180.Thickness, paramStation.CoorQuadrantValue, Math.PI);

                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel180" + panel.PID, 3);
                        CHoleMath.RotatePanel(uprotatepanel180, Math.PI, upaxis, paramStation.CoorAngle, deltapt);
                        uprotatepanel180.SubPanelRotateType = RotatePanelEnum.Around180Axis;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around180Axis, uprotatepanel180);

                        CBasePanel uprotatepanel90 = (CBasePanel)ObjectHelper.DeepCopy(panel.UpPartPanel);
                        Vector3 upaxis90 = Vector3.UnitZ;
                        // An angle of 1.5π is stored under Around90Axis, and 0.5π further down
                        // under Around270Axis. The down part keeps to the same pairing, so a
                        // change to one angle or key must be matched in the other block.
                        Vector3 deltapt90 = RotateCommon.GetDeltaPtvFromRotateAxis(upaxis90, uprotatepanel90.Length,
                            uprotatepanel90.Width, uprotatepanel90.Thickness, paramStation.CoorQuadrantValue, 1.5 * Math.PI);

                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel90 " + panel.PID, 3);
                        CHoleMath.RotatePanel(uprotatepanel90, 1.5 * Math.PI, upaxis, paramStation.CoorAngle, deltapt90);

                        uprotatepanel90.SubPanelRotateType = RotatePanelEnum.Around90Axis;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around90Axis, uprotatepanel90);

                        CBasePanel uprotatepanel270 = (CBasePanel)ObjectHelper.DeepCopy(panel.UpPartPanel);
                        Vector3 upaxis270 = Vector3.UnitZ;
                        Vector3 deltapt270 = RotateCommon.GetDeltaPtvFromRotateAxis(upaxis270, uprotatepanel270.Length,
                            uprotatepanel270.Width, uprotatepanel270.Thickness, paramStation.CoorQuadrantValue, 0.5 * Math.PI);

                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel270" + panel.PID, 3);
                        CHoleMath.RotatePanel(uprotatepanel270, 0.5 * Math.PI, upaxis, paramStation.CoorAngle, deltapt270);
                        uprotatepanel270.SubPanelRotateType = RotatePanelEnum.Around270Axis;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around270Axis, uprotatepanel270);

                        CommonHelper.GetCheckTimeContent("EndRotatePanel uprotatepanel270 " + panel.PID, 3);
                    }
                }
                CommonHelper.GetCheckTimeContent("Start HasDownPartPanel " + panel.PID, 2);

                if (panel.HasDownPartPanel)
                {
                    // FiveSidePanelRotateMode picks the first turn of the down part. A value of 1
                    // selects RotateAroundZAxisAndFlip; 0, 2 or any other value selects
                    // TransAroundZAxis.
                    int rotateMode = paramStation.FiveSidePanelRotateMode;
                    PanelRotateResultState panelRotatedState = PanelRotateResultState.TransAroundZAxis;
                    if (rotateMode == 1)
                    {
                        panelRotatedState = PanelRotateResultState.RotateAroundZAxisAndFlip;
                    }

                    // GetRotateAnglePanel applies the first turn to the down part. Its result
                    // replaces DownPartPanel, so the three extra copies made below start from this
                    // already turned panel and not from the raw split.
                    CBasePanel firstRotatePanel = RotateCommon.GetRotateAnglePanel(panelRotatedState, curQuadrant, coorAngle, panel.DownPartPanel);
                    CommonHelper.GetCheckTimeContent("GetRotateAnglePanel1 " + panel.PID, 3);
                    // The key for the first down panel depends on the mode, and the 180° copy
                    // below takes the other one of the same pair. Both Around90FirstAxis270 and
                    // Around270FirstAxis90 are therefore filled in either mode.
                    if (rotateMode == 1)
                    {
                        firstRotatePanel.SubPanelRotateType = RotatePanelEnum.Around90FirstAxis270;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around90FirstAxis270, firstRotatePanel);
                    }
                    else
                    {
                        firstRotatePanel.SubPanelRotateType = RotatePanelEnum.Around270FirstAxis90;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around270FirstAxis90, firstRotatePanel);
                    }
                    panel.DownPartPanel = firstRotatePanel;
                    CommonHelper.GetCheckTimeContent("GetRotateAnglePanelDownPanel " + panel.PID, 3);
                    // The chosen mode is saved on the panel so that code reading the down part
                    // later can tell which first turn was applied.
                    panel.RotateModeForDown = rotateMode;
                    if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis1 " + panel.PID, 3);

                        Vector3 axis = Vector3.UnitZ;
                        CBasePanel firstRotatePanel180 = (CBasePanel)ObjectHelper.DeepCopy(panel.DownPartPanel);
                        Vector3 deltapt = RotateCommon.GetDeltaPtvFromRotateAxis(axis, firstRotatePanel180.Length,
                                firstRotatePanel180.Width, firstRotatePanel180.Thickness, paramStation.CoorQuadrantValue, Math.PI);
                        CHoleMath.RotatePanel(firstRotatePanel180, Math.PI, axis, paramStation.CoorAngle, deltapt);

                        // Key pairing for the down copies: in mode 1, π gives
                        // Around270FirstAxis90, 1.5π gives Around270FirstAxis0 and 0.5π gives
                        // Around90FirstAxis180. In any other mode, π gives Around90FirstAxis270,
                        // 1.5π gives Around90FirstAxis180 and 0.5π gives Around270FirstAxis0. Both
                        // modes fill the same four keys.
                        if (rotateMode == 1)
                        {
                            firstRotatePanel180.SubPanelRotateType = RotatePanelEnum.Around270FirstAxis90;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around270FirstAxis90, firstRotatePanel180);
                        }
                        else
                        {
                            firstRotatePanel180.SubPanelRotateType = RotatePanelEnum.Around90FirstAxis270;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around90FirstAxis270, firstRotatePanel180);
                        }

                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis3 " + panel.PID, 3);
                        CBasePanel firstRotatePanel90 = (CBasePanel)ObjectHelper.DeepCopy(panel.DownPartPanel);
                        Vector3 deltapt90 = RotateCommon.GetDeltaPtvFromRotateAxis(axis, firstRotatePanel90.Length,
                            firstRotatePanel90.Width, firstRotatePanel90.Thickness, paramStation.CoorQuadrantValue, 1.5 * Math.PI);
                        CHoleMath.RotatePanel(firstRotatePanel90, 1.5 * Math.PI, axis, paramStation.CoorAngle, deltapt90);

                        if (rotateMode == 1)
                        {
                            firstRotatePanel90.SubPanelRotateType = RotatePanelEnum.Around270FirstAxis0;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around270FirstAxis0, firstRotatePanel90);
                        }
                        else
                        {
                            firstRotatePanel90.SubPanelRotateType = RotatePanelEnum.Around90FirstAxis180;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around90FirstAxis180, firstRotatePanel90);
                        }
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis31 " + panel.PID, 3);
                        CBasePanel rotateAnglePanel270 = (CBasePanel)ObjectHelper.DeepCopy(panel.DownPartPanel);
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis32 " + panel.PID, 3);
                        Vector3 deltapt270 = RotateCommon.GetDeltaPtvFromRotateAxis(axis, rotateAnglePanel270.Length,
                            rotateAnglePanel270.Width, rotateAnglePanel270.Thickness, paramStation.CoorQuadrantValue, 0.5 * Math.PI);
                        CHoleMath.RotatePanel(rotateAnglePanel270, 0.5 * Math.PI, axis, paramStation.CoorAngle, deltapt270);

                        if (rotateMode == 1)
                        {
                            rotateAnglePanel270.SubPanelRotateType = RotatePanelEnum.Around90FirstAxis180;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around90FirstAxis180, rotateAnglePanel270);
                        }
                        else
                        {
                            rotateAnglePanel270.SubPanelRotateType = RotatePanelEnum.Around270FirstAxis0;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.Around270FirstAxis0, rotateAnglePanel270);
                        }
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis4 " + panel.PID, 3);
                    }
                }
                CommonHelper.GetCheckTimeContent("End HasDownPartPanel: " + panel.PID, 2);

                // Door-wall devices rebuild the dictionary from only the entries that pass the
                // size and machinability checks. Other devices keep every entry and simply load
                // each one's CanMachineList with all of its objects.
                if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                {
                    // An empty dictionary skips filtering altogether. That happens only when no
                    // part was entered, which cannot occur on door-wall devices because the up
                    // part is added as OriginalPanel whenever it exists.
                    if (panel.SubPartRotatePanelDic.Count > 0)
                    {
                        // Oversize entries are removed first, so they are never evaluated for
                        // machinability or mirrored below.
                        LimitMaxBoardLengthAndWidth(panel, paramStation);
                        // Results go into a new dictionary because SubPartRotatePanelDic is being
                        // enumerated in the loop below and must not change during it. It is
                        // replaced only after the loop. Dictionary.Add throws if a key was already
                        // added, whether by a direct key or by a GetSymetryPosition key from
                        // another entry.
                        Dictionary<RotatePanelEnum, CBasePanel> dicSortPanel = new Dictionary<RotatePanelEnum, CBasePanel>();
                        foreach (RotatePanelEnum keyPanel in panel.SubPartRotatePanelDic.Keys)
                        {
                            // With symmetric station coordinate codes, each sub-panel first takes
                            // the station quadrant and may also gain a mirrored variant stored
                            // under GetSymetryPosition(keyPanel). Without them, an entry is kept
                            // only when GetPanelCanMachineForDoor accepts it with the default
                            // limits.
                            if (paramStation.IsHasCoorCodesStationSym)
                            {
                                CBasePanel subPanel = panel.SubPartRotatePanelDic[keyPanel];
                                subPanel.SubQuadrant = paramStation.CoorQuadrant;
                                // The symmetry test depends on the station symmetry flag, the
                                // door-wall station type, the coordinate angle and the rotation
                                // key. Rotations of the same part can therefore land on different
                                // sides.
                                bool isSymmetry = CPanelUtil.GetIsSymmetryQuadrant(paramStation.IsHasCoorCodesStationSym, paramStation.DoorWallStationType, paramStation.CoorAngle, keyPanel);
                                if (isSymmetry)//孔或者长槽的机械位置在另一边
                                {
                                    // The copy is made before the quadrant change, so subPanelSym
                                    // keeps the station quadrant while subPanel moves to the
                                    // quadrant chosen for its key.
                                    CBasePanel subPanelSym = (CBasePanel)ObjectHelper.DeepCopy(subPanel);
                                    List<string> strGuIdSymtry = new List<string>();
                                    subPanel.IsSymmetrySubQuadrant = isSymmetry;
                                    subPanel.SubQuadrant = CPanelUtil.GetQuadrantForSubPanel(paramStation.IsHasCoorCodesStationSym, paramStation.CoorQuadrant, paramStation.CoorAngle, paramStation.DoorWallStationType, keyPanel);
                                    // The sub-panel's coordinates are re-expressed for its new
                                    // quadrant, and a limit entity for symmetric travel is
                                    // fetched. Checks against the moved sub-panel must use that
                                    // limit entity and not the default one.
                                    CPanelUtil.ChangeCoorQurant(CommonHelper.GetQuadrantByParams(subPanel.SubQuadrant), paramStation.CoorAngle, subPanel, paramStation);
                                    AxisTripLimitEntity ItemlimitEntity = PhoenixHelper.GetLimitEntity(paramStation, subPanel.IsSymmetrySubQuadrant);
                                    // A sub-panel that is not machinable, or that has nothing
                                    // machinable, contributes no entry at all for this key.
                                    if (CPanelUtil.GetPanelCanMachineForDoor(subPanel, paramStation, ItemlimitEntity))
                                    {
                                        if (subPanel.CanMachineList.Count > 0)
                                        {
                                            // Only objects with an anchor face are tested.
                                            // GetRightByAnchorDirection compares each anchor face
                                            // with the sub-panel's quadrant, and every object that
                                            // fails is moved from CanMachineList to
                                            // CanNotMachineList.
                                            if (subPanel.CanMachineList.Exists(o => o.AnchorFace != OperatePlaneFlags.None))
                                            {
                                                //为了不在7号倍升影响右边的
                                                List<BaseCamObject> objHasAnchorList = subPanel.CanMachineList.FindAll(o => o.AnchorFace != OperatePlaneFlags.None);

                                                //非右侧锚定孔以另一边为正的件板对应的象限做划分需要显示红色
                                                //如果图纸由右往左看过来另一边就是，X是1；Y，Z是3
                                                List<BaseCamObject> removeList = new List<BaseCamObject>();
                                                List<string> notAnchorGuId = new List<string>();
                                                objHasAnchorList.ForEach(n =>
                                                {
                                                    bool rightMachine = CommonHelper.GetRightByAnchorDirection(subPanel.SubQuadrant, n.AnchorFace);
                                                    if (!rightMachine)
                                                    {
                                                        removeList.Add(n);
                                                        notAnchorGuId.Add(n.GuIdCode);
                                                    }
                                                });
                                                // Removal goes by GuIdCode, so every machinable
                                                // object that shares a rejected code leaves
                                                // CanMachineList, even one without an anchor face.
                                                if (removeList.Count > 0 && notAnchorGuId.Count > 0)
                                                {
                                                    subPanel.CanNotMachineList.AddRange(removeList);

                                                    subPanel.CanMachineList.RemoveAll(o => notAnchorGuId.Contains(o.GuIdCode));
                                                    // Only when something was rejected is the unmoved
                                                    // copy evaluated. Its machinable codes, after the
                                                    // same anchor filter, become strGuIdSymtry, and the
                                                    // copy is stored under the original key.
                                                    if (CPanelUtil.GetPanelCanMachineForDoor(subPanelSym, paramStation, limitEntity))
                                                    {
                                                        if (subPanelSym.CanMachineList.Count > 0)
                                                        {
                                                            //为了不在7号倍升影响右边的
                                                            List<BaseCamObject> objHasAnchorSymList = subPanelSym.CanMachineList.FindAll(o => o.AnchorFace != OperatePlaneFlags.None);

                                                            //非右侧锚定孔以另一边为正的件板对应的象限做划分需要显示红色
                                                            List<BaseCamObject> removeListSym = new List<BaseCamObject>();
                                                            List<string> notAnchorGuIdSym = new List<string>();
                                                            objHasAnchorSymList.ForEach(n =>
                                                            {
                                                                bool rightMachineSym = CommonHelper.GetRightByAnchorDirection(subPanelSym.SubQuadrant, n.AnchorFace);
                                                                if (!rightMachineSym)
                                                                {
                                                                    removeListSym.Add(n);
                                                                    notAnchorGuIdSym.Add(n.GuIdCode);
                                                                }
                                                            });
                                                            if (removeListSym.Count > 0 && notAnchorGuIdSym.Count > 0)
                                                            {
                                                                subPanelSym.CanNotMachineList.AddRange(removeListSym);

                                                                subPanelSym.CanMachineList.RemoveAll(o => notAnchorGuIdSym.Contains(o.GuIdCode));
                                                            }
                                                            strGuIdSymtry = subPanelSym.CanMachineList.Select(o => o.GuIdCode).ToList();
                                                            dicSortPanel.Add(keyPanel, subPanelSym);
                                                        }
                                                    }
                                                }
                                            }
                                            // The moved sub-panel is kept under the mirrored key
                                            // only if it machines at least one code that the copy
                                            // does not. For example, if the sub-panel machines {A,
                                            // B} and the copy {A}, it is added for B; if the copy
                                            // machines {A, B}, it is dropped. When no copy was
                                            // evaluated, strGuIdSymtry is empty and any non-empty
                                            // list qualifies.
                                            if (subPanel.CanMachineList.Count > 0)
                                            {
                                                if (subPanel.CanMachineList.Exists(o => !strGuIdSymtry.Contains(o.GuIdCode)))
                                                {
                                                    dicSortPanel.Add(CommonHelper.GetSymetryPosition(keyPanel), subPanel);
                                                }
                                            }
                                        }
                                    }
                                }
                                else//孔或者长槽的机械位置在表面侧
                                {
                                    // In this branch the sub-panel stays in the station quadrant.
                                    // A mirrored copy is tried only for the anchored objects it
                                    // had to reject.
                                    List<string> strGuIdSymtry = new List<string>();
                                    if (CPanelUtil.GetPanelCanMachineForDoor(subPanel, paramStation, limitEntity))
                                    {
                                        if (subPanel.CanMachineList.Count > 0)
                                        {
                                            if (subPanel.CanMachineList.Exists(o => o.AnchorFace != OperatePlaneFlags.None))
                                            {
                                                //为了不在7号倍升影响右边的
                                                List<BaseCamObject> objHasAnchorList = subPanel.CanMachineList.FindAll(o => o.AnchorFace != OperatePlaneFlags.None);

                                                //非右侧锚定孔以另一边为正的件板对应的象限做划分需要显示红色
                                                List<BaseCamObject> removeList = new List<BaseCamObject>();
                                                List<string> notAnchorGuId = new List<string>();
                                                objHasAnchorList.ForEach(n =>
                                                {
                                                    bool rightMachine = CommonHelper.GetRightByAnchorDirection(subPanel.SubQuadrant, n.AnchorFace);
                                                    if (!rightMachine)
                                                    {
                                                        removeList.Add(n);
                                                        notAnchorGuId.Add(n.GuIdCode);
                                                    }
                                                });
                                                if (removeList.Count > 0 && notAnchorGuId.Count > 0)
                                                {
                                                    subPanel.CanNotMachineList.AddRange(removeList);

                                                    subPanel.CanMachineList.RemoveAll(o => notAnchorGuId.Contains(o.GuIdCode));
                                                    // The copy is taken after the rejected objects were
                                                    // moved, so it starts with the reduced
                                                    // CanMachineList. GetQuadrantSymmetry then moves it
                                                    // to the opposite quadrant, where it is checked with
                                                    // the symmetric limit entity.
                                                    CBasePanel subPanelSym = (CBasePanel)ObjectHelper.DeepCopy(subPanel);
                                                    subPanelSym.IsSymmetrySubQuadrant = true;
                                                    subPanelSym.SubQuadrant = CPanelUtil.GetQuadrantSymmetry(paramStation.CoorQuadrant);
                                                    CPanelUtil.ChangeCoorQurant(CommonHelper.GetQuadrantByParams(subPanelSym.SubQuadrant), paramStation.CoorAngle, subPanelSym, paramStation);
                                                    AxisTripLimitEntity ItemlimitEntity = PhoenixHelper.GetLimitEntity(paramStation, subPanelSym.IsSymmetrySubQuadrant);
                                                    if (CPanelUtil.GetPanelCanMachineForDoor(subPanelSym, paramStation, ItemlimitEntity))
                                                    {
                                                        if (subPanelSym.CanMachineList.Count > 0)
                                                        {
                                                            //为了不在7号倍升影响右边的
                                                            List<BaseCamObject> objHasAnchorSymList = subPanelSym.CanMachineList.FindAll(o => o.AnchorFace != OperatePlaneFlags.None);

                                                            //非右侧锚定孔以另一边为正的件板对应的象限做划分需要显示红色
                                                            List<BaseCamObject> removeListSym = new List<BaseCamObject>();
                                                            List<string> notAnchorGuIdSym = new List<string>();
                                                            objHasAnchorSymList.ForEach(n =>
                                                            {
                                                                bool rightMachineSym = CommonHelper.GetRightByAnchorDirection(subPanelSym.SubQuadrant, n.AnchorFace);
                                                                if (!rightMachineSym)
                                                                {
                                                                    removeListSym.Add(n);
                                                                    notAnchorGuIdSym.Add(n.GuIdCode);
                                                                }
                                                            });
                                                            if (removeListSym.Count > 0 && notAnchorGuIdSym.Count > 0)
                                                            {
                                                                subPanelSym.CanNotMachineList.AddRange(removeListSym);

                                                                subPanelSym.CanMachineList.RemoveAll(o => notAnchorGuIdSym.Contains(o.GuIdCode));
                                                            }
                                                            strGuIdSymtry = subPanelSym.CanMachineList.Select(o => o.GuIdCode).ToList();
                                                            // Outcome table for this branch: when the copy is
                                                            // machinable and non-empty, the copy is always
                                                            // stored under the mirrored key, and the original
                                                            // under its own key only if it machines a code the
                                                            // copy lacks. In every other case the original alone
                                                            // is stored under keyPanel, even when the filter
                                                            // left it empty.
                                                            if (subPanel.CanMachineList.Count > 0)
                                                            {
                                                                if (subPanel.CanMachineList.Exists(o => !strGuIdSymtry.Contains(o.GuIdCode)))
                                                                {
                                                                    dicSortPanel.Add(keyPanel, subPanel);
                                                                }
                                                            }
                                                            dicSortPanel.Add(CommonHelper.GetSymetryPosition(keyPanel), subPanelSym);
                                                        }
                                                        else
                                                        {
                                                            // The mirrored copy machines nothing, so only the
                                                            // original sub-panel remains for this key.
                                                            dicSortPanel.Add(keyPanel, subPanel);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dicSortPanel.Add(keyPanel, subPanel);
                                                    }
                                                }
                                                else
                                                {
                                                    dicSortPanel.Add(keyPanel, subPanel);
                                                }
                                            }
                                            else
                                            {
                                                // With no anchored objects there is nothing to
                                                // mirror, and the sub-panel is kept as it is.
                                                dicSortPanel.Add(keyPanel, subPanel);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                CBasePanel subPanel = panel.SubPartRotatePanelDic[keyPanel];
                                if (CPanelUtil.GetPanelCanMachineForDoor(subPanel, paramStation, limitEntity))
                                {
                                    dicSortPanel.Add(keyPanel, subPanel);
                                }
                            }
                        }
                        // Entries that were not added above are discarded here. The dictionary can
                        // end up empty if no rotation was machinable.
                        panel.SubPartRotatePanelDic = dicSortPanel;
                    }
                }
                else
                {
                    if (panel.SubPartRotatePanelDic.Count > 0)
                    {
                        foreach (RotatePanelEnum keyPanel in panel.SubPartRotatePanelDic.Keys)
                        {
                            CBasePanel subPanel = panel.SubPartRotatePanelDic[keyPanel];
                            // Outside door-wall devices no entry is filtered out. Each sub-panel's
                            // machinable list is simply every object GetPanelObjList returns for
                            // it, using the default limit entity.
                            subPanel.CanMachineList = CPanelUtil.GetPanelObjList(subPanel, paramStation, limitEntity,false);
                        }
                    }
                }

                // A quarter-turn entry is redundant when every GuIdCode it machines is also
                // machined by the original, or by the symmetric original. For example, with
                // OriginalPanel {A, B, C}, an Around90Axis entry of {A, C} is removed, but {A, D}
                // is kept. All returns true on an empty list, so an entry with nothing machinable
                // is removed whenever the other key is present.
                if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.OriginalPanel) &&
                panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.Around90Axis) &&
                panel.SubPartRotatePanelDic[RotatePanelEnum.Around90Axis].CanMachineList.All(o => panel.SubPartRotatePanelDic[RotatePanelEnum.OriginalPanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                {
                    panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.Around90Axis);
                }

                if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryOriginalPanel) &&
                panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.Around90Axis) &&
                panel.SubPartRotatePanelDic[RotatePanelEnum.Around90Axis].CanMachineList.All(o => panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryOriginalPanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                {
                    panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.Around90Axis);
                }

                // The same coverage rule prunes Around90FirstAxis0. This method adds neither that
                // key nor SymmetryOriginalPanel directly; both can only come from keys returned by
                // GetSymetryPosition. Only these two keys are ever pruned this way.
                if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.OriginalPanel) &&
                panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.Around90FirstAxis0) &&
                panel.SubPartRotatePanelDic[RotatePanelEnum.Around90FirstAxis0].CanMachineList.All(o => panel.SubPartRotatePanelDic[RotatePanelEnum.OriginalPanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                {
                    panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.Around90FirstAxis0);
                }

                if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryOriginalPanel) &&
                panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.Around90FirstAxis0) &&
                panel.SubPartRotatePanelDic[RotatePanelEnum.Around90FirstAxis0].CanMachineList.All(o => panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryOriginalPanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                {
                    panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.Around90FirstAxis0);
                }

                CommonHelper.GetCheckTimeContent("Start GetPanelMachineSortForDoor: " + panel.PID, 1);
                // The ordering runs over the entries that remain after filtering and pruning,
                // using the default limit entity. CreatePanelSortBySubPanel is called only when
                // HasSetSort is true after this call.
                CPanelUtil.GetPanelMachineSortForDoor(panel, paramStation, limitEntity);
                CommonHelper.GetCheckTimeContent("End GetPanelMachineSortForDoor: " + panel.PID, 1);
                if (panel.HasSetSort)
                {
                    CreatePanelSortBySubPanel(panel, paramStation, sourcepanel);
                }

                // On the T2016 device type only, the W-axis position is taken from the first
                // sub-panel in the machining order. That entry's key must be present in
                // SubPartRotatePanelDic, or the lookup throws.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.T2016 && panel.SubPanelMachineSort != null && panel.SubPanelMachineSort.Count > 0 && panel.SubPartRotatePanelDic != null && panel.SubPartRotatePanelDic.Count > 0)
                {
                    // When the panel has no W-axis object yet, it takes the sub-panel's object.
                    // Otherwise only DoubleValue is copied, so the panel keeps its existing object
                    // and any code holding that object sees the new value.
                    if (panel.AxisWPosition == null)
                    {
                        panel.AxisWPosition = panel.SubPartRotatePanelDic[panel.SubPanelMachineSort[0]].AxisWPosition;
                    }
                    else if (panel.AxisWPosition != null)
                    {
                        panel.AxisWPosition.DoubleValue = panel.SubPartRotatePanelDic[panel.SubPanelMachineSort[0]].AxisWPosition.DoubleValue;
                    }
                }
                // Setting the flag on both objects means either of them skips the decomposition on
                // a later call.
                panel.HasCreateUpAndDown = true;
                sourcepanel.HasCreateUpAndDown = true;

                // When NeedRefreshSub is set, the source panel receives the order, the dictionary
                // and the W position. The flag is then cleared on both objects so this hand-over
                // is done once.
                if (sourcepanel.NeedRefreshSub)
                {
                    sourcepanel.SubPanelMachineSort = panel.SubPanelMachineSort;
                    sourcepanel.SubPartRotatePanelDic = panel.SubPartRotatePanelDic;
                    sourcepanel.AxisWPosition = panel.AxisWPosition;
                    sourcepanel.NeedRefreshSub = false;
                    panel.NeedRefreshSub = false;
                }
            }
            CommonHelper.GetCheckTimeContent("EndCreatePanelSortBySubPanel: " + panel.PID, 1);
            return panel;
        }

        /// <summary>
        /// 按原件板生成加工顺序
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <param name="sourcepanel"></param>
        /// <returns></returns>
        public static CBasePanel GetSortPanelForDoorFace3D(CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            // Rebuilds the sort for the panel as one piece. Without HasSetSort the panel is
            // returned untouched.
            if (panel.HasSetSort)
            {
                List<MachingSortEntity> macheTemp = panel.CamMachingSort;
                // The old order is kept in macheTemp and the panel's list is replaced before the
                // generator runs, so the old order reaches it only through the macheTemp argument.
                panel.CamMachingSort = new List<MachingSortEntity>();
                List<MachingSortEntity> mList = CPanelUtil.GetCreateMachineSortListFromSubPanel(macheTemp, panel, paramStation);
                if (mList.Count > 0)
                {
                    for (int i = 0; i < mList.Count; i++)
                    {
                        // Every generated entry is labelled OriginalPanel because the whole panel
                        // is treated as a single unrotated sub-panel here.
                        mList[i].SubPanelName = RotatePanelEnum.OriginalPanel.ToString();
                    }
                }
                // With a non-empty old order, entries whose SubMachingId matches an old entry come
                // first, in the old order, and the remaining generated entries follow in generated
                // order. For example, old ids [3, 1] and generated ids [1, 2, 3] give [3, 1, 2]. A
                // null or empty old order keeps the generated order.
                if (macheTemp != null && macheTemp.Count > 0)
                {
                    List<MachingSortEntity> machingSortNew = new List<MachingSortEntity>();
                    for (int i = 0; i < macheTemp.Count; i++)
                    {
                        MachingSortEntity panelsort = macheTemp[i];
                        MachingSortEntity chosen = mList.FirstOrDefault(o => o.SubMachingId == panelsort.SubMachingId);
                        if (chosen != null)
                        {
                            machingSortNew.Add(chosen);
                        }
                    }
                    machingSortNew.AddRange(mList.FindAll(o => !machingSortNew.Contains(o)));
                    panel.CamMachingSort = machingSortNew;
                }
                else
                {
                    panel.CamMachingSort = mList;
                }
                // The rebuilt order is also assigned to the source panel, so both report the same
                // sort.
                sourcepanel.CamMachingSort = panel.CamMachingSort;
            }
            return panel;
        }

        /// <summary>
        /// LimitMaxBoardLengthAndWidth
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        private static void LimitMaxBoardLengthAndWidth(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Keys are collected first and removed after both loops, because removing from a
            // dictionary while enumerating its Keys would throw. A key can be collected twice;
            // removing it a second time has no effect.
            List<RotatePanelEnum> list = new List<RotatePanelEnum>();
            // For door-wall-only stations, an entry is dropped when its width exceeds
            // MaxBoardWidthForDoor, or else when its length exceeds MaxBoardLengthForDoor. A limit
            // of zero or less turns that check off. For example, with a width limit of 600, a
            // sub-panel 650 wide is removed, while a limit of 0 never removes on width.
            if (paramStation.IsOnlyDoorWallDevice)
            {
                foreach (RotatePanelEnum keyPanel in panel.SubPartRotatePanelDic.Keys)
                {
                    // Each rotated entry is tested on its own Length and Width, so rotations of
                    // the same part can pass or fail independently.
                    if (panel.SubPartRotatePanelDic[keyPanel].Width > paramStation.MaxBoardWidthForDoor && paramStation.MaxBoardWidthForDoor > 0)
                    {
                        list.Add(keyPanel);
                    }
                    else
                    {
                        if (panel.SubPartRotatePanelDic[keyPanel].Length > paramStation.MaxBoardLengthForDoor && paramStation.MaxBoardLengthForDoor > 0)
                        {
                            list.Add(keyPanel);
                        }
                    }
                }
            }
            // The double-head width check has no zero guard. A MaxBoardWidth of 0 therefore
            // removes every entry whose width is positive.
            if (paramStation.IsDoorDoubleHeadMaxWidthActive)
            {
                foreach (RotatePanelEnum keyPanel in panel.SubPartRotatePanelDic.Keys)
                {
                    if (panel.SubPartRotatePanelDic[keyPanel].Width > paramStation.MaxBoardWidth)
                    {
                        list.Add(keyPanel);
                    }
                }
            }
            foreach (RotatePanelEnum keyPanel in list)
            {
                panel.SubPartRotatePanelDic.Remove(keyPanel);
            }
        }

        /// <summary>
        /// CreatePanelSortBySubPanel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <param name="sourcepanel"></param>
        private static void CreatePanelSortBySubPanel(CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            CommonHelper.GetCheckTimeContent("Start CreatePanelSortBySubPanel: " + panel.PID, 1);
            // The combined sort is rebuilt only when there is a sub-panel order and at least one
            // sub-panel. Otherwise CamMachingSort is left as it was.
            if (panel.SubPanelMachineSort != null && panel.SubPartRotatePanelDic != null && panel.SubPanelMachineSort.Count > 0 && panel.SubPartRotatePanelDic.Count > 0)
            {
                // The previous whole-panel order is kept as the template for every sub-panel. The
                // panel's list starts empty and collects the sub-panel lists in order.
                List<MachingSortEntity> macheTemp = panel.CamMachingSort;
                panel.CamMachingSort = new List<MachingSortEntity>();
                foreach (RotatePanelEnum keyPanel in panel.SubPanelMachineSort)
                {
                    // Every key in SubPanelMachineSort must exist in SubPartRotatePanelDic, or the
                    // indexer throws. The list is generated from that one sub-panel, with the old
                    // whole-panel order passed as template.
                    List<MachingSortEntity> mList = CPanelUtil.GetCreateMachineSortListFromSubPanel(macheTemp, panel.SubPartRotatePanelDic[keyPanel], paramStation);
                    if (mList.Count > 0)
                    {
                        for (int i = 0; i < mList.Count; i++)
                        {
                            // Each entry is labelled with its rotation key name, so after
                            // concatenation every entry in the combined list still shows which
                            // sub-panel it belongs to.
                            mList[i].SubPanelName = keyPanel.ToString();
                        }
                    }
                    // The same template merge as GetSortPanelForDoorFace3D is applied: entries
                    // matching old SubMachingIds first, in the old order, then the rest. The
                    // result is stored on the sub-panel itself before being appended to the
                    // parent.
                    if (macheTemp != null && macheTemp.Count > 0)
                    {
                        List<MachingSortEntity> machingSortNew = new List<MachingSortEntity>();
                        for (int i = 0; i < macheTemp.Count; i++)
                        {
                            MachingSortEntity panelsort = macheTemp[i];
                            MachingSortEntity chosen = mList.FirstOrDefault(o => o.SubMachingId == panelsort.SubMachingId);
                            if (chosen != null)
                            {
                                machingSortNew.Add(chosen);
                            }
                        }
                        machingSortNew.AddRange(mList.FindAll(o => !machingSortNew.Contains(o)));
                        panel.SubPartRotatePanelDic[keyPanel].CamMachingSort = machingSortNew;
                    }
                    else
                    {
                        panel.SubPartRotatePanelDic[keyPanel].CamMachingSort = mList;
                    }
                    // The parent's list is the concatenation of the sub-panel lists in
                    // SubPanelMachineSort order. For example, an order of [OriginalPanel,
                    // Around180Axis] puts all OriginalPanel entries first.
                    panel.CamMachingSort.AddRange(panel.SubPartRotatePanelDic[keyPanel].CamMachingSort);
                    // This assignment repeats on each pass. After the loop the source panel holds
                    // the full concatenation.
                    sourcepanel.CamMachingSort = panel.CamMachingSort;
                }
            }
            CommonHelper.GetCheckTimeContent("End CreatePanelSortBySubPanel: " + panel.PID, 1);
        }

        /// <summary>
        /// 将背面颚板里所需孔槽根据分解原则分配给各个分板,同时产生各个分板
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        private static void CreateUpAndDownPartPanelForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Gathers every processed feature into flat lists by kind. Composite fittings are then
            // broken into their parts, and through features are split before the up and down parts
            // are built from copies of the panel.
            List<CBaseHole> holes = new List<CBaseHole>();
            List<CBaseSlot> slots = new List<CBaseSlot>();
            List<CBaseMilling> millings = new List<CBaseMilling>();
            List<CBaseLamello> lamellos = new List<CBaseLamello>();
            List<CBaseLock> Locks = new List<CBaseLock>();
            List<CBaseDoorGemel> doorGemels = new List<CBaseDoorGemel>();
            List<CBaseDoorKeyHole> doorKeyHoles = new List<CBaseDoorKeyHole>();
            List<CBaseDoorHandle> doorHandles = new List<CBaseDoorHandle>();
            List<BaseCamObject> calObjCollection = new List<BaseCamObject>();
            List<CBaseObliqueSlot> obliqueSlots = new List<CBaseObliqueSlot>();
            List<CBaseObliqueHole> obliqueHoles = new List<CBaseObliqueHole>();
            //筛选在侧面和反面的木皮，锁，开槽等，在背面的打这些木皮，锁，是为了解决锁可以在反面或者侧面打
            lamellos.AddRange(panel.Lamellos.FindAll(o => !o.IsUnprocessed));
            Locks.AddRange(panel.Locks.FindAll(o => !o.IsUnprocessed));
            doorKeyHoles.AddRange(panel.DoorKeyHoles.FindAll(o => !o.IsUnprocessed));
            doorHandles.AddRange(panel.DoorHandles.FindAll(o => !o.IsUnprocessed));
            obliqueSlots.AddRange(panel.ObliqueSlots.FindAll(o => !o.IsUnprocessed));
            obliqueHoles.AddRange(panel.ObliqueHoles.FindAll(o => !o.IsUnprocessed));
            slots.AddRange(panel.Slots.FindAll(o => !o.IsUnprocessed));
            holes.AddRange(panel.Holes.FindAll(o => !o.IsUnprocessed));
            millings.AddRange(panel.Millings.FindAll(o => !o.IsUnprocessed));
            // Objects in ObjCollection are sorted by ObjectType. The listed kinds are either kept
            // whole in calObjCollection or expanded into plain lists, and any kind not listed is
            // dropped from both parts.
            if (panel.ObjCollection.Count > 0)
            {
                foreach (BaseCamObject item in panel.ObjCollection)
                {
                    if (!item.IsUnprocessed)
                    {
                        if (item.ObjectType == CamObjectType.DoorHandles)
                        {
                            CBaseDoorHandle obj = (CBaseDoorHandle)item;
                            doorHandles.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.UniversalHole)
                        {
                            CBaseDoorHole obj = (CBaseDoorHole)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.UniversalSkeletalLine)
                        {
                            CBaseSkeletalLine obj = (CBaseSkeletalLine)item;
                            // A skeletal line that is a plain line is kept whole. Otherwise its
                            // four through handles are added separately and the line object itself
                            // is not kept.
                            if (obj.ParamObj.IsLine)
                            {
                                calObjCollection.Add(obj);
                            }
                            else
                            {
                                doorHandles.Add(obj.ThroughHandleFront);
                                doorHandles.Add(obj.ThroughHandleBack);
                                doorHandles.Add(obj.ThroughHandleLeft);
                                doorHandles.Add(obj.ThroughHandleRight);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.SkeletalDoorBoardT)
                        {
                            CBaseSkeletonDoorBoardT obj = (CBaseSkeletonDoorBoardT)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.SkeletalDoorBoardL)
                        {
                            CBaseSkeletonDoorBoardL obj = (CBaseSkeletonDoorBoardL)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.UniversalSlot)
                        {
                            CBaseUniversalSlot obj = (CBaseUniversalSlot)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.Straightener)
                        {
                            CBaseDoorStraightener obj = (CBaseDoorStraightener)item;
                            holes.AddRange(obj.Holes);
                            slots.Add(obj.Slot);
                        }
                        //门锁根据需求里面孔槽种类拆分
                        else if (item.ObjectType == CamObjectType.DoorLock)
                        {
                            // A door lock is never kept whole: its sub-holes, circular, inner and
                            // side-label slots, key holes and its out and inside slots go into the
                            // plain lists, and only its special side-label slots stay as objects.
                            CBaseDoorLock obj = (CBaseDoorLock)item;
                            holes.AddRange(obj.SubHoleList);
                            slots.AddRange(obj.SubCircleSlotList);
                            slots.AddRange(obj.SubRectInnerSlotList);
                            slots.AddRange(obj.SideLabelSlot);
                            calObjCollection.AddRange(obj.SideLabelSpecialSlot);
                            doorKeyHoles.AddRange(obj.SubKeyHoleList);
                            slots.Add(obj.LockOutSlot);
                            slots.Add(obj.LockInsideSlot);
                        }
                        else if (item.ObjectType == CamObjectType.DoorCloser)
                        {
                            CBaseDoorCloser obj = (CBaseDoorCloser)item;
                            // The extension slot is added only for a Normal closer that has one
                            // and where it is set. The inner slot is added only for a Normal
                            // closer where it is set. SlotOut is added for every closer type.
                            if (obj.ParamObj.CloserType == CloserTypeEnum.Normal && obj.ParamObj.HasExtSlot && obj.SlotExt != null)
                            {
                                slots.Add(obj.SlotExt);
                            }
                            slots.Add(obj.SlotOut);
                            if (obj.ParamObj.CloserType == CloserTypeEnum.Normal && obj.SlotInner != null)
                            {
                                slots.Add(obj.SlotInner);
                            }
                        }
                        else if (item.ObjectType == CamObjectType.HeavenEarthSide)
                        {
                            CBaseHeavenEarthSide obj = (CBaseHeavenEarthSide)item;
                            slots.Add(obj.SideInSlot);
                            slots.Add(obj.SideOutSlot);
                        }
                        else if (item.ObjectType == CamObjectType.HeavenEarthUp)
                        {
                            CBaseHeavenEarthUp obj = (CBaseHeavenEarthUp)item;
                            millings.Add(obj.VerInMiling);
                            millings.Add(obj.VerOutMiling);
                        }
                        else if (item.ObjectType == CamObjectType.WindowBlind)
                        {
                            CBaseWindowBlind obj = (CBaseWindowBlind)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.WaistDowel)
                        {
                            CBaseWaistDowel obj = (CBaseWaistDowel)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.BaseDoorDovetail)
                        {
                            BaseDoorDovetail obj = (BaseDoorDovetail)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.BaseTenonJointKnife)
                        {
                            BaseTenonJointKnife obj = (BaseTenonJointKnife)item;
                            calObjCollection.Add(obj);
                        }
                        else if (item.ObjectType == CamObjectType.BaseCustomDiagram)
                        {
                            BaseCustomDiagram obj = (BaseCustomDiagram)item;
                            calObjCollection.Add(obj);
                        }
                    }
                }
            }
            //铰芯板工艺为按个数打铰芯孔时,孔的类型可能在钢叶中也可能在数据中，如果在数据中就要给铰芯用
            if (paramStation.GemelHolesInOneTool)
            {
                doorGemels.AddRange(panel.DoorGemels.FindAll(o => !o.IsUnprocessed));
            }
            else
            {
                if (panel.DoorGemels.Count > 0)
                {
                    foreach (CBaseDoorGemel doorGemel in panel.DoorGemels)
                    {
                        if (!doorGemel.IsUnprocessed)
                        {
                            holes.Add(doorGemel.GemelHole);
                            holes.AddRange(doorGemel.ScrewHoleList);
                        }
                    }
                }
            }

            //加载门扇孔
            if (panel.DoorHinges.Count > 0)
            {
                // Hinges are always expanded. Slot hinges give their out slot, inner slot and,
                // when enabled, a second inner slot; BianYi and CustomDiagram hinges give their
                // special slot plus an optional pre-slot handle. Every processed hinge adds its
                // sub-holes, and DoorHinges is cleared on the up part later.
                foreach (CBaseDoorHinge doorHinge in panel.DoorHinges)
                {
                    if (!doorHinge.IsUnprocessed)
                    {
                        //合页槽的时候 加载合页槽
                        if (doorHinge.ParamObj.HingeType == HingeTypeEnum.Slot)
                        {
                            //合页出孔
                            slots.Add(doorHinge.HingeSlotOut);
                            //合页钢叶槽
                            slots.Add(doorHinge.HingeSlotInner);
                            //合页2的槽
                            if (doorHinge.ParamObj.IsInner2Enable)
                            {
                                slots.Add(doorHinge.HingeSlotInner2);
                            }
                        }
                        else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.BianYi || doorHinge.ParamObj.HingeType == HingeTypeEnum.CustomDiagram)
                        {
                            if (doorHinge.ParamObj.NeedPreSlot)//需要预开槽
                            {
                                if (doorHinge.HingeDoorHandlePre != null)
                                {
                                    doorHandles.Add(doorHinge.HingeDoorHandlePre);
                                }
                            }
                            calObjCollection.Add(doorHinge.HingeSpecialSlot);
                        }
                        holes.AddRange(doorHinge.SubHoleList);
                    }
                }
            }

            List<CBaseHole> subHoles = new List<CBaseHole>();
            List<CBaseSlot> subSlots = new List<CBaseSlot>();
            List<CBaseMilling> subMillings = new List<CBaseMilling>();
            // Each hole, milling and slot goes through the matching through-feature split, which
            // can return several pieces. The pieces replace the originals in both parts, while
            // lamellos, locks, handles and other objects are passed on as they are.
            foreach (CBaseHole item in holes)
            {
                subHoles.AddRange(CHoleUtil.ThroughHoleDisintergrateForDoor(item, panel, paramStation));
            }
            foreach (CBaseMilling item in millings)
            {
                subMillings.AddRange(CMillingUtil.ThroughMillingDisintergrateForDoor(item, panel, paramStation));
            }
            foreach (CBaseSlot item in slots)
            {
                subSlots.AddRange(CSlotUtil.ThroughSlotDisintergrateForDoor(item, panel, paramStation));
            }
            // The panel's part fields and collections are reset before the deep copy below, so the
            // new up part starts with empty dictionaries, an empty order and an empty
            // PanelObjSubAll.
            panel.HasUpPartPanel = false;
            panel.HasDownPartPanel = false;
            panel.UpPartPanel = null;
            panel.DownPartPanel = null;
            panel.DownPanel = null;
            panel.SubPanelMachineSort.Clear();
            panel.SubPartRotatePanelDic.Clear();
            panel.PanelObjSubAll.Clear();

            CBasePanel uppanel = (CBasePanel)ObjectHelper.DeepCopy(panel);
            panel.PanelObjSubAll.AddRange(subHoles);
            // Millings that output a shape are kept in the overall list only when the station has
            // IsOutputShape set; all other millings are kept.
            panel.PanelObjSubAll.AddRange(subMillings.FindAll(o => !o.IsOutputShape || (o.IsOutputShape && paramStation.IsOutputShape)));
            panel.PanelObjSubAll.AddRange(subSlots);
            panel.PanelObjSubAll.AddRange(lamellos);
            panel.PanelObjSubAll.AddRange(Locks);
            panel.PanelObjSubAll.AddRange(doorGemels);
            panel.PanelObjSubAll.AddRange(doorKeyHoles);
            panel.PanelObjSubAll.AddRange(doorHandles);
            panel.PanelObjSubAll.AddRange(calObjCollection);
            panel.PanelObjSubAll.AddRange(obliqueSlots);
            panel.PanelObjSubAll.AddRange(obliqueHoles);

            // The up part's lists are pointed at the gathered lists, and the down part is
            // deep-copied from it before any face filtering. The down copy therefore starts with
            // the full feature set, while the removals below act only on the up part's lists.
            uppanel.CamMachingSort.Clear();
            uppanel.ObjCollection.Clear();
            uppanel.Holes = subHoles;
            uppanel.Millings = subMillings;
            uppanel.Slots = subSlots;
            uppanel.Lamellos = lamellos;
            uppanel.Locks = Locks;
            uppanel.DoorGemels = doorGemels;
            uppanel.DoorKeyHoles = doorKeyHoles;
            uppanel.DoorHandles = doorHandles;
            uppanel.DoorHinges.Clear();
            uppanel.ObliqueSlots = obliqueSlots;
            uppanel.ObjCollection = calObjCollection;
            uppanel.ObliqueHoles = obliqueHoles;
            CBasePanel downpanel = (CBasePanel)ObjectHelper.DeepCopy(uppanel);
            // The up part drops everything on LeftSide. Output-shape millings stay, and locks are
            // also dropped when they are oblique and point to LeftSide.
            uppanel.Holes.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide);
            uppanel.Slots.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide);
            uppanel.Millings.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsOutputShape);
            uppanel.Lamellos.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide);
            uppanel.Locks.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide || (o.ParamObj.DirectionFace == OperatePlaneFlags.LeftSide && o.ParamObj.IsOblique));
            uppanel.DoorGemels.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);
            uppanel.DoorKeyHoles.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);

            //在背板侧面打的反向拉手要给压边锣份也
            //检查机所有机械顺序
            //DoorHandles、PanelObjSubAllList
            //检查背板，侧面是没有反向拉手的
            List<CBaseDoorHandle> TmpdoorHandles = new List<CBaseDoorHandle>();

            //背板机械顺序的反向拉手
            List<BaseCamObject> uppanelback = new List<BaseCamObject>();
            //侧面机械顺序的反向拉手
            List<BaseCamObject> uppanelsideback = new List<BaseCamObject>();
            //侧面机械顺序
            List<BaseCamObject> uppanelsignholes = new List<BaseCamObject>();
            //侧面所有的机械顺序
            List<BaseCamObject> backAndSidePanelObjSubAllList = new List<BaseCamObject>();
            if (uppanel.DoorHandles.Count > 0)
            {
                // The loop runs backwards because RemoveAt(i) is called inside it. A LeftSide
                // handle qualifies when a tool numbered in its ToolsList works on BackSide, and
                // each qualifying handle ends up in exactly one place: TmpdoorHandles for the down
                // part, or the up part.
                for (int i = uppanel.DoorHandles.Count - 1; i >= 0; i--)
                {
                    if (uppanel.DoorHandles[i].ParamObj.CurFace == OperatePlaneFlags.LeftSide && CTool.Tools.Exists(f => uppanel.DoorHandles[i].ToolsList.Contains(f.Number) && f.OperatePlane == OperatePlaneFlags.BackSide))
                    {
                        TmpdoorHandles.Add(uppanel.DoorHandles[i]);
                        //合页和二合一合并,加工时在出到最新开槽下面的时候需要抬起来加工
                        //但是加工编程的时候在没有反向背板的时候需要先移除出来下面
                        bool isRoHinge = false;
                        // A roll-type handle from a hinge, when the hinge does not need turning
                        // up, is taken back out of TmpdoorHandles and stays on the up part. Every
                        // other qualifying handle leaves the up part and goes to the down part.
                        if (!paramStation.HingeDownNeedTurnUp && uppanel.DoorHandles[i].ParentSourceType == CamObjectType.DoorHinge && uppanel.DoorHandles[i].ParamObj.DoorHandleType == DoorHandlesType.WorkpieBackRoll)
                        {
                            isRoHinge = true;
                        }

                        if (isRoHinge)
                        {
                            TmpdoorHandles.RemoveAt(TmpdoorHandles.Count - 1);
                        }
                        else
                        {
                            uppanel.DoorHandles.RemoveAt(i);
                        }
                    }
                }
            }

            // The four lists are taken from the up part's objects before the LeftSide removal. An
            // object on a face other than BackSide or LeftSide ends up in both uppanelback and
            // uppanelsideback, so it goes to both parts.
            backAndSidePanelObjSubAllList = uppanel.ObjCollection.FindAll(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed);
            //所有背板侧面机械
            uppanelback = uppanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.LeftSide);
            uppanelsignholes.AddRange(uppanel.ObjCollection.FindAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide));
            uppanelsideback.AddRange(uppanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide));
            // Because LeftSide objects are removed first, the loop below sees only hinge special
            // slots whose OperatePlane is not LeftSide. Such a slot is moved by its CurFace
            // instead.
            uppanel.ObjCollection.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide);

            for (int i = uppanel.ObjCollection.Count - 1; i >= 0; i--)
            {
                BaseCamObject item = uppanel.ObjCollection[i];
                // When the hinge must be turned up, a BianYi or CustomDiagram hinge special slot
                // with no machining face set is reassigned by CurFace: LeftSide moves it to the
                // side lists for the down part, and BackSide moves it to the back lists for the up
                // part. The Contains checks prevent duplicates.
                if (paramStation.HingeDownNeedTurnUp && item.ParentSourceType == CamObjectType.DoorHinge)
                {
                    if (item is CBaseSpecialSlot)
                    {
                        CBaseSpecialSlot offwindowBlind = item as CBaseSpecialSlot;
                        CDoorHingeParam hingeParam = offwindowBlind.ParamObj as CDoorHingeParam;

                        if (hingeParam != null && hingeParam.CurMachiningFace == OperatePlaneFlags.None)
                        {
                            if (hingeParam.HingeType == HingeTypeEnum.BianYi || hingeParam.HingeType == HingeTypeEnum.CustomDiagram)
                            {
                                if (hingeParam.CurFace == OperatePlaneFlags.LeftSide)
                                {
                                    //如果是需要抬起来的
                                    //检查之前是否在反向放置，如果在，反过来到正向
                                    backAndSidePanelObjSubAllList.Remove(item);
                                    uppanelback.Remove(item);
                                    if (!uppanelsignholes.Contains(item))
                                    {
                                        uppanelsignholes.Add(item);
                                    }
                                    if (!uppanelsideback.Contains(item))
                                    {
                                        uppanelsideback.Add(item);
                                    }
                                }
                                else if (hingeParam.CurFace == OperatePlaneFlags.BackSide)
                                {
                                    uppanelsignholes.Remove(item);
                                    uppanelsideback.Remove(item);
                                    if (!uppanelback.Contains(item))
                                    {
                                        uppanelback.Add(item);
                                    }
                                    if (!backAndSidePanelObjSubAllList.Contains(item))
                                    {
                                        backAndSidePanelObjSubAllList.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //倾斜开槽是否允许向下加工
            if (!paramStation.CanSupportDownObliqueSlot)
            {
                uppanel.ObliqueSlots.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);
            }
            uppanel.ObliqueHoles.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide);
            uppanel.ObjCollection = uppanelback;

            downpanel.ObjCollection = uppanelsideback;

            // The up part is created when any processed back-side feature remains, when an oblique
            // slot qualifies, when a roll-type hinge handle is present, or when symmetric
            // left-station codes are set and a hole exists off LeftSide. That last test reads the
            // down part's holes before they are filtered below.
            if (uppanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.Locks.Exists(o => (o.OperatePlane == OperatePlaneFlags.BackSide || (o.ParamObj.DirectionFace == OperatePlaneFlags.BackSide && o.ParamObj.IsOblique)) && !o.IsUnprocessed) ||
                uppanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                ((paramStation.CanSupportDownObliqueSlot && uppanel.ObliqueSlots.Exists(o => !o.IsUnprocessed)) || uppanel.ObliqueSlots.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.BackSide && !o.IsUnprocessed)) ||
                uppanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.DoorGemels.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.DoorKeyHoles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.BackSide && !o.IsUnprocessed) ||
                uppanel.DoorHandles.Exists(o => (o.ParamObj.CurFace == OperatePlaneFlags.BackSide || (!paramStation.HingeDownNeedTurnUp && o.ParentSourceType == CamObjectType.DoorHinge && o.ParamObj.DoorHandleType == DoorHandlesType.WorkpieBackRoll)) && !o.IsUnprocessed) ||
                backAndSidePanelObjSubAllList.Exists(o => !o.IsUnprocessed) ||
                (!string.IsNullOrEmpty(paramStation.CoorCodesLeftStationSym) && downpanel.Holes.Exists(o => o.OperatePlane != OperatePlaneFlags.LeftSide && !o.IsUnprocessed)))
            {
                // The up part's own part fields are cleared so that the sub-panel is not itself
                // treated as divided.
                panel.HasUpPartPanel = true;
                uppanel.UpPartPanel = null;
                uppanel.HasUpPartPanel = false;
                uppanel.HasDownPartPanel = false;
                uppanel.DownPartPanel = null;
                uppanel.SubPartRotatePanelDic.Clear();
                panel.UpPartPanel = uppanel;
            }

            // Back-side holes, slots, oblique holes and lamellos leave the down part in every
            // case.
            downpanel.Holes = downpanel.Holes.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide);
            downpanel.Slots = downpanel.Slots.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide);
            downpanel.ObliqueHoles = downpanel.ObliqueHoles.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide);
            downpanel.Lamellos = downpanel.Lamellos.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide);

            // When an up part exists, the down part keeps only LeftSide work plus output-shape
            // millings, and its handles are exactly TmpdoorHandles. When there is none, the down
            // part keeps everything not on BackSide. In both cases oblique slots are left
            // unfiltered when down-facing oblique slots are supported.
            if (panel.HasUpPartPanel)
            {
                downpanel.Millings = downpanel.Millings.FindAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide || o.IsOutputShape);
                downpanel.Locks = downpanel.Locks.FindAll(o => o.OperatePlane == OperatePlaneFlags.LeftSide || (o.ParamObj.DirectionFace == OperatePlaneFlags.LeftSide && o.ParamObj.IsOblique));
                if (!paramStation.CanSupportDownObliqueSlot)
                {
                    downpanel.ObliqueSlots = downpanel.ObliqueSlots.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);
                }
                downpanel.DoorGemels = downpanel.DoorGemels.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);
                downpanel.DoorKeyHoles = downpanel.DoorKeyHoles.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide);
                downpanel.DoorHandles = TmpdoorHandles;
            }
            else
            {
                downpanel.Millings = downpanel.Millings.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide || o.IsOutputShape);
                downpanel.Locks = downpanel.Locks.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide && (o.ParamObj.DirectionFace != OperatePlaneFlags.BackSide || !o.ParamObj.IsOblique));
                if (!paramStation.CanSupportDownObliqueSlot)
                {
                    downpanel.ObliqueSlots = downpanel.ObliqueSlots.FindAll(o => o.ParamObj.CurFace != OperatePlaneFlags.BackSide);
                }
                downpanel.DoorGemels = downpanel.DoorGemels.FindAll(o => o.ParamObj.CurFace != OperatePlaneFlags.BackSide);
                downpanel.DoorKeyHoles = downpanel.DoorKeyHoles.FindAll(o => o.ParamObj.CurFace != OperatePlaneFlags.BackSide);
                downpanel.DoorHandles = downpanel.DoorHandles.FindAll(o => o.ParamObj.CurFace != OperatePlaneFlags.BackSide);
                downpanel.ObjCollection = downpanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.BackSide);
            }

            // The down part is created when any processed LeftSide feature or LeftSide object
            // remains, or when symmetric left-station codes are set and a hole remains that is on
            // neither BackSide nor LeftSide.
            if (downpanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.Locks.Exists(o => (o.OperatePlane == OperatePlaneFlags.LeftSide || (o.ParamObj.DirectionFace == OperatePlaneFlags.LeftSide && o.ParamObj.IsOblique)) && !o.IsUnprocessed) ||
                downpanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.ObliqueSlots.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.DoorGemels.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.DoorKeyHoles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                downpanel.DoorHandles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.LeftSide && !o.IsUnprocessed) ||
                uppanelsignholes.Exists(o => !o.IsUnprocessed) ||
                downpanel.DoorHinges.Exists(o => (o.ParamObj.CurMachiningFace == OperatePlaneFlags.LeftSide || o.ParamObj.CurFace == OperatePlaneFlags.LeftSide) && !o.IsUnprocessed) ||
                (!string.IsNullOrEmpty(paramStation.CoorCodesLeftStationSym) && downpanel.Holes.Exists(o => o.OperatePlane != OperatePlaneFlags.LeftSide && !o.IsUnprocessed)))
            {
                panel.HasDownPartPanel = true;
                downpanel.UpPartPanel = null;
                downpanel.HasUpPartPanel = false;
                downpanel.HasDownPartPanel = false;
                downpanel.DownPartPanel = null;
                downpanel.SubPartRotatePanelDic.Clear();
                downpanel.CamMachingSort.Clear();
                panel.DownPartPanel = downpanel;
            }

            //如果件板没有分上下板,那其实就是原件板
            if (!panel.HasUpPartPanel && !panel.HasDownPartPanel)
            {
                panel.HasUpPartPanel = true;
                uppanel.UpPartPanel = null;
                uppanel.HasUpPartPanel = false;
                uppanel.HasDownPartPanel = false;
                uppanel.DownPartPanel = null;
                uppanel.SubPartRotatePanelDic.Clear();
                panel.UpPartPanel = uppanel;
            }
        }

        public static CBasePanel RotatePanelForXLengthLarge(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // The panel is turned a quarter turn in place when LimitLongSideXOrY is below 2 and
            // Length is less than Width, or when it equals 2 and Length is greater than Width. For
            // example, a limit of 0 with a panel 400 long and 600 wide is turned. Square panels,
            // and limits above 2, are never turned.
            if ((sixSideDrillParamUtil.LimitLongSideXOrY < 2 && panel.Length < panel.Width) ||
                (sixSideDrillParamUtil.LimitLongSideXOrY == 2 && panel.Length > panel.Width))
            {
                //实际机床这个zvector.y的正负是反的
                Vector3 deltapt90 = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width, panel.Thickness, curQuadrant, 0.5 * Math.PI);
                netHole.CHoleMath.RotatePanel(panel, 0.5 * Math.PI, Vector3.UnitZ, coorAngle, deltapt90);
            }
            return panel;
        }

        /// <summary>
        /// 优先打从右边定位孔可以打的那块颚板
        /// </summary>
        /// <param name="curQuadrant"></param>
        /// <param name="secondPanelRotateResults"></param>
        /// <param name="sixSideDrillParamUtil"></param>
        public static RotatePanelEnum GetOptimalRotatePanel(Quadrant curQuadrant, Dictionary<RotatePanelEnum, CBasePanel> secondPanelRotateResults,
           GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // A single entry is returned without scoring.
            if (secondPanelRotateResults.Keys.Count == 1)
            {
                return secondPanelRotateResults.Keys.FirstOrDefault();
            }
            Dictionary<RotatePanelEnum, double> calResults = new Dictionary<RotatePanelEnum, double>();
            //优先打从右边可以打
            foreach (KeyValuePair<RotatePanelEnum, CBasePanel> item in secondPanelRotateResults)
            {
                // Each entry scores 100 for every back-side hole, and every gemel hole on a
                // back-side gemel, whose diameter is within 0.1 of 35 and whose centre Y is at or
                // above the panel centre Y. For example, two such holes give 200 and one gives
                // 100, so the first entry wins.
                int calPriority = 0;
                foreach (CBaseHole hole in item.Value.Holes)
                {
                    if (Math.Abs(hole.Diameter - 35) <= 0.1 && hole.OperatePlane == OperatePlaneFlags.BackSide)
                    {
                        if (hole.CenterPoint.Y >= item.Value.PanelCenter.Y)
                        {
                            calPriority = calPriority + 100;
                        }
                    }
                }
                foreach (CBaseDoorGemel doorGemel in item.Value.DoorGemels)
                {
                    if (Math.Abs(doorGemel.GemelHole.Diameter - 35) <= 0.1 && doorGemel.OperatePlane == OperatePlaneFlags.BackSide)
                    {
                        if (doorGemel.GemelHole.CenterPoint.Y >= item.Value.PanelCenter.Y)
                        {
                            calPriority = calPriority + 100;
                        }
                    }
                }
                calResults.Add(item.Key, calPriority);
            }
            List<KeyValuePair<RotatePanelEnum, double>> list = new List<KeyValuePair<RotatePanelEnum, double>>(calResults);
            // OrderByDescending is stable, so on equal scores the entry that comes first in
            // dictionary enumeration wins. With an empty dictionary, list[0] throws, so callers
            // must pass at least one entry.
            list = list.OrderByDescending(t => t.Value).ToList();
            return list[0].Key;
        }

        public static Dictionary<RotatePanelEnum, CBasePanel> GetFourRotateResultDicList(Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            // One result is built for each of the eight listed keys, in list order. The keys are
            // distinct, so none of the Add calls can throw.
            List<RotatePanelEnum> quadrantList = new List<RotatePanelEnum>();
            quadrantList.Add(RotatePanelEnum.OriginalPanel);         //原图
            quadrantList.Add(RotatePanelEnum.Around90Axis);          //比原图顺时针转90度
            quadrantList.Add(RotatePanelEnum.Around180Axis);         //比原图顺时针转180度
            quadrantList.Add(RotatePanelEnum.Around270Axis);         //比原图顺时针转270度
            quadrantList.Add(RotatePanelEnum.Around90FirstAxis270);
            quadrantList.Add(RotatePanelEnum.Around90FirstAxis180);
            quadrantList.Add(RotatePanelEnum.Around270FirstAxis90);
            quadrantList.Add(RotatePanelEnum.Around270FirstAxis0);

            Dictionary<RotatePanelEnum, CBasePanel> results = new Dictionary<RotatePanelEnum, CBasePanel>();
            foreach (var item in quadrantList)
            {
                // GetRotateAnglePanel is called with the same source panel for every key, so each
                // result is computed from the same input.
                CBasePanel resultrotatepanel = RotateCommon.GetRotateAnglePanel(item, curQuadrant, coorAngle, panel);
                results.Add(item, resultrotatepanel);
            }
            return results;
        }
    }
}
