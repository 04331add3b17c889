using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Obledex.Phoenix.Framework;

namespace MatrixControl
{
    /// <summary>
    /// Shows an enum member by its [Description] text (SolidWood.TechnicType, Linetype, Transparency,
    /// Lineweight); a "${LS:key, fallback}" text is expanded through StringParser like the layer names.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum)
                return ConvertToDescriptionString((Enum)value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The member's Description text, parsed; the member name when it has none.
        /// </summary>
        public static string ConvertToDescriptionString(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                    return StringParser.Parse(attributes[0].Description);
            }
            return value.ToString();
        }
    }
}
