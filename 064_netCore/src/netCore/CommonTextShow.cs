using System.Windows.Forms;
using Obledex.Phoenix.Localization;
using netCore;
using netModel.Enum;
using netModel.Attachment;
using netModel.netG;
using netHoleModel;

namespace netCore {
    /// <summary>
    /// 共用的显示文本
    /// </summary>
    public class CommonTextShow {

        /// <summary>
        /// Builds the label for how a sub-panel is placed: the sub-panel word, a colon, then the
        /// localized parts for symmetry, overturn, rotation direction and angle. Each Localizer.LS
        /// call takes a resource key and the Chinese text used as its fallback. Keys are shared
        /// with other screens, so renaming a key changes text elsewhere too.
        /// </summary>
        public static string GetTextForSubPanel(RotatePanelEnum rotatetype) {
            // Every result starts with the localized sub-panel word and a colon. Each branch then
            // appends its fragments with no spaces between them, so word order and separators rest
            // entirely on the translated texts.
            string text1 = Localizer.LS("MatrixControl.SubPanelName", "子板") + ":";
            // The branches compare one value against distinct enum members, so at most one branch
            // runs. A value matching none of them returns only the prefix and colon.
            if (rotatetype == RotatePanelEnum.Default) {
                text1 += Localizer.LS("netMap.UI.Default", "默认");
            } else if (rotatetype == RotatePanelEnum.Symmetry) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("netMap.UI.Default", "默认");
            } else if (rotatetype == RotatePanelEnum.Rotate90) {
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                // Appending an int to a string uses its decimal text, so this adds "90" right
                // after the rotate word, e.g. prefix, colon, clockwise, rotate, "90". No degree
                // sign or unit is added.
                text1 += 90;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate90) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 90;
            } else if (rotatetype == RotatePanelEnum.Rotate180) {
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 180;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate180) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 180;
            } else if (rotatetype == RotatePanelEnum.Rotate270) {
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 270;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate270) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 270;
            } else if (rotatetype == RotatePanelEnum.OverTurn) {
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurn) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate90) {
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 90;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate90) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 90;
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate180) {
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 180;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate180) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 180;
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate270) {
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 270;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate270) {
                text1 += Localizer.LS("netMap.UI.Symmetry", "对称");
                text1 += Localizer.LS("MatrixControl.LeftRight", "左右");
                text1 += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                text1 += Localizer.LS("MatrixControl.Rotate", "旋转");
                text1 += 270;
            }
            // The text always holds at least the sub-panel prefix and colon, so it is never empty.
            return text1;
        }

        /// <summary>
        /// Maps a machining style to its display name by joining one to three localized fragments,
        /// e.g. the closer text plus the wide-slot text plus the clear-angle text. Styles not
        /// listed return an empty string, so callers should be ready for an empty name.
        /// </summary>
        public static string GetShowNameFromMachineStyle(MachineStyleEnum styleEnum) {
            string str = "";
            switch (styleEnum) {
                // LineH and LineHO share one name, so the two cannot be told apart from this text
                // alone.
                case MachineStyleEnum.LineH:
                case MachineStyleEnum.LineHO:
                    str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    break;
                case MachineStyleEnum.LineHU:
                    str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    // The "Up" and "Down" suffixes are fixed English literals, not localized keys.
                    str += "Up";
                    break;
                // This version never looks at a base style. The lock or hinge prefix is added only
                // by GetTextForMachineSort.
                case MachineStyleEnum.LineHD:
                    str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    str += "Down";
                    break;
                case MachineStyleEnum.LineV:
                    str += Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
                    break;
                case MachineStyleEnum.HoleObliqueHole:
                    str += Localizer.LS("MatrixControl.UI.ObliqueHole", "斜孔");
                    break;
                case MachineStyleEnum.SlotObliqueSlot:
                    str += Localizer.LS("NcMatrix.UI.ObliqueSlot", "斜槽");
                    break;
                case MachineStyleEnum.StretchDoorHandle:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleClearEdge:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.ClearEdge", "清边");
                    break;
                // This style shows the same text as StretchDoorHandle. Only the suffixed variants
                // below add a second fragment.
                case MachineStyleEnum.StretchDoorHandleSmallSide:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInnerMount:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.HandleSlotInner", "内嵌槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideNarrow:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("MatrixControl.UI.NarrowSlot", "窄槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleSideSlot", "边槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorOne2OneFix:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorGemelBigHole", "大孔");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2_Min:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorGemelSmallHole", "引孔");
                    break;
                // The two DoorOne2OneEx styles show the same key-hole text, so their names cannot
                // be told apart in the list.
                case MachineStyleEnum.DoorOne2OneEx:
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx2:
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                // The plain hinge style reads the DoorHinge key, while the variants below read
                // DoorHingeNomal. Both have the same fallback but are separate resource entries,
                // so a translation of one does not change the other.
                case MachineStyleEnum.NomalHinge:
                    str += Localizer.LS("NcMatrix.UI.DoorHinge", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                // The inner variant shows the same text as the base hinge name, with no extra
                // fragment.
                case MachineStyleEnum.NomalHingeInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeExC:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                // This style shows the same text as NomalHingeExC, since neither adds an inner
                // fragment.
                case MachineStyleEnum.NomalHingeExCInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeInnerMilling:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.InvisibleHinge:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeSlot2:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot2", "二层内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    // The wide-slot fragment comes from the DoorHandleWideSlot key even for
                    // hinges, closers and door cores. Changing that translation changes all of
                    // them.
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.InvisibleHingeExCWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.InvisibleHingeExCInMilWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeExc:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                // The StepHinge*2 and *Ex styles below use the normal-hinge text rather than the
                // step-hinge text, so their names match the NomalHinge family, not StepHinge.
                case MachineStyleEnum.StepHingeInnerSlot2:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeSlotExAngle:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlotEx:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.Closer:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    break;
                case MachineStyleEnum.CloserAsymmetricIn:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    break;
                case MachineStyleEnum.CloserAsymmetricOut:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.CloserWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.CloserWideSlotExc:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserWideSlotInner:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarth:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.HingeHeavenEarth:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    break;
                case MachineStyleEnum.HingeHeavenEarthSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.Lamello:
                    str += Localizer.LS("NcMatrix.UI.Lamello", "拉米诺");
                    break;
                case MachineStyleEnum.Lock:
                    str += Localizer.LS("NcMatrix.UI.Lock", "乐扣");
                    break;
                case MachineStyleEnum.Groove:
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.Contour:
                    str += Localizer.LS("NcMatrix.UI.Milling", "铣型");
                    break;
                case MachineStyleEnum.InnerMill:
                    str += Localizer.LS("NcMatrix.UI.InnerCraft", "内嵌工艺");
                    break;
                case MachineStyleEnum.ContourEx:
                    str += Localizer.LS("NcMatrix.UI.MillingClearEdge", "铣型清角");
                    break;
                case MachineStyleEnum.Universal:
                    str += Localizer.LS("NcMatrix.UI.UniversalSlot", "万向槽");
                    break;
                case MachineStyleEnum.DoorStraightener:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    break;
                case MachineStyleEnum.DoorStraightenerHole:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("MatrixControl.UI.Hole", "孔");
                    break;
                case MachineStyleEnum.DoorStraightenerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorStraightenerInnerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                // This style shows the same text as DoorStraightenerSlot.
                case MachineStyleEnum.DoorStraightenerflexibility:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorCore:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    break;
                case MachineStyleEnum.DoorCoreJaggedHole:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RunWayHole", "跑道孔");
                    break;
                case MachineStyleEnum.DoorCoreSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    break;
                case MachineStyleEnum.DoorCoreSlotInner:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreRoundHole:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.CircleHole", "圆孔");
                    break;
                case MachineStyleEnum.DoorCoreInnerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                // Both lock styles fall through to one shared name.
                case MachineStyleEnum.DoorCoreLock1:
                case MachineStyleEnum.DoorCoreLock2:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                // This style shows the same text as DoorCoreLabel.
                case MachineStyleEnum.DoorCoreLabel2:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreWideSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotInner:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    str += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT2:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1:
                    // The L-type name is two keys joined by "+" inside one append, where the T
                    // type uses a single key. Both parts must be translated for the name to read
                    // correctly.
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    str += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1_2:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    break;
                case MachineStyleEnum.SkeletalLineForLines:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineForLines", "线条");
                    break;
                case MachineStyleEnum.SkeletalLineForBoard:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMin:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    // The axis suffixes "Y-", "Y+", "X-" and "X+" are literals added after the
                    // board text and are not localized.
                    str += "Y-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMax:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "Y+";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMin:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "X-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMax:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "X+";
                    break;
                case MachineStyleEnum.WindowBlind:
                    str += Localizer.LS("MatrixControl.UI.WindowBlind", "百叶窗");
                    break;
                case MachineStyleEnum.WaistDowelSlot:
                    str += Localizer.LS("MatrixControl.UI.WaistDowel", "腰圆榫");
                    break;
                case MachineStyleEnum.DovetailSlot:
                    str += Localizer.LS("NcMatrix.UI.Dovetail", "燕尾榫");
                    break;
                case MachineStyleEnum.DoorCoreTenonKnife:
                    str += Localizer.LS("MatrixControl.UI.TenonJointKnife", "榫合刀");
                    break;
                case MachineStyleEnum.CustomDiagram:
                    str += Localizer.LS("MatrixControl.UI.CustomDiagram", "自定义图形");
                    break;
                case MachineStyleEnum.Hole:
                    // This text comes from a key in the netG group, outside the NcMatrix and
                    // MatrixControl groups used elsewhere here.
                    str += Localizer.LS("netG.DoorHoleName", "型孔");
                    break;
            }
            // An unlisted style returns an empty string, so callers must handle an empty name.
            return str;
        }

        /// <summary>
        /// 根据加工方式获取显示名称
        /// </summary>
        public static string GetTextForMachineSort(MachingSortEntity sortEntity) {
            // An unlisted style leaves this empty, so the result is only the index digits when
            // SortIndex is positive, and empty otherwise.
            string str = "";
            // This switch mirrors the one in GetShowNameFromMachineStyle style by style. Only
            // LineHU and LineHD differ, because they read BaseStyle as well. A new
            // MachineStyleEnum member needs a case in both methods, or one view shows it with an
            // empty name and the other without.
            switch (sortEntity.MachineStyle) {
                case MachineStyleEnum.LineH:
                case MachineStyleEnum.LineHO:
                    str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    break;
                // The braces only give this case its own scope. The break inside them still ends
                // the switch.
                case MachineStyleEnum.LineHU: {
                        // A Lock base style puts the door-lock text in front of the vertical-hole
                        // text, and a Gemel base style puts the hinge text there. Any other base
                        // style gets no prefix. The prefix comes first, so a Gemel LineHU reads
                        // hinge text, vertical-hole text, then "Up".
                        if (sortEntity.BaseStyle == CamObjectType.Lock)
                            str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                        else if (sortEntity.BaseStyle == CamObjectType.Gemel)
                            str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                        str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                        // "Up" is a literal and is never localized, so it shows the same in every
                        // language.
                        str += "Up";
                        break;
                    }
                case MachineStyleEnum.LineHD: {
                        // Same base-style prefix rule as the LineHU case, with "Down" as the fixed
                        // suffix instead of "Up".
                        if (sortEntity.BaseStyle == CamObjectType.Lock)
                            str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                        else if (sortEntity.BaseStyle == CamObjectType.Gemel)
                            str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                        str += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                        // "Down" is a literal and is never localized.
                        str += "Down";
                        break;
                    }
                case MachineStyleEnum.LineV:
                    str += Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
                    break;
                case MachineStyleEnum.HoleObliqueHole:
                    str += Localizer.LS("MatrixControl.UI.ObliqueHole", "斜孔");
                    break;
                case MachineStyleEnum.SlotObliqueSlot:
                    str += Localizer.LS("NcMatrix.UI.ObliqueSlot", "斜槽");
                    break;
                case MachineStyleEnum.StretchDoorHandle:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleClearEdge:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.ClearEdge", "清边");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSide:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInnerMount:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.HandleSlotInner", "内嵌槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideNarrow:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("MatrixControl.UI.NarrowSlot", "窄槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleSideSlot", "边槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorOne2OneFix:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorGemelBigHole", "大孔");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2_Min:
                    str += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorGemelSmallHole", "引孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx:
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx2:
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.NomalHinge:
                    str += Localizer.LS("NcMatrix.UI.DoorHinge", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.NomalHingeInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeExC:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeExCInner:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeInnerMilling:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.InvisibleHinge:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeSlot2:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot2", "二层内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.InvisibleHingeExCWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.InvisibleHingeExCInMilWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeExc:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot2:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeSlotExAngle:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlotEx:
                    str += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    str += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.Closer:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    break;
                case MachineStyleEnum.CloserAsymmetricIn:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    break;
                case MachineStyleEnum.CloserAsymmetricOut:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.CloserWideSlot:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.CloserWideSlotExc:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserWideSlotInner:
                    str += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarth:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.HingeHeavenEarth:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    break;
                case MachineStyleEnum.HingeHeavenEarthSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlot:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.Lamello:
                    str += Localizer.LS("NcMatrix.UI.Lamello", "拉米诺");
                    break;
                case MachineStyleEnum.Lock:
                    str += Localizer.LS("NcMatrix.UI.Lock", "乐扣");
                    break;
                case MachineStyleEnum.Groove:
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.Contour:
                    str += Localizer.LS("NcMatrix.UI.Milling", "铣型");
                    break;
                case MachineStyleEnum.InnerMill:
                    str += Localizer.LS("NcMatrix.UI.InnerCraft", "内嵌工艺");
                    break;
                case MachineStyleEnum.ContourEx:
                    str += Localizer.LS("NcMatrix.UI.MillingClearEdge", "铣型清角");
                    break;
                case MachineStyleEnum.Universal:
                    str += Localizer.LS("NcMatrix.UI.UniversalSlot", "万向槽");
                    break;
                case MachineStyleEnum.DoorStraightener:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    break;
                case MachineStyleEnum.DoorStraightenerHole:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("MatrixControl.UI.Hole", "孔");
                    break;
                case MachineStyleEnum.DoorStraightenerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorStraightenerInnerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorStraightenerflexibility:
                    str += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    str += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorCore:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    break;
                case MachineStyleEnum.DoorCoreJaggedHole:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RunWayHole", "跑道孔");
                    break;
                case MachineStyleEnum.DoorCoreSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    break;
                case MachineStyleEnum.DoorCoreSlotInner:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreRoundHole:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("MatrixControl.UI.CircleHole", "圆孔");
                    break;
                case MachineStyleEnum.DoorCoreInnerSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreLock1:
                case MachineStyleEnum.DoorCoreLock2:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel2:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreWideSlot:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotInner:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotExcAngle:
                    str += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    str += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    str += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    str += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT2:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    str += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1_2:
                    str += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    break;
                case MachineStyleEnum.SkeletalLineForLines:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineForLines", "线条");
                    break;
                case MachineStyleEnum.SkeletalLineForBoard:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMin:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "Y-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMax:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "Y+";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMin:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "X-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMax:
                    str += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    str += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    str += "X+";
                    break;
                case MachineStyleEnum.WindowBlind:
                    str += Localizer.LS("MatrixControl.UI.WindowBlind", "百叶窗");
                    break;
                case MachineStyleEnum.WaistDowelSlot:
                    str += Localizer.LS("MatrixControl.UI.WaistDowel", "腰圆榫");
                    break;
                case MachineStyleEnum.DovetailSlot:
                    str += Localizer.LS("NcMatrix.UI.Dovetail", "燕尾榫");
                    break;
                case MachineStyleEnum.DoorCoreTenonKnife:
                    str += Localizer.LS("MatrixControl.UI.TenonJointKnife", "榫合刀");
                    break;
                case MachineStyleEnum.CustomDiagram:
                    str += Localizer.LS("MatrixControl.UI.CustomDiagram", "自定义图形");
                    break;
                case MachineStyleEnum.Hole:
                    str += Localizer.LS("netG.DoorHoleName", "型孔");
                    break;
            }
            // The sort index is appended only when it is greater than zero, so zero and negative
            // values leave the bare style name. The number follows the last fragment with no
            // separator: a hinge big-hole style with index 3 ends in the big-hole text followed
            // directly by "3".
            if (sortEntity.SortIndex > 0) str += sortEntity.SortIndex.ToString();
            return str;
        }

        /// <summary>
        /// 获取孔的类型名称
        /// </summary>
        public static string GetHoleTypeName(HoleTypeFlags holeType,bool isLabel) {
            if (holeType == HoleTypeFlags.Top) {
                // When isLabel is true, a Top hole is shown as a label instead of a vertical hole.
                // isLabel has no effect for Side holes.
                if (isLabel) return Localizer.LS("netMap.UI.Label", "标签");
                return Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
            }
            // Side holes always get the side-hole text, whatever isLabel is.
            if (holeType == HoleTypeFlags.Side)
                return Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
            // Any other value, including combined flags, falls through to an empty string.
            return "";
        }
    }
}
