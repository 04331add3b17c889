using System.Windows.Controls;

namespace ECTTool.Pages
{
    /// <summary>The last page: what the export wrote.</summary>
    public partial class FinishPage : UserControl
    {
        public FinishPage()
        {
            InitializeComponent();
        }
    }
}
