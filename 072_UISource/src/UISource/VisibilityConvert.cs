/*
 * Maps a bound value to a Visibility. A null value gives Hidden for parameter "0" or for no
 * parameter, and Collapsed for "1". A false bool with parameter "0" or "1" gives Hidden or
 * Collapsed. Every other case gives Visible. ConvertBack maps null to Hidden and anything else to
 * Visible.
 */
using System;
using System.Windows.Data;

namespace UISource
{
    [ValueConversion(typeof(object), typeof(double))]
    public class VisibilityConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A false value with a missing or any other parameter gives
                // Visible.
                if (value.GetType() == typeof(bool) && !(bool)value && parameter != null)
                {
                    if (parameter.ToString().Equals("0"))
                        return System.Windows.Visibility.Hidden;
                    if (parameter.ToString().Equals("1"))
                        return System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (parameter != null)
                {
                    if (parameter.ToString().Equals("0"))
                        return System.Windows.Visibility.Hidden;
                    if (parameter.ToString().Equals("1"))
                        return System.Windows.Visibility.Collapsed;
                }
                // A null value with a missing or unmatched parameter gives Hidden, whereas a false
                // value in the same case gives Visible.
                return System.Windows.Visibility.Hidden;
            }
            return System.Windows.Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The reverse conversion returns a Visibility rather than the original value.
            if (value == null)
                return System.Windows.Visibility.Hidden;
            return System.Windows.Visibility.Visible;
        }
    }
}
