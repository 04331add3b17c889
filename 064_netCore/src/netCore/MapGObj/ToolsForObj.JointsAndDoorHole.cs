/*
 * Filters a tool list down to the milling cutters that can machine a given joint or hole feature:
 * waist-shaped oblique slots, dovetails, vertical dowels, tenons, custom diagrams, skeleton door
 * boards and door holes. Each method builds a new list and walks availableTools in order. It drops
 * tools that are not milling type, are lamello, locked or too shallow, then accepts a tool by
 * comparing its OperatePlane with the machining face and the station settings
 * AxisABOnlyRotateTool, IsSideObjChooseSideTool and DownObjCanUseUpTool. Most methods first ask
 * ToolHasForbidden, which forces an empty result when an auxiliary adsorption machine works on the
 * face opposite its main side and the panel is too short. Every accepted entry is followed by
 * continue or the end of the loop body, so each input entry appears at most once, in input order,
 * and no tool is modified.
 */
using DrillService;
using netCore.Model;
using netModel.netHole.CreatingEditingParam;
using System;
using System.Collections.Generic;
using System.Linq;
using netToolLib;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>Callers of one version leave out isSelectTool: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForWaistDowelObliqueSlot(List<CTool> availableTools, OperatePlaneFlags direction, OperatePlaneFlags ObliquePlaneFace, GlobalProcessParamUtil paramStation,
            double panelWidth, double panelLength, double panelHeight)
        {
            // Passing false means ToolHasForbidden always applies its adsorption rule, and a slot
            // face of DownObliquePlaneYPositive or Bottom makes the result empty at once.
            return GetToolsForWaistDowelObliqueSlot(availableTools, direction, ObliquePlaneFace, paramStation, panelWidth, panelLength, panelHeight, false);
        }

        /// <summary>
        /// 腰圆斜撑槽
        /// </summary>
        /// <param name="availableTools">可用工具</param>
        /// <param name="direction">加工面</param>
        /// <param name="ObliquePlaneFace">槽面</param>
        /// <param name="paramStation">参数</param>
        /// <returns>符合条件的刀具</returns>
        public static List<CTool> GetToolsForWaistDowelObliqueSlot(List<CTool> availableTools, OperatePlaneFlags direction, OperatePlaneFlags ObliquePlaneFace, GlobalProcessParamUtil paramStation,
            double panelWidth, double panelLength, double panelHeight, bool isSelectTool)
        {
            // Filled in the order of availableTools; returned empty when the face is forbidden or
            // no tool qualifies.
            List<CTool> AvailableToolsBase = new List<CTool>();
            // The forbidden check uses the machining direction, not the slot face.
            if (ToolsForObj.ToolHasForbidden(isSelectTool, paramStation, direction, panelWidth, panelLength))
            {
                return AvailableToolsBase;
            }
            OperatePlaneFlags slotface = ObliquePlaneFace;
            // Outside selection mode, downward slot faces reject every tool; in selection mode
            // they can still match through the DownObjCanUseUpTool branches further down.
            if (!isSelectTool)
            {
                if (slotface == OperatePlaneFlags.DownObliquePlaneYPositive || slotface == OperatePlaneFlags.Bottom)
                {
                    return AvailableToolsBase;
                }
            }
            // Required reach is the panel height divided by √2; for panelHeight 18 this is about
            // 12.73, so a tool with MachingDepth 12 is skipped and one with 13 passes.
            double hrdepth = panelHeight / Math.Sqrt(2);
            foreach (CTool tool in availableTools)
            {
                // The empty if-body lets milling tools fall through; ToolType is dereferenced
                // here, so a null ToolType throws rather than being skipped.
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                if (tool.MachingDepth < hrdepth)
                    continue;
                // An oblique tool is taken only when it sits on the machining direction and the
                // slot is on ObliquePlaneYNegative; otherwise it still gets the later checks.
                if (tool.IsOblique == true)
                {
                    if (direction == tool.OperatePlane && slotface == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
                // A tool on ObliquePlaneYNegative is accepted for front or back directions when
                // AxisABOnlyRotateTool is 1, and for right or left (next block) when it is 2; any
                // other setting skips both blocks.
                if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                {
                    if (paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if (direction == OperatePlaneFlags.BackSide || direction == OperatePlaneFlags.FrontSide)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                }
                if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                {
                    if (paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (direction == OperatePlaneFlags.RightSide || direction == OperatePlaneFlags.LeftSide)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                }
                // Only in selection mode, with DownObjCanUseUpTool on, can an oblique tool on the
                // machining plane cut a slot facing DownObliquePlaneYPositive.
                if (isSelectTool == true && tool.IsOblique == true && direction == tool.OperatePlane && slotface == OperatePlaneFlags.DownObliquePlaneYPositive)
                {
                    if (paramStation.DownObjCanUseUpTool == true)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
                // Side-plane oblique tools are accepted whatever the machining direction, as long
                // as the slot face is ObliquePlaneYNegative or, with DownObjCanUseUpTool,
                // DownObliquePlaneYPositive.
                if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && tool.IsOblique == true)
                {
                    if (tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide || tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide)
                    {
                        if (slotface == OperatePlaneFlags.ObliquePlaneYNegative || (paramStation.DownObjCanUseUpTool == true && slotface == OperatePlaneFlags.DownObliquePlaneYPositive))
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                }
                if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 1 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                {
                    if (slotface == OperatePlaneFlags.ObliquePlaneYNegative || (paramStation.DownObjCanUseUpTool == true && slotface == OperatePlaneFlags.DownObliquePlaneYPositive))
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
                if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 2 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                {
                    if (slotface == OperatePlaneFlags.ObliquePlaneYNegative || (paramStation.DownObjCanUseUpTool == true && slotface == OperatePlaneFlags.DownObliquePlaneYPositive))
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
            }
            // Tools that reached the end of the loop body without matching any rule are left out.
            return AvailableToolsBase;
        }


        /// <summary>Callers of one version leave out isSelectTool: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForDovetail(List<CTool> availableTools, DoorDovetailParam param, GlobalProcessParamUtil paramStation, double panelWidth, double panelLength)
        {
            // With false, the male case always runs the adsorption check and none of the side-tool
            // selection rules apply.
            return GetToolsForDovetail(availableTools, param, paramStation, panelWidth, panelLength, false);
        }

        /// <summary>
        /// 燕尾榫
        /// </summary>
        /// <param name="availableTools">可用工具</param>
        /// <param name="param">燕尾榫参数</param>
        /// <param name="paramStation">参数</param>
        /// <returns>符合条件的刀具</returns>
        public static List<CTool> GetToolsForDovetail(List<CTool> availableTools, DoorDovetailParam param, GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            List<CTool> AvailableToolsBase = new List<CTool>();
            // Only male dovetails are subject to the forbidden check; female and other cases go
            // straight to tool filtering.
            if (param.IsMale == true)
            {
                if (ToolsForObj.ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
                {
                    return AvailableToolsBase;
                }
            }
            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                // Oblique tools are excluded from every dovetail case.
                if (tool.IsOblique == true)
                    continue;
                if (tool.MachingDepth < param.Depth)
                    continue;
                // The tool radius may not exceed param.Width: Width 5 rejects a 12 mm tool (radius
                // 6) and accepts a 10 mm one.
                if (tool.Diameter / 2 > param.Width)
                    continue;
                if (param.IsMale == true)
                {
                    // Depth divided by the tangent of Angle, after converting degrees to radians;
                    // Depth 10 at 45° gives 10, and steeper angles give smaller values.
                    double xianDingCuoChiRunDuiJiaPeiKuanDengYu = param.Depth / Math.Tan(param.Angle * Math.PI / 180);
                    // With IntervalDistance 30, Length 20 and xianDingCuoChiRunDuiJiaPeiKuanDengYu
                    // 10 this gives 30, so a tool must have diameter at most 30 and radius above
                    // 10, i.e. diameter in (20, 30].
                    double kenSunDaoShiFangKuan = param.IntervalDistance - param.Length + 2 * xianDingCuoChiRunDuiJiaPeiKuanDengYu;
                    // For StraightDowelType 3 the angle-based limits are replaced: diameter at
                    // most 100 and any positive radius.
                    if (param.StraightDowelType == 3)
                    {
                        kenSunDaoShiFangKuan = 100;
                        xianDingCuoChiRunDuiJiaPeiKuanDengYu = 0;
                    }
                    if (tool.Diameter > kenSunDaoShiFangKuan)
                        continue;
                    if (tool.Diameter / 2 <= xianDingCuoChiRunDuiJiaPeiKuanDengYu)
                        continue;
                    // Male acceptance order: a tool on the dovetail's own direction, then AB-axis
                    // tools by setting, then the selection-mode side rules.
                    if (param.Direction == tool.OperatePlane)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (param.Direction == OperatePlaneFlags.BackSide || param.Direction == OperatePlaneFlags.FrontSide)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (param.Direction == OperatePlaneFlags.RightSide || param.Direction == OperatePlaneFlags.LeftSide)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                    // In selection mode with side choice on, any tool on one of the four side
                    // planes is accepted regardless of param.Direction.
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide || tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                    // Selection mode accepts ObliquePlaneYNegative tools for any direction when
                    // the setting is 1 or 2, wider than the direction-restricted blocks above.
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 1 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 2 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
                else if (param.StraightDowelType == 2 || param.StraightDowelType == 3)//母的
                {
                    // The female width limit is the dovetail Length, or 100 for type 3; no minimum
                    // radius applies here.
                    double kenSunDaoShiFangKuan = param.Length;
                    if (param.StraightDowelType == 3)
                    {
                        kenSunDaoShiFangKuan = 100;
                    }
                    if (tool.Diameter > kenSunDaoShiFangKuan)
                        continue;
                    // Type 3 matches the tool plane against ObliquePlaneFace, type 2 against
                    // Direction.
                    if (param.StraightDowelType == 3)
                    {
                        if (param.ObliquePlaneFace == tool.OperatePlane)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                    else
                    {
                        if (param.Direction == tool.OperatePlane)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                    // The AB-axis rules still compare param.Direction, even for type 3 where the
                    // direct match used ObliquePlaneFace.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (param.Direction == OperatePlaneFlags.BackSide || param.Direction == OperatePlaneFlags.FrontSide)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (param.Direction == OperatePlaneFlags.RightSide || param.Direction == OperatePlaneFlags.LeftSide)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide || tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }
                    }
                    // The two selection-mode branches are exclusive because AxisABOnlyRotateTool
                    // cannot equal both 1 and 2.
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 1 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                    else if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 2 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        AvailableToolsBase.Add(tool);
                        continue;
                    }
                }
                else
                {
                    // For dovetails that are neither male nor type 2 or 3, only tools on
                    // ObliquePlaneYNegative or DownObliquePlaneYPositive with diameter at most
                    // Length are kept; station settings play no part.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative || tool.OperatePlane == OperatePlaneFlags.DownObliquePlaneYPositive)
                    {
                        if (tool.Diameter > param.Length)
                            continue;
                        AvailableToolsBase.Add(tool);
                    }
                }
            }

            // The Width and MachingDepth limits above apply to every case, including this last
            // one.
            return AvailableToolsBase;
        }





        /// <summary>
        /// Keeps non-oblique milling tools reaching TenonLength whose plane is
        /// ObliquePlaneYNegative or DownObliquePlaneYPositive; isSelectTool and the panel sizes
        /// matter only to the forbidden check on param.Direction.
        /// </summary>
        public static List<CTool> GetToolsForDowelVertical(List<CTool> availableTools, DoorDovetailParam param, GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            List<CTool> vertical_rs = new List<CTool>();
            if (ToolsForObj.ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
            {
                return vertical_rs;
            }
            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                if (tool.IsOblique == true)
                    continue;
                // The depth limit here is TenonLength, not param.Depth as in the dovetail filter.
                if (tool.MachingDepth < param.TenonLength)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative || tool.OperatePlane == OperatePlaneFlags.DownObliquePlaneYPositive)
                {
                    vertical_rs.Add(tool);
                }
            }
            return vertical_rs;
        }



        /// <summary>
        /// 榫头
        /// </summary>
        /// <param name="availableTools">可用工具</param>
        /// <param name="param">榫头参数</param>
        /// <returns>符合条件的刀具</returns>
        public static List<CTool> GetToolsForTenonJointKnife(List<CTool> availableTools, TenonJointKnifeParam param, GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            List<CTool> vertical_rs = new List<CTool>();
            // Only side tenons go through the forbidden check.
            if (param.IsSide)
            {
                if (ToolsForObj.ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
                {
                    return vertical_rs;
                }
            }
            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                if (tool.IsOblique == true)
                    continue;
                if (tool.MachingDepth < param.Depth)
                    continue;
                // Side tenons follow the same plane rules as male dovetails but have no diameter
                // limits at all.
                if (param.IsSide)
                {
                    if (param.Direction == tool.OperatePlane)
                    {
                        vertical_rs.Add(tool);
                        continue;
                    }
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (param.Direction == OperatePlaneFlags.BackSide || param.Direction == OperatePlaneFlags.FrontSide)
                            {
                                vertical_rs.Add(tool);
                                continue;
                            }
                        }
                    }
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        if (paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (param.Direction == OperatePlaneFlags.RightSide || param.Direction == OperatePlaneFlags.LeftSide)
                            {
                                vertical_rs.Add(tool);
                                continue;
                            }
                        }
                    }
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide || tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide)
                        {
                            vertical_rs.Add(tool);
                            continue;
                        }
                    }
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 1 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        vertical_rs.Add(tool);
                        continue;
                    }
                    if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true && paramStation.AxisABOnlyRotateTool == 2 && tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative)
                    {
                        vertical_rs.Add(tool);
                        continue;
                    }
                }
                else
                {
                    // Non-side tenons accept any tool on the two oblique/downward planes, with no
                    // station setting consulted.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative || tool.OperatePlane == OperatePlaneFlags.DownObliquePlaneYPositive)
                    {
                        vertical_rs.Add(tool);
                    }
                }
            }
            return vertical_rs;
        }

        /// <summary>
        /// 自定义图形
        /// </summary>
        /// <param name="availableTools">可用工具</param>
        /// <param name="customDiagramParamParam">自定义图形参数</param>
        /// <returns>符合条件的刀具</returns>
        public static List<CTool> GetToolsForCustomDiagram(List<CTool> availableTools, CCustomDiagramParam customDiagramParamParam)
        {
            // Takes no station parameters or panel size, so there is no forbidden check and no
            // AB-axis rule.
            List<CTool> AvailableToolsBase = new List<CTool>();

            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                if (tool.IsOblique == true)
                    continue;
                if (tool.MachingDepth < customDiagramParamParam.Depth)//MachingDepth最大加工深度，这里加工深度要大于上述数值
                    continue;
                // Rejecting the four side planes leaves every other plane eligible; oblique tools
                // were already removed above.
                if (tool.OperatePlane == OperatePlaneFlags.RightSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.LeftSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.BackSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.FrontSide)
                    continue;
                AvailableToolsBase.Add(tool);
            }
            return AvailableToolsBase;
        }


        /// <summary>
        /// 骨架-门板-裁板
        /// </summary>
        /// <param name="availableTools"></param>
        /// <param name="wantDepth"></param>
        /// <param name="wantDiameter"></param>
        /// <returns></returns>
        public static List<CTool> GetToolsForSkeletonDoorBoardT(List<CTool> availableTools, double wantDepth, double wantDiameter)
        {
            // Same filter as the custom diagram plus an upper diameter limit; wantDiameter 8
            // accepts an 8 mm tool and rejects a 10 mm one.
            List<CTool> AvailableToolsBase = new List<CTool>();

            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                if (tool.IsOblique == true)
                    continue;
                if (tool.MachingDepth < wantDepth)//MachingDepth最大加工深度，这里加工深度要大于上述数值
                    continue;
                if (tool.Diameter > wantDiameter)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.RightSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.LeftSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.BackSide)
                    continue;
                if (tool.OperatePlane == OperatePlaneFlags.FrontSide)
                    continue;
                AvailableToolsBase.Add(tool);
            }
            return AvailableToolsBase;
        }



        /// <summary>
        /// Returns true when tool selection for directionFace must produce nothing because of the
        /// auxiliary adsorption setup; every caller then returns its empty list.
        /// </summary>
        public static bool ToolHasForbidden(bool isSelectTool, GlobalProcessParamUtil paramStation, OperatePlaneFlags directionFace, double panelWidth, double panelLength)
        {
            // The rule is skipped only when selecting tools with side-tool choice on; in every
            // other combination it is evaluated.
            if (isSelectTool == false || (isSelectTool == true && paramStation.IsSideObjChooseSideTool == false))
            {
                // A non-positive AuxiliarySideMinDistance, a main side of Bottom or no adsorption
                // machine disables the rule.
                if (paramStation.IsAdsorptionMachine == true && paramStation.AdsorptionMachineMainSide != OperatePlaneFlags.Bottom && paramStation.AuxiliarySideMinDistance > 0)//启用辅助吸盘机 && 非0
                {
                    // Since && binds tighter than ||, each half pairs a main side with its
                    // opposite face; front/back pairs compare panelWidth, left/right pairs compare
                    // panelLength.
                    if (paramStation.AdsorptionMachineMainSide == OperatePlaneFlags.BackSide && directionFace == OperatePlaneFlags.FrontSide || paramStation.AdsorptionMachineMainSide == OperatePlaneFlags.FrontSide && directionFace == OperatePlaneFlags.BackSide)
                    {
                        // Strictly less: with AuxiliarySideMinDistance 300, main side BackSide and
                        // face FrontSide, a 250-wide panel is forbidden but a 300-wide one is not.
                        if (panelWidth < paramStation.AuxiliarySideMinDistance)//板件侧短小于系统参数定义的间距
                        {
                            return true;
                        }
                    }
                    if (paramStation.AdsorptionMachineMainSide == OperatePlaneFlags.LeftSide && directionFace == OperatePlaneFlags.RightSide || paramStation.AdsorptionMachineMainSide == OperatePlaneFlags.RightSide && directionFace == OperatePlaneFlags.LeftSide)
                    {
                        if (panelLength < paramStation.AuxiliarySideMinDistance)
                        {
                            return true;
                        }
                    }
                }
            }
            // Faces on the main side itself, top, bottom and oblique faces are never forbidden.
            return false;

        }


        /// <summary>
        /// 速拆
        /// </summary>
        /// <param name="availableTools">可用工具</param>
        /// <param name="slotface">面</param>
        /// <param name="length">长</param>
        /// <param name="width">宽</param>
        /// <param name="depth">深</param>
        /// <param name="radius">最小半径</param>
        /// <param name="panelWidth">板件宽</param>
        /// <param name="panelLength">板件长</param>
        /// <param name="paramStation">工艺参数</param>
        /// <param name="isSelectTool">默认选刀</param> 
        /// <returns>符合条件的刀具</returns>
        public static List<CTool> GetToolsForDoorHole(List<CTool> availableTools, GlobalProcessParamUtil paramStation, OperatePlaneFlags slotface, double length, double width, double depth, double radius, double panelWidth, double panelLength, bool isSelectTool, List<string> selectToolNos = null)
        {
            // The forbidden check here uses the hole's face, since there is no separate machining
            // direction.
            List<CTool> AvailableToolsBase = new List<CTool>();
            if (ToolsForObj.ToolHasForbidden(isSelectTool, paramStation, slotface, panelWidth, panelLength) == true)
            {
                return AvailableToolsBase;
            }
            foreach (CTool tool in availableTools)
            {
                if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString())
                {
                }
                else
                    continue;
                // Size limits allow 0.1 over: width 10 accepts diameters up to 10.1, and radius 3
                // caps the diameter at 6.1; radius 0 or less means no corner limit.
                if ((tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.MILLING.ToString()))
                {
                    //这里的tool的长宽高 是和tool管理工具里面直径和加工深度对应，和页面长宽高是反的
                    if (tool.Diameter > width + 0.1)
                        continue;
                    if (tool.Diameter > length + 0.1)
                        continue;
                    // The tool's MachingDepth must be at least the hole depth.
                    if (tool.MachingDepth < depth)//MachingDepth最大加工深度，这里加工深度要大于深度
                        continue;
                    if (radius > 0 && tool.Diameter > radius * 2 + 0.1)
                        continue;
                }
                if (tool.IsForLamello == true)
                    continue;
                if (tool.IsLock == true)
                    continue;
                // A non-oblique tool on the hole's own face is accepted in any mode; in selection
                // mode with side choice on, any side-plane tool can cut any side-face hole.
                if (tool.IsOblique == false)
                {
                    if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == slotface)
                        {
                            AvailableToolsBase.Add(tool);
                            continue;
                        }

                        if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                        {
                            if ((slotface == OperatePlaneFlags.LeftSide || slotface == OperatePlaneFlags.RightSide || slotface == OperatePlaneFlags.BackSide || slotface == OperatePlaneFlags.FrontSide) && (tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide || tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide))
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                }
                //AB轴
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // Tools whose Number is a key of AxisCFaceInZeroDic may cut side-face holes
                    // from a side plane whatever isSelectTool says; this is the only branch that
                    // can accept an oblique tool.
                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number))
                    {
                        if (slotface == OperatePlaneFlags.LeftSide || slotface == OperatePlaneFlags.RightSide || slotface == OperatePlaneFlags.BackSide || slotface == OperatePlaneFlags.FrontSide)
                        {
                            if (tool.OperatePlane == OperatePlaneFlags.LeftSide || tool.OperatePlane == OperatePlaneFlags.RightSide || tool.OperatePlane == OperatePlaneFlags.BackSide || tool.OperatePlane == OperatePlaneFlags.FrontSide)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                }
                //08-18新增，AB轴刀，下吸盘斜面357往上表面走高压料脚的铣提升
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // With selection mode and DownObjCanUseUpTool, a non-oblique tool on
                    // ObliquePlaneYNegative may cut holes facing DownObliquePlaneYPositive.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative) //AB轴上斜面457
                    {
                        if (isSelectTool == true && paramStation.DownObjCanUseUpTool == true)
                        {
                            if (slotface == OperatePlaneFlags.DownObliquePlaneYPositive && tool.IsOblique == false)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }


                        }
                    }
                }
                //AB轴工具，1面能铣2面
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // With AxisABOnlyRotateTool 1, a non-oblique ObliquePlaneYNegative tool cuts
                    // front and back holes in any mode.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative && paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if (slotface == OperatePlaneFlags.BackSide || slotface == OperatePlaneFlags.FrontSide)
                        {
                            if (tool.IsOblique == false)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                }
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // Selection mode with side choice widens setting 1 to all four side faces.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative && paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                        {
                            if (slotface == OperatePlaneFlags.BackSide || slotface == OperatePlaneFlags.FrontSide || slotface == OperatePlaneFlags.RightSide || slotface == OperatePlaneFlags.LeftSide)
                            {
                                if (tool.IsOblique == false)
                                {
                                    AvailableToolsBase.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                }
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // Setting 2 mirrors setting 1 for left and right holes.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative && paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (slotface == OperatePlaneFlags.LeftSide || slotface == OperatePlaneFlags.RightSide)
                        {
                            if (tool.IsOblique == false)
                            {
                                AvailableToolsBase.Add(tool);
                                continue;
                            }
                        }
                    }
                }
                //08-11判断  刀具面 AB轴直刀，能铣孔平刀，设备类型AB轴可以往刀那个方向转
                if (tool.ToolType == VisualType.MILLING.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                {
                    // Selection mode with side choice widens setting 2 to all four side faces; no
                    // continue is needed because this is the last rule in the loop.
                    if (tool.OperatePlane == OperatePlaneFlags.ObliquePlaneYNegative && paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (isSelectTool == true && paramStation.IsSideObjChooseSideTool == true)
                        {
                            if (slotface == OperatePlaneFlags.BackSide || slotface == OperatePlaneFlags.FrontSide || slotface == OperatePlaneFlags.RightSide || slotface == OperatePlaneFlags.LeftSide)
                            {
                                if (tool.IsOblique == false)
                                {
                                    AvailableToolsBase.Add(tool);
                                }
                            }
                        }
                    }
                }
            }
            // A tool that passed the size checks but matched no plane rule is not included.
            return AvailableToolsBase;
        }

    }
}
