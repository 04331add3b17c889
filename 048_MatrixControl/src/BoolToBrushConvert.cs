/*
 * Turns a bool binding value into a new SolidColorBrush for WPF bindings; the converter parameter
 * chooses between two brushes for true, and ConvertBack passes the value through unchanged.
 */
using System;
using System.Windows.Data;

namespace MatrixControl
{
    [ValueConversion(typeof(bool), typeof(System.Windows.Media.Brush))]
    public class BoolToBrushConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // System.Convert.ToBoolean also accepts convertible values such as the string "True",
            // and a null value converts to false.
            if (System.Convert.ToBoolean(value))
            {
                // The parameter is compared by its string form, so only an exact, case-sensitive
                // "Red" picks this brush.
                if (parameter != null && parameter.ToString() == "Red")
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                }
                else
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 153, 255));
                }
            }
            else
            {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            value.ToString();
            return value;
        }
    }
}
