/*
 * Re-runs the control's machining-type update each time a channel raises a state-change event.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl;
using Obledex.Phoenix.MotionControl.Channel;
using System.Windows.Controls;

namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {

        private void Channel_StateChanged(object sender, ChannelStateChangedEventArgs e)
        {
            // Neither the sender nor the event arguments are read, so any state change triggers
            // the same update.
            UpdateMachiningType();
        }

    }
}
