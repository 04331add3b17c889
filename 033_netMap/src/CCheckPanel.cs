using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using netCore.Model;
using netHole;
using netModel.netHole;

namespace netMap
{
    /// <summary>
    /// 一项参数检查: 返回 true 时调用方立即停止 (不提示); 发现问题时写入 msgCode (大于 0) 并返回 false
    /// </summary>
    public delegate bool ParamUtilCheck(GlobalProcessParamUtil paramUtil, ref int msgCode);

    /// <summary>
    /// 编辑孔前对板件工艺参数的检查
    /// </summary>
    public static class CCheckPanel
    {
        /// <summary>
        /// A null parameter table returns true, so the caller stops editing without a message.
        /// Otherwise the check's own result is passed through unchanged.
        /// </summary>
        public static bool CheckParamUtil(GlobalProcessParamUtil paramUtil, ParamUtilCheck check, ref int msgCode)
        {
            // 没有参数表就无从检查, 停止编辑
            if (paramUtil == null)
                return true;
            return check(paramUtil, ref msgCode);
        }

        /// <summary>
        /// 参数表中 key 的值须为不小于 0 的数; 有该键而值不合格时写入 code. 没有该键时不检查.
        /// </summary>
        internal static bool CheckNonNegative(GlobalProcessParamUtil paramUtil, string key, int code, ref int msgCode)
        {
            // This always returns false, so it never stops the caller. A problem shows only as
            // msgCode being set. A missing table, a missing key or a null value skips the check
            // and leaves msgCode as it was.
            IDictionary<string, object> param = paramUtil.ProcessParames;
            object value;
            double d;
            if (param == null || !param.TryGetValue(key, out value) || value == null)
                return false;
            // The value goes through an invariant-culture string so the same text parses on any
            // machine locale. NumberStyles.Float allows a sign, decimal point and exponent but no
            // thousands separator. For example, -2 or "abc" under "Diameter" sets msgCode to 3004.
            if (!double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture),
                    System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) || d < 0)
                msgCode = code;
            // A valid value leaves msgCode untouched, so a code set by an earlier check survives.
            return false;
        }
    }

    /// <summary>
    /// 孔的通用检查 (离边距离, 孔径, 孔深, 坐标)
    /// </summary>
    public static class CheckHole
    {
        /// <summary>
        /// Every code here and below needs an entry in SystemErrorHandingMessage.messages, or the
        /// user sees only the bare number.
        /// </summary>
        public static bool CheckDistanceFromBottomEdge(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "DistanceFromBottomEdge", 3001, ref msgCode);
        public static bool CheckDistanceFromTopEdge(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "DistanceFromTopEdge", 3002, ref msgCode);
        public static bool CheckDistanceFromTopEdgeMirror(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "DistanceFromTopEdgeMirror", 3003, ref msgCode);
        public static bool CheckDiameter(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "Diameter", 3004, ref msgCode);
        public static bool CheckDepth(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "Depth", 3005, ref msgCode);
        public static bool CheckXCoordinate(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "XCoordinate", 3006, ref msgCode);
        public static bool CheckYCoordinate(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "YCoordinate", 3007, ref msgCode);
    }

    /// <summary>
    /// 垂直孔的检查
    /// </summary>
    public static class CheckVerticalHole
    {
        public static bool CheckDistanceFromLeftEdge(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "DistanceFromLeftEdge", 3101, ref msgCode);
        public static bool CheckDistanceFromRightEdge(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "DistanceFromRightEdge", 3102, ref msgCode);
        public static bool CheckShelves(GlobalProcessParamUtil p, ref int msgCode) => CCheckPanel.CheckNonNegative(p, "ShelvesDistance", 3103, ref msgCode);
    }

    /// <summary>
    /// 错误码对应的提示
    /// </summary>
    public static class SystemErrorHandingMessage
    {
        private static readonly Dictionary<int, string> messages = new Dictionary<int, string>
        {
            { 3001, "孔离下边距离参数不正确" }, { 3002, "孔离上边距离参数不正确" }, { 3003, "铝镜孔离上边距离参数不正确" },
            { 3004, "孔径参数不正确" }, { 3005, "孔深参数不正确" }, { 3006, "孔X坐标参数不正确" }, { 3007, "孔Y坐标参数不正确" },
            { 3101, "孔离左边距离参数不正确" }, { 3102, "孔离右边距离参数不正确" }, { 3103, "隔档板参数不正确" },
        };

        public static string GetErrorMessageByErrorCode(int code)
        {
            // An unknown code still gives a message containing the number rather than failing.
            return messages.TryGetValue(code, out var msg) ? msg : "错误码: " + code;
        }
    }

    /// <summary>
    /// 孔参数表中的数据名
    /// </summary>
    public static class ECncDataName
    {
        public const string Model_VerticalHole_HoleType = "Model_VerticalHole_HoleType";
    }

    /// <summary>
    /// 一项孔参数的数据行 (列名 -> 值)
    /// </summary>
    public class HoleParamTable
    {
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();

        /// <summary>各行中该列的值</summary>
        public IEnumerable<object> Select(string column)
        {
            // Rows without the column are skipped, not yielded as null, so the result can be
            // shorter than Rows.
            return Rows.Where(r => r.ContainsKey(column)).Select(r => r[column]);
        }
    }

    /// <summary>
    /// 板件/孔在 netMap 中挂的数据 (板件的工艺参数, 孔所在的板件与孔参数表)
    /// </summary>
    public static class PanelMapExtensions
    {
        private class PanelData
        {
            public GlobalProcessParamUtil ParamUtil;
            public int PanelStyle;
            public bool CanHaveDrillHoleing;
            public bool CanHaveDrillHole;
        }

        private class HoleData
        {
            public CBasePanel ParentPanel;
            public Dictionary<string, HoleParamTable> HoleParamsDictionary = new Dictionary<string, HoleParamTable>();
        }

        /// <summary>
        /// ConditionalWeakTable ties the attached data to the object's lifetime without keeping the
        /// object alive.
        /// </summary>
        private static readonly ConditionalWeakTable<CBasePanel, PanelData> panels = new ConditionalWeakTable<CBasePanel, PanelData>();
        private static readonly ConditionalWeakTable<CBaseHole, HoleData> holes = new ConditionalWeakTable<CBaseHole, HoleData>();

        extension(CBasePanel panel)
        {
            /// <summary>板件的工艺参数</summary>
            public GlobalProcessParamUtil ParamUtil
            {
                // GetOrCreateValue adds an entry even on a read. An unset panel therefore reads as
                // null, 0 or false instead of throwing.
                get => panels.GetOrCreateValue(panel).ParamUtil;
                set => panels.GetOrCreateValue(panel).ParamUtil = value;
            }

            /// <summary>板件样式 (1 铝镜)</summary>
            public int PanelStyle
            {
                get => panels.GetOrCreateValue(panel).PanelStyle;
                set => panels.GetOrCreateValue(panel).PanelStyle = value;
            }

            public bool CanHaveDrillHoleing
            {
                get => panels.GetOrCreateValue(panel).CanHaveDrillHoleing;
                set => panels.GetOrCreateValue(panel).CanHaveDrillHoleing = value;
            }

            public bool CanHaveDrillHole
            {
                get => panels.GetOrCreateValue(panel).CanHaveDrillHole;
                set => panels.GetOrCreateValue(panel).CanHaveDrillHole = value;
            }

            /// <summary>板高 (板件的宽度方向尺寸)</summary>
            public double Height => panel.Width;
        }

        extension(CBaseHole hole)
        {
            /// <summary>孔所在的板件</summary>
            public CBasePanel ParentPanel
            {
                // An unset hole reads as having no parent panel (null).
                get => holes.GetOrCreateValue(hole).ParentPanel;
                set => holes.GetOrCreateValue(hole).ParentPanel = value;
            }

            /// <summary>孔参数表</summary>
            public Dictionary<string, HoleParamTable> HoleParamsDictionary => holes.GetOrCreateValue(hole).HoleParamsDictionary;
        }
    }
}
