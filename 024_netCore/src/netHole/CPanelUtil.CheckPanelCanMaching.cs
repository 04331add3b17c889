/*
 * Static helpers that check whether a panel can be machined on the station described by a
 * GlobalProcessParamUtil, and prepare the panel for output. PreOperate moves holes and slots that
 * the station will not output out of the panel, by plane, depth, diameter or width. It adds
 * contour and outline millings, then replaces paramStation.UnProcessedSunkenPoints with points
 * derived from the removed holes and slots. The two public checks test positioning, U-paw
 * parameters, board size and tool-handle settings, put a localized reason in errormsg, and succeed
 * only if errormsg is still null or empty at the end. CanPaw decides whether a short panel's
 * back-face features still allow clamping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netG;
using netCore;
using netCore.netMap;
using netCore.Model;
using netToolLib;
using netHoleModel;
using Obledex.Phoenix.Localization;
using netUI;
using netDxf;
namespace netHole
{
    /// <summary>
    /// 板件帮助类
    /// </summary>
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 是否能打板子反面上的易碎的柱塞孔和槽
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramstation"></param>
        /// <returns></returns>
        private static bool CanPaw(CBasePanel panel, List<CBaseMilling> millings,  List<CBaseSlot> slots, List<CBaseHole> holes, List<CBaseLamello> lamellos, List<CBaseLock> locks,
            GlobalProcessParamUtil paramstation)
        {
            // ydown and yup are two Y limits from GetSDrillAvoidCoor. The hole test below uses yup
            // when a support plate zone applies to the hole, and ydown otherwise.
            double ydown = CommonHelper.GetSDrillAvoidCoor(paramstation, false);
            double yup = CommonHelper.GetSDrillAvoidCoor(paramstation, true);
           
            // Only panels shorter than 500 are examined; any other length falls through to return
            // true. Inside this block, any back-face (反_背) milling or slot rejects the panel at
            // once.
            if (panel.Length < 500)
            {
                if (millings.Count > 0)
                {
                    if (millings.Where(o => o.OperatePlane ==  OperatePlaneFlags.反_背).Count() > 0)
                    {
                        return false;
                    }
                }
                if (slots.Count > 0)
                {
                    if (slots.Where(o => o.OperatePlane ==  OperatePlaneFlags.反_背).Count() > 0)
                    {
                        return false;
                    }
                }
                // Back holes are judged only when DownPalletType is 0, and this block always
                // returns, so lamellos and locks are not examined afterwards. With any other
                // pallet type, holes are ignored and the lamello and lock checks still run.
                if (holes.Count > 0 && paramstation.DownPalletType == 0)
                {
                    IEnumerable<CBaseHole> itemHoless = holes.Where(o => o.OperatePlane ==  OperatePlaneFlags.反_背);
                    // Each back hole raises CanPawCount at most once, because every successful
                    // test breaks out of the tool loop.
                    int CanPawCount = 0;
                    foreach (CBaseHole itemHole in itemHoless)
                    {
                        bool haveSupportPlate = false;
                        // Candidates are tools on the hole's plane whose diameter differs by less
                        // than 0.1, so a 5.0 hole matches tools strictly between 4.9 and 5.1.
                        // FindAll builds a new list, so the RemoveAll calls below leave
                        // CTool.Tools untouched.
                        List<CTool> tmpTools = CTool.Tools.FindAll(t => t.OperatePlane == itemHole.OperatePlane && Math.Abs(t.Diameter - itemHole.Diameter) < 0.1);
                        // Support plate zones apply only when the need flag is set, the plate
                        // length is positive, and both start and stop codes are non-empty.
                        // Otherwise haveSupportPlate stays false and all candidate tools remain.
                        if (paramstation.DownSupportPlateNeed
                            && paramstation.DownSupportPlateLen > 0
                            && !string.IsNullOrEmpty(paramstation.DownSupportPlateStartCode)
                            && !string.IsNullOrEmpty(paramstation.DownSupportPlateStopCode))
                        {
                            // Positive side: YMin below DistanceA keeps only tools listed in
                            // DownSupportPlateToolsList. YMin from DistanceA up to SafeDistance
                            // removes those listed tools. Beyond that, no zone applies. Example:
                            // DistanceA 30, SafeDistance 80 and YMin 50 give the second zone, so
                            // listed tools are dropped.
                            if (paramstation.IsSidePressYLargerThanPawY)
                            {
                                //靠近pawY+边界，但未加工板上的安全距离板
                                if (itemHole.YMin < paramstation.DownSupportPlateDistanceA)
                                {
                                    haveSupportPlate = true;
                                    //只能用安全距离板的刀路面
                                    tmpTools.RemoveAll(o => !paramstation.DownSupportPlateToolsList.Contains(o.Number));
                                }
                                else if (itemHole.YMin < paramstation.DownSupportPlateSafeDistance)//加工点，安全距离板之间的
                                {
                                    haveSupportPlate = true;
                                    //不能用安全距离板的刀路面
                                    tmpTools.RemoveAll(o => paramstation.DownSupportPlateToolsList.Contains(o.Number));
                                }
                            }
                            else if (!paramstation.IsSidePressYLargerThanPawY)
                            {
                                //靠近pawY-边界，但未加工板上的安全距离板
                                if (itemHole.YMax > -paramstation.DownSupportPlateDistanceA)
                                {
                                    // Mirrored negative side: YMax is compared with the negated
                                    // distances. With DistanceA 30 and SafeDistance 80, YMax -10
                                    // is above -30 and keeps only listed tools, while YMax -50
                                    // falls between -80 and -30 and excludes them.
                                    haveSupportPlate = true;
                                    //只能用安全距离板的刀路面
                                    tmpTools.RemoveAll(o => !paramstation.DownSupportPlateToolsList.Contains(o.Number));
                                }
                                else if (itemHole.YMax > -paramstation.DownSupportPlateSafeDistance) //加工点，安全距离板之间的
                                {
                                    haveSupportPlate = true;
                                    //不能用安全距离板的刀路面
                                    tmpTools.RemoveAll(o => paramstation.DownSupportPlateToolsList.Contains(o.Number));
                                }
                            }
                        }

                        //1优先YOff大的刀，2如果不能打就试其它刀
                        tmpTools = paramstation.IsSidePressYLargerThanPawY ? tmpTools.OrderByDescending(t => t.YOff).ToList() : tmpTools.OrderBy(t => t.YOff).ToList();
                        // The tools were sorted so that the largest YOff is tried first when
                        // IsSidePressYLargerThanPawY is set, and the smallest otherwise. The first
                        // tool that passes ends the search for this hole.
                        foreach (CTool targetTool in tmpTools)
                        {
                            if (targetTool.OperatePlane == itemHole.OperatePlane)
                            {
                                // The reference tool is looked up by SDrillPlusPawDownXToolNo
                                // within the candidate's drill bag. If none is found, this
                                // candidate is skipped and cannot make the hole pass.
                                CTool sdanwei = ToolsUtil.GetReferenceTool(paramstation.SDrillPlusPawDownXToolNo, targetTool.DrillBagName) as CTool;
                                if (sdanwei != null)
                                {
                                    // holeY is the hole centre shifted by the tool's YOff. It
                                    // passes if it lies beyond the chosen limit in the side-press
                                    // direction. Example: centre Y 40, YOff 15, ydown 50 with the
                                    // flag set gives 55 > 50, so the hole counts.
                                    double holeY = itemHole.CenterPoint.Y + targetTool.YOff;
                                    if (haveSupportPlate)
                                    {
                                        if (paramstation.IsSidePressYLargerThanPawY && holeY > yup)
                                        {
                                            CanPawCount++;
                                            break;
                                        }
                                        else if (!paramstation.IsSidePressYLargerThanPawY && holeY < yup)
                                        {
                                            CanPawCount++;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Without a support plate zone, ydown is the limit in both
                                        // directions. A hole failing its Y test still gets the X
                                        // test below.
                                        if (paramstation.IsSidePressYLargerThanPawY && holeY > ydown)
                                        {
                                            CanPawCount++;
                                            break;
                                        }
                                        else if (!paramstation.IsSidePressYLargerThanPawY && holeY < ydown)
                                        {
                                            CanPawCount++;
                                            break;
                                        }
                                    }
                                    
                                    
                                    // ydis is the candidate's X offset relative to the reference
                                    // tool. It shifts the hole's clearance windows, together with
                                    // the up and down X safe distances.
                                    var ydis = targetTool.XOff - sdanwei.XOff;
                                    double a1 = itemHole.CenterPoint.X + paramstation.SDrillPawUpXSafeDistance - ydis;
                                    double b1 = itemHole.CenterPoint.X - (paramstation.SDrillPawDownXSafeDistance + ydis);


                                    // minx1 and maxx1 are the lengths left on each side of the
                                    // shifted hole. Example: Length 400, centre X -100, both safe
                                    // distances 20, ydis 0 give a1 -80, so minx1 is 80, and b1
                                    // -120, so maxx1 is 280.
                                    double minx1 = -a1;
                                    double maxx1 = b1 + panel.Length;

                                    // && binds tighter than ||. The hole passes if either side
                                    // exceeds MinSinglePawLength, or if both sides exceed
                                    // PawMinLengthAtBoard. In the example, MinSinglePawLength 150
                                    // passes through maxx1 280.
                                    if (minx1 > paramstation.MinSinglePawLength
                                        || maxx1 > paramstation.MinSinglePawLength
                                        || minx1 > paramstation.PawMinLengthAtBoard
                                        && maxx1 > paramstation.PawMinLengthAtBoard)
                                    {
                                        CanPawCount++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Every back hole must pass for the panel to be accepted. With no back holes,
                    // 0 equals 0 and the result is true.
                    if (CanPawCount == itemHoless.Count())
                    {
                        return true;
                    }
                    return false;
                }
                // Lamellos and locks are reached only when the hole block was skipped. Any
                // back-face lamello or lock rejects the panel.
                if (lamellos.Count > 0)
                {
                    if (lamellos.Where(o => o.OperatePlane ==  OperatePlaneFlags.反_背).Count() > 0)
                    {
                        return false;
                    }
                }
                if (locks.Count > 0)
                {
                    if (locks.Where(o => o.OperatePlane ==  OperatePlaneFlags.反_背).Count() > 0)
                    {
                        return false;
                    }
                }
            }

            // Panels of length 500 or more, and short panels with no blocking back-face feature,
            // are accepted.
            return true;
        }
      

        /// <summary>
        /// 预处理(板件，输出指定的孔，槽，映射)
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        public static void PreOperate(GlobalProcessParamUtil paramStation, CBasePanel panel, bool getoutshapemilling = true)
        {
            // tmpHoles gathers every hole taken off the panel. Each filter queries panel.Holes
            // after the previous removals, so a hole already removed is never added twice.
            List<CBaseHole> tmpHoles = new List<CBaseHole>();
            if (!paramStation.IsOutputVerHoles)
            {
                // Front vertical holes (正_背) are moved out when the station does not output them.
                tmpHoles.AddRange(panel.Holes.Where(h => h.OperatePlane ==  OperatePlaneFlags.正_背));
                panel.Holes.RemoveAll(h => h.OperatePlane ==  OperatePlaneFlags.正_背);
            }
            if (!paramStation.IsOutputVerHolesBack)
            {
                tmpHoles.AddRange(panel.Holes.Where(h => h.OperatePlane ==  OperatePlaneFlags.反_背));
                panel.Holes.RemoveAll(h => h.OperatePlane ==  OperatePlaneFlags.反_背);
            }
            // A positive HolesFilterDepth moves out holes shallower than it; zero or less disables
            // the filter.
            if(paramStation.HolesFilterDepth > 0)
            {
                tmpHoles.AddRange(panel.Holes.Where(h => h.Depth < paramStation.HolesFilterDepth));
                panel.Holes.RemoveAll(h => h.Depth < paramStation.HolesFilterDepth);
            }
            if (!string.IsNullOrEmpty(paramStation.HolesFilterDiameters))
            {
                // The diameter list accepts ASCII or full-width commas. Empty or unparseable
                // entries become 0 and are skipped, as are non-positive values.
                var filterTools = paramStation.HolesFilterDiameters.Replace("，", ",").Split(',');
                foreach (var d in filterTools)
                {
                    if (!string.IsNullOrEmpty(d))
                    {
                        double doublediameter = 0.0;
                        double.TryParse(d, out doublediameter);
                        if (doublediameter > 0)
                        {
                            // Holes whose diameter lies strictly within 0.1 of a listed value are
                            // moved out, so "8" removes diameters between 7.9 and 8.1.
                            tmpHoles.AddRange(panel.Holes.Where(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter));
                            panel.Holes.RemoveAll(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter);
                        }

                    }

                }
            }
            // 槽孔 holes are moved out when horizontal holes are not output.
            if (!paramStation.IsOutputHorHoles)
            {
                tmpHoles.AddRange(panel.Holes.Where(h => h.HoleType ==  HoleTypeFlags.槽孔));
                panel.Holes.RemoveAll(h => h.HoleType ==  HoleTypeFlags.槽孔);
            }
            // When neither shape output is enabled, remaining 槽孔 holes stay in the list but are
            // marked 已加工. The exception is those whose centre CompareDouble matches, within 0.1,
            // one of the four edge coordinates derived from the panel centre plus or minus half
            // the length or width.
            if (!paramStation.IsOutputShape && !paramStation.IsOutputShapeHor)
            {
                Vector2 panelCenter = CoreGeoUtil.GetPanelCenter(panel.Vertexes);
                foreach (var item in panel.Holes.Where(p => p.HoleType ==  HoleTypeFlags.槽孔))
                {
                    if (!GeoMathUtil.CompareDouble(item.CenterPoint.X, (panelCenter.X + panel.Length / 2), 0.1)
                        && !GeoMathUtil.CompareDouble(item.CenterPoint.X, (panelCenter.X - panel.Length / 2), 0.1)
                        && !GeoMathUtil.CompareDouble(item.CenterPoint.Y, (panelCenter.Y + panel.Width / 2), 0.1)
                        && !GeoMathUtil.CompareDouble(item.CenterPoint.Y, (panelCenter.Y - panel.Width / 2), 0.1))
                        item.ProcessStatus =  ProcessFlags.已加工;
                }
            }
            // Sunken points come only from the holes removed above, not from the holes left on the
            // panel.
            List<Tuple<double, double, double, double>> newSunkenPoints = GetUnprocessedHoleSunkenPoints(panel.Thickness, tmpHoles, paramStation);

            // Slots follow the same pattern as holes: tmpSlots collects everything moved off
            // panel.Slots.
            List<CBaseSlot> tmpSlots = new List<CBaseSlot>();
            if (!paramStation.IsOutputSlots)
            {
                tmpSlots.AddRange(panel.Slots.Where(s => s.OperatePlane ==  OperatePlaneFlags.正_背));
                panel.Slots.RemoveAll(s => s.OperatePlane ==  OperatePlaneFlags.正_背);
            }
            if (!paramStation.IsOutputSlotsBack)
            {
                tmpSlots.AddRange(panel.Slots.Where(s =>  s.OperatePlane == OperatePlaneFlags.反_背));
                panel.Slots.RemoveAll(s => s.OperatePlane ==  OperatePlaneFlags.反_背);
            }

            // A positive SlotFilterWidthLength moves out slots that are narrower than it or whose
            // start-to-end distance is shorter than it.
            if (paramStation.SlotFilterWidthLength > 0)
            {
                tmpSlots.AddRange(panel.Slots.Where(s => s.Width < paramStation.SlotFilterWidthLength || Vector3.Distance(s.StartPoint,s.EndPoint) < paramStation.SlotFilterWidthLength));
                panel.Slots.RemoveAll(s => s.Width < paramStation.SlotFilterWidthLength || Vector3.Distance(s.StartPoint,s.EndPoint) < paramStation.SlotFilterWidthLength);
            }
            if (!string.IsNullOrEmpty(paramStation.SlotFilterWidths))
            {

                // The width list is parsed like the diameter list. Each positive entry moves out
                // slots whose width lies strictly within 0.1 of it.
                var filterTools = paramStation.SlotFilterWidths.Replace("，", ",").Split(',');
                foreach (var d in filterTools)
                {
                    if(!string.IsNullOrEmpty(d))
                    {
                        double doublewid = 0.0;
                        double.TryParse(d, out doublewid);
                        if(doublewid > 0)
                        {
                            tmpSlots.AddRange(panel.Slots.Where(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1));
                            panel.Slots.RemoveAll(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1);
                        }

                    }
                    
                }
            }
            // Contour and outline millings are appended to the panel's existing millings.
            if (paramStation.IsOutputContour)
            {
                panel.Millings.Add(CMillingUtil.GetContourMilling(panel, paramStation));
            }
            if (getoutshapemilling)
            {
                panel.Millings.AddRange(CMillingUtil.PanelVertexesToMillings(panel, paramStation, false));
            }
            // UnProcessedSunkenPoints is shared station state. Each call clears it and refills it
            // with hole points first, then slot points, so only the latest panel's points remain.
            List<Tuple<double, double, double, double>> tmp = GetUnprocessedSlotSunkenPoints(panel.Thickness, tmpSlots, paramStation);
            paramStation.UnProcessedSunkenPoints.Clear();
            paramStation.UnProcessedSunkenPoints.AddRange(newSunkenPoints);
            paramStation.UnProcessedSunkenPoints.AddRange(tmp);
        }

        /// <summary>
        /// 检查板件数据能否被加工，不能返回错误描述
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool CheckPanelCanMachingForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation,
            ref string errormsg, bool onlycheckpanel = false)
        {
            // With onlycheckpanel set, every check is skipped and the result depends only on the
            // errormsg passed in.
            if (!onlycheckpanel)
            {
                // Devices that are not door-wall devices get the full minimum and maximum checks
                // on length, width and thickness. Each message appends the offending value.
                if (!DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))//非门铰链设备
                {
                    if (panel.Length < paramStation.MinBoardLength)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinLength", "板长过小，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Length > paramStation.MaxBoardLength)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Width < paramStation.MinBoardWidth)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinWidth", "板宽过小，不能加工！") + panel.Width;
                        return false;
                    }
                    if (panel.Width > paramStation.MaxBoardWidth)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                        return false;
                    }
                    if (panel.Thickness < paramStation.MinBoardHeight)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinHeight", "板厚过小，不能加工！") + panel.Thickness;
                        return false;
                    }
                    if (panel.Thickness > paramStation.MaxBoardHeight)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxHeight", "板厚过大，不能加工！") + panel.Thickness;
                        return false;
                    }
                }
                else if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))//门铰链设备
                {
                    // Door-wall devices check only maximum length and width, and a limit of 0 or
                    // less disables that check.
                    if (panel.Length > paramStation.MaxBoardLengthForDoor && paramStation.MaxBoardLengthForDoor > 0)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Width > paramStation.MaxBoardWidthForDoor && paramStation.MaxBoardWidthForDoor > 0)
                    {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                        return false;
                    }
                }
                // When IsDoorDoubleHeadMaxWidthActive is set, the general MaxBoardWidth applies
                // for either device type.
                if (paramStation.IsDoorDoubleHeadMaxWidthActive && panel.Width > paramStation.MaxBoardWidth)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                    return false;
                }
                // With the tool magazine enabled, an empty SameToolHandle is reported as a
                // configuration error.
                if (PhoenixHelper.GetIsToolMagazineEnable() && string.IsNullOrEmpty(paramStation.SameToolHandle))
                {
                    errormsg = Localizer.LS("netG.SameToolHandleParamIsError", "刀柄参数配置不正确！");
                    return false;
                }

            }
            // Success also requires the incoming errormsg to be null or empty, so a non-empty
            // message passed in makes this return false even when every check passes.
            if (string.IsNullOrEmpty(errormsg))
                return true;
            return false;
        }

        public static bool CheckPanelCanMaching(CBasePanel panel, GlobalProcessParamUtil paramStation, ref string errormsg,bool onlycheckpanel = false)
        {
            // Movable positioning, with no fixed location and no single-point mode, needs an
            // active clamping length on the locating face. That face is 反 for quadrants 1 and 2
            // and 正 otherwise. A length below 0.1 means no locating point.
            if (!paramStation.IsMovableLocationSinglePoint  && paramStation.UsingFixLocation == 0)
            {
                OperatePlaneFlags staticLocFace = OperatePlaneFlags.正;
                if (paramStation.CoorQuadrant == 2 || paramStation.CoorQuadrant == 1)
                {
                    staticLocFace = OperatePlaneFlags.反;
                }
                double activeMaxLen = GetActiveLengthPawFace(staticLocFace,
                                   panel, OperatePlaneFlags.正_反, 0, 0);
                if (activeMaxLen < 0.1)
                {
                    errormsg = Localizer.LS("PanelCheck.MovableLocationNoPoint", "活动式定位找不到定位点");
                    return false;
                }
            }
            if (paramStation.UsingFixLocation == 1)
            {
                // Fixed location: the panel passes if any Y interval from GetXZeroYRange overlaps
                // FixedLocationRange, with 0.1 tolerance. Example: range (100, 300) and interval
                // (250, 600) overlap, while (350, 600) is rejected because 349.9 > 300.
                Tuple<double, double> fixlocal = paramStation.FixedLocationRange;
                List<Tuple<double, double>> xZeroYRange = GetXZeroYRange(panel.Vertexes);
                bool LocationRangeIf = false;
                foreach (Tuple<double, double> tu in xZeroYRange)
                {
                    //ymin>ymax>location1>location2
                    if (tu.Item1 - 0.1 >fixlocal.Item2)
                    {
                        continue;
                    }
                    //location1>location2>ymin>ymax
                    if (tu.Item2 + 0.1 < fixlocal.Item1)
                    {
                        continue;
                    }
                    LocationRangeIf = true;
                    break;
                }
                if (!LocationRangeIf)
                {
                    errormsg = Localizer.LS("netG.CannotLocationPanel", "无法定位板材！");
                    return false;
                }
            }
            // U-paw parameters are validated even when onlycheckpanel is set. Each notch X
            // distance must lie in (0, PawLength], their sum must not exceed PawLength, and the
            // notch Y length must be positive.
            if (paramStation.IsUPaws)
            {
                if (paramStation.UPawsConcaveUpXDis <= 0 ||paramStation.UPawsConcaveUpXDis > paramStation.PawLength)
                {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveUpXDis," + Localizer.LS("Param.UPawsConcaveUpXDis_Desc", "U形夹钳缺口部分的X+边沿与夹钳X+边沿的X向距离");
                    return false;
                }
                if (paramStation.UPawsConcaveDownXDis <= 0 || paramStation.UPawsConcaveDownXDis > paramStation.PawLength)
                {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveDownXDis," + Localizer.LS("Param.UPawsConcaveDownXDis_Desc", "U形夹钳缺口部分的X-边沿与夹钳X-边沿的X向距离");
                    return false;
                }
                // Two distances that are each valid can still fail together, for example 60 + 50
                // with PawLength 100.
                if (paramStation.UPawsConcaveUpXDis+ paramStation.UPawsConcaveDownXDis > paramStation.PawLength)
                {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveUpXDis," + Localizer.LS("Param.UPawsConcaveUpXDis_Desc", "U形夹钳缺口部分的X+边沿与夹钳X+边沿的X向距离")
                        + "\r\nUPawsConcaveDownXDis,"+Localizer.LS("Param.UPawsConcaveDownXDis_Desc", "U形夹钳缺口部分的X-边沿与夹钳X-边沿的X向距离");
                    return false;
                }
                if (paramStation.UPawsConcaveYLength <= 0)
                {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveYLength," + Localizer.LS("Param.UPawsConcaveYLength_Desc", "U形夹钳缺口部分的Y向长度");
                    return false;
                }
            }
            // Unlike the door variant, the size limits here apply to every device type and have no
            // door-specific maxima.
            if (!onlycheckpanel)
            {
                if (panel.Length < paramStation.MinBoardLength)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinLength", "板长过小，不能加工！") + panel.Length;
                    return false;
                }
                if (panel.Length > paramStation.MaxBoardLength)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                    return false;
                }
                if (panel.Width < paramStation.MinBoardWidth)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinWidth", "板宽过小，不能加工！") + panel.Width;
                    return false;
                }
                if (panel.Width > paramStation.MaxBoardWidth)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                    return false;
                }
                if (panel.Thickness < paramStation.MinBoardHeight)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinHeight", "板厚过小，不能加工！") + panel.Thickness;
                    return false;
                }
                if (panel.Thickness > paramStation.MaxBoardHeight)
                {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxHeight", "板厚过大，不能加工！") + panel.Thickness;
                    return false;
                }
                if (PhoenixHelper.GetIsToolMagazineEnable() && string.IsNullOrEmpty(paramStation.SameToolHandle))
                {
                    errormsg = Localizer.LS("netG.SameToolHandleParamIsError", "刀柄参数配置不正确！");
                    return false;
                }
            }
            // As in the door variant, an errormsg that was already non-empty on entry turns the
            // result into false.
            if (string.IsNullOrEmpty(errormsg))
                return true;
            return false;
        }

    }
}
