/*
 * Maps display axis slots to channel axis indices and exposes per-axis coordinate, offset and
 * statistics views built on that mapping. The constructor fills the static MapIndex table from a
 * Lua table. Initialize then registers the CAN_DIS string tag provider, which resolves an accessor
 * path to a channel and a slot and turns the slot into an axis name through MapIndex. It then
 * builds the WorkCoorMap views and finally the StatisticsMap views. Both the provider and the
 * StatisticsMap indexer read MapIndex, so the constructor must run before either of them is used.
 */
using System;
using System.Text.RegularExpressions;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Core;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 轴值映射
    /// </summary>
    public class AxisValueMap
    {
        /// <summary>
        /// Static, so every instance and the StatisticsMap indexer share one table. Slot i holds
        /// the channel axis index shown at display position i. A constructor given a non-empty
        /// table replaces the whole array; a null or empty table leaves the previous array in
        /// place.
        /// </summary>
        public static int[] MapIndex;

        public AxisValueMap(object displayMap)
        {
            var pairs = new LuaNet.NLua().GetTableItems(displayMap);
            if (pairs != null && pairs.Count > 0)
            {
                // The array length is the entry count, so keys are expected to run from 0 to
                // Count-1, and a key at or above the count throws. For example, the table
                // {[0]=2,[1]=0,[2]=1} gives MapIndex {2,0,1}.
                MapIndex = new int[pairs.Count];
                foreach (var item in pairs)
                {
                    // Lua numbers arrive as boxed objects, and Convert.ToInt32 turns them into
                    // ints. It throws if a key or value is not numeric.
                    int key = Convert.ToInt32(item.Key);
                    int value = Convert.ToInt32(item.Value);
                    MapIndex[key] = value;
                }
            }
        }

        /// <summary>
        /// 0
        /// </summary>
        public WorkCoorMap CurrentWorkCoor { get; set; }
        /// <summary>
        /// 1 位置
        /// </summary>
        public WorkCoorMap Position { get; set; }

        /// <summary>
        /// 2 剩余行程
        /// </summary>
        public WorkCoorMap SurplusDistance { get; set; }

        /// <summary>
        /// 4 G54扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G54OffsetEx.Desc, G54工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G54OffsetEx.Desc, G54工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G54OffsetEx { get; set; }

        /// <summary>
        /// 5 G55扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G55OffsetEx.Desc, G55工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G55OffsetEx.Desc, G55工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G55OffsetEx { get; set; }

        /// <summary>
        /// 6 G56扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G56OffsetEx.Desc, G56工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G56OffsetEx.Desc, G56工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G56OffsetEx { get; set; }

        /// <summary>
        /// 7 G57扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G57OffsetEx.Desc, G57工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G57OffsetEx.Desc, G57工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G57OffsetEx { get; private set; }

        /// <summary>
        /// 8 G58扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G58OffsetEx.Desc, G58工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G58OffsetEx.Desc, G58工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G58OffsetEx { get; set; }

        /// <summary>
        /// 9 G59扩展
        /// </summary>
        [Attr("Name", "${LS:Param.G59OffsetEx.Desc, G59工件偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.G59OffsetEx.Desc, G59工件偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap G59OffsetEx { get; set; }

        /// <summary>
        /// 10 公共扩展
        /// </summary>
        [Attr("Name", "${LS:Param.PublicOffsetEx, 公共偏置}(${CAN_DIS})")]
        [Attr("Desc", "${LS:Param.PublicOffsetEx.Desc, 公共偏置}(${CAN_DIS})")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Tag), "Manufacturer,AX")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Unit), "mm")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Format), "%f3")]
        [Attr(nameof(Obledex.Phoenix.Framework.Attr.Check), "{LE = -99999, GE = 99999}")]
        public WorkCoorMap PublicOffsetEx { get; set; }

        /// <summary>
        /// 统计最大坐标
        /// </summary>
        public StatisticsMap MotionMax { get; private set; }

        /// <summary>
        /// 统计最小坐标
        /// </summary>
        public StatisticsMap MotionMin { get; private set; }

        /// <summary>
        /// 统计位移范围
        /// </summary>
        public StatisticsMap MotionScope { get; private set; }

        /// <summary>
        /// 统计切割最大坐标
        /// </summary>
        public StatisticsMap CuttingMax { get; private set; }

        /// <summary>
        /// 统计切割最小坐标
        /// </summary>
        public StatisticsMap CuttingMin { get; private set; }

        /// <summary>
        /// 统计切割范围
        /// </summary>
        public StatisticsMap CuttingScope { get; private set; }

        /// <summary>
        /// 统计坐标系
        /// </summary>
        public bool StatisticsIsMachinoor { get => StatisticsMap.IsMachinoor; set => StatisticsMap.IsMachinoor =value; }

        /// <summary>
        /// 获取轴索引
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool GetIndex(MemberAccessor accessor, out int index)
        {
            // Typed accessors are tried first, so the path is parsed only when the accessor does
            // not carry the index directly.
            if (accessor is ArrayAccessor arrayAccessor)
            {
                index = arrayAccessor.Index;
                return true;
            }
            else if (accessor is IndexAccessor indexAccessor)
            {
                // An IndexAccessor counts only when its key is an int. Any other key type falls
                // through to the path parse below.
                object key = indexAccessor.IndexKey;
                if (key is int k)
                {
                    index = k;
                    return true;
                }
            }

            // Only the last bracketed number in the path is used. For example, "Axes[1].Pos[5]"
            // yields 5.
            var reg = new Regex(@"\[[0-9]+\]", RegexOptions.IgnoreCase);
            var matche = reg.Matches(accessor.PhoenixPath);
            if (matche.Count > 0)
            {
                string key = matche[matche.Count - 1].Value;
                if (int.TryParse(key.Substring(1, key.Length - 2), out int k))
                {
                    index = k;
                    return true;
                }
            }

            // On failure, index is -1 and the method returns false; callers then return null from
            // the tag provider.
            index = -1;
            return false;
        }

        public void Initialize(Auto auto, WorkCoor workCoor, Axes axes)
        {
            // 1 注册轴映射
            StringParser.RegisterStringTagProvider(
                "CAN_DIS",
                (accessor) =>
                {
                    //1 获取轴实例
                    string path = accessor.PhoenixPath;
                    object obj = null;
                    int index = -1;
                    // "Phoenix.G.Ch" is 12 characters long, so the search for the next dot starts
                    // at the channel number. For example, "Phoenix.G.Ch1.Pos[2]" finds the dot at
                    // index 13 and looks up "Phoenix.G.Ch1". A path with no dot after the channel
                    // number makes Substring throw.
                    if (path.StartsWith("Phoenix.G.Ch"))
                    {
                        obj = Phoenix.GetObject(path.Substring(0, path.IndexOf('.', 12)));
                        if (!GetIndex(accessor, out index))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // For other paths, exactly one "ChN" token must appear. With zero or
                        // several matches, obj stays null and the result is an empty string rather
                        // than null.
                        Regex regexPath = new Regex(@"Ch[0-9]+", RegexOptions.IgnoreCase);
                        var matches = regexPath.Matches(path);
                        if (matches.Count == 1)//可能是3D那种由几个部分组合而成
                        {
                            obj = Phoenix.GetObject("Phoenix.G." + matches[0].Value);
                            if (!GetIndex(accessor, out index))
                            {
                                return null;
                            }
                        }
                        var matchesPhoenixPath = regexPath.Matches(accessor.PhoenixPath);
                        if (matchesPhoenixPath.Count == 1)
                        {
                            obj = Phoenix.GetObject("Phoenix.G." + matchesPhoenixPath[0].Value);
                            if (!GetIndex(accessor, out index))
                            {
                                return null;
                            }
                        }
                    }
                    //-- 获取轴名称
                    if (!(obj is Channel))
                    {
                        return string.Empty;
                    }
                    var channel = obj as Channel;
                    // The slot must fit both the channel's axis list and MapIndex before it is
                    // translated.
                    if (index < 0 || index >= channel.Axes.Length)
                    {
                        return string.Empty;
                    }
                    if (index >= MapIndex.Length)
                    {
                        return string.Empty;
                    }
                    // For example, slot 1 with MapIndex {2,0,1} gives chAxisIndex 0, so the name
                    // of channel.Axes[0] is returned.
                    int chAxisIndex = MapIndex[index];

                    return channel.Axes[chAxisIndex].Name;
                }
                );
            // The coordinate views are built only when workCoor is given. Live values (current
            // work coordinate, position, remaining distance) receive auto, while the offset views
            // receive null for it.
            if (workCoor != null)
            {
                CurrentWorkCoor = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.CurrentWorkCoor, auto);
                Position = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.Position, auto);

                SurplusDistance = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.SurplusDis, auto);

                G54OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G54, null);
                G55OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G55, null);
                G56OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G56, null);
                G57OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G57, null);
                G58OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G58, null);
                G59OffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.G59, null);
                PublicOffsetEx = new WorkCoorMap(workCoor, axes, WorkCoorMap.DataType.PublicOffsetEx, null);
            }
            // Statistics are set up even when workCoor is null, but only if auto is given.
            InitializeStatistics(auto, workCoor);
        }

        public void InitializeStatistics(Auto auto, WorkCoor workCoor)
        {
            if (auto != null)
            {
                // The shared work-coordinate converter is created before the views, so that the
                // indexer has it when work-coordinate mode is selected. Calling this again
                // replaces the converter with a new subscribed one.
                StatisticsMap.InitStatisticsWorkCoor(auto, workCoor);
                MotionMax = new StatisticsMap(auto, StatisticsMap.DataType.MotionMax);
                MotionMin = new StatisticsMap(auto, StatisticsMap.DataType.MotionMin);
                MotionScope = new StatisticsMap(auto, StatisticsMap.DataType.MotionScope);
                CuttingMax = new StatisticsMap(auto, StatisticsMap.DataType.CuttingMax);
                CuttingMin = new StatisticsMap(auto, StatisticsMap.DataType.CuttingMin);
                CuttingScope = new StatisticsMap(auto, StatisticsMap.DataType.CuttingScope);
            }
        }
    }
}
