using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// Lets XAML give PortSelector.PortSource as port types: "InputBitPort" or
    /// "InputBitPort, OuterInputAnalogPort" gives the physical ports of those types.
    /// </summary>
    public class PortSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // Comma, semicolon or space separate names, and case is ignored. An unknown name
                // makes Enum.Parse throw ArgumentException.
                var types = text.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(t => (PortTypes)Enum.Parse(typeof(PortTypes), t.Trim(), true))
                    .ToList();
                // Empty or blank text means PortTypes.Any.
                return PortSourceManager.GetPortSource(types.Count == 0 ? new[] { PortTypes.Any } : types.ToArray()).ToList();
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
