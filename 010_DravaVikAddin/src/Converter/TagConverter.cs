/*
 * Converts a permission tag between its stored form, "Manufacturer" or "Operator", and a localized
 * caption. Convert maps the stored name to its caption, and ConvertBack compares the edited text
 * with the same two captions to recover the stored name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Converter
{
    public class TagConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "-";
            }
            if (value is string)
            {
                string stringValue = value as string;
                switch (stringValue)
                {
                    case "Manufacturer":
                        return Localizer.LS("DravaVik.Addin.Manufacturer", "制造商");
                    case "Operator":
                        return Localizer.LS("DravaVik.Addin.Operator", "操作员");
                    default:
                        return "-";
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "-";
            }
            if (value is string)
            {
                // Each caption is matched by exact string equality in turn. Text equal to neither
                // caption yields "-", and a value that is not a string yields null.
                if (value.ToString() == Localizer.LS("DravaVik.Addin.Manufacturer", "制造商"))
                {
                    return "Manufacturer";
                }
                else if (value.ToString() == Localizer.LS("DravaVik.Addin.Operator", "操作员"))
                {
                    return "Operator";
                }
                return "-";
            }
            return null;
        }
    }
}
