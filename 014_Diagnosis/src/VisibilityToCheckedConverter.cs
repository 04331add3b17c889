/*
 * Maps Visibility to a bool for a checkable control and back: Visible becomes true and false
 * becomes Collapsed, so Hidden reads as unchecked and comes back as Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Diagnosis
{
    /// <summary>
    /// Convert Visibility to Checked
    /// </summary>
    public class VisibilityToCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires a Visibility value; any other type throws.
            return (Visibility)value == Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
