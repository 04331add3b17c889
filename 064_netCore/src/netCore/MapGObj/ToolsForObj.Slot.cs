/*
 * Picks which of the given tools may cut a slot on a panel face and returns them in a new list, in
 * the same order as the input. GetToolsForSlot sends oblique slots on the up face to
 * GetSideSawTools, returns an empty list when ToolHasForbidden reports true, and otherwise filters
 * each tool by size, depth, forming-tool number lists and lock or lamello flags. A tool that
 * passes is then tested against a chain of face, orientation and rotation-mode rules. For slots
 * with an oblique face, IsInclinedSlotTool is asked first. Setting isSelectTool turns on extra
 * rules that depend on the station settings DownObjCanUseUpTool and IsSideObjChooseSideTool.
 */
using DrillService;
using netCore.Model;
using netModel;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MapGObj
{
    public partial class ToolsForObj
    {
        /// <summary>Callers of one version leave out isSelectTool: the machining check, not the tool choice.</summary>
        public static List<CTool> GetToolsForSlot(List<CTool> availableTools, GlobalProcessParamUtil paramStation, OperatePlaneFlags slotface, OperatePlaneFlags obliqueFace, double slotwidth, double depth, bool? IsHorX, double radius, CamObjectType sourcetype, double panelWidth, double panelLength)
        {
            // Forwards with isSelectTool false, so the select-mode rules stay off. isHypotenseuse
            // keeps its default false, and selectToolNos stays null, which puts no limit on
            // forming-tool numbers.
            return GetToolsForSlot(availableTools, paramStation, slotface, obliqueFace, slotwidth, depth, IsHorX, radius, sourcetype, panelWidth, panelLength, false);
        }

        /// <summary>
        /// 获取可用于加工的槽工具集合
        /// </summary>
        /// <param name="sourcetype">源头对象类型</param>
        /// <returns></returns>
        public static List<CTool> GetToolsForSlot(List<CTool> availableTools, GlobalProcessParamUtil paramStation, OperatePlaneFlags slotface, OperatePlaneFlags obliqueFace, double slotwidth, double depth, bool? IsHorX, double radius, CamObjectType sourcetype,double panelWidth,double panelLength,bool isSelectTool,bool isHypotenseuse=false, List<string> selectToolNos=null)
        {
            #region 过滤工具

            // An up-face slot with a non-empty oblique face skips all filtering below. Its result
            // comes from GetSideSawTools, called with the panel-edge object type, the fixed value
            // 45 and false. Because of this early return, any oblique slot that reaches the loop
            // has a face other than UP_FACE.
            if (slotface == OperatePlaneFlags.UP_FACE && obliqueFace != OperatePlaneFlags.EMPTY)
            {
                return GetSideSawTools(paramStation,CamObjectType.PANEL_EDGE, obliqueFace, slotface, slotwidth, availableTools, panelWidth, panelLength, 45, false);
            }
            List<CTool> tools=new List<CTool>();
           
            // When ToolHasForbidden reports true for this face, mode and panel size, the caller
            // gets an empty list, not null.
            if (ToolHasForbidden(isSelectTool,paramStation,slotface,panelWidth,panelLength))
            {
                return tools;
            }
            foreach (CTool t in availableTools)
            {
                // Only saws, milling types and the exact circle-slot type go on. Saws and milling
                // types are matched by substring, so any type name containing those constants also
                // passes. Everything else is dropped before the costlier checks.
                if (!t.ToolType.Contains(EquipModel.SAW) && !t.ToolType.Contains(EquipModel.MILLING_TOOL) && t.ToolType != VisualType.CIRCLE_SLOT.ToString())
                    continue;//提高效率
                // A saw is rejected when its blade is thinner than 0.1, thicker than the slot
                // width plus 0.1, too shallow for the depth, or when the slot has any radius. For
                // a slot width of 6, a 6.05 blade passes and a 6.2 blade fails.
                if (t.ToolType.Contains(EquipModel.SAW) && ((t.SawThickness < 0.1 || t.SawThickness > slotwidth + 0.1) || t.MachingDepth < depth||radius>0))
                    continue;
                // Milling and circle-slot tools must fit the slot width within 0.1 and reach the
                // depth. For a rounded slot, the diameter must also be at most twice the radius
                // plus 0.1. With radius 5 and slot width 12, a 10.05 diameter passes, while 10.2
                // fails the radius test even though it fits the width.
                if ((t.ToolType.Contains(EquipModel.MILLING_TOOL) || t.ToolType == VisualType.CIRCLE_SLOT.ToString()) && (t.Diameter > slotwidth + 0.1 || t.MachingDepth < depth||(radius>0 &&t.Diameter>radius*2+0.1)))
                { //取消0.5易挤占 

                    continue;
                }
                // A forming tool must pass two number checks. In normal mode, a non-null
                // selectToolNos must contain its number; a null list sets no limit. The station
                // must also list the number: the straightener list for KZ side milling, the slot
                // list for every other source type.
                if (t.IsFormingTool)
                {
                    if (!isSelectTool && selectToolNos != null && !selectToolNos.Contains(t.Number))
                        continue;

                    if (sourcetype==CamObjectType.KZ_SIDE_MILLING)
                    {
                        if(!paramStation.FormingToolsForStreighterner.Contains(t.Number))
                            continue;
                    }
                    else if (!paramStation.FormingToolsForSlot.Contains(t.Number))
                        continue;
                }
                if (t.IsForLamello || t.IsLock) continue;//排除驳结槽丶锁止工具
                // Comparing IsHorX == true turns a null orientation into false for the inclined
                // check. A tool that IsInclinedSlotTool rejects is not dropped here; it falls
                // through to the ordinary face rules below.
                if (obliqueFace != OperatePlaneFlags.EMPTY)
                {
                    //设备使用非角度加工设备且非斜面工具
                    if (paramStation.DeviceTypeAll != netG.DeviceTypeEnum.ROTATINGDRILL && !t.IsOblique)
                        continue;
                    if (IsInclinedSlotTool(paramStation, t, slotface, obliqueFace, slotwidth, depth, IsHorX == true, radius, sourcetype, panelWidth, panelLength, isSelectTool, isHypotenseuse, selectToolNos))
                    {
                        tools.Add(t);
                        continue;
                    }
                    
                }

                // A straight plain milling tool is added for any of the four side faces, but with
                // no continue, so the rules below still run for the same tool. Most other adding
                // rules end with continue, so the first one that matches ends the tests for that
                // tool.
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() )
                {
                    if (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.A_FACE || slotface == OperatePlaneFlags.B_FACE)
                    {
                        if(!t.IsOblique)
                            tools.Add(t);
                    }
                }

               
                //AB轴c轴为0°角度--设备为AB轴单方向旋转设备
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 1 && slotface == OperatePlaneFlags.UP_FACE)
                {
                    if ((IsHorX ?? false) && !t.IsOblique)
                    { 
                        tools.Add(t);
                        continue;
                    }
                }
                //AB轴c轴为0°角度--设备为类型铣端面(isSelectTool 选择刀模式下过滤工具 为false时过滤一部ab轴的工具是否在添加)
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 1)
                {
                    if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE)
                    {
                            //设备为AB轴单方向旋转设备且是横向加工
                        if ((IsHorX??false) && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }
                    }

                }
                #region 侧面对象 需要加入侧面 2018-03-28  
                //AB轴c轴为0°角度--设备为AB轴单方向旋转设备且是横向加工
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 1)
                {
                    if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                    {
                            if (slotface == OperatePlaneFlags.UP_FACE || (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE))
                            {
                                if (!t.IsOblique)
                                {
                                    tools.Add(t);
                                    continue;
                                }
                            }

                    }
                }
                #endregion
             
                //AB轴c轴为0°角度--设备为B轴单方向旋转设备
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 2 && slotface == OperatePlaneFlags.UP_FACE)
                {
                    if (IsHorX == false && !t.IsOblique)
                    {
                        tools.Add(t);
                        continue;
                    }
                }

                // Mode 2 version of down-face borrowing. It has the same select-mode and station
                // conditions as the mode 1 rule, with IsHorX exactly false.
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 2)
                {
                    if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE)
                    { //设备为AB轴单方向旋转设备且是横向加工
                        if (IsHorX == false && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }
                    }

                }
                #region 侧面对象 需要加入侧面 2018-03-28  
                // Mode 2 version of the side-tool choosing rule; like the mode 1 rule, it ignores
                // orientation.
                if (t.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 2)
                {
                    if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                    {
                            if (slotface == OperatePlaneFlags.UP_FACE || (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE))
                            {
                                if (!t.IsOblique)
                                {
                                    tools.Add(t);
                                    continue;
                                }
                            }

                    }
                }
                #endregion
                //C 轴为0°时, 横向加工的工具,(XA类型) 添加到大面加工工具中
                if (t.ToolType == VisualType.MILLING_TOOL_XA.ToString() && IsHorX == true)
                {
                    if (slotface == OperatePlaneFlags.UP_FACE && !t.IsOblique)
                    {
                        tools.Add(t);
                        continue;
                    }
                }
                //C 轴为0°时, 横向加工的工具,(YA类型) 添加到大面加工工具中
                if (t.ToolType == VisualType.MILLING_TOOL_YA.ToString() && IsHorX==false)
                {
                    if (slotface == OperatePlaneFlags.UP_FACE && !t.IsOblique)
                    {
                        tools.Add(t);
                        continue;
                    }
                }

                //一轴零点在设备零点面时
                //加工面是大面侧面时可使用工具
                if (t.ToolType == VisualType.MILLING_TOOL_XA.ToString() || t.ToolType == VisualType.MILLING_TOOL_YA.ToString())
                {
                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(t.Number) && slotface == OperatePlaneFlags.UP_FACE && !t.IsOblique)
                    {
                        tools.Add(t);
                        continue;
                    }
                }
                // Set once the angle test below has judged the tool. It then blocks three later
                // rules that would otherwise accept the tool another way.
                bool checkedByAngle = false;
                //一轴零点在设备零点面时
                //加工面是加工面是正反面时，C=0可使用工具
                if (t.ToolType == VisualType.MILLING_TOOL_XA.ToString() || t.ToolType == VisualType.MILLING_TOOL_YA.ToString())
                {
                    // The angle test needs entries in both dictionaries and skips down-face slots;
                    // it does not look at IsOblique. The up face uses a C angle of 0 and every
                    // other face uses 90. GetABToolAngle combines the tool's stored value with
                    // that angle, and the result is checked against the tool's inclusive range, so
                    // a range of 0 to 90 accepts exactly 0 and exactly 90. No continue follows, so
                    // later rules that ignore checkedByAngle can still add the tool.
                    if (slotface!=OperatePlaneFlags.DOWN_FACE && paramStation.AxisCFaceInZeroDic.ContainsKey(t.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(t.Number))
                    {
                        double ca = 90;
                        if (slotface == OperatePlaneFlags.UP_FACE)
                            ca = 0;
                        double degreeA = GetABToolAngle(paramStation.AxisCFaceInZeroDic[t.Number], ca);
                        if (paramStation.AxisABAngelRangeDic[t.Number].Min <= degreeA && paramStation.AxisABAngelRangeDic[t.Number].Max >=degreeA)
                        {
                            tools.Add(t);
                        }
                        checkedByAngle = true;
                    }
                }

                // Default rule for straight milling and circle-slot tools: the tool's own plane
                // must equal the slot face. With side-tool choosing in select mode, any side-face
                // tool may also serve any side-face slot.
                if (!checkedByAngle && !t.IsOblique)
                {
                    if (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL))
                    {
                        if (t.OperatePlane == slotface ||
                            //选择刀并且侧面对象加侧面
                      (isSelectTool && paramStation.IsSideObjChooseSideTool &&
                    (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.A_FACE ||
                    slotface == OperatePlaneFlags.B_FACE) && (t.OperatePlane == OperatePlaneFlags.L_FACE || t.OperatePlane == OperatePlaneFlags.F_FACE ||
                    t.OperatePlane == OperatePlaneFlags.A_FACE || t.OperatePlane == OperatePlaneFlags.B_FACE)))

                        {
                            tools.Add(t);
                            continue;
                        }
                    }
                }
                
                // Tools listed in AxisCFaceInZeroDic may move between side faces without the
                // select-mode setting. This rule does not check IsOblique, so an oblique tool on a
                // side plane can be accepted here.
                if (!checkedByAngle && (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL)))
                {
                   
                        //C 轴为0°时, 横向加工的工具,添加到大面加工工具中
                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(t.Number))
                    {
                        if (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.A_FACE ||
                            slotface == OperatePlaneFlags.B_FACE)
                        {
                            //如果工具的类型是横向铣刀且操作类型是横向，那这个工具算是大面铣刀列表中
                            if (t.OperatePlane == OperatePlaneFlags.L_FACE || t.OperatePlane == OperatePlaneFlags.F_FACE || t.OperatePlane == OperatePlaneFlags.A_FACE ||
                                t.OperatePlane == OperatePlaneFlags.B_FACE)
                            {
                                tools.Add(t);
                                continue;
                            }
                        }
                    }
                }
                #region 反面

                //加工面是反面时可使用工具
                if (t.ToolType == VisualType.MILLING_TOOL_XA.ToString())
                {
                    if (IsHorX == true)
                    {
                        if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }
                    }
                }
                if (t.ToolType == VisualType.MILLING_TOOL_YA.ToString())
                {
                    if (IsHorX == false)
                    {
                        if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }
                    }
                }
                //加工面是加工面是正反面时
                if (t.ToolType == VisualType.MILLING_TOOL_XA.ToString() || t.ToolType == VisualType.MILLING_TOOL_YA.ToString())
                {
                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(t.Number)  )
                    {
                        if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }

                    }
                }
                //C 轴为0°时, 横向加工的工具,添加到小面加工工具中
                if (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL))
                {
                    //C 轴为0°时, 横向加工的工具,添加到大面加工工具中
                    if (t.OperatePlane == OperatePlaneFlags.UP_FACE)
                    {
                        if (isSelectTool && paramStation.DownObjCanUseUpTool && slotface == OperatePlaneFlags.DOWN_FACE && !t.IsOblique)
                        {
                            tools.Add(t);
                            continue;
                        }
                    }
                }
                //C 轴为0°时, 横向加工的工具,添加到小面加工工具中
                if (!checkedByAngle && (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL)))
                {
                    if (t.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if ( slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE)
                        {
                            if (!t.IsOblique)
                            {
                                tools.Add(t);
                                continue;
                            }
                        }
                       
                    }
                }
                //C 轴为0°时, 横向加工的工具,添加到侧面大面加工工具中 2018-03-28
                if (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL))
                {
                    //C 轴为0°时, 横向加工的工具,添加到大面加工工具中
                    if (t.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                    {
                        if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            if (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.A_FACE ||
                                  slotface == OperatePlaneFlags.B_FACE)
                            {
                                if (!t.IsOblique)
                                {
                                    tools.Add(t);
                                    continue;
                                }
                            }
                        }
                    }
                }
                //C 轴为0°时, 横向加工的工具,添加到小面加工工具中
                if (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL))
                {
                    if (t.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (slotface == OperatePlaneFlags.A_FACE || slotface == OperatePlaneFlags.B_FACE)
                        {
                            if (!t.IsOblique)
                            {
                                tools.Add(t);
                                continue;
                            }
                        }
                    }
                }
                //C 轴为0°时, 横向加工的工具,添加到侧面大面加工工具中2018-03-28
                if (t.ToolType == VisualType.CIRCLE_SLOT.ToString() || t.ToolType.Contains(EquipModel.MILLING_TOOL))
                {
                    if (t.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                    {
                        if (isSelectTool && paramStation.IsSideObjChooseSideTool)
                        {
                            if (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.A_FACE ||
                                  slotface == OperatePlaneFlags.B_FACE)
                            {
                                if (!t.IsOblique)
                                {
                                    tools.Add(t);
                                }
                            }
                        }
                    }
                }
                
                #endregion
            }
            #endregion
            // The list may be empty. Tools are only appended, so the order follows availableTools.
            return tools;
        }




        /// <summary>
        /// 根据工具与对象的关系，判断工具是否能用于加工斜角槽
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="toolEntity"></param>
        /// <param name="slotface"></param>
        /// <param name="obliqueFace"></param>
        /// <param name="slotwidth"></param>
        /// <param name="depth"></param>
        /// <param name="IsHorX"></param>
        /// <param name="radius"></param>
        /// <param name="sourcetype"></param>
        /// <param name="panelWidth"></param>
        /// <param name="panelLength"></param>
        /// <param name="isSelectToolMode"></param>
        /// <param name="selectToolNos">选择刀集合</param>
        /// <returns></returns>
        private static bool IsInclinedSlotTool(GlobalProcessParamUtil paramStation, CTool toolEntity, OperatePlaneFlags slotface, OperatePlaneFlags obliqueFace, double slotwidth, double depth, bool IsHorX, double radius, CamObjectType sourcetype, double panelWidth, double panelLength, bool isSelectToolMode,bool ishypotenuse, List<string> selectToolNos = null)
        {
            // GetToolsForSlot calls this only when obliqueFace is not EMPTY, so from that call
            // every isobl test below passes.
            bool isobl=obliqueFace!=OperatePlaneFlags.EMPTY;//是否斜面

            bool isbian = slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE ;//是左右面

            // degreeB comes from GetLamelloToolRTCPAngleB for this face and tool and is compared
            // in two of the range checks below. Each rule below returns true at its first match.
            // false comes only when none matches.
            double degreeB = GetLamelloToolRTCPAngleB(isobl,slotface,paramStation,toolEntity);
            // An oblique plain milling tool not listed in AxisCFaceInZeroDic qualifies when it has
            // no plane of its own or its plane is the slot face.
            if (toolEntity.ToolType == VisualType.MILLING_TOOL.ToString() && !paramStation.AxisCFaceInZeroDic.ContainsKey(toolEntity.Number))
            {
                if (toolEntity.OperatePlane == OperatePlaneFlags.EMPTY || toolEntity.OperatePlane == slotface)
                {
                    if (isobl && toolEntity.IsOblique)
                    {
                        return true;
                    }
                }
            }
            //AB轴c轴为0°角度--设备为AB轴单方向旋转设备
            if (toolEntity.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 1)
            {
                if (slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.F_FACE)
                {
                    if (isobl )
                    {
                        return true;
                    }
                }
            }
            //AB轴c轴为0°角度--设备为B轴单方向旋转设备
            if (toolEntity.ToolType == VisualType.MILLING_TOOL.ToString() && paramStation.AxisABOnlyRotateTool == 2)
            {
                if (slotface == OperatePlaneFlags.A_FACE || slotface == OperatePlaneFlags.B_FACE)
                {
                    if (isobl )
                    {
                        return true;
                    }
                }
            }

            #region 侧面对象 需要加入侧面 2018-03-28  端面也可以加入到侧面加工或者侧面斜端面加工
            // With side-tool choosing in select mode and either rotation mode, a plain milling
            // tool qualifies on all four side faces.
            if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
            {
                if (toolEntity.ToolType == VisualType.MILLING_TOOL.ToString())
                {
                    if (paramStation.AxisABOnlyRotateTool == 2 || paramStation.AxisABOnlyRotateTool == 1)
                    {
                        
                            if (slotface == OperatePlaneFlags.A_FACE || slotface == OperatePlaneFlags.B_FACE || slotface == OperatePlaneFlags.L_FACE ||
                                  slotface == OperatePlaneFlags.F_FACE)
                            {
                                if (isobl )
                                {
                                    return true;
                                }
                            }
                    }
                }
            }
            #endregion


            // An oblique XA or YA tool with entries in both dictionaries qualifies in two cases.
            // If ishypotenuse is set, it passes without an angle check. Otherwise degreeB must lie
            // in its inclusive range: for a range of -10 to 45, a degreeB of 45 passes and 45.5
            // fails.
            if (toolEntity.ToolType == VisualType.MILLING_TOOL_XA.ToString() || toolEntity.ToolType == VisualType.MILLING_TOOL_YA.ToString())
            {
                if (isobl && toolEntity.IsOblique)
                {
                    if (paramStation.AxisCFaceInZeroDic.ContainsKey(toolEntity.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(toolEntity.Number))
                    {
                        bool isA = false;
                        if (ishypotenuse)
                        {
                            isA = true;
                        }
                        else isA = paramStation.AxisABAngelRangeDic[toolEntity.Number].Min <= degreeB && paramStation.AxisABAngelRangeDic[toolEntity.Number].Max >= degreeB;
                        if (isA)
                        {
                            return true;
                        }
                    }
                }
            }

            // Any milling variant whose type name contains MILLING_TOOL_ and which is not in
            // AxisCFaceInZeroDic qualifies when it is oblique and its plane equals the slot face.
            if (toolEntity.ToolType.Contains("MILLING_TOOL_") && !paramStation.AxisCFaceInZeroDic.ContainsKey(toolEntity.Number) && slotface == toolEntity.OperatePlane)
            {
                if (isobl && toolEntity.IsOblique)
                {
                    return true;
                }
            }
            
            // The broader milling and circle-slot group uses the same degreeB range check, but
            // without the ishypotenuse shortcut.
            if (toolEntity.ToolType == VisualType.CIRCLE_SLOT.ToString() || toolEntity.ToolType.Contains(EquipModel.MILLING_TOOL))
            {
                if (isobl && toolEntity.IsOblique && paramStation.AxisCFaceInZeroDic.ContainsKey(toolEntity.Number) && paramStation.AxisABAngelRangeDic.ContainsKey(toolEntity.Number))
                {
                    if (paramStation.AxisABAngelRangeDic[toolEntity.Number].Min <= degreeB && paramStation.AxisABAngelRangeDic[toolEntity.Number].Max >= degreeB)
                    {
                        return true;
                    }

                }
            }
            #region 侧面对象 需要加入侧面 2018-03-28  端面也可以加入到侧面加工或者侧面斜端面加工
            // This rule checks no tool type. In select mode with side-tool choosing, any oblique
            // tool whose plane is a side face qualifies for a side-face slot.
            if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
            {
                    if (slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.A_FACE ||
                          slotface == OperatePlaneFlags.B_FACE)
                    {
                    if (toolEntity.OperatePlane == OperatePlaneFlags.F_FACE || toolEntity.OperatePlane == OperatePlaneFlags.L_FACE || toolEntity.OperatePlane == OperatePlaneFlags.A_FACE ||
                          toolEntity.OperatePlane == OperatePlaneFlags.B_FACE)
                    {
                        if (isobl && toolEntity.IsOblique)
                        {
                            return true;
                        }
                    }

                }
            }
            #endregion
            // These two rules compare the type with EquipModel.MILLING_TOOL by equality, not
            // substring, and accept only straight up-face tools. Mode 1 covers L or F slots here;
            // the next rule covers A or B slots in mode 2.
            if (toolEntity.ToolType == VisualType.CIRCLE_SLOT.ToString() || toolEntity.ToolType == EquipModel.MILLING_TOOL )
            {
                if (toolEntity.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                {
                    if (slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.L_FACE)
                    {
                        if (!toolEntity.IsOblique)
                        {
                            return true;
                        }
                    }
                }
            }
            if (toolEntity.ToolType == VisualType.CIRCLE_SLOT.ToString() || toolEntity.ToolType == EquipModel.MILLING_TOOL )
            {
                if (toolEntity.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                {
                    if (slotface == OperatePlaneFlags.A_FACE || slotface == OperatePlaneFlags.B_FACE)
                    {
                        if (!toolEntity.IsOblique)
                        {
                            return true;
                        }
                    }
                }
            }
            #region 侧面对象 需要加入侧面 2018-03-28  端面也可以加入到侧面加工或者侧面斜端面加工
            // The last two rules extend straight up-face tools to all four side faces in select
            // mode with side-tool choosing. They match the type by substring.
            if (toolEntity.ToolType == VisualType.CIRCLE_SLOT.ToString() || toolEntity.ToolType.Contains(EquipModel.MILLING_TOOL))
            {
                if (toolEntity.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 1)
                {
                    if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
                    {
                        if (slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.A_FACE ||
                                  slotface == OperatePlaneFlags.B_FACE)
                        {
                            if (!toolEntity.IsOblique)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            if (toolEntity.ToolType == VisualType.CIRCLE_SLOT.ToString() || toolEntity.ToolType.Contains(EquipModel.MILLING_TOOL) )
            {
                if (toolEntity.OperatePlane == OperatePlaneFlags.UP_FACE && paramStation.AxisABOnlyRotateTool == 2)
                {
                    if (isSelectToolMode && paramStation.IsSideObjChooseSideTool)
                    {
                        if (slotface == OperatePlaneFlags.F_FACE || slotface == OperatePlaneFlags.L_FACE || slotface == OperatePlaneFlags.A_FACE ||
                                  slotface == OperatePlaneFlags.B_FACE)
                        {
                            if (!toolEntity.IsOblique)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            #endregion


            // Returning false does not drop the tool: GetToolsForSlot goes on to its ordinary face
            // rules.
            return false;
        }

    }
}
