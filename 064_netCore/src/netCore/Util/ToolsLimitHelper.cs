/*
 * Drops candidate CTool entries whose cutting span would fall outside the machine's axis travel
 * limits, and provides two helpers: one for a Z upper limit and one that classifies a tool as a
 * side tool. GetDrillBagLimitY and GetDrillBagLimitZ map a drill bag name to its minus/plus limit
 * pair in an AxisTripLimitEntity. RemoveOutLimitYTools combines those pairs with tool offsets,
 * radii and safe distances, and on multi-head devices also checks the partner head.
 * RemoveOutLimitToolsForDoor does a similar X/Y check using offsets read from the Phoenix.G.Ch0
 * tool table. Both removers edit the caller's list in place and return how many tools they
 * removed.
 */
using DrillService;
using netCore.Model;
using netCore.netMap;
using netG;
using netHole;
using netHoleModel;
using netModel;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;

namespace netCore.Util
{
    public class ToolsLimitHelper
    {
 
        /// <summary>
        /// Returns the Y minus/plus limits of the named drill bag through minY/maxY (callers pass
        /// them as bottom, top). Enum.Parse is case-sensitive and throws on a null name or one that
        /// is neither a DrillTypeEnum member name nor a number.
        /// </summary>
        private static bool GetDrillBagLimitY(AxisTripLimitEntity tripLimit, string drillBagName, out double minY, out double maxY)
        {
            bool success = true;
            switch ((DrillTypeEnum)Enum.Parse(typeof(DrillTypeEnum), drillBagName))
            {
                case DrillTypeEnum.上钻头:
                    maxY = tripLimit.UpDrillYPlusLimit;
                    minY = tripLimit.UpDrillYMinusLimit;
                    break;
                case DrillTypeEnum.下钻头:
                    maxY = tripLimit.DownDrillYPlusLimit;
                    minY = tripLimit.DownDrillYMinusLimit;
                    break;
                case DrillTypeEnum.上钻头2:
                    maxY = tripLimit.UpDrill2YPlusLimit;
                    minY = tripLimit.UpDrill2YMinusLimit;
                    break;
                case DrillTypeEnum.下钻头2:
                    maxY = tripLimit.DownDrill2YPlusLimit;
                    minY = tripLimit.DownDrill2YMinusLimit;
                    break;
                // A numeric string that parses to an undefined value also lands here. No caller
                // checks the false result, so a tool on such a bag is checked against the range
                // 0..0 and is removed unless both span ends are exactly 0.
                case DrillTypeEnum.None:
                default:
                    maxY = 0.0;
                    minY = 0.0;
                    success = false;
                    break;
            }

            return success;
        }
        /// <summary>
        /// Z counterpart of GetDrillBagLimitY, with the same parsing rules and 0..0/false fallback.
        /// Output order is minZ then maxZ.
        /// </summary>
        private static bool GetDrillBagLimitZ(AxisTripLimitEntity tripLimit, string drillBagName, out double minZ, out double maxZ)
        {
            bool success = true;
            switch ((DrillTypeEnum)Enum.Parse(typeof(DrillTypeEnum), drillBagName))
            {
                case DrillTypeEnum.上钻头:
                    maxZ = tripLimit.UpDrillZPlusLimit;
                    minZ = tripLimit.UpDrillZMinusLimit;
                    break;
                case DrillTypeEnum.下钻头:
                    maxZ = tripLimit.DownDrillZPlusLimit;
                    minZ = tripLimit.DownDrillZMinusLimit;
                    break;
                case DrillTypeEnum.上钻头2:
                    maxZ = tripLimit.UpDrill2ZPlusLimit;
                    minZ = tripLimit.UpDrill2ZMinusLimit;
                    break;
                case DrillTypeEnum.下钻头2:
                    maxZ = tripLimit.DownDrill2ZPlusLimit;
                    minZ = tripLimit.DownDrill2ZMinusLimit;
                    break;
                case DrillTypeEnum.None:
                default:
                    maxZ = 0.0;
                    minZ = 0.0;
                    success = false;
                    break;
            }

            return success;
        }

        /// <summary>
        /// Removes in place every tool whose Y span (and Z span on 2A faces) does not fit its drill
        /// bag's travel. ymin/ymax is the machined span in board Y, and width is the board width
        /// used to detect board edges. A null list returns 0, but sixSideDrillGlobalParams is
        /// dereferenced without a check.
        /// </summary>
        public static int RemoveOutLimitYTools(List<CTool> tools, GlobalProcessParamUtil sixSideDrillGlobalParams, bool IsSidePressYLargerThanPawY,
            OperatePlaneFlags face, double ymin, double ymax, double width, double? zmin, double? zmax,
            CamObjectType selfObjType, CamObjectType sourceObjType)
        {
            int removeCount = 0;
            if (null == tools)
            {
                return removeCount;
            }

            double downZOff = sixSideDrillGlobalParams.DownDrillSafeDistance;
            double upZOff = sixSideDrillGlobalParams.UpDrillSafeDistance;
            double sMin = 0.0;
            double sMax = 0.0;
            AxisTripLimitEntity tripLimit = PhoenixHelper.GetLimitEntity(sixSideDrillGlobalParams, false);
            // Iterating backwards keeps RemoveAt from shifting entries that have not been visited
            // yet. Each removal is followed by continue so tools[i] is never read after it is
            // gone.
            for (int i = tools.Count - 1; i >= 0; i--)
            {
                // Z is checked only on 2A faces and only when both zmin and zmax are given.
                // Example: bag Z range -10..50 and ZOff 5 give -5..55, so with zmin 0 and zmax 60
                // the tool is removed because 60 > 55.
                if (face == OperatePlaneFlags.FrontAxis2A || face == OperatePlaneFlags.BackAxis2A)
                {
                    if(zmin!=null && zmax!=null)
                    {
                        double tz, bz;
                        GetDrillBagLimitZ(tripLimit, tools[i].DrillBagName, out bz, out tz);
                        double nbz = bz + tools[i].ZOff;
                        double ntz = tz + tools[i].ZOff;
                        if (zmin > ntz || zmin < nbz || zmax > ntz || zmax < nbz)
                        {
                            tools.RemoveAt(i);
                            removeCount++;
                            continue;
                        }
                    }
                }

                // Exactly one of tr and sr is non-zero. For a ball tool of diameter 6, tr=3 and
                // sr=0; for any other tool of diameter 6, tr=0 and sr=3.
                double tr = tools[i].ToolType == VisualType.VisualBall.ToString() ? tools[i].Diameter / 2 : 0;
                double sr = tools[i].ToolType == VisualType.VisualBall.ToString() ? 0 : tools[i].Diameter / 2;
                // face is the same for every tool in the call, so for a face not listed here sMin
                // and sMax stay 0.0 for all tools.
                switch (face)
                {
                    case OperatePlaneFlags.Right:
                        // Right extends the low end by SafeDist and the ball radius. Example: ymin
                        // 100, ymax 200, SafeDist 2, tr 3, YOff 10 gives sMin 105 and sMax 207.
                        sMin = ymin - tools[i].SafeDist - tr + tools[i].YOff;
                        sMax = ymax - tr + tools[i].YOff;
                        break;
                    case OperatePlaneFlags.Left:
                        // Left mirrors Right: the high end is extended by SafeDist plus the ball
                        // radius.
                        sMax = ymax + tools[i].SafeDist + tr + tools[i].YOff;
                        sMin = ymin + tr + tools[i].YOff;
                        break;
                    case OperatePlaneFlags.Front:
                    case OperatePlaneFlags.Back:
                    case OperatePlaneFlags.FrontAxis2A:
                    case OperatePlaneFlags.BackAxis2A:
                        // On front/back faces the span shrinks by the non-ball radius at both
                        // ends, and YOff is then added to both ends.
                        sMin = ymin + sr + tools[i].YOff;
                        sMax = ymax - sr + tools[i].YOff;
                        //开槽，需考虑坯料孔到板边的安全距离
                        double halfBrokenSkinThickness = 0;
                        // Only spindle tools with BrokenSkinStyle 1 to 4 have the span pushed past
                        // a board edge. Straight tool, diameter 6: extension 6.1+3 = 9.1. Ball
                        // tool, diameter 6, SafeDist 2: extension 3+2+0.1 = 5.1, since sr is 0.
                        if (ToolsUtil.IsSpindleTool(tools[i]))
                        {
                            if (sixSideDrillGlobalParams.BrokenSkinStyle == 1 ||
                                sixSideDrillGlobalParams.BrokenSkinStyle == 2 ||
                                sixSideDrillGlobalParams.BrokenSkinStyle == 3 ||
                                sixSideDrillGlobalParams.BrokenSkinStyle == 4)
                            {
                                halfBrokenSkinThickness = tools[i].Diameter + 0.1;
                                if (tools[i].ToolType == DrillService.VisualType.VisualBall.ToString())
                                {
                                    halfBrokenSkinThickness = tools[i].Diameter / 2 + tools[i].SafeDist + 0.1;
                                }
                                // The flag chooses the board's Y frame: 0..width when true,
                                // -width..0 when false. An end is extended only when it lies on
                                // the board edge in that frame.
                                if (IsSidePressYLargerThanPawY)
                                {
                                    if (GeoMathUtil.IsDoubleInPointEqual(ymin, 0))//该板对于侧推靠边机为上靠板边
                                        sMin -= (halfBrokenSkinThickness + sr);
                                    if (GeoMathUtil.IsDoubleInPointEqual(ymax, width))
                                        sMax += (halfBrokenSkinThickness + sr);
                                }
                                else
                                {
                                    if (GeoMathUtil.IsDoubleInPointEqual(ymin, -width))//该板对于侧推靠边机为下靠边
                                        sMin -= (halfBrokenSkinThickness + sr);
                                    if (GeoMathUtil.IsDoubleInPointEqual(ymax, 0))
                                        sMax += (halfBrokenSkinThickness + sr);
                                }
                            }
                        }
                        break;
                }
                double bly, tly;
                // Both ends of the span must lie inside [bly, tly] of the tool's own bag.
                GetDrillBagLimitY(tripLimit, tools[i].DrillBagName, out bly, out tly);
                if (sMin > tly || sMin < bly || sMax > tly || sMax < bly)
                {
                    tools.RemoveAt(i);
                    removeCount++;
                    continue;
                }
                else if (!sixSideDrillGlobalParams.IsSingleUpDrillDevice && !sixSideDrillGlobalParams.HasOnlyOneDrill)
                {
                    if (tools[i].DrillBagName == DrillTypeEnum.上钻头.ToString())//上钻头
                    {
                        string upDrill2 = DrillTypeEnum.上钻头2.ToString();
                        double bly2, tly2;
                        GetDrillBagLimitY(tripLimit, upDrill2, out bly2, out tly2);
                        double tMax = sMax - upZOff;
                        double tMin = sMin - upZOff;
                        if (tMax > tly2 || tMax < bly2 || tMin > tly2 || tMin < bly2)
                        {
                            tools.RemoveAt(i);
                            removeCount++;
                            continue;
                        }
                    }
                    else if (tools[i].DrillBagName == DrillTypeEnum.上钻头2.ToString())//上钻头2
                    {
                        string upDrill = DrillTypeEnum.上钻头.ToString();
                        double bly2, tly2;
                        GetDrillBagLimitY(tripLimit, upDrill, out bly2, out tly2);
                        double tMax = sMax + upZOff;
                        double tMin = sMin + upZOff;
                        if (tMax > tly2 || tMax < bly2 || tMin > tly2 || tMin < bly2)
                        {
                            tools.RemoveAt(i);
                            removeCount++;
                            continue;
                        }
                    }

                    // The down-head pair is checked the same way using downZOff, but only on
                    // double-down devices. These branches end the loop body, so no continue is
                    // needed after RemoveAt.
                    if (sixSideDrillGlobalParams.IsDoubleDownDrillDevice)
                    {
                        if (tools[i].DrillBagName == DrillTypeEnum.下钻头.ToString())//下钻头
                        {
                            string downDrill2 = DrillTypeEnum.下钻头2.ToString();
                            double bly2, tly2;
                            GetDrillBagLimitY(tripLimit, downDrill2, out bly2, out tly2);
                            double tMax = sMax - downZOff;
                            double tMin = sMin - downZOff;
                            if (tMax > tly2 || tMax < bly2 || tMin > tly2 || tMin < bly2)
                            {
                                tools.RemoveAt(i);
                                removeCount++;
                            }
                        }
                        else if (tools[i].DrillBagName == DrillTypeEnum.下钻头2.ToString())//下钻头2
                        {
                            string downDrill = DrillTypeEnum.下钻头.ToString();
                            double bly2, tly2;
                            GetDrillBagLimitY(tripLimit, downDrill, out bly2, out tly2);
                            double tMax = sMax + downZOff;
                            double tMin = sMin + downZOff;
                            if (tMax > tly2 || tMax < bly2 || tMin > tly2 || tMin < bly2)
                            {
                                tools.RemoveAt(i);
                                removeCount++;
                            }
                        }
                    }
                }
            }
            return removeCount;
        }

        /// <summary>
        /// Door variant. It checks the panel object's tool bounds against the X-plus clamp range
        /// and the up-drill Y range, each shifted by the tool's own offset from the controller tool
        /// table. It removes failing tools in place and returns the count; a null or empty list
        /// returns 0.
        /// </summary>
        public static int RemoveOutLimitToolsForDoor(List<CTool> tools, BaseCamObject panelobj, GlobalProcessParamUtil sixSideDrillGlobalParams,
            CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {

            int removeCount = 0;
            if (tools == null || tools.Count == 0)
            {
                return removeCount;
            }

            //门板数控打时一般不计算刀具长度及原点位置
            if (!sixSideDrillGlobalParams.IsAdsorptionMachine && DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
            {
                if (sixSideDrillGlobalParams.ToolMachineMaxDistance > 0)//兼容老的键值为-1
                {
                    if (PhoenixHelper.GetSwitchPress() == -1 || (PhoenixHelper.GetSwitchPress() > 0 && sixSideDrillGlobalParams.DoorWalletPressMinLenForSmall > 0))
                    {
                        return removeCount;
                    }
                }
            }
            // The operate plane is the same for every tool, so for a plane not listed in the
            // switch these raw bounds are used for every tool.
            double ymin = panelobj.YMinForTool;
            double ymax = panelobj.YMaxForTool;
            double xmin = panelobj.XMinForTool;
            double xmax = panelobj.XMaxForTool;
            //计算X轴可用最大最小值
            double xLeft = tripLimitEntity.XPlusClampXMinusLimit;
            double xRight = tripLimitEntity.XPlusClampXPlusLimit;

            double upMinY = tripLimitEntity.UpDrillYMinusLimit;
            double upMaxY = tripLimitEntity.UpDrillYPlusLimit;
            for (int i = tools.Count - 1; i >= 0; i--)
            {
                double minY;
                double maxY;
                minY = upMinY;
                maxY = upMaxY;

                // Offset entries 0, 1 and 2 are read as X, Y and Z. The tool table is indexed by
                // ShowNo, not by Number.
                double xOff = (double)Phoenix.G.Ch0.Tools[tools[i].ShowNo].Offset[0];
                double yOff = (double)Phoenix.G.Ch0.Tools[tools[i].ShowNo].Offset[1];
                double zOff = (double)Phoenix.G.Ch0.Tools[tools[i].ShowNo].Offset[2];

                // A tool on head 2 of this device type is checked against the 上钻头2 Y limits and
                // takes its Y/Z offsets from entries 4 and 5. The X offset still comes from entry
                // 0.
                if (sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.数控门板单钻带双山头铣 && PhoenixHelper.GetHeadIndexForDoorDoubleHead(sixSideDrillGlobalParams, tools[i].ShowNo) == 2)
                {
                    minY = tripLimitEntity.UpDrill2YMinusLimit;
                    maxY = tripLimitEntity.UpDrill2YPlusLimit;
                    yOff = (double)Phoenix.G.Ch0.Tools[tools[i].ShowNo].Offset[4];
                    zOff = (double)Phoenix.G.Ch0.Tools[tools[i].ShowNo].Offset[5];
                }

                // Subtracting the offset turns axis limits into the range the tool point can
                // reach. Example: clamp range -10..2500 with xOff 100 gives -110..2400.
                double sxLeft = xLeft - xOff;
                double sxRight = xRight - xOff;
                double tminY = minY - yOff;
                double tmaxY = maxY - yOff;
                //钻头安全距离不同，需要特殊处理
                double tr = tools[i].ToolType == VisualType.VisualBall.ToString() && !(tools[i].IsOblique) ? tools[i].Diameter / 2 : 0;
                double sr = tools[i].ToolType == VisualType.VisualBall.ToString() ? 0 : tools[i].Diameter / 2;

                switch (panelobj.OperatePlane)
                {
                    case OperatePlaneFlags.Right:
                        ymin = panelobj.YMinForTool - tools[i].SafeDist - tr;
                        ymax = panelobj.YMaxForTool - tr;
                        xmin = panelobj.XMinForTool + sr;
                        xmax = panelobj.XMaxForTool - sr;
                        break;
                    case OperatePlaneFlags.Left:
                        ymax = panelobj.YMaxForTool + tools[i].SafeDist + tr;
                        ymin = panelobj.YMinForTool + tr;
                        xmin = panelobj.XMinForTool + sr;
                        xmax = panelobj.XMaxForTool - sr;
                        break;
                    case OperatePlaneFlags.Front:
                        ymax = panelobj.YMaxForTool - sr;
                        ymin = panelobj.YMinForTool + sr;
                        // Front extends the X low end by SafeDist plus the ball radius; Back below
                        // extends the X high end.
                        xmin = panelobj.XMinForTool - tools[i].SafeDist - tr;
                        xmax = panelobj.XMaxForTool - tr;
                        break;
                    case OperatePlaneFlags.Back:
                        ymax = panelobj.YMaxForTool - sr;
                        ymin = panelobj.YMinForTool + sr;
                        xmin = panelobj.XMinForTool + tr;
                        xmax = panelobj.XMaxForTool + tools[i].SafeDist + tr;
                        break;
                    case OperatePlaneFlags.FrontAxis2A:
                    case OperatePlaneFlags.BackAxis2A:
                        ymin = panelobj.YMinForTool + sr;
                        ymax = panelobj.YMaxForTool - sr;
                        xmin = panelobj.XMinForTool + sr;
                        xmax = panelobj.XMaxForTool - sr;
                        //开槽，需考虑坯料孔到板边的安全距离
                        double halfBrokenSkinThickness = tools[i].Diameter + 0.1;//默认为直铣，取刀具直径即可
                        if (tools[i].ToolType == DrillService.VisualType.VisualBall.ToString())
                        {
                            //球头铣刀，取刀具半径+安全距离
                            halfBrokenSkinThickness = tools[i].Diameter / 2 + tools[i].SafeDist + 0.1;
                        }
                        if (GeoMathUtil.IsDoubleInPointEqual(panelobj.YMinForTool, panel.MinY))
                            ymin -= (halfBrokenSkinThickness + sr);
                        if (GeoMathUtil.IsDoubleInPointEqual(panelobj.YMaxForTool, panel.MaxY))
                            ymax += (halfBrokenSkinThickness + sr);
                        if (GeoMathUtil.IsDoubleInPointEqual(panelobj.XMinForTool, panel.MinX))
                            xmin -= (halfBrokenSkinThickness + sr);
                        if (GeoMathUtil.IsDoubleInPointEqual(panelobj.XMaxForTool, panel.MaxX))
                            xmax += (halfBrokenSkinThickness + sr);
                        break;
                }

                // All four span ends must lie inside both the shifted X range and the shifted Y
                // range.
                if (ymin > tmaxY || ymin < tminY || ymax > tmaxY || ymax < tminY ||
                    xmin > sxRight || xmin < sxLeft || xmax > sxRight || xmax < sxLeft)
                {
                    tools.RemoveAt(i);
                    removeCount++;
                }
            }
            return removeCount;
        }

        /// <summary>
        /// Returns the Z upper limit in work coordinates for the axis named Z2AxisID. workArea 1
        /// uses Ch0 with G54; any other value uses Ch1 with G55. Example: UpperLimit 150 and offset
        /// 20 give 130. An unknown axis name returns 0.
        /// </summary>
        public static double GetZPlusLimit(string Z2AxisID, int workArea)
        {
            double result = 0;
            var global = Phoenix.G;
            //workArea:0-单排钻；1-二轴
            var workCoor = workArea == 1 ? global.Ch0 : global.Ch1;
            //二轴取G54，排钻取G55
            var workOff = workArea == 1 ? workCoor.WorkCoor.G54 : workCoor.WorkCoor.G55;
            var axis = workCoor.Axes;

            List<string> axisNames = new List<string>();
            for (int i = 0; i < axis.Length; i++)
            {
                axisNames.Add(axis[i].Name);
            }

            // Exact, case-sensitive match that takes the first axis with that name. The same index
            // is used for OffsetEx, so the offsets must follow the axis order.
            int zaxis = axisNames.FindIndex(m => m == Z2AxisID);
            if (zaxis > -1)
            {
                //加上零偏
                result = (double)(workCoor.Axes[zaxis].UpperLimit - workOff.OffsetEx[zaxis]);
            }

            return result;
        }

        /// <summary>
        /// Looks up the first tool in CTool.Tools with the given Number; an unknown number returns
        /// false. The branch order decides the result: an up-vertical tool is never a side tool,
        /// even if it would also match a later branch. Any tool matching no branch is not a side
        /// tool.
        /// </summary>
        public static bool IsSideMillingToolOrOblique(String toolno)
        {
            bool isSideTool = false;
            if (CTool.Tools.Exists(o => o.Number == toolno))
            {
                CTool tool = CTool.Tools.Find(o => o.Number == toolno);
                if (null != tool)
                {
                    if (ToolsUtil.IsUpVerticalTool(tool))
                    {
                        isSideTool = false; 
                    }
                    else if (ToolsUtil.IsHorizontalTool(tool))
                    {
                        isSideTool = true;
                    }
                    else if (tool.IsOblique)
                    {
                        isSideTool = true;
                    }
                    else if (ToolsUtil.IsHorMillingTool(tool))
                    {
                        isSideTool = true;
                    }
                    else if (tool.ToolType == VisualType.VisualGrooveTool.ToString() || tool.ToolType == VisualType.StraightGroove.ToString())
                    {
                        isSideTool = true;
                    }
                    else if (tool.ToolType == VisualType.VisualBall.ToString())
                    {
                        isSideTool = false;
                    }
                    else if (tool.ToolType == VisualType.VisualMillingTool.ToString() || tool.ToolType.Contains("MILLING_TOOL"))
                    {
                        if (tool.OperatePlane == OperatePlaneFlags.FrontAxis2A)//上铣刀为向上打孔
                            isSideTool = false;
                        else
                            isSideTool = true;
                    }
                }
            }
            return isSideTool;
        }
    }
}
