/*
 * One name/value row of a model's parameter table, carrying the display template, visibility and
 * save flag, plus the option lists for its combo boxes. The constructor builds those lists from
 * the shared parameter group tree: localized, de-duplicated and sorted top-level names, and
 * likewise for second-level names. Most setters mark the row changed through IsChanged, which
 * raises EditingItemIsChanged on every write. ID is range-checked and mirrored into
 * PropertyDescription as text.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Model
{
    [Serializable]
    public class ModNodeProperty : NotifyModel
    {
        private bool isChanged = false;
        public event EventHandler EditingItemIsChanged;
        public ModNodeProperty(List<ParameterGroup> parameterGroups)
        {
            this.parameterGroups = parameterGroups;
            // Fixed two-entry option list, localized with fallback text.
            this.ComBoxValue = new List<string>() { Localizer.LS("DravaVik.Addin.Manufacturer", "制造商"), Localizer.LS("DravaVik.Addin.Operator", "操作员") };
            // Example: groups A with nodes x,y and B with nodes y,z give primary options [A, B]
            // and second options [x, y, z]; the second level is flattened across all groups before
            // de-duplication. A null tree yields empty collections rather than null.
            List<string> PrimaryGroup = parameterGroups != null ? parameterGroups.Select(x => StringExtensions.ResolveLS(x.Name)).Distinct().ToList() : null;
            PrimaryGroup?.Sort();
            this.PrimaryGroupComBoxValue = PrimaryGroup == null ? new ObservableCollection<string>() : new ObservableCollection<string>(PrimaryGroup);
            List<string> SecondGroup = parameterGroups != null ? parameterGroups.SelectMany(parameterGroup => parameterGroup.Nodes).Select(node => StringExtensions.ResolveLS(node.Name)).ToList() : null;
            SecondGroup = SecondGroup != null ? SecondGroup.Distinct().ToList() : null;
            SecondGroup?.Sort();
            this.SecondGroupComBoxValue = SecondGroup == null ? new ObservableCollection<string>() : new ObservableCollection<string>(SecondGroup);
            // Goes through the ID setter, so a new row starts with id 91000 and
            // PropertyDescription "91000" until an initializer sets it.
            this.ID = 91000;
        }
        public bool IsChanged
        {
            get
            {
                return isChanged;
            }
            // Unlike the base model there is no init guard and no true-only check: every write,
            // including false, raises the event.
            set
            {
                isChanged = value;
                EditingItemIsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private List<ParameterGroup> parameterGroups = new List<ParameterGroup>();


        private Visibility isShow = Visibility.Collapsed;

        public Visibility IsShow
        {
            get => isShow;
            set
            {
                if (SetProperty(ref isShow, value))
                {
                    IsChanged = true;
                }
            }
        }

        private bool isSave = false;

        /// <summary>
        /// 该项是否写入模型
        /// </summary>
        public bool IsSave
        {
            get => isSave;
            set
            {
                if (SetProperty(ref isSave, value))
                {
                    IsChanged = true;
                }
            }
        }

        private string propertyName;
        /// <summary>
        /// 属性名称
        /// </summary>
        public string PropertyName
        {
            get => propertyName;
            set
            {
                if (SetProperty(ref propertyName, value))
                {
                    IsChanged = true;
                }
            }
        }

        private string propertyDescription;
        /// <summary>
        /// 属性对应的值
        /// </summary>
        public string PropertyDescription
        {
            get => propertyDescription;
            set
            {
                // For the row named "ID" the field is written before SetProperty runs, so
                // SetProperty compares against the value already stored.
                if (PropertyName == "ID")
                {
                    propertyDescription = value;
                }
                if (SetProperty(ref propertyDescription, value))
                {

                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// 需要单独处理的ID
        /// </summary>
        private int id;
        public int ID
        {
            get => id;
            set
            {
                // Accepted range is 91000 to 99999 inclusive; 90999 or 100000 shows a message and
                // leaves id and PropertyDescription as they were.
                if (value < 91000 ||value > 99999)
                {
                    MessageBox.Show(Localizer.LS("DravaVik.Addin.IDInvalid", "参数无效，应在91000-99999之间！"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (SetProperty(ref id, value))
                {
                    // The number is mirrored as text, so 91234 becomes "91234" in
                    // PropertyDescription.
                    PropertyDescription = value.ToString();
                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// 标签类型
        /// </summary>
        public TemplateType Type { get; set; }

        /// <summary>
        /// 下拉菜单内容
        /// </summary>
        public List<string> ComBoxValue { get; private set; }

        private ObservableCollection<String> primaryGroupComBoxValue;
        /// <summary>
        /// Replacing the collection notifies, but unlike the other setters it does not mark the row
        /// changed.
        /// </summary>
        public ObservableCollection<String> PrimaryGroupComBoxValue
        {
            get => primaryGroupComBoxValue;
            set
            {
                SetProperty(ref primaryGroupComBoxValue, value);
            }
        }
        private ObservableCollection<String> secondGroupComBoxValue;
        public ObservableCollection<String> SecondGroupComBoxValue
        {
            get => secondGroupComBoxValue;
            set
            {
                SetProperty(ref secondGroupComBoxValue, value);
            }
        }
    }
}
