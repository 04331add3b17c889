using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 取值位置: 全部交点 (Int), 第一个 (First) 或最后一个 (Last)
    /// </summary>
    public enum RomLoc
    {
        /// <summary>
        /// Int is the zero value, so an unset RomLoc means all intersections.
        /// </summary>
        Int,
        First,
        Last
    }

    /// <summary>
    /// 集合中取第一个或最后一个
    /// </summary>
    public enum Where
    {
        First,
        Last
    }

    /// <summary>
    /// 区间端点: 闭区间含端点, 开区间不含
    /// </summary>
    public enum StartLocation
    {
        ClosedInterval,
        OpenInterval
    }

    /// <summary>
    /// 引线算法中图元的状态
    /// </summary>
    public enum FeatureStatus
    {
        /// <summary>尚未处理</summary>
        Inited = 1,
        /// <summary>已切出 (加上了引入/引出线)</summary>
        Cutoff = 2,
        /// <summary>与其它图元的缓冲线相交</summary>
        OtherBufferIntersected = 3,
        /// <summary>其它图元的缓冲线不与之相交</summary>
        OtherBufferNoIntersect = 4,
        /// <summary>已与前一图元连接</summary>
        FeatrueConnected = 5
    }

    /// <summary>
    /// 图元相对缓冲区的来源状态
    /// </summary>
    public enum FromPositionBufferStatus
    {
        /// <summary>
        /// The only member, so default(FromPositionBufferStatus) is always this value.
        /// </summary>
        Intifialize = 0
    }

    /// <summary>
    /// 多段线拆分点的筛选方式
    /// </summary>
    public enum TargetFeatureFlag
    {
        Normal = 0,
        All = 1
    }

    public static class FeatureStatusExtensions
    {
        /// <summary>图元是否被其它图元的缓冲线穿过</summary>
        public static bool IsOnBufferIntersected(this FeatureStatus status)
        {
            return status == FeatureStatus.OtherBufferIntersected;
        }

        /// <summary>
        /// FeatureStatus members start at 1, so default(FeatureStatus) gives code 0, which matches
        /// no named member.
        /// </summary>
        extension(FeatureStatus status)
        {
            /// <summary>状态码 (0 = 未设置)</summary>
            public int StatuCode => (int)status;
        }
    }

    /// <summary>
    /// CFeature.Type 的取值 (几何类型编号)
    /// </summary>
    public static class CFeatureType
    {
        /// <summary>
        /// Built from the same flags as HoleSlice, so CFeatureType.Polyline equals
        /// HoleSlice.CONST_POLYLINE.
        /// </summary>
        public const int Polyline = (int)GeometryTypeFlags.gtPolyline;
        public const int LwPolyline = (int)GeometryTypeFlags.gtLwPolyline;
        public const int Circle = (int)GeometryTypeFlags.gtCircle;
        public const int Ellipse = (int)GeometryTypeFlags.gtEllipse;
    }

    /// <summary>
    /// 图形编辑中的图元类型编号 (与 CFeature.Type 比较)
    /// </summary>
    public static class HoleSlice
    {
        public const int CONST_POLYLINE = (int)GeometryTypeFlags.gtPolyline;
        public const int CONST_POLYGON = (int)GeometryTypeFlags.gtPolygon;
        public const int CONST_RECT = (int)GeometryTypeFlags.gtRectangle;
        public const int CONST_CIRCLE = (int)GeometryTypeFlags.gtCircle;
        public const int CONST_ELLIPSE = (int)GeometryTypeFlags.gtEllipse;
        public const int CONST_ARC = (int)GeometryTypeFlags.gtArc;
        /// <summary>
        /// These are fixed literals, not taken from GeometryTypeFlags, so changing that enum does
        /// not move them.
        /// </summary>
        public const int CONST_LINE = 11;
        public const int CONST_ELLIPSEARC = 12;
        public const int CONST_FILLET = 13;
        public const int CONST_WBLOCK = 14;
        public const int CONST_PATH = 15;
    }

    /// <summary>
    /// 实木 CAD 图纸的图层名
    /// </summary>
    public static class CADLayerName
    {
        /// <summary>轨迹层 (名字以此开头, '&amp;' 之后是切割样式)</summary>
        public const string ToolPath = "ToolPath";
        /// <summary>实木切割线层</summary>
        public const string SWCuttingLine = "SWCuttingLine";
        /// <summary>坑型层</summary>
        public const string CADLayer_PitPattern = "PitPattern";
        /// <summary>生成的路径 (名字中含此词的要素在重新生成前删除)</summary>
        public const string PathGeneration = "PathGeneration";
    }

    /// <summary>
    /// 实木参数表 (Dictionary&lt;string, object&gt;) 的键
    /// </summary>
    public static class CSolidWoodKeys
    {
        /// <summary>
        /// These strings are dictionary keys; renaming one stops lookups of values stored under the
        /// old name.
        /// </summary>
        public const string MaxPlane = "MaxPlane";
        public const string GeoDirectionKey = "GeoDirection";
        public const string GeoStartXPatternKey = "GeoStartXPattern";
        public const string DefCenterLayerKey = "DefCenterLayer";
        public const string CenterCoordinates = "CenterCoordinates";
        public const string MinorKey = "Minor";
        public const string MapKey = "Map";
        /// <summary>引入线长度</summary>
        public const string FeedLengthKey = "FeedLength";
        /// <summary>引出 (退刀) 线长度</summary>
        public const string RetreatLengthKey = "RetreatLength";
        /// <summary>外框尺寸不大于此值的图形不单独切割</summary>
        public const double NeedTheCut = 1.0;
        /// <summary>引入/引出线的缺省长度</summary>
        public const double DefaultLeadLength = 10.0;
    }

    /// <summary>
    /// 立式铣刀路径参数的键
    /// </summary>
    public static class CSolidWoodVerticalRouterKeys
    {
        public const string QdPathCenterX = "QdPathCenterX";
    }

    /// <summary>
    /// 铣刀 (刀库) 参数的键
    /// </summary>
    public static class DBRouterKeys
    {
        public const string CutterRadiusKey = "CutterRadius";
    }

    /// <summary>
    /// 铣刀路径调试参数的键
    /// </summary>
    public static class SWRouterParam
    {
        public const string RouterDebug = "RouterDebug";
    }

    /// <summary>
    /// 路径计算的容差
    /// </summary>
    public static class RounteFeature
    {
        public const double ToleranceExtremeValue = 1E-3;
    }

    /// <summary>
    /// 机床常量
    /// </summary>
    public static class CMachConstValues
    {
        public const string CONST_CUTTERICONNAME = "Cutter";
    }

    /// <summary>
    /// 图形编辑器当前的工具
    /// </summary>
    public enum Tooling
    {
        None,
        CopyFeatureTool,
        MainMapSyncFixedTransformTools,
        DrawingFixedTransformTools,
        DXFMapAnglingTool,
        GcodeMapAnglingTool
    }

    /// <summary>
    /// 一个可比较的值 (MValue), 与其值互相隐式转换
    /// </summary>
    [Serializable]
    public struct MapValue<T> : IComparable
    {
        /// <summary>
        /// A public field in a struct: copies are independent, so changing a copy leaves the
        /// original unchanged.
        /// </summary>
        public T MValue;

        public MapValue(T value)
        {
            MValue = value;
        }

        public static implicit operator T(MapValue<T> v) => v.MValue;
        /// <summary>
        /// With both implicit conversions, a plain T can be passed wherever a MapValue&lt;T&gt; is
        /// expected, and back again without a cast.
        /// </summary>
        public static implicit operator MapValue<T>(T v) => new MapValue<T>(v);

        public int CompareTo(object obj)
        {
            // Accepts either a MapValue<T> or a bare T. Any other type throws
            // InvalidCastException. A null obj throws when T is a value type; when T is a
            // reference type it is compared as null.
            var other = obj is MapValue<T> m ? m.MValue : (T)obj;
            // Uses T's own IComparable<T> or IComparable. If T has neither, the comparison throws
            // ArgumentException.
            return Comparer<T>.Default.Compare(MValue, other);
        }

        /// <summary>
        /// Formats through Convert, so numbers follow the current culture.
        /// </summary>
        public override string ToString() => Convert.ToString(MValue);
    }

    /// <summary>
    /// 平面坐标 (小写 x, y)
    /// </summary>
    public class CoordinatClass
    {
        /// <summary>
        /// Mutable public fields on a class: every holder of the same instance sees a change.
        /// </summary>
        public double x;
        public double y;

        public CoordinatClass(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// 要素的刀具路径设置 (Direction: 0 顺铣, 1 逆铣)
    /// </summary>
    [Serializable]
    public class ttToolPath
    {
        public int Direction { get; set; }
    }

    /// <summary>
    /// 要素的加工数据
    /// </summary>
    [Serializable]
    public class FeatureProcessData
    {
        /// <summary>
        /// Starts non-null, so a new FeatureProcessData reads Direction 0 (climb milling) without a
        /// null check.
        /// </summary>
        public ttToolPath ToolPath { get; set; } = new ttToolPath();
    }
}
