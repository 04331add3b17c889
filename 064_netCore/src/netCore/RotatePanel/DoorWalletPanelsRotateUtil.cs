/*
 * Splits door and wall panels into an upper-face part and a lower-face part, makes rotated copies
 * of those parts, and keeps only the copies that can still machine something.
 * RotateSubPanelForDoorFace drives the flow: it calls CreateUpAndDownPartPanelForDoor, fills
 * SubPartRotatePanelDic with rotated copies, prunes them by size, symmetry and anchor rules, and
 * then builds machining order with CreatePanelSortBySubPanel. A HasCreateUpAndDown flag on both
 * the working and the source panel makes that work run once. The remaining public methods are
 * separate helpers for reordering, turning, scoring and listing panel orientations.
 */
using System;
using netCore.Model;
using netCore.ParamHelper;
using System.Collections.Generic;
using System.Linq;
using netG;
using netHole;
using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using Vector3 = netDxf.Vector3;
using EnumFlags = netModel.netHole.EnumFlags;

namespace netCore.RotatePanel
{
    public class DoorWalletPanelsRotateUtil
    {

        /// <summary>
        /// Runs the split and rotation only while HasCreateUpAndDown is false; otherwise it returns
        /// the panel as passed. The up part becomes framePanel plus three copies turned about Z.
        /// The down part is flipped according to FiveSidePanelRotateMode and then gets its own
        /// Z-turned copies. The dictionary is then filtered and sorted. Sort, dictionary and W
        /// position are written back to sourcepanel when NeedRefreshSub is set. Every entry goes in
        /// through Dictionary.Add, so this depends on the split having cleared
        /// SubPartRotatePanelDic first.
        /// </summary>
        public static CBasePanel RotateSubPanelForDoorFace(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            CommonHelper.GetCheckTimeContent("Start RotateSubPanelForDoorFace: " + panel.PID, 1, false, true);

            // The flag is set on both panel and sourcepanel at the end of this block, so a second
            // call on either skips all of this and goes straight to the return.
            if (!panel.HasCreateUpAndDown)
            {
                foreach (var fic in panel.Millings)
                {
                    // Min/max extents are bound onto each milling before any object list is built,
                    // so GetPanelObjList and the split below both work with the bound values.
                    ParamToMilling.GetAndBindMaxMinForMilling(fic, panel);
                }
                // This limit is fetched with the symmetric flag off. It is reused for every
                // machinability check that is not explicitly symmetric; symmetric sub-panels fetch
                // their own limit using IsSymmetrySubQuadrant.
                AxisTripLimitEntity limit = PhoenixHelper.GetLimitEntity(paramStation, false);
                // camObjects is the panel-level object list. It is kept for the whole call so
                // that, on stations without symmetric coordinate codes, not-machinable reasons
                // found on each rotated copy can be merged back into these objects.
                List<BaseCamObject> camObjects = CPanelUtil.GetPanelObjList(panel, paramStation, limit, false);
                // Both machinability lists are emptied and each collected object's status, message
                // and message dictionary are reset. This keeps reasons marked before this call out
                // of the checks made on the rotated copies.
                panel.CanMachineList.Clear();
                panel.CanNotMachineList.Clear();
                //除去提前标记加的不可加工原因
                foreach (var fhe in camObjects)
                {
                    fhe.MachineStatus = default(CanNotMachineReasonType);
                    fhe.MachineStatusErrorMsg = string.Empty;
                    fhe.MachineStatusErrorMsgDic.Clear();
                }

                #region 创建上下部分板件

                CommonHelper.GetCheckTimeContent("Start CreateUpAndDownPartPanelForDoor: " + panel.PID, 2, false, true);
                // Must run before any dictionary Add. It clears SubPartRotatePanelDic and sets
                // HasUpPartPanel, HasDownPartPanel, UpPartPanel and DownPartPanel, which every
                // following step reads.
                CreateUpAndDownPartPanelForDoor(panel, paramStation);
                CommonHelper.GetCheckTimeContent("End CreateUpAndDownPartPanelForDoor: " + panel.PID, 2, false, true);
                #endregion

                // The unrotated up part is registered whenever it exists, even when rotation
                // during processing is off. On such stations framePanel is the only up-face
                // orientation.
                if (panel.HasUpPartPanel)
                {
                    // 0 标记键的软件0度面
                    panel.UpPartPanel.SubPanelRotateType = RotatePanelEnum.framePanel;
                    panel.SubPartRotatePanelDic.Add(RotatePanelEnum.framePanel, panel.UpPartPanel);

                    //加载所有切割状态
                    if (paramStation.IsAllowRotatePanelDuringProcessing && DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        // 1 XZ轴 顺延Z轴旋转180度上面部分：对应标记枪的180度面 
                        CBasePanel uprotatepanel180Xz180 = ObjectHelper.DeepCopy(panel.UpPartPanel);
                        // Each up-part copy is a deep copy, so turning it leaves UpPartPanel and
                        // the other copies untouched. The offset passed to RotatePanel is computed
                        // from the same angle, the copy's length, width and thickness, and the
                        // station quadrant value.
                        Vector3 rotateAxisXz180 = Vector3.UnitZ;
                        Vector3 locationVectorXz180 = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxisXz180, uprotatepanel180Xz180.Length, uprotatepanel180Xz180.Width, uprotatepanel180Xz180.Thickness, paramStation.CoorQuadrantValue, Math.PI);
                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel180" + panel.PID, 3, false, true);
                        CHoleMath.RotatePanel(uprotatepanel180Xz180, Math.PI, rotateAxisXz180, paramStation.CoorAngle, locationVectorXz180);
                        uprotatepanel180Xz180.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelXz180;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelXz180, uprotatepanel180Xz180);

                        // 1 XZ轴 顺延Z轴旋转90度上面部分：对应标记枪的90度面
                        CBasePanel uprotate90Xz90 = ObjectHelper.DeepCopy(panel.UpPartPanel);
                        // The Xz90 key is paired with a 3π/2 turn, and the Xz270 key below with a
                        // π/2 turn. Xz180 gets π. Keep each key, angle and offset together when
                        // changing any of them.
                        Vector3 rotateAxisXz90 = new Vector3(0, 0, 1);
                        Vector3 locationVectorXz90 = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxisXz90, uprotate90Xz90.Length, uprotate90Xz90.Width,
                                       uprotate90Xz90.Thickness, paramStation.CoorQuadrantValue, Math.PI * (3d / 2d));
                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel90 " + panel.PID, 3, false, true);
                        CHoleMath.RotatePanel(uprotate90Xz90, (Math.PI * 3d) / 2, rotateAxisXz90, paramStation.CoorAngle, locationVectorXz90);
                        uprotate90Xz90.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelXz90;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelXz90, uprotate90Xz90);

                        // 1 XZ轴 顺延Z轴旋转270度上面部分：对应标记枪的270度面
                        CBasePanel uprotate270Xz270 = ObjectHelper.DeepCopy(panel.UpPartPanel);
                        Vector3 rotateAxisXz270 = Vector3.UnitZ;
                        Vector3 locationVectorXz270 = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxisXz270, uprotate270Xz270.Length, uprotate270Xz270.Width,
                                        uprotate270Xz270.Thickness, paramStation.CoorQuadrantValue, Math.PI / 2d);
                        CommonHelper.GetCheckTimeContent("StartRotatePanel uprotatepanel270" + panel.PID, 3, false, true);
                        CHoleMath.RotatePanel(uprotate270Xz270, Math.PI / 2d, rotateAxisXz270, paramStation.CoorAngle, locationVectorXz270);
                        uprotate270Xz270.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelXz270;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelXz270, uprotate270Xz270);
                        CommonHelper.GetCheckTimeContent("EndRotatePanel uprotatepanel270 " + panel.PID, 3, false, true);
                    }
                }

                //判断是否存在 下部分的板件
                CommonHelper.GetCheckTimeContent("Start HasDownPartPanel " + panel.PID, 2, false, true);
                // Down orientations are produced only when rotation during processing is allowed.
                // Otherwise HasDownPartPanel can be true while no down entry enters the
                // dictionary.
                if (paramStation.IsAllowRotatePanelDuringProcessing && panel.HasDownPartPanel)
                {
                    // FiveSidePanelRotateMode chooses the flip: a value of 1 uses YZPlaneRotate90,
                    // and any other value keeps YZPlaneRotate270. The same value also decides
                    // which enum key each down orientation is stored under below.
                    int fiveSidePanelRotateMode = paramStation.FiveSidePanelRotateMode;
                    PanelRotateResultState rotateState = PanelRotateResultState.YZPlaneRotate270;
                    if (fiveSidePanelRotateMode == 1)
                    {
                        rotateState = PanelRotateResultState.YZPlaneRotate90;
                    }
                    CBasePanel downpanelYz0 = RotateCommon.GetRotateAnglePanel(rotateState, curQuadrant, coorAngle, panel.DownPartPanel);

                    CommonHelper.GetCheckTimeContent("GetRotateAnglePanel1 " + panel.PID, 3, false, true);
                    // Keys swap with the mode. Mode 1 stores the flip as DoorRotatePanelYz0 and
                    // the half turn as YZ0, and other modes do the reverse. Either way the four
                    // down keys used in this branch are distinct, so Add never meets a duplicate
                    // here.
                    if (fiveSidePanelRotateMode == 1)
                    {
                        downpanelYz0.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelYz0;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelYz0, downpanelYz0);
                    }
                    else
                    {
                        downpanelYz0.SubPanelRotateType = RotatePanelEnum.YZ0;
                        panel.SubPartRotatePanelDic.Add(RotatePanelEnum.YZ0, downpanelYz0);// 该位置对应的是6*2的YZ270
                    }
                    // DownPartPanel is replaced by the flipped panel. The Z-turned copies below
                    // therefore start from the flipped orientation, not from the raw down part.
                    panel.DownPartPanel = downpanelYz0;
                    // 以下板件是加载下部分的所有面状态
                    CommonHelper.GetCheckTimeContent("GetRotateAnglePanelDownPanel " + panel.PID, 3, false, true);
                    // Records on the panel which mode produced the flipped DownPartPanel.
                    panel.RotateModeForDown = fiveSidePanelRotateMode;
                    // Z-turned copies of the flipped down part are made only on door-wall devices.
                    // On other devices the down part adds just its single flipped entry.
                    if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        //  DXF里面的面向面 （现在先根据面标记做绕Z轴旋转）
                        //  中间部分 绕Z轴旋转180度 下部板件
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis1 " + panel.PID, 3, false, true);
                        Vector3 rotateAxis = Vector3.UnitZ; // 和XY平面相同
                        CBasePanel downPanelSpecialface0 = ObjectHelper.DeepCopy(panel.DownPartPanel);
                        Vector3 locationVector = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxis, downPanelSpecialface0.Length, downPanelSpecialface0.Width,
                    downPanelSpecialface0.Thickness, paramStation.CoorQuadrantValue, Math.PI);// 半转所带的位置补偿
                        // This copy is the half turn (π) of the flipped down part. It is stored as
                        // YZ0 in mode 1 and as DoorRotatePanelYz0 in other modes.
                        CHoleMath.RotatePanel(downPanelSpecialface0, Math.PI, rotateAxis, paramStation.CoorAngle, locationVector);
                        if (fiveSidePanelRotateMode == 1)
                        {
                            downPanelSpecialface0.SubPanelRotateType = RotatePanelEnum.YZ0;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.YZ0, downPanelSpecialface0);
                        }
                        else
                        {
                            downPanelSpecialface0.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelYz0;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelYz0, downPanelSpecialface0);// 该位置对应的是6*2的YZ270
                        }

                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis3 " + panel.PID, 3, false, true);
                        CBasePanel downPanelSpecialface1 = ObjectHelper.DeepCopy(panel.DownPartPanel);
                        Vector3 locationVectorFor2 = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxis, downPanelSpecialface1.Length,
                            downPanelSpecialface1.Width, downPanelSpecialface1.Thickness, paramStation.CoorQuadrantValue, Math.PI * (3d / 2d));
                        // Three-quarter turn (3π/2): mode 1 stores it as DoorRotatePanelYz270, and
                        // other modes store it as YZ270.
                        CHoleMath.RotatePanel(downPanelSpecialface1, (Math.PI * 3d) / 2, rotateAxis, paramStation.CoorAngle, locationVectorFor2);
                        if (fiveSidePanelRotateMode == 1)
                        {
                            downPanelSpecialface1.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelYz270;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelYz270, downPanelSpecialface1);
                        }
                        else
                        {
                            downPanelSpecialface1.SubPanelRotateType = RotatePanelEnum.YZ270;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.YZ270, downPanelSpecialface1);// 该位置对应的是6*2的YZ0
                        }

                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis31 " + panel.PID, 3, false, true);
                        CBasePanel downPanelSpecialface2 = ObjectHelper.DeepCopy(panel.DownPartPanel);
                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis32 " + panel.PID, 3, false, true);
                        Vector3 locationVector3 = RotateCommon.GetDeltaPtvFromRotateAxis(rotateAxis, downPanelSpecialface2.Length, downPanelSpecialface2.Width,
                            downPanelSpecialface2.Thickness, paramStation.CoorQuadrantValue, Math.PI / 2d);
                        // Quarter turn (π/2): mode 1 stores it as YZ270, and other modes store it
                        // as DoorRotatePanelYz270. Together with the flip and the two copies
                        // above, this gives four down keys in either mode.
                        CHoleMath.RotatePanel(downPanelSpecialface2, Math.PI / 2, rotateAxis, paramStation.CoorAngle, locationVector3);
                        if (fiveSidePanelRotateMode == 1)
                        {
                            downPanelSpecialface2.SubPanelRotateType = RotatePanelEnum.YZ270;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.YZ270, downPanelSpecialface2);
                        }
                        else
                        {
                            downPanelSpecialface2.SubPanelRotateType = RotatePanelEnum.DoorRotatePanelYz270;
                            panel.SubPartRotatePanelDic.Add(RotatePanelEnum.DoorRotatePanelYz270, downPanelSpecialface2);// 该位置对应的是6*2的YZ0
                        }

                        CommonHelper.GetCheckTimeContent("GetDeltaPtvFromRotateAxis4 " + panel.PID, 3, false, true);


                    }
                }
                CommonHelper.GetCheckTimeContent("End HasDownPartPanel: " + panel.PID, 2, false, true);
                {
                    // On door-wall devices the dictionary is rebuilt, keeping only orientations
                    // that pass the machinability checks. On other devices every orientation is
                    // kept and only its CanMachineList is recomputed.
                    if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                    {
                        if (panel.SubPartRotatePanelDic.Count > 0)
                        {
                            //将长宽超出限制的板件移除
                            LimitMaxBoardLengthAndWidth(panel, paramStation);

                            // A fresh dictionary is filled while enumerating the old one's keys,
                            // because adding to or removing from a dictionary being enumerated
                            // throws. It replaces the old dictionary once the loop ends.
                            var tsubpanelrDic = new Dictionary<RotatePanelEnum, CBasePanel>();
                            // 剔除对称信息的工艺判断
                            foreach (var rotatePanelEnum in panel.SubPartRotatePanelDic.Keys)
                            {
                                // With symmetric station coordinate codes, an orientation may
                                // survive as itself, as a copy in the mirrored quadrant, or as
                                // both. Anchor-face checks decide which.
                                if (paramStation.IsHasCoorCodesStationSym)
                                {
                                    var subpanel = panel.SubPartRotatePanelDic[rotatePanelEnum];
                                    // The station quadrant is set first, so the paths below that
                                    // do not mirror this sub-panel test anchor directions against
                                    // the station quadrant.
                                    subpanel.SubQuadrant = paramStation.CoorQuadrant;
                                    // 左右对称判断更改 一边有孔 对面无孔 不生成方式为对称的
                                    var isSymmetrySubQuadrant = CPanelUtil.GetIsSymmetryQuadrant(paramStation.IsHasCoorCodesStationSym, paramStation.DoorWallStationType, paramStation.CoorAngle, rotatePanelEnum);
                                    if (isSymmetrySubQuadrant)
                                    {
                                        // The copy is taken before the quadrant change.
                                        // subpanelToSymmetrical therefore keeps the station
                                        // quadrant and serves as the unmirrored alternative of the
                                        // same orientation.
                                        var subpanelToSymmetrical = ObjectHelper.DeepCopy(subpanel);
                                        var strGuIdSymtry = new List<string>();
                                        subpanel.IsSymmetrySubQuadrant = isSymmetrySubQuadrant;
                                        subpanel.SubQuadrant = CPanelUtil.GetQuadrantForSubPanel(paramStation.IsHasCoorCodesStationSym, paramStation.CoorQuadrant, paramStation.CoorAngle, paramStation.DoorWallStationType, rotatePanelEnum);
                                        // ChangeCoorQurant re-maps the sub-panel into its new
                                        // quadrant, and the symmetric travel limit is fetched to
                                        // match. The machinability check that follows then sees
                                        // the moved geometry.
                                        CPanelUtil.ChangeCoorQurant(CommonHelper.GetQuadrantByParams(subpanel.SubQuadrant), paramStation.CoorAngle, subpanel, paramStation);
                                        AxisTripLimitEntity limitEntity = PhoenixHelper.GetLimitEntity(paramStation, subpanel.IsSymmetrySubQuadrant);
                                        if (CPanelUtil.GetPanelCanMachineForDoor(subpanel, paramStation, limitEntity) && subpanel.CanMachineList.Count > 0)
                                        {
                                            // Anchor-faced objects whose direction
                                            // GetRightByAnchorDirection rejects for the
                                            // sub-panel's quadrant move from CanMachineList to
                                            // CanNotMachineList, matched by GuIdCode. Objects with
                                            // AnchorFace None are never moved.
                                            if (subpanel.CanMachineList.Exists(o => o.AnchorFace != AnchorDirection.None))
                                            {
                                                var canMachineAnchorFaceList = subpanel.CanMachineList.FindAll(o => o.AnchorFace != AnchorDirection.None);
                                                var canMachineAnchorTure = new List<BaseCamObject>();
                                                var notAnchorGuId = new List<string>();
                                                foreach (var cam in canMachineAnchorFaceList)
                                                {
                                                    if (!CommonHelper.GetRightByAnchorDirection(subpanel.SubQuadrant, cam.AnchorFace))
                                                    {
                                                        canMachineAnchorTure.Add(cam);
                                                        notAnchorGuId.Add(cam.GuIdCode);
                                                    }
                                                }

                                                // The unmirrored copy is evaluated only when
                                                // something was moved. It gets the same anchor
                                                // filter against its own quadrant. If it can machine
                                                // anything, its machinable GuIdCodes go into
                                                // strGuIdSymtry and it is stored under the original
                                                // key.
                                                if (canMachineAnchorTure.Count > 0 && notAnchorGuId.Count > 0)
                                                {
                                                    subpanel.CanNotMachineList.AddRange(canMachineAnchorTure);
                                                    subpanel.CanMachineList.RemoveAll(o => notAnchorGuId.Contains(o.GuIdCode));

                                                    // The unmirrored copy is checked against the
                                                    // non-symmetric limit fetched at the start of the
                                                    // call.
                                                    if (CPanelUtil.GetPanelCanMachineForDoor(subpanelToSymmetrical, paramStation, limit) && subpanelToSymmetrical.CanMachineList.Count > 0)
                                                    {
                                                        var CanMachineAnchorSym = subpanelToSymmetrical.CanMachineList.FindAll(o => o.AnchorFace != AnchorDirection.None);
                                                        var canMachineAnchorSym = new List<BaseCamObject>();
                                                        var notAnchorGuIdSym = new List<string>();
                                                        foreach (var s in CanMachineAnchorSym)
                                                        {
                                                            if (!CommonHelper.GetRightByAnchorDirection(subpanelToSymmetrical.SubQuadrant, s.AnchorFace))
                                                            {
                                                                canMachineAnchorSym.Add(s);
                                                                notAnchorGuIdSym.Add(s.GuIdCode);
                                                            }
                                                        }

                                                        if (canMachineAnchorSym.Count > 0 && notAnchorGuIdSym.Count > 0)
                                                        {
                                                            subpanelToSymmetrical.CanNotMachineList.AddRange(canMachineAnchorSym);
                                                            subpanelToSymmetrical.CanMachineList.RemoveAll(o => notAnchorGuIdSym.Contains(o.GuIdCode));
                                                        }
                                                        strGuIdSymtry = subpanelToSymmetrical.CanMachineList.Select(o => o.GuIdCode).ToList();
                                                        tsubpanelrDic.Add(rotatePanelEnum, subpanelToSymmetrical);
                                                    }

                                                }


                                            }
                                            //可加工列表里如果存在不在对称策略中的，保留原板件，如框板件，该板件拆解出来双头机特性需要与对称时一样，需要共存
                                            if (subpanel.CanMachineList.Count > 0 && subpanel.CanMachineList.Exists(o => !strGuIdSymtry.Contains(o.GuIdCode)))
                                            {
                                                tsubpanelrDic.Add(CommonHelper.GetSymetryPosition(rotatePanelEnum), subpanel);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This orientation stays in the station quadrant. It is
                                        // dropped entirely when GetPanelCanMachineForDoor fails or
                                        // leaves nothing machinable.
                                        var strGuIdSymtry = new List<string>();
                                        if (CPanelUtil.GetPanelCanMachineForDoor(subpanel, paramStation, limit) && subpanel.CanMachineList.Count > 0)
                                        {
                                            //处理对称面板中，左右半边锚孔不对称的问题
                                            if (subpanel.CanMachineList.Exists(o => o.AnchorFace != AnchorDirection.None))
                                            {
                                                var canMachineAnchorFaceList = subpanel.CanMachineList.FindAll(o => o.AnchorFace != AnchorDirection.None);
                                                var canMachineAnchorTure = new List<BaseCamObject>();
                                                var notAnchorGuId = new List<string>();
                                                foreach (var cam in canMachineAnchorFaceList)
                                                {
                                                    if (!CommonHelper.GetRightByAnchorDirection(subpanel.SubQuadrant, cam.AnchorFace))
                                                    {
                                                        canMachineAnchorTure.Add(cam);
                                                        notAnchorGuId.Add(cam.GuIdCode);
                                                    }
                                                }

                                                // Some anchor objects failed in the station
                                                // quadrant, so a copy in the symmetric quadrant of
                                                // the station is tried to pick them up.
                                                if (canMachineAnchorTure.Count > 0 && notAnchorGuId.Count > 0)
                                                {
                                                    subpanel.CanNotMachineList.AddRange(canMachineAnchorTure);
                                                    subpanel.CanMachineList.RemoveAll(o => notAnchorGuId.Contains(o.GuIdCode));

                                                    // The copy is taken after the failing anchor objects
                                                    // were moved, so it starts with the reduced lists of
                                                    // subpanel before being re-mapped and re-checked in
                                                    // its own quadrant.
                                                    var subpanelToSym = ObjectHelper.DeepCopy(subpanel);
                                                    subpanelToSym.IsSymmetrySubQuadrant = true;
                                                    subpanelToSym.SubQuadrant = CPanelUtil.GetQuadrantSymmetry(paramStation.CoorQuadrant); //对称面板的子面索引
                                                    CPanelUtil.ChangeCoorQurant(CommonHelper.GetQuadrantByParams(subpanelToSym.SubQuadrant), paramStation.CoorAngle, subpanelToSym, paramStation);
                                                    AxisTripLimitEntity limitEntity = PhoenixHelper.GetLimitEntity(paramStation, subpanelToSym.IsSymmetrySubQuadrant);
                                                    if (CPanelUtil.GetPanelCanMachineForDoor(subpanelToSym, paramStation, limitEntity) && subpanelToSym.CanMachineList.Count > 0)
                                                    {
                                                        var CanMachineAnchorSym = subpanelToSym.CanMachineList.FindAll(o => o.AnchorFace != AnchorDirection.None);
                                                        var canMachineAnchorSym = new List<BaseCamObject>();
                                                        var notAnchorGuIdSym = new List<string>();
                                                        foreach (var s in CanMachineAnchorSym)
                                                        {
                                                            if (!CommonHelper.GetRightByAnchorDirection(subpanelToSym.SubQuadrant, s.AnchorFace))
                                                            {
                                                                canMachineAnchorSym.Add(s);
                                                                notAnchorGuIdSym.Add(s.GuIdCode);
                                                            }
                                                        }

                                                        if (canMachineAnchorSym.Count > 0 && notAnchorGuIdSym.Count > 0)
                                                        {
                                                            subpanelToSym.CanNotMachineList.AddRange(canMachineAnchorSym);
                                                            subpanelToSym.CanMachineList.RemoveAll(o => notAnchorGuIdSym.Contains(o.GuIdCode));
                                                        }
                                                        strGuIdSymtry = subpanelToSym.CanMachineList.Select(o => o.GuIdCode).ToList();
                                                        // The original is kept only when it machines
                                                        // something the mirror does not. The mirror is
                                                        // always stored under the symmetry position once its
                                                        // own check passes. Example: original {A,B} and
                                                        // mirror {A,B} leaves only the mirror.
                                                        if (subpanel.CanMachineList.Count > 0 && subpanel.CanMachineList.Exists(o => !strGuIdSymtry.Contains(o.GuIdCode)))
                                                        {
                                                            tsubpanelrDic.Add(rotatePanelEnum, subpanel);
                                                        }
                                                        tsubpanelrDic.Add(CommonHelper.GetSymetryPosition(rotatePanelEnum), subpanelToSym);
                                                    }
                                                    else
                                                    {
                                                        // The mirror failed, so the original stays under its
                                                        // own key with its reduced list.
                                                        tsubpanelrDic.Add(rotatePanelEnum, subpanel);
                                                    }

                                                }
                                                else
                                                {
                                                    // Anchor objects exist but all pass in the station
                                                    // quadrant, so the original is kept unchanged.
                                                    tsubpanelrDic.Add(rotatePanelEnum, subpanel);
                                                }

                                            }
                                            else
                                            {
                                                tsubpanelrDic.Add(rotatePanelEnum, subpanel);
                                            }


                                        }

                                    }


                                }
                                else
                                {
                                    // Without symmetric codes, an orientation is kept only when
                                    // the machinability check with the start-of-call limit passes.
                                    var subpanel = panel.SubPartRotatePanelDic[rotatePanelEnum];
                                    if (CPanelUtil.GetPanelCanMachineForDoor(subpanel, paramStation, limit))
                                    {
                                        tsubpanelrDic.Add(rotatePanelEnum, subpanel);
                                    }
                                    //处理不可加工的信息原因重复的问题
                                    if (subpanel.CanNotMachineList.Count > 0 && rotatePanelEnum != RotatePanelEnum.framePanel)
                                    {
                                        foreach (var itemEntity in subpanel.CanNotMachineList)
                                        {
                                            // Objects missing from camObjects, such as parts
                                            // created during the split, give null here and are
                                            // skipped.
                                            BaseCamObject camObject =camObjects.FirstOrDefault(o => o.GuIdCode == itemEntity.GuIdCode);
                                            if (camObject!=null)
                                            {
                                                foreach (var itemError in itemEntity.MachineStatusErrorMsgDic.Keys)
                                                {
                                                    if (!camObject.MachineStatusErrorMsgDic.ContainsKey(itemError))
                                                    {
                                                        camObject.MachineStatusErrorMsgDic.Add(itemError, itemEntity.MachineStatusErrorMsgDic[itemError]);
                                                    }

                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            // From here on the dictionary holds only the kept orientations,
                            // possibly under symmetry keys different from the original ones.
                            panel.SubPartRotatePanelDic = tsubpanelrDic;
                        }
                    }
                    else
                    {
                        if (panel.SubPartRotatePanelDic.Count > 0)
                        {

                            // 过滤解析上去的可加工点
                            foreach (var rotatePanelEnum in panel.SubPartRotatePanelDic.Keys)
                            {
                                var subpanel = panel.SubPartRotatePanelDic[rotatePanelEnum];
                                // The object list is recomputed for each orientation with the
                                // start-of-call limit. Nothing is removed from the dictionary on
                                // these devices, and only the value objects change, so enumerating
                                // Keys stays valid.
                                subpanel.CanMachineList = CPanelUtil.GetPanelObjList(subpanel, paramStation, limit, false);
                            }

                        }
                    }


                    /// 对称的板件处理完成之后需要BP向类似30-31 对面去除重复的机器顺序问题
                    if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.framePanel) &&
                        panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.DoorRotatePanelXz90) &&
                        panel.SubPartRotatePanelDic[RotatePanelEnum.DoorRotatePanelXz90].CanMachineList.All(o =>
                               panel.SubPartRotatePanelDic[RotatePanelEnum.framePanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                    {
                        // An Xz90 orientation is dropped when every GuIdCode it can machine is
                        // also machinable on framePanel. All on an empty list is true, so an Xz90
                        // entry with nothing machinable is dropped whenever framePanel is present.
                        // The next three checks repeat this for the other frame/Xz90 pairings,
                        // symmetric or not.
                        panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.DoorRotatePanelXz90);
                    }

                    if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryFramePanel) &&
                        panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.DoorRotatePanelXz90) &&
                        panel.SubPartRotatePanelDic[RotatePanelEnum.DoorRotatePanelXz90].CanMachineList.All(o =>
                               panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryFramePanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                    {
                        panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.DoorRotatePanelXz90);

                    }

                    if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.framePanel) &&
                        panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryDoorRotatePanelXz90) &&
                       panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryDoorRotatePanelXz90].CanMachineList.All(o =>
                              panel.SubPartRotatePanelDic[RotatePanelEnum.framePanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                    {
                        // The same rule is applied to the symmetric Xz90 orientation against the
                        // plain framePanel.
                        panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.SymmetryDoorRotatePanelXz90);
                    }


                    if (panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryFramePanel) &&
                       panel.SubPartRotatePanelDic.ContainsKey(RotatePanelEnum.SymmetryDoorRotatePanelXz90) &&
                      panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryDoorRotatePanelXz90].CanMachineList.All(o =>
                             panel.SubPartRotatePanelDic[RotatePanelEnum.SymmetryFramePanel].CanMachineList.Exists(p => p.GuIdCode == o.GuIdCode)))
                    {
                        panel.SubPartRotatePanelDic.Remove(RotatePanelEnum.SymmetryDoorRotatePanelXz90);
                    }
                    CommonHelper.GetCheckTimeContent("Start GetPanelMachineSortForDoor: " + panel.PID, 1, false, true);
                    // Ordering runs on the pruned dictionary. The steps after it read HasSetSort
                    // and SubPanelMachineSort from the panel.
                    CPanelUtil.GetPanelMachineSortForDoor(panel, paramStation, limit);
                    CommonHelper.GetCheckTimeContent("End GetPanelMachineSortForDoor: " + panel.PID, 1, false, true);
                    // 处理子面板的加工顺序
                    if (panel.HasSetSort)
                    {
                        // Builds the machining order for each orientation in SubPanelMachineSort
                        // order and joins them into the panel's CamMachingSort.
                        CreatePanelSortBySubPanel(panel, paramStation, sourcepanel);
                    }

                    //设置第一个加工子面板的W轴位置
                    if (paramStation.DeviceTypeAll == DeviceTypeEnum.Device100012 && panel.SubPanelMachineSort != null && panel.SubPanelMachineSort.Count > 0 && panel.SubPartRotatePanelDic != null && panel.SubPartRotatePanelDic.Count > 0)
                    {
                        // Only on Device100012, with a non-empty sort and dictionary, the panel
                        // takes the W-axis position of the first orientation in machining order.
                        // If the panel has none, it receives that orientation's object itself;
                        // otherwise only DoubleValue is copied into the panel's existing object.
                        // The first sort key must exist in the dictionary, or the indexer throws.
                        if (panel.AxisWPosition == null)
                        {
                            panel.AxisWPosition = panel.SubPartRotatePanelDic[panel.SubPanelMachineSort[0]].AxisWPosition;
                        }
                        else
                        {
                            panel.AxisWPosition.DoubleValue = panel.SubPartRotatePanelDic[panel.SubPanelMachineSort[0]].AxisWPosition.DoubleValue;
                        }
                    }
                    //完善了对称先取扣后处理的流程，则需要标记为true
                    panel.HasCreateUpAndDown = true;
                    // Setting the flag on both panels is what stops a later call on either from
                    // redoing the split and rotations.
                    sourcepanel.HasCreateUpAndDown = true;
                    // With NeedRefreshSub, the source panel receives the same sort list,
                    // dictionary and W position objects as the working panel. The flag is then
                    // cleared on both, so this hand-over happens once.
                    if (sourcepanel.NeedRefreshSub)
                    {
                        sourcepanel.SubPanelMachineSort = panel.SubPanelMachineSort;
                        sourcepanel.SubPartRotatePanelDic = panel.SubPartRotatePanelDic;
                        sourcepanel.AxisWPosition = panel.AxisWPosition;
                        sourcepanel.NeedRefreshSub = false;
                        panel.NeedRefreshSub = false;
                    }
                }
            }
            
            CommonHelper.GetCheckTimeContent("EndCreatePanelSortBySubPanel: " + panel.PID, 1, false, true);
            // Returns the same panel instance it received, changed in place.
            return panel;
        }



        /// <summary>
        /// When HasSetSort is true, rebuilds CamMachingSort for the whole panel as a single
        /// framePanel orientation. It keeps the previous order where entries match, then shares the
        /// result with sourcepanel. Without HasSetSort, both panels are returned untouched.
        /// </summary>
        public static CBasePanel GetSortPanelForDoorFace3D(CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            if (panel.HasSetSort)
            {
                var sortsource = panel.CamMachingSort;
                panel.CamMachingSort = new List<MachingSortEntity>();
                // The previous list is saved and passed in before the panel's list is reset, so
                // the builder receives the old entries while the panel starts from an empty list.
                var newmachingSort = CPanelUtil.GetCreateMachineSortListFromSubPanel(sortsource, panel, paramStation);
                if (newmachingSort.Count > 0)
                {
                    for (int i = 0; i < newmachingSort.Count; i++)
                    {
                        // Every entry gets the framePanel name, the same label
                        // CreatePanelSortBySubPanel gives the unrotated up part.
                        newmachingSort[i].SubPanelName = RotatePanelEnum.framePanel.ToString();
                    }
                }
                if (sortsource != null && sortsource.Count > 0)
                {
                    var machingSortNew = new List<MachingSortEntity>();
                    // New entries are reordered to follow the old list by SubMachingId, and any
                    // new entry not yet placed is appended in its new order. Example: old ids [B,
                    // A] and new [A, B, C] give [B, A, C]. An old id with no new match is skipped;
                    // an id listed twice in the old list adds the same new entry twice.
                    for (int i = 0; i < sortsource.Count; i++)
                    {
                        var panelsort = sortsource[i];
                        var sort = newmachingSort.FirstOrDefault(o => o.SubMachingId == panelsort.SubMachingId);
                        if (sort != null)
                        {
                            machingSortNew.Add(sort);
                        }
                    }
                    //新加工顺序里多的内容加到后面去，保证都在assicode对应部分
                    machingSortNew.AddRange(newmachingSort.FindAll(o => !machingSortNew.Contains(o)));
                    panel.CamMachingSort = machingSortNew;
                }
                else
                {
                    panel.CamMachingSort = newmachingSort;
                }
                // Both panels now refer to one list instance, so later changes to either list show
                // in both.
                sourcepanel.CamMachingSort = panel.CamMachingSort;
            }
            return panel;

        }

        /// <summary>
        /// Removes orientations whose size exceeds the station limits. Keys are collected first and
        /// removed after the loops, because removing while enumerating Keys would throw.
        /// </summary>
        private static void LimitMaxBoardLengthAndWidth(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            var removalKeys = new List<RotatePanelEnum>();

            if (paramStation.IsOnlyDoorWallDevice)
            {
                foreach (var key in panel.SubPartRotatePanelDic.Keys)
                {
                    // Door-only limits apply only when positive, and length is checked only if
                    // width passes. Example: MaxBoardWidthForDoor 600 removes a 650-wide
                    // orientation, while a limit of 0 switches that check off.
                    if (panel.SubPartRotatePanelDic[key].Width > paramStation.MaxBoardWidthForDoor && paramStation.MaxBoardWidthForDoor > 0)
                    {
                        removalKeys.Add(key);
                    }
                    else if (panel.SubPartRotatePanelDic[key].Length > paramStation.MaxBoardLengthForDoor && paramStation.MaxBoardLengthForDoor > 0)
                    {
                        removalKeys.Add(key);
                    }
                }
            }

            //双头机最大宽度限制
            if (paramStation.IsDoorDoubleHeadMaxWidthActive)
            {
                // Unlike the door limits, this double-head width check has no positive guard, so a
                // MaxBoardWidth of 0 removes every orientation of positive width. A key caught by
                // both checks is listed twice; the second Remove finds nothing and returns false.
                foreach (var key in panel.SubPartRotatePanelDic.Keys)
                {
                    if (panel.SubPartRotatePanelDic[key].Width > paramStation.MaxBoardWidth)
                    {
                        removalKeys.Add(key);
                    }
                }
            }

            foreach (var key in removalKeys)
            {
                panel.SubPartRotatePanelDic.Remove(key);
            }
        }

        #region 创建面板加工时的加工顺序设置

        /// <summary>
        /// Builds machining order per orientation, in SubPanelMachineSort order, and appends each
        /// result to the panel-level CamMachingSort, so the panel list is the per-orientation lists
        /// joined in that order. Does nothing when the sort list or the dictionary is null or
        /// empty. A sort key missing from the dictionary makes the indexer throw.
        /// </summary>
        private static void CreatePanelSortBySubPanel(CBasePanel panel, GlobalProcessParamUtil paramStation, CBasePanel sourcepanel)
        {
            CommonHelper.GetCheckTimeContent("Start CreatePanelSortBySubPanel: " + panel.PID, 1, false, true);
            if (panel.SubPanelMachineSort != null && panel.SubPartRotatePanelDic != null && panel.SubPanelMachineSort.Count > 0 && panel.SubPartRotatePanelDic.Count > 0)
            {
                // The old panel order is captured once and serves as the reference for every
                // orientation, while the panel list restarts empty.
                var sortsource = panel.CamMachingSort;
                panel.CamMachingSort = new List<MachingSortEntity>();

                foreach (var subpanelsort in panel.SubPanelMachineSort)
                {
                    var newmachingSort = CPanelUtil.GetCreateMachineSortListFromSubPanel(sortsource, panel.SubPartRotatePanelDic[subpanelsort], paramStation);
                    if (newmachingSort.Count > 0)
                    {
                        for (int i = 0; i < newmachingSort.Count; i++)
                        {
                            // Each entry is labelled with its orientation key's name, such as
                            // DoorRotatePanelXz180, so the joined list records which orientation
                            // each step belongs to.
                            newmachingSort[i].SubPanelName = subpanelsort.ToString();
                        }
                    }
                    if (sortsource != null && sortsource.Count > 0)
                    {
                        var machingSortNew = new List<MachingSortEntity>();
                        // Same reordering as in GetSortPanelForDoorFace3D: matches follow the old
                        // order by SubMachingId, and unmatched new entries go last.
                        for (int i = 0; i < sortsource.Count; i++)
                        {
                            var panelsort = sortsource[i];
                            var sort = newmachingSort.FirstOrDefault(o => o.SubMachingId == panelsort.SubMachingId);
                            if (sort != null)
                            {
                                machingSortNew.Add(sort);
                            }
                        }
                        //新加工顺序里多的内容加到后面去，保证都在assicode对应部分
                        machingSortNew.AddRange(newmachingSort.FindAll(o => !machingSortNew.Contains(o)));
                        panel.SubPartRotatePanelDic[subpanelsort].CamMachingSort = machingSortNew;
                    }
                    else
                    {
                        panel.SubPartRotatePanelDic[subpanelsort].CamMachingSort = newmachingSort;
                    }
                    // The orientation's final list is appended only after it is assigned, so the
                    // panel list holds orientation order first and step order within each
                    // orientation.
                    panel.CamMachingSort.AddRange(panel.SubPartRotatePanelDic[subpanelsort].CamMachingSort);
                    //完善了先取扣后处理的流程，则需要标记为true
                    sourcepanel.CamMachingSort = panel.CamMachingSort;
                }
            }
            CommonHelper.GetCheckTimeContent("End CreatePanelSortBySubPanel: " + panel.PID, 1, false, true);
        }
        #endregion

        /// <summary>
        /// 下部面板的第二次分解使用
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        private static void CreateUpAndDownPartPanelForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            #region 已经解析上去的点线
            //从解释中获得的点集合
            var holes = new List<CBaseHole>();
            // The split has three stages. First, every processed object is gathered into flat
            // per-kind lists, with composite objects broken into their parts. Next, what cannot be
            // machined is removed and through features are decomposed. Last, the panel is
            // deep-copied into an up part and a down part, and each list is filtered by face.
            var slots = new List<CBaseSlot>();
            var millings = new List<CBaseMilling>();
            var lamellos = new List<CBaseLamello>();
            var locks = new List<CBaseLock>();
            var gemels = new List<CBaseDoorGemel>();
           var keyholes = new List<CBaseDoorKeyHole>();
            var objCollection = new List<BaseCamObject>();
            var objObliqueslots = new List<CBaseObliqueSlot>();
            var objObliqueholes = new List<CBaseObliqueHole>();
            #endregion

            #region 筛选出可加工的数据
            var handles = new List<CBaseDoorHandle>();
            // Objects flagged IsUnprocessed are left out of the typed lists from the start, and
            // the ObjCollection loop below skips them too, so nothing unprocessed reaches either
            // part.
            lamellos.AddRange(panel.Lamellos.FindAll(o => !o.IsUnprocessed));
            locks.AddRange(panel.Locks.FindAll(o => o.IsUnprocessed == false));
            keyholes.AddRange(panel.DoorKeyHoles.FindAll(o => o.IsUnprocessed == false));
            handles.AddRange(panel.DoorHandles.FindAll(o => o.IsUnprocessed == false));
            objObliqueslots.AddRange(panel.ObliqueSlots.FindAll(o => o.IsUnprocessed == false));
            objObliqueholes.AddRange(panel.ObliqueHoles.FindAll(o => o.IsUnprocessed == false));
            slots.AddRange(panel.Slots.FindAll(o => o.IsUnprocessed == false));
            holes.AddRange(panel.Holes.FindAll(o => o.IsUnprocessed == false));
            millings.AddRange(panel.Millings.FindAll(o => o.IsUnprocessed == false));
            #endregion

            #region 筛选特殊类型的面板
            // ObjCollection is sorted by ObjectType. Some types go whole into objCollection;
            // others are broken into holes, slots, millings, handles or key holes so they are
            // filtered per face like plain features. Object types not tested here enter neither
            // part nor PanelObjSubAll.
            foreach (var baseCamObject in panel.ObjCollection)
            {
                if (baseCamObject.IsUnprocessed) continue;
                #region 拉手类型
                if (baseCamObject.ObjectType == CamObjectType.DoorHandle)
                {
                    var doorHandle = (CBaseDoorHandle)baseCamObject;
                    handles.Add(doorHandle);
                    continue;
                }
                #endregion
                #region 门板分离孔
                //门板分离孔
                if (baseCamObject.ObjectType == CamObjectType.DoorBoardHoleDiv)
                {
                    var doorBoardHole = (CBaseDoorHole)baseCamObject;
                    objCollection.Add(doorBoardHole);
                }
                #endregion
                #region 骨架拉手类型
                //骨架类型
                if (baseCamObject.ObjectType == CamObjectType.DoorBoardSkeletalLine)
                {
                    var skeletalLine = (CBaseSkeletalLine)baseCamObject;
                    // A skeletal line that is a line is kept whole. Otherwise its four
                    // through-handles (front, back, left and right) are treated as door handles.
                    if (skeletalLine.ParamObj.IsLine)
                    {
                        objCollection.Add(skeletalLine);
                    }
                    else
                    {
                        handles.Add(skeletalLine.ThroughHandleFront);
                        handles.Add(skeletalLine.ThroughHandleBack);
                        handles.Add(skeletalLine.ThroughHandleLeft);
                        handles.Add(skeletalLine.ThroughHandleRight);
                    }
                }
                #endregion
                #region 骨架T方向
                if (baseCamObject.ObjectType == CamObjectType.DoorBoardSkeletalSquareLine)
                {
                    var ske = (CBaseSkeletonDoorBoardT)baseCamObject;
                    // 可能会出现玻璃孔骨架，安装板的T线
                    objCollection.Add(ske);

                }
                if (baseCamObject.ObjectType == CamObjectType.DoorBoardSkeletalLLine)
                {
                    var ske = (CBaseSkeletonDoorBoardL)baseCamObject;
                    objCollection.Add(ske);
                }
                #endregion

                if (baseCamObject.ObjectType == CamObjectType.UniversalSlot)
                {
                    objCollection.Add((CBaseUniversalSlot)baseCamObject);
                }

                #region 提他拉手
                if (baseCamObject.ObjectType == CamObjectType.DoorStraightenerKnife)
                {
                    var doorstraightener = (CBaseDoorStraightener)baseCamObject;
                    // A straightener contributes its holes and its slot to the plain lists, so
                    // they pass through hole and slot filtering and decomposition.
                    holes.AddRange(doorstraightener.Holes);
                    slots.Add(doorstraightener.Slot);
                }
                #endregion

                #region 锁片
                if (baseCamObject.ObjectType == CamObjectType.DoorLock)
                {
                    var doorlock = (CBaseDoorLock)baseCamObject;
                    holes.AddRange(doorlock.SubHoleList);
                    slots.AddRange(doorlock.SubCircleSlotList);
                    slots.AddRange(doorlock.SubRectInnerSlotList);
                    slots.AddRange(doorlock.SideLabelSlot);
                    objCollection.AddRange(doorlock.SideLabelSpecialSlot);
                    keyholes.AddRange(doorlock.SubKeyHoleList);
                    // InnerFirst decides slot order and index. A value of 1 adds the inside slot
                    // before the outside one and raises both SortShowIndex values by one. A value
                    // of 2 keeps the outside slot first but still raises both. Any other value, or
                    // a null ParamObj, keeps the outside slot first and leaves the indexes. The
                    // increments change the lock's own slot objects in place.
                    if (doorlock.ParamObj != null && doorlock.ParamObj.InnerFirst == 1)
                    {
                        doorlock.LockInsideSlot.SortShowIndex += 1;
                        doorlock.LockOutSlot.SortShowIndex += 1;
                        slots.Add(doorlock.LockInsideSlot);
                        slots.Add(doorlock.LockOutSlot);
                    }
                    else
                    {
                        if (doorlock.ParamObj != null && doorlock.ParamObj.InnerFirst == 2)
                        {
                            doorlock.LockInsideSlot.SortShowIndex += 1;
                            doorlock.LockOutSlot.SortShowIndex += 1;
                        }
                        slots.Add(doorlock.LockOutSlot);
                        slots.Add(doorlock.LockInsideSlot);
                    }
                }
                #endregion
                #region 阻尼铰链
                if (baseCamObject.ObjectType == CamObjectType.CloserHinge)
                {
                    var doorCloser = (CBaseDoorCloser)baseCamObject;
                    // The extension slot needs a Closer type, HasExtSlot and a non-null slot. The
                    // outside slot is always added. The inner slot needs a Closer type and a
                    // non-null slot.
                    if (doorCloser.ParamObj.CloserType == CloserTypeEnum.Closer && doorCloser.ParamObj.HasExtSlot && doorCloser.SlotExt != null)
                    {
                        slots.Add(doorCloser.SlotExt);
                    }
                    slots.Add(doorCloser.SlotOut);
                    if (doorCloser.ParamObj.CloserType == CloserTypeEnum.Closer && doorCloser.SlotInner != null)
                    {
                        slots.Add(doorCloser.SlotInner);
                    }
                }
                #endregion
                #region 天地盘
                if (baseCamObject.ObjectType == CamObjectType.HeavenEarthSideInOut)
                {
                    var doorHeavenEarthInOut = (CBaseHeavenEarthSide)baseCamObject;
                    slots.Add(doorHeavenEarthInOut.SideInSlot);
                    slots.Add(doorHeavenEarthInOut.SideOutSlot);
                }
                // The up-side variant contributes millings rather than slots, so its parts are
                // filtered with the milling rules.
                if (baseCamObject.ObjectType == CamObjectType.HeavenEarthUpSideInOut)
                {
                    var doorHeavenEarthInOut = (CBaseHeavenEarthUp)baseCamObject;
                    millings.Add(doorHeavenEarthInOut.VerOutMiling);
                    millings.Add(doorHeavenEarthInOut.VerInMiling);
                }
                #endregion
                #region 百叶窗
                if (baseCamObject.ObjectType == CamObjectType.WindowBlind)
                {
                    var doorWindowBlind = (CBaseWindowBlind)baseCamObject;
                    objCollection.Add(doorWindowBlind);
                }
                #endregion
                #region 二合一
                if (baseCamObject.ObjectType == CamObjectType.WaistDowel)
                {
                    var doorWaistDowel = (CBaseWaistDowel)baseCamObject;
                    objCollection.Add(doorWaistDowel);
                }
                #endregion
                #region 燕尾槽（明泥）
                if (baseCamObject.ObjectType == CamObjectType.MeinlDovetail)
                {
                    var doorDovetail = (BaseDoorDovetail)baseCamObject;
                    objCollection.Add(doorDovetail);
                }
                #endregion
                #region 插接
                if (baseCamObject.ObjectType == CamObjectType.TenonJointKnife)
                {
                    var tenonJointKnife = (BaseTenonJointKnife)baseCamObject;
                    objCollection.Add(tenonJointKnife);
                }
                if (baseCamObject.ObjectType == CamObjectType.CustomDiagramCladding)
                {
                    var customDiagram = (BaseCustomDiagram)baseCamObject;
                    objCollection.Add(customDiagram);
                }
                #endregion
            }
            #endregion

            #region 合页锁片的上下面的区分
            // With GemelHolesInOneTool, each processed gemel stays one object and skips hole
            // filtering. Otherwise it is replaced by its gemel hole and screw holes, which then go
            // through hole filtering and through-hole decomposition.
            if (paramStation.GemelHolesInOneTool)
            {
                gemels.AddRange(panel.DoorGemels.FindAll(o => o.IsUnprocessed == false));
            }
            else
            {
                if (panel.DoorGemels.Count > 0)
                {
                    foreach (var doorGemel in panel.DoorGemels)
                    {
                        if (doorGemel.IsUnprocessed == false)
                        {
                            holes.Add(doorGemel.GemelHole);
                            holes.AddRange(doorGemel.ScrewHoleList);
                        }
                    }
                }
            }
            if (panel.DoorHinges.Count > 0)
            {
                foreach (var doorHinge in panel.DoorHinges)
                {
                    if (doorHinge.IsUnprocessed == false)
                    {
                        // Ball-bearing hinges add slots in InnerFirst order. A value of 1 gives
                        // Inner2 (when enabled), Inner, Out; any other value gives Out, Inner,
                        // Inner2. Special and None hinges add the pre-slot handle when it is
                        // needed and present, and put their special slot in objCollection.
                        // Sub-holes of every processed hinge are added to the hole list.
                        if (doorHinge.ParamObj.HingeType == HingeTypeEnum.InnerBallBearingHinge)
                        {
                            if (doorHinge.ParamObj.InnerFirst == 1)
                            {
                                if (doorHinge.ParamObj.IsInner2Enable)
                                {
                                    slots.Add(doorHinge.HingeSlotInner2);
                                }
                                slots.Add(doorHinge.HingeSlotInner);
                                slots.Add(doorHinge.HingeSlotOut);
                            }
                            else
                            {
                                slots.Add(doorHinge.HingeSlotOut);
                                slots.Add(doorHinge.HingeSlotInner);
                                if (doorHinge.ParamObj.IsInner2Enable)
                                {
                                    slots.Add(doorHinge.HingeSlotInner2);
                                }
                            }

                        }
                        else if (doorHinge.ParamObj.HingeType == HingeTypeEnum.InnerSpecialHinge || doorHinge.ParamObj.HingeType == HingeTypeEnum.None)
                        {
                            if (doorHinge.ParamObj.NeedPreSlot && doorHinge.HingeDoorHandlePre != null)
                            {
                                handles.Add(doorHinge.HingeDoorHandlePre);
                            }
                            objCollection.Add(doorHinge.HingeSpecialSlot);
                        }
                        holes.AddRange(doorHinge.SubHoleList);
                    }
                }
            }
            #endregion

            #region 去除不可加工的点
            // Non-machinable holes, slots, millings and lamellos are removed before decomposition,
            // so only the remaining ones are decomposed.
            CHoleUtil.RemoveHoleInNoMaching(holes, paramStation);
            CSlotUtil.RemoveSlotInNoMaching(slots, paramStation);
            CMillingUtil.RemoveMillingInNoMaching(millings, paramStation);
            CLamelloUtil.RemoveLamelloInNoMaching(lamellos, paramStation);

            var tempHoles = new List<CBaseHole>();
            var tempSlots = new List<CBaseSlot>();
            var tempMillings = new List<CBaseMilling>();

            // Each hole, milling and slot may become several objects here. From now on the temp
            // lists, not the original lists, carry these features.
            foreach (var hole in holes)
            {
                tempHoles.AddRange(CHoleUtil.ThroughHoleDisintergrateForDoor(hole, panel, paramStation));
            }
            foreach (var milling in millings)
            {
                tempMillings.AddRange(CMillingUtil.ThroughMillingDisintergrateForDoor(milling, panel, paramStation));
            }
            foreach (var slot in slots)
            {
                tempSlots.AddRange(CSlotUtil.ThroughSlotDisintergrateForDoor(slot, panel, paramStation));
            }

            // 给面板设置初始值 防止出错 
            panel.HasUpPartPanel = false;
            // Links from an earlier split are cleared before the deep copy. As a result, uppanel,
            // and downpanel copied from it, carry no nested parts, sub-panel order or
            // sub-dictionary.
            panel.HasDownPartPanel = false;
            panel.UpPartPanel = null;
            panel.DownPartPanel = null;
            panel.DownPanel = null;
            panel.SubPanelMachineSort.Clear();
            panel.SubPartRotatePanelDic.Clear();
            panel.PanelObjSubAll.Clear();
            // uppanel is copied before PanelObjSubAll is filled. The copy's PanelObjSubAll
            // therefore stays empty, while the panel's own list receives every collected object.
            var uppanel = ObjectHelper.DeepCopy(panel);
            panel.PanelObjSubAll.AddRange(tempHoles);
            // Millings flagged IsOutputShape enter PanelObjSubAll only when the station's
            // IsOutputShape is on. The parts still receive them through tempMillings.
            panel.PanelObjSubAll.AddRange(tempMillings.FindAll(o => false == o.IsOutputShape || (o.IsOutputShape && true == paramStation.IsOutputShape)));
            panel.PanelObjSubAll.AddRange(tempSlots);
            panel.PanelObjSubAll.AddRange(lamellos);
            panel.PanelObjSubAll.AddRange(locks);
            panel.PanelObjSubAll.AddRange(gemels);
            panel.PanelObjSubAll.AddRange(keyholes);
            panel.PanelObjSubAll.AddRange(handles);
            panel.PanelObjSubAll.AddRange(objCollection);
            panel.PanelObjSubAll.AddRange(objObliqueslots);
            panel.PanelObjSubAll.AddRange(objObliqueholes);
            if (paramStation.DustCoverDistableDic != null && paramStation.DustCoverDistableDic.Count > 0)
            {
                ObjCollectionUtil.IsNeedDustCoverDisabled(panel.PanelObjSubAll, paramStation.DustCoverDistableDic);
            }
            uppanel.CamMachingSort.Clear();
            uppanel.ObjCollection.Clear();
            // The part's lists are replaced by the collected lists. uppanel then holds the same
            // list objects as these locals, so the RemoveAll calls below change them too.
            // DoorHinges is emptied because hinges were already broken into slots, holes, handles
            // and special slots.
            uppanel.Holes = tempHoles;
            uppanel.Millings = tempMillings;
            uppanel.Slots = tempSlots;
            uppanel.Lamellos = lamellos;
            uppanel.Locks = locks;
            uppanel.DoorGemels = gemels;
            uppanel.DoorKeyHoles = keyholes;
            uppanel.DoorHandles = handles;
            uppanel.DoorHinges.Clear();
            uppanel.ObliqueSlots = objObliqueslots;
            uppanel.ObjCollection = objCollection;
            uppanel.ObliqueHoles = objObliqueholes;
            // downpanel is deep-copied before any face filtering, so it starts with the full set
            // and is filtered on its own.
            var downpanel = ObjectHelper.DeepCopy(uppanel);
            #endregion

            #region 区分上下两面的结构
            // The up part loses down-face features. Locks also go when oblique with DirectionFace
            // Down. Gemels and key holes are judged by ParamObj.CurFace rather than OperatePlane.
            // Millings on Down stay when IsOutputShape is set.
            uppanel.Holes.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down);
            uppanel.Slots.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down);
            uppanel.Millings.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsOutputShape == false);
            uppanel.Lamellos.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down);
            uppanel.Locks.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down || (o.ParamObj.DirectionFace == OperatePlaneFlags.Down && o.ParamObj.IsOblique));
            uppanel.DoorGemels.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
            uppanel.DoorKeyHoles.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
            var handlesDown = new List<CBaseDoorHandle>();

            //如果下板件里有拉手存在要验证所取底板是否存在铰链，要加的铰链先加 后续不能增加拉手

            var objCollectionup = new List<BaseCamObject>();
            var objCollectionDown = new List<BaseCamObject>();
            var objCollectionDownSelf = new List<BaseCamObject>();
            var objCollectionupSelf = new List<BaseCamObject>();
            // 工艺 拉手在上的不可加工到下面面，铰链因为有站位的问题，所以不严格控制上下，交由电控测试。

            if (uppanel.DoorHandles.Count > 0)
            {
                // Walking backwards lets RemoveAt(i) drop a handle without skipping the next one.
                // A handle moves to the down part only if its CurFace is Down and one of its tool
                // numbers belongs to a tool on the Up plane. Handles on Down without such a tool
                // remain in the up list.
                for (int i = uppanel.DoorHandles.Count - 1; i >= 0; i--)
                {
                    if (uppanel.DoorHandles[i].ParamObj.CurFace == OperatePlaneFlags.Down && CTool.Tools.Exists(o => uppanel.DoorHandles[i].ToolsList.Contains(o.Number) && o.OperatePlane == OperatePlaneFlags.Up))
                    {
                        handlesDown.Add(uppanel.DoorHandles[i]);
                        var isBlock = false;
                        // Exception: when HingeDownNeedTurnUp is off, a hinge-derived HandCircle3
                        // handle is taken back out of handlesDown and stays on the up part.
                        if (!paramStation.HingeDownNeedTurnUp && uppanel.DoorHandles[i].ParentSourceType == CamObjectType.DoorHinge && uppanel.DoorHandles[i].ParamObj.DoorHandleType == EnumFlags.DoorHandlesType.HandCircle3)
                        {
                            isBlock = true;
                        }
                        if (isBlock)
                        {
                            handlesDown.RemoveAt(handlesDown.Count - 1);
                        }
                        else
                        {
                            uppanel.DoorHandles.RemoveAt(i);
                        }
                    }
                }
            }

            // Four views of ObjCollection are taken. upSelf (on Up and processed) decides whether
            // an up part exists, and up (not on Down) becomes its collection. down (on Down)
            // decides whether a down part exists, and downSelf (not on Up) becomes its collection.
            // Objects on neither face appear in both up and downSelf.
            objCollectionupSelf = uppanel.ObjCollection.FindAll(o => o.OperatePlane == OperatePlaneFlags.Up && false == o.IsUnprocessed);
            objCollectionup = uppanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.Down);
            objCollectionDown.AddRange((uppanel.ObjCollection.FindAll(o => o.OperatePlane == OperatePlaneFlags.Down)));
            objCollectionDownSelf.AddRange(uppanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up));
            uppanel.ObjCollection.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down);
            // 针对下部分铰链 移动 铰链 ，主要是针对抽屉类型
            for (var i = uppanel.ObjCollection.Count - 1; i >= 0; i--)
            {
                // With HingeDownNeedTurnUp, hinge-derived special slots with CurMachiningFace None
                // and a special or None hinge type are reassigned by their hinge CurFace. Up moves
                // them into the up views and Down into the down views, with Contains preventing
                // duplicates. Only objects left in uppanel.ObjCollection, which excludes Down, are
                // examined.
                var doorHinge = uppanel.ObjCollection[i];
                if (paramStation.HingeDownNeedTurnUp && doorHinge.ParentSourceType == CamObjectType.DoorHinge)
                {
                    if (doorHinge is CBaseSpecialSlot sslot)
                    {
                        var hingeParam = sslot.ParamObj as CDoorHingeParam;
                        if (hingeParam is { CurMachiningFace: OperatePlaneFlags.None } &&
                            (hingeParam.HingeType == HingeTypeEnum.InnerSpecialHinge || hingeParam.HingeType == HingeTypeEnum.None)
                           )
                        {
                            if (hingeParam.CurFace == OperatePlaneFlags.Up)
                            {
                                objCollectionDown.Remove(doorHinge);
                                objCollectionDownSelf.Remove(doorHinge);
                                if (!objCollectionup.Contains(doorHinge))
                                {
                                    objCollectionup.Add(doorHinge);
                                }
                                if (!objCollectionupSelf.Contains(doorHinge))
                                {
                                    objCollectionupSelf.Add(doorHinge);
                                }
                            }
                            else if (hingeParam.CurFace == OperatePlaneFlags.Down)
                            {
                                objCollectionup.Remove(doorHinge);
                                objCollectionupSelf.Remove(doorHinge);
                                if (!objCollectionDown.Contains(doorHinge))
                                {
                                    objCollectionDown.Add(doorHinge);
                                }
                                if (!objCollectionDownSelf.Contains(doorHinge))
                                {
                                    objCollectionDownSelf.Add(doorHinge);
                                }
                            }
                        }


                    }

                }
            }
            // Down oblique slots are taken off the up part unless the station supports them. Down
            // oblique holes are always removed.
            if (false == paramStation.CanSupportDownObliqueSlot)
            {
                uppanel.ObliqueSlots.RemoveAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
            }
            uppanel.ObliqueHoles.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.Down);
            // The hinge moves above take effect only through these two assignments of the reworked
            // views.
            uppanel.ObjCollection = objCollectionup;

            downpanel.ObjCollection = objCollectionDownSelf;
            // An up part is created when any processed up-face item remains, when the station
            // supports down oblique slots and any processed oblique slot exists, when upSelf is
            // non-empty, or when CoorCodesLeftStationSym is set and the still unfiltered downpanel
            // has a processed hole off the Down face.
            if (uppanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.Locks.Exists(o => (o.OperatePlane == OperatePlaneFlags.Up || (o.ParamObj.DirectionFace == OperatePlaneFlags.Up && o.ParamObj.IsOblique)) && o.IsUnprocessed == false) ||
                uppanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                (paramStation.CanSupportDownObliqueSlot && uppanel.ObliqueSlots.Exists(o => o.IsUnprocessed == false)) ||
                (uppanel.ObliqueSlots.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Up && o.IsUnprocessed == false)) ||
                uppanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.DoorGemels.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.DoorKeyHoles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Up && o.IsUnprocessed == false) ||
                uppanel.DoorHandles.Exists(o => (o.ParamObj.CurFace == OperatePlaneFlags.Up || (!paramStation.HingeDownNeedTurnUp && o.ParentSourceType == CamObjectType.DoorHinge && o.ParamObj.DoorHandleType == EnumFlags.DoorHandlesType.HandCircle3)) && o.IsUnprocessed == false) ||
                objCollectionupSelf.Exists(o => o.IsUnprocessed == false) ||
                (!string.IsNullOrEmpty(paramStation.CoorCodesLeftStationSym) && downpanel.Holes.Exists(o => o.OperatePlane != OperatePlaneFlags.Down && o.IsUnprocessed == false)))
            {
                // The part's own nesting fields are cleared so it is a leaf part before it is
                // attached to the panel.
                panel.HasUpPartPanel = true;
                uppanel.UpPartPanel = null;
                uppanel.HasUpPartPanel = false;
                uppanel.HasDownPartPanel = false;
                uppanel.DownPartPanel = null;
                uppanel.SubPartRotatePanelDic.Clear();
                panel.UpPartPanel = uppanel;
            }
            // The down part keeps holes, slots, oblique holes and lamellos that are not on Up, so
            // items on neither face stay in both parts.
            downpanel.Holes = downpanel.Holes.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up);
            downpanel.Slots = downpanel.Slots.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up);
            downpanel.ObliqueHoles = downpanel.ObliqueHoles.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up);
            downpanel.Lamellos = downpanel.Lamellos.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up);
            // When an up part exists, the down part is narrowed to strictly down-face items for
            // millings (plus output shapes), locks, gemels and key holes, and for oblique slots
            // when down oblique slots are unsupported. Its handles are exactly those moved to
            // handlesDown.
            if (panel.HasUpPartPanel)
            {
                downpanel.Millings = downpanel.Millings.FindAll(o => o.OperatePlane == OperatePlaneFlags.Down || o.IsOutputShape == true);
                downpanel.Locks = downpanel.Locks.FindAll(o => o.OperatePlane == OperatePlaneFlags.Down || (o.ParamObj.DirectionFace == OperatePlaneFlags.Down && o.ParamObj.IsOblique));
                if (false == paramStation.CanSupportDownObliqueSlot)
                {
                    downpanel.ObliqueSlots = downpanel.ObliqueSlots.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
                }
                downpanel.DoorGemels = downpanel.DoorGemels.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
                downpanel.DoorKeyHoles = downpanel.DoorKeyHoles.FindAll(o => o.ParamObj.CurFace == OperatePlaneFlags.Down);
                downpanel.DoorHandles = handlesDown;
            }
            else
            {
                downpanel.Millings = downpanel.Millings.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up || o.IsOutputShape == true);
                // Without an up part, the filters only exclude Up, so items on neither face go to
                // the down part. Locks must be off Up and either not oblique or oblique with a
                // DirectionFace other than Up.
                downpanel.Locks = downpanel.Locks.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up && (false == o.ParamObj.IsOblique || (o.ParamObj.IsOblique && o.ParamObj.DirectionFace != OperatePlaneFlags.Up)));
                if (false == paramStation.CanSupportDownObliqueSlot)
                {
                    downpanel.ObliqueSlots = downpanel.ObliqueSlots.FindAll(o => !(o.ParamObj.CurFace == OperatePlaneFlags.Up));
                }
                downpanel.DoorGemels = downpanel.DoorGemels.FindAll(o => !(o.ParamObj.CurFace == OperatePlaneFlags.Up));
                downpanel.DoorKeyHoles = downpanel.DoorKeyHoles.FindAll(o => !(o.ParamObj.CurFace == OperatePlaneFlags.Up));
                downpanel.DoorHandles = downpanel.DoorHandles.FindAll(o => !(o.ParamObj.CurFace == OperatePlaneFlags.Up));
                downpanel.ObjCollection = downpanel.ObjCollection.FindAll(o => o.OperatePlane != OperatePlaneFlags.Up);
            }

            // The down part exists when any processed down-face item remains, objCollectionDown
            // has a processed entry, a hinge targets Down, or the left-station symmetry rule
            // holds. That rule is checked here on the already filtered holes.
            if (downpanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.Locks.Exists(o => (o.OperatePlane == OperatePlaneFlags.Down || (o.ParamObj.DirectionFace == OperatePlaneFlags.Down && o.ParamObj.IsOblique)) && o.IsUnprocessed == false) ||
            downpanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.ObliqueSlots.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.DoorGemels.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.DoorKeyHoles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            downpanel.DoorHandles.Exists(o => o.ParamObj.CurFace == OperatePlaneFlags.Down && o.IsUnprocessed == false) ||
            objCollectionDown.Exists(o => o.IsUnprocessed == false) ||
            downpanel.DoorHinges.Exists(o => (o.ParamObj.CurMachiningFace == OperatePlaneFlags.Down || o.ParamObj.CurFace == OperatePlaneFlags.Down) && o.IsUnprocessed == false) ||
            (!string.IsNullOrEmpty(paramStation.CoorCodesLeftStationSym) && downpanel.Holes.Exists(o => o.OperatePlane != OperatePlaneFlags.Down && o.IsUnprocessed == false)))
            {
                // The part's nested links and its copied sort are cleared before it is attached to
                // the panel.
                panel.HasDownPartPanel = true;
                downpanel.UpPartPanel = null;
                downpanel.HasUpPartPanel = false;
                downpanel.HasDownPartPanel = false;
                downpanel.DownPartPanel = null;
                downpanel.SubPartRotatePanelDic.Clear();
                downpanel.CamMachingSort.Clear();
                panel.DownPartPanel = downpanel;
            }

            // A panel with nothing on either face still gets the up part, so at least one part is
            // always set and RotateSubPanelForDoorFace has a framePanel to register.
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
            #endregion
        }

        /// <summary>
        /// Turns the panel a quarter turn (π/2) about Z in place when its shape does not match
        /// LimitLongSideXOrY. For a value below 2 it turns when Length &lt; Width; for exactly 2 it
        /// turns when Length &gt; Width, since &amp;&amp; binds before ||. Example: a setting of 0
        /// with length 400 and width 800 turns the panel. Equal length and width, or a setting
        /// above 2, leave it unchanged.
        /// </summary>
        public static CBasePanel RotatePanelForXLengthLarge(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            if (sixSideDrillParamUtil.LimitLongSideXOrY < 2 && panel.Length < panel.Width || sixSideDrillParamUtil.LimitLongSideXOrY == 2 && panel.Length > panel.Width)
            {
                Vector3 locationVector1 = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width,
                                   panel.Thickness, curQuadrant, Math.PI / 2d);
                //水平转 90度
                CHoleMath.RotatePanel(panel, Math.PI / 2d, Vector3.UnitZ, coorAngle, locationVector1);
            }

            return panel;
        }

        /// <summary>
        /// Returns the orientation with the highest score, or the only key when there is one. An
        /// empty dictionary reaches the scoring, and the final [0] then throws.
        /// </summary>
        public static RotatePanelEnum GetOptimalRotatePanel(Quadrant curQuadrant, Dictionary<RotatePanelEnum, CBasePanel> secondPanelRotateResults,
            GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            if (secondPanelRotateResults.Keys.Count == 1)
            {
                //只有一个原板，那么直接返回原板
                return secondPanelRotateResults.Keys.FirstOrDefault();
            }

            var rotatePanelKeyInedorDic = new Dictionary<RotatePanelEnum, double>();
            foreach (var secondPanelRotateResult in secondPanelRotateResults)
            {
                var y = 0;
                foreach (CBaseHole hole in secondPanelRotateResult.Value.Holes)
                {
                    // Only holes whose diameter is within 0.1 of 35 count. Each such hole on Up
                    // whose centre Y is at or above the panel centre Y adds 100. Example: two
                    // qualifying holes above the centre and one below give 200.
                    if (Math.Abs(hole.Diameter - 35) > 0.1)
                    {
                        continue;
                    }

                    if (hole.OperatePlane == OperatePlaneFlags.Up)
                        if (hole.CenterPoint.Y >= secondPanelRotateResult.Value.PanelCenter.Y)
                        {
                            y += 100;
                        }
                }
                foreach (CBaseDoorGemel doorGemel in secondPanelRotateResult.Value.DoorGemels)
                {
                    if (Math.Abs(doorGemel.GemelHole.Diameter - 35) > 0.1)
                    {
                        continue;
                    }

                    // Gemels are scored the same way, using the gemel's own OperatePlane and its
                    // gemel hole's diameter and centre.
                    if (doorGemel.OperatePlane == OperatePlaneFlags.Up)
                        if (doorGemel.GemelHole.CenterPoint.Y >= secondPanelRotateResult.Value.PanelCenter.Y)
                        {
                            y += 100;
                        }
                }
                rotatePanelKeyInedorDic.Add(secondPanelRotateResult.Key, y);
            }
            // OrderByDescending is a stable sort, so on a tie the orientation met first while
            // enumerating the dictionary wins.
            return rotatePanelKeyInedorDic.OrderByDescending(t => t.Value).ToList()[0].Key;
        }

        /// <summary>
        /// Produces one panel per orientation key, eight in all, each from
        /// RotateCommon.GetRotateAnglePanel with that key. The keys are distinct, so Add cannot
        /// throw, and callers enumerate them in the order they were added.
        /// </summary>
        public static Dictionary<RotatePanelEnum, CBasePanel> GetFourRotateResultDicList(Quadrant curQuadrant, double coorAngle, CBasePanel panel)
        {
            var  rotatePanelEnums = new List<RotatePanelEnum>();
            //加载所有切割状态
            rotatePanelEnums.Add(RotatePanelEnum.framePanel);
            rotatePanelEnums.Add(RotatePanelEnum.DoorRotatePanelXz90);
            rotatePanelEnums.Add(RotatePanelEnum.DoorRotatePanelXz180);
            rotatePanelEnums.Add(RotatePanelEnum.DoorRotatePanelXz270);
            rotatePanelEnums.Add(RotatePanelEnum.DoorRotatePanelYz0);
            rotatePanelEnums.Add(RotatePanelEnum.YZ270);
            rotatePanelEnums.Add(RotatePanelEnum.YZ0);
            rotatePanelEnums.Add(RotatePanelEnum.DoorRotatePanelYz270);
            var fourRotateResultDicList = new Dictionary<RotatePanelEnum, CBasePanel>();
            foreach (var rotatePanelEnum in rotatePanelEnums)
            {
                CBasePanel rotateAnglePanel = RotateCommon.GetRotateAnglePanel(rotatePanelEnum,
                    curQuadrant, coorAngle, panel);
                fourRotateResultDicList.Add(rotatePanelEnum, rotateAnglePanel);
            }
            return fourRotateResultDicList;
        }
    }
}
