/*
 * Code-behind for the saw user control; construction loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace NcConfig
{
    public partial class Saw : UserControl
    {
        public Saw()
        {
            InitializeComponent();
        }
    }
}
