/*
 * Turns enum values for sub-panel orientation, machining style and hole type into display strings.
 * Each method builds its result by appending Localizer.LS lookups in a fixed order, each with a
 * resource key and a Chinese default text. A few pieces are plain literals: rotation angles,
 * "Up"/"Down" and axis suffixes. The three static methods share no state and do not call each
 * other. GetTextForMachineSort repeats the style-to-text mapping of GetShowNameFromMachineStyle
 * with two additions: a prefix chosen by the entity's BaseStyle for two vertical-hole styles, and
 * a trailing sort index. A change to one mapping is not carried into the other.
 */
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
        /// Builds a one-line label for a sub-panel orientation. It starts with the SubPanelName
        /// text and a colon, then appends words for the chosen case with no spaces between them.
        /// The cases fall into four groups: plain, symmetric, flipped left-right, and symmetric
        /// flipped. Each rotated case ends with the angle as digits. For example, Rotate90 gives
        /// the SubPanelName text, ":", the RotateClockWise text, the Rotate text and "90". An enum
        /// value that matches no branch returns only the prefix and colon, never an empty string.
        /// </summary>
        public static string GetTextForSubPanel(RotatePanelEnum rotatetype) {
            // The prefix and colon are built before any branch is tested, so every return value
            // starts with them, including for unmatched values.
            string label = Localizer.LS("MatrixControl.SubPanelName", "子板") + ":";
            // Default adds only the Default word after the colon.
            if (rotatetype == RotatePanelEnum.Default) {
                label += Localizer.LS("netMap.UI.Default", "默认");
            } else if (rotatetype == RotatePanelEnum.Symmetry) {
                // Symmetry must come before Default here. Swapping these two lines changes the
                // displayed wording.
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("netMap.UI.Default", "默认");
            } else if (rotatetype == RotatePanelEnum.Rotate90) {
                // The plain rotations use three parts in this order: the clockwise word, the
                // rotate word, then the angle.
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                // Adding an int to a string converts it with ToString, so this appends the
                // characters "90" right after the rotate word, with no space or degree sign.
                label += 90;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate90) {
                // Each symmetric rotation is the plain rotation with the Symmetry word in front.
                // Here that is Symmetry, clockwise, rotate, "90".
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 90;
            } else if (rotatetype == RotatePanelEnum.Rotate180) {
                // Same pattern as the 90 case, with "180" as the final part.
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 180;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate180) {
                // Symmetric form of the 180 case: Symmetry, clockwise, rotate, "180".
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 180;
            } else if (rotatetype == RotatePanelEnum.Rotate270) {
                // Same pattern as the 90 case, with "270" as the final part.
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 270;
            } else if (rotatetype == RotatePanelEnum.SymmetryRotate270) {
                // Symmetric form of the 270 case: Symmetry, clockwise, rotate, "270".
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.RotateClockWise", "顺时针");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 270;
            } else if (rotatetype == RotatePanelEnum.OverTurn) {
                // The flip case uses two words, LeftRight then OverTurn1, and adds no angle.
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurn) {
                // Symmetric flip puts the Symmetry word before the LeftRight and OverTurn1 words.
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate90) {
                // The flipped rotations add the rotate word and the angle after the flip words but
                // leave out the RotateClockWise word. OverTurnRotate90 therefore reads LeftRight,
                // OverTurn1, Rotate, "90".
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 90;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate90) {
                // Symmetric flipped rotation uses five parts: Symmetry, LeftRight, OverTurn1,
                // Rotate, then "90".
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 90;
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate180) {
                // Flipped 180 follows the flipped-90 pattern, again without the clockwise word,
                // and ends in "180".
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 180;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate180) {
                // Symmetric flipped 180 uses Symmetry, LeftRight, OverTurn1, Rotate, "180".
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 180;
            } else if (rotatetype == RotatePanelEnum.OverTurnRotate270) {
                // Flipped 270 follows the flipped-90 pattern and ends in "270".
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 270;
            } else if (rotatetype == RotatePanelEnum.SymmetryOverTurnRotate270) {
                // Symmetric flipped 270 is the last branch. Any value after it in the enum falls
                // through and keeps only the prefix.
                label += Localizer.LS("netMap.UI.Symmetry", "对称");
                label += Localizer.LS("MatrixControl.LeftRight", "左右");
                label += Localizer.LS("MatrixControl.OverTurn1", "翻板");
                label += Localizer.LS("MatrixControl.Rotate", "旋转");
                label += 270;
            }
            // The label is returned even if no branch matched, so callers always get at least the
            // prefix and colon.
            return label;
        }

        /// <summary>
        /// Maps a machining style to its display name by appending one to three localized parts,
        /// for example a base part and then a qualifier such as WideSlot and ClearEdgeAngle. A
        /// style with no case returns an empty string. Several different styles produce the same
        /// text, so the result cannot be turned back into a single enum value.
        /// </summary>
        public static string GetShowNameFromMachineStyle(MachineStyleEnum styleEnum) {
            // Starts empty, so any enum value without a case below returns "" rather than null.
            string showName = "";
            switch (styleEnum) {
                // LineH and LineHO share one case and therefore show the same VerticalHole text.
                case MachineStyleEnum.LineH:
                case MachineStyleEnum.LineHO:
                    showName += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    break;
                case MachineStyleEnum.LineHU:
                    showName += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    // "Up" is a literal, not a Localizer key, so it stays in English whatever the
                    // current language is.
                    showName += "Up";
                    break;
                case MachineStyleEnum.LineHD:
                    showName += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    // "Down" is also a literal and is appended directly after the VerticalHole
                    // text.
                    showName += "Down";
                    break;
                case MachineStyleEnum.LineV:
                    // LineV maps to the SideHole key. This is the same key GetHoleTypeName uses
                    // for HoleTypeFlags.Side.
                    showName += Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
                    break;
                case MachineStyleEnum.HoleObliqueHole:
                    showName += Localizer.LS("MatrixControl.UI.ObliqueHole", "斜孔");
                    break;
                case MachineStyleEnum.SlotObliqueSlot:
                    showName += Localizer.LS("NcMatrix.UI.ObliqueSlot", "斜槽");
                    break;
                case MachineStyleEnum.StretchDoorHandle:
                    // The door-handle group starts with the DoorHandle word. Most members then add
                    // one qualifier that tells them apart.
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleClearEdge:
                    // ClearEdge is added after DoorHandle. Other groups use the separate
                    // ClearEdgeAngle key instead.
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdge", "清边");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSide:
                    // StretchDoorHandleSmallSide adds no qualifier, so it shows exactly the same
                    // text as StretchDoorHandle.
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInner:
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    // MachineInner is used as a suffix across several groups: handles, hinges,
                    // closers and door cores.
                    showName += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInnerMount:
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    // HandleSlotInner is a different key from MachineInner and DoorHingeInnerSlot,
                    // so this text is translated separately.
                    showName += Localizer.LS("NcMatrix.UI.HandleSlotInner", "内嵌槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideNarrow:
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    showName += Localizer.LS("MatrixControl.UI.NarrowSlot", "窄槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleSideSlot", "边槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideWideSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorOne2OneFix:
                    // The DoorOne2OneFix family starts with the DoorGemel word. The Fix2 and
                    // Fix2_Min cases add BigHole and SmallHole qualifiers.
                    showName += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2:
                    showName += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorGemelBigHole", "大孔");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2_Min:
                    showName += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorGemelSmallHole", "引孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx:
                    // DoorOne2OneEx and DoorOne2OneEx2 both produce only the DoorKeyHole text and
                    // look identical in the display.
                    showName += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx2:
                    showName += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.NomalHinge:
                    // NomalHinge uses the DoorHinge key, while the other normal-hinge cases use
                    // DoorHingeNomal. Both have the same Chinese default, but a translation table
                    // may give them different text.
                    showName += Localizer.LS("NcMatrix.UI.DoorHinge", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.NomalHingeInner:
                    // NomalHingeInner adds no qualifier, so it shows just the DoorHingeNomal text.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeExC:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeExCInner:
                    // NomalHingeExCInner shows the same two parts as NomalHingeExC.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeInnerMilling:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.InvisibleHinge:
                    // InvisibleHinge itself already carries the DoorHingeInnerSlot qualifier,
                    // unlike the bare NomalHinge and Closer cases.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeSlot2:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot2", "二层内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeWideSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.InvisibleHingeExCWideSlot:
                    // Parts are appended in a fixed order: hinge word, WideSlot, then
                    // ClearEdgeAngle. Reordering these lines changes the displayed name.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.InvisibleHingeExCInMilWideSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot:
                    // The step-hinge cases start with the DoorHingeStep word.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeExc:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    showName += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot2:
                    // StepHingeInnerSlot2, StepHingeSlotExAngle and StepHingeSlotEx are built from
                    // the DoorHingeNomal key. Their text therefore matches NomalHinge-family
                    // names, not the DoorHingeStep ones.
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeSlotExAngle:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlotEx:
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    showName += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.Closer:
                    // The closer group starts with the DoorCloser word, followed by zero, one or
                    // two qualifiers.
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    break;
                case MachineStyleEnum.CloserAsymmetricIn:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    break;
                case MachineStyleEnum.CloserAsymmetricOut:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    // CloserAsymmetricOut is CloserAsymmetricIn's text plus ClearEdgeAngle, so the
                    // two are told apart only by that last part.
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.CloserWideSlot:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.CloserWideSlotExc:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserWideSlotInner:
                    showName += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarth:
                    // The HeavenEarthSide and HeavenEarth keys separate side-mounted from plain
                    // variants. Each has the same four slot variants.
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthSlot:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlot:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlotExcAngle:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.HingeHeavenEarth:
                    // Plain HeavenEarth variants mirror the side variants above: none, inner slot,
                    // wide slot, and wide slot with ClearEdgeAngle.
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    break;
                case MachineStyleEnum.HingeHeavenEarthSlot:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlot:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlotExcAngle:
                    showName += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.Lamello:
                    // The cases from Lamello to Universal each map to one key with no qualifier.
                    showName += Localizer.LS("NcMatrix.UI.Lamello", "拉米诺");
                    break;
                case MachineStyleEnum.Lock:
                    showName += Localizer.LS("NcMatrix.UI.Lock", "乐扣");
                    break;
                case MachineStyleEnum.Groove:
                    showName += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.Contour:
                    showName += Localizer.LS("NcMatrix.UI.Milling", "铣型");
                    break;
                case MachineStyleEnum.InnerMill:
                    showName += Localizer.LS("NcMatrix.UI.InnerCraft", "内嵌工艺");
                    break;
                case MachineStyleEnum.ContourEx:
                    showName += Localizer.LS("NcMatrix.UI.MillingClearEdge", "铣型清角");
                    break;
                case MachineStyleEnum.Universal:
                    showName += Localizer.LS("NcMatrix.UI.UniversalSlot", "万向槽");
                    break;
                case MachineStyleEnum.DoorStraightener:
                    // The DoorStraightener group adds hole, slot or inner-slot qualifiers to one
                    // base word.
                    showName += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    break;
                case MachineStyleEnum.DoorStraightenerHole:
                    showName += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    showName += Localizer.LS("MatrixControl.UI.Hole", "孔");
                    break;
                case MachineStyleEnum.DoorStraightenerSlot:
                    showName += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    showName += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorStraightenerInnerSlot:
                    showName += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorStraightenerflexibility:
                    // DoorStraightenerflexibility appends the same Slot key as
                    // DoorStraightenerSlot, so both display the same text.
                    showName += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    showName += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorCore:
                    // Every door-core case starts with the DoorLock key text, not a key named
                    // after DoorCore.
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    break;
                case MachineStyleEnum.DoorCoreJaggedHole:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("MatrixControl.UI.RunWayHole", "跑道孔");
                    break;
                case MachineStyleEnum.DoorCoreSlot:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    break;
                case MachineStyleEnum.DoorCoreSlotInner:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreRoundHole:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("MatrixControl.UI.CircleHole", "圆孔");
                    break;
                case MachineStyleEnum.DoorCoreInnerSlot:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                // DoorCoreLock1 and DoorCoreLock2 share one case, showing DoorLock followed by
                // DoorKeyHole.
                case MachineStyleEnum.DoorCoreLock1:
                case MachineStyleEnum.DoorCoreLock2:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel2:
                    // DoorCoreLabel2 produces the same text as DoorCoreLabel.
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreWideSlot:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotInner:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotExcAngle:
                    showName += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    showName += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    showName += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT:
                    // The T type uses one combined key, SkeletonDoorBoardT. The L type below joins
                    // two keys instead.
                    showName += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    showName += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT2:
                    showName += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1:
                    // The two lookups are joined first, then appended. The effect is the same as
                    // appending them one after the other, giving the TypeL text followed by the
                    // SkeletonDoorBoard text.
                    showName += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    showName += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1_2:
                    // SkeletonDoorBoardTypeT1_2 is SkeletonDoorBoardTypeT1 without the CutSlot
                    // suffix, which parallels T2 versus T.
                    showName += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    break;
                case MachineStyleEnum.SkeletalLineForLines:
                    // The skeletal-line group starts with the SkeletalLine word and then names the
                    // target, lines or board.
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineForLines", "线条");
                    break;
                case MachineStyleEnum.SkeletalLineForBoard:
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMin:
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    // Axis suffixes are literals placed after the board word. For example,
                    // SkeletalLineForBoardYMin ends in "Y-".
                    showName += "Y-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMax:
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    // YMax ends in "Y+", so the four board-edge cases differ only in these final
                    // two characters.
                    showName += "Y+";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMin:
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    // XMin ends in "X-".
                    showName += "X-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMax:
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    showName += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    // XMax ends in "X+".
                    showName += "X+";
                    break;
                case MachineStyleEnum.WindowBlind:
                    showName += Localizer.LS("MatrixControl.UI.WindowBlind", "百叶窗");
                    break;
                case MachineStyleEnum.WaistDowelSlot:
                    showName += Localizer.LS("MatrixControl.UI.WaistDowel", "腰圆榫");
                    break;
                case MachineStyleEnum.DovetailSlot:
                    showName += Localizer.LS("NcMatrix.UI.Dovetail", "燕尾榫");
                    break;
                case MachineStyleEnum.DoorCoreTenonKnife:
                    showName += Localizer.LS("MatrixControl.UI.TenonJointKnife", "榫合刀");
                    break;
                case MachineStyleEnum.CustomDiagram:
                    showName += Localizer.LS("MatrixControl.UI.CustomDiagram", "自定义图形");
                    break;
                case MachineStyleEnum.Hole:
                    // Hole reads its text from a key under the netG prefix rather than NcMatrix or
                    // MatrixControl, so its translation lives in a different key namespace.
                    showName += Localizer.LS("netG.DoorHoleName", "型孔");
                    break;
            }
            // Returns whatever was appended. This is "" for any style not listed above.
            return showName;
        }

        /// <summary>
        /// 根据加工方式获取显示名称
        /// </summary>
        public static string GetTextForMachineSort(MachingSortEntity sortEntity) {
            // Reads sortEntity.MachineStyle directly, so a null sortEntity throws
            // NullReferenceException here. The cases mirror GetShowNameFromMachineStyle one for
            // one, except LineHU and LineHD, and the index is appended after the switch.
            string sortText = "";
            // Only MachineStyle drives the switch. BaseStyle is read only inside the two
            // vertical-hole cases and SortIndex only after the switch.
            switch (sortEntity.MachineStyle) {
                case MachineStyleEnum.LineH:
                case MachineStyleEnum.LineHO:
                    // LineH and LineHO get no BaseStyle prefix, unlike LineHU and LineHD below.
                    sortText += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                    break;
                case MachineStyleEnum.LineHU: {
                        // The BaseStyle prefix goes before the hole text. Lock adds the DoorLock
                        // word, Gemel adds the DoorGemel word, and any other BaseStyle adds
                        // nothing, leaving the same text as GetShowNameFromMachineStyle gives.
                        if (sortEntity.BaseStyle == CamObjectType.Lock)
                            sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                        else if (sortEntity.BaseStyle == CamObjectType.Gemel)
                            sortText += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                        // This is appended after the optional prefix. For example, LineHU with
                        // BaseStyle Gemel and SortIndex 2 gives DoorGemel text, VerticalHole text,
                        // "Up", "2".
                        sortText += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                        sortText += "Up";
                        // The break sits inside the braces, which only scope the block. Control
                        // still leaves the switch here.
                        break;
                    }
                case MachineStyleEnum.LineHD: {
                        // Same prefix rule as LineHU: Lock gives DoorLock, Gemel gives DoorGemel,
                        // anything else gives no prefix.
                        if (sortEntity.BaseStyle == CamObjectType.Lock)
                            sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                        else if (sortEntity.BaseStyle == CamObjectType.Gemel)
                            sortText += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                        // Ends with the literal "Down". A LineHD with BaseStyle Lock and SortIndex
                        // 0 gives DoorLock text, VerticalHole text, "Down".
                        sortText += Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
                        sortText += "Down";
                        break;
                    }
                case MachineStyleEnum.LineV:
                    // From here on each case appends exactly the parts used for the same style in
                    // GetShowNameFromMachineStyle.
                    sortText += Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
                    break;
                case MachineStyleEnum.HoleObliqueHole:
                    sortText += Localizer.LS("MatrixControl.UI.ObliqueHole", "斜孔");
                    break;
                case MachineStyleEnum.SlotObliqueSlot:
                    sortText += Localizer.LS("NcMatrix.UI.ObliqueSlot", "斜槽");
                    break;
                case MachineStyleEnum.StretchDoorHandle:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleClearEdge:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdge", "清边");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSide:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInner:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideInnerMount:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("NcMatrix.UI.HandleSlotInner", "内嵌槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideNarrow:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("MatrixControl.UI.NarrowSlot", "窄槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleSideSlot", "边槽");
                    break;
                case MachineStyleEnum.StretchDoorHandleSmallSideWideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandle", "拉手");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorOne2OneFix:
                    sortText += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2:
                    sortText += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorGemelBigHole", "大孔");
                    break;
                case MachineStyleEnum.DoorOne2OneFix2_Min:
                    sortText += Localizer.LS("NcMatrix.UI.DoorGemel", "铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorGemelSmallHole", "引孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx:
                    sortText += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorOne2OneEx2:
                    sortText += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.NomalHinge:
                    // Uses the DoorHinge key like the display-name method, while later hinge cases
                    // use DoorHingeNomal.
                    sortText += Localizer.LS("NcMatrix.UI.DoorHinge", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.NomalHingeInner:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    break;
                case MachineStyleEnum.NomalHingeExC:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeExCInner:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.NomalHingeInnerMilling:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.InvisibleHinge:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeSlot2:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot2", "二层内槽");
                    break;
                case MachineStyleEnum.InvisibleHingeWideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.InvisibleHingeExCWideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.InvisibleHingeExCInMilWideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInvisible", "隐形合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeExc:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页");
                    sortText += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.StepHingeInnerSlot2:
                    // The StepHinge*2 and StepHingeSlotEx* cases are built from the DoorHingeNomal
                    // key here too, matching the display-name mapping.
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.StepHingeSlotExAngle:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.StepHingeSlotEx:
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeNomal", "普通合页");
                    sortText += Localizer.LS("MatrixControl.UI.PreHingeSlot", "预铣槽");
                    break;
                case MachineStyleEnum.Closer:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    break;
                case MachineStyleEnum.CloserAsymmetricIn:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    break;
                case MachineStyleEnum.CloserAsymmetricOut:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("MatrixControl.UI.CloserExtSlot", "非对称槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.CloserWideSlot:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.CloserWideSlotExc:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.CloserWideSlotInner:
                    sortText += Localizer.LS("NcMatrix.UI.DoorCloser", "闭门器");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarth:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthSlot:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlot:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.SideHingeHeavenEarthWideSlotExcAngle:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.HingeHeavenEarth:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    break;
                case MachineStyleEnum.HingeHeavenEarthSlot:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlot:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.HingeHeavenEarthWideSlotExcAngle:
                    sortText += Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.Lamello:
                    sortText += Localizer.LS("NcMatrix.UI.Lamello", "拉米诺");
                    break;
                case MachineStyleEnum.Lock:
                    sortText += Localizer.LS("NcMatrix.UI.Lock", "乐扣");
                    break;
                case MachineStyleEnum.Groove:
                    sortText += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.Contour:
                    sortText += Localizer.LS("NcMatrix.UI.Milling", "铣型");
                    break;
                case MachineStyleEnum.InnerMill:
                    sortText += Localizer.LS("NcMatrix.UI.InnerCraft", "内嵌工艺");
                    break;
                case MachineStyleEnum.ContourEx:
                    sortText += Localizer.LS("NcMatrix.UI.MillingClearEdge", "铣型清角");
                    break;
                case MachineStyleEnum.Universal:
                    sortText += Localizer.LS("NcMatrix.UI.UniversalSlot", "万向槽");
                    break;
                case MachineStyleEnum.DoorStraightener:
                    sortText += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    break;
                case MachineStyleEnum.DoorStraightenerHole:
                    sortText += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    sortText += Localizer.LS("MatrixControl.UI.Hole", "孔");
                    break;
                case MachineStyleEnum.DoorStraightenerSlot:
                    sortText += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    sortText += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorStraightenerInnerSlot:
                    sortText += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorStraightenerflexibility:
                    sortText += Localizer.LS("MatrixControl.UI.DoorStraightener", "拉直器");
                    sortText += Localizer.LS("NcMatrix.UI.Slot", "槽");
                    break;
                case MachineStyleEnum.DoorCore:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    break;
                case MachineStyleEnum.DoorCoreJaggedHole:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("MatrixControl.UI.RunWayHole", "跑道孔");
                    break;
                case MachineStyleEnum.DoorCoreSlot:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    break;
                case MachineStyleEnum.DoorCoreSlotInner:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("MatrixControl.UI.RectSlot", "矩形槽");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreRoundHole:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("MatrixControl.UI.CircleHole", "圆孔");
                    break;
                case MachineStyleEnum.DoorCoreInnerSlot:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHingeInnerSlot", "内槽");
                    break;
                case MachineStyleEnum.DoorCoreLock1:
                case MachineStyleEnum.DoorCoreLock2:
                    // DoorCoreLock1 and DoorCoreLock2 share this case. If SortIndex is 0, the two
                    // cannot be told apart by this text.
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.DoorKeyHole", "锁孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreLabel2:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔");
                    break;
                case MachineStyleEnum.DoorCoreWideSlot:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotInner:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.MachineInner", "内铣");
                    break;
                case MachineStyleEnum.DoorCoreWideSlotExcAngle:
                    sortText += Localizer.LS("MatrixControl.UI.DoorLock", "门胆");
                    sortText += Localizer.LS("NcMatrix.UI.DoorHandleWideSlot", "宽槽");
                    sortText += Localizer.LS("NcMatrix.UI.ClearEdgeAngle", "清角");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT:
                    sortText += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    sortText += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT2:
                    sortText += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1:
                    sortText += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    sortText += Localizer.LS("MatrixControl.UI.CutSlot", "切割槽");
                    break;
                case MachineStyleEnum.SkeletonDoorBoardTypeT1_2:
                    sortText += Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") +
                        Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板");
                    break;
                case MachineStyleEnum.SkeletalLineForLines:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineForLines", "线条");
                    break;
                case MachineStyleEnum.SkeletalLineForBoard:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMin:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    sortText += "Y-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardYMax:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    sortText += "Y+";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMin:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    sortText += "X-";
                    break;
                case MachineStyleEnum.SkeletalLineForBoardXMax:
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线");
                    sortText += Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板");
                    sortText += "X+";
                    break;
                case MachineStyleEnum.WindowBlind:
                    sortText += Localizer.LS("MatrixControl.UI.WindowBlind", "百叶窗");
                    break;
                case MachineStyleEnum.WaistDowelSlot:
                    sortText += Localizer.LS("MatrixControl.UI.WaistDowel", "腰圆榫");
                    break;
                case MachineStyleEnum.DovetailSlot:
                    sortText += Localizer.LS("NcMatrix.UI.Dovetail", "燕尾榫");
                    break;
                case MachineStyleEnum.DoorCoreTenonKnife:
                    sortText += Localizer.LS("MatrixControl.UI.TenonJointKnife", "榫合刀");
                    break;
                case MachineStyleEnum.CustomDiagram:
                    sortText += Localizer.LS("MatrixControl.UI.CustomDiagram", "自定义图形");
                    break;
                case MachineStyleEnum.Hole:
                    // The last mapped style. Any style without a case leaves sortText empty, but a
                    // positive SortIndex is still appended below.
                    sortText += Localizer.LS("netG.DoorHoleName", "型孔");
                    break;
            }
            // The index is appended only when greater than zero, with no separator. For example,
            // the Groove text with SortIndex 3 ends in "3". Zero or negative values leave the text
            // unchanged, and an unmapped style with index 4 returns just "4".
            if (sortEntity.SortIndex > 0) sortText += sortEntity.SortIndex.ToString();
            // A result can be empty only when the style has no case and SortIndex is not positive.
            return sortText;
        }

        /// <summary>
        /// 获取孔的类型名称
        /// </summary>
        public static string GetHoleTypeName(HoleTypeFlags holeType,bool isLabel) {
            // The comparisons are exact equality. Any value other than exactly Top or Side,
            // including a combination of both, matches neither branch and returns "".
            if (holeType == HoleTypeFlags.Top) {
                // isLabel is consulted only for Top. A Top hole marked as a label shows the Label
                // text instead of the VerticalHole text.
                if (isLabel) return Localizer.LS("netMap.UI.Label", "标签");
                return Localizer.LS("NcMatrix.UI.VerticalHole", "垂直孔");
            }
            // Side ignores isLabel and always shows the SideHole key, the same key used for LineV
            // in the style mappings.
            if (holeType == HoleTypeFlags.Side)
                return Localizer.LS("NcMatrix.UI.SideHole", "侧孔");
            // An unmatched hole type returns an empty string, not null, so callers can append or
            // display it without a null check.
            return "";
        }
    }
}
