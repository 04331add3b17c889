/*
 * Picks, from the machine's available tools, the ones that may machine a hole, a milling path or a
 * slot on a given panel face. Each filter walks availableTools in order, apart from the hole
 * filter's appointed-tool shortcut. It appends each tool that passes a chain of tests on tool
 * type, mounting face, diameter, depth and station settings read from GlobalProcessParamUtil. The
 * hole, door-milling and slot filters first ask ToolHasForbidden with the face and panel size, and
 * return an empty list when it answers true. The isSelectTool flag switches on extra branches
 * gated by IsSideObjChooseSideTool and DownObjCanUseUpTool, which let side faces take side or top
 * tools and the bottom face take top tools.
 */
using netCore.Model;
using netCore.Util;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using DoorToolManagement;
using DrillService;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>Callers of one version leave out isSelectTool: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForHole(List<CTool> availableTools, GlobalProcessParamUtil paramStation, OperatePlaneFlags holeFace, double diameter, double depth, double panelWidth, double panelLength)
        {
            // Passing false for isSelectTool and no selectToolNos turns off every branch below
            // that needs isSelectTool. A forming tool then passes the forming check only through
            // paramStation.FormingToolsForHole, and ToolHasForbidden is also asked with false.
            return GetToolsForHole(availableTools, paramStation, holeFace, diameter, depth, panelWidth, panelLength, false);
        }

        /// <summary>
        /// 加工钻孔
        /// </summary>
        public static List<CTool> GetToolsForHole(
            List<CTool> availableTools,
            GlobalProcessParamUtil paramStation,
            OperatePlaneFlags holeFace,
            double diameter,
            double depth,
            double panelWidth,
            double panelLength,
            bool isSelectTool,
            List<string> selectToolNos = null)
        {
            // In the general search each accepting branch either continues or is the last step for
            // that tool, so a tool is added at most once, in the order of availableTools.
            List<CTool> tools = new List<CTool>();
            // ToolHasForbidden decides, from the selection flag, face and panel size, whether this
            // face may be machined at all. A true answer gives an empty list and no tool search
            // runs.
            if (ToolHasForbidden(isSelectTool, paramStation, holeFace, panelWidth, panelLength))
            {
                return tools;
            }
            // Appointed-tool mode 1 looks up tool numbers fixed for this hole diameter before any
            // general filtering. When the exact-key path finds no available tool, control falls
            // through to the normal search below.
            if (paramStation.AppointToolNoModeHole == 1)
            {
                // Keys are doubles compared exactly, so a diameter of 8.0 does not match a key
                // stored as 7.99. A diameter that matches no key goes to the range list instead.
                if (paramStation.AppointToolNoByHoleDiaDic.ContainsKey(diameter))
                {
                    var setToolNos = paramStation.AppointToolNoByHoleDiaDic[diameter];
                    // If none of the appointed numbers is among the available tools, the exact
                    // entry is ignored and the general search runs; the range list is not
                    // consulted in that case.
                    var exist = availableTools.Exists(o => setToolNos.Contains(o.Number));
                    if (exist)
                    {
                        // All available tools carrying any appointed number are returned as they
                        // are, skipping every later check such as depth, lock state or mounting
                        // face.
                        return availableTools.FindAll(o => setToolNos.Contains(o.Number));
                    }
                }
                else
                {
                    // Ranges are tested in list order and the first hit returns. It returns even
                    // when no available tool carries that number, which gives an empty list
                    // instead of running the general search.
                    foreach (var item in paramStation.AppointToolNoByHoleDiaMinAndMaxList)
                    {
                        // Bounds are widened by 0.1 and are exclusive. For a range of 5 to 8,
                        // diameters of 4.95 and 8.05 match, while 4.9 and 8.1 do not.
                        if (diameter > item.Value.Item1 - 0.1 && diameter < item.Value.Item2 + 0.1)
                        {
                            // Also unfiltered: the result is the tools whose number equals the
                            // range's key, whatever their face, depth or lock state.
                            return availableTools.FindAll(o => o.Number == item.Key);
                        }
                    }
                }
            }
            // General search: each tool is judged on its own, and each branch that accepts a tool
            // moves on to the next tool.
            foreach (var tool in availableTools)
            {
                // Handed to DeviceHelper.IsMillingTool; it becomes false for a forming tool that
                // is allowed for holes.
                var isCanOblique = true;
                if (tool.IsFormingTool)
                {
                    // && binds tighter than ||. The tool is skipped if it is missing from
                    // FormingToolsForHole, or if isSelectTool is false, selectToolNos is given and
                    // that list lacks the tool's number.
                    if (isSelectTool == false && selectToolNos != null && !selectToolNos.Contains(tool.Number) || !paramStation.FormingToolsForHole.Contains(tool.Number))
                    {
                        continue;
                    }
                    else
                    {
                        isCanOblique = false;
                    }
                }
                // Lamello, locked and oblique tools never qualify, nor does any tool whose
                // MachingDepth is below the hole depth; a MachingDepth equal to the depth passes.
                if (!tool.IsForLamello && !tool.IsLock && !(tool.MachingDepth < depth) && !(tool.IsOblique))
                {
                    // Same-face drill: its diameter is matched to the hole by
                    // CMathHelper.CompareDouble with a tolerance argument of 0.1, and DeviceHelper
                    // decides from the type and face whether it counts as a drill.
                    if (DeviceHelper.IsDrillHoleTool(tool.ToolType, holeFace) && CMathHelper.CompareDouble(tool.Diameter, diameter, 0.1) && (tool.OperatePlane == holeFace))
                    {
                        tools.Add(tool);
                    }
                    else if (DeviceHelper.IsMillingTool(tool,isCanOblique) && (tool.OperatePlane == holeFace) && (tool.Diameter <= diameter))
                    {
                        // A same-face milling tool only has to be no wider than the hole, for
                        // example a diameter-6 mill for a diameter-10 hole. A wider one drops to
                        // the fallback checks below.
                        tools.Add(tool);
                    }
                    else
                    {
                        // Fallback checks for tools not mounted on the hole's face, or failing the
                        // tests there, are tried in order, and the first that accepts adds the
                        // tool and continues. Here, when AxisABOnlyRotateTool is 1, a top-face
                        // mill serves a hole on either Y face.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger) && (paramStation.AxisABOnlyRotateTool == 1))
                        {
                            if ((holeFace == OperatePlaneFlags.YBigger) ||
                               (holeFace == OperatePlaneFlags.YSmaller))
                            {
                                if (tool.Diameter <= diameter)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }
                        // With isSelectTool and IsSideObjChooseSideTool set, rotate mode 1 also
                        // lets a top-face mill reach the X side faces; the Y faces were already
                        // accepted by the check above.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger) && (paramStation.AxisABOnlyRotateTool == 1) && isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            if ((holeFace == OperatePlaneFlags.YBigger) ||
                               (holeFace == OperatePlaneFlags.YSmaller)
                               || (holeFace == OperatePlaneFlags.XTopSmaller) ||
                               (holeFace == OperatePlaneFlags.XBottomSmaller))
                            {
                                if (tool.Diameter <= diameter)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }
                        // Rotate mode 2 mirrors mode 1: top-face mills serve the X side faces
                        // instead of the Y ones.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger) && (paramStation.AxisABOnlyRotateTool == 2))
                        {
                            if ((holeFace == OperatePlaneFlags.XTopSmaller) ||
                                (holeFace == OperatePlaneFlags.XBottomSmaller))
                            {
                                if (tool.Diameter <= diameter)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }
                        // With side-tool selection on, mode 2 extends the top-face mill to the Y
                        // faces as well.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger) && (paramStation.AxisABOnlyRotateTool == 2) && isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            if ((holeFace == OperatePlaneFlags.YBigger) ||
                                (holeFace == OperatePlaneFlags.YSmaller)
                                || (holeFace == OperatePlaneFlags.XTopSmaller) ||
                                (holeFace == OperatePlaneFlags.XBottomSmaller))
                            {
                                if (tool.Diameter <= diameter)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }
                        // A mill mounted on any side face is accepted for any hole face when its
                        // number is a key in AxisCFaceInZeroDic and it is no wider than the hole.
                        // This branch does not need isSelectTool.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique))
                        {
                            if (tool.OperatePlane == OperatePlaneFlags.XTopSmaller ||
                                tool.OperatePlane == OperatePlaneFlags.XBottomSmaller ||
                                tool.OperatePlane == OperatePlaneFlags.YBigger ||
                                tool.OperatePlane == OperatePlaneFlags.YSmaller)
                            {
                                if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && tool.Diameter <= diameter)
                                {
                                    tools.Add(tool);
                                    continue;
                                }

                            }
                        }
                        // Side drills need isSelectTool and IsSideObjChooseSideTool, a side hole
                        // face and a side mounting, but the two sides need not be the same. The
                        // diameter is matched as for same-face drills.
                        if (DeviceHelper.IsDrillHoleToolSide(tool.ToolType) && CMathHelper.CompareDouble(tool.Diameter, diameter, 0.1))
                        {
                            if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                            {
                                if ((holeFace == OperatePlaneFlags.YBigger) ||
                                    (holeFace == OperatePlaneFlags.YSmaller) ||
                                    (holeFace == OperatePlaneFlags.XTopSmaller) ||
                                    (holeFace == OperatePlaneFlags.XBottomSmaller))
                                {
                                    if ((tool.OperatePlane == OperatePlaneFlags.YBigger) ||
                                        (tool.OperatePlane == OperatePlaneFlags.YSmaller) ||
                                        (tool.OperatePlane == OperatePlaneFlags.XTopSmaller) ||
                                        (tool.OperatePlane == OperatePlaneFlags.XBottomSmaller))
                                    {
                                        tools.Add(tool);
                                        continue;
                                    }
                                }
                            }
                        }
                        // Same rule for side-mounted mills, which must again be no wider than the
                        // hole.
                        if (DeviceHelper.IsMillingTool(tool, isCanOblique))
                        {
                            if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                            {
                                if ((holeFace == OperatePlaneFlags.YBigger) ||
                                    (holeFace == OperatePlaneFlags.YSmaller) ||
                                    (holeFace == OperatePlaneFlags.XTopSmaller) ||
                                    (holeFace == OperatePlaneFlags.XBottomSmaller))
                                {
                                    if (tool.OperatePlane == OperatePlaneFlags.XTopSmaller ||
                                        tool.OperatePlane == OperatePlaneFlags.XBottomSmaller ||
                                        tool.OperatePlane == OperatePlaneFlags.YBigger ||
                                        tool.OperatePlane == OperatePlaneFlags.YSmaller)
                                    {
                                        if (tool.Diameter <= diameter)
                                        {
                                            tools.Add(tool);
                                            continue;
                                        }
                                    }
                                }
                            }
                        }

                        //有些上铣刀排钻下机械手使用
                        if (isSelectTool && paramStation.DownObjCanUseUpTool && holeFace==OperatePlaneFlags.ZBottomSmaller && DeviceHelper.IsDrillHoleTool(tool.ToolType, holeFace) && CMathHelper.CompareDouble(tool.Diameter, diameter, 0.1) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger))
                        {
                            tools.Add(tool);
                        }

                        // 有些上锯片排铣/锯/孔下机械手使用
                        else if (isSelectTool && paramStation.DownObjCanUseUpTool && holeFace == OperatePlaneFlags.ZBottomSmaller && DeviceHelper.IsMillingTool(tool,isCanOblique) && (tool.OperatePlane == OperatePlaneFlags.ZTopBigger) && (tool.Diameter <= diameter))
                        {
                            // Otherwise a top-face mill no wider than the hole can take a
                            // bottom-face hole under the same two conditions. This is the last
                            // test, so no continue is needed.
                            tools.Add(tool);
                        }
                    }
                }
            }
            // An empty list means no tool fits; no exception is raised.
            return tools;
        }


        /// <summary>
        /// 加工铣削
        /// </summary>
        public static List<CTool> GetToolsForMillingOld(List<CTool> availableTools,
            GlobalProcessParamUtil paramStation,
            OperatePlaneFlags millingFace,
            double maxRadius,
            double depth,
            bool isthrough,
            bool isSelectTool,
            List<string> selectToolNos = null
            )
        {
            // This filter skips the ToolHasForbidden check and uses no panel size. Each accepted
            // tool is added once by a single if/else-if chain.
            List<CTool> tools = new List<CTool>();
            foreach (var tool in availableTools)
            {
                // Depth is enforced only when not selecting a tool, so during selection a tool
                // shorter than the cut depth can still be returned.
                if (!isSelectTool)
                {
                    if (tool.MachingDepth < depth)
                    {
                        continue;
                    }
                }
                // A positive maxRadius caps the diameter at 2 × maxRadius + 0.1, so a maxRadius of
                // 3 allows up to 6.1. Zero or less disables the cap.
                if (maxRadius > 0)
                {
                    if (tool.Diameter > (maxRadius * 2 + 0.1))
                    {
                        continue;
                    }
                }

                // Only tools whose type string is MILLING_TOOL or contains it are considered; saws
                // and drills are ignored.
                if (tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    if (tool.IsFormingTool)
                    {
                        // Forming tools follow the same precedence rule as in the hole filter,
                        // checked against FormingToolsForMilling instead.
                        if (isSelectTool == false && selectToolNos != null && !selectToolNos.Contains(tool.Number) || !paramStation.FormingToolsForMilling.Contains(tool.Number))
                        {
                            continue;
                        }
                    }
                    if (!tool.IsForLamello && !tool.IsLock)
                    {
                        // The same face is tried first. After that, a through cut on the top face
                        // may be done from below by a bottom-face mill.
                        if (tool.OperatePlane == millingFace)
                        {
                            tools.Add(tool);
                        }
                        else if (isthrough && tool.OperatePlane == OperatePlaneFlags.ZBottomSmaller && millingFace == OperatePlaneFlags.ZTopBigger)
                        {
                            tools.Add(tool);
                        }
                        //有些上铣刀排钻下机械手使用
                        else if (isSelectTool && paramStation.DownObjCanUseUpTool && millingFace == OperatePlaneFlags.ZBottomSmaller && tool.OperatePlane == OperatePlaneFlags.ZTopBigger)
                        {
                            // During selection with DownObjCanUseUpTool set, a bottom-face cut may
                            // use a top-face mill.
                            tools.Add(tool);
                        }
                        
                    }
                }
            }
            return tools;
        }

        /// <summary>
        /// Milling filter for doors. Every branch applies the same size rules: diameter below 2 ×
        /// maxRadius + 0.1 (a maxRadius of zero or less means no radius limit), and a width under
        /// 0.1 means no width limit. Otherwise the diameter must be below width + 0.1, so a width
        /// of 6 allows diameters under 6.1.
        /// </summary>
        public static List<CTool> GetDoorToolsForMilling(List<CTool> availableTools,
           GlobalProcessParamUtil paramStation,
           OperatePlaneFlags millingFace,
           double width,
           double maxRadius,
           double depth,
           bool isthrough,
           double panelWidth,
           double panelLength,
           bool isSelectTool,
           List<string> selectToolNos = null
           )
        {
            // Unlike GetToolsForMillingOld, depth is checked whether or not a tool is being
            // selected, and the face and panel check runs before the loop.
            List<CTool> tools = new List<CTool>();
            if (ToolHasForbidden(isSelectTool, paramStation, millingFace, panelWidth, panelLength))
            {
                return tools;
            }
            foreach (var tool in availableTools)
            {
                // A tool whose MachingDepth is below depth is dropped before any other test,
                // whatever its face.
                if (tool.MachingDepth < depth)
                {
                    continue;
                }
                if (maxRadius > 0)
                {
                    if (tool.Diameter > (maxRadius * 2 + 0.1))
                    {
                        continue;
                    }
                }
                if (tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    if (tool.IsFormingTool)
                    {
                        // Forming tools pass only if listed in FormingToolsForMilling, and, when
                        // not selecting and selectToolNos is given, also in that list.
                        if (isSelectTool == false && selectToolNos != null && !selectToolNos.Contains(tool.Number) || !paramStation.FormingToolsForMilling.Contains(tool.Number))
                        {
                            continue;
                        }
                    }
                    if (!tool.IsForLamello && !tool.IsLock)
                    {
                        // Same-face mills come first. One that fails the width test is not
                        // dropped; it goes on to the later branches.
                        if (tool.OperatePlane == millingFace && (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1))
                        {
                            if (width < 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                            else if (tool.Diameter < width + 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                        }
                        //有些刀是水平刀，00度可当直刀使用
                        if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                            paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if ((millingFace == OperatePlaneFlags.YBigger ||
                              millingFace == OperatePlaneFlags.YSmaller)
                                )
                            {
                                if (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1)
                                {
                                    if (width < 0.1)
                                    {
                                        tools.Add(tool);
                                        continue;
                                    }
                                    else if (tool.Diameter < width + 0.1)
                                    {
                                        tools.Add(tool);
                                        continue;
                                    }
                                }
                            }
                        }
                        if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                            paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (millingFace == OperatePlaneFlags.XBottomSmaller ||
                                (millingFace == OperatePlaneFlags.XTopSmaller))
                            {
                                if (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1)
                                {
                                    if (width < 0.1)
                                    {
                                        tools.Add(tool);
                                        continue;
                                    }
                                    else if (tool.Diameter < width + 0.1)
                                    {
                                        tools.Add(tool);
                                        continue;
                                    }
                                }
                            }
                        }

                        // 有些刀是水平刀，00度可当直刀使用，侧面工件，机头选择间隔时，也可选择主刀
                        if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                           paramStation.AxisABOnlyRotateTool == 1 &&
                           (millingFace == OperatePlaneFlags.XBottomSmaller ||
                           millingFace == OperatePlaneFlags.XTopSmaller ||
                           millingFace == OperatePlaneFlags.YBigger ||
                           millingFace == OperatePlaneFlags.YSmaller) &&
                           isSelectTool &&
                           paramStation.IsSideObjChooseSideTool &&
                                (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1))
                        {
                            // With isSelectTool and IsSideObjChooseSideTool, a top-face mill in
                            // mode 1 reaches all four side faces; the next block does the same for
                            // mode 2.
                            if (width < 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                            else if (tool.Diameter < width + 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                        }
                        if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                           paramStation.AxisABOnlyRotateTool == 2 &&
                           (millingFace == OperatePlaneFlags.XBottomSmaller ||
                           millingFace == OperatePlaneFlags.XTopSmaller ||
                           millingFace == OperatePlaneFlags.YBigger ||
                           millingFace == OperatePlaneFlags.YSmaller) &&
                           isSelectTool &&
                           paramStation.IsSideObjChooseSideTool &&
                                (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1))
                        {
                            if (width < 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                            else if (tool.Diameter < width + 0.1)
                            {
                                tools.Add(tool);
                                continue;
                            }
                        }
                        // The through-cut branch and the rest form an if/else. A tool that meets
                        // the through-cut condition but fails the width test gets no other chance.
                        if (isthrough && tool.OperatePlane == OperatePlaneFlags.ZBottomSmaller && millingFace == OperatePlaneFlags.ZTopBigger && (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1))
                        {
                            if (width < 0.1)
                            {
                                tools.Add(tool);
                            }
                            else if (tool.Diameter < width + 0.1)
                            {
                                tools.Add(tool);
                            }
                        }
                        else
                        {
                            // A side-mounted mill listed in AxisCFaceInZeroDic serves any side
                            // face, and the continue below ends its handling whether or not it was
                            // added.
                            if ((tool.OperatePlane == OperatePlaneFlags.XBottomSmaller ||
                            tool.OperatePlane == OperatePlaneFlags.XTopSmaller ||
                            tool.OperatePlane == OperatePlaneFlags.YBigger ||
                            tool.OperatePlane == OperatePlaneFlags.YSmaller))
                            {
                                if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && (
                                    millingFace == OperatePlaneFlags.XBottomSmaller ||
                                    (millingFace == OperatePlaneFlags.XTopSmaller) ||
                                millingFace == OperatePlaneFlags.YBigger ||
                                millingFace == OperatePlaneFlags.YSmaller))
                                {
                                    if (width < 0.1)
                                    {
                                        tools.Add(tool);
                                    }
                                    else if (tool.Diameter < width + 0.1)
                                    {
                                        tools.Add(tool);
                                    }
                                    // The loop moves on even when the width test failed, so the
                                    // selection branch below never sees this tool.
                                    continue;
                                }

                            }
                            // Other side-mounted mills are used only during selection with
                            // IsSideObjChooseSideTool set, and only for side faces.
                            if (isSelectTool &&
                                (tool.OperatePlane == OperatePlaneFlags.XBottomSmaller ||
                                    tool.OperatePlane == OperatePlaneFlags.XTopSmaller ||
                                    tool.OperatePlane == OperatePlaneFlags.YBigger ||
                                    tool.OperatePlane == OperatePlaneFlags.YSmaller) && paramStation.IsSideObjChooseSideTool)
                            {
                                if ((
                                millingFace == OperatePlaneFlags.XBottomSmaller ||
                                (millingFace == OperatePlaneFlags.XTopSmaller) ||
                                millingFace == OperatePlaneFlags.YBigger ||
                                millingFace == OperatePlaneFlags.YSmaller))
                                {
                                    if (width < 0.1)
                                    {
                                        tools.Add(tool);
                                    }
                                    else if (tool.Diameter < width + 0.1)
                                    {
                                        tools.Add(tool);
                                    }
                                    continue;
                                }
                            }
                            // Last chance: a top-face mill for a bottom-face cut, during selection
                            // with DownObjCanUseUpTool set.
                            if (isSelectTool && paramStation.DownObjCanUseUpTool && millingFace == OperatePlaneFlags.ZBottomSmaller && tool.OperatePlane == OperatePlaneFlags.ZTopBigger && (maxRadius <= 0 || tool.Diameter < maxRadius * 2 + 0.1))
                            {
                                if (width < 0.1)
                                {
                                    tools.Add(tool);
                                }
                                else if (tool.Diameter < width + 0.1)
                                {
                                    tools.Add(tool);
                                }
                            }
                        }
                    }
                }
            }
            return tools;
        }

        /// <summary>
        /// Collects mills and saws for a slot of slotwidth and depth on slotface. A positive radius
        /// caps mill diameter the same way maxRadius does in the milling filters.
        /// </summary>
        public static List<CTool> GetToolsForUniversalSlot(List<CTool> availableTools,
          GlobalProcessParamUtil paramStation,
          OperatePlaneFlags slotface,
          double slotwidth,
          double depth,
          double radius,
          double panelWidth,
          double panelLength,
          bool isSelectTool
          )
        {
            List<CTool> tools = new List<CTool>();
            if (ToolHasForbidden(isSelectTool, paramStation, slotface, panelWidth, panelLength))
            {
                return tools;
            }
            foreach (var tool in availableTools)
            {
                // Only types containing SAW or MILLING_TOOL go on to the size tests.
                if (!tool.ToolType.Contains("SAW") && !tool.ToolType.Contains("MILLING_TOOL"))
                {
                    if (tool.ToolType != VisualType.MILLING_TOOL.ToString())
                    {
                        continue;
                    }
                }
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType==VisualType.MILLING_TOOL.ToString() )
                {
                    // A mill must fit the slot width with 0.1 of slack (a slotwidth of 8 allows
                    // diameters up to 8.1), reach the depth, and respect the radius cap when
                    // radius is positive.
                    if (tool.Diameter > slotwidth + 0.1 || tool.MachingDepth < depth || (radius > 0 && tool.Diameter > (radius * 2 + 0.1)))
                    {
                        continue;
                    }
                }
                if (tool.ToolType.Contains("SAW"))
                {
                    // A saw is judged only by blade thickness against the slot width. Its depth
                    // and diameter are not checked here.
                    if (tool.SawThickness > slotwidth + 0.1)
                    {
                        continue;
                    }
                }
                
                    // Every add happens inside this block, so forming, lamello and locked tools
                    // are never returned for slots.
                    if (!tool.IsFormingTool && !tool.IsForLamello && !tool.IsLock)
                    {
                        //铣刀
                        if (tool.ToolType== VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        {
                            // A same-face mill is added without continue, and no later branch can
                            // add it again. The later branches need a top-face mill on a side or
                            // bottom slot face, or a saw type.
                            if (tool.OperatePlane == slotface)
                            {
                                tools.Add(tool);
                            }
                        }

                        //有些刀是水平刀，00度可当直刀使用
                        if (tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        {
                            // Rotate mode 1 lets a top-face mill cut Y-face slots, and mode 2
                            // (next block) X-face slots; neither needs isSelectTool.
                            if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                                paramStation.AxisABOnlyRotateTool == 1)
                            {
                                if (slotface == OperatePlaneFlags.YBigger ||
                                    slotface == OperatePlaneFlags.YSmaller)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }
                        if (tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        {
                            if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                                paramStation.AxisABOnlyRotateTool == 2)
                            {
                                if (slotface== OperatePlaneFlags.XBottomSmaller ||
                                    slotface == OperatePlaneFlags.XTopSmaller)
                                {
                                    tools.Add(tool);
                                    continue;
                                }
                            }
                        }

                        // 有些刀是水平刀，00度可当直刀使用，侧面工件，机头选择间隔时，也可选择主刀
                        if ((tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL")) &&
                           (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                           paramStation.AxisABOnlyRotateTool == 1 
                           && (slotface == OperatePlaneFlags.XBottomSmaller ||
                           slotface == OperatePlaneFlags.XTopSmaller ||
                           slotface == OperatePlaneFlags.YBigger ||
                           slotface == OperatePlaneFlags.YSmaller)) &&
                           isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            // With selection and IsSideObjChooseSideTool, a top-face mill in mode
                            // 1 serves all four side faces; the else branch does the same for mode
                            // 2.
                            tools.Add(tool);
                        }
                        else
                        {
                            if ((tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL")) &&
                               (tool.OperatePlane == OperatePlaneFlags.ZTopBigger &&
                               paramStation.AxisABOnlyRotateTool == 2
                               && (slotface == OperatePlaneFlags.XBottomSmaller ||
                               slotface == OperatePlaneFlags.XTopSmaller ||
                               slotface == OperatePlaneFlags.YBigger ||
                               slotface == OperatePlaneFlags.YSmaller)) &&
                               isSelectTool && paramStation.IsSideObjChooseSideTool)
                            {
                                tools.Add(tool);
                            }
                            else
                            {
                                //有些上铣刀铣槽下机械手使用
                                if (tool.ToolType == VisualType.MILLING_TOOL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                                {
                                    // A top-face mill may cut a bottom-face slot during selection
                                    // when DownObjCanUseUpTool is set.
                                    if (tool.OperatePlane == OperatePlaneFlags.ZTopBigger)
                                    {
                                        if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.ZBottomSmaller)
                                        {
                                            tools.Add(tool);
                                            continue;
                                        }
                                    }
                                }
                                // 有些上锯片铣槽下机械手使用
                                if (tool.ToolType == VisualType.TOOL_SAW.ToString() || tool.ToolType == VisualType.TOOL_SAW_CAXIS.ToString())
                                {
                                    // Only saws of type TOOL_SAW or TOOL_SAW_CAXIS whose number is
                                    // in AxisCFaceInZeroDic are added. They serve top-face slots
                                    // always, and bottom-face slots only when selecting with
                                    // DownObjCanUseUpTool. Other SAW types pass the type filter
                                    // but are never added.
                                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                                    {
                                        if (slotface == OperatePlaneFlags.ZTopBigger || (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.ZBottomSmaller))
                                        {
                                            tools.Add(tool);
                                        }
                                    }

                                }
                            }
                        }

                    }

            }
            // Order follows availableTools; the list is empty when the face is forbidden or no
            // tool fits.
            return tools;
        }

    }
}
