// Stand-in for Obledex.Phoenix.UI.Controls.InputDataContext/ParameterContext (the runtime's parameter-input data, not available).
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace Obledex.Phoenix.UI.Controls
{
    /// <summary>
    /// The data an input window edits: a value with its name, description, unit and effect time. The value is kept
    /// metric; DisplayValue gives it in the user's unit system, InputDisplayValue as it is typed.
    /// </summary>
    public class InputDataContext
    {
        protected string _path;
        object value;
        string unit;

        public string Name { get; set; }

        public string Desc { get; set; }

        /// <summary>The metric unit of the value ("mm", "mm/min" ...).</summary>
        public string Unit
        {
            get { return NeedConvert ? UnitService.MetricToSLU_Unit(unit) : unit; }
            set { unit = value; }
        }

        /// <summary>The unit the value is kept in (metric).</summary>
        public string actualUnit
        {
            get { return unit; }
        }

        /// <summary>True when the unit has an inch counterpart, so the value is shown converted.</summary>
        public bool NeedConvert
        {
            get { return UnitService.NeedToSLU(unit); }
        }

        public virtual string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public virtual object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public virtual string EffectTime { get; set; }

        public Type ValueType
        {
            get
            {
                var v = Value;
                return v == null ? null : v.GetType();
            }
        }

        /// <summary>The value in the user's unit system.</summary>
        public object DisplayValue
        {
            get
            {
                var v = Value;
                if (NeedConvert && v is double)
                    return UnitService.MetricToSLU((double)v, unit);
                return v;
            }
        }

        /// <summary>The value as the input panel starts with it (the display value, numbers as text).</summary>
        public object InputDisplayValue
        {
            get
            {
                var v = DisplayValue;
                return v is double ? ((double)v).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : v;
            }
        }

        /// <summary>Takes a typed value; false with a message when it can't be taken.</summary>
        public virtual bool SetValue(object inputValue, ref string errorMsg)
        {
            if (inputValue == null)
            {
                errorMsg = Localizer.LS("UI.Controls.NullIsError", "不可以为空值！");
                return false;
            }
            var type = ValueType;
            try
            {
                Value = type == null || type == typeof(string) ? inputValue : Convert.ChangeType(inputValue, type, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                errorMsg = Localizer.LS("UI.Controls.TypeError", "类型不匹配！");
                return false;
            }
        }
    }

    /// <summary>
    /// A parameter of the object tree as an input context: its value is read and written through the accessor of
    /// Path, its name, description, unit and check come from the parameter's attributes.
    /// </summary>
    public class ParameterContext : InputDataContext
    {
        MemberAccessor accessor;
        object localValue;

        public string Editor { get; set; }

        public override string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                accessor = string.IsNullOrEmpty(value) ? null : Framework.Phoenix.GetAccessor(value);
                if (accessor == null)
                    return;
                var attrs = AttrService.GetAttrs(accessor);
                object a;
                if (attrs.TryGetValue("Name", out a) && a != null) Name = a.ToString();
                if (attrs.TryGetValue("Desc", out a) && a != null) Desc = a.ToString();
                if (attrs.TryGetValue("Unit", out a) && a != null) Unit = a.ToString();
                if (attrs.TryGetValue("EffectTime", out a) && a != null) EffectTime = a.ToString();
                if (attrs.TryGetValue("Editor", out a) && a != null) Editor = a.ToString();
            }
        }

        public override object Value
        {
            get
            {
                object v;
                if (accessor != null && accessor.GetMemberValue(out v))
                    return v;
                return localValue;
            }
            set
            {
                if (accessor != null)
                    accessor.SetMemberValue(value);
                else
                    localValue = value;
            }
        }

        /// <summary>Checks a value against the parameter's check attribute; false with the reason.</summary>
        public bool DoCheck(object value, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (accessor == null)
                return true;
            accessor.ParseParameter();
            string msg;
            if (accessor.ParameterInfo.CheckInput(value, out msg))
                return true;
            errorMsg = msg;
            return false;
        }
    }
}
