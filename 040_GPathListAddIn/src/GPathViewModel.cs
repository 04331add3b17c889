using System.Windows;
using NcConfig.ConfigHelper;

namespace GPathList.AddIn
{
    /// <summary>One row of the G-path list: the path, whether a Toc uses it, and whether it matches the search key.</summary>
    public class GPathViewModel : NcConfig.Controls.ViewModel
    {
        bool isUsed;
        /// <summary>
        /// Starts true, so every row shows before any search is made.
        /// </summary>
        bool isMatchKey = true;
        bool isShowToolTip;

        public GPathViewModel(GPathModel model)
        {
            Model = model;
        }

        public GPathModel Model { get; private set; }

        public string Path
        {
            get { return Model.Path; }
        }

        public bool IsUsed
        {
            get { return isUsed; }
            // Raises the change even when the value is the same.
            set
            {
                isUsed = value;
                RaisePropertyChanged("IsUsed");
            }
        }

        public bool IsMatchKey
        {
            get { return isMatchKey; }
            set
            {
                isMatchKey = value;
                RaisePropertyChanged("IsMatchKey");
                // IsShow derives from isMatchKey and has no setter, so its change is raised here.
                // Without this call the row's visibility would not follow the search.
                RefreshShowStatus();
            }
        }

        /// <summary>Shown while the row matches the search key.</summary>
        public Visibility IsShow
        {
            // Collapsed rather than Hidden, so filtered rows take no space in the list.
            get { return isMatchKey ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsShowToolTip
        {
            get { return isShowToolTip; }
            set
            {
                isShowToolTip = value;
                RaisePropertyChanged("IsShowToolTip");
            }
        }

        public void RefreshShowStatus()
        {
            RaisePropertyChanged("IsShow");
        }
    }
}
