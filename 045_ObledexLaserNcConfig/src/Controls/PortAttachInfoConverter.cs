using System;
using System.Globalization;
using System.Windows.Data;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// The shared attach info (AttachInfoManager) of the physical port path bound in; the parameter is
    /// the port type ("InputBitPort" or "OutputBitPort"). Used by PortSelector's attach info popups.
    /// </summary>
    public class PortAttachInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gPath = value as string;
            if (string.IsNullOrWhiteSpace(gPath))
            {
                return null;
            }
            var portType = parameter is PortTypes t ? t : (PortTypes)Enum.Parse(typeof(PortTypes), parameter?.ToString() ?? nameof(PortTypes.Any));
            return AttachInfoManager.GetAttachInfo(gPath, portType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
