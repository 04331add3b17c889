/*
 * Picks the tools from a machine's tool list that can cut side and oblique features on a panel
 * face: saw slots for grooves, walls and doors, side-milled grooves and lock profiles. Each public
 * method filters a caller's list by tool flags, type strings and size against the feature's width
 * or depth. It also reads station settings from GlobalProcessParamUtil, such as whether the
 * spindle rotates, which faces the AB axis serves, and per-tool face and height limits.
 * GetSideSawTools and GetNormalMillingOperateTools pick candidates per object type through the
 * oblique-face lookups, while GetToolsFromLimitFace and GetToolsFromSideMinZFace prune an existing
 * list in place. Results keep the input order, and nothing is shared between calls except
 * paramStation.
 */
using netCore.Model;
using netModel;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>
        /// 获取侧面可加工的锯子类型的刀具
        /// </summary>
        public static List<CTool> GetSideSawTools(GlobalProcessParamUtil paramStation,
            netModel.netG.CamObjectType objectType, OperatePlaneFlags obliqueFace, OperatePlaneFlags Face, double width, List<CTool> AvailableTools,
            double panelWidth, double panelLength, double objAngle = 45.0, bool isSelectMode = false)
        {
            // Dispatches on the object type: grooves take lamello saws, walls and doors take
            // default-craft saws, and any other type yields an empty list. Every path builds a new
            // list rather than changing AvailableTools. The saw test compares ToolType exactly
            // with the VISUAL_TYPE_SAW name.
            if (objectType == netModel.netG.CamObjectType.T_OT_GROOVE)
            {
                // For grooves, obliqueFace chooses between the inclined-face rules and the plain
                // side rule; any other face value returns an empty list.
                switch (obliqueFace)
                {
                    case OperatePlaneFlags.JDNC_OPERATE_INCLINE:
                        // With a rotating spindle the match uses tool data only: ObliqueAngle
                        // within 0.001 of objAngle and a blade thickness in (0, width]. Example:
                        // width 6 with objAngle 45 accepts a 44.9995° saw 4 thick but rejects one
                        // 6.5 thick.
                        if (paramStation.IsRotatingSpindle)
                        {
                            var lamelloSaws = AvailableTools.FindAll(t => t.IsForLamello &&
                            Math.Abs(t.ObliqueAngle - objAngle) < 0.001 &&
                            t.SawThickness > 0 && t.SawThickness <= width && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
                            return lamelloSaws;
                        }
                        else
                        {
                            List<CTool> GZSawTools = new List<CTool>();
                            // Here Face, not obliqueFace, is passed as the face to match, and the
                            // lamello-specific number list is used. The helper returns saws at
                            // objAngle whose plane equals Face, or in select mode those whose
                            // ShowNo is listed.
                            var sawTs = GetObliqueFaceSawToolsGaiZao(paramStation.ObliqueSawToolNumberForLamello, paramStation, Face, AvailableTools,
                                objAngle, isSelectMode);
                            sawTs = sawTs.FindAll(t => t.IsForLamello);
                            // When ToolHasForbidden reports true for this mode, face and panel
                            // size, the result is empty even if matching saws were found above.
                            if (ToolHasForbidden(isSelectMode, paramStation, Face, panelWidth, panelLength))
                            {
                                return GZSawTools;
                            }
                            // Walks AvailableTools rather than sawTs, so the result keeps the
                            // caller's order. Each tool is added at most once: either it is one of
                            // the matched oblique saws, or it passes the AB-axis rule below.
                            foreach (var item in AvailableTools)
                            {
                                if (sawTs.Contains(item))
                                {
                                    GZSawTools.Add(item);
                                    continue;
                                }
                                // A tool not matched by angle and plane can still qualify as a
                                // lamello saw with thickness in (0, width], if the AB axis setting
                                // lets it reach Face.
                                if (item.IsForLamello && item.SawThickness > 0 && item.SawThickness <= width)
                                {
                                    if (item.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString())
                                    {
                                        // AxisABOnlyRotateTool 1 admits the front and back faces
                                        // and 2 admits left and right. Under either setting,
                                        // select mode with IsSideObjChooseSideTool admits any
                                        // face. Any other setting adds no extra tools here.
                                        if (paramStation.AxisABOnlyRotateTool == 1)
                                        {
                                            if (Face == OperatePlaneFlags.JDNC_OPERATE_BACKWARD || Face == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD)
                                            {
                                                GZSawTools.Add(item);
                                                continue;
                                            }
                                            else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                            {
                                                GZSawTools.Add(item);
                                                continue;
                                            }
                                        }
                                        else if (paramStation.AxisABOnlyRotateTool == 2)
                                        {
                                            if (Face == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || Face == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                                            {
                                                GZSawTools.Add(item);
                                            }
                                            else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                            {
                                                GZSawTools.Add(item);
                                            }
                                        }
                                    }
                                }

                            }
                            return GZSawTools;
                        }
                    // A groove with no oblique face takes every lamello saw whose thickness is in
                    // (0, width], with no angle or plane check.
                    case OperatePlaneFlags.JDNC_OPERATE_NONE:
                        return AvailableTools.FindAll(t => t.IsForLamello && t.SawThickness > 0 && t.SawThickness <= width && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
                    default:
                        return new List<CTool>();
                }
            }
            else if (objectType == netModel.netG.CamObjectType.T_OT_WALL)
            {
                // For walls, an oblique face is served only when Face is the inclined plane;
                // otherwise the list is empty.
                if (obliqueFace != OperatePlaneFlags.JDNC_OPERATE_NONE)
                {
                    if (Face != OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                    {
                        return new List<CTool>();
                    }
                    // Rotating-spindle walls use default-craft saws at objAngle (within 0.001)
                    // with thickness in (0, width].
                    if (paramStation.IsRotatingSpindle)
                    {
                        return AvailableTools.FindAll(t => t.IsDefaultCraftTool &&
                        Math.Abs(t.ObliqueAngle - objAngle) < 0.001 &&
                        t.SawThickness > 0 && t.SawThickness <= width && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
                    }
                    else
                    {
                        var GZSaw1 = new List<CTool>();
                        // Same scheme as the inclined groove, but matched on obliqueFace with the
                        // general oblique-face tool numbers, and restricted to default-craft saws
                        // instead of lamello ones.
                        var obliqueFaceSaws = GetObliqueFaceSawToolsGaiZao(paramStation.ObliqueFaceToolNumber, paramStation, obliqueFace, AvailableTools,
                            objAngle, isSelectMode);
                        obliqueFaceSaws = obliqueFaceSaws.FindAll(t => t.IsDefaultCraftTool);
                        if (ToolHasForbidden(isSelectMode, paramStation, obliqueFace, panelWidth, panelLength))
                        {
                            return GZSaw1;
                        }
                        foreach (var item in AvailableTools)
                        {
                            if (obliqueFaceSaws.Contains(item))
                            {
                                GZSaw1.Add(item);
                                continue;
                            }
                            if (item.IsDefaultCraftTool && item.SawThickness > 0 && item.SawThickness <= width)
                            {
                                if (item.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString())
                                {
                                    if (paramStation.AxisABOnlyRotateTool == 1)
                                    {
                                        if (obliqueFace == OperatePlaneFlags.JDNC_OPERATE_BACKWARD || obliqueFace == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD)
                                        {
                                            GZSaw1.Add(item);
                                            continue;
                                        }
                                        else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                        {
                                            GZSaw1.Add(item);
                                            continue;
                                        }
                                    }
                                    else if (paramStation.AxisABOnlyRotateTool == 2)
                                    {
                                        if (obliqueFace == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || obliqueFace == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                                        {
                                            GZSaw1.Add(item);
                                        }
                                        else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                        {
                                            GZSaw1.Add(item);
                                        }
                                    }
                                }
                            }

                        }
                        return GZSaw1;
                    }
                }
                else
                {
                    // A wall on a straight side is passed to ToolsUtil.GetSideSawTools with the
                    // width and the full tool list.
                    return ToolsUtil.GetSideSawTools(true, width, AvailableTools);
                }
            }
            else if (objectType == netModel.netG.CamObjectType.T_OT_DOOR)
            {
                // Outside select mode, a door on the downward oblique face gets no tools when
                // CanSupportDownObliqueSlot is false; in select mode this check is skipped.
                if (!isSelectMode
                    && Face == OperatePlaneFlags.JDNC_OPERATE_OBLIQUE_DOWN &&
                    !paramStation.CanSupportDownObliqueSlot)
                {
                    return new List<CTool>();
                }
                if (paramStation.IsRotatingSpindle)
                {
                    // Unlike grooves and walls, door saws have no width bound; only a positive
                    // thickness is required.
                    return AvailableTools.FindAll(t => t.IsDefaultCraftTool &&
                        Math.Abs(t.ObliqueAngle - objAngle) < 0.001 &&
                        t.SawThickness > 0 && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
                }
                else
                {
                    // The non-rotating door path follows the wall scheme, again without the width
                    // bound on thickness.
                    var GZSaw2 = new List<CTool>();
                    var obliqueFaceSaws = GetObliqueFaceSawToolsGaiZao(paramStation.ObliqueFaceToolNumber, paramStation, obliqueFace, AvailableTools,
                        objAngle, isSelectMode);
                    obliqueFaceSaws = obliqueFaceSaws.FindAll(t => t.IsDefaultCraftTool);
                    if (ToolHasForbidden(isSelectMode, paramStation, obliqueFace, panelWidth, panelLength))
                    {
                        return GZSaw2;
                    }
                    foreach (var item in AvailableTools)
                    {
                        if (obliqueFaceSaws.Contains(item))
                        {
                            GZSaw2.Add(item);
                            continue;
                        }
                        if (item.IsDefaultCraftTool && item.SawThickness > 0)
                        {
                            if (item.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString())
                            {
                                if (paramStation.AxisABOnlyRotateTool == 1)
                                {
                                    if (obliqueFace == OperatePlaneFlags.JDNC_OPERATE_BACKWARD || obliqueFace == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD)
                                    {
                                        GZSaw2.Add(item);
                                        continue;
                                    }
                                    else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                    {
                                        GZSaw2.Add(item);
                                        continue;
                                    }
                                }
                                else if (paramStation.AxisABOnlyRotateTool == 2)
                                {
                                    if (obliqueFace == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || obliqueFace == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                                    {
                                        GZSaw2.Add(item);
                                    }
                                    else if (isSelectMode && paramStation.IsSideObjChooseSideTool)
                                    {
                                        GZSaw2.Add(item);
                                    }
                                }
                            }
                        }

                    }
                    return GZSaw2;
                }
            }
            return new List<CTool>();
        }
        /// <summary>
        /// 获取侧面底面限制的刀具
        /// </summary>
        public static List<CTool> GetToolsFromLimitFace(GlobalProcessParamUtil paramStation,
            List<CTool> resultTools,
            OperatePlaneFlags face)
        {
            // Filters resultTools in place and returns the same list instance, so the caller's
            // list changes. A tool whose Number has an entry in ToolsMachineDirectionsDic is
            // dropped unless that entry contains face; tools with no entry are kept. Iterating
            // from the end keeps RemoveAt from shifting indices not yet visited.
            if (paramStation.ToolsMachineDirectionsDic.Count > 0 && resultTools.Count > 0)
            {

                for (int i = resultTools.Count - 1; i >= 0; i--)
                {
                    if (paramStation.ToolsMachineDirectionsDic.ContainsKey(resultTools[i].Number))
                    {
                        if (!paramStation.ToolsMachineDirectionsDic[resultTools[i].Number].Contains(face))
                        {
                            resultTools.RemoveAt(i);
                            continue;
                        }
                    }
                }
            }
            //有些机台没有AB轴，不能加工角度的面
            if (paramStation.DeviceTypeAll == netG.DeviceTypeEnum.ZX || paramStation.DeviceTypeAll == netG.DeviceTypeEnum.CNC)
            {
                // Applies only on ZX or CNC devices that are not adsorption machines, and only for
                // faces other than the back face; there, every saw not flagged IsOblique is
                // removed. Example: on a non-adsorption CNC station with face LEFTWARD, a straight
                // saw is dropped while an oblique saw stays.
                if (!paramStation.IsAdsorptionMachine && face != OperatePlaneFlags.JDNC_OPERATE_BACKWARD)
                {
                    for (int i = resultTools.Count - 1; i >= 0; i--)
                    {
                        if (resultTools[i].ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString() && !resultTools[i].IsOblique)
                        {
                            resultTools.RemoveAt(i);
                        }
                    }
                }
            }
            return resultTools;
        }
        public static List<CTool> GetToolsFromSideMinZFace(GlobalProcessParamUtil paramStation,
            List<CTool> resultTools,
            OperatePlaneFlags machineface,
            double minZ)
        {

            // Removes, in place, each tool whose lowest cutting point would sit below its per-face
            // limit from MinZForToolsDic. Tools or faces without an entry are kept, and the
            // returned list is the same instance as resultTools.
            for (int i = resultTools.Count - 1; i >= 0; i--)
            {
                if (paramStation.MinZForToolsDic.ContainsKey(resultTools[i].Number))
                {
                    var minZByFace = paramStation.MinZForToolsDic[resultTools[i].Number];
                    if (minZByFace.ContainsKey(machineface))
                    {
                        //刀具最底部高度限制
                        var toolsBottomZ = minZByFace[machineface];
                        //刀具最底部高度
                        var toolBottom = minZ;
                        // The lowest point is minZ plus half the blade thickness for tool types
                        // containing "SAW", otherwise minZ plus half the diameter. Example: minZ
                        // 10 with a saw 4 thick gives 12; against a limit of 12.5 the tool is
                        // removed, and against 12 it is kept.
                        if (resultTools[i].ToolType.Contains("SAW"))
                        {
                            toolBottom = toolBottom + resultTools[i].SawThickness / 2;
                        }
                        else
                        {
                            toolBottom = toolBottom + resultTools[i].Diameter / 2;
                        }
                        // The 0.00005 allowance keeps a tool whose bottom equals the limit up to
                        // rounding error.
                        if (toolBottom < toolsBottomZ - 0.00005)
                        {
                            resultTools.RemoveAt(i);
                        }
                    }
                }
            }
            return resultTools;
        }
        /// <summary>
        /// 获取侧面的槽可以加工的刀具
        /// </summary>
        public static List<CTool> GetNormalMillingOperateTools(GlobalProcessParamUtil paramStation,
            netModel.netG.CamObjectType objectType,
            OperatePlaneFlags obliqueFace,
            OperatePlaneFlags operatePlane,
            double depth,
            double width,
            bool IsRotatingSpindle,
            bool isABRotate,
            List<CTool> tools)
        {
            // Wall tools are matched on operatePlane only; obliqueFace is not read for walls. A
            // tool must be default-craft, reach deeper than depth (strictly) and have a diameter
            // of at most width + 0.1. Side-edge tools, saws and any type containing MILLING_TOOL
            // are accepted. Example: width 8 accepts a diameter of 8.05 but not 8.2.
            if (objectType == netModel.netG.CamObjectType.T_OT_WALL)
            {
                return tools.FindAll(t => t.IsDefaultCraftTool && t.OperatePlane == operatePlane &&
                t.Diameter <= width + 0.1 && t.MachingDepth > depth &&
                        (t.ToolType == DrillService.VisualType.VISUAL_TYPE_SIDE_EDGE.ToString()
                        || t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString() ||
                        t.ToolType.Contains("MILLING_TOOL")));
            }
            else if (objectType == netModel.netG.CamObjectType.T_OT_GROOVE)
            {
                // On an oblique face, grooves are served only on the inclined plane. The lamello
                // diameter test here is strict (< width + 0.1), unlike the wall rule.
                if (obliqueFace != OperatePlaneFlags.JDNC_OPERATE_NONE)
                {
                    if (obliqueFace != OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                    {
                        return new List<CTool>();
                    }
                    // The groove angle is fixed at 45 here, not taken from the caller.
                    double objAngle = 45.0;
                    // The IsRotatingSpindle argument chooses the path, not the paramStation
                    // setting. With isABRotate set, any lamello tool of suitable size and depth is
                    // returned; otherwise the tool must also sit at 45 degrees and be a side
                    // milling tool for operatePlane.
                    if (IsRotatingSpindle)
                    {
                        var lamelloTools = tools.FindAll(t => t.IsForLamello && t.Diameter < width + 0.1 && t.MachingDepth > depth);
                        if (!isABRotate)
                        {
                            lamelloTools = lamelloTools.FindAll(t => Math.Abs(t.ObliqueAngle - objAngle) < 0.001);
                            lamelloTools = lamelloTools.FindAll(t => ToolsUtil.IsSideMillingTool(t.ToolType, operatePlane));
                        }
                        return lamelloTools;
                    }
                    else
                    {
                        // The fixed list "0,0,0,0" makes GetObliqueMillingTools look for tool
                        // Number "T0" on any of the four side planes. That result is then limited
                        // to lamello tools narrower than width + 0.1.
                        return GetObliqueMillingTools("0,0,0,0", operatePlane, tools, objAngle).FindAll(t => t.IsForLamello && t.Diameter < width + 0.1);
                    }
                }
                else
                {
                    // A groove on a straight side needs a lamello side milling tool on
                    // operatePlane that reaches deeper than depth and is narrower than width +
                    // 0.1.
                    return tools.FindAll(t => t.IsForLamello && t.OperatePlane == operatePlane &&
                    t.MachingDepth > depth && t.Diameter < width + 0.1 &&
                    ToolsUtil.IsSideMillingTool(t.ToolType, operatePlane));
                }
            }
            return new List<CTool>();
        }
        private static List<CTool> GetObliqueFaceSawTools(string obliqueFaceToolNumber, GlobalProcessParamUtil paramStation,
            OperatePlaneFlags obliqueFace,
            List<CTool> tools,
            double objAngle,
            bool isSelectMode)
        {
            // The comma list is split without trimming, so entries must match ShowNo strings or
            // number suffixes exactly. In select mode with IsSideObjChooseSideTool, any saw at
            // objAngle whose ShowNo appears anywhere in the list qualifies, whatever the face.
            var ss = obliqueFaceToolNumber.Split(',').ToList();
            if (isSelectMode && paramStation.IsSideObjChooseSideTool)
            {
                return tools.FindAll(t =>
                         Math.Abs(t.ObliqueAngle - objAngle) < 0.001
                         && ss.Contains(t.ShowNo.ToString())
                         && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
            }
            // Otherwise the list is positional: entry 0 serves the front face, 1 the back, 2 the
            // left and 3 the right, prefixed with "T" to form a tool Number. Example: "3,5,7,9"
            // with LEFTWARD selects "T7". If the list is too short the Number stays "T", and any
            // other face returns an empty list.
            string selectedToolNumberStr = "T";
            switch (obliqueFace)
            {
                case OperatePlaneFlags.JDNC_OPERATE_FRONTWARD:
                    if (ss.Count > 0)
                    {
                        selectedToolNumberStr += ss[0];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_BACKWARD:
                    if (ss.Count > 1)
                    {
                        selectedToolNumberStr += ss[1];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_LEFTWARD:
                    if (ss.Count > 2)
                    {
                        selectedToolNumberStr += ss[2];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD:
                    if (ss.Count > 3)
                    {
                        selectedToolNumberStr += ss[3];
                    }
                    break;
                default:
                    return new List<CTool>();
            }

            return tools.FindAll(t =>
                     Math.Abs(t.ObliqueAngle - objAngle) < 0.001
                     && t.Number == selectedToolNumberStr
                     && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
        }

        private static List<CTool> GetObliqueFaceSawToolsGaiZao(string obliqueFaceToolNumber, GlobalProcessParamUtil paramStation,
            OperatePlaneFlags obliqueFace,
            List<CTool> tools,
            double objAngle,
            bool isSelectMode)
        {
            // The select-mode rule matches the positional lookup. Outside select mode the number
            // list is ignored: a saw qualifies when its OperatePlane equals obliqueFace and its
            // ObliqueAngle is within 0.001 of objAngle.
            var ss = obliqueFaceToolNumber.Split(',').ToList();
            if (isSelectMode && paramStation.IsSideObjChooseSideTool)
            {
                return tools.FindAll(t =>
                         Math.Abs(t.ObliqueAngle - objAngle) < 0.001
                         && ss.Contains(t.ShowNo.ToString())
                         && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
            }

            return tools.FindAll(t =>
                     Math.Abs(t.ObliqueAngle - objAngle) < 0.001
                     && t.OperatePlane == obliqueFace
                     && t.ToolType == DrillService.VisualType.VISUAL_TYPE_SAW.ToString());
        }

        public static List<CTool> GetObliqueMillingTools(string obliqueFaceToolNumberStr, OperatePlaneFlags obliqueFace, List<CTool> tools, double objAngle)
        {
            // Uses the same positional mapping as the oblique saw lookup (front, back, left and
            // right to entries 0 to 3, prefixed with "T"), but accepts side milling tools for
            // obliqueFace instead of saws. Faces other than the four sides return an empty list.
            var ss = obliqueFaceToolNumberStr.Split(',').ToList();
            string selectedToolNumberStr = "T";
            switch (obliqueFace)
            {
                case OperatePlaneFlags.JDNC_OPERATE_FRONTWARD:
                    if (ss.Count > 0)
                    {
                        selectedToolNumberStr += ss[0];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_BACKWARD:
                    if (ss.Count > 1)
                    {
                        selectedToolNumberStr += ss[1];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_LEFTWARD:
                    if (ss.Count > 2)
                    {
                        selectedToolNumberStr += ss[2];
                    }
                    break;
                case OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD:
                    if (ss.Count > 3)
                    {
                        selectedToolNumberStr += ss[3];
                    }
                    break;
                default:
                    return new List<CTool>();
            }

            return tools.FindAll(t => Math.Abs(t.ObliqueAngle - objAngle) < 0.001
            && t.Number == selectedToolNumberStr
            && ToolsUtil.IsSideMillingTool(t.ToolType, obliqueFace));
        }

        /// <summary>
        /// 获取锁扣刀具
        /// </summary>
        public static List<CTool> GetToolsForLock(List<CTool> availableTools, GlobalProcessParamUtil paramStation,
            double wideWidth, OperatePlaneFlags curface, OperatePlaneFlags directionface, double depth, bool isoblique, bool isSelectTool)
        {
            // Tests each candidate against a series of acceptance rules in order. The first rule
            // that matches adds the tool and moves on, so each tool appears at most once and the
            // result keeps the order of availableTools.
            List<CTool> lockTools = new List<CTool>();
            foreach (var item in availableTools)
            {
                // && binds tighter than ||, so a candidate is either a MILLING_TOOL type flagged
                // IsLock, or any type containing MILLING_TOOL_LOCK whatever its flag.
                if (item.ToolType.Contains("MILLING_TOOL") && item.IsLock || item.ToolType.Contains("MILLING_TOOL_LOCK"))
                {
                    // The diameter must agree with wideWidth under CMathHelper.CompareDouble with
                    // tolerance 0.1, and MachingDepth must be at least depth.
                    if (CMathHelper.CompareDouble(item.Diameter, wideWidth, 0.1)
                        && !(depth > item.MachingDepth))
                    {
                        // Rule 1: a straight request is served by a straight tool mounted on the
                        // same face.
                        if (isoblique == item.IsOblique && !isoblique && item.OperatePlane == curface)
                        {
                            lockTools.Add(item);
                            continue;
                        }
                        // The B angle is computed for every candidate that passes the size checks,
                        // though only the oblique range rule below reads it.
                        var angle = GetLamelloToolRTCPAngleB(isoblique, curface, paramStation, item);
                        // Rule 2: a straight tool with an AxisCFaceInZeroDic entry can serve any
                        // of the four side faces, so the tool plane and curface need only both be
                        // side faces.
                        if (paramStation.AxisCFaceInZeroDic.ContainsKey(item.Number) && isoblique == item.IsOblique && !isoblique)
                        {
                            if (item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD ||
                            item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_BACKWARD ||
                            item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD ||
                            item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                            {
                                if (curface == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD ||
                                curface == OperatePlaneFlags.JDNC_OPERATE_BACKWARD ||
                                curface == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD ||
                                curface == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                                {
                                    lockTools.Add(item);
                                    continue;
                                }
                            }
                        }
                        // Rule 3: an oblique request on a side face can take an oblique tool. The
                        // direction must be the inclined plane, or the downward oblique one in
                        // select mode with DownObjCanUseUpTool. The tool also needs both
                        // dictionary entries, and the computed angle must lie in its inclusive
                        // range; example: a range [-90, 90] admits 45 but not 100.
                        if (isoblique == item.IsOblique)
                        {
                            if (isoblique)
                            {
                                if (directionface == OperatePlaneFlags.JDNC_OPERATE_INCLINE ||
                                        (isSelectTool && paramStation.DownObjCanUseUpTool && directionface == OperatePlaneFlags.JDNC_OPERATE_OBLIQUE_DOWN))
                                {
                                    if (curface == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD ||
                                    curface == OperatePlaneFlags.JDNC_OPERATE_BACKWARD ||
                                    curface == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD ||
                                    curface == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                                    {

                                        if (paramStation.AxisCFaceInZeroDic.ContainsKey(item.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(item.Number))
                                        {
                                            if (paramStation.AxisABAngelRangeDic[item.Number].Min <= angle &&
                                            paramStation.AxisABAngelRangeDic[item.Number].Max >= angle)
                                            {
                                                lockTools.Add(item);
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Rule 4: an oblique tool mounted on curface serves an oblique request in
                        // the inclined direction, without any angle check.
                        if (isoblique == item.IsOblique && isoblique == true)
                        {
                            if (item.OperatePlane == curface && directionface == OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                            {
                                lockTools.Add(item);
                                continue;
                            }
                        }
                        // Rule 5 does not check whether the tool is oblique. Setting 1 admits
                        // front and back faces in the inclined direction and setting 2 admits left
                        // and right. Under either setting, select mode with
                        // IsSideObjChooseSideTool admits the tool outright.
                        if (paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (curface == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD || curface == OperatePlaneFlags.JDNC_OPERATE_BACKWARD)
                            {
                                if (directionface == OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                                {
                                    lockTools.Add(item);
                                    continue;
                                }
                            }
                            if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                            {
                                lockTools.Add(item);
                                continue;
                            }
                        }
                        else if (paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (curface == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || curface == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD)
                            {
                                if (directionface == OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                                {
                                    lockTools.Add(item);
                                    continue;
                                }
                            }
                            if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                            {
                                lockTools.Add(item);
                                continue;
                            }
                        }
                        // Rule 6 changes the result only when AxisABOnlyRotateTool is neither 1
                        // nor 2, since under those settings rule 5 already took every such
                        // candidate. It admits straight tools, or oblique ones in the inclined
                        // direction, when both the tool plane and curface are side faces.
                        if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            if (isoblique == item.IsOblique)
                            {
                                if (!isoblique || (isoblique && directionface == OperatePlaneFlags.JDNC_OPERATE_INCLINE))
                                {
                                    if (curface == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || curface == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD ||
                                    curface == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD || curface == OperatePlaneFlags.JDNC_OPERATE_BACKWARD)
                                    {
                                        if (item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_LEFTWARD || item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_RIGHTWARD ||
                                    item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_FRONTWARD || item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_BACKWARD)
                                        {
                                            lockTools.Add(item);
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                        //下斜面的对象可以使用斜面上的刀具加工
                        if (isSelectTool && paramStation.DownObjCanUseUpTool)
                        {
                            // This is the last rule; it tests curface, not directionface, for the
                            // downward oblique face. A candidate that fails every rule is left
                            // out.
                            if (curface == OperatePlaneFlags.JDNC_OPERATE_OBLIQUE_DOWN)
                            {
                                //斜面上的刀具
                                if (item.OperatePlane == OperatePlaneFlags.JDNC_OPERATE_INCLINE)
                                {
                                    lockTools.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return lockTools;
        }

    }
}
