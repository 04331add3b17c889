/*
 * A validation rule that fails string input not matching the Pattern regular expression and uses
 * PatternDescription as the message; a null or empty Pattern, and any non-string value, always
 * passes.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Obledex.Laser.NcConfig.Controls
{
	public class PatternValidationRule : ValidationRule
	{
		public string? Pattern { get; set; }

		public string? PatternDescription { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (string.IsNullOrEmpty(Pattern))
			{
				return ValidationResult.ValidResult;
			}

			if (value is string text)
			{
				if (!Regex.IsMatch(text, Pattern))
				{
					return new ValidationResult(false, PatternDescription);
				}
			}

			return ValidationResult.ValidResult;
		}
	}
}
