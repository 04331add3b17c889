/*
 * Checks text as a plain decimal number against an optional NumericRange, and lets text boxes form
 * ordered series whose ranges are chained together. Setting the Series attached property queues a
 * box in a static list. When a queued box loads, ApplySeries groups the queue by name scope and
 * series name, sorts each group by IndexOfSeries, and binds each box's range bounds to its
 * neighbours' bound values, so the values must rise strictly along the series. When any box in a
 * series loses focus, every box in it writes to its source, so the chained checks run again.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Obledex.Laser.NcConfig.Data;


namespace Obledex.Laser.NcConfig.Controls
{
	/// <summary>
	/// 范围合法性校验规则
	/// </summary>
	public class RangeValidationRule : ValidationRule
	{
		/// <summary>
		/// Allows an optional sign, an integer part without leading zeros and an optional fraction;
		/// "-0.5" and "12" match, while "007", ".5", "1." and "1e3" do not.
		/// </summary>
		private static readonly Regex NumericRegex = new Regex(@"^[+-]?(0|([1-9]\d*))(\.\d+)?$", RegexOptions.Compiled);

		/// <summary>
		/// Boxes whose Series was set and that are not yet processed; the list is shared by every
		/// series and is emptied at the end of each ApplySeries run.
		/// </summary>
		private static List<TextBox> _seriesTextBoxes = new List<TextBox>();

		/// <summary>
		/// 范围限制
		/// </summary>
		public NumericRange? Range { get; set; }

		/// <summary>
		/// 按序
		/// </summary>
		public static readonly DependencyProperty SeriesProperty = DependencyProperty.RegisterAttached("Series", typeof(string), typeof(TextBox), new PropertyMetadata(null, OnSeriesPropertyChanged));
		public static readonly DependencyProperty IndexOfSeriesProperty = DependencyProperty.RegisterAttached("IndexOfSeries", typeof(int), typeof(TextBox), new PropertyMetadata(0));

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// Expects a string or null; empty text, text that fails the pattern, or text that
			// fails invariant-culture parsing is reported as invalid.
			var numberString = (string?)value;
			if (string.IsNullOrEmpty(numberString)
				|| !NumericRegex.IsMatch(numberString)
				|| !double.TryParse(numberString, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
			{
				var invalidValue = Localizer.LS("LaserNcConfigPlus.Addin.RangeValidationRule.InValidValue", "不是有效数值");
				return new ValidationResult(false, invalidValue);
			}

			if (Range is null || Range.WithinRange(number))
			{
				return ValidationResult.ValidResult;
			}

			var rangeOutOfRange = Localizer.LS("LaserNcConfigPlus.Addin.RangeValidationRule.RangeOutOfRange", "超出范围");
			// With Range [0, 10] and input 12, the message ends with " [0, 10]".
			return new ValidationResult(false, $"{rangeOutOfRange} {Range}");
		}

		private static void OnSeriesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not TextBox textBox)
			{
				return;
			}

			// Each Series change queues the box and subscribes ApplySeries to its Loaded event.
			_seriesTextBoxes.Add(textBox);
			textBox.Loaded += ApplySeries;
		}

		public static void SetSeries(DependencyObject element, string value)
		{
			element.SetValue(SeriesProperty, value);
		}

		public static string GetSeries(DependencyObject element)
		{
			return (string)element.GetValue(SeriesProperty);
		}

		public static void SetIndexOfSeries(DependencyObject element, int value)
		{
			element.SetValue(IndexOfSeriesProperty, value);
		}

		public static int GetIndexOfSeries(DependencyObject element)
		{
			return (int)element.GetValue(IndexOfSeriesProperty);
		}

		private static INameScope? GetSeriesScope(FrameworkElement element)
		{
			// Walks up the logical parents to the first name scope, so boxes under different
			// scopes fall into different groups; boxes with no scope all share the null group.
			for (var ancestor = element; ancestor is not null; ancestor = ancestor.Parent as FrameworkElement)
			{
				var s = NameScope.GetNameScope(ancestor);
				if (s is not null)
				{
					return s;
				}
			}

			return null;
		}

		private static void ApplySeries(object sender, RoutedEventArgs e)
		{
			// The first queued box to load handles the whole queue, including boxes that have not
			// loaded yet.
			foreach (var scopeGroup in _seriesTextBoxes.GroupBy(GetSeriesScope))
			{
				foreach (var seriesGroup in scopeGroup.GroupBy(GetSeries))
				{
					var seriesList = seriesGroup.OrderBy(GetIndexOfSeries).ToList();

					if (seriesList.Count == 0)
					{
						continue;
					}

					RangeValidationRule? previous = null, middle = null, next = null;
					string? previousBindingPath = null, middleBindingPath = null, nextBindingPath = null;
					object? previousBindingSource = null, middleBindingSource = null, nextBindingSource = null;

					// Example with boxes A, B and C sorted by index: at i=1, A's maximum binds to
					// B's value and B's minimum to A's; at i=2, the A–B link is set again, B's
					// maximum binds to C and C's minimum to B, which gives A < B < C.
					for (var i = 0; i < seriesList.Count; i++)
					{
						ReBind(seriesList[i]);
						seriesList[i].Loaded -= ApplySeries;
						seriesList[i].LostFocus += (_, _) => seriesList.ForEach(t => t.GetBindingExpression(TextBox.TextProperty)?.UpdateSource());

						previous = middle;
						previousBindingPath = middleBindingPath;
						previousBindingSource = middleBindingSource;

						middle = next;
						middleBindingPath = nextBindingPath;
						middleBindingSource = nextBindingSource;

						(next, nextBindingPath, nextBindingSource) = GetApplySeriesInfo(seriesList[i]);

						if (previous is not null && previousBindingPath is not null && middle is not null && middleBindingPath is not null)
						{
							var maximumBinding = new Binding(middleBindingPath) { Source = middleBindingSource };
							var minimumBinding = new Binding(previousBindingPath) { Source = previousBindingSource };
							if (previous.Range is not null)
							{
								// Bounds taken from neighbours are exclusive, so two equal
								// neighbouring values both fail.
								previous.Range.CanEqualMaximum = false;
								BindingOperations.SetBinding(previous.Range, NumericRange.MaximumProperty, maximumBinding);
							}

							if (middle.Range is not null)
							{
								middle.Range.CanEqualMinimum = false;
								BindingOperations.SetBinding(middle.Range, NumericRange.MinimumProperty, minimumBinding);
							}
						}

						if (middle is not null && middleBindingPath is not null && next is not null && nextBindingPath is not null)
						{
							var maximumBinding = new Binding(nextBindingPath) { Source = nextBindingSource };
							var minimumBinding = new Binding(middleBindingPath) { Source = middleBindingSource };
							if (middle.Range is not null)
							{
								middle.Range.CanEqualMaximum = false;
								BindingOperations.SetBinding(middle.Range, NumericRange.MaximumProperty, maximumBinding);
							}

							if (next.Range is not null)
							{
								next.Range.CanEqualMinimum = false;
								BindingOperations.SetBinding(next.Range, NumericRange.MinimumProperty, minimumBinding);
							}
						}
					}
				}
			}

			_seriesTextBoxes.Clear();
		}

		private static void ReBind(TextBox textBox)
		{
			// Only a NumericBinding is replaced with its clone; any other binding, or no binding,
			// is left as it is.
			if (textBox.GetBindingExpression(TextBox.TextProperty)?.ParentBinding is not NumericBinding binding)
			{
				return;
			}

			BindingOperations.SetBinding(textBox, TextBox.TextProperty, binding.Clone());
		}

		private static (RangeValidationRule? RangeRule, string? bindingPath, object? bindingSource) GetApplySeriesInfo(TextBox? textBox)
		{
			var bindingExpression = textBox?.GetBindingExpression(TextBox.TextProperty);
			if (bindingExpression is null)
			{
				return (null, null, null);
			}

			var binding = bindingExpression.ParentBinding;
			if (binding is null)
			{
				return (null, null, null);
			}

			var range = (RangeValidationRule?)binding.ValidationRules?.FirstOrDefault(t => t is RangeValidationRule);
			// Returns the first RangeValidationRule on the binding, the text of its path and the
			// object the path resolved against; all three are null when the box has no binding.
			return (range, binding.Path?.Path, bindingExpression.ResolvedSource);
		}
	}
}
