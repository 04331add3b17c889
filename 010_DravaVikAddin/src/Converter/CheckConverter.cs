/*
 * Binds a stored mode to a set of check or radio buttons by comparing text: Convert reports
 * whether the bound value's text matches the button's parameter text, and ConvertBack writes the
 * parameter text back only when a button becomes checked.
 */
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
            string bindCheckMode = value.ToString();
            string testCheckMode = parameter.ToString();
            // The comparison is ordinal and case-sensitive, so a mode "Range" matches the
            // parameter "Range" but not "range".
            return bindCheckMode.Equals(testCheckMode);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }
            bool result = (bool)value;
            // An unchecked button leaves the source alone, so it can't clear the mode another button set.
            if (result == true)
            {
                return parameter.ToString();
            }
            return Binding.DoNothing;
        }
    }
}
