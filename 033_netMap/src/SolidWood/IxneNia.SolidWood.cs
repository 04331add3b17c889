using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using netDxf;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 地图上实木算法与图形编辑 (CGeoEdit) 用到的成员: 工位, 编辑器工具, 刀具原点与工作范围
    /// </summary>
    public partial class IxneNia
    {
        private readonly Dictionary<Type, object> stations = new Dictionary<Type, object>();

        /// <summary>
        /// 地图的工位 (每种一个, 首次取用时建立)
        /// </summary>
        public T GetStation<T>() where T : class, new()
        {
            object station;
            // One instance per type is created on first request; later calls return the same
            // object.
            if (!stations.TryGetValue(typeof(T), out station))
            {
                station = new T();
                // Attach runs once, before the station is cached, and only for types implementing
                // IMapStation.
                if (station is IMapStation ms)
                    ms.Attach(this);
                stations[typeof(T)] = station;
            }
            return (T)station;
        }

        /// <summary>
        /// 调试输出: 把这些线要素写到地图上名为 layerName 的图层
        /// </summary>
        public void ImpdebuggerWriteMapLine(List<Feature> lines, string layerName)
        {
            int index = IxneNiaUtils.LayerIndexOrAdd(this, layerName);
            foreach (var l in lines)
            {
                // Null entries and entries without geometry are skipped.
                if (l?.Geometry == null)
                    continue;
                // ToList gives the debug line its own point list.
                var pl = new CPolyline { Points = l.Geometry.Points.ToList(), LayerIndex = index };
                AddFeature(new CFeature { Shape = pl });
            }
        }

        /// <summary>编辑策略 (冲头/刀具符号的位置)</summary>
        public EditStrategyAxle EditStrategyAxle { get; } = new EditStrategyAxle();

        /// <summary>图形编辑器 (当前工具)</summary>
        public MapEditor Editor { get; } = new MapEditor();

        /// <summary>刀具原点</summary>
        public Vector3 CutterOrigin { get; set; }

        /// <summary>刀具的工作范围框 (以刀具原点为左下角)</summary>
        public CRectangle CutterWorkRangeFrame { get; set; }

        /// <summary>工作范围的大小</summary>
        public SizeF CutterWorkRange { get; set; } = new SizeF(0, 0);

        /// <summary>以 origin 为左下角、CutterWorkRange 为大小的工作范围框</summary>
        public CRectangle GetCutterWorkRangeFrame(Vector3 origin)
        {
            // The arguments go in the order right, left, top, bottom. Example: origin (10,20) with
            // a range of 100×50 gives left 10, right 110, bottom 20, top 70.
            return new CRectangle(origin.X + CutterWorkRange.Width, origin.X, origin.Y + CutterWorkRange.Height, origin.Y);
        }
    }

    /// <summary>
    /// 地图工位: 建立时得知它的地图
    /// </summary>
    public interface IMapStation
    {
        void Attach(IxneNia map);
    }

    public class EditStrategyAxle
    {
        public EditStrategy Strategy { get; } = new EditStrategy();
    }

    public class EditStrategy
    {
        public List<PunchSymbol> Punches { get; } = new List<PunchSymbol>();
    }

    /// <summary>地图上的冲头/刀具符号</summary>
    public class PunchSymbol
    {
        public string MapSymbol { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class MapEditor
    {
        public Tooling Tooling { get; set; } = Tooling.None;
    }

    /// <summary>要素中心的计算</summary>
    public static class Helper
    {
        /// <summary>这些要素外接矩形的中心</summary>
        public static PointF GetCenterOfFeatures(List<CFeature> features)
        {
            var r = PublicMath.GetRectangle(features.SelectMany(f => f.Points));
            // An empty list gives a zero rectangle, so the centre is (0,0).
            return new PointF((float)((r.Left + r.Right) / 2), (float)((r.Bottom + r.Top) / 2));
        }
    }

    /// <summary>
    /// 取要素的工具
    /// </summary>
    public static class CUtility
    {
        /// <summary>最后一个类型为 type 的要素 (没有时为 null)</summary>
        public static CFeature GetFeature(List<CFeature> features, int type)
        {
            // The last match wins. For the line type, any CLine matches even if its Type differs.
            return features.LastOrDefault(f => f.Type == type || (type == HoleSlice.CONST_LINE && f is CLine));
        }
    }
}
