/*
 * Emits one G01 NC block per DXF path point in list order, numbering blocks from iNo and shifting
 * each Y by minus allPushDis. The first point carries the approach feed and the second the G01
 * feed. Later points carry no feed of their own. Slow-layer index pairs then override feeds: the
 * point after a pair's key gets the slow feed, and the point after its value gets the G01 feed
 * again.
 */
using System;
using System.Collections.Generic;
using netDxf;
using System.Text;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
        /// <summary>
        /// DXF切削路径按编码正排生成
        /// </summary>
        private void GenPathNormalOrder(Dictionary<string, object> processParams, double allPushDis, List<Vector3> pathPoints, ref StringBuilder stringBuilder, ref int iNo)
        {
            var slowLayerDict = GetSlowLayerIndexes(processParams, pathPoints);
            string line = string.Empty;

            // Feed suffixes exactly as the first two blocks end, so they can be matched and
            // removed.
            var newG01Speed = string.Format(" F{0}", processParams["PlateApproachingSpeed"]);
            var oldG01Speed = string.Format(" F{0}", processParams["G01Speed"]);

            for (int i = 0; i < pathPoints.Count; i++)
            {
                if (i == 0)
                {
                    line = string.Format("N{0} G01 X{1} Y{2} F{3}", iNo++, pathPoints[i].X.ToString("0.####"), (pathPoints[i].Y - allPushDis).ToString("0.####"), processParams["PlateApproachingSpeed"]);
                }
                else if (i == 1)
                {
                    line = string.Format("N{0} G01 X{1} Y{2} F{3}", iNo++, pathPoints[i].X.ToString("0.####"), (pathPoints[i].Y - allPushDis).ToString("0.####"), processParams["G01Speed"]);
                }
                else
                {
                    line = string.Format("N{0} G01 X{1} Y{2}", iNo++, pathPoints[i].X.ToString("0.####"), (pathPoints[i].Y - allPushDis).ToString("0.####"));
                }

                //处理慢速层
                foreach (var item in slowLayerDict)
                {
                    if (i == item.Key + 1)
                    {
                        // Drops an existing trailing feed before appending, so a block keeps a
                        // single F word; e.g. at i == 1 the " F" G01 suffix is replaced by the
                        // slow feed.
                        line = RemoveTrailingFeed(RemoveTrailingFeed(line, newG01Speed), oldG01Speed);
                        line = string.Format("{0} F{1}", line, processParams["SlowLayerSpeed"]);
                    }
                    else if (i == item.Value + 1)
                    {
                        line = RemoveTrailingFeed(RemoveTrailingFeed(line, newG01Speed), oldG01Speed);
                        line = string.Format("{0} F{1}", line, processParams["G01Speed"]);
                    }
                }

                stringBuilder.AppendLine(line);
            }
        }

        private static string RemoveTrailingFeed(string line, string feed)
        {
            // Ordinal suffix match; a line not ending in exactly this text is returned unchanged.
            return line.EndsWith(feed, StringComparison.Ordinal) ? line.Substring(0, line.Length - feed.Length) : line;
        }
    }
}
