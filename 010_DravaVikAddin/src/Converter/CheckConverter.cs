using System;
using System.Globalization;
using System.Windows.Data;

namespace DravaVik.Addin.Converter
{
    public class CheckConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            // Compares text forms, so an enum value matches a string parameter with the same name.
            string bindCheckMode = value.ToString();
            string testCheckMode = parameter.ToString();
            return bindCheckMode.Equals(testCheckMode);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }
            bool result = (bool)value;
            // An unchecked button returns null instead of clearing the binding to another mode.
            if (result == true)
            {
                return parameter.ToString();
            }
            return null;
        }
    }
}
