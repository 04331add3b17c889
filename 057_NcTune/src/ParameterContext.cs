/*
 * Wraps one controller parameter, addressed by a Lua path, for UI binding: it reads and caches the
 * value, formats it for display, checks edit permission through a Lua function, validates input,
 * and writes and saves new values. Instances are shared per path through a static dictionary
 * filled by Create, and each private constructor subscribes the instance to the framework's
 * value-changed event and the resource service's language-changed event. A write through
 * DisplayValue or InputDisplayValue goes SetValue → CheckCondition → Apply → Value setter → Update
 * → Save. ApplyCheck and DoCheck validate text against the accessor's Range, Custom or Script rule
 * and are public, since SetValue does not call them. Reads are cached in innerValue and reloaded
 * from the accessor whenever dirtyFlag is set, and Update raises PropertyChanged only when the
 * value really changed.
 */
using System;
using System.Collections.Generic;
using LuaNet;
using System.ComponentModel;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.LogService;
using ICSharpCode.Core;
using Obledex.Phoenix.UI.Interactions;
namespace NcTune
{
    public class ParameterContext : INotifyPropertyChanged
    {
		/// <summary>
		/// Per-path cache shared by all instances. Only Create adds entries, and no shown code
		/// removes them.
		/// </summary>
		private static Dictionary<string, ParameterContext> ParameterContextDics = new Dictionary<string, ParameterContext>();
		/// <summary>
		/// Name of the Lua function that the constructor looks up once and that DoEditCondition
		/// uses as the default edit condition when Condition is unset.
		/// </summary>
		private const string conditionName = "Scripts.EditCondition";
        /// <summary>
        /// Null when the lookup failed or the constructor threw; DoEditCondition then allows every
        /// edit.
        /// </summary>
        private readonly object editCondition;
        /// <summary>
        /// Last value seen by Update, compared so PropertyChanged fires only on a real change; it
        /// starts null, so the first Update with a non-null value always fires.
        /// </summary>
        private object oldValue;
        /// <summary>
        /// Decimal places used when the accessor gives no precision in the range 0..ACCURACY.
        /// </summary>
        private const int PRECISION_DEFAULT_VALUE = 3;
        /// <summary>
        /// Upper bound for an accepted precision, and the decimal places InputDisplayValue uses for
        /// floating values, so 1.5 reads as "1.500000000".
        /// </summary>
        private const int ACCURACY = 9;
        private const int CLR_TRANSPARENT = 67108864;
        public string Name { get; } = string.Empty;
        public string Number { get; } = string.Empty;                
        public string ConditionTag{get;set;}
        /// <summary>
        /// Parsed again on every DoFormat call, so a change takes effect on the next read;
        /// DoParseFormat lists the recognised forms.
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// -1 for %d (truncate), -2 for %x/%X (round to integer), 0 or more for %f decimals, null
        /// when no rounding applies.
        /// </summary>
        private int? FormatValue;
        /// <summary>
        /// An accessor precision in 0..9 wins and is also stored in the field, so a value set
        /// through the setter is replaced on the next get; e.g. accessor precision 4 gives 4, while
        /// 12 keeps the previous field value, 3 by default.
        /// </summary>
        public int Precision
        {
            get
            {
                if (DataAccessor != null && DataAccessor.ParameterInfo != null)
                {
                    var pre = DataAccessor.ParameterInfo.Precision;
                    if (pre >= 0 && pre <= ACCURACY) precision = pre;
                }
                return precision;
            }
            set { precision = value; }
        }
        private object innerValue;
        private Type valueType;
        private List<string> tags;
        private bool isModify;
        private bool needRestart;
        private List<string> boolComboxList;
        private List<int> colorComboxList;
        /// <summary>
        /// Ignores this instance and returns the shared context for the given path, so a binding
        /// can reach any parameter from any context.
        /// </summary>
        public ParameterContext this[string path]
        {
            get
            {
                return Create(path);
            }
        }
        /// <summary>
        /// A blank path gives a fresh, uncached context with no accessor. A cached path returns the
        /// shared instance. If SetContext throws, for example because no accessor exists, a warning
        /// is logged and null is returned without caching, so a later call tries again.
        /// </summary>
        public static ParameterContext Create(string luapath)
        {
            if (string.IsNullOrWhiteSpace(luapath))
            {
                return new ParameterContext();
            }
            if (ParameterContextDics.ContainsKey(luapath) && ParameterContextDics[luapath] != null)
            {
                return ParameterContextDics[luapath];
            }
            try
            {
                var ctx = new ParameterContext();
                // SetContext runs before Add, so a path that fails never enters the dictionary.
                ctx.SetContext(luapath);
                ParameterContextDics.Add(luapath, ctx);
                return ctx;
            }
            catch (Exception e)
            {
                var msg = string.Format("ParameterContext解析Path路径错误! 异常信息:{0}", e.Message);
                Log.Warning(msg);
                return null;
            }
        }
        /// <summary>
        /// Lookup only: it never creates a context and reports false for unknown or null entries;
        /// luapath must not be null because ContainsKey rejects it.
        /// </summary>
        internal static bool TryGetParameterContext(string luapath, out ParameterContext context)
        {
            context = null;
            if (ParameterContextDics.ContainsKey(luapath) && ParameterContextDics[luapath] != null)
            {
                context = ParameterContextDics[luapath];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Raw accessor path that OnDataChanged matches against incoming change events.
        /// </summary>
        string rawPath = string.Empty;
        int precision = PRECISION_DEFAULT_VALUE;
        string FormatString = string.Empty;
        /// <summary>
        /// Lua instance on which a per-instance Condition function is called in CheckCondition.
        /// </summary>
        public LuaNet.NLua DataLua { get; protected set; }
		/// <summary>
        /// 对象构造时初始Lua数据表与编辑条件函数
        /// </summary>
        private ParameterContext()
        {
            // If any step throws, editCondition is reset to null and the later steps, such as the
            // list setup or the event subscriptions, are skipped.
            try
            {
                DataLua = Scripts.Lua;
                editCondition = Scripts.Lua.GetFunction(conditionName);
                // Order is Yes then No; GetValue, DoFormat and SetValue compare against these same
                // resource strings.
                boolComboxList = new List<string>() { ResourceService.GetString("NcTune.Base.Yes"), ResourceService.GetString("NcTune.Base.No")};
                colorComboxList = new List<int> {
				0,8388608,32768,8421376,128,8388736,32896,12632256,12639424,10930928,
				16776176,10526884,8421504,16711680,65280,16776960,255,16711935,65535,16777215,
				CLR_TRANSPARENT
			};
                // These subscriptions give the event sources a reference to this instance, and
                // nothing in the class removes them.
                Obledex.Phoenix.Framework.Phoenix.ValueChanged -= OnDataChanged;
                Obledex.Phoenix.Framework.Phoenix.ValueChanged += OnDataChanged;
                SD.ResourceService.LanguageChanged -= LanguageChanged;
                SD.ResourceService.LanguageChanged += LanguageChanged;
            }
			catch
			{
				editCondition = null;
			}
        }
        /// <summary>
        /// Rebuilds the localised Yes/No list and notifies both properties, because DoFormat also
        /// shows booleans as the localised words.
        /// </summary>
        private void LanguageChanged(object sender, EventArgs e)
        {
            boolComboxList = new List<string>() { ResourceService.GetString("NcTune.Base.Yes"), ResourceService.GetString("NcTune.Base.No") };
            OnPropertyChanged("BoolComboxList");
            OnPropertyChanged("DisplayValue");
        }
        /// <summary>
        /// Calls the Lua function, with the tag as argument when one is given. The first result is
        /// cast to bool, so a non-boolean result throws, and CheckCondition catches it. An optional
        /// second result becomes the error message. A null result array counts as a refusal with
        /// the ConditionError text.
        /// </summary>
        private bool EditCondition(LuaNet.NLua lua, Object condition,
                                   ref string errorMsg, string conditionTag = null)
        {
            object[] results;
            if (string.IsNullOrWhiteSpace(conditionTag))
            {
                results = lua.CallFunction(condition);   //调用编辑条件对应的函数 
            }
            else
            {
                results = lua.CallFunction(condition, conditionTag);   //调用编辑条件对应的函数 

            }
			
            if (results == null)
            {
                errorMsg = ResourceService.GetString("NcTune.Base.Parameter.ConditionError");
                return false;
            }
            else
            //获取错误原因
            if (results.Length > 1)
                errorMsg = (results)[1].ToString();
            return (bool)((results)[0]);
        }        
       
		public string Path { get; private set; }
		public string DisplayPath { get; set; }
        /// <summary>
        /// Stores the path, strips the global prefix for display and resolves the accessor. It
        /// throws when no accessor exists, and Create turns that into a null result. The shared Lua
        /// instance is given to ParameterInfo before ParseParameter runs.
        /// </summary>
        public void SetContext(string path)
        {
            Path = path;
            DisplayPath = path.Replace( Obledex.Phoenix.Framework.Phoenix.Prefix_G,"");
            DataAccessor = Obledex.Phoenix.Framework.Phoenix.GetAccessor(Path);
            if (DataAccessor == null)
            {
                throw new Exception("没有找到参数数据访问器：" + Path);
            }           
            Obledex.Phoenix.Framework.ParameterInfo.DataLua = Scripts.Lua;
            DataAccessor.ParseParameter();
            rawPath = DataAccessor.PhoenixPath_Raw;
        }

        /// <summary>
        /// Lazy read: while dirtyFlag is set, the getter reloads from the accessor and clears the
        /// flag. With no accessor it returns null and leaves the flag set.
        /// </summary>
        private object Value
        {
            get
            {
                if (dirtyFlag)
                {
                    if (DataAccessor == null) return null;
                    dirtyFlag = false;
                    this.innerValue = DataAccessor.ParameterInfo.Value;
                }
                return innerValue;
            }
            set
            {
                if (DataAccessor == null) return;
                var old = innerValue;
                // Marks the cache stale, so the next read returns what the accessor actually
                // stored, not the raw argument.
                dirtyFlag = true;
                DataAccessor.ParameterInfo.Value = value;
                // The logged old value is the cached one and may be stale if the accessor changed
                // since the last read.
                if (old == null)
                    Log.Inner(string.Format("NcTune.Base : Set parameter {0} form null to {1}", Path, value));
                else
                    Log.Inner(string.Format("NcTune.Base : Set parameter {0} form {1} to {2}", Path, old, value));
            }
        }
		/// <summary>
		/// 界面输入的数值
		/// </summary>
		public virtual object InputDisplayValue
		{
            // Forces a fresh read and shows floating values with all 9 decimals, so editing starts
            // from the unrounded value instead of the Precision-rounded DisplayValue.
            get
            {
                dirtyFlag = true;
                return GetValue(ACCURACY);
            }
			set 
			{
				SetValue(value);
			}
		}
		/// <summary>
		/// 界面显示的数值
		/// </summary>
		public virtual object DisplayValue
		{
			get
			{
				// Formats the cached value; the setter takes the same write path as
				// InputDisplayValue.
				return DoFormat(Value);
			}
			set
			{
				SetValue(value);
			}
		}
        /// <summary>
        /// With the color editor tag the raw value is returned. Float and double become fixed-point
        /// text with the given number of decimals. A bool becomes the localised Yes/No. Anything
        /// else is returned as is.
        /// </summary>
        private object GetValue(int accuracy)
        {
            if (!string.IsNullOrWhiteSpace(Editor))
            {
                return Value;
            }

            if (ValueType == typeof(double) ||
                ValueType == typeof(float))
            {
                return Convert.ToDouble(Value).ToString("F" + accuracy.ToString());
            }
            else if (ValueType == typeof(bool))
            {
                object returnV;
                if (Value.ToString().ToUpper() == "TRUE")
                {
                    returnV = ResourceService.GetString("NcTune.Base.Yes");
                }
                else
                {
                    returnV = ResourceService.GetString("NcTune.Base.No");
                }
                return returnV;
            }
            else
                return Value;
        }
        /// <summary>
        /// A null value is ignored silently. A refused edit condition is only logged and the value
        /// stays unchanged. Localised Yes/No text is mapped back to "True"/"False" for the
        /// accessor. An Apply failure reaches the caller as an exception carrying the localised
        /// message.
        /// </summary>
        private void SetValue(object value)
        {
            if (value == null)
                return;
            var msg = string.Empty;
            if(!CheckCondition(ref msg))
            {
                Log.Warning(msg);
                return;
            }
            if (value.ToString() == ResourceService.GetString("NcTune.Base.Yes"))
            {
                value = "True";
            }
            else if (value.ToString() == ResourceService.GetString("NcTune.Base.No"))
            {
                value = "False";
            }
            string message = null;
            if (Apply(value, ref message) == false)
                throw new Exception(message);
        }

		/// <summary>
		/// Parses the text by ValueType and checks it against the accessor's rule. Numbers go to
		/// DoCheck parsed, while enum and string values go as text. A bool is only parsed and never
		/// goes to DoCheck. Types not listed here, such as long, pass without any check. ValueType
		/// is null until a non-null value has been read, and that gives TypeError.
		/// </summary>
		public bool ApplyCheck(object value, ref string msg)
        {
            if (value == null)
            {
                msg = ResourceService.GetString("NcTune.Base.Parameter.NullValue");
                return false;
            }
            try
            {
                Type type = ValueType; 	//取出值类型
                if (type == null)
                {
                    msg = ResourceService.GetString("NcTune.Base.Parameter.TypeError");
                    return false;
                }
                string paramValue = value.ToString();
                if (type == typeof(bool))                 //布尔型
                {
                    Boolean result = false;
                    if (!Boolean.TryParse(value.ToString(), out result))
                    {
                        msg = ResourceService.GetString("NcTune.Base.Parameter.TypeError");
                        return false;
                    }
                }
				else if (type == typeof(Double) ||			//浮点型
				         type == typeof(Single))
				{
					double parsed = double.Parse(paramValue);
					if (!DoCheck(parsed, ref msg)) return false;
				}
                else if (type == typeof(Int32))				//整型
                {
                    // e.g. "3000000000" throws OverflowException and produces the Overflow
                    // message, while "12a" throws FormatException and produces TypeError.
                    Int32 parsed = Int32.Parse(paramValue);
                    if (!DoCheck(parsed, ref msg)) return false;
                }
                else if (type == typeof(UInt32))
                {
                    UInt32 parsed = UInt32.Parse(paramValue);
                    if (!DoCheck(parsed, ref msg)) return false;
                }
                else if (type.IsEnum)							//枚举
                {
                    if (!DoCheck(paramValue, ref msg)) return false;
                }
                else if (type == typeof(String))				//字符串型
                {
                    if (!DoCheck(paramValue, ref msg)) return false;
                }
            }
            catch (FormatException)
            {
                msg = ResourceService.GetString("NcTune.Base.Parameter.TypeError");
                return false;
            }
            catch (OverflowException)
            {
                msg = ResourceService.GetString("NcTune.Base.Parameter.Overflow");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the value, refreshes listeners, marks it modified and saves it. When the
        /// parameter does not take effect immediately, it sets NeedRestart and shows a confirmation
        /// dialog. Format and overflow errors map to localised messages, and any other exception
        /// text goes through MetricToSLU_Msg.
        /// </summary>
        private bool Apply(object value, ref string msg)
        {
            try
            {
                Value = value;
                Update();
                // If Save then throws, Value and IsModify keep their new state; the false result
                // does not undo them.
                IsModify = true;
                DataAccessor.ParameterInfo.Save();
                if (EffectTime != EffectTimes.Now)
                {
                    NeedRestart = true;
                    string tips = string.Empty;
                    if (EffectTime == EffectTimes.Reloaded)
                    {
                        tips = ResourceService.GetString("NcTune.Base.Parameter.Reloaded");
                    }
                    else if(EffectTime == EffectTimes.Restart)
                    {
                        tips = ResourceService.GetString("NcTune.Base.Parameter.Restart");
                    }
                    else if (EffectTime == EffectTimes.RestartPower)
                    {
                        tips = ResourceService.GetString("NcTune.Base.Parameter.RestartPower");
                    }
                    // The dialog text is built from the ModifySuccess resource and EffectTime.
                    NcTune.DialogBox.Input.ShowOK(string.Format(ResourceService.GetString("NcTune.Base.Parameter.ModifySuccess"), EffectTime), "NcStudio",
                                                  ResourceService.GetString("NcTune.Base.PasswordView.Confirm"), "Information");
                    
                }
                return true;
            }
            catch (FormatException)
            {
                msg = ResourceService.GetString("NcTune.Base.Parameter.TypeError");
                return false;
            }
            catch (OverflowException)
            {
                msg = ResourceService.GetString("NcTune.Base.Parameter.Overflow");
                return false;
            }
            catch (Exception e)
            {
                msg = Obledex.Phoenix.Framework.UnitService.MetricToSLU_Msg(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the dirty flag so the comparison reads the accessor's current value. object.Equals
        /// compares boxed values by content, so an unchanged 1.0 raises no events.
        /// </summary>
        public void Update()
        {
            dirtyFlag = true;
            if (object.Equals(oldValue, Value))
            {
                return;
            }
            oldValue = Value;
            OnPropertyChanged("Value");
            OnPropertyChanged("DisplayValue");
        }
        /// <summary>
        /// Taken from the runtime type of the first non-null value and kept for the life of the
        /// instance; while the value is null, the getter returns null and tries again on the next
        /// call.
        /// </summary>
        public Type ValueType
        {
            get
            {
                if (valueType == null)
                {
                    valueType = Value == null ? null : Value.GetType();
                }
                return valueType;
            }
        }
        /// <summary>
        /// Returns "EDITOR_COLOREDITOR" when that tag is present and empty otherwise; the tags are
        /// read live on each call.
        /// </summary>
        public string Editor
        {
            get 
            {
                if (DataAccessor == null)
                {
                    return string.Empty;
                }
                foreach(var tag in DataAccessor.ParameterInfo.Tags)
                {
                    if(tag == "EDITOR_COLOREDITOR")
                    {
                        return tag;
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Asks ParameterInfo.CheckInput for the verdict, then builds errorMsg according to
        /// CheckType. None accepts regardless of CheckInput. An unknown CheckType rejects. With no
        /// accessor it returns false and leaves errorMsg unchanged. An exception yields the
        /// CheckException text.
        /// </summary>
        public bool DoCheck(object v, ref string errorMsg)
        {
			try
			{
                if (DataAccessor == null) return false;
			    bool result;
			    string msg;

			    result = DataAccessor.ParameterInfo.CheckInput(v, out msg);
			    switch (DataAccessor.ParameterInfo.CheckType)
			    {
			        case Obledex.Phoenix.Framework.ParameterInfo.CType.Custom:
			            if (!result)
			            {
			                errorMsg = ResourceService.GetString("NcTune.Base.Parameter.InvalidValue");
			            }
			            break;
			        case Obledex.Phoenix.Framework.ParameterInfo.CType.Range:
			            if (!result)
			            {
			                string l = string.Empty;
			                string u = string.Empty;
			                if (string.IsNullOrWhiteSpace(DataAccessor.ParameterInfo.GE))
			                {
			                    u = DataAccessor.ParameterInfo.G;
			                    if (string.IsNullOrWhiteSpace(DataAccessor.ParameterInfo.LE))
			                    {
			                        l = DataAccessor.ParameterInfo.L;
			                        errorMsg = string.Format(ResourceService.GetString("NcTune.Base.Parameter.ParamInputValueRange_OMin_OMax"), l, u, Unit);
			                    }
			                    else
			                    {
			                        l = DataAccessor.ParameterInfo.LE;
			                        errorMsg = string.Format(ResourceService.GetString("NcTune.Base.Parameter.ParamInputValueRange_IMin_OMax"), l, u, Unit);
			                    }
			                }
			                else
			                {
			                    u = DataAccessor.ParameterInfo.GE;
			                    if (string.IsNullOrWhiteSpace(DataAccessor.ParameterInfo.LE))
			                    {
			                        l = DataAccessor.ParameterInfo.L;
			                        errorMsg = string.Format(ResourceService.GetString("NcTune.Base.Parameter.ParamInputValueRange_OMin_IMax"), l, u, Unit);
			                    }
			                    else
			                    {
			                        l = DataAccessor.ParameterInfo.LE;
			                        errorMsg = string.Format(ResourceService.GetString("NcTune.Base.Parameter.InputRange"), l, u, Unit);
			                    }
			                }
			            }
			            break;
			        case Obledex.Phoenix.Framework.ParameterInfo.CType.Script:
			            if (!result)
			            {
			                // A script check may fail with no message, and then only the
			                // CheckFailed text is shown.
			                if (string.IsNullOrWhiteSpace(msg))
			                {
			                    errorMsg = string.Format("{0}", ResourceService.GetString("NcTune.Base.Parameter.CheckFailed"));

			                }
			                else
							{
								errorMsg = string.Format("{0}: {1}", ResourceService.GetString("NcTune.Base.Parameter.CheckFailed"), Obledex.Phoenix.Framework.UnitService.MetricToSLU_Msg(msg));
			                }
			            }
			            break;
			        case Obledex.Phoenix.Framework.ParameterInfo.CType.None:
			            result = true;
			            break;
			        default:
			            errorMsg = string.Format(ResourceService.GetString("UI.Controls.ParameterCheckIsError"), Path, "Check");
			            result = false;
			            break;
			    }
				return result;
			}
			catch (Exception ex)
			{
                errorMsg = string.Format("{0}: {1}", ResourceService.GetString("NcTune.Base.Parameter.CheckException"), Obledex.Phoenix.Framework.UnitService.MetricToSLU_Msg(ex.Message));
				return false;
			}
        }
        /// <summary>
        /// Examples: "%f2" gives FormatValue 2 and "{0:f2}"; "%f" gives 3; "%d" gives -1 and no
        /// format string; "%x" gives -2 and "{0:x}"; "%e" sets only the format string; any other
        /// text leaves both null. "%fab" makes Int32.Parse throw out of DoFormat.
        /// </summary>
        void DoParseFormat(string format)
        {
            FormatValue = null;
            FormatString = null;
            if (string.IsNullOrEmpty(format))
                return;
            if (format.StartsWith("%d"))
            {
                FormatValue = -1;
            }
            else if (format.StartsWith("%f"))
            {
                int length = format.Length;
                if (length == 2)
                {
                    FormatValue = 3;
                }
                else
                {
                    string digits = format.Substring(2, length - 2);
                    FormatValue = Int32.Parse(digits);
                }
                FormatString = "{0:f" + FormatValue + "}";
            }
            else if (format.StartsWith("%x"))
            {
                FormatValue = -2;
                FormatString = "{0:x}";
            }
            else if (format.StartsWith("%X"))
            {
                FormatValue = -2;
                FormatString = "{0:X}";
            }
            else if (format.StartsWith("%e"))
            {
                FormatString = "{0:e}";
            }
            else if (format.StartsWith("%E"))
            {
                FormatString = "{0:E}";
            }
        }
        /// <summary>
        /// Rounding applies only when the cached Value is a double. A bool always becomes the
        /// localised Yes/No. A format string is applied to the rounded result; e.g. with "%x", 26.6
        /// rounds away from zero to 27 and shows as "1b", and with "%d", -2.7 truncates to -2.
        /// </summary>
        Object DoFormat(Object value)
        {
            if (value == null)
                return null;
            DoParseFormat(Format);
            Object result = value;
            if (FormatValue.HasValue && Value is double)
            {
                int v = FormatValue.Value;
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
			
            if (ValueType == typeof(bool))
            {
                if (Value.ToString().ToUpper() == "TRUE")
                {
                    result = ResourceService.GetString("NcTune.Base.Yes");
                }
                else
                {
                    result = ResourceService.GetString("NcTune.Base.No");
                }
                return (result);
            }
            if (!string.IsNullOrEmpty(FormatString))
            {
                return string.Format(FormatString, result);
            }
            else if (value == result && (ValueType == typeof(double) ||
                                         ValueType == typeof(float)))
            {
                result = Convert.ToDouble(Value).ToString("F" + Precision);
            }
            return result;
        }
        /// <summary>
        /// Allows the edit when no default Lua function exists or when ConditionTag is "NONE" in
        /// any letter case; otherwise the Lua verdict decides.
        /// </summary>
        bool DoEditCondition(ref string errorMsg)
        {
            if (editCondition == null)
            {
                return true;
            }
            if (!string.IsNullOrWhiteSpace(ConditionTag) && ConditionTag.ToUpper().Equals("NONE"))
            {
                return true;
            }
            if (EditCondition(Scripts.Lua, editCondition, ref errorMsg, this.ConditionTag) == false)   
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A per-instance Condition replaces the default check and is called on DataLua without the
        /// tag. Any exception becomes the CheckConditionError text followed by its message, and the
        /// result is false.
        /// </summary>
        public bool CheckCondition(ref string errorMsg)
        {
            try
			{
	            if (Condition == null)
	            {
	                return DoEditCondition(ref errorMsg);
	            }
	            else
	            {
	                return EditCondition(DataLua, Condition, ref errorMsg);   //调用编辑条件对应的函数 
	            }
			}
			catch (Exception ex)
			{
			    errorMsg = ResourceService.GetString("NcTune.Base.Parameter.CheckConditionError") + ex.Message;
			    return false;
			}
        }
        /// <summary>
        /// Returns the number inside the last "[...]" of Path, e.g. "a.b[12]" gives 12. Without '['
        /// the result is -1. Non-numeric text gives 0, because TryParse sets its out value to 0 on
        /// failure.
        /// </summary>
        int ArrayIndex()
        {
            int pos = Path.LastIndexOf('[');
            if (pos == -1)
                return pos;
            string[] strs = Path.Substring(pos + 1).Split(']');
            int index = -1;
            Int32.TryParse(strs[0], out index);
            return index;
        }

        public Obledex.Phoenix.Framework.MemberAccessor DataAccessor { get; set; }
        /// <summary>
        /// Other event-argument types and other paths are ignored; only a matching raw path
        /// refreshes this context.
        /// </summary>
        private void OnDataChanged(object sender, EventArgs args)      //字典内变量发生变化时事件处理函数
        {
            var real = args as Obledex.Phoenix.Framework.Phoenix.ValueChangedEventArgs;
            if (real != null && string.Equals(this.rawPath, real.RawPath))
            {
                this.Update();
            }
        }
        /// <summary>
        /// Starts true, so the first Value read loads from the accessor.
        /// </summary>
        bool dirtyFlag = true;
        /// <summary>
        /// Copied once on the first read and then never refreshed, unlike Editor and EffectTime,
        /// which read the tags live; with no accessor an empty list is cached for good.
        /// </summary>
        public List<string> Tags
        {
            get
            {
                if (tags == null)
                {
                    tags = new List<string>();
                    if (DataAccessor != null)
                    {
                        foreach (string tag in DataAccessor.ParameterInfo.Tags)
                        {
                            tags.Add(tag);
                        }
                    }
                }
                return tags;
            }
        }
        public string Desc
        {
            get
            {
                if (DataAccessor == null)
                {
                    return string.Empty;
                }
                else
                {
                    return DataAccessor.ParameterInfo.Desc;
                }
            }
        }
        public string Unit
        {
            get
            {
                if (DataAccessor == null)
                {
                    return string.Empty;
                }
                else
                {
                    return DataAccessor.ParameterInfo.Unit;
                }
            }
        }
        /// <summary>
        /// Optional Lua function that replaces the default edit condition in CheckCondition.
        /// </summary>
        public object Condition
        {
            get;
            set;
        }
        /// <summary>
        /// The first EFFECT_ tag in tag order wins. No such tag, or no accessor, gives Now, and
        /// Apply then skips both NeedRestart and the dialog.
        /// </summary>
        public EffectTimes EffectTime
        {
            get 
            {
                if (DataAccessor == null)
                {
                    return EffectTimes.Now;
                }
                foreach(string tag in DataAccessor.ParameterInfo.Tags)
                {
                    switch(tag)
                    {
                        case "EFFECT_RESTART":
                            return EffectTimes.Restart;
                        case "EFFECT_RELOADED":
                            return EffectTimes.Reloaded;
                        case "EFFECT_RESTARTPOWER":
                            return EffectTimes.RestartPower;
                        default:
                            break;
                    }
                }
                return EffectTimes.Now;
            }
        }

        public bool IsModify 
        {
            get
            {
                return isModify;
            }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                isModify = value;
                OnPropertyChanged("IsModify");
            }
        }

        public bool NeedRestart 
        {
            get
            {
                return needRestart;
            }
            set
            {
                needRestart = value;
                OnPropertyChanged("NeedRestart");
            }
        }
        public List<string> BoolComboxList
        {
            get 
            {
                return boolComboxList;
            }
            // Raises no notification, so LanguageChanged notifies BoolComboxList itself after
            // replacing the list.
            set 
            {
                boolComboxList = value;
            }
        }
        public List<int> ColorComboxList
        {
            get
            {
                return colorComboxList;
            }
        }
        public  event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {                
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
