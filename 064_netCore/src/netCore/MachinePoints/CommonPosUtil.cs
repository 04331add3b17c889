/*
 * Builds tool-path point lists for machining a rectangular panel. It splits a 2D path into depth
 * passes, pushes points outside a panel edge by a clearance, clips paths to an enlarged panel box,
 * and generates concentric pocket loops for regions and rectangles. It also joins two point lists
 * with retract and approach moves. All methods are static and share no state. Most return new
 * lists, but the two Merge methods append to their first list in place, and GetSpeedPointsForObjIn
 * reverses its input list in place. Per-pass depth comes from GetCutDepthBySetPerCutDepth and
 * GetCutDepthForTool, and the step between loops from GetCutLengthForDiameter. On the Bottom face
 * Z is panelheight minus depth; on other faces Z is the depth itself.
 */
using NceCrcHelper;
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;
using static NceCrcHelper.NceCrcApi;
using Polyline = netDxf.Entities.Polyline;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Stateless holder of static path helpers; nothing is cached between calls, so the methods can
    /// be called in any order.
    /// </summary>
    public class CommonPosUtil
    {
        /// <summary>
        /// 获得分层数据-指定值，算清角，长轮廓修边等模块通用
        /// </summary>
        /// <param name="vecList"></param>
        /// <param name="panelheight"></param>
        /// <param name="cutActualDepth"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="curFace"></param>
        /// <param name="cutPreDepthParam">指定的分层数据，为0时默认取工艺配置</param>
        /// <returns></returns>
        public static List<List<MachiningSpeedPoint>> GetPosListForLevelDepth(List<MachiningSpeedPoint> vecList, double panelheight, double cutActualDepth, CTool tool, GlobalProcessParamUtil paramStation, OperatePlaneFlags curFace, double cutPreDepthParam = 0)
        {
            // Each inner list is one depth pass, holding a full copy of vecList at that pass's Z,
            // ordered from the shallowest pass to the deepest.
            var levelResult = new List<List<MachiningSpeedPoint>>();
            // An empty path yields no passes, so no depth settings are looked up.
            if (vecList.Count < 1)
            {
                return levelResult;
            }

            // An explicit positive depth wins. Otherwise the tool and station settings decide, and
            // a result of 0 or less is treated as a single pass.
            var perDepth = CommonPosUtil.GetCutDepthBySetPerCutDepth(cutPreDepthParam, tool, paramStation);
            // If cutActualDepth is also 0 or less, the pass count below becomes 0 and an empty
            // result is returned.
            if (perDepth <= 0)
            {
                perDepth = cutActualDepth;
            }

            double sumDepth = 0;
            double actualDepth = cutActualDepth;//如果当前余量>=设定总铣削深度，则进行分层处理
            // Example: a depth of 18 with 5 per pass gives Ceiling(3.6) = 4 passes, at cumulative
            // depths 5, 10, 15 and 18. A depth of 0 gives no passes.
            int cnt = perDepth > 0 ? (int)Math.Ceiling(actualDepth / perDepth) : 0;//需要铣削的次数
            for (int i = 0; i < cnt; i++)
            {
                sumDepth += perDepth;
                // Only the last pass can overshoot; clamping it keeps the final pass at exactly
                // the requested depth instead of 20 in the example above.
                if (sumDepth > actualDepth)
                {//设定总铣削深度大于工件铣削深度，使用工件铣削深度
                    sumDepth = actualDepth;
                }
                Vector3 zCoor;
                // On the Bottom face Z runs down from the panel height. With panelheight 18 and a
                // depth of 5 the pass sits at Z 13; on other faces it would sit at Z 5.
                if (curFace == OperatePlaneFlags.Bottom)
                {
                    zCoor = new Vector3(0, 0, panelheight - sumDepth);
                }
                else
                {
                    zCoor = new Vector3(0, 0, sumDepth);
                }


                List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
                for (int j = 0; j < vecList.Count; j++)
                {
                    // The pass offset is added to each point's own Z rather than replacing it.
                    // Speed type, ganged flag and milling speed are copied from the source point
                    // unchanged.
                    machinePositions.Add(new MachiningSpeedPoint(vecList[j].Point + zCoor, vecList[j].SpeedType, vecList[j].CanXYZGanged, vecList[j].MillingSpeed));
                }
                levelResult.Add(machinePositions);
            }

            return levelResult;
        }

        /// <summary>
        /// 根据点来找与哪面板边挨着
        /// </summary>
        /// <param name="vertexPos"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        public static OperatePlaneFlags GetFacePosBesidePanel(Vector2 vertexPos, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Holds each side the point lies beyond or within 0.1 of, keyed by side, with the
            // signed distance by which the point is outside that side.
            Dictionary<OperatePlaneFlags, double> facesDis = new Dictionary<OperatePlaneFlags, double>();
            //获取属于哪个面,和投售像有关
            double dis1 = panelMinY - vertexPos.Y;
            // dis1 is positive when the point is below panelMinY. That region is treated as the
            // Front side; a point up to 0.1 inside the edge still counts.
            if (dis1 > -0.1)
            {
                facesDis.Add(OperatePlaneFlags.Front, dis1);
            }
            // dis2 is positive above panelMaxY, which maps to Back.
            double dis2 = vertexPos.Y - panelMaxY;
            if (dis2 > -0.1)
            {
                facesDis.Add(OperatePlaneFlags.Back, dis2);
            }
            // dis3 is positive left of panelMinX, which maps to Left; dis4 below is positive right
            // of panelMaxX, which maps to Right.
            double dis3 = panelMinX - vertexPos.X;
            if (dis3 > -0.1)
            {
                facesDis.Add(OperatePlaneFlags.Left, dis3);
            }
            double dis4 = vertexPos.X - panelMaxX;
            if (dis4 > -0.1)
            {
                facesDis.Add(OperatePlaneFlags.Right, dis4);
            }

            if (facesDis.Count > 0)
            {
                // Starting from -0.1 lets any recorded side win. Only a strictly larger distance
                // replaces the pick, so the side farthest outside wins. Example with a box 0..600
                // by 0..400: point (-3, -5) has Front 5 and Left 3 and returns Front; point (-3,
                // 50) returns Left.
                double curFaceDis = -0.1;
                OperatePlaneFlags curFace = OperatePlaneFlags.None;
                foreach (OperatePlaneFlags kvkey in facesDis.Keys)
                {
                    if (curFaceDis < facesDis[kvkey])
                    {
                        curFace = kvkey;
                        curFaceDis = facesDis[kvkey];
                    }
                }
                return curFace;
            }
            // Reached only when the point is more than 0.1 inside every edge.
            return OperatePlaneFlags.None;
        }

        /// <summary>Callers of one version name the face "direction" and give it as a number (0: none).</summary>
        public static Vector3 GetSafePositionForFeedBackTool(Vector3 nextpoint, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double tooldiam, int direction)
        {
            // The number is cast straight to OperatePlaneFlags, so callers must use that enum's
            // numeric values; 0 leaves the point unchanged when it is inside the panel.
            return GetSafePositionForFeedBackTool(nextpoint, panelMaxX, panelMinX, panelMaxY, panelMinY, tooldiam, (OperatePlaneFlags)direction);
        }

        /// <summary>
        /// 兼容开孔工艺或者洗孔工艺要在板边背部开孔或者洗孔，所以加上方向限制
        /// </summary>
        /// <param name="nextpoint"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="tooldiam"></param>
        /// <param name="planeFlags"></param>
        /// <returns></returns>
        public static Vector3 GetSafePositionForFeedBackTool(Vector3 nextpoint, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double tooldiam, OperatePlaneFlags planeFlags = OperatePlaneFlags.None)
        {
            var realpos = nextpoint;
            // Sides are tested in the fixed order Right, Back, Left, Front, and only the first
            // match moves the point, so a corner point moves along one axis only. Example:
            // panelMaxX 600 and tooldiam 12 move X 600 to 612, while X 620 is already clear and
            // stays.
            if (realpos.X > panelMaxX - 0.1)
            {
                if (realpos.X < panelMaxX + tooldiam)
                {
                    realpos.X = panelMaxX + tooldiam;
                }
            }
            else if (realpos.Y > panelMaxY - 0.1)
            {
                if (realpos.Y < panelMaxY + tooldiam)
                {
                    realpos.Y = panelMaxY + tooldiam;
                }
            }
            else if (realpos.X < panelMinX + 0.1)
            {
                if (realpos.X > panelMinX - tooldiam)
                {
                    realpos.X = panelMinX - tooldiam;
                }
            }
            else if (realpos.Y < panelMinY + 0.1)
            {
                if (realpos.Y > panelMinY - tooldiam)
                {
                    realpos.Y = panelMinY - tooldiam;
                }
            }
            else
            {
                // This branch runs only for a point more than 0.1 inside every edge. planeFlags
                // then forces it out through the named side; None or any other value leaves it
                // where it is.
                if (planeFlags == OperatePlaneFlags.Right)
                {
                    if (realpos.X < panelMaxX + tooldiam)
                    {
                        realpos.X = panelMaxX + tooldiam;
                    }
                }
                else if (planeFlags == OperatePlaneFlags.Back)
                {
                    if (realpos.Y < panelMaxY + tooldiam)
                    {
                        realpos.Y = panelMaxY + tooldiam;
                    }
                }
                else if (planeFlags == OperatePlaneFlags.Left)
                {
                    if (realpos.X > panelMinX - tooldiam)
                    {
                        realpos.X = panelMinX - tooldiam;
                    }
                }
                else if (planeFlags == OperatePlaneFlags.Front)
                {
                    if (realpos.Y > panelMinY - tooldiam)
                    {
                        realpos.Y = panelMinY - tooldiam;
                    }
                }
            }
            return realpos;
        }

        /// <summary>
        /// 边部开孔安全距离
        /// </summary>
        /// <param name="nextpoint"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="gapSafelen"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static Vector3 GetSafePositionForFeedBackTool(Vector3 nextpoint, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double gapSafelen, List<OperatePlaneFlags> faces, bool geterror = false, bool allowMinus = false)
        {
            // Same side order as the overload above, but a side is used only when it appears in
            // faces, so a point next to an unlisted side falls through to the next test.
            var realpos = nextpoint;
            // A point farther out than gapSafelen is normally left alone. Example: panelMaxX 600
            // and gapSafelen 10 turn X 605 into 610, while X 630 stays at 630.
            if (realpos.X > panelMaxX - 0.1 && faces.Contains(OperatePlaneFlags.Right))
            {
                if (realpos.X < panelMaxX + gapSafelen)
                {
                    realpos.X = panelMaxX + gapSafelen;
                }
                else if (allowMinus)
                {
                    // With allowMinus the point is pulled back to exactly the edge plus
                    // gapSafelen, so X 630 in the example becomes 610. The result then always sits
                    // at the gap distance from the edge.
                    realpos.X = panelMaxX + gapSafelen;
                }
            }
            else if (realpos.Y > panelMaxY - 0.1 && faces.Contains(OperatePlaneFlags.Back))
            {
                if (realpos.Y < panelMaxY + gapSafelen)
                {
                    realpos.Y = panelMaxY + gapSafelen;
                }
                else if (allowMinus)
                {
                    realpos.Y = panelMaxY + gapSafelen;
                }
            }
            else if (realpos.X < panelMinX + 0.1 && faces.Contains(OperatePlaneFlags.Left))
            {
                if (realpos.X > panelMinX - gapSafelen)
                {
                    realpos.X = panelMinX - gapSafelen;
                }
                else if (allowMinus)
                {
                    realpos.X = panelMinX - gapSafelen;
                }
            }
            else if (realpos.Y < panelMinY + 0.1 && faces.Contains(OperatePlaneFlags.Front))
            {
                if (realpos.Y > panelMinY - gapSafelen)
                {
                    realpos.Y = panelMinY - gapSafelen;
                }
                else if (allowMinus)
                {
                    realpos.Y = panelMinY - gapSafelen;
                }
            }
            else if (geterror)
            {
                // Reached when no listed side matched; without geterror the point comes back
                // unchanged instead.
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nGetSafePositionForFeedBackTool", string.Empty);
            }
            return realpos;
        }

        /// <summary>
        /// 边部通透切加工
        /// </summary>
        /// <param name="nextpoint"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="egdelen"></param>
        /// <param name="Edgefaces"></param>
        /// <returns></returns>
        public static Vector3 GetEdgeMachinePosForThroughOut(Vector3 nextpoint, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double egdelen, List<OperatePlaneFlags> Edgefaces)
        {
            // Unlike the safe-position methods, each side is tested independently, so a corner
            // point can move in both X and Y. The coordinate is set to the edge plus egdelen even
            // when it already lies farther out. Example: (600.05, 400.05) with Right and Back
            // listed and egdelen 8 becomes (608, 408).
            var realpos = nextpoint;
            if (realpos.X > panelMaxX - 0.1 && Edgefaces.Contains(OperatePlaneFlags.Right))
            {
                realpos.X = panelMaxX + egdelen;
            }
            if (realpos.Y > panelMaxY - 0.1 && Edgefaces.Contains(OperatePlaneFlags.Back))
            {
                realpos.Y = panelMaxY + egdelen;
            }
            if (realpos.X < panelMinX + 0.1 && Edgefaces.Contains(OperatePlaneFlags.Left))
            {
                realpos.X = panelMinX - egdelen;
            }
            if (realpos.Y < panelMinY + 0.1 && Edgefaces.Contains(OperatePlaneFlags.Front))
            {
                realpos.Y = panelMinY - egdelen;
            }
            return realpos;
        }

        /// <summary>
        /// 根据点集取板内的点
        /// </summary>
        /// <param name="millingPoints"></param>
        /// <param name="excedislen">铣削长度后退刀安全距离</param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        [System.Obsolete]
        public static List<Vector3> GetPointsInPanelRange(List<Vector3> millingPoints, double excedislen, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Keeps the points inside the panel box enlarged by excedislen on every side. After
            // each kept or skipped point it adds the crossing of the segment to the next point
            // with a limit line, so output keeps path order.
            List<Vector3> millingPoints1 = new List<Vector3>();
            var MaxXlimit = panelMaxX + excedislen;
            var MinXlimit = panelMinX - excedislen;
            var MaxYlimit = panelMaxY + excedislen;
            var MinYlimit = panelMinY - excedislen;
            List<Vector3> outlines = new List<Vector3>();
            List<Vector3> linePoints = new List<Vector3>();
            for (int i = 0; i < millingPoints.Count; i++)
            {
                //如果在限制范围内
                if (millingPoints[i].Y >= MinYlimit && millingPoints[i].Y <= MaxYlimit && millingPoints[i].X >= MinXlimit && millingPoints[i].X <= MaxXlimit)
                {
                    millingPoints1.Add(millingPoints[i]);
                }
                //如果这个线段包围了范围边界
                if (i < millingPoints.Count - 1)
                {
                    bool hasJhuajie = false;//标志图形化界防止误判此线段刀触长度就无图形化界线段需求需要添加
                    outlines.Clear();
                    // Only the first crossed limit is handled per segment, in the order MinY,
                    // MaxY, MinX, MaxX. The comparisons are strict, so an endpoint lying exactly
                    // on a limit is not a crossing.
                    if ((millingPoints[i].Y > MinYlimit && millingPoints[i + 1].Y < MinYlimit) || (millingPoints[i].Y < MinYlimit && millingPoints[i + 1].Y > MinYlimit))
                    {
                        hasJhuajie = true;
                        // Each limit line runs 100 past the panel on both ends, so a segment
                        // crossing near a corner still meets it.
                        outlines.Add(new Vector3(panelMinX - 100, MinYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MinYlimit, 0));
                    }
                    else if ((millingPoints[i].Y > MaxYlimit && millingPoints[i + 1].Y < MaxYlimit) || (millingPoints[i].Y < MaxYlimit && millingPoints[i + 1].Y > MaxYlimit))
                    {
                        hasJhuajie = true;
                        outlines.Add(new Vector3(panelMinX - 100, MaxYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MaxYlimit, 0));
                    }
                    else if ((millingPoints[i].X > MinXlimit && millingPoints[i + 1].X < MinXlimit) || (millingPoints[i].X < MinXlimit && millingPoints[i + 1].X > MinXlimit))
                    {
                        hasJhuajie = true;
                        outlines.Add(new Vector3(MinXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MinXlimit, panelMaxY + 100, 0));
                    }
                    else if ((millingPoints[i].X > MaxXlimit && millingPoints[i + 1].X < MaxXlimit) || (millingPoints[i].X < MaxXlimit && millingPoints[i + 1].X > MaxXlimit))
                    {
                        hasJhuajie = true;
                        outlines.Add(new Vector3(MaxXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MaxXlimit, panelMaxY + 100, 0));
                    }

                    if (hasJhuajie)
                    {
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        // Only the first intersection returned is used. Its Z is taken from the
                        // segment's start point.
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            millingPoints1.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                    }
                }
            }
            return millingPoints1;
        }

        /// <summary>
        /// Extends the clipping above to segments that cross two limits: either both Y limits, both
        /// X limits, or one X and one Y limit at a corner. Both crossings are added, ordered along
        /// the segment's direction of travel. isinPanel records whether anything was added for this
        /// index; when nothing was, the point is still kept if it lies inside the unenlarged panel
        /// box, which only differs from the enlarged test when excedislen is negative.
        /// </summary>
        public static List<Vector3> GetPointsInPanelRangeInner(List<Vector3> millingPoints, double excedislen, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            List<Vector3> millingPoints1 = new List<Vector3>();
            var MaxXlimit = panelMaxX + excedislen;
            var MinXlimit = panelMinX - excedislen;
            var MaxYlimit = panelMaxY + excedislen;
            var MinYlimit = panelMinY - excedislen;
            List<Vector3> outlines = new List<Vector3>();
            List<Vector3> linePoints = new List<Vector3>();
            bool isinPanel = false;
            for (int i = 0; i < millingPoints.Count; i++)
            {
                isinPanel = false;
                //如果在限制范围内
                if (millingPoints[i].Y >= MinYlimit && millingPoints[i].Y <= MaxYlimit && millingPoints[i].X >= MinXlimit && millingPoints[i].X <= MaxXlimit)
                {
                    isinPanel = true;
                    millingPoints1.Add(millingPoints[i]);
                }
                //如果这个线段包围了范围边界
                if (i < millingPoints.Count - 1)
                {
                    bool hasJhuajie = false;//标志图形化界防止误判此线段刀触长度就无图形化界线段需求需要添加
                    outlines.Clear();
                    // A segment running from below MinYlimit to above MaxYlimit, or the reverse.
                    // Crossings are collected MinY first, then MaxY.
                    if ((millingPoints[i].Y < MinYlimit && millingPoints[i + 1].Y > MaxYlimit) || (millingPoints[i].Y > MaxYlimit && millingPoints[i + 1].Y < MinYlimit))
                    {
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(panelMinX - 100, MinYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MinYlimit, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(panelMinX - 100, MaxYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MaxYlimit, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        // Reversing when the segment starts above MaxYlimit keeps the crossings in
                        // travel order. Example with limits 0..400: (100, -50) to (100, 450) gives
                        // (100, 0) then (100, 400); the opposite direction gives (100, 400) then
                        // (100, 0).
                        if (millingPoints[i].Y > MaxYlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else if ((millingPoints[i].X < MinXlimit && millingPoints[i + 1].X > MaxXlimit) || (millingPoints[i].X > MaxXlimit && millingPoints[i + 1].X < MinXlimit))
                    {
                        // Same treatment for a segment spanning both X limits; the MinX crossing
                        // comes first unless the segment starts right of MaxXlimit.
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(MinXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MinXlimit, panelMaxY + 100, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(MaxXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MaxXlimit, panelMaxY + 100, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        if (millingPoints[i].X > MaxXlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else if ((millingPoints[i].X < MinXlimit && millingPoints[i + 1].Y > MaxYlimit) || (millingPoints[i].Y > MaxYlimit && millingPoints[i + 1].X < MinXlimit))
                    {
                        // Corner case between the left limit and the top limit: one endpoint is
                        // left of MinXlimit and the other is above MaxYlimit. The MinX crossing is
                        // found first and the list is reversed when the segment starts above
                        // MaxYlimit.
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(MinXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MinXlimit, panelMaxY + 100, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(panelMinX - 100, MaxYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MaxYlimit, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        if (millingPoints[i].Y > MaxYlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else if ((millingPoints[i].X < MinXlimit && millingPoints[i + 1].Y < MinYlimit) || (millingPoints[i].Y < MinYlimit && millingPoints[i + 1].X < MinXlimit))
                    {
                        // Corner case between the left and bottom limits; the order is reversed
                        // when the segment starts below MinYlimit.
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(MinXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MinXlimit, panelMaxY + 100, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(panelMinX - 100, MinYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MinYlimit, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        if (millingPoints[i].Y < MinYlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else if ((millingPoints[i].X > MaxXlimit && millingPoints[i + 1].Y < MinYlimit) || (millingPoints[i].Y < MinYlimit && millingPoints[i + 1].X > MaxXlimit))
                    {
                        // Corner case between the right and bottom limits, ordered the same way as
                        // the left-bottom case.
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(MaxXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MaxXlimit, panelMaxY + 100, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(panelMinX - 100, MinYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MinYlimit, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        if (millingPoints[i].Y < MinYlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else if ((millingPoints[i].X > MaxXlimit && millingPoints[i + 1].Y > MaxYlimit) || (millingPoints[i].Y > MaxYlimit && millingPoints[i + 1].X > MaxXlimit))
                    {
                        // Corner case between the right and top limits; the order is reversed when
                        // the segment starts above MaxYlimit.
                        List<Vector3> pplist = new List<Vector3>();
                        outlines.Add(new Vector3(MaxXlimit, panelMinY - 100, 0));
                        outlines.Add(new Vector3(MaxXlimit, panelMaxY + 100, 0));
                        linePoints.Clear();
                        linePoints.Add(millingPoints[i]);
                        linePoints.Add(millingPoints[i + 1]);
                        var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo.Count > 0)
                        {
                            var point = geo[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }

                        outlines.Clear();
                        outlines.Add(new Vector3(panelMinX - 100, MaxYlimit, 0));
                        outlines.Add(new Vector3(panelMaxX + 100, MaxYlimit, 0));
                        var geo1 = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                        if (geo1.Count > 0)
                        {
                            var point = geo1[0].Item2;
                            pplist.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                        }
                        if (millingPoints[i].Y > MaxYlimit)
                        {
                            pplist.Reverse();
                        }
                        millingPoints1.AddRange(pplist);
                        isinPanel = true;
                    }
                    else
                    {
                        // Segments with no double crossing fall back to the single-crossing test
                        // of GetPointsInPanelRange, in the same MinY, MaxY, MinX, MaxX order.
                        if ((millingPoints[i].Y > MinYlimit && millingPoints[i + 1].Y < MinYlimit) || (millingPoints[i].Y < MinYlimit && millingPoints[i + 1].Y > MinYlimit))
                        {
                            hasJhuajie = true;
                            outlines.Add(new Vector3(panelMinX - 100, MinYlimit, 0));
                            outlines.Add(new Vector3(panelMaxX + 100, MinYlimit, 0));
                        }
                        else if ((millingPoints[i].Y > MaxYlimit && millingPoints[i + 1].Y < MaxYlimit) || (millingPoints[i].Y < MaxYlimit && millingPoints[i + 1].Y > MaxYlimit))
                        {
                            hasJhuajie = true;
                            outlines.Add(new Vector3(panelMinX - 100, MaxYlimit, 0));
                            outlines.Add(new Vector3(panelMaxX + 100, MaxYlimit, 0));
                        }
                        else if ((millingPoints[i].X > MinXlimit && millingPoints[i + 1].X < MinXlimit) || (millingPoints[i].X < MinXlimit && millingPoints[i + 1].X > MinXlimit))
                        {
                            hasJhuajie = true;
                            outlines.Add(new Vector3(MinXlimit, panelMinY - 100, 0));
                            outlines.Add(new Vector3(MinXlimit, panelMaxY + 100, 0));
                        }
                        else if ((millingPoints[i].X > MaxXlimit && millingPoints[i + 1].X < MaxXlimit) || (millingPoints[i].X < MaxXlimit && millingPoints[i + 1].X > MaxXlimit))
                        {
                            hasJhuajie = true;
                            outlines.Add(new Vector3(MaxXlimit, panelMinY - 100, 0));
                            outlines.Add(new Vector3(MaxXlimit, panelMaxY + 100, 0));
                        }

                        if (hasJhuajie)
                        {
                            linePoints.Clear();
                            linePoints.Add(millingPoints[i]);
                            linePoints.Add(millingPoints[i + 1]);
                            var geo = netMap.GeoMathUtil.LineIntersect(linePoints, outlines);
                            if (geo.Count > 0)
                            {
                                var point = geo[0].Item2;
                                millingPoints1.Add(new Vector3(point.X, point.Y, millingPoints[i].Z));
                                isinPanel = true;
                            }
                        }
                    }
                }

                // A point is counted only once: when it already passed the enlarged-box test or
                // produced a crossing, it is not tested again here.
                if (!isinPanel)
                {
                    if (millingPoints[i].Y >= panelMinY && millingPoints[i].Y <= panelMaxY && millingPoints[i].X >= panelMinX && millingPoints[i].X <= panelMaxX)
                    {
                        millingPoints1.Add(millingPoints[i]);
                    }
                }
            }
            return millingPoints1;
        }

        /// <summary>
        /// 获得点位加补偿
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="millingVertexstemp">铣削的边缘数据，整板则为整板轮廓，区域铣则为区域边缘</param>
        /// <param name="handleTool"></param>
        /// <param name="objCurFace"></param>
        /// <param name="objDepth">图形需要铣削深度大于设定单次铣削深度，开始分层处理，指定的分层铣削深度（除最后一层）</param>
        /// <param name="width">整板宽度，区域区宽度等</param>
        /// <param name="panelheight"></param>
        /// <param name="needUpDownCenter">部分需求不同，需求从左上角中心到外扩边缘，边缘时再让刀移动一圈</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetSpeedPointsForObjIn(GlobalProcessParamUtil paramStation, List<Vector3> millingVertexstemp, CTool handleTool, OperatePlaneFlags objCurFace, double objDepth, double width, double panelheight, bool needUpDownCenter = false)
        {
            // Produces a pocketing path for a region outline. The outline is first offset by the
            // tool radius, then stepped inward until nothing fits. The loops run innermost first,
            // followed by the outer contour, and the whole sequence is repeated once per depth
            // pass.
            var insuriToolDiameter = handleTool.Diameter;
            var toolNumber = handleTool.Number;
            var xlength = width;

            var clearedgeToolSafeDist = handleTool.SafeDist;//Cam工段已经计算了安全距离，铣槽自己应该不用此来算安全距离了，由此安全距离算理论上应该配置出射距离

            // Enumerable.Max and Min throw on an empty sequence, so millingVertexstemp must hold
            // at least one point. The box centre is used only for needUpDownCenter.
            var xmax = millingVertexstemp.Max(o => o.X);
            var ymin = millingVertexstemp.Min(o => o.Y);
            var xmin = millingVertexstemp.Min(o => o.X);
            var ymax = millingVertexstemp.Max(o => o.Y);
            var xCenter = (xmax + xmin) * 0.5;
            var yCenter = (ymin + ymax) * 0.5;
            var centerPoint = new Vector2(xCenter, yCenter);//中心点


            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> allrevisePoints = new List<List<MachiningSpeedPoint>>();

            //是否逆时针
            if (!GeoMathUtil.IsPolygonAntiClockWise(millingVertexstemp))
            {
                // This reverses the caller's list in place so the outline runs anticlockwise
                // before any offset is taken.
                millingVertexstemp.Reverse();
            }

            //如果问题调整铣完的状态，更改修正补偿值
            crc_t millCrcType = crc_t.NO_CRC;
            // Step between loops. Example: a diameter of 12 with SlotToolSpacing 2 gives 10.
            double oncecutlen = CommonPosUtil.GetCutLengthForDiameter(insuriToolDiameter, paramStation.SlotToolSpacing);
            double xwidth = 0;//板是宽度
            double totalyminAdd = 0;//数据第一层要数据的情况
            List<List<Vector3>> totalwaysRevise = new List<List<Vector3>>();
            // The first loop sits one tool radius from the outline. A result with one point or
            // fewer means the tool contour does not fit, which sends control to the DeviceHelper
            // branch.
            var polygonLine = GeoMathUtil.PoylinePtVsDoCrc(millingVertexstemp, millCrcType, insuriToolDiameter * 0.5);//这个就是点位了
            // Keeps the radius-offset contour so it can be appended after the inner loops as the
            // final pass.
            var firstPolygonLine = polygonLine;

            if (polygonLine.Count > 1)
            {
                // xlength becomes the width still uncut once the first contour is milled. Example:
                // a width of 100 with a 12 tool leaves 88.
                xlength = xlength - insuriToolDiameter;
                var perrevise = oncecutlen;
                // Caps the inward stepping at 100 loops even if the width bookkeeping never runs
                // out.
                int triesLeft = 100;
                List<Vector3> polygonCheck = new List<Vector3>();
                while (triesLeft > 0 && polygonLine.Count > 2 && xlength > -5e-05)
                {
                    triesLeft -= 1;
                    perrevise = oncecutlen;
                    // Each accepted loop is the base for the next call, and each successful step
                    // shrinks xlength by twice the step. Example from 88 with steps of 10: 68, 48,
                    // 28, 8.
                    polygonCheck = GeoMathUtil.PoylinePtVsDoCrc(polygonLine, millCrcType, perrevise);
                    if (polygonCheck.Count <= 1)
                    {
                        // When a full step no longer fits, one last step of just under half the
                        // remaining width is tried. Example: 8 left gives 3.999, leaving about
                        // 0.002. A remaining width of 0.004 or less gives no retry and ends the
                        // loop.
                        perrevise = xlength * 0.5 - 0.001;
                        if (perrevise > 0.001)
                        {
                            polygonCheck = GeoMathUtil.PoylinePtVsDoCrc(polygonLine, millCrcType, perrevise);
                        }
                    }
                    if (polygonCheck.Count <= 1)
                    {
                        break;
                    }
                    xlength -= perrevise * 2;
                    // A three-point loop whose ends coincide within 5e-05 is an out-and-back line,
                    // so the duplicate end point is dropped.
                    if (polygonCheck.Count == 3)
                    {
                        if (Vector3.Equals(polygonCheck[0], polygonCheck[polygonCheck.Count - 1], 5e-05))
                        {
                            polygonCheck.RemoveAt(polygonCheck.Count - 1);
                        }
                    }
                    polygonLine = polygonCheck;
                    totalwaysRevise.Add(polygonCheck);
                }

                // The outer contour points are built with the ganged flag set and speed 0, and are
                // kept apart so they can be added last.
                List<List<MachiningSpeedPoint>> allrevisePointsFirstLevel = new List<List<MachiningSpeedPoint>>();
                List<MachiningSpeedPoint> speedpointsEnd = new List<MachiningSpeedPoint>();
                firstPolygonLine.ForEach(p => speedpointsEnd.Add(new MachiningSpeedPoint(p, SpeedType.Machine, true, 0)));
                allrevisePointsFirstLevel.Add(speedpointsEnd);

                // After reversing, index 0 is the innermost loop, so cutting runs from the centre
                // outward.
                totalwaysRevise.Reverse();

                Vector3 positionClear = Vector3.NaN;
                if (totalwaysRevise.Count > 1)
                {
                    // The innermost loop is turned so that it ends at the point nearer the start
                    // of the next loop, which keeps the first link move short.
                    positionClear = totalwaysRevise[1][0];
                    Vector3 tempStartPoint = totalwaysRevise[0][0];
                    Vector3 tempEndPoint = totalwaysRevise[0][totalwaysRevise[0].Count - 1];
                    if (Vector3.Distance(positionClear, tempStartPoint) < Vector3.Distance(positionClear, tempEndPoint))
                    {
                        totalwaysRevise[0].Reverse();
                    }
                }

                for (int i = 1; i < totalwaysRevise.Count; i++)
                {
                    // Each later loop is turned so its start is the point nearer the previous
                    // loop's end. That end point is then inserted in front of the loop so the move
                    // between loops is written as an explicit point.
                    positionClear = totalwaysRevise[i - 1][totalwaysRevise[i - 1].Count - 1];
                    var sndList = totalwaysRevise[i];
                    Vector3 tempStartPoint = totalwaysRevise[i][0];
                    Vector3 tempEndPoint = totalwaysRevise[i][totalwaysRevise[i].Count - 1];
                    if (Vector3.Distance(positionClear, tempStartPoint) > Vector3.Distance(positionClear, tempEndPoint))
                    {
                        totalwaysRevise[i].Reverse();
                    }
                    totalwaysRevise[i].Insert(0, positionClear);
                }
                // All inner loops are flattened into one list, so the passes below treat them as
                // one continuous path.
                List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
                for (int i = 0; i < totalwaysRevise.Count; i++)
                {
                    totalwaysRevise[i].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.Machine)));
                }
                allrevisePoints.Add(speedpoints);

                // allrevisePointsFirstLevel holds only the outer contour. It is appended to the
                // end of the flattened list, not added as a separate list.
                for (int i = 0; i < allrevisePointsFirstLevel.Count; i++)
                {
                    if (allrevisePoints.Count > 0 && i == 0)
                    {
                        allrevisePoints[allrevisePoints.Count - 1].AddRange(allrevisePointsFirstLevel[i]);
                    }
                    else
                    {
                        allrevisePoints.Add(allrevisePointsFirstLevel[i]);
                    }

                }
            }
            else
            {
                // Fallback when the tool-radius contour failed: DeviceHelper is asked for a path
                // inside the outline, and an empty answer means no path exists for this tool
                // diameter.
                polygonLine.Clear();
                List<Vector3> polygonCheckInfo = new List<Vector3>();//检查坐标
                DeviceHelper.GetDistanceXYAndMaxMinInner(paramStation, millingVertexstemp, polygonCheckInfo, insuriToolDiameter, ref totalyminAdd, ref xwidth);
                if (polygonCheckInfo.Count > 0)
                {//内部还有图形
                    totalwaysRevise.Add(polygonCheckInfo);
                }
                else
                {
                    // Raised when the region offers no usable path for this tool diameter.
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);//铣削直径过大在本区域中没有适合工步
                }
                List<MachiningSpeedPoint> speedpoints = new List<MachiningSpeedPoint>();
                for (int i = 0; i < totalwaysRevise.Count; i++)
                {
                    totalwaysRevise[i].ForEach(p => speedpoints.Add(new MachiningSpeedPoint(p, SpeedType.Machine)));
                }
                allrevisePoints.Add(speedpoints);
            }
            // A depth setting of 0 or less becomes 1000, which is a single pass for any objDepth
            // up to 1000.
            var perCutDepth = GetCutDepthForTool(handleTool, paramStation);
            if (perCutDepth <= 0)
            {
                perCutDepth = 1000;
            }
            // Cumulative depth across the passes below; like GetPosListForLevelDepth, the last
            // pass is clamped to objDepth.
            double cutDepthTemp = 0;

            {
                //图形化界线修边
                var passCount = (int)Math.Ceiling(objDepth / perCutDepth);
                // Example: objDepth 12 with 5 per pass gives Ceiling(2.4) = 3 passes, at 5, 10 and
                // 12. A depth of 0 or less gives no passes and an empty result.
                for (int i = 0; i < passCount; i++)
                {
                    cutDepthTemp += perCutDepth;
                    if (cutDepthTemp > objDepth)
                    {
                        cutDepthTemp = objDepth;
                    }
                    Vector3 zCoor;
                    Vector3 zSafeCoor;
                    // Bottom-face Z counts down from panelheight; other faces use the depth
                    // directly, matching GetPosListForLevelDepth.
                    if (objCurFace == OperatePlaneFlags.Bottom)
                    {
                        zCoor = new Vector3(0, 0, panelheight - cutDepthTemp);
                        zSafeCoor = new Vector3(0, 0, panelheight + handleTool.SafeDist);
                    }
                    else
                    {
                        zCoor = new Vector3(0, 0, cutDepthTemp);
                        zSafeCoor = new Vector3(0, 0, -handleTool.SafeDist);
                    }

                    //数据整合修正量转换在世界坐标系
                    for (int c = 0; c < allrevisePoints.Count; c++)
                    {
                        // Only X and Y of each loop point are kept and Z comes from the pass.
                        // Every point is written with the ganged flag set and speed 0, while its
                        // SpeedType is kept.
                        allrevisePoints[c].ForEach(p => machinePositions.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, 0)));
                    }
                }
            }


            // Adds the outline's bounding-box centre as the first and last point, at the first and
            // last pass depths. This relies on at least one pass having been written, because it
            // reads machinePositions[0].
            if (needUpDownCenter)
            {
                machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(xCenter, yCenter, machinePositions[0].Point.Z), SpeedType.Machine, false, 0));
                machinePositions.Add(new MachiningSpeedPoint(new Vector3(xCenter, yCenter, machinePositions[machinePositions.Count - 1].Point.Z), SpeedType.Machine, false, 0));
            }
            return machinePositions;
        }

        /// <summary>
        /// 合并两个点位集合
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="paramStation"></param>
        /// <param name="objCurFace"></param>
        /// <param name="handleTool"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelheight"></param>
        /// <param name="mergeStyle">===0==参考小的配置，补偿无考虑====1====参考最大补偿====</param>
        public static void MergeMchinePosintsFromList(List<MachiningSpeedPoint> list1, List<MachiningSpeedPoint> list2, GlobalProcessParamUtil paramStation, OperatePlaneFlags objCurFace, CTool handleTool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelheight, int mergeStyle = 0)
        {
            // Nothing to join; list1 is left as it is.
            if (list2 == null || list2.Count == 0)
            {
                return;
            }
            // When list1 is empty, list2's points are added as they are. In the main path below
            // they are rebuilt with the ganged flag set.
            if (list1.Count == 0)
            {
                list1.AddRange(list2);
                return;
            }
            // Retract height for lifted moves: above the panel by SafeDist for the Bottom face,
            // and at -SafeDist on the other side of Z zero for other faces.
            Vector3 zUpSafeCoor;
            if (objCurFace == OperatePlaneFlags.Bottom)
            {
                zUpSafeCoor = new Vector3(0, 0, panelheight + handleTool.SafeDist);
            }
            else
            {
                zUpSafeCoor = new Vector3(0, 0, -handleTool.SafeDist);
            }
            // Clearance outside a panel edge used for both exit and entry points.
            var cutSidePreAvoidHandleDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);
            var hanleToolDiameter = handleTool.Diameter;

            // Only list1's last point and list2's first point are examined; the rest of both lists
            // is not changed by the link logic.
            var list1TempEndpos = list1[list1.Count - 1].Point;
            var list2TempStartpos = list2[0].Point;
            var list2ctype = list2[0].SpeedType;
            // No link is built when both points share X and Y and list2 starts at the same depth
            // or deeper. For Bottom that means the end Z is at least the start Z; for Top it is at
            // most. For faces other than Bottom and Top this never holds, so the link logic always
            // runs.
            if (!(list1TempEndpos.X == list2TempStartpos.X && list1TempEndpos.Y == list2TempStartpos.Y
                && ((objCurFace == OperatePlaneFlags.Bottom && list1TempEndpos.Z >= list2TempStartpos.Z)
                || (objCurFace == OperatePlaneFlags.Top && list1TempEndpos.Z <= list2TempStartpos.Z))))
            {
                //如果在工件内部，则需要退回到工件外部，寻找最快途径
                if (!(list1TempEndpos.X < panelMinX - cutSidePreAvoidHandleDistance && list2TempStartpos.X < panelMinX - cutSidePreAvoidHandleDistance))
                {
                    // These nested tests skip the link when both points already lie beyond the
                    // clearance on the same side outside the panel, since a direct move there
                    // stays clear of the panel.
                    if (!(list1TempEndpos.X > panelMaxX + cutSidePreAvoidHandleDistance && list2TempStartpos.X > panelMaxX + cutSidePreAvoidHandleDistance))
                    {
                        if (!(list1TempEndpos.Y < panelMinY - cutSidePreAvoidHandleDistance && list2TempStartpos.Y < panelMinY - cutSidePreAvoidHandleDistance))
                        {
                            if (!(list1TempEndpos.Y > panelMaxY + cutSidePreAvoidHandleDistance && list2TempStartpos.Y > panelMaxY + cutSidePreAvoidHandleDistance))
                            {
                                // With mergeStyle 0 a link is always built here. With mergeStyle 1
                                // the link is skipped only when both points lie on the same edge
                                // within 5e-05, are closer than one tool diameter, and share Z
                                // within 5e-05.
                                if (mergeStyle != 1 || !((list1TempEndpos.X < panelMinX + 5e-05 && list2TempStartpos.X < panelMinX + 5e-05) ||
                                    (list1TempEndpos.X > panelMaxX - 5e-05 && list2TempStartpos.X > panelMaxX - 5e-05) ||
                                    (list1TempEndpos.Y < panelMinY + 5e-05 && list2TempStartpos.Y < panelMinY + 5e-05) ||
                                    (list1TempEndpos.Y > panelMaxY - 5e-05 && list2TempStartpos.Y > panelMaxY - 5e-05)) ||
                                    (!(Vector3.Distance(list1TempEndpos, list2TempStartpos) < hanleToolDiameter && MathHelper.IsEqual(list1TempEndpos.Z, list2TempStartpos.Z, 5e-05))))
                                {
                                    // The exit point starts at list1's end and is pushed out
                                    // through the side chosen by GetFacePosBesidePanel, but only
                                    // when that side's bound test also holds.
                                    var bottom1 = list1TempEndpos;
                                    // An end point more than 0.1 inside every edge returns None,
                                    // matches no branch below and raises ToolsUpPositionError.
                                    var curSide1 = GetFacePosBesidePanel(new Vector2(bottom1.X, bottom1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);

                                    if (bottom1.X > panelMaxX - 0.1 && curSide1 == OperatePlaneFlags.Right)
                                    {
                                        if (bottom1.X < panelMaxX + cutSidePreAvoidHandleDistance)
                                        {
                                            bottom1.X = panelMaxX + cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (bottom1.Y > panelMaxY - 0.1 && curSide1 == OperatePlaneFlags.Back)
                                    {
                                        if (bottom1.Y < panelMaxY + cutSidePreAvoidHandleDistance)
                                        {
                                            bottom1.Y = panelMaxY + cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (bottom1.X < panelMinX + 0.1 && curSide1 == OperatePlaneFlags.Left)
                                    {
                                        if (bottom1.X > panelMinX - cutSidePreAvoidHandleDistance)
                                        {
                                            bottom1.X = panelMinX - cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (bottom1.Y < panelMinY + 0.1 && curSide1 == OperatePlaneFlags.Front)
                                    {
                                        if (bottom1.Y > panelMinY - cutSidePreAvoidHandleDistance)
                                        {
                                            bottom1.Y = panelMinY - cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else
                                    {
                                        throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsUpPositionError", string.Empty);
                                    }
                                    // The exit point is added only if it moved; its Z stays at the
                                    // cutting depth.
                                    if (bottom1 != list1TempEndpos)
                                    {
                                        list1.Add(new MachiningSpeedPoint(new Vector3(bottom1.X, bottom1.Y, bottom1.Z), SpeedType.Machine));
                                    }

                                    // The entry point is pushed out through the first side
                                    // matching in the order Right, Back, Left, Front, without
                                    // asking for the nearest side. A start point deep inside the
                                    // panel also raises ToolsUpPositionError.
                                    var aimBottom1 = list2TempStartpos;
                                    if (aimBottom1.X > panelMaxX - 0.1)
                                    {
                                        if (aimBottom1.X < panelMaxX + cutSidePreAvoidHandleDistance)
                                        {
                                            aimBottom1.X = panelMaxX + cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (aimBottom1.Y > panelMaxY - 0.1)
                                    {
                                        if (aimBottom1.Y < panelMaxY + cutSidePreAvoidHandleDistance)
                                        {
                                            aimBottom1.Y = panelMaxY + cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (aimBottom1.X < panelMinX + 0.1)
                                    {
                                        if (aimBottom1.X > panelMinX - cutSidePreAvoidHandleDistance)
                                        {
                                            aimBottom1.X = panelMinX - cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else if (aimBottom1.Y < panelMinY + 0.1)
                                    {
                                        if (aimBottom1.Y > panelMinY - cutSidePreAvoidHandleDistance)
                                        {
                                            aimBottom1.Y = panelMinY - cutSidePreAvoidHandleDistance;
                                        }
                                    }
                                    else
                                    {
                                        throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsUpPositionError", string.Empty);
                                    }


                                    // Compares the sides of the pushed exit and entry points to
                                    // choose between a lifted move and a move along the edge.
                                    var aimSide1 = GetFacePosBesidePanel(new Vector2(bottom1.X, bottom1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);
                                    var aimSide2 = GetFacePosBesidePanel(new Vector2(aimBottom1.X, aimBottom1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);

                                    // Different sides, or an exit with no side, lift to retract
                                    // height at the exit, cross at that height, and come down at
                                    // the entry if it moved. The entry points are of type Up, and
                                    // the final descent is of type Machine.
                                    if (aimSide1 != aimSide2 || aimSide1 == OperatePlaneFlags.None || aimSide1 == OperatePlaneFlags.None)
                                    {
                                        list1.Add(new MachiningSpeedPoint(new Vector3(bottom1.X, bottom1.Y, 0) + zUpSafeCoor, SpeedType.Up));
                                        list1.Add(new MachiningSpeedPoint(new Vector3(aimBottom1.X, aimBottom1.Y, 0) + zUpSafeCoor, SpeedType.Up));

                                        if (aimBottom1 != list2TempStartpos)
                                        {
                                            list1.Add(new MachiningSpeedPoint(new Vector3(aimBottom1.X, aimBottom1.Y, aimBottom1.Z), SpeedType.Machine));
                                        }
                                    }
                                    else
                                    {
                                        // Same side: a single Up-type point at the entry XY but at
                                        // the exit's Z, so the tool travels along that edge
                                        // outside the panel at cutting depth. Example with
                                        // panelMaxX 600 and clearance 5: an end at (600, 200) and
                                        // a start at (600, 300) give points (605, 200) and then
                                        // (605, 300).
                                        list1.Add(new MachiningSpeedPoint(new Vector3(aimBottom1.X, aimBottom1.Y, bottom1.Z), SpeedType.Up));
                                    }
                                }

                            }
                        }

                    }
                }
            }
            // list2 is copied point by point after any link points, with the ganged flag forced on
            // and speed type and milling speed kept.
            list2.ForEach(p => list1.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, p.Point.Z), p.SpeedType, true, p.MillingSpeed)));
        }


        /// <summary>
        /// 合并两个点位集合。
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="paramStation"></param>
        /// <param name="objCurFace"></param>
        /// <param name="handleTool"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelheight"></param>
        public static void MergeMchinePosintsForVerticalTool(List<MachiningSpeedPoint> list1, List<MachiningSpeedPoint> list2, GlobalProcessParamUtil paramStation, OperatePlaneFlags objCurFace, CTool handleTool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelheight)
        {
            // Empty or null list2 and empty list1 are handled as in MergeMchinePosintsFromList,
            // with list2 copied unchanged in the second case.
            if (list2 == null || list2.Count == 0)
            {
                return;
            }
            if (list1.Count == 0)
            {
                list1.AddRange(list2);
                return;
            }
            // Retract height uses the same rule as MergeMchinePosintsFromList.
            Vector3 zUpSafeCoor;
            if (objCurFace == OperatePlaneFlags.Bottom)
            {
                zUpSafeCoor = new Vector3(0, 0, panelheight + handleTool.SafeDist);
            }
            else
            {
                zUpSafeCoor = new Vector3(0, 0, -handleTool.SafeDist);
            }
            var cutSidePreAvoidHandleDistance = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);
            var hanleToolDiameter = handleTool.Diameter;

            var list1TempEndpos = list1[list1.Count - 1].Point;
            var list2TempStartpos = list2[0].Point;
            var list2ctype = list2[0].SpeedType;
            // This test and the next together skip the link whenever both points share X and Y on
            // Top or Bottom, whether list2 starts deeper or shallower.
            if (!(list1TempEndpos.X == list2TempStartpos.X && list1TempEndpos.Y == list2TempStartpos.Y
                && ((objCurFace == OperatePlaneFlags.Bottom && list1TempEndpos.Z >= list2TempStartpos.Z)
                || (objCurFace == OperatePlaneFlags.Top && list1TempEndpos.Z <= list2TempStartpos.Z))))
            {
                if (!(list1TempEndpos.X == list2TempStartpos.X && list1TempEndpos.Y == list2TempStartpos.Y && ((objCurFace == OperatePlaneFlags.Bottom && list1TempEndpos.Z < list2TempStartpos.Z) || (objCurFace == OperatePlaneFlags.Top && list1TempEndpos.Z > list2TempStartpos.Z))))
                {
                    // As in the other merge, the link is skipped when both points are already
                    // beyond the clearance on the same side outside the panel.
                    if (!(list1TempEndpos.X < panelMinX - cutSidePreAvoidHandleDistance && list2TempStartpos.X < panelMinX - cutSidePreAvoidHandleDistance))
                    {
                        if (!(list1TempEndpos.X > panelMaxX + cutSidePreAvoidHandleDistance && list2TempStartpos.X > panelMaxX + cutSidePreAvoidHandleDistance))
                        {
                            if (!(list1TempEndpos.Y < panelMinY - cutSidePreAvoidHandleDistance && list2TempStartpos.Y < panelMinY - cutSidePreAvoidHandleDistance))
                            {
                                if (!(list1TempEndpos.Y > panelMaxY + cutSidePreAvoidHandleDistance && list2TempStartpos.Y > panelMaxY + cutSidePreAvoidHandleDistance))
                                {
                                    //边部立铣刀不用面外回退到面内，直接让刀补去补偿，垂直从上往下到指定深度点位
                                    if (!((list1TempEndpos.X < panelMinX + 5e-05 && list2TempStartpos.X < panelMinX + 5e-05) ||
                                    (list1TempEndpos.X > panelMaxX - 5e-05 && list2TempStartpos.X > panelMaxX - 5e-05) ||
                                    (list1TempEndpos.Y < panelMinY + 5e-05 && list2TempStartpos.Y < panelMinY + 5e-05) ||
                                    (list1TempEndpos.Y > panelMaxY - 5e-05 && list2TempStartpos.Y > panelMaxY - 5e-05)) ||
                                    (!(Vector3.Distance(list1TempEndpos, list2TempStartpos) < hanleToolDiameter && MathHelper.IsEqual(list1TempEndpos.Z, list2TempStartpos.Z, 5e-05))))
                                    {
                                        // Unlike MergeMchinePosintsFromList there is no
                                        // mergeStyle: a link is built unless the two points lie on
                                        // one edge, within one diameter and at equal Z.
                                        var bottom1 = list1TempEndpos;
                                        var bottom2 = list2TempStartpos;//需要补偿一下坐标
                                        var side1 = GetFacePosBesidePanel(new Vector2(bottom1.X, bottom1.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);
                                        var side2 = GetFacePosBesidePanel(new Vector2(bottom2.X, bottom2.Y), panelMaxX, panelMinX, panelMaxY, panelMinY);

                                        // Both points beside the same side: each is pushed out by
                                        // the clearance and joined at cutting depth with no lift.
                                        // No exception is raised here for a point inside the
                                        // panel.
                                        if (side1 == side2 && side1 != OperatePlaneFlags.None)
                                        {
                                            if (bottom1.X > panelMaxX - 0.1 && side1 == OperatePlaneFlags.Right)
                                            {
                                                if (bottom1.X < panelMaxX + cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom1.X = panelMaxX + cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom1.Y > panelMaxY - 0.1 && side1 == OperatePlaneFlags.Back)
                                            {
                                                if (bottom1.Y < panelMaxY + cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom1.Y = panelMaxY + cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom1.X < panelMinX + 0.1 && side1 == OperatePlaneFlags.Left)
                                            {
                                                if (bottom1.X > panelMinX - cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom1.X = panelMinX - cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom1.Y < panelMinY + 0.1 && side1 == OperatePlaneFlags.Front)
                                            {
                                                if (bottom1.Y > panelMinY - cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom1.Y = panelMinY - cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            // The entry point uses the fixed side order Right,
                                            // Back, Left, Front, like the entry point in the other
                                            // merge.
                                            if (bottom2.X > panelMaxX - 0.1)
                                            {
                                                if (bottom2.X < panelMaxX + cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom2.X = panelMaxX + cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom2.Y > panelMaxY - 0.1)
                                            {
                                                if (bottom2.Y < panelMaxY + cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom2.Y = panelMaxY + cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom2.X < panelMinX + 0.1)
                                            {
                                                if (bottom2.X > panelMinX - cutSidePreAvoidHandleDistance)
                                                {
                                                    bottom2.X = panelMinX - cutSidePreAvoidHandleDistance;
                                                }
                                            }
                                            else if (bottom2.Y < panelMinY + 0.1 && bottom2.Y > panelMinY - cutSidePreAvoidHandleDistance)
                                            {
                                                // Front is tested and moved in one condition; the
                                                // effect matches the other sides' two-step form.
                                                bottom2.Y = panelMinY - cutSidePreAvoidHandleDistance;
                                            }


                                            // Exit and entry points are each added only if they
                                            // were moved, as Machine moves at their own depth.
                                            if (bottom1 != list1TempEndpos)
                                            {
                                                list1.Add(new MachiningSpeedPoint(new Vector3(bottom1.X, bottom1.Y, bottom1.Z), SpeedType.Machine));
                                            }

                                            if (bottom2 != list2TempStartpos)
                                            {
                                                list1.Add(new MachiningSpeedPoint(new Vector3(bottom2.X, bottom2.Y, bottom2.Z), SpeedType.Machine));
                                            }
                                        }
                                        else
                                        {
                                            // Different sides or no side: the tool lifts at
                                            // list1's end XY and comes over list2's start XY.
                                            // Neither point was pushed out in this branch, so the
                                            // lift happens at the original positions.
                                            list1.Add(new MachiningSpeedPoint(new Vector3(bottom1.X, bottom1.Y, 0) + zUpSafeCoor, SpeedType.Up));

                                            list1.Add(new MachiningSpeedPoint(new Vector3(bottom2.X, bottom2.Y, 0) + zUpSafeCoor, SpeedType.Up));
                                        }
                                    }

                                }
                            }

                        }
                    }
                }

            }
            // list2 is appended with the ganged flag forced on, as in the other merge.
            list2.ForEach(p => list1.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, p.Point.Z), p.SpeedType, true, p.MillingSpeed)));


        }

        /// <summary>
        /// 获得铣削残余材料的理论切削最大长度
        /// </summary>
        /// <param name="diameter"></param>
        /// <param name="ignorelen"></param>
        /// <returns></returns>
        public static double GetCutLengthForDiameter(double diameter, double ignorelen, bool isForRecCrc = false)
        {
            // Example: a diameter of 12 with ignorelen 2 gives 10. An ignorelen of 12 or more
            // would leave 0 or less, so the full diameter of 12 is used instead.
            var oncecutlen = (diameter - ignorelen); //理想中通过直径获取铣削长度，忽略长度亦可
            if (oncecutlen <= 0)
            {
                oncecutlen = diameter;
            }
            // For rectangle pockets the step is capped at diameter/2 × (1 + 1/√2), about 0.854 ×
            // diameter. A 12 tool is capped at about 10.24, so a step of 10 stays and a step of 12
            // drops to 10.24.
            if (isForRecCrc)
            {
                var diamSizeMargin = diameter / 2 * (1 + 1 / Math.Sqrt(2));//正方形半径实际是对角线，比半径大两倍直径哦
                if (oncecutlen > diamSizeMargin)
                {
                    oncecutlen = diamSizeMargin;
                }
            }
            return oncecutlen;
        }

        /// <summary>
        /// 后处理人机交互设置数据中，工步单次配置数据
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="isSide"></param>
        /// <param name="isSinglePaw"></param>
        /// <param name="advanceSettingEnble"></param>
        /// <param name="advanceSetting"></param>
        /// <returns></returns>
        public static double GetCutDepthForTool(CTool tool, GlobalProcessParamUtil paramStation, bool isSide = false, bool isSinglePaw = false, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null)
        {
            //首先关联的刀具的单次优先（单件高级优先余次），关联加工模板优先配置，否则，使用默认
            if (advanceSettingEnble)
            {
                // Advanced settings win only when the flag is set, an entity is given, and its
                // value is positive; otherwise the lookup falls through.
                if (advanceSetting != null)
                {
                    if (advanceSetting.SingleMaxMachingDepth > 0)
                    {
                        return advanceSetting.SingleMaxMachingDepth;
                    }
                }
            }
            // A positive per-tool value returns at once, before the station settings are read.
            if (tool.SingleMaxMachingDepth > 0)
            {
                return tool.SingleMaxMachingDepth;
            }

            // Station values are chosen by two switches: side or face, and single-clamp or normal.
            // The single-clamp pair replaces the normal pair when isSinglePaw is set.
            var cutPreDepth = isSide ? paramStation.PerCutDepthForSide : paramStation.PerCutDepth;
            if (isSinglePaw)
            {
                cutPreDepth = isSide ? paramStation.SingleClampPerCutDepthForSide : paramStation.SingleClampPerCutDepth;
            }
            // Forming tools get 1000, which acts as a single pass for ordinary depths.
            if (tool.IsFormingTool)
            {
                cutPreDepth = 1000;
            }


            // A positive entry in the per-tool-number table overrides the station value and the
            // forming-tool value, but not the two early returns above.
            if (paramStation.ToolsMaxDepthSingleTimeDic.ContainsKey(tool.Number))
            {
                if (paramStation.ToolsMaxDepthSingleTimeDic[tool.Number] > 0)
                {
                    cutPreDepth = paramStation.ToolsMaxDepthSingleTimeDic[tool.Number];
                }
            }
            // The result can be 0 or negative if the station is set that way; callers in this
            // class treat such values as one pass.
            return cutPreDepth;
        }
        /// <summary>
        /// 此方法慎用==常见单次铣削配置
        /// </summary>
        /// <param name="perCutDepth"></param>
        /// <param name="tool">高级配置其他常见的非后处理人机交互配置</param>
        /// <param name="paramStation"></param>
        /// <param name="isSide"></param>
        /// <param name="isSinglePaw"></param>
        /// <returns></returns>
        public static double GetCutDepthBySetPerCutDepth(double perCutDepth, CTool tool, GlobalProcessParamUtil paramStation, bool isSide = false, bool isSinglePaw = false)
        {
            // A positive explicit depth is returned as is. Otherwise the tool and station are
            // consulted without advanced settings.
            if (perCutDepth > 0)
            {
                return perCutDepth;
            }
            return GetCutDepthForTool(tool, paramStation, isSide, isSinglePaw);
        }

        /// <summary>
        /// 获得出射点或者安全距离的坐标
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="objCurFace"></param>
        /// <param name="nearLen"></param>
        public static Vector3 GetPointNearPanel(Vector3 pos, OperatePlaneFlags objCurFace, double nearLen)
        {
            // Moves the point inward from the named face by nearLen: Front adds to Y, Back
            // subtracts from Y, Left adds to X, Right subtracts from X. Example: Front with
            // nearLen 5 turns (100, 0) into (100, 5). Any other face leaves the point unchanged,
            // and a negative nearLen moves it outward.
            Vector3 machineOutputPosition = pos;
            if (objCurFace == OperatePlaneFlags.Front)
            {
                machineOutputPosition.Y += nearLen;
            }
            else if (objCurFace == OperatePlaneFlags.Back)
            {
                machineOutputPosition.Y -= nearLen;
            }
            else if (objCurFace == OperatePlaneFlags.Left)
            {
                machineOutputPosition.X += nearLen;
            }
            else if (objCurFace == OperatePlaneFlags.Right)
            {
                machineOutputPosition.X -= nearLen;
            }
            return machineOutputPosition;
        }

        /// <summary>
        /// 获得铣削方向
        /// </summary>
        /// <param name="handleTool"></param>
        /// <param name="paramStation"></param>
        /// <param name="clearEdgeDirection"></param>
        /// <returns></returns>
        public static int GetMachineDirectionForHandleSide(CTool handleTool, GlobalProcessParamUtil paramStation, int clearEdgeDirection = 0)
        {
            // A non-zero explicit direction wins.
            if (clearEdgeDirection != 0)
            {
                return clearEdgeDirection;
            }
            // Otherwise the tool's own MillDirection is used, and a tool value of 0 falls back to
            // the station's HandleHasAvoidChipClock.
            return handleTool.MillDirection == 0 ? paramStation.HandleHasAvoidChipClock : handleTool.MillDirection;
        }

        /// <summary>
        /// Returns machingDirection as given; the tool and station are not read, so the default 0
        /// comes back as 0.
        /// </summary>
        public static int GetMachineDirectionForHandle(CTool handleTool, GlobalProcessParamUtil paramStation, int machingDirection = 0)
        {
            return machingDirection;
        }

        /// <summary>
        /// adhoc获得整板边四边形高度部分，科学运算兼容48版
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetShowVetexForOblique(OperatePlaneFlags direction, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight)
        {
            // Builds a closed five-vertex rectangle of width panelHeight along the inside of the
            // named side, with its first vertex repeated at the end. Any other direction returns
            // an empty list.
            List<LwPolylineVertex> vexList = new List<LwPolylineVertex>();

            // Example: Left with panelMinX 0 and panelHeight 18 gives a strip from X 0 to 18
            // spanning the full Y range.
            if (direction == OperatePlaneFlags.Left)
            {
                vexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));//__上面两点
                vexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
                vexList.Add(new LwPolylineVertex(panelMinX + panelHeight, panelMinY));//中间两点
                vexList.Add(new LwPolylineVertex(panelMinX + panelHeight, panelMaxY));
                vexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));//下面两点
            }
            else if (direction == OperatePlaneFlags.Right)
            {
                vexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMinY));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMinY));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY));
                vexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMaxY));
                vexList.Add(new LwPolylineVertex(panelMaxX - panelHeight, panelMinY));
            }
            else if (direction == OperatePlaneFlags.Front)
            {
                vexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMinY));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMinY + panelHeight));
                vexList.Add(new LwPolylineVertex(panelMinX, panelMinY + panelHeight));
                vexList.Add(new LwPolylineVertex(panelMinX, panelMinY));
            }
            else if (direction == OperatePlaneFlags.Back)
            {
                vexList.Add(new LwPolylineVertex(panelMinX, panelMaxY - panelHeight));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY - panelHeight));
                vexList.Add(new LwPolylineVertex(panelMaxX, panelMaxY));
                vexList.Add(new LwPolylineVertex(panelMinX, panelMaxY));
                vexList.Add(new LwPolylineVertex(panelMinX, panelMaxY - panelHeight));
            }
            // The Right, Front and Back strips follow the same pattern, inset from panelMaxX,
            // panelMinY and panelMaxY respectively.
            return vexList;
        }

        /// <summary>
        /// 获得每一块整板斜面数据处理
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="obliquePlane"></param>
        /// <param name="machineDirection"></param>
        /// <param name="machingSpeed"></param>
        /// <param name="feedSpeed"></param>
        /// <param name="tool"></param>
        /// <param name="panelSimple"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetObliqueFaceMachiningPoints(OperatePlaneFlags direction, OperatePlaneFlags obliquePlane, int machineDirection, double machingSpeed, double feedSpeed, CTool tool, PanelSimpleForRotate panelSimple, GlobalProcessParamUtil paramStation)
        {
            // Builds bevel passes along one panel edge. Each pass is a rectangle loop path in the
            // plane at a given depth from the edge, mapped into 3D, with an approach point before
            // it and a leave point after it. When obliquePlane is None the result is empty.
            List<MachiningSpeedPoint> obliqueMachingPosition = new List<MachiningSpeedPoint>();
            var toolradius1 = tool.Diameter / 2d;

            Vector3 startPostion = Vector3.Zero;
            // obliqueLen is the bevel's slanted length. Example: a thickness of 18 gives 18 × √2 ≈
            // 25.46.
            var obliqueLen = panelSimple.Thickness;
            if (obliquePlane != OperatePlaneFlags.None)
            {
                //斜边算迭代长度--斜面其实只有打底的，但是没有拐点边
                obliqueLen = obliqueLen * Math.Sqrt(2);
            }
            // Depth of the bevel into the edge. Example: 18 / √2 ≈ 12.73. Approach and leave
            // points sit this far plus SafeDist outside the edge.
            var thickness = panelSimple.Thickness / Math.Sqrt(2);
            if (direction == OperatePlaneFlags.Front)
            {
                startPostion = new Vector3(0, -(thickness + tool.SafeDist), 0);//Front时，Y轴负方向
            }
            else if (direction == OperatePlaneFlags.Back)
            {
                startPostion = new Vector3(0, thickness + tool.SafeDist, 0);//Bcak，Y轴正方向
            }
            else if (direction == OperatePlaneFlags.Left)
            {
                startPostion = new Vector3(-(thickness + tool.SafeDist), 0, 0);//Left，X轴负方向
            }
            else if (direction == OperatePlaneFlags.Right)
            {
                startPostion = new Vector3(thickness + tool.SafeDist, 0, 0);//Right,X轴正方向
            }

            var machinedirection = machineDirection;
            // Back and Left flip the direction: 1 becomes 2, and any other value becomes 1.
            if (direction == OperatePlaneFlags.Back || direction == OperatePlaneFlags.Left)
            {
                machinedirection = (machineDirection == 1) ? 2 : 1;//反方向则加工方向刚好相反
            }

            Vector2 dotOfLine;//圆心点（左右aa面的情况）
            dotOfLine = Vector2.Zero;
            double platelen = 0;
            if (direction == OperatePlaneFlags.Left || direction == OperatePlaneFlags.Right)
            {
                // The 2D loop plane has its first axis along the edge, centred on the edge's
                // midpoint, and its second axis centred on half the slanted length.
                dotOfLine = new Vector2((panelSimple.MaxY + panelSimple.MinY) * 0.5, obliqueLen * 0.5);
                // The loop length adds one diameter to the edge length. In the thin case of
                // GetInnerRectangleMachiningPoints each end is inset by one radius, so the line
                // runs from exactly MinY to MaxY.
                platelen = panelSimple.MaxY - panelSimple.MinY + tool.Diameter;
            }
            else if (direction == OperatePlaneFlags.Front || direction == OperatePlaneFlags.Back)
            {
                dotOfLine = new Vector2((panelSimple.MaxX + panelSimple.MinX) * 0.5, obliqueLen * 0.5);
                platelen = panelSimple.MaxX - panelSimple.MinX + tool.Diameter;
            }

            // The side-machining depth setting is used, and 0 or less becomes 1000.
            var iteratedepth = GetCutDepthBySetPerCutDepth(0, tool, paramStation, true);
            if (iteratedepth <= 0)
            {
                iteratedepth = 1000;
            }
            double blockdepthTemp = 0;//块的深度

            if (obliquePlane != OperatePlaneFlags.None)
            {
                List<Vector2> twodot = new List<Vector2>();
                List<MachiningSpeedPoint> childMachinePositions = new List<MachiningSpeedPoint>();
                // Depth grows by iteratedepth until it reaches the bevel depth, with the last
                // block clamped. Example: 12.73 deep with 5 per step gives blocks at 5, 10 and
                // 12.73.
                while (blockdepthTemp < thickness - 5e-05)
                {
                    blockdepthTemp += iteratedepth;
                    if (blockdepthTemp > thickness)
                    {
                        blockdepthTemp = thickness;
                    }
                    twodot.Clear();//创建图形，获得向量点集合
                    // The rectangle width is twice the block depth, so the widths in the example
                    // are 10, 20 and about 25.46. The outer loop comes first and canCutOut is on.
                    var doubleBlockVec = GetInnerRectangleMachiningPoints(platelen, blockdepthTemp * 2, 0, 0, dotOfLine, tool, paramStation, false, true);//每次深度是薄板的2倍深度，必须的
                    for (int i = 0; i < doubleBlockVec.Count; i++)
                    {
                        // For any direction other than 1, each loop is run backwards.
                        if (!machinedirection.Equals(1))
                        {
                            doubleBlockVec[i].Reverse();
                        }
                        twodot.AddRange(doubleBlockVec[i]);
                    }

                    // The first 2D coordinate runs along the edge, the second becomes Z, and the
                    // third coordinate is the edge position moved inward by the block depth.
                    if (direction == OperatePlaneFlags.Front)
                    {
                        twodot.ForEach(p => childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MinY + blockdepthTemp, p.Y), SpeedType.Machine, false, machingSpeed)));
                    }
                    else if (direction == OperatePlaneFlags.Back)
                    {
                        twodot.ForEach(p => childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(p.X, panelSimple.MaxY - blockdepthTemp, p.Y), SpeedType.Machine, false, machingSpeed)));
                    }
                    else if (direction == OperatePlaneFlags.Left)
                    {
                        twodot.ForEach(p => childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MinX + blockdepthTemp, p.X, p.Y), SpeedType.Machine, false, machingSpeed)));
                    }
                    else if (direction == OperatePlaneFlags.Right)
                    {
                        twodot.ForEach(p => childMachinePositions.Add(new MachiningSpeedPoint(new Vector3(panelSimple.MaxX - blockdepthTemp, p.X, p.Y), SpeedType.Machine, false, machingSpeed)));
                    }
                }
                // The first cutting point takes feedSpeed. This relies on at least one point
                // having been produced, because it writes to index 0.
                childMachinePositions[0] = new MachiningSpeedPoint(childMachinePositions.FirstOrDefault().Point, SpeedType.Machine, false, feedSpeed);
                // An approach point outside the edge, offset by startPostion from the first point,
                // is inserted at speed 0; a matching leave point is added after the last point at
                // feedSpeed.
                childMachinePositions.Insert(0, new MachiningSpeedPoint(childMachinePositions.FirstOrDefault().Point + startPostion, SpeedType.Machine, false, 0));
                childMachinePositions.Add(new MachiningSpeedPoint(childMachinePositions.LastOrDefault().Point + startPostion, SpeedType.Machine, false, feedSpeed));

                obliqueMachingPosition.AddRange(childMachinePositions);

            }

            return obliqueMachingPosition;
        }

        /// <summary>
        /// 存在问题：内径大于铣削直径，但是刀径大于铣削宽度或者长度，此刀不适合铣削目前使用在斜面，需要处理交互反馈刀不适合
        /// 获取矩形回字形铣点位
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="radius"></param>
        /// <param name="rAngle"></param>
        /// <param name="centerPoint"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <param name="innerFirst"></param>
        /// <param name="canCutOut"></param>
        /// <returns></returns>
        public static List<List<Vector2>> GetInnerRectangleMachiningPoints(double length, double width, double radius, double rAngle, Vector2 centerPoint, CTool tool, GlobalProcessParamUtil paramStation, bool innerFirst = true, bool canCutOut = false)
        {
            // Returns the loops as 2D lists, rotated by rAngle about centerPoint.
            Vector3 centerPointVec = new Vector3(centerPoint.X, centerPoint.Y, 0);

            // Tool radius used to inset the ends of the single-line cases.
            var insurtoolRad = tool.Diameter / 2;


            // Stays empty when the tool contour fails and canCutOut is off.
            List<List<Vector2>> retList = new List<List<Vector2>>();
            //如果此工具没有更大进不去这块地方 长或者宽小于直径 直接矩形边画就行，超出部分切掉
            if (width < tool.Diameter + 0.1)
            {
                // A width below the diameter plus 0.1 gives a single out-and-back line along the
                // length, inset by the tool radius at both ends. Example: a length of 612 centred
                // at X 300 with a 12 tool runs from X 0 to X 600 and back.
                List<Vector2> rectangle = new List<Vector2>();
                rectangle.Add(new Vector2(centerPoint.X - length / 2 + insurtoolRad, centerPoint.Y));
                rectangle.Add(new Vector2(centerPoint.X + length / 2 - insurtoolRad, centerPoint.Y));
                rectangle.Add(new Vector2(centerPoint.X - length / 2 + insurtoolRad, centerPoint.Y));
                // Each point is rotated about the centre by rAngle before being stored.
                for (int i = rectangle.Count - 1; i >= 0; i--)
                {
                    var p = rectangle[i];
                    var pointTemp = MathHelper.RotateAboutAxis(new Vector3(p.X, p.Y, 0) - centerPointVec, Vector3.UnitZ, rAngle);
                    pointTemp += centerPointVec;
                    rectangle[i] = new Vector2(pointTemp.X, pointTemp.Y);
                }
                retList.Add(rectangle);
            }
            else if (length < tool.Diameter + 0.1)
            {
                // A length below the diameter plus 0.1 gives the same out-and-back line along the
                // width instead.
                List<Vector2> rectangle = new List<Vector2>();
                rectangle.Add(new Vector2(centerPoint.X, centerPoint.Y - width / 2 + insurtoolRad));
                rectangle.Add(new Vector2(centerPoint.X, centerPoint.Y + width / 2 - insurtoolRad));
                rectangle.Add(new Vector2(centerPoint.X, centerPoint.Y - width / 2 + insurtoolRad));
                for (int i = rectangle.Count - 1; i >= 0; i--)
                {
                    var p = rectangle[i];
                    var pointTemp = MathHelper.RotateAboutAxis(new Vector3(p.X, p.Y, 0) - centerPointVec, Vector3.UnitZ, rAngle);
                    pointTemp += centerPointVec;
                    rectangle[i] = new Vector2(pointTemp.X, pointTemp.Y);
                }
                retList.Add(rectangle);
            }
            else if (width > tool.Diameter && length > tool.Diameter)
            {
                // Closed rectangle from the top-left corner, down the left side, across the
                // bottom, up the right side and back to the top-left.
                List<LwPolylineVertex> vetexlist = new List<LwPolylineVertex>();
                LwPolylineVertex vStart = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);
                LwPolylineVertex vSecond = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y - width / 2);
                LwPolylineVertex vThird = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y - width / 2);
                LwPolylineVertex vForth = new LwPolylineVertex(centerPoint.X + length / 2, centerPoint.Y + width / 2);
                LwPolylineVertex vFive = new LwPolylineVertex(centerPoint.X - length / 2, centerPoint.Y + width / 2);
                vetexlist.Add(vStart);
                vetexlist.Add(vSecond);
                vetexlist.Add(vThird);
                vetexlist.Add(vForth);
                vetexlist.Add(vFive);
                // Corner rounding is applied only for a positive radius.
                if (radius > 0)
                {
                    GeoMapHelper.InsertRCornerToVertexes(vetexlist, vStart, radius);
                    GeoMapHelper.InsertRCornerToVertexes(vetexlist, vSecond, radius);
                    GeoMapHelper.InsertRCornerToVertexes(vetexlist, vThird, radius);
                    GeoMapHelper.InsertRCornerToVertexes(vetexlist, vForth, radius);
                }

                // Rotation is applied to the vertex positions in place, before the outline is
                // converted and offset.
                foreach (var lw0 in vetexlist)
                {
                    var pointTemp = MathHelper.RotateAboutAxis(new Vector3(lw0.Position.X, lw0.Position.Y, 0) - centerPointVec, Vector3.UnitZ, rAngle);
                    pointTemp += centerPointVec;
                    Vector2 p2d = new Vector2(pointTemp.X, pointTemp.Y);
                    lw0.Position = p2d;
                }
                //检查点位
                var myPolygon = GeoMapHelper.LwPolylineToPolyline(vetexlist, false, true);//整个矩形轮廓
                //逆时针数据
                if (!GeoMathUtil.IsPolygonAntiClockWise(myPolygon))
                {
                    // Forces the outline anticlockwise, so the rotation cannot change the offset
                    // direction.
                    myPolygon.Reverse();
                }

                //如果问题调整铣完的状态，更改修正补偿值
                crc_t millCrcType = crc_t.NO_CRC;
                // allPoints collects the loops, from the tool-radius contour inward.
                List<List<Vector3>> allPoints = new List<List<Vector3>>();
                List<Vector3> checkPointns = new List<Vector3>();//检查用做
                // The first loop is the outline offset by one tool radius. Failure falls to the
                // canCutOut branch.
                if (GeoMathUtil.PoylinePtVsDoCrcJudgeException(myPolygon, ref checkPointns, millCrcType, tool.Diameter / 2))
                {
                    List<Vector3> polygonline = checkPointns;
                    allPoints.Add(polygonline);
                    int triesLeft = 100;//加速最大尝试次数
                    // baoguang is the uncut span across the narrower side after the first contour.
                    // Example: 40 by 100 with a 12 tool leaves 28.
                    var baoguangWidth = width - tool.Diameter;
                    var baoguangLen = length - tool.Diameter;
                    var baoguang = Math.Min(baoguangWidth, baoguangLen);
                    // The step uses the rectangle cap. With a 12 tool and SlotToolSpacing 2 it is
                    // 10, below the 10.24 cap.
                    var perCutlength = CommonPosUtil.GetCutLengthForDiameter(tool.Diameter, paramStation.SlotToolSpacing, true);//每次下刀距离
                    var perrevise = perCutlength;//每次下刀距离
                    List<Vector3> polygonCheck = new List<Vector3>();
                    // Stepping stops after 100 loops, when a loop has two points or fewer, or when
                    // the span runs out.
                    while (triesLeft > 0 && polygonline.Count > 2 && baoguang > -5e-05)
                    {
                        triesLeft -= 1;
                        perrevise = perCutlength;
                        bool dohaveoutcrc = GeoMathUtil.PoylinePtVsDoCrcJudgeException(polygonline, ref polygonCheck, millCrcType, perrevise);
                        if (!dohaveoutcrc)
                        {
                            //最后一层以刚好铣完为原则，不像上次竞竞60.5，在此尝试48.xx
                            perrevise = baoguang / 2 - 0.1;
                            // The retry step is half the remaining span minus 0.1. Example: 8 left
                            // gives 3.9 and leaves 0.2; the next retry would be 0, so the loop
                            // ends.
                            if (perrevise > 0.001)
                            {
                                dohaveoutcrc = GeoMathUtil.PoylinePtVsDoCrcJudgeException(polygonline, ref polygonCheck, millCrcType, perrevise);
                            }
                        }
                        if (!dohaveoutcrc)
                        {
                            break;
                        }
                        // Each accepted loop shrinks the span by twice its step, as in
                        // GetSpeedPointsForObjIn.
                        baoguang -= perrevise * 2;
                        if (polygonCheck.Count == 3)
                        {
                            if (Vector3.Equals(polygonCheck[0], polygonCheck[polygonCheck.Count - 1], 5e-05))
                            {//减少刀点补能
                                polygonCheck.RemoveAt(polygonCheck.Count - 1);
                            }
                        }
                        polygonline = polygonCheck;
                        allPoints.Add(polygonCheck);
                    }

                    if (allPoints.Count > 0)
                    {
                        // By default the innermost loop comes first; GetObliqueFaceMachiningPoints
                        // passes false to keep the outer contour first.
                        if (innerFirst)
                        {
                            allPoints.Reverse();
                        }
                        for (int i = 0; i < allPoints.Count; i++)
                        {
                            List<Vector2> tempVector2List = new List<Vector2>();
                            allPoints[i].ForEach(o => tempVector2List.Add(new Vector2(o.X, o.Y)));
                            retList.Add(tempVector2List);
                        }
                    }
                }
                else if (canCutOut)
                {
                    // Fallback when even the tool contour fails: a single loop offset by a quarter
                    // of the outline's height is tried. Example: a height of 10 gives 2.5.
                    var outlineHeight = myPolygon.Max(O => O.Y) - myPolygon.Min(O => O.Y);
                    GetCutLengthForDiameter(tool.Diameter, paramStation.SlotToolSpacing);
                    var perCutLen = outlineHeight * 0.25;
                    List<Vector3> offsetOutline = new List<Vector3>();
                    if (perCutLen > 0.001)
                    {
                        // That loop is added only if the offset succeeds; a height of 0.004 or
                        // less skips the attempt and leaves the result empty.
                        if (GeoMathUtil.PoylinePtVsDoCrcJudgeException(myPolygon, ref offsetOutline, millCrcType, perCutLen))
                        {
                            if (offsetOutline.Count == 3)
                            {
                                if (Vector3.Equals(offsetOutline[0], offsetOutline[offsetOutline.Count - 1], 5e-05))
                                {
                                    offsetOutline.RemoveAt(offsetOutline.Count - 1);
                                }
                            }
                            allPoints.Add(offsetOutline);
                        }
                        if (allPoints.Count > 0)
                        {
                            for (int i = 0; i < allPoints.Count; i++)
                            {
                                List<Vector2> tempVector2List = new List<Vector2>();
                                allPoints[i].ForEach(o => tempVector2List.Add(new Vector2(o.X, o.Y)));
                                retList.Add(tempVector2List);
                            }
                        }
                    }

                }
            }
            // Each loop is a list of 2D points, taken from the X and Y of the computed loops.
            return retList;
        }

        /// <summary>
        /// Builds inward loops for an arbitrary outline, outer contour first, without reorienting
        /// it and without depth or speed data. The result is empty when the tool-radius offset
        /// fails.
        /// </summary>
        public static List<List<Vector3>> GetInnerToolArc(List<Vector3> millingVertexstemp, double toolDiameter, GlobalProcessParamUtil paramStation)
        {
            List<List<Vector3>> allrevItems = new List<List<Vector3>>();

            //如果问题调整铣完的状态，更改修正补偿值
            crc_t millCrcType = crc_t.NO_CRC;
            List<Vector3> polygonCheckInfo = new List<Vector3>();//检查用做
            // The first loop sits one tool radius from the outline.
            if (GeoMathUtil.PoylinePtVsDoCrcJudgeException(millingVertexstemp, ref polygonCheckInfo, millCrcType, toolDiameter * 0.5))
            {
                List<Vector3> revisedList = polygonCheckInfo;
                allrevItems.Add(revisedList);
                int triesLeft = 100;//加速最大尝试次数
                // The remaining spans come from the first loop's bounding box minus one diameter.
                // Example: a 100 by 40 box with a 12 tool leaves 88 and 28.
                var remainHeight = revisedList.Max(O => O.Y) - revisedList.Min(O => O.Y) - toolDiameter;
                var remainWidth = revisedList.Max(O => O.X) - revisedList.Min(O => O.X) - toolDiameter;
                // Uses the uncapped step, diameter minus SlotToolSpacing.
                var perCut = CommonPosUtil.GetCutLengthForDiameter(toolDiameter, paramStation.SlotToolSpacing);//每次下刀距离
                var perrevise = perCut;//每次下刀距离
                bool hasSuccess = false;
                List<Vector3> polygonCheck = new List<Vector3>();
                // The loop ends when either span reaches 0, after 100 loops, or when a loop has
                // two points or fewer.
                while (triesLeft > 0 && revisedList.Count > 2 && remainWidth > 0 && remainHeight > 0)
                {
                    triesLeft -= 1;
                    perrevise = perCut;
                    bool dohaveoutcrc = GeoMathUtil.PoylinePtVsDoCrcJudgeException(revisedList, ref polygonCheck, millCrcType, perrevise);
                    if (!dohaveoutcrc)
                    {
                        // When a full step fails, the spans are remeasured from the current loop
                        // without subtracting the diameter, for a single closing step.
                        remainHeight = revisedList.Max(O => O.Y) - revisedList.Min(O => O.Y);
                        remainWidth = revisedList.Max(O => O.X) - revisedList.Min(O => O.X);

                        // The closing step is a quarter of the smaller span. Example: a 20 by 8
                        // loop gives 2.
                        perrevise = Math.Min(remainHeight, remainWidth) * 0.25;
                        if (perrevise > 0.001)
                        {
                            dohaveoutcrc = GeoMathUtil.PoylinePtVsDoCrcJudgeException(revisedList, ref polygonCheck, millCrcType, perrevise);
                        }
                        hasSuccess = true;
                    }
                    if (!dohaveoutcrc)
                    {
                        break;
                    }
                    // Both spans shrink by twice the step after each accepted loop.
                    remainHeight -= perrevise * 2;//迭代高度，多铣2个下刀量即可
                    remainWidth -= perrevise * 2;//迭代宽度，多铣2个下刀量即可
                    if (polygonCheck.Count == 3)
                    {
                        if (Vector3.Equals(polygonCheck[0], polygonCheck[polygonCheck.Count - 1], 5e-05))
                        {//减少刀点补能
                            polygonCheck.RemoveAt(polygonCheck.Count - 1);
                        }
                    }
                    revisedList = polygonCheck;
                    allrevItems.Add(polygonCheck);
                    // After a closing step the loop ends, so at most one quarter-span loop is
                    // added at the centre.
                    if (hasSuccess)
                    {//一次切完
                        break;
                    }
                }
            }
            return allrevItems;
        }
    }
}
