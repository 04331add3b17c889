/*
 * Code-behind for the monitor view. It creates the view model, makes it the data context, and
 * forwards start and stop requests to it. Write-only bool properties act as commands: setting
 * Option3Select or Option4Select opens a selection dialog and, when the choice is confirmed,
 * writes the chosen option into the view model and sets the matching switch flag. The static
 * WindowSetting hook lets a caller supply its own dialog, and a built-in one is used otherwise.
 * Collection is stopped when the hosting window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Localization;
using PhoenixWood.Project;
using Obledex.Phoenix.LogService;

namespace UISource
{
    /// <summary>
    /// MonitorView.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorView : System.Windows.Controls.UserControl
    {
        MonitorViewModel monitorViewModel;
        /// <summary>
        /// Optional dialog factory that takes the option list and the current selection; if it
        /// returns null, the built-in dialog is used.
        /// </summary>
        public static Func<System.Collections.Generic.List<SelectOption>, int, MonitorOptionSelectDlgBase> WindowSetting;
        public MonitorView()
        {
            this.monitorViewModel = new MonitorViewModel();
            this.InitializeComponent();
            this.DataContext = this.monitorViewModel;
        }

        private void MonitorView_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps a single Closed handler when the view is
            // unloaded more than once in the same window.
            Window.GetWindow(this).Closed -= MonitorView_Closed;
            Window.GetWindow(this).Closed += MonitorView_Closed;
        }
        private void MonitorView_Closed(object sender, EventArgs e)
        {
            this.CollectStop = true;
        }

        public bool CollectStop
        {
            set
            {
                // Only true is forwarded; assigning false has no effect.
                if (value)
                {
                    this.monitorViewModel.CollectStop = true;
                }
            }
        }

        public bool CollectStart
        {
            set
            {
                if (value)
                {
                    this.monitorViewModel.CollectStart = true;
                }
            }
        }

        /// <summary>
        /// 负载监控选项窗口
        /// </summary>
        public bool Option3Select
        {
            set
            {
                // The assigned value is ignored; any assignment opens the dialog.
                MonitorOptionSelectDlgBase monitorOptionSelectDlg = null;
                if (WindowSetting != null)
                {
                    monitorOptionSelectDlg = WindowSetting.Invoke(monitorViewModel.SelectOptions, monitorViewModel.CurrentOption2);
                }
                if (monitorOptionSelectDlg == null)
                {
                    monitorOptionSelectDlg = new MonitorOptionSelectDlg(monitorViewModel.SelectOptions, monitorViewModel.CurrentOption2);
                }
                monitorOptionSelectDlg.Title = Localizer.LS("Monitor.MonitorOptionSelect3", "采集项3选择");
                monitorOptionSelectDlg.Owner = Window.GetWindow(this);
                if (monitorOptionSelectDlg.ShowDialog() == true)
                {
                    // Option3Select drives CurrentOption2 and SwitchOptionValue2; a cancelled
                    // dialog leaves both unchanged.
                    this.monitorViewModel.CurrentOption2 = monitorOptionSelectDlg.CurrentOption;
                    this.monitorViewModel.SwitchOptionValue2 = true;
                }
            }
        }

        public bool Option4Select
        {
            set
            {
                MonitorOptionSelectDlgBase monitorOptionSelectDlg = null;
                if (WindowSetting != null)
                {
                    monitorOptionSelectDlg = WindowSetting.Invoke(monitorViewModel.SelectOptions, monitorViewModel.CurrentOption3);
                }
                if (monitorOptionSelectDlg == null)
                {
                    monitorOptionSelectDlg = new MonitorOptionSelectDlg(monitorViewModel.SelectOptions, monitorViewModel.CurrentOption3);
                }
                monitorOptionSelectDlg.Title = Localizer.LS("Monitor.MonitorOptionSelect4", "采集项4选择");
                monitorOptionSelectDlg.Owner = Window.GetWindow(this);
                if (monitorOptionSelectDlg.ShowDialog() == true)
                {
                    // Option4Select maps to CurrentOption3 and SwitchOptionValue3.
                    this.monitorViewModel.CurrentOption3 = monitorOptionSelectDlg.CurrentOption;
                    this.monitorViewModel.SwitchOptionValue3 = true;
                }
            }
        }

        
        public bool IsCollectActive
        {
            get
            {
                return this.monitorViewModel.IsCollectActive;
            }
        }
        /// <summary>
        /// Option0_Col and Option1_Col share the values 1 and 2 with Feedback_Col and Send_Col, so
        /// a numeric column index alone cannot tell those names apart.
        /// </summary>
        internal enum Col
        {
            /// <summary>
            /// 驱动名称
            /// </summary>
            Axis_Col = 0,
            /// <summary>
            /// 反馈位置
            /// </summary>
            Feedback_Col = 1,
            /// <summary>
            /// 指令位置
            /// </summary>
            Send_Col = 2,
            /// <summary>
            /// 采集项0
            /// </summary>
            Option0_Col = 1,
            /// <summary>
            /// 采集项1
            /// </summary>
            Option1_Col = 2,
            /// <summary>
            /// 采集项2
            /// </summary>
            Option2_Col = 3,
            /// <summary>
            /// 采集项3
            /// </summary>
            Option3_Col = 4,
            /// <summary>
            /// 轴启用标志
            /// </summary>
            IsEnable_Col = 5
            
        }

        private void monitorDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // With eight or more mapped axes, the rows are set to 35 units high; otherwise the row
            // height is not changed here.
            if (AxisValueMap.MapIndex.Length>=8)
            {
                this.monitorDataGrid.RowHeight = 35;
            }
            monitorDataGrid.EnableKeyboardScrolling();
        }
    }
}
