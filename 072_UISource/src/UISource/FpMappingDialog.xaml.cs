/*
 * Edits two SampleData sets, Fp and Ff, each shared by a fit grid, a curve and an operator
 * control, so changes made through the grid or operator land in the object the curve draws from.
 * The grid, the operator and the SampleData itself can each request a repaint of their side's
 * curve. The selected tab decides which set is current; the fit-method combo box edits that set,
 * and the copy button copies it over the other set. Every repaint subscription made in the
 * constructor is removed again in OnClosing.
 */
using System.Linq;
using System.Windows;
using Obledex.Phoenix.UI.Interactions.Controls;
using Localizer = Obledex.Phoenix.Localization.Localizer;

namespace UISource
{
    /// <summary>
    /// Interaction logic for FpMappingDialog.xaml
    /// </summary>
    public partial class FpMappingDialog : Window
    {
        public FpMappingDialog(SampleData fpSampleData, SampleData ffSampleData)
        {
            InitializeComponent();
            Icon = Application.Current.MainWindow.Icon;
            FpSampleData = fpSampleData;
            FfSampleData = ffSampleData;

            fitGridFp.SampleData = FpSampleData;
            fitGridFf.SampleData = FfSampleData;
            FpCurve.SampleData = FpSampleData;
            FfCurve.SampleData = FfSampleData;
            FpOperator.SampleData = FpSampleData;
            FfOperator.SampleData = FfSampleData;

            // The SampleData objects come from the caller, so without the matching removals in
            // OnClosing they would keep referencing the curve controls after the dialog closes.
            FpCurve.SampleData.RepaintCurveHandler += FpCurve.StrikeRender;
            FfCurve.SampleData.RepaintCurveHandler += FfCurve.StrikeRender;
            FpOperator.RepaintCurveHandler += FpCurve.StrikeRender;
            fitGridFp.RepaintCurveHandler += FpCurve.StrikeRender;
            FfOperator.RepaintCurveHandler += FfCurve.StrikeRender;
            fitGridFf.RepaintCurveHandler += FfCurve.StrikeRender;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            FpCurve.SampleData.RepaintCurveHandler -= FpCurve.StrikeRender;
            FfCurve.SampleData.RepaintCurveHandler -= FfCurve.StrikeRender;
            FpOperator.RepaintCurveHandler -= FpCurve.StrikeRender;
            fitGridFp.RepaintCurveHandler -= FpCurve.StrikeRender;
            FfOperator.RepaintCurveHandler -= FfCurve.StrikeRender;
            fitGridFf.RepaintCurveHandler -= FfCurve.StrikeRender;
            BtnCopy.Focus();
            base.OnClosing(e);
        }

        #region Property

        public SampleData FpSampleData { get; set; }
        public SampleData FfSampleData { get; set; }
        /// <summary>
        /// Stays null until the tab selection handler first runs, and CFitMethod_OnSelectionChanged
        /// ignores changes while it is null.
        /// </summary>
        public SampleData CurSampleData { get; set; }

        #endregion Property

        #region Method

        private void ConfirmClick(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set on a window shown with ShowDialog, and it becomes that
            // call's return value.
            DialogResult = true;
            this.Close();
        }

        private void CFitMethod_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (CurSampleData == null) return;
            // Index 0 maps to Curve; any other index, or a sender that is not a ComboBox, maps to
            // Linear.
            CurSampleData.FitMethod = sender is System.Windows.Controls.ComboBox && ((System.Windows.Controls.ComboBox)sender).SelectedIndex == 0 ? FitMethod.Curve : FitMethod.Linear;
        }

        private void Selector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TabControl)) return;
            if (((System.Windows.Controls.TabControl)sender).SelectedIndex == 0)
            {
                CurSampleData = FpSampleData;
                // The button is labelled with the other tab as the copy target, so tab 0 copies to
                // Ff and any other tab copies to Fp.
                BtnCopy.Content = Localizer.LS("SpeedAdjust.CopyToFF", "复制到频率");
            }
            else
            {
                CurSampleData = FfSampleData;
                BtnCopy.Content = Localizer.LS("SpeedAdjust.CopyToFP", "复制到功率");
            }

            if (CurSampleData != null)
            {
                // If the index does not change, SelectionChanged is not raised, so the explicit
                // call below still writes the combo's value into the newly current set.
                CmbFitMethod.SelectedIndex = CurSampleData.FitMethod == FitMethod.Linear ? 1 : 0;
            }
            CFitMethod_OnSelectionChanged(CmbFitMethod, null);
        }

        private void BtnCopyClick(object sender, RoutedEventArgs e)
        {
            // Only the answer "Yes" copies; any other answer leaves both sets untouched.
            if (tab.SelectedIndex == 0)
            {
                if (Input.Lua_ShowYesNo(Localizer.LS("SpeedAdjust.IsCopyToFF", "是否复制到频率？"), "Ncstudio", Localizer.LS("UI.Controls.Yes", "是"), Localizer.LS("UI.Controls.No", "否"), "Question") == "Yes")
                {
                    FfSampleData.PointList.Clear();
                    // The target's points are replaced, not merged. ToList snapshots the source
                    // before the adds. FitMethod is copied too, so the target fits the same way.
                    FpSampleData.PointList.ToList().ForEach(t => FfSampleData.PointList.Add(t));
                    FfSampleData.FitMethod = FpSampleData.FitMethod;
                }
            }
            else
            {
                if (Input.Lua_ShowYesNo(Localizer.LS("SpeedAdjust.IsCopyToFP", "是否复制到功率？"), "Ncstudio", Localizer.LS("UI.Controls.Yes", "是"), Localizer.LS("UI.Controls.No", "否"), "Question") == "Yes")
                {
                    FpSampleData.PointList.Clear();
                    FfSampleData.PointList.ToList().ForEach(t => FpSampleData.PointList.Add(t));
                    FpSampleData.FitMethod = FfSampleData.FitMethod;
                }
            }
        }
        #endregion Method
    }
}
