/*
 * Shows an edit panel for one value in a dialog placed at the bottom-left of the main window. For
 * numeric values it also offers absolute or increment entry. The entry mode lives on
 * LuaInputMain.Instance rather than on the dialog: inputMethodInit reads it when the dialog is
 * built, and the two toggle handlers write it. On OK, BtnOK_Click takes the panel's value and, in
 * increment mode, adds the current display value to it. It then passes the result to Apply and
 * logs the before and after values with their unit. A refusal or bad input sets Prompt and keeps
 * the dialog open, while an exception closes it with DialogResult false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obledex.Phoenix.Wood.UI.Controls;
using InputWindowBase = Obledex.Phoenix.Wood.UI.Controls.InputWindowBase;
using InputDataContext = Obledex.Phoenix.Wood.UI.Controls.InputDataContext;
using IInputPanel = Obledex.Phoenix.Wood.UI.Controls.IInputPanel;
using Obledex.Phoenix.LogService;
using System.Windows.Interop;
using Obledex.Phoenix.Localization;
using System.Windows.Shapes;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Controls.BusServo;
using System.Windows.Media.Effects;
using Obledex.Phoenix.Log;

namespace UISource
{
	/// <summary>
	/// LuaInputMain_300.xaml 的交互逻辑
	/// </summary>
	public sealed partial class LuaInputMain_300 : InputWindowBase
    {
        /// <summary>
        /// InputContent only exists after InitializeComponent, so the panel assignment and
        /// inputMethodInit must follow it. inputMethodInit also needs the panel already in place so
        /// it can reset it to zero in increment mode.
        /// </summary>
        public LuaInputMain_300(InputDataContext inputDataContext)
            : base(inputDataContext)
        {
            
            // Runs on Loaded, after this dialog has its own Height, so the bottom alignment below
            // can use it. The dialog also takes the main window's icon.
            Loaded += (s, ee) =>
            {
                // The dialog takes the main window's left edge and sits along its bottom edge; Top
                // adds the height difference in device-independent units, e.g. 768 high,
                // 220 dialog gives Top + 548.
                var left = Application.Current.MainWindow.Left;
                var top = Application.Current.MainWindow.Top;
                var height = Application.Current.MainWindow.ActualHeight;
                Icon = Application.Current.MainWindow.Icon;
                var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;//获取dpi
                var dy = matrix.M22;
                this.Left = left;
                this.Top = top + (height - this.Height);
            };
            this.DataContext = this;

            InitializeComponent();
            this.InputContent.Content = this.GetCurrentPanel();
            inputMethodInit();
        }


        /// <summary>
        /// Each early return sets Prompt and leaves the dialog open for another try; only a
        /// successful Apply or an exception closes it.
        /// </summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (InputContent.Content == null)
                {
                    Prompt = "编辑框为空值！";
                    return;
                }                

                string reason = string.Empty;
                IInputPanel pan = InputContent.Content as IInputPanel;
                if (pan == null)
                {
                    Prompt = "lua输入对话框内部错误！";
                    return;
                }
                
                // The same value serves two roles: it is the base for an increment and the "from"
                // value in the log line. Under the metric unit system it comes from
                // InputDisplayValue, and otherwise from DisplayValue.
                object valueBefore = UnitService.UnitSystem == UnitSystemType.Metric ? InputDataContext.InputDisplayValue : InputDataContext.DisplayValue;
                object value = pan.Value;
                // The increment only applies when the underlying value is a double. For any other
                // type the panel's value goes to Apply unchanged, even if increment mode is
                // stored.
                if (InputDataContext.Value is double && LuaInputMain.Instance.InputMethod== (byte)InputMethod.Increment)//增量
                {
                    double newValue;                    
                    double inputValue;
                    // Both sides are parsed with double.TryParse and summed, and the result is
                    // passed on as a string. For example, a current value of 12.5 and an entry of
                    // -2 give "10.5".
                    if (double.TryParse(value.ToString(), out newValue) == false || double.TryParse(valueBefore.ToString(), out inputValue) == false)
                    {
                        Prompt = Localizer.LS("PhoenixWood.UI.InputInvalid", "输入值无效！");
                        return;
                    }
                    value = (inputValue+newValue).ToString();
                }

                // When Apply refuses the value, it fills reason. The panel text is reselected so
                // the user can type over it.
                if (Apply(value, ref reason) == false)
                {
                    if (pan != null)
                    {
                        pan.Selection();
                    }
                    Prompt = reason;
                    return;
                }

                // Read after Apply, so the log shows the value as it now stands; the unit is
                // appended to both numbers.
                object valueafter = UnitService.UnitSystem == UnitSystemType.Metric ? InputDataContext.InputDisplayValue : InputDataContext.DisplayValue;
                Obledex.Phoenix.LogService.Log.Inner(string.Format("Update Parameter({0}) from {1}{2} to {3}{4}",
                    this.InputDataContext.Path, valueBefore, InputDataContext.Unit, valueafter, InputDataContext.Unit), null);
               
                // Runs only after a successful Apply and log, and before the dialog closes.
                CheckEffectTime();

                this.DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. DialogResult false tells the caller
                // nothing was accepted.
                Obledex.Phoenix.LogService.Log.Warning(ex.Message, null);
                this.DialogResult = false;
                Close();
            }
            
        }

        /// <summary>
        ///绝对输入和增量输入方法初始化
        /// </summary>
        private void inputMethodInit()
        {
            // The two mode buttons are made visible and synced to the stored mode only for double
            // values. For any other type they keep the visibility set in XAML.
            if (InputDataContext != null)
            {
                if (InputDataContext.Value is double)
                {
                    btnAbsolute.Visibility = System.Windows.Visibility.Visible;
                    btnIncrement.Visibility = System.Windows.Visibility.Visible;
                    btnAbsolute.IsChecked = LuaInputMain.Instance.InputMethod == (byte)InputMethod.Absolute;
                    btnIncrement.IsChecked = LuaInputMain.Instance.InputMethod == (byte)InputMethod.Increment;

                    if (LuaInputMain.Instance.InputMethod == (byte)InputMethod.Increment)
                    {
                        IInputPanel pan = InputContent.Content as IInputPanel;
                        if (pan == null)
                        {
                            Prompt = "lua输入对话框内部错误！";
                            return;
                        }
                        // In increment mode the panel starts at 0.0, so pressing OK without typing
                        // adds nothing to the value.
                        pan.Value = 0.0;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Stores absolute mode, clears the other toggle and refills the panel with
        /// InputDisplayValue, so the user edits the current value. Unchecking is ignored because
        /// the body only runs while IsChecked is true.
        /// </summary>
        private void btnAbsolute_Checked(object sender, RoutedEventArgs e)
        {
            if (InputDataContext == null || !(InputDataContext.Value is double))
            {
                return;
            }
            if (btnAbsolute.IsChecked == true)
            {
                LuaInputMain.Instance.InputMethod = (byte)InputMethod.Absolute;
                btnIncrement.IsChecked = false;
                (InputContent.Content as IInputPanel).Value = InputDataContext.InputDisplayValue;
                (InputContent.Content as IInputPanel).Selection();
            }
        }

        /// <summary>
        /// Stores increment mode, clears the absolute toggle and resets the panel to 0.0, the
        /// increment to be added on OK.
        /// </summary>
        private void btnIncrement_Checked(object sender, RoutedEventArgs e)
        {
            if (InputDataContext == null || !(InputDataContext.Value is double))
            {
                return;
            }
            if (btnIncrement.IsChecked == true)
            {
                LuaInputMain.Instance.InputMethod = (byte)InputMethod.Increment;
                btnAbsolute.IsChecked = false;
                (InputContent.Content as IInputPanel).Value = 0.0;
                (InputContent.Content as IInputPanel).Selection();

            }
        }
    }
}
