/*
 * Prepares panel data for drilling: it finds the outline edges that lie on the X=0 or Y=0 axis,
 * tests points against the outline's bounding box, and checks and rebuilds a panel for
 * double-panel mode. In that mode DoublePanelObjsIsRight rejects panels that mix top-face and
 * bottom-face work or, outside mode 1, have through features. ConstructPanelObjsForDoublePanelMode
 * then mirrors one copy, stacks it on the other with MergePanelObjs and doubles the thickness,
 * setting the flag that makes the check skip its tests afterwards. OnlyHasVerHole tells whether a
 * panel holds only processed face holes, and ConstructPanelPreByFilterObj drops nested holes and
 * slots, joins close slots and drops holes inside slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf.Entities;
using netDxf;
using System.Windows;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using netCore.Model;
using netCore;
using Q = ClipperLib;
using netCore.Tools;
using netCore.Prop;
using netHoleModel;
using netToolLib;
namespace netHole
{
    /// <summary>
    /// 板工具类
    /// </summary>
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 获得X为0的所有Y的范围
        /// </summary>
        /// <param name="vertexes"></param>
        /// <returns></returns>
        public static List<Tuple<double, double>> GetXZeroYRange(List<LwPolylineVertex> vertexes)
        {
            List<Tuple<double, double>> ret = new List<Tuple<double, double>>();
            // The true flag collects runs of outline vertexes with |X| <= 0.1, that is, edges
            // lying on the Y axis, and each run becomes one range.
            List<List<LwPolylineVertex>> lineVers = GetYZeroLineList(vertexes, true);

            foreach (var yLineVers in lineVers)
            {
                // Only the run's two end vertexes are used, ordered so that Item1 <= Item2; for
                // example, a run from (0,50) to (0,0) gives (0,50).
                double y0 = yLineVers[0].Position.Y;
                double y1 = yLineVers[yLineVers.Count - 1].Position.Y;
                ret.Add(new Tuple<double, double>(Math.Min(y0, y1), Math.Max(y0, y1)));
            }
            return ret;
        }

        /// <summary>
        /// 获得Y为0的所有X的范围
        /// </summary>
        /// <param name="vertexes"></param>
        /// <returns></returns>
        public static List<Tuple<double, double>> GetYZeroXRange(List<LwPolylineVertex> vertexes)
        {
            List<Tuple<double, double>> ret = new List<Tuple<double, double>>();
            // With false the runs are vertexes with |Y| <= 0.1, so each tuple is the X span of an
            // edge lying on the X axis.
            List<List<LwPolylineVertex>> lineVers = GetYZeroLineList(vertexes, false);

            foreach (var yLineVers in lineVers)
            {
                double x0 = yLineVers[0].Position.X;
                double x1 = yLineVers[yLineVers.Count - 1].Position.X;
                ret.Add(new Tuple<double, double>(Math.Min(x0, x1), Math.Max(x0, x1)));
            }
            return ret;
        }

        /// <summary>
        /// 获取所有Y轴为零的折线
        /// </summary>
        /// <param name="vertexes"></param>
        /// <returns></returns>
        private static List<List<LwPolylineVertex>> GetYZeroLineList(List<LwPolylineVertex> vertexes, bool isYAxis)
        {
            // Splits the vertex list into maximal runs of consecutive vertexes lying within 0.1 of
            // the chosen axis (X=0 when isYAxis is true, Y=0 otherwise). The outline is treated as
            // closed, so a run that ends the list is joined to one that starts it. An empty list
            // gives an empty result.
            LwPolylineVertex ver = null;

            List<List<LwPolylineVertex>> ret = new List<List<LwPolylineVertex>>();
            List<LwPolylineVertex> lineVers = new List<LwPolylineVertex>();
            for (int i = 0; i < vertexes.Count; i++)
            {
                ver = vertexes[i];
                // A vertex off the axis ends the current run; the run is stored and a new list is
                // started, so stored runs are not changed by later vertexes.
                if ((isYAxis && Math.Abs(ver.Position.X) > 0.1) || (!isYAxis && Math.Abs(ver.Position.Y) > 0.1))
                {
                    if (lineVers.Count > 0)
                    {
                        ret.Add(lineVers);
                        lineVers = new List<LwPolylineVertex>();
                    }
                    continue;
                }
                lineVers.Add(ver);
            }
            if (lineVers.Count > 0)
            {
                // A run still open at the end wraps round to the start when the first stored run
                // begins at vertexes[0], and it is put in front of that run. Example with isYAxis
                // true and (0,0),(100,0),(100,50),(0,50): the first run is [v0], the trailing run
                // [v3] is prepended to give [v3,v0], and the Y range is (0,50).
                if (ret.Count > 0 && ret[0][0] == vertexes[0])
                {
                    lineVers.AddRange(ret[0]);
                    ret[0] = lineVers;
                }
                else
                {
                    // This also covers the case where every vertex lies on the axis: nothing was
                    // stored, so the whole list forms one run.
                    ret.Add(lineVers);
                }
            }
            // A run of a single vertex only touches the axis at a corner and forms no edge, so it
            // is dropped.
            ret.RemoveAll(l => l.Count < 2);
            return ret;
        }


        /// <summary>
        /// 暂时脱离业务对象，独立完成
        /// 这里是dll读取打点产生的缺陷所致
        /// 如也隔离CBasePanel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool IsInPanel(CBasePanel panel, double x, double y, double machiningTolerance)
        {
            // Uses the axis-aligned bounding box of the outline, not the polygon itself; boundLeft
            // holds the largest X and boundRight the smallest.
            double boundLeft = panel.Vertexes.Max(v => v.Position.X);
            double boundRight = panel.Vertexes.Min(v => v.Position.X);
            double boundTop = panel.Vertexes.Max(v => v.Position.Y);
            double boundBottom = panel.Vertexes.Min(v => v.Position.Y);

            // The comparisons are strict and the tolerance is pulled inward: for X from 0 to 600
            // and tolerance 1, x must lie in (1, 599), so a point on or near an edge counts as
            // outside.
            return x < (boundLeft - machiningTolerance) && x >(boundRight + machiningTolerance) && y < (boundTop - machiningTolerance) && y >(boundBottom + machiningTolerance);
        }


        /// <summary>
        /// 暂时脱离业务对象，独立完成
        /// 这里是dll读取打点产生的缺陷所致
        /// 如也隔离CBasePanel
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool IsInPanel(double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double x, double y, double machiningTolerance)
        {
            // Same test as the panel overload, with the bounds passed directly; for each axis the
            // caller passes the maximum before the minimum.
            return x < (panelMaxX - machiningTolerance) && x > (panelMinX + machiningTolerance) && y < (panelMaxY - machiningTolerance) && y > (panelMinY + machiningTolerance);
        }




        /// <summary>
        /// 暂时脱离业务对象，独立完成
        /// 这里是dll读取打点产生的缺陷所致
        /// 如也隔离CBasePanel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        private static bool IsInPanel(CBasePanel panel, double x, double y, double z, double machiningTolerance)
        {
            double boundLeft = panel.Vertexes.Max(v => v.Position.X);
            double boundRight = panel.Vertexes.Min(v => v.Position.X);
            double boundTop = panel.Vertexes.Max(v => v.Position.Y);
            double boundBottom = panel.Vertexes.Min(v => v.Position.Y);

            // Z is tested against the board's thickness, from 0 at the bottom face up to
            // Thickness, and shrunk by the tolerance like X and Y.
            double boundHeight = panel.Thickness;
            double boundLow = 0;
            return x < (boundLeft - machiningTolerance) && x >(boundRight + machiningTolerance) && y < (boundTop - machiningTolerance) && y > (boundBottom + machiningTolerance) && z < (boundHeight - machiningTolerance) && z >(boundLow + machiningTolerance);
        }



        /// <summary>
        /// 检查板在X为0处的边是否落在固定定位范围内
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        public static bool CheckPanelCanFixLocation(GlobalProcessParamUtil paramStation, CBasePanel panel)
        {
            // The check only applies when fixed location is switched on (value 1); any other value
            // accepts every panel.
            if (paramStation.UsingFixLocation == 1)
            {
                Tuple<double, double> fixedLocationRange = paramStation.FixedLocationRange;
                var xZeroRange = GetXZeroYRange(panel.Vertexes);
                bool isInFixedRange = false;
                foreach (var item in xZeroRange)
                {
                    // A range is skipped only when it lies wholly above or wholly below the fixed
                    // range, with 0.1 of slack; any overlap passes. Example: with fixed range
                    // (100,300), an edge (0,50) is skipped because 50.1 < 100, while an edge
                    // (250,400) overlaps and passes.
                    if (item.Item1 - 0.1 > fixedLocationRange.Item2 || item.Item2 + 0.1 < fixedLocationRange.Item1)
                    {
                        continue;
                    }
                    else
                    {
                        isInFixedRange = true;
                        break;
                    }
                }
                // A panel with no edge on X=0 yields no ranges and so fails here.
                if (!isInFixedRange)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查板数据是否是符合双面加工模式,此板框工艺输出要根据界面的勾选情况判断
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="doublepanelmodetype"></param>
        public static bool DoublePanelObjsIsRight(CBasePanel panel, int doublepanelmodetype, double tolerance, out string msg)
        {
            msg = "";
            // Mode 0 means double-panel mode is off, so nothing is checked and msg stays empty.
            if (doublepanelmodetype == 0)
            {
                return true;
            }
            // A panel already rebuilt by ConstructPanelObjsForDoublePanelMode has this flag set
            // and passes without any checks.
            if (!panel.IsTranslatedDoublePanelData)
            {
                // First rule, applied in every nonzero mode: a panel may not have work on both the
                // top face (UP) and the bottom face (DOWN) across holes, slots, millings, the
                // general collection, locks and lamellos.
                if (panel.Holes.Count(h => h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 || panel.Locks.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 || panel.Lamellos.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0)
                {
                    if (panel.Holes.Count(h => h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0 ||
                        panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0 ||
                        panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0 ||
                        panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0 ||
                        panel.Locks.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0 ||
                        panel.Lamellos.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN) > 0)
                    {
                        msg = Localizer.LS("MultiTaskManage.DoublePanelModeUpDownError", "双板模式不能同时加工正反面");
                        return false;
                    }
                }
                // Second rule, for modes other than 1: no face feature may reach through the
                // board, meaning a depth of at least Thickness minus tolerance; locks use
                // ParamObj.DeepDepth as their depth. Example: with thickness 18 and tolerance 0.5,
                // a hole of depth 17.6 fails.
                if (doublepanelmodetype != 1)
                {
                    if (panel.Holes.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.Depth >= panel.Thickness - tolerance) > 0 ||
                        panel.Slots.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.Depth >= panel.Thickness - tolerance) > 0 ||
                        panel.Millings.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.Depth >= panel.Thickness - tolerance) > 0 ||
                        panel.ObjCollection.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.Depth >= panel.Thickness - tolerance) > 0 ||
                        panel.Locks.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.ParamObj.DeepDepth >= panel.Thickness - tolerance) > 0 ||
                   panel.Lamellos.Count(h => (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && h.Depth >= panel.Thickness - tolerance) > 0
                   )
                    {
                        msg = Localizer.LS("MultiTaskManage.DoublePanelModeDepthExceedError", "双板模式通孔通槽类只支持 1 镜像加工");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 根据模式重新拼装板对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curQuadrant"></param>
        /// <param name="coorAngle"></param>
        /// <param name="doublepanelmodetype"></param>
        public static void ConstructPanelObjsForDoublePanelMode(CBasePanel panel, Quadrant curQuadrant, double coorAngle, int doublepanelmodetype)
        {
            // Mode 0 leaves the panel untouched; any other mode changes the panel in place.
            if (doublepanelmodetype == 0)
            {
                return;
            }
            var downHoles = new List<CBaseHole>();
            // Face holes at least as deep as the board, with no tolerance here, are taken out
            // before the copy so they are not doubled; deep copies of them are kept and added back
            // once the panel is stacked.
            if (panel.Holes.Count(s => (s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && s.Depth >= panel.Thickness) > 0)
            {
                downHoles = (List<CBaseHole>)ObjectHelper.DeepCopy(panel.Holes.Where(s => (s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && s.Depth >= panel.Thickness).ToList());
                panel.Holes.RemoveAll(s => (s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) && s.Depth >= panel.Thickness);
            }
            // The copy is taken after the through holes are removed, so both halves hold the same
            // remaining objects.
            CBasePanel newpanel = (CBasePanel)ObjectHelper.DeepCopy(panel);
            CBasePanel worckpanel = null;
            // The mirrored half is the original panel when it has any top-face work, and the copy
            // otherwise; the other half is left as it is.
            if (panel.Holes.Count(h => h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Slots.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Millings.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.ObjCollection.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Locks.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0 ||
                    panel.Lamellos.Count(s => s.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP) > 0)
            {
                worckpanel = panel;
            }
            else
            {
                worckpanel = newpanel;
            }
            // Modes 1 to 3 all mirror through the Z plane, and modes 2 and 3 add one more mirror.
            // Any other nonzero value still stacks the panel, but without mirroring.
            if (doublepanelmodetype == 1 || doublepanelmodetype == 2 || doublepanelmodetype == 3)
            {
                CHoleMath.MirrorPanel(worckpanel, curQuadrant, MirrorPlane.Z);
            }
            if (doublepanelmodetype == 2)
            {
                // The coordinate angle is compared exactly with 90° and 270° in radians; at those
                // angles mode 2 mirrors in Y, and at any other angle it mirrors in X.
                if (coorAngle == 90d / 180d * Math.PI || coorAngle == 270d / 180d * Math.PI)
                {
                    CHoleMath.MirrorPanel(worckpanel, curQuadrant, MirrorPlane.Y);
                }
                else
                {
                    CHoleMath.MirrorPanel(worckpanel, curQuadrant, MirrorPlane.X);
                }
            }
            else if (doublepanelmodetype == 3)
            {
                // Mode 3 makes the opposite choice: X at 90° or 270°, and Y otherwise.
                if (coorAngle == 90d / 180d * Math.PI || coorAngle == 270d / 180d * Math.PI)
                {
                    CHoleMath.MirrorPanel(worckpanel, curQuadrant, MirrorPlane.X);
                }
                else
                {
                    CHoleMath.MirrorPanel(worckpanel, curQuadrant, MirrorPlane.Y);
                }
            }

            // The original thickness is kept before doubling because MergePanelObjs shifts the
            // copy up by exactly one board.
            double heightz = panel.Thickness;
            panel.Thickness = 2 * heightz;
            panel.IsTranslatedDoublePanelData = true;
            // The copy's objects get new ids; holes, slots, locks and lamellos are also raised by
            // heightz. All of them are then appended to the panel.
            MergePanelObjs(panel, newpanel, heightz);
            if (downHoles.Count > 0)
            {
                foreach (var item in downHoles)
                {
                    // The kept through holes now span the doubled board: depth becomes the new
                    // thickness and Z is doubled. For example, with thickness 18, a hole at Z 18
                    // gets depth 36 and Z 36, while Z 0 stays 0.
                    item.Depth = panel.Thickness;
                    item.CenterPoint.Z = item.CenterPoint.Z * 2;
                    panel.Holes.Add(item);
                }
            }
        }

        /// <summary>
        /// 合并
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="panel2"></param>
        private static void MergePanelObjs(CBasePanel panel, CBasePanel panel2, double heightz)
        {
            // Every moved object gets a fresh GUID in the 32-digit "N" format, so the two halves
            // carry distinct ids; holes are also raised by heightz.
            panel2.Holes.ForEach(a => { a.CenterPoint.Z += heightz; a.GuIdCode = Guid.NewGuid().ToString("N"); });
            panel.Holes.AddRange(panel2.Holes);
            foreach (var item in panel2.Slots)
            {
                item.GuIdCode = Guid.NewGuid().ToString("N");
                item.StartPoint.Z += heightz;
                item.EndPoint.Z += heightz;
                // Each polyline point is read, shifted and written back into the list, so the
                // change takes effect even when the point type is a value type.
                for (int i = 0; i < item.Points.Count; i++)
                {
                    var temppoint = item.Points[i];
                    temppoint.Z += heightz;
                    item.Points[i] = temppoint;
                }
            }
            panel.Slots.AddRange(panel2.Slots);
            // Millings and the general collection only get new ids; their coordinates are not
            // shifted.
            panel2.Millings.ForEach(a => { a.GuIdCode = Guid.NewGuid().ToString("N"); });
            panel.Millings.AddRange(panel2.Millings);
            panel2.ObjCollection.ForEach(a => a.GuIdCode = Guid.NewGuid().ToString("N"));
            panel.ObjCollection.AddRange(panel2.ObjCollection);
            // The lock centre is replaced by a new sum rather than being changed field by field.
            panel2.Locks.ForEach(a => { a.CenterPoint += new netDxf.Vector3(0, 0, heightz); a.GuIdCode = Guid.NewGuid().ToString("N"); });
            panel.Locks.AddRange(panel2.Locks);
            panel2.Lamellos.ForEach(a => { a.CenterPoint.Z += heightz; a.GuIdCode = Guid.NewGuid().ToString("N"); });
            panel.Lamellos.AddRange(panel2.Lamellos);
        }

        /// <summary>
        /// 是否只有垂向加工孔
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool OnlyHasVerHole(CBasePanel panel)
        {
            // Counts processed holes on the top or bottom face; holes marked NOPROCESS are ignored
            // here and in every check below.
            var verholes = panel.Holes.Count(h => h.ProcessStatus != netHoleModel.ProcessFlags.NOPROCESS
            && (h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_DOWN || h.OperatePlane == OperatePlaneFlags.MACHINSURFACE_UP));
            // Counts processed holes on the four edge planes; holes on planes in neither group do
            // not affect the result.
            var otherholes = panel.Holes.Count(h => h.ProcessStatus != netHoleModel.ProcessFlags.NOPROCESS && (h.OperatePlane == OperatePlaneFlags.EDGE_DOWN
                || h.OperatePlane == OperatePlaneFlags.EDGE_FLEXIBLE_DOWN || h.OperatePlane == OperatePlaneFlags.EDGE_FLEXIBLE_UP || h.OperatePlane == OperatePlaneFlags.EDGE_UP));
            // At least one processed face hole is required, so a panel with no work at all returns
            // false.
            if (verholes == 0)
            {
                return false;
            }
            if (otherholes > 0)
            {
                return false;
            }

            // Any processed object of another kind, from slots through to oblique slots, also
            // makes the result false.
            if (panel.Slots.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.Millings.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.Lamellos.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.Locks.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.ObjCollection.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.DoorGemels.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.DoorHandles.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.DoorHinges.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.DoorKeyHoles.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.ObliqueHoles.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            if (panel.ObliqueSlots.Count(h => !(h.ProcessStatus == netHoleModel.ProcessFlags.NOPROCESS)) > 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 根据过滤参数进行一次对象过滤并更新和修改板对象
        /// 目前支持(过滤孔内孔)
        /// </summary>
        /// <param name="panel"></param>
        public static void ConstructPanelPreByFilterObj(CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            //孔内孔过滤
            var listDelete = new List<CBaseHole>();
            // Hole-in-hole filter: for each hole, every other hole for which
            // CHoleUtil.IsHoleInHole(candidate, current, thickness) holds is marked. A hole that
            // is already marked is not used as the outer hole, so it cannot cause further
            // deletions.
            foreach (var item in panel.Holes)
            {
                if (listDelete.Contains(item))
                {
                    continue;
                }
                foreach (var item2 in panel.Holes)
                {
                    if (item2 == item)
                    {
                        continue;
                    }
                    if (CHoleUtil.IsHoleInHole(item2, item, panel.Thickness))
                    {
                        listDelete.Add(item2);
                    }
                }
            }


            // Removal waits until the loops finish because a List cannot be changed while foreach
            // is enumerating it.
            listDelete.ForEach(s => panel.Holes.Remove(s));

            // Slots at the same position are kept when the station allows machining them.
            // Otherwise the same marking pattern used for holes removes any slot contained in
            // another, with a tolerance of 0.00005.
            if (!paramStation.MachineForSamePositionSlot)
            {
                var listDeleteSlot = new List<CBaseSlot>();
                foreach (var item in panel.Slots)
                {
                    if (listDeleteSlot.Contains(item))
                    {
                        continue;
                    }
                    foreach (var item2 in panel.Slots)
                    {
                        if (item2 == item)
                        {
                            continue;
                        }
                        if (CSlotUtil.IsSlotInSlot(item2, item, 0.00005))
                        {
                            listDeleteSlot.Add(item2);
                        }
                    }
                }
                listDeleteSlot.ForEach(s => panel.Slots.Remove(s));
            }

            //槽内连接过滤
            if (paramStation.SlotConnectionDistance > 0)
            {
                // Slot joining runs only for a positive connection distance. When ConnectSlot
                // accepts a pair, isUpper decides which slot is dropped: if it is set, the current
                // slot is marked, the other slot's ParamObj is rebuilt and the scan for this slot
                // stops; otherwise the other slot is marked and the current slot's ParamObj is
                // rebuilt.
                var listSlotConnect = new List<CBaseSlot>();
                foreach (var item in panel.Slots)
                {
                    if (listSlotConnect.Contains(item))
                    {
                        continue;
                    }
                    foreach (var item2 in panel.Slots)
                    {
                        if (item2 == item)
                        {
                            continue;
                        }
                        bool isUpper = false;
                        if (CSlotUtil.ConnectSlot(item2, item, ref isUpper, paramStation.SlotConnectionDistance))
                        {
                            if (isUpper)
                            {
                                listSlotConnect.Add(item);
                                item2.ParamObj = netCore.ParamHelper.ParamToSlot.GetParamFromBaseSlot(item2, panel);
                                break;
                            }
                            else
                            {
                                listSlotConnect.Add(item2);
                                item.ParamObj = netCore.ParamHelper.ParamToSlot.GetParamFromBaseSlot(item, panel);
                            }
                        }
                    }
                }
                listSlotConnect.ForEach(s => panel.Slots.Remove(s));
                // Points are refreshed on every remaining slot after the joined ones have been
                // removed.
                panel.Slots.ForEach(s => CSlotUtil.UpdateSlotPoints(s));
            }

            //槽内孔过滤
            foreach (var item in panel.Slots)
            {
                // The hole-in-slot filter runs after all slot filtering, so only surviving slots
                // remove holes; iterating backwards keeps the indices valid while RemoveAt shifts
                // later items.
                for (int i = panel.Holes.Count - 1; i >= 0; i--)
                {
                    if (CHoleUtil.IsHoleInSlot(panel.Holes[i], item))
                    {
                        panel.Holes.RemoveAt(i);
                    }
                }
            }
        }
    }
}
