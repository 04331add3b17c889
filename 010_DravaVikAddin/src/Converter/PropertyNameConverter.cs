/*
 * Turns the fixed internal names of parameter properties into localized captions for the editor.
 * Each known name maps to its own localization key. Unknown strings and null both show "-", and
 * any value that is not a string gives null. ConvertBack ignores the caption and returns the
 * parameter's text, or null when either the value or the parameter is null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Obledex.Laser.NcConfig.Data;

namespace DravaVik.Addin.Converter
{
    public class PropertyNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "-";
            }
            if (value is string)
            {
                string collectionMacroProperty = value as string;
                // Matching is exact and case-sensitive. These are PropertyName values that
                // DravaVikModManagerModel builds, but GUID, Param and Port are not listed here and
                // so show "-".
                switch (collectionMacroProperty)
                {
                    case "PrimaryGroup":
                        return Localizer.LS("DravaVik.Addin.PrimaryGroup", "一级分组");
                    case "SecondGroup":
                        return Localizer.LS("DravaVik.Addin.SecondGroup", "二级分组");
                    case "ID":
                        return Localizer.LS("DravaVik.Addin.ID", "参数ID");
                    case "Desc":
                        return Localizer.LS("DravaVik.Addin.Desc", "参数描述");
                    case "Tag":
                        return Localizer.LS("DravaVik.Addin.Tag", "权限");
                    case "CheckMode":
                        return Localizer.LS("DravaVik.Addin.CheckMode", "校验方式");
                    case "LE":
                        return Localizer.LS("DravaVik.Addin.LE", "最小值");
                    case "GE":
                        return Localizer.LS("DravaVik.Addin.GE", "最大值");
                    case "Avail":
                        return Localizer.LS("DravaVik.Addin.Avail", "可用值");
                    case "Func":
                        return Localizer.LS("DravaVik.Addin.Func", "校验函数");
                    case "Unit":
                        return Localizer.LS("DravaVik.Addin.Unit", "单位");
                    case "Format":
                        return Localizer.LS("DravaVik.Addin.Format", "小数位");
                    default:
                        return "-";
                }
            }
            // Input that is not a string returns null, whereas null input gets "-".
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }
            return parameter.ToString();
        }
    }
}
