/*
 * Filters a machine's tool list down to the tools that can cut a door-handle side slot or a door
 * handle, for either picking a tool or checking one. Both methods are static and only read their
 * inputs, returning new lists. Each tool first goes through rejection checks: its type, the
 * lamello, lock and forming flags, and whether its cutting depth reaches the feature for its
 * operate plane. It then meets a chain of acceptance rules keyed on the slot type or handle type,
 * the tool's plane and the station settings, and the first rule that matches adds it.
 * GetToolsForDoorHandle then regroups the accepted tools by plane, with the group order set by a
 * station setting.
 */
using DoorToolManagement;
using DrillService;
using netCore.Model;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netModel.netHole.EnumFlags;
using netToolLib;


using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>
        /// 获取可选择工具的列表
        /// </summary>
        /// <param name="availableTools">用于机床的所有工具（来自于LSToolFiles.xml）</param>
        /// <param name="param">3D加工孔的基类</param>
        /// <param name="paramStation">仅供RTCPNetCore走配置文件使用</param>
        /// <param name="panelWidth">被加工工件的宽度</param>
        /// <param name="panelLength">被加工工件的长度</param>
        /// <param name="isSelectTool">true表示是选择工具，false表示是验证工具</param>
        public static List<CTool> GetToolsForDoorHandleSlotSide(List<CTool> availableTools, CDoorHandleParam param, GlobalProcessParamUtil paramStation, double panelWidth, double panelLength, bool isSelectTool)
        {
            // Accepted tools are added in the order of availableTools, and each add is followed by
            // continue or is the last step of the loop body, so a tool appears at most once.
            List<CTool> toolList = new List<CTool>();

            double pLength = param.Length;
            double pWidth = param.Width;

            // The two branches decide the slot size that tool diameters are measured against. For
            // type 40, inner distance is taken off both ends and inner width off the width: length
            // 100 with inner distance 10 gives 80, and width 20 with inner width 5 gives 15. For
            // every other type the full side length is used, and the thickness serves as the
            // width.
            if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40)
            {
                pLength = param.SlotSideLength - (param.SlotSideInnerDistance * 2.0);
                pWidth = param.SlotSideWidth - param.SlotSideInnerWidth;
            }
            else
            {
                pLength = param.SlotSideLength;
                pWidth = param.SlotSideThickness;
            }

            // A size of zero or less ends the search with no tools, for example inner distance 50
            // on a length of 100. This check comes before the loop, so no tool is ever tested
            // against an empty slot.
            if (pLength <= 0 || pWidth <= 0)
            {
                return new List<CTool>();
            }

            // For type 40, when ToolHasForbidden reports true for this direction and panel size,
            // no tool is offered at all. The isSelectTool flag is passed on to that check.
            if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40
                && ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
            {
                return new List<CTool>();
            }

            foreach (CTool tool in availableTools)
            {
                //桃条和企口刀都搞成孔类型工具了，所有要特殊判断下，否则执行后面的通用判断会有问题
                if (!tool.ToolType.Contains("MILLING_TOOL") && tool.ToolType != VisualType.DRILL.ToString())
                {
                    continue;
                }
                // Unlike GetToolsForDoorHandle, this method lets no forming tool through.
                if (tool.IsForLamello || tool.IsLock || tool.IsFormingTool)
                {
                    continue;
                }
                //以上工具不作处理

                if ((tool.OperatePlane == OperatePlaneFlags.DOWN || tool.OperatePlane == OperatePlaneFlags.UP)
                    && tool.MachingDepth < param.SlotSideWidth)
                {
                    continue;
                }

                // For type 18, tools on the A05, A10, A15 and A20 planes are never used.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum18
                    && (tool.OperatePlane == OperatePlaneFlags.A05 ||
                    tool.OperatePlane == OperatePlaneFlags.A10 ||
                    tool.OperatePlane == OperatePlaneFlags.A15 ||
                    tool.OperatePlane == OperatePlaneFlags.A20))
                {
                    continue;
                }

                // A tool on an A plane must reach at least SlotSideThickness in depth. Only type
                // 40 gets this far with such tools.
                if ((tool.OperatePlane == OperatePlaneFlags.A05 ||
                    tool.OperatePlane == OperatePlaneFlags.A10 ||
                    tool.OperatePlane == OperatePlaneFlags.A15 ||
                    tool.OperatePlane == OperatePlaneFlags.A20)
                    && tool.MachingDepth < param.SlotSideThickness)
                {
                    continue;
                }

                //工具的加工功能
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum18
                    && tool.OperatePlane == param.CurFace
                    && (tool.OperatePlane == OperatePlaneFlags.DOWN || tool.OperatePlane == OperatePlaneFlags.UP)
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pLength + 0.1)
                {
                    toolList.Add(tool);
                    continue;
                }

                // When picking a tool and the station allows it, a DOWN tool may serve a slot on
                // the UP face. Its diameter must then fit both the length and the width.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum18 &&
                    isSelectTool && paramStation.DownObjCanUseUpTool
                    && tool.OperatePlane == OperatePlaneFlags.DOWN
                    && param.CurFace == OperatePlaneFlags.UP
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pLength + 0.1
                    && tool.Diameter < pWidth + 0.1)
                {
                    toolList.Add(tool);
                    continue;
                }

                // For type 40, the tool's plane must either match the slot direction, or be an A
                // plane listed by tool number in AxisCFaceInZeroDic, or be an A plane while
                // picking with IsSideObjChooseSideTool set. Its diameter must fit the width plus
                // 0.1, and its depth must be strictly greater than the thickness.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40)
                {
                    if ((param.Direction == tool.OperatePlane ||
                        (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && (tool.OperatePlane == OperatePlaneFlags.A05 || tool.OperatePlane == OperatePlaneFlags.A10
                             || tool.OperatePlane == OperatePlaneFlags.A15 || tool.OperatePlane == OperatePlaneFlags.A20)) ||
                        (isSelectTool && paramStation.IsSideObjChooseSideTool
                         && (tool.OperatePlane == OperatePlaneFlags.A05 || tool.OperatePlane == OperatePlaneFlags.A10
                             || tool.OperatePlane == OperatePlaneFlags.A15 || tool.OperatePlane == OperatePlaneFlags.A20)))
                        && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                        && tool.Diameter < pWidth + 0.1
                        && tool.MachingDepth > param.SlotSideThickness)
                    {
                        toolList.Add(tool);
                        continue;
                    }
                }


                // With AxisABOnlyRotateTool equal to 1, a DOWN tool may cut a type-40 slot whose
                // direction is A05 or A10. It must meet the same diameter and depth limits as
                // above.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40
                    && tool.OperatePlane == OperatePlaneFlags.DOWN
                    && paramStation.AxisABOnlyRotateTool == 1
                    && (param.Direction == OperatePlaneFlags.A05 || param.Direction == OperatePlaneFlags.A10)
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pWidth + 0.1
                    && tool.MachingDepth > param.SlotSideThickness)
                {
                    toolList.Add(tool);
                    continue;
                }


                // With AxisABOnlyRotateTool equal to 1, picking with IsSideObjChooseSideTool set
                // accepts a DOWN tool for any direction.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40
                    && tool.OperatePlane == OperatePlaneFlags.DOWN
                    && paramStation.AxisABOnlyRotateTool == 1
                    && isSelectTool
                    && paramStation.IsSideObjChooseSideTool
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pWidth + 0.1
                    && tool.MachingDepth > param.SlotSideThickness)
                {
                    toolList.Add(tool);
                    continue;
                }

                // With AxisABOnlyRotateTool equal to 2, the DOWN tool rule covers the A15 and A20
                // directions instead.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40
                    && tool.OperatePlane == OperatePlaneFlags.DOWN
                    && paramStation.AxisABOnlyRotateTool == 2
                    && (param.Direction == OperatePlaneFlags.A15 || param.Direction == OperatePlaneFlags.A20)
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pWidth + 0.1
                    && tool.MachingDepth > param.SlotSideThickness)
                {
                    toolList.Add(tool);
                    continue;
                }

                // This is the value-2 counterpart of the picking rule above, again with no
                // direction test. It is the last rule in the loop, so it needs no continue.
                if (param.SlotSideType == (int)SlotSideSewingMachingTypeEnum.SewingMachingTypeEnum40
                    && tool.OperatePlane == OperatePlaneFlags.DOWN
                    && paramStation.AxisABOnlyRotateTool == 2
                    && isSelectTool
                    && paramStation.IsSideObjChooseSideTool
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    && tool.Diameter < pWidth + 0.1
                    && tool.MachingDepth > param.SlotSideThickness)
                {
                    toolList.Add(tool);
                }

            }

            // The result may be empty. Its order follows availableTools, with no regrouping by
            // plane.
            return toolList;
        }

        /// <summary>
        /// 获取可选择工具的列表
        /// </summary>
        /// <param name="availableTools">用于机床的所有工具（来自于LSToolFiles.xml）</param>
        /// <param name="param">3D加工孔的基类</param>
        /// <param name="panelheight">被加工工件的高度</param>
        /// <param name="paramStation">仅供RTCPNetCore走配置文件使用</param>
        /// <param name="isSelectTool">true表示是选择工具，false表示是验证工具</param>
        public static List<CTool> GetToolsForDoorHandle(List<CTool> availableTools, CDoorHandleParam param, double panelheight, GlobalProcessParamUtil paramStation, bool isSelectTool, HandleToolStyle handleToolstyle, List<string> selectToolNos = null)
        {
            // The length that diameters are compared with is normally Length. It becomes
            // NarrowLength for WOODHANDLE and BLENDGROOVEROUND, and for CAMERALOCK only when the
            // style is Small.
            double pLength = param.Length;
            double pWidth = param.Width;

            if (param.DoorHandleType == DoorHandlesType.WOODHANDLE || param.DoorHandleType == DoorHandlesType.BLENDGROOVEROUND)
            {
                pLength = param.NarrowLength;
            }
            else if (param.DoorHandleType == DoorHandlesType.CAMERALOCK && handleToolstyle == HandleToolStyle.Small)
            {
                pLength = param.NarrowLength;
            }


            List<CTool> toolList = new List<CTool>();

            foreach (CTool tool in availableTools)
            {
                //桃条和企口刀都搞成孔类型工具了，所有要特殊判断下，否则执行后面的通用判断会有问题
                if (!tool.ToolType.Contains("MILLING_TOOL") && tool.ToolType != VisualType.DRILL.ToString())
                {
                    continue;
                }
                // Lamello and lock tools are always skipped here, but forming tools get the
                // narrower test below.
                if (tool.IsForLamello || tool.IsLock)
                {
                    continue;
                }
                // A forming tool stays only when the style is not Small and its number is in
                // FormingToolsForDoorHandle. When checking a tool (not picking) with selectToolNos
                // given, its number must also be in that list. For example, with selectToolNos
                // holding only T5, forming tool T7 is skipped even if the station lists it.
                if (tool.IsFormingTool
                    && ((!isSelectTool && selectToolNos != null && !selectToolNos.Contains(tool.Number))
                    || !(handleToolstyle != HandleToolStyle.Small && paramStation.FormingToolsForDoorHandle.Contains(tool.Number)))
                    )
                {
                    continue;
                }

                //以上工具不作处理

                if ((tool.OperatePlane == OperatePlaneFlags.DOWN || tool.OperatePlane == OperatePlaneFlags.UP)
                    && tool.MachingDepth < param.Depth)
                {
                    continue;
                }

                // The DoorFlat style never uses A-plane tools.
                if (handleToolstyle == HandleToolStyle.DoorFlat
                    && (tool.OperatePlane == OperatePlaneFlags.A05 ||
                    tool.OperatePlane == OperatePlaneFlags.A10 ||
                    tool.OperatePlane == OperatePlaneFlags.A15 ||
                    tool.OperatePlane == OperatePlaneFlags.A20))
                {
                    continue;
                }

                // The RoundCorner style also excludes A-plane tools, by the same test.
                if (handleToolstyle == HandleToolStyle.RoundCorner
                    && (tool.OperatePlane == OperatePlaneFlags.A05 ||
                    tool.OperatePlane == OperatePlaneFlags.A10 ||
                    tool.OperatePlane == OperatePlaneFlags.A15 ||
                    tool.OperatePlane == OperatePlaneFlags.A20))
                {
                    continue;
                }


                // For ROUNDHANDLE, WOODHANDLE, BLENDGROOVEROUND and RECTANGULARGROOVEROUND, a DOWN
                // or UP tool must also reach at least the full panel height given by panelheight.
                if ((tool.OperatePlane == OperatePlaneFlags.DOWN || tool.OperatePlane == OperatePlaneFlags.UP)
                    //下面这个要求，高度这一面要比门温度的一半大
                    && tool.MachingDepth < panelheight
                    && (param.DoorHandleType == DoorHandlesType.ROUNDHANDLE
                    || param.DoorHandleType == DoorHandlesType.WOODHANDLE
                    || param.DoorHandleType == DoorHandlesType.BLENDGROOVEROUND
                    || param.DoorHandleType == DoorHandlesType.RECTANGULARGROOVEROUND
                    ))
                {
                    continue;
                }

                // An A-plane tool must reach at least pWidth in depth.
                if ((tool.OperatePlane == OperatePlaneFlags.A05 || tool.OperatePlane == OperatePlaneFlags.A10
                    || tool.OperatePlane == OperatePlaneFlags.A15 || tool.OperatePlane == OperatePlaneFlags.A20)
                    && tool.MachingDepth < pWidth)
                {
                    continue;
                }

                //工具的加工功能
                if ((tool.OperatePlane == OperatePlaneFlags.DOWN || tool.OperatePlane == OperatePlaneFlags.UP)
                        && tool.OperatePlane == param.CurFace
                        && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL")))
                {
                    if (param.DoorHandleType == DoorHandlesType.COMMONHANDLE
                            || param.DoorHandleType == DoorHandlesType.VERTICALHANDLE
                            || param.DoorHandleType == DoorHandlesType.WOODHANDLE || param.DoorHandleType == DoorHandlesType.ROUNDHANDLE
                            || param.DoorHandleType == DoorHandlesType.BLENDGROOVEROUND || param.DoorHandleType == DoorHandlesType.CAMERALOCK || param.DoorHandleType == DoorHandlesType.RECTANGULARGROOVEROUND
                            || param.DoorHandleType == DoorHandlesType.RECTANGULARGROOVE
                            || param.DoorHandleType == DoorHandlesType.ARCCOVERING || param.DoorHandleType == DoorHandlesType.ARCCOVERINGINSIDE
                            || param.DoorHandleType == DoorHandlesType.EXTERNALHINGE || param.DoorHandleType == DoorHandlesType.INNERHINGE
                            || param.DoorHandleType == DoorHandlesType.PatchedBallJoint || param.DoorHandleType == DoorHandlesType.DrillWay
                            )
                    {
                        // For this group of handle types, only the diameter against the length
                        // (with a 0.1 margin) decides.
                        if (tool.Diameter < pLength + 0.1)
                        {
                            toolList.Add(tool);
                            continue;
                        }
                    }
                    if (param.DoorHandleType == DoorHandlesType.SINKERROUND
                            || param.DoorHandleType == DoorHandlesType.CONCRENOROUNDING
                            || param.DoorHandleType == DoorHandlesType.BLENDGROOVE)
                    {
                        // The diameter must fit the length. For the Round, Common and DoorFlat
                        // styles it must also fit the full circle, 2×Radius + 0.1; with radius 4,
                        // diameter 8 passes and 8.2 fails. The Small style skips the radius test,
                        // and any other style fails this rule.
                        if (tool.Diameter < pLength + 0.1
                            && ((handleToolstyle == HandleToolStyle.Round || handleToolstyle == HandleToolStyle.Common || handleToolstyle == HandleToolStyle.DoorFlat) && tool.Diameter < param.Radius * 2 + 0.1 ||
                            handleToolstyle == HandleToolStyle.Small))
                        {
                            toolList.Add(tool);
                            continue;
                        }
                    }
                    // PatchedBallCorner takes any tool on its face, with no size test.
                    if (param.DoorHandleType == DoorHandlesType.PatchedBallCorner)
                    {
                        toolList.Add(tool);
                        continue;
                    }

                    // Corner measures the diameter against the width rather than the length.
                    if (param.DoorHandleType == DoorHandlesType.Corner && tool.Diameter < pWidth + 0.1)
                    {
                        toolList.Add(tool);
                        continue;
                    }
                    // Round corners measure the diameter against the corner circle, 2×Radius +
                    // 0.1.
                    if (param.DoorHandleType == DoorHandlesType.ROUNDCORNER || param.DoorHandleType == DoorHandlesType.SMALLROUNDCORNER)
                    {
                        if (tool.Diameter < param.Radius * 2 + 0.1)
                        {
                            toolList.Add(tool);
                            continue;
                        }
                    }
                }

                // For COMMONHANDLE on a station where AxisABOnlyRotateTool is above zero, any DOWN
                // tool whose depth is strictly greater than the handle width is accepted. Its
                // diameter and face are not checked.
                if (param.DoorHandleType == DoorHandlesType.COMMONHANDLE
                    && paramStation.AxisABOnlyRotateTool > 0 && tool.OperatePlane == OperatePlaneFlags.DOWN)
                {
                    double width = param.Width;

                    if (tool.MachingDepth > width)
                    {
                        toolList.Add(tool);
                        continue;
                    }
                }


                // This uses the same three-way plane test as the side-slot method: the direction
                // matches, or the tool is an A-plane tool listed in AxisCFaceInZeroDic, or the
                // station chooses side tools while picking.
                if ((param.Direction == tool.OperatePlane ||
                    (paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && (tool.OperatePlane == OperatePlaneFlags.A05 || tool.OperatePlane == OperatePlaneFlags.A10
                         || tool.OperatePlane == OperatePlaneFlags.A15 || tool.OperatePlane == OperatePlaneFlags.A20)) ||
                    (isSelectTool && paramStation.IsSideObjChooseSideTool
                     && (tool.OperatePlane == OperatePlaneFlags.A05 || tool.OperatePlane == OperatePlaneFlags.A10
                         || tool.OperatePlane == OperatePlaneFlags.A15 || tool.OperatePlane == OperatePlaneFlags.A20)))
                    && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL")))
                {

                    // Only VERTICALHANDLE, ARCCOVERING, ARCCOVERINGINSIDE and COMMONHANDLE go on
                    // from here. For them, the diameter is checked against the handle depth and
                    // the cutting depth against the handle width. With depth 12 and width 20, a
                    // tool of diameter 10 and depth 25 passes, but depth 20 fails because the
                    // check is strict.
                    if (param.DoorHandleType == DoorHandlesType.VERTICALHANDLE || param.DoorHandleType == DoorHandlesType.ARCCOVERING
                        || param.DoorHandleType == DoorHandlesType.ARCCOVERINGINSIDE || param.DoorHandleType == DoorHandlesType.COMMONHANDLE
                        )
                    {
                        double width = 0;
                        pWidth = param.Depth;

                        if (param.DoorHandleType == DoorHandlesType.VERTICALHANDLE
                        || param.DoorHandleType == DoorHandlesType.ARCCOVERING || param.DoorHandleType == DoorHandlesType.COMMONHANDLE
                        || param.DoorHandleType == DoorHandlesType.ARCCOVERINGINSIDE)
                        {
                            width = param.Width;
                        }
                        else if (param.DoorHandleType == DoorHandlesType.SINKERROUND || param.DoorHandleType == DoorHandlesType.BLENDGROOVE)
                        {
                            width = param.Radius;
                        }
                        else if (param.DoorHandleType == DoorHandlesType.CONCRENOROUNDING)
                        {
                            width = param.Radius + param.Width;
                        }
                        else if (param.DoorHandleType == DoorHandlesType.ROUNDCORNER)
                        {
                            width = param.Radius;
                        }
                        else if (param.DoorHandleType == DoorHandlesType.DrillWay)
                        {
                            width = param.Width + pLength * 0.5;
                        }
                        else if (param.DoorHandleType == DoorHandlesType.PatchedBallCorner)
                        {
                            toolList.Add(tool);
                            continue;
                        }
                        if (tool.Diameter < pWidth + 0.1 && tool.MachingDepth > width)
                        {
                            toolList.Add(tool);
                            continue;
                        }
                    }
                }

                //反面孔用平刀厚度加工,拉线器，圆柄功能才支持
                if (isSelectTool
                       && paramStation.DownObjCanUseUpTool
                        && tool.OperatePlane == OperatePlaneFlags.DOWN
                        && param.CurFace == OperatePlaneFlags.UP
                        && (tool.ToolType == VisualType.DRILL.ToString() || tool.ToolType.Contains("MILLING_TOOL")))
                {
                    if ((param.DoorHandleType == DoorHandlesType.COMMONHANDLE
                            || param.DoorHandleType == DoorHandlesType.VERTICALHANDLE
                            || param.DoorHandleType == DoorHandlesType.WOODHANDLE
                            || param.DoorHandleType == DoorHandlesType.BLENDGROOVEROUND
                            || param.DoorHandleType == DoorHandlesType.SINKERROUND
                            || param.DoorHandleType == DoorHandlesType.ROUNDHANDLE
                            || param.DoorHandleType == DoorHandlesType.CONCRENOROUNDING
                            || param.DoorHandleType == DoorHandlesType.BLENDGROOVE
                            || param.DoorHandleType == DoorHandlesType.CAMERALOCK
                            || param.DoorHandleType == DoorHandlesType.RECTANGULARGROOVEROUND
                            || param.DoorHandleType == DoorHandlesType.RECTANGULARGROOVE
                            || param.DoorHandleType == DoorHandlesType.EXTERNALHINGE
                            || param.DoorHandleType == DoorHandlesType.INNERHINGE
                            || param.DoorHandleType == DoorHandlesType.ARCCOVERING
                            || param.DoorHandleType == DoorHandlesType.ARCCOVERINGINSIDE
                            || param.DoorHandleType == DoorHandlesType.PatchedBallJoint
                            || param.DoorHandleType == DoorHandlesType.PatchedBallCorner
                            || param.DoorHandleType == DoorHandlesType.DrillWay))
                    {
                        toolList.Add(tool);
                    }
                    else if (param.DoorHandleType == DoorHandlesType.Corner && tool.Diameter < param.Width + 0.1)
                    {
                        toolList.Add(tool);
                    }
                    else if (param.DoorHandleType == DoorHandlesType.ROUNDCORNER || param.DoorHandleType == DoorHandlesType.SMALLROUNDCORNER)
                    {
                        if (tool.Diameter < param.Radius * 2 + 0.1)
                        {
                            toolList.Add(tool);
                        }
                    }
                }
            }

            #region 此段为门把手工具
            //是否当控制字种也叫门把手的均刀优先，其它刀优先,还是原有的上面刀优先，其它刀优先

            bool isOtherToolDis = paramStation.HandleToolsTypeFirst == 2;


            // FindAll keeps each group in loop order. A tool on a plane outside these two groups
            // is in neither list and so is left out of the returned list.
            List<CTool> UpDownTool = toolList.FindAll(o => o.OperatePlane == OperatePlaneFlags.DOWN ||
                                                    o.OperatePlane == OperatePlaneFlags.UP);

            List<CTool> listOne = toolList.FindAll(o => o.OperatePlane == OperatePlaneFlags.A15 || o.OperatePlane == OperatePlaneFlags.A20
                                                        || o.OperatePlane == OperatePlaneFlags.A05 || o.OperatePlane == OperatePlaneFlags.A10);

            List<CTool> returnList = new List<CTool>();

            if (isOtherToolDis)
            {
                returnList.AddRange(listOne);
                returnList.AddRange(UpDownTool);
            }
            else
            {
                returnList.AddRange(UpDownTool);
                returnList.AddRange(listOne);
            }
            #endregion
            // The returned list is a new list, and toolList itself is never returned.
            return returnList;
        }
    }
}
