/*
 * A WPF validation rule that rejects a null value or an empty string only when IsRequired is set;
 * whitespace-only strings and non-string values pass.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Obledex.Laser.NcConfig.Controls
{
	public class NotEmptyValidationRule : ValidationRule
	{
		public bool IsRequired { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if(!IsRequired)
			{
				return ValidationResult.ValidResult;
			}

			if (value == null || value is string s && s == string.Empty)
			{
				return new ValidationResult(false, $@"不可为空");
			}

			return ValidationResult.ValidResult;
		}
	}
}
