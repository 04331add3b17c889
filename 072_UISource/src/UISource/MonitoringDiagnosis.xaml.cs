/*
 * A WPF user control whose checkbox starts or stops the view model's monitoring, with a grid
 * showing the view model's list. The constructor creates and binds the view model. On load, it
 * hooks the host window's Closed event so monitoring stops when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.MotionControl.Core;
using System.ComponentModel;
namespace UISource
{
    /// <summary>
    /// MonitoringDiagnosis.xaml 的交互逻辑
    /// </summary>
    public partial class MonitoringDiagnosis : UserControl
    {

        MonitoringDiagnosisViewMode viewMode;
        public bool EnableMonitoring
        {
            get { return IsEnableMonitoring.IsChecked.Value; }
        }
        public MonitoringDiagnosis()
        {
            // In the designer the constructor returns before InitializeComponent, so no view model
            // or bindings exist there.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            viewMode = new MonitoringDiagnosisViewMode();
            InitializeComponent();
            DataContext = viewMode;
            // The grid is bound to the view model's inner list, not the whole view model.
            fileDataGrid.DataContext = viewMode.innerList;
            this.Loaded += MonitoringDiagnosis_Loaded;
            
        }
        void MonitoringDiagnosis_Loaded(object sender, EventArgs e)
        {
            //注意移除，防止重复注册。
            Window.GetWindow(this).Closed -= MonitoringDiagnosis_Closed;
            Window.GetWindow(this).Closed += MonitoringDiagnosis_Closed;
        }
        void MonitoringDiagnosis_Closed(object sender, EventArgs e)
        {
            viewMode.Stop();
        }
        private void IsEnableMonitoring_Click(object sender, RoutedEventArgs e)
        {
            bool isCheck = IsEnableMonitoring.IsChecked.HasValue && IsEnableMonitoring.IsChecked.Value;
            EnableMonitoringChange(isCheck);
        }
        private void EnableMonitoringChange(bool isCheck)
        {
            // Start runs only when checked and not already open; every other case, including
            // unchecking, calls Stop.
            if (isCheck && (!viewMode.OpenMonitorSucessed))
            {
                viewMode.Start();
            }
            else
            {
                viewMode.Stop();
            }
        }

        private void fileDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows get a height of 35 once the map holds eight or more indices.
            if (PhoenixWood.Project.AxisValueMap.MapIndex.Length >= 8)
            {
                this.fileDataGrid.RowHeight = 35;
            }

            fileDataGrid.EnableKeyboardScrolling();
        }
    }
}
