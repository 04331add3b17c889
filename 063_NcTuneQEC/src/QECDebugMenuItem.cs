/*
 * Menu command that brings the debug pad to the front. It follows the current channel through
 * ChannelManager's change event. It is enabled only when MCC reports a non-zero controller type
 * and a channel is present, and it never shows as checked.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcTune.Delegate;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;

namespace NcTune.QEC
{
    public class QECDebugMenuItem : AbstractCheckableMenuCommand
    {
        private Channel channel;

        public QECDebugMenuItem()
        {
            // Takes the channel present at creation; later channels arrive through
            // OnChannelChanged.
            channel = ChannelManager.CurrentChannel;
            ChannelManager.CurrentChannelChanged += new System.EventHandler<ChannelChangedEventArgs>(OnChannelChanged);
        }

        private void OnChannelChanged(object o, ChannelChangedEventArgs e)
        {
            channel = e.NewChannel;
        }

        public override bool IsChecked
        {
            get
            {
                return false;
            }
        }

        public override bool IsEnabled
        {
            get
            {
                if (MCC.Instance.ControllerType == 0)
                {
                    return false;
                }

                if (channel == null)
                {
                    return false;
                }

                return true;
            }
        }

        public override void Run()
        {
            // Every pad registered under this class name is brought to the front. If none is
            // registered, nothing happens.
            foreach (PadDescriptor padDescriptor in SD.Workbench.PadContentCollection)
            {
                if (padDescriptor.Class == "NcTune.QEC.QECDebugPad")
                {
                    padDescriptor.BringPadToFront();
                }
            }
        }
    }
}
