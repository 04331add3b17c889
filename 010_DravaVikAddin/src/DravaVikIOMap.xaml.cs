using System.Windows;
using System.Windows.Controls;
using NLua;

namespace DravaVik.Addin
{
    /// <summary>
    /// DravaVikIOMap.xaml の相互作用ロジック
    /// </summary>
    public partial class DravaVikIOMap : Window
    {
        public DravaVikIOMap()
        {
            // Loads DravaVikIOMap.xaml, which creates the dgdOut output grid.
            InitializeComponent();
        }
    }
}
