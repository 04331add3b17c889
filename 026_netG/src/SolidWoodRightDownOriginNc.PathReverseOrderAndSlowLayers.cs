/*
 * Writes a tool path as G01 NC blocks in reverse point order, shifting each Y by allPushDis, and
 * slows the feed over slow-layer stretches. GetSlowLayerIndexes maps each configured slow-layer
 * polyline to a start and end index on the path. GenPathReverseOrder then switches the feed to
 * SlowLayerSpeed where a range is entered and back to G01Speed where it is left. Blocks go into
 * the caller's StringBuilder, numbered from the shared iNo counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netG
{
    /// <summary>
    /// 实木右下角原点NC
    /// </summary>
    public partial class SolidWoodRightDownOriginNc
    {
        private void GenPathReverseOrder(Dictionary<string, dynamic> processParams, double allPushDis,
            List<Vector3> pathPoints, ref StringBuilder stringBuilder, ref int iNo)
        {
            var slowLayerIndexes = GetSlowLayerIndexes(processParams, pathPoints);

            string f = "", l, str;

            l = string.Format(" F{0}", processParams["PlateApproachingSpeed"]);
            str = string.Format(" F{0}", processParams["G01Speed"]);

            // Walks from the last point to the first. The first block emitted carries the approach
            // feed, the second switches to G01Speed, and later blocks inherit the modal feed.
            for (int i = pathPoints.Count - 1; i >= 0; i--)
            {
                if (i == pathPoints.Count - 1)
                    f = string.Format("N{0} G01 X{1} Y{2} F{3}", iNo++, pathPoints[i].X.ToString("0.####"),
                        (pathPoints[i].Y - allPushDis).ToString("0.####"), processParams["PlateApproachingSpeed"]);
                else if (i == pathPoints.Count - 2)
                    f = string.Format("N{0} G01 X{1} Y{2} F{3}", iNo++, pathPoints[i].X.ToString("0.####"),
                        (pathPoints[i].Y - allPushDis).ToString("0.####"), processParams["G01Speed"]);
                else
                    f = string.Format("N{0} G01 X{1} Y{2}", iNo++, pathPoints[i].X.ToString("0.####"),
                        (pathPoints[i].Y - allPushDis).ToString("0.####"));

                foreach (var item in slowLayerIndexes)
                {
                    // Moving backwards, the block to Value-1 is the first move inside a range, so
                    // the slow feed starts there. The block to Key-1 is the first move past the
                    // range, so G01Speed is restored. A range starting at index 0 gets no restore
                    // block.
                    if (i == item.Value - 1)
                    {
                        // RemoveTrailingFeed is applied for both l and str before the new F word
                        // is appended.
                        f = RemoveTrailingFeed(RemoveTrailingFeed(f, l), str);
                        f = string.Format("{0} F{1}", f, processParams["SlowLayerSpeed"]);
                    }
                    else if (i == item.Key - 1)
                    {
                        f = RemoveTrailingFeed(RemoveTrailingFeed(f, l), str);
                        f = string.Format("{0} F{1}", f, processParams["G01Speed"]);
                    }
                }

                stringBuilder.AppendLine(f);
            }

        }

        public static Dictionary<int, int> GetSlowLayerIndexes(Dictionary<string, dynamic> processParams,
            List<Vector3> pathPoints)
        {
            var result = new Dictionary<int, int>();

            #region 挂接慢速层

            // A disabled flag returns an empty map, so the path keeps its normal feeds.
            if (!processParams["IsEnableSlowLayer"])
            {
                return result;
            }

            if (processParams.ContainsKey("SlowLayerPoints"))
            {
                foreach (
                    List<Vector3> sp in processParams["SlowLayerPoints"])
                {
                    // Points are matched by Vector3 equality. A polyline whose first or last point
                    // is not found gives -1 and is skipped.
                    int iStart = pathPoints.FindIndex(p => p.Equals(sp[0]));
                    int iEnd = pathPoints.FindIndex(p => p.Equals(sp[sp.Count() - 1]));

                    int min = Math.Min(iStart, iEnd);
                    // Key is the lower index and Value the higher, whatever the polyline's
                    // direction. A later range with an already used start index is dropped.
                    if (iStart >= 0 && iEnd >= 0 && !result.ContainsKey(min))
                    {
                        result.Add(min, Math.Max(iStart, iEnd));
                    }

                }
            }

            // Sorts ranges by start and merges chains where one range ends where the next begins.
            // For example, (2,5),(5,8),(10,12) becomes (2,8),(10,12).
            if (result.Count > 1)
            {
                var before = result.ToList().OrderBy(t => t.Key).ToList();
                result = new Dictionary<int, int>();

                for (int i = 0; i < before.Count - 1; i++)
                {
                    int firstKey = before[i].Key;
                    int lastValue = before[i].Value;

                    #region 合并

                    for (int j = i; j < before.Count - 1; j++)
                    {
                        if (before[j].Value != before[j + 1].Key)
                            break;
                        lastValue = before[j + 1].Value;
                        // Advancing i skips the ranges just merged, so they are not added again.
                        i++;
                    }

                    #endregion

                    result.Add(firstKey, lastValue);
                }

                // The outer loop stops before the last sorted range, so that range is added here
                // unless a merge already reached its end.
                if (result.Last().Value != before.Last().Value)
                    result.Add(before.Last().Key, before.Last().Value);
            }

            #endregion

            return result;
        }
    }
}
