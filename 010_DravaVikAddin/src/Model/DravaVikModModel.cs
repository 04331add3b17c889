/*
 * Base row model for the add-in's grid items: it holds a name, a logical address with a GPath
 * generated from it, a data type, a default value, visibility, deletion and a table of
 * ModNodeProperty rows. Edits funnel into IsChanged, which raises EditingItemIsChanged only for
 * true and only after IsInit is set to false, so values loaded during setup do not count as edits.
 * The logical address is checked against a letter-first identifier pattern and, when it changes,
 * rewrites GPath.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Model
{
    public class DravaVikModModel : NotifyModel
    {
        /// <summary>
        /// Starts true; owners must clear it once loading is done, or every IsChanged write is
        /// dropped.
        /// </summary>
        private bool isInit = true;
        public bool IsInit { get => isInit; set => SetProperty(ref isInit, value); }
        /// <summary>
        /// Group tree shared with derived classes and passed to each ModNodeProperty they build;
        /// null unless a derived constructor assigns it.
        /// </summary>
        internal List<ParameterGroup> parameterGroups;

        public event EventHandler EditingItemIsChanged;

        /// <summary>
        /// Hook for derived classes, invoked only when DataType actually changes and before the row
        /// is marked changed.
        /// </summary>
        protected Action OnDataTypeChanged;

        #region 属性
        private bool isChanged;

        public bool IsChanged
        {
            get
            {
                return isChanged;
            }
            set
            {
                // While isInit is true the write is ignored entirely, so even IsChanged = false
                // has no effect; after that, only a true value raises the event.
                if (isInit)
                {
                    return;
                }
                isChanged = value;
                if (isChanged)
                {
                    EditingItemIsChanged?.Invoke(this, EventArgs.Empty);
                }

            }
        }

        #region 删除

        private bool isDeleted = false;

        /// <summary>
        /// 是否整个数据项被删除
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return isDeleted;
            }
            set
            {
                // Deletion is a flag plus hiding: the row is marked changed and collapsed, not
                // removed here.
                if (SetProperty(ref isDeleted, value))
                {
                    IsChanged = true;
                    this.IsShow = Visibility.Collapsed;
                }
            }
        }
        #endregion


        private Visibility isShow = Visibility.Visible;

        /// <summary>
        /// 是否显示
        /// </summary>
        public Visibility IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                SetProperty(ref isShow, value);
            }
        }

        /// <summary>
        /// 记录该项所属表格的下标
        /// </summary>
        public int Index { get; set; }

        public bool IsNameUnStandard { get; private set; }
        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // A null, empty or whitespace name sets the flag, but the value is still stored.
                IsNameUnStandard = String.IsNullOrWhiteSpace(value);
                if (SetProperty(ref name, value))
                {
                    IsChanged = true;
                }
            }
        }


        private string gPath;

        public string GPath
        {
            get
            {
                return gPath;
            }
            set
            {
                if (SetProperty(ref gPath, value))
                {
                    IsChanged = true;
                }
            }
        }

        public bool IsLogicalAddressUnStandard { get; private set; }
        /// <summary>
        /// 寻址
        /// </summary>
        private string logicalAddress;

        public string LogicalAddress
        {
            get
            {
                return logicalAddress;
            }
            set
            {
                // Validation never blocks the value: a non-matching address such as "1abc" is
                // stored and only flagged, and no message box appears because isShowMessage is
                // false.
                IsLogicalAddressUnStandard = !CheckLogicalAddress(value, false);
                if (SetProperty(ref logicalAddress, value))
                {
                    IsChanged = true;
                    // Example: a logical address "Out_1" gives the GPath "#DravaVik.Out_1". This
                    // marks the row changed again through GPath.
                    GPath = "#DravaVik." + LogicalAddress;
                }
            }
        }

        /// <summary>
        /// 检查是否符合标准
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isShowMessage"></param>
        /// <returns></returns>
        private bool CheckLogicalAddress(string value, bool isShowMessage = true)
        {
            // One ASCII letter, then any letters, digits or underscores: "A" and "Io_2" match,
            // while "_A" and "A-1" do not.
            Regex regex = new Regex(@"^([A-Za-z])[A-Za-z0-9_]*$");
            if (regex.Match(value).Success)
            {
                return true;
            }
            if (isShowMessage)
            {
                MessageBox.Show(Localizer.LS("DravaVik.Addin.LogicalAddressOutOfSpecification", "寻址仅能包含数字、字母、下划线，且必须以字母开头"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return false;
        }

        private DataType dataType;

        public DataType DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                // An unchanged value returns early, so neither the hook nor the changed flag
                // fires.
                if (!SetProperty(ref dataType, value))
                {
                    return;
                }
                OnDataTypeChanged?.Invoke();
                IsChanged = true;
            }
        }

        private string defaultValue;
        public virtual string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                if (SetProperty(ref defaultValue, value))
                {
                    IsChanged = true;
                }
            }
        }



        #endregion

        #region 参数子表属性

        /// <summary>
        /// Derived classes fill this field directly, bypassing the setter, so building the table
        /// neither notifies nor marks the row changed.
        /// </summary>
        internal ObservableCollection<ModNodeProperty> properties;

        public ObservableCollection<ModNodeProperty> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                if (SetProperty(ref properties, value))
                {
                    IsChanged = true;
                }
            }
        }
        #endregion


    }
}
