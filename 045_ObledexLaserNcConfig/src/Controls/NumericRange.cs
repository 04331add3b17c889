/*
 * Describes a numeric interval with separately inclusive or exclusive bounds as a freezable WPF
 * object, so it can be written as text in XAML through its type converter or have its bounds
 * data-bound. Any change to the four dependency properties clears the cached text and raises
 * RangeChanged. WithinRange tests a value against the bounds, and ToString builds interval
 * notation and keeps it until the next change.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;


namespace Obledex.Laser.NcConfig.Controls;
/// <summary>
/// 数值范围
/// </summary>
[TypeConverter(typeof(NumericRangeConverter))]
public class NumericRange : Freezable
{
	/// <summary>
	/// 全集
	/// </summary>
	public static readonly NumericRange Universe;

	/// <summary>
	/// Universe keeps the infinite defaults, so it accepts every number except NaN; freezing it
	/// prevents changes to this shared instance.
	/// </summary>
	static NumericRange()
	{
		Universe = new();
		Universe.Freeze();
	}

	/// <summary>
	/// 包含最小值
	/// </summary>
	public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumericRange), new PropertyMetadata(double.NegativeInfinity, OnRangeChanged));

	/// <summary>
	/// 允许包含最小值
	/// </summary>
	public static readonly DependencyProperty CanEqualMinimumProperty = DependencyProperty.Register(nameof(CanEqualMinimum), typeof(bool), typeof(NumericRange), new PropertyMetadata(true, OnRangeChanged));

	/// <summary>
	/// 包含最大值
	/// </summary>
	public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(NumericRange), new PropertyMetadata(double.PositiveInfinity, OnRangeChanged));

	/// <summary>
	/// 允许包含最大值
	/// </summary>
	public static readonly DependencyProperty CanEqualMaximumProperty = DependencyProperty.Register(nameof(CanEqualMaximum), typeof(bool), typeof(NumericRange), new PropertyMetadata(true, OnRangeChanged));

	private string? rangeString;

	/// <summary>
	/// 范围改变时发生
	/// </summary>
	public event EventHandler? RangeChanged;

	private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var r = (NumericRange)d;
		// Clearing the cache here keeps ToString in step with the new bounds.
		r.rangeString = null;
		r.RangeChanged?.Invoke(d, EventArgs.Empty);
	}

	/// <summary>
	/// 包含最小值
	/// </summary>
	public double Minimum
	{
		get => (double)GetValue(MinimumProperty);
		set => SetValue(MinimumProperty, value);
	}

	/// <summary>
	/// 包含最大值
	/// </summary>
	public double Maximum
	{
		get => (double)GetValue(MaximumProperty);
		set => SetValue(MaximumProperty, value);
	}

	/// <summary>
	/// 允许包含最小值
	/// </summary>
	public bool CanEqualMinimum
	{
		get => (bool)GetValue(CanEqualMinimumProperty);
		set => SetValue(CanEqualMinimumProperty, value);
	}

	/// <summary>
	/// 允许包含最大值
	/// </summary>
	public bool CanEqualMaximum
	{
		get => (bool)GetValue(CanEqualMaximumProperty);
		set => SetValue(CanEqualMaximumProperty, value);
	}

	/// <summary>
	/// 判断是否在范围内
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public bool WithinRange(double value)
	{
		// Example: Minimum 0 inclusive and Maximum 10 exclusive gives true for 0 and 9.5 and false
		// for 10; NaN fails every comparison, so it is never within range.
		return (CanEqualMinimum ? Minimum <= value : Minimum < value) && (CanEqualMaximum ? value <= Maximum : value < Maximum);
	}

	/// <summary>
	/// 转换为字符串
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		if (rangeString != null)
		{
			return rangeString;
		}

		var sb = new StringBuilder();
		// An infinite bound always gets a round bracket, even when marked inclusive, and an
		// infinite maximum gets an explicit plus; e.g. Minimum 1 inclusive and Maximum 5 exclusive
		// give "[1, 5)", with numbers formatted in the current culture.
		sb.Append(CanEqualMinimum && !double.IsNegativeInfinity(Minimum) ? '[' : '(')
		  .Append(Minimum)
		  .Append(double.IsPositiveInfinity(Maximum) ? ", +" : ", ")
		  .Append(Maximum)
		  .Append(CanEqualMaximum && !double.IsPositiveInfinity(Maximum) ? ']' : ')');
		rangeString = sb.ToString();
		return rangeString;
	}

	/// <summary>
	/// 复制
	/// </summary>
	/// <returns></returns>
	protected override Freezable CreateInstanceCore()
	{
		// Freezable calls this to create the blank instance it fills when cloning.
		return new NumericRange();
	}
}
