/*
 * Contract for turning tick values into WPF elements shown as axis labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace NcTune.Chart
{
    public interface ILabelProvider
    {
        FrameworkElement[] GetLabels(double[] ticks);
    }
}
