/*
 * Turns a panel's millings into machining decisions and new millings. GetRotateScoreTypeMillings
 * sorts the pending millings into four penalty buckets. GetScoresMillings turns one bucket into a
 * number, and GetDebuctVal adds up every bucket of such a dictionary into one score.
 * PanelVertexesToMillings cuts the panel outline into output-shape millings, while
 * GetContourMilling turns the whole outline into one closed contour. CanMaching and
 * CanMachingForDoor check that a usable tool exists, and the door variant also records the failure
 * reason or the chosen tool on the milling. The remaining methods split through-millings, derive
 * clear-edge, inner-craft and custom-diagram millings, and filter or flag millings by station
 * settings.
 */
#region using

using netCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils = netCore.ObjectHelper;
using colls = System.Collections;

#endregion using

namespace netHole
{
    /// <summary>
    /// Holds no fields and every member is static, so nothing is shared between calls and they can
    /// be made in any order.
    /// </summary>
    public class CMillingUtil
    {
        /// <summary>
        /// Puts each pending milling into the buckets whose test it meets. The returned dictionary
        /// always has exactly the four keys OutPutForceReverse, YConnectPress, YNotConnectPress and
        /// OutPutForcePositive, and any of their lists may be empty. With stype None every test
        /// runs, and any other stype runs only its own test. When canrepeat is false, a milling
        /// stops at the first bucket it enters, which also skips the hasneartop check for it.
        /// hasneartop is only ever set to true here, never cleared. Every milling needs at least
        /// one vertex, since Max and Min throw on an empty sequence.
        /// </summary>
        public static Dictionary<PanelRotateScoreType, List<CBaseMilling>> GetRotateScoreTypeMillings(PanelRotateScoreType stype, netToolLib.OperatePlaneFlags pawFace, CBasePanel panel, double pawwidth
            , double safeDistance, double downYSafeDistance, double pressSafeDistance1, double downSpinderBias, double downSsdrillzOff
            , double ZPlusLimit, ref bool hasneartop, bool canrepeat = true)
        {
            Dictionary<PanelRotateScoreType, List<CBaseMilling>> dic = new Dictionary<PanelRotateScoreType, List<CBaseMilling>>();
            List<CBaseMilling> forceReverseMillings = new List<CBaseMilling>();
            List<CBaseMilling> connectPressMillings = new List<CBaseMilling>();
            List<CBaseMilling> notConnectPressMillings = new List<CBaseMilling>();
            List<CBaseMilling> forcePositiveMillings = new List<CBaseMilling>();

            // Signed Y of the paw's inner edge: with pawwidth 60 it is -60 for the Right face and
            // +60 otherwise. All the Y tests below use this sign convention.
            double yvalpaw = pawFace == netToolLib.OperatePlaneFlags.Right ? -pawwidth : pawwidth;
            // Signed Y of the panel's centre line by the same sign rule: a 600 wide panel gives
            // -300 for Right and 300 otherwise.
            double dpcenter = pawFace == netToolLib.OperatePlaneFlags.Right ? -panel.Width / 2 : panel.Width / 2;
            for (int i = 0; i < panel.Millings.Count; i++)
            {
                var item = panel.Millings[i];
                // Millings already processed or being processed get no bucket and do not count
                // toward hasneartop.
                if (item.ProcessStatus == netHoleModel.ProcessFlags.Processed || item.ProcessStatus == netHoleModel.ProcessFlags.ProcessIng)
                {
                    continue;
                }
                // The force-reverse tests look only at Back millings.
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.OutPutForceReverse)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.Back)
                    {
                        // A Back milling is forced to reverse when its depth, less the drill Z
                        // offset, exceeds the Z limit: depth 18, offset 3 and limit 12 give 15 >
                        // 12.
                        if (item.Depth - downSsdrillzOff > ZPlusLimit)
                        {
                            forceReverseMillings.Add(item);
                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                        // For Right the Max Y, otherwise the Min Y, is the vertex nearest Y=0 when
                        // the milling lies wholly on one side of it. Its absolute value is that
                        // distance.
                        double maxy;
                        if (pawFace == netToolLib.OperatePlaneFlags.Right)
                        {
                            maxy = Math.Abs(item.Vertexes.Max(o => o.Position.Y));
                        }
                        else
                        {
                            maxy = Math.Abs(item.Vertexes.Min(o => o.Position.Y));
                        }
                        // A Back milling that comes closer than paw width plus press margin plus
                        // spindle bias is also forced to reverse: 60 + 10 + 5 = 75, so a nearest
                        // vertex 40 away qualifies. With canrepeat true, a milling that also
                        // passed the depth test is added a second time and is then scored twice.
                        if (maxy < pawwidth + pressSafeDistance1 + downSpinderBias)
                        {
                            forceReverseMillings.Add(item);

                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                    }
                }
                // A milling goes to YConnectPress when its extreme Y toward the paw comes past the
                // paw edge less a margin. Down millings use safeDistance, and all other planes use
                // downYSafeDistance.
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.YConnectPress)
                {
                    double? yf;
                    if (pawFace == netToolLib.OperatePlaneFlags.Right)
                    {
                        yf = item.Vertexes.Max(v => v.Position.Y);
                        if (item.OperatePlane == netToolLib.OperatePlaneFlags.Down)
                        {
                            // Example for Right: yvalpaw -60 and safeDistance 20 give a threshold
                            // of -80, so a Down milling whose highest vertex is at -70 is added.
                            if (yf > yvalpaw - safeDistance)
                            {
                                connectPressMillings.Add(item);
                                if (!canrepeat)
                                {
                                    continue;
                                }
                            }
                        }
                        else if (yf > yvalpaw - downYSafeDistance)
                        {
                            connectPressMillings.Add(item);
                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        yf = item.Vertexes.Min(v => v.Position.Y);
                        if (item.OperatePlane == netToolLib.OperatePlaneFlags.Down)
                        {
                            // Mirror of the Right case: with yvalpaw 60 and safeDistance 20, a
                            // Down milling whose lowest vertex is below 80 is added.
                            if (yf < yvalpaw + safeDistance)
                            {
                                connectPressMillings.Add(item);
                                if (!canrepeat)
                                {
                                    continue;

                                }
                            }
                        }
                        else if (yf < yvalpaw + downYSafeDistance)
                        {
                            connectPressMillings.Add(item);
                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                    }
                }

                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.YNotConnectPress)
                {
                    // The milling's Y midpoint is compared with the panel's centre line to find
                    // which half of the width it lies in.
                    double? ynf = panel.Millings[i].Vertexes.Max(v => v.Position.Y);
                    double? ynp = panel.Millings[i].Vertexes.Min(v => v.Position.Y);
                    double ybalance = ((double)ynf + (double)ynp) / 2;
                    if (pawFace == netToolLib.OperatePlaneFlags.Right)
                    {
                        // For Right with a 600 wide panel, a milling spanning -100 to -50 has
                        // midpoint -75, which is above -300, so it lies in the half nearer Y=0 and
                        // is added.
                        if (ybalance > dpcenter)
                        {
                            notConnectPressMillings.Add(panel.Millings[i]);
                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (ybalance < dpcenter)
                        {
                            notConnectPressMillings.Add(panel.Millings[i]);
                            if (!canrepeat)
                            {
                                continue;
                            }
                        }
                    }
                }
                if (stype == PanelRotateScoreType.None || stype == PanelRotateScoreType.OutPutForcePositive)
                {
                    // Every unprocessed Back milling goes here regardless of depth or position, so
                    // with canrepeat true it may also sit in OutPutForceReverse.
                    if (panel.Millings[i].OperatePlane == netToolLib.OperatePlaneFlags.Back)
                    {
                        forcePositiveMillings.Add(panel.Millings[i]);
                        if (!canrepeat)
                        {
                            continue;
                        }
                    }
                }

                // Once set, the flag is not tested again. A milling raises it when its largest X
                // is right of -Length/2, e.g. -1000 on a 2400 long panel, whose limit is -1200.
                if (!hasneartop)
                {
                    if (item.Vertexes.Max(v => v.Position.X) > -panel.Length / 2)
                    {
                        hasneartop = true;
                    }
                }

            }
            // No OutPutPositiveBonus key is added, so scoring this dictionary never charges that
            // type.
            dic.Add(PanelRotateScoreType.OutPutForceReverse, forceReverseMillings);
            dic.Add(PanelRotateScoreType.YConnectPress, connectPressMillings);
            dic.Add(PanelRotateScoreType.YNotConnectPress, notConnectPressMillings);
            dic.Add(PanelRotateScoreType.OutPutForcePositive, forcePositiveMillings);
            return dic;
        }

        /// <summary>
        /// Adds one penalty or bonus per milling according to scoretype and returns the sum. A null
        /// or empty list scores 0, and any type not handled below adds nothing. Force-reverse
        /// weighs -6,000,000 per milling, which outweighs every fixed term of the other types.
        /// </summary>
        public static double GetScoresMillings(PanelRotateScoreType scoretype, List<CBaseMilling> millings
            , double panelwidth, double panellength, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            double score = 0;
            if (millings == null || millings.Count == 0)
            {
                return score;
            }
            foreach (var item in millings)
            {
                if (scoretype == PanelRotateScoreType.OutPutForceReverse)
                {
                    score += -6000 * 1000;
                }
                else if (scoretype == PanelRotateScoreType.YConnectPress)
                {
                    double maxxnb = item.Vertexes.Max(v => v.Position.X);
                    double minxnb = item.Vertexes.Min(v => v.Position.X);
                    // Panels shorter than three paw lengths charge a flat -300,000 for each Back
                    // milling in this bucket.
                    if (panellength < paramStation.PawLength * 3 && item.OperatePlane == netToolLib.OperatePlaneFlags.Back)
                    {
                        score += -300 * 1000;
                    }
                    else
                    {
                        // Otherwise the penalty grows with the milling's X span: a span of 200 on
                        // a 1000 long panel gives 0.2 × -30 × 1000 = -6000.
                        score += (((maxxnb - minxnb) / panellength) * -30) * 1000;
                    }
                }
                else if (scoretype == PanelRotateScoreType.YNotConnectPress)
                {
                    double maxynb = item.Vertexes.Max(v => v.Position.Y);
                    double minynb = item.Vertexes.Min(v => v.Position.Y);
                    // c2 is the Y midpoint. The penalty is -200 at Y=0 and falls to 0 at |c2| =
                    // width/2: width 600 and c2 -75 give (600 - 150) / 600 × -200 = -150.
                    double c2 = (maxynb + minynb) / 2;
                    score += (((panelwidth - 2 * Math.Abs(c2)) / panelwidth) * -200);
                }
                else if (scoretype == PanelRotateScoreType.OutPutPositiveBonus)
                {
                    score += 500;
                }
                else if (scoretype == PanelRotateScoreType.OutPutForcePositive)
                {
                    score += -1000;
                }
            }
            return score;
        }
        /// <summary>
        /// Walks consecutive vertex pairs of a DeepCopy of the panel outline. It gathers each run
        /// of segments that does not lie on the panel's outer rectangle (arcs, slanted lines, or
        /// straight lines off the edges) into a separate milling marked IsOutputShape, with the
        /// panel thickness as depth and an XY tool offset. With needclosed, pieces whose two ends
        /// are off the edge are closed back to their start.
        /// </summary>
        public static List<CBaseMilling> PanelVertexesToMillings(CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation, bool needclosed = false)
        {
            List<CBaseMilling> millings = new List<CBaseMilling>();

            //首先从大板vertices获取最大最小Y值
            List<netDxf.Entities.LwPolylineVertex> tmpVertexes = netCore.ObjectHelper.DeepCopy(panel.Vertexes);
            // Y bounds default to 0..Width. If any vertex lies below -Width/2, the bounds become
            // -Width..0, e.g. -600..0 for a 600 wide panel with a vertex at -450. They are then
            // widened to the actual vertex extremes.
            double miny = 0;
            double maxy = panel.Width;
            for (int pointIndex = 0; pointIndex < tmpVertexes.Count; pointIndex++)
            {
                if (tmpVertexes[pointIndex].Position.Y < -panel.Width * 0.5)
                {
                    miny = -panel.Width;
                    maxy = 0;
                    break;
                }
            }
            if (tmpVertexes.Count > 0)
            {
                miny = Math.Min(miny, tmpVertexes.Min(t => t.Position.Y));
                maxy = Math.Max(maxy, tmpVertexes.Max(t => t.Position.Y));
            }

            bool isStartMilling = false;

            CBaseMilling millingItem = null;

            //将第一个Vertexes中角点X值与大板宽度相同的点置于第一个点
            netCore.Util.LineHelper.SetFirstPointInRectPanel(ref tmpVertexes, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);

            // Segments run from vertex i to i+1 only; no segment from the last vertex back to the
            // first is formed here.
            for (int i = 0; i < tmpVertexes.Count - 1; i++)
            {
                if (!netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Bulge, 0))
                {
                    //如果不是切线连接（bulge不为0），出外形
                    if (!isStartMilling)
                    {
                        millingItem = new CBaseMilling();
                        isStartMilling = true;
                    }
                    // Positions already in the piece are skipped, so adjoining segments share one
                    // vertex.
                    if (!millingItem.Vertexes.Exists(v => v.Position.Equals(tmpVertexes[i].Position)))
                    {
                        millingItem.Vertexes.Add(tmpVertexes[i]);
                    }
                    //最后一根线的开始点坐标不在大板内
                    bool endsAtNextVertex = false;
                    // The piece is split at vertex i+1 only when another vertex follows it, it
                    // lies outside the panel by more than the 0.1 tolerance, and it also starts an
                    // arc.
                    if (millingItem != null && millingItem.Vertexes.Count > 0 && tmpVertexes.Count - 1 > i + 1)
                    {
                        if (!CPanelUtil.IsInPanel(panel, tmpVertexes[i + 1].Position.X, tmpVertexes[i + 1].Position.Y, 0.1) &&
                            !netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i + 1].Bulge, 0))
                        {
                            endsAtNextVertex = true;
                        }
                    }
                    if (endsAtNextVertex)
                    {
                        if (isStartMilling)
                        {
                            // The end vertex is added as a copy with bulge 0, so the closed piece
                            // stops there instead of carrying the next arc.
                            if (!millingItem.Vertexes.Exists(v => v.Position.Equals(tmpVertexes[i + 1].Position)))
                            {
                                millingItem.Vertexes.Add(new netDxf.Entities.LwPolylineVertex() { Bulge = 0, EndWidth = tmpVertexes[i + 1].EndWidth, Position = tmpVertexes[i + 1].Position, StartWidth = tmpVertexes[i + 1].EndWidth });
                            }
                            // Depth is the panel thickness taken as a positive value, so the piece
                            // cuts right through.
                            millingItem.Depth = Math.Abs(panel.Thickness);
                            millingItem.IsOutputShape = true;
                            // With two or more out-tool numbers, the first goes to ToolNo and the
                            // second to FinishCutToolNo. With none, both stay as the new object
                            // had them.
                            if (paramStation.OutToolNumber.Count >= 2)
                            {
                                millingItem.ToolNo = paramStation.OutToolNumber[0];
                                millingItem.FinishCutToolNo = paramStation.OutToolNumber[1];
                            }
                            else if (paramStation.OutToolNumber.Count == 1)
                            {
                                millingItem.ToolNo = paramStation.OutToolNumber[0];
                            }
                            millingItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
                            millings.Add(millingItem);
                            // isStartMilling stays true, so the lines below put vertex i+1 into
                            // the fresh object, and the next piece starts where this one ended.
                            millingItem = new CBaseMilling();
                        }
                    }
                    if (!millingItem.Vertexes.Exists(v => v.Position.Equals(tmpVertexes[i + 1].Position)))
                    {
                        millingItem.Vertexes.Add(tmpVertexes[i + 1]);
                    }
                }

                else
                {
                    //如果是切线连接，则不出外形
                    bool isCutOutSegment = false;
                    // A vertical segment is a cut-out unless it lies on X=0 or |X|=Length within
                    // 0.1. With length 2400, X=1200 is a cut-out and X=-2400 is a panel edge.
                    if (netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Position.X, tmpVertexes[i + 1].Position.X, 0.1))
                    {
                        if (!netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Position.X, 0, 0.1))
                        {
                            if (!netCore.netMap.GeoMathUtil.CompareDouble(Math.Abs(tmpVertexes[i].Position.X), panel.Length, 0.1))
                            {
                                isCutOutSegment = true;
                            }
                        }
                    }
                    else if (netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Position.Y, tmpVertexes[i + 1].Position.Y, 0.1))
                    {
                        if (!netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Position.Y, miny, 0.1))
                        {
                            if (!netCore.netMap.GeoMathUtil.CompareDouble(tmpVertexes[i].Position.Y, maxy, 0.1))
                            {
                                isCutOutSegment = true;
                            }
                        }
                    }
                    else
                    {
                        // A slanted straight segment is always part of a cut-out piece. If its
                        // start lies outside the panel, the piece collected so far is closed
                        // first. The segment is then added to the same object through the
                        // isCutOutSegment path below.
                        isCutOutSegment = true;
                        if (millingItem != null && millingItem.Vertexes.Count > 0)
                        {
                            if (!CPanelUtil.IsInPanel(panel, tmpVertexes[i].Position.X, tmpVertexes[i].Position.Y, 0.1))
                            {
                                if (isStartMilling)
                                {

                                    millingItem.Depth = Math.Abs(panel.Thickness);
                                    millingItem.IsOutputShape = true;
                                    if (paramStation.OutToolNumber.Count >= 2)
                                    {
                                        millingItem.ToolNo = paramStation.OutToolNumber[0];
                                        millingItem.FinishCutToolNo = paramStation.OutToolNumber[1];
                                    }
                                    else if (paramStation.OutToolNumber.Count == 1)
                                    {
                                        millingItem.ToolNo = paramStation.OutToolNumber[0];
                                    }
                                    millingItem.GuIdCode = Guid.NewGuid().ToString("N");
                                    millingItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
                                    millings.Add(millingItem);
                                    // With isStartMilling now false, the block below creates a new
                                    // object and puts this slanted segment into it.
                                    isStartMilling = false;
                                }
                            }
                        }
                    }

                    // Both endpoints are added, and a new piece is started first when none is
                    // open.
                    if (isCutOutSegment)
                    {
                        //如果线段不在大板边线上，走外形
                        if (!isStartMilling)
                        {
                            millingItem = new CBaseMilling();
                            isStartMilling = true;
                        }
                        if (!millingItem.Vertexes.Exists(v => v.Position.Equals(tmpVertexes[i].Position)))
                        {
                            millingItem.Vertexes.Add(tmpVertexes[i]);
                        }
                        if (!millingItem.Vertexes.Exists(v => v.Position.Equals(tmpVertexes[i + 1].Position)))
                        {
                            millingItem.Vertexes.Add(tmpVertexes[i + 1]);
                        }
                    }
                    else if (isStartMilling)
                    {
                        //切断外形
                        millingItem.Depth = Math.Abs(panel.Thickness);
                        millingItem.IsOutputShape = true;
                        if (paramStation.OutToolNumber.Count >= 2)
                        {
                            millingItem.ToolNo = paramStation.OutToolNumber[0];
                            millingItem.FinishCutToolNo = paramStation.OutToolNumber[1];
                        }
                        else if (paramStation.OutToolNumber.Count == 1)
                        {
                            millingItem.ToolNo = paramStation.OutToolNumber[0];
                        }
                        millingItem.GuIdCode = Guid.NewGuid().ToString("N");
                        millingItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
                        millings.Add(millingItem);
                        isStartMilling = false;
                    }
                }

                //如果线段是大板上最后一条线，且外形没切割完成，那么切割完成后强制结束
                if (isStartMilling && i == tmpVertexes.Count - 2)
                {
                    millingItem.Depth = Math.Abs(panel.Thickness);
                    millingItem.IsOutputShape = true;
                    if (paramStation.OutToolNumber.Count >= 2)
                    {
                        millingItem.ToolNo = paramStation.OutToolNumber[0];
                        millingItem.FinishCutToolNo = paramStation.OutToolNumber[1];
                    }
                    else if (paramStation.OutToolNumber.Count == 1)
                    {
                        millingItem.ToolNo = paramStation.OutToolNumber[0];
                    }
                    millingItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
                    millings.Add(millingItem);
                    isStartMilling = false;
                }
            }

            // When the last piece ends exactly where the first begins, with equal bulge, the first
            // piece's vertices after its repeated start are appended to the last piece, and the
            // first piece is dropped. A cut-out run that wraps past the start of the vertex list
            // thus becomes one milling.
            if (millings.Count > 1)
            {
                if (millings[0].Vertexes[0].Position.Equals(millings[millings.Count - 1].Vertexes[millings[millings.Count - 1].Vertexes.Count - 1].Position))
                {
                    if (millings[0].Vertexes[0].Bulge.Equals(millings[millings.Count - 1].Vertexes[millings[millings.Count - 1].Vertexes.Count - 1].Bulge))
                    {
                        millings[0].Vertexes.RemoveAt(0);
                        millings[millings.Count - 1].Vertexes.AddRange(millings[0].Vertexes);
                        millings.RemoveAt(0);
                    }
                }
            }


            if (needclosed)
            {
                //首位闭合对应外形
                //生成的零碎外形如果是在标准大板的最边缘，需要跟大板闭合
                double maxxbig = panel.Vertexes.Max(o => o.Position.X);
                double maxybig = panel.Vertexes.Max(o => o.Position.Y);
                double minxbig = panel.Vertexes.Min(o => o.Position.X);
                double minybig = panel.Vertexes.Min(o => o.Position.Y);
                foreach (var item in millings)
                {
                    var vs = item.Vertexes;
                    double maxxv = vs.Max(o => o.Position.X);
                    double minxv = vs.Min(o => o.Position.X);
                    double maxyv = vs.Max(o => o.Position.Y);
                    double minyv = vs.Min(o => o.Position.Y);
                    // A piece is closed only when IsInnerPanelEdge is false for both its first and
                    // its last vertex, each checked within 0.1.
                    if (!CPanelUtil.IsInnerPanelEdge(maxxbig, maxybig, minxbig, minybig, vs[0].Position.X, vs[0].Position.Y, 0.1))
                    {
                        if (!CPanelUtil.IsInnerPanelEdge(maxxbig, maxybig, minxbig, minybig, vs[vs.Count - 1].Position.X, vs[vs.Count - 1].Position.Y, 0.1))
                        {
                            // Operator precedence groups this as (X extent inside) || (Y extent
                            // inside). A piece clear of both X sides, or of both Y sides, is
                            // closed just by repeating its first vertex.
                            if (maxxv < maxxbig - 0.1 && minxv > minxbig + 0.1
                                || maxyv < maxybig - 0.1 && minyv > minybig + 0.1)
                            {
                                vs.Add(vs[0]);
                            }
                            else
                            {
                                // Otherwise, if the piece reaches two sides that meet at a corner,
                                // that corner is added before closing: a piece reaching max X and
                                // min Y gets (maxxv, minyv). If no corner matches, only the first
                                // vertex is repeated.
                                if (Math.Abs(maxxv - maxxbig) < 0.1 && Math.Abs(minyv - minybig) < 0.1)
                                {
                                    vs.Add(new netDxf.Entities.LwPolylineVertex(maxxv, minyv));
                                }
                                else if (Math.Abs(maxxv - maxxbig) < 0.1 && Math.Abs(maxyv - maxybig) < 0.1)
                                {
                                    vs.Add(new netDxf.Entities.LwPolylineVertex(maxxv, maxyv));
                                }
                                else if (Math.Abs(minxv - minxbig) < 0.1 && Math.Abs(maxyv - maxybig) < 0.1)
                                {
                                    vs.Add(new netDxf.Entities.LwPolylineVertex(minxv, maxyv));
                                }
                                else if (Math.Abs(minxv - minxbig) < 0.1 && Math.Abs(minyv - minybig) < 0.1)
                                {
                                    vs.Add(new netDxf.Entities.LwPolylineVertex(minxv, minyv));
                                }
                                vs.Add(vs[0]);
                            }
                        }
                    }
                }
            }

            return millings;
        }

        /// <summary>
        /// Sums GetScoresMillings over each key of a dictionary like the one
        /// GetRotateScoreTypeMillings returns, skipping null or empty lists. A null or empty
        /// dictionary gives 0. Each key is scored as its own type, so a milling listed under two
        /// keys is charged twice.
        /// </summary>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<CBaseMilling>> dicmillings
            , double panelwidth, double panellength, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            double debuctVal = 0;
            if (dicmillings != null && dicmillings.Keys.Count > 0)
            {
                foreach (var item in dicmillings.Keys)
                {
                    if (dicmillings[item] != null && dicmillings[item].Count > 0)
                    {
                        debuctVal += CMillingUtil.GetScoresMillings(item, dicmillings[item], panelwidth, panellength, paramStation);
                    }
                }
            }
            return debuctVal;
        }
        public static bool CanMaching(netCore.Model.GlobalProcessParamUtil sixSideDrillGlobalParams, List<netToolLib.CTool> paramtools, CBasePanel panel)
        {
            Dictionary<string, dynamic> processParams = sixSideDrillGlobalParams.ProcessParames;
            // "IsOutputShape" and "CoorQuadrant" are read with the indexer, so both keys must
            // exist. The two output flags below count as true when their key is missing.
            bool IsOutputShape = processParams["IsOutputShape"] == 1;
            // Every milling not yet processed is checked, except that open output-shape millings
            // are left out when shape output is off.
            List<CBaseMilling> millings = panel.Millings.FindAll(o => o.ProcessStatus != netHoleModel.ProcessFlags.Processed && (IsOutputShape || o.IsClosed || !o.IsOutputShape));
            bool IsOutputMillings = processParams.ContainsKey("IsOutputMillings") == false || processParams["IsOutputMillings"] == 1;
            bool IsOutputMillingsBack = processParams.ContainsKey("IsOutputMillingsBack") == false || processParams["IsOutputMillingsBack"] == 1;

            bool IsOutputReverse = false;
            // Quadrant 1 or 2 selects reversed output for the Y-limit check below.
            if (processParams["CoorQuadrant"] == 1 || processParams["CoorQuadrant"] == 2)
            {
                IsOutputReverse = true;
            }
            else
            {
                IsOutputReverse = false;
            }
            foreach (var item in millings)
            {
                double bigtoolmm, smalltoolmm;
                double? tlen = null, baselen = null;

                // Candidates are default craft spindle tools on the milling's own plane. If there
                // are none, the whole panel fails at once.
                var matchtools = paramtools.FindAll(t => t.OperatePlane == item.OperatePlane && t.IsDefaultCraftTool && netToolLib.ToolsUtil.IsSpindleTool(t));
                if (matchtools == null || matchtools.Count < 1)
                {
                    return false;
                }
                double maxyv = item.Vertexes.Max(v => v.Position.Y);
                double minyv = item.Vertexes.Min(v => v.Position.Y);
                double maxtoolmm = 0;
                if (matchtools != null && matchtools.Count > 0)
                {
                    maxtoolmm = matchtools.Max(t => t.Diameter);
                }
                // bigtoolmm and smalltoolmm bound the Y band the tool will occupy, which is
                // checked against the Y limits below.
                if (item.Pocket == 1)
                {
                    //如果是挖空，出刀要贴近挖空的边缘
                    if (maxyv - minyv < maxtoolmm)
                    {
                        bigtoolmm = maxtoolmm + minyv;
                        smalltoolmm = maxyv - maxtoolmm;
                    }
                    else
                    {
                        bigtoolmm = maxyv;
                        smalltoolmm = minyv;
                    }
                }
                else
                {
                    //如果不是挖空，直接向外就可以
                    if (item.ToolOffset == netHoleModel.ToolOffset.RadiusMachining)
                    {
                        // Radius machining widens the band by half a diameter on each side, and
                        // other offsets by a full diameter: maxy 100 with tool 10 gives 105 or
                        // 110.
                        bigtoolmm = maxyv + maxtoolmm / 2;
                        smalltoolmm = minyv - maxtoolmm / 2;
                    }
                    else
                    {
                        bigtoolmm = maxyv + maxtoolmm;
                        smalltoolmm = minyv - maxtoolmm;
                    }
                }

                // Z span the tool works in: a Down milling 5 deep on an 18 thick panel gives base
                // 13 and top 18. Back gives 0 to the depth, and other planes pass null for both.
                if (item.OperatePlane == netToolLib.OperatePlaneFlags.Down)
                {
                    baselen = panel.Thickness - item.Depth;
                    tlen = panel.Thickness;
                }
                else if (item.OperatePlane == netToolLib.OperatePlaneFlags.Back)
                {
                    tlen = item.Depth;
                    baselen = 0;
                }

                // matchtools is checked right after this call, so the tools left in it decide
                // whether the milling can be made.
                netCore.Util.ToolsLimitHelper.RemoveOutLimitYTools(matchtools, sixSideDrillGlobalParams, IsOutputReverse, item.OperatePlane, smalltoolmm, bigtoolmm
                    , panel.Width, baselen, tlen, item.ObjectType, item.ParentSourceType);
                if (matchtools.Count < 1)
                {
                    // A through Down milling may fall back to any Back spindle tool, without the
                    // default-craft rule. The fallback tools are filtered with the same Down-plane
                    // band and Z span.
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.Down && item.Depth >= panel.Thickness)
                    {
                        matchtools = paramtools.FindAll(t => t.OperatePlane == netToolLib.OperatePlaneFlags.Back && netToolLib.ToolsUtil.IsSpindleTool(t));
                        if (matchtools == null || matchtools.Count < 1)
                        {
                            return false;
                        }
                        netCore.Util.ToolsLimitHelper.RemoveOutLimitYTools(matchtools, sixSideDrillGlobalParams, IsOutputReverse, item.OperatePlane, smalltoolmm, bigtoolmm, panel.Width, baselen, tlen, item.ObjectType, item.ParentSourceType);

                    }
                    if (matchtools == null || matchtools.Count < 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// canmaching for door
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseMilling entity, netCore.Model.GlobalProcessParamUtil sixSideDrillGlobalParams
            , CBasePanel panel, netModel.AxisTripLimitEntity tripLimitEntity)
        {
            //此处取得是Vertexes中点到零点距离中的最大值
            double maxpointdis = netCore.Util.PointHelper.GetMaxRadiusFromVertexes(entity);

            // Any one of these four conditions replaces the measured radius with the fixed 100.
            if (entity.VertexesType != 0 || entity.ClosedPocketNCMode == 1
                || entity.MillingParam != null
                || entity.ParentSourceType == netModel.netG.CamObjectType.ObliqueDimensionOuterContour)
            {
                //回转机床文字雕刻 允许刮花出外形 会往外扩展 所以刮花的最大半径需要往外扩展 不然会出范围
                //出外形的时候 maxpointdis默认为0 导致出来范围不对
                //这里我们将刮花最大半径增大点 限制内的刀就可以出 不考虑这块了 
                maxpointdis = 100;
            }
            // The entity's tool number is kept for the text of the error messages below.
            string paraToolName = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                paraToolName = entity.ToolNo;
            }
            //获取参数设置对应刀
            List<string> paraToolNumbers = new List<string>();
            // Tool numbers to request: the milling's own ToolNo first, then the number from the
            // file when it differs.
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                paraToolNumbers.Add(entity.ToolNo);
            }
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNumberFromFile))
            {
                if (!paraToolNumbers.Contains(entity.ToolNumberFromFile))
                {
                    paraToolNumbers.Add(entity.ToolNumberFromFile);
                }
            }
            // The through flag uses a 0.1 margin, so depth 17.95 on an 18 thick panel counts as
            // through.
            var matchTools = netCore.MapGObj.ToolsForObj.GetDoorToolsForMilling(netToolLib.CTool.Tools
                , sixSideDrillGlobalParams, entity.OperatePlane, entity.Width, maxpointdis
                , entity.Depth, entity.Depth > panel.Thickness - 0.1, panel.Width, panel.Length, false, paraToolNumbers);
            // Only a reason is recorded here. The method carries on and returns false below if the
            // list is still empty.
            if (matchTools == null || matchTools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.错误刀具参数))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.错误刀具参数, netModel.Tips.CTips.CannotFindTool);
                }
            }
            matchTools = netCore.MapGObj.ToolsForObj.GetToolsFromLimitFace(sixSideDrillGlobalParams, matchTools, entity.OperatePlane);
            // A tool number from the file replaces every filter so far with all tools of that
            // number from the global tool list.
            if (!string.IsNullOrEmpty(entity.ToolNumberFromFile))
            {
                matchTools = netToolLib.CTool.Tools.FindAll(t => t.Number == entity.ToolNumberFromFile);
            }
            if (matchTools == null || matchTools.Count < 1)
            {
                // MachineStatus and its message are set only if no earlier reason was set. Each
                // reason key is added to the dictionary at most once.
                if (entity.MachineStatus == netModel.CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.ToolParamError;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    if (!string.IsNullOrEmpty(entity.ToolNumberFromFile))
                    {
                        entity.MachineStatusErrorMsg += " " + entity.ToolNumberFromFile;
                    }
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.配置不能正确出的参数))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.配置不能正确出的参数, paraToolName + " " + netModel.Tips.CTips.CannotFindToolForParam + ":ToolsMachineDirections");
                }
                return false;
            }
            // Millings with a width and a VertexesType other than 0 keep only tools within 0.1 of
            // that width: width 6 keeps a 6.05 tool and drops a 6.2 tool.
            if (entity.Width > 0 && entity.VertexesType != 0)
            {
                matchTools.RemoveAll(t => Math.Abs(t.Diameter - entity.Width) > 0.1);
            }

            netCore.Util.ToolsLimitHelper.RemoveOutLimitToolsForDoor(matchTools, entity, sixSideDrillGlobalParams, panel, tripLimitEntity);

            if (matchTools == null || matchTools.Count < 1)
            {
                if (entity.MachineStatus == netModel.CanNotMachineReasonType.None)
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.Beyond;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.不能正确出的界限))
                {
                    entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.不能正确出的界限, paraToolName + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                }

                return false;
            }

            //配置中的刀号和图纸中正确的刀号不匹配
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                // A ToolNo from the drawing must survive all the filters. Unlike the earlier
                // failures, this one overwrites MachineStatus even when a reason was already set.
                if (!matchTools.Exists(o => o.Number == entity.ToolNo))
                {
                    entity.MachineStatus = netModel.CanNotMachineReasonType.ToolParamError;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.刀具参数设置错误))
                    {
                        entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.刀具参数设置错误, paraToolName + " " + netModel.Tips.CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(netModel.CanNotMachineReasonEnum.不能正确出的界限))
                    {
                        entity.MachineStatusErrorMsgDic.Add(netModel.CanNotMachineReasonEnum.不能正确出的界限, paraToolName + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // Without a ToolNo, the first remaining tool is taken and written back to the
                // milling.
                entity.ToolNo = matchTools[0].Number;
            }
            //确定了刀，将这把刀加入ToolsList中
            if (!entity.ToolsList.Contains(entity.ToolNo))
            {
                entity.ToolsList.Add(entity.ToolNo);
            }
            return true;
        }

        /// <summary>
        /// With through-slot milling on, a closed Down or Back milling at least as deep as the
        /// panel becomes two DeepCopy results, one per face. Each is cut to half the thickness plus
        /// ThroughHoleAddDepth: 18 thick with 0.5 extra gives 9.5 each, overlapping by 1 in the
        /// middle. The Down copy keeps the copied GuIdCode, and only the Back copy gets a new one.
        /// Anything else comes back as a one-item list holding the same milling object.
        /// </summary>
        public static List<CBaseMilling> ThroughMillingDisintergrate(CBaseMilling milling, CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            List<CBaseMilling> millingsDisintergrated = new List<CBaseMilling>();
            //处理选中大板切割时候全切方式
            //1.在单一面切割 2.深度大于鸡洞小板厚度 才可以全切
            if (paramStation.IsThroughSlotMilling)
            {
                if (milling.OperatePlane == netToolLib.OperatePlaneFlags.Down || milling.OperatePlane == netToolLib.OperatePlaneFlags.Back)
                {
                    if (milling.Depth >= Math.Abs(panel.Thickness) && milling.IsClosed)
                    {
                        //这里进行加工拆分
                        CBaseMilling millingDown = netCore.ObjectHelper.DeepCopy(milling);
                        CBaseMilling millingBack = netCore.ObjectHelper.DeepCopy(milling);
                        millingDown.Depth = Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;
                        millingDown.OperatePlane = netToolLib.OperatePlaneFlags.Down;
                        millingBack.Depth = Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;
                        millingBack.OperatePlane = netToolLib.OperatePlaneFlags.Back;
                        millingBack.GuIdCode = Guid.NewGuid().ToString("N");
                        millingsDisintergrated.Add(millingDown);
                        millingsDisintergrated.Add(millingBack);
                    }
                    else
                    {
                        millingsDisintergrated.Add(milling);
                    }
                }
                else
                {
                    millingsDisintergrated.Add(milling);
                }
            }
            else
            {
                millingsDisintergrated.Add(milling);
            }

            return millingsDisintergrated;
        }
        /// <summary>
        /// True only when through-slot milling is on and the milling is on Down or Back, closed,
        /// and at least |thickness| deep. This is the same split rule ThroughMillingDisintergrate
        /// applies inline.
        /// </summary>
        private static bool NeedSplitMillingForDoor(CBaseMilling milling, CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            //处理选中大板切割时候全切方式
            //1.在单一面切割 2.深度大于鸡洞小板厚度 才可以全切
            if (paramStation.IsThroughSlotMilling)
            {
                if (milling.OperatePlane == netToolLib.OperatePlaneFlags.Down || milling.OperatePlane == netToolLib.OperatePlaneFlags.Back)
                {
                    if (milling.Depth >= Math.Abs(panel.Thickness) && milling.IsClosed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Splits like ThroughMillingDisintergrate, but also tags each half with its
        /// through-milling style and links it to the original through ParentGuIdCode and
        /// ParentMainGuIdCode. Each half takes its GUID from a panel.CamMachingSort entry that
        /// matches the original's ids and that style. A half with such an entry therefore gets the
        /// same id on every call; otherwise a new GUID is made each time.
        /// </summary>
        public static List<CBaseMilling> ThroughMillingDisintergrateForDoor(CBaseMilling milling, CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            List<CBaseMilling> millingsDisintergrated = new List<CBaseMilling>();

            if (NeedSplitMillingForDoor(milling, panel, paramStation))
            {
                //这里进行加工拆分
                CBaseMilling millingDown = netCore.ObjectHelper.DeepCopy(milling);
                CBaseMilling millingBack = netCore.ObjectHelper.DeepCopy(milling);
                millingDown.Depth = Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;
                millingDown.OperatePlane = netToolLib.OperatePlaneFlags.Down;
                millingDown.MachineStyle = netModel.Enum.MachineStyleEnum.ThroughMillingDown;
                millingDown.ParentGuIdCode = milling.GuIdCode;
                millingDown.ParentMainGuIdCode = milling.ParentMainGuIdCode;
                string downGuid = Guid.NewGuid().ToString("N");
                List<netModel.Attachment.MachingSortEntity> orderEntity = new List<netModel.Attachment.MachingSortEntity>();
                // A null sort list is handled as an empty one.
                if (panel.CamMachingSort != null)
                {
                    orderEntity = panel.CamMachingSort;
                }
                if (orderEntity.Count > 0 && orderEntity.Exists(o => o.BaseMachingId == milling.ParentMainGuIdCode && o.ParentMachingId == milling.GuIdCode && o.MachineStyle == netModel.Enum.MachineStyleEnum.ThroughMillingDown))
                {
                    downGuid = orderEntity.FirstOrDefault(o => o.BaseMachingId == milling.ParentMainGuIdCode && o.ParentMachingId == milling.GuIdCode && o.MachineStyle == netModel.Enum.MachineStyleEnum.ThroughMillingDown).SubMachingId;
                }
                millingDown.GuIdCode = downGuid;

                millingBack.Depth = Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;
                millingBack.OperatePlane = netToolLib.OperatePlaneFlags.Back;
                millingBack.MachineStyle = netModel.Enum.MachineStyleEnum.ThroughMillingBack;
                millingBack.ParentGuIdCode = milling.GuIdCode;
                millingBack.ParentMainGuIdCode = milling.ParentMainGuIdCode;

                string backGuid = Guid.NewGuid().ToString("N");
                if (orderEntity.Count > 0 && orderEntity.Exists(o => o.BaseMachingId == milling.ParentMainGuIdCode && o.ParentMachingId == milling.GuIdCode && o.MachineStyle == netModel.Enum.MachineStyleEnum.ThroughMillingBack))
                {
                    backGuid = orderEntity.FirstOrDefault(o => o.BaseMachingId == milling.ParentMainGuIdCode && o.ParentMachingId == milling.GuIdCode && o.MachineStyle == netModel.Enum.MachineStyleEnum.ThroughMillingBack).SubMachingId;
                }
                millingBack.GuIdCode = backGuid;
                millingsDisintergrated.Add(millingDown);
                millingsDisintergrated.Add(millingBack);
            }
            else
            {
                millingsDisintergrated.Add(milling);
            }

            return millingsDisintergrated;
        }

        #region 关联工艺
        /// <summary>
        /// 从铣槽得到关联工艺铣槽
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static CBaseMilling GetInnerCraftMilling(CBaseMilling item)
        {
            // Only the DeepCopy result is changed. It gets InnerCraftToolNo only when MillingParam
            // is set, and it always gets a new GUID.
            CBaseMilling newItem = netCore.ObjectHelper.DeepCopy(item);
            if (newItem.MillingParam != null)
            {
                //改变刀号
                newItem.ToolNo = newItem.MillingParam.InnerCraftToolNo;
            }
            newItem.MachineStyle = netModel.Enum.MachineStyleEnum.InnerCraftMilling;
            newItem.GuIdCode = Guid.NewGuid().ToString("N");
            return newItem;
        }

        /// <summary>
        /// 从自定义拉槽得到拉槽
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static List<CBaseMilling> GetCustomDiagramsMilling(netModel.netHole.BasePanelHoleSlot.BaseCustomDiagram item)
        {
            // Returns at most one milling for the diagram outline, plus one for each entry of
            // RectangleVertexes. Both parts are optional, so the list may be empty. item.ParamObj
            // is dereferenced in both parts.
            List<CBaseMilling> milling = new List<CBaseMilling>();
            netModel.netHole.CreatingEditingParam.CCustomDiagramParam customDiagramParam = item.ParamObj;
            if (item.Vertexes.Count > 0)
            {
                //坐标属性赋值
                CBaseMilling newItem = new CBaseMilling();
                // Ids from the parameter object are used only when not empty; otherwise the new
                // milling keeps the values it was constructed with.
                if (!string.IsNullOrEmpty(customDiagramParam.MachineId))
                {
                    newItem.GuIdCode = customDiagramParam.MachineId;
                }
                if (!string.IsNullOrEmpty(customDiagramParam.MachineIdClearEdge))
                {
                    newItem.ClearEdgeGuId = customDiagramParam.MachineIdClearEdge;
                }

                newItem.Depth = customDiagramParam.Depth;
                newItem.IsClosed = item.IsClosed;
                newItem.OperatePlane = item.OperatePlane;
                newItem.Pocket = 0;
                // MachiningMethod values other than 0 to 3 leave Pocket at 0 and ToolOffset as
                // constructed.
                if (customDiagramParam.MachiningMethod == 0)
                {
                    //拼版取边 X挖空
                    newItem.Pocket = 1;
                    newItem.ToolOffset = netHoleModel.ToolOffset.None;
                    newItem.ClosedPocketNCMode = 0;
                }
                else if (customDiagramParam.MachiningMethod == 1)
                {
                    //中心R
                    newItem.ToolOffset = netHoleModel.ToolOffset.RadiusMachining;
                }
                else if (customDiagramParam.MachiningMethod == 2)
                {
                    //X挖空
                    newItem.ToolOffset = netHoleModel.ToolOffset.None;
                }
                else if (customDiagramParam.MachiningMethod == 3)
                {
                    //外切
                    newItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
                }

                // The vertex list is assigned by reference, so the new milling and item share it.
                newItem.Vertexes = item.Vertexes;
                newItem.ToolNo = item.ToolNo;
                newItem.ToolNoClearEdge = customDiagramParam.ToolNoClearEdge;
                //clearangle
                newItem.ToolDiameterWhenClearAngle = newItem.ToolNo;
                newItem.IsZMiddle = false;
                newItem.MachineStyle = netModel.Enum.MachineStyleEnum.CustomDiagram;
                newItem.DustCoverDisabled = item.DustCoverDisabled;
                milling.Add(newItem);
            }

            if (item.RectangleVertexes.Count > 0)
            {
                // CustomerRectangles is indexed with the same i, so it needs at least as many
                // entries as RectangleVertexes. Each ClearAngleToolNo must be non-null for Trim.
                for (int i = 0; i < item.RectangleVertexes.Count; i++)
                {
                    //坐标属性赋值
                    CBaseMilling baseMilling = item.RectangleVertexes[i];
                    CBaseMilling newItem = new CBaseMilling();
                    newItem.VertexesType = 0;
                    newItem.Depth = baseMilling.Depth;
                    newItem.IsClosed = true;
                    newItem.OperatePlane = item.OperatePlane;
                    newItem.Pocket = 1;
                    newItem.ToolOffset = netHoleModel.ToolOffset.None;
                    // Clockwise rectangles are reversed in place, which also changes the input
                    // item's list. That same list is then shared with the new milling.
                    if (!IsPolygonAntiClockWise(baseMilling.Vertexes))
                    {
                        baseMilling.Vertexes.Reverse();
                    }
                    newItem.Vertexes = baseMilling.Vertexes;
                    newItem.ToolNo = customDiagramParam.CustomerRectangles[i].ToolNo;
                    newItem.ToolNoClearEdge = customDiagramParam.CustomerRectangles[i].ClearAngleToolNo.Trim();
                    //clearangle
                    newItem.ToolDiameterWhenClearAngle = newItem.ToolNo;
                    newItem.ClosedPocketNCMode = 0;
                    newItem.IsZMiddle = false;
                    newItem.GuIdCode = baseMilling.GuIdCode;
                    newItem.ClearEdgeGuId = baseMilling.ClearEdgeGuId;
                    newItem.MachineStyle = netModel.Enum.MachineStyleEnum.AllPanelRectangle;
                    newItem.DustCoverDisabled = item.DustCoverDisabled;
                    milling.Add(newItem);
                }
            }
            return milling;
        }

        /// <summary>
        /// 判断是否是逆时针
        /// </summary>
        /// <returns></returns>
        static bool IsPolygonAntiClockWise(List<netDxf.Entities.LwPolylineVertex> ptV)
        {
            // Only positions are used and bulges are ignored, so arcs are judged by their
            // endpoints alone.
            List<netDxf.Vector2> vectorList = new List<netDxf.Vector2>();
            foreach (var item in ptV)
            {
                vectorList.Add(item.Position);
            }
            return netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(vectorList);
        }
        #endregion

        #region clearEdge
        /// <summary>
        /// 从铣槽得到清边铣槽
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static CBaseMilling GetClearEdgeMilling(CBaseMilling item)
        {
            // Only the DeepCopy result is changed. It takes the clear-edge tool, and its style
            // maps CustomDiagram, AllPanelRectangle and T50WashDrill to their clear-edge styles
            // and anything else to ClearEdgeMilling.
            CBaseMilling newItem = netCore.ObjectHelper.DeepCopy(item);
            newItem.ToolNo = item.ToolNoClearEdge;
            if (newItem.MachineStyle == netModel.Enum.MachineStyleEnum.CustomDiagram)
            {
                newItem.MachineStyle = netModel.Enum.MachineStyleEnum.CustomDiagramClearEdge;
            }
            else if (newItem.MachineStyle == netModel.Enum.MachineStyleEnum.AllPanelRectangle)
            {
                newItem.MachineStyle = netModel.Enum.MachineStyleEnum.AllPanelRectangleClearEdge;
            }
            else if (newItem.MachineStyle == netModel.Enum.MachineStyleEnum.T50WashDrill)
            {
                //洗孔 修改g50属性
                newItem.MachineStyle = netModel.Enum.MachineStyleEnum.T50WashDrillClearEdge;
            }
            else
            {
                newItem.MachineStyle = netModel.Enum.MachineStyleEnum.ClearEdgeMilling;
            }
            // The copy is linked to the source through ParentMainGuIdCode and takes the source's
            // ClearEdgeGuId as its own id.
            newItem.ParentMainGuIdCode = item.GuIdCode;
            newItem.GuIdCode = item.ClearEdgeGuId;
            return newItem;
        }
        #endregion clearEdge

        #region contour
        /// <summary>
        /// 从大板得到外形铣槽
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static CBaseMilling GetContourMilling(CBasePanel panel, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            // Builds one closed contour milling from the whole panel outline. It is cut with an XY
            // offset to panel.Thickness with the contour tool, and gets a new GUID on each call.
            CBaseMilling millingItem = new CBaseMilling();
            //从大板vertexes获取点
            List<netDxf.Entities.LwPolylineVertex> tmpVertexes = netCore.ObjectHelper.DeepCopy(panel.Vertexes);
            // A clockwise outline is reversed, so the contour always runs anticlockwise.
            if (!IsPolygonAntiClockWise(tmpVertexes))
            {
                //强制逆时针切外形
                tmpVertexes.Reverse();
            }

            //一刀锣外形一样需要在工艺文件添加数据
            millingItem.GuIdCode = Guid.NewGuid().ToString("N");
            millingItem.Depth = panel.Thickness;
            millingItem.IsClosed = true;
            millingItem.IsContour = true;
            millingItem.ToolOffset = netHoleModel.ToolOffset.XYMachining;
            millingItem.Vertexes = tmpVertexes;
            millingItem.ToolNo = paramStation.ContourToolNumber;
            millingItem.ClosedPocketNCMode = 0;
            millingItem.IsZMiddle = false;
            millingItem.MachineStyle = netModel.Enum.MachineStyleEnum.OutSideMilling;
            return millingItem;
        }

        #endregion

        /// <summary>
        /// Removes, in place, Down millings when IsOutputMillings is false and Back millings when
        /// IsOutputMillingsBack is false. Millings on other planes are always kept.
        /// </summary>
        public static void RemoveMillingInNoMaching(List<CBaseMilling> list, netCore.Model.GlobalProcessParamUtil paramStation)
        {
            if (!paramStation.IsOutputMillings)
            {
                list.RemoveAll(s => s.OperatePlane == netToolLib.OperatePlaneFlags.Down);
            }
            if (!paramStation.IsOutputMillingsBack)
            {
                list.RemoveAll(s => s.OperatePlane == netToolLib.OperatePlaneFlags.Back);
            }
        }

        /// <summary>
        ///  是否是需要防尘罩禁用
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseMilling itemObj, Dictionary<netModel.netG.CamObjectType, List<netModel.Param.DustCoverDistableInfo>> dustCoverDistableDic)
        {
            // Starts from false, so a reused milling loses any earlier setting.
            itemObj.DustCoverDisabled = false;
            List<netModel.Param.DustCoverDistableInfo> distableInfos = new List<netModel.Param.DustCoverDistableInfo>();
            // ParentSourceType takes priority over ObjectType. If it is set but has no entry,
            // ObjectType is not tried and no info applies.
            if (itemObj.ParentSourceType != netModel.netG.CamObjectType.None)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ParentSourceType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ParentSourceType];
                }
            }
            else if (itemObj.ObjectType != netModel.netG.CamObjectType.None)
            {
                if (dustCoverDistableDic.ContainsKey(itemObj.ObjectType))
                {
                    distableInfos = dustCoverDistableDic[itemObj.ObjectType];
                }
            }
            // Only the false entry of the oblique table is ever looked up here.
            bool oblique = false;
            List<int> intFaces = new List<int>();
            List<int> intobliques = new List<int>();
            if (netCore.DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                intFaces = netCore.DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (netCore.DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(oblique))
            {
                intobliques = netCore.DustCoverObjTypeDic.DicObliqueContainTypes[oblique];
            }
            // The dust cover is disabled when any info entry matches both a face type listed for
            // the milling's plane and an allowed oblique value. Missing table entries give empty
            // lists, so nothing matches.
            if (distableInfos.Exists(o => intFaces.Contains(o.FaceType) && intobliques.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }



}
