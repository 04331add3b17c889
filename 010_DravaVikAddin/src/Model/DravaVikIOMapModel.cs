/*
 * Row model for one IO port mapping in the grid, extending DravaVikModModel with a port type, a
 * physical address, attached port info and a fixed table of parameter rows. Each setter that
 * changes a value marks the row changed, which the base forwards as EditingItemIsChanged once
 * IsInit is cleared. The first constructor subscribes DescUpdated to that event so
 * PortMapping.Desc follows Name. Address and attach-info edits are also raised as their own events
 * so owners can react per row. The parameter group tree must be in place before InitProperties
 * runs, because each row copies it.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Data;
using Application = System.Windows.Application;

namespace DravaVik.Addin.Model
{
    public class DravaVikIOMapModel : DravaVikModModel
    {
        /// <summary>
        /// Kept as given at construction; unlike the base GPath, nothing here rewrites it when the
        /// logical address changes.
        /// </summary>
        public string UnmodifiedGPath { get; }

        public NcConfig.MappingPort PortMapping { get; set; }

        public event EventHandler AttachInfoChanged;

        public event EventHandler<PhysicalAddressChangedEventArgs> PhysicalAddressChanged;

        /// <summary>
        /// Hides the base flag as well; this one is set only by this class's Name setter.
        /// </summary>
        public bool IsNameUnStandard { get; private set; }

        private string name;
        /// <summary>
        /// This hides the base Name. Assigning through a DravaVikModModel reference skips the
        /// PortMapping.Desc sync below.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The flag is updated before the equality check, so it follows even a repeated
                // assignment; a null, empty or whitespace name sets it true.
                IsNameUnStandard = String.IsNullOrWhiteSpace(value);
                if (SetProperty(ref name, value, nameof(Name)))
                {
                    if (PortMapping != null)
                    {
                        PortMapping.Desc = value;
                    }
                    IsChanged = true;
                }
            }
        }
        /// <summary>
        /// 端口类型
        /// </summary>
        private PortTypes portType;

        public PortTypes PortType
        {
            get
            {
                return portType;
            }
            set
            {
                if (SetProperty(ref portType, value, nameof(PortType)))
                {

                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// 物理地址
        /// </summary>
        private string physicalAddress;

        public string PhysicalAddress
        {
            get
            {
                return physicalAddress;
            }
            set
            {
                // The old value is read before SetProperty replaces the field, so the event can
                // carry both; the event args take the new value before the old one.
                var oldValue = this.PhysicalAddress;
                if (SetProperty(ref physicalAddress, value, nameof(PhysicalAddress)))
                {
                    IsChanged = true;
                    PhysicalAddressChanged?.Invoke(this, new PhysicalAddressChangedEventArgs(this, this.PhysicalAddress, oldValue));
                }
            }
        }

        /// <summary>
        /// Any property change inside the attached info counts as an edit of this row and is
        /// re-raised as AttachInfoChanged.
        /// </summary>
        private void PortAttachInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsChanged = true;
            AttachInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        private PortAttachInfo _portAttachInfo;

        public PortAttachInfo PortAttachInfo
        {
            get
            {
                return _portAttachInfo;
            }
            set
            {
                // Handlers move from the old object to the new one, so only the current attach
                // info can mark this row changed; without the unsubscribe a replaced object would
                // keep doing so.
                var oldValue = PortAttachInfo;
                if (SetProperty(ref _portAttachInfo, value, nameof(PortAttachInfo)))
                {
                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= PortAttachInfo_PropertyChanged;
                    }

                    if (PortAttachInfo != null)
                    {
                        PortAttachInfo.PropertyChanged += PortAttachInfo_PropertyChanged;
                    }

                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// With isInitProperties false the Properties table stays null until assigned.
        /// parameterGroups is not set by this constructor, so rows built here get empty group combo
        /// lists.
        /// </summary>
        public DravaVikIOMapModel(string unmodifiedGPath, bool isInitProperties = true)
        {
            UnmodifiedGPath = unmodifiedGPath;
            if (isInitProperties)
            {
                InitProperties();
            }

            // The handler only fires once IsInit is cleared, since the base drops IsChanged writes
            // before that.
            EditingItemIsChanged += DescUpdated;
        }


        /// <summary>
        /// Copies this class's Name, not the hidden base one, into PortMapping.Desc on each edit
        /// that marks the row changed.
        /// </summary>
        private void DescUpdated(object sender, EventArgs e)
        {
            PortMapping.Desc = this.Name;
        }

        private void InitProperties()
        {

            // Localized labels for the two group rows, with fallback text used when no translation
            // is found.
            string PrimaryGroupDescription = Localizer.LS("DravaVik_Param", "客户插件参数");
            string SecondGroupDescription = Localizer.LS("DravaVikFunc_Param", "功能参数设置");
            string funcValue = @"function(v,o)
     return true
end";
            // Fourteen rows in fixed order, each given the same group tree. Only GUID and Desc
            // have IsSave true, and only PrimaryGroup, SecondGroup, Desc, Tag and CheckMode are
            // visible; the rest hold hidden defaults in PropertyDescription, such as LE -100, GE
            // 100, Avail -1,1, Format 0 and the Func script text.
            properties = new ObservableCollection<ModNodeProperty>()
      {
        new ModNodeProperty(parameterGroups)
        {
            // The ModNodeProperty constructor has already written "91000" through ID; the
            // PropertyDescription given in each initializer replaces it.
            PropertyName = "PrimaryGroup",
            PropertyDescription = PrimaryGroupDescription,
            Type = TemplateType.PrimaryGroupComBox,
            IsShow = Visibility.Visible,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "SecondGroup",
            PropertyDescription = SecondGroupDescription,
            Type = TemplateType.SecondGroupComBox,
            IsShow = Visibility.Visible,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "GUID",
            PropertyDescription = "",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = true
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Param",
            PropertyDescription = "",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Port",
            PropertyDescription = "",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Desc",
            PropertyDescription = "",
            Type = TemplateType.MultiLineText,
            IsShow = Visibility.Visible,
            IsSave = true
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Tag",
            PropertyDescription = "Operator",
            Type = TemplateType.ComBox,
            IsShow = Visibility.Visible,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "CheckMode",
            PropertyDescription = "",
            Type = TemplateType.CheckMode,
            IsShow = Visibility.Visible,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "LE",
            PropertyDescription = "-100",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "GE",
            PropertyDescription = "100",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Avail",
            PropertyDescription = "-1,1",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Func",
            PropertyDescription = funcValue,
            Type = TemplateType.MultiLineText,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Unit",
            PropertyDescription = "",
            Type = TemplateType.Text,
            IsShow = Visibility.Collapsed,
            IsSave = false
        },
        new ModNodeProperty(parameterGroups)
        {
            PropertyName = "Format",
            PropertyDescription = "0",
            Type = TemplateType.Number,
            IsShow = Visibility.Collapsed,
            IsSave = false
        }
      };
        }

        /// <summary>
        /// Groups are assigned before InitProperties so every row's combo lists are filled from
        /// them. Unlike the first constructor, it always builds the rows and does not attach
        /// DescUpdated to EditingItemIsChanged.
        /// </summary>
        public DravaVikIOMapModel(string unmodifiedGPath, List<ParameterGroup> groups)
        {
            parameterGroups = groups;
            UnmodifiedGPath = unmodifiedGPath;

            InitProperties();
        }
    }

    /// <summary>
    /// Event data for PhysicalAddressChanged; all three values are fixed at construction.
    /// </summary>
    public class PhysicalAddressChangedEventArgs : System.EventArgs
    {
        public DravaVikIOMapModel Source
        {
            get; private set;
        }

        public string OldValue
        {
            get; private set;
        }

        public string NewValue
        {
            get; private set;
        }

        /// <summary>
        /// Parameter order is new value first, then old value.
        /// </summary>
        public PhysicalAddressChangedEventArgs(DravaVikIOMapModel sender, string newValue, string oldValue)
        {
            this.Source = sender;
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }
    }
}
