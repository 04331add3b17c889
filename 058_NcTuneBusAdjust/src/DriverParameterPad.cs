using ICSharpCode.SharpDevelop.Workbench;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// The workbench pad of the drive parameter table (the view model checks for active content of this name). The view
    /// is built once, on the runtime's drives and channels.
    /// </summary>
    public class DriverParameterPad : AbstractPadContent
    {
        private DriverParameterView view;

        public override object Control
        {
            get
            {
                if (view == null)
                {
                    view = new DriverParameterView(ServoManager.Instance, NcTune.Delegate.ChannelManager.Channels);
                }
                return view;
            }
        }

        public override void Dispose()
        {
            view?.Dispose();
            view = null;
        }
    }
}
