using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;


namespace Obledex.Laser.NcConfig.Controls;

/// <summary>
/// 字符串和<see cref="NumericRange"/>转换器
/// </summary>
public class NumericRangeConverter : TypeConverter
{
	/// <summary>
	/// 转换为<see cref="NumericRange"/>时，分隔符
	/// </summary>
	private const string SplitChars = "~，;, ";

	/// <summary>
	/// 查找<see cref="SplitChars"/>中的第一个出现并返回索引
	/// </summary>
	/// <param name="source"></param>
	/// <returns></returns>
	private int IndexOfSplitChar(string source)
	{
		// Separators are tried in list order, not by position: in "[1,2~3]" the '~' wins even
		// though ',' comes first.
		foreach (char c in SplitChars)
		{
			var index = source.IndexOf(c);
			if (index >= 0)
			{
				return index;
			}
		}

		return -1;
	}

	/// <summary>
	/// 能否转换为<see cref="NumericRange"/>
	/// </summary>
	/// <param name="typeDescriptorContext"></param>
	/// <param name="sourceType"></param>
	/// <returns></returns>
	public override bool CanConvertFrom(ITypeDescriptorContext? typeDescriptorContext, Type sourceType)
	{
		return Type.GetTypeCode(sourceType) == TypeCode.String;
	}

	/// <summary>
	/// 能否转换为目标类型
	/// </summary>
	/// <param name="typeDescriptorContext"></param>
	/// <param name="destinationType"></param>
	/// <returns></returns>
	public override bool CanConvertTo(ITypeDescriptorContext? typeDescriptorContext, Type? destinationType)
	{
		return destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string);
	}

	/// <summary>
	/// 转换为<see cref="NumericRange"/>
	/// </summary>
	/// <param name="typeDescriptorContext"></param>
	/// <param name="cultureInfo"></param>
	/// <param name="source"></param>
	/// <returns></returns>
	public override object ConvertFrom(ITypeDescriptorContext? typeDescriptorContext, CultureInfo? cultureInfo, object? source)
	{
		// Non-string input gives the shared frozen Universe, not a new instance.
		if (source is not string rangeString)
		{
			return NumericRange.Universe;
		}

		rangeString = rangeString.Trim();
		var index = IndexOfSplitChar(rangeString);
		// Text is read as bracket, minimum, separator, maximum, bracket: "(0~10]" gives 0
		// excluded, 10 included. Any first or last character other than '[' or ']' counts as
		// exclusive.
		var minString = rangeString.Substring(1, index - 1).Trim();
		// An empty side means unbounded, so "[~5]" has no lower limit.
		var maxString = rangeString.Substring(index + 1, rangeString.Length - index - 2).Trim();
		var range = new NumericRange
		{
			CanEqualMinimum = rangeString[0] == '[',
			CanEqualMaximum = rangeString[rangeString.Length - 1] == ']',
			Minimum = string.IsNullOrWhiteSpace(minString) ? double.NegativeInfinity : double.Parse(minString),
			Maximum = string.IsNullOrWhiteSpace(maxString) ? double.PositiveInfinity : double.Parse(maxString)
		};
		return range;
	}

	/// <summary>
	/// 转换为字符串
	/// </summary>
	/// <param name="typeDescriptorContext"></param>
	/// <param name="cultureInfo"></param>
	/// <param name="value"></param>
	/// <param name="destinationType"></param>
	/// <returns></returns>
	public override object? ConvertTo(ITypeDescriptorContext? typeDescriptorContext, CultureInfo? cultureInfo, object? value, Type? destinationType)
	{
		if (value is NumericRange range)
		{
			return range.ToString();
		}

		return null;
	}
}
