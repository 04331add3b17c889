/*
 * Turns requests from the drawing control into public events that a host form handles, so it can
 * open create or edit dialogs for machining features on a panel. The internal On* methods are the
 * raisers: each raises its event only when a handler is attached, and otherwise does nothing. Most
 * of them pass the panel's own ParamUtil as the process-parameter argument, and a few forward a
 * parameter object supplied by the caller. OnEditVerticalHole is the only raiser here that
 * validates anything first: it runs a fixed chain of parameter checks and can stop silently or
 * show an error instead of raising its event. Handlers must match each event's argument order,
 * which differs between events.
 */
using netCore;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using System;
using System.CodeDom;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing.Drawing2D;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Management.Instrumentation;
using System.Security.Cryptography;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

/// <summary>
///     钻孔绑定视图,初始化图形
/// </summary>
namespace netMap
{
    public partial class IxneNia : UserControl
    {
        /// <summary>
        ///     编辑垂直孔
        /// </summary>
        public event Action<CBaseHole, CBasePanel, GlobalProcessParamUtil> EditVerticalHole;

        /// <summary>
        /// Validates the panel's process parameters before asking the host to edit a vertical hole.
        /// The checks run in a fixed order, and the first call to CCheckPanel.CheckParamUtil that
        /// returns true ends the method silently, with no message and no event. If every check
        /// returns false, msgCode decides between showing an error and raising EditVerticalHole.
        /// </summary>
        internal void OnEditVerticalHole(CBaseHole hole, CBasePanel panel)
        {
            // Starts at zero, so the error dialog below appears only if one of the checks sets it
            // to a positive code through the ref parameter.
            var msgCode = 0;
            // The edge checks run left, right, bottom, then top. Moving one changes which failing
            // check stops the method first.
            if (
                CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckVerticalHole.CheckDistanceFromLeftEdge, ref msgCode))
                return;
            if (
                CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckVerticalHole.CheckDistanceFromRightEdge, ref msgCode))
                return;
            if (
                CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckDistanceFromBottomEdge, ref msgCode))
                return;
            if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckDistanceFromTopEdge, ref msgCode)) return;

            // The flags on the hole's parent panel decide which extra checks run, while every
            // check reads the ParamUtil of the panel argument. For example, PanelStyle 1 adds the
            // mirror top-edge check, and any other style skips it.
            if (hole.ParentPanel.PanelStyle == 1) //铝镜
                if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckDistanceFromTopEdgeMirror, ref msgCode))
                    return;
            // Diameter and depth are checked only when CanHaveDrillHoleing is false. When it is
            // true, both checks are skipped entirely.
            if (false == hole.ParentPanel.CanHaveDrillHoleing)
            {
                if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckDiameter, ref msgCode)) return;
                if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckDepth, ref msgCode)) return;
            }

            // The X and Y coordinate checks run whenever every earlier check has returned false,
            // whatever the panel flags are.
            if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckXCoordinate, ref msgCode)) return;
            if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckHole.CheckYCoordinate, ref msgCode)) return;

            // This block is keyed on CanHaveDrillHole, which is a separate flag from
            // CanHaveDrillHoleing above, and it adds the shelves check only when that flag is
            // false.
            if (false == hole.ParentPanel.CanHaveDrillHole)
            {
                // Reads the hole type from the hole's parameter entry for
                // Model_VerticalHole_HoleType. First throws if the lookup yields nothing, and
                // Convert.ToInt32 throws if the text is not an integer, so the parameter must
                // exist with a numeric value.
                var holeType = Convert.ToInt32(hole.HoleParamsDictionary[ECncDataName.Model_VerticalHole_HoleType].Select("HoleValue").First().ToString());
                // Only hole types below 3 get the shelves check. For example, type 2 is checked
                // and type 3 skips it.
                if (holeType < 3) //5pcs 6pcs 特殊工艺 垂直孔 隔档板 //见 300000051
                    if (CCheckPanel.CheckParamUtil(panel.ParamUtil, CheckVerticalHole.CheckShelves, ref msgCode))
                        return;
            }

            // This point is reached only when no check returned true. A positive code shows its
            // mapped message and returns, so the edit event is not raised.
            if (msgCode > 0)
            {
                MessageBox.Show(SystemErrorHandingMessage.GetErrorMessageByErrorCode(msgCode));
                return;
            }

            // Raised only when every check returned false and msgCode stayed at zero or below. The
            // panel's ParamUtil is passed as the third argument.
            if (EditVerticalHole != null) EditVerticalHole(hole, panel, panel.ParamUtil);
        }

        #region 第2排木销钻孔

        /// <summary>
        ///     第2排木销钻孔
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, bool, CBaseSlot, bool> ShowSlotForm;

        /// <summary>
        /// Passes isEdit, oldSlot and inClinedShowSub through unchanged, and inserts the panel's
        /// ParamUtil as the second argument.
        /// </summary>
        internal void OnShowSlotForm(CBasePanel panel, bool isEdit, CBaseSlot oldSlot, bool inClinedShowSub)
        {
            if (ShowSlotForm != null) ShowSlotForm(panel, panel.ParamUtil, isEdit, oldSlot, inClinedShowSub);
        }

        #endregion

        #region 右角

        /// <summary>
        ///     创建右角弹窗
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> ShowRCornerForm;

        /// <summary>
        /// Unlike the raisers that read panel.ParamUtil, this one forwards the caller's
        /// paramStation, so the two can differ if the caller passes another object. The same
        /// applies to the left-corner, groove, milling, lamello-edit, begonia, oblique,
        /// universal-slot and skeleton raisers.
        /// </summary>
        internal void OnShowRCornerForm(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (ShowRCornerForm != null) ShowRCornerForm(panel, paramStation);
        }

        #endregion

        #region 左角

        /// <summary>
        ///     创建左角弹窗
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> ShowLCornerForm;

        internal void OnShowLCornerForm(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (ShowLCornerForm != null) ShowLCornerForm(panel, paramStation);
        }

        #endregion

        #region 淌槽弹窗

        /// <summary>
        ///     创建淌槽弹窗
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> ShowGrooveForm;

        internal void OnShowGrooveForm(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (ShowGrooveForm != null) ShowGrooveForm(panel, paramStation);
        }

        #endregion

        #region 铣刀型腔

        /// <summary>
        ///     创建端铣型腔
        /// </summary>
        public event Action<CBasePanel> CreatePocketMilling;

        /// <summary>
        /// Raises the event with the panel alone, so handlers get no parameter object here.
        /// </summary>
        internal void OnCreatePocketMilling(CBasePanel panel)
        {
            if (CreatePocketMilling != null) CreatePocketMilling(panel);
        }

        /// <summary>
        ///     编辑铣刀型腔
        /// </summary>
        public event Action<CBaseMilling, CBasePanel, GlobalProcessParamUtil> EditMilling;

        /// <summary>
        /// Argument order is milling, panel, parameters, matching the event's signature.
        /// </summary>
        internal void OnEditMilling(CBaseMilling tmpMilling, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (EditMilling != null) EditMilling(tmpMilling, panel, paramStation);
        }

        #endregion

        #region 排钉

        /// <summary>
        /// Chooses the event by inClinedShowSub: true raises ShowFrontLamelloForm and false, the
        /// default, raises ShowEdgeLamelloForm. Only the chosen event is tried, so if that event
        /// has no handler nothing happens, even if the other event has one.
        /// </summary>
        internal void OnShowSideLamelloForm(CBaseLamello lamello, CBasePanel panel, bool isEdit,
            bool inClinedShowSub = false)
        {
            if (inClinedShowSub)
            {
                if (ShowFrontLamelloForm != null)
                    ShowFrontLamelloForm(lamello, panel, isEdit);
            }
            else
            {
                if (ShowEdgeLamelloForm != null)
                    ShowEdgeLamelloForm(lamello, panel, isEdit);
            }
        }

        /// <summary>
        /// Takes no parameter object, so handlers get only the lamello, the panel and the edit
        /// flag.
        /// </summary>
        public event Action<CBaseLamello, CBasePanel, bool> ShowFrontLamelloForm;

        /// <summary>
        /// Raises the front form directly, with the same effect as calling OnShowSideLamelloForm
        /// with inClinedShowSub set to true.
        /// </summary>
        internal void OnShowFrontLamelloForm(CBaseLamello lamello, CBasePanel panel, bool isEdit)
        {
            if (ShowFrontLamelloForm != null) ShowFrontLamelloForm(lamello, panel, isEdit);
        }

        /// <summary>
        /// Editing a lamello is a separate event from showing its form, and it carries the
        /// caller-supplied parameters.
        /// </summary>
        public event Action<CBaseLamello, CBasePanel, GlobalProcessParamUtil> EditLamello;

        internal void OnEditLamello(CBaseLamello lamello, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (EditLamello != null) EditLamello(lamello, panel, paramStation);
        }

        #endregion

        #region 层板锁锚

        /// <summary>
        ///     绑定锁锚方法
        /// </summary>
        public event Action<CBasePanel, bool, CBaseLock, GlobalProcessParamUtil> ShowLockForm;

        /// <summary>
        /// The event order is panel, edit flag, lock, then parameters, with the panel's ParamUtil
        /// added last.
        /// </summary>
        internal void OnShowLockForm(CBasePanel panel, bool isEdit, CBaseLock tmplock)
        {
            if (ShowLockForm != null) ShowLockForm(panel, isEdit, tmplock, panel.ParamUtil);
        }


        #endregion

        #region 暗铰链 begonia

        /// <summary>
        ///     创建暗铰链
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, bool, CBaseDoorBegonia, bool> CreateBegonia;

        /// <summary>
        /// inClinedShowSub defaults to false, so callers that omit it get the non-inclined form.
        /// </summary>
        internal void OnCreateBegonia(CBasePanel panel, GlobalProcessParamUtil paramStation, bool isEdit,
            CBaseDoorBegonia begonia, bool inClinedShowSub = false)
        {
            if (CreateBegonia != null) CreateBegonia(panel, paramStation, isEdit, begonia, inClinedShowSub);
        }

        #endregion

        #region 斜槽 ObliqueSlot

        /// <summary>
        ///     创建斜削槽
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, bool, CBaseObliqueSlot, bool> CreateObliqueSlot;

        /// <summary>
        /// Passes the optional inClinedShowSub through unchanged. It defaults to false when
        /// omitted.
        /// </summary>
        internal void OnCreateObliqueSlot(CBasePanel panel, GlobalProcessParamUtil paramStation, bool isEdit,
            CBaseObliqueSlot obliqueSlot, bool inClinedShowSub = false)
        {
            if (CreateObliqueSlot != null)
                CreateObliqueSlot(panel, paramStation, isEdit, obliqueSlot, inClinedShowSub);
        }

        #endregion

        #region 斜孔 ObliqueHole

        /// <summary>
        ///     创建斜孔
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, bool, CBaseObliqueHole, bool> CreateObliqueHole;

        /// <summary>
        /// Serves both creating and editing, depending on isEdit. oldObliqueHole is the existing
        /// hole when editing.
        /// </summary>
        internal void OnCreateObliqueHole(CBasePanel panel, GlobalProcessParamUtil paramStation, bool isEdit,
            CBaseObliqueHole oldObliqueHole, bool inClinedShowSub)
        {
            if (CreateObliqueHole != null)
                CreateObliqueHole(panel, paramStation, isEdit, oldObliqueHole, inClinedShowSub);
        }

        /// <summary>
        ///     编辑斜孔
        /// </summary>
        /// <param name="obliqueHole"></param>
        /// <param name="panel"></param>
        internal void OnEditObliqueHole(CBaseObliqueHole obliqueHole, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Editing has no event of its own and reuses CreateObliqueHole, fixing isEdit to true
            // and inClinedShowSub to false. Any handler on that event must therefore handle both
            // cases.
            if (CreateObliqueHole != null) CreateObliqueHole(panel, paramStation, true, obliqueHole, false);
        }

        #endregion

        #region 万用槽 UniversalSlot

        /// <summary>
        ///     创建万用槽
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateUniversalSlot;

        internal void OnCreateUniversalSlot(CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Creation carries no existing slot, while editing uses the separate EditUniversalSlot
            // event.
            if (CreateUniversalSlot != null) CreateUniversalSlot(panel, paramStation);
        }

        /// <summary>
        ///     编辑万用槽
        /// </summary>
        public event Action<CBaseUniversalSlot, CBasePanel, GlobalProcessParamUtil> EditUniversalSlot;

        internal void OnEditUniversalSlot(CBaseUniversalSlot universalSlot, CBasePanel panel,
            GlobalProcessParamUtil paramStation)
        {
            if (EditUniversalSlot != null) EditUniversalSlot(universalSlot, panel, paramStation);
        }

        #endregion

        #region 天地锁 HeavenEarth

        /// <summary>
        ///     天地锁弹窗方法
        /// </summary>
        public event Action<bool, BaseCamObject, CBasePanel, GlobalProcessParamUtil> CreateHeavenEarth;

        /// <summary>
        /// The heaven-earth, skeletal-line, L and T raisers all share the signature edit flag, CAM
        /// object, panel, parameters, but each raises its own event.
        /// </summary>
        internal void OnCreateHeavenEarth(bool isEdit, BaseCamObject baseCamOjb, CBasePanel panel,
            GlobalProcessParamUtil paramStation)
        {
            if (CreateHeavenEarth != null) CreateHeavenEarth(isEdit, baseCamOjb, panel, paramStation);
        }

        #endregion

        #region 骨架线 skeletalLine

        /// <summary>
        ///     骨架线CAM弹窗
        /// </summary>
        public event Action<bool, BaseCamObject, CBasePanel, GlobalProcessParamUtil> CreateSkeletalLine;

        internal void OnCreateSkeletalLine(bool isEdit, BaseCamObject baseCamOjb, CBasePanel panel,
            GlobalProcessParamUtil paramStation)
        {
            if (CreateSkeletalLine != null) CreateSkeletalLine(isEdit, baseCamOjb, panel, paramStation);
        }

        #endregion

        #region 骨架线L skeletalLine

        /// <summary>
        ///     骨架线CAML弹窗
        /// </summary>
        public event Action<bool, BaseCamObject, CBasePanel, GlobalProcessParamUtil> CreateSkeletonL;

        internal void OnCreateSkeletonL(bool isEdit, BaseCamObject baseCamOjb, CBasePanel panel,
            GlobalProcessParamUtil paramStation)
        {
            if (CreateSkeletonL != null) CreateSkeletonL(isEdit, baseCamOjb, panel, paramStation);
        }

        #endregion

        #region 骨架线t skeletalLine

        /// <summary>
        ///     骨架线CAM弹窗
        /// </summary>
        public event Action<bool, BaseCamObject, CBasePanel, GlobalProcessParamUtil> CreateSkeletonT;

        internal void OnCreateSkeletonT(bool isEdit, BaseCamObject baseCamOjb, CBasePanel panel,
            GlobalProcessParamUtil paramStation)
        {
            if (CreateSkeletonT != null) CreateSkeletonT(isEdit, baseCamOjb, panel, paramStation);
        }

        #endregion

        #region 门拉手 DoorHandle

        /// <summary>
        ///     创建门拉手
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDoorHandle;

        internal void OnCreateDoorHandle(CBasePanel panel)
        {
            // Takes only the panel and supplies its ParamUtil as the second argument.
            if (CreateDoorHandle != null) CreateDoorHandle(panel, panel.ParamUtil);
        }

        #endregion

        #region 门编辑孔 DoorHole

        /// <summary>
        ///     门孔弹窗方法
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil, CBaseDoorHole, bool> CreateDoorHole;

        internal void OnCreateDoorHole(CBasePanel panel, CBaseDoorHole hole, bool isedit)
        {
            // Here the hole comes before the edit flag, which is the reverse of the order in
            // OnCreateDoorHinge.
            if (CreateDoorHole != null) CreateDoorHole(panel, panel.ParamUtil, hole, isedit);
        }

        #endregion

        #region 编辑门拉手 DoorHandle

        /// <summary>
        ///     编辑门拉手
        /// </summary>
        public event Action<CBaseDoorHandle, GlobalProcessParamUtil, CBasePanel> EditDoorHandle;

        /// <summary>
        /// The parameters come before the panel in this event, unlike EditDoorGemel and
        /// EditDoorLock, which put the panel first.
        /// </summary>
        internal void OnEditDoorHandle(CBaseDoorHandle doorHandle, CBasePanel panel)
        {
            if (EditDoorHandle != null) EditDoorHandle(doorHandle, panel.ParamUtil, panel);
        }

        #endregion

        #region 门磁 DoorGemel

        /// <summary>
        ///     创建门磁
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDoorGemel;

        internal void OnCreateDoorGemel(CBasePanel panel)
        {
            // Creation passes only the panel and its ParamUtil, and editing is a separate event.
            if (CreateDoorGemel != null) CreateDoorGemel(panel, panel.ParamUtil);
        }

        /// <summary>
        ///     编辑门磁
        /// </summary>
        public event Action<CBaseDoorGemel, CBasePanel, GlobalProcessParamUtil> EditDoorGemel;

        internal void OnEditDoorGemel(CBaseDoorGemel doorGemel, CBasePanel panel)
        {
            // Argument order is gemel, panel, parameters.
            if (EditDoorGemel != null) EditDoorGemel(doorGemel, panel, panel.ParamUtil);
        }

        #endregion

        #region 门门铰锁 DoorHinge

        /// <summary>
        ///     创建门铰锁
        /// </summary>
        internal void OnCreateDoorHinge(CBasePanel panel, CBaseDoorHinge doorHinge, bool isEdit)
        {
            // Sends the hinge and the edit flag after the panel and its ParamUtil, and the same
            // event serves both creation and editing.
            if (CreateDoorHinge != null) CreateDoorHinge(panel, panel.ParamUtil, doorHinge, isEdit);
        }

        #endregion

        #region 门紧固件 DoorCloser

        /// <summary>
        ///     创建------门紧固件
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDoorCloser;

        /// <summary>
        ///     创建------门紧固件
        /// </summary>
        internal void OnCreateDoorCloser(CBasePanel panel)
        {
            if (CreateDoorCloser != null) CreateDoorCloser(panel, panel.ParamUtil);
        }

        /// <summary>
        /// The parameters come before the panel, as in EditDoorHandle.
        /// </summary>
        public event Action<CBaseDoorCloser, GlobalProcessParamUtil, CBasePanel> EditDoorCloser;

        /// <summary>
        ///     编辑------门紧固件
        /// </summary>
        internal void OnEditDoorCloser(CBaseDoorCloser doorCloser, CBasePanel panel)
        {
            // Takes only the closer and the panel, and the parameters come from panel.ParamUtil.
            if (EditDoorCloser != null) EditDoorCloser(doorCloser, panel.ParamUtil, panel);
        }

        #endregion

        #region 门内锁 DoorLock

        /// <summary>
        ///     创建门内锁
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDoorLock;

        internal void OnCreateDoorLock(CBasePanel panel)
        {
            if (CreateDoorLock != null) CreateDoorLock(panel, panel.ParamUtil);
        }

        /// <summary>
        ///     编辑门内锁
        /// </summary>
        public event Action<CBaseDoorLock, CBasePanel, GlobalProcessParamUtil> EditDoorLock;

        /// <summary>
        /// Argument order is lock, panel, parameters.
        /// </summary>
        internal void OnEditDoorLock(CBaseDoorLock doorLock, CBasePanel panel)
        {
            if (EditDoorLock != null) EditDoorLock(doorLock, panel, panel.ParamUtil);
        }

        #endregion

        #region 门铰链孔 DoorKeyHole

        /// <summary>
        ///     创建门铰链孔
        /// </summary>
        public event Action<CBasePanel, GlobalProcessParamUtil> CreateDoorKeyHole;

        internal void OnCreateDoorKeyHole(CBasePanel panel)
        {
            if (CreateDoorKeyHole != null) CreateDoorKeyHole(panel, panel.ParamUtil);
        }

        /// <summary>
        ///     编辑门铰链孔
        /// </summary>
        public event Action<CBaseDoorKeyHole, CBasePanel, GlobalProcessParamUtil> EditDoorKeyHole;

        /// <summary>
        /// Argument order is key hole, panel, parameters.
        /// </summary>
        internal void OnEditDoorKeyHole(CBaseDoorKeyHole doorKeyHole, CBasePanel panel)
        {
            if (EditDoorKeyHole != null) EditDoorKeyHole(doorKeyHole, panel, panel.ParamUtil);
        }

        #endregion


        /// <summary>
        ///     门直正器 BaseDoorS
        /// </summary>
        public event Action<bool, CBaseDoorStraightener, CBasePanel, GlobalProcessParamUtil> CreateDoorStraightener;

        /// <summary>
        ///     门直正器 BaseDoorS
        /// </summary>
        internal void OnCreateDoorStraightener(bool isEdit, CBaseDoorStraightener doorS, CBasePanel panel)
        {
            // The door straightener, window blind, waist dowel, dovetail and tenon raisers all put
            // the edit flag first, then the object, panel and panel.ParamUtil.
            if (CreateDoorStraightener != null) CreateDoorStraightener(isEdit, doorS, panel, panel.ParamUtil);
        }


        #region 门边云石槽  create BaseWindowBlind

        /// <summary>
        ///     门边云石槽 create BaseWindowBlind
        /// </summary>
        public event Action<bool, CBaseWindowBlind, CBasePanel, GlobalProcessParamUtil> CreateWindowBlind;

        /// <summary>
        ///     门边云石槽 create BaseWindowBlind
        /// </summary>
        internal void OnCreateWindowBlind(bool isEdit, CBaseWindowBlind doorWindowBlind, CBasePanel panel)
        {
            // One event covers both creating and editing, and isEdit tells the handler which case
            // applies.
            if (CreateWindowBlind != null) CreateWindowBlind(isEdit, doorWindowBlind, panel, panel.ParamUtil);
        }

        #endregion

        #region 门边定位销 create  CBaseWaistDowel

        /// <summary>
        ///     门边定位销 create CBaseWaistDowel
        /// </summary>
        public event Action<bool, CBaseWaistDowel, CBasePanel, GlobalProcessParamUtil> CreateWaistDowel;

        /// <summary>
        ///     门边定位销 create CBaseWaistDowel
        /// </summary>
        internal void OnCreateWaistDowel(bool isEdit, CBaseWaistDowel waistDowel, CBasePanel panel)
        {
            // The dowel object is passed as given, so a handler should expect it to be whatever
            // the caller supplies when isEdit is false.
            if (CreateWaistDowel != null) CreateWaistDowel(isEdit, waistDowel, panel, panel.ParamUtil);
        }

        #endregion

        #region 门鸠尾槽

        /// <summary>
        ///     门鸠尾槽
        /// </summary>
        public event Action<bool, BaseDoorDovetail, CBasePanel, GlobalProcessParamUtil> CreateDovetail;

        /// <summary>
        ///     门鸠尾槽
        /// </summary>
        internal void OnCreateDovetail(bool isEdit, BaseDoorDovetail dovetail, CBasePanel panel)
        {
            // Same create-or-edit pattern as the other door-edge features, with the panel's own
            // parameters.
            if (CreateDovetail != null) CreateDovetail(isEdit, dovetail, panel, panel.ParamUtil);
        }

        #endregion

        #region 横档刀铰销孔

        /// <summary>
        ///     横档刀铰销孔
        /// </summary>
        public event Action<bool, BaseTenonJointKnife, CBasePanel, GlobalProcessParamUtil> CreateTenonJointKnife;

        /// <summary>
        ///     横档刀铰销孔
        /// </summary>
        internal void OnCreateTenonJointKnife(bool isEdit, BaseTenonJointKnife tenonJointKnife, CBasePanel panel)
        {
            // Same create-or-edit pattern as the other door-edge features, with the tenon object
            // passed through and the panel's own ParamUtil added last.
            if (CreateTenonJointKnife != null)
                CreateTenonJointKnife(isEdit, tenonJointKnife, panel, panel.ParamUtil);
        }

        #endregion

        #region 自定义图形

        /// <summary>
        ///     自定义图形
        /// </summary>
        public event Action<bool, BaseCustomDiagram, CBasePanel, GlobalProcessParamUtil> CreateCustomDiagram;

        #endregion

    }
}
