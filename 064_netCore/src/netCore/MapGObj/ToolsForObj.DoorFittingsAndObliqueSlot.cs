/*
 * Picks the cutting tools that can machine door hardware features (inner rectangle handle slots,
 * key holes, hinges, door closers) and oblique slots. Each public method filters a list of CTool
 * by tool type, flags, operating plane and size against the feature's dimensions and the station
 * settings in GlobalProcessParamUtil. The hinge and closer methods pick the width, depth and
 * preferred tool numbers for one layer, chosen by isinner, and pass them to the slot, milling or
 * handle pickers. The isSelectTool, isSelectMode and isSelected flags widen what counts as usable
 * when a user is choosing tools by hand. GetToolsForSlotBySet lets station-appointed tool numbers
 * take over from the automatic result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrillService;
using netCore.Model;
using netHole;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.netHole.EnumFlags;
using netToolLib;
using netModel.netHole;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>
        /// 获取内长方形形内槽的可使用铣槽刀列表
        /// </summary>
        /// <param name="availableTools"></param>
        /// <param name="param"></param>
        /// <param name="selectToolNos">用户在尺寸设置界面手动选择的刀具编号列表</param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<CTool> GetToolsForInnerRectangleInnerSlot(List<CTool> availableTools, CDoorHandleParam param, double panelheight, double panelWidth, double panelLength, GlobalProcessParamUtil paramStation, bool isSelectTool, List<string> selectToolNos = null)
        {
            // Collects the accepted tools; each tool is added at most once because every accepting
            // branch ends with continue.
            List<CTool> retTools = new List<CTool>();

            //检查对应面的操作禁区是否存在
            if (ToolHasForbidden(isSelectTool, paramStation, param.Direction, panelWidth, panelLength))
            {
                // When ToolHasForbidden reports a forbidden zone for the handle's face, no tool
                // qualifies and the empty list is returned before any tool is examined.
                return retTools;
            }
            // Only the IN_RECTANGLE handle type is evaluated; any other type falls through and
            // returns the empty list.
            if (param.DoorHandleType == DoorHandlesType.IN_RECTANGLE)
            {
                foreach (CTool tool in availableTools)
                {
                    // Only milling tools (type text containing MILLING_TOOL), round cutters and
                    // saws go on; every other tool type is skipped.
                    if (!tool.ToolType.Contains("MILLING_TOOL") && tool.ToolType != VisualType.ROUNDCUTTER.ToString() && tool.ToolType != VisualType.SAW.ToString())
                    {
                        continue;
                    }

                    // Lamello, lock and oblique tools are never used for this slot.
                    if (tool.IsForLamello || tool.IsLock || tool.IsOblique)
                    {
                        continue;
                    }

                    //检查是否是成型刀
                    if (tool.IsFormingTool)
                    {
                        // A forming tool passes only if the caller's chosen numbers include it;
                        // this test applies only outside selection mode and only when a list is
                        // given, so a null list lets every forming tool through to the next check.
                        if (isSelectTool == false && selectToolNos != null && selectToolNos.Contains(tool.Number) == false)
                        {
                            continue;
                        }

                        //检查站点配置的内长方形+内开槽使用的成型刀
                        if (paramStation.FormingToolsForDoorHandle.Contains(tool.Number) == false)
                        {
                            continue;
                        }
                    }

                    // Top and bottom face milling or round tools can reach the side slot only
                    // through a rotating head, so with AxisABOnlyRotateTool 0 they are dropped
                    // here; saws on those faces are not affected.
                    if (tool.OperatePlane == OperatePlaneFlags.XY || tool.OperatePlane == OperatePlaneFlags.YX)
                    {
                        if (tool.ToolType.Contains("MILLING_TOOL") || tool.ToolType == VisualType.ROUNDCUTTER.ToString())
                        {
                            //只有AB
                            if (paramStation.AxisABOnlyRotateTool == 0)
                            {
                                continue;
                            }
                        }
                    }
                    // Diameter is compared with InnerSlotHeight for milling and round tools; for
                    // example, with InnerSlotHeight 6 an 8 mm end mill is skipped while a saw is
                    // judged by thickness below.
                    if (tool.Diameter > param.InnerSlotHeight)
                    {
                        if (tool.ToolType.Contains("MILLING_TOOL"))
                        {
                            continue;
                        }
                        if (tool.ToolType == VisualType.ROUNDCUTTER.ToString())
                        {
                            continue;
                        }
                    }
                    // Saws are limited by blade thickness instead of diameter: with
                    // InnerSlotHeight 6 a 4 mm saw passes and an 8 mm saw is skipped.
                    if (tool.SawThickness > param.InnerSlotHeight)
                    {
                        if (tool.ToolType == VisualType.SAW.ToString())
                        {
                            continue;
                        }
                    }
                    //铣刀有和主加工面+S相同的
                    if (tool.OperatePlane == param.Direction)
                    {
                        //横向 朝S且宽度大于孔槽宽度
                        if (tool.OperatePlane == OperatePlaneFlags.ZX || tool.OperatePlane == OperatePlaneFlags.XZ || tool.OperatePlane == OperatePlaneFlags.YZ || tool.OperatePlane == OperatePlaneFlags.ZY)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                // Reach must cover the handle width plus the inner slot width; for
                                // example, Width 18 and InnerSlotWidth 10 need MachingDepth of at
                                // least 28.
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                    //AB正好符合
                    if (tool.OperatePlane == OperatePlaneFlags.XY && paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if (param.Direction == OperatePlaneFlags.ZX || param.Direction == OperatePlaneFlags.ZY)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                    //AC符合
                    if (tool.OperatePlane == OperatePlaneFlags.XY && paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (param.Direction == OperatePlaneFlags.XZ || param.Direction == OperatePlaneFlags.YZ)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                    //锯片刀可以加工
                    if (tool.ToolType == VisualType.SAW.ToString() && tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.SawThickness <= param.InnerSlotHeight)
                    {
                        retTools.Add(tool);
                        continue;
                    }

                    //铣刀选择刀具时候：S边
                    if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                    {
                        //横向 朝S且宽度大于孔槽宽度
                        if (tool.OperatePlane == OperatePlaneFlags.ZX || tool.OperatePlane == OperatePlaneFlags.XZ || tool.OperatePlane == OperatePlaneFlags.YZ || tool.OperatePlane == OperatePlaneFlags.ZY)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }

                    }
                    //铣刀选择刀具时候：S边
                    if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                    {
                        //AB正好符合
                        if (tool.OperatePlane == OperatePlaneFlags.XY && paramStation.AxisABOnlyRotateTool == 1)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                    //铣刀选择刀具时候：S边
                    if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                    {
                        //AC符合
                        if (tool.OperatePlane == OperatePlaneFlags.XY && paramStation.AxisABOnlyRotateTool == 2)
                        {
                            if (tool.ToolType == VisualType.ROUNDCUTTER.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                            {
                                if (tool.MachingDepth >= param.Width + param.InnerSlotWidth && tool.Diameter <= param.InnerSlotHeight)
                                {
                                    retTools.Add(tool);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            // Tools are returned in the order they appear in availableTools.
            return retTools;
        }

        /// <summary>
        /// 用匙孔获取可用的刀具
        /// </summary>
        /// <param name="availableTools"></param>
        /// <param name="lockParam"></param>
        /// <param name="itemSub"></param>
        /// <param name="panelThickness"></param>
        /// <param name="paramStation"></param>
        /// <param name="isSelectTool"></param>
        /// <returns></returns>
        public static List<CTool> GetToolsForKeyHoleByDoorLock(List<CTool> availableTools, CDoorLockParam lockParam, CDoorLockKeyHoleParam itemSub, double panelThickness, GlobalProcessParamUtil paramStation, bool isSelectTool)
        {
            // Converts the lock's key hole settings and the panel thickness into a standalone key
            // hole parameter, so lock key holes use the same rules as a plain door key hole.
            CDoorKeyHoleParam param = ParamHelper.ParamToDoorLock.GetKeyHoleParamFromDoorLock(lockParam, itemSub, panelThickness);
            return GetToolsForDoorKeyHole(availableTools, param, paramStation, isSelectTool);
        }

        /// <summary>
        /// Filters milling and round tools for a key hole: tools on the hole's own face, or in
        /// selection mode top face tools serving a bottom face hole, whose diameter fits the
        /// smaller of the two circle diameters.
        /// </summary>
        public static List<CTool> GetToolsForDoorKeyHole(List<CTool> availableTools, CDoorKeyHoleParam param,
           GlobalProcessParamUtil paramStation, bool isSelectTool)
        {
            List<CTool> retTools = new List<CTool>();
            foreach (CTool tool in availableTools)
            {
                // Only milling tools (type text containing MILLING_TOOL) and round cutters are
                // considered; saws never cut key holes here.
                if (!tool.ToolType.Contains("MILLING_TOOL") && tool.ToolType != VisualType.ROUNDCUTTER.ToString())
                {
                    continue;
                }
                // Besides lamello and lock tools, any tool not marked as a default craft tool is
                // excluded.
                if (tool.IsForLamello || tool.IsLock || !tool.IsDefaultCraftTool)
                {
                    continue;
                }
                // Top and bottom face tools must reach the full key hole depth; tools on other
                // faces skip this depth check.
                if (tool.OperatePlane == OperatePlaneFlags.XY || tool.OperatePlane == OperatePlaneFlags.YX)
                {
                    if (tool.MachingDepth < param.Depth)
                    {
                        continue;
                    }
                }
                //铣刀有和主加工面+S相同的
                if (tool.OperatePlane == param.CurFace)
                {
                    if (tool.OperatePlane == OperatePlaneFlags.XY || tool.OperatePlane == OperatePlaneFlags.YX)
                    {
                        if (tool.ToolType == VisualType.ENDMILLINGCUTTER.ToString() || tool.ToolType == VisualType.ROUNDCUTTER.ToString())
                        {
                            // The tool must fit the narrower circle; for example, circles of 12
                            // and 8 allow a diameter of at most 8.
                            if (tool.Diameter <= Math.Min(param.CircleGreatDiameter, param.CircleSmallDiameter))
                            {
                                retTools.Add(tool);
                                continue;
                            }
                        }
                    }
                }
                //铣刀选择刀具时候：S边
                if (isSelectTool)
                {
                    // When the station allows bottom features to use top tools, a top face (XY)
                    // tool may serve a hole on the bottom face (YX).
                    if (paramStation.DownObjCanUseUpTool)
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.XY)
                        {
                            if (param.CurFace == OperatePlaneFlags.YX)
                            {
                                // Here a non end mill, non round tool ends its loop pass with
                                // continue; the size test below applies the same minimum circle
                                // rule as the same face case.
                                if (tool.ToolType != VisualType.ENDMILLINGCUTTER.ToString() && tool.ToolType != VisualType.ROUNDCUTTER.ToString())
                                {
                                    continue;
                                }
                                if (tool.Diameter <= Math.Min(param.CircleGreatDiameter, param.CircleSmallDiameter))
                                {
                                    retTools.Add(tool);
                                }
                            }
                        }
                    }
                }
            }
            // Returns the matches in availableTools order; an empty list means no tool fits.
            return retTools;
        }
        /// <summary>
        /// 获得门铰链盲孔可用的刀具
        /// </summary>
        /// <param name="availableTools"></param>
        /// <param name="param"></param>
        /// <param name="panelLength"></param>
        /// <param name="panelWidth"></param>
        /// <param name="paramStation"></param>
        /// <param name="isSelectTool"></param>
        /// <param name="isinner">=-1 未知 =0外壳 =1内壳铰链 =2内壳内槽 =3内壳内槽S</param>
        /// <returns></returns>

        /// <summary>Callers of one version leave out isinner: the hinge's main (outer) layer, 0.</summary>
        public static List<CTool> GetToolsForDoorHinge(List<CTool> availableTools, CDoorHingeParam param,
            double panelLength, double panelWidth, double panelheight, GlobalProcessParamUtil paramStation, bool isSelectTool)
        {
            // Passes isinner 0 so a hinge without a layer index is treated as the outer layer.
            return GetToolsForDoorHinge(availableTools, param, panelLength, panelWidth, panelheight, paramStation, isSelectTool, 0);
        }

        /// <summary>
        /// isinner picks the layer: 0 outer, 1 and 2 inner, 3 second inner for blind hinges; slot
        /// and plum hinges send isinner 2 through the door handle picker and every other value
        /// through the door milling picker.
        /// </summary>
        public static List<CTool> GetToolsForDoorHinge(List<CTool> availableTools, CDoorHingeParam param,
            double panelLength, double panelWidth, double panelheight, GlobalProcessParamUtil paramStation, bool isSelectTool, int isinner)
        {
            // Blind hinges are milled as slots, so saw tools are taken out first.
            if (param.HingeType == HingeTypeEnum.BLIND)
            {
                // RemoveAll works on the caller's list itself, so saw tools stay removed from
                // availableTools after this call returns.
                availableTools.RemoveAll(t => t.ToolType.Contains("SAW"));
                OperatePlaneFlags MachineFace = param.Direction;
                // A top or bottom current machining face takes priority over the hinge direction
                // when picking the face for slot tools.
                if (param.CurMachiningFace == OperatePlaneFlags.XY || param.CurMachiningFace == OperatePlaneFlags.YX)
                {
                    MachineFace = param.CurMachiningFace;
                }
                // ZX and ZY hinge directions ask GetToolsForSlot to include milling tools that cut
                // sideways.
                bool IsAppendMillingTools = param.Direction == OperatePlaneFlags.ZX || param.Direction == OperatePlaneFlags.ZY;
                // The outer layer uses the hinge Width and Depth and prefers both the main tool
                // number and the clear edge tool number.
                if (isinner == 0)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNo))
                    {
                        toolNoList.Add(param.ToolNo);
                    }
                    if (!String.IsNullOrEmpty(param.ToolNoClearEdge))
                    {
                        toolNoList.Add(param.ToolNoClearEdge);//添加清出来刀号
                    }
                    return GetToolsForSlot(availableTools, paramStation, MachineFace, 0, param.Width, param.Depth, IsAppendMillingTools, 0, CamObjectType.DOORHINGES, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
                // Inner layers 1 and 2 share the inner width, depth and tool number.
                if (isinner == 1 || isinner == 2)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNoInner))
                    {
                        toolNoList.Add(param.ToolNoInner);
                    }
                    return GetToolsForSlot(availableTools, paramStation, MachineFace, 0, param.WidthInner, param.DepthInner, IsAppendMillingTools, 0, CamObjectType.DOORHINGES, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
                // Layer 3 uses the second inner width, depth and tool number; a blind hinge with
                // any isinner outside 0 to 3 ends with the empty list at the bottom.
                if (isinner == 3)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNoInner2))
                    {
                        toolNoList.Add(param.ToolNoInner2);
                    }
                    return GetToolsForSlot(availableTools, paramStation, MachineFace, 0, param.WidthInner2, param.DepthInner2, IsAppendMillingTools, 0, CamObjectType.DOORHINGES, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }

            }
            else if (param.HingeType == HingeTypeEnum.SLOT)
            {
                // For the inner slot layer, the hinge is turned into a door handle parameter
                // (variant 2) and passed to the handle picker with the MillingCommonMillingInPart
                // style.
                if (isinner == 2)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.PreSlotToolNo))
                    {
                        toolNoList.Add(param.ToolNo);
                    }
                    CDoorHandleParam param2 = ParamHelper.ParamToDoorHinge.GetDoorHandleParam(param, panelLength, panelWidth, 2);
                    return ToolsForObj.GetToolsForDoorHandle(availableTools, param2, panelheight, paramStation, isSelectTool, HandleToolStyle.MillingCommonMillingInPart, toolNoList);
                }
                else
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNo))
                    {
                        // Main tool number first, then the clear edge number, so the preferred
                        // list keeps that order.
                        toolNoList.Add(param.ToolNo);//添加刀号
                    }
                    // The clear edge number is added only if it differs from the main one, so the
                    // same number never appears twice.
                    if (!String.IsNullOrEmpty(param.ToolNoClearEdge) && !toolNoList.Contains(param.ToolNoClearEdge))
                    {
                        toolNoList.Add(param.ToolNoClearEdge);//添加清出来刀号
                    }
                    // The wider of Width and WidthShort is used; for example, Width 35 and
                    // WidthShort 40 give 40.
                    double param_wideth = param.Width;
                    if (param.WidthShort > param_wideth)
                    {
                        param_wideth = param.WidthShort;
                    }
                    OperatePlaneFlags CurMachiningFace = param.CurMachiningFace;
                    // With no current machining face set, the hinge direction is used as the face
                    // instead.
                    if (CurMachiningFace == OperatePlaneFlags.UNKNOW)
                    {
                        CurMachiningFace = param.Direction;
                    }
                    return GetDoorToolsForMilling(availableTools, paramStation, CurMachiningFace, param_wideth, 100, param.Depth, false, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
            }
            else if (param.HingeType == HingeTypeEnum.PLUM)
            {
                // Plum hinges follow the slot hinge path but convert with variant 3 for the inner
                // slot layer.
                if (isinner == 2)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.PreSlotToolNo))
                    {
                        toolNoList.Add(param.ToolNo);
                    }
                    CDoorHandleParam param2 = ParamHelper.ParamToDoorHinge.GetDoorHandleParam(param, panelLength, panelWidth, 3);
                    return ToolsForObj.GetToolsForDoorHandle(availableTools, param2, panelheight, paramStation, isSelectTool, HandleToolStyle.MillingCommonMillingInPart, toolNoList);
                }
                else
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNo))
                    {
                        toolNoList.Add(param.ToolNo);//添加刀号
                    }
                    if (!String.IsNullOrEmpty(param.ToolNoClearEdge) && !toolNoList.Contains(param.ToolNoClearEdge))
                    {
                        toolNoList.Add(param.ToolNoClearEdge);//添加清出来刀号
                    }
                    // Same face fallback as slot hinges: UNKNOW means use the hinge direction.
                    OperatePlaneFlags CurMachiningFace = param.CurMachiningFace;
                    if (CurMachiningFace == OperatePlaneFlags.UNKNOW)
                    {
                        CurMachiningFace = param.Direction;
                    }
                    return GetDoorToolsForMilling(availableTools, paramStation, CurMachiningFace, 100, 100, param.Depth, false, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
            }
            // Reached for hinge types other than BLIND, SLOT and PLUM, and for blind hinges with
            // an unhandled layer index.
            return new List<CTool>();
        }

        /// <summary>
        /// Chooses slot tools for a door closer by type and layer; blind closers always use the
        /// outer dimensions, while other types use isinner 0, 1 or 2 and return an empty list for
        /// any other value.
        /// </summary>
        public static List<CTool> GetToolsForDoorCloser(List<CTool> availableTools, CDoorCloserParam param,
            double panelLength, double panelWidth, double panelheight, GlobalProcessParamUtil paramStation, bool isSelectTool, int isinner, bool isinside = false)
        {
            // Saw tools are removed from the caller's own list for every closer type, before the
            // type is examined.
            availableTools.RemoveAll(t => t.ToolType.Contains("SAW"));
            if (param.CloserType == CloserTypeEnum.BLIND)
            {
                OperatePlaneFlags face = param.Direction;
                // For ZX and ZY directions, side tools are asked to mill the slot sideways.
                bool IsHorX = (param.Direction == OperatePlaneFlags.ZX || param.Direction == OperatePlaneFlags.ZY); //横向盲孔23面的刀横向铣槽
                List<string> toolNoList = new List<string>();
                // The main number is listed before the clear edge number; the two are not checked
                // against each other, so equal numbers appear twice.
                if (!String.IsNullOrEmpty(param.ToolNo))//盲槽
                {
                    toolNoList.Add(param.ToolNo);
                }
                if (!String.IsNullOrEmpty(param.ToolNoClearEdge))
                {
                    toolNoList.Add(param.ToolNoClearEdge);//添加清出来刀号
                }
                return ToolsForObj.GetToolsForSlot(availableTools, paramStation, face, 0, param.Width, param.Depth, IsHorX, 0, CamObjectType.DOORSTOPPER, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
            }
            else
            {
                OperatePlaneFlags face = param.Direction;
                bool IsHorX = (param.Direction == OperatePlaneFlags.ZX || param.Direction == OperatePlaneFlags.ZY); //横向盲孔23面的刀横向铣槽
                // The outer layer of a non-blind closer uses the same width, depth and tool
                // numbers as a blind closer.
                if (isinner == 0)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNo))//盲槽
                    {
                        toolNoList.Add(param.ToolNo);
                    }
                    if (!String.IsNullOrEmpty(param.ToolNoClearEdge))
                    {
                        toolNoList.Add(param.ToolNoClearEdge);//添加清出来刀号
                    }
                    return ToolsForObj.GetToolsForSlot(availableTools, paramStation, face, 0, param.Width, param.Depth, IsHorX, 0, CamObjectType.DOORSTOPPER, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
                else if (isinner == 1)
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ToolNoInner))//盲槽
                    {
                        toolNoList.Add(param.ToolNoInner);
                    }
                    return ToolsForObj.GetToolsForSlot(availableTools, paramStation, face, 0, param.WidthInner, param.DepthInner, IsHorX, 0, CamObjectType.DOORSTOPPER, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
                else if (isinner == 2) //内层开槽
                {
                    List<string> toolNoList = new List<string>();
                    if (!String.IsNullOrEmpty(param.ExtSlotToolNo))
                    {
                        toolNoList.Add(param.ExtSlotToolNo);
                    }
                    if (!String.IsNullOrEmpty(param.ExtSlotToolNoClearEdge))
                    {
                        toolNoList.Add(param.ExtSlotToolNoClearEdge);//添加清出来刀号
                    }
                    return ToolsForObj.GetToolsForSlot(availableTools, paramStation, face, 0, param.ExtSlotWidth, param.ExtSlotDepth, IsHorX, 0, CamObjectType.DOORSTOPPER, panelWidth, panelLength, isSelectTool, selectToolNos: toolNoList);
                }
                return new List<CTool>();
            }
        }

        //获得斜边V刀铣槽可用的刀具
        /// <summary>Callers of one version leave out isSelectMode: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForObliqueSlotWithVMillingCutter(GlobalProcessParamUtil paramStation, List<CTool> availableTools, OperatePlaneFlags curFace)
        {
            // Passes false, so a bottom face request gets no tools.
            return GetToolsForObliqueSlotWithVMillingCutter(paramStation, availableTools, curFace, false);
        }

        /// <summary>
        /// Returns the tools whose numbers appear in the station's underscore-separated V cutter
        /// list, ordered by tool number.
        /// </summary>
        public static List<CTool> GetToolsForObliqueSlotWithVMillingCutter(GlobalProcessParamUtil paramStation, List<CTool> availableTools, OperatePlaneFlags curFace, bool isSelectMode)
        {

            // Outside selection mode, a bottom face (YX) oblique slot gets no V cutter.
            if (curFace == OperatePlaneFlags.YX && !isSelectMode)
                return new List<CTool>();
            // Tool numbers are split on '_'; a station value of "3_7" allows tools 3 and 7.
            List<string> tools = paramStation.CreateObliqueSlotWithVMillingCutter.Split('_').ToList();
            // Ordering is by number as text, so "10" sorts before "2".
            return availableTools.FindAll(it => tools.Contains(it.Number)).OrderBy(it => it.Number).ToList();

        }
        //获得斜边可用的刀具
        /// <summary>Callers of one version leave out isSelected: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForObliqueSlot(List<CTool> availableTools, double angle, GlobalProcessParamUtil paramStation, OperatePlaneFlags directionFace, OperatePlaneFlags curFace, double panelWidth, double panelLength)
        {
            // Passes false, so the bottom face and station support checks apply.
            return GetToolsForObliqueSlot(availableTools, angle, paramStation, directionFace, curFace, panelWidth, panelLength, false);
        }

        /// <summary>
        /// Accepts saw-type default craft tools that either have a calibrated angle range covering
        /// the slot angle or, under AxisABOnlyRotateTool 1 or 2, suit the slot's direction face.
        /// </summary>
        public static List<CTool> GetToolsForObliqueSlot(List<CTool> availableTools, double angle, GlobalProcessParamUtil paramStation, OperatePlaneFlags directionFace, OperatePlaneFlags curFace, double panelWidth, double panelLength, bool isSelected)
        {
            List<CTool> retTools = new List<CTool>();
            //检查对应面的操作禁区是否存在
            if (ToolHasForbidden(isSelected, paramStation, directionFace, panelWidth, panelLength))
            {
                // A forbidden zone on the direction face ends the search with the empty list.
                return retTools;
            }
            // Outside selection mode, bottom face oblique slots need the station to support them;
            // otherwise no tool is returned.
            if (!isSelected && curFace == OperatePlaneFlags.YX && !paramStation.CanSupportDownObliqueSlot)
                return new List<CTool>();
            foreach (CTool tool in availableTools)
            {
                if (tool.IsForLamello || tool.IsLock)
                {
                    continue;
                }
                if (!tool.IsDefaultCraftTool)
                {
                    continue;
                }
                // Only tools that ToolsUtil.IsSawTool accepts can cut the bevel.
                if (!ToolsUtil.IsSawTool(tool))
                {
                    continue;
                }
                //检查标定刀号的计算角C的面和角AB的范围
                if ((paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number))
                    || paramStation.AxisABOnlyRotateTool != 0)
                {
                    if ((paramStation.AxisCFaceInZeroDic.ContainsKey(tool.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(tool.Number)))
                    {
                        // The slot angle is converted into the head's AB angle using the tool's C
                        // face setting, then tested against that tool's inclusive Min and Max
                        // range.
                        double realAngle = GetABToolAngle(paramStation.AxisCFaceInZeroDic[tool.Number], angle);
                        if (paramStation.AxisABAngelRangeDic[tool.Number].Min <= realAngle && paramStation.AxisABAngelRangeDic[tool.Number].Max >= realAngle)
                        {
                            retTools.Add(tool);
                            continue;
                        }
                    }
                    //AB正好符合
                    if (paramStation.AxisABOnlyRotateTool == 1)
                    {
                        // Under mode 1, V tools and saws are accepted for ZX and ZY direction
                        // faces.
                        if (tool.ToolType == VisualType.VTOOL.ToString() || tool.ToolType == VisualType.SAW.ToString())
                        {
                            if (directionFace == OperatePlaneFlags.ZX || directionFace == OperatePlaneFlags.ZY)
                            {
                                retTools.Add(tool);
                            }
                        }
                    }
                    // Under mode 2, only sawtooth cutters and saws go on; other types are skipped
                    // here.
                    if (paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (tool.ToolType != VisualType.SAWTOOTHCUTTER.ToString() && tool.ToolType != VisualType.SAW.ToString())
                        {
                            continue;
                        }
                        //AC符合
                        if (directionFace == OperatePlaneFlags.XZ || directionFace == OperatePlaneFlags.YZ)
                        {
                            retTools.Add(tool);
                        }
                    }
                }
            }
            return retTools;
        }

        /// <summary>
        /// Runs GetToolsForSlot and then lets station-appointed tool numbers by width, depth or
        /// both replace that result when any appointed tool is in availableTools.
        /// </summary>
        public static List<CTool> GetToolsForSlotBySet(List<CTool> availableTools, GlobalProcessParamUtil paramStation, OperatePlaneFlags slotface, OperatePlaneFlags obliqueFace, double slotwidth, double depth, bool IsHorX, double radius, CamObjectType sourcetype, double panelWidth, double panelLength, bool isSelectTool, bool isHypotenseuse = false, List<string> selectToolNos = null)
        {
            List<CTool> vailTools = GetToolsForSlot(availableTools, paramStation, slotface, obliqueFace, slotwidth, depth, IsHorX, radius, sourcetype, panelWidth: panelWidth, panelLength: panelLength, isSelectTool: isSelectTool, isHypotenseuse: isHypotenseuse, selectToolNos: selectToolNos);
            // When appointed tools may not be chosen automatically, they are removed from the
            // automatic result; the appointed rules below can still return them.
            if (!paramStation.IsAppointToolNoCanAuto)
            {
                vailTools.RemoveAll(o => paramStation.AppointToolNoList.Contains(o.Number));
            }
            // Mode 1 looks up appointed tools by exact slot width first.
            if (paramStation.AppointToolNoMode == 1)
            {
                if (paramStation.AppointToolNoBySlotWidthDic.ContainsKey(slotwidth))
                {
                    List<string> setToolNos = paramStation.AppointToolNoBySlotWidthDic[slotwidth];
                    // Appointed tools are taken from availableTools, so the face and size
                    // filtering done by GetToolsForSlot does not apply to them.
                    if (availableTools.Exists(o => setToolNos.Contains(o.Number)))
                    {
                        return availableTools.FindAll(o => setToolNos.Contains(o.Number));
                    }
                }
                else
                {
                    // With no exact width entry, width ranges are tried in list order; the first
                    // range that contains the width wins.
                    foreach (KeyValuePair<string, Tuple<double, double>> item in paramStation.AppointToolNoBySlotMinAndMaxWidthList)
                    {
                        // The range is widened by 0.1 on each side; for a range of 10 to 12, a
                        // width of 9.95 or 12.05 matches, while 9.9 and 12.1 do not.
                        if (slotwidth > item.Value.Item1 - 0.1 && slotwidth < item.Value.Item2 + 0.1)
                        {
                            return availableTools.FindAll(o => o.Number == item.Key);
                        }
                    }
                }
            }
            // Mode 2 looks up appointed tools by exact slot depth.
            if (paramStation.AppointToolNoMode == 2 && paramStation.AppointToolNoBySlotDepth.ContainsKey(depth))
            {
                List<string> setToolNos = paramStation.AppointToolNoBySlotDepth[depth];
                if (availableTools.Exists(o => setToolNos.Contains(o.Number)))
                {
                    return availableTools.FindAll(o => setToolNos.Contains(o.Number));
                }
            }
            // Mode 3 needs an entry whose depth and width both equal the slot's exactly.
            if (paramStation.AppointToolNoMode == 3 && paramStation.AppointToolNoBySlotWidthDepthDic.Exists(o => o.Depth == depth && o.Width == slotwidth))
            {
                // Every entry that matches gives its tool number, so one width and depth pair can
                // appoint several tools.
                List<string> setToolNos = paramStation.AppointToolNoBySlotWidthDepthDic.FindAll(o => o.Depth == depth && o.Width == slotwidth).Select(O => O.ToolNo).ToList();
                if (availableTools.Exists(o => setToolNos.Contains(o.Number)))
                {
                    return availableTools.FindAll(o => setToolNos.Contains(o.Number));
                }
            }
            // Reached when no mode applies, or when the mode's appointed tools are all absent from
            // availableTools.
            return vailTools;
        }

    }
}
