/*
 * Formats a value as a "#DravaVik." logical address for display and shows "-" for null;
 * ConvertBack hands back the converter parameter instead of parsing the text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DravaVik.Addin.Converter
{
    public class DravaVikModLogicalAddressConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "-";
            }
            // Shows the value as a logical address, e.g. 12 becomes "#DravaVik.12".
            return $"#DravaVik.{value}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }
    }
}
