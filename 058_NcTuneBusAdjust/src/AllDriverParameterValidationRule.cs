using System.Globalization;
using System.Windows.Controls;
using ICSharpCode.Core;

namespace NcTune.BusAdjust
{
    /// <summary>The edit cell's rule (named by the run-time cell template): a drive parameter is a whole number.</summary>
    public class AllDriverParameterValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int v;
            if (value == null || !int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
            {
                return new ValidationResult(false, ResourceService.GetString("NcTune.BusAdjust.InputError"));
            }
            return ValidationResult.ValidResult;
        }
    }
}
