using System.Windows.Controls;

namespace NcTune.IMotion
{
    /// <summary>
    /// The drive selection: the EtherCAT drives the IMotion tools can work on, one check box each; OK keeps the
    /// checked one (SelectDriverViewModel.SaveIMotionConfigCommand, with this view as parameter so it closes its window).
    /// </summary>
    public partial class SelectDriverView : UserControl
    {
        private readonly SelectDriverViewModel viewModel;

        public SelectDriverView()
        {
            viewModel = new SelectDriverViewModel();
            DataContext = viewModel;
            InitializeComponent();
        }

        /// <summary>Scans the bus for drives (keeps the list while one is checked).</summary>
        public void GetDeviceInfo()
        {
            viewModel.GetDeviceInfo();
        }
    }
}
