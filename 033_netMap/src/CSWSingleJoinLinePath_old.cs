/*
 * Turns the panel and cutter-path features on the PERSON layer into cutting paths, writes them to
 * a temporary text file, loads that file back into the map and then deletes it. TransferGeo reads
 * its settings from map.SolidWoodParam and calls FindPath in one of two ways: once per panel
 * bounding box when Feed and Retreat are empty and both lengths are zero, or otherwise once for
 * all features, using a point list that runs from the first panel's insertion point to its end.
 * FindPath uses up a working copy of its start points, lowest Y first, and builds one path per
 * pass with the point-walking helpers before appending feed and retreat lead lines. The branch
 * handling can show message boxes, and it changes the shared
 * CoordinateSystem.RotateAxisCounterClockwiseAngle.
 */
using netDxf;
using netMapModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using netDxf.Entities;

namespace netMap
{
    /// <summary>
    /// One point of a generated path, with a flag for its role: In at a path start, Through for
    /// points passed on the way, Out at closing points. Only X and Y are written to the file; the
    /// file records one flag per path, not per point.
    /// </summary>
    public struct SSWVector
    {
        public Vector3 Vecter;
        public WorkInOutFlag WorkInOut;
        public SSWVector(Vector3 vecter, WorkInOutFlag workInOut)
        {
            this.Vecter = vecter;
            this.WorkInOut = workInOut;
        }
    }


    /// <summary>
    /// 多下料连接线处理工艺
    /// 输入数据为板子和其上面刀路特征，当前不考虑B层工艺
    ///
    /// </summary>
    public class CSWSingleJoinLinePath
    {
        /// <summary>
        /// Returns false with msg set when FindPath reports failure. msg stays empty on success.
        /// </summary>
        public static bool TransferGeo(IxneNia map, out string msg)
        {
            msg = "";
            // The map's selection is overwritten with every PERSON-layer feature whose geometry
            // type is panel or cutter path; all later steps read map.SelectedFeatures.
            map.SelectedFeatures = map.getFeatureByID((from p in map.getFeatureByLayer(FeatureLayer.PERSON)
                                                       where p.getGeometry().Type == FeatureType.SOLIDWOOD_PANEL || p.getGeometry().Type == FeatureType.CUTTERPATH
                                                       select p.ID).ToArray());

            // Geometries in selection order. The second branch passes this list to FindPath, which
            // reads item 0 for the right-edge limit and for the closing point of every path.
            var tmpList = new List<IGeometry>();
            foreach (var g in map.SelectedFeatures)
            {
                tmpList.Add(g.getGeometry());
            }

            double cutterDiameter = System.Math.Abs(double.Parse(map.SolidWoodParam["CutterDiameter"].ToString()));
            var feed = map.SolidWoodParam["Feed"];
            var retreat = map.SolidWoodParam["Retreat"];
            var feedLen = Convert.ToDouble(map.SolidWoodParam["FeedLength"]);
            var retreatLen = Convert.ToDouble(map.SolidWoodParam["RetreatLength"]);
            // The temporary file sits in the configured folder. LineWriter creates it,
            // LoadSolidWoodFile reads it, and it is deleted once it has been loaded.
            string solidWoodPath = map.SolidWoodParam["file_path"] + "\\空路径.tmp";
            // Feed and Retreat are objects, so Equals("") matches only empty string values. With
            // no lead settings, each panel is processed on its own with lead lengths forced to 0;
            // otherwise one FindPath call covers every selected feature using the full settings.
            if (feed.Equals("") && retreat.Equals("") && feedLen == 0 && retreatLen == 0)
            {
                // One writer serves all panels, so every panel's paths go into the same file, in
                // panel order.
                using (var ssw = new LineWriter(solidWoodPath))
                {
                // SolidWoodBoundingBox is indexed in step with SolidWoodList, so it needs at least
                // as many entries.
                for (int i = 0; i < map.SolidWoodList.Count; i++)
                {
                    var pathFeatureList = new List<IGeometry>();
                    foreach (var p in map.SelectedFeatures)
                    {
                        var rc = map.SolidWoodBoundingBox[i];
                        // A feature belongs to panel i when its center falls inside that panel's
                        // bounding box. A center lying inside overlapping boxes puts the feature
                        // into each of those panels.
                        if (netCore.MathBase.PointInRectangle(p.getCenter().X, p.getCenter().Y, rc.Left, rc.Bottom, rc.Right, rc.Top))
                        {
                            pathFeatureList.Add(p.getGeometry());
                        }
                    }
                    var newFeats = new List<List<SSWVector>>();
                    // The geometry list holds only this panel's features, but the left and right
                    // point lists are the LeftMost and RightMost points of every selected feature.
                    // Lead lengths are passed as 0.0 here.
                    if (FindPath(pathFeatureList, map.SelectedFeatures.Select(g => g.getGeometry().LeftMost).ToList(), map.SelectedFeatures.Select(g => g.getGeometry().RightMost).ToList(), new Dictionary<string, object>() { { "Feed", feed }, { "Retreat", retreat }, { "FeedLength", 0.0 }, { "RetreatLength", 0.0 } }, ref newFeats) == false)
                    {
                        msg = "找不到合适的下料路径（" + NewFeatureType.TOOLPATH_OF_SAWING_GROOVE + "）";
                        return false;
                    }
                    else
                    {
                        {
                            foreach (var path in newFeats)
                            {
                                // Each path record is the feature type, an in/out flag, the point
                                // count, and then one "X Y 0" line per point, so Z is always
                                // written as 0.
                                ssw.WriteLine(FeatureType.SOLIDWOOD_PANEL);
                                ssw.WriteLine((int)WorkInOutFlag.Out);
                                ssw.WriteLine(path.Count);
                                foreach (var v in path)
                                {
                                    ssw.WriteLine($"{v.Vecter.X} {v.Vecter.Y} 0");
                                }
                            }
                        }
                    }
                    newFeats.Clear();

                }
                }

            }
            else
            {
                // EndPt is added to InsPt as an offset. For example, InsPt (100, 50) and EndPt
                // (600, 300) give a target of (700, 350).
                double targetX = map.SolidWoodList[0].InsPt.X + map.SolidWoodList[0].EndPt.X;
                double targetY = map.SolidWoodList[0].InsPt.Y + map.SolidWoodList[0].EndPt.Y;
                //将所有的刀路点依序列入intersections集合中
                var intersections = new List<Vector3>();
                // The list runs from the insertion point, through every point of every selected
                // feature, to the target. The same list is passed as both the left and the right
                // points.
                intersections.Add(new Vector3(map.SolidWoodList[0].InsPt.X, map.SolidWoodList[0].InsPt.Y, map.SolidWoodList[0].InsPt.Z));
                foreach (var p in map.SelectedFeatures)
                {
                    var oldList = p.getPoints().ToList();
                    foreach (var o in oldList)
                    {
                        intersections.Add(o);
                    }
                }
                // The target gets Z 0 while the start keeps InsPt.Z. FindPath matches points with
                // exact ==, so Z takes part in every match.
                intersections.Add(new Vector3(targetX, targetY, 0));

                var newFeats = new List<List<SSWVector>>();
                // The full SolidWoodParam is passed here, so optional keys such as SAngle and
                // LAngle reach FindCurFeatureBranchPoints.
                if (FindPath(tmpList, intersections, intersections, map.SolidWoodParam, ref newFeats) == false)
                {
                    msg = "找不到合适的下料路径（" + NewFeatureType.TOOLPATH_OF_SAWING_GROOVE + "）";
                    return false;
                }

                using (var ssw = new LineWriter(solidWoodPath))
                {
                    foreach (var path in newFeats)
                    {
                        if (path != null)
                        {
                            ssw.WriteLine(FeatureType.SOLIDWOOD_PANEL);
                            // Null paths are skipped, and each record in this branch is flagged
                            // None, where the per-panel branch writes Out.
                            ssw.WriteLine((int)WorkInOutFlag.None);
                            ssw.WriteLine(path.Count);
                            foreach (var v in path)
                            {
								ssw.WriteLine($"{v.Vecter.X} {v.Vecter.Y} 0");
							}
                        }
                    }
                }
                newFeats.Clear();
            }

            // Loading must come after the using block has disposed the writer, which flushes and
            // closes the file. The file is deleted only after LoadSolidWoodFile returns.
            map.LoadSolidWoodFile(solidWoodPath);
            map.CalculateBoundingBox();
            map.ViewAll();
            System.IO.File.Delete(solidWoodPath);
            return true;
        }

        /// <summary>
        /// Builds one path per pass over the working copy of the left points until none remain. The
        /// right points are used only to filter finished paths. tmpList item 0 supplies both the
        /// right-edge limit (RightMost.X - 10) and the closing point that every path ends on. The
        /// method's only return statement returns true.
        /// </summary>
        private static bool FindPath(List<IGeometry> tmpList,
            List<Vector3> leftIntersections,
            List<Vector3> rightIntersections,
            Dictionary<string, object> sWParam,
            ref List<List<SSWVector>> newFeats)
        {
            newFeats = new List<List<SSWVector>>();

            //首先需要记录下最大的FeatureID以方便生成新的刀路（工艺路径是后加进去的，因为ID从0开始）
            int maxGenID = tmpList[tmpList.Count - 1].ID + 1;
            var tmpLeftIntersections = leftIntersections.ToList(); // 生成刀路的串接点，初始化为板左侧的所有的交点
            var tmpRightIntersections = rightIntersections.ToList(); // 板材右侧的交点列表
            //从左到右

            //去除与下料槽Y轴坐标相同的 连接点
            var tmpJoinPoints = (from p in tmpList where p.Type == FeatureLayer.CUTTER_JOIN_PATH select p.getStart().Y).ToList();
            // removeNodes holds the start Y values of compensation paths that exactly equal some
            // join path's start Y. Left and right points within 0.5 of any of those values are
            // dropped. For example, shared starts at Y=120 remove points at 119.7 and 120.4 but
            // keep one at 120.6.
            var removeNodes = (from p in tmpList where p.Type == FeatureLayer.CUTTER_COMPENSATION_PATH select p.getStart().Y).ToList().FindAll(delegate (double d)
            {
                return tmpJoinPoints.Contains(d);
            });

            if (removeNodes.Count != 0)
            {
                tmpLeftIntersections.RemoveAll(p => removeNodes.Any(p2 => Math.Abs(p.Y - p2) < 0.5));
                tmpRightIntersections.RemoveAll(p => removeNodes.Any(p2 => Math.Abs(p.Y - p2) < 0.5));
            }

            // The loop ends only when the working list becomes empty.
            while (tmpLeftIntersections.Count != 0)
            {
                var firstLine = new List<SSWVector>();
                //第一步，选取板子左侧Y轴最小交点
                var temp = from p in tmpLeftIntersections where p.Y == tmpLeftIntersections.Min(pp => pp.Y) select p;
                // curPoint is the first point with the smallest Y; ties keep list order. The
                // branches below remove points by position from the front of the list.
                var curPoint = temp.First();
                // Every path opens with its start point flagged In.
                firstLine.Add(new SSWVector(curPoint, WorkInOutFlag.In));

                //第二步，判断交点处是否存在零件特征刀路
                var joinF = (from p in tmpList from pp in p.getPoints() where pp == curPoint select p).ToList();

                //判断有几个刀路，如果为0个，则在本交点处是一块料，或者是在进退刀线/下料引导线上
                //此时需要找到一条完整的线路，如果没找到则无法完整下料，无法下料
                var intersectF = (from p in tmpList from pp in p.getPoints() where pp.Y == 0 select p).ToList();
                // joinF holds the features with a vertex exactly equal to curPoint, and intersectF
                // holds those with any vertex at exactly Y=0. Their counts choose the case below.
                if (joinF.Count == 0)
                {
                    #region

                    // When no feature touches Y=0, the whole working list is appended as Out
                    // points and then emptied, which ends the loop after this pass.
                    if (intersectF.Count == 0)
                    {
                        //这种情况是此处-单纯板子，没有连接线
                        firstLine.AddRange(tmpLeftIntersections.Select(p => new SSWVector(p,WorkInOutFlag.Out)));
                        // Except with the list itself yields an empty list; the branches clear the
                        // working list this way.
                        tmpLeftIntersections = tmpLeftIntersections.Except(tmpLeftIntersections).ToList();
                    }
                    else
                    {
                        // prePoint keeps the start so it can be re-queued if consuming points
                        // empties the list.
                        var prePoint = curPoint;
                        // Appends the points of the first feature touching Y=0, in order or
                        // reversed depending on Y (see LineAddPoints). The walk then continues
                        // from the last point added.
                        LineAddPoints(firstLine, intersectF[0].getPoints().ToList());
                        curPoint = firstLine[firstLine.Count - 1].Vecter;
                        // A current point more than 10 units left of item 0's RightMost.X keeps
                        // walking upward. At or beyond that limit, the path ends and the working
                        // list is cleared.
                        if (curPoint.X < tmpList[0].RightMost.X - 10)
                        {
                            // If the front point lies on the line from the start to the new
                            // current point, it is consumed. If that empties the list, the start
                            // is pushed back so the loop runs again from it.
                            if (LineOperator.IsOnLine(prePoint, tmpLeftIntersections[0], curPoint))
                            {
                                tmpLeftIntersections.RemoveAt(0);
                                if (tmpLeftIntersections.Count == 0)
                                {
                                    tmpLeftIntersections.Add(prePoint);
                                }
                            }

                            LineLeftToRightStart(tmpList, curPoint, firstLine);
                        }
                        else
                        {
                            tmpLeftIntersections = tmpLeftIntersections.Except(tmpLeftIntersections).ToList();
                        }
                    }
                    #endregion
                }
                else
                {
                    #region

                    //表示路过三角形
                    if (intersectF.Count % 2 == 0)
                    {
                        //SSW二期 三角形特征路过逻辑
                        firstLine.Add(new SSWVector(curPoint,WorkInOutFlag.Through));
                        // An even number of Y=0 features is treated as passing through. curPoint
                        // is added as Through, and half that count plus one points are consumed
                        // from the front; for example, 4 features remove 3 points. RemoveRange
                        // throws if fewer remain.
                        tmpLeftIntersections.RemoveRange(0, intersectF.Count / 2 + 1);
                        if (tmpLeftIntersections.Count != 0)
                        {
                            // The upward walk only runs while points remain.
                            LineLeftToRightStart(tmpList, curPoint, firstLine);
                        }
                    }
                    else
                    {
                        //先在交点处刀路中判断哪个刀路可以作为始点；
                        //  但首先要判断，此处是否是主副槽的相连处
                        bool isOnPoint = false;//判断是否在某条刀路上
                        // The index into tmpList of the feature found at curPoint; prePoint is that
                        // feature's second-to-last point.
                        int intersectIndex = 0;//记录在第几个交点位置

                        //判断交点是主副槽的交汇处
                        FindCurPointJoinFeatures(tmpList, curPoint, joinF, intersectF, ref isOnPoint, ref intersectIndex);
                        //首先找到交点处的PrePoint，和之后的观用PrePoint和CurPoint的斜率走refPoint的方式建立路径
                        var prePoint = tmpList[intersectIndex].getPoints()[tmpList[intersectIndex].getPoints().Length - 2];

                        // prePoint was taken above as the second-to-last vertex of the feature at
                        // intersectIndex. For join paths, FindCurFeatureBranchPoints overwrites
                        // both prePoint and curPoint using the last joinF feature, and it may
                        // rotate curPoint.
                        if (tmpList[intersectIndex].Type == FeatureLayer.CUTTER_JOIN_PATH)
                        {
                            FindCurFeatureBranchPoints(tmpList, firstLine, joinF, intersectF.Count, sWParam, ref prePoint, ref curPoint);
                        }

                        // When curPoint sits on a chained pair of features, only the front point
                        // is consumed; otherwise half the Y=0 count plus one are consumed, as in
                        // the even case.
                        if (isOnPoint)
                        {
                            tmpLeftIntersections.RemoveAt(0);
                        }
                        else
                        {
                            tmpLeftIntersections.RemoveRange(0, intersectF.Count / 2 + 1);
                        }

                        if (curPoint.X < tmpList[0].RightMost.X - 10)
                        {
                            LineLeftToRightStart(tmpList, curPoint, firstLine);
                            // If consuming emptied the list and the branch moved curPoint away
                            // from prePoint, prePoint is queued so the loop continues from it.
                            if (tmpLeftIntersections.Count == 0 && prePoint != curPoint)
                            {
                                tmpLeftIntersections.Add(prePoint);
                            }
                        }
                        else
                        {
                            tmpLeftIntersections = tmpLeftIntersections.Except(tmpLeftIntersections).ToList();
                        }
                    }
                    #endregion
                }

                //过滤到重复的交点，如果点与tmpLeftIntersections和tmpRightIntersections有重复的则删除
                firstLine.RemoveAll(v => tmpLeftIntersections.Contains(v.Vecter));
                // Both filters use exact Vector3 equality. Points still pending on the left list
                // are removed so that a later pass can start from them.
                firstLine.RemoveAll(v => tmpRightIntersections.Contains(v.Vecter));
                //添加到新的轮廓中
                firstLine.Add(new SSWVector(tmpList[0].getPoints()[0],WorkInOutFlag.Out));
                // tmpList item 0's first vertex is appended twice as Out to close the path. The
                // lead-line step below takes the last four points of each path.
                firstLine.Add(new SSWVector(tmpList[0].getPoints()[0],WorkInOutFlag.Out));
                newFeats.Add(firstLine);

            }

            //第三步增加下料导引线（此的驶入与驶出是以顺时针刀补为基准，例如外轮廓驶入或者内轮廓驶出），且这部分的工艺路径不需要增加在工艺路径文件中，这需要特别注意。
            var newFeatList = new List<List<SSWVector>>();
            // Lead lines are added only to paths that share no exact vertex with any CUTTERPATH
            // feature.
            foreach (var f in newFeats)
            {
                // Each of these three queries counts the tmpList features of one type that share
                // at least one exact vertex with this path.
                var touchingCutterPaths = from p in tmpList where p.Type == FeatureType.CUTTERPATH && p.getPoints().ToList().Intersect(f.Select(v=>v.Vecter).ToList()).ToList().Count != 0 select p;
                var touchingInfeedLines = from p in tmpList where p.Type == FeatureType.INFEED_LINE && p.getPoints().ToList().Intersect(f.Select(v=>v.Vecter).ToList()).ToList().Count != 0 select p;
                var touchingRetreatLines = from p in tmpList where p.Type == FeatureType.RETREAT_LINE && p.getPoints().ToList().Intersect(f.Select(v => v.Vecter).ToList()).ToList().Count != 0 select p;
                if (touchingCutterPaths.ToList().Count == 0)
                {
                    // Feed set to the text "0" together with a blank Retreat means no lead lines
                    // are generated.
                    if (sWParam["Feed"].ToString() == "0" && string.IsNullOrWhiteSpace(sWParam["Retreat"].ToString()))
                    {

                    }
                    else
                    {
                        // Only two or more touching feed or retreat lines count as existing leads;
                        // a path touched by exactly one still gets new leads.
                        if (touchingInfeedLines.ToList().Count() > 1 || touchingRetreatLines.ToList().Count() > 1)
                        {   //当前下料特征，已经有下料导入/回退线，那就无需再增加新的
                        }
                        else
                        {
                            // keyPt holds the path points with X near 0, followed by the path's
                            // last four points, and keyPt[0..2] drive the leads. GetRange needs
                            // the path to hold at least four points.
                            var keyPt = f.Where(v => v.Vecter.X.NearlyEqual(0)).ToList(); //下料开始的时候，
                            keyPt.AddRange(f.GetRange(f.Count - 4, 4));    //下料结束的时候，也需要增加进退刀线

                            //常规防过切，直接使用进退刀线
                            // AsEnumerable: the array is reversed as a sequence (C# 14 would bind Reverse to the in-place span overload).
                            f.AddRange(FindRetreatLine(sWParam, keyPt[1].Vecter, keyPt[2].Vecter).getPoints().AsEnumerable().Reverse().Select(p=>new SSWVector(p,WorkInOutFlag.Out)));
                            // The retreat points are appended reversed at the end, and then the
                            // feed points are inserted at index 2, after the first two path
                            // points. If no point has X near 0, keyPt[0..2] all come from the last
                            // four points.
                            f.InsertRange(2, FindFeedLine(sWParam, keyPt[0].Vecter, keyPt[1].Vecter).getPoints().Select(p=>new SSWVector(p,WorkInOutFlag.In)));
                        }
                    }
                }
                newFeatList.Add(f);
            }
            // The paths were extended in place, so newFeatList holds the same list objects.
            newFeats = newFeatList;
            return true;
        }

        /// <summary>
        /// 查找当前交点处各要素汇总分支处坐标，
        ///   内含算法
        ///    1-获取下一个节点的所有前序点坐标分布，
        ///    2-从而获得下一个节点射线与前序点的角度，
        ///    3-从而站在当前节点视角，围绕左右侧形状反向旋转抓取轨迹
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="firstLine"></param>
        /// <param name="joinF"></param>
        /// <param name="intersectFCount"></param>
        /// <param name="sWParam"></param>
        /// <param name="prePoint"></param>
        /// <returns></returns>
        private static CPolyline FindCurFeatureBranchPoints(List<IGeometry> tmpList, List<SSWVector> firstLine, List<IGeometry> joinF, int intersectFCount,
            Dictionary<string, object> sWParam, ref Vector3 prePoint, ref Vector3 curPoint)
        {
             // Both ref points are overwritten from the last joinF feature before anything else,
             // so the values passed in are ignored.
             var pathFeature = joinF.Last().getPoints();   // 路径点至少有3个

            //射线始点就是路径点末端点
            prePoint =  pathFeature[pathFeature.Length - 2];
            curPoint = pathFeature[pathFeature.Length - 1];

            //射线 A 由路径点最后点，朝外方向构建
            CPolyline refPoly = new CPolyline();
            // refPoint1 is 1 unit from curPoint at angle 270, taken from the CoordinateSystem
            // singleton. refPoly, the ray to it, is the method's return value.
            var refPoint1 = CoordinateSystem.GetInstance().GetForwardOffsetPointAndAngle(curPoint, 1, 270).Item1;
            refPoly.Geo = new Polyline(new List<Vector3>() { curPoint, refPoint1 });

            //射线 B 由最左刀路边第二个点（或者该边下一个刀路中）由路径点最后点与最左侧交点构建（平均计算）
            var pathLeftEnd = tmpList.Where(p=>joinF.Count(j=>j.ID == p.ID) ==0).Select(p => p.getStart()).OrderBy(s => s.Y).First();
            // pathLeftEnd is the lowest start among the features not in joinF (matched by ID).
            // pathLeftEnd1 is the one among them with the highest start Y, with ties broken by end
            // Y. First and Last throw if every feature is in joinF.
            var pathLeftEnd1 = tmpList.Where(p=>joinF.Count(j=>j.ID == p.ID) ==0).Select(p=>new { Start = p.getStart(), End = p.getEnd() }).OrderBy(s=>s.Start.Y).ThenBy(s=>s.End.Y).Last();
            // Half the vertical gap between curPoint and pathLeftEnd1's start sets the length of a
            // probe toward 180. For example, curPoint.Y 300 and a start Y of 100 give a probe of
            // length 100.
            var pathLeftEnd1D = curPoint.Y - pathLeftEnd1.Start.Y;
            var pathLeftEnd1Des = CoordinateSystem._GetOffsetPointAndAngle(curPoint, pathLeftEnd1D / 2, 180).Item1;
            CPolyline tmp = new CPolyline();
            tmp.Geo = new Polyline(new List<Vector3>() { curPoint, pathLeftEnd1Des });
            var angle0D = userFunctions.ReturnTheAngle(tmp);

            // Two angles of the probe are kept: angle0D from userFunctions.ReturnTheAngle, and
            // angle0360D from calculateLineAngle between its two points.
            var angle0360D = angle0360(tmp);
            CPolyline refPoly1 = new CPolyline();
            // The vertical reference is 0 when pathLeftEnd.Y equals curPoint.Y. Otherwise it is 90
            // when the probe angle is exactly 0, 180 or 360, and 0 for any other angle. The
            // reference angle is 30 for those exact angles and 15 otherwise.
            var refend = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(prePoint,curPoint,pathLeftEnd.Y == curPoint.Y? 0: angle0360D == 0 || angle0360D == 360 || angle0360D == 180 ? 90 : 0,angle0360D == 0 || angle0360D == 360 || angle0360D == 180 ? 30 : 15);
            refPoly1.Geo = new Polyline(new List<Vector3>() { curPoint, refend });

            // SAngle counts as 0 when the key is missing, null or empty text; any other value must
            // convert to double.
            var sAngle = Convert.ToDouble(!sWParam.ContainsKey("SAngle") || sWParam["SAngle"] == null|| (String.IsNullOrEmpty(sWParam["SAngle"].ToString()))?0:sWParam["SAngle"]);
            if (sAngle > 0 )
            {
                frmCustomMsgBox message = new frmCustomMsgBox("检测到沿左侧切边切割，当前切割偏转角度为：" + sAngle, "路径优化", true, frmCustomMsgBox.StartPositionEnum.CenterScreen, TopMost: true);
                message.Show();
                // The first candidate uses the angle between the ends of refPoly1 and refPoly. The
                // shared RotateAxisCounterClockwiseAngle is not reset in this branch, so
                // increments left by earlier calls carry over.
                var angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, CoordinateSystem.calculateLineAngle(refPoly1.getEnd(), refPoly.getEnd()));
                // If the candidate lies above curPoint, the angle is negated and stepped by 5
                // degrees until the point is no longer above. Otherwise it is stepped until the
                // point is no longer below. Each loop ends only once the candidate crosses
                // curPoint.Y.
                if (angle3.Y > curPoint.Y)
                {
                    angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, -CoordinateSystem.calculateLineAngle(refPoly1.getEnd(), refPoly.getEnd()));
                    while (angle3.Y > curPoint.Y)
                    {
                        CoordinateSystem.RotateAxisCounterClockwiseAngle += 5;
                        angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, -(CoordinateSystem.calculateLineAngle(refPoly1.getEnd(), refPoly.getEnd()) + CoordinateSystem.RotateAxisCounterClockwiseAngle));
                    }
                }
                else
                {
                    while (angle3.Y < curPoint.Y)
                    {
                        CoordinateSystem.RotateAxisCounterClockwiseAngle += 5;
                        angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, CoordinateSystem.calculateLineAngle(refPoly1.getEnd(), refPoly.getEnd()) + CoordinateSystem.RotateAxisCounterClockwiseAngle);
                    }
                }
                curPoint = angle3;
            }
            // LAngle follows the same defaulting as SAngle.
            double curAngle = Convert.ToDouble(!sWParam.ContainsKey("LAngle") || sWParam["LAngle"] == null || (String.IsNullOrEmpty(sWParam["LAngle"].ToString()))? 0 : sWParam["LAngle"]);
            if (curAngle >0)
            {
                frmCustomMsgBox message = new frmCustomMsgBox("检测到沿右侧切边切割，当前切割偏转角度为：" + curAngle, "路径优化", true, frmCustomMsgBox.StartPositionEnum.CenterScreen, TopMost: true);
                message.Show();
                // Same search, using the angle from refPoly's end to curPoint. The comparisons are
                // non-strict, so the result never ends level with curPoint.Y.
                var angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, -CoordinateSystem.calculateLineAngle(refPoly.getEnd(), curPoint));
                if (angle3.Y >= curPoint.Y)
                {
                    // Only this sub-branch resets the shared rotation to 0 before stepping; the
                    // other continues from its current value.
                    CoordinateSystem.RotateAxisCounterClockwiseAngle = 0;
                    while (angle3.Y >= curPoint.Y)
                    {
                        CoordinateSystem.RotateAxisCounterClockwiseAngle += 5;
                        angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, -(CoordinateSystem.calculateLineAngle(refPoly.getEnd(), curPoint) + CoordinateSystem.RotateAxisCounterClockwiseAngle));
                    }
                }
                else
                {
                    while (angle3.Y <= curPoint.Y)
                    {
                        CoordinateSystem.RotateAxisCounterClockwiseAngle += 5;
                        angle3 = CoordinateSystem.ReferencePointFromPointAndVerticalReferenceAngleAndReferenceAngle(curPoint, curPoint, angle0D == 0 ? 90 : angle0360D, CoordinateSystem.calculateLineAngle(refPoly.getEnd(), curPoint) + CoordinateSystem.RotateAxisCounterClockwiseAngle);
                    }
                }
                // curPoint, returned through ref, is where the caller continues walking.
                curPoint = angle3;
            }
            return refPoly;
        }



        private static double angle0360(CPolyline line)
        {
            var poly = line.getPoints();

            // Returns calculateLineAngle from the line's first point to its second.
            var an0 = CoordinateSystem.calculateLineAngle(poly[0], poly[1]);
            return an0;
        }

        /// <summary>
        /// 更新交点要素，将 中断刀路交点（进退刀部分），刀路其他交点，板材四个边界交点，分开集合
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="prePoint"></param>
        /// <param name="curPoint"></param>
        /// <param name="joinF"></param>
        /// <param name="intersectF"></param>
        /// <param name="intersectIndex"></param>
        /// <param name="isOnPoint"></param>
        private static bool UpdateJoinFeature(List<IGeometry> tmpList, Vector3 prePoint, Vector3 curPoint, List<IGeometry> joinF, List<IGeometry> intersectF, int intersectIndex, bool isOnPoint)
        {
            // In the on-point case only join paths are reworked. intersectF must hold exactly two
            // features besides joinF[0] and joinF[1], or the method returns false. joinF is then
            // rebuilt as those two, followed by the pair in direction order, plus extra matches
            // when the leftmost other start is not left of curPoint.
            if (isOnPoint)
            {
                //如果交点处是直接处于一条线上，需要额外判断是否是下料槽线路的终点
                if (tmpList[intersectIndex].Type == FeatureLayer.CUTTER_JOIN_PATH)
                {
                    var tmpf = (from p in intersectF where p != joinF[0] && p != joinF[1] select p).ToList();
                    if (tmpf.Count != 2)
                    {
                        return false;
                    }

                    //更改优先选择的进退刀线路反向刀路
                    var leftmostOtherStart = tmpf.ConvertAll(p => p.getStart()).OrderBy(p => p.X).First();
                    // Moving right with joinF[1] ending at curPoint, or moving left with joinF[1]
                    // starting there, puts joinF[1] before joinF[0].
                    if (prePoint.X < curPoint.X && joinF[1].getEnd() == curPoint || prePoint.X > curPoint.X && joinF[1].getStart() == curPoint)
                    {
                        tmpf.Add(joinF[1]);
                        tmpf.Add(joinF[0]);
                    }
                    else
                    {
                        tmpf.Add(joinF[0]);
                        tmpf.Add(joinF[1]);
                    }

                    if (leftmostOtherStart.X >= curPoint.X)
                    {
                        tmpf.AddRange(from p in intersectF where p != joinF[0] && p != joinF[1] && p != joinF[0] && p != joinF[1] && p.getStart().X < curPoint.X select p);
                    }

                    joinF.Clear();
                    joinF.AddRange(tmpf);
                }
            }
            else
            {
                // Otherwise joinF is cut down to the first and last feature of the chosen order.
                // The order is swapped only when some feature ends at joinF[0]'s start, some ends
                // at joinF[1]'s start, and prePoint is neither end of joinF[0].
                var tmpf = from p in joinF where p.getEnd() == joinF[0].getStart() select p;
                if (tmpf.ToList().Count == 0)
                {
                    tmpf = joinF;
                }
                else
                {
                    var endingAtSecondStart = from p in joinF where p.getEnd() == joinF[1].getStart() select p;
                    if (endingAtSecondStart.ToList().Count == 0)
                    {
                        tmpf = joinF;
                    }
                    else
                    {
                        bool atFirstStart = prePoint == joinF[0].getStart();
                        bool atFirstEnd = false;
                        if (!atFirstStart)
                        {
                            atFirstEnd = prePoint == joinF[0].getEnd();
                        }

                        if (atFirstStart || atFirstEnd)
                        {
                            tmpf = joinF;
                        }
                        else
                        {
                            tmpf = new List<IGeometry>() { joinF[1], joinF[0] };
                        }
                    }
                }

                var firstF = tmpf.First();
                var lastF = tmpf.Last();
                // firstF and lastF are read before Clear because tmpf may be joinF itself.
                joinF.Clear();
                joinF.Add(firstF);
                joinF.Add(lastF);
            }
            return true;
        }

        /// <summary>
        /// 沿路径点从左到右
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="curPoint"></param>
        /// <param name="firstLine"></param>
        private static void LineLeftToRightStart(List<IGeometry> tmpList, Vector3 curPoint, List<SSWVector> firstLine)
        {
            // Climbs a vertical column. At each step it picks the feature whose start has exactly
            // curPoint.X and the nearest higher Y, then appends that start as Through. After the
            // last step, the end of that final feature is appended. If nothing starts above,
            // firstLine is unchanged.
            IGeometry nextF = null;
            while (true)
            {
                var startsAbove = from p in tmpList where p.getStart().Y > curPoint.Y && p.getStart().X == curPoint.X select p;
                if (startsAbove.ToList().Count == 0)
                {
                    //此时到达了终止刀路
                    break;
                }
                else //找到当前点的下个后续点
                {
                    // The start Y rises strictly at each step, so the loop takes at most one step
                    // per feature. curPoint is a local copy, so the caller's point does not move.
                    nextF = startsAbove.OrderBy(p => p.getStart().Y).First();
                    curPoint = nextF.getStart();
                    firstLine.Add(new SSWVector(curPoint,WorkInOutFlag.Through));
                }
            }
            if (nextF != null)
            {
                firstLine.Add(new SSWVector(nextF.getEnd(),WorkInOutFlag.Through));
            }
        }

        /// <summary>
        /// 将刀路特征的头尾点加入到路径集合
        /// </summary>
        /// <param name="firstLine"></param>
        /// <param name="points"></param>
        private static void LineAddPoints(List<SSWVector> firstLine, List<Vector3> points)
        {
            // Points keep their order when the path is empty or its last Y is above the first new
            // point's Y; otherwise they are appended reversed. For example, last Y 50 with points
            // running from Y 20 to 80 keeps the order, while last Y 10 reverses them so the Y 80
            // end comes first.
            if (firstLine.Count == 0 || firstLine[firstLine.Count - 1].Vecter.Y > points[0].Y)
            {
                firstLine.AddRange(from p in points select new SSWVector(p,WorkInOutFlag.Through));
            }
            else
            {
                firstLine.AddRange((from p in points select new SSWVector(p,WorkInOutFlag.Through)).Reverse());
            }
        }

        /// <summary>
        /// 查找当前路径点所处的刀路特征
        /// </summary>
        /// <param name="tmpList"></param>
        /// <param name="curPoint"></param>
        /// <param name="joinF"></param>
        private static void FindCurPointJoinFeatures(List<IGeometry> tmpList, Vector3 curPoint, List<IGeometry> joinF, List<IGeometry> intersectF, ref bool isOnPoint, ref int intersectIndex)
        {
            // Collects every feature with a vertex exactly equal to curPoint. A feature appears
            // once per matching vertex.
            var curPointFeature = (from p in tmpList from pp in p.getPoints() where pp == curPoint select p).ToList();
            if (curPointFeature.Count > 1)
            {
                //如果是在下料槽线路的交点这种强制首先添加自己，并在之后去除该刀路（需要将两者的刀路交点进行交叉）
                //如果这两个刀路的start和end连接，则表示前一个是当前交点处在后一个刀路上
                if (curPointFeature[0].getStart() == curPointFeature[1].getEnd())
                {
                    // Feature 1 ends where feature 0 starts: feature 1 is appended to joinF, and
                    // intersectIndex points at feature 0.
                    isOnPoint = true;
                    joinF.Add(curPointFeature[1]);
                    intersectIndex = tmpList.IndexOf(curPointFeature[0]);
                }
                else if (curPointFeature[1].getStart() == curPointFeature[0].getEnd())
                {
                    //如果前一个刀路的终点是交点，则实际选取的交点应为前一个刀路
                    isOnPoint = true;
                    // The mirror case: feature 0 ends where feature 1 starts, so feature 0 is
                    // appended and intersectIndex points at feature 1.
                    joinF.Add(curPointFeature[0]);
                    intersectIndex = tmpList.IndexOf(curPointFeature[1]);
                }
                else
                {
                    // Finds the first fp in tmpList that ends at the start of a joinF feature
                    // starting at curPoint, skipping corner-sloping toolpaths and features already
                    // in joinF. It is inserted before that feature, and isOnPoint records whether
                    // fp touches curPoint. With no match, joinF and both ref values stay as they
                    // were.
                    foreach (var fp in tmpList)
                    {
                        foreach (var of in joinF)
                        {
                            if (of != fp && fp.Type != NewFeatureType.TOOLPATH_OF_CORNER_SLOPING && of.Type != NewFeatureType.TOOLPATH_OF_CORNER_SLOPING && of.getStart() == fp.getEnd() && curPoint == of.getStart() && !joinF.Contains(fp))
                            {
                                isOnPoint = curPointFeature.Contains(fp);
                                joinF.Insert(joinF.IndexOf(of), fp);
                                intersectIndex = tmpList.IndexOf(fp);
								return;
							}
                        }
                    }
                }
            }
            else
            {
                // With a single matching feature, it is appended and its tmpList index is
                // recorded.
                joinF.AddRange(curPointFeature);
                intersectIndex = tmpList.IndexOf(curPointFeature.First());
            }
        }

        /// <summary>
        /// 查找板子与左右侧线的交点
        /// </summary>
        /// <param name="plane">待找的板子特征对象</param>
        /// <param name="tmpOldList"></param>
        /// <param name="leftIntersections"></param>
        /// <param name="rightIntersections"></param>
        /// <returns>返回最小的外接矩形</returns>
        private static CRectangle FindPlaneLeftRightIntersections(CFeature plane, List<CFeature> tmpOldList, ref List<Vector3> leftIntersections, ref List<Vector3> rightIntersections)
        {
            //需要计算出tmpOldList包围盒的最小和高大坐标
            //定义最大值和最小值
            double minX = double.MaxValue;
            // The bounds start at opposite extremes so the first point always replaces them. With
            // no points at all they keep MaxValue and MinValue.
            double minY = double.MaxValue;
            double maxY = double.MinValue;
            double maxX = double.MinValue;

            // 循环遍历每个数组，比较每个数并更新最大值
            for (int i = 0; i < tmpOldList.Count; i++)
            {
                foreach (var p in tmpOldList[i].getPoints())
                {
                    if (p.X < minX)
                    {
                        minX = p.X;
                    }
                    if (p.Y < minY)
                    {
                        minY = p.Y;
                    }
                    if (p.Y > maxY)
                    {
                        maxY = p.Y;
                    }
                    if (p.X > maxX)
                    {
                        maxX = p.X;
                    }
                }
            }

            // The plane's own vertices widen the same box, so the vertical lines below span both
            // the features and the plane.
            for (int i = 0; i < plane.getPoints().Length; i++)
            {
                if (plane.getPoints()[i].X < minX)
                {
                    minX = plane.getPoints()[i].X;
                }
                if (plane.getPoints()[i].Y > maxY)
                {
                    maxY = plane.getPoints()[i].Y;
                }
                if (plane.getPoints()[i].Y < minY)
                {
                    minY = plane.getPoints()[i].Y;
                }
                if (plane.getPoints()[i].X > maxX)
                {
                    maxX = plane.getPoints()[i].X;
                }
            }
            //求板材左侧（y轴最小，x轴最小）和右侧（y轴最大，x轴最大）交点
            leftIntersections = new List<Vector3>();
            rightIntersections = new List<Vector3>();
            // Each plane edge from i to i+1 is tested against the vertical segments at minX and
            // maxX running from minY to maxY. The edge from the last vertex back to the first is
            // tested only if the point list repeats the first point.
            for (int i = 0; i < plane.getPoints().Length - 1; i++)
            {
                if (HMath.LineAndLineSegment(plane.getPoints()[i], plane.getPoints()[i + 1], new Vector3(minX, minY, 0), new Vector3(minX, maxY, 0), out double x, out double y))
                {
                    leftIntersections.Add(new Vector3(x, y, 0));
                }

                if (HMath.LineAndLineSegment(plane.getPoints()[i], plane.getPoints()[i + 1], new Vector3(maxX, minY, 0), new Vector3(maxX, maxY, 0), out x, out y))
                {
                    rightIntersections.Add(new Vector3(x, y, 0));
                }
            }
            //左右侧交点按照Y轴从小到大，x轴从小到大放置
            var left = leftIntersections;
            // index is the position of the first smallest-X point in the unsorted left list, and
            // index+1 splits both lists. For example, left points (5,40), (0,10), (0,90) give
            // index 1: the two smallest-X points are sorted by rising Y and the rest by falling Y.
            var index = left.FindIndex(p => p.X == left.Min(pp => pp.X));
            leftIntersections = leftIntersections.OrderBy(v => v.X).Take(index + 1).OrderBy(v => v.Y).Concat(leftIntersections.OrderBy(v => v.X).Skip(index + 1).OrderByDescending(v => v.Y)).ToList();
            // The right list is split with the same index taken from the left list, largest X
            // first, sorting the first part by falling Y and the rest by rising Y.
            rightIntersections = rightIntersections.OrderByDescending(v => v.X).Take(index + 1).OrderByDescending(v => v.Y).Concat(rightIntersections.OrderByDescending(v => v.X).Skip(index + 1).OrderBy(v => v.Y)).ToList();

            //返回板子最大外接矩形
            var pts = new double[plane.getPoints().Length][];
            for (int i = 0; i < plane.getPoints().Length; i++)
            {
                pts[i] = new double[] { plane.getPoints()[i].X, plane.getPoints()[i].Y };
            }
            // The rectangle comes from netCore's MinimumBoundingBox over the plane vertices alone,
            // with 0.1 as its second argument.
            return netCore.MathBase.Instance.MinimumBoundingBox(pts, 0.1);
        }

        /// <summary>
        /// 查找贯穿轮廓线的推进，退回线
        /// </summary>
        /// <param name="solidWoodParam"></param>
        /// <param name="curPoint"></param>
        /// <param name="nextPoint"></param>
        /// <returns></returns>
        private static CPolyline FindFeedLine(Dictionary<string, object> solidWoodParam, Vector3 curPoint, Vector3 nextPoint)
        {
            double feedLen = Convert.ToDouble(solidWoodParam["FeedLength"]);
            string feedRadius = solidWoodParam["Feed"].ToString();
            // k is 90 minus the segment angle from GetPolyLineOnlyX, converted to radians. The
            // lead start steps back feedLen·cos k in X and feedLen·sin k in Y, against the
            // segment's vertical direction. For example, an angle of 90 gives k 0, so the start
            // moves feedLen in -X with no Y change.
            var k = (90 - CoordinateSystem.GetPolyLineOnlyX(new CPolyline(new Polyline(new[] { curPoint, nextPoint })))) * Math.PI / 180;
            var _curPoint = new Vector3(curPoint.X - feedLen * Math.Cos(k), curPoint.Y - Math.Sign(nextPoint.Y - curPoint.Y) * feedLen * Math.Sin(k), 0);

            CPolyline poly = new CPolyline();
            poly.Geo = new Polyline(new[] { _curPoint, curPoint });
            // For N, L and R, a third point from ReferenceAnglePointToRaysClockwise is put in
            // front, using angle 90, -90 and 90 respectively, so N and R give the same line. Any
            // other Feed text returns null.
            if (feedRadius == "N")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, 90, 1);
                poly.Geo = new Polyline(new[] { _p, _curPoint, curPoint });

                return poly;
            }
            if (feedRadius == "L")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, -90, 1);
                poly.Geo = new Polyline(new[] { _p, _curPoint, curPoint });
                return poly;
            }
            if (feedRadius == "R")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, 90, 1);
                poly.Geo = new Polyline(new[] { _p, _curPoint, curPoint });
                return poly;
            }
            return null;
        }

        private static CPolyline FindRetreatLine(Dictionary<string, object> solidWoodParam, Vector3 prePoint, Vector3 curPoint)
        {
            double retreatLen = Convert.ToDouble(solidWoodParam["RetreatLength"]);
            string retreatRadius = solidWoodParam["Retreat"].ToString();
            var k = (90 - CoordinateSystem.GetPolyLineOnlyX(new CPolyline(new Polyline(new[] { prePoint, curPoint })))) * Math.PI / 180;

            // Same k construction as the feed line, but the end steps forward from curPoint in the
            // segment's vertical direction.
            var _nextPoint = new Vector3(curPoint.X + retreatLen * Math.Cos(k), curPoint.Y + Math.Sign(curPoint.Y - prePoint.Y) * retreatLen * Math.Sin(k), 0);

            CPolyline poly = new CPolyline();
            poly.Geo = new Polyline(new[] { curPoint, _nextPoint });
            // N and R use -90 and L uses 90 for a third point appended after _nextPoint. Unlike
            // the feed line, any other Retreat text still returns the two-point line.
            if (retreatRadius == "N")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, -90, 1);
                poly.Geo = new Polyline(new[] { curPoint, _nextPoint, _p });
                return poly;
            }
            if (retreatRadius == "L")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, 90, 1);
                poly.Geo = new Polyline(new[] { curPoint, _nextPoint, _p });
                return poly;
            }
            if (retreatRadius == "R")
            {
                var _p = CoordinateSystem.ReferenceAnglePointToRaysClockwise(poly, -90, 1);
                poly.Geo = new Polyline(new[] { curPoint, _nextPoint, _p });
            }
            return poly;
        }

        /// <summary>
        /// 虽然圆弧刀补是最佳的办法，但为了与新刀补进行兼容，需要通过增加交点坐标数据和线段的方法进行模拟
        /// </summary>
        /// <param name="linePath"></param>
        /// <param name="cutterDiameter"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private static List<CCutterCompensationLine> ReturnCutterCompensationLines(List<List<SSWVector>> linePath, double cutterDiameter, Color color)
        {
            var linections = ReturnUnlineCutterCompensationLines(linePath, cutterDiameter);
            // Each offset path becomes a CCutterCompensationLine of the given color; only the
            // coordinates are kept, and the flags are dropped.
            return linections.Select(v => new CCutterCompensationLine(color)
            {
                Geo = new Polyline(from p in v select p.Vecter)
            }).ToList();
        }

        private static List<List<SSWVector>> ReturnUnlineCutterCompensationLines(List<List<SSWVector>> linePath, double cutterDiameter)
        {
            var newPath = new List<List<SSWVector>>();
            //首先是判断线路是否有可能包含多边形
            foreach (var l in linePath)
            {
                // Both ends of each segment are shifted by (-h, +k), where h and k are half the
                // diameter times dx/length and dy/length. For example, diameter 10 on the segment
                // (0,0)→(10,0) gives h 5 and k 0, so the points are (-5,0) and (5,0).
                var dis = cutterDiameter / 2;
                // Each segment adds an In point and a Through point, and the last segment also
                // adds an Out copy of its end. So n≥2 input points give 2n-1 outputs, and a path
                // with fewer than two points gives an empty list.
                var tmp = new List<SSWVector>();
                for (int i = 0; i < l.Count - 1; i++)
                {
                    var startTmp = l[i].Vecter;
                    var endTmp = l[i + 1].Vecter;
                    var dy = endTmp.Y - startTmp.Y;
                    var dx = endTmp.X - startTmp.X;
                    var c = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
                    var k = dis * dy / c;
                    var h = dis * dx / c;

                    //IN为下料开始点
                    tmp.Add(new SSWVector(new Vector3(startTmp.X - h, startTmp.Y + k, 0), WorkInOutFlag.In));
                    tmp.Add(new SSWVector(new Vector3(endTmp.X - h, endTmp.Y + k, 0), WorkInOutFlag.Through));
                    // When dy is 0, k is also 0, so the next input point's Y stays the same. The
                    // in-place write sets its flag to Through in the caller's linePath.
                    if (i < l.Count - 1 && dy == 0)
                    {
                        l[i + 1] = new SSWVector(new Vector3(l[i + 1].Vecter.X, startTmp.Y + k, 0), WorkInOutFlag.Through);
                    }
                    if (i == l.Count - 2)
                    {
                        //OUT为下料结束点
                        tmp.Add(new SSWVector(new Vector3(endTmp.X - h, endTmp.Y + k, 0), WorkInOutFlag.Out));
                    }
                }
                newPath.Add(tmp);
            }

            return newPath;
        }
    }
}
