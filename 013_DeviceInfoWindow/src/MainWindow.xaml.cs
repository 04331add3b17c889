/*
 * A WPF window that lays itself out from a RegisterBox it shows invisibly, matching its width and
 * font family and sitting just below it. The box is closed when this window closes. DeviceInfo
 * falls back to the first command-line argument until it is set.
 */
namespace DeviceInfoWindow
{
    using System;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Obledex.Phoenix.DeviceManager;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string deviceInfo;

        /// <summary>
        /// With zero opacity and no taskbar entry, showing the box leaves it unseen while its size,
        /// position and font drive this window's layout.
        /// </summary>
        public RegisterBox RegisterBox { get; set; } = new RegisterBox { Opacity = 0, ShowInTaskbar = false };

        public MainWindow()
        {
            this.InitializeComponent();

            this.Closed += this.MainWindow_Closed;

            this.Icon = new BitmapImage(new Uri(
                                 Path.Combine(
                                 AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "ncstudio.ico")));

            RegisterBox.Show();
            this.Width = RegisterBox.Width;
            // Top set to the box's bottom edge puts this window directly under the box,
            // left-aligned with it.
            this.Top = RegisterBox.Bounds.Bottom;
            this.Left = RegisterBox.Bounds.Left;

            this.FontFamily = new FontFamily(this.RegisterBox.Font.FontFamily.Name);
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // The constructor shows the box, so it is closed here to keep it from outliving this
            // window.
            RegisterBox.Close();
        }

        public string DeviceInfo
        {
            get
            {
                // Until a value is set, args[1] is read on each access; "app.exe ABC" yields
                // "ABC", and no arguments yields an empty string. Setting null restores this
                // fallback.
                if (deviceInfo == null)
                {
                    var args = Environment.GetCommandLineArgs();
                    return args.Length > 1 ? args[1] ?? string.Empty : string.Empty;
                }

                return deviceInfo;
            }
            set
            {
                deviceInfo = value;
            }
        }
    }
}
