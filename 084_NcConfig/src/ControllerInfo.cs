/*
 * Describes one controller type from the catalogue: its name, type, DLL, category, icon,
 * visibility and localized descriptors. The constructor picks an icon key by category, loads that
 * bitmap, and marks the type hidden when its name is in DeviceConfigViewModel.HideControllerList.
 * Because this is a struct, each copy held by a Controller or a dictionary is independent of the
 * others.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core.Presentation;
using NcConfig.OptionPanels;
using System.Windows;
using System.Windows.Media.Imaging;



namespace NcConfig
{
    public struct ControllerInfo
    {
        /// <summary>
        /// Chains to this() so every auto-property of the struct is assigned before the body sets
        /// them. Categories not matched below keep the "ConfigTree.Lambda" key. The checks are
        /// separate ifs, but each compares against a distinct category, so at most one of them
        /// applies.
        /// </summary>
        public ControllerInfo(string name, string type, string dll, ControllerCategory category,
            bool hasHandwheel = true, string descCN = "", string descEN = "") : this()
        {
            this.Dll = dll;
            this.Name = name;
            this.Type = type;
            this.Category = category;
            this.IconString = "ConfigTree.Lambda";
            this.Icon = PresentationResourceService.GetBitmapSource("ConfigTree.Lambda");
            if (Category == ControllerCategory.CONTROLLER)
            {
                this.IconString = "ConfigTree.Lambda";
            }
            if (Category == ControllerCategory.STANDARDIO)
            {
                this.IconString = "ConfigTree.EX";
            }
            if (Category == ControllerCategory.PANEL || Category == ControllerCategory.PS2PANEL || Category == ControllerCategory.PANELADAPTOR)
            {
                this.IconString = "ConfigTree.WH108";
            }
            if (category == ControllerCategory.EXIO)
            {
                this.IconString = "Device.EXIO";
            }
            // Reloads the bitmap from the final key, replacing the one loaded above.
            this.Icon = PresentationResourceService.GetBitmapSource(this.IconString);

            // An empty hide list shows every type. Otherwise a listed name is Collapsed, and
            // IsConfigHide records the same fact.
            if (DeviceConfigViewModel.HideControllerList.Count > 0)
            {
                this.IsShow = DeviceConfigViewModel.HideControllerList.Contains(Name) ?
                Visibility.Collapsed : Visibility.Visible;
                this.IsConfigHide = IsShow == Visibility.Collapsed;
            }
            else
            {
                this.IsShow = Visibility.Visible;
                this.IsConfigHide = false;
            }

            this.HasHandwheel = hasHandwheel;

            this.DescriptorCH = descCN;
            this.DescriptorEN = descEN;
        }



        #region 属性
        public string Dll { get; private set; }
        public string Name { get; private set; }
        public string Type { get; private set; }

        public ControllerCategory Category { get; private set; }
        public BitmapSource Icon { get; private set; }
        internal string IconString { get; private set; }
        internal bool HasHandwheel { get; private set; }

        public Visibility IsShow { get; internal set; }

        public bool IsConfigHide { get; private set; }

        public string Descriptor
        {
            get
            {
                // Returns the Chinese text when the SharpDevelop resource language compares equal
                // to "zh" through NcConfigExtensions.Equals; otherwise it returns the English
                // text.
                if (NcConfigExtensions.Equals(ICSharpCode.SharpDevelop.SD.ResourceService.Language, "zh", false))
                {
                    return DescriptorCH;
                }
                return DescriptorEN;
            }
        }

        public string DescriptorCH { get; private set; }

        public string DescriptorEN { get; private set; }

        public string DisplayName
        {
            get
            {
                // Follows the same formatting rule as Controller.DisplayName, but is built from
                // the type Name.
                if (string.IsNullOrWhiteSpace(Descriptor) || !TopologyPanel.IsShowDescriptor)
                {
                    return Name;
                }
                return Name + "(" + Descriptor + ")";
            }
        }
        #endregion 属性
    }
}
