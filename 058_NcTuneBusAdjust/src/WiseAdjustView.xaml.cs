/*
 * Code-behind for the Wise servo drive adjustment view, which only loads its markup.
 */
using System.Windows.Controls;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// Wise伺服驱动的调整界面
    /// </summary>
    public partial class WiseAdjustView : UserControl
    {
        public WiseAdjustView()
        {
            InitializeComponent();
        }
    }
}
