/*
 * Lets a radio button bind to a value: Convert checks the button when the value's text equals the
 * converter parameter, and ConvertBack returns that parameter only when the button becomes
 * checked.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NcConfig
{
    [ValueConversion(typeof(object), typeof(double))]
    public class RadioConverter : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // string.Equals(object) is true only for a string parameter with the same text; for
            // example, value 2 and parameter "2" give true.
            return value != null && value.ToString().Equals(parameter);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !value.Equals(true))
            {
                // Unchecking leaves the bound source unchanged.
                return Binding.DoNothing;
            }
            return parameter;
        }

        #endregion
    }
}
