/*
 * Maps an enum value to the check state of one radio button: it is true when the value equals the
 * parameter. Checking the button writes the parameter back, and unchecking it is ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DravaVik.Addin.Converter
{
    internal class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
