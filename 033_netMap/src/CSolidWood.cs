/*
 * Turns closed geometry on tool-path layers into solid-wood CNC paths, lead lines and cut orders.
 * TransferGeo reads operation layers and cutting lines and turns near-circular closed polylines
 * into circles. It then lets TransferGeoAuto add path features per ToolPath layer and delete each
 * source layer, passes the result to CSWJoinLineClosedGeo, and empties the default edit layer.
 * GeoOrders and its helpers order geometries by their left and right intersection points, deleting
 * each ordered GenId from a shared list so later passes see only the rest. The lead-line search
 * edits AutoLineFeatrue split lists, lead points and statuses in place, and two methods share the
 * static PrPPDHead cursor.
 */
using System;
using System.Collections.Generic;
using netMapModel;
using netCore;
using netDxf;
using System.Linq;
using netDxf.Entities;
using System.Windows.Forms;
using netHole;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.Drawing;
using Clipper2Lib;
using WHC.Localize;
using Obledex.Phoenix.Framework;

namespace netMap
{
    /// <summary>
    /// 实木转换CNC调用的算法
    /// </summary>
    public partial class CSolidWood
    {
        /// <summary>
        /// 原始轮廓对应的图层编号
        /// </summary>
        public static int RawFeaturesLayerIndex = 99;

        /// <summary>
        /// 将CAD图纸中的封闭几何转换为加工轨迹
        /// </summary>
        /// <param name="map"></param>
        /// <param name="msg"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TransferGeo(IxneNia map, out string msg)
        {
            // The out message must be set before any return; starting it empty means the
            // null-layer exit below reports false with no text, unlike the other failure, which
            // returns a localized notice.
            msg = "";

            // Both lookups run before either result is checked. A null layer list ends the method
            // with false and leaves the default edit layer untouched, while an empty list is
            // handled together with missing cutting lines.
            var operationLayers = ReadToolPathAndSWCuttingLineCheckExistLayer(map);
            var sWCuttingLines = FindSWCuttingLine(map);

            if (operationLayers == null)
            {
                return false;

            }
            if (sWCuttingLines == null || !operationLayers.Any())
            {
                // Missing cutting lines or an empty layer list give a localized notice, and every
                // feature on the default edit layer is removed (the predicate accepts all) before
                // returning false.
                msg = LocalizeHelper.GetLanguageValue("GeoTransferCuttingAlgorithm_GeoTransferCutting_Notice_00000002");
                map.RemoveFeatures(map.Layers[map.DefaultEditLayerIndex], f => true);
                return false;
            }

            // Both tolerances come from the Phoenix path configuration with defaults 0.005 and
            // 0.1. They reach Translate2Circle in its parameter order: the ratio limits the
            // longest polygon edge against the circumference, the error limits each vertex's
            // deviation from the mean radius.
            double transError = GetPhoenixPathValue("PhoenixPaths.IssueTransfer.error", 0.005);
            double ToleranceRatio = GetPhoenixPathValue("PhoenixPaths.IssueTransfer.tolerance", 0.1);

            // Shapes are replaced on the operation-layer features themselves, before
            // TransferGeoAuto reads the map, so the path generator already sees the new circles.
            Translate2Circle(map, operationLayers, ToleranceRatio, transError);
            // TransferGeoAuto overwrites msg; on success it holds a localized progress notice, on
            // failure the reason.
            var result = CSolidWood.TransferGeoAuto(map, out msg); // 返回线段
            // 轨迹层的封闭几何分为左到右、右到左两段刀路, 连同左右交点交给 NC 生成
            if (result && !CSWJoinLineClosedGeo.TransferGeoFeatures(map, operationLayers, out var splitMsg))
            {
                // The split step runs only when the automatic step succeeded, because && stops at
                // a false result; its message replaces msg only when splitting fails.
                msg = splitMsg;
                result = false;
            }

            // Reached on success and on a failed split alike, so the edit layer never keeps
            // intermediate features past this point.
            map.RemoveFeatures(map.Layers[map.DefaultEditLayerIndex], f => true);

            return result;
        }        

        #region 寻找路径对应的原始图纸位置
        /// <summary>
        /// 在 cFeats 中寻当前轨迹封闭几何点对应的封闭几何点
        /// 主要功能：为了求当前轨迹的层号和当前轨迹对应层中的封闭几何点
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="leftIntersections"></param>
        /// <param name="rightIntersections"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FindPath(List<IGeometry> tmpList
            , List<Vector3> leftIntersections, List<Vector3> rightIntersections
            , Dictionary<string, object> sWParam, ref List<CFeature> newFeats)
        {
            // The method reports true only through the first-layer shortcut below; leaving the
            // loop by break or by running out of geometries returns this false.
            bool ret = false;

            // 1-1 由最内最圈 CreateOutToolPath 到最大最外的 ClipperPath 的顺序添加的，从内到外
            // 1-2 为了包含当前路径，要进行倒序，从外到内
            tmpList.Reverse();

            // 2-1 当前路径在最外边那一层
            // 2-3 求层的起始点和结束点
            var firstLine = tmpList[0];

            // tmpList was reversed in place above, so the caller's list is now outer-to-inner as
            // well. joinF gathers geometries that share the path's start point, seeded with the
            // outermost one; intersectF gathers the others.
            var joinF = new List<IGeometry>();
            joinF.Add(firstLine);
            var intersectF = new List<IGeometry>();
            // Set by FindPathsFirstLayer to tmpList.Count minus joinF.Count, which equals
            // intersectF.Count when its loop runs to the end: 5 geometries with 2 in joinF give 3.
            var intersectFCount = 0;

            // prePoint starts at the first left intersection and curPoint at the outermost
            // geometry's start; FindPathsFirstLayer may move both through ref. An empty
            // leftIntersections or tmpList makes these index reads throw.
            var prePoint = leftIntersections[0];
            var curPoint = firstLine.StartPoint;

            // 2-2 寻找从所有图层中完整的几何
            if (FindPathsFirstLayer(tmpList, ref joinF, ref intersectF, firstLine, ref intersectFCount, ref prePoint, ref curPoint))
            {
                return true;
            }

            // 2-3 从第二层开始沿当前轨迹进行寻找相交的图形和拼接的图形
            var maxIndex = sWParam.GetInt(CSolidWoodKeys.MaxPlane);
            // The walk starts just past the MaxPlane index stored in sWParam; when that index is
            // at or past the last geometry the loop never runs and false is returned.
            for (var i = maxIndex + 1; i < tmpList.Count; i++)
            {
                var plane = tmpList[i];
                var planeP = plane.GetVirtualPlanePoints(false);
                // nextPoint starts as NaN, and CheckCurPointPositionAndFindNextPoint assigns it on
                // every branch before the distance test reads it.
                Vector3 nextPoint = Vector3.NaN;

                // 2-3-1 判断当前点是否与面完全重合
                // 是的话：当前点为下一层的起始点
                // 不是的的话：判断当前轨迹与面的线段是否相交，相交点
                CheckCurPointPositionAndFindNextPoint(prePoint, curPoint, plane, planeP, ref nextPoint);

                // 如果到了目标点
                if (Vector3.Distance(nextPoint, rightIntersections[0]) < 1E-4)
                {
                    // The walk stops once the next point is within 1E-4 of the first right
                    // intersection, meaning the path has reached the right side.
                    break;
                }

                // 2-3-2 寻找经过点，用于后续添加r=20得轨迹
                var branchPoint = FindCurFeatureBranchPoints(
                    tmpList, firstLine as CPolyline,
                    joinF, intersectFCount, sWParam, ref prePoint, ref curPoint);

                // 2-3-3 由轨迹得下面层推算上一层轨迹
                //      也就是，寻下一个层和与当前轨迹相交的几何
                if (UpdateJoinFeature(tmpList, prePoint, curPoint, joinF, intersectF, intersectFCount, false))
                {
                    // UpdateJoinFeature returns true when both points lie on the geometry it
                    // indexed; otherwise it appends one more geometry to joinF, which lowers the
                    // index it derives on the next pass.
                    break;
                }
            }

            return ret;
        }


        /// <summary>
        /// 只寻第一层的到重合的坐标点
        /// </summary>
        /// <param name="tmpList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FindPathsFirstLayer(List<IGeometry> tmpList, ref List<IGeometry> joinF, ref List<IGeometry> intersectF,
            IGeometry firstLine, ref int intersectFCount, ref Vector3 prePoint, ref Vector3 curPoint)
        {
            bool ret = false;
            // startPoint keeps the incoming prePoint, so the coincidence tests below are not
            // affected when prePoint is reassigned later through ref.
            var startPoint = prePoint;

            // 2-2 寻找到重合在线上的点
            for (int i = 1; i < tmpList.Count; i++)
            {
                // Index 0 is firstLine, already in joinF. Each other geometry, flattened by
                // Polyline(100), joins joinF when any vertex lies within 1E-4 of startPoint;
                // otherwise it goes to intersectF.
                var f = tmpList[i];
                var fPolyline = f.Polyline(100);
                var fP = fPolyline.GetPolylinePoints(0);
                if (fP.Exists(p => Vector3.Distance(p, startPoint) < 1E-4))
                {
                    joinF.Add(f);
                }
                else
                {
                    intersectF.Add(f);
                }
                // 与第一条轨迹直接相交
                if (PublicMath.AlmostEquals(0, f.GetLeftRightSplitPosition(firstLine.StartPoint.X).First().X, 1E-3))
                {
                    // When the split X at firstLine's start X is 0 within 1E-3, the geometry meets
                    // the first path directly; the loop stops with true and later geometries are
                    // left unclassified.
                    ret = true;
                    break;
                }
            }

            // 2-3 求层的起始点和结束点
            var firstLayerInrPoint = firstLine.GetLeftRightSplitPosition(prePoint.X, RomLoc.Int);
            // If none of firstLine's interior split points at prePoint.X coincides with
            // startPoint, the search restarts from firstLine's end: prePoint becomes its end point
            // and curPoint the first split position at that end's X.
            var firstlayerInner = firstLine.EndPoint;
            // 只有轨迹的所有点都不全等与多段线的时候才会出现这种情况
            if (!firstLayerInrPoint.Exists(p => Vector3.Distance(p, startPoint) < 1E-4))
            {
                prePoint = firstlayerInner;
                curPoint = firstLine.GetLeftRightSplitPosition(prePoint.X, RomLoc.First).First();

            }
            // 实际长度比左边的交点要少
            intersectFCount = tmpList.Count - joinF.Count;
            return ret;
        }

        /// <summary>
        /// 检测目前点和面的种位置关系
        /// 1. 有相交点
        /// 2. 有重合点
        /// 3. 无重合点
        /// </summary>
        /// <param name="prePoint"></param>
        /// <param name="curPoint"></param>
        /// <param name="plane"></param>
        /// <param name="planeP"></param>
        /// <param name="nextPoint"></param>
        private static void CheckCurPointPositionAndFindNextPoint(
            Vector3 prePoint, Vector3 curPoint, IGeometry plane,
            List<Vector3> planeP, ref Vector3 nextPoint)
        {
            // 图形上有与上一点左右范围一样的点
            if (planeP.Exists(p => PublicMath.AlmostEquals(p.X, prePoint.X)))
            {
                // 寻求当前轨迹和图形相交的点
                var tmpPoint = plane.GetLeftRightSplitPosition(curPoint.X, RomLoc.Int);
                // A plane vertex sharing prePoint.X means the segment from prePoint to curPoint is
                // tested against the plane's interior split points at curPoint.X, and the
                // collision found becomes nextPoint; the final else branch runs the same test.
                var targLine = new Line(prePoint, curPoint);
                nextPoint = targLine.FindCollisionPoints(tmpPoint);
            }
            // 图形上有与当前点左右范围一样的点
            else if (planeP.Exists(p => PublicMath.AlmostEquals(p.X, curPoint.X)))
            {
                // Reached only when no plane vertex shares prePoint.X but one shares curPoint.X:
                // the current point already lies on this plane, so it is the next layer's start.
                nextPoint = curPoint;
            }
            else
            {
                // 寻求当前轨迹和图形相交的点
                var tmpPoint = plane.GetLeftRightSplitPosition(curPoint.X, RomLoc.Int);
                var targLine = new Line(prePoint, curPoint);
                nextPoint = targLine.FindCollisionPoints(tmpPoint);
            }
        }

        /// <summary>
        /// 找出次轨迹目标层的中左右范围拆分点集合
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="firstLine"></param>
        /// <param name="joinF"></param>
        /// <param name="intersectFCount"></param>
        /// <param name="sWParam"></param>
        /// <param name="prePoint"></param>
        /// <param name="curPoint"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CPolyline FindCurFeatureBranchPoints(List<IGeometry> tmpList
            , CPolyline firstLine, List<IGeometry> joinF, int intersectFCount
            , Dictionary<string, object> sWParam, ref Vector3 prePoint, ref Vector3 curPoint)
        {

            return null;
        }

        /// <summary>
        /// 由轨迹得下面层推算上一层轨迹
        /// 也就是，寻下一个层和与当前轨迹相交的几何
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="curPoint"></param>
        /// <param name="joinF"></param>
        /// <param name="intersectF"></param>
        /// <param name="intersectIndex"></param>
        /// <param name="isOnPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool UpdateJoinFeature(List<IGeometry> tmpList
            , Vector3 prePoint, Vector3 curPoint
            , List<IGeometry> joinF
            , List<IGeometry> intersectF, int intersectIndex
            , bool isOnPoint)
        {
            // The incoming intersectIndex is overwritten. With 6 geometries and 3 in joinF it is
            // 2; each call that returns false appends to joinF, so successive calls walk
            // intersectF from its end toward its start. The index must stay within intersectF.
            intersectIndex = tmpList.Count - joinF.Count - 1;

            // 当前点和下一点都在第 intersectIndex 个图形上
            if (intersectF[intersectIndex].IntersectOnLRPotins(prePoint, curPoint))
            {
                // Both points sitting on that geometry end the search: the debug helper receives
                // the current state and the caller's loop breaks on true.
                newMethodDebug(tmpList, prePoint, curPoint, joinF, intersectF, intersectIndex, isOnPoint);

                return true;
            }

            // With isOnPoint the first intersecting geometry is chosen; otherwise
            // FindCurrentLineOfLastLayer picks it from prePoint and curPoint. The chosen one is
            // appended to joinF, and false keeps the caller walking.
            if (isOnPoint)
            {
                intersectIndex = 0;
            }
            else
            {
                intersectIndex = FindCurrentLineOfLastLayer(prePoint, curPoint, intersectF, intersectIndex);
            }
            // 如果上一层有图元与轨迹向左相交中最左边的图元相交，
            // 开始修改Lead的切入（起始）点
            joinF.Add(intersectF[intersectIndex]);

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LineLeftToRightStart(List<IGeometry> tmpList, Vector3 curPoint, CPolyline firstLine)
        {
        }

        /// <summary>
        /// 将当前轨迹左键重合的封闭几何图元全部获取下来
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="curPoint"></param>
        /// <param name="joinF"></param>
        /// <param name="intersectF"></param>
        /// <param name="isOnPoint"></param>
        /// <param name="intersectIndex"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FindCurPointJoinFeatures(List<IGeometry> tmpList, Vector3 curPoint, List<IGeometry> joinF, List<IGeometry> intersectF
            , ref bool isOnPoint, ref int intersectIndex)
        {
        }

        /// <summary>
        /// 求平面各层的左右交点，返回平面的矩形范围
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="tmpOldList"></param>
        /// <param name="leftIntersections"></param>
        /// <param name="rightIntersections"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CRectangle FindPlaneLeftRightIntersections(CFeature plane, List<CFeature> tmpOldList
            , ref List<Vector3> leftIntersections, ref List<Vector3> rightIntersections)
        {
            // rec is the plane's axis-aligned box from its minimum and maximum X and Y.
            var rec = PublicMath.GetRectangle(new List<Vector3>
            {
                new Vector3(plane.GetMinX(),plane.GetMinY()),
                new Vector3(plane.GetMaxX(),plane.GetMaxY())
            });

            // 获取 tmpList 中与 plane 范围相交的图形
            var tmpList = tmpOldList.FindAll(p => PublicMath.GetRectangle(p.GetPoints())
                .IntersectsWith(rec)).OrderByDescending(f => f.GetMinY().ToTwoDecimalDouble()).ToList();

            // tmpList holds only features whose point box overlaps rec, sorted by MinY rounded to
            // two decimals in descending order, so index 0 has the highest bottom edge. No
            // overlapping feature makes this index throw.
            var minLayerY = tmpList[0].GetMinY();
            // 找到最下层并且范围比安全平面大的的范围（多段线数量最少）
            var aLayerFeatures = tmpList.FindAll(p =>
                PublicMath.AlmostEquals(p.GetMinY(), minLayerY));
            // Among features sharing exactly that MinY, the first with two points wins; when none
            // has two, the last one examined is used. Three candidates with 5, 2 and 7 points pick
            // the second.
            CFeature layerFirstFeat = null;

            foreach (var item in aLayerFeatures)
            {
                if (item.GetPoints().Count == 2)
                {
                    layerFirstFeat = item; break;
                }
                layerFirstFeat = item;
            }

            var sign = layerFirstFeat.GetLeftRightSplitPosition(1, true);

            // The first and last split positions become this layer's left and right intersections.
            // They are taken before RemoveMaxRegionFeature drops features whose box equals rec, so
            // layerFirstFeat may be the plane itself.
            var leftIntersection = sign.First();
            var rightIntersection = sign.Last();

            // 改为减少最大的平面图元
            RemoveMaxRegionFeature(tmpList, rec);

            // 由内到外，外层的数据大于内层个数的数据
            leftIntersections.Add(leftIntersection);
            // Both lists are appended to, never cleared, so anything the caller put there stays
            // ahead of these entries.
            rightIntersections.Add(rightIntersection);
            // 从第二层开始
            var landmark = minLayerY;
            // Starts at 1 on the list after removal. landmark holds the last handled layer's MinY
            // at two decimals; features whose rounded MinY matches are skipped, so each distinct
            // layer adds one pair. MinY 10.001 and 10.004 both become 10.00, so only the first
            // counts.
            for (int i = 1; i < tmpList.Count; i++)
            {
                var curFeature = tmpList[i];

                if (curFeature.GetMinY().ToTwoDecimalDouble() == landmark)
                {
                    continue;
                }
                // 取同层的数据线，和左交点比第一个大于左边就一定位于图形相交点
                foreach (var feat in tmpList)
                {
                    // Scans features with exactly curFeature's MinY and stops at the first whose
                    // split point at the first left intersection's X is at or left of the lowest
                    // collected left intersection.
                    var yy = feat.GetMinY();

                    if (curFeature.GetMinY() != yy)
                    { continue; }

                    var sign1 = feat.GetLeftRightSplitPosition(leftIntersection.X, RomLoc.First);

                    var featLowest = sign1.GetLowestPoint();
                    var leftLowest = leftIntersections.GetLowestPoint();

                    // 比边界图元左边或者重叠的不被计算
                    if (featLowest.X <= leftLowest.X)
                    {
                        break;
                    }
                }
                minLayerY = curFeature.GetMinY();
                // This layer's pair comes from the split at the static PrPPDHead.curPosition,
                // which DeleteErrorPoints also writes, so the result depends on what ran before;
                // minLayerY and landmark then advance to this feature.
                var sign2 = curFeature.GetLeftRightSplitPosition(prPPDCutRegionToArea.PrPPDHead.curPosition, RomLoc.Int);
                leftIntersections.Add(sign2.First());
                rightIntersections.Add(sign2.Last());

                landmark = curFeature.GetMinY().ToTwoDecimalDouble();
            }

            // Returns the plane's box; the filled intersection lists are the main output.
            return rec;
        }

        /// <summary>
        /// 除去 tmpList 中与参照平面相同的图形
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="rect">参照平面</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RemoveMaxRegionFeature(List<CFeature> tmpList, CRectangle rect)
        {
            // 除去相同的平面
            tmpList.RemoveAll(p => PublicMath.GetRectangle(p.GetPoints()).Equals(rect));
            // Removal uses CRectangle.Equals on each feature's point box; true is returned whether
            // or not anything was removed.
            return true;
        }

        /// <summary>
        /// 寻找最大最内层的图形
        /// </summary>
        /// <param name="tmpList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindMaxPlane(List<CFeature> tmpList)
        {
            // Starts from the first feature, so an empty list throws. A later feature replaces the
            // current best only when GetMaxsMinyParts against the best is above 0; ties keep the
            // earlier index, and 0 is returned when nothing beats the first.
            CRectangle maxRegion = tmpList.First().GetOutLineRectangle();
            var maxIndex = 0;

            for (var i = 1; i < tmpList.Count; i++)
            {
                var feat = tmpList[i];
                var rec = feat.GetOutLineRectangle();
                if (rec.GetMaxsMinyParts(maxRegion) <= 0)
                {
                    continue;
                }
                maxRegion = rec;
                maxIndex = i;
            }
            return maxIndex;
        }

        /// <summary>
        /// 返回 tmpList 中该层的矩形范围
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CRectangle FindFeatureRegion(List<CFeature> tmpList, int layerIndex)
        {
            // Among the layer's features, the box with the largest GetMaxsMinyParts wins;
            // OrderByDescending is stable, so ties keep list order. null is returned when the
            // layer has no feature.
            var maxRecgion = tmpList.Where(p => p.LayerIndex == layerIndex)
                   .Select(p => p.GetOutLineRectangle())
                   .OrderByDescending(p => p.GetMaxsMinyParts())
                   .FirstOrDefault();
            return maxRecgion;
        }

        /// <summary>
        /// 返回 tmpList 中的最大矩形范围
        /// </summary>
        /// <param name="tmpList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CRectangle FindFeatureRegion(IReadOnlyList<CFeature> tmpList)
        {
            // Same choice as above over every feature regardless of layer; an empty list gives
            // null.
            var maxRecgion = tmpList
                    .Select(p => p.GetOutLineRectangle())
                    .OrderByDescending(p => p.GetMaxsMinyParts())
                    .FirstOrDefault();
            return maxRecgion;
        }
        #endregion

        #region 将所有钻孔功能全部提出来
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindSlotDrillGeos(IxneNia map, List<CFeature> oldList
            , out List<CFeature> newList, out List<CFeature> slotList, out List<CFeature> drillList, ref string msg , bool isMulitlayer = false)
        {
            // When identification fails, all three lists come back empty with a fixed message and
            // false.
            var result = DrilliDentify(map, out msg);

            if (result == false)
            {
                // 没有识别出任何常规图形时不进行后续操作
                msg = $"无常规图形可计算";
                newList = new List<CFeature>();
                slotList = new List<CFeature>();
                drillList = new List<CFeature>();
                return false;
            }

            // 锯切
            var tmpNewList = new List<CFeature>();
            // First pass with the sawing cut type: doneFeats are the sawing geometries and
            // fengSaOrder their order, which FindSpecialHoleGeos uses below. New features from
            // this pass land in tmpNewList by ref.
            FindClosedGeo(oldList, out var error, out var doneFeats, out var geoLRPoints, out var fengSaOrder
                , ref tmpNewList, DrillKey: 2, SawingKey: CSolidWoodVerticalRouterParam.SolidWoodCutType.Sawing, isMulitlayer: isMulitlayer, isjudge: false);

            // 躲缝
            tmpNewList.Clear();
            // Second pass with the nothing cut type. tmpNewList was cleared first, so only this
            // pass's new features are joined with the drill geometries below; doneFeats1 ends up
            // in slotList.
            FindClosedGeo(oldList, out var error1, out var doneFeats1, out var geoLRPoints1, out var fengSaOrder1
                , ref tmpNewList, DrillKey: 2, SawingKey: CSolidWoodVerticalRouterParam.SolidWoodCutType.Nothing, isMulitlayer: isMulitlayer, isjudge: false);

            // 钻孔
            List<CFeature> drillGeos;
            // Multilayer reads the features of the storage layer by name. In the else branch
            // isMulitlayer is false, so the ternary always passes the empty string there.
            if(isMulitlayer)
            {
                drillGeos = FindFeatures(map, CSolidWood.SolidWoodLayerIndex.StroageLayer);
            }
            else
            {
                drillGeos = FindDrillGeos(map, isMulitlayer == true ? CSolidWood.SolidWoodLayerIndex.StroageLayer : "");
            }
            // Second-pass features come first, then the drill-layer features; FindSpecialHoleGeos
            // then reads this list and fengSaOrder to produce slotGeos.
            drillGeos = tmpNewList.Concat(drillGeos).ToList();
            // 钻孔和铣孔从该方法中提取
            FindSpecialHoleGeos(fengSaOrder, drillGeos, out var slotGeos);

            // newList is the sawing results followed by slots; slotList is slots followed by the
            // second-pass results; drillList is the combined drill list.
            newList = doneFeats.Concat(slotGeos).ToList();
            slotList = slotGeos.Concat(doneFeats1).ToList();
            drillList = drillGeos;

            return true;
        }

        /// <summary>
        /// 识别板件中需要钻孔的图形
        /// </summary>
        /// <param name="map"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DrilliDentify(IxneNia map, out string msg)
        {
            msg = "";
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FindDrillGeos(IxneNia map, params string[] layerNames)
        {
            // Names are tried in the order given and only the first name with a matching layer
            // (compared by EqualsLan) contributes, so earlier names take priority; an empty list
            // comes back when none matches.
            foreach (var name in layerNames)
            {
                var tempLayer = map.Layers.FirstOrDefault(p => p.Name.EqualsLan(name));
                if (tempLayer != null)
                {
                    return tempLayer.GetFeatures().ToList();
                }
            }

            return new List<CFeature>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FindFeatures(IxneNia map, params string[] layerNames)
        {
            // Each name adds the index of its first matching layer; missing names are skipped, and
            // two names resolving to one layer add its index twice.
            var layerIndexsList = new List<int>();

            foreach (var name in layerNames)
            {
                var tempLayer = map.Layers.FirstOrDefault(p => p.Name.EqualsLan(name));
                if (tempLayer != null)
                {
                    layerIndexsList.Add(tempLayer.LayerIndex);
                }
            }

            return FindFeatures(map, layerIndexsList.ToArray());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FindFeatures(IxneNia map, params int[] layerIndexs)
        {
            return map.GetLayerValueFeatures(layerIndexs).ToList();
        }
        #endregion

        #region 将CAD中的精细图形转换为由点线组成得粗糙图形
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FeatureToPolyline(IxneNia map, params string[] layerNames)
        {
            // Polylines are left out, and the remaining features go to the private converter,
            // which also deletes the converted circles and ellipses from their layers.
            var toolPathList = FindFeatures(map, layerNames)
                .FindAll(p => p.Type != CFeatureType.Polyline);

            return FeatureToPolyline(toolPathList, map.Layers);
        }

        /// <summary>
        /// 将 features 中所有非线段的图形转换为线段
        /// </summary>
        /// <param name="features"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FeatureToPolyline(List<CFeature> features, int layerIndex,
            double tolerance = 0.02)
        {
            // Only non-polyline features are converted, through the overload that does not edit
            // the map.
            var toolPathList = features.FindAll(p => p.Type != CFeatureType.Polyline);

            return FeatureToPolyline(toolPathList, tolerance);
        }

        /// <summary>
        /// 将 features 所有非线段的图形转换为线段
        /// </summary>
        /// <param name="features"></param>
        /// <param name="isChangeOrig">是否对图层进行修正</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FeatureToPolyline(List<CFeature> features, bool isChangeOrig,
            double tolerance = 0.02)
        {
            // 将 features 中线段拆分出来
            var toolFeats = FeatureToPolyline(features, tolerance);

            // Either value of isChangeOrig returns the same list; the conversion above always runs
            // with map editing off.
            if (isChangeOrig == false)
            {
                return toolFeats;
            }
            return toolFeats;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FeatureToPolyline(IReadOnlyList<CFeature> features, double tolerance = 0.02)
        {
            // Passes false for isChangeOrig, so the source layers are never edited through this
            // overload.
            var toolFeats = FeatureToPolyline(features, tolerance, false);
            return toolFeats;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FeatureToPolyline(IReadOnlyList<CFeature> features
            , double tolerance, bool isChangeOrig)
        {
            // remveList collects only circles and ellipses; lightweight polylines are converted
            // but stay on the map, and other types are neither converted nor removed.
            var toolFeats = new List<CFeature>();
            var remveList = new List<CFeature>();

            foreach (var feat in features)
            {
                // 圆、椭圆和轻多段线转换为多段线, 其它图形过滤掉
                switch (feat.Type)
                {
                    case CFeatureType.Circle:
                        var cCircle = (CCircle)feat.Shape;
                        remveList.Add(feat);
                        // The segment count comes from radius, sweep angles and tolerance, and
                        // each segment of the resulting polyline is added as its own feature, so
                        // one circle yields many.
                        toolFeats.AddRange(cCircle.Polyline(PublicMath.GetCircleSegCount(cCircle.Radius, cCircle.Angles, tolerance)).SubFeatures);
                        break;
                    case CFeatureType.Ellipse:
                        var cEllipse = (CEllipse)feat.Shape;
                        remveList.Add(feat);
                        // The ellipse is split within tolerance and its sub-features are added one
                        // by one.
                        toolFeats.AddRange(cEllipse.EllipsePolyline(tolerance).SubFeatures);
                        break;
                    case CFeatureType.LwPolyline:
                        // One polyline per lightweight polyline (bulge arcs split by tolerance), with
                        // the same ShapeIndex; it is not removed from the map below.
                        toolFeats.Add(((CLwPolyLine)feat.Shape).LwPolylinePolyline(tolerance));
                        break;
                    default:
                        break;
                }
            }

            // The source layer is only edited when asked and when something was converted; the
            // default leaves the map unchanged.
            if (isChangeOrig == false || remveList.Count == 0)
            {
                return toolFeats;
            }

            // 删除原始图层中已拆分的圆和椭圆
            var map = features.First().Layer.ParentMap;
            // The map and the layer searched both come from the first input feature; features of
            // that layer found in remveList are removed.
            map.RemoveFeatures(map.Layers[features.First().LayerIndex], p => remveList.Contains(p));

            return toolFeats;
        }

        private static List<CFeature> FeatureToPolyline(IReadOnlyList<CFeature> features,
            IList<CLayer> Layers)
        {
            var toolFeats = new List<CFeature>();

            foreach (var feat in features)
            {
                // 过滤掉不是 CCircle 和 CEllipse 的图形
                switch (feat.Type)
                {
                    case CFeatureType.Circle:
                        // 把图线先移到原点
                        HandleEllip((CCircle)feat.Shape, Layers, out List<Vector3> newPoints);
                        // HandleEllip computes translated points into a local list, and the circle
                        // is added as one polyline feature from Polyline(100), not split into
                        // sub-features.
                        toolFeats.Add(((CCircle)feat.Shape).Polyline(100));
                        break;
                    // The ellipse feature's operations are removed first, then its 0.02-tolerance
                    // pieces each get a new tool path with Direction 0, replacing any tool path
                    // data they carried.
                    case CFeatureType.Ellipse: feat.RemoveAllOper();
                        HandleEllip((CEllipse)feat.Shape, Layers, out List<Vector3> newPoints1);
                        var fells = ((CEllipse)feat.Shape).EllipsePolyline(0.02).SubFeatures;
                        toolFeats.AddRange(fells.Select(c =>
                        {
                            c.ProcessData.ToolPath = new ttToolPath() { Direction = 0 };
                            return c;
                        }));
                        break;
                    default:
                        break;
                }
            }

            // 删除原始图层中已转换的圆和椭圆, 未转换的图形留在图层上
            foreach (var feat in features.Where(f => f.Type == CFeatureType.Circle || f.Type == CFeatureType.Ellipse))
            {
                // One RemoveFeatures call per circle or ellipse, matching by reference on that
                // feature's own layer.
                feat.Layer.ParentMap.RemoveFeatures(feat.Layer, f => f == feat);
            }

            return toolFeats;
        }

        private static void HandleEllip(IGeometry feat, IList<CLayer> Layers, out List<Vector3> newPoints)
        {
            // 获取坐标轴原点顶点
            var p = GetNewOriginPoint(Layers);
            // The geometry's center is measured against the origin point from GetNewOriginPoint,
            // and newPoints are the points of the geometry Translate returns for that offset.
            var oldPoint = feat.GetCenterPoint();
            var transferDist = oldPoint.GetTransfer(p);
            // 转换数组坐标
            newPoints = feat.Translate(transferDist).GetPoints().ToList();

        }

        #endregion

        #region 将过长并且包含圆的图形拆分
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FuncIntersectionTriming(List<CFeature> features)
        {
            // features is changed in place and returned. Iterating a copy lets circles be removed
            // mid-loop; their FindIntersection pieces are appended at the end, so line A, circle
            // C, line B becomes A, B, then the pieces of C. Ellipses and other types stay.
            var newFeats = new List<CFeature>();
            // 用来实现将要转换的遍历，防止修改迭代器
            var tempFeats = features.ToList();

            foreach (var feat in tempFeats)
            {
                switch (feat.Type)
                {
                    case CFeatureType.Circle:
                        var cCircle = ((CCircle)feat.Shape);
                        newFeats.AddRange(cCircle.FindIntersection());
                        // 删除图形
                        features.Remove(feat);
                        break;
                    case CFeatureType.Ellipse:
                        break;
                    default:
                        break;
                }
            }
            // 将已拆分的重新添加
            features.AddRange(newFeats);
            return features;
        }
        #endregion

        #region 将转换得到线段进行切割线生成（添加导入导出线、退刀线）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CPolyline FindFeedLine(Dictionary<string, object> solidWoodParam, Vector3 curPoint, Vector3 nextPoint)
        {
            var prLineT = new CPolyline();

            return prLineT;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CPolyline FindRetreatLine(Dictionary<string, object> solidWoodParam, Vector3 prePoint, Vector3 curPoint)
        {
            var retreatLine = new CPolyline();

            return retreatLine;
        }
        #endregion

        #region 实木CAD转换Auto
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TransferGeoAuto(IxneNia map, out string msg)
        {
            // Before the layers are read, features named with PathGeneration are removed from
            // every layer index that some region-layer feature carries, once per region feature.
            msg = "";
            // 删除上一次运行的PathGeneration线路
            map.GetLayerValueFeatures(map.RegionLayerIndex).ToList().ForEach(p => map.RemoveFeatures(map.Layers[p.LayerIndex], g => g.Name.ContainsLan("PathGeneration")));

            var oldList = FindOperationLayers(map).FindAll(p => p.Name.StartsWithLan("ToolPath"));
            var sWCuttingLines = FindSWCuttingLine(map);

            // No ToolPath feature or no cutting lines fails with a localized notice; unlike
            // TransferGeo, this method does not clear the edit layer on failure.
            if (oldList.Count == 0 || sWCuttingLines == null)
            {
                msg = LocalizeHelper.GetLanguageValue("GeoTransferCuttingAlgorithm_GeoTransferCuttingAuto_Notice_00000003");
                return false;
            }

            #region ·算法逻辑修正:考虑用图层轨迹生成沟槽路径
            // Each found layer feature named with the milling-path text passes through unchanged;
            // every other one is replaced by the result of FeatureTrafficLineCutter.Generator
            // before all are added to the map.
            var firstReturnPaths = FindAndLineLayerFeatures(oldList);
            var lastReturnPaths = firstReturnPaths.Select(p =>
            {
                if (p.Name.Contains("铣路径"))
                {
                    return p;
                }
                return FeatureTrafficLineCutter.Generator(p);

            }).ToList();
            #endregion

            map.AddFeatures(lastReturnPaths);

            // msg is set to the success notice before the loop, so true is returned with it even
            // when every layer is skipped.
            msg = LocalizeHelper.GetLanguageValue("GeoTransferCuttingAuto_GeoTransferCuttingAuto_Notice_00000004");
            var routerhandle = map.GetStation<WHStationRouter>().GetDBRHWorkPiececCache();
            // 使用拆分线剪切图层轨迹
            foreach (var item in oldList)
            {
                // Default layers and router parameters are rebuilt each iteration from the current
                // map and the cached workpiece data, so each layer is cut with parameters
                // reflecting features added for earlier layers.
                CSolidWood.ReadDefaultLayer(map);
                var newparams = (CSolidWoodVerticalRouterParam)CSolidWoodVerticalRouterParam.GetCSWorkPieceLineParam(map, routerhandle);
                map.SetParam(newparams);

                var newLayer = map.GetLayerValueFeatures(item.LayerIndex).ToList();
                // The part after the last ampersand names the pattern: ToolPath&A&B uses B, and a
                // name without an ampersand is used whole.
                var layerName = item.Name.Split('&');
                var newfeatureT = FeatureTrafficLineCutter.GetLayerCutputPattern(map, newLayer, layerName.Last(), false, null);
                // A layer with no pattern result is skipped entirely, including the removal at the
                // end of the loop, so its source features stay.
                if (newfeatureT == null)
                {
                    continue;
                }
                var ls = CSWRouter.ProcessData(newfeatureT.ToList());
                // 绘制轨迹

                foreach (var l in ls)
                {
                    // The RouterDebug flag is read again for each group; when it equals 1,
                    // progress is printed and each added feature is also drawn as region data.
                    bool isExit = map.GetDString(SWRouterParam.RouterDebug).ToInt() == 1;

                    if (isExit == true)
                    {
                        Console.WriteLine("开始绘制绕线引出线");
                    }

                    if (isExit == true)
                    {
                        Console.WriteLine("开添加图层");
                    }
                    // The target index is GetMaxOrMinLayerValue(false) over the LayerIndex of
                    // features currently on the source layer, taken before this group's clones are
                    // added.
                    var layerIndex = map.GetLayerValueFeatures(item.LayerIndex).ToList().GetMaxOrMinLayerValue(false, p => p.LayerIndex);
                    var features = l.Select((p, index) =>
                    {
                        // Cloning leaves the router's groups unchanged; LayerIndex,
                        // ExecutiveLayerIndex and Layer are all set to the same target so they
                        // agree.
                        var newp = p.Clone().To<CFeature>();
                        newp.SetNameTerseTrack(newp.GetName() + "开绕线引出线");
                        newp.LayerIndex = layerIndex;
                        newp.ExecutiveLayerIndex = layerIndex;
                        newp.Layer = map.Layers[layerIndex];
                        return newp;
                    }).ToList();
                    map.AddFeatures(features);

                    if (isExit == true)
                    {
                        features.ForEach(feature =>
                        {

                            var fe = feature.Clone();
                            // Debug drawing: region data is built from a clone in mode 1, or mode
                            // 2 when Clipper2 is not present, and the first sub-feature of the
                            // first result is added to the map.
                            List<Serda> serdas = Serda.CreateUncertainSerda((map.RegionLayerIndex, new List<CFeature>() { fe }), 1);
                            if (Serda.IsClipper2Exist == false)
                            {
                                serdas = Serda.CreateUncertainSerda((map.RegionLayerIndex, new List<CFeature>() { fe }), 2);
                            }
                            var regionData = new SerdaFactory().Create(serdas);
                            map.AddFeature(regionData[0].SubFeatures[0]);
                        });
                    }
                }
                Console.WriteLine("仿真与加工轨迹层删除测试");
                // After all groups are added, RemoveFeatures runs on the source layer with no
                // predicate.
                map.RemoveFeatures(map.Layers[item.LayerIndex]);
            }

            return true;
        }
        #endregion

        #region 自动添加封闭几何开、引线

        /// <summary>
        /// 返回需要添加引导线的图元
        /// </summary>
        /// <param name="oldList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> FindClosedGeo(List<CFeature> oldList)
        {
            // Keeps the features whose shape SolidWoodGeo.IsClosed accepts, in input order.
            return oldList.FindAll(f => SolidWoodGeo.IsClosed(f.Shape));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FindClosedGeo(List<CFeature> oldFeatures, List<IGeometry> newFeatures,
            out Dictionary<string, List<string>> genIds, int layerIndex = 0)
        {
            var sFlag = FindClosedGeo(oldFeatures, newFeatures, out var error, out var doneFeats
                , out var geoLRPoints, out var fengSaOrder, ref newFeatures, layerIndex);

            // GenIds are grouped by Sign and keyed by the enum name: two points with Sign
            // CenterPattern and GenIds 3 and 5 give the key CenterPattern mapped to the strings 3
            // and 5.
            genIds = geoLRPoints.GroupBy(p => p.Sign).ToDictionary(p => p.Key.ToString(), p => p.Select(q => q.GenId.ToString()).ToList());
            return sFlag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FindClosedGeo(List<CFeature> oldFeatures, List<IGeometry> newFeatures,
            ref List<CSolidWoodGeoLeftRightPoint> geoLRPoints)
        {
            // newFeatures is passed both as the new-feature list and by ref to the full overload,
            // so both parameters of that call start as the same list.
            return FindClosedGeo(oldFeatures, newFeatures, out var error
                , out var doneFeats, out geoLRPoints, out var orders, ref newFeatures);
        }

        /// <summary>
        /// 区分引线、开线
        /// </summary>
        /// <param name="oldFeatures">旧的图元</param>
        /// <param name="newFeatures">新的图元</param>
        /// <param name="geoLRPoints">GenID和左右交点的索引点位置</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetClosedFeatures(List<CFeature> oldFeatures, List<CFeature> newFeatures,
            ref List<CSolidWoodGeoLeftRightPoint> geoLRPoints)
        {
            // Same call as the private wrapper above for CFeature lists; only the success flag and
            // geoLRPoints reach the caller.
            var sFlag = FindClosedGeo(oldFeatures, newFeatures, out var error
                , out var doneFeats, out geoLRPoints, out var orders, ref newFeatures);

            return sFlag;
        }

        /// <summary>
        /// 计算并且获取所有的左右交点
        /// </summary>
        /// <param name="newFeatures"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CSolidWoodGeoLeftRightPoint> FindClosedGeoLeftRightPoint(List<IGeometry> newFeatures)
        {
            // Each geometry yields one record: GenId from a CFeature or CPolyline, left and right
            // as the first and last split positions at 1, and their midpoint as center. Left
            // (10,0) and right (30,4) give center (20,2). Every item is cast to CFeature for its
            // layer, so each must be one.
            var tmpGeoLRPoints = newFeatures.Select(f =>
            {
                var genId = "";
                if (f is CFeature feature) { genId = feature.GenId.MValue.ToString(); }
                else if (f is CPolyline polyline) { genId = polyline.GenId.MValue.ToString(); }

                var sign = f.GetLeftRightSplitPosition(1);

                // 图线左交点
                var leftPoint = sign.First();
                // 图线右交点
                var rightPoint = sign.Last();

                // 图线中心坐标
                var center = (leftPoint + rightPoint) / 2;

                var geoLR = new CSolidWoodGeoLeftRightPoint()
                {
                    GenId = genId.ToInt(),
                    LayerIndex = ((CFeature)f).LayerIndex.MValue,
                    LeftPoint = leftPoint,
                    RightPoint = rightPoint,
                    Center = center
                };

                return geoLR;
            }).ToList();
            return tmpGeoLRPoints;
        }

        /// <summary>
        /// 判断点左边是否有几何
        /// </summary>
        /// <param name="tmpGeoLRPoints"></param>
        /// <param name="geoGenId"></param>
        /// <param name="leftPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsGeoLeftSideHaveGeo(List<CSolidWoodGeoLeftRightPoint> tmpGeoLRPoints
            , int geoGenId, Vector3 leftPoint)
        {
            // True when another GenId's right X equals this left X within AlmostEquals tolerance:
            // B with left X 50 and A with right X 50 means B has geometry on its left.
            var find1Flag = tmpGeoLRPoints.Any(l => l.GenId != geoGenId && PublicMath.AlmostEquals(leftPoint.X, l.RightPoint.X));

            return find1Flag;
        }

        /// <summary>
        /// 判断点右边是否有几何
        /// </summary>
        /// <param name="tmpGeoLRPoints"></param>
        /// <param name="geoGenId"></param>
        /// <param name="rightPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsGeoRightSideHaveGeo(List<CSolidWoodGeoLeftRightPoint> tmpGeoLRPoints
            , int geoGenId, Vector3 rightPoint)
        {
            // Mirror test: another GenId's left X equals this right X.
            return tmpGeoLRPoints.Any(l => l.GenId != geoGenId && PublicMath.AlmostEquals(rightPoint.X, l.LeftPoint.X));
        }

        /// <summary>
        /// 计算图形的切割顺序
        /// </summary>
        /// <param name="geoLRPoints"></param>
        /// <param name="solidWoodParam"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<List<int>> GeoOrders(List<CSolidWoodGeoLeftRightPoint> geoLRPoints
            , Dictionary<string, object> solidWoodParam)
        {
            // 1、 检测出切割层
            // 2、 躲缝封闭几何层
            // 3、 钻孔，无切割封闭几何层

            var directionIndex = solidWoodParam.GetString(CSolidWoodKeys.GeoDirectionKey).ToFlagInt(isReverse: true);
            // directionIndex selects the ordering mode, 0 to 3 below. length, read from the
            // start-X pattern key, is the far X of the horizontal probe lines.
            var length = solidWoodParam.GetString(CSolidWoodKeys.GeoStartXPatternKey).ToInt();

            // Each inner list is the GenIds cut in one pass. orderQuery, built next, sorts by
            // center Y ascending and is evaluated lazily, so it sees the layer moves made below.
            var allOrders = new List<List<int>>();

            // 1、提取最下层图元
            IEnumerable<CSolidWoodGeoLeftRightPoint> orderQuery = geoLRPoints.OrderBy(p => p.Center.Y);

            // 先生成锯切层
            // 在剔除生成的锯切层
            // 然后再生成躲缝锯，过程相同
            if (directionIndex == 2 || directionIndex == 3)
            {
                geoLRPoints.Where(p => p.Sign == CSolidWoodGeoLeftRightPoint.SplitPatterns.CenterPattern).ToList().ForEach(p =>
                {
                    // The center-pattern points, which make up the sawing layer, are moved onto the
                    // default center layer before the first one is picked.
                    p.LayerIndex = solidWoodParam.GetString(CSolidWoodKeys.DefCenterLayerKey).ToInt();
                });

                // The lowest point with no order entry on the default center layer starts the
                // search; none means an empty result.
                var firstGeoLRPoint = orderQuery.FirstOrDefault(p =>
                    !p.GeoLRIndexOrders.Exists(o =>
                    o.LayerIndex == solidWoodParam.GetString(CSolidWoodKeys.DefCenterLayerKey).ToInt()));

                if (firstGeoLRPoint == null)
                {
                    return allOrders;
                }

                // The center cut comes first only when that point sits within 1E-6 of
                // CenterCoordinates: all center-pattern points, right to left by center X, then
                // form the first order.
                if (Vector3.Distance(firstGeoLRPoint.Center,
                    (Vector3)solidWoodParam[CSolidWoodKeys.CenterCoordinates]) < 1E-6)
                {
                    var ll = geoLRPoints
                        .Where(p => p.Sign == CSolidWoodGeoLeftRightPoint.SplitPatterns.CenterPattern)
                        .OrderByDescending(p => p.Center.X).ToList();
                    allOrders.Add(ll.Select(p => p.GenId).ToList());
                    // 划分线形成

                    var rightCenterX = ll.Last().RightPoint.X;
                    // ll is sorted by descending X, so its last item is the leftmost center; its
                    // right X is stored as QdPathCenterX. Centers at X 300, 200 and 100 store the
                    // right X of the one at 100.
                    solidWoodParam[CSolidWoodVerticalRouterKeys.QdPathCenterX] = rightCenterX;

                    // 剔除已经生成的切割图线
                    RemoveExistsGenIds(geoLRPoints, ll.Select(p => p.GenId));
                    // The minor cut type decides what follows the center order: nothing returns it
                    // alone, while sawing falls through to the return just below.
                    switch ((CSolidWoodVerticalRouterParam.SolidWoodCutType)solidWoodParam[CSolidWoodKeys.MinorKey])
                    {
                        case CSolidWoodVerticalRouterParam.SolidWoodCutType.Nothing:
                            // 直接返回
                            return allOrders;
                        case CSolidWoodVerticalRouterParam.SolidWoodCutType.SawingOfAvoidingTheSeam:
                            // Avoid-seam sawing repeats the whole ordering on the points left
                            // after the center cut was removed; its orders follow the center order.
                            allOrders.AddRange(GeoOrders(geoLRPoints, solidWoodParam));
                            return allOrders;
                        case CSolidWoodVerticalRouterParam.SolidWoodCutType.Sawing:
                        default:
                            break;
                    }
                }

                // 锯切功能不再执行
                if ((CSolidWoodVerticalRouterParam.SolidWoodCutType)solidWoodParam[CSolidWoodKeys.MinorKey]
                    == CSolidWoodVerticalRouterParam.SolidWoodCutType.Sawing)
                {
                    // With sawing, directions 2 and 3 return here, whether or not a center order
                    // was built.
                    return allOrders;
                }
                // Otherwise points on the default center layer are left out of the per-point loop.
                orderQuery = orderQuery.Where(p => p.LayerIndex !=
                    solidWoodParam.GetString(CSolidWoodKeys.DefCenterLayerKey).ToInt());
            }

            // OrderBy buffers geoLRPoints when enumeration starts, so removals during the loop do
            // not disturb it, and removed points are still visited. Each visit builds a lazy
            // candidate query of the other points that pass OrderLRPoint, re-read against the
            // shrinking list.
            foreach (var solidWoodGeoLRPoint in orderQuery)
            {

                // 2、取多层值，随层数上升的顺序往相关类中添加图层的值
                var needSergeoLRPoints = geoLRPoints.Where(p => p != solidWoodGeoLRPoint && p.OrderLRPoint(solidWoodGeoLRPoint));

                // 操作单独生成生锯切的图层
                switch (directionIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                        // Directions 0 to 2 only filter candidates for the first order; once
                        // allOrders has an entry, every remaining point that passes OrderLRPoint
                        // is a candidate.
                        var curpoint = solidWoodGeoLRPoint.Center;

                        if (allOrders.Count == 0)
                        {
                            if (directionIndex == 2)
                            {
                                // Direction 2 probes from CenterCoordinates, and if the lowest
                                // remaining point is not center-pattern the whole ordering ends
                                // with what it has.
                                curpoint = (Vector3)solidWoodParam[CSolidWoodKeys.CenterCoordinates];

                                if (solidWoodGeoLRPoint.Sign != CSolidWoodGeoLeftRightPoint.SplitPatterns.CenterPattern)
                                {
                                    return allOrders;
                                }
                            }

                            // A horizontal probe from X 0 to length at the probe Y: length 2440
                            // and Y 150 give (0,150) to (2440,150). Only candidates the probe
                            // crosses stay.
                            Line targLine = new Line(new Vector3(0, curpoint.Y),
                            new Vector3(length, curpoint.Y));
                            GetNeedGeos(ref needSergeoLRPoints, curpoint, targLine);

                            if (needSergeoLRPoints.Count() == 0)
                            {
                                // No crossing candidate skips this point without adding an order.
                                continue;
                            }

                            // Kept candidates are ordered right to left by center X.
                            needSergeoLRPoints = needSergeoLRPoints.OrderByDescending(p => p.Center.X);
                        }
                        break;
                    case 3:
                        if (allOrders.Count == 0)
                        {
                            // 挑出最上面的那个图形来进行躲缝锯
                            needSergeoLRPoints = new[] { geoLRPoints.OrderBy(p => p.Center.Y).Last() };
                        }
                        else
                        {
                            // Later orders probe from the point's right X at its center Y out to
                            // length.
                            var point = new Vector3(solidWoodGeoLRPoint.RightPoint.X, solidWoodGeoLRPoint.Center.Y);
                            Line targLine = new Line(point,
                            new Vector3(length, point.Y));

                            GetNeedGeos(ref needSergeoLRPoints, solidWoodGeoLRPoint.RightPoint, targLine);
                        }
                        break;
                    default:
                        break;
                }

                // SubGenIdsOrders already removes the candidates it judged free on either side, so
                // the removal below may find nothing, which RemoveExistsGenIds tolerates. An empty
                // result adds no order.
                List<int> subGeoLRPoints = SubGenIdsOrders(geoLRPoints, solidWoodParam, needSergeoLRPoints);
                if (subGeoLRPoints.Count == 0)
                {
                    continue;
                }

                allOrders.Add(subGeoLRPoints);

                // 剔除已经生成的切割图线
                RemoveExistsGenIds(geoLRPoints, subGeoLRPoints);
            }

            return allOrders;
        }

        /// <summary>
        /// 筛选与目标线相交的图形
        /// </summary>
        /// <param name="needSergeoLRPoints"></param>
        /// <param name="curpoint"></param>
        /// <param name="targLine"></param>
        private static void GetNeedGeos(ref IEnumerable<CSolidWoodGeoLeftRightPoint> needSergeoLRPoints, Vector3 curpoint, Line targLine)
        {
            // Lazy: a candidate stays when OrderLRPoint accepts the probe point and the probe line
            // collides with the line CSWRouter.GenerateLine builds from it; the test runs only
            // when the query is enumerated.
            needSergeoLRPoints = needSergeoLRPoints
                .Where(p => p.OrderLRPoint(curpoint)
                && targLine.FindCollisionPoints(CSWRouter.GenerateLine(p).Polyline()) != null);
        }

        /// <summary>
        /// 生成切割图线的 GenId 顺序
        /// </summary>
        /// <param name="geoLRPoints"></param>
        /// <param name="solidWoodParam"></param>
        /// <param name="needSergeoLRPoints"></param>
        /// <returns></returns>
        private static List<int> SubGenIdsOrders(List<CSolidWoodGeoLeftRightPoint> geoLRPoints
            , Dictionary<string, object> solidWoodParam
            , IEnumerable<CSolidWoodGeoLeftRightPoint> needSergeoLRPoints)
        {
            var ret = new List<int>();

            // Both lists are materialized before any removal, so the side tests see the full list:
            // a candidate with no other geometry touching its left edge is left-free, and likewise
            // on the right.
            var hasLeftNoGeo = needSergeoLRPoints.Where(l =>
                    !IsGeoLeftSideHaveGeo(geoLRPoints, l.GenId,
                        l.LeftPoint)).ToList();

            var hasRightNoGeo = needSergeoLRPoints.Where(l =>
                 !IsGeoRightSideHaveGeo(geoLRPoints, l.GenId,
                     l.RightPoint)).ToList();

            // 剔除已经生成的切割图线
            RemoveExistsGenIds(geoLRPoints, hasLeftNoGeo.Select(p => p.GenId));
            // IDs leave the shared list before the empty check, so they are gone even when this
            // call returns nothing; right-free IDs already removed as left-free are not passed
            // twice.
            RemoveExistsGenIds(geoLRPoints, hasRightNoGeo
                .Where(p => !hasLeftNoGeo.Any(q => q.GenId == p.GenId)).Select(p => p.GenId));

            // No free side at all returns an empty list, which the caller skips.
            if (hasLeftNoGeo.Count() == 0 && hasRightNoGeo.Count() == 0)
            {
                return ret;
            }

            var directionIndex = solidWoodParam.GetString(CSolidWoodKeys.GeoDirectionKey).ToFlagInt(isReverse: true);

            switch (directionIndex)
            {
                case 0:
                    // Direction 0 collects left-free then right-free IDs through FindSourceGenIds,
                    // with final set only on the second call.
                    FindSourceGenIds(directionIndex, hasLeftNoGeo, ret, final: false);

                    FindSourceGenIds(directionIndex, hasRightNoGeo, ret, final: true);
                    break;
                case 1:
                    // Direction 1 takes the left-free IDs in candidate order.
                    ret = hasLeftNoGeo.Select(p => p.GenId).ToList();
                    break;
                case 2:
                    FindSourceGenIds(directionIndex, hasLeftNoGeo, ret, final: false);
                    break;
                case 3:
                    // Direction 3 takes the first candidate's ID; the check above guarantees at
                    // least one candidate, so First does not throw.
                    ret.Add(needSergeoLRPoints.First().GenId);
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 寻找左右切割线
        /// </summary>
        /// <param name="newFeatures"></param>
        /// <param name="geoLRPoints"></param>
        /// <param name="solidWoodParam"></param>
        /// <param name="allOrders"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CPolyline> GetLeftToRightLines(List<CFeature> newFeatures,
            List<CSolidWoodGeoLeftRightPoint> geoLRPoints,
            Dictionary<string, object> solidWoodParam,
            List<List<int>> allOrders)
        {
            // The map is read from the parameter dictionary under MapKey.
            var map = solidWoodParam.Value<IxneNia>(CSolidWoodKeys.MapKey);

            // 1、求出最内层的案例范围
            var outFrames = newFeatures.Where(p =>
                allOrders.Last().Contains(p.GenId.MValue)).ToList();

            // outFrames are features whose GenId is in the last order, so allOrders must not be
            // empty. With exactly one order, the workpiece's in-place location joins them.
            if (allOrders.ToList().Count == 1)
            {
                var planeInRectangle = ((MapBuilderBuilder)solidWoodParam["MapBuilderBuilder"]).
                    InputWorkPiece.InPlaceLocation;
                outFrames.Add(planeInRectangle);
            }

            var insideRec = FindInRegion(newFeatures, outFrames);

            if (insideRec == null)
            {
                // No inner region shows a localized message box and yields no lines.
                MessageBox.Show(string.Format(LocalizeHelper.GetLanguageValue("GeoTransferCuttingAlgorithm_GeoTransferCuttingAuto_Notic_0000011"), "223488"));
                return new List<CPolyline>();
            }

            // 2、直接创建出零件范围直线进行切割
            return GeneratePlaneLeftRightSplitLine(map, insideRec);
        }

        /// <summary>
        /// 生成左右切割线
        /// </summary>
        /// <param name="map"></param>
        /// <param name="insideRec"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CPolyline> GeneratePlaneLeftRightSplitLine(IxneNia map,
            CRectangle insideRec)
        {
            // 1. Left From Top To Down
            Vector3 topPoint = insideRec.TopRight,
                downPoint = insideRec.BottomRight;

            // The first line runs down the box's right edge, from TopRight to BottomRight.
            var leftDTLine = CSWRouter.GenerateLine(topPoint, downPoint);

            // 2. Right  From Top To Down
            if (!PublicMath.AlmostEquals(downPoint.Y, topPoint.Y))
            {
                // The second line uses the left edge when the box has height; a flat box gives two
                // copies of the right-edge line. A box from (0,0) to (600,400) gives
                // (600,400)-(600,0) and (0,400)-(0,0).
                topPoint = insideRec.TopLeft; downPoint = insideRec.BottomLeft;
            }

            var rightDTLine = CSWRouter.GenerateLine(topPoint, downPoint);

            return new List<CPolyline>() { leftDTLine, rightDTLine };
        }

        /// <summary>
        /// 常规图形的内矩形判定逻辑
        /// </summary>
        /// <param name="feats"></param>
        /// <param name="outFrames"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CRectangle FindInRegion(List<CFeature> feats, List<CFeature> outFrames)
        {
            // 获取 轨迹图型的范围
            var n22 = (ExsitLockMark(outFrames) ??
                outFrames.MaxBy(p => p.GetOutLineRectangle().GetMaxsMinyParts()).First()).GetOutLineRectangle();

            // 计算出所有几何的大小矩形
            var rectangles = FindRootRegions(feats).ToList();
            // 查找锁型的图元
            if (ExsitLockMark(outFrames) != null)
            {
                // n22 is the box of the lock-marked frame, or else of the frame with the largest
                // GetMaxsMinyParts. With a lock mark, the second-largest root region by that
                // measure is returned, which needs at least two regions.
                rectangles = rectangles.OrderByDescending(p => p.GetMaxsMinyParts()).ToList();
                return rectangles[1];
            }
            // 当前轨迹的范围比上一个图像的范围小则返回其本身的范围
            var tempRegions = rectangles.Where(p => p.GetMaxsMinyParts(n22) <= 0).ToList();

            // Only regions whose GetMaxsMinyParts against n22 is at or below 0 remain; with none,
            // n22 itself is the region.
            if (tempRegions.Count == 0)
            {
                return n22;
            }
            // 在剩下的图元中取面积最大的图元进行切割
            var temp = tempRegions.MaxBy(r =>
                    r.GetMaxsMinyParts(n22)).First();

            return temp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CRectangle> FindRootRegions(List<CFeature> feats)
        {
            // index marks the feature FindMaxPlane chose; i counts from -1 and is raised before
            // any skip, so it always equals the current feature's position.
            var index = FindMaxPlane(feats);

            var i = -1;
            var places = new List<CRectangle>();

            foreach (var feat in feats)
            {
                i++;
                var rec = feat.GetOutLineRectangle();

                // Boxes with non-positive parts and two-point features never become regions.
                if (rec.GetMaxsMinyParts() <= 0)
                {
                    continue;
                }
                if (feat.GetPoints().Count == 2)
                {
                    continue;
                }

                // 解决因尺寸而导致生成路径失败的问题
                var isSmall = feat.GetOutLineRectangle().GetMaxsMinyPart() <= CSolidWoodKeys.NeedTheCut;
                // isSmall compares GetMaxsMinyPart with the NeedTheCut limit.
                if (i == index)
                {
                    if (!isSmall)
                    {
                        // A large max plane adds a box from its top corners down to its bottom Y
                        // and ends the scan, so later features are not examined; a small one is
                        // added as it is below.
                        places.Add(new CRectangle(rec.TopLeft, rec.TopRight, new Vector3(rec.TopLeft.X, rec.BottomLeft.Y), new Vector3(rec.TopRight.X, rec.BottomLeft.Y)));
                        break;
                    }
                }
                else if (!isSmall && !IsInSideRectangle(rec, FindFeatureRegion(feats)))
                {
                    continue;
                }
                places.Add(rec);
            }
            return places;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsInSideRectangle(CRectangle rectangleA, CRectangle rectangleB)
        {
            // Containment with 1E-6 slack on every side; a null outer box gives false.
            return rectangleB != null && rectangleA.Left >= rectangleB.Left - 1E-6 && rectangleA.Right <= rectangleB.Right + 1E-6
                && rectangleA.Bottom >= rectangleB.Bottom - 1E-6 && rectangleA.Top <= rectangleB.Top + 1E-6;
        }
        #endregion

        #region 锯切钻孔转换方案功能
        /// <summary>
        /// 删除已经存在的图线 GenId，这些图线已经切割
        /// </summary>
        /// <param name="geoLRPoints"></param>
        /// <param name="geoGenIds"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RemoveExistsGenIds(List<CSolidWoodGeoLeftRightPoint> geoLRPoints
            , IEnumerable<int> geoGenIds)
        {
            // IDs not present are ignored; each present ID removes one entry, and Single throws if
            // two entries share that ID.
            foreach (var item in geoGenIds)
            {
                if (geoLRPoints.Any(p => p.GenId == item))
                {
                    geoLRPoints.Remove(geoLRPoints.Where(p => p.GenId == item).Single());
                }
            }
        }

        /// <summary>
        /// 求右交点的引导线和退刀线
        /// </summary>
        /// <param name="curGeoLRP"></param>
        /// <param name="solidWoodParam"></param>
        /// <param name="ptVs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FindRightSplitPointFeedAndRetreatLine(
            CSolidWoodGeoLeftRightPoint curGeoLRP, Dictionary<string, object> solidWoodParam,
            List<Vector3> ptVs, out CPolyline feedLine, out CPolyline retreatLine)
        {
            // curP starts at the right intersection's X and the center's Y.
            var curP = new Vector3(curGeoLRP.RightPoint.X, curGeoLRP.Center.Y);
            // The value under CutterRadiusKey is the X length of the first retreat segment; a
            // value that is not a double makes the cast throw.
            var cutterDiameter = (double)solidWoodParam[DBRouterKeys.CutterRadiusKey];

            #region 求引导线轨迹
            // UpdatePoint is called on the object GenLine returns, moving its first point.
            Line cLine = curGeoLRP.GenLine;

            // 从图线中获取和 cLine 左相交点左边的点
            var cLinePoints = ptVs;

            // Among ptVs left of curP, MaxBy distance picks the farthest, the smallest X: with
            // curP.X 100 and points at 20, 60 and 140 it picks 20. No point left of curP makes
            // First throw.
            var firstCLinePoint = cLinePoints.Where(p => p.X < curP.X)
                .MaxBy(p => Math.Abs(curP.X - p.X)).First();

            cLine.UpdatePoint(firstCLinePoint, RomLoc.First);

            // 需要从分割几何中获取一个最下面的点才能创建直线之间的点
            curP.Y = cLinePoints.MinBy(p => Math.Abs(curP.X - p.X)).First().Y;

            #endregion

            // The feed line is the single updated line.
            feedLine = new CPolyline().Add(cLine);
            // 画退刀线轨迹
            #region 求退刀轨迹
            var yyED13 = CSWRouter.GenerateLine(cLine.EndPoint,
                cLine.EndPoint - new Vector3(cutterDiameter, 0)).Polyline();

            // Retreat: a straight move from the feed line's end back by the cutter value in -X,
            // then a U-turn arc from that point. End (500,200) with value 12 gives a straight part
            // to (488,200).
            var pLine = CSWRouter.GenerateCArcLine(yyED13.EndPoint,
                yyED13.EndPoint.StartCArcLineUTurn(),
                RomLoc.First).Polyline();

            retreatLine = new CPolyline().Add(yyED13).Add(pLine);
            #endregion
        }

        /// <summary>
        /// 求左交点的引导线和退刀线
        /// </summary>
        /// <param name="curGeoLRP"></param>
        /// <param name="solidWoodParam"></param>
        /// <param name="ptVs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FindLeftSplitPointFeedAndRetreatLine(
            CSolidWoodGeoLeftRightPoint curGeoLRP, Dictionary<string, object> solidWoodParam,
            List<Vector3> ptVs, out CPolyline feedLine, out CPolyline retreatLine)
        {
            // Same construction as the right-side version, except curP starts at the left
            // intersection's X; the feed still starts from the farthest point left of curP.
            var curP = new Vector3(curGeoLRP.LeftPoint.X, curGeoLRP.Center.Y);
            var cutterDiameter = (double)solidWoodParam[DBRouterKeys.CutterRadiusKey];

            #region 求引导线轨迹
            Line cLine = curGeoLRP.GenLine;
            // 从图线中获取和 cLine 左相交点左边的点
            var cLinePoints = ptVs;

            var firstCLinePoint = cLinePoints.Where(p => p.X < curP.X)
                .MaxBy(p => Math.Abs(curP.X - p.X)).First();
            cLine.UpdatePoint(firstCLinePoint, RomLoc.First);

            // 需要从分割几何中获取一个最下面的点才能创建直线之间的点
            curP.Y = cLinePoints.MinBy(p => Math.Abs(curP.X - p.X)).First().Y;

            #endregion

            feedLine = new CPolyline().Add(cLine);
            // 画退刀线轨迹
            #region 求退刀轨迹
            var yyED13 = CSWRouter.GenerateLine(cLine.EndPoint,
               cLine.EndPoint - new Vector3(cutterDiameter, 0)).Polyline();

            // Retreat is built exactly as on the right side: back by the cutter value in -X, then
            // the U-turn arc.
            var pLine = CSWRouter.GenerateCArcLine(yyED13.EndPoint,
                yyED13.EndPoint.StartCArcLineUTurn(),
                RomLoc.First).Polyline();

            retreatLine = new CPolyline().Add(yyED13).Add(pLine);

            #endregion
        }

        /// <summary>
        /// 将 CPolyline 中的 Z 都归代为零
        /// </summary>
        /// <param name="cPolyline"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ClearZCoordinate(CPolyline cPolyline)
        {
            // Nested polylines get a new point list with Z 0, and arcs have Center.Z set to 0;
            // AliveSignalLoop applies the action to the items of cPolyline.
            Action<CPolyline> seialedCPoly = p =>
            {
                p.Points = p.Points.Select(v => new Vector3(v.X, v.Y, 0)).ToList();
            };
            Action<CArc> seialedCArc = p =>
            {
                p.Center.Z = 0;
            };

            cPolyline.AliveSignalLoop((t) =>
            {
                if (t is CArc cArc)
                {
                    seialedCArc(cArc);
                }
                else if (t is CPolyline subPolyline)
                {
                    seialedCPoly(subPolyline);
                }

            }).Continue();
        }
        #endregion

        /// <summary>
        /// 由多段线线段转换为顶点线
        /// </summary>
        /// <param name="isOnPoint">与右边交点相交的线数量</param>
        /// <param name="index"></param>
        /// <param name="ptVs">点集合</param>
        /// <param name="curPoint">当前点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CPolyline PolylineToDownUpLine(bool isOnPoint, int index,
            List<Vector3> ptVs, Vector3 curPoint)
        {
            // startIndex is the first point sharing curPoint.X, or -1. prePoint starts at the last
            // point when that index is 0, else at the first.
            var startIndex = ptVs.FindIndex(p => PublicMath.AlmostEquals(p.X, curPoint.X));

            var prePoint = (startIndex == 0 ? ptVs.Last() : ptVs.First());

            var cpolyline = new CPolyline();

            // Segments are built walking back from startIndex-1 to 0, then from Count-2 down to
            // startIndex+1, each chained from the previous end and put on layer index+1. Five
            // points with startIndex 2 give p0 to p1, p1 to p0, p0 to p3. With no match only the
            // second loop runs, down to 0.
            for (var i = startIndex - 1; i >= 0; i--)
            {
                var p = ptVs[i];
                var item = new CLine(prePoint, p);
                item.LayerIndex = index + 1;
                cpolyline.Add(item);
                prePoint = p;
            }
            for (var i = ptVs.Count - 2; i > startIndex; i--)
            {
                var p = ptVs[i];
                var item = new CLine(prePoint, p);
                item.LayerIndex = index + 1;
                cpolyline.Add(item);
                prePoint = p;
            }
            return cpolyline;
        }

        #region 工件区域加工静态方法
        /// <summary>
        /// 更新SolidWood中的图形点
        /// </summary>
        /// <param name="curPoint">当前轨迹点坐标</param>
        /// <param name="feature">当前轨迹线段转换后的图形</param>
        /// <param name="sWCuttingType"></param>
        /// <param name="swGeoLRPoints"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CSolidWoodGeoLeftRightPoint> UpdateSolidWoodLRPoint(Vector3 curPoint,
            CFeature feature, SolidWoodCuttingTypeFlags sWCuttingType,
            List<CSolidWoodGeoLeftRightPoint> swGeoLRPoints)
        {
            return swGeoLRPoints;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteErrorPoints(IxneNia map, CFeature cFeature)
        {

            // WrongPoint starts as the first split position at the feature's minimum X;
            // FirstOrDefault gives the default vector when there is none.
            var WrongPoint = cFeature.GetLeftRightSplitPosition(cFeature.GetMinX()).FirstOrDefault();
            var featgenId = cFeature.GenId;
            // 从该点或直线上查找可能相交的图形（会因为底层相交而致该图形的范围比当前轨迹大）
            var col = CSolidWood.CurveLineFilter(map, prPPDCutRegionToArea.PrPPDHead.onLayerFeats, WrongPoint, predict: false).FirstOrDefault();
            // 修正最左端的点
            var pp1 = col?.GetLeftRightSplitPosition(cFeature.GetMinX());

            // 不再最内层
            if (pp1 != null && pp1.First().X < WrongPoint.X && (pp1.Count > 1 || col.GenId == featgenId))
            {
                // If the first filtered curve near WrongPoint splits strictly left of it, and has
                // several split points or is this same feature, the feature leaves the shared
                // onLayerFeats and WrongPoint moves to that split.
                prPPDCutRegionToArea.PrPPDHead.onLayerFeats.Remove(cFeature);
                WrongPoint = pp1.First();
            }

            // 上移到当前图层重合点坐标
            // 因为该图线不在最内层，可能碰到其它图形
            Line xRLine = new Line(prPPDCutRegionToArea.PrPPDHead.curPosition, WrongPoint);
            // Curves found from WrongPoint with an open start are kept only when they cross the
            // segment from the shared cursor to WrongPoint; MaxOrDefault gets GetMaxX as key, a
            // filter rejecting cFeature's GenId and any candidate when WrongPoint.X equals maxX,
            // and a projection to the first split at WrongPoint.X.
            var col1 = CSolidWood.CurveLineFilter(map, prPPDCutRegionToArea.PrPPDHead.onLayerFeats, 
                WrongPoint, StartLocation.OpenInterval);
            var findPoint = col1.Where(p => xRLine.Polyline().FindColliesionPoint(p.Polyline()))
                .MaxOrDefault(p => p.GetMaxX(),
                  (f) => !PublicMath.AlmostEquals(WrongPoint.X, prPPDCutRegionToArea.PrPPDHead.maxX) && f.GenId != cFeature.GenId, p => (Vector3?)p.GetLeftRightSplitPosition(WrongPoint.X, RomLoc.First).FirstOrDefault());

            if (findPoint == null)
            {
                // Fallback: the first curve at the cursor counts only when its split at the
                // cursor's X lands on that X and it is a different feature.
                col = CSolidWood.CurveLineFilter(map, prPPDCutRegionToArea.PrPPDHead.onLayerFeats, prPPDCutRegionToArea.PrPPDHead.curPosition).FirstOrDefault();
                bool f1 = col != null
                    && PublicMath.AlmostEquals(col.GetLeftRightSplitPosition(prPPDCutRegionToArea.PrPPDHead.curPosition.X, RomLoc.Int).FirstOrDefault().X,
                    prPPDCutRegionToArea.PrPPDHead.curPosition.X) == true && col.GenId != cFeature.GenId;

                if (f1)
                {
                    var points = col.GetPoints();
                    // If some placeC point shares an X with the curve's vertices, as WrongPoint.X
                    // also does, the curve's split at the cursor becomes findPoint and the curve
                    // leaves onLayerFeats.
                    if (placeC.Any(p =>
                        points.Exists(o => PublicMath.AlmostEquals(o.X, WrongPoint.X)) &&
                        points.Exists(o => PublicMath.AlmostEquals(o.X, p.X))))
                    {
                        findPoint = col.GetLeftRightSplitPosition(prPPDCutRegionToArea.PrPPDHead.curPosition.X).FirstOrDefault();
                        prPPDCutRegionToArea.PrPPDHead.onLayerFeats.Remove(col);
                    }
                }
            }

            // A found point marks the cursor as on a point and replaces WrongPoint.
            if (findPoint != null)
            {
                // 修正到本层的左端点
                prPPDCutRegionToArea.PrPPDHead.isOnPoint = true;
                WrongPoint = findPoint.Value;
            }
            // The cursor always moves to WrongPoint, and the feature is appended to onLayerFeats
            // even if removed above, so it ends up last in that list.
            prPPDCutRegionToArea.PrPPDHead.curPosition = WrongPoint;
            prPPDCutRegionToArea.PrPPDHead.onLayerFeats.Add(cFeature);
        }


        /// <summary>
        /// 清除在自动添加引线阶段的中间数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearAutoLineRestult(IxneNia map)
        {

        }


        #endregion

        #region 新的引线算法

        /// <summary>
        /// 执行自动添加引线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AutoAddLeadLineToFeatures(IxneNia map,double splitDist, out List<List<AutoLineFeatrue>> SortedFeatures, out CRectangle maxRect)
        {
            // 0-0 从图块中找到需要执行外轮廓加工工艺文件的图块
            var operationLayers = FindOperationLayers(map);

            // 0-2 只返回轨迹层次
            var oldList = CSWRouter.FindMapFeatureLayers(operationLayers);
            
             // maxRect is set before the early return, so callers always receive it.
             maxRect = CUtilityHelper.GetMaxRectangle(oldList);

            var AllLayer = map.Layers.Where(p=>p.Name.Contains(CADLayerName.ToolPath));
            // No ToolPath layer or no operation layer returns null features.
            if (AllLayer.Count() == 0 || operationLayers.Count() == 0) { SortedFeatures = null; return; }
            var count = 0;
            var needCutLayerFeats = new List<List<AutoLineFeatrue>>();
            var cutLayerFeats = new List<List<string>>();
            // count is 0 when ToList evaluates the filter, so every ToolPath layer is kept, sorted
            // by name descending; list index count then pairs each layer with its entries in both
            // lists.
            var cutLineRenderLayers =  AllLayer.Where(p => count == 0 || p.Builder.LayerBuilderResult.LineStatisticsInfo[5] == count).OrderByDescending(p=>p.Name).ToList();

            foreach(var e in cutLineRenderLayers)
            {
                needCutLayerFeats.Add(new List<AutoLineFeatrue>());
                cutLayerFeats.Add(new List<string>());
                foreach(var p in e.GetFeatures())
                {
                    needCutLayerFeats[count].Add(new AutoLineFeatrue(p));
                    // Each feature is wrapped, and its layer parameter name is kept at the same
                    // position for GetAllFuturePath.
                    cutLayerFeats[count].Add(p.Builder.LayerParam.Layer);
                }
                // HandleCutoffLines sorts this layer's wrappers and attaches their cut-off areas
                // to the matching operation-layer wrappers, which HasFeatureUnCut later unions.
                HandleCutoffLines(needCutLayerFeats[count], oldList);
                count++;
            }
            // count is reset to index SortedFeatures and cutLayerFeats layer by layer.
            count = 0;
            var lowestY = GetLowestUnlineFeatureYPos(needCutLayerFeats[0]);
            SortedFeatures = new List<List<AutoLineFeatrue>>();
            var n = 0; 
            // maxarea is the largest GetMaxsMinyParts against the in-place location; its absolute
            // value is passed to HasFeatureUnCut as toolradius.
            var maxarea = oldList.Max(p => p.GetMaxsMinyParts(sW_erLocationInfo.InPlaceLocation));

            foreach (var features in needCutLayerFeats)
            {
                SortedFeatures.Add(new List<AutoLineFeatrue>());
                // Each layer is searched from its own lowest uncut feature.
                lowestY = GetLowestUnlineFeatureYPos(features);
                var cutofflines = new List<Vector3>();
                var unioPath = new PathsD();
                var forbidenFeatures = new List<AutoLineFeatrue>();
                // The outer loop runs while HasFeatureUnCut reports uncut features; each call
                // replaces forbidenFeatures with a fresh list.
                while (HasFeatureUnCut(features, oldList, cutofflines, Math.Abs(maxarea), unioPath, ref forbidenFeatures))
                {
                    List<AutoLineFeatrue> introFeatures, cutoffFeatures, buffer;
                    List<Vector3> needfilllines = new();
                    List<netDxf.Vector3> spline;
                    AutoLineFeatrue start = null;
                    // A negative splitDist asks the first join of a pass to start in reverse
                    // order.
                    bool reverseOrderFirst = splitDist < 0;
                    List<AutoLineFeatrue> inFeatures = new List<AutoLineFeatrue>();

                    // Each found line moves lowestY up, so the next GetNextLine ignores features
                    // below it.
                    while (GetNextLine(oldList, features, forbidenFeatures, lowestY, unioPath, out var outline, out var ret, out inFeatures))
                    {
                        n++;
                        // n counts found lines over the whole call, not per layer, so the
                        // operation-layer geometry is written for debugging once, at the ninth.
                        if (n == 9)
                        {
                            var lineFeatures = new List<Feature>();

                            lineFeatures.AddRange(operationLayers.Select(p => (Feature)new PolylineBuilderBuilder()
                            {
                                Geometry = CusomConvert.ToPolyline(p.Geometry.MValue),
                                LayerIndex = p.Layer.MValue.ToInt()
                            }));

                            map.ImpdebuggerWriteMapLine(lineFeatures, "东四委");
                        }
                        if (ret != null)
                        {
                            lowestY = ret.GetMinP().Y;
                            // The first line of a pass starts from a cut-off line. cutofflines is
                            // empty here, so Int32.MinValue is passed, which GetCutOffLine
                            // replaces with the minimum Y of maxRect.
                            if (start == null)
                            {
                                // 初始化
                                GetCutOffLine(features, oldList, maxRect, cutofflines.Count == 0 ? Int32.MinValue : cutofflines.First().Y, unioPath, out var cutOffLine);
                                needfilllines.AddRange(cutOffLine);
                                // Intro features exclude those whose maxY equals -splitDist, and
                                // all of them when inFeatures is a single one-point feature;
                                // buffer is the part of inFeatures also among this layer's future
                                // paths, matched by feature reference.
                                introFeatures = inFeatures.Where(p => p.maxY != -splitDist &&
                                !(inFeatures.Count == 1 && inFeatures[0].featurePoints.Count == 1)).ToList();
                                cutoffFeatures = GetAllFuturePath(cutLayerFeats[count], oldList);
                                buffer = inFeatures.Where(r => cutoffFeatures.Any(c => c.feature == r.feature)).ToList();
                                spline = CSWRouter.BufferJoinLinesTOPolylineAlgorithm(introFeatures, buffer, out var ySpecotorFeatrues
                                    , out var featureCountsptr1
                                    , needfilllines, cutLayerFeats[count], out var trajectoryLine ,reverseOrderFirst);
                            }
                            else
                            {
                                // 生成引线
                                introFeatures = GetAllFuturePath(cutLayerFeats[count], oldList);
                                cutoffFeatures = GetAllFuturePath(cutLayerFeats[count], oldList);
                                buffer = inFeatures.Where(r => cutoffFeatures.Any(c => c.feature == r.feature)).ToList();
                                spline = CSWRouter.BufferJoinLinesTOPolylineAlgorithm(introFeatures, buffer, out var ySpecotorFeatrues
                                    , out var featureCountsptr1
                                    , new List<Vector3> { start.specotorPoints[1] }, cutLayerFeats[count], out var trajectoryLine);
                            }

                            // ret becomes the new start, receives the joined spline as cut-off
                            // lines, and is recorded for this layer.
                            start = ret;
                            start.GenerateCutOffLines(spline);

                            SortedFeatures[count].Add(ret);


                            // When the layer's lowest uncut Y differs from lowestY, the inner loop
                            // stops so the outer loop re-checks what remains.
                            if (GetLowestUnlineFeatureYPos(needCutLayerFeats[count]) != lowestY)
                            {
                                break;
                            }
                        }
                    }
                    // No line was found on this pass: with no start to take the closing lead lines,
                    // the search of this layer ends here.
                    if (start == null)
                    {
                        break;
                    }
                    // The closing join uses inFeatures from the last GetNextLine call and the
                    // current forbidden features; its out values are discarded.
                    introFeatures = inFeatures.Where(p => p.maxY != -splitDist &&
                           !(inFeatures.Count == 1 && inFeatures[0].featurePoints.Count == 1)).ToList();

                    cutoffFeatures = GetAllFuturePath(cutLayerFeats[count], oldList);
                    buffer = inFeatures.Where(r => cutoffFeatures.Any(c => c.feature == r.feature)).ToList();
                    spline = CSWRouter.BufferJoinLinesTOPolylineAlgorithm(introFeatures, buffer, out _
                        , out _
                        , needfilllines, cutLayerFeats[count], out _, false, forbidenFeatures);

                    start.GenerateCutOffLines(spline);
                }
                count++;
            }
        }

        /// <summary>
        /// 对多个图层的图形进行切刀路径生成
        /// </summary>
        /// <param name="layerFeatures"></param>
        /// <param name="allfeatures"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HandleCutoffLines(List<AutoLineFeatrue> layerFeatures, List<AutoLineFeatrue> allfeatures)
        {
            // The layer is cut bottom up: its features are put in order of their lowest point.
            var ordered = layerFeatures.OrderBy(p => Math.Round(p.YPosition, 3)).ThenBy(p => p.featurePoints.First().X).ToList();
            // The new order is written back into the caller's list, so later steps see it.
            layerFeatures.Clear();
            layerFeatures.AddRange(ordered);
            // Each feature's cut-off area (its bounding box, at its lowest Y) goes on the matching
            // feature of all operation layers.
            foreach (var item in layerFeatures)
            {
                var target = allfeatures.FirstOrDefault(p => p.feature == item.feature);
                // Wrappers without a match in allfeatures, or already holding a cut-off entry for
                // the same feature, are skipped, so repeats add nothing; the area is the first
                // four points of the zero-width region polygon.
                if (target == null || target.cutofflines.Any(c => c.feature == item.feature))
                {
                    continue;
                }
                target.cutofflines.Add(new AutoLineFeatrue()
                {
                    feature = item.feature,
                    YPosition = item.YPosition,
                    specotorPoints = item.GetRegionPolyogonFromFeatureBaseonLRWidth(0, 0).Take(4).ToList()
                });
            }
        }

        /// <summary>
        /// 根据两个图形，返回经过的切割的图线点，用于添加没有交点的临近线
        /// </summary>
        /// <param name="cutOffFeatures"></param>
        /// <param name="featrueA"></param>
        /// <param name="featrueB"></param>
        /// <param name="inline"></param>
        /// <param name="interFeatureCount"></param>
        /// <param name="interfereFeatures"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetInterfereInLine(List<AutoLineFeatrue> cutOffFeatures, AutoLineFeatrue featrueA, AutoLineFeatrue featrueB, ref List<Vector3> inline, out int interFeatureCount, out List<AutoLineFeatrue> interfereFeatures)
        {
            interFeatureCount = 0;
            interfereFeatures = new();
            // With no inline and a cut-off featrueA, inline becomes featrueA's own lead-point
            // list, not a copy, so later writes to inline[1] change featrueA.specotorPoints.
            if (inline == null)
            {
                if (featrueA.status == FeatureStatus.Cutoff)
                {
                    inline = featrueA.specotorPoints;
                }
            }
            if (inline != null)
            {
                var inlineCopy = inline;
                // inlineCopy exists because a ref parameter cannot be captured in a lambda. Any
                // cut-off feature touching both ends of inline rejects it.
                var cutOffFeaturesInpline = cutOffFeatures.Where(forbidenFeature => forbidenFeature.feature.checkHasContectAndLineAtPosition(inlineCopy.First())
                    && forbidenFeature.feature.checkHasContectAndLineAtPosition(inlineCopy.Last()));
                if (cutOffFeaturesInpline.Count() != 0)
                {
                    return false;
                }
            }
            // 需要外部缓冲线
            if (featrueA.feature.FindExterlBuffer(out var bufferB, out var bufferX))
            {
                // 有外部缓冲线时先检查内侧外侧的相交的切割线
                List<AutoLineFeatrue> intersectFeature = new();
                // Cut-off features crossing either external buffer line reject the lead, and their
                // count is reported.
                if (HasIntersectPoint(cutOffFeatures, bufferB, out List<AutoLineFeatrue> interfereFeaturesInfo))
                {
                    intersectFeature.AddRange(interfereFeaturesInfo);
                }
                if (HasIntersectPoint(cutOffFeatures, bufferX, out List<AutoLineFeatrue> interfereFeaturesInfo2))
                {
                    intersectFeature.AddRange(interfereFeaturesInfo2);
                }
                if (intersectFeature.Count > 0)
                {
                    interFeatureCount = intersectFeature.Count;
                    return false;
                }
            }

            // A revised point from featrueB starts a new two-point inline from featrueA's second
            // lead point, or replaces the second point of an existing one; if that crosses cut-off
            // features, inline is reset to null and false returned.
            if (GetReviseInLinePoint(featrueB, out var temp, inline))
            {
                if (inline == null)
                {
                    inline = new List<Vector3>() { featrueA.specotorPoints[1], temp };
                }
                else
                {
                    inline[1] = temp;
                }

                if (HasIntersectPoint(cutOffFeatures, inline, out interfereFeatures))
                {
                    interFeatureCount = interfereFeatures.Count;
                    inline = null;
                    return false;
                }
            }
            // Otherwise true; inline may still be null when no revised point was found and none
            // came in.
            return true;

        }

        /// <summary>
        /// 获取未切割图形中最低的 Y 坐标
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetLowestUnlineFeatureYPos(in List<AutoLineFeatrue> autoLineFeatrues)
        {
            // Only Inited and OtherBufferNoIntersect features count, by their first point's Y;
            // Int32.MaxValue comes back when none does. An Inited feature at Y 40 and a Cutoff one
            // at Y 10 give 40.
            double lowestY = Int32.MaxValue;
            foreach (var item in autoLineFeatrues)
            {
                if (item.status == FeatureStatus.Cutoff)
                {
                    continue;
                }
                // 多图层没有切割的封闭几何图形
                if (item.status == FeatureStatus.Inited || item.status == FeatureStatus.OtherBufferNoIntersect)
                {
                    lowestY = Math.Min(lowestY, item.featurePoints.First().Y);
                    continue;
                }
            }
            return lowestY;
        }


        /// <summary>
        /// 检查是否所有的线段都切割完了
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasFeatureUnCut(in List<AutoLineFeatrue> autoLineFeatrues, in List<AutoLineFeatrue> layerFeatures, in List<Vector3> cutoffline, in double toolradius, in PathsD unioPath, ref List<AutoLineFeatrue> forbidenFeatures)
        {
            PathsD rectPath = new PathsD();
            // rectPath is the union of all cut-off areas of the operation layers; UnionCutOffArea
            // needs at least one cut-off line.
            UnionCutOffArea(layerFeatures, ref rectPath);
            double lastcutoffYPos;
            // No cut-off line, or one at Int32.MinValue, uses 0 as the lowest Y still to check.
            if (cutoffline.Count == 0 || cutoffline.First().Y == Int32.MinValue)
            {
                lastcutoffYPos = 0;
            }
            else
            {
                lastcutoffYPos = cutoffline.First().Y;
            }

            // Replaces the caller's list rather than adding to it.
            forbidenFeatures = new List<AutoLineFeatrue>();
            foreach (var item in autoLineFeatrues.Where(p => p.specotorPoints != null))
            {
                var tempfeatures = new List<AutoLineFeatrue>();
                if (item.status == FeatureStatus.Cutoff)
                {
                    continue;
                }
                if (item.featurePoints.First().Y < lastcutoffYPos)
                {
                    continue;
                }
                item.feature.checkHasContectAndLineAtPosition(item.specotorPoints[1]);
                // Layer features with a point whose X lies between item's far-left and far-right
                // splits and a point strictly between item's first Y and its lead Y are nearby;
                // those touching the lead point become forbidden.
                tempfeatures = layerFeatures.Where(p => p.featurePoints.Any(l => l.X >= item.leftfarsplits.First().X && l.X <= item.rightfarsplits.First().X) && p.featurePoints.Any(l => l.Y > item.featurePoints.First().Y && l.Y < item.specotorPoints[1].Y)).ToList();
                if (tempfeatures.Any(p => p.feature.checkHasContectAndLineAtPosition(item.specotorPoints[1])))
                {
                    forbidenFeatures.AddRange(tempfeatures.Where(p => p.feature.checkHasContectAndLineAtPosition(item.specotorPoints[1])));
                    
                }
                // Points_To_Paths64 returns null or exactly one path, so this holds only when
                // rectPath has one path whose points convert; the first item reaching this line
                // then ends the check with false.
                if (Points_To_Paths64(rectPath.First().Select(p => new Vector3(p.x, p.y)).ToList())?.Count == rectPath.Count)
                {
                    return false;
                }
            }
            // Otherwise any feature not yet Cutoff means work remains.
            return autoLineFeatrues.Any(p => p.status != FeatureStatus.Cutoff);
        }

        /// <summary>
        /// 集合类型转换
        /// 将vector生成paths
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PathsD Points_To_Paths64(IReadOnlyList<Vector3> points)
        {
            // Two points, or exactly one interior vertex whose neighbor vectors do not meet at
            // exactly 90, give null. Three points with a right angle give a path, a square's four
            // corners give a path, three points with any other angle give null.
            if (points.Count == 2 || points.Where((p, i) => i != 0 && i != points.Count - 1 && Vector3.Angle(p - points[i - 1], p - points[i + 1]) != 90.0).Count() == 1)
            {
                return null;
            }
            var unionPath = new PathsD
            {
                new (points.Select(o => new PointD(o.X, o.Y)))
            };

            return unionPath;
        }

        /// <summary>
        /// 几何图形列表转换成layer图元列表
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PathsD List_Vector3_To_Paths64(IReadOnlyList<IReadOnlyList<Vector3>> points)
        {
            // Null entries and lists that do not convert are skipped.
            var paths = new PathsD();
            foreach (var subpoints in points.Where(point => point!=null))
            {
                var tempPoint = Points_To_Paths64(subpoints);
                if (tempPoint != null)
                {
                    paths.AddRange(tempPoint);
                }
            }
            return paths;
        }


        /// <summary>
        /// 检查list是否与某图元有相交区域（xmax-xmin > 0时表示有相交区域）
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasInterLayerFeature(List<AutoLineFeatrue> autoLineFeatrues,PathsD unionPath, List<AutoLineFeatrue> layerFeatures, out AutoLineFeatrue feature)
        {
            feature = null;
            PathsD subject = new(), tempsubject = new();
            PathsD clipnew = new();
            foreach (var item in layerFeatures)
            {
                // Each layer feature contributes its left splits, or its feature points when those
                // do not convert.
                tempsubject = Points_To_Paths64(item.leftsplits);
                if (tempsubject == null)
                {
                    tempsubject = Points_To_Paths64(item.featurePoints);
                }
                if(tempsubject != null)
                {
                    subject.AddRange(tempsubject);
                }
            }

            UnionPaths(unionPath, out var clipold);
            clipnew.AddRange(clipold);
            // The subject paths are simplified with tolerance 0.2 as closed paths and clipped
            // against the rounded union of unionPath.
            Clipper.SimplifyPaths(subject, 0.2, true).Clip(RoundPaths(clipnew ), out var outpath);
            if (outpath.Count>0)
            {
                bool f = false;
                foreach (var path in outpath)
                {
                    if (f)
                    {
                        break;
                    }
                    // Each consecutive vertex pair of every output path is tested against each
                    // layer feature's points lying on that segment; the first hit ends all loops
                    // and becomes the forbidden feature.
                    for (var i = 0; i < path.Count - 1; i++)
                    {
                        var subpath = path.GetRange(i, 2);
                        var line1 = new Line(new Vector3(subpath[0].x, subpath[0].y), new Vector3(subpath[1].x, subpath[1].y));
                        for (var j = 0; j < layerFeatures.Count; j++)
                        {
                            var layerFeature = layerFeatures[j];
                            var linepath = Points_To_Paths64(layerFeature.featurePoints.Where(p2 => line1.IsOnLine(p2)).ToList());
                            // When linepath is null the null-conditional chain yields null, and
                            // null compares unequal to 0, so that also counts as a hit.
                            if (linepath?.CalBoundsD(subpath)?.Y != 0)
                            {
                                f = true;
                                feature = layerFeature;
                                break;
                            }
                        }
                        if (f)
                        {
                            break;
                        }

                    }
                    if (f)
                    { break; }
                }

                return f;
            }
            return false;
           
        }



        /// <summary>
        /// 合并各层切割线区域
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnionCutOffArea(List<AutoLineFeatrue> layerFeatures, ref PathsD pointDs)
        {
            PathsD tempPathsD = new();
            Dictionary<double, PathsD> dict = new();
            // Only cut-off lines of features not on layer 0 are used, grouped by their exact
            // YPosition; entries without lead points are skipped.
            foreach (var feature in layerFeatures.Where(p => p.operationLayer.Layer.MValue.ToInt() != 0).SelectMany(p => p.cutofflines))
            {
                if (feature.specotorPoints == null)
                {
                    continue;
                }
                if (!dict.ContainsKey(feature.YPosition))
                {
                    dict.Add(feature.YPosition, new PathsD());
                }
                // Taking the group out and putting it back appends to the same PathsD; a null
                // conversion adds nothing.
                tempPathsD = dict[feature.YPosition];
                dict.Remove(feature.YPosition);
                tempPathsD.AddRange(Points_To_Paths64(feature.specotorPoints) ?? new PathsD());
                dict.Add(feature.YPosition, tempPathsD);
            }
            var keys = dict.Keys.OrderByDescending(p => p).ToList();

            // Groups are ordered by Y descending. The highest group's union replaces the caller's
            // paths, and every other group adds only the first path of its own union: groups at Y
            // 300 and 100 give union(300) plus one path from union(100). An empty dictionary makes
            // First throw.
            dict[keys.First()].Union(out pointDs);
            if (dict.Count() == 1)
            {
                return;
            }
            for (var k = 1; k < keys.Count; k++)
            {
                pointDs.Add(dict[keys[k]].Union().First());
            }

        }

        /// <summary>
        /// 获取切割线，返回第一条简单相交线
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="layerFeatures"></param>
        /// <param name="maxRect"></param>
        /// <param name="lastcutoffYPos"></param>
        /// <param name="unioPath"></param>
        /// <param name="ret"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetCutOffLine(List<AutoLineFeatrue> autoLineFeatrues, List<AutoLineFeatrue> layerFeatures, CRectangle maxRect, double lastcutoffYPos, in PathsD unioPath, out List<Vector3> ret)
        {
            ret = new List<Vector3>();
            // Int32.MinValue means no earlier cut-off line, so the bottom of maxRect is used.
            if (lastcutoffYPos == Int32.MinValue)
            {
                lastcutoffYPos = maxRect.ts().minp.Y;
            }
            var tempunionPath = unioPath;
            _ = HasInterLayerFeature(autoLineFeatrues, tempunionPath, layerFeatures, out var forbiddenFeature);
            // At most one forbidden feature, from HasInterLayerFeature; its boolean result is
            // discarded.
            var forbiddenFeatures = forbiddenFeature == null ? new List<AutoLineFeatrue>() : new List<AutoLineFeatrue> { forbiddenFeature };
            // A lead to the left is tried first and its lead points returned as they are.
            if (GetNearestLeftFeature(autoLineFeatrues, layerFeatures, forbiddenFeatures, tempunionPath, lastcutoffYPos, out var specialFeature))
            {
                ret = specialFeature.specotorPoints;
                return;
            }
            // 产生的线最左边有小于0的坐标
            if (GetNearestDownFeature(autoLineFeatrues, layerFeatures, forbiddenFeatures, tempunionPath, lastcutoffYPos, out specialFeature))
            {
                // If all feature points are far-left splits, the line runs from the first of them
                // to the second lead point; otherwise the lead start moves to X 0 and
                // Bilateralfeed is applied. ret stays empty when neither search succeeds.
                if (specialFeature.leftfarsplits.Count == specialFeature.featurePoints.Count)
                {
                    ret = new List<Vector3>() { specialFeature.leftfarsplits.First(), specialFeature.specotorPoints[1] };
                }
                else
                {
                    specialFeature.specotorPoints[0] = new Vector3(0, specialFeature.specotorPoints[0].Y);
                    CSolidWood.Bilateralfeed(specialFeature);
                    ret = specialFeature.specotorPoints;
                }
                return;
            }
        }

        /// <summary>
        /// 坐标按固定长度进行间隔分组
        /// 返回分割的坐标集合列表
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="splitLength"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSpilitPoint(List<Vector3> Points, double splitLength, out List<Vector3> splitPoints)
        {
            splitPoints = new();
            {
                // count is the X span divided by splitLength, kept fractional; under 2 gives
                // false, so a span shorter than two steps or running leftward is refused. Points
                // go every step from Points[0], excluding the end: X 10 to 11.2 at 0.5 gives count
                // 2.4 and X 10, 10.5, 11.
                var count = (Points[1].X - Points[0].X) / splitLength;

                if (count < 2)
                {
                    return false;
                }

                for (var i = 0; i < count; i++)
                {
                    splitPoints.Add(new Vector3(Points[0].X + i * splitLength, Points[0].Y));
                }
                return true;
            }
        }

        /// <summary>
        /// 获取经过引线后可以并起的图线
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="listFeatures"></param>
        /// <param name="forbidenFeatures"></param>
        /// <param name="layerHeight"></param>
        /// <param name="unionPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetNextLine(List<AutoLineFeatrue> autoLineFeatrues, List<AutoLineFeatrue> listFeatures, List<AutoLineFeatrue> forbidenFeatures, double layerHeight, PathsD unionPath, out List<Vector3> outline, out AutoLineFeatrue ret, out List<AutoLineFeatrue> interFeatures)
        {
            outline = new List<Vector3>();
            ret = null;
            interFeatures = new List<AutoLineFeatrue>();
            // No features gives false at once.
            if (listFeatures.Count == 0)
            {
                return false;
            }
            try
            {
                // Skipped: null entries, cut-off features, features whose first point is below
                // layerHeight, and buffer-intersected features with one far-left split while
                // IsFlying is false. The rest are copied with lead points taken from their feature
                // points.
                var features = listFeatures.Where(p =>
                 {
                     while (p == null)
                     {
                         return false;
                     }

                     if (p.status == FeatureStatus.Cutoff)
                     {
                         return false;
                     }
                     // 多图层没有切割的封闭几何图形
                     if (p.featurePoints.First().Y < layerHeight)
                     {
                         return false;
                     }

                     if (p.status == FeatureStatus.OtherBufferIntersected && p.leftfarsplits.Count == 1 && featreOfMap.featureConditionCacha.IsFlying == false)
                     {
                         return false;
                     }
                    

                     return true;
                 }).Select(p => new AutoLineFeatrue(p)
                 {
                     specotorPoints = new List<Vector3>(GetPointsFromPolyline(p.featurePoints))
                 }).ToList();

                features.ForEach(p => p.FixPointsOrder());
                // ret is the first copy, not the caller's list element. No candidate makes First
                // throw; the catch below shows the message and returns false.
                ret = features.First();
                if (features.First().leftfarsplits.Count == 1 && features.First().leftsplits.Count > 2)
                {
                    // A single far-left split with more than two left splits samples the first
                    // left span every 0.5; a span under 1 gives an empty outline, and
                    // outline.First below then throws into the catch.
                    GetSpilitPoint(new List<Vector3>() { features.First().leftsplits[0], features.First().leftsplits[1] }, 0.5, out var tempsplitPoints);
                    outline = tempsplitPoints;
                }
                else
                {
                    // Otherwise the outline is the candidate's first feature point.
                    if (outline.Count == 0)
                    {
                        outline.Add(features.First().featurePoints.First());
                    }
                }

                // An outline starting at X 0 on a buffer-intersected candidate is checked against
                // other candidates' segments: when the perpendicular foot from outline[1] meets
                // the outline, its first point is set to X 0. outline[1] must exist here.
                if (outline.First().X == 0 && features.First().status.IsOnBufferIntersected())
                {
                    bool f = false;
                    for (var j = 1; j < features.Count; j++)
                    {
                        if (f)
                        {
                            break;
                        }
                        for (var k = 1; k < features[j].featurePoints.Count; k++)
                        {
                            var line = new Line(features[j].featurePoints[k - 1], features[j].featurePoints[k]);
                            var lo = new Line(outline.First(), outline.Last());
                            var a = line.VerticalPoint(outline[1]);
                            var b = lo.FindCollisionPoints(a);
                            if (b != null)
                            {
                                f = true;
                                outline[0] = new Vector3(0, outline[0].Y);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise interFeatures lists the candidates whose lead lines cross the
                    // straight vertices of all candidates.
                    HasIntersectPoint(features, outline, out interFeatures);
                }

                if (outline.Count == 0)
                {
                    return false;
                }
                else
                {
                    return (true);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CCutterCompensationLine TranslateToCutterLine(List<Vector3> points, Color color)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetNearestDownFeature(List<AutoLineFeatrue> autoLineFeatrues, List<AutoLineFeatrue> layerFeatures, List<AutoLineFeatrue> forbidenFeatures, PathsD unionPath, double maxy, out AutoLineFeatrue ret)
        {
            ret = null;
            foreach (var l in forbidenFeatures)
            {
                // A feature without lead points stops the whole scan, not just this item.
                if (l.specotorPoints == null)
                {
                    break;
                }
                // Layer-0 features and buffer-intersected ones are passed over.
                if (l.operationLayer.Layer.MValue.ToInt() == 0 || l.status.IsOnBufferIntersected())
                {
                    continue;
                }

                if (l.featureFromLayer.Name.EqualsLan(CADLayerName.CADLayer_PitPattern))
                {
                    // On the pit-pattern layer, a successful lead from the first layer feature to
                    // l returns the first layer feature, not l.
                    if (GetInLine(autoLineFeatrues, layerFeatures.First(), l, out var pitInLine, out var featureList))
                    {
                        ret = layerFeatures.First();
                        return true;
                    }
                    continue;
                }
                // Only features with an end lead point at or below maxy are tried.
                if ((l.specotorPoints.Last().Y <= maxy || l.specotorPoints.First().Y <= maxy))
                {
                    if (GetReviseInLinePoint(l, out var tempInLine))
                    {
                        // When a revised point exists, l's lead start is inserted at the front of
                        // its left splits, changing l for later steps.
                        l.leftsplits.Insert(0, l.specotorPoints[0]);
                    }

                    // GetInLine may change both features; success returns the first layer feature.
                    if (GetInLine(autoLineFeatrues, layerFeatures.First(), l, out var inline, out _))
                    {
                        ret = layerFeatures.First();
                        break;
                    }
                }
            }
            return ret != null;
        }

        /// <summary>
        /// 判断左边是否有可引线的路径点
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="layerFeatures"></param>
        /// <param name="maxy"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetNearestLeftFeature(List<AutoLineFeatrue> autoLineFeatrues, List<AutoLineFeatrue> layerFeatures, List<AutoLineFeatrue> forbidenFeatures, PathsD unionPath, double maxy, out AutoLineFeatrue ret)
        {
            ret = null;
            // Forbidden features with lead points are tried from the rightmost lead start
            // leftward.
            var featuresLst = forbidenFeatures.Where(p => p.specotorPoints != null).ToList().OrderByDescending(p => p.specotorPoints[0].X);
            foreach (var l in featuresLst)
            {
                if (l.specotorPoints == null)
                {
                    break;
                }
                // Skipped: layer 0, buffer-intersected, status code 0, and buffers still at the
                // initial position status.
                if (l.operationLayer.Layer.MValue.ToInt() == 0 || l.status.IsOnBufferIntersected() || l.status.StatuCode == 0 || l.fromPositionBufferStatus == FromPositionBufferStatus.Intifialize)
                {
                    continue;
                }

                if ((l.specotorPoints.Last().Y <= maxy || l.specotorPoints.First().Y <= maxy))
                {
                    // The lead must start at or left of the first layer feature's lead start, or
                    // at X 0.
                    if (l.specotorPoints[0].X <= layerFeatures.First().specotorPoints[0].X || l.specotorPoints[0].X == 0)
                    {
                        if (l.specotorPoints.First().X == 0)
                        {
                            // A revised point inside the union path moves the lead start to its X,
                            // appends (0, its Y), puts the start at the front of the far-left
                            // splits and sets YPosition to the revised Y; l is returned either
                            // way.
                            if (GetReviseInLinePoint(l, out var p) && Intersects(unionPath, new PointD(p.X, p.Y)))
                            {
                                l.specotorPoints[0] = new Vector3(p.X, l.specotorPoints[0].Y, l.specotorPoints[0].Z);

                                l.specotorPoints.Add(new Vector3(0, p.Y));
                                l.leftfarsplits.Insert(0, l.specotorPoints[0]);
                                l.YPosition = l.specotorPoints.LastOrDefault().Y;
                                ret = l;
                                break;
                            }
                            ret = l;
                            break;
                        }
                        // pointV2 is the first two lead points reversed: the second lead point,
                        // then the first.
                        var pointV2 = l.specotorPoints.Take(2)
                          .Reverse()
                          .ToArray();

                        if (GetInLine(autoLineFeatrues, layerFeatures.First(), l, out var inline, out var featureList))
                        {
                            // On success the lead is extended to X 0 at the first lead point's Y,
                            // and the second lead point becomes the first far-left split.
                            l.specotorPoints.Add(new Vector3(0, pointV2[1].Y));
                            l.leftfarsplits.Insert(0, pointV2[0]);
                            ret = l;
                            break;
                        }
                    }
                    if (GetReviseInLinePoint(l, out var tempInLine))
                    {
                        // A revised point zeroes the lead start's X, keeping its Y and Z.
                        l.specotorPoints[0] = new Vector3(0, l.specotorPoints[0].Y, l.specotorPoints[0].Z);
                    }
                    if (GetInLine(autoLineFeatrues, layerFeatures.First(), l, out var inl, out var featur))
                    {
                        if (l.specotorPoints.First().X == 0)
                        {
                            // A lead starting at X 0 also becomes the first far-left split.
                            l.leftfarsplits.Insert(0, l.specotorPoints[0]);
                        }

                        ret = l;
                        break;
                    }
                    // Failing that, l is still accepted when it starts at X 0 and an interfering
                    // feature whose lead point matches no layer feature's exists.
                    if (GetFirstFeature(featur, layerFeatures) != null && l.specotorPoints.First().X == 0)
                    {
                        ret = l;
                        break;
                    }
                }
            }
            return ret != null;
        }

        /// <summary>
        /// 检查两个轨迹线段，水平之间是否可以引出无碰撞的水平直线作引导线或脱刀线
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="featrueA"></param>
        /// <param name="featrueB"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CanLine(List<AutoLineFeatrue> autoLineFeatrues, AutoLineFeatrue featrueA, AutoLineFeatrue featrueB, out List<Vector3> inline)
        {
            // featrueA 为当前图元
            // featrueB 为当前图元往上走到的第一个水平尺寸比 featrueA 大的图元
            inline = null;
            // Success passes the lead through. Otherwise inline becomes a point at the midpoint X
            // of both features' last points followed by featrueB's left splits, still returned
            // with false; last points at X 100 and 140 give 120.
            if (GetInLine(autoLineFeatrues, featrueA, featrueB, out var tempinline, out var interFeatures))
            {
                inline = tempinline;
                return true;
            }
            inline = new List<Vector3>() { new Vector3((featrueA.featurePoints.Last().X + featrueB.featurePoints.Last().X) / 2)}.Concat(featrueB.leftsplits).ToList();
            return false;
            
        }
        /// <summary>
        /// 返回引线变量：引线起始点 featureA.specotorPoints[1] -> inline[1].y
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="featrueA"></param>
        /// <param name="featrueB"></param>
        /// <param name="inline"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetInLine(List<AutoLineFeatrue> autoLineFeatrues, AutoLineFeatrue featrueA, AutoLineFeatrue featrueB, out List<Vector3> inline, out List<AutoLineFeatrue> interfereFeatures, in int maxCount = 2)
        {
            interfereFeatures = new List<AutoLineFeatrue>();
            // inline starts empty, not null; paths below may set it to null before returning
            // false.
            inline = new List<Vector3>();

            Line tempLine;
            int interFeatureCount;
            if (featrueA.featurePoints.Count != 1)
            {
                // For a multi-point featrueA whose second-to-last point Y lies between featrueB's
                // and its own YPosition, while featrueB has more far-left splits than featrueA has
                // left splits, a test line runs from featrueA's first far-right split to
                // featrueB's largest right-split X and Y, taken separately: (200,50) and (180,90)
                // give (200,90).
                if (PublicMath.IsDoubleRange(
                    featrueA.featurePoints[featrueA.featurePoints.Count - 2].Y,
                    featrueB.YPosition, featrueA.YPosition, RomLoc.Int)
                && featrueB.leftfarsplits.Count > featrueA.leftsplits.Count)
                {
                    interFeatureCount = 0;
                    tempLine = new(featrueA.rightfarsplits.First() , new Vector3(featrueB.rightsplits.Max(p => p.X), featrueB.rightsplits.Max(p => p.Y)));
                    if (tempLine.Polyline().IntersectionPoints(featrueA.GetRegionPolyogonFromFeatureBaseonLRWidth(0, 0).Polyline()).Count != 0)
                    {
                        // Only when that line crosses featrueA's zero-width region does the
                        // decision go to GetInterfereInLine; its failure sets inline to null.
                        if (GetInterfereInLine(autoLineFeatrues, featrueA, featrueB, ref inline, out interFeatureCount, out interfereFeatures))
                        {
                            return true;
                        }
                        inline = null;
                        // 要作退刀路径处理的
                        return false;
                    }
                }
            }

            // The left-extend branch runs when featrueA's lowest far-right X lies left of
            // featrueB's far-left splits, or the first far splits meet while their first left
            // splits differ.
            if (featrueA.rightfarsplits.GetLowest().X < featrueB.leftfarsplits.Max(p => p.X)||
                (featrueA.rightfarsplits.GetLowest().X < featrueB.leftfarsplits.GetLowest().X || PublicMath.AlmostEquals(featrueA.rightfarsplits.First().X, featrueB.leftfarsplits.First().X) && featrueA.leftsplits.First() != featrueB.leftsplits.First()))
            {
                featrueA.isLeftExtend = true;
                foreach (var item in featrueA.leftsplits)
                {
                    // The tested polyline, featrueA's left splits plus (0, its first Y) and (0,
                    // featrueB's first Y), is the same on every pass; a hit drops featrueA's first
                    // far-left split, and emptying that list fails with the interferer.
                    if (HasIntersectPoint(autoLineFeatrues, featrueA.leftsplits.Concat(new List<Vector3>() { new Vector3(0, featrueA.leftsplits.First().Y) }).Concat(new List<Vector3>() { new Vector3(0,featrueB.leftsplits.First().Y)}).ToList(), out AutoLineFeatrue interfereFeature))
                    {
                        featrueA.leftfarsplits.RemoveFirst();
                        if (featrueA.leftfarsplits.Count != 0)
                        {
                            continue;
                        }

                        interfereFeatures.Add(interfereFeature);
                        return false;
                    }
                    // With no hit, inline runs from the current left split straight to X 0:
                    // (35,120) gives (35,120) to (0,120).
                    inline = new List<Vector3>() {item, new Vector3(0,item.Y)};
                    break;
                }
            }
            else
            {
                foreach (var item in featrueA.rightfarsplits)
                {
                    // The first far-right split left of featrueB's first far-left split links
                    // straight to it.
                    if (item.X < featrueB.leftfarsplits.First().X)
                    {
                        inline = new List<Vector3>() { item, featrueB.leftfarsplits.First() };
                        break;
                    }
                    // 寻找最小交叉数的线
                    if (featrueB.leftsplits.Count != 1)
                    {
                        if (item.X > featrueB.leftfarsplits.First().X)
                        {
                            // An overlapping split shifts featrueB's last point farther than 2E-3
                            // from its far-left start left by 1.25 times the overlap and appends
                            // it to featrueB's split lists: overlap 10 shifts 12.5. featrueA's
                            // points become the changed line, or gain featrueB's left splits when
                            // that is empty.
                            var temp = item.X - featrueB.leftfarsplits.First().X;
                            var tempfeatures = featrueA;

                            var temppostion = featrueB.featurePoints.FindLast(p => Vector3.Distance(p, featrueB.leftfarsplits.First()) > 2E-3);

                            temppostion.X -= temp * 1.25;
                            featrueB.leftsplits.Add(temppostion);
                            featrueB.leftfarsplits.Add(temppostion);
                            var tempfe = new List<Vector3>();
                            tempfe= CSolidWood.AlgorithmChangeLine(tempfeatures,new List<AutoLineFeatrue>() { featrueB });
                            if (tempfe.Count == 0)
                            {
                                featrueA.featurePoints.AddRange(featrueB.leftsplits);
                            }
                            else
                            {
                                featrueA.featurePoints = tempfe;
                            }
                            inline = new List<Vector3>() { item, featrueB.leftfarsplits.First() };
                            break;
                        }
                    }
                }
            }

            // A slanted inline is checked against features left of its start whose second lead Y
            // lies between featrueB.YPosition minus featrueA.YPosition and featrueB.YPosition.
            if (inline.Count != 0 && PublicMath.AlmostEquals(inline.First().X, inline.Last().X) == false)
            {
                var inlineFirst = inline.First();
                var temp = autoLineFeatrues.Where(p => p.leftfarsplits.First().X < inlineFirst.X);
                if (temp.Any(p => p.specotorPoints != null && PublicMath.IsDoubleRange(p.specotorPoints[1].Y, featrueB.YPosition - featrueA.YPosition, featrueB.YPosition)))
                {
                    // Features are grouped by the distance of their second lead Y from
                    // featrueA.YPosition; the lookup's first group in insertion order supplies the
                    // one with the largest last lead X.
                    var tempDistGroup1 = temp.ToLookup(p => p.specotorPoints == null? float.MaxValue:Math.Abs(p.specotorPoints[1].Y - featrueA.YPosition));
                    if (tempDistGroup1.IsEmpty())
                    {
                        return false;
                    }
                    var tempDist = tempDistGroup1.First().MaxBy(p => p.specotorPoints.Last().X);
                    // A non-zero start left of that X turns inline into a vertical detour: its
                    // start drops to featrueA's last Y, a point at featrueB's last Y is appended
                    // at the same X, and that X goes to the front of featrueB's far-left splits;
                    // otherwise false.
                    if (inline.First().X != 0 &&  inline.First().X < tempDist.First().specotorPoints.Last().X)
                    {
                        featrueB.leftfarsplits.Insert(0, new Vector3(inline.First().X, featrueB.leftfarsplits.First().Y));
                        inline[0] = new Vector3(inline.First().X, featrueA.featurePoints.GetLastOrDefault().Y);
                        inline.Add(new Vector3(inline.First().X, featrueB.featurePoints.GetLastOrDefault().Y));
                        return true;
                    }
                    return false;
                }
                // No such neighbor accepts the slanted inline.
                return true;
            }

            if (inline.Count == 0)
            {
                // With no inline yet, a vertical probe runs at featrueB.maxSplitX from featrueB's
                // first far-left Y to featrueA.YPosition and is moved while it hits features.
                var line2 = new Line(new Vector3(featrueB.maxSplitX, featrueB.leftfarsplits.First().Y), new Vector3(featrueB.maxSplitX, featrueA.YPosition));
                while (HasIntersectPoint(autoLineFeatrues, line2.Polyline(), out AutoLineFeatrue interfereFeature))
                {
                    // A probe rising more than 10 gives up, reporting the hit feature or else the
                    // first feature left of maxSplitX lying more than 5 above featrueA.
                    if (line2.EndPoint.Y - line2.StartPoint.Y > 10)
                    {
                        var needAdjustFeature = new List<AutoLineFeatrue>();
                        if (interfereFeature != null)
                        {
                            needAdjustFeature.Add(interfereFeature);
                        }
                        else if (autoLineFeatrues.Any(p => p.leftfarsplits.First().X < featrueB.maxSplitX && p.YPosition - featrueA.YPosition > 5))
                        {
                            needAdjustFeature.Add(autoLineFeatrues.First(p => p.leftfarsplits.First().X < featrueB.maxSplitX && p.YPosition - featrueA.YPosition > 5));
                        }
                        interfereFeatures.AddRange(needAdjustFeature);
                        return false;
                    }

                    // The retry starts 15 left of maxSplitX; if featrueA reaches left of it the
                    // search fails, and FirstOrDefault may add null to interfereFeatures.
                    var point = new Vector3(featrueB.maxSplitX - 15, featrueB.leftfarsplits.First().Y);
                    line2 = new Line(point, featrueB.leftsplits.First());
                    if (featrueA.leftsplits.First().X < line2.StartPoint.X)
                    {
                        interfereFeatures.Add(autoLineFeatrues.FirstOrDefault(p => p.leftfarsplits.First().X < featrueB.maxSplitX && p.YPosition - featrueA.YPosition > 5));
                        return false;
                    }
                    if (featrueA.leftfarsplits.First().X < line2.StartPoint.X)
                    {
                        interfereFeatures.Add(autoLineFeatrues.FirstOrDefault(p => p.leftfarsplits.First().X < featrueB.maxSplitX && p.YPosition - featrueA.YPosition > 5));
                        return false;
                    }
                    line2 = new Line(point, featrueB.leftfarsplits.First());
                    // A retry line with split results ends the loop with that line.
                    if (line2.Polyline().GetPolylineSplits(TargetFeatureFlag.Normal).Count != 0)
                    {
                        break;
                    }
                    line2 = new Line(point, new Vector3(featrueA.YPosition, (-RounteFeature.ToleranceExtremeValue) * Math.Pow(10, 0)));
                    if (line2.Polyline().GetPolylineSplits(TargetFeatureFlag.Normal).Count != 0)
                    {
                        break;
                    }
                }
                // A vertical probe gives featrueA's last right split followed by featrueB's
                // far-left splits; otherwise the probe's points are placed between them.
                if (line2.StartPoint.X == line2.EndPoint.X)
                {
                    inline = new List<Vector3>() { featrueA.rightsplits.Last() }.Concat(featrueB.leftfarsplits).ToList();
                }
                else
                {
                    inline = new List<Vector3>() { featrueA.rightsplits.Last() }.Concat(line2.Polyline()).Concat(featrueB.leftfarsplits).ToList();
                }
            }
            return inline.Count != 0;
        }
     

        /// <summary>
        /// 坐标左右位置是否与在其上方的A，台阶式水平的B，功能相同
        /// </summary>
        /// <param name="featrueA"></param>
        /// <param name="featrueB"></param>
        /// <param name="lowestX"></param>
        /// <param name="biggestX"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsOnDown(List<Vector3> featrueA, List<Vector3> featrueB, double lowestX, double biggestX, bool isrestric = false, double ratio = 0.5)
        {
            // With equal last Ys, restricted mode gives false; otherwise true when some point of A
            // lies at or right of B's first X or at or left of B's last X, and the first Ys
            // differ. With different last Ys only the first Ys are compared.
            var yOfA = featrueA.First().Y;
            var yOfB = featrueB.First().Y;
            if (featrueA.Last().Y == featrueB.Last().Y)
            {
                if (isrestric == true)
                {
                    return false;
                }
                return (featrueA.Where(p => p.X >= featrueB.First().X).Count() != 0
                ||
                featrueA.Where(p => p.X <= featrueB.Last().X).Count() != 0)
                && yOfA != yOfB;
            }
            return yOfA != yOfB;
        }

        /// <summary>
        /// 是否可以向左引线
        /// </summary>
        /// <param name="featrueA"></param>
        /// <param name="featrueB"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsOnLeft(AutoLineFeatrue featrueA, AutoLineFeatrue featrueB, bool onlyjudgeX = false)
        {
            // A's last far-left X must be left of B's (or equal when onlyjudgeX), and A's last
            // far-right X strictly left of B's last far-left X: A spanning 10 to 40 and B starting
            // at 50 give true.
            return (
                onlyjudgeX == true
                ? featrueA.leftfarsplits.Last().X <= featrueB.leftfarsplits.Last().X
                : featrueA.leftfarsplits.Last().X < featrueB.leftfarsplits.Last().X
                ) && featrueA.rightfarsplits.Last().X < featrueB.leftfarsplits.Last().X;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsOnLeftRestrict (AutoLineFeatrue featrueA, AutoLineFeatrue featrueB)
        {
            // Exact equality of the last far-left X values, with no tolerance.
            return featrueA.leftfarsplits.Last().X == featrueB.leftfarsplits.Last().X;
        }

        /// <summary>
        /// 返回featuresInRange是否有不在excludeFeatures中的满足条件的第一个元素
        /// </summary>
        /// <param name="featuresInRange"></param>
        /// <param name="excludeFeatures"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AutoLineFeatrue GetFirstFeature(List<AutoLineFeatrue> featuresInRange, in List<AutoLineFeatrue> excludeFeatures)
        {
            // Null lead points never count as a match, so such features are never excluded; null
            // comes back when all are excluded or the list is empty.
            AutoLineFeatrue temp = null;
            var excludes = excludeFeatures;
            // Features are taken by Y, then layer, and those whose lead point matches an excluded
            // feature's lead point are passed over.
            temp = featuresInRange.OrderBy(p => p.YPosition).ThenBy(p => p.operationLayer.Layer).Where(p => excludes.Where(e => e.specotorPoints == null || p.specotorPoints == null ? false: e.specotorPoints[1].Equals(p.specotorPoints[1])).Count() == 0).FirstOrDefault();
            return temp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetReviseInLinePoint(AutoLineFeatrue autoLineFeatrue, out Vector3 point, List<Vector3> introPoints = null)
        {
            // Needs at least two left splits. When the first left span is not vertical, a point
            // comes only from introPoints: those left of their lowest point give the first by
            // ascending Y, else those right of it give the last; point is NaN whenever false is
            // returned.
            if (autoLineFeatrue.leftsplits[0].X != autoLineFeatrue.leftsplits[1].X)
            {
                point = Vector3.NaN;
                if (introPoints == null)
                {
                    return false;
                }
                if (!introPoints.Exists(p => p.X < introPoints.GetLowest().X || p.X > introPoints.GetLowest().X))
                {
                    return false;
                }
                var ret = introPoints.FindAll(p => p.X < introPoints.GetLowest().X);
                if (ret.Count != 0)
                {
                    point = ret.OrderBy(p => p.Y).PostionKey(Where.First);
                    return true;
                }

                ret = introPoints.FindAll(p => p.X > introPoints.GetLowest().X);
                if (ret.Count != 0)
                {
                    point = ret.OrderBy(p => p.Y).PostionKey(Where.Last);
                    return true;
                }
                return false;
            }
            // A vertical first span gives the point GetVerticalPoint returns on the line from
            // leftsplits[1] to leftsplits[0] at leftsplits[1].
            var lineReviseInline = new Line(autoLineFeatrue.leftsplits[1], autoLineFeatrue.leftsplits[0]);
            point = lineReviseInline.GetVerticalPoint(autoLineFeatrue.leftsplits[1]);
            return true;
        }

        /// <summary>
        /// 检查新线段是否与之前的线段有相交点
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasIntersectPoint(IReadOnlyList<AutoLineFeatrue> autoLineFeatrues, IReadOnlyList<Vector3> line)
        {
            var polyline = line.Polyline();
            // Straight vertices (bulge 0) of all non-connected features are flattened into one
            // sequence; arc vertices are dropped before the intersection test.
            var v2s = autoLineFeatrues.Where(p => p.status != FeatureStatus.FeatrueConnected).Select(p => p.dreFeature.Vertices.Where(p => p.Bulge == 0d).Select(s => new Vector3(s.Location.X, s.Location.Y))).Where(p=>p.Count()>0).SelectMany(p=>p);
            return v2s.PolylineIntersection(polyline);
        }

        /// <summary>
        /// 检查新线段是否与之前的线段有相交点
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasIntersectPoint(IReadOnlyList<AutoLineFeatrue> autoLineFeatrues, IReadOnlyList<Vector3> line,out AutoLineFeatrue interfereFeature)
        {
            var polyline = line.Polyline();
            // The answer uses all points of features neither connected nor cut off, while
            // interfereFeature is the first such feature crossing on its own, so true can come
            // with a null interferer.
            var v2s = autoLineFeatrues.Where(p=>p.status != FeatureStatus.FeatrueConnected).Where(p => p.status != FeatureStatus.Cutoff).SelectMany(p => p.featurePoints);
            interfereFeature = autoLineFeatrues.Where(p => p.status != FeatureStatus.FeatrueConnected && p.status != FeatureStatus.Cutoff && p.featurePoints.PolylineIntersection(polyline)).FirstOrDefault();
            return v2s.PolylineIntersection(polyline);
        }

        /// <summary>
        /// 检查新线段是否与之前的线段有相交点
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasIntersectPoint(IReadOnlyList<AutoLineFeatrue> autoLineFeatrues, IReadOnlyList<Vector3> line, out List<AutoLineFeatrue> interfereFeatures)
        {
            var polyline = line.Polyline();
            // The list holds non-connected features whose lead-point polyline crosses the straight
            // vertices of all features; true when it has any.
            var v2s = autoLineFeatrues.Where(p => p.status != FeatureStatus.FeatrueConnected).Select(p => p.dreFeature.Vertices.Where(p => p.Bulge == 0d).Select(s => new Vector3(s.Location.X, s.Location.Y))).Where(p=>p.Count()>0).SelectMany(p => p);
            interfereFeatures = autoLineFeatrues.Where(p => p.status != FeatureStatus.FeatrueConnected).Where(p => p.specotorPoints == null ? false : v2s.PolylineIntersection(p.specotorPoints.Polyline())).ToList();
            return interfereFeatures.Count != 0;
        }

        /// <summary>
        /// 将inline坐标拆分插在SplitPoints之间，返回与最后一点同高的点的索引
        /// </summary>
        /// <param name="inline"></param>
        /// <param name="SplitPoints"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> GetSplitIndex(List<Vector3> inline, List<Vector3> SplitPoints)
        {
            // Every inline point after the first is inserted into SplitPoints, which is changed,
            // between the first pair whose X range holds it, searching from the last insertion.
            // The result lists indices whose Y equals the final point's Y: X 0, 10, 20 at Y 5 with
            // inline point (15,5) give indices 0 to 3.
            var startIndex = 1;
            var tempInline = inline.ToList();
            tempInline.RemoveAt(0);
            foreach (var item in tempInline)
            {
                for (var i = startIndex - 1; i < SplitPoints.Count - 1; i++)
                {
                    if (PublicMath.IsDoubleRange(item.X, SplitPoints[i].X, SplitPoints[i + 1].X))
                    {
                        SplitPoints.Insert(i + 1, item);
                        startIndex = i + 1;
                        break;
                    }
                }
            }
            var splitsLength = SplitPoints.Count;
            var last = SplitPoints.Last();
            var ret = new List<int>();
            for (var i = 0; i < splitsLength; i++)
            {
                if (SplitPoints[i].Y == last.Y)
                {
                    ret.Add(i);
                }
            }
            return ret;
        }

        /// <summary>
        /// 从图形群 autoLineFeatrues 中获取和当前节点 current 水平尺寸相等的切割轨迹
        /// </summary>
        /// <param name="autoLineFeatrues"></param>
        /// <param name="current"></param>
        /// <param name="inline"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetFirstInroLine(List<AutoLineFeatrue> autoLineFeatrues, AutoLineFeatrue current, out List<Vector3> inline, CRectangle maxRect, out List<AutoLineFeatrue> interFeatures)
        {
            inline = new List<Vector3>();
            // Candidates need maxSplitY exactly 5 below current's; the maxRect test does not
            // depend on the candidate, so it keeps all or none.
            var itemsWithMinmunY = autoLineFeatrues.Where(p => p.maxSplitY == current.maxSplitY - 5 && current.maxSplitX != maxRect.ts().minp.X).ToList();
            var pointNumberItems = itemsWithMinmunY.Where(p => p.leftfarsplits.Count == 1).ToList();

            // Single far-left-split candidates are tried in order; only a CanLine success sets
            // inline, and interFeatures always comes back empty.
            foreach (var item in pointNumberItems)
            {
                if (CanLine(autoLineFeatrues, current, item, out var tempInLine))
                {
                    inline = tempInLine;
                    break;
                }
            }

            interFeatures = new List<AutoLineFeatrue>();
            return inline.Count != 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CRectangle GetRecTangle(IReadOnlyList<Vector3> points)
        {
            // Each extreme keeps the earliest point on ties, and an empty list throws. The four
            // extreme points go to the constructor in max X, min X, max Y, min Y order.
            var maxy = points[0];
            var miny = points[0];
            var maxx = points[0];
            var minx = points[0];
            foreach (var item in points)
            {
                if (item.X > maxx.X)
                {
                    maxx = item;
                }

                if (item.X < minx.X)
                {
                    minx = item;
                }
                if (item.Y > maxy.Y)
                {
                    maxy = item;
                }
                if (item.Y < miny.Y)
                {
                    miny = item;
                }
            }
            return new CRectangle(maxx, minx, maxy, miny);
        }

        /// <summary>
        /// 转换，删去切割线不够60度的坐标转换成Cuttetline类
        /// </summary>
        /// <param name="linePath"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CCutterCompensationLine> ReturnCutterLines(List<CFeature> linePath, Color color)
        {
            var ret = new List<CCutterCompensationLine>();
            foreach (var item in linePath)
            {
                var Vertices = item.Polyline(degree: 1).Vertices.Select(p => new CoordinatClass(p.Location.X, p.Location.Y)).ToList();

                var points = Vertices.Select(p => new Vector3(p.x, p.y)).ToList();
                // CalculateAngle with limit 60 builds cutter lines and points to remove; only a
                // true result applies HandleCutterCompensationPoint, but the lines are added
                // either way.
                if (CalculateAngle(points, 60, color, out List<CCutterCompensationLine> cutterLines, out List<Vector3> removelist, out _))
                {
                    cutterLines = HandleCutterCompensationPoint(cutterLines, removelist);
                }

                ret.AddRange(cutterLines);
            }
            return ret;


        }
        #endregion


        #region 客户提供的API用于需要与我们的API进行切换的场合

        /// <summary>
        /// 读取默认图层 21、22
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadDefaultLayer(IxneNia map)
        {
            // Layers 21 (edit) and 22 (region) are made when missing; indexes already set stay.
            map.EnsureLayer(22);
            // Only layer 22 goes to EnsureLayer. An index of 0 counts as unset, so a map using
            // layer 0 for either role is moved to 21 or 22.
            if (map.DefaultEditLayerIndex == 0)
            {
                map.DefaultEditLayerIndex = 21;
            }
            if (map.RegionLayerIndex == 0)
            {
                map.RegionLayerIndex = 22;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Translate2Circle(IxneNia map, List<CFeature> cFeatures,
            double ToleranceRatio = 0.1, double TransError = 0.1)
        {
            // A closed polyline of at least 8 vertices whose vertices all lie within TransError of
            // the circle around their centroid, and whose longest edge is at most ToleranceRatio of
            // that circle's circumference, becomes the circle.
            foreach (var feat in cFeatures)
            {
                if (feat.Shape is CCircle || !SolidWoodGeo.IsClosed(feat.Shape))
                {
                    continue;
                }
                // The last point is dropped as the repeat of the first, and at least 8 distinct
                // vertices must remain.
                var pts = feat.Points.ToList();
                pts.RemoveAt(pts.Count - 1);
                if (pts.Count < 8)
                {
                    continue;
                }
                // Center is the vertex centroid at Z 0 and radius the mean distance to it. A
                // regular 8-gon of radius 10 has edges near 7.65 against 0.1 times 62.83, about
                // 6.28, so it stays a polyline; with 16 vertices the edges, near 3.90, pass.
                var center = new Vector3(pts.Average(p => p.X), pts.Average(p => p.Y), 0);
                var radius = pts.Average(p => Vector3.DistanceXY(p, center));
                var maxEdge = pts.Select((p, i) => Vector3.DistanceXY(p, pts[(i + 1) % pts.Count])).Max();
                if (pts.Any(p => Math.Abs(Vector3.DistanceXY(p, center) - radius) > TransError)
                    || maxEdge > ToleranceRatio * 2 * Math.PI * radius)
                {
                    continue;
                }
                // The name is saved before the shape changes and written back after; the circle
                // keeps the old shape's layer index and GenID.
                var name = feat.Name;
                feat.Shape = new CCircle() { Center = center, Radius = radius, LayerIndex = feat.Shape.LayerIndex, GenID = feat.Shape.GenID };
                feat.Name = name;
            }
        }
        #endregion

        /// <summary>
        /// 从 Phoenix 路径配置中读取对应的数据，读不到时赋值为默认值 defaultValue
        /// </summary>
        /// <param name="path"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetPhoenixPathValue<T>(string path, T defaultValue)
        {
            // Convert.ChangeType turns whatever GetPathValue returns into T and throws when it
            // cannot. A value type can never be null here, so the fallback only applies to
            // reference types.
            var value = (T)Convert.ChangeType(
                PhoenixPath.GetPathValue(path, defaultValue), typeof(T));

            if (value == null)
            {
                return defaultValue;
            }
            return value;
        }
    }
}
