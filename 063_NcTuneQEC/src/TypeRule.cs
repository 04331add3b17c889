/*
 * Validation rule that accepts any text that parses as a double; otherwise it returns a localized
 * type-error or overflow message, or the exception text.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using ICSharpCode.Core;

namespace NcTune.QEC
{
    public class TypeRule: ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // Parses with the current culture, not cultureInfo; a null value throws on
                // ToString and reaches the last catch.
                double.Parse(value.ToString());
                return new ValidationResult(true, null);
            }
            catch (FormatException)
            {
                return new ValidationResult(false, ResourceService.GetString("NcTune.QEC.TypeError"));
            }
            catch (OverflowException)
            {
                return new ValidationResult(false, ResourceService.GetString("NcTune.QEC.Overflow"));
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "验证异常：" + e.Message);
            }
        }
    }
}
