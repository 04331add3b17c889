/*
 * Maps a flag to WPF visibility: an int shows when nonzero and a bool when true, so 0 gives
 * Collapsed, while a value of any other type stays Visible. ConvertBack maps Visible to true and
 * anything else to false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Resources;

namespace Machine
{
	[ValueConversion(typeof(object), typeof(double))]
	public class IsShowCalibrationConvert : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Type type = value.GetType ();
			bool isShow = true;
			if (type == typeof(int))
			{
				isShow = (int)value != 0;
			}
			else if (type == typeof(bool))
			{
				isShow = (bool)value;
			}

			if (isShow)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
		
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((Visibility)value == Visibility.Visible)
			{
				return true;
			}
			return false;
		}
	}
}
