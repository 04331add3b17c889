/*
 * Answers geometry and tool questions about the slots (grooves) of a panel. It tests whether one
 * slot lies inside another, merges slots that lie on one line, rebuilds the corner points of a
 * slot, splits through slots into top and bottom halves, detects edge slots, filters slots by the
 * output settings and sets the dust-cover flag. For panel rotation, GetRotateScoreTypeSlots sorts
 * a panel's open slots into five categories, and GetDebuctVal adds up their penalties through
 * GetScoresSlots; a higher total is better. CanMaching checks a whole slot list against the given
 * tools, while CanMachingForDoor checks one door slot against the shared CTool.Tools list and
 * falls back to AutoDesignToolNoForDoor to pick a tool. Several methods change their slot
 * arguments in place, and the category pass calls Max and Min on each slot's Points, so those
 * lists must already hold points.
 */
using DrillService;
using netCore;
using netCore.MapGObj;
using netCore.Model;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netG;
using netHoleModel;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netModel.netG;
using netModel.Param;
using netModel.Tips;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netHole
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own. The only shared state read here is
    /// the static CTool.Tools list and the slot and panel objects passed in.
    /// </summary>
    public class CSlotUtil
    {
        /// <summary>
        /// Returns true when the outline of slot lies fully inside that of slotCompare. Both slots
        /// must be processed, on the same plane and of the same type, and slot may not be deeper.
        /// Only Top and Bottom slots can pass. Example: compare runs X 0..100 at Y 50 with width
        /// 10, so its Y band is 45..55; a slot at X 10..40, Y 50, width 8 spans Y 46..54 and is
        /// inside.
        /// </summary>
        public static bool IsSlotInSlot(CBaseSlot slot, CBaseSlot slotCompare, double doubletolerance)
        {
            // A slot flagged as unprocessed is never treated as contained and never contains
            // another.
            if (slot.IsUnprocessed || slotCompare.IsUnprocessed)
            {
                return false;
            }
            // A deeper slot cannot sit inside a shallower one, so a greater depth rejects the pair
            // at once, as does a different plane or slot type.
            if (slot.OperatePlane != slotCompare.OperatePlane
                || slot.Depth > slotCompare.Depth
                || slot.SlotType != slotCompare.SlotType)
            {
                return false;
            }

            // Slots on the four side planes skip the test below and return false.
            if (slot.OperatePlane == OperatePlaneFlags.Top
                || slot.OperatePlane == OperatePlaneFlags.Bottom)
            {
                // By default a slot is taken to run along X. Its Y band is StartPoint.Y plus or
                // minus half the width, which assumes the start and end share one Y.
                double minXCompare = Math.Min(slotCompare.StartPoint.X, slotCompare.EndPoint.X);
                double maxXCompare = Math.Max(slotCompare.StartPoint.X, slotCompare.EndPoint.X);
                double minYCompare = slotCompare.StartPoint.Y - slotCompare.Width * 0.5;
                double maxYCompare = slotCompare.StartPoint.Y + slotCompare.Width * 0.5;

                double minX = Math.Min(slot.StartPoint.X, slot.EndPoint.X);
                double maxX = Math.Max(slot.StartPoint.X, slot.EndPoint.X);
                double minY = slot.StartPoint.Y - slot.Width * 0.5;
                double maxY = slot.StartPoint.Y + slot.Width * 0.5;
                // For this slot type the axes swap: the width spreads along X around StartPoint.X,
                // and the length runs in Y between the two end points.
                if (slot.SlotType == SlotTypeFlags.XCoorDumbbellHole)
                {
                    minXCompare = slotCompare.StartPoint.X - slotCompare.Width * 0.5;
                    maxXCompare = slotCompare.StartPoint.X + slotCompare.Width * 0.5;
                    minYCompare = Math.Min(slotCompare.StartPoint.Y, slotCompare.EndPoint.Y);
                    maxYCompare = Math.Max(slotCompare.StartPoint.Y, slotCompare.EndPoint.Y);

                    minX = slot.StartPoint.X - slot.Width * 0.5;
                    maxX = slot.StartPoint.X + slot.Width * 0.5;
                    minY = Math.Min(slot.StartPoint.Y, slot.EndPoint.Y);
                    maxY = Math.Max(slot.StartPoint.Y, slot.EndPoint.Y);
                }
                // All four edges of the inner rectangle must fall inside the ranges of
                // slotCompare; if any edge is outside, the result is false.
                if ((CommonHelper.IsValueInRange(minX, minXCompare, maxXCompare) && CommonHelper.IsValueInRange(maxX, minXCompare, maxXCompare))
                    && (CommonHelper.IsValueInRange(minY, minYCompare, maxYCompare) && CommonHelper.IsValueInRange(maxY, minYCompare, maxYCompare)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins two slots that lie on one line into slotCompare when the gap between their facing
        /// ends is at most soltconnectdistance. Plane and type must match, and depth and width must
        /// agree within 0.1. After a possible swap, the slot with the larger start coordinate is
        /// extended to cover the other, which is left unchanged. isChanged is set to true when a
        /// swap happened, telling the caller that the slot it passed as connectingSlot is the one
        /// that was extended. The flag stays set even if the later gap test fails.
        /// </summary>
        public static bool ConnectSlot(CBaseSlot connectingSlot, CBaseSlot slotCompare, ref bool isChanged, double soltconnectdistance)
        {
            // StartPoint小，EndPoint大
            if (connectingSlot.IsUnprocessed || slotCompare.IsUnprocessed)
            {
                // Unprocessed slots are never merged.
                return false;
            }
            // Both slots must be on the same plane and of the same type, and depth and width must
            // match within 0.1, so the merged slot can be cut with one tool setting.
            if (connectingSlot.OperatePlane != slotCompare.OperatePlane
                || Math.Abs(connectingSlot.Depth - slotCompare.Depth) > 0.1
                || Math.Abs(connectingSlot.Width - slotCompare.Width) > 0.1
                || connectingSlot.SlotType != slotCompare.SlotType)
            {
                // Any mismatch returns false before isChanged can be touched.
                return false;
            }

            // Slots of this type are treated as running along X: they must share a Y line, and the
            // gap is measured in X.
            if (connectingSlot.SlotType == SlotTypeFlags.YCoorDumbbellHole)
            {
                // Both slots must lie on the same Y line within 0.1.
                if (Math.Abs(connectingSlot.StartPoint.Y - slotCompare.StartPoint.Y) > 0.1)
                {
                    return false;
                }
                // The slots are swapped so that slotCompare always starts at the larger X.
                // connectingSlot then starts further toward minus X, and slotCompare is the one
                // that grows toward it.
                if (slotCompare.StartPoint.X < connectingSlot.StartPoint.X)
                {
                    CBaseSlot temp = slotCompare;
                    slotCompare = connectingSlot;
                    connectingSlot = temp;
                    isChanged = true;
                }
                // slotCompare runs backward (start X greater than end X), so its low end is
                // EndPoint, and that end is moved.
                if (slotCompare.StartPoint.X > slotCompare.EndPoint.X)
                {
                    // connectingSlot also runs backward, so its high end is StartPoint and its low
                    // end is EndPoint. Example: compare runs 200 to 120, connecting runs 115 to
                    // 20, distance 10; the gap is 5, so compare's end becomes 20 and it now spans
                    // 200 to 20.
                    if (connectingSlot.StartPoint.X > connectingSlot.EndPoint.X)
                    {
                        if (Math.Abs(slotCompare.EndPoint.X - connectingSlot.StartPoint.X) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.EndPoint = connectingSlot.EndPoint;
                    }
                    else
                    {
                        // connectingSlot runs forward, so its high end is EndPoint, which is used
                        // for the gap, and its low end StartPoint becomes the new end of
                        // slotCompare.
                        if (Math.Abs(slotCompare.EndPoint.X - connectingSlot.EndPoint.X) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.EndPoint = connectingSlot.StartPoint;
                    }
                }
                else
                {
                    // slotCompare runs forward, so its low end is StartPoint; that point is moved
                    // down to the low end of connectingSlot, and the slot keeps its direction.
                    if (connectingSlot.StartPoint.X > connectingSlot.EndPoint.X)
                    {
                        // connectingSlot runs backward here: its StartPoint is its high end, used
                        // for the gap, and its EndPoint is its low end, taken over as the new
                        // start.
                        if (Math.Abs(slotCompare.StartPoint.X - connectingSlot.StartPoint.X) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.StartPoint = connectingSlot.EndPoint;

                    }
                    else
                    {
                        // Both slots run forward: the gap lies between compare's start and
                        // connecting's end, and compare takes connecting's start.
                        if (Math.Abs(slotCompare.StartPoint.X - connectingSlot.EndPoint.X) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.StartPoint = connectingSlot.StartPoint;
                    }
                }
                // Only slotCompare was changed; connectingSlot keeps its points.
                return true;
            }
            else
            {
                // Every other slot type is treated as running along Y. The slots must share an X
                // line within 0.1, and the four cases below mirror the X cases above with Y in
                // place of X.
                if (Math.Abs(connectingSlot.StartPoint.X - slotCompare.StartPoint.X) > 0.1)
                {
                    return false;
                }

                // The swap again leaves slotCompare as the slot with the larger StartPoint.Y.
                if (slotCompare.StartPoint.Y < connectingSlot.StartPoint.Y)
                {
                    CBaseSlot temp = slotCompare;
                    slotCompare = connectingSlot;
                    connectingSlot = temp;
                    isChanged = true;
                }
                // slotCompare runs backward in Y, so its EndPoint is its low end and is the point
                // that moves.
                if (slotCompare.StartPoint.Y > slotCompare.EndPoint.Y)
                {
                    if (connectingSlot.StartPoint.Y > connectingSlot.EndPoint.Y)
                    {
                        if (Math.Abs(slotCompare.EndPoint.Y - connectingSlot.StartPoint.Y) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.EndPoint = connectingSlot.EndPoint;
                    }
                    else
                    {
                        if (Math.Abs(slotCompare.EndPoint.Y - connectingSlot.EndPoint.Y) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.EndPoint = connectingSlot.StartPoint;
                    }
                }
                else
                {
                    // slotCompare runs forward in Y, so its StartPoint moves down to the low end
                    // of connectingSlot.
                    if (connectingSlot.StartPoint.Y > connectingSlot.EndPoint.Y)
                    {
                        if (Math.Abs(slotCompare.StartPoint.Y - connectingSlot.StartPoint.Y) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.StartPoint = connectingSlot.EndPoint;

                    }
                    else
                    {
                        if (Math.Abs(slotCompare.StartPoint.Y - connectingSlot.EndPoint.Y) > soltconnectdistance)
                        {
                            return false;
                        }
                        slotCompare.StartPoint = connectingSlot.StartPoint;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 更新槽四个角点
        /// </summary>
        /// <param name="slot"></param>
        public static void UpdateSlotPoints(CBaseSlot slot)
        {
            // The list is cleared first so repeated calls do not pile up points.
            slot.Points.Clear();
            switch (slot.OperatePlane)
            {
                // On side planes the width runs across the panel thickness, so the corners are
                // offset in Z.
                case OperatePlaneFlags.Front:
                case OperatePlaneFlags.Back:
                case OperatePlaneFlags.Left:
                case OperatePlaneFlags.Right:
                    slot.Points.Add(new Vector3(slot.StartPoint.X, slot.StartPoint.Y, slot.StartPoint.Z - slot.Width / 2));

                    slot.Points.Add(new Vector3(slot.StartPoint.X, slot.StartPoint.Y, slot.StartPoint.Z + slot.Width / 2));

                    slot.Points.Add(new Vector3(slot.EndPoint.X, slot.EndPoint.Y, slot.EndPoint.Z + slot.Width / 2));

                    slot.Points.Add(new Vector3(slot.EndPoint.X, slot.EndPoint.Y, slot.EndPoint.Z - slot.Width / 2));
                    break;
                case OperatePlaneFlags.Top:
                case OperatePlaneFlags.Bottom:
                    // On Top and Bottom this type has its width along X; every other type has its
                    // width along Y.
                    if (slot.SlotType == SlotTypeFlags.XCoorDumbbellHole)
                    {
                        slot.Points.Add(new Vector3(slot.StartPoint.X - slot.Width / 2, slot.StartPoint.Y, slot.StartPoint.Z));

                        slot.Points.Add(new Vector3(slot.StartPoint.X + slot.Width / 2, slot.StartPoint.Y, slot.StartPoint.Z));

                        slot.Points.Add(new Vector3(slot.EndPoint.X + slot.Width / 2, slot.EndPoint.Y, slot.EndPoint.Z));

                        slot.Points.Add(new Vector3(slot.EndPoint.X - slot.Width / 2, slot.EndPoint.Y, slot.EndPoint.Z));
                    }
                    else
                    {
                        slot.Points.Add(new Vector3(slot.StartPoint.X, slot.StartPoint.Y - slot.Width / 2, slot.StartPoint.Z));

                        slot.Points.Add(new Vector3(slot.StartPoint.X, slot.StartPoint.Y + slot.Width / 2, slot.StartPoint.Z));

                        slot.Points.Add(new Vector3(slot.EndPoint.X, slot.EndPoint.Y + slot.Width / 2, slot.EndPoint.Z));

                        slot.Points.Add(new Vector3(slot.EndPoint.X, slot.EndPoint.Y - slot.Width / 2, slot.EndPoint.Z));
                    }
                    break;
                // Any other plane leaves Points empty. Callers that take Max or Min of Points,
                // such as GetRotateScoreTypeSlots, would then throw InvalidOperationException.
                default:
                    break;
            }
        }
        /// <summary>
        /// Sorts the panel's open slots into five rotation-score categories for the given paw face.
        /// When stype is None every category is tested; otherwise only the one named. With
        /// canrepeat false, the first category a slot matches ends its pass through the loop. That
        /// continue also skips the hasneartop check at the end of the loop. With canrepeat true, a
        /// slot can enter several lists, or the same list twice. The result always holds all five
        /// keys, with empty lists where nothing matched.
        /// </summary>
        public static Dictionary<PanelRotateScoreType, List<CBaseSlot>> GetRotateScoreTypeSlots(PanelRotateScoreType stype, OperatePlaneFlags pawFace, CBasePanel panel, GlobalProcessParamUtil paramStation,
            double safeDistance, double downSafeDistance, double pressSafeDistance1, double downSpinderBias, double downSsdrillzOff, double ZPlusLimit, ref bool hasneartop, bool canrepeat = true)
        {
            // Keys are added only at the end, so lists are filled first and the dictionary is
            // built once.
            Dictionary<PanelRotateScoreType, List<CBaseSlot>> dics = new Dictionary<PanelRotateScoreType, List<CBaseSlot>>();
            List<CBaseSlot> listSlotFaceZero = new List<CBaseSlot>();
            List<CBaseSlot> listLimitFaceSlot = new List<CBaseSlot>();
            List<CBaseSlot> listDownBackSlot = new List<CBaseSlot>();  // 背面朝下加工的孔槽
            List<CBaseSlot> listSelectFace = new List<CBaseSlot>();
            List<CBaseSlot> listSideFaceMD = new List<CBaseSlot>();
            // faceFlag is the paw width with a sign: negative when the paw is on Right, positive
            // otherwise. The Top-slot test below compares Y values against it.
            double faceFlag = pawFace == OperatePlaneFlags.Right ? -paramStation.PawWidth : paramStation.PawWidth;//一出二加工生成角度功能和此相反
            // ZF is half the panel width with the same sign rule, used as the Y boundary in the
            // FaceRange test.
            double ZF = pawFace == OperatePlaneFlags.Right ? -panel.Width / 2 : panel.Width / 2;

            for (int i = 0; i < panel.Slots.Count; i++)
            {
                // Slots already processed, whole or split, take no part in rotation scoring.
                if (panel.Slots[i].ProcessStatus == ProcessFlags.Oprationed || panel.Slots[i].ProcessStatus == ProcessFlags.SplitOprationed)
                {
                    continue;
                }
                //落水门槽
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.Face0)
                {
                    // Only Bottom slots go into the Face0 list. There are two separate tests, so
                    // with canrepeat true a slot that passes both is added twice, and
                    // GetScoresSlots then charges it twice.
                    if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Bottom)
                    {
                        // The first test is depth: the depth minus the drill Z offset is compared
                        // with the Z limit.
                        if (panel.Slots[i].Depth - downSsdrillzOff > ZPlusLimit)
                        {
                            listSlotFaceZero.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                        double zlimit;
                        if (pawFace == OperatePlaneFlags.Right)
                        {
                            // The second test takes the absolute Y of the slot edge toward the paw
                            // side: max Y for a Right paw, min Y otherwise.
                            zlimit = Math.Abs(panel.Slots[i].Points.Max(o => o.Y));
                        }
                        else
                        {
                            zlimit = Math.Abs(panel.Slots[i].Points.Min(o => o.Y));
                        }

                        // Example: paw width 50, press safety 10 and spindle bias 5 give a limit
                        // of 65; a slot whose min Y is -60 has a zlimit of 60, which is below 65,
                        // so it is added.
                        if (zlimit < paramStation.PawWidth + pressSafeDistance1 + downSpinderBias)
                        {
                            listSlotFaceZero.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                }
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.Face1)
                {
                    // 异侧槽限制面 限制面正面为主加工面即Top1  一出二加工时正反面倒转
                    if (pawFace == panel.Slots[i].OperatePlane)
                    {
                        listSideFaceMD.Add(panel.Slots[i]);
                        if (!canrepeat) { continue; }
                    }

                    //Y+防止打到钻
                    List<CTool> ors = CTool.Tools.FindAll(o => o.OperatePlane == OperatePlaneFlags.Bottom && o.Diameter < panel.Slots[i].Width + 0.1 && (o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType == VisualType.DRILL_ARRAY.ToString()));
                    // When no such tool exists, toolmax stays null and the Bottom interference
                    // check returns false.
                    CTool toolmax = null;
                    if (ors != null && ors.Count > 0)
                    {
                        ors = ors.OrderByDescending(t => t.Diameter).ToList();
                        toolmax = ors[0];
                    }

                    // With the paw on Right, the slot's max Y is the edge that matters; on the
                    // other side the min Y is used.
                    if (pawFace == OperatePlaneFlags.Right)
                    {
                        // Example: paw width 50 gives faceFlag -50; with safeDistance 20 the limit
                        // is -70, so a Top slot with max Y -60 falls in the limited band.
                        double maxY = panel.Slots[i].Points.Max(v => v.Y);
                        if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Top)
                        {
                            // 这是top槽
                            if (maxY > faceFlag - safeDistance)
                            {
                                // 不绕序时 当前类型
                                listSideFaceMD.Add(panel.Slots[i]);
                                if (!canrepeat) { continue; }
                            }
                        }
                        else if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Bottom
                            && IsDownSlotInterferedSDrillAvoidDistance(paramStation, maxY, downSafeDistance, toolmax))
                        {
                            // 这是bottom槽
                            listSideFaceMD.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                    else
                    {
                        // Mirror of the Right case: a Top slot is limited when its min Y is below
                        // faceFlag plus safeDistance.
                        double minY = panel.Slots[i].Points.Min(v => v.Y);
                        if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Top)
                        {
                            if (minY < faceFlag + safeDistance)
                            {
                                listSideFaceMD.Add(panel.Slots[i]);
                                if (!canrepeat) { continue; }
                            }
                        }
                        else if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Bottom
                            && IsDownSlotInterferedSDrillAvoidDistance(paramStation, minY, downSafeDistance, toolmax))
                        {
                            // 这是bottom槽
                            listSideFaceMD.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                }

                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.FaceRange)
                {
                    // FaceRange compares the slot's centre Y with ZF. Example: panel width 600 and
                    // paw Right give ZF -300; a slot spanning Y -100 to -80 has centre -90, which
                    // is greater than -300, so it is added.
                    double pointymax = panel.Slots[i].Points.Max(v => v.Y);
                    double pointymin = panel.Slots[i].Points.Min(v => v.Y);
                    double locy = (pointymax + pointymin) / 2;

                    if (pawFace == OperatePlaneFlags.Right)
                    {
                        if (locy > ZF)
                        {
                            listLimitFaceSlot.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                    else
                    {
                        if (locy < ZF)
                        {
                            listLimitFaceSlot.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                }
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.ScoreFace6)
                {
                    // Every Bottom slot goes into the ScoreFace6 list, with no other condition.
                    if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Bottom)
                    {

                        listDownBackSlot.Add(panel.Slots[i]);
                        if (!canrepeat) { continue; }
                    }
                }
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.ScoreFace4)
                {
                    // ScoreFace4 takes Front slots when the paw is on Right and Back slots
                    // otherwise.
                    if (pawFace == OperatePlaneFlags.Right)
                    {
                        if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Front)
                        {
                            listSelectFace.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                    else
                    {
                        if (panel.Slots[i].OperatePlane == OperatePlaneFlags.Back)
                        {
                            listSelectFace.Add(panel.Slots[i]);
                            if (!canrepeat) { continue; }
                        }
                    }
                }
                // hasneartop is a ref flag that is only ever set to true here, never reset, so it
                // can build up across calls. It turns true once any slot's max X passes minus half
                // the panel length.
                if (!hasneartop)
                {
                    if (panel.Slots[i].Points.Max(v => v.X) > -panel.Length / 2)
                    {
                        //靠板面
                        hasneartop = true;
                    }
                }
            }
            // All five keys are added whatever stype was, so callers can index the result without
            // checking for keys.
            dics.Add(PanelRotateScoreType.Face0, listSlotFaceZero);
            dics.Add(PanelRotateScoreType.Face1, listSideFaceMD);
            dics.Add(PanelRotateScoreType.FaceRange, listLimitFaceSlot);
            dics.Add(PanelRotateScoreType.ScoreFace6, listDownBackSlot);
            dics.Add(PanelRotateScoreType.ScoreFace4, listSelectFace);
            return dics;
        }
        /// <summary>
        /// Tells whether a Bottom slot edge at y, shifted by the tool's YOff, crosses the avoid
        /// coordinate from CommonHelper.GetSDrillAvoidCoor. With no tool the answer is false.
        /// Quadrants 1 and 2 test below the coordinate, quadrants 3 and 4 test above it, and other
        /// quadrants always give false. ySafeDistance is not read. Example: quadrant 1, avoid
        /// coordinate 100, YOff 5 and y 90 give 95, which is below 100, so the result is true.
        /// </summary>
        internal static bool IsDownSlotInterferedSDrillAvoidDistance(GlobalProcessParamUtil paramStation,
            double y, double ySafeDistance, CTool tool)
        {
            if (tool == null)
            {
                return false;
            }
            // The avoid coordinate is read once and shared by both quadrant branches.
            double sdrillAvoidCoor = CommonHelper.GetSDrillAvoidCoor(paramStation, false);
            // S钻避让限制逻辑 此处只反向
            if (paramStation.CoorQuadrant == 1 || paramStation.CoorQuadrant == 2)
            {
                // On this device type, a tool from the named drill bag gets an extra
                // DownDrillSafeDistance margin, and its result is final; the plain test below is
                // not reached for it.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.DesktopDrillLine)
                {
                    // 一线三钻的钻咀组，特殊处理
                    if (tool.DrillBagName == DrillTypeEnum.DownSideDrill.ToString())
                    {
                        if (y + tool.YOff < sdrillAvoidCoor + paramStation.DownDrillSafeDistance)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // Any other tool interferes when its shifted Y is below the avoid coordinate, with
                // no extra margin.
                if (y + tool.YOff < sdrillAvoidCoor)
                {
                    return true;
                }
            }
            else if (paramStation.CoorQuadrant == 3 || paramStation.CoorQuadrant == 4)
            {
                // Same as above, mirrored for quadrants 3 and 4: the margin is taken off the
                // coordinate and the test is greater-than.
                if (paramStation.DeviceTypeAll == DeviceTypeEnum.DesktopDrillLine)
                {
                    // 一线三钻的钻咀组，特殊处理
                    if (tool.DrillBagName == DrillTypeEnum.DownDrillRight.ToString())
                    {
                        if (y + tool.YOff > sdrillAvoidCoor - paramStation.DownDrillSafeDistance)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                if (y + tool.YOff > sdrillAvoidCoor)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Adds up the penalty for one category over its slots. A lower total means a worse
        /// rotation, and a null or empty list scores 0. scoretype is the same for every slot, so
        /// the same branch runs on each pass. A category with no branch below adds nothing.
        /// </summary>
        public static double GetScoresSlots(PanelRotateScoreType scoretype, List<CBaseSlot> slots, double panelwidth, double panellenth, GlobalProcessParamUtil paramStation)
        {
            double score = 0;
            if (slots == null || slots.Count == 0)
            {
                return score;
            }

            //落水门槽限制减分
            foreach (CBaseSlot slot in slots)
            {
                // Face0 slots carry a flat -6,000,000 each, so a single one outweighs every other
                // category combined.
                if (scoretype == PanelRotateScoreType.Face0)
                {
                    score += -6000000;
                }

                //正面加工限制面槽优先减分
                else if (scoretype == PanelRotateScoreType.Face1)
                {
                    // Face1 measures the slot's extent along X.
                    double zplusmin = Math.Min(slot.StartPoint.X, slot.EndPoint.X);
                    double zplusmax = Math.Max(slot.StartPoint.X, slot.EndPoint.X);
                    double diss = zplusmax - zplusmin;
                    if (diss < paramStation.PawWidth)
                    {
                        // On a short panel (less than three paw lengths) a Bottom slot costs
                        // -300000, whether it is short or long.
                        if (panellenth < paramStation.PawLength * 3 && slot.OperatePlane == OperatePlaneFlags.Bottom)
                        {
                            score += -300000;
                        }
                        else
                        {
                            score += -3000;
                        }
                    }
                    else
                    {
                        if (panellenth < paramStation.PawLength * 3 && slot.OperatePlane == OperatePlaneFlags.Bottom)
                        {
                            score += -300000;
                        }
                        else
                        {
                            // Otherwise the penalty grows with length at -3000 per 32 units, with
                            // -3000 as the smallest charge. Example: a length of 64 gives -6000; a
                            // length of 20 gives -1875, which is raised to -3000.
                            double dismin = diss / 32 * -3000;
                            if (dismin > (-3000))
                            {
                                score += -3000;
                            }
                            else
                            {
                                score += dismin;
                            }
                        }
                    }
                }
                //反面加工限制面限制面优先减分
                else if (scoretype == PanelRotateScoreType.FaceRange)
                {
                    // FaceRange uses the absolute centre Y of the slot and a length fraction taken
                    // along its longer axis.
                    double sloty1 = Math.Min(slot.StartPoint.Y, slot.EndPoint.Y);
                    double sloty2 = Math.Max(slot.StartPoint.Y, slot.EndPoint.Y);

                    // 以下计算方式中有前提 槽为横竖两种情况 正反面方向也是统一的
                    double minx = Math.Min(slot.StartPoint.X, slot.EndPoint.X);
                    double maxx = Math.Max(slot.StartPoint.X, slot.EndPoint.X);
                    double loc = Math.Abs((sloty1 + sloty2) / 2);
                    double slotlen = 1;
                    // A slot longer in Y is scaled by panel width, one longer in X by panel
                    // length. A panel size of 0 here gives an infinite or NaN score, not an
                    // exception.
                    if (sloty2 - sloty1 > maxx - minx)
                    {
                        slotlen = (sloty2 - sloty1) / panelwidth;
                    }
                    else
                    {
                        slotlen = (maxx - minx) / panellenth;
                    }
                    // Example: panel width 600 and a slot at Y 100..300, X 0..50 give slotlen
                    // 200/600; loc is 200, |200-300| is 100, so the score is 100 × 0.333 × -100,
                    // about -3333.
                    score += Math.Abs(loc - panelwidth / 2) * slotlen * -100;
                }
                else if (scoretype == PanelRotateScoreType.ScoreFace4
                    && slot.OperatePlane != OperatePlaneFlags.Top && slot.OperatePlane != OperatePlaneFlags.Bottom)
                {
                    // ScoreFace4 counts only side-plane slots and measures their extent in Y.
                    double zplusmin = Math.Min(slot.StartPoint.Y, slot.EndPoint.Y);
                    double zplusmax = Math.Max(slot.StartPoint.Y, slot.EndPoint.Y);
                    double diss = zplusmax - zplusmin;
                    if (diss < paramStation.PawWidth)
                    {
                        score += -30;
                    }
                    else
                    {
                        // Longer slots scale by panel length with the same -3000 floor. Example:
                        // panel length 1200 and extent 300 give -7500.
                        double dismin = diss / panellenth * -30000;
                        if (dismin > (-3000))
                        {
                            score += -3000;
                        }
                        else
                        {
                            score += dismin;
                        }
                    }
                }
                else if (scoretype == PanelRotateScoreType.ScoreFace0)
                {
                    // ScoreFace0 is the only category that adds a positive amount, 300 per slot.
                    score += 300;
                }
                else if (scoretype == PanelRotateScoreType.ScoreFace6)
                {
                    score += -1000;
                }
            }
            return score;
        }
        /// <summary>
        /// Adds GetScoresSlots over every category in the dictionary. Null or empty lists are
        /// skipped, and a null or empty dictionary gives 0.
        /// </summary>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<CBaseSlot>> dics, double panelwidth, double panellenth, GlobalProcessParamUtil paramStation)
        {
            double val = 0;
            if (dics != null && dics.Keys.Count > 0)
            {
                foreach (PanelRotateScoreType sctype in dics.Keys)
                {
                    if (dics[sctype] != null && dics[sctype].Count > 0)
                    {
                        val += GetScoresSlots(sctype, dics[sctype], panelwidth, panellenth, paramStation);
                    }
                }
            }
            return val;
        }
        /// <summary>
        /// Decides whether every slot that should be output can be machined. It first filters the
        /// slots by the output settings, then requires each remaining slot to have a default craft
        /// tool, then checks Y-range and side-face limits per slot. It returns false at the first
        /// slot that fails and true when all pass, including when the filter leaves none.
        /// </summary>
        public static bool CanMaching(List<CBaseSlot> paramslots, GlobalProcessParamUtil sixSideDrillGlobalParams, List<CTool> tools, CBasePanel panel)
        {
            bool isOutputSlots = sixSideDrillGlobalParams.IsOutputSlots;
            bool isOutputSlotsBack = sixSideDrillGlobalParams.IsOutputSlotsBack;
            bool isOutputSideSlots = sixSideDrillGlobalParams.IsOutputSideSlots;
            int sideSlotPriorToolType = sixSideDrillGlobalParams.SideSlotPriorToolType;
            double sideFaceSlotForMaxWidth = sixSideDrillGlobalParams.SideFaceSlotForMaxWidth;
            double sideFaceLRMaxDistance = sixSideDrillGlobalParams.SideFaceLRMaxDistance;
            // A slot is kept only if it is not split-processed, its plane is enabled for output
            // (Top, Bottom or side each by its own flag), and both its width and its length are at
            // least SlotFilterWidthLength. Example: a filter of 3 drops a slot of width 2.
            List<CBaseSlot> rstreamslots = paramslots.FindAll(o =>
            {
                if (o.ProcessStatus != ProcessFlags.SplitOprationed
                    && ((isOutputSlots || o.OperatePlane != OperatePlaneFlags.Top)
                    && (isOutputSlotsBack || o.OperatePlane != OperatePlaneFlags.Bottom)
                    && (isOutputSideSlots
                    || o.OperatePlane == OperatePlaneFlags.Top
                    || o.OperatePlane == OperatePlaneFlags.Bottom)))
                {
                    return !(sixSideDrillGlobalParams.SlotFilterWidthLength > o.Width)
                    && !(sixSideDrillGlobalParams.SlotFilterWidthLength > Vector3.Distance(o.EndPoint, o.StartPoint));
                }
                else
                {
                    return false;
                }
            });

            // SlotFilterWidths is a comma list; full-width commas are turned into ASCII commas
            // first. Entries that are empty, unparsable or not positive are ignored. Example:
            // "6，8" drops slots whose width lies strictly between 5.9 and 6.1 or between 7.9 and
            // 8.1.
            if (!string.IsNullOrEmpty(sixSideDrillGlobalParams.SlotFilterWidths))
            {
                string[] widths = sixSideDrillGlobalParams.SlotFilterWidths.Replace("，", ",").Split(',');
                foreach (string width in widths)
                {
                    if (!string.IsNullOrEmpty(width))
                    {
                        double doublewid = 0;
                        double.TryParse(width, out doublewid);
                        if (doublewid > 0)
                        {
                            rstreamslots.RemoveAll(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1);
                        }
                    }
                }
            }
            if (rstreamslots.Count > 0)
            {
                // Each slot needs some default craft tool: either a HOLE_GROOVE saw no thicker
                // than the slot width, or a spindle tool on the slot's plane with a diameter no
                // larger than the width.
                if (!rstreamslots.All(o => tools.Any(t => (t.IsDefaultCraftTool && t.SawThickness > 0 && t.SawThickness <= o.Width && t.ToolType == VisualType.HOLE_GROOVE.ToString())
                 || (t.IsDefaultCraftTool && t.OperatePlane == o.OperatePlane && t.Diameter <= o.Width && ToolsUtil.IsSpindleTool(t)))))
                {//不能加工
                    return false;
                }
            }

            // Quadrants 1 and 2 count as Y-up; the flag is passed to the limit filters and used in
            // the side-face checks.
            bool isyup = sixSideDrillGlobalParams.CoorQuadrant == 1 || sixSideDrillGlobalParams.CoorQuadrant == 2;
            foreach (CBaseSlot item in rstreamslots)
            {
                // A slot whose X extent is greater than its Y extent is horizontal; a tie counts
                // as vertical.
                bool isHorizontal = Math.Abs(item.StartPoint.X - item.EndPoint.X) > Math.Abs(item.StartPoint.Y - item.EndPoint.Y);
                double maxY = 0;
                double minY = 0;
                double? zoffset = null;
                double? curfaceThickness = null;
                // zoffset and the face thickness are set only for Top and Bottom; side slots pass
                // null for both. Example: thickness 18 and a Top depth of 8 give zoffset 10.
                if (item.OperatePlane == OperatePlaneFlags.Top)
                {
                    curfaceThickness = panel.Thickness;
                    zoffset = panel.Thickness - item.Depth;
                }
                else if (item.OperatePlane == OperatePlaneFlags.Bottom)
                {
                    curfaceThickness = item.Depth;
                    zoffset = 0;
                }

                // The Y range checked against tool limits depends on the plane: for horizontal
                // Left and Right slots it runs from StartPoint.Y into the depth, downward for Left
                // and upward for Right. Other horizontal slots use a band of width around both
                // ends.
                if (isHorizontal)
                {
                    if (item.OperatePlane == OperatePlaneFlags.Left)
                    {
                        maxY = item.StartPoint.Y;
                        minY = item.StartPoint.Y - item.Depth;
                    }
                    else if (item.OperatePlane == OperatePlaneFlags.Right)
                    {
                        maxY = item.StartPoint.Y + item.Depth;
                        minY = item.StartPoint.Y;
                    }
                    else
                    {
                        maxY = Math.Max(item.StartPoint.Y + item.Width / 2, item.EndPoint.Y + item.Width / 2);
                        minY = Math.Min(item.StartPoint.Y - item.Width / 2, item.EndPoint.Y - item.Width / 2);
                    }
                }
                else
                {
                    // For vertical slots only the start-to-end Y span is used; the width is not
                    // added.
                    maxY = Math.Max(item.StartPoint.Y, item.EndPoint.Y);
                    minY = Math.Min(item.StartPoint.Y, item.EndPoint.Y);
                }
                CamObjectToolCraftType toolCtformat = CamObjectToolCraftType.Unknow;

                // A side slot uses a side saw when the side priority setting is 2 and at least one
                // side saw fits the width.
                if (item.OperatePlane != OperatePlaneFlags.Top && item.OperatePlane != OperatePlaneFlags.Bottom
                    && sideSlotPriorToolType == 2 && ToolsUtil.GetSideSawTools(true, item.Width, tools).Count > 0)
                {
                    toolCtformat = CamObjectToolCraftType.HoleGroove;
                    ToolsLimitHelper.RemoveOutLimitYTools(tools, sixSideDrillGlobalParams, isyup, item.OperatePlane, minY, maxY, panel.Width, zoffset, curfaceThickness, item.ObjectType, item.ParentSourceType);
                    // 原班次根据刀是否存在暂时跳过
                    if (tools == null || tools.Count < 1)
                    {
                        return false;
                    }
                }
                // A Top slot uses a horizontal or vertical saw, chosen by its direction, when the
                // top priority setting is 2 and such a saw fits.
                if (item.OperatePlane == OperatePlaneFlags.Top && sixSideDrillGlobalParams.TopSlotPriorToolType == 2)
                {
                    if (ToolsUtil.GetVerticalSawTools(true, item.Width, tools, isHorizontal ? VisualType.HORIZONTAL_HOLE_GROOVE : VisualType.VERTICAL_HOLE_GROOVE).Count > 0)
                    {
                        toolCtformat = CamObjectToolCraftType.VerticalHoleGroove;
                        ToolsLimitHelper.RemoveOutLimitYTools(tools, sixSideDrillGlobalParams, isyup, item.OperatePlane, minY, maxY, panel.Width, zoffset, curfaceThickness, item.ObjectType, item.ParentSourceType);
                        // 原班次根据刀是否存在暂时跳过
                        if (tools == null || tools.Count < 1)
                        {
                            return false;
                        }
                    }
                }

                // Without a saw choice, milling tools are looked up. Finding none leaves the craft
                // Unknow, which neither rejects the slot nor runs the limit checks below.
                if (toolCtformat == CamObjectToolCraftType.Unknow)
                {
                    List<CTool> otools = ToolsForObj.GetNormalMillingOperateTools(sixSideDrillGlobalParams, CamObjectType.Slot, item.ObliqueFace, item.OperatePlane, item.Depth, item.Width,
      sixSideDrillGlobalParams.IsRotatingSpindle, sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.MultiToolRow, tools);
                    if (otools == null || otools.Count < 1)
                    {
                        toolCtformat = CamObjectToolCraftType.Unknow;
                    }
                    else
                    {
                        //原班次根据刀是否存在暂时跳过
                        toolCtformat = CamObjectToolCraftType.NormalMilling;
                        if (otools == null || otools.Count < 1)
                        {
                            return false;
                        }
                        ToolsLimitHelper.RemoveOutLimitYTools(otools, sixSideDrillGlobalParams, isyup, item.OperatePlane, minY, maxY, panel.Width, zoffset, curfaceThickness, item.ObjectType, item.ParentSourceType);
                        if (otools.Count < 1)
                        {
                            // When the Y limits remove every milling tool, a Top slot at least as
                            // deep as the panel tries again with Bottom milling tools before
                            // failing.
                            if (item.OperatePlane == OperatePlaneFlags.Top && item.Depth >= panel.Thickness)
                            {
                                otools = ToolsForObj.GetNormalMillingOperateTools(sixSideDrillGlobalParams, CamObjectType.Slot, item.ObliqueFace, OperatePlaneFlags.Bottom, item.Depth, item.Width,
              sixSideDrillGlobalParams.IsRotatingSpindle, sixSideDrillGlobalParams.DeviceTypeAll == DeviceTypeEnum.MultiToolRow, tools);
                                if (otools == null || otools.Count < 1)
                                {
                                    return false;
                                }
                                ToolsLimitHelper.RemoveOutLimitYTools(otools, sixSideDrillGlobalParams, isyup, item.OperatePlane, minY, maxY, panel.Width, zoffset, curfaceThickness, item.ObjectType, item.ParentSourceType);

                            }
                            // 原班次根据刀是否存在暂时跳过
                            if (otools == null || otools.Count < 1)
                            {
                                return false;
                            }
                        }
                    }
                }

                // 可加工，计算限制范围
                if (toolCtformat == CamObjectToolCraftType.NormalMilling)
                {
                    switch (item.OperatePlane)
                    {
                        case OperatePlaneFlags.Left:
                            if (!isyup)
                            {
                                if (sideFaceSlotForMaxWidth < panel.Width)// panel.Width、面宽
                                {
                                    return false;
                                }
                            }
                            break;
                        case OperatePlaneFlags.Front:
                        case OperatePlaneFlags.Back:
                            if (sideFaceLRMaxDistance < Math.Max(Math.Abs(minY), Math.Abs(maxY)))
                            {
                                return false;
                            }
                            break;
                        case OperatePlaneFlags.Right:
                            if (isyup)
                            {
                                if (sideFaceSlotForMaxWidth < panel.Width)// panel.Width、面宽
                                {
                                    return false;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Reached only when every filtered slot passed, or when the filter left no slots.
            return true;
        }

        /// <summary>
        /// Checks and assigns a tool for one door slot. It writes its findings into the entity:
        /// MachineStatus, MachineStatusErrorMsg, MachineStatusErrorMsgDic, ToolNo and ToolsList.
        /// Several tool filters run in turn and record a reason when they empty the list, and it
        /// returns false at the first failing stage. The status and message are mostly written only
        /// while the status is still OK, so the first reason is kept. A reason key is added to the
        /// dictionary only if it is not already there.
        /// </summary>
        public static bool CanMachingForDoor(CBaseSlot entity, GlobalProcessParamUtil sixSideDrillGlobalParams, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            bool isHorizontal = Math.Abs(entity.EndPoint.X - entity.StartPoint.X) > Math.Abs(entity.StartPoint.Y - entity.EndPoint.Y);
            #region 清角槽共刀处理
            // Every tool number already set on the slot (main, clear-edge and inner) must stay
            // among the selected tools.
            List<string> mustContainToolNos = new List<string>();
            // firstToolNos is the prefix of the error texts: the slot's own tool number, or later
            // the list of candidate numbers.
            string firstToolNos = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                mustContainToolNos.Add(entity.ToolNo);
                firstToolNos = entity.ToolNo;
            }
            if (!string.IsNullOrEmpty(entity.ToolNoClearEdge))
            {
                mustContainToolNos.Add(entity.ToolNoClearEdge);
            }
            if (!string.IsNullOrEmpty(entity.InnerSlotToolNo))
            {
                mustContainToolNos.Add(entity.InnerSlotToolNo);
            }

            double clearEdgeSlotWidthAdd = 0;
            if (entity.OperatePlane == OperatePlaneFlags.Top || entity.OperatePlane == OperatePlaneFlags.Bottom)
            {
                // On Top and Bottom, a slot that UpdateSelfEdgeSlotType reports as a clear-edge
                // slot is looked up with 10 added to its width. This affects only the tool search;
                // entity.Width is not changed.
                if (ParamToSlot.UpdateSelfEdgeSlotType(0, isHorizontal, sixSideDrillGlobalParams.IsSidePressYLargerThanPawY, entity.OperatePlane,
                  entity.XMin, entity.XMax, entity.YMin, entity.YMax, panel.MinX, panel.MaxX, panel.MinY, panel.MaxY) > 0)
                {
                    // 清角横槽需要延长（仿真时按实际，响应时判断延长，其它情况不延长）
                    clearEdgeSlotWidthAdd = 10;
                }
            }
            #endregion 清角槽共刀处理
            #region 选刀
            double curCornerRadius = entity.CornerRadius;

            // For these source types the corner radius is ignored when searching, so tools are not
            // filtered by it.
            if ((entity.ParentSourceType == CamObjectType.CabinetBoard && entity.MachineStyle == MachineStyleEnum.RoundedCornerTemplatePreferred)
                || entity.ParentSourceType == CamObjectType.DoorPocketBoard)
            {
                curCornerRadius = 0;
            }
            List<CTool> tools = ToolsForObj.GetToolsForSlotBySet(CTool.Tools, sixSideDrillGlobalParams, entity.OperatePlane, entity.ObliqueFace, entity.Width + clearEdgeSlotWidthAdd,
                entity.Depth, isHorizontal, curCornerRadius, entity.ParentSourceType, panel.Width, panel.Length,
               isSelectTool: false, isHypotenseuse: entity.IsHypotenuseCustomize, selectToolNos: mustContainToolNos);
            // 根据设置查找刀
            if (tools == null || tools.Count < 1)
            {
                // 无刀
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoTool, CTips.CannotFindTool);
                }
            }
            tools = ToolsForObj.GetToolsFromLimitFace(sixSideDrillGlobalParams, tools, entity.OperatePlane);

            if (tools == null || tools.Count < 1)
            {
                // 不在面限制参数范围内
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetInLimitTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetInLimitTool, firstToolNos + " " + CTips.CannotFindToolForParam + ":ToolsMachineDirections");
                }
            }
            if (entity.OperatePlane == OperatePlaneFlags.Left
                  || entity.OperatePlane == OperatePlaneFlags.Right
                  || entity.OperatePlane == OperatePlaneFlags.Front
                  || entity.OperatePlane == OperatePlaneFlags.Back)
            {
                if (entity.ObliqueFace == OperatePlaneFlags.NoneFace
                      && tools.Count > 0)
                {

                    // The side Z limit uses the lowest point of the slot's width band: centre Z
                    // minus half the width.
                    double sideToolUseMinZ = entity.StartPoint.Z - entity.Width * 0.5;
                    ToolsForObj.GetToolsFromSideMinZFace(sixSideDrillGlobalParams, tools, entity.OperatePlane, sideToolUseMinZ);
                    if (tools == null || tools.Count < 1)
                    {
                        if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetInLimitTool))
                        {
                            entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetInLimitTool, firstToolNos + " " + CTips.CannotFindToolForParam + ":MinZForTools");
                        }
                    }
                }
            }
            // The first stage that returns false when no tools remain. It keeps an earlier status
            // if one was already set.
            if (tools == null || tools.Count < 1)
            {
                if (entity.MachineStatus == CanNotMachineReasonType.OK)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                return false;
            }
            // 刀路根据刀发生变化滤除刀
            if ((tools != null && entity.ToolNo != null && !string.IsNullOrEmpty(entity.ToolNo)
                && (!tools.Exists(o => o.Number == entity.ToolNo))))
            {
                if (entity.MachineStatus == CanNotMachineReasonType.OK)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                }
                // 查找刀失败
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotRight))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotRight,
entity.ToolNo + " " + CTips.CannotFindToolSetToolError);
                }

                // false
                return false;
            }
            // With no preset number, firstToolNos becomes the candidate numbers joined by spaces,
            // for example "T1 T2 ", so later messages name them.
            if (firstToolNos == "")
            {
                foreach (var item in tools)
                {
                    firstToolNos = firstToolNos + item.Number + " ";
                }
            }
            // Applies the door-specific travel limits from tripLimitEntity to the candidate tools.
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);
            // 刀路根据刀发生变化滤除刀
            if (tools != null && entity.ToolNo != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!tools.Exists(o => o.Number == entity.ToolNo))
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.OK)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                        entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    }
                    // 查找刀失败
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotRight))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotRight,
    firstToolNos + " " + CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotInRangesForDoor))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotInRangesForDoor,
    firstToolNos + " " + CTips.CannotFindToolForLimit);
                    }
                    // false
                    return false;
                }
                if (!entity.ToolsList.Contains(entity.ToolNo))
                {
                    entity.ToolsList.Add(entity.ToolNo);
                }
                return true;
            }
            // With no preset ToolNo, an empty list after the door limits is reported as its own
            // status, ToolSetInvalidForLimit.
            if (tools == null || tools.Count < 1)
            {
                // 无限制刀
                if (entity.MachineStatus == CanNotMachineReasonType.OK)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalidForLimit;
                    entity.MachineStatusErrorMsg = CTips.CannotFindToolForLimit;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotInRangesForDoor))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotInRangesForDoor,
firstToolNos + " " + CTips.CannotFindToolForLimit);
                }
                return false;

            }
            else if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                // 通过参数转换的，已经限制在可刀路刀内
                if (!tools.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool + " " + entity.ToolNo;

                    // 查找刀失败
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotRight))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotRight,
    firstToolNos + " " + CTips.CannotFindToolSetToolError);

                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.SetToolNotInRangesForDoor))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.SetToolNotInRangesForDoor,
    firstToolNos + " " + CTips.CannotFindToolForLimit);

                    }
                    // false
                    return false;
                }
            }
            else
            {
                // On door and wall devices, cabinet-board and door-panel slots without a preset
                // tool are rejected instead of picked automatically. Here the status is
                // overwritten even if it was not OK.
                if (entity.ParentSourceType == CamObjectType.CabinetBoard || entity.ParentSourceType == CamObjectType.DoorPanel)
                {
                    if (DeviceTypeHelper.IsDoorWallDevice(sixSideDrillGlobalParams.DeviceTypeAll))
                    {
                        entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                        entity.MachineStatusErrorMsg = CTips.CannotFindToolForNoneSetTool;
                        if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NoSetTool))
                        {
                            entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NoSetTool,
        firstToolNos + " " + CTips.CannotFindToolForNoneSetTool);
                        }
                        // 查找刀失败
                        return false;
                    }
                }
                // 自动打刀--不走CAM情况
                CamObjectToolCraftType outToolCraft = CamObjectToolCraftType.Unknow;
                // AutoDesignToolNoForDoor narrows the tools to one type by priority and reports
                // which kind of cutting that is; Unknow means no type matched.
                tools = AutoDesignToolNoForDoor(entity.IsSide, sixSideDrillGlobalParams, tools, ref outToolCraft);
                // For milling, the widest cutter is tried first.
                if (outToolCraft == CamObjectToolCraftType.NormalMilling)
                {
                    /*第一选择铣刀*/
                    // 以直径大小为基准
                    tools = tools.OrderByDescending(t => t.Diameter).ToList();
                }
                else if (outToolCraft == CamObjectToolCraftType.VerticalHoleGroove
                    || outToolCraft == CamObjectToolCraftType.HoleGroove)
                {
                    /*第二选择开槽刀*/
                    // 以刀片大小为基准
                    tools = tools.OrderByDescending(t => t.SawThickness).ToList();
                }
                else if (outToolCraft == CamObjectToolCraftType.Unknow)
                {
                    entity.MachineStatus = CanNotMachineReasonType.ToolSetInvalid;
                    entity.MachineStatusErrorMsg = CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.NotSetInLimitTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.NotSetInLimitTool, firstToolNos + " " + CTips.CannotFindToolForParam + ":SideSlotPriorToolType");
                    }

                    // 无刀
                    return false;
                }
                // The first tool after sorting, the largest, becomes the slot's tool.
                entity.ToolNo = tools[0].Number;
            }
            // ToolsList keeps each tool number once.
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
            #endregion
        }
        /// <summary>
        /// Picks the tools of one kind by the priority setting and reports that kind in toolCraft.
        /// Side slots use SideSlotPriorToolType and other slots use TopSlotPriorToolType. A setting
        /// of 1 prefers milling and 2 prefers saws, and in both cases the method returns even when
        /// nothing matches. Only other settings reach the fallback order at the end. When nothing
        /// matches, the list is empty and toolCraft is left as the caller passed it. Example: side
        /// slot, priority 1, only VERTICAL_HOLE_GROOVE tools: empty list and toolCraft unchanged.
        /// </summary>
        public static List<CTool> AutoDesignToolNoForDoor(bool isSide, GlobalProcessParamUtil holeDrillParamsUtil, List<CTool> tools, ref CamObjectToolCraftType toolCraft)
        {
            List<CTool> listTools = new List<CTool>();
            if (isSide)
            {
                switch (holeDrillParamsUtil.SideSlotPriorToolType)
                {
                    case 1:
                        // Side milling tools are found by the substring "MILLING_TOOL" in
                        // ToolType; DRILL_TOOL is not counted on the side branch.
                        if (tools.Exists(o => o.ToolType.Contains("MILLING_TOOL")))
                        {
                            /*第一选择铣刀*/
                            toolCraft = CamObjectToolCraftType.NormalMilling;
                            listTools = tools.FindAll(o => o.ToolType.Contains("MILLING_TOOL"));
                        }
                        else if (tools.Exists(o => o.ToolType == VisualType.HOLE_GROOVE.ToString()))
                        {
                            /*第二选择开槽刀*/
                            toolCraft = CamObjectToolCraftType.HoleGroove;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.HOLE_GROOVE.ToString());
                        }
                        return listTools;
                    case 2:
                        if (tools.Exists(o => o.ToolType == VisualType.HOLE_GROOVE.ToString()))
                        {
                            /*第一选择开槽刀*/
                            toolCraft = CamObjectToolCraftType.HoleGroove;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.HOLE_GROOVE.ToString());
                        }
                        else if (tools.Exists(o => o.ToolType.Contains("MILLING_TOOL")))
                        {
                            /*第二选择铣刀*/
                            toolCraft = CamObjectToolCraftType.NormalMilling;
                            listTools = tools.FindAll(o => o.ToolType.Contains("MILLING_TOOL"));
                        }
                        return listTools;
                    default:
                        break;
                }
            }
            else
            {
                switch (holeDrillParamsUtil.TopSlotPriorToolType)
                {
                    case 1:
                        // For non-side slots, DRILL_TOOL counts as milling as well as any type
                        // containing "MILLING_TOOL".
                        if (tools.Exists(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL")))
                        {
                            /*第一选择铣刀*/
                            toolCraft = CamObjectToolCraftType.NormalMilling;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL"));
                        }
                        else if (tools.Exists(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString()))
                        {
                            /*第二选择开槽刀*/
                            toolCraft = CamObjectToolCraftType.VerticalHoleGroove;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString());
                        }
                        return listTools;
                    case 2:
                        if (tools.Exists(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString()))
                        {
                            /*第一选择横向开槽刀*/
                            toolCraft = CamObjectToolCraftType.VerticalHoleGroove;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString());
                        }
                        else if (tools.Exists(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL")))
                        {
                            /*第二选择铣刀*/
                            toolCraft = CamObjectToolCraftType.NormalMilling;
                            listTools = tools.FindAll(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL"));
                        }
                        return listTools;
                    default:
                        break;
                }
            }
            // 第三选择开面刀
            if (tools.Exists(o => o.ToolType == VisualType.HOLE_GROOVE.ToString()))
            {
                toolCraft = CamObjectToolCraftType.HoleGroove;
                listTools = tools.FindAll(o => o.ToolType == VisualType.HOLE_GROOVE.ToString());
            }
            else if (tools.Exists(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString()))
            {
                toolCraft = CamObjectToolCraftType.VerticalHoleGroove;
                listTools = tools.FindAll(o => o.ToolType == VisualType.HORIZONTAL_HOLE_GROOVE.ToString() || o.ToolType == VisualType.VERTICAL_HOLE_GROOVE.ToString());
            }
            else if (tools.Exists(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL")))
            {
                toolCraft = CamObjectToolCraftType.NormalMilling;
                // 铣刀第二选择
                listTools = tools.FindAll(o => o.ToolType == VisualType.DRILL_TOOL.ToString() || o.ToolType.Contains("MILLING_TOOL"));
            }
            return listTools;
        }

        /// <summary>
        /// 将贯穿槽进行分裂
        /// </summary>
        /// <param name="item"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static List<CBaseSlot> ThroughSlotDisintergrate(CBaseSlot item, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            List<CBaseSlot> slotsChilds = new List<CBaseSlot>();
            if (paramStation.IsThroughSlotMilling
                && (item.OperatePlane == OperatePlaneFlags.Top || item.OperatePlane == OperatePlaneFlags.Bottom)
                && item.Depth >= panel.Thickness - 0.1)
            {
                // 深度大于板厚 槽分裂 已结
                // 处理自己
                CBaseSlot topHalf = ObjectHelper.DeepCopy(item);
                topHalf.Depth = panel.Thickness / 2 + paramStation.ThroughHoleAddDepth;
                topHalf.OperatePlane = OperatePlaneFlags.Top;
                // 处理子槽
                CBaseSlot bottomHalf = ObjectHelper.DeepCopy(item);
                bottomHalf.Depth = panel.Thickness / 2 + paramStation.ThroughHoleAddDepth;
                bottomHalf.OperatePlane = OperatePlaneFlags.Bottom;
                // topHalf keeps the copied GUID of the original, and the bottom half is marked by
                // adding "D" to it.
                bottomHalf.GuIdCode = topHalf.GuIdCode + "D";
                slotsChilds.Add(topHalf);
                slotsChilds.Add(bottomHalf);
            }
            else
            {
                slotsChilds.Add(item);
            }
            return slotsChilds;
        }

        /// <summary>
        /// 是否需要将贯穿槽进行分裂
        /// </summary>
        /// <param name="item"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        private static bool NeedSplitSlotForDoor(CBaseSlot item, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (paramStation.IsThroughSlotMilling)
            {
                if (item.OperatePlane == OperatePlaneFlags.Top)
                {
                    if (item.Depth >= panel.Thickness - 0.1)
                    {
                        return true;
                    }
                }
                else if (item.OperatePlane == OperatePlaneFlags.Bottom)
                {
                    if (item.Depth >= panel.Thickness - 0.1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Door variant of the split. It clears item.SlotChildren first, so a slot that is not
        /// split ends with no children. When split, each half gets its own new GUID, points back to
        /// the item through ParentGuIdCode, copies ParentMainGuIdCode and has its ParamObj face set
        /// to its new plane. item.SlotChildren then refers to the very list that is returned.
        /// </summary>
        public static List<CBaseSlot> ThroughSlotDisintergrateForDoor(CBaseSlot item, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            item.SlotChildren = null;
            List<CBaseSlot> slotsChilds = new List<CBaseSlot>();
            if (NeedSplitSlotForDoor(item, panel, paramStation))
            {
                // 深度大于板厚 槽分裂 已结
                // 处理自己
                CBaseSlot topHalf = ObjectHelper.DeepCopy(item);
                topHalf.Depth = panel.Thickness / 2 + paramStation.ThroughHoleAddDepth;
                topHalf.OperatePlane = OperatePlaneFlags.Top;
                if (topHalf.ParamObj != null)
                {
                    topHalf.ParamObj.CurFace = OperatePlaneFlags.Top;
                }
                topHalf.ParentGuIdCode = item.GuIdCode;
                topHalf.ParentMainGuIdCode = item.ParentMainGuIdCode;
                // The "N" format gives 32 hex digits without hyphens.
                topHalf.GuIdCode = Guid.NewGuid().ToString("N");
                // 处理子槽
                CBaseSlot bottomHalf = ObjectHelper.DeepCopy(item);
                bottomHalf.Depth = panel.Thickness / 2 + paramStation.ThroughHoleAddDepth;
                bottomHalf.OperatePlane = OperatePlaneFlags.Bottom;
                if (bottomHalf.ParamObj != null)
                {
                    bottomHalf.ParamObj.CurFace = OperatePlaneFlags.Bottom;
                }
                bottomHalf.ParentGuIdCode = item.GuIdCode;
                bottomHalf.ParentMainGuIdCode = item.ParentMainGuIdCode;
                bottomHalf.GuIdCode = Guid.NewGuid().ToString("N");
                slotsChilds.Add(topHalf);
                slotsChilds.Add(bottomHalf);
                item.SlotChildren = slotsChilds;
            }
            else
            {
                slotsChilds.Add(item);
            }
            return slotsChilds;
        }
        /// <summary>
        /// Tells whether a slot's width band touches the panel boundary within 0.1. For side planes
        /// the band is Z around StartPoint.Z, checked against 0 and the thickness. For Top and
        /// Bottom it is X for slots with a constant X and Y for slots with a constant Y. Diagonal
        /// slots, other planes and null give false. Example: panel maxX 300 and a vertical slot at
        /// X 296 with width 8 give a maxX of 300, which passes 299.9, so the result is true.
        /// </summary>
        public static bool IsEdgeSlot(CBaseSlot slot, double maxXPanel, double minXPanel, double maxYPanel, double minYPanel, double panelThickness)
        {
            if (slot == null)
            {
                return false;
            }
            var bottomZ = panelThickness;
            var topZ = 0;
            switch (slot.OperatePlane)
            {
                case OperatePlaneFlags.Left:
                case OperatePlaneFlags.Right:
                case OperatePlaneFlags.Front:
                case OperatePlaneFlags.Back:
                    double maxZ = slot.StartPoint.Z + slot.Width * 0.5;
                    double minZ = slot.StartPoint.Z - slot.Width * 0.5;
                    // Only StartPoint.Z is used, so the slot is assumed to keep one Z along its
                    // length.
                    if (maxZ > bottomZ - 0.1 || minZ < topZ + 0.1)
                    {
                        return true;
                    }
                    break;
                case OperatePlaneFlags.Top:
                case OperatePlaneFlags.Bottom:
                    if (MathHelper.IsEqual(slot.StartPoint.X, slot.EndPoint.X, 0.1))
                    {
                        double maxX = slot.StartPoint.X + slot.Width * 0.5;
                        double minX = slot.StartPoint.X - slot.Width * 0.5;

                        if (maxX > maxXPanel - 0.1 || minX < minXPanel + 0.1)
                        {
                            return true;
                        }
                    }
                    else if (MathHelper.IsEqual(slot.StartPoint.Y, slot.EndPoint.Y, 0.1))
                    {
                        double maxY = slot.StartPoint.Y + slot.Width * 0.5;
                        double minY = slot.StartPoint.Y - slot.Width * 0.5;
                        if (maxY > maxYPanel - 0.1 || minY < minYPanel + 0.1)
                        {
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// 从板件信息中根据参数设置删掉不需要加工的孔槽
        /// </summary>
        /// <param name="paramStation"></param>
        public static void RemoveSlotInNoMaching(List<CBaseSlot> list, GlobalProcessParamUtil paramStation)
        {
            if (!paramStation.IsOutputSlots)
            {
                list.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.Top);
            }
            if (!paramStation.IsOutputSlotsBack)
            {
                list.RemoveAll(s => s.OperatePlane == OperatePlaneFlags.Bottom);
            }
            if (!paramStation.IsOutputSideSlots)
            {
                list.RemoveAll(h => h.OperatePlane == OperatePlaneFlags.Left
                            || h.OperatePlane == OperatePlaneFlags.Right
                            || h.OperatePlane == OperatePlaneFlags.Front
                            || h.OperatePlane == OperatePlaneFlags.Back);
            }
            if (paramStation.SlotFilterWidthLength > 0)
            {
                list.RemoveAll(s => s.Width < paramStation.SlotFilterWidthLength || Vector3.Distance(s.StartPoint, s.EndPoint) < paramStation.SlotFilterWidthLength);
            }
            if (!string.IsNullOrEmpty(paramStation.SlotFilterWidths))
            {
                // Full-width commas are turned into ASCII commas before the split; entries that
                // fail to parse become 0 and are skipped.
                string[] widths = paramStation.SlotFilterWidths.Replace("，", ",").Split(',');
                foreach (string width in widths)
                {
                    if (!string.IsNullOrEmpty(width))
                    {
                        double doublewid = 0;
                        double.TryParse(width, out doublewid);
                        if (doublewid > 0)
                        {
                            list.RemoveAll(s => s.Width > doublewid - 0.1 && s.Width < doublewid + 0.1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据设置 查找当前加工物体是否需要显示防尘盖禁用按钮
        /// </summary>
        /// <param name="itemObj"></param>
        /// <param name="dustCoverDistableDic"></param>
        public static void IsNeedDustCoverDisabled(CBaseSlot itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> distableInfos = new List<DustCoverDistableInfo>();
            // ParentSourceType takes precedence. When it is known but has no rules, ObjectType is
            // not consulted, and the flag stays false.
            if (itemObj.ParentSourceType != CamObjectType.Unknown)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != CamObjectType.Unknown && dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
            {
                distableInfos = dustCoverDistableDic[itemObj.ObjectType];
            }
            // The oblique flag from ParamObj, when present, overrides the slot's own IsOblique.
            var isObilque = itemObj.IsOblique;
            if (itemObj.ParamObj != null)
            {
                isObilque = itemObj.ParamObj.IsObliqueSlot;
            }
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (isObilque)
            {
                // Oblique slots take the union of the face codes of the parameter face and the
                // direction, when both are set and known.
                if (itemObj.ParamObj != null && itemObj.ParamObj.CurFace != OperatePlaneFlags.NoneFace
                    && itemObj.ParamObj.Direction != OperatePlaneFlags.NoneFace
                    && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace)
                    && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.Direction))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.Direction]).ToList();
                }
                else if (itemObj.OperatePlane != OperatePlaneFlags.NoneFace && itemObj.ObliqueFace != OperatePlaneFlags.NoneFace)
                {
                    // The fallback uses OperatePlane and ObliqueFace through the indexer without a
                    // key check, so both must be keys of DicFaceTypes or a KeyNotFoundException is
                    // thrown.
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                    intFaces = intFaces.Union(DustCoverObjTypeDic.DicFaceTypes[itemObj.ObliqueFace]).ToList();
                }
            }
            else
            {
                // Non-oblique slots use the parameter face when it is a known key, and otherwise
                // the operate plane.
                if (itemObj.ParamObj != null && DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.ParamObj.CurFace))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.ParamObj.CurFace];
                }
                else if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
                {
                    intFaces = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
                }
            }
            // An oblique flag with no entry leaves intobliques empty, so no rule can match.
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isObilque))
            {
                intobliques = DustCoverObjTypeDic.DicObliqueContainTypes[isObilque];
            }
            // One rule must match both lists; a match on the face alone or on the oblique value
            // alone does not disable the cover.
            if (distableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
