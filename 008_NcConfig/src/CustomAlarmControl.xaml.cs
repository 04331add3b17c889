/*
 * A WPF user control that holds a collection of AlarmItem objects in a dependency property, so a
 * host can bind alarm mappings into it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace NcConfig
{
    /// <summary>
    /// Interaction logic for CustomAlarmControl.xaml
    /// </summary>
    public partial class CustomAlarmControl : UserControl
    {
        public CustomAlarmControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is null, so the control has no collection until a binding or caller supplies
        /// one.
        /// </summary>
        public static readonly DependencyProperty AlarmMappingsProperty =
            DependencyProperty.Register("AlarmMappings", typeof(ObservableCollection<AlarmItem>), typeof(CustomAlarmControl), new UIPropertyMetadata(null));

        public ObservableCollection<AlarmItem> AlarmMappings
        {
            // Reads through GetValue, so bound values are returned.
            get { return (ObservableCollection<AlarmItem>)GetValue(AlarmMappingsProperty); }
            set { SetValue(AlarmMappingsProperty, value); }
        }
    }
}
