/*
 * Builds and caches data contexts for parameter input pages, one context per accessor path. Create
 * returns the cached context for a path, or builds a new one. Its constructor installs the Lua
 * global CheckParam as the default check, and DoParse then resolves the accessor and applies its
 * attributes: name, unit, format, multiple, editor and check. A Check attribute written as a brace
 * list is parsed into range or enum limits; any other text is run as Lua and kept if it yields a
 * function. CheckInputValue later tests typed input against those limits and builds localized
 * messages from the display limits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Xml.Linq;

using LuaNet;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.UI.Interactions.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 用来作为参数界面的的数据源
    /// </summary>
    public partial class ParameterBackupContext : InputDataContext
    {
        #region Static members

        /// <summary>
        /// Static cache keyed by path and shared by every instance: Create fills it, ClearContexts
        /// empties it, and GetContexts hands out the live dictionary itself.
        /// </summary>
        static Dictionary<string, ParameterBackupContext> ParameterContextDics =
            new Dictionary<string, ParameterBackupContext>();

        /// <summary>
        /// 清空Phoenix中保存的所有上下文对象.
        /// </summary>
        internal static void ClearContexts()
        {
            ParameterContextDics.Clear();
        }

        /// <summary>
        /// 获取所有的上下文对象.
        /// </summary>
        internal static Dictionary<string, ParameterBackupContext> GetContexts()
        {
            return ParameterContextDics;
        }

        /// <summary>
        /// 创建data context.
        /// </summary>
        /// <param name="luapath">数据在Phoenix中的id.</param>
        /// <returns>返回创建的context对象.</returns>
        internal static ParameterBackupContext Create(string luapath)
        {
            // A path whose entry is null falls through to the build below, where Add throws on the
            // existing key; the catch then logs and returns null.
            if (ParameterContextDics.ContainsKey(luapath) && ParameterContextDics[luapath] != null)
            {
                return ParameterContextDics[luapath];
            }

            // 构造ParameterBackUp对象
            try
            {
                // If SetContext throws, the new context is not cached and the caller gets null.
                var parameterBackup = new ParameterBackupContext();
                parameterBackup.SetContext(luapath);
                ParameterContextDics.Add(luapath, parameterBackup);
                return parameterBackup;
            }
            catch (Exception)
            {
                Log.Warning(string.Format("ParameterBackup中解析 {0} 路径错误", luapath));
                return null;
            }
        }

        #endregion

        #region Fileds

        /// <summary>
        /// Number of decimals that SetValue uses to normalize typed doubles before it compares them
        /// with the current value.
        /// </summary>
        private const int ACCURACY = 9;

        /// <summary>
        /// Numeric bounds for the range checks; they are set from fixed expressions in
        /// ParseFuncString or re-evaluated through UpdateLimit.
        /// </summary>
        private double upperLimit;
        private double lowerLimit;
        /// <summary>
        /// Bounds as text for error messages, converted to the display unit by SetDisplayLimit when
        /// needed.
        /// </summary>
        private string displayUpperLimit = string.Empty;
        private string displayLowerLimit = string.Empty;
        /// <summary>
        /// Allowed values for Check_Enum, stored as integer strings and compared exactly.
        /// </summary>
        private List<string> enumLimits = new List<string>();
        /// <summary>
        /// Bound expressions that contain Phoenix.Prefix_G; they are kept as text and evaluated in
        /// Lua on each check.
        /// </summary>
        private string lowString;
        private string upString;
        /// <summary>
        /// Set whenever a Check attribute was present, even if parsing it failed, so that DoCheck
        /// can fail with a configuration error.
        /// </summary>
        private bool hasCheck;
        /// <summary>
        /// Last value read through Value; the Value setter skips writes equal to it.
        /// </summary>
        private object previousValue;
        private string path;
        /// <summary>
        /// Check_Func means Check is called as a Lua function; ParseFuncString switches this to a
        /// range or enum type.
        /// </summary>
        private CheckType checkType = CheckType.Check_Func;

        /// <summary>
        /// 参数值会根据该值按比例换算
        /// </summary>
        public double Multiple { get; set; } = 1;

        /// <summary>
        /// 参数关联的可序列化对象列表
        /// </summary>
        public List<ISerializableObject> ISerializableObjectList = new List<ISerializableObject>();

        #endregion Fileds

        #region Lifecycle

        /// <summary>
        /// 空构造
        /// </summary>
        public ParameterBackupContext()
        {
            // Uses the shared Lua state; a global CheckParam becomes the default check only if it
            // is a function, otherwise Check is null.
            this.DataLua = Scripts.Lua;
            // 初始化 验证函数
            this.Check = this.DataLua["CheckParam"];
            this.Check = NLua.IsLuaFunction(this.Check) ? this.Check : null;
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Lua解析器
        /// </summary>
        public NLua DataLua { get; protected set; }

        /// <summary>
        /// 是否有修改过参数
        /// </summary>
        public bool IsModify
        {
            get { return this.isModify; }
            set
            {
                // Assigning the current value is a no-op.
                if (value == this.IsModify)
                {
                    return;
                }

                this.isModify = value;
            }
        }

        private bool isModify;

        /// <summary>
        /// 指向参数界面Lua配置文件的路径
        /// </summary>
        public override string Path
        {
            get { return this.path; }
            set
            {
                try
                {
                    // An empty path is ignored, and parse errors are logged and swallowed, so the
                    // context may be left partly filled.
                    if (string.IsNullOrEmpty(value))
                        return;

                    this.SetContext(value);
                }
                catch (Exception ex)
                {
                    Log.Warning(string.Format("ParameterBackup中解析 {0} 路径错误: {1}", value, ex.GetTraceMessage()));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 通过path解析得到参数界面的数据
        /// </summary>
        /// <param name="path"></param>
        public void SetContext(string path)
        {
            this.DoParse(path);
        }

        /// <summary>
        /// 通过path解析得到参数界面的数据
        /// </summary>
        /// <param name="path"></param>
        protected virtual void DoParse(string path)
        {
            // The path is stored before the accessor lookup so the warning below can name it, but
            // an early return skips the Name and Desc fallback.
            this.path = path;
            this.DataAccessor = Phoenix.GetAccessor(this.Path);

            if (this.DataAccessor == null)
            {
                Log.Warning("没有找到参数数据访问器： " + this.Path);
                return;
            }

            // Collects serializable objects before attribute parsing, so the list is filled even
            // when no attributes exist.
            this.InitSerializableObjectList(this.DataAccessor);

            var attrs = AttrService.GetAttrs(this.DataAccessor);
            // With no attributes, ConvertFormat and SetDisplayLimit are not run and the display
            // limits stay empty.
            if (attrs.Any())
            {
                this.DoParseItems(attrs);
            }
            string paramType = ParamAttrService.GetAttr(this.DataAccessor);

            // IsMachineParam is true only when the parameter-type attribute equals "Machine"
            // exactly.
            this.IsMachineParam = paramType == PMT_TYPE_MACHINEARAM;

            // Name and Desc fall back to the raw path when the attributes left them blank.
            if (string.IsNullOrWhiteSpace(this.Name))
                this.Name = path;
            if (string.IsNullOrWhiteSpace(this.Desc))
                this.Desc = path;
        }

        private void DoParseItems(Dictionary<string, object> attrs)
        {
            foreach (var kv in attrs)
            {
                // Null and whitespace values are skipped, and unknown keys are ignored, so missing
                // attributes keep their defaults.
                if (kv.Value == null)
                {
                    continue;
                }

                var key = kv.Key.ToString();
                var value = kv.Value.ToString();
                if (string.IsNullOrWhiteSpace(value))
                {
                    continue;
                }

                switch (key)
                {
                    case "Desc":
                        this.Desc = value;
                        break;
                    case "Name":
                        this.Name = value;
                        break;
                    case "Unit":
                        this.Unit = value;
                        break;
                    case "Format":
                        this.DoParseFormat(value);
                        break;
                    case "Editor":
                        this.Editor = value;
                        break;
                    case "EffectTime":
                        this.EffectTime = value;
                        break;
                    case "Multiple":
                        // A value that is not a number throws out of DoParse to the caller's
                        // catch; zero is replaced by 1 because SetValue multiplies input by
                        // Multiple before checking.
                        this.Multiple = double.Parse(value);
                        if (this.Multiple == 0)
                        {
                            this.Multiple = 1;
                        }
                        break;
                    case "Check":
                        this.Check = this.ParseLuaFunction(value, "Check");
                        break;
                }
            }
            // 转换格式字符串
            this.ConvertFormat();
            //更新界面显示上下限
            this.SetDisplayLimit();
        }

        /// <summary>
        /// When the unit system is not 0 and a precision of at least 1 is set, one more decimal is
        /// allowed; for example precision 3 becomes 4 and FormatString "{0:0.####}". A plain "%f"
        /// has no FormatString, so only FormatValue changes.
        /// </summary>
        internal void ConvertFormat()
        {
            if (UnitService.UnitSystem == 0)
            {
                return;
            }

            if (!this.FormatValue.HasValue || this.FormatValue.Value <= 0)
            {
                return;
            }

            this.FormatValue = this.FormatValue + 1;
            if (this.FormatString != null)
            {
                this.FormatString = "{0:" + this.GetIngoreInvalidZeroFormatString((int)FormatValue) + "}";
            }
        }

        /// <summary>
        /// With NeedConvert, the limits are converted from metric with MetricToSLU and rounded
        /// through Format; otherwise the raw doubles are printed.
        /// </summary>
        internal void SetDisplayLimit()
        {
            if (this.NeedConvert)
            {
                displayUpperLimit = this.Format(UnitService.MetricToSLU(this.upperLimit, this.actualUnit)).ToString();
                displayLowerLimit = this.Format(UnitService.MetricToSLU(this.lowerLimit, this.actualUnit)).ToString();
            }
            else
            {
                displayUpperLimit = this.upperLimit.ToString();
                displayLowerLimit = this.lowerLimit.ToString();
            }
        }

        internal object ParseLuaFunction(string funcString, string funcName)
        {
            try
            {
                // hasCheck is set before parsing, so a Check that parses to null still makes
                // DoCheck fail instead of passing silently.
                if (funcName == "Check")
                {
                    this.hasCheck = true;
                }

                // For a brace list the string itself is returned as Check, which is non-null, so
                // DoCheck dispatches on checkType instead of calling Lua.
                if (this.ParseFuncString(funcString))
                {
                    return funcString;
                }

                // Any other text is assigned to a Lua global named after funcName and read back;
                // if the result is not a function, null is returned.
                this.DataLua.DoString(funcName + "=" + funcString);
                var func = this.DataLua.GetFunction(funcName);

                return NLua.IsLuaFunction(func) ? func : null;
            }
            catch
            {
                Log.Warning(string.Format("参数构建失败,{0}参数{1}配置异常！", this.Path, funcName));
                return null;
            }
        }

        /// <summary>
        /// Only strings starting with "{" are treated as limit lists; anything else returns false
        /// so that the caller runs it as Lua.
        /// </summary>
        private bool ParseFuncString(string funcString)
        {
            if (!funcString.StartsWith("{"))
            {
                return false;
            }

            // Each pattern captures the text after L= or LE= up to the first comma, and the text
            // after G= or GE= up to the closing brace. For example, "{L=0, G=100}" matches the
            // first pattern with "0" and "100", giving Check_L_G.
            string strRegexL = @"(?<=L\s*=).*?(?=,)|(?<=G\s*=).*?(?=})";
            string strRegexLE = @"(?<=LE\s*=).*?(?=,)|(?<=G\s*=).*?(?=})";
            string strRegexLG = @"(?<=L\s*=).*?(?=,)|(?<=GE\s*=).*?(?=})";
            string strRegexLEGE = @"(?<=LE\s*=).*?(?=,)|(?<=GE\s*=).*?(?=})";
            MatchCollection mc = null;
            if ((mc = Regex.Matches(funcString, strRegexL)).Count >= 2)
            {
                this.checkType = CheckType.Check_L_G;
            }
            else if ((mc = Regex.Matches(funcString, strRegexLE)).Count >= 2)
            {
                this.checkType = CheckType.Check_LE_G;
            }
            else if ((mc = Regex.Matches(funcString, strRegexLG)).Count >= 2)
            {
                this.checkType = CheckType.Check_L_GE;
            }
            else if ((mc = Regex.Matches(funcString, strRegexLEGE)).Count >= 2)
            {
                this.checkType = CheckType.Check_LE_GE;
            }

            // If no pattern found two matches, mc holds the matches of the last pattern tried, and
            // the code falls through to the enum case.
            var tb = new DataTable();
            if (mc.Count >= 2)
            {
                string low = mc[0].Value.Trim();
                string up = mc[1].Value.Trim();
                // A bound that contains Phoenix.Prefix_G stays as text for UpdateLimit; any other
                // bound is evaluated now with DataTable.Compute, so "10*2" gives 20.
                if (low.Contains(Phoenix.Prefix_G))
                {
                    this.lowString = low;
                }
                else
                {
                    this.lowerLimit = double.Parse(tb.Compute(low.Trim(), null).ToString());
                }

                if (up.Contains(Phoenix.Prefix_G))
                {
                    this.upString = up.Trim();
                }
                else
                {
                    this.upperLimit = double.Parse(tb.Compute(up.Trim(), null).ToString());
                }

                return true;
            }

            // An enum list is split on braces and commas, and each item is evaluated and parsed as
            // an int; "{0,1,2}" allows "0", "1" and "2". A non-integer item throws, and
            // ParseLuaFunction returns null.
            string[] vals = funcString.Split(new char[] { ',', '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
            if (vals.Length > 0)
            {
                foreach (var v in vals)
                {
                    string s = tb.Compute(v.Trim(), null).ToString();
                    this.enumLimits.Add(int.Parse(s).ToString());
                }

                this.checkType = CheckType.Check_Enum;

                return true;
            }

            // An empty "{}" gives no items and returns false, so the caller then runs it as Lua.
            return false;
        }

        private bool CheckInputValue(string s, CheckType r, out string errorMsg)
        {
            errorMsg = string.Empty;
            // Enum values are compared as exact strings, so "1.0" does not match "1".
            if (r == CheckType.Check_Enum)
            {
                var bool1 = false;
                foreach (string inputEnumValue in this.enumLimits)
                {
                    if (s == inputEnumValue)
                    {
                        bool1 = true;
                    }
                }
                if (!bool1)
                {
                    errorMsg = Localizer.LS("UI.Controls.InvalidValue","验证失败: 不是一个有效的值");
                }

                return bool1;
            }

            // Dynamic bounds are refreshed before comparing; for example, with Check_L_GE and the
            // limits (0,100], 0 fails and 100 passes.
            var value = double.Parse(s);
            if (!this.UpdateLimit(ref errorMsg))
            {
                return false;
            }

            switch (r)
            {
                case CheckType.Check_L_G:
                    if (value > this.lowerLimit && value < this.upperLimit)
                    {
                        return true;
                    }
                    else
                    {
                        errorMsg = string.Format(Localizer.LS("UI.Controls.ParamInputValueRange_OMin_OMax", "验证失败: 输入值应在({0},{1}){2}之间"), this.displayLowerLimit, this.displayUpperLimit, this.Unit);
                        return false;
                    }
                case CheckType.Check_LE_GE:
                    if (value >= this.lowerLimit && value <= this.upperLimit)
                    {
                        return true;
                    }
                    else
                    {
                        // This message is filled with an empty unit, while the other range
                        // messages pass Unit.
                        errorMsg = string.Format(Localizer.LS("UI.Controls.InputRange", "验证失败: 输入值应在[{0},{1}]{2}之间"), this.displayLowerLimit, this.displayUpperLimit, string.Empty);
                        return false;
                    }
                case CheckType.Check_L_GE:
                    if (value > this.lowerLimit && value <= this.upperLimit)
                    {
                        return true;
                    }
                    else
                    {
                        errorMsg = string.Format(Localizer.LS("UI.Controls.ParamInputValueRange_OMin_IMax", "验证失败: 输入值应在({0},{1}]{2}之间"), this.displayLowerLimit, this.displayUpperLimit, this.Unit);
                        return false;
                    }
                case CheckType.Check_LE_G:
                    if (value >= this.lowerLimit && value < this.upperLimit)
                    {
                        return true;
                    }
                    else
                    {
                        errorMsg = string.Format(Localizer.LS("UI.Controls.ParamInputValueRange_IMin_OMax", "验证失败: 输入值应在[{0},{1}){2}之间"), this.displayLowerLimit, this.displayUpperLimit, this.Unit);
                        return false;
                    }
                default:
                    errorMsg = string.Format(Localizer.LS("UI.Controls.ParameterCheckIsError", "参数构建失败,{0}参数{1}配置异常！"), this.Path, "Check");
                    return false;
            }
        }

        /// <summary>
        /// 解析格式化字符串.
        /// </summary>
        /// <param name="format">格式化字符串.</param>
        public void DoParseFormat(string format)
        {
            // Both values are reset first, so an unrecognized or empty format leaves no formatting
            // at all.
            this.FormatValue = null;
            this.FormatString = null;
            if (string.IsNullOrEmpty(format))
            {
                return;
            }

            if (format.StartsWith("%d"))
            {
                // -1 makes Format truncate doubles to an integer.
                this.FormatValue = -1;
            }
            else if (format.StartsWith("%f"))
            {
                // "%f" alone means 3 decimals with no FormatString; "%f2" gives 2 decimals and
                // "{0:0.##}"; a suffix that is not a number, or "-1", leaves both values null.
                var veriables = format.Length;
                if (veriables == 2)
                {
                    this.FormatValue = 3;
                    return;
                }

                var precisionString = format.Substring(2, veriables - 2);
                int precision = -1;
                if (int.TryParse(precisionString, out precision))
                {
                    if (precision == -1)
                    {
                        return;
                    }
                    this.FormatValue = precision;
                    this.FormatString = "{0:" + this.GetIngoreInvalidZeroFormatString(precision) + "}";
                }
            }
            else if (format.StartsWith("%x"))
            {
                // -2 makes Format round doubles to the nearest integer, away from zero at .5,
                // before the hex pattern is applied.
                this.FormatValue = -2;
                this.FormatString = "{0:x}";
            }
            else if (format.StartsWith("%X"))
            {
                this.FormatValue = -2;
                this.FormatString = "{0:X}";
            }
            else if (format.StartsWith("%e"))
            {
                // The exponent formats set only FormatString, so Format does no rounding for them.
                this.FormatString = "{0:e}";
            }
            else if (format.StartsWith("%E"))
            {
                this.FormatString = "{0:E}";
            }
        }

        #endregion
    }
}
