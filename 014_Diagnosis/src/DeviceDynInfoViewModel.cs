/*
 * Builds one DynInfo entry for each address bus link and one for each controller on that bus, then
 * refreshes every entry on each tick of the shared GeneralTimer while AddTimerTick's handler is
 * attached. CBIsChecked reads and writes the device's DynInfoSwitch object directly.
 * UpdateCheckBox saves the switch and forces it off when the view is hidden, restores it when
 * shown, and raises PropertyChanged so the binding rereads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Diagnosis.Util;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;

namespace Diagnosis
{
    public class DeviceDynInfoViewModel : INotifyPropertyChanged, IDisposable
    {
        public ObservableCollection<DynInfo> DynInfos { get; set; } = new ObservableCollection<DynInfo>(); // 所有设备的动态详细信息

        /// <summary>
        /// Switch value saved on hide; it starts false, so showing before any hide turns the switch
        /// off.
        /// </summary>
        private bool lastSwtichState = false;
        private bool _isDisposed = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceDynInfoViewModel()
        {

            // The first adapter controller's type name prefixes each link entry, giving e.g.
            // "<type>-LINK0", "<type>-LINK1".
            string type = (Phoenix.GetObject("#Device0.Adapter.AddressAdapterBus.Controllers[0]") as Controller).TypeName;
            PhoenixBus[] buses = Phoenix.GetObject("#Device0.Adapter.AddressBuses") as PhoenixBus[];
            var controllerTypes = new Dictionary<string, int>();

            for (int i = 0; i < buses.Length; i++)
            {
                // Only link entries receive the bus index.
                DynInfos.Add(new DynInfo(type + string.Format("-LINK{0}", i), i));
                foreach (var ctrl in buses[i].Controllers)
                {
                    // Repeated type names are numbered: the first stays bare with count 0, the
                    // second becomes "_1", the third "_2".
                    if (controllerTypes.ContainsKey(ctrl.TypeName))
                    {
                        controllerTypes[ctrl.TypeName]++;
                        DynInfos.Add(new DynInfo(ctrl.TypeName + string.Format("_{0}", controllerTypes[ctrl.TypeName])));
                    }
                    else
                    {
                        controllerTypes.Add(ctrl.TypeName, 0);
                        DynInfos.Add(new DynInfo(ctrl.TypeName));
                    }
                }

            }

        }

        #region CheckBox
        public bool CBIsChecked
        {
            get
            {
                return (bool)Phoenix.GetObject("#Device0.Adapter.DynInfoSwitch");
            }
            set
            {
                Phoenix.SetObject("#Device0.Adapter.DynInfoSwitch", value);
            }
        }
        #endregion

        #region 定时器
        public void AddTimerTick()
        {
            // Each call attaches another handler, so calling twice updates twice per tick.
            GeneralTimer.Instance.Tick += UpdateDevInfo;
        }

        public void DeleteTimerTick()
        {
            GeneralTimer.Instance.Tick -= UpdateDevInfo;
        }

        private void UpdateDevInfo(object sender, EventArgs e)
        {
            foreach (var dev in DynInfos)
            {
                dev.Update();
            }
        }

        #endregion

        public void UpdateCheckBox(bool isShowed)
        {
            if (isShowed)
            {
                Phoenix.SetObject("#Device0.Adapter.DynInfoSwitch", lastSwtichState);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CBIsChecked"));
            }
            else
            {
                // Read before forcing false, or the saved value would always be false.
                lastSwtichState = CBIsChecked;
                Phoenix.SetObject("#Device0.Adapter.DynInfoSwitch", false);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CBIsChecked"));
            }

        }

        #region implement IDisposable interface

        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            // Only sets the flag; the timer handler is removed solely by DeleteTimerTick.
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
