/*
 * Orders slot features for machining by a greedy nearest-neighbour walk, and turns point paths
 * into dotted, coloured compensation lines. It also declares the holder types for tools, drills
 * and slots that carry this data. The ordering walk consumes the list it is given, so callers
 * receive a new ordered list and keep an emptied original.
 */
using NceCrcHelper;
using netCore.netMap;
using netDxf;
using netMap;
using netMapModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace netG
{
    /// <summary>
    /// 无明显方向的后处理，使用时请先参照后处理的坐标方向调好中轴线
    /// </summary>
    public partial class SolidWoodNcGenerator
    {
        # region method

        /// <summary>
        /// 获取槽口加工顺序
        /// </summary>
        /// <param name="map"></param>
        /// <param name="oldSlotInfos"></param>
        /// <returns></returns>
        protected virtual List<SlotInfo> SlotInfoInfosOrder(IxneNia map, List<SlotInfo> oldSlotInfos)
        {
            var orderedSlots = new List<SlotInfo>();
            // The start corner comes from the smallest low-left X, the largest low-right X and the
            // smallest low-right Y over all slot extents; an empty list makes Min throw before the
            // loop is reached.
            var maxRight = oldSlotInfos.Min(a => a.CFeature.Shape.Extent.LowLeft.X);
            var maxLeft = oldSlotInfos.Max(a => a.CFeature.Shape.Extent.LowRight.X);
            var downRight = oldSlotInfos.Min(a => a.CFeature.Shape.Extent.LowRight.Y);
            Vector3 start;

            // The process parameter picks which X bound is used, while Y is always the lowest
            // edge.
            if (map.ProcessParams["LeftCutDirection"])
            {
                start = new Vector3(maxRight, downRight, 0);
            }
            else
            {
                start = new Vector3(maxLeft, downRight, 0);
            }
            while (oldSlotInfos.Count > 0)
            {
                // Each pass picks the slot whose first layer's first point lies nearest the
                // current position in XY; ties keep list order because OrderBy is stable.
                var slot = oldSlotInfos.OrderBy(a => Vector3.DistanceXY(a.Layers.First().Steps.First().First().First(), start)).First();
                // The walk then continues from the last point of that slot's first layer, so with
                // start (0,0), a slot running from (5,0) to (10,0) is taken first and the next
                // search measures from (10,0).
                start = slot.Layers.First().Steps.Last().Last().Last();
                orderedSlots.Add(slot);
                // Removing the chosen slot from the caller's list is what ends the loop.
                oldSlotInfos.Remove(slot);
            }

            return orderedSlots;
        }

        protected static List<CCutterCompensationLine> ReturnCutterLines(List<Vector3> Points, Color color)
        {
            // Wraps a single path so it yields exactly one line.
            return ReturnCutterLines(new List<List<Vector3>> { Points}, color);
        }

        /// <summary>
        /// 记录刀路走刀点列表
        /// </summary>
        /// <param name="linePath"></param>
        protected static List<CCutterCompensationLine> ReturnCutterLines(List<List<Vector3>> linePath,Color color)
        {
            var cutters = new List<CCutterCompensationLine>();
            foreach (var pointlist in linePath)
            {
                // Each point list becomes one dotted line in the given colour, built from freshly
                // constructed vectors rather than the caller's points.
                cutters.Add(new CCutterCompensationLine
                {
                    DashStyle = DashStyle.Dot,
                    LineColor = color,
                    Points = (from point in pointlist
                              select new Vector3(point.X, point.Y, point.Z)).ToList()
                });
            }
            return cutters;
        }

        #endregion

        # region object  

        /// <summary>
        /// 刀具
        /// </summary>
        protected class ToolInfo
        {
            public int Id { get; set; }
            public double Diameter { get; set; }
            public bool IsBuilded { get; set; }
        }

        protected class DrillInfo
        {
            public CCircle CCircle { get; set; }
            /// <summary>
            /// 是否已经加工
            /// </summary>
            public bool IsBuilded { get; set; }
        }

        protected class SlotInfo
        {
            public CFeature CFeature { get; set; }
            /// <summary>
            /// 槽或孔(用户坐标)
            /// </summary>
            public List<MLayer> Layers { get; set; }

            public bool IsSinkSlot { get; set; }

            /// <summary>
            /// 校验码
            /// </summary>
            public NceCrcApi.crc_t Crc { get; set; }

            /// <summary>
            /// 包含这条封闭线的父级
            /// </summary>
            public CFeature Parent { get; set; }

            public bool IsAsc { get; set; }

            public class MLayer
            {
                /// <summary>
                /// 该层的Z坐标
                /// </summary>
                public double ZCoor { get; set; }
                /// <summary>
                /// 该层的所有步
                /// </summary>
                public List<List<List<Vector3>>> Steps { get; set; }
            }
        }

        # endregion    
    }
}
