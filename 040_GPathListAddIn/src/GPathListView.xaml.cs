using System.Windows.Controls;
using System.Windows.Input;

namespace GPathList.AddIn
{
    /// <summary>The search box and the list; Up and Down in the search box move the selection among the shown rows.</summary>
    public partial class GPathListView : UserControl
    {
        public GPathListView()
        {
            InitializeComponent();
        }

        void SearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                GPathListViewModel.Instance.SelectNext();
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                GPathListViewModel.Instance.SelectPrevious();
                e.Handled = true;
            }
            if (e.Handled && GPathListViewModel.Instance.SelectedItem != null)
                PathList.ScrollIntoView(GPathListViewModel.Instance.SelectedItem);
        }
    }
}
