/*
 * A concrete parameter dialog that hosts the panel chosen by GetCurrentPanel and commits its value
 * when OK is pressed. The OK handler passes the panel's Value to Apply. On success it logs the old
 * and new display values with their unit, checks the effect time and closes with DialogResult
 * true. When Apply fails, the dialog stays open and shows the returned message as its prompt. A
 * second partial part holds a helper that uses reflection to remove tablet devices from WPF's
 * internal stylus handling.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.Framework;
using UISource;
using Obledex.Phoenix.LogService;
using PhoenixWood.Project;
using System.Windows.Threading;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace UISource
{
    public partial class CustomizeInputWindow : CustomizeInputBase
    {
        #region construction

        public CustomizeInputWindow(InputDataContext inputDataContext)
            : base(inputDataContext)
        {
            // Set before InitializeComponent so that bindings in the markup resolve against the
            // window itself from the start.
            this.DataContext = this;
            InitializeComponent();
            // Must follow InitializeComponent, since InputContent is created by it.
            this.InputContent.Content = this.GetCurrentPanel();
        }

        public CustomizeInputWindow(Obledex.Phoenix.Wood.UI.Controls.InputDataContext inputDataContext) : base(inputDataContext)
        {
            this.DataContext = this;
            InitializeComponent();
            this.InputContent.Content = this.GetCurrentPanel();
        }

        

        #endregion construction

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">路由事件参数</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight holds a measured value only after layout, so the window is sized to its
            // content grid here rather than in the constructor.
            this.Height = this.Grid_Content.ActualHeight;
        }



        /// <summary>
        /// 窗口被卸载之后的事件句柄
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">路由事件参数</param>
        private void CustomizeInputBase_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// 对话框确定按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">路由事件参数</param>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Empty content happens when GetCurrentPanel returned null, for example for a
                // window with no input context.
                if (this.InputContent.Content == null)
                {
                    this.Prompt = "编辑框为空值！";
                    return;
                }

                string strResult = string.Empty;
                // The panel must implement the IInputPanel of the Obledex.Phoenix.UI.Controls
                // namespace; any other content is reported as an internal error.
                IInputPanel panel = this.InputContent.Content as IInputPanel;
                if (panel == null)
                {
                    this.Prompt = "lua输入对话框内部错误！";
                    return;
                }

                // Metric units log InputDisplayValue and other unit systems log DisplayValue; the
                // same choice is repeated after Apply so the old and new values are comparable.
                var oldValue = UnitService.UnitSystem == EnumUnitSystem.Metric ? this.InputDataContext.InputDisplayValue : this.InputDataContext.DisplayValue;


                // Apply reports failure through its result and puts the message in strResult;
                // Selection refocuses the panel so the user can correct the entry.
                if (!this.Apply(panel.Value, ref strResult))
                {
                    //移动焦点到控件，主要用于TextBox控件
                    if (panel != null)
                    {
                        panel.Selection();
                    }

                    this.Prompt = strResult;
                    return;
                }

                var newValue = UnitService.UnitSystem == EnumUnitSystem.Metric ? this.InputDataContext.InputDisplayValue : this.InputDataContext.DisplayValue;

                // Produces text such as "Update Parameter(P) from 10mm to 12mm", with the same
                // unit written after both values.
                Log.Inner(string.Format("Update Parameter({0}) from {1}{2} to {3}{4}", this.InputDataContext.Path, oldValue, this.InputDataContext.Unit, newValue, this.InputDataContext.Unit));

                this.CheckEffectTime();
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception, including one from Apply or CheckEffectTime, is logged as a
                // warning and closes the dialog with DialogResult false, so the caller sees a
                // cancel.
                Log.Warning(ex.Message);
                this.DialogResult = false;
                this.Close();
            }
        }
    }
}


//换键盘方案
namespace UISource
{
    public partial class CustomizeInputWindow
    {
        /// <summary>
        /// When tablet devices are present, gets InputManager's non-public StylusLogic through
        /// reflection and calls its non-public OnTabletRemoved with index 0 repeatedly; the loop
        /// ends only once TabletDevices reports no devices.
        /// </summary>
        internal static void fb()
        {
            TabletDeviceCollection devices = Tablet.TabletDevices;

            if (devices.Count > 0)
            {
                object stylusLogic = typeof(InputManager).InvokeMember("StylusLogic",
                                                                       System.Reflection.BindingFlags.GetProperty |
                                                                       System.Reflection.BindingFlags.Instance |
                                                                       System.Reflection.BindingFlags.NonPublic,
                                                                       null,
                                                                       InputManager.Current,
                                                                       null);

                if (stylusLogic != null)
                {
                    Type stylusLogicType = stylusLogic.GetType();

                    while (devices.Count > 0)
                    {
                        stylusLogicType.InvokeMember("OnTabletRemoved",
                        System.Reflection.BindingFlags.InvokeMethod |
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.NonPublic,
                        null, stylusLogic, new object[] { (uint)0 });
                    }
                }
            }
        }

    }
}
