/*
 * Reads and writes a parameter's value through DataAccessor, and validates, scales and formats
 * user input. SetValue evaluates the input as an arithmetic expression and parses it to the
 * value's type. It checks the input multiplied by Multiple through DoCheck, then writes the
 * unscaled value through Value, which sets IsModify. DoCheck uses the range or enum limits, or
 * calls the Lua Check function with the value, the parent container's value and the array index
 * from Path. Format applies FormatValue rounding and FormatString for display, and the
 * serializable-object list comes from the accessor and its referenced accessors.
 */
using System;
using System.Data;
using System.Linq;

using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.UI.Interactions;
using System.IO;
using Obledex.Phoenix.UI.Interactions.Controls;


namespace PhoenixWood.Project
{
    /// <summary>
    /// 参数ContextProvider
    /// </summary>
    public partial class ParameterBackupContext
    {
        /// <summary>
        /// Backing field for EffectTime; text that does not parse as EffectTimes leaves the
        /// previous value.
        /// </summary>
        internal EffectTimes effecttime;
        public override string EffectTime
        {
            get { return this.effecttime.ToString(); }
            set
            {
                EffectTimes parsed;
                if (Enum.TryParse<EffectTimes>(value, out parsed))
                {
                    this.effecttime = parsed;
                }
            }
        }

        /// <summary>
        /// 参数值.
        /// </summary>
        public override object Value
        {
            get
            {
                if (this.DataAccessor == null)
                {
                    return null;
                }

                object val;
                // Each successful read is remembered, so a later write of the same value is
                // skipped.
                if (this.DataAccessor.GetMemberValue(out val))
                {
                    this.previousValue = val;
                    return val;
                }

                return null;
            }
            set
            {
                // Equal to the last read means no write and no change to IsModify; a failed
                // SetMemberValue also leaves IsModify untouched.
                if (object.Equals(this.previousValue, value))
                {
                    return;
                }

                if (this.DataAccessor == null || !this.DataAccessor.SetMemberValue(value))
                {
                    return;
                }
                this.IsModify = true;
            }
        }

        /// <summary>
        /// 设置参数值
        /// </summary>
        /// <param name="inputValue">用户界面输入的值</param>
        /// <param name="errorMsg">验证失败的信息</param>
        public override bool SetValue(object inputValue, ref string errorMsg)
        {
            try
            {
                if (inputValue == null)
                {
                    errorMsg = Localizer.LS("UI.Controls.NullIsError", "不可以为空值！");
                    return false;
                }

                // The color editor's value bypasses parsing and checks entirely.
                if (this.Editor == "ColorEditor")
                {
                    this.Value = inputValue;
                    return true;
                }

                var str = inputValue.ToString();
                var valueType = this.ValueType;
                if (valueType == typeof(bool))
                {
                    var inputboolValue = false;
                    if (bool.TryParse(str, out inputboolValue))
                    {
                        this.Value = inputboolValue;
                    }
                    else
                    {
                        errorMsg = Localizer.LS("UI.Controls.TypeError", "类型不匹配！");
                        return false;
                    }

                    return true;
                }
                // Input such as "1/4" is evaluated to 0.25 and normalized to "0.250000000"; if
                // this text matches the current value's text, nothing is written.
                if (valueType == typeof(double) || valueType == typeof(float))
                {
                    // 运算数学公式
                    var tb = new DataTable();
                    str = tb.Compute(str, null).ToString();
                    var inputValue1 = double.Parse(str);
                    str = inputValue1.ToString("F" + ACCURACY.ToString());
                    if (object.Equals(str, this.Value.ToString()))
                    {
                        return true;
                    }

                    var inputDoubleValue = 0.0;
                    inputDoubleValue = double.Parse(str);
                    //inputValue单位转换

                    var inputDoubleValueConvert = inputDoubleValue * this.Multiple;

                    String message = null;
                    if (this.DoCheck(inputDoubleValueConvert, ref message))
                    {
                        this.Value = inputDoubleValue;
                    }
                    else
                    {
                        errorMsg = UnitService.MetricToSLU_Msg(message);
                        return false;
                    }
                }
                else if (valueType == typeof(int))
                {
                    var inputIntvalue = 0;
                    // 运算数学公式
                    var tb = new DataTable();
                    str = tb.Compute(str, null).ToString();
                    // An input like "2.5" evaluates to a non-integer, so int.Parse throws
                    // FormatException and the type-mismatch message is returned.
                    inputIntvalue = int.Parse(str);
                    var inputIntValueConvert = inputIntvalue * this.Multiple;
                    String message = null;
                    if (this.DoCheck(inputIntValueConvert, ref message))
                    {
                        this.Value = inputIntvalue;
                    }
                    else
                    {
                        errorMsg = UnitService.MetricToSLU_Msg(message);
                        return false;
                    }
                }
                else if (valueType == typeof(uint))
                {
                    uint inputIntValue = 0;
                    // 运算数学公式
                    var tb = new DataTable();
                    str = tb.Compute(str, null).ToString();
                    // A negative result makes uint.Parse throw OverflowException, which gives the
                    // out-of-range message.
                    inputIntValue = uint.Parse(str);
                    var inputIntValueConvert = inputIntValue * this.Multiple;
                    String message = null;
                    if (this.DoCheck(inputIntValueConvert, ref message))
                    {
                        this.Value = inputIntValue;
                    }
                    else
                    {
                        errorMsg = UnitService.MetricToSLU_Msg(message);
                        return false;
                    }
                }
                else if (valueType.IsEnum)
                {
                    var type = valueType;
                    var valueConvert = str;
                    String message = null;
                    // The raw text is checked; Enum.Parse then accepts either a member name or its
                    // number.
                    if (this.DoCheck(valueConvert, ref message))
                    {
                        this.Value = Enum.Parse(type, valueConvert);
                    }
                    else
                    {
                        errorMsg = UnitService.MetricToSLU_Msg(message);
                        return false;
                    }
                }
                else if (valueType == typeof(string))
                {
                    var valueConvert = str;
                    String message = null;
                    if (this.DoCheck(valueConvert, ref message))
                    {
                        this.Value = valueConvert;
                    }
                    else
                    {
                        errorMsg = UnitService.MetricToSLU_Msg(message);
                        return false;
                    }
                }
                else
                {
                    // Types without a branch are written as their text, with no check.
                    this.Value = str;
                }
                return true;
            }
            catch (FormatException)
            {
                errorMsg = Localizer.LS("UI.Controls.TypeError", "类型不匹配！");
                return false;
            }
            catch (OverflowException)
            {
                errorMsg = Localizer.LS("UI.Controls.OverMaxMinValue", "超出该类型最值！");
                return false;
            }
            catch (InvalidExpressionException)
            {
                errorMsg = Localizer.LS("UI.Controls.TypeError", "类型不匹配！");
                return false;
            }
            catch (Exception ex)
            {
                errorMsg = UnitService.MetricToSLU_Msg(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取忽略无效0的字符串.
        /// </summary>
        /// <param name="numbers">保留位数.</param>
        private string GetIngoreInvalidZeroFormatString(int numbers)
        {
            // Each '#' is an optional decimal, so 3 gives "0.###": 1.5 shows as "1.5" and 2.0 as
            // "2".
            return "0." + new string('#', numbers);
        }
        /// <summary>
        /// 自定义的编辑器.
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// 执行验证.
        /// </summary>
        /// <param name="v">需要验证的值.</param>
        /// <param name="errorMsg">验证失败的信息.</param>.
        public bool DoCheck(object v, ref string errorMsg)
        {
            try
            {
                // A Check attribute that failed to parse always fails validation with a
                // configuration error.
                if (this.hasCheck && this.Check == null)
                {
                    errorMsg = string.Format(Localizer.LS("UI.Controls.ParameterCheckIsError", "参数构建失败,{0}参数{1}配置异常！"), this.Path, "Check");
                    return false;
                }
                // With no check at all, every value passes.
                if (this.Check != null)
                {
                    if (this.checkType != CheckType.Check_Func)
                    {
                        // Range and enum checks work on the value's text; for numbers this is the
                        // scaled value from SetValue.
                        return this.CheckInputValue(v.ToString(), this.checkType, out errorMsg);
                    }
                    //返回bool
                    object arrayObject;
                    // The Lua check gets the value, the value of the enclosing accessor and the
                    // index parsed from Path; it passes only if its first result prints as "True".
                    this.DataAccessor.PreAccessor.GetMemberValue(out arrayObject);
                    object[] ret = this.DataLua.CallFunction(this.Check, v, arrayObject, this.ArrayIndex());
                    if (ret != null)
                    {
                        if (ret[0].ToString() == bool.TrueString)
                        {
                            return true;
                        }
                        else
                        {
                            // A second return value is appended as the failure reason.
                            if (ret.Length == 2)
                            {
                                errorMsg = string.Format("{0}: {1}",
                                                         Localizer.LS("UI.Controls.CheckFailed", "验证失败"),
                                                         ret[1].ToString());
                            }
                            else
                            {
                                errorMsg = string.Format("{0}",
                                                         Localizer.LS("UI.Controls.CheckFailed", "验证失败"));
                            }
                        }
                        return false;
                    }
                    // A function that returns nothing counts as a failure.
                    errorMsg = string.Format("{0}: {1}", Localizer.LS("UI.Controls.CheckFailed", "验证失败"), Localizer.LS("UI.Controls.CheckNotValueReturn", "验证函数没有返回值"));
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0}: {1}", Localizer.LS("UI.Controls.CheckExcepted", "验证出现异常"), e.Message);
                return false;
            }
        }

        /// <summary>
        /// 更新界面上下限
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool UpdateLimit(ref string message)
        {
            // Each bound expression is run in Lua as a table field of the globals low and up, then
            // read back; this overwrites those globals in the shared Lua state on every check.
            try
            {
                var bool1 = false;
                if (!string.IsNullOrWhiteSpace(this.lowString))
                {
                    this.DataLua.DoString("low = { lowTag = " + this.lowString + ",}");
                    var luaTable1 = this.DataLua.GetTableItemsByPath("low");
                    this.lowerLimit = double.Parse(luaTable1["lowTag"].ToString());

                    bool1 = true;
                }

                if (!string.IsNullOrWhiteSpace(this.upString))
                {
                    this.DataLua.DoString("up = { upTag = " + this.upString + ",}");
                    var luaTable2 = this.DataLua.GetTableItemsByPath("up");
                    this.upperLimit = double.Parse(luaTable2["upTag"].ToString());
                    bool1 = true;
                }

                // Display limits are recomputed only when a bound was re-evaluated.
                if (bool1)
                {
                    this.SetDisplayLimit();
                }

                return true;
            }
            catch
            {
                // Any evaluation or parse error fails the check with a configuration message.
                message = string.Format("参数构建失败,{0}参数Check配置异常！", this.Path);
                return false;
            }
        }
        // 验证函数
        public object Check { get; set; }

        /// <summary>
        /// 遍历数组的index
        /// </summary>
        /// <returns></returns>
        private int ArrayIndex()
        {
            // Uses the text after the last '['; with no bracket it returns -1.
            int bracketPos = this.Path.LastIndexOf('[');
            if (bracketPos == -1)
            {
                return bracketPos;
            }

            // For "list[12].v" the text after '[' is "12].v", split to "12", giving 12; text that
            // is not a number leaves index at 0 because TryParse sets it to 0.
            var indexs = this.Path.Substring(bracketPos + 1).Split(']');
            var index = -1;
            int.TryParse(indexs[0], out index);
            return index;
        }

        private bool AddSerializableObjectList(MemberAccessor accessor)
        {
            if (accessor == null)
            {
                return false;
            }
            ISerializableObject obj = SerializationService.GetSerializableObject(accessor);
            if (obj == null)
            {
                return false;
            }
            // Duplicates are skipped by Contains, so shared objects appear once.
            if (!this.ISerializableObjectList.Contains(obj))
            {
                this.ISerializableObjectList.Add(obj);
            }
            return true;
        }
        // 格式化字符串
        public string FormatString
        {
            get;
            internal set;
        }

        // 格式化变量
        public int? FormatValue
        {
            get;
            internal set;
        }

        // 对值按FormatString和FormatValue进行转换
        private object Format(object value)
        {
            if (value == null)
            {
                return null;
            }


            var result = value;

            // Rounding applies only when the value type is double: -1 truncates (2.7 gives 2), -2
            // rounds away from zero (2.5 gives 3), and 0 or more rounds to that many decimals
            // (1.2345 with 2 gives 1.23).
            if (this.FormatValue.HasValue && this.ValueType == typeof(double))
            {
                int v = this.FormatValue.Value;
                if (v == -1)
                {
                    result = (int)(double)result;
                }
                else if (v == -2)
                {
                    result = (int)Math.Round((double)result, 0, MidpointRounding.AwayFromZero);
                }
                else if (v >= 0)
                {
                    result = Math.Round((double)result, v, MidpointRounding.AwayFromZero);
                }
            }


            // FormatString takes precedence; without it, bool values are shown as localized yes or
            // no text.
            if (!string.IsNullOrEmpty(this.FormatString))
            {
                return string.Format(this.FormatString, result);
            }
            else
            {
                if (this.ValueType == typeof(bool))
                {
                    if (result.ToString().ToUpper() == "TRUE")
                    {
                        result = Localizer.LS("UI.Controls.Dialog_Yes", "是");
                    }
                    else if (result.ToString().ToUpper() == "FALSE")
                    {
                        result = Localizer.LS("UI.Controls.Dialog_No", "否");
                    }
                }
            }

            return result;
        }

        private void InitSerializableObjectList(MemberAccessor accessor)
        {
            if (accessor == null)
            {
                return;
            }
            // If the accessor's own object cannot be added, its referenced accessors are not
            // visited either.
            if (!this.AddSerializableObjectList(accessor))
            {
                return;
            }
            if (accessor.RefAccessorList == null)
            {
                return;
            }
            foreach (var refaccessor in accessor.RefAccessorList)
            {
                this.AddSerializableObjectList(refaccessor);
            }
        }

        public MemberAccessor DataAccessor { get; set; }

        public bool IsMachineParam { get; private set; }

        public const string PMT_TYPE_CONTROLPARAM = "Control";

        /// <summary>
        /// Value that DoParse compares with the parameter-type attribute to set IsMachineParam.
        /// </summary>
        public const string PMT_TYPE_MACHINEARAM = "Machine";
    }
}
