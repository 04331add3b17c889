/*
 * Maps an integer binding value to a new SolidColorBrush. The values 0 and 1 each get their own
 * fixed colour, and any other number falls through to a third. ConvertBack returns the value
 * untouched.
 */
using System;
using System.Windows.Data;

namespace MatrixControl
{
    [ValueConversion(typeof(int), typeof(System.Windows.Media.Brush))]
    public class IntToBrushConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ToInt32 also accepts strings and other numeric types, so "1" selects case 1, while
            // null converts to 0 and gets the first brush.
            int temp = System.Convert.ToInt32(value);
            switch (temp)
            {
                case 0:
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 153, 255));
                    }

                case 1:
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(96, 96, 96));
                    }

                default:
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            value.ToString();
            return value;
        }
    }
}
