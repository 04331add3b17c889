/*
 * Turns DataType values into display labels for the view. A single value becomes one localized
 * label, and an array of values becomes a list of labels in the same order. Null input shows "-",
 * and so does any DataType other than String, Int, Double and Boolean. ConvertBack returns the
 * converter parameter unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DravaVik.Addin.Model;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Converter
{
    public class DravaVikModDataTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "-";
            }
            // An array is handled element by element, so an array of Int and Double gives a
            // two-item list and an empty array gives an empty list. Each element must be a boxed
            // DataType or its underlying integer, otherwise the cast throws InvalidCastException.
            if (value is Array array)
            {
                List<String> list = new List<string>();
                foreach (var item in array)
                {
                    switch ((DataType)item)
                    {
                        case DataType.String:
                            list.Add(Localizer.LS("DravaVik.Addin.String", "字符串"));
                            break;
                        case DataType.Int:
                            list.Add(Localizer.LS("DravaVik.Addin.Int", "整数"));
                            break;
                        case DataType.Double:
                            list.Add(Localizer.LS("DravaVik.Addin.Double", "实数"));
                            break;
                        case DataType.Boolean:
                            list.Add(Localizer.LS("DravaVik.Addin.Boolean", "布尔值"));
                            break;
                        default:
                            list.Add("-");
                            break;
                    }
                }
                return list;
            }
            else
            {
                // Input that is not an array is cast directly, and the same rule on its boxed type
                // applies.
                switch ((DataType)value)
                {
                    case DataType.String:
                        return Localizer.LS("DravaVik.Addin.String", "字符串");
                    case DataType.Int:
                        return Localizer.LS("DravaVik.Addin.Int", "整数");
                    case DataType.Double:
                        return Localizer.LS("DravaVik.Addin.Double", "实数");
                    case DataType.Boolean:
                        return Localizer.LS("DravaVik.Addin.Boolean", "布尔值");
                    default:
                        return "-";
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }
    }
}
