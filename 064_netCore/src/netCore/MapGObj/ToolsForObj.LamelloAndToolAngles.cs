/*
 * Picks, from a list of tools, those allowed for a lamello operation on a given panel face, and
 * turns face pairs into rotation angles in degrees. GetToolsForLamello runs each tool through
 * type, saw thickness, depth, forming-tool, lock and IsForLamello filters, then through an ordered
 * chain of face rules in which the first match adds the tool and skips the rest. Several rules
 * read the per-tool dictionaries AxisCFaceInZeroDic and AxisABAngelRangeDic on the station
 * parameters, and compare a stored range with the angle GetLamelloToolRTCPAngleB derives through
 * GetABToolAngle or GetABObliqueSawAngleForLamello. GetToolAngleForRTCP and
 * GetHoleToolCAngleForRTCP stand apart from that chain and map face pairs to quarter or eighth
 * turns.
 */
using DrillService;
using netCore.Model;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>
        /// Returns a new list holding the qualifying tools in the order they appear in
        /// availableTools, and never null. Every accepted tool hits a continue, so each entry in
        /// availableTools is added at most once; a tool listed twice in the input can appear twice.
        /// Across the rules, AxisABOnlyRotateTool value 1 pairs with the front/back faces and value
        /// 2 with the left/right faces. In select-tool mode, DownObjCanUseUpTool lets a bottom face
        /// take a top-face tool, and IsSideObjChooseSideTool lets the other pair of side faces in
        /// as well.
        /// </summary>
        public static List<CTool> GetToolsForLamello(List<CTool> availableTools, GlobalProcessParamUtil paramStation, bool isoblique, OperatePlaneFlags mainface, OperatePlaneFlags obliqueFace,
                                          bool isHorX, double angle, double depth, double panelWidth, double panelLength, bool isSelectToolMode, List<string> selectToolNos = null)
        {
            // Both the early return and the normal end hand back this same list, so a caller can
            // count on a list object in every case.
            var toolSelection = new List<CTool>();

            // 检查刀具是否有禁止加工区域，如果有则直接返回空列表
            if (ToolHasForbidden(isSelectToolMode, paramStation, mainface, panelWidth, panelLength))
            {
                return toolSelection; // 如果有禁止加工区域，直接返回空列表
            }

            // The loop has two stages. First come unconditional skips that apply to any tool, then
            // one block that runs only for unlocked tools flagged for lamello. Inside that block
            // the rules are tried strictly top to bottom, and the first rule that matches decides
            // the outcome for the tool.
            foreach (var tool in availableTools)
            {
                // ToolType is matched by substring for saws and milling tools but compared exactly
                // for drill and line-segment types. Any type string that matches none of these is
                // dropped here.
                if (!tool.ToolType.Contains("SAW") && !tool.ToolType.Contains("MILLING_TOOL"))
                {
                    if (tool.ToolType != VisualType.DRILL_TOOL.ToString()
                        && tool.ToolType != VisualType.LINE_SEGMENT_TOOL.ToString()
                        && tool.ToolType != VisualType.HORIZONTAL_DRILL_TOOL.ToString()
                        && tool.ToolType != VisualType.VERTICAL_DRILL_TOOL.ToString())
                    {
                        continue; // 如果不是铣刀或锯片刀，且不是钻头，则跳过
                    }
                }

                // Among the selection rules below, only the two side-face rules near the end
                // ignore ToolType. So a saw whose type string matches none of the other named
                // types can be picked only there, and only in select-tool mode.
                if (tool.ToolType.Contains("SAW") && tool.SawThickness < 0.1)
                {
                    continue; // 如果锯片刀厚度小于0.1，直接跳过
                }

                // 铣刀和钻头需要比深度大
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.DRILL_TOOL.ToString())
                {
                    // The comparison is strict, so a tool that reaches exactly the required depth
                    // is kept. For example, with depth 8 a MachingDepth of 8 passes while 7.9 is
                    // skipped. Saws, line-segment tools and horizontal or vertical drills are not
                    // depth-checked at all.
                    if (tool.MachingDepth < depth)
                    {
                        continue; // 如果刀具的加工深度小于深度，则跳过
                    }
                }

                // The restriction applies only outside select-tool mode and only when a number
                // list is given. A null selectToolNos therefore lets every forming tool through,
                // while an empty list rejects all of them.
                if (tool.IsFormingTool == true && !(isSelectToolMode) && selectToolNos != null && !selectToolNos.Contains(tool.Number))
                {
                    continue; // 如果是成型刀且没有选择工具模式，并且工具不在选择列表中，则跳过
                }

                // Locked tools, and tools not flagged for lamello, fall through the whole block
                // and are never added.
                if (!tool.IsLock && tool.IsForLamello == true)
                {
                    // Worked out once per tool, before the rules. Only the rules that check
                    // AxisABAngelRangeDic read it. For a straight slot, or for a tool missing from
                    // AxisCFaceInZeroDic, the value is 0.
                    double angleRTCP_A = GetLamelloToolRTCPAngleB(isoblique, mainface, paramStation, tool);

                    // A non-oblique line-segment tool on a non-oblique slot is accepted on any of
                    // the four side faces, whatever AxisABOnlyRotateTool is set to.
                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique == false && tool.IsOblique == false)
                    {
                        if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            toolSelection.Add(tool);
                            continue;
                        }
                    }

                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString())
                    {
                        // For an oblique slot tilted from the top face, mode 1 lets a non-oblique
                        // line-segment tool cut a slot whose main face is front or back.
                        if (isoblique && paramStation.AxisABOnlyRotateTool == 1 && !tool.IsOblique && obliqueFace == OperatePlaneFlags.L_TOP_FACE)
                        {
                            if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString())
                    {
                        // This is the mode 2 counterpart of the rule above: the same oblique case,
                        // but with the main face left or right.
                        if (isoblique && paramStation.AxisABOnlyRotateTool == 2 && !tool.IsOblique && obliqueFace == OperatePlaneFlags.L_TOP_FACE)
                        {
                            if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // The select-mode form of the mode 1 oblique rule. It also accepts an oblique
                    // face on the bottom when DownObjCanUseUpTool is set, and accepts left/right
                    // main faces when IsSideObjChooseSideTool is set.
                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique != false && paramStation.AxisABOnlyRotateTool == 1
                        && !tool.IsOblique && isSelectToolMode)
                    {
                        if (obliqueFace == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && obliqueFace == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE
                                || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // The mode 2 form of the rule above, with the roles of the two side-face pairs
                    // swapped.
                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique != false && paramStation.AxisABOnlyRotateTool == 2
                        && !tool.IsOblique && isSelectToolMode)
                    {
                        if (obliqueFace == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && obliqueFace == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE
                                || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // For a straight slot on the top face, mode 1 needs isHorX to be true and mode
                    // 2 needs it to be false. Select mode with IsSideObjChooseSideTool lifts that
                    // axis requirement. A bottom face counts as top only in select mode with
                    // DownObjCanUseUpTool.
                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique == false && paramStation.AxisABOnlyRotateTool == 1
                        && !tool.IsOblique)
                    {
                        if (mainface == OperatePlaneFlags.L_TOP_FACE || (isSelectToolMode && paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (isHorX || (isSelectToolMode && paramStation.IsSideObjChooseSideTool))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique == false && paramStation.AxisABOnlyRotateTool == 2
                        && !tool.IsOblique)
                    {
                        if (mainface == OperatePlaneFlags.L_TOP_FACE || (isSelectToolMode && paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (!isHorX || (isSelectToolMode && paramStation.IsSideObjChooseSideTool))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique == false && paramStation.AxisABOnlyRotateTool == 1
                        && !tool.IsOblique && isSelectToolMode)
                    {
                        if (mainface == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (isHorX || (isSelectToolMode && paramStation.IsSideObjChooseSideTool))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && isoblique == false && paramStation.AxisABOnlyRotateTool == 2
                        && !tool.IsOblique && isSelectToolMode)
                    {
                        if (mainface == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (!isHorX || (isSelectToolMode && paramStation.IsSideObjChooseSideTool))
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // Covers oblique line-segment tools on oblique slots, provided the tool has no
                    // C-zero face entry. When IsOnlyDoorWallDevice is set, the tool's own
                    // OperatePlane must also equal the main face.
                    if (tool.ToolType == VisualType.LINE_SEGMENT_TOOL.ToString() && !paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                    {
                        if (isoblique && tool.IsOblique)
                        {
                            if (!paramStation.IsOnlyDoorWallDevice || mainface == tool.OperatePlane)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // The tool's axis has to agree with the slot direction: a horizontal drill
                    // needs isHorX, and a vertical drill needs it to be false. The tool must also
                    // be absent from both axis dictionaries, so tools that do have entries are
                    // left to the range-checked rules that follow.
                    if ((tool.ToolType == VisualType.HORIZONTAL_DRILL_TOOL.ToString() && isHorX) ||
                        (tool.ToolType == VisualType.VERTICAL_DRILL_TOOL.ToString() && !isHorX))
                    {
                        if (!isoblique && !tool.IsOblique)
                        {
                            if (mainface == OperatePlaneFlags.L_TOP_FACE || (isSelectToolMode && paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                            {
                                if (!paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && !paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number))
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    // Covers straight slots with tools listed in both dictionaries. Here
                    // angleRTCP_A is 0, because a non-oblique slot feeds angle 0 into
                    // GetABToolAngle, so the tool's stored range must include 0. For example, a
                    // range of -90..90 passes and 10..90 fails. The range check is inclusive at
                    // both ends.
                    if (tool.ToolType == VisualType.HORIZONTAL_DRILL_TOOL.ToString() || tool.ToolType == VisualType.VERTICAL_DRILL_TOOL.ToString())
                    {
                        if (mainface != OperatePlaneFlags.L_BOTTOM_FACE || (isSelectToolMode && paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (!isoblique && !tool.IsOblique && paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number))
                            {
                                if (paramStation.AxisABAngelRangeDic[tool.Number].Min <= angleRTCP_A && paramStation.AxisABAngelRangeDic[tool.Number].Max >= angleRTCP_A)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    // Covers oblique slots, where the angle is derived from 45. Suppose a drill
                    // has C-zero face FRONT: GetABToolAngle gives -45, so a stored range of -60..0
                    // accepts it and 0..60 rejects it.
                    if (tool.ToolType == VisualType.HORIZONTAL_DRILL_TOOL.ToString() || tool.ToolType == VisualType.VERTICAL_DRILL_TOOL.ToString())
                    {
                        if (isoblique && tool.IsOblique && paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number))
                        {
                            if (paramStation.AxisABAngelRangeDic[tool.Number].Min <= angleRTCP_A && paramStation.AxisABAngelRangeDic[tool.Number].Max >= angleRTCP_A)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // In either mode 1 or mode 2, a non-oblique horizontal drill on a straight
                    // slot is accepted on all four side faces. Other mode values fall through to
                    // the rules below.
                    if (tool.ToolType == VisualType.HORIZONTAL_DRILL_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 1 && !isoblique && !tool.IsOblique)
                    {
                        if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            toolSelection.Add(tool);
                            continue;
                        }
                    }

                    if (tool.ToolType == VisualType.HORIZONTAL_DRILL_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 2 && !isoblique && !tool.IsOblique)
                    {
                        if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            toolSelection.Add(tool);
                            continue;
                        }
                    }

                    // A drill or milling tool on a straight slot is accepted when its own working
                    // plane is the main face. In select mode with DownObjCanUseUpTool, a top-face
                    // tool may also serve a bottom main face.
                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == mainface || (isSelectToolMode && paramStation.DownObjCanUseUpTool && mainface == OperatePlaneFlags.L_BOTTOM_FACE && tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE))
                        {
                            if (!isoblique && !tool.IsOblique)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // Covers a top-face, non-oblique drill or milling tool on a slot tilted from
                    // the top. Mode 1 restricts the main face to front/back here, and mode 2 (next
                    // rule) restricts it to left/right.
                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (isoblique && obliqueFace == OperatePlaneFlags.L_TOP_FACE)
                            {
                                if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)
                                {
                                    if (!tool.IsOblique)
                                    {
                                        toolSelection.Add(tool);
                                        continue;
                                    }
                                }
                            }

                        }
                    }

                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (isoblique && obliqueFace == OperatePlaneFlags.L_TOP_FACE)
                            {
                                if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                                {
                                    if (!tool.IsOblique)
                                    {
                                        toolSelection.Add(tool);
                                        continue;
                                    }
                                }
                            }
                        }
                    }

                    // The select-mode widening of the previous two rules: a bottom oblique face is
                    // allowed under DownObjCanUseUpTool, and the opposite side pair is allowed
                    // under IsSideObjChooseSideTool.
                    if ((tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        && (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE
                        && paramStation.AxisABOnlyRotateTool == 1) && isoblique && isSelectToolMode)
                    {
                        if (obliqueFace == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && obliqueFace == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE
                                || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)))
                            {
                                if (!tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    if ((tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL")) && (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE
                        && paramStation.AxisABOnlyRotateTool == 2) && isoblique && isSelectToolMode)
                    {
                        if (obliqueFace == OperatePlaneFlags.L_TOP_FACE || (paramStation.DownObjCanUseUpTool && obliqueFace == OperatePlaneFlags.L_BOTTOM_FACE))
                        {
                            if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE
                                || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)))
                            {
                                if (!tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    // On a straight slot, a top-face drill or milling tool is accepted on the side
                    // pair that matches the mode: front/back for mode 1, and left/right for mode 2
                    // in the next rule.
                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE
                            && paramStation.AxisABOnlyRotateTool == 1 && !isoblique)
                        {
                            if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)
                            {
                                if (!tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE
                            && paramStation.AxisABOnlyRotateTool == 2 && !isoblique)
                        {
                            if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                            {
                                if (!tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    // The select-mode widening for straight slots: IsSideObjChooseSideTool adds
                    // the side pair that the mode alone would not allow.
                    if ((tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        && (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                        && !isoblique && isSelectToolMode)
                    {
                        if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE
                            || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)))
                        {
                            if (!tool.IsOblique)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    if ((tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        && (tool.OperatePlane == OperatePlaneFlags.L_TOP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                        && !isoblique && isSelectToolMode)
                    {
                        if (mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE
                            || (paramStation.IsSideObjChooseSideTool && (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE)))
                        {
                            if (!tool.IsOblique)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // The substring here includes a trailing underscore, so it matches fewer type
                    // strings than the "MILLING_TOOL" checks above. It accepts a milling tool with
                    // no C-zero entry when its working plane equals the side main face and neither
                    // the slot nor the tool is oblique.
                    if (tool.ToolType.Contains("MILLING_TOOL_") && !paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                    {
                        if (mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            if (mainface == tool.OperatePlane && !isoblique && !tool.IsOblique)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // This is the oblique counterpart of the rule above. Select mode with
                    // DownObjCanUseUpTool accepts the tool whatever obliqueFace is. Otherwise the
                    // slot has to be tilted from the top face.
                    if (tool.ToolType.Contains("MILLING_TOOL_")
                        && !paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && mainface == tool.OperatePlane)
                    {
                        if (isoblique && tool.IsOblique)
                        {
                            if (isSelectToolMode && paramStation.DownObjCanUseUpTool)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }

                            if (obliqueFace == OperatePlaneFlags.L_TOP_FACE)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // The only rules that do not test ToolType. In select mode with
                    // IsSideObjChooseSideTool, any tool that works on a side face may serve any
                    // side main face. This first rule takes straight pairs, and the next takes
                    // pairs where both the slot and the tool are oblique.
                    if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
                    {
                        if (mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            if (tool.OperatePlane == OperatePlaneFlags.L_BACK_FACE || tool.OperatePlane == OperatePlaneFlags.L_FRONT_FACE || tool.OperatePlane == OperatePlaneFlags.L_LEFT_FACE || tool.OperatePlane == OperatePlaneFlags.L_RIGHT_FACE)
                            {
                                if (!isoblique && !tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                    if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
                    {
                        if (mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                        {
                            if (tool.OperatePlane == OperatePlaneFlags.L_BACK_FACE || tool.OperatePlane == OperatePlaneFlags.L_FRONT_FACE || tool.OperatePlane == OperatePlaneFlags.L_LEFT_FACE || tool.OperatePlane == OperatePlaneFlags.L_RIGHT_FACE)
                            {
                                if (isoblique && tool.IsOblique)
                                {
                                    toolSelection.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }

                    // Same inclusive range check as the oblique drill rule above, here applied to
                    // drill and milling tools with entries in both dictionaries.
                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (isoblique && tool.IsOblique && paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number))
                        {
                            if (paramStation.AxisABAngelRangeDic[tool.Number].Min <= angleRTCP_A && paramStation.AxisABAngelRangeDic[tool.Number].Max >= angleRTCP_A)
                            {
                                toolSelection.Add(tool);
                                continue;
                            }
                        }
                    }

                    // Last rule, so it needs no continue. A side-plane drill or milling tool with
                    // a C-zero entry is accepted on any side main face for straight slots. It
                    // checks neither the tool's IsOblique flag nor an angle range.
                    if (tool.ToolType == VisualType.DRILL_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                        {
                            if (mainface == OperatePlaneFlags.L_FRONT_FACE || mainface == OperatePlaneFlags.L_BACK_FACE || mainface == OperatePlaneFlags.L_LEFT_FACE || mainface == OperatePlaneFlags.L_RIGHT_FACE)
                            {
                                if (tool.OperatePlane == OperatePlaneFlags.L_FRONT_FACE || tool.OperatePlane == OperatePlaneFlags.L_BACK_FACE || tool.OperatePlane == OperatePlaneFlags.L_LEFT_FACE || tool.OperatePlane == OperatePlaneFlags.L_RIGHT_FACE)
                                {
                                    if (!isoblique)
                                    {
                                        toolSelection.Add(tool);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // An empty result can come from the forbidden-area check, from an empty input list, or
            // from no tool matching any rule.
            return toolSelection;
        }


        /// <summary>
        /// Returns 0 when the tool has no C-zero face entry, whether or not the slot is oblique.
        /// Otherwise the tilt is 0 for a straight slot and 45 for an oblique one. That tilt is
        /// signed by the tool's C-zero face, and saws on oblique slots use the mirrored sign table.
        /// Example: C-zero face LEFT on an oblique slot gives 45 for a drill and -45 for a saw.
        /// </summary>
        public static double GetLamelloToolRTCPAngleB(bool isOblique, OperatePlaneFlags face, GlobalProcessParamUtil paramStation, CTool Tool)
        {
            double angle = 0;
            if (isOblique)
            {
                // 斜面使用固定值45
                angle = 45.0;
            }
            double toolRTCP_abAng = 0;
            if (!paramStation.AxisCFaceInZeroDic.ContainsKey(Tool.Number))
            {
                return toolRTCP_abAng;
            }

            toolRTCP_abAng = GetABToolAngle(paramStation.AxisCFaceInZeroDic[Tool.Number], angle);
            // The saw test is a substring match on ToolType. On a straight slot both tables give
            // 0, so only oblique slots are affected.
            if (isOblique && Tool.ToolType.Contains("SAW")) // 这里只有锯片刀才用斜面画
            {
                toolRTCP_abAng = GetABObliqueSawAngleForLamello(paramStation.AxisCFaceInZeroDic[Tool.Number], angle);
            }

            return toolRTCP_abAng;

        }

        /// <summary>
        /// Front and right faces give the negated angle, while back and left give it unchanged.
        /// Top, bottom or any other face gives 0. With angle 45, FRONT gives -45 and BACK gives 45.
        /// </summary>
        public static double GetABToolAngle(OperatePlaneFlags cZeroFace, double angle)
        {
            double toolRTCP_abAng = 0;

            switch (cZeroFace)
            {
                case OperatePlaneFlags.L_FRONT_FACE:
                    toolRTCP_abAng = -angle;
                    break;
                case OperatePlaneFlags.L_BACK_FACE:
                    toolRTCP_abAng = angle;
                    break;
                case OperatePlaneFlags.L_LEFT_FACE:
                    toolRTCP_abAng = angle;
                    break;
                case OperatePlaneFlags.L_RIGHT_FACE:
                    toolRTCP_abAng = -angle;
                    break;
                default:
                    break;
            }

            return toolRTCP_abAng;
        }

        /// <summary>
        /// Uses the sign table of GetABToolAngle reversed: front and right keep the angle, back and
        /// left negate it. Any other face gives 0. With angle 45, FRONT gives 45.
        /// </summary>
        public static double GetABObliqueSawAngleForLamello(OperatePlaneFlags cZeroFace, double angle)
        {
            double toolRTCP_abAng = 0;

            switch (cZeroFace)
            {
                case OperatePlaneFlags.L_FRONT_FACE:
                    toolRTCP_abAng = angle;
                    break;
                case OperatePlaneFlags.L_BACK_FACE:
                    toolRTCP_abAng = -angle;
                    break;
                case OperatePlaneFlags.L_LEFT_FACE:
                    toolRTCP_abAng = -angle;
                    break;
                case OperatePlaneFlags.L_RIGHT_FACE:
                    toolRTCP_abAng = angle;
                    break;
                default:
                    break;
            }

            return toolRTCP_abAng;
        }

        /// <summary>
        /// Numbers the side faces as quarter turns in the order front 0, right 1, back 2, left 3.
        /// It then returns how many quarter turns the object face lies past the tool's zero face,
        /// multiplied by 90.
        /// </summary>
        public static double GetToolAngleForRTCP(OperatePlaneFlags zeroface, OperatePlaneFlags objface, bool isHorX)
        {
            int objFaceTurnright = 0;
            if (objface == OperatePlaneFlags.L_FRONT_FACE)
            {
                objFaceTurnright = 0;
            }
            else if (objface == OperatePlaneFlags.L_RIGHT_FACE)
            {
                objFaceTurnright = 1;
            }
            else if (objface == OperatePlaneFlags.L_BACK_FACE)
            {
                objFaceTurnright = 2;
            }
            else if (objface == OperatePlaneFlags.L_LEFT_FACE)
            {
                objFaceTurnright = 3;
            }
            else
            {
                // A top, bottom or unknown object face takes its turn from the slot direction:
                // isHorX treats it like front, and otherwise like right.
                if (isHorX)
                {
                    objFaceTurnright = 0;
                }
                else
                {
                    objFaceTurnright = 1;
                }
            }

            // A zero face that is not one of the four side faces counts as front, index 0.
            int toolIndex = 0;
            if (zeroface == OperatePlaneFlags.L_FRONT_FACE)
            {
                toolIndex = 0;
            }
            else if (zeroface == OperatePlaneFlags.L_RIGHT_FACE)
            {
                toolIndex = 1;
            }
            else if (zeroface == OperatePlaneFlags.L_BACK_FACE)
            {
                toolIndex = 2;
            }
            else if (zeroface == OperatePlaneFlags.L_LEFT_FACE)
            {
                toolIndex = 3;
            }

            // The difference runs from -3 to 3, and adding 4 once maps it into 0 to 3. For
            // example, object FRONT (0) with zero face LEFT (3) gives -3, which becomes 1, so the
            // result is 90.
            int toolturnright = objFaceTurnright - toolIndex;
            if (toolturnright < 0)
            {
                toolturnright += 4;
            }

            // Only an object face of exactly top folds a half turn to none. With isHorX and zero
            // face BACK, the difference -2 becomes 2 and then 0, so a top face never returns 180.
            // A bottom face is not folded.
            if(objface == OperatePlaneFlags.L_TOP_FACE && toolturnright == 2)
            {
                toolturnright = 0;
            }

            return toolturnright * 90;
        }

        // 获取孔刀具绕RTCP的C轴角度
        public static double GetHoleToolCAngleForRTCP(OperatePlaneFlags zeroFace, OperatePlaneFlags holeCurFace, OperatePlaneFlags obliqueFace = OperatePlaneFlags.ViewUnknown)
        {
            // Counted in quarter turns, in the same front 0, right 1, back 2, left 3 order. An
            // adjacent oblique face adds or subtracts half a quarter, giving 45-degree steps. With
            // the default obliqueFace no case matches and no offset is applied.
            double toolturnright = 0;

            switch (holeCurFace)
            {
                case OperatePlaneFlags.L_FRONT_FACE: // 前孔
                    toolturnright = 0;

                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.L_LEFT_FACE: //左斜面
                            toolturnright -= 0.5;
                            break;
                        case OperatePlaneFlags.L_RIGHT_FACE://右斜面
                            toolturnright += 0.5;
                            break;
                        default:
                            break;
                    }

                    break;
                case OperatePlaneFlags.L_BACK_FACE: // 后孔
                    toolturnright = 2;
                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.L_LEFT_FACE: //左斜面
                            toolturnright += 0.5;
                            break;
                        case OperatePlaneFlags.L_RIGHT_FACE://右斜面
                            toolturnright -= 0.5;
                            break;
                        default:
                            break;
                    }
                    break;
                case OperatePlaneFlags.L_LEFT_FACE: // 左孔
                    toolturnright = 3;
                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.L_FRONT_FACE: //前斜面
                            toolturnright += 0.5;
                            break;
                        case OperatePlaneFlags.L_BACK_FACE://后斜面
                            toolturnright -= 0.5;
                            break;
                        default:
                            break;
                    }
                    break;
                case OperatePlaneFlags.L_RIGHT_FACE: // 右孔
                    toolturnright = 1;
                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.L_FRONT_FACE: //前斜面
                            toolturnright -= 0.5;
                            break;
                        case OperatePlaneFlags.L_BACK_FACE://后斜面
                            toolturnright += 0.5;
                            break;
                        default:
                            break;
                    }
                    break;
                // A top hole takes its whole turn from the oblique face. If there is no side
                // oblique face it stays 0, and a bottom hole also stays 0.
                case OperatePlaneFlags.L_TOP_FACE: // 上孔
                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.L_FRONT_FACE: //前斜面
                            toolturnright = 0;
                            break;
                        case OperatePlaneFlags.L_BACK_FACE://后斜面
                            toolturnright = 2;
                            break;
                        case OperatePlaneFlags.L_LEFT_FACE://左斜面
                            toolturnright = 3;
                            break;
                        case OperatePlaneFlags.L_RIGHT_FACE://右斜面
                            toolturnright = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                case OperatePlaneFlags.L_BOTTOM_FACE: // 下孔
                    break;
                default:
                    break;
            }

            int toolIndex = 0;
            if (zeroFace == OperatePlaneFlags.L_FRONT_FACE)
            {
                toolIndex = 0;
            }
            else if (zeroFace == OperatePlaneFlags.L_RIGHT_FACE)
            {
                toolIndex = 1;
            }
            else if (zeroFace == OperatePlaneFlags.L_BACK_FACE)
            {
                toolIndex = 2;
            }
            else if (zeroFace == OperatePlaneFlags.L_LEFT_FACE)
            {
                toolIndex = 3;
            }

            // The hole turn lies in -0.5 to 3.5 and the index in 0 to 3, so one added 4 is enough
            // to reach 0 to 3.5. Example: a front hole on a left oblique face gives -0.5, with
            // zero face FRONT it becomes 3.5, and the result is 315.
            double toolturnright1 = toolturnright - toolIndex;
            if (toolturnright1 < 0)
            {
                toolturnright1 += 4;
            }

            return toolturnright1 * 90;

        }
    }
}
