/*
 * Narrows a list of available cutting tools to the candidates for oblique holes, skeletal lines,
 * waist dowels and window blinds. Tools are judged by their flags, diameter, machining depth,
 * operate plane and type string, together with station settings in paramStation. Each method
 * builds and returns a new list and leaves the input list as it is. GetObliqueHoleTools picks a
 * strategy from the faces and the configured tool numbers, then calls the private helpers as
 * sources or fallbacks. Across the methods, AxisABOnlyRotateTool 1 lets an AXIS_B_ZERO milling
 * tool serve CLOSE_RIGHT/CLOSE_LEFT work and 2 lets it serve LINE_UP/LINE_DOWN work.
 */
namespace netCore.MapGObj
{
    using DrillService;
    using netG;
    using netModel;
    using netModel.Enum;
    using netModel.netHole;
    using netModel.netHole.CreatingEditingParam;
    using netToolLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public partial class ToolsForObj
    {
        /// <summary>
        /// Returns non-oblique milling tools mounted on one of the four side planes that are long
        /// and thin enough for the hole. The face compared with side planes is whichever value the
        /// caller passes first, so argument order changes the result.
        /// </summary>
        private static List<CTool> AutoGetSideObliqueHoleToolsForPTP(List<CTool> availableTools, Model.GlobalProcessParamUtil paramStation, OperatePlaneFlags holeCurFace, OperatePlaneFlags holeButtomFace, double diameter, double depth, bool isSelectTool)
        {
            List<CTool> list = new List<CTool>();
            foreach (CTool tool in availableTools)
            {
                // Drops forming, lamello and locked tools, tools shorter than the hole depth,
                // oblique tools, drill-hole tools for this face, non-milling tools, and tools
                // wider than the hole diameter. Example: a 10 mm hole rejects a 12 mm cutter.
                if (((tool.IsFormingTool || tool.IsForLamello) || (tool.IsLock || (tool.MachingDepth < depth))) || ((tool.IsOblique || Util.DeviceHelper.IsDrillHoleTool(tool.ToolType, holeCurFace)) || (!Util.DeviceHelper.IsMillingTool(tool, true) || (tool.Diameter > diameter))))
                {
                    continue;
                }
                // Only tools on CLOSE_RIGHT, CLOSE_LEFT, LINE_UP or LINE_DOWN go on to the checks
                // below.
                if (((tool.OperatePlane != OperatePlaneFlags.CLOSE_RIGHT) && (tool.OperatePlane != OperatePlaneFlags.CLOSE_LEFT)) && ((tool.OperatePlane != OperatePlaneFlags.LINE_UP) && (tool.OperatePlane != OperatePlaneFlags.LINE_DOWN)))
                {
                    continue;
                }
                // A tool whose number is a key of AxisCFaceInZeroDic is kept whatever the
                // selection mode or hole face.
                if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                {
                    list.Add(tool);
                    continue;
                }
                // Any other side tool is kept only in side-tool selection mode, and only when the
                // passed hole face is itself a side plane.
                if ((isSelectTool && paramStation.IsSideObjChooseSideTool) && (((holeCurFace == OperatePlaneFlags.CLOSE_RIGHT) || (holeCurFace == OperatePlaneFlags.CLOSE_LEFT)) || ((holeCurFace == OperatePlaneFlags.LINE_UP) || (holeCurFace == OperatePlaneFlags.LINE_DOWN))))
                {
                    list.Add(tool);
                }
            }
            return list;
        }

        /// <summary>
        /// Counterpart of the side helper for the top or bottom faces: it keeps only oblique
        /// milling tools that are not mounted on a side plane. GetObliqueHoleTools uses it as the
        /// last fallback when its own search finds nothing.
        /// </summary>
        private static List<CTool> AutoGetUpOrDownObliqueHoleTools(List<CTool> availableTools, Model.GlobalProcessParamUtil paramStation, OperatePlaneFlags holeCurFace, OperatePlaneFlags holeButtomFace, double diameter, double depth, bool isSelectTool)
        {
            List<CTool> list = new List<CTool>();
            foreach (CTool tool in availableTools)
            {
                // Same size and type limits as the side helper, but the tool must be oblique and
                // its operate plane must not be one of the four side planes.
                if (((tool.IsFormingTool || tool.IsForLamello) || (tool.IsLock || (tool.MachingDepth < depth))) || (((!tool.IsOblique || Util.DeviceHelper.IsDrillHoleTool(tool.ToolType, holeCurFace)) || (!Util.DeviceHelper.IsMillingTool(tool, true) || (tool.Diameter > diameter))) || (((tool.OperatePlane == OperatePlaneFlags.CLOSE_RIGHT) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_LEFT)) || ((tool.OperatePlane == OperatePlaneFlags.LINE_UP) || (tool.OperatePlane == OperatePlaneFlags.LINE_DOWN)))))
                {
                    continue;
                }
                if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                {
                    list.Add(tool);
                    continue;
                }
                // A tool outside AxisCFaceInZeroDic is kept only while selecting tools on a
                // door-wall device.
                if (isSelectTool && DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                {
                    list.Add(tool);
                }
            }
            return list;
        }

        /// <summary>
        /// Chooses tools for an oblique hole drilled on curFace and tilted toward obliqueFace. It
        /// takes the first matching rule: an oblique side hole, a side face not reached from an
        /// oblique plane, a forbidden tool, door-wall or rotating-axis rules, empty configuration,
        /// or configured tool numbers. An empty result from the last three rules falls back to
        /// AutoGetUpOrDownObliqueHoleTools.
        /// </summary>
        public static List<CTool> GetObliqueHoleTools(List<CTool> availableTools, Model.GlobalProcessParamUtil paramStation, OperatePlaneFlags curFace, OperatePlaneFlags obliqueFace, double diameter, double depth, double panelWidth, double panelLength, bool isSelectTool, bool IsFromObliquePlane, bool isObliqueSide = false)
        {
            List<CTool> collection;
            // An oblique side hole skips every other rule and uses only the side helper.
            if (isObliqueSide)
            {
                return AutoGetSideObliqueHoleToolsForPTP(availableTools, paramStation, curFace, obliqueFace, diameter, depth, isSelectTool);
            }
            // A side-face hole not coming from an oblique plane tries the camera parameter's tool
            // numbers first. An empty match falls back to the side helper, and either result is
            // returned directly.
            if (((curFace != OperatePlaneFlags.AXIS_B_ZERO) && (curFace != OperatePlaneFlags.AXIS_B_UP)) && !IsFromObliquePlane)
            {
                List<CTool> obliqueTools = GetSideObliqueHoleToolsByCamParam(curFace, paramStation.SideObliqueHoleToolNumber, obliqueFace, availableTools);
                if (obliqueTools.Count < 1)
                {
                    obliqueTools = AutoGetSideObliqueHoleToolsForPTP(availableTools, paramStation, curFace, obliqueFace, diameter, depth, isSelectTool);
                }
                return obliqueTools;
            }
            collection = new List<CTool>();
            // When ToolHasForbidden reports true, the empty list is returned at once and the
            // up/down fallback at the end is never reached.
            if (ToolHasForbidden(isSelectTool, paramStation, obliqueFace, panelWidth, panelLength))
            {
                return collection;
            }
            // Rule-based selection used on door-wall devices for holes from an oblique plane, or
            // whenever the B_ZERO tool can rotate (AxisABOnlyRotateTool 1 or 2). Each tool is
            // added at most once because each matching rule ends with continue or sits in an
            // else-if chain.
            if ((DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll) && IsFromObliquePlane) || ((paramStation.AxisABOnlyRotateTool == 1) || (paramStation.AxisABOnlyRotateTool == 2)))
            {
                foreach (CTool tool in availableTools)
                {
                    if (((tool.IsFormingTool || tool.IsForLamello) || (tool.IsLock || (tool.MachingDepth < depth))) || (tool.Diameter > diameter))
                    {
                        continue;
                    }
                    // An oblique tool whose plane equals the oblique face fits a hole drilled from
                    // the top or bottom face.
                    if (((tool.OperatePlane == obliqueFace) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) && tool.IsOblique)
                    {
                        collection.Add(tool);
                        continue;
                    }
                    // Reachable with a side curFace only when IsFromObliquePlane is true, because
                    // the earlier branch already returned for side faces otherwise. The tool must
                    // sit on that same side face and both faces must be set.
                    if (((tool.OperatePlane == curFace) && ((curFace != OperatePlaneFlags.AXIS_B_ZERO) && (curFace != OperatePlaneFlags.AXIS_B_UP))) && ((curFace != OperatePlaneFlags.None) && ((obliqueFace != OperatePlaneFlags.None) && tool.IsOblique)))
                    {
                        collection.Add(tool);
                        continue;
                    }
                    // In side-tool selection mode any oblique tool whose type contains
                    // "MILLING_TOOL_" qualifies, whatever its plane.
                    if ((isSelectTool && paramStation.IsSideObjChooseSideTool) && (tool.ToolType.Contains("MILLING_TOOL_") && tool.IsOblique))
                    {
                        collection.Add(tool);
                        continue;
                    }
                    // A straight B_ZERO milling tool with rotation mode 1 covers
                    // CLOSE_RIGHT/CLOSE_LEFT work. That work is either a top or bottom hole tilted
                    // toward those faces or a hole drilled on one of them. The next rule is the
                    // same for mode 2 and LINE_UP/LINE_DOWN.
                    if (((tool.ToolType.Contains("MILLING_TOOL") && (tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 1) && !tool.IsOblique)) && ((((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) || ((curFace == OperatePlaneFlags.CLOSE_RIGHT) || (curFace == OperatePlaneFlags.CLOSE_LEFT))))
                    {
                        collection.Add(tool);
                        continue;
                    }
                    if (((tool.ToolType.Contains("MILLING_TOOL") && (tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 2) && !tool.IsOblique)) && ((((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN)) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) || ((curFace == OperatePlaneFlags.LINE_UP) || (curFace == OperatePlaneFlags.LINE_DOWN))))
                    {
                        collection.Add(tool);
                        continue;
                    }
                    // In side-tool selection mode the axis pairing is relaxed: a rotatable
                    // straight B_ZERO tool qualifies for any of the four side faces. Example: mode
                    // 1 with obliqueFace LINE_UP and curFace AXIS_B_ZERO fails the earlier mode-1
                    // rule but passes here.
                    if ((((tool.ToolType.Contains("MILLING_TOOL") && (tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 1) && !tool.IsOblique)) && ((((((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN))) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) || (((curFace == OperatePlaneFlags.CLOSE_RIGHT) || (curFace == OperatePlaneFlags.CLOSE_LEFT)) || ((curFace == OperatePlaneFlags.LINE_UP) || (curFace == OperatePlaneFlags.LINE_DOWN)))))) && (isSelectTool && paramStation.IsSideObjChooseSideTool))
                    {
                        collection.Add(tool);
                    }
                    else if ((((tool.ToolType.Contains("MILLING_TOOL") && (tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 2) && !tool.IsOblique)) && ((((((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN))) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) || (((curFace == OperatePlaneFlags.CLOSE_RIGHT) || (curFace == OperatePlaneFlags.CLOSE_LEFT)) || ((curFace == OperatePlaneFlags.LINE_UP) || (curFace == OperatePlaneFlags.LINE_DOWN)))))) && (isSelectTool && paramStation.IsSideObjChooseSideTool))
                    {
                        collection.Add(tool);
                    }
                }
            }
            else if (string.IsNullOrEmpty(paramStation.ObliqueHoleToolNumber) || (paramStation.ObliqueHoleToolNumber == "0,0,0,0"))
            {
                // No oblique tool numbers are configured, either empty or "0,0,0,0". PTP devices
                // then delegate to the side helper with obliqueFace passed as the hole face, so
                // the side-plane test there applies to obliqueFace.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.PTP)
                {
                    return AutoGetSideObliqueHoleToolsForPTP(availableTools, paramStation, obliqueFace, curFace, diameter, depth, isSelectTool);
                }
                foreach (CTool tool2 in availableTools)
                {
                    // Unlike the rotating-axis loop, this loop does not check machining depth,
                    // only the flags and diameter.
                    if ((tool2.IsFormingTool || tool2.IsForLamello) || (tool2.IsLock || (tool2.Diameter > diameter)))
                    {
                        continue;
                    }
                    if (((tool2.OperatePlane == obliqueFace) && ((curFace == OperatePlaneFlags.AXIS_B_ZERO) || (curFace == OperatePlaneFlags.AXIS_B_UP))) && tool2.IsOblique)
                    {
                        collection.Add(tool2);
                        continue;
                    }
                    if ((isSelectTool && paramStation.IsSideObjChooseSideTool) && (tool2.ToolType.Contains("MILLING_TOOL_") && tool2.IsOblique))
                    {
                        collection.Add(tool2);
                        continue;
                    }
                    // Straight B_ZERO milling tools are matched by rotation mode and obliqueFace
                    // alone: mode 1 with CLOSE_RIGHT/CLOSE_LEFT, mode 2 with LINE_UP/LINE_DOWN.
                    // curFace is not checked here.
                    if (((tool2.ToolType.Contains("MILLING_TOOL") && (tool2.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 1) && !tool2.IsOblique)) && ((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)))
                    {
                        collection.Add(tool2);
                        continue;
                    }
                    if (((tool2.ToolType.Contains("MILLING_TOOL") && (tool2.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && ((paramStation.AxisABOnlyRotateTool == 2) && !tool2.IsOblique)) && ((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN)))
                    {
                        collection.Add(tool2);
                        continue;
                    }
                    // In side-tool selection mode, a straight B_ZERO tool in mode 1 or 2 qualifies
                    // for any side obliqueFace. This widens the pairing used by the two rules
                    // above.
                    if (((((tool2.ToolType.Contains("MILLING_TOOL") && (tool2.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && (((paramStation.AxisABOnlyRotateTool == 1) && !tool2.IsOblique) && (((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN))))) && (isSelectTool && paramStation.IsSideObjChooseSideTool)) || (((tool2.ToolType.Contains("MILLING_TOOL") && (tool2.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO)) && (((paramStation.AxisABOnlyRotateTool == 2) && !tool2.IsOblique) && (((obliqueFace == OperatePlaneFlags.CLOSE_RIGHT) || (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((obliqueFace == OperatePlaneFlags.LINE_UP) || (obliqueFace == OperatePlaneFlags.LINE_DOWN))))) && (isSelectTool && paramStation.IsSideObjChooseSideTool))))
                    {
                        collection.Add(tool2);
                    }
                }
            }
            else
            {
                // Configured numbers are comma-separated and each is prefixed with "T" to form a
                // tool number. Outside side-tool mode, entry 0 serves CLOSE_RIGHT, 1 CLOSE_LEFT, 2
                // LINE_UP and 3 LINE_DOWN.
                List<string> toolNumbers = paramStation.ObliqueHoleToolNumber.Split(new char[] { ',' }).ToList<string>();
                string selectedToolNumberStr = "T";
                if (paramStation.IsSideObjChooseSideTool && isSelectTool)
                {
                    // In side-tool mode only the first two entries are consulted. An entry
                    // beginning with "0" counts as unset, so the second is used instead. A list
                    // with no second entry keeps the first.
                    string sideToolNumber = toolNumbers[0];
                    if (sideToolNumber.StartsWith("0") && (toolNumbers.Count > 1))
                    {
                        sideToolNumber = toolNumbers[1];
                    }
                    selectedToolNumberStr = selectedToolNumberStr + sideToolNumber;
                }
                else
                {
                    // If obliqueFace is not a side plane, or the list is too short for its index,
                    // the key stays "T". Example: "3,4" with obliqueFace LINE_UP leaves "T", and
                    // only a tool numbered exactly "T" could match.
                    switch (obliqueFace)
                    {
                        case OperatePlaneFlags.CLOSE_RIGHT:
                            if (toolNumbers.Count > 0)
                            {
                                selectedToolNumberStr = selectedToolNumberStr + toolNumbers[0];
                            }
                            break;

                        case OperatePlaneFlags.CLOSE_LEFT:
                            if (toolNumbers.Count > 1)
                            {
                                selectedToolNumberStr = selectedToolNumberStr + toolNumbers[1];
                            }
                            break;

                        case OperatePlaneFlags.LINE_UP:
                            if (toolNumbers.Count > 2)
                            {
                                selectedToolNumberStr = selectedToolNumberStr + toolNumbers[2];
                            }
                            break;

                        case OperatePlaneFlags.LINE_DOWN:
                            if (toolNumbers.Count > 3)
                            {
                                selectedToolNumberStr = selectedToolNumberStr + toolNumbers[3];
                            }
                            break;
                    }
                }
                // Keeps only oblique tools whose number equals the built key. No diameter or depth
                // limit is applied to the configured tool.
                collection = availableTools.FindAll(delegate (CTool t) {
                    if (t.Number == selectedToolNumberStr)
                    {
                        return t.IsOblique;
                    }
                    return false;
                });
            }
            // An empty result from the rotating, unconfigured or configured paths falls back to
            // oblique tools for the top or bottom faces.
            if (collection.Count < 1)
            {
                collection = AutoGetUpOrDownObliqueHoleTools(availableTools, paramStation, curFace, obliqueFace, diameter, depth, isSelectTool);
            }
            return collection;
        }

        /// <summary>
        /// Picks an oblique tool from the camera parameter's comma list by the unordered pair of
        /// hole and oblique faces. The pairs map as follows: LINE_UP with CLOSE_RIGHT to entry 0,
        /// LINE_DOWN with CLOSE_RIGHT to 1, LINE_DOWN with CLOSE_LEFT to 2, and LINE_UP with
        /// CLOSE_LEFT to 3.
        /// </summary>
        private static List<CTool> GetSideObliqueHoleToolsByCamParam(OperatePlaneFlags curFace, string sideObliqueFaceToolNumberStr, OperatePlaneFlags obliqueFace, List<CTool> tools)
        {
            List<string> source = sideObliqueFaceToolNumberStr.Split(new char[] { ',' }).ToList<string>();
            string selectedToolNumberStr = "T";
            // Swapping curFace and obliqueFace selects the same entry. Example: list "7,8,9,10"
            // with CLOSE_LEFT and LINE_DOWN in either order builds "T9".
            if ((((curFace == OperatePlaneFlags.LINE_UP) && (obliqueFace == OperatePlaneFlags.CLOSE_RIGHT)) || ((curFace == OperatePlaneFlags.CLOSE_RIGHT) && (obliqueFace == OperatePlaneFlags.LINE_UP))) && (source.Count > 0))
            {
                selectedToolNumberStr = selectedToolNumberStr + source[0];
            }
            else if ((((curFace == OperatePlaneFlags.LINE_DOWN) && (obliqueFace == OperatePlaneFlags.CLOSE_RIGHT)) || ((curFace == OperatePlaneFlags.CLOSE_RIGHT) && (obliqueFace == OperatePlaneFlags.LINE_DOWN))) && (source.Count > 1))
            {
                selectedToolNumberStr = selectedToolNumberStr + source[1];
            }
            else if ((((curFace == OperatePlaneFlags.LINE_DOWN) && (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((curFace == OperatePlaneFlags.CLOSE_LEFT) && (obliqueFace == OperatePlaneFlags.LINE_DOWN))) && (source.Count > 2))
            {
                selectedToolNumberStr = selectedToolNumberStr + source[2];
            }
            else if ((((curFace == OperatePlaneFlags.LINE_UP) && (obliqueFace == OperatePlaneFlags.CLOSE_LEFT)) || ((curFace == OperatePlaneFlags.CLOSE_LEFT) && (obliqueFace == OperatePlaneFlags.LINE_UP))) && (source.Count > 3))
            {
                selectedToolNumberStr = selectedToolNumberStr + source[3];
            }
            // Any pair not listed, or a list too short for its index, leaves the key "T". In that
            // case the result is empty unless some oblique tool is numbered exactly "T".
            return tools.FindAll(delegate (CTool t) {
                if (t.Number == selectedToolNumberStr)
                {
                    return t.IsOblique;
                }
                return false;
            });
        }

        /// <summary>
        /// Selects milling tools for a skeletal line. Limits depend on the line style, and tools
        /// must sit on the top or bottom face of the work. Side-plane tools are never returned.
        /// </summary>
        public static List<CTool> GetToolsForSkeletalLine(List<CTool> availableTools, CSkeletalLineParam param, Model.GlobalProcessParamUtil paramStation, bool isSelectTool)
        {
            List<CTool> list = new List<CTool>();
            foreach (CTool tool in availableTools)
            {
                // A tool counts as milling if its type contains "MILLING_TOOL" or equals the
                // MILLING visual type name. Lamello, locked and forming tools are excluded.
                if ((!tool.ToolType.Contains("MILLING_TOOL") && (tool.ToolType != VisualType.MILLING.ToString())) || ((tool.IsForLamello || tool.IsLock) || tool.IsFormingTool))
                {
                    continue;
                }
                // Top and bottom tools need enough reach: LineSlotDepth for a line, Depth
                // otherwise. Tools on other planes skip this depth check.
                if (((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) || (tool.OperatePlane == OperatePlaneFlags.AXIS_B_UP)) && ((!param.IsLine && (tool.MachingDepth < param.Depth)) || (param.IsLine && (tool.MachingDepth < param.LineSlotDepth))))
                {
                    continue;
                }
                // Any tool on one of the four side planes is excluded here, whatever the line
                // style.
                if (((tool.OperatePlane == OperatePlaneFlags.CLOSE_RIGHT) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_LEFT)) || ((tool.OperatePlane == OperatePlaneFlags.LINE_UP) || (tool.OperatePlane == OperatePlaneFlags.LINE_DOWN)))
                {
                    continue;
                }
                // Style-specific fit. A slotted line needs diameter ≤ Width. Multi lines need
                // diameter ≤ InnerSlotWidth and depth ≥ InnerSlotDepth. A plain line limits
                // diameter by LongSlotWidth only when that width is above 0, so a 0 width allows
                // any diameter.
                if (((param.SkeletalLineStyle == SkeletalLineStyleEnum.SkeletalLineWithSlot) && (tool.Diameter > param.Width)) || ((param.SkeletalLineStyle == SkeletalLineStyleEnum.MultiSkeletalLine) && ((tool.Diameter > param.InnerSlotWidth) || (tool.MachingDepth < param.InnerSlotDepth))) || (((param.SkeletalLineStyle == SkeletalLineStyleEnum.SkeletalLine) && (param.LongSlotWidth > 0.0)) && (tool.Diameter > param.LongSlotWidth)))
                {
                    continue;
                }
                // The normal match is a tool on the same top or bottom face as the work.
                if (((tool.OperatePlane == param.CurFace) && ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) || (tool.OperatePlane == OperatePlaneFlags.AXIS_B_UP))) && ((tool.ToolType == VisualType.MILLING.ToString()) || tool.ToolType.Contains("MILLING_TOOL")))
                {
                    list.Add(tool);
                }
                else if ((isSelectTool && paramStation.DownObjCanUseUpTool) && (((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (param.CurFace == OperatePlaneFlags.AXIS_B_UP)) && ((tool.ToolType == VisualType.MILLING.ToString()) || tool.ToolType.Contains("MILLING_TOOL"))))
                {
                    // When down-face work may borrow up tools during selection, an AXIS_B_ZERO
                    // tool is also accepted for AXIS_B_UP work.
                    list.Add(tool);
                }
            }
            return list;
        }

        /// <summary>
        /// Selects milling tools for the male or female part of a waist dowel. It sizes tools
        /// against the tenon geometry, then matches planes by the work face, direction and oblique
        /// face.
        /// </summary>
        public static List<CTool> GetToolsForWaistDowel(List<CTool> availableTools, CWaistDowelParam param, bool isMale, Model.GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            List<CTool> list = new List<CTool>();
            if (ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
            {
                return list;
            }
            OperatePlaneFlags obliquePlaneFace = param.ObliquePlaneFace;
            // Work on an AXIS_B_UP oblique plane gets no tools at all.
            if (obliquePlaneFace == OperatePlaneFlags.AXIS_B_UP)
            {
                return list;
            }
            foreach (CTool tool in availableTools)
            {
                // Only milling tools that are neither lamello nor locked are considered. Forming
                // tools are not excluded here.
                if ((!tool.ToolType.Contains("MILLING_TOOL") && (tool.ToolType != VisualType.MILLING.ToString())) || (tool.IsForLamello || tool.IsLock))
                {
                    continue;
                }
                if (isMale)
                {
                    if (tool.MachingDepth < param.MaleTenonParam.Depth)
                    {
                        continue;
                    }
                    // The tool must fit the gap between holes. Example: SpaceBetweenHole 100
                    // rejects a 110 mm cutter.
                    double spaceBetweenHole = param.MaleTenonParam.SpaceBetweenHole;
                    if (tool.Diameter > spaceBetweenHole)
                    {
                        continue;
                    }
                    if (!param.IsCreateSingleMale)
                    {
                        double rotateAngle = param.MaleTenonParam.RotateAngle;
                        double maleLength = param.MaleTenonParam.Length;
                        double maleWidth = param.MaleTenonParam.Width;
                        // For paired males, the spacing splits into horizontal and vertical parts
                        // using RotateAngle in degrees. Example: spacing 100 at 30° gives 86.6 and
                        // 50.
                        double horizontalSpace = Math.Abs(spaceBetweenHole * Math.Cos(rotateAngle * netDxf.MathHelper.DegToRad));
                        double verticalSpace = spaceBetweenHole * Math.Sin(rotateAngle * netDxf.MathHelper.DegToRad);
                        // With a positive vertical part, a tool is dropped only if it is too wide
                        // for both remaining gaps. Example: length 40 and width 20 leave 46.6 and
                        // 30, so 40 passes and 50 fails. With zero or negative vertical part (0°
                        // or −30°), the diameter must fit spacing minus length, 100 − 40 = 60.
                        if (verticalSpace > 0.0)
                        {
                            if ((tool.Diameter > (horizontalSpace - maleLength)) && (tool.Diameter > (verticalSpace - maleWidth)))
                            {
                                continue;
                            }
                        }
                        else if (tool.Diameter > (spaceBetweenHole - maleLength))
                        {
                            continue;
                        }
                    }
                }
                else if ((tool.MachingDepth < param.FemaleTenonParam.Depth) || ((tool.Diameter > param.FemaleTenonParam.Width) || ((param.FemaleTenonParam.Radius > 0.0) && ((tool.Diameter / 2.0) > param.FemaleTenonParam.Radius))))
                {
                    // Female tenons need depth ≥ Depth and diameter ≤ Width. When Radius is above
                    // 0, the tool radius must also fit it: Radius 4 rejects a 10 mm tool because 5
                    // > 4.
                    continue;
                }
                // With no work face set, planes are matched against Direction. A straight tool
                // pairs with no oblique plane, and an oblique tool pairs with an AXIS_B_ZERO
                // oblique plane.
                if (param.CurFace == OperatePlaneFlags.None)
                {
                    if (((!tool.IsOblique && (param.Direction == tool.OperatePlane)) && (obliquePlaneFace == OperatePlaneFlags.None)) || ((tool.IsOblique && (param.Direction == tool.OperatePlane)) && (obliquePlaneFace == OperatePlaneFlags.AXIS_B_ZERO)))
                    {
                        list.Add(tool);
                    }
                    else if ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (((paramStation.AxisABOnlyRotateTool == 1) && ((param.Direction == OperatePlaneFlags.CLOSE_RIGHT) || (param.Direction == OperatePlaneFlags.CLOSE_LEFT))) || ((paramStation.AxisABOnlyRotateTool == 2) && ((param.Direction == OperatePlaneFlags.LINE_UP) || (param.Direction == OperatePlaneFlags.LINE_DOWN)))))
                    {
                        // A rotatable B_ZERO tool serves the directions of its rotation mode: 1
                        // for CLOSE_RIGHT/CLOSE_LEFT, 2 for LINE_UP/LINE_DOWN.
                        list.Add(tool);
                    }
                    else if (((isSelectTool && paramStation.IsSideObjChooseSideTool) && ((((tool.OperatePlane == OperatePlaneFlags.LINE_UP) || (tool.OperatePlane == OperatePlaneFlags.LINE_DOWN)) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_RIGHT)) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_LEFT))) && ((!tool.IsOblique && (obliquePlaneFace == OperatePlaneFlags.None)) || (tool.IsOblique && (obliquePlaneFace == OperatePlaneFlags.AXIS_B_ZERO))))
                    {
                        // In side-tool selection mode, any side-plane tool qualifies if its
                        // obliqueness matches the oblique plane rule used above, even when its
                        // plane differs from Direction.
                        list.Add(tool);
                    }
                    else if ((isSelectTool && paramStation.IsSideObjChooseSideTool) && ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && ((paramStation.AxisABOnlyRotateTool == 1) || (paramStation.AxisABOnlyRotateTool == 2))))
                    {
                        // In side-tool selection mode, a B_ZERO tool in rotation mode 1 or 2
                        // qualifies for any direction.
                        list.Add(tool);
                    }
                }
                else if ((isSelectTool && paramStation.DownObjCanUseUpTool) && ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (param.CurFace == OperatePlaneFlags.AXIS_B_UP)))
                {
                    // With a work face set, down-face work may use AXIS_B_ZERO tools when that is
                    // allowed during selection. Otherwise the tool plane must equal the work face.
                    list.Add(tool);
                }
                else if (tool.OperatePlane == param.CurFace)
                {
                    list.Add(tool);
                }
            }
            return list;
        }

        /// <summary>
        /// Selects straight milling tools for a window blind cut along param.Direction. The rules
        /// are the same plane rules as the dowel's no-face case, without oblique tools.
        /// </summary>
        public static List<CTool> GetToolsForWindowBlind(List<CTool> availableTools, CWindowBlindParam param, Model.GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            List<CTool> list = new List<CTool>();
            if (ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
            {
                return list;
            }
            foreach (CTool tool in availableTools)
            {
                // The tool must be a straight milling tool, not lamello or locked, at least Depth
                // long and no wider than Width.
                if ((!tool.ToolType.Contains("MILLING_TOOL") && (tool.ToolType != VisualType.MILLING.ToString())) || (((tool.IsForLamello || tool.IsLock) || tool.IsOblique) || ((tool.MachingDepth < param.Depth) || (tool.Diameter > param.Width))))
                {
                    continue;
                }
                // A tool mounted on the cut direction's own plane is taken first.
                if (param.Direction == tool.OperatePlane)
                {
                    list.Add(tool);
                    continue;
                }
                // A rotatable B_ZERO tool covers the directions of its rotation mode: 1 for
                // CLOSE_RIGHT/CLOSE_LEFT, and 2 (next rule) for LINE_UP/LINE_DOWN.
                if (((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (paramStation.AxisABOnlyRotateTool == 1)) && ((param.Direction == OperatePlaneFlags.CLOSE_RIGHT) || (param.Direction == OperatePlaneFlags.CLOSE_LEFT)))
                {
                    list.Add(tool);
                    continue;
                }
                if (((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (paramStation.AxisABOnlyRotateTool == 2)) && ((param.Direction == OperatePlaneFlags.LINE_UP) || (param.Direction == OperatePlaneFlags.LINE_DOWN)))
                {
                    list.Add(tool);
                }
                else if ((isSelectTool && paramStation.IsSideObjChooseSideTool) && ((((tool.OperatePlane == OperatePlaneFlags.LINE_UP) || (tool.OperatePlane == OperatePlaneFlags.LINE_DOWN)) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_RIGHT)) || (tool.OperatePlane == OperatePlaneFlags.CLOSE_LEFT)))
                {
                    // In side-tool selection mode, any tool on a side plane qualifies whatever the
                    // cut direction.
                    list.Add(tool);
                }
                else if (((((isSelectTool && paramStation.IsSideObjChooseSideTool) && ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (paramStation.AxisABOnlyRotateTool == 1))) && ((((param.Direction == OperatePlaneFlags.LINE_UP) || (param.Direction == OperatePlaneFlags.LINE_DOWN)) || (param.Direction == OperatePlaneFlags.CLOSE_RIGHT)) || (param.Direction == OperatePlaneFlags.CLOSE_LEFT))) || (((isSelectTool && paramStation.IsSideObjChooseSideTool) && ((tool.OperatePlane == OperatePlaneFlags.AXIS_B_ZERO) && (paramStation.AxisABOnlyRotateTool == 2))) && ((((param.Direction == OperatePlaneFlags.LINE_UP) || (param.Direction == OperatePlaneFlags.LINE_DOWN)) || (param.Direction == OperatePlaneFlags.CLOSE_RIGHT)) || (param.Direction == OperatePlaneFlags.CLOSE_LEFT)))))
                {
                    // In side-tool selection mode, a B_ZERO tool in rotation mode 1 or 2 qualifies
                    // whenever the direction is any side plane, lifting the axis pairing above.
                    list.Add(tool);
                }
            }
            return list;
        }
    }
}
