/*
 * Defines one grid row of Z1/Z2 spindle positions and three WPF validation rules for thickness,
 * layer-count and position text. The row type raises PropertyChanged from each setter. The
 * thickness and position rules first parse the text as a double and then check a range. An
 * out-of-range value is logged as a localized warning and returned with the same text as the
 * error. Text that does not parse is rejected without a log entry.
 */
using System.ComponentModel;
using System;
using Obledex.Phoenix.Localization;
namespace MatrixControl
{
    public class ZCoordinateData
    {
        /// <summary>
        /// Raised from each setter after the value is stored; the constructor's assignments also go
        /// through the setters, but no handler can be attached at that point.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private int index;
        public int Index { get { return index; } set { index = value; NotifyPropertyChanged("Index"); } }

        private double z1Position;
        public double Z1Position { get { return z1Position; } set { z1Position = value; NotifyPropertyChanged("Z1Position"); } }

        private double z2Position;
        public double Z2Position { get { return z2Position; } set { z2Position = value; NotifyPropertyChanged("Z2Position"); } }

        public ZCoordinateData(int index, double z1, double z2)
        {
            Index = index;
            Z1Position = z1;
            Z2Position = z2;
        }

        /// <summary>
        /// Leaves Index and both positions at 0.
        /// </summary>
        public ZCoordinateData() { }
    }

    // 数据验证规则。
    public class PlaneThicknessValidationRule : System.Windows.Controls.ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            double tempValue = 0;
            // TryParse without a culture argument uses the current culture, not the cultureInfo
            // passed in.
            if (double.TryParse(value.ToString(), out tempValue))
            {
                // This accepts the half-open range (0, 1000]: 0 and negative values fail, 1000
                // passes and 1000.01 fails.
                if (tempValue <= 0 || tempValue > 1000)
                {
                    Obledex.Phoenix.LogService.Log.Warning(Localizer.LS("Matrix.UI.WorkpieceThickness0To1000", "工件厚度范围是(0.0, 1000.0]。"));
                    return new System.Windows.Controls.ValidationResult(false, Localizer.LS("Matrix.UI.WorkpieceThickness0To1000", "工件厚度范围是(0.0, 1000.0]。"));
                }
            }
            else
            {
                return new System.Windows.Controls.ValidationResult(false, Localizer.LS("Matrix.UI.EnterIllegalDataCheck", "输入了非法数据，请检查。"));
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }

    public class ProcessLayerValidationRule : System.Windows.Controls.ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The anchored pattern accepts exactly one of the characters 1, 3, 5, 7 or 9 with
            // nothing around it, so "11", " 3" and "03" all fail.
            if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"^(1|3|5|7|9)$"))
            {
                Obledex.Phoenix.LogService.Log.Warning(Localizer.LS("Matrix.UI.MachiningLayer1To9", "加工层数必须是[1, 9]之间的奇数。"));
                return new System.Windows.Controls.ValidationResult(false, Localizer.LS("Matrix.UI.MachiningLayer1To9", "加工层数必须是[1, 9]之间的奇数。"));
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }

    public class PositionValidationRule : System.Windows.Controls.ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            double tempValue = 0;
            if (double.TryParse(value.ToString(), out tempValue))
            {
                // Both bounds are inclusive: -1000 and 1000 pass, while 1000.5 and -1000.5 fail.
                if (tempValue > 1000 || tempValue < -1000)
                {
                    Obledex.Phoenix.LogService.Log.Warning(Localizer.LS("Matrix.UI.PleaseCheckData", "请检查数据。"));
                    return new System.Windows.Controls.ValidationResult(false, Localizer.LS("Matrix.UI.PleaseCheckData", "请检查数据。"));
                }
            }
            else
            {
                return new System.Windows.Controls.ValidationResult(false, Localizer.LS("Matrix.UI.EnterIllegalDataCheck", "输入了非法数据，请检查。"));
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
