/*
 * Sizes a combo box from a container width as half of what remains after 130 units, e.g. 330 gives
 * (330 − 130) / 2 = 100. Input that is not a double gives the integer 0, and ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DravaVik.Addin.Converter
{
    public class WidthToComboBoxConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                double width = (double)value;
                return (width - 130) / 2;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
