/*
 * Dialog for editing one input port's filter switch and sample interval, bound to its own
 * properties. The caller sets both properties before showing it and reads them back after a true
 * dialog result.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NcTune
{
    /// <summary>
    /// SetBitPortWaveFilterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetBitPortWaveFilterWindow : Window, INotifyPropertyChanged
    {
        public SetBitPortWaveFilterWindow()
        {
            InitializeComponent();
            this.Loaded += SetBitPortWaveFilterWindow_Loaded;
        }

        private void SetBitPortWaveFilterWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The window becomes its own data context only on Loaded, after the caller has set the
            // initial values, so the bindings pick those values up.
            this.DataContext = this;
        }

        /// <summary>
        /// 是否启用滤波
        /// </summary>
        public bool IsEnableFilter { get; set; }

        /// <summary>
        /// 采样周期
        /// </summary>
        ushort interval = 1;
        /// <summary>
        /// Defaults to 1 when the caller does not set it.
        /// </summary>
        public ushort SampleInterval
        {
            get
            {
                return interval;
            }
            set
            {
                interval = value;
                NotifyPropertyChanged("SampleInterval");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string propertyname)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        /// <summary>
        /// A true DialogResult is what makes the caller apply the edited values.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
