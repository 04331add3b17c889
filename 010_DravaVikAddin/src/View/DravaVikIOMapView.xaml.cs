using System.Windows.Controls;
using DravaVik.Addin.ViewModel;

namespace DravaVik.Addin.View
{
    /// <summary>
    /// DravaVikIOMapView.xaml 的交互逻辑
    /// </summary>
    public partial class DravaVikIOMapView : UserControl
    {
        public DravaVikIOMapView()
        {
            InitializeComponent();
            this.DataContext = DravaVikIOMapViewModel.Instance;
            // The row being edited follows the grid's current row (its attributes show below).
            DataGridIOMap.SelectionChanged += (s, e) => (DataContext as DravaVikIOMapViewModel)?.OnSelectedItemChanged(s, e);
        }
    }
}
