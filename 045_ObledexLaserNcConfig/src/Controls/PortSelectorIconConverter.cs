using System.Windows;
using System.Windows.Media;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// The port-type icon of a PortSelector, drawn: a round mark for bit ports, a square one for analog
    /// and PWM ports; green for inputs, orange for outputs, grey when disabled.
    /// </summary>
    public static class PortSelectorIconConverter
    {
        public static ImageSource GetImageByPortTypes(PortTypes portType, bool isDisabled)
        {
            Brush brush = isDisabled ? Brushes.Gray
                : portType.HasFlag(PortTypes.InputPort) ? Brushes.SeaGreen
                : portType.HasFlag(PortTypes.OutputPort) ? Brushes.DarkOrange
                : Brushes.SteelBlue;
            Geometry geometry = portType.HasFlag(PortTypes.AnalogPort) || portType.HasFlag(PortTypes.PWMPort)
                ? new RectangleGeometry(new Rect(1, 1, 14, 14))
                : new EllipseGeometry(new Point(8, 8), 7, 7);
            var image = new DrawingImage(new GeometryDrawing(brush, null, geometry));
            image.Freeze();
            return image;
        }
    }
}
