/*
 * Provides one editable row of the debug grid: four raw directional values, each with a display
 * form and an input form, plus the unit, allowed range and value type used to check edits. Reading
 * a display property passes the raw value through GetDisplayValue, which converts and formats
 * double values for the active unit system. Writing an input property runs GetInputValue, which
 * parses, rounds, converts back to metric and validates through DoCheck and CheckValue. A rejected
 * value throws NotSupportedException before anything is stored, so the old value stays. An
 * accepted edit also marks the owning view model as not finished.
 */
using System;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.Framework;

namespace NcTune.QEC
{
    public partial class QECDataEntity : ViewModelBase
    {
        /// <summary>
        /// QEC垂直正向数据绑定值
        /// </summary>
        internal object VerticalPositiveValue { get; set; }

        /// <summary>
        /// QEC水平正向数据绑定值
        /// </summary>
        internal object HorizontalPositiveValue { get; set; }

        /// <summary>
        /// QEC垂直负向数据绑定值
        /// </summary>
        internal object VerticalNegativeValue { get; set; }

        /// <summary>
        /// QEC水平负向数据绑定值
        /// </summary>
        internal object HorizontalNegativeValue { get; set; }
    }

    /// <summary>
    /// 用于QEC调试界面的数据绑定
    /// </summary>
    public partial class QECDataEntity : ViewModelBase
    {
        /// <summary>
        /// 所属的ViewModel
        /// </summary>
        internal InnerQECDebugViewModel Owner;

        /// <summary>
        /// 项目描述关键信息（如果本地化）
        /// </summary>
        public string DescriptionKey { get; set; }

        /// <summary>
        /// 项目名（用于显示）
        /// </summary>
        public string Name { get { return ResourceService.GetString(nameKey); } }

        /// <summary>
        /// 项目描述（用于显示）
        /// </summary>
        public string Description { get { return ResourceService.GetString(DescriptionKey); } }

        /// <summary>
        /// QEC垂直正向数据绑定值（用于显示）
        /// </summary>
        public object VerticalPositiveDisplayValue { get { return GetDisplayValue(VerticalPositiveValue, false); } }

        /// <summary>
        /// QEC垂直正向数据绑定值（用于显示）
        /// </summary>
        public object VerticalPositiveDisplayInputValue
        {
            // Passing true changes only the converted-unit case: the edit box gets the unformatted
            // converted number instead of four decimals. In metric, both forms show three
            // decimals.
            get { return GetDisplayValue(VerticalPositiveValue, true); }
            set
            {
                // If GetInputValue throws, this assignment and the IsFinished reset below are both
                // skipped, so the previous value remains.
                VerticalPositiveValue = GetInputValue(value);
                // Owner must be set before any edit reaches this setter, because the constructor
                // allows it to be null and this line reads it.
                Owner.IsFinished = false;
            }
        }

        /// <summary>
        /// QEC水平正向数据绑定值（用于显示）
        /// </summary>
        public object HorizontalPositiveDisplayValue { get { return GetDisplayValue(HorizontalPositiveValue, false); } }

        /// <summary>
        /// QEC水平正向数据绑定值（用于显示）
        /// </summary>
        public object HorizontalPositiveDisplayInputValue
        {
            // Works exactly like the vertical positive pair: same formatting on read, and the same
            // parse, check and finished-flag reset on write.
            get { return GetDisplayValue(HorizontalPositiveValue, true); }
            set
            {
                HorizontalPositiveValue = GetInputValue(value);
                Owner.IsFinished = false;
            }
        }

        /// <summary>
        /// QEC垂直负向数据绑定值（用于显示）
        /// </summary>
        public object VerticalNegativeDisplayValue { get { return GetDisplayValue(VerticalNegativeValue, false); } }

        /// <summary>
        /// QEC垂直负向数据绑定值（用于显示）
        /// </summary>
        public object VerticalNegativeDisplayInputValue
        {
            get { return GetDisplayValue(VerticalNegativeValue, true); }
            set
            {
                VerticalNegativeValue = GetInputValue(value);
                Owner.IsFinished = false;
            }
        }

        /// <summary>
        /// QEC水平负向数据绑定值（用于显示）
        /// </summary>
        public object HorizontalNegativeDisplayValue { get { return GetDisplayValue(HorizontalNegativeValue, false); } }

        /// <summary>
        /// QEC水平负向数据绑定值（用于显示）
        /// </summary>
        public object HorizontalNegativeDisplayInputValue
        {
            get { return GetDisplayValue(HorizontalNegativeValue, true); }
            set
            {
                HorizontalNegativeValue = GetInputValue(value);
                Owner.IsFinished = false;
            }
        }

        /// <summary>
        /// 实际单位
        /// </summary>
        private string actualUnit;

        /// <summary>
        /// 项目单位（用于显示）
        /// </summary>
        public string Unit { get { return UnitService.MetricToSLU_Unit(actualUnit); } }

        /// <summary>
        /// 最大值
        /// </summary>
        private double maxValue;

        /// <summary>
        /// 最小值
        /// </summary>
        private double minValue;

        /// <summary>
        /// 限定值类型
        /// </summary>
        private CheckType checkType;

        /// <summary>
        /// 限定值类型字符串
        /// </summary>
        private string rangeString;

        /// <summary>
        /// 值类型
        /// </summary>
        private Type valueType;

        /// <summary>
        /// 项目名对应的关键字
        /// </summary>
        private string nameKey;

        /// <summary>
        /// 检查值类型并返回不符合原因
        /// </summary>
        /// <param name="value"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckValue(object value, out string message)
        {
            // The message starts empty so that every passing path returns no text.
            message = string.Empty;

            // Enum checks compare text, not numbers: the value's ToString must equal one
            // comma-separated entry exactly. With range "0,1,2", the value 1 passes and 3 fails.
            if (checkType == CheckType.Check_Enum)
            {
                string[] isfilters = rangeString.Split(new[] { ',' });
                if (isfilters.Contains(value.ToString()))
                {
                    return true;
                }

                message = string.Format(ResourceService.GetString("NcTune.QEC.EnumInvalidValue"), rangeString);
                return false;
            }
            else
            {
                // Every other check type needs a number. Text that does not parse throws
                // FormatException, which DoCheck catches and reports as a type error.
                var tmp = double.Parse(value.ToString());
                switch (checkType)
                {
                    // Excludes both limits: with range "0,10", the values 0 and 10 fail and 5
                    // passes.
                    case CheckType.Check_L_G:
                        if (tmp > minValue && tmp < maxValue)
                        {
                            return true;
                        }
                        var str = ResourceService.GetString("NcTune.QEC.LGInvalidValue");
                        // The limits and unit in the message are converted to the current unit
                        // system, while the comparison above uses the stored metric numbers.
                        message = string.Format(str, UnitService.MetricToSLU(minValue, actualUnit), UnitService.MetricToSLU(maxValue, actualUnit), UnitService.MetricToSLU_Unit(actualUnit));
                        return false;
                    // Excludes the minimum and includes the maximum: with "0,10", 10 passes and 0
                    // fails.
                    case CheckType.Check_L_GE:
                        if (tmp > minValue && tmp <= maxValue)
                        {
                            return true;
                        }
                        var strl_ge = ResourceService.GetString("NcTune.QEC.LGEInvalidValue");
                        message = string.Format(strl_ge, UnitService.MetricToSLU(minValue, actualUnit), UnitService.MetricToSLU(maxValue, actualUnit), UnitService.MetricToSLU_Unit(actualUnit));
                        return false;
                    // Includes the minimum and excludes the maximum: with "0,10", 0 passes and 10
                    // fails.
                    case CheckType.Check_LE_G:
                        if (tmp >= minValue && tmp < maxValue)
                        {
                            return true;
                        }
                        var str_le_ge = ResourceService.GetString("NcTune.QEC.LEGInvalidValue");
                        message = string.Format(str_le_ge, UnitService.MetricToSLU(minValue, actualUnit), UnitService.MetricToSLU(maxValue, actualUnit), UnitService.MetricToSLU_Unit(actualUnit));
                        return false;
                    // Includes both limits: with "0,10", both 0 and 10 pass.
                    case CheckType.Check_LE_GE:
                        if (tmp >= minValue && tmp <= maxValue)
                        {
                            return true;
                        }
                        var str_lege = ResourceService.GetString("NcTune.QEC.LEGEInvalidValue");
                        message = string.Format(str_lege, UnitService.MetricToSLU(minValue, actualUnit), UnitService.MetricToSLU(maxValue, actualUnit), UnitService.MetricToSLU_Unit(actualUnit));
                        return false;
                    // Any check type not handled above is rejected with a generic failure message.
                    default:
                        message = ResourceService.GetString("NcTune.QEC.CheckValueFailed");
                        return false;
                }
            }
        }

        /// <summary>
        /// 执行检查操作
        /// </summary>
        /// <param name="value"></param>
        private bool DoCheck(object value, out string message)
        {
            // Every parse or format error in here, including one thrown from CheckValue, becomes a
            // false result with the type-error message.
            try
            {
                message = string.Empty;
                // The NULL check type accepts any value without looking at the range.
                if (checkType == CheckType.NULL)
                {
                    return true;
                }

                // Every other check type needs a range string; without one, every value is
                // rejected.
                if (string.IsNullOrWhiteSpace(rangeString))
                {
                    message = ResourceService.GetString("NcTune.QEC.CheckValueStringEmpty");
                    return false;
                }

                // int.Parse rejects fractional text, so for an int item an input of 3 passes but
                // 2.5 fails as a type error before any range test.
                if (valueType == typeof(int))
                {
                    var tmp = int.Parse(value.ToString());
                    return CheckValue(tmp, out message);
                }
                else if (valueType == typeof(double) || valueType == typeof(float))
                {
                    // Float items are parsed and checked as double as well.
                    var tmp = double.Parse(value.ToString());
                    return CheckValue(tmp, out message);
                }
                else
                {
                    // Values of any other type reach CheckValue without conversion.
                    return CheckValue(value, out message);
                }
            }
            catch
            {
                message = ResourceService.GetString("NcTune.QEC.TypeError");
                return false;
            }
        }

        /// <summary>
        /// 解析Range值
        /// </summary>
        private void ParseRange()
        {
            // The range is parsed only for numeric check types. For NULL, Enum or a blank string,
            // minValue and maxValue stay 0.
            if (string.IsNullOrWhiteSpace(rangeString) || checkType == CheckType.NULL || checkType == CheckType.Check_Enum)
            {
                return;
            }

            // Only the first two entries are used. A single entry leaves both limits at 0, and a
            // non-numeric entry makes double.Parse throw out of the constructor.
            var ranges = rangeString.Split(new[] { ',' });
            if (ranges.Length >= 2)
            {
                // For example, "-5,5" gives minValue -5 and maxValue 5.
                minValue = double.Parse(ranges[0]);
                maxValue = double.Parse(ranges[1]);
            }
        }

        /// <summary>
        /// 获取用于显示的值
        /// </summary>
        /// <param name="value">测试值</param>
        /// <returns>用于显示的值</returns>
        private object GetDisplayValue(object value, bool isInput)
        {
            // Items that are not double, and values whose text is not a number, are returned
            // unchanged.
            double tmp = 0;
            if (valueType == typeof(double) && double.TryParse(value.ToString(), out tmp))
            {
                // Conversion happens only when the unit needs it and UnitSystem is 1; otherwise
                // the stored number is shown as it is.
                if (UnitService.NeedToSLU(actualUnit) && UnitService.UnitSystem == 1)
                {
                    if (!isInput)
                    {
                        // The display form uses four decimals, so a converted value of 0.03937
                        // shows as "0.0394".
                        return UnitService.MetricToSLU(tmp, actualUnit).ToString("F4");
                    }

                    return UnitService.MetricToSLU(tmp, actualUnit).ToString();
                }
                else
                {
                    // Unconverted values show three decimals in both forms, so 1.5 shows as
                    // "1.500".
                    return tmp.ToString("F3");
                }
            }

            return value;
        }

        /// <summary>
        /// 获取最终实际输入值
        /// </summary>
        /// <param name="value">输入值</param>
        /// <returns>实际的输入值</returns>
        private object GetInputValue(object value)
        {
            var tmpValue = value;

            double inputNumber = 0;
            // Non-numeric input clears IsCheckTypeDone and throws, so the calling setter never
            // stores the text.
            if (!double.TryParse(tmpValue.ToString(), out inputNumber))
            {
                IsCheckTypeDone = false;
                throw new NotSupportedException(ResourceService.GetString("NcTune.QEC.TypeError"));
            }

            // Rounds half away from zero to three decimals: 0.0625 becomes 0.063 and -0.0625
            // becomes -0.063.
            tmpValue = Math.Round(inputNumber, 3, MidpointRounding.AwayFromZero);

            // In the converted unit system, the input is converted back to metric and passed on as
            // text, so the stored value is always metric.
            if (UnitService.NeedToSLU(actualUnit) && UnitService.UnitSystem == 1)
            {
                tmpValue = UnitService.MetricFromSLU(inputNumber, actualUnit).ToString();
            }

            string message;
            // The check runs on the metric value, so the range limits are compared in metric as
            // well.
            if (!DoCheck(tmpValue, out message))
            {
                IsCheckTypeDone = false;
                throw new NotSupportedException(message);
            }

            // This flag reflects only the most recent edit of this row.
            IsCheckTypeDone = true;
            return tmpValue;
        }

        /// <summary>
        /// 是否检查通过
        /// </summary>
        public bool IsCheckTypeDone = true;

        /// <summary>
        /// 初始化QECDataEntity
        /// </summary>
        /// <param name="name">项目名</param>
        /// <param name="description">描述</param>
        /// <param name="horizontalPostiveValue">水平方向正向测试值</param>
        /// <param name="horizontalNegativeValue">水平方向负向测试值</param>
        /// <param name="verticalPositiveValue">垂直方向正向测试值</param>
        /// <param name="verticalNegativeValue">垂直方向负向测试值</param>
        /// <param name="unit">单位</param>
        /// <param name="type">数据类型</param>
        /// <param name="checkType">限定值类型</param>
        /// <param name="range">限定值</param>
        /// <param name="owner"></param>
        internal QECDataEntity(string name, string description, object horizontalPostiveValue, object horizontalNegativeValue, object verticalPositiveValue, object verticalNegativeValue, string unit, Type type,
            CheckType checkType = CheckType.NULL, string range = "", InnerQECDebugViewModel owner = null)
        {
            // Owner defaults to null; the input setters need it to be set before any edit.
            Owner = owner;

            DescriptionKey = description;
            HorizontalPositiveValue = horizontalPostiveValue;
            HorizontalNegativeValue = horizontalNegativeValue;
            VerticalPositiveValue = verticalPositiveValue;
            VerticalNegativeValue = verticalNegativeValue;

            // The unit is kept in its metric form, and Unit and the display properties convert on
            // every read.
            actualUnit = unit;
            this.checkType = checkType;
            this.rangeString = range;
            valueType = type;
            // ParseRange reads both checkType and rangeString, so it must run after both are
            // assigned.
            ParseRange();

            nameKey = name;

            // The subscription lets bound Name and Description text refresh when the language
            // changes.
            SD.ResourceService.LanguageChanged += new EventHandler(ResourceService_LanguageChanged);
        }

        private void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            // Only the name and description are raised again, since these are the only properties
            // read from language resources.
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => Description);
        }

        /// <summary>
        /// 通知绑定数据发生变化
        /// </summary>
        internal void RaiseValueChanged()
        {
            // Call this after changing the raw values directly, because those internal properties
            // raise no change notice. Only the four display properties are announced here, not the
            // input ones.
            RaisePropertyChanged(() => HorizontalPositiveDisplayValue);
            RaisePropertyChanged(() => HorizontalNegativeDisplayValue);
            RaisePropertyChanged(() => VerticalPositiveDisplayValue);
            RaisePropertyChanged(() => VerticalNegativeDisplayValue);
        }
    }
}
