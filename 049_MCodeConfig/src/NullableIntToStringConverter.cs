/*
 * Two-way binding converter between a nullable integer and text. Null shows as an empty string and
 * empty text converts back to null. Other text is parsed, so "42" gives 42 while "abc" gives 0.
 */
using System;
using System.Windows.Data;
using System.Globalization;
namespace MCodeConfig
{
    public class NullableIntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            string str = value as string;
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            int intValue = 0;
            int.TryParse(str, out intValue);
            return intValue;
        }
    }
}
