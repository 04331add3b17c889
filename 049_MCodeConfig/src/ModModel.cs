using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MCodeConfig
{
    /// <summary>One module of a .mod file (an element under &lt;Mods&gt;, e.g. &lt;User&gt;) with its members.</summary>
    public class ModModel : IModBranchNode, INotifyPropertyChanged
    {
        ObservableCollection<IModModel> children = new ObservableCollection<IModModel>();
        bool isExpanded;

        public object MainViewModel { get; set; }

        public string Name { get; set; }

        public ObservableCollection<IModModel> Children
        {
            get { return children; }
            set
            {
                // There is no equality check, so assigning the same collection still raises both
                // notifications. HasItems is announced only here: adding or removing items in the
                // current collection does not refresh it.
                children = value;
                OnPropertyChanged("Children");
                OnPropertyChanged("HasItems");
            }
        }

        public bool HasItems
        {
            get { return children != null && children.Count > 0; }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
