/*
 * Window that shows an InnerQECStudyViewModel's data, centred on screen with the configured font
 * size, and closes when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using NcTune.PropertyNcTuneUI;

namespace NcTune.QEC
{
    /// <summary>
    /// QuadrantErrorListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorListWindow : Window
    {
        /// <summary>
        /// ErrorListWindow的构造函数
        /// </summary>
        /// <param name="innerQEC"></param>
        public ErrorListWindow(InnerQECStudyViewModel innerQEC)
        {
            InitializeComponent();
            // The font size is read once here, so later setting changes do not resize a window
            // that is already open.
            this.FontSize = NcTuneUIManager.GetSettingFontSize();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.DataContext = innerQEC;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
