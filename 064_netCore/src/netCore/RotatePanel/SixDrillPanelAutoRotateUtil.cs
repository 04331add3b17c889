/*
 * Chooses how a panel is turned before machining on a drilling device and returns it in that
 * orientation, or returns the input with an error set. RotatePanel sends five-face devices through
 * CreateUpAndDownPartPanel, which splits the machining into a top part and a bottom part that are
 * rotated separately; every other device goes straight to RotatePanelForNormal. Both paths run
 * JudgePanelEdge first, which may turn the panel in place and veto later states.
 * GetRotateResultDicList then builds filtered rotated copies, and GetOptimalRotatePanel keeps the
 * best-scoring one. The input panel is changed along the way (flags, part panels, error fields),
 * so callers should use the returned object; RotatePanelForType6 is a lighter variant that weighs
 * only two states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHole;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using Obledex.Phoenix.Localization;
using netModel.netHole;

namespace netCore.RotatePanel
{
    /// <summary>
    /// The class holds no fields; all state lives on the CBasePanel passed in and on the shared
    /// parameter object.
    /// </summary>
    public class SixDrillPanelAutoRotateUtil
    {
        /// <summary>
        /// Returns either the input panel or a rotated copy built downstream, depending on the path
        /// taken, so the caller must replace its reference with the result.
        /// </summary>
        public static CBasePanel RotatePanel(Quadrant curQuadrant, double coorAngle, CBasePanel panel, Model.GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // Only this device type gets the top/bottom split; every other DeviceTypeAll value
            // rotates the panel as one piece.
            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面)
            {
                // The five-face path can still fall back to RotatePanelForNormal when the split
                // yields fewer than two parts.
                return RotatePanelForFiveFace(curQuadrant, coorAngle, panel, sixSideDrillParamUtil);
            }
            return RotatePanelForNormal(curQuadrant, coorAngle, panel, sixSideDrillParamUtil);
        }

        /// <summary>
        /// 分离 面零件
        /// </summary>
        /// <param name="panel">板件</param>
        /// <param name="paramStation">钻站全局参数</param>
        public static void CreateUpAndDownPartPanel(CBasePanel panel, Model.GlobalProcessParamUtil paramStation)
        {
            //定义分离出来的打穿面集合控制和upPart，downPart 控制
            List<CBaseHole> lstThroughFaceHole = new List<CBaseHole>();
            // These lists collect the output of the per-object utilities below and later become
            // the hole, slot and milling lists of both part panels, while the input panel keeps
            // its own lists.
            List<CBaseSlot> lstThroughFaceSlot = new List<CBaseSlot>();
            List<CBaseMilling> lstThroughFaceMilling = new List<CBaseMilling>();
            List<BaseCamObject> lstThroughFaceCamObj = new List<BaseCamObject>();

            //打穿面分离
            foreach (var ho in panel.Holes)
            {
                // Each hole may yield any number of items from ThroughHoleDisintergrate, and all
                // of them are appended; the milling and slot loops below follow the same pattern.
                // Other collections (locks, lamellos, oblique and door items) go through no
                // utility and reach the parts as deep-copied from the panel.
                lstThroughFaceHole.AddRange(CHoleUtil.ThroughHoleDisintergrate(ho, panel, paramStation));
            }
            foreach (var mi in panel.Millings)
            {
                lstThroughFaceMilling.AddRange(CMillingUtil.ThroughMillingDisintergrate(mi, panel, paramStation));
            }
            foreach (var sl in panel.Slots)
            {
                lstThroughFaceSlot.AddRange(CSlotUtil.ThroughSlotDisintergrate(sl, panel, paramStation));
            }

            // The copy is taken before the panel's part fields are reset, so it still carries
            // whatever UpPartPanel and DownPartPanel the panel had; those are cleared only on a
            // part that is actually attached below.
            CBasePanel unprocessPanel = ObjectHelper.DeepCopy(panel);
            //分离两个面板
            panel.HasUpPartPanel = false;
            panel.HasDownPartPanel = false;
            panel.UpPartPanel = null;
            panel.DownPartPanel = null;
            // DownPanel, which the five-face path sets after a successful split, is cleared as
            // well.
            panel.DownPanel = null;
            // Only holes, millings and slots are swapped for the expanded lists; the panel itself
            // keeps the unexpanded originals.
            unprocessPanel.Holes = lstThroughFaceHole;
            unprocessPanel.Millings = lstThroughFaceMilling;
            unprocessPanel.Slots = lstThroughFaceSlot;
            // This second copy has to be made after the list swap and before the RemoveAll calls
            // below: it becomes the bottom part and needs the full expanded set, including the
            // BOTTOM items the top part is about to lose.
            CBasePanel tempPanel= ObjectHelper.DeepCopy(unprocessPanel);

            //面板上半部分
            unprocessPanel.Holes.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            // As with holes, everything on BOTTOM goes, while items on TOP and on the side faces
            // stay on the top part.
            unprocessPanel.Slots.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            // Milling that outputs the contour stays on the top part even when it belongs to the
            // bottom side. The bottom part also receives it below, so contour milling goes
            // to both parts.
            unprocessPanel.Millings.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM&&!o.IsOutputShape);
            // ObliqueSlots, ObliqueHoles and the door collections are pruned for the top part as
            // well, and the existence check below only counts TOP items.
            unprocessPanel.ObjCollection.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.Lamellos.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.Locks.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.ObliqueSlots.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.ObliqueHoles.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.DoorGemels.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.DoorKeyHoles.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.DoorHandles.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            unprocessPanel.DoorHinges.RemoveAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            //具备可加工元素时，设置属性并赋值
            //单机简化后，添加上部和下部有可加工元素后才会翻转，避免单面板却有上下部
            if (unprocessPanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP&& !o.IsUnprocessed)
                || unprocessPanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)||
                unprocessPanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) ||
                unprocessPanel.Locks.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)||
                unprocessPanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)||
                unprocessPanel.ObjCollection.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)||
                unprocessPanel.ObliqueSlots.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)||
                unprocessPanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) ||
                unprocessPanel.DoorGemels.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) ||
                unprocessPanel.DoorKeyHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) ||
                unprocessPanel.DoorHandles.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) ||
                unprocessPanel.DoorHinges.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)
                )
            {
                // The part's own part fields are cleared so it never carries nested parts
                // inherited through the deep copy. Items marked IsUnprocessed stay in the lists
                // but do not count, so a top side holding only such items gets no top part.
                panel.HasUpPartPanel = true;
                unprocessPanel.UpPartPanel = null;
                unprocessPanel.HasUpPartPanel = false;
                unprocessPanel.HasDownPartPanel = false;
                unprocessPanel.DownPartPanel = null;
                panel.UpPartPanel = unprocessPanel;
            }

            //面板下半部分
            tempPanel.Holes = tempPanel.Holes.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.Slots = tempPanel.Slots.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            //下翻的时候，需要考虑是否有轮廓铣刀的情况
            tempPanel.Millings = tempPanel.Millings.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM || o.IsOutputShape);
            tempPanel.ObjCollection = tempPanel.ObjCollection.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.Lamellos = tempPanel.Lamellos.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.Locks = tempPanel.Locks.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.ObliqueSlots = tempPanel.ObliqueSlots.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.ObliqueHoles = tempPanel.ObliqueHoles.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.DoorGemels = tempPanel.DoorGemels.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.DoorKeyHoles = tempPanel.DoorKeyHoles.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.DoorHandles = tempPanel.DoorHandles.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);
            tempPanel.DoorHinges = tempPanel.DoorHinges.FindAll(o => o.OperatePlane == OperatePlaneFlags.BOTTOM);

            // Output-shape milling on TOP sits in the bottom part's milling list but is not
            // counted here, so a bottom part holding only that milling, or only IsUnprocessed
            // items, is not attached.
            if (tempPanel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed) 
                            || tempPanel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.Locks.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.ObjCollection.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.ObliqueSlots.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.ObliqueHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.DoorGemels.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.DoorKeyHoles.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.DoorHandles.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                            || tempPanel.DoorHinges.Exists(o => o.OperatePlane == OperatePlaneFlags.BOTTOM && !o.IsUnprocessed)
                )
            {
                // Same clearing as for the top part; only when this branch runs does the panel
                // receive a bottom part.
                panel.HasDownPartPanel = true;
                tempPanel.UpPartPanel = null;
                tempPanel.HasUpPartPanel = false;
                tempPanel.HasDownPartPanel = false;
                tempPanel.DownPartPanel = null;
                panel.DownPartPanel = tempPanel;

            }

        }

        /// <summary>
        /// Splits the work, then needs a valid state for each part. The top part's state is chosen
        /// by score; the bottom part's state is fixed by FiveSidePanelRotateMode and only has to be
        /// among its candidates. Every exit sets HasCreateUpAndDown, the error exits included.
        /// </summary>
        private static CBasePanel RotatePanelForFiveFace(Quadrant curQuadrant, double coorAngle, CBasePanel panel, Model.GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // Must run before JudgePanelEdge below, which turns UpPartPanel and DownPartPanel
            // along with the panel only when both exist.
            CreateUpAndDownPartPanel(panel, sixSideDrillParamUtil);
            // With one side or none to machine, the whole panel goes through the normal path with
            // its unexpanded lists; the part attached by the split, if any, stays on the input
            // panel.
            if (!(panel.HasDownPartPanel && panel.HasUpPartPanel))
            {
                panel.HasCreateUpAndDown = true;
                return RotatePanelForNormal(curQuadrant, coorAngle, panel, sixSideDrillParamUtil);
            }
            bool canFrontBack = true;
            bool canLeftRight = true;
            bool isFirstRotateForLongLength = false;
            if (panel.HasUpPartPanel && panel.HasDownPartPanel)
            {
                ///////////
                // 上翻面
                var unprocessedUpPanelRotatedPanels = new Dictionary<PanelRotateResultState, CBasePanel>();
                var unprocessedDownPanelRotatedPanels = new Dictionary<PanelRotateResultState, CBasePanel>();

                // JudgeLengthWith sets isFirstRotateForLongLength through ref; JudgePanelEdge uses
                // it to decide which EdgeFBLR fields are read as lengths and which as widths.
                RotateCommon.JudgeLengthWith(Math.PI * 1.5, curQuadrant, coorAngle, panel, sixSideDrillParamUtil, ref isFirstRotateForLongLength);
                bool isEdgeSpeciallyProcess = JudgePanelEdge(curQuadrant, coorAngle, panel, sixSideDrillParamUtil, isFirstRotateForLongLength, ref canFrontBack, ref canLeftRight);
               
                if (isEdgeSpeciallyProcess)//如果最小边在面上且附近，则板件不需旋转
                {
                    // Unlike the normal path, which accepts an edge-driven result and returns the
                    // panel, this path treats any true result as an error, even when
                    // JudgePanelEdge has already turned the panel and both parts in place.
                    panel.PanelError = true;
                    panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.EdgeNotAllowRotate", "封边信息限制，不能翻板加工");
                    panel.HasCreateUpAndDown = true;
                    return panel;
                }
                // Candidates for the top part are built from the part alone but with the whole
                // panel's edge vetoes: canFrontBack false removes 左右270度 and canLeftRight false
                // removes 水平180度.
                unprocessedUpPanelRotatedPanels = GetRotateResultDicList(curQuadrant, coorAngle, panel.UpPartPanel, sixSideDrillParamUtil, canFrontBack, canLeftRight);
                if (unprocessedUpPanelRotatedPanels.Count == 0)
                {
                    // The top part has no state that passes the filters, for example when its face
                    // set leaves the state list empty.
                    panel.PanelError = true;
                    panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.CanotFindRotate", "找不到合适的翻板路径");
                    panel.HasCreateUpAndDown = true;
                    return panel;
                }
                // Only the best top state is kept. The guards below accept it only if it is 开始 or
                // 左右180度, so a best top state of 水平180度 or 左右270度 ends in the error branch even
                // when other top states were valid.
                var secondUpPanelState = GetOptimalRotatePanel(curQuadrant, unprocessedUpPanelRotatedPanels, sixSideDrillParamUtil);

                //////////
                // 该板件有下部面板， 需要能得到第二次翻转状态
                // 第二次翻转后， 下板件可以上下翻转， 也可以左右翻转
                //下翻面
                if (isEdgeSpeciallyProcess)//如果最小边在面上且附近，则板件不需旋转
                {
                    panel.PanelError = true;
                    panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.EdgeNotAllowRotate", "封边信息限制，不能翻板加工");
                    panel.HasCreateUpAndDown = true;
                    return panel;
                }
                // The bottom part is not scored; its candidate set only has to contain the state
                // that FiveSidePanelRotateMode requires.
                unprocessedDownPanelRotatedPanels = GetRotateResultDicList(curQuadrant, coorAngle, panel.DownPartPanel, sixSideDrillParamUtil, canFrontBack, canLeftRight);
                if (unprocessedDownPanelRotatedPanels.Count == 0)
                {
                    panel.PanelError = true;
                    panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.CanotFindRotate", "找不到合适的翻板路径");
                    panel.HasCreateUpAndDown = true;
                    return panel;
                }
                // Example: FiveSidePanelRotateMode 1 with a best top state of 开始 needs 左右270度
                // among the bottom candidates; any other mode value needs 水平180度.
                if (secondUpPanelState == PanelRotateResultState.开始 && unprocessedUpPanelRotatedPanels.ContainsKey(PanelRotateResultState.开始)&& unprocessedDownPanelRotatedPanels.ContainsKey(sixSideDrillParamUtil.FiveSidePanelRotateMode == 1 ? PanelRotateResultState.左右270度 : PanelRotateResultState.水平180度))
                {
                    //move the up part panel
                    panel = RotateCommon.GetRotateAnglePanel(PanelRotateResultState.开始, curQuadrant, coorAngle, panel);
                    panel.HasUpPartPanel = true;
                    panel.HasDownPartPanel = true;
                    // The top part is the rotated copy already built in the candidate dictionary,
                    // not a fresh rotation of the split part.
                    panel.UpPartPanel = unprocessedUpPanelRotatedPanels[PanelRotateResultState.开始];

                    // In the 开始 branch, FiveSidePanelRotateMode 1 picks 左右270度, and the guard
                    // checked for the same state that is looked up below.
                    var downTurnState = PanelRotateResultState.水平180度;
                    //手动改成左前原点
                    if (sixSideDrillParamUtil.FiveSidePanelRotateMode == 1)
                    {
                        downTurnState = PanelRotateResultState.左右270度;
                    }

                    // DownPanel is derived from the whole panel as it stands after the top
                    // rotation, so the bottom turn is applied on top of the state chosen for the
                    // top.
                    panel.DownPartPanel = unprocessedDownPanelRotatedPanels[downTurnState];
                    panel.DownPanel = RotateCommon.GetRotateAnglePanel(downTurnState, curQuadrant, coorAngle, panel);
                    // Stores the mode value that selected downTurnState alongside the result.
                    panel.RotateModeForDown = sixSideDrillParamUtil.FiveSidePanelRotateMode;
                }
                else if (secondUpPanelState == PanelRotateResultState.左右180度 && unprocessedUpPanelRotatedPanels.ContainsKey(PanelRotateResultState.左右180度) && unprocessedDownPanelRotatedPanels.ContainsKey(sixSideDrillParamUtil.FiveSidePanelRotateMode == 1 ? PanelRotateResultState.左右270度 : PanelRotateResultState.水平180度))
                {
                    // Same as the 开始 branch, except the whole panel is first turned by 左右180度, so
                    // DownPanel combines that turn with the bottom state.
                    panel = RotateCommon.GetRotateAnglePanel(PanelRotateResultState.左右180度, curQuadrant, coorAngle, panel);
                    panel.HasUpPartPanel = true;
                    panel.HasDownPartPanel = true;
                    panel.UpPartPanel = unprocessedUpPanelRotatedPanels[PanelRotateResultState.左右180度];


                    // The guard required the same bottom state that is looked up here: the default
                    // 水平180度 whenever FiveSidePanelRotateMode is not 1, else 左右270度.
                    var downTurnState = PanelRotateResultState.水平180度;
                    //手动改成左前原点
                    if (sixSideDrillParamUtil.FiveSidePanelRotateMode == 1)
                    {
                        downTurnState = PanelRotateResultState.左右270度;
                    }

                    panel.DownPartPanel = unprocessedDownPanelRotatedPanels[downTurnState];
                    panel.DownPanel = RotateCommon.GetRotateAnglePanel(downTurnState, curQuadrant, coorAngle, panel);
                    panel.RotateModeForDown = sixSideDrillParamUtil.FiveSidePanelRotateMode;
                }
                else
                {
                    // There is no return here: the panel keeps its split parts and the error
                    // message, then falls through to set HasCreateUpAndDown like the successful
                    // branches.
                    panel.PanelError = true;
                    panel.PanelErrorMsg = Localizer.LS("NcMatrix.UI.CanotFindRotate", "找不到合适的翻板路径");
                }
            }
            panel.HasCreateUpAndDown = true;
            return panel;
        }

        /// <summary>
        /// Reads four edge values and decides whether the panel must be turned 180 degrees around
        /// Z, Y or X before candidates are built. A true result tells the caller to stop, and any
        /// turn already made is final. Otherwise the panel may still have been turned around Z,
        /// with canFrontBack or canLeftRight cleared to veto the matching candidate states.
        /// </summary>
        private static bool JudgePanelEdge(Quadrant curQuadrant, double coorAngle, CBasePanel panel,
            Model.GlobalProcessParamUtil sixSideDrillParamUtil, bool isFirstRotateForLongSideLength, ref bool canFrontBack, ref bool canLeftRight)
        {
            canFrontBack = true;
            canLeftRight = true;
            bool isEdgeSpeciallyProcess = false;
            // LEFT for 第一象限 and 第二象限, NEAR otherwise; the same rule picks the paw face elsewhere
            // in this class. Here it only reverses the direction of the two length comparisons.
            OperatePlaneFlags edgeCheckPlane = curQuadrant == Quadrant.第一象限 || curQuadrant == Quadrant.第二象限 ? OperatePlaneFlags.LEFT : OperatePlaneFlags.NEAR;
            // With this option off, nothing is read or turned: both flags stay true and the result
            // is false.
            if (sixSideDrillParamUtil.IsMaxEdgeNearPawAndLocation)
            {
                //获取前后左右边的长度： 需要机械手 赋值的地方 赋值
                bool isLowerRightLeftActionLimitWidth = false;//改变flags，更改该状态
                bool isMoreRightLeftActionLimitWidth = false;//不该边 出边
                // Exactly four comma-separated fields are needed; any other count skips all checks
                // and returns false.
                var edgeFBLRs = panel.EdgeFBLR.Split(',');
                if (edgeFBLRs.Length == 4)
                {
                    double length1 = 0;
                    double length2 = 0;
                    double width1 = 0;
                    double width2 = 0;
                    //判断判断机械手靠哪边，则顺延哪边的长度，按照3，4，1，2 的那个方式走
                    if (isFirstRotateForLongSideLength)
                    {
                        // With the long-side flag, fields 3, 2, 0 and 1 are read as length1,
                        // length2, width1 and width2; without it, fields 0, 1, 2 and 3. A field
                        // that does not parse becomes 0, because double.TryParse yields 0 on
                        // failure.
                        double.TryParse(edgeFBLRs[3], out length1);
                        double.TryParse(edgeFBLRs[2], out length2);
                        double.TryParse(edgeFBLRs[0], out width1);
                        double.TryParse(edgeFBLRs[1], out width2);
                    }
                    else
                    {
                        double.TryParse(edgeFBLRs[0], out length1);
                        double.TryParse(edgeFBLRs[1], out length2);
                        double.TryParse(edgeFBLRs[2], out width1);
                        double.TryParse(edgeFBLRs[3], out width2);
                    }
                    // The two width tests exclude each other and are both false when the widths
                    // are equal; the two length tests behave the same way. When the widths are
                    // equal and the lengths are equal as well, no branch is reached and the panel
                    // is left untouched.
                    isLowerRightLeftActionLimitWidth = width2 < width1;//判断当前机械手下的 左右 是否比 机械手 上下 小
                    var isLowerUpDownActionLimitWidth = width2 > width1; 

                    // Example, flag false, edgeCheckPlane LEFT, EdgeFBLR "2,0,1,0": length1 2,
                    // length2 0, width1 1, width2 0. Then width2 < width1 is true, length2 >
                    // length1 is false and length2 < length1 is true, so the second branch turns
                    // the panel 180 degrees around Y and returns true.
                    isMoreRightLeftActionLimitWidth = edgeCheckPlane == OperatePlaneFlags.NEAR ? length2 < length1 : length2 > length1;
                   
                    var isLowerUpDownActionLimitWidth1 = edgeCheckPlane == OperatePlaneFlags.NEAR ? length2 > length1 : length2 < length1;
                    if (isLowerRightLeftActionLimitWidth && isMoreRightLeftActionLimitWidth)///// 左右动作宽 小  左右 动作长度大
                    {
                        double targetAngle = Math.PI;
                        // fixCenter is computed from the panel size, the axis, the quadrant and
                        // the angle, and every RotatePanel call in this branch uses it.
                        Vector3 fixCenter = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width, panel.Thickness, curQuadrant, targetAngle);
                        CHoleMath.RotatePanel(panel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                        // The parts are turned only on a five-face device once both exist, so the
                        // normal path and one-sided splits turn the panel alone.
                        if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面 && panel.HasDownPartPanel && panel.HasUpPartPanel)
                        {

                            CHoleMath.RotatePanel(panel.UpPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                            CHoleMath.RotatePanel(panel.DownPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                        }
                        // The caller returns without building candidates.
                        isEdgeSpeciallyProcess = true;
                    }
                    else if (isLowerRightLeftActionLimitWidth && !isMoreRightLeftActionLimitWidth)//// 左右动作宽 小  左右 动作长度小
                    {
                        if (isLowerUpDownActionLimitWidth1)  //绕y轴180     ///// 上下动作长  与 附近夹爪大 
                        {
                            //前后夹边 且 夹持动作长度小时， 转180，夹左右边, 更换原点
                            double targetAngle = Math.PI;
                            Vector3 fixCenter = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitY, panel.Length, panel.Width, panel.Thickness, curQuadrant, targetAngle);
                            // Turned around Y rather than Z; as in the first branch, the result is
                            // final.
                            CHoleMath.RotatePanel(panel, targetAngle, Vector3.UnitY, coorAngle, fixCenter);
                            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面 && panel.HasDownPartPanel && panel.HasUpPartPanel)
                            {

                                CHoleMath.RotatePanel(panel.UpPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                                CHoleMath.RotatePanel(panel.DownPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                            }
                            isEdgeSpeciallyProcess = true;
                        }
                        else  ///// 上下动作长  与 附近夹爪小
                        {
                            // 左右两边有封边，左右动作宽位置小， 绕z旋转180度， 工作原点一样
                            double targetAngle = Math.PI;
                            Vector3 fixCenter = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width, panel.Thickness, curQuadrant, targetAngle);
                            CHoleMath.RotatePanel(panel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);
                            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面 && panel.HasDownPartPanel && panel.HasUpPartPanel)
                            {
                                CHoleMath.RotatePanel(panel.UpPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                                CHoleMath.RotatePanel(panel.DownPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                            }
                            // This turn does not end the search; it only removes 水平180度 from the
                            // candidates built afterwards from the turned panel.
                            canLeftRight = false;
                        }
                    }
                    else if (!isLowerRightLeftActionLimitWidth && isMoreRightLeftActionLimitWidth)////左右动作宽 大 左右动作长 大
                    {
                        if (isLowerUpDownActionLimitWidth)//绕x轴180     ///// 上下动作长   与  附近夹爪小
                        {
                            double targetAngle = Math.PI;
                            Vector3 fixCenter = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitX, panel.Length, panel.Width, panel.Thickness, curQuadrant, targetAngle);
                            // Turned around X; final, like the Y case.
                            CHoleMath.RotatePanel(panel, targetAngle, Vector3.UnitX, coorAngle, fixCenter);
                            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面 && panel.HasDownPartPanel && panel.HasUpPartPanel)
                            {
                                CHoleMath.RotatePanel(panel.UpPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                                CHoleMath.RotatePanel(panel.DownPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                            }
                            isEdgeSpeciallyProcess = true;
                        }
                        else   ///// 上下动作长   与  附近夹爪大
                        {
                            double targetAngle = Math.PI;
                            Vector3 fixCenter = RotateCommon.GetDeltaPtvFromRotateAxis(Vector3.UnitZ, panel.Length, panel.Width, panel.Thickness, curQuadrant, targetAngle);
                            CHoleMath.RotatePanel(panel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);
                            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面 && panel.HasDownPartPanel && panel.HasUpPartPanel)
                            {
                                CHoleMath.RotatePanel(panel.UpPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                                CHoleMath.RotatePanel(panel.DownPartPanel, targetAngle, Vector3.UnitZ, coorAngle, fixCenter);//绕z轴
                            }
                            // Likewise, this only removes 左右270度 from the later candidates.
                            canFrontBack = false;
                        }

                    }
                    else if (isLowerUpDownActionLimitWidth && isLowerUpDownActionLimitWidth1)////  //// 左右动作宽 大  左右动作长 小
                    {
                        // Widths and lengths both point the other way: no turn is made, but the
                        // result still tells the caller to stop.
                        isEdgeSpeciallyProcess = true;
                    }
                }
            }
            return isEdgeSpeciallyProcess;
        }

        /// <summary>
        /// Whole-panel path, also used as the five-face fallback. Returns the input object when
        /// JudgePanelEdge claims the panel or no candidate survives; otherwise returns the chosen
        /// rotated copy from the dictionary.
        /// </summary>
        private static CBasePanel RotatePanelForNormal(Quadrant curQuadrant, double coorAngle, CBasePanel panel, Model.GlobalProcessParamUtil sixSideDrillParamUtil)
        {

            bool canFrontBack = true;
            bool canLeftRight = true;
            bool isFirstRotateForLongSideLength = false;
            /////////
            RotateCommon.JudgeLengthWith(Math.PI * 1.5, curQuadrant, coorAngle, panel, sixSideDrillParamUtil, ref isFirstRotateForLongSideLength);
            // The panel returned here may already have been turned in place by JudgePanelEdge.
            if (JudgePanelEdge(curQuadrant, coorAngle, panel, sixSideDrillParamUtil, isFirstRotateForLongSideLength, ref canFrontBack, ref canLeftRight))//如果最小边在面上且附近，则板件不需旋转
            {
                return panel;
            }
///////////
            //获取可以旋转的结果的板件
            Dictionary<PanelRotateResultState, CBasePanel> RotateResultDicList = GetRotateResultDicList(curQuadrant, coorAngle, panel, sixSideDrillParamUtil, canFrontBack, canLeftRight);
            // With no candidate, the panel goes back in whatever state JudgePanelEdge left it, and
            // no error is set.
            if (RotateResultDicList.Count == 0)
            {
                return panel;
            }
            PanelRotateResultState optimalState = GetOptimalRotatePanel(curQuadrant, RotateResultDicList, sixSideDrillParamUtil);
            return RotateResultDicList[optimalState];
        }



        /// <summary>
        /// Skips edge checks, face analysis and PanelRotateType: it weighs 开始, plus 左右180度 when no
        /// slot is IsUnprocessed, then applies the same size and clamping filters and scoring as
        /// GetRotateResultDicList.
        /// </summary>
        public static CBasePanel RotatePanelForType6(Quadrant curQuadrant, double coorAngle, CBasePanel panel, Model.GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            var firstFithPawFace = curQuadrant == Quadrant.第一象限 || curQuadrant == Quadrant.第二象限 ? OperatePlaneFlags.LEFT : OperatePlaneFlags.NEAR;
            List<PanelRotateResultState> canRotateSate = new List<PanelRotateResultState>();//开始时就添加， 后续根据下一步决定

            #region 根据不同类型板件决定翻转方向
            canRotateSate.Add(PanelRotateResultState.开始);
            // One unprocessed slot is enough to limit the candidates to 开始.
            if (panel.Slots.Count(s => s.IsUnprocessed) < 1)
            {
                canRotateSate.Add(PanelRotateResultState.左右180度);
            }
            #endregion
            var isOutputShape = sixSideDrillParamUtil.IsOutputShape;

            double maxL = sixSideDrillParamUtil.MaxBoardLength;
            double minL = sixSideDrillParamUtil.MinBoardLength;
            double maxW = sixSideDrillParamUtil.MaxBoardWidth;
            double minW = sixSideDrillParamUtil.MinBoardWidth;
            double maxH = sixSideDrillParamUtil.MaxBoardHeight;
            double minH = sixSideDrillParamUtil.MinBoardHeight;
            // Runs on the input panel before any rotated copy is made, so every copy is built from
            // the panel as this call leaves it.
            CPanelUtil.ConstructPanelPreByFilterObj(panel, sixSideDrillParamUtil);
            var fixRange = sixSideDrillParamUtil.FixedLocationRange;
            Dictionary<PanelRotateResultState, CBasePanel> RotateResultDicList = new Dictionary<PanelRotateResultState, CBasePanel>();
            //////////
            foreach (var newState in canRotateSate)//////////
            {
                // The size window is tested on the unrotated panel, so the result is the same for
                // every state: either all candidates pass it or none do.
                if (panel.Length >= minL && panel.Length <= maxL && panel.Width >= minW && panel.Width <= maxW)
                {
                    // Each state gets its own rotated copy; rejected copies are simply dropped.
                    CBasePanel newpanel = RotateCommon.GetRotateAnglePanel(newState, curQuadrant, coorAngle, panel);
                    var containResult = true;
                    // In mode 1, one of the Y ranges that GetXZeroYRange returns for the rotated
                    // vertices must overlap FixedLocationRange, with 0.1 of slack at each end.
                    // Example: range (100, 300) and fixed range (300.05, 400) count as overlapping
                    // because 300 + 0.1 ≥ 300.05 and 100 − 0.1 ≤ 400.
                    if (sixSideDrillParamUtil.UsingFixLocation == 1)
                    {
                        var xZeroRanges = CPanelUtil.GetXZeroYRange(newpanel.Vertexes);
                        var isContainFixRange = false;
                        foreach (var range in xZeroRanges)
                        {//预留0.1的误差
                            if (range.Item1 - 0.1 <= fixRange.Item2 && range.Item2 + 0.1 >= fixRange.Item1)
                            {
                                isContainFixRange = true;
                                break;
                            }
                        }
                        containResult = isContainFixRange;
                    }
                    else if (sixSideDrillParamUtil.UsingFixLocation == 0)
                    {
                        // In mode 0 a state is rejected only when locating is not single-point and
                        // the active FAR length for the paw face is under 0.1; any other
                        // UsingFixLocation value accepts every state.
                        if (!sixSideDrillParamUtil.IsMovableLocationSinglePoint && CPanelUtil.GetActiveLengthPawFace(firstFithPawFace, newpanel, OperatePlaneFlags.FAR) < 0.1)
                        {
                            containResult = false;
                        }
                    }
                    if (containResult)
                    {
                        // Only states that pass both filters enter the dictionary used for
                        // scoring.
                        RotateResultDicList.Add(newState, newpanel);
                    }
                }
            }
            // If no orientation passes the filters, the panel is returned unchanged. A single
            // accepted state is returned as it stands.
            if (RotateResultDicList.Count == 0)
            {
                return panel;
            }
            var optimalState = GetOptimalRotatePanel(curQuadrant, RotateResultDicList, sixSideDrillParamUtil);
            return RotateResultDicList[optimalState];
        }

        /// <summary>
        /// Picks the state whose rotated panel scores highest in GetMachineScores. The dictionary
        /// must not be empty, because indexing the sorted list at zero would throw; every caller
        /// returns early on an empty result.
        /// </summary>
        private static PanelRotateResultState GetOptimalRotatePanel(Quadrant curQuadrant, Dictionary<PanelRotateResultState, CBasePanel> secondPanelRotateResults, Model.GlobalProcessParamUtil sixSideDrillParamUtil)
        {
            // A single candidate is returned without scoring, so the tool lookups below are
            // skipped.
            if (secondPanelRotateResults.Keys.Count == 1)
            {
                return secondPanelRotateResults.Keys.FirstOrDefault();
            }
            OperatePlaneFlags pawFace = curQuadrant == Quadrant.第一象限 || curQuadrant == Quadrant.第二象限 ? OperatePlaneFlags.LEFT : OperatePlaneFlags.NEAR;
            // These tool and axis-limit values depend only on the quadrant and the parameters, so
            // they are fetched once and shared by every candidate's score.
            var spinderDisYNearPaw = ToolsUtil.GetSpinderDisYNearPaw(pawFace, CTool.Tools, OperatePlaneFlags.BOTTOM);
            var downSpindleZOff = ToolsUtil.GetDownSpindleZOff(CTool.Tools, OperatePlaneFlags.BOTTOM); //下锯零点 下传动负向机械限位
            var downZLimit = Util.ToolsLimitHelper.GetZPlusLimit(sixSideDrillParamUtil.Z2AxisID, sixSideDrillParamUtil.CurWorkArea);

            var rotateResultScore = new Dictionary<PanelRotateResultState, double>();
            foreach (var pairs in secondPanelRotateResults)
            {
                // Each score combines the candidate's rotated panel with MainSafeDistance,
                // SMainYSafeDistance, PressSafeDistance and the tool values above.
                var score = CPanelUtil.GetMachineScores(pawFace, pairs.Value, sixSideDrillParamUtil.MainSafeDistance, sixSideDrillParamUtil.SMainYSafeDistance, sixSideDrillParamUtil.PressSafeDistance, spinderDisYNearPaw, downSpindleZOff, downZLimit, sixSideDrillParamUtil);
                rotateResultScore.Add(pairs.Key, score);
            }
            // OrderByDescending is stable, so equal scores resolve to the candidate enumerated
            // first from the dictionary.
            return rotateResultScore.OrderByDescending(t => t.Value).ToList()[0].Key;
        }

        /// <summary>
        /// Face availability from GetFacesNoGap sets an initial state list for the paw face. The
        /// edge vetoes, the five-face TOP check and PanelRotateType then remove states, and each
        /// survivor is rotated and kept only if it passes the size and clamping filters. Returns an
        /// empty dictionary when nothing survives.
        /// </summary>
        private static Dictionary<PanelRotateResultState, CBasePanel> GetRotateResultDicList(Quadrant curQuadrant, double coorAngle, CBasePanel panel, Model.GlobalProcessParamUtil sixSideDrillParamUtil, bool canFrontBack, bool canLeftRight)
        {
            OperatePlaneFlags curPawFace = curQuadrant == Quadrant.第一象限 || curQuadrant == Quadrant.第二象限 ? OperatePlaneFlags.LEFT : OperatePlaneFlags.NEAR;


            var useAltaMainMode = false;
            // Indexed below by NEAR, LEFT, RIGHT and FAR, so the dictionary must hold all four
            // keys.
            var faces = RotateCommon.GetFacesNoGap(panel);

            #region 先预判前后面是否应该为true
            // When NEAR or LEFT is unavailable, a face is switched on if its active length is long
            // enough, and useAltaMainMode is raised so that PanelRotateType 2 later acts like type
            // 1.
            if (!faces[OperatePlaneFlags.NEAR] || !faces[OperatePlaneFlags.LEFT])
            {
                useAltaMainMode = true;
                // Half of PawLength is passed twice to each GetActiveLengthPawFace call and also
                // caps the tolerance.
                var twoHeadDistance = sixSideDrillParamUtil.PawLength / 2;
                var pawFaceDis = CPanelUtil.GetActiveLengthPawFace(curPawFace, panel, OperatePlaneFlags.NEAR, twoHeadDistance, twoHeadDistance); 
                var leftRightDis = CPanelUtil.GetActiveLengthPawFace(curPawFace, panel, OperatePlaneFlags.LEFT, twoHeadDistance, twoHeadDistance);
                // Example: PawLength 200 gives twoHeadDistance 100; with pawFaceDis 800 and
                // leftRightDis 820 the tolerance is min(40, 100) = 40, so 800 > 780 sets NEAR and
                // 800 < 860 sets LEFT. Lengths within the tolerance of each other enable both
                // faces.
                var tolerance = Math.Min(pawFaceDis * 0.05, twoHeadDistance);
                if (pawFaceDis > leftRightDis - tolerance || (pawFaceDis > 1000 && pawFaceDis > panel.Length * 0.6))//长度大于规定要求才使用大板件模式
                {
                    // Either clause sets NEAR. Example: with Length 2000 and pawFaceDis 1300, the
                    // values 1300 > 1000 and 1300 > 1200 set it even when leftRightDis is far
                    // larger.
                    faces[OperatePlaneFlags.NEAR] = true;
                }
                if ((leftRightDis > 1000 && leftRightDis > panel.Length * 0.6) || pawFaceDis < (leftRightDis + tolerance))//长度大于规定要求才使用大板件模式
                {
                    // LEFT mirrors the NEAR rule with the two lengths swapped.
                    faces[OperatePlaneFlags.LEFT] = true;
                }
            }
            #endregion

            List<PanelRotateResultState> canRotateSate = new List<PanelRotateResultState>();//开始时就添加， 后续根据下一步决定
            // Branches match on how many faces are true. Combinations not listed, such as RIGHT
            // alone, FAR alone or RIGHT with FAR, add no state and leave the result empty.
            int count = faces.Count(f => f.Value);
            if (count == 1)
            {
                // Example: with only NEAR available and the paw on NEAR, the candidates are 开始 and
                // 水平180度; with the paw on LEFT they become 左右180度 and 左右270度. LEFT alone gives the
                // opposite pairs.
                if (faces[OperatePlaneFlags.NEAR])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                }
                if (faces[OperatePlaneFlags.LEFT])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                }
            }
            else if (count == 2)
            {
                if (faces[OperatePlaneFlags.NEAR] && faces[OperatePlaneFlags.RIGHT])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                }
                else if (faces[OperatePlaneFlags.LEFT] && faces[OperatePlaneFlags.RIGHT])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                }
                else if (faces[OperatePlaneFlags.LEFT] && faces[OperatePlaneFlags.FAR])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                }
                else if (faces[OperatePlaneFlags.NEAR] && faces[OperatePlaneFlags.FAR])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }

                }
                else if(faces[OperatePlaneFlags.NEAR] && faces[OperatePlaneFlags.LEFT])
                {
                    // NEAR and LEFT together allow all four states whatever the paw face.
                    canRotateSate.Add(PanelRotateResultState.开始);
                    canRotateSate.Add(PanelRotateResultState.左右180度);
                    canRotateSate.Add(PanelRotateResultState.水平180度);
                    canRotateSate.Add(PanelRotateResultState.左右270度);
                }
            }
            else if (count == 3)
            {
                // Without RIGHT or without FAR, all four states are allowed; without NEAR or
                // without LEFT, the choice falls back to the single-face pairs.
                if (!faces[OperatePlaneFlags.RIGHT])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                }
                else if (!faces[OperatePlaneFlags.NEAR])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                }
                else if (!faces[OperatePlaneFlags.FAR])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                }
                else if (!faces[OperatePlaneFlags.LEFT])
                {
                    if (curPawFace == OperatePlaneFlags.NEAR)
                    {
                        canRotateSate.Add(PanelRotateResultState.开始);
                        canRotateSate.Add(PanelRotateResultState.水平180度);
                    }
                    else
                    {
                        canRotateSate.Add(PanelRotateResultState.左右180度);
                        canRotateSate.Add(PanelRotateResultState.左右270度);
                    }
                }
            }
            else if (count == 4 || count == 0)
            {
                // All faces available, or none, leaves every state open to the later filters.
                canRotateSate.Add(PanelRotateResultState.开始);
                canRotateSate.Add(PanelRotateResultState.左右180度);
                canRotateSate.Add(PanelRotateResultState.水平180度);
                canRotateSate.Add(PanelRotateResultState.左右270度);
            }
            // Vetoes set by JudgePanelEdge; removing a state that is not in the list does nothing.
            if (!canFrontBack)
            {
                canRotateSate.Remove(PanelRotateResultState.左右270度);
            }
            if (!canLeftRight)
            {
                canRotateSate.Remove(PanelRotateResultState.水平180度);
            }

            
            // On a five-face device, a panel with TOP work keeps only 开始 and 左右180度, and any other
            // panel keeps only 水平180度 and 左右270度. Only holes, slots, lamellos, locks, millings and
            // the object collection are checked here.
            if (sixSideDrillParamUtil.DeviceTypeAll == netG.DeviceTypeEnum.钻五面)
            {////这部分是因为后续代码 ConstructPanelPre 里面会重新赋值Upper
                if (panel.Holes.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)
                            || panel.Slots.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) || panel.Lamellos.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)
                            || panel.Locks.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed) || panel.Millings.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)
                            || panel.ObjCollection.Exists(o => o.OperatePlane == OperatePlaneFlags.TOP && !o.IsUnprocessed)
                    )
                {
                    //若存在正面任务 ， 则翻面状态不可用
                    if (canRotateSate.Contains(PanelRotateResultState.水平180度))
                    {
                        canRotateSate.Remove(PanelRotateResultState.水平180度);
                    }
                    if (canRotateSate.Contains(PanelRotateResultState.左右270度))
                    {
                        canRotateSate.Remove(PanelRotateResultState.左右270度);
                    }
                }
                else
                {
                    //若不存在正面任务 ， 则不翻面状态不可用
                    if (canRotateSate.Contains(PanelRotateResultState.开始))
                    {
                        canRotateSate.Remove(PanelRotateResultState.开始);
                    }
                    if (canRotateSate.Contains(PanelRotateResultState.左右180度))
                    {
                        canRotateSate.Remove(PanelRotateResultState.左右180度);
                    }
                }

            }


            #region  从配置中直接筛选出了可以用的优化模式
            // PanelRotateType 1, or type 2 when useAltaMainMode was raised, leaves only 开始; type 4
            // keeps 开始 and 左右180度; any other value changes nothing.
            if (sixSideDrillParamUtil.PanelRotateType == 1 || (useAltaMainMode && sixSideDrillParamUtil.PanelRotateType == 2))
            {
                if (canRotateSate.Contains(PanelRotateResultState.左右180度))
                {
                    canRotateSate.Remove(PanelRotateResultState.左右180度);
                }
                if (canRotateSate.Contains(PanelRotateResultState.左右270度))
                {
                    canRotateSate.Remove(PanelRotateResultState.左右270度);
                }
                if (canRotateSate.Contains(PanelRotateResultState.水平180度))
                {
                    canRotateSate.Remove(PanelRotateResultState.水平180度);
                }
            }
            else if (sixSideDrillParamUtil.PanelRotateType == 4)
            {
                if (canRotateSate.Contains(PanelRotateResultState.水平180度))
                {
                    canRotateSate.Remove(PanelRotateResultState.水平180度);
                }
                if (canRotateSate.Contains(PanelRotateResultState.左右270度))
                {
                    canRotateSate.Remove(PanelRotateResultState.左右270度);
                }
            }
            #endregion
            var isOutputShape = sixSideDrillParamUtil.IsOutputShape;

            double maxL = sixSideDrillParamUtil.MaxBoardLength;
            double minL = sixSideDrillParamUtil.MinBoardLength;
            double maxW = sixSideDrillParamUtil.MaxBoardWidth;
            double minW = sixSideDrillParamUtil.MinBoardWidth;
            double maxH = sixSideDrillParamUtil.MaxBoardHeight;
            double minH = sixSideDrillParamUtil.MinBoardHeight;
            // Called after the TOP check above and before any rotated copy is built, so each copy
            // reflects what this call did to the input panel.
            CPanelUtil.ConstructPanelPreByFilterObj(panel, sixSideDrillParamUtil);
            var fixRange = sixSideDrillParamUtil.FixedLocationRange;
            Dictionary<PanelRotateResultState, CBasePanel> RotateResultDicList = new Dictionary<PanelRotateResultState, CBasePanel>();

            foreach (var newState in canRotateSate)
            {
                var newfaces1 = GetRotateFaceRegular(newState, faces);//旋转后的四个方向的面是否可用
                // As in RotatePanelForType6, the size window is tested on the unrotated panel and
                // so passes or fails every state alike.
                if (panel.Length >= minL && panel.Length <= maxL && panel.Width >= minW && panel.Width <= maxW )
                {
                        CBasePanel newpanel = RotateCommon.GetRotateAnglePanel(newState, curQuadrant, coorAngle, panel);
                        var containResult = true;
                        // Same clamping filters as RotatePanelForType6: in mode 1 the range must
                        // overlap FixedLocationRange within 0.1, and in mode 0 the active FAR
                        // length must be at least 0.1 unless locating is single-point.
                        if (sixSideDrillParamUtil.UsingFixLocation == 1)
                        {
                            var xZeroRanges = CPanelUtil.GetXZeroYRange(newpanel.Vertexes);
                            var isContainFixRange = false;//当前中心夹爪
                            foreach (var range in xZeroRanges)
                            {//预留0.1的误差
                                if (range.Item1 - 0.1 <= fixRange.Item2 && range.Item2 + 0.1 >= fixRange.Item1)
                                {
                                    isContainFixRange = true;
                                    break;
                                }
                            }
                            containResult = isContainFixRange;
                        }
                        else if (sixSideDrillParamUtil.UsingFixLocation == 0)
                        {
                            if (!sixSideDrillParamUtil.IsMovableLocationSinglePoint && CPanelUtil.GetActiveLengthPawFace(curPawFace, newpanel, OperatePlaneFlags.FAR) < 0.1)
                            {
                                containResult = false;
                            }
                        }

                        if (containResult)
                        {
                            // The branches above never add a state twice, so Add never meets a
                            // duplicate key.
                            RotateResultDicList.Add(newState, newpanel);
                        }
                }
            }


            // May be empty; callers check the count before scoring.
            return RotateResultDicList;
        }

        /// <summary>
        /// Remaps face availability to where each face lies after a state's turn. The input must
        /// hold NEAR, LEFT, RIGHT and FAR, or the indexer throws.
        /// </summary>
        private static Dictionary<OperatePlaneFlags, bool> GetRotateFaceRegular(PanelRotateResultState newState, Dictionary<OperatePlaneFlags, bool> oldFaceRegular)
        {
            Dictionary<OperatePlaneFlags, bool> newFaceRegular = new Dictionary<OperatePlaneFlags, bool>();
            switch (newState)
            {
                // Every face moves: FAR to RIGHT, LEFT to NEAR, RIGHT to FAR, NEAR to LEFT.
                // Example: NEAR and FAR true with LEFT and RIGHT false becomes RIGHT and LEFT true
                // with NEAR and FAR false.
                case PanelRotateResultState.左右180度:
                    {
                        newFaceRegular.Add(OperatePlaneFlags.RIGHT, oldFaceRegular[OperatePlaneFlags.FAR]);
                        newFaceRegular.Add(OperatePlaneFlags.NEAR, oldFaceRegular[OperatePlaneFlags.LEFT]);
                        newFaceRegular.Add(OperatePlaneFlags.FAR, oldFaceRegular[OperatePlaneFlags.RIGHT]);
                        newFaceRegular.Add(OperatePlaneFlags.LEFT, oldFaceRegular[OperatePlaneFlags.NEAR]);
                    }
                    break;

                // RIGHT and FAR swap; NEAR and LEFT stay.
                case PanelRotateResultState.水平180度:
                    {
                        newFaceRegular.Add(OperatePlaneFlags.RIGHT, oldFaceRegular[OperatePlaneFlags.FAR]);
                        newFaceRegular.Add(OperatePlaneFlags.NEAR, oldFaceRegular[OperatePlaneFlags.NEAR]);
                        newFaceRegular.Add(OperatePlaneFlags.FAR, oldFaceRegular[OperatePlaneFlags.RIGHT]);
                        newFaceRegular.Add(OperatePlaneFlags.LEFT, oldFaceRegular[OperatePlaneFlags.LEFT]);
                    }
                    break;
                // NEAR and LEFT swap; RIGHT and FAR stay.
                case PanelRotateResultState.左右270度:
                    {
                        newFaceRegular.Add(OperatePlaneFlags.RIGHT, oldFaceRegular[OperatePlaneFlags.RIGHT]);
                        newFaceRegular.Add(OperatePlaneFlags.NEAR, oldFaceRegular[OperatePlaneFlags.LEFT]);
                        newFaceRegular.Add(OperatePlaneFlags.FAR, oldFaceRegular[OperatePlaneFlags.FAR]);
                        newFaceRegular.Add(OperatePlaneFlags.LEFT, oldFaceRegular[OperatePlaneFlags.NEAR]);
                    }
                    break;
                // 开始 and any unlisted state return the input dictionary itself, not a copy, so
                // changing the result changes the caller's dictionary.
                case PanelRotateResultState.开始:
                default:
                    return oldFaceRegular;
            }
            return newFaceRegular;
        }
    }
}
