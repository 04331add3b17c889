/*
 * Turns the holes, locks, oblique holes, slots, oblique slots, door holes and irregular contours
 * of a solid-wood door panel into CMarkInfo dimension marks, then into CFeature drawing features.
 * Each Get method appends marks to a caller-owned list passed by ref. ConvertMarkHolesToCFeatures
 * then sorts marks by operate plane into the four hole lists held on the GlobalProcessParamUtil.
 * It draws each non-empty face through MarkDimensionDrawing.DrawPanelFeatures. The station's lists
 * are appended to and never cleared here, so they carry state between calls. Marks are sorted only
 * in the Model2D and Coord2D views.
 */
using netDxf;
using netDxf.Entities;
using netCore.Model;
using netHole;
using netMapModel;
using netModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace netMap
{
    /// <summary>
    /// 实木门钻孔槽转换成槽位内容给数控文件显示使用
    /// </summary>
    internal class DrillDimension
    {
        

        #region 实木门槽孔计算

        /// <summary>
        /// 获取金典实木门标注尺寸
        /// </summary>
        /// <returns></returns>
        public static List<CFeature> ConvertMarkHolesToCFeatures(GlobalProcessParamUtil paramStation, CBasePanel panel, ViewModeFlags curViewMode, List<CMarkInfo> holes, bool isRealTime)
        {
            //实木门标注板件信息
            List<CFeature> features = new List<CFeature>();

            // This is the panel centre used by the proximity rule. X is half the door plate
            // thickness and Y is half the panel width. For example, a thickness of 40 and a width
            // of 800 give (20, 400, 0).
            var centerPanel = new Vector3(paramStation.DoorPlateThickness / 2, paramStation.PanelWidth / 2, 0);

            // Any DrawType other than FixedCorner falls back to the proximity rule, including
            // values not listed here. The proximity rule also overwrites IsCreateDownPos on every
            // mark before sorting.
            switch (paramStation.DrawType)
            {
                case CFixedCorner.ObliqueEdgeSetupType.ProximityPanel:
                    // The station's own lists are passed by ref and appended to. Any marks already
                    // in them from earlier use are kept and drawn together with the new ones.
                    DrillDimension.AssignMarkHolesForProximity(curViewMode, centerPanel, holes, ref paramStation.holeListA, ref paramStation.holeListB, ref paramStation.holeListC, ref paramStation.holeListD);
                    break;
                case CFixedCorner.ObliqueEdgeSetupType.FixedCorner:
                    DrillDimension.AssignMarkHolesForFixedCorner(panel, curViewMode, centerPanel, holes, ref paramStation.holeListA, ref paramStation.holeListB, ref paramStation.holeListC, ref paramStation.holeListD);
                    break;
                default:
                    DrillDimension.AssignMarkHolesForProximity(curViewMode, centerPanel, holes, ref paramStation.holeListA, ref paramStation.holeListB, ref paramStation.holeListC, ref paramStation.holeListD);
                    break;
            }

            //A
            if (paramStation.holeListA.Count > 0)
            {
                // Numbers are drawn only in Model2D. Coord2D sorts marks the same way but draws
                // them without numbers.
                bool isDrawNums = curViewMode == ViewModeFlags.Model2D;

                features.AddRange(MarkDimensionDrawing.DrawPanelFeatures(panel, MarkModelFactory.GetBanType(eOperatingPlane.A), paramStation.holeListA, paramStation.MarkPosA, paramStation.PanelWidth, paramStation.PanelHigh, paramStation.DoorPlateThickness, paramStation.XMinMovePosA, paramStation.YMinMovePosA, isDrawNums, 0, paramStation.SelectStandard,isRealTime));
            }

            //B
            if (paramStation.isDrawbackPanel && paramStation.holeListB.Count > 0)
            {
                bool isDrawNums = curViewMode == ViewModeFlags.Model2D;

                // Face B is drawn only when isDrawbackPanel is set. None of the Get methods in
                // this class tag a mark with face B, so its marks must come from elsewhere.
                features.AddRange(MarkDimensionDrawing.DrawPanelFeatures(panel, MarkModelFactory.GetBanType(eOperatingPlane.B), paramStation.holeListB, paramStation.MarkPosB, paramStation.PanelWidth, paramStation.PanelHigh, paramStation.DoorPlateThickness, paramStation.XMinMovePosB, paramStation.YMinMovePosB, isDrawNums, 0, paramStation.SelectStandard,isRealTime));
            }

            //C
            if (paramStation.isDrawSidePancelA && paramStation.holeListC.Count > 0)
            {
                bool isDrawNums = curViewMode == ViewModeFlags.Model2D;

                // Face C depends on isDrawSidePancelA. Within this class, only the door-hole
                // method fills it, through its markInfosC mark.
                features.AddRange(MarkDimensionDrawing.DrawPanelFeatures(panel, MarkModelFactory.GetBanType(eOperatingPlane.C), paramStation.holeListC, paramStation.MarkPosC, paramStation.PanelWidth, paramStation.PanelHigh, paramStation.DoorPlateThickness, paramStation.XMinMovePosC, paramStation.YMinMovePosC, isDrawNums, 0, paramStation.SelectStandard,isRealTime));
            }

            //D
            if (paramStation.isDrawSidePancelB && paramStation.holeListD.Count > 0)
            {

                bool isDrawNums = curViewMode == ViewModeFlags.Model2D;

                // Face D depends on isDrawSidePancelB. Like face B, no Get method here tags a mark
                // with face D.
                features.AddRange(MarkDimensionDrawing.DrawPanelFeatures(panel, MarkModelFactory.GetBanType(eOperatingPlane.D), paramStation.holeListD, paramStation.MarkPosD, paramStation.PanelWidth, paramStation.PanelHigh, paramStation.DoorPlateThickness, paramStation.XMinMovePosD, paramStation.YMinMovePosD, isDrawNums, 0, paramStation.SelectStandard,isRealTime));
            }

            // Features come out in face order A, B, C, D. The list is empty when every face is
            // empty or switched off.
            return features;
        }

        #region 定角设置计算


        /// <summary>
        /// 就近标注: 孔按所在的面分到各面 (同定角设置, 只在 Model2D 与 Coord2D 视图), 每个孔的尺寸标在离它近的一侧:
        /// X 向的尺寸在板中心 centerPanel 之下的孔标在下方, Y 向的在板中心左边的孔标在左方.
        /// </summary>
        public static void AssignMarkHolesForProximity(ViewModeFlags curViewMode, Vector3 centerPanel, List<CMarkInfo> holes,
            ref List<CMarkInfo> holeListA, ref List<CMarkInfo> holeListB, ref List<CMarkInfo> holeListC, ref List<CMarkInfo> holeListD)
        {
            // In any other view nothing happens: IsCreateDownPos keeps its old value and no mark
            // is sorted.
            if (curViewMode != ViewModeFlags.Model2D && curViewMode != ViewModeFlags.Coord2D)
                return;
            foreach (var hole in holes)
            {
                // A Y-direction mark goes below when it lies left of centre, that is when X is
                // less than centerPanel.X. Every other direction compares Y instead. For example,
                // with centre (20, 400), a Y mark at X 10 gets true and an X mark at Y 500 gets
                // false.
                hole.IsCreateDownPos = hole.Direction == OperatePlaneFlags.Y
                    ? hole.CenterPoint.X < centerPanel.X
                    : hole.CenterPoint.Y < centerPanel.Y;
            }
            // Sorting is shared with the fixed-corner rule. Null is passed for the panel because
            // that method never reads it.
            AssignMarkHolesForFixedCorner(null, curViewMode, centerPanel, holes, ref holeListA, ref holeListB, ref holeListC, ref holeListD);
        }


        /// <summary>
        /// 释放孔位信息 对齐门芯板 含有孔 边角料 百变格
        /// </summary>
        /// <param name="curViewMode"></param>
        /// <param name="centerPanel"></param>
        /// <param name="markHoles"></param>
        /// <param name="holeListA"></param>
        /// <param name="holeListB"></param>
        /// <param name="holeListC"></param>
        /// <param name="holeListD"></param>
        public static void AssignMarkHolesForFixedCorner(CBasePanel panel, ViewModeFlags curViewMode, Vector3 centerPanel, List<CMarkInfo> markHoles,
           ref List<CMarkInfo> holeListA, ref List<CMarkInfo> holeListB, ref List<CMarkInfo> holeListC, ref List<CMarkInfo> holeListD)
        {
            // Other views leave all four lists unchanged. A mark goes to a list only when its
            // OperatePlane equals A, B, C or D exactly, so any other value lands nowhere. The
            // lists hold the same mark objects as the input, so later edits to a mark show up in
            // both.
            switch (curViewMode)
            {
                case ViewModeFlags.Model2D:
                case ViewModeFlags.Coord2D:
                    //A
                    holeListA.AddRange(markHoles.Where(p => p.OperatePlane == OperatePlaneFlags.A).ToList());
                    //B
                    holeListB.AddRange(markHoles.Where(p => p.OperatePlane == OperatePlaneFlags.B).ToList());
                    //C
                    holeListC.AddRange(markHoles.Where(p => p.OperatePlane == OperatePlaneFlags.C).ToList());
                    //D
                    holeListD.AddRange(markHoles.Where(p => p.OperatePlane == OperatePlaneFlags.D).ToList());
                    break;
            }
        }

        #endregion

        #endregion

        #region 获取孔位信息

        #region 轮廓信息

        /// <summary>
        /// 释放异形开料尺寸数值
        /// </summary>
        /// <returns></returns>
        public static void GetMarkHolesFromIrregularContours(GlobalProcessParamUtil paramStation, List<LwPolylineVertex> lwPolylineVertices, ref List<CMarkInfo> holes)
        {
            // Only the 开料尺寸标注 standard produces contour marks; every other SelectStandard leaves
            // holes untouched.
            if (paramStation.SelectStandard == eMarkInfoType.开料尺寸标注)
            {
                // Each vertex becomes one X-direction linear mark on face A. It is shifted by half
                // the plate thickness and half the panel width into the frame of centerPanel. For
                // example, vertex (-20, -400) with thickness 40 and width 800 maps to (0, 0).
                var vs = lwPolylineVertices.Select(p => new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.Position.X + paramStation.DoorPlateThickness / 2, p.Position.Y + paramStation.PanelWidth / 2, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)eMarkType.Linear,
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                }).ToList();

                holes.AddRange(vs);
            }
        }

        #endregion

        #region 孔信息

        /// <summary>
        /// 百变格
        /// </summary>
        /// <param name="holes"></param>
        /// <param name="markHoles"></param>
        public static void GetMarkHolesFromHoles(List<CBaseHole> holes, ref List<CMarkInfo> markHoles)
        {
            // Each hole gives one Y-direction linear mark on face A at its real-time location.
            // IsCreateDownPos stays false until the proximity rule sets it.
            var qp = holes.Select(p => new CMarkInfo()
            {
                CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                OperatePlane = OperatePlaneFlags.A,
                MarkType = (int)eMarkType.Linear,
                Direction = OperatePlaneFlags.Y,
                ArrowFace = OperatePlaneFlags.X,
            }).ToList();

            markHoles.AddRange(qp);
        }

        /// <summary>
        /// 百变格
        /// </summary>
        /// <param name="locks"></param>
        /// <param name="markHoles"></param>
        public static void GetMarkLocksFromHoles(List<CBaseLock> locks, ref List<CMarkInfo> markHoles)
        {
            // Locks are handled exactly like holes, giving one Y-direction linear mark per lock at
            // its real-time location.
            var qp = locks.Select(p => new CMarkInfo()
            {
                CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                OperatePlane = OperatePlaneFlags.A,
                MarkType = (int)eMarkType.Linear,
                Direction = OperatePlaneFlags.Y,
                ArrowFace = OperatePlaneFlags.X,
            }).ToList();

            markHoles.AddRange(qp);
        }

        #endregion

        #region 斜孔信息

        /// <summary>
        /// 百变格
        /// </summary>
        /// <param name="obliqueHoles"></param>
        /// <param name="holes"></param>
        public static void GetMarkHolesFromObliqueHoles(List<CBaseObliqueHole> obliqueHoles, ref List<CMarkInfo> holes)
        {
            // fs makes one Y-direction mark for every oblique hole of any kind. It is offset by
            // DoubleObliqueHolePlace scaled by Tech, so a Tech of -1 reverses the offset. For
            // example, location (100, 50), place (8, 0) and Tech -1 give (92, 50).
            var fs =
                from p in obliqueHoles
                let d = p as CBaseDoubleObliqueHole
                select new CMarkInfo
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX + p.DoubleObliqueHolePlace.X * p.Tech,
                        p.LocationRealTimeY + p.DoubleObliqueHolePlace.Y * p.Tech, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)eMarkType.Linear,
                    Direction = OperatePlaneFlags.Y,
                    ArrowFace = OperatePlaneFlags.X,
                    IsCreateDownPos = true
                };

            // fx takes only double oblique holes. With RA alignment, X gets the full XDistance and
            // Y a third of YDistance; otherwise X gets a third and Y the full distance. For
            // example, RA with XDistance 30, YDistance 9 and Tech 1 adds (30, 3).
            var fx =
                from p in obliqueHoles
                let d = p as CBaseDoubleObliqueHole
                where d != null
                select new CMarkInfo
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX + (eObliqueHoleAlignment.RA == d.ObliqueAlignment ? d.XDistance : d.XDistance / 3) * p.Tech,
                        p.LocationRealTimeY + (eObliqueHoleAlignment.RA == d.ObliqueAlignment ? d.YDistance / 3 : d.YDistance) * p.Tech, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)eMarkType.Linear,
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = true
                };

            // fs1 builds a Y-direction mark for each double oblique hole from its
            // DoubleObliqueHolePlace offset scaled by Tech, with IsCreateDownPos false where fs
            // uses true.
            var fs1 =
                from p in obliqueHoles
                let d = p as CBaseDoubleObliqueHole
                where d != null
                select new CMarkInfo
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX + d.DoubleObliqueHolePlace.X * p.Tech,
                        p.LocationRealTimeY + d.DoubleObliqueHolePlace.Y * p.Tech, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)eMarkType.Linear,
                    Direction = OperatePlaneFlags.Y,
                    ArrowFace = OperatePlaneFlags.X,
                    IsCreateDownPos = false
                };

            // fz places one X-direction mark at the plain real-time location of every oblique
            // hole, with no offset.
            var fz =
                from p in obliqueHoles
                let d = p as CBaseSingleObliqueHole
                select new CMarkInfo
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX + 0,
                        p.LocationRealTimeY + 0, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)eMarkType.Linear,
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = true
                };


            // Union removes duplicates by CMarkInfo equality, and the class as shown keeps
            // reference equality, so every new mark stays. n oblique holes of which k are double
            // give 2n + 2k marks, in the order fs, fx, fz, fs1. For example, 3 holes with 1 double
            // give 8 marks.
            var fAll = fs.Union(fx).Union(fz).Union(fs1).ToList();

            holes.AddRange(fAll);
        }

        #endregion

        #region 猫眼槽

        /// <summary>
        /// 获取猫眼槽位置
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        /// <param name="slots"></param>
        /// <param name="holes"></param>
        public static void GetMarkHolesFromSlots(GlobalProcessParamUtil paramStation, CBasePanel panel, List<CBaseSlot> slots, ref List<CMarkInfo> holes)
        {
            // widthStart chooses the overturned line width when Front2Overturn is set. It is used
            // only to build the SlotUtilWindow.
            var widthStart = paramStation.Front2Overturn ? CConstFefinedData.BigSlotLineWidthOverturn : CConstFefinedData.BigSlotLineWidth;

            // Only slots with the default dog-ear type count. In overturn mode they must also be
            // at least BigSlotOverturnDepth deep.
            var rngs = slots.Where(p => p.DogEarType == eDogEarType.无特修_默认);
            if (paramStation.Front2Overturn)
            {
                rngs = rngs.Where(p => p.Depth >= CConstFefinedData.BigSlotOverturnDepth);
            }

            BaseSlotUtil rng = new SlotUtilWindow(panel, paramStation.Front2Overturn, widthStart, 0);
            // This runs before any slot is converted, because the query below is deferred and only
            // calls CalculationPanelPointInformation when enumerated.
            rng.CalculationCenterTransverseLength();

            #region

            // The query is deferred, so each enumeration of bls or trs calls
            // CalculationPanelPointInformation again. In the join below, trs is enumerated once
            // for each bl.
            var query = from w in rngs
                        select rng.CalculationPanelPointInformation(w, false);

            var blIndexs = new List<int>() { 3, 5 };
            var trIndexs = new List<int>() { 2, 4 };

            // By CMarkOperate's index list, bl holds the bottom marks (3 and 5) and tr holds the
            // top ones (2 and 4). Marks with Depth 5 or less, or with any other index, are
            // dropped.
            var bls = query.Where(p => blIndexs.Contains(p.Operate.Index) && p.Depth > 5);

            var trs = query.Where(p => trIndexs.Contains(p.Operate.Index) && p.Depth > 5);


            // This builds a cross join, so every bl/tr pair produces a tr mark and each bl adds one
            // mark. For example, 2 bl and 3 tr give 6 pairs and 8 added marks.
            var gs = from b in bls
                     from t in trs
                     let s = Math.Abs(b.Center.Y - t.Center.Y)
                     select new { Value = s, CMarkInfoBl = b, CMarkInfoTr = t };

            // Records, by reference, which bl marks have already been shifted and set up.
            List<CMarkInfo> notMarHoles = new List<CMarkInfo>();

            foreach (var item in gs)
            {
                // The same bl instance is shared by all its pairs, so it is shifted and set up
                // only in its first pair.
                bool isFirstBl = !notMarHoles.Contains(item.CMarkInfoBl);
                if (isFirstBl)
                {
                    notMarHoles.Add(item.CMarkInfoBl);
                    item.CMarkInfoBl.CenterPoint.X += CConstFefinedData.BigSlotLineWidthOverturn / 2;
                    item.CMarkInfoBl.OperatePlane = OperatePlaneFlags.A;
                    // A Y gap of at most 45 between the pair's centres makes bl an Angle mark; a
                    // larger gap makes it a Radius mark. The Enum.Parse round trip returns the
                    // same value. Only a bl's first pair decides, so gaps of 30 then 60 leave it
                    // as Angle.
                    item.CMarkInfoBl.MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), (item.Value <= 45 ? eMarkType.Angle : eMarkType.Radius).ToString());
                    item.CMarkInfoBl.Direction = OperatePlaneFlags.X;
                    item.CMarkInfoBl.ArrowFace = OperatePlaneFlags.Y;
                }
                // This is recomputed for every pair from whether the diameter equals either
                // internal TRT constant.
                item.CMarkInfoBl.IsSignMarkHoles = item.CMarkInfoBl.Diameter == CConstFefinedData.BigSlot_Internal_TRT23 || item.CMarkInfoBl.Diameter == CConstFefinedData.BigSlot_Internal_TRT25;
                item.CMarkInfoTr.IsSignMarkHoles = item.CMarkInfoTr.Diameter == CConstFefinedData.BigSlot_Internal_TRT23 || item.CMarkInfoTr.Diameter == CConstFefinedData.BigSlot_Internal_TRT25;

                item.CMarkInfoTr.OperatePlane = OperatePlaneFlags.A;
                item.CMarkInfoTr.MarkType = (int)(eMarkType.Angle);
                item.CMarkInfoTr.Direction = OperatePlaneFlags.X;
                item.CMarkInfoTr.ArrowFace = OperatePlaneFlags.Y;

                // Both branches add the same marks. Only when both marks are sign slots is tr's
                // IsCreateDownPos forced to false; otherwise it keeps the value from
                // CalculationPanelPointInformation.
                if (!item.CMarkInfoBl.IsSignMarkHoles || !item.CMarkInfoTr.IsSignMarkHoles)
                {
                    // A bl with no tr, or a tr with no bl, never appears in gs and so is never
                    // added.
                    if (isFirstBl) holes.Add(item.CMarkInfoBl);
                    holes.Add(item.CMarkInfoTr);
                }
                else
                {
                    item.CMarkInfoTr.IsCreateDownPos = false;

                    if (isFirstBl) holes.Add(item.CMarkInfoBl);
                    holes.Add(item.CMarkInfoTr);
                }
            }

            #endregion
        }

        #endregion

        #region 斜槽

        /// <summary>
        /// 获取斜槽位置
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="obliqueSlots"></param>
        /// <param name="holes"></param>
        public static void GetMarkHolesFromObliqueSlots(CBasePanel panel, List<CBaseObliqueSlot> obliqueSlots, ref List<CMarkInfo> holes)
        {
            // Only default dog-ear slots are used. Each slot is reduced to one base point, which
            // is later split into an X mark and a Y mark.
            var query = obliqueSlots.Where(p => p.DogEarType == eDogEarType.无特修_默认).Select(p =>
            {
                var d0 = p as CBaseDoubleObliqueSlot;
                var d1 = p as CBaseSingleObliqueSlot;

                var result = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0)
                };

                if (d0 != null)
                {
                    // For a double slot, RotationZ gets panel.Width as its first argument when
                    // Tech is -1 and 0 otherwise. Its angle argument is 0 for RA alignment and 90
                    // otherwise. The point is then offset by DoubleObliqueSlotPlace plus half the
                    // internal overturned line width in X.
                    var direction = d0.ObliqueAlignment == eObliqueHoleAlignment.RA ? 0 : 90;
                    result.CenterPoint = result.CenterPoint.RotationZ(d0.Tech == -1 ? panel.Width : 0, 0, direction);

                    result.CenterPoint.X += d0.DoubleObliqueSlotPlace.X + CConstFefinedData.SlotLineWidthInternalOverturn / 2;
                    result.CenterPoint.Y += d0.DoubleObliqueSlotPlace.Y;
                }
                else if (d1 != null)
                {
                    // A single slot is placed from its corner. Distance magnitudes are measured in
                    // from the left or bottom edge, or subtracted from Width or Height for right
                    // and top corners. For example, RT on an 800 by 2000 panel with distances (50,
                    // 60) from location (0, 0) gives (750, 1940).
                    switch (d1.CornersType)
                    {
                        case eCornersType.LB:
                            result.CenterPoint.X += Math.Abs(d1.XDistance);
                            result.CenterPoint.Y += Math.Abs(d1.YDistance);
                            break;
                        case eCornersType.LT:
                            result.CenterPoint.X += Math.Abs(d1.XDistance);
                            result.CenterPoint.Y += panel.Height - Math.Abs(d1.YDistance);
                            break;
                        case eCornersType.RT:
                            result.CenterPoint.X += panel.Width - Math.Abs(d1.XDistance);
                            result.CenterPoint.Y += panel.Height - Math.Abs(d1.YDistance);
                            break;
                        case eCornersType.RB:
                            result.CenterPoint.X += panel.Width - Math.Abs(d1.XDistance);
                            result.CenterPoint.Y += Math.Abs(d1.YDistance);
                            break;
                        default: break;
                    }


                    // This is added for every single slot, including those whose corner type is
                    // unlisted and keeps its location.
                    result.CenterPoint.X += CConstFefinedData.SlotLineWidthInternalOverturn / 2;
                }
                return result;
            });

            // Both marks copy the same base point. The Y mark goes below (IsCreateDownPos true)
            // and the X mark does not.
            var xs = query.Select(u =>
            {
                var xs0 = new CMarkInfo()
                {
                    CenterPoint = u.CenterPoint,
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = false
                };

                var ys0 = new CMarkInfo()
                {
                    CenterPoint = u.CenterPoint,
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.Y,
                    ArrowFace = OperatePlaneFlags.X,
                    IsCreateDownPos = true
                };
                return new { Y = ys0, X = xs0 };
            });

            // The deferred queries run here, once. For each slot the Y mark is added before the X
            // mark.
            foreach (var item in xs)
            {
                holes.Add(item.Y);
                holes.Add(item.X);
            }
        }

        #endregion

        #region 门洞标准尺寸

        /// <summary>
        /// 获取门洞尺寸
        /// </summary>
        public static void GetMarkHolesFromDoorHoles(CBasePanel panel, List<CBaseDoorHole> doorHoles, ref List<CMarkInfo> holes)
        {
            // Each door hole yields six Angle marks, added in the order A, C, mr, ml, B, D. Only
            // markInfosC is tagged face C; the other five are tagged face A.
            foreach (var p in doorHoles)
            {
                #region 创ABCD面

                var markInfosA = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = true
                };
                var markInfosC = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.C,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = true
                };


                var mr = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = false
                };


                var ml = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.X,
                    ArrowFace = OperatePlaneFlags.Y,
                    IsCreateDownPos = false
                };

                var markInfosB = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.Y,
                    ArrowFace = OperatePlaneFlags.X,
                    IsCreateDownPos = false
                };


                var markInfosD = new CMarkInfo()
                {
                    CenterPoint = new Vector3(p.LocationRealTimeX, p.LocationRealTimeY, 0),
                    OperatePlane = OperatePlaneFlags.A,
                    MarkType = (int)(eMarkType)Enum.Parse(typeof(eMarkType), eMarkType.Angle.ToString()),
                    Direction = OperatePlaneFlags.Y,
                    ArrowFace = OperatePlaneFlags.X,
                    IsCreateDownPos = false
                };

                #endregion

                // markInfosA moves up by the gap between panel height and hole height. For
                // example, a 2000 panel and an 800 hole add 1200 to Y.
                markInfosA.CenterPoint.Y += panel.Height - p.Height;

                // For 左中 and 左右 handle types, mr moves right by the magnitude of XDistance. Any
                // other type moves it by panel width minus XDistance minus hole width, for example
                // 800 - 100 - 200 = 500.
                switch (p.LocalCornersType)
                {
                    case (int)DoorHandleExistChType.左中:
                    case (int)DoorHandleExistChType.左右:
                        mr.CenterPoint.X += Math.Abs(p.XDistance);
                        break;
                    default:
                        mr.CenterPoint.X += panel.Width - p.XDistance - p.Width;
                        break;
                }

                // For 中间位置_底下 and 左上_右下, ml shifts X by MidPosition alone. Every other type also
                // adds MidPositionWidth.
                switch (p.MidLocalCornersType)
                {
                    case (int)MidDoorHoleType.中间位置_底下:
                    case (int)MidDoorHoleType.左上_右下:
                        ml.CenterPoint.X += p.MidPosition;
                        break;
                    default:
                        ml.CenterPoint.X += p.MidPosition + p.MidPositionWidth;
                        break;
                }

                holes.Add(markInfosA);
                holes.Add(markInfosC);
                holes.Add(mr);
                holes.Add(ml);

                // markInfosB and markInfosD keep the raw location as Y-direction marks on face A
                // with IsCreateDownPos false.
                holes.Add(markInfosB);
                holes.Add(markInfosD);
            }
        }

        #endregion

        private static void GetMarkHolesFromCustomDiagrams(List<BaseCustomDiagram> customDiagrams, ref List<CMarkInfo> holes)
        {
        }

        private static void SortHolesByFixedPointX(List<CMarkInfo> holes, Vector2 point, ViewModeFlags curViewMode = default(ViewModeFlags))
        {
        }

        private static void SortHolesByFixedPointY(List<CMarkInfo> holes, Vector2 point, ViewModeFlags curViewMode = default(ViewModeFlags))
        {
        }

        #endregion
    }
}
