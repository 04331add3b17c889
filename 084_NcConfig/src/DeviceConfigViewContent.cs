/*
 * Workbench view that hosts a PortConfig control and reports whether any port has unsaved edits.
 */
using System.Linq;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    public class DeviceConfigViewContent : AbstractViewContentWithoutFile
    {
        private PortConfig view;

        /// <summary>
        /// Creates the PortConfig on first access and reuses it afterwards.
        /// </summary>
        public override object Control { get { return view ?? (view = new PortConfig()); } }

        private bool isDirry = false;

        public DeviceConfigViewContent()
        {
            // Removing the handler before adding it keeps this instance subscribed only once to
            // the static PortPropertyChanged event. Dispose removes it so the static event stops
            // referencing the view.
            BitPort.PortPropertyChanged -= BitPort_PortPropertyChanged;
            BitPort.PortPropertyChanged += BitPort_PortPropertyChanged;
        }

        void BitPort_PortPropertyChanged(object sender, PortChangedArgs e)
        {
            CheckIsDirty();
            base.RaiseIsDirtyChanged();
        }

        public override void Load() { }

        public override void Dispose()
        {
            BitPort.PortPropertyChanged -= BitPort_PortPropertyChanged;
            base.Dispose();
        }

        public override void Save()
        {
            // Saves through the view model's static method, then recomputes the flag so the
            // workbench sees the new state.
            DeviceConfigViewModel.SavePortConfigInObject();
            CheckIsDirty();
            base.RaiseIsDirtyChanged();
        }

        public override bool IsDirty { get { return this.isDirry; } }

        public override bool IsReadOnly { get { return false; } }

        public override bool IsViewOnly { get { return false; } }

        private void CheckIsDirty()
        {
            // The flag is reset first, then set when at least one port of a controller in any
            // BusLinks link reports IsModified.
            this.isDirry = false;
            //获取所有端口 进行一一检查
            foreach (var item in DeviceConfigViewModel.BusLinks)
            {
                foreach (Controller controller1 in item.Value.Controllers)
                {
                    if (controller1.Ports.Where(port => port.IsModified).Count() > 0)
                    {
                        this.isDirry = true;
                    }
                }
            }
        }
    }
}
