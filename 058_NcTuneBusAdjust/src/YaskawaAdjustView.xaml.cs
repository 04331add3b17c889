/*
 * Code-behind for the Yaskawa servo drive adjustment view, which only loads its markup.
 */
using System.Windows.Controls;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// 安川伺服驱动的调整界面
    /// </summary>
    public partial class YaskawaAdjustView : UserControl
    {
        public YaskawaAdjustView()
        {
            InitializeComponent();
        }
    }
}
