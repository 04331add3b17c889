/*
 * Prepares and validates a panel before machining. PreOperate takes holes and slots that the
 * station settings exclude out of the panel, keeps them aside, and stores their sunken points in
 * the station's UnProcessedSunkenPoints after adding contour and outline millings.
 * CheckPanelCanMaching and CheckPanelCanMachingForDoor check locating, U-paw parameters, panel
 * size and tool-handle settings in a fixed order, stopping at the first failure with a localized
 * message in errormsg. CanPaw decides from back-face (VerticalDown) features and tool offsets
 * whether the panel passes its check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore;
using netCore.Model;
using netDxf;
using netG;
using netHoleModel;
using Obledex.Phoenix.Localization;
using System.Collections.Concurrent;
using netToolLib;
using Obledex.Phoenix.Framework;
using Clipper2Lib;
using netModel.netHole;

namespace netHole
{
    public static partial class CPanelUtil {

        /// <summary>
        /// Returns true at once for long panels and false for any back-face milling or slot. Back
        /// holes are checked one by one against tool positions. Lamellos and locks are checked
        /// last.
        /// </summary>
        private static bool CanPaw(CBasePanel panel, List<CBaseMilling> millings, List<CBaseSlot> slots, List<CBaseHole> holes, List<CBaseLamello> lamellos, List<CBaseLock> locks, GlobalProcessParamUtil paramstation) {
            // Both thresholds are later compared with tool Y positions: the false variant for
            // ordinary holes, the true variant for holes that need support-plate handling.
            double xpointoffminus = CommonHelper.GetSDrillAvoidCoor(paramstation, false);
            double xpointoffadd = CommonHelper.GetSDrillAvoidCoor(paramstation, true);
            // Panels of length 500 or more pass before any feature is inspected.
            if (panel.Length >= 500) {
                return true;
            }

            //铣槽--背面
            if (millings.Count > 0) {
                if (millings.Where(o => o.OperatePlane == OperatePlaneFlags.VerticalDown).Count() > 0) {
                    return false;
                }
            }
            //尽端槽--背面
            if (slots.Count > 0) {
                if (slots.Where(o => o.OperatePlane == OperatePlaneFlags.VerticalDown).Count() > 0) {
                    return false;
                }
            }
            //背面孔
            if (holes.Count > 0 && paramstation.DownPalletType == 0) {
                var oldverticalholes = holes.Where(o => o.OperatePlane == OperatePlaneFlags.VerticalDown);
                // jz counts the back holes that have at least one qualifying tool. The panel
                // passes only if every back hole is counted, and an empty set gives 0 == 0, which
                // passes.
                int jz = 0;
                foreach (var itemHole in oldverticalholes) {
                    bool needSpecialProcess = false;
                    // Candidate tools work on the hole's plane and have a diameter within 0.1 of
                    // the hole's diameter.
                    List<CTool> tools = CTool.Tools.FindAll(t => t.OperatePlane == itemHole.OperatePlane && Math.Abs(t.Diameter - itemHole.Diameter) < 0.1);
                    // Support-plate handling applies only when the feature is enabled, has a
                    // positive length, and has both start and stop codes.
                    if (paramstation.DownSupportPlateNeed && paramstation.DownSupportPlateLen > 0 && !String.IsNullOrEmpty(paramstation.DownSupportPlateStartCode) && !String.IsNullOrEmpty(paramstation.DownSupportPlateStopCode)) {
                        if (paramstation.IsSidePressYLargerThanPawY) {
                            // Holes inside DistanceA keep only the support-plate tools. Holes
                            // between DistanceA and SafeDistance drop them. The else branch
                            // mirrors this with negated distances and YMax.
                            if (itemHole.YMin < paramstation.DownSupportPlateDistanceA) {
                                needSpecialProcess = true;
                                tools.RemoveAll(o => !paramstation.DownSupportPlateToolsList.Contains(o.Number));
                            } else if (itemHole.YMin < paramstation.DownSupportPlateSafeDistance) {
                                needSpecialProcess = true;
                                tools.RemoveAll(o => paramstation.DownSupportPlateToolsList.Contains(o.Number));
                            }
                        } else if (!paramstation.IsSidePressYLargerThanPawY) {
                            if (itemHole.YMax > -paramstation.DownSupportPlateDistanceA) {
                                needSpecialProcess = true;
                                tools.RemoveAll(o => !paramstation.DownSupportPlateToolsList.Contains(o.Number));
                            } else if (itemHole.YMax > -paramstation.DownSupportPlateSafeDistance) {
                                needSpecialProcess = true;
                                tools.RemoveAll(o => paramstation.DownSupportPlateToolsList.Contains(o.Number));
                            }
                        }
                    }
                    // Tools are ordered by YOff, descending or ascending depending on the
                    // side-press flag, so the first qualifying tool ends the inner loop. Each hole
                    // therefore adds at most one to jz.
                    tools = paramstation.IsSidePressYLargerThanPawY ? tools.OrderByDescending(t => t.YOff).ToList() : tools.OrderBy(t => t.YOff).ToList();
                    foreach (var item in tools) {
                        if (item.OperatePlane == itemHole.OperatePlane) {
                            // A tool with no reference tool in its drill bag is skipped and cannot
                            // count the hole.
                            CTool downTool = ToolsUtil.GetReferenceTool(paramstation.SDrillPlusPawDownXToolNo, item.DrillBagName);
                            if (null!=downTool) {
                                // Example: hole centre Y 30 and tool YOff 20 give ToolY 50. With
                                // the side-press flag set and xpointoffminus 40, the hole counts.
                                double ToolY = itemHole.CenterPoint.Y + item.YOff;
                                if (needSpecialProcess) {
                                    if (paramstation.IsSidePressYLargerThanPawY && ToolY > xpointoffadd) {
                                        jz = jz + 1;
                                        break;
                                    } else if (!paramstation.IsSidePressYLargerThanPawY && ToolY < xpointoffadd) {
                                        jz = jz + 1;
                                        break;
                                    }
                                } else {
                                    if (paramstation.IsSidePressYLargerThanPawY && ToolY > xpointoffminus) {
                                        jz = jz + 1;
                                        break;
                                    } else if (!paramstation.IsSidePressYLargerThanPawY && ToolY < xpointoffminus) {
                                        jz = jz + 1;
                                        break;
                                    }
                                }
                                // If the Y test does not count the hole, the X room is checked.
                                // Example: hole X -100, panel length 400, both safe distances 30,
                                // dx 10. Then sX is -80, so lenMinus is 80, and eX is -140, so
                                // lenAdd is 260. The hole counts if 260 exceeds
                                // MinSinglePawLength, or if both 80 and 260 exceed
                                // PawMinLengthAtBoard.
                                double dx = item.XOff - downTool.XOff;
                                double sX = itemHole.CenterPoint.X + paramstation.SDrillPawUpXSafeDistance - dx;
                                double eX = itemHole.CenterPoint.X - (paramstation.SDrillPawDownXSafeDistance + dx);
                                double lenMinus = -sX;
                                double lenAdd = eX + panel.Length;
                                if (lenMinus > paramstation.MinSinglePawLength || lenAdd > paramstation.MinSinglePawLength ||
                                    (lenMinus > paramstation.PawMinLengthAtBoard && lenAdd > paramstation.PawMinLengthAtBoard)) {
                                    jz = jz + 1;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (jz == oldverticalholes.Count()) {
                    return true;
                }
                return false;
            }
            //连接件
            if (lamellos.Count > 0) {
                if (lamellos.Where(o => o.OperatePlane == OperatePlaneFlags.VerticalDown).Count() > 0) {
                    return false;
                }
            }
            //锁定孔
            if (locks.Count > 0) {
                if (locks.Where(o => o.OperatePlane == OperatePlaneFlags.VerticalDown).Count() > 0) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mutates both the panel and paramStation. Features removed here are collected so that
        /// their sunken points can still be recorded.
        /// </summary>
        public static void PreOperate(GlobalProcessParamUtil paramStation, CBasePanel panel, bool getoutshapemilling = true) {
            // Each filter queries panel.Holes after earlier removals, so a hole taken out by one
            // filter is not added again by a later one, and each removed hole appears once.
            List<CBaseHole> tempalloutholes = new List<CBaseHole>();
            //垂直孔是否输出
            if (!paramStation.IsOutputVerHoles) {
                tempalloutholes.AddRange(panel.Holes.Where(h => h.OperatePlane == OperatePlaneFlags.Vertical));
                var remlist = panel.Holes.RemoveAll(h => h.OperatePlane == OperatePlaneFlags.Vertical);
            }
            //底垂直孔是否输出
            if (!paramStation.IsOutputVerHolesBack) {
                tempalloutholes.AddRange(panel.Holes.Where(h => h.OperatePlane == OperatePlaneFlags.VerticalDown));
                var remlist = panel.Holes.RemoveAll(h => h.OperatePlane == OperatePlaneFlags.VerticalDown);
            }
            //过滤孔只输出特定的深度以上的孔
            if (paramStation.HolesFilterDepth > 0) {
                // A HolesFilterDepth of 0 or below disables this filter. Otherwise holes shallower
                // than the threshold are removed.
                tempalloutholes.AddRange(panel.Holes.Where(h => h.Depth < paramStation.HolesFilterDepth));
                var remlist = panel.Holes.RemoveAll(h => h.Depth < paramStation.HolesFilterDepth);
            }
            //过滤特定直径的孔
            if (!string.IsNullOrEmpty(paramStation.HolesFilterDiameters)) {
                // Full-width commas are normalised, so "5，8" and "5,8" both give "5" and "8".
                // Entries that fail to parse become 0 and are skipped by the check below.
                String[] filterdiameterarray = paramStation.HolesFilterDiameters.Replace(@"，", @",").Split(',');
                foreach (string itemd in filterdiameterarray) {
                    if (!string.IsNullOrEmpty(itemd)) {
                        double doublediameter;
                        Double.TryParse(itemd, out doublediameter);
                        if (doublediameter > 0) {
                            // The diameter window is exclusive on both ends. A filter of 5 removes
                            // holes with diameters strictly between 4.9 and 5.1.
                            tempalloutholes.AddRange(panel.Holes.Where(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter));
                            var remlist = panel.Holes.RemoveAll(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter);
                        }
                    }
                }
            }
            //是否输出侧面孔
            if (!paramStation.IsOutputHorHoles) {
                tempalloutholes.AddRange(panel.Holes.Where(h => h.HoleType == HoleTypeFlags.Horizontal));
                var remlist = panel.Holes.RemoveAll(h => h.HoleType == HoleTypeFlags.Horizontal);
            }

            //判断如果没有打开输出侧面槽又有单独设置孔输出，则对于所有不在板材边部的孔设置为禁止加工
            if (!paramStation.IsOutputShape && !paramStation.IsOutputShapeHor) {
                // When neither shape output is on, horizontal holes whose centre is not on any
                // edge of the length-by-width box around the panel centre are forbidden. Example:
                // length 600 with centre X 0 puts the X edges at 300 and -300, each compared with
                // a 0.1 argument to CompareDouble.
                Vector2 panelCenter = netCore.netMap.CoreGeoUtil.GetPanelCenter(panel.Vertexes);
                foreach (var itempanelhole in panel.Holes.Where(p => p.HoleType == HoleTypeFlags.Horizontal)) {
                    if (!netCore.netMap.GeoMathUtil.CompareDouble(itempanelhole.CenterPoint.X, (panelCenter.X + panel.Length / 2D), 0.1) &&
                       !netCore.netMap.GeoMathUtil.CompareDouble(itempanelhole.CenterPoint.X, (panelCenter.X - panel.Length / 2D), 0.1) &&
                       !netCore.netMap.GeoMathUtil.CompareDouble(itempanelhole.CenterPoint.Y, (panelCenter.Y + panel.Width / 2D), 0.1) &&
                       !netCore.netMap.GeoMathUtil.CompareDouble(itempanelhole.CenterPoint.Y, (panelCenter.Y - panel.Width / 2D), 0.1)) {
                        itempanelhole.ProcessStatus = ProcessFlags.ForbidValidate;
                    }
                }
            }
            //提取（垂直孔）沉头数据
            List<Tuple<double, double, double, double>> holeSunkenPoints = GetUnprocessedHoleSunkenPoints(panel.Thickness, tempalloutholes, paramStation);
            List<CBaseSlot> tempallslots = new List<CBaseSlot>();
            //是否输出正面槽
            if (!paramStation.IsOutputSlots) {
                tempallslots.AddRange(panel.Slots.Where(s => s.OperatePlane == OperatePlaneFlags.Vertical));
                var remlist = panel.Slots.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.Vertical);
            }
            if (!paramStation.IsOutputSlotsBack) {
                tempallslots.AddRange(panel.Slots.Where(s => s.OperatePlane == OperatePlaneFlags.VerticalDown));
                var remlist = panel.Slots.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.VerticalDown);
            }
            //过滤尽端槽只输出特定的宽度以上的槽
            if (paramStation.SlotFilterWidthLength > 0) {
                // A slot is removed if either its width or its start-to-end distance is below the
                // threshold.
                tempallslots.AddRange(panel.Slots.Where(s => s.Width < paramStation.SlotFilterWidthLength || Vector3.Distance(s.StartPoint, s.EndPoint) < paramStation.SlotFilterWidthLength));
                var remlist = panel.Slots.RemoveAll(s => s.Width < paramStation.SlotFilterWidthLength || Vector3.Distance(s.StartPoint, s.EndPoint) < paramStation.SlotFilterWidthLength);
            }
            //过滤尽端槽特定宽度的数据
            if (!string.IsNullOrEmpty(paramStation.SlotFilterWidths)) {
                String[] filterwidtharray = paramStation.SlotFilterWidths.Replace(@"，", @",").Split(',');
                foreach (string itemw in filterwidtharray) {
                    if (!string.IsNullOrEmpty(itemw)) {
                        double doublewid;
                        Double.TryParse(itemw, out doublewid);
                        if (doublewid > 0) {
                            // The same exclusive window of plus or minus 0.1 applies to slot
                            // widths.
                            tempallslots.AddRange(panel.Slots.Where(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1));
                            var remlist = panel.Slots.RemoveAll(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1);
                        }
                    }
                }
            }
            //如果输出板件外形
            if (paramStation.IsOutputContour) {
                // The contour milling is added before the vertex millings. Passing
                // getoutshapemilling as false skips the vertex millings only.
                panel.Millings.Add(CMillingUtil.GetContourMilling(panel, paramStation));
            }
            if (getoutshapemilling) {
                panel.Millings.AddRange(CMillingUtil.PanelVertexesToMillings(panel, paramStation, false));
            }
            //提取各种槽的数据（无须再进行槽过滤）
            List<Tuple<double, double, double, double>> slotSunkenPoints = GetUnprocessedSlotSunkenPoints(panel.Thickness, tempallslots, paramStation);
            //将沉头设置到沉头容器中
            paramStation.UnProcessedSunkenPoints.Clear();
            paramStation.UnProcessedSunkenPoints.AddRange(holeSunkenPoints);
            paramStation.UnProcessedSunkenPoints.AddRange(slotSunkenPoints);
        }

        /// <summary>
        /// When onlycheckpanel is true, no check runs and the result depends only on whether the
        /// incoming errormsg is empty.
        /// </summary>
        public static bool CheckPanelCanMachingForDoor(CBasePanel panel, GlobalProcessParamUtil paramStation, ref string errormsg, bool onlycheckpanel = false) {
            if (!onlycheckpanel) {
                // Non-door-wall devices get full min/max checks on length, width and thickness.
                // Door-wall devices get only the maximum length and width checks, and a limit of 0
                // or less disables each of those.
                if (!DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll)) {
                    if (panel.Length < paramStation.MinBoardLength) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinLength", "板长过小，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Length > paramStation.MaxBoardLength) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Width < paramStation.MinBoardWidth) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinWidth", "板宽过小，不能加工！") + panel.Width;
                        return false;
                    }
                    if (panel.Width > paramStation.MaxBoardWidth) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                        return false;
                    }
                    if (panel.Thickness < paramStation.MinBoardHeight) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMinHeight", "板厚过小，不能加工！") + panel.Thickness;
                        return false;
                    }
                    if (panel.Thickness > paramStation.MaxBoardHeight) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxHeight", "板厚过大，不能加工！") + panel.Thickness;
                        return false;
                    }
                } else if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll)) {
                    if (panel.Length > paramStation.MaxBoardLengthForDoor && paramStation.MaxBoardLengthForDoor > 0) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                        return false;
                    }
                    if (panel.Width > paramStation.MaxBoardWidthForDoor && paramStation.MaxBoardWidthForDoor > 0) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                        return false;
                    }
                }
                // This extra width check runs for both device kinds whenever the flag is active,
                // so it can reject door-wall panels against MaxBoardWidth.
                if (paramStation.IsDoorDoubleHeadMaxWidthActive) {
                    if (panel.Width > paramStation.MaxBoardWidth) {
                        errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                        return false;
                    }
                }
                // With the tool magazine enabled, an empty SameToolHandle is treated as a
                // configuration error.
                if (PhoenixHelper.GetIsToolMagazineEnable()) {
                    if (string.IsNullOrEmpty(paramStation.SameToolHandle)) {
                        errormsg = Localizer.LS("netG.SameToolHandleParamIsError", "刀柄参数配置不正确！");
                        return false;
                    }
                }
            }
            // A message passed in by the caller also makes the result false, even when every check
            // here passed.
            if (String.IsNullOrEmpty(errormsg)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Locating and U-paw checks always run. Dimension and tool-handle checks are skipped when
        /// onlycheckpanel is true. The first failing check sets errormsg and returns.
        /// </summary>
        public static bool CheckPanelCanMaching(CBasePanel panel, GlobalProcessParamUtil paramStation, ref string errormsg, bool onlycheckpanel = false)
        {
            // Movable multi-point locating needs a usable length on the locating face. Quadrants 1
            // and 2 use the left face and the others use the right, and an active length below 0.1
            // fails.
            if (!paramStation.IsMovableLocationSinglePoint && paramStation.UsingFixLocation == 0)
            {
                OperatePlaneFlags op = OperatePlaneFlags.Right;
                if (paramStation.CoorQuadrant == 2 || paramStation.CoorQuadrant == 1)
                {
                    op = OperatePlaneFlags.Left;
                }
                double activeYrange = GetActiveLengthPawFace(op, panel, OperatePlaneFlags.Back);
                if (activeYrange < 0.1)
                {
                    errormsg = Localizer.LS("PanelCheck.MovableLocationNoPoint", "活动式定位找不到定位点");
                    return false;
                }
            }

            //==固定式定位---设置的定位范围与板件Y轴无交集
            if (paramStation.UsingFixLocation == 1) {
                // The panel passes if any Y segment from GetXZeroYRange overlaps the fixed range,
                // with 0.1 of slack. Example: with range 100 to 500, a segment ending at 99.95
                // overlaps because 100.05 is not below 100, but one ending at 99.8 does not.
                Tuple<double, double> maxrange = paramStation.FixedLocationRange;
                List<Tuple<double, double>> boardyrange = GetXZeroYRange(panel.Vertexes);
                bool yregine = false;                
                foreach (var itemb in boardyrange) {
                    if (!(itemb.Item1 - 0.1 > maxrange.Item2) && !(itemb.Item2 + 0.1 < maxrange.Item1)) {
                        yregine = true;
                        break;
                    } 
                }
                if (!yregine) {
                    errormsg = Localizer.LS("netG.CannotLocationPanel", "无法定位板材！");
                    return false;
                }
            }

            //==U夹钳
            if (paramStation.IsUPaws) {
                // Each concave distance must lie in the range (0, PawLength], and the two together
                // must not exceed PawLength. With PawLength 200, distances of 120 and 100 sum to
                // 220 and fail the check below.
                if (paramStation.UPawsConcaveUpXDis <= 0 || paramStation.UPawsConcaveUpXDis > paramStation.PawLength) {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveUpXDis," + Localizer.LS("Param.UPawsConcaveUpXDis_Desc", "U形夹钳缺口部分的X+边沿与夹钳X+边沿的X向距离");
                    return false;
                }
                if (paramStation.UPawsConcaveDownXDis <= 0 || paramStation.UPawsConcaveDownXDis > paramStation.PawLength) {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveDownXDis," + Localizer.LS("Param.UPawsConcaveDownXDis_Desc", "U形夹钳缺口部分的X-边沿与夹钳X-边沿的X向距离"); ;
                    return false;
                }
                if (paramStation.UPawsConcaveUpXDis + paramStation.UPawsConcaveDownXDis > paramStation.PawLength) {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveUpXDis," + Localizer.LS("Param.UPawsConcaveUpXDis_Desc", "U形夹钳缺口部分的X+边沿与夹钳X+边沿的X向距离") +
                        "\r\nUPawsConcaveDownXDis," + Localizer.LS("Param.UPawsConcaveDownXDis_Desc", "U形夹钳缺口部分的X-边沿与夹钳X-边沿的X向距离");
                    return false;
                }
                // A non-positive concave Y length fails.
                if (paramStation.UPawsConcaveYLength <= 0) {
                    errormsg = Localizer.LS("netG.ParamSettingError", "参数设置异常：") + "\r\nUPawsConcaveYLength," + Localizer.LS("Param.UPawsConcaveYLength_Desc", "U形夹钳缺口部分的Y向长度");
                    return false;
                }
            }
            if (!onlycheckpanel) {
                // The order here is length, then width, then thickness, minimum before maximum.
                // Each message appends the offending value.
                if (panel.Length < paramStation.MinBoardLength) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinLength", "板长过小，不能加工！") + panel.Length;
                    return false;
                }
                if (panel.Length > paramStation.MaxBoardLength) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxLength", "板材过长，不能加工！") + panel.Length;
                    return false;
                }
                if (panel.Width < paramStation.MinBoardWidth) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinWidth", "板宽过小，不能加工！") + panel.Width;
                    return false;
                }
                if (panel.Width > paramStation.MaxBoardWidth) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxWidth", "板宽过大，不能加工！") + panel.Width;
                    return false;
                }
                if (panel.Thickness < paramStation.MinBoardHeight) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMinHeight", "板厚过小，不能加工！") + panel.Thickness;
                    return false;
                }

                if (panel.Thickness > paramStation.MaxBoardHeight) {
                    errormsg = Localizer.LS("netG.PanelCannotMachineForMaxHeight", "板厚过大，不能加工！") + panel.Thickness;
                    return false;
                }
                if (PhoenixHelper.GetIsToolMagazineEnable()) {
                    if (string.IsNullOrEmpty(paramStation.SameToolHandle)) {
                        errormsg = Localizer.LS("netG.SameToolHandleParamIsError", "刀柄参数配置不正确！");
                        return false;
                    }
                }
            }
            // As in the door variant, a non-empty errormsg from the caller makes the result false.
            if (String.IsNullOrEmpty(errormsg)) {
                return true;
            } else {
                return false;
            }
        }

    }
}
