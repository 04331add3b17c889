/*
 * WPF user control that only builds its markup-defined layout, adding no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Machine;

namespace NcConfig {
    public partial class DoubleArea : System.Windows.Controls.UserControl
    {

        public DoubleArea()
        {
            // Loads the markup; elements declared there do not exist until this runs.
            InitializeComponent();
        }
    }
}
