/*
 * Turns any bound value into a bool that is true when the value is non-null and false when it is
 * null; converting back returns the value as given.
 */
using System;
using System.Windows.Data;

namespace UISource
{
    public class BooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
