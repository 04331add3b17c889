using System.Windows;
using System.Windows.Controls;

namespace ECTTool.Pages
{
    /// <summary>The third page: the summary of what will be converted; Finish exports it.</summary>
    public partial class PreviewPage : UserControl
    {
        public PreviewPage()
        {
            InitializeComponent();
        }

        void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                (DataContext as ECTToolViewModel)?.RaisePropertyChanged("PreviewInfo");
        }
    }
}
