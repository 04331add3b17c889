/*
 * Loads a parameter backup file into an editable context and checks values typed into the UI
 * against it. Contexts are cached per path, and Create returns the cached one if present.
 * SetContext runs DoParse, which opens a Lua handle for the path and wraps each attribute from the
 * cross-domain data store as an Expression in P. DoParse then applies UDV, calls ConvertFormat to
 * turn the stored values into display form, and calls SetDisplayLimit, which turns Check into a
 * CheckType and parses Format. UI input goes through SetValue to DoCheck, which handles either a
 * brace-wrapped function string or a plain value checked by type and by the Range expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Controls;
using System.Text.RegularExpressions;
using System.Windows;
using Obledex.Phoenix.Log;
using LuaNet;

namespace PhoenixWood.Project {
    /// <summary>
    /// 备份文件上下文
    /// 通过调用 SetContext() 或者 Create()
    /// 传入参数文件路径完成设置
    /// 如果希望安静地切换参数文件路径(不触发lua重新加载)
    /// 可以通过设置Path达成
    /// </summary>   
    public partial class ParameterBackupContext : InputDataContext {
        /// <summary>
        /// 已创建的备份文件上下文
        /// </summary>
        private static Dictionary<string, ParameterBackupContext> ParameterContextDics = new Dictionary<string, ParameterBackupContext>();

        /// <summary>
        /// 清除所有备份文件上下文
        /// </summary>
        internal static void ClearContexts() {
            // Each cached Lua handle is disposed before the dictionary is emptied. Context objects
            // still held elsewhere are not reset; only their handle is disposed.
            foreach (ParameterBackupContext context in ParameterContextDics.Values) {
                if (context.DataLua != null) {
                    context.DataLua.Dispose();
                }
            }
            ParameterContextDics.Clear();
        }

        /// <summary>
        /// 获取所有备份文件上下文
        /// </summary>
        internal static Dictionary<string, ParameterBackupContext> GetContexts() {
            // Returns the live cache rather than a copy, so any change a caller makes alters what
            // Create finds.
            return ParameterContextDics;
        }

        /// <summary>
        /// 获取或创建指定备份文件的上下文
        /// </summary>
        internal static ParameterBackupContext Create(string luapath) {
            ParameterBackupContext context;
            // A null path cannot be a dictionary key, so each call gets a new, uncached context.
            // SetContext(null) only sets the path to null and loads nothing.
            if (luapath == null) {
                context = new ParameterBackupContext();
                context.SetContext(luapath);
                return context;
            }
            // On a cache hit the existing context comes back without being parsed again. Keys use
            // the default case-sensitive comparer, so "A.lua" and "a.lua" get separate contexts.
            if (!ParameterContextDics.TryGetValue(luapath, out context)) {
                context = new ParameterBackupContext();
                context.SetContext(luapath);
                ParameterContextDics[luapath] = context;
            }
            return context;
        }

        public ParameterBackupContext() {
        }

        /// <summary>
        /// Lua句柄
        /// </summary>  
        public NLua DataLua { get; protected set; }
        /// <summary>
        /// 此lua是否被修改过
        /// </summary>
        public bool IsModify { get; set; }
        /// <summary>
        /// 经过UDV的值
        /// </summary>
        private object _udvValue;
        /// <summary>
        /// The setter only stores the path. Unlike SetContext, it neither replaces the Lua handle
        /// nor parses the file again.
        /// </summary>
        public override string Path {
            set {
                // 只设置并不做任何事情
                _path = value;
            }
            get {
                return _path;
            }
        }
        /// <summary>
        /// 设置/切换备份文件上下文
        /// 默认是备份文件路径
        /// </summary>
        public void SetContext(string path) {
            // Delegates to the virtual DoParse, so a subclass that overrides it changes what
            // switching context does.
            DoParse(path);
        }
        /// <summary>
        /// 开始解析
        /// </summary>
        protected virtual void DoParse(string path) {
            // The path is stored even when it is null or empty. In that case nothing else runs,
            // and the previous DataLua and parsed values stay as they were.
            _path = path;
            if (!string.IsNullOrEmpty(path)) {
                // The old handle is disposed before a new one is created, so switching files does
                // not keep the previous Lua state alive.
                if (DataLua != null) {
                    DataLua.Dispose();
                }
                DataLua = LuaManager.Create(path);

                // The attributes come from the cross-domain data store, not from the file at path.
                // If that data is not a string-to-object dictionary, attrs is null and both item
                // parsing and the UDV step are skipped.
                Dictionary<string, object> attrs = Obledex.Phoenix.CrossDomain.Domain.Data.GetData() as Dictionary<string, object>;
                DoParseItems(attrs);

                // UDV(因为SetContext调用过,所以IAccess(EffectFigure)会被NEW出来)。
                object udv;
                // UDVValue is read only inside this branch, so a UDVValue without a UDV key is
                // ignored. A UDV value that is not a string sets the editor's UDV to null.
                if (attrs != null && attrs.TryGetValue("UDV",out udv)) {
                    this.IAccess.FindNext("EditorType").Info.UDV = udv as string;
                    object udvValueObj;
                    if (attrs.TryGetValue("UDVValue",out udvValueObj)) {
                        this._udvValue = udvValueObj;
                    }
                }
                // 转换成UI上表示的格式
                ConvertFormat();
                // 根据控制器线数和轴数设置显示界面的序号范围 
                SetDisplayLimit();
            }
        }

        /// <summary>
        /// 解析数据Attr
        /// </summary>
        /// <param name="attrs"></param>
        private void DoParseItems(Dictionary<string, object> attrs) {
            // Each key in P is overwritten. Because item is dynamic, the ExtensionLuaFunction
            // overload is chosen at run time. Items it already reports as Expression are stored as
            // they are; all others are wrapped in a new Expression and passed through Tag and Attr
            // first.
            if (attrs != null && attrs.Count > 0) {
                foreach (string key in attrs.Keys) {
                    dynamic item = attrs[key];
                    if (ExtensionLuaFunction(item) is Obledex.Phoenix.UI.Controls.Expression.Expression) {
                        P[key] = item;
                    } else {
                        Obledex.Phoenix.UI.Controls.Expression.Expression exp = new Obledex.Phoenix.UI.Controls.Expression.Expression(item);
                        P[key] = Attr(key, Tag(key, exp));
                    }
                }
            }
        }

        /// <summary>
        /// 转换成指定格式
        /// </summary>
        internal void ConvertFormat() {
            //托绘阶段的属性，Control/Param/PType/EffectTime/[CX]/Format都会保存在此属性中，值等于原属性。
            MemberAccessor drawingAccessor = MemberAccessor.GetAccessor("DrawingAccessor");
            // DrawingAccessor is a shared accessor looked up by name. Clearing it here means it
            // holds only the members of the most recent conversion, whichever context ran it.
            drawingAccessor.Members.Clear();
            MemberAccessor accessor;
            string propertyName;
            Obledex.Phoenix.UI.Controls.Expression.Expression exp;
            // format
            for (int i = 0; i < Convert.ToInt32(this.IAccess.FindNext("Value.Count").GetValue()); i++) {
                propertyName = this.IAccess.FindNext("Value[" + i + "].Name").GetValue() as string;
                // The member's expression is looked up by property name inside the Value
                // expression. Members with no expression there are skipped.
                exp = (this.IAccess.FindNext("Value").GetValue() as Obledex.Phoenix.UI.Controls.Expression.Expression)[propertyName] as Obledex.Phoenix.UI.Controls.Expression.Expression;
                if (exp == null) {
                    continue;
                }
                accessor = this.IAccess.FindNext("Value[" + i + "]");
                // Non-public members, default-member accessors and Version are never converted.
                if (!accessor.Info.IsPublic || accessor.Info.IsDefaultMemberAccess || accessor.Info.FullName == "Version") {
                    continue;
                }
                // 文件转换成UI界面使用，文件中EffectTime有值时
                if (accessor.Info.FullName == "EffectTime") {
                    EffectTime = accessor.GetValue() as string;
                    continue;
                }
                //注意：经过修改之后，属性Value存的是属性值，属性Format存的格式化后的字符串；
                //所以如果Control/Format可以解析，对于SerializableObjectBase类型(RuntimeType的属性Format会总是空，需要用点有技巧，后续再说明)也不行
                accessor.IsSerializable = false;
                // An expression with a Head is bound to this accessor and traced. Otherwise its
                // evaluated value is written straight into the accessor.
                if (exp.Head != null) {
                    exp.Head.TheAccessor = accessor;
                    exp.Tracer();
                } else {
                    accessor.SetValue(exp.GetValue());
                }

                //    （1）屏蔽掉属性Format,因为存储格式化后的字符串，界面原来的读取绑定不符合条件
                //     (2) 把格式化后的字符串，转换成对应的多倍数值，存储到属性Format下。
                //UDV和UDVValue需要备份
                if (accessor.Info.FullName != "UDV" && accessor.Info.FullName != "UDVValue") {
                    drawingAccessor.SetValue(accessor.Info.FullName, accessor.GetValue());                 
                    // 做Unit变换，目前只处理有多格式的项目
                    Attr attr;
                    // Only members carrying a Control/Format tag go further; attr is that tag.
                    // Members without it stay non-serializable after the earlier reset.
                    if (Tag(accessor).TryGetValue(out attr, "Control", "Format")) {
                        Attr attrMultiple;
                        bool hasAttr = true;
                        // A runtime-type member looks up its multiplier under its container's
                        // Control tag, keyed by the member's own name. Any other member reads its
                        // own Control/Format tag again, so attrMultiple is the same tag as attr.
                        if (accessor.IsRuntimeType) {//只有子项
                            if (!Tag(accessor.Container).TryGetValue(out attrMultiple, "Control", accessor.Info.FullName)) {
                                hasAttr = false;
                            }
                        } else {
                            if (!Tag(accessor).TryGetValue(out attrMultiple, "Control", "Format")) {
                                hasAttr = false;
                            }
                        }
                        if (hasAttr) {
                            string s = attrMultiple.Value as string;
                            // 不能变换的数据不处理，谨慎考虑
                            if (s != null && s.StartsWith("*") && (s.Contains("d") || s.Contains("x") || s.Contains("u")) && exp.Value is string) {
                                //结果字符串可能等于类似"123.456d3"，被当做数字处理，显示会出问题,需要将d1替换为d3
                                string str = exp.Value as string;
                                // The regex matches a "d" followed by 0, a comma or 5 to 9. The
                                // character after the first "d" in the string is then replaced
                                // with "3", so "123.456d7" becomes "123.456d3".
                                if (new Regex("d[0,5-9]").Match(str).Success) {
                                    str = str.Remove(str.IndexOf("d") + 1, 1);
                                    str = str.Insert(str.IndexOf("d") + 1, "3");
                                }

                                // String.Format fills any {0} placeholder with 1. The result is
                                // divided by the multiplier text after the "*", and the quotient
                                // is stored back as a "*"-prefixed multiplier.
                                object v = Obledex.Phoenix.UI.Controls.Expression.Expression.Eval(String.Format(str, 1) + "/" + s.Substring(1));
                                attr.Value = "*" + v;
                            }                                                                                            
                        }
                        // 都属于Format属性
                        accessor.IsSerializable = true;
                        //走到这里可以确定数据从控制器来的，不需要在存储到备份文件
                        accessor.Info.Tag.UnTag("Control", "Param","EffectTime","Format");
                        //修正Format如“%s”会把多倍数字“*1000”过滤掉
                        if (attr != null) {
                            // The member value is cast to string, which throws if it holds
                            // anything else. A leading "*" is dropped before the value becomes the
                            // Format tag: "*1000" gives "1000", and "%s" or an empty string is
                            // kept as it is.
                            string value = (string)accessor.GetValue();
                            if (value.Length == 0 || value.Substring(0, 1) != "*") {
                                attr.Value = value;
                            } else {
                                attr.Value = value.Substring(1);
                            }
                            accessor.Info.Tag.Set(attr);
                        }
                    }
                }
            }
            // value 保留ToString之前的值，Value放置转换后的值
            if (ExpressionTestBegin) {
                Value = this.IAccess.FindNext("Value").GetValue() as Obledex.Phoenix.UI.Controls.Expression.Expression;
                ExpressionTestBegin = false;
            }
        }

        /// <summary>
        /// 设置数据文件中关键字范围
        /// 1、通道和轴连续情况下：通过通道轴数和编号范围转换成新的编号范围应用在界面显示范围中；
        /// 2、通道和轴不连续或者有空闲通道或者轴情况下：动态修改编号范围和动态绑定指定属性的范围；
        ///    满足机床编号被删除或修改等情况
        /// </summary>
        internal void SetDisplayLimit() {
            // When P enumerates as a string array, each member's Check goes through UpdateLimit in
            // turn, and Check keeps the last member's value. Otherwise the single Check member is
            // used and P's value is cleared first.
            MemberAccessor pAccessor = this.GetMember("P");
            if (pAccessor.ToEnumerable() is string[]) {
                // An empty array returns without touching Check.
                if (pAccessor.Members.Count <= 0) {
                    return;
                }
                foreach (MemberAccessor item in pAccessor.Members) {
                    Check = item.GetValue("Check");
                    string l = null;
                    UpdateLimit(ref l);
                }
            } else {
                Check = GetMember("Check").GetValue();
                pAccessor.TheValue = null;
                string l = null;
                UpdateLimit(ref l);
            }
        }
        /// <summary>
        /// 解析luacontext中的数据解析函数
		/// e.g function调用过程test(functionelem()),先解析最内层的函数function elem,再解析外层
        /// </summary>
        /// <param name="funcString">lua文件数据定义语句</param>
        /// <param name="funcName">lua函数</param>
        /// <returns>函数返回值</returns>
        internal object ParseLuaFunction(string funcString, string funcName) {
            // Each listed function name returns the input string unchanged, and any other name
            // returns null.
            switch (funcName) {
                case "Test":
                    return funcString;
                case "Axes":
                case "IfAxes":
                    return funcString;
                case "Attr":
                case "RefChannel":
                case "UniqueRefChannel":
                case "IfAttr":
                case "Union":
                case "Lrn":
                case "Row":
                case "Para":
                    return funcString;
            }

            return null;
        }

        /// <summary>
        /// 解析lua文件数据定义
        /// </summary>
        /// <param name="funcString">数据定义</param>
        /// <returns>数据定义是否正确</returns>
        private bool ParseFuncString(string funcString) {
            // Returns false for null or empty input or when no function name is found. Otherwise
            // it returns true whatever ParseLuaFunction returns.
            if (funcString == null || funcString == string.Empty) {
                return false;
            }
            string funcName = find_func_name(funcString);
            if (funcName != null && funcName != string.Empty) {
                ParseLuaFunction(funcString, funcName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 严格检测输入合法性
        /// </summary>
        /// <param name="s">字符串</param>
        /// <param name="r">类型</param>
        /// <returns></returns>
        private bool CheckInputValue(string s, CheckType r, out string errorMsg) {
            // For Bool, bool.TryParse accepts "true" and "false" in any letter case, with
            // surrounding whitespace.
            errorMsg = string.Empty;
            switch (r) {
                case CheckType.Bool: {
                        bool b;
                        if (bool.TryParse(s, out b)) {
                            return true;
                        } else {
                            errorMsg += "请输入大写True或False ";
                        }
                    }
                    break;
                // UserDefined returns false with an empty message.
                case CheckType.UserDefined: {
                        break;
                    }
                default: {
                        double d;
                        int i;
                        DataType type;
                        int digits;
                        // The type and digit count come from FormatString. If it cannot be parsed,
                        // every value is rejected with a message asking for a valid format.
                        if (!GetFormatInfo(FormatString, out type, out digits)) {
                            errorMsg += "请选择有效格式, 检查编辑框类型属性尾部格式项";
                            return false;
                        }

                        // The d, x and u types need int.TryParse to succeed, so "1.5" and
                        // "3000000000" fail. The f and e types need double.TryParse. Any other
                        // type is rejected, and the message shows the type with its digit count.
                        if ((type == DataType.d || type == DataType.x || type == DataType.u) && int.TryParse(s, out i)) {
                            return true;
                        } else if (type == DataType.f || type == DataType.e) {
                            double v;
                            if (!double.TryParse(s, out v)) {
                                errorMsg += "输入格式必须为" + type + digits.ToString() + ".";
                            } else if (!double.TryParse(s, out d)) {
                                errorMsg += "超出取值范围, ";
                            } else {
                                return true;
                            }
                        } else {
                            errorMsg += "输入格式必须为" + type + digits.ToString() + " ";
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// 根据配置的字符串格式来格式化输入数据(与Control属性Format含义不同)
        /// 注意改变格式时要记得调用MemberAccessorExtension.UpdateChangeValue():
        /// this.m_rightAccess.UpdateChangeValue(), 否则老格式字符会出现
        /// </summary>
        /// <param name="format">如%0d5而不是%d5</param>
        public void DoParseFormat(string format) {
            // A null or empty format changes nothing. With a leading "*", the current Text is
            // joined to the format and evaluated, the result is formatted and written to Value,
            // and the "*" is then removed.
            if (!string.IsNullOrEmpty(format)) {
                if (format[0] == '*') {
                    string value = IAccess.GetValue("Value", "Text") as string;
                    if (value != null) {
                        // 如果Text存在就可以计算，参看EditItem.IAccess.cs控件显示逻辑     
                        string s;
                        IAccess.SetValue("Value", Format(Obledex.Phoenix.UI.Controls.Expression.Expression.Eval(value + format).ToString()), out s);
                        Value = IAccess.GetValue("Value", "Value");
                    }
                    format = format.Substring(1);
                }
                int number;
                DataType type;
                int digitsIndex;
                int digitsDecimal;
                // If the format cannot be parsed, FormatString and FormatValue keep their old
                // values. For example, number 0 with a tail of "d5" gives "%0d5".
                bool ret = GetFormatInfo(format, out type, out number, out digitsIndex, out digitsDecimal);
                if (!ret) {
                    return;
                }
                FormatString = GetIngoreInvalidZeroFormatString(number) + format.Substring(digitsIndex);
                // Converting an int to a string and parsing it back always succeeds, so
                // FormatValue is set to number.
                if (int.TryParse(number.ToString(), out number)) {
                    FormatValue = number;
                }
            }
        }

        /// <summary>
        /// 生效时间
        /// </summary>
        public override string EffectTime { get; set; }

        /// <summary>
        /// 当前值
        /// </summary>
        public override object Value { get; set; }

        /// <summary>
        /// 检查并设置输入值
        /// </summary>
        public override bool SetValue(object inputValue, ref string errorMsg) {
            // On a failed check, Value and IsModify are left unchanged and errorMsg holds
            // DoCheck's message.
            if (!DoCheck(inputValue, ref errorMsg)) {
                return false;
            }
            Value = inputValue;
            IsModify = true;
            return true;
        }

        //The control will ignore the invalid leading padded zero in the mask.
        private string GetIngoreInvalidZeroFormatString(int numbers) {
            // Builds "%" followed by the number, e.g. 5 gives "%5".
            return "%" + numbers.ToString();

        }
        /// <summary>
        /// 不包含{}的完整描述字符串
        /// </summary>
        public string Editor {
            get;
            set;
        }

        /// <summary>
        /// 用于检查输入值是否合法
        /// </summary>
        public bool DoCheck(object v, ref string errorMsg) {
            // Input that is not a string is unboxed as bool, so any other type throws, and null
            // throws as well.
            if (v is string) {  //需要检查
                string str = v as string;
                // A trailing newline sets ExpressionTestBegin, which the next ConvertFormat uses.
                // Every newline in the input is then removed, not just the last one.
                if (str.EndsWith("\n")) {
                    ExpressionTestBegin = true;
                    str = str.Replace("\n", "");
                }
                string str2 = IAccess.GetValue("Range") as string;//Range属性并不存在于备份文件中，这里是根据Check/Format动态生成的                      
                // When a brace-wrapped string parses, the result is whatever bool IAccess now
                // holds in Value, and the Tip message is used on failure. If it does not parse,
                // the string falls through to the plain-value checks.
                if (str.StartsWith("{") && str.EndsWith("}")) {
                    if (ParseFuncString(str)) {
                        bool check = (bool)IAccess.GetValue("Value");
                        if (!check) {
                            errorMsg = IAccess.GetValue("Tip", "Message") as string;
                        }
                        return check;
                    }
                }
                //普通字符串
                errorMsg = null;
                // Only a Check that UpdateLimit has parsed from a name into a CheckType is applied
                // to plain input.
                if (Check is CheckType && CheckInputValue(str, (CheckType)Check, out errorMsg)) {
                    //检查普通输入的范围是否越界
                    object result = new Obledex.Phoenix.UI.Controls.Expression.Expression(Obledex.Phoenix.UI.Controls.Expression.Expression.Eval(str)).GetValue();
                    // The range check is skipped in SilentCheckMode or when there is no Range
                    // text. For a machine parameter, a Range expression with a Head is only traced
                    // against Value.MaxUnit, and the input is accepted. A Range without a Head is
                    // compared as a maximum: with max "100", input 150 fails and "输入值超出范围:100" is
                    // logged.
                    if (!SilentCheckMode && str2 != null) {
                        if (IsMachineParam) {
                            Obledex.Phoenix.UI.Controls.Expression.Expression expr = new Obledex.Phoenix.UI.Controls.Expression.Expression(str2);
                            MemberAccessor accessor;
                            IAccess.Out("Value.MaxUnit", out accessor);
                            if (expr.Head != null) {
                                expr.Head.TheAccessor = accessor;
                                expr.Tracer();
                            } else {
                                string max = expr.GetValue() as string;
                                double vMax = Convert.ToDouble(max);
                                double vResult = Convert.ToDouble(result);
                                if (vResult > vMax) {
                                    errorMsg = errorMsg + "输入值超出范围:" + max;
                                    Logger.Log(errorMsg);
                                    return false;
                                }
                            }
                        } else {
                            // For other files, the Range text is evaluated as an Expression and
                            // its result is unboxed as bool. False rejects the input and puts the
                            // Range text in the message.
                            MemberAccessor access = new MemberAccessor();
                            access.TheValue = str2;
                            access.IsDefaultMemberAccess = true;
                            if (!(bool)(access.TheValue is string ? new Obledex.Phoenix.UI.Controls.Expression.Expression(access.TheValue).GetValue() : result)) {
                                errorMsg = errorMsg + "输入值超出范围:" + access.TheValue;
                                Logger.Log(errorMsg);
                                return false;
                            }
                        }
                    }

                    return true;
                }
            } else {
                return (bool)v;
            }

            // Reached when Check is not a CheckType or the type check fails.
            return false;
        }

        /// <summary>
        /// 根据检测结果，更新界面数值范围
        /// </summary>
        private bool UpdateLimit(ref string message) {
            // A null or non-string Check passes unchanged. A brace-wrapped Check goes to
            // ParseFuncString. Any other string is replaced by its CheckType via Enum.Parse, which
            // is case-sensitive and throws on an unknown name. Every type except Bool then needs a
            // Format member.
            message = string.Empty;
            if (Check != null) {
                var c = Check as string;
                if (c != null) {
                    if (c.StartsWith("{") && c.EndsWith("}")) {
                        ParseFuncString(c);/* {elem()} or {even(elem())} or {check(x)} */
                    } else {
                        Check = Enum.Parse(typeof(CheckType), (string)Check);
                        if ((CheckType)Check != CheckType.Bool) {
                            MemberAccessor accessor = GetMember("Format");
                            if (accessor != null) {
                                DoParseFormat((string)accessor.GetValue());
                            } else {
                                message += "格式不正确";
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Holds the raw string read from the file until UpdateLimit replaces a plain name with its
        /// CheckType. Plain input is checked by type only once Check is a CheckType.
        /// </summary>
        public object Check {
            get;
            set;
        }
        /// <summary>
        /// 数值型解析
        /// </summary>
        /// <returns>返回ID数，通道ID和轴ID是直接转换偏移值的</returns>
        private int ArrayIndex() {
            return -1;
        }

        /// <summary>
        /// 在字串值前添加类型属性,注意Info.Matcher和AddSerializableObjectList特别之处
        /// </summary>
        private bool AddSerializableObjectList(MemberAccessor accessor) {
            if (accessor.TheType == typeof(Obledex.Phoenix.UI.Controls.Expression.Expression)) {
                // 接收子节点的属性定义(Format备份文件中不会存储)
                return true;
            }
            switch (accessor.Info.FullName) {
                default:
                    return true;
            }
        }
        /// <summary>
        /// 格式化输入数据
        /// </summary>
        /// <param name="value"></param>
        private object Format(object value) {
            // If FormatString is set, it formats the value. Otherwise values above 0.1 or below
            // -0.1 get 3 decimals and others get 6, with trailing zeros and the point trimmed: 2.5
            // gives "2.5", 3 gives "3", and 0.05 gives "0.05". A value that cannot be converted is
            // logged and becomes "".
            try {
                double v = Convert.ToDouble(value);
                if (FormatString != null) {
                    return string.Format(FormatString, v);
                } else {
                    if (v > 0.1 || v < -0.1) {
                        return v.ToString("f3").TrimEnd('0').TrimEnd('.');
                    } else {
                        return v.ToString("f6").TrimEnd('0').TrimEnd('.');
                    }
                }
            } catch {
                LoggerProxy.Singleton.Error("数值型转换失败数据输入框输入格式错误问题可能来自ViewBackup.xaml.cs的ParseFormat方法。");
                return string.Empty;
            }
        }

        /// <summary>
        /// 初始化，转换子项Attr属性
        /// </summary>
        /// <param name="accessor"></param>
        private void InitSerializableObjectList(MemberAccessor accessor) {
        }

        public MemberAccessor DataAccessor {
            get;
            set;
        }

        /// <summary>
        /// 多倍倍数
        /// </summary>
        public double Multiple {
            get;
            set;
        }

        /// <summary>
        /// 需要格式化时的字符串
        /// </summary>
        public string FormatString {
            // Set by DoParseFormat, and read by CheckInputValue and Format.
            get;
            internal set;
        }
        /// <summary>
        /// 是否机床配置文件
        /// </summary>
        public bool IsMachineParam {
            // When true, DoCheck compares input against a maximum instead of evaluating Range as a
            // condition.
            get;
            private set;
        }
        /// <summary>
        /// 显示格式
        /// </summary>
        public int? FormatValue {
            // Set by DoParseFormat from the number parsed out of the format.
            get;
            internal set;
        }
    }
}
