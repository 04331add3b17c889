/*
 * Holds one editable custom parameter for the manager view: its fifteen named ModNodeProperty
 * rows, the current check mode, and a default value kept in step with the data type. The groups
 * constructor builds the rows, caches the LE and GE limits, and subscribes to each row, so edits
 * to LE, GE and ID are checked or rewritten at once. A change of DataType, raised through the base
 * OnDataTypeChanged event, first resets row visibility and the enabled check modes, then converts
 * the default value to fit the new type. Setting DefaultValue outside initialization validates it
 * silently, rounds doubles to the Format digits and flags IsChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Model
{
    /// <summary>
    /// 声明一个客观类，继承抽象类
    /// </summary>
    public class DravaVikModManagerModel : DravaVikModModel
    {
        #region 参数显示逻辑属性
        
        /// <summary>
        /// 当前为最大值时，最小值允许的最大值
        /// </summary>
        private double? currentLe;

        /// <summary>
        /// 当前为最小值时，最小值允许的最大值
        /// </summary>
        private double? currentGe;

        /// <summary>
        /// 默认值是否异常);如果参数类型发生改变，则默认值异常
        /// </summary>
        private bool isDefaultValueUnStandard;

        /// <summary>
        /// 绑定参数类型改变是否异常
        /// </summary>
        public bool IsDefaultValueUnStandard
        {
            get { return isDefaultValueUnStandard; }
            set { SetProperty(ref isDefaultValueUnStandard, value); }
        }

        private string defaultValue;

        /// <summary>
        /// 默认值
        /// </summary>
        public override string DefaultValue
        {
            get { return defaultValue; }

            set
            {
                // While IsInit is true, the value is stored exactly as given, with no validation,
                // no rounding and no IsChanged. Values set during initialization therefore neither
                // run checks nor mark the parameter changed.
                if (IsInit == true)
                {
                    SetProperty(ref defaultValue, value);
                    return;
                }

                // CheckValue returns true when the value fails its type or range check, so the
                // flag is true for a bad default. Passing false keeps the check from showing any
                // message box, and the check runs on the text before any rounding.
                IsDefaultValueUnStandard = CheckValue(value, false);

                // For Double parameters that have a Format row, the text is reformatted to that
                // many decimals, e.g. Format "2" turns "3.14159" into "3.14" through "f2". Text
                // that does not parse is stored without rounding.
                int formatIndex = Properties.ToList().FindIndex(x => x.PropertyName.Equals("Format"));
                if ((formatIndex != -1) && (this.DataType == DataType.Double))
                {
                    string formatToStr = Properties[formatIndex].PropertyDescription;
                    if (Double.TryParse(value, out var valueToDouble))
                    {
                        value = valueToDouble.ToString($"f{formatToStr}");
                    }
                }

                // IsChanged is raised only when SetProperty reports that the stored text changed,
                // so setting the same value again leaves IsChanged as it was.
                if (SetProperty(ref defaultValue, value))
                {
                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// 检查参数值是否正确
        /// </summary>
        /// <param name="value">参数值</param>
        /// <param name="isShowMessage">是否弹出提示信息，默认弹出</param>
        /// <returns></returns>
        internal bool CheckValue(string value, bool isShowMessage = true)
        {
            // Returns true when the value is unacceptable for the current DataType: either the
            // text does not parse as Boolean, Int32 or Double, or CheckValueOutRange rejects the
            // parsed number. String values pass every time.
            switch (DataType)
            {
                // Boolean.TryParse accepts "true" or "false" in any letter case, so "1" or "yes"
                // is rejected.
                case DataType.Boolean:
                    //检查是否是布尔值
                    if (Boolean.TryParse(value, out _) == false)
                    {
                        if (isShowMessage)
                        {
                            MessageBox.Show(Localizer.LS("DravaVik.Addin.DefaultValueNotBoolean", "默认值不是布尔值。"), "NcConfig",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }

                        return true;
                    }

                    break;
                // Int text must fit Int32, so "2.5" or "3000000000" fails parsing before any range
                // check; a parsed int is widened to double for CheckValueOutRange.
                case DataType.Int:
                    //检查是否是整数
                    if (Int32.TryParse(value, out var valueToInt) == false)
                    {
                        if (isShowMessage)
                        {
                            MessageBox.Show(Localizer.LS("DravaVik.Addin.DefaultValueNotInt", "默认值不是整数。"), "NcConfig",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }

                        return true;
                    }

                    //检查值是否在范围内
                    if (CheckValueOutRange(valueToInt, isShowMessage))
                    {
                        return true;
                    }

                    break;
                case DataType.Double:
                    //检查是否是实数
                    if (Double.TryParse(value, out var valueToDouble) == false)
                    {
                        if (isShowMessage)
                        {
                            MessageBox.Show(Localizer.LS("DravaVik.Addin.DefaultValueNotDouble", "默认值不是实数。"), "NcConfig",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }

                        return true;
                    }

                    //检查值是否在范围内
                    if (CheckValueOutRange(valueToDouble, isShowMessage))
                    {
                        return true;
                    }
                    break;
                case DataType.String:
                    break;
                default:
                    // A DataType outside the four handled ones throws ArgumentOutOfRangeException
                    // instead of returning a result.
                    throw new ArgumentOutOfRangeException();
            }

            return false;
        }

        /// <summary>
        /// 检查值是否在范围内
        /// </summary>
        /// <param name="value">参数值</param>
        /// <param name="isShowMessage">是否弹出提示信息，默认弹出</param>
        /// <returns></returns>
        private bool CheckValueOutRange(double value, bool isShowMessage = true)
        {
            // Returns false when the value passes the current check mode and true otherwise,
            // showing the out-of-range message only if isShowMessage is set. Any mode other than
            // Range, Enum or Function falls through to failure.
            switch (CheckMode)
            {
                case CheckMode.Range:
                    //检查值是否在最大值和最小值之间
                    if (CheckLimit("LE", value) == false && CheckLimit("GE", value) == false)
                    {
                        return false;
                    }

                    break;
                case CheckMode.Enum:
                    //检查值是否为可选值中的任意一个
                    string str = Properties.FirstOrDefault(x=>x.PropertyName.Equals("Avail"))?.PropertyDescription;
                    if ((string.IsNullOrWhiteSpace(str) == false)
                        && str.Split(',').Contains(value.ToString()))
                    {
                        return false;
                    }

                    break;
                case CheckMode.Function:
                    //跳过函数检测
                    return false;
                default:
                    break;
            }

            if (isShowMessage)
            {
                MessageBox.Show(Localizer.LS("DravaVik.Addin.DefaultValueOutRange", "默认值超出范围。"), "NcConfig",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }

            return true;
        }


        /// <summary>
        /// 检查是否在范围内
        /// </summary>
        /// <param name="limit">要检查的范围，例如，Min或Max</param>
        /// <param name="value">参数值</param>
        /// <returns>超出范围或范围无法解析时返回TRUE</returns>
        private bool CheckLimit(string limit, double value)
        {
            // With no property rows at all, the limit counts as met. A missing or blank limit row,
            // handled below, counts as a failure instead.
            if (Properties == null)
            {
                return false;
            }

            var propertieStr = Properties.FirstOrDefault(x => x.PropertyName.Equals(limit))?.PropertyDescription;
            if(string.IsNullOrWhiteSpace(propertieStr))
            {
                return true;
            }

            if (double.TryParse(propertieStr, out var limitValue) == false)
            {
                return true;
            }

            // LE is the lower bound and GE the upper bound, and both are inclusive: with GE 100,
            // 100 passes and 100.5 fails. Any other limit name never counts as a failure.
            switch (limit)
            {
                case "GE":
                    if (value.CompareTo(limitValue) > 0)//大于0表示默认值大于最大值
                    {
                        return true;
                    }
                    break;
                case "LE":
                    if (value.CompareTo(limitValue) < 0)//小于0表示默认值小于最小值
                    {
                        return true;
                    }
                    break;
                default:
                    return false;
            }

            return false;
        }






        /// <summary>
        /// 是否是系统参数
        /// </summary>
        private bool isSystemParameter;

        /// <summary>
        /// 是否是系统参数，会更改显示界面的属性
        /// </summary>
        public bool IsSystemParameter
        {
            get { return isSystemParameter; }
            set
            {
                // When the flag changes, the parameter is marked changed. The PrimaryGroup and ID
                // rows are shown for a system parameter and hidden otherwise, and in both cases
                // they are not saved.
                if (SetProperty(ref isSystemParameter, value))
                {
                    IsChanged = true;
                    if (Properties == null)
                    {
                        return;
                    }

                    if (value)
                    {
                        SetPropertyInfo(Properties, "PrimaryGroup", true,false);
                        SetPropertyInfo(Properties, "PrimaryGroup", true, false);
                        SetPropertyInfo(Properties, "ID", true, false);
                    }
                    else
                    {
                        SetPropertyInfo(Properties, "PrimaryGroup", false, false);
                        SetPropertyInfo(Properties, "PrimaryGroup", false, false);
                        SetPropertyInfo(Properties, "ID", false, false);
                    }
                }
            }
        }
        #endregion


        #region 参数校验属性

        /// <summary>
        /// 数据校验方式
        /// </summary>
        private CheckMode checkMode;

        /// <summary>
        /// 数据校验方式
        /// </summary>
        public CheckMode CheckMode
        {
            get { return checkMode; }
            set
            {
                // The rows are laid out again on every assignment, even when SetProperty finds the
                // mode unchanged. The selected mode's rows (LE and GE, Avail, or Func) are shown
                // and saved, and the others are hidden and left out of saving.
                SetProperty(ref checkMode, value);

                if (Properties == null)
                {
                    return;
                }

                switch (checkMode)
                {
                    case CheckMode.Range:
                        SetPropertyInfo(Properties, "LE", true, true);
                        SetPropertyInfo(Properties, "GE", true, true);
                        SetPropertyInfo(Properties, "Avail", false, false);
                        SetPropertyInfo(Properties, "Func", false, false);
                        break;
                    case CheckMode.Enum:
                        SetPropertyInfo(Properties, "LE", false, false);
                        SetPropertyInfo(Properties, "GE", false, false);
                        SetPropertyInfo(Properties, "Avail", true, true);
                        SetPropertyInfo(Properties, "Func", false, false);
                        break;
                    case CheckMode.Function:
                        SetPropertyInfo(Properties, "LE", false, false);
                        SetPropertyInfo(Properties, "GE", false, false);
                        SetPropertyInfo(Properties, "Avail", false, false);
                        SetPropertyInfo(Properties, "Func", true, true);
                        break;
                    // Any other mode hides all four rows and leaves them all unsaved.
                    default:
                        SetPropertyInfo(Properties, "LE", false, false);
                        SetPropertyInfo(Properties, "GE", false, false);
                        SetPropertyInfo(Properties, "Avail", false, false);
                        SetPropertyInfo(Properties, "Func", false, false);
                        break;
                }
            }
        }

        /// <summary>
        /// 是否启用Range 校验方式
        /// </summary>
        private bool isEnabledCheckModeRange = true;

        /// <summary>
        /// 是否启用Range 校验方式
        /// </summary>
        public bool IsEnabledCheckModeRange
        {
            get { return isEnabledCheckModeRange; }
            set { SetProperty(ref isEnabledCheckModeRange, value); }
        }

        /// <summary>
        /// 是否启用Enum 校验方式
        /// </summary>
        private bool isEnabledCheckModeEnum = true;

        /// <summary>
        /// 是否启用Enum 校验方式
        /// </summary>
        public bool IsEnabledCheckModeEnum
        {
            get { return isEnabledCheckModeEnum; }
            set { SetProperty(ref isEnabledCheckModeEnum, value); }
        }

        /// <summary>
        /// 是否启用function 校验方式
        /// </summary>
        private bool isEnabledCheckModeFunction = true;

        /// <summary>
        /// 是否启用function 校验方式
        /// </summary>
        public bool IsEnabledCheckModeFunction
        {
            get { return isEnabledCheckModeFunction; }
            set { SetProperty(ref isEnabledCheckModeFunction, value); }
        }

        #endregion
        public DravaVikModManagerModel()
        {
            // Subscribes the handler that lays out the rows again and adapts the default value
            // whenever the base raises OnDataTypeChanged.
            OnDataTypeChanged += OnDravaVikModManagerModelDataTypeChanged;
        }
        public DravaVikModManagerModel(List<ParameterGroup> groups)
            : this()
        {
            // The groups are stored before InitProperties runs because every ModNodeProperty row
            // is constructed with this list.
            this.parameterGroups = groups;
            InitProperties();
        }

        private void OnDravaVikModManagerModelDataTypeChanged()
        {
            // Runs ShowModNodeProperties first, which sets CheckMode and row visibility for the
            // new type. It then replaces Properties with a new collection holding the same row
            // objects, so the row subscriptions made in InitProperties stay attached.
            this.Properties = this.ShowModNodeProperties(this);

            switch (this.DataType)
            {
                // An Int default that already parses as an int is kept as it is. Text that is not
                // numeric at all is replaced from the limits by SetDefaultValueByDataType.
                case DataType.Int:
                    //若数据类型由DOUBLE数据类型改变的时　默认值和最小值最大值需要改成整数
                    if (int.TryParse(this.DefaultValue, out _) == false)
                    {
                        //默认值是否是实数
                        if (Double.TryParse(this.DefaultValue, out var valueToDouble) == false)
                        {
                            //默认值不是实数直接设置默认值
                            SetDefaultValueByDataType(this);
                        }
                        else
                        {
                            this.DefaultValue = valueToDouble.ToString();
                        }
                    }
                    // The cached limits are floored for Int, e.g. 2.7 becomes 2 and -2.3 becomes
                    // -3, while a null cache stays null.
                    this.currentGe = currentGe.HasValue ? Math.Floor(currentGe.Value) : currentGe;
                    this.currentLe = currentLe.HasValue ? Math.Floor(currentLe.Value) : currentLe;
                    break;
                case DataType.Double:
                    // Double keeps any default that parses as a double, including integer text
                    // such as "5".
                    if (Double.TryParse(this.DefaultValue, out _) == false)
                    {
                        SetDefaultValueByDataType(this);
                    }
                    break;
                case DataType.Boolean:
                    if (Boolean.TryParse(this.DefaultValue, out _) == false)
                    {
                        //默认值不是布尔值，则将默认值更新为false
                        this.DefaultValue = false.ToString();
                    }
                    break;
                case DataType.String:
                    //若数据类型由其他数据类型改变为字符串时，默认值不变
                    break;
                default:
                    this.DefaultValue = string.Empty;
                    break;
            }
        }
        /// <summary>
        /// 根据数据类型设置默认值
        /// </summary>
        /// <param name="item">数据更改的类</param>
        private static void SetDefaultValueByDataType(DravaVikModManagerModel item)
        {
            // Derives a default from the LE and GE rows. With both present, it is their midpoint
            // formatted with no decimals, e.g. LE "-100" and GE "100" give "0", and LE "1" and GE
            // "4.4" give "3". With only one present its text is copied, and with neither the
            // default is "0".
            if (item.Properties == null)
            {
                return;
            }

            int leIndex = item.Properties.ToList().FindIndex(x => x.PropertyName.Equals("LE"));
            int geIndex = item.Properties.ToList().FindIndex(x => x.PropertyName.Equals("GE"));
            if (leIndex != -1 && geIndex != -1)
            {
                double.TryParse(item.Properties[leIndex].PropertyDescription, out var leToDouble);
                double.TryParse(item.Properties[geIndex].PropertyDescription, out var geToDouble);
                // Limit text that does not parse is read as 0, so LE "abc" with GE "10" gives "5".
                // The result goes through the DefaultValue setter, so it is validated and may set
                // IsChanged.
                item.DefaultValue = ((leToDouble + geToDouble) / 2).ToString($"f{0}");
            }
            else if (leIndex != -1)
            {
                item.DefaultValue = item.Properties[leIndex].PropertyDescription;
            }
            else if (geIndex != -1)
            {
                item.DefaultValue = item.Properties[geIndex].PropertyDescription;
            }
            else
            {
                item.DefaultValue = "0";
            }
        }

        /// <summary>
        /// 初始化属性
        /// </summary>
        private void InitProperties()
        {
            string defaultPrimaryGroup = Localizer.LS("DravaVik_Param", "客户插件参数");
            string defaultSecondGroup = Localizer.LS("DravaVikFunc_Param", "功能参数设置");
            string funcPrepertieStr = "function(value)\r\n" +
                                      "     return true\r\n" +
                                      "end";
            // Builds the fifteen rows in a fixed order with their starting texts, such as LE
            // "-100", GE "100", Avail "-1,0,1", Format "0" and a Func stub that returns true. Only
            // Desc, Tag and CheckMode start visible, and only ID, GUID, Desc and Tag start saved.
            properties = new ObservableCollection<ModNodeProperty>
            {
                new ModNodeProperty(parameterGroups)
                {
                    PropertyName = "PrimaryGroup",
                    PropertyDescription = defaultPrimaryGroup,
                    Type = TemplateType.PrimaryGroupComBox,
                    IsShow = Visibility.Collapsed,
                    IsSave = false
                },
                new ModNodeProperty(parameterGroups)
                {
                    PropertyName = "SecondGroup",
                    PropertyDescription = defaultSecondGroup,
                    Type = TemplateType.SecondGroupComBox,
                    IsShow = Visibility.Collapsed,
                    IsSave = false
                },
                new ModNodeProperty(parameterGroups) { PropertyName = "ID", PropertyDescription = "", Type = TemplateType.ID, IsShow = Visibility.Collapsed, IsSave = true },
                new ModNodeProperty(parameterGroups) { PropertyName = "GUID", PropertyDescription = "", Type = TemplateType.Text, IsShow = Visibility.Collapsed, IsSave = true },
                new ModNodeProperty(parameterGroups) { PropertyName = "Param", PropertyDescription = "", Type = TemplateType.Text, IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Port", PropertyDescription = "", Type = TemplateType.Text, IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Desc", PropertyDescription = "", Type = TemplateType.MultiLineText,IsShow = Visibility.Visible, IsSave = true },
                new ModNodeProperty(parameterGroups) { PropertyName = "Tag", PropertyDescription = "Operator", Type = TemplateType.ComBox, IsShow = Visibility.Visible, IsSave = true },
                new ModNodeProperty(parameterGroups) { PropertyName = "CheckMode", PropertyDescription = "", Type = TemplateType.CheckMode, IsShow = Visibility.Visible, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "LE", PropertyDescription = "-100", Type = TemplateType.Text,IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "GE", PropertyDescription = "100", Type = TemplateType.Text,IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Avail", PropertyDescription = "-1,0,1", Type = TemplateType.Text,IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Func", PropertyDescription = funcPrepertieStr, Type = TemplateType.MultiLineText,IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Unit", PropertyDescription = "", Type = TemplateType.Text,IsShow = Visibility.Collapsed, IsSave = false },
                new ModNodeProperty(parameterGroups) { PropertyName = "Format", PropertyDescription = "0", Type = TemplateType.Number,IsShow = Visibility.Collapsed, IsSave = false },
            };

            // First requires the LE and GE rows to exist, which holds for the list just built; an
            // unparsable text would leave the cache null.
            if (double.TryParse(properties.First(x => x.PropertyName.Equals("LE")).PropertyDescription, out var initLe))
            {
                currentLe = initLe;
            }

            if (double.TryParse(properties.First(x => x.PropertyName.Equals("GE")).PropertyDescription, out var initGe))
            {
                currentGe = initGe;
            }

            foreach (var item in Properties)
            {
                // Every row forwards its PropertyChanged to HandleModNodePropertyChanged whichever
                // member changed. A PropertyDescription written back by the handler therefore
                // reaches the handler again if the row raises PropertyChanged for it.
                item.PropertyChanged += (s, e) =>
                {
                    if (s is ModNodeProperty x)
                    {
                        this.HandleModNodePropertyChanged(x);
                    }
                };
            }
        }

        /// <summary>
        /// 数据实时检验,不允许最小值大于最大值，不允许最大值小于最小值
        /// </summary>
        /// <param name="modNodeProperty">属性</param>
        private void HandleModNodePropertyChanged(ModNodeProperty modNodeProperty)
        {
            // Keeps LE at or below GE as each limit is edited. A new value is parsed and cached,
            // then rejected if it crosses the other cached limit, which restores the row's
            // previous text and shows a message. Unparsable text is ignored and leaves the cache
            // alone.
            switch (modNodeProperty.PropertyName)
            {
                case "LE":
                    if (Double.TryParse(modNodeProperty.PropertyDescription, out var leDouble))
                    {
                        // The cache starts from the initial LE and GE texts, so the first edit is
                        // compared with them.
                        var tmpLe = currentLe;
                        currentLe = leDouble;

                        // For example, with GE cached at 100, typing LE 150 fails: LE goes back to
                        // the previous cached value, such as -100, and the message appears. LE 100
                        // equals GE and is kept. During initialization the new value is kept
                        // without comparison, and a null cached GE makes the comparison false, so
                        // any LE passes.
                        if (currentLe > currentGe && IsInit == false)
                        {
                            currentLe = tmpLe;
                            // The restored text uses the cached number's default formatting, so a
                            // previous "-100.0" comes back as "-100".
                            modNodeProperty.PropertyDescription = tmpLe.ToString();
                            MessageBox.Show(Localizer.LS("DravaVik.Addin.MinCannotBeGreaterThanMax", "最小值不能大于最大值。"), "NcConfig",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }
                    }
                    break;
                case "GE":
                    if (Double.TryParse(modNodeProperty.PropertyDescription, out var geDouble))
                    {
                        var tmpGe = currentGe;
                        currentGe = geDouble;

                        // GE follows the mirror rule: a GE below the cached LE, such as -200
                        // against -100, is reverted and the matching message is shown, while an
                        // equal value is kept.
                        if (currentGe < currentLe && IsInit == false)
                        {
                            currentGe = tmpGe;
                            modNodeProperty.PropertyDescription = tmpGe.ToString();
                            MessageBox.Show(Localizer.LS("DravaVik.Addin.MaxCannotBeLessThanMin", "最大值不能小于最小值。"), "NcConfig",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }
                    }
                    break;
                case "ID":
                    // Any change on the ID row overwrites its text with the row's ID member, so
                    // the shown text follows that number.
                    modNodeProperty.PropertyDescription = modNodeProperty.ID.ToString();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 不同的绑定值对应不同的修改界面
        /// </summary>
        /// <param name="model">数据</param>
        /// <returns>显示的属性</returns>
        protected ObservableCollection<ModNodeProperty> ShowModNodeProperties(DravaVikModManagerModel model)
        {
            // Chooses check modes and rows for the current type. Boolean and String are forced to
            // Function, with only Function enabled and Unit and Format hidden. Int gets Range with
            // all three modes enabled and Unit shown, and Double gets Range with Enum disabled and
            // both Unit and Format shown. Any other type throws ArgumentOutOfRangeException.
            switch (this.DataType)
            {
                case DataType.Boolean:
                    // Setting CheckMode here also runs its setter's row layout, so the limit rows
                    // follow the forced mode before Unit and Format are adjusted.
                    model.CheckMode = CheckMode.Function;
                    model.IsEnabledCheckModeRange = false;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", false,false);
                    SetPropertyInfo(model.Properties, "Format", false,false);
                    break;
                case DataType.String:
                    model.CheckMode = CheckMode.Function;
                    model.IsEnabledCheckModeRange = false;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", false,false);
                    SetPropertyInfo(model.Properties, "Format", false,false);
                    break;
                case DataType.Int:
                    model.CheckMode = CheckMode.Range;
                    model.IsEnabledCheckModeRange = true;
                    model.IsEnabledCheckModeEnum = true;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit",true,true);
                    SetPropertyInfo(model.Properties, "Format", false,false);
                    break;
                case DataType.Double:
                    model.CheckMode = CheckMode.Range;
                    model.IsEnabledCheckModeRange = true;
                    model.IsEnabledCheckModeEnum = false;
                    model.IsEnabledCheckModeFunction = true;
                    SetPropertyInfo(model.Properties, "Unit", true,true);
                    SetPropertyInfo(model.Properties, "Format",true,true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(DataType), model.DataType, null);
            }

            // Returns a new collection over the same row objects, so callers that replace
            // Properties with it keep the rows' existing state and subscriptions.
            return new ObservableCollection<ModNodeProperty>(model.Properties);
        }

        /// <summary>
        ///  设置属性信息
        /// </summary>
        /// <param name="properties">属性列表</param>
        /// <param name="propertyName">属性名称</param>
        /// <param name="isShow">是否显示属性</param>
        /// <param name="isSave">是否保存</param>
        private void SetPropertyInfo(ObservableCollection<ModNodeProperty> properties, string propertyName, bool isShow, bool isSave)
        {
            if (properties == null)
            {
                return;
            }

            // Only the first row with the given name is updated, and a null list or a name that is
            // not in it changes nothing.
            int index = properties.ToList().FindIndex(x => x.PropertyName.Equals(propertyName));

            if (index == -1)
            {
                return;
            }

            properties[index].IsShow = isShow ? Visibility.Visible : Visibility.Collapsed;
            properties[index].IsSave = isSave;
        }
    }
}
