/*
 * Options panel whose static properties hold two topology display settings. IsShowDescriptor is
 * resolved once, on first read. It starts at true, is overridden by the last add-in tree item
 * under /NcConfig/Workbench/DeviceConfig that parses as a bool, and is then replaced by any stored
 * property value. Later reads return the cached value. IsControllerCategory only forwards to
 * DeviceConfigViewModel.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using System;

namespace NcConfig.OptionPanels
{
    /// <summary>
    /// TopologyPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TopologyPanel : OptionPanel
    {
        public static event EventHandler<bool> IsShowDescriptorChanged;

        private static readonly string propName = "TopologyProperties.IsShowDescriptor";
        private static bool? _isShowDescriptor = null;
        public static bool IsShowDescriptor
        {
            get
            {
                if (!_isShowDescriptor.HasValue)
                {
                    var defaultValue = true;
                    foreach (string isShowDescriptorItem in AddInTree.BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "IsShowDescriptor", false))
                    {
                        bool parsedValue;
                        if (bool.TryParse(isShowDescriptorItem, out parsedValue))
                        {
                            defaultValue = parsedValue;
                        }
                    }
                    _isShowDescriptor = PropertyService.Get(propName, defaultValue);
                }
                return _isShowDescriptor.Value;
            }
            set
            {
                // Assigning the current value does nothing. A real change is saved to the property
                // service and reported to IsShowDescriptorChanged subscribers with a null sender.
                if (_isShowDescriptor == value)
                {
                    return;
                }
                _isShowDescriptor = value;
                PropertyService.Set(propName, value);
                IsShowDescriptorChanged?.Invoke(null, _isShowDescriptor.Value);
            }
        }

        public static bool IsControllerCategory
        {
            get
            {
                return DeviceConfigViewModel.IsControllerCategory;
            }
            set
            {
                DeviceConfigViewModel.IsControllerCategory = value;
            }
        }

        public TopologyPanel()
        {
            InitializeComponent();
        }
    }
}
