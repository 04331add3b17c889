/*
 * Dialog for entering one parameter value, placed at the main window's bottom-left corner. For
 * double values it offers absolute or incremental entry. The mode is stored in
 * LuaInputMain.Instance.InputMethod and is shared by later dialogs. On OK, an incremental entry is
 * added to the old value, the result goes through Apply, the change is logged, CheckEffectTime
 * runs and the dialog closes with a true result.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Framework;
using System.Text;

namespace UISource
{
    public sealed partial class LuaInputMain_ui300
    {
        public LuaInputMain_ui300(InputDataContext inputDataContext)
            : base(inputDataContext)
        {
            // Aligns the dialog with the main window's left edge and bottom. The height gap is
            // in device-independent units, like Top: top 0, height 800 and dialog 300
            // give Top 500.
            Loaded += (s, ee) =>
            {
                var left = Application.Current.MainWindow.Left;
                var top = Application.Current.MainWindow.Top;
                var actualHeight = Application.Current.MainWindow.ActualHeight;
                this.Icon = Application.Current.MainWindow.Icon;

                Matrix m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                double RefY = m.M22;

                this.Left = left;
                this.Top = top + (actualHeight - Height);
            };

            // Set before InitializeComponent so that the XAML bindings resolve against the dialog
            // itself.
            DataContext = this;

            InitializeComponent();

            // The panel must be in place before inputMethodInit, because that method reads
            // InputContent.Content.
            InputContent.Content = this.GetCurrentPanel();
            inputMethodInit();

        }

        public override string Details
        {
            get
            {
                // Without a data context there is nothing to describe. Otherwise a non-blank
                // parameter name is put in a line ahead of the base details.
                if (InputDataContext == null)
                {
                    return string.Empty;
                }

                var name = InputDataContext.Name;
                var detailInfo = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(name))
                {
                    detailInfo.AppendLine(Localizer.LS("UI.Controls.ParameterNameS", "参数名称: ") + name);
                }

                detailInfo.Append(base.Details);
                return detailInfo.ToString();
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (InputContent.Content == null)
                {
                    this.Prompt = "编辑框为空值！";
                    return;
                }

                var reason = string.Empty;
                var inputPanel = InputContent.Content as IInputPanel;
                if (inputPanel == null)
                {
                    Prompt = "lua输入对话框内部错误！";
                    return;
                }
                // Uses InputDisplayValue when UnitSystem is 1 and DisplayValue otherwise; the same
                // rule at realNewValue keeps the logged old and new values comparable.
                var oldValue = (UnitService.UnitSystem == 1) ? InputDataContext.InputDisplayValue : InputDataContext.DisplayValue;
               
                var newValue = inputPanel.Value;

                // In incremental mode the panel holds a delta; for example, old 12.5 and an entry
                // of 2 become the string 14.5 before Apply.
                if (InputDataContext.Value is double && LuaInputMain.Instance.InputMethod == (int)InputMethod.Increment)
                {
                    double newValueDouble;
                    double oldValueDouble;
                    if (!Double.TryParse(newValue.ToString(), out newValueDouble) || !Double.TryParse(oldValue.ToString(), out oldValueDouble))
                    {
                        Prompt = Localizer.LS("PhoenixWood.UI.InputInvalid", "输入值无效！");
                        return;
                    }
                    newValue = (newValueDouble + oldValueDouble).ToString();
                }
              

                // A rejected value keeps the dialog open, selects the panel text for re-entry and
                // shows the reason.
                if (!Apply(newValue, ref reason))
                {
                    if (inputPanel != null)
                    {
                        inputPanel.Selection();
                    }

                    this.Prompt = reason;

                    return;
                }

                var realNewValue = (UnitService.UnitSystem == 1) ? InputDataContext.InputDisplayValue : InputDataContext.DisplayValue;
                Log.Inner(string.Format("Update Parameter({0}) from {1}{2} to {3}{4}", InputDataContext.Path, oldValue, InputDataContext.Unit, realNewValue, InputDataContext.Unit));

                CheckEffectTime();

                this.DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
                DialogResult = false;
                Close();
            }
        }

        private void inputMethodInit()
        {
            // The mode toggles appear only for double values, and their checked state mirrors the
            // shared mode.
            if (InputDataContext == null || !(InputDataContext.Value is double))
            {
                return;
            }
            btnAbsolute.Visibility = btnIncrement.Visibility = System.Windows.Visibility.Visible;
            btnAbsolute.IsChecked = (LuaInputMain.Instance.InputMethod == (int)InputMethod.Absolute);
            btnIncrement.IsChecked = (LuaInputMain.Instance.InputMethod == (int)InputMethod.Increment);

            // Incremental mode starts the panel at 0, so whatever is typed is read as a delta.
            if (LuaInputMain.Instance.InputMethod == (int)InputMethod.Increment)
            {
                var inputPanel = InputContent.Content as IInputPanel;
                if (inputPanel == null)
                {
                    Prompt = "lua输入对话框内部错误！";
                    return;
                }
                inputPanel.Value = 0d;
            }
        }
      
        private void btnAbsolute_Checked(object sender, RoutedEventArgs e)
        {
            if (InputDataContext == null || !(InputDataContext.Value is double))
            {
                return;
            }
            // Switching to absolute stores the mode, unchecks the other toggle and puts the
            // current display value back in the panel.
            if (btnAbsolute.IsChecked == true)
            {
                LuaInputMain.Instance.InputMethod = (int)InputMethod.Absolute;
                btnIncrement.IsChecked = false;
                (InputContent.Content as IInputPanel).Value = InputDataContext.InputDisplayValue;
                (InputContent.Content as IInputPanel).Selection();
            }
        }

        private void btnIncrement_Checked(object sender, RoutedEventArgs e)
        {
            if (InputDataContext == null || !(InputDataContext.Value is double))
            {
                return;
            }
            // Switching to incremental stores the mode, unchecks the other toggle and resets the
            // panel to a zero delta.
            if (btnIncrement.IsChecked == true)
            {
                LuaInputMain.Instance.InputMethod = (int)InputMethod.Increment;            
                btnAbsolute.IsChecked = false;
                (InputContent.Content as IInputPanel).Value = 0d;
                (InputContent.Content as IInputPanel).Selection();
            }
        }

    }
}
