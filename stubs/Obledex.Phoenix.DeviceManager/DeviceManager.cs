// Stand-in for Obledex.Phoenix.DeviceManager's opening of the motion device (controller runtime, not available): the boards
// that Connection.cfg lays out on the buses are put on the board device stand-in (012's driver memory), the buses are made
// as the host makes them and their controllers drive the axes and take firmware updates; the device and the boards' bit ports
// are registered in the object tree (#Device0, #BitPortManager); Dispose closes them.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.DeviceManager
{
    public partial class DeviceManager : IDisposable
    {
        readonly Obledex.MotionControl.Device motionDevice = new Obledex.MotionControl.Device();
        readonly Adapter adapter;

        /// <summary>Opens the device with the buses of Connection.cfg (the OEM file, else the default one, else the one beside
        /// the program): &lt;Connection&gt;&lt;Bus&gt;&lt;Controller Type="LD22E-04"/&gt;&lt;/Bus&gt;...; bus i is
        /// "Device0.Adapter.Bus&lt;i&gt;". Without the file no board is found and the program goes on without controllers.
        /// The device is registered as #Device0, the boards' bit ports as #BitPortManager (mapped by the machine's IOMap.cfg).</summary>
        public DeviceManager()
        {
            adapter = new Adapter(motionDevice);
            var setting = Runtime.Instance.Setting;
            var file = new[] { setting.OEMConfigDir, setting.DefaultConfigDir, setting.BootDir }.Select(d => Path.Combine(d, "Connection.cfg")).FirstOrDefault(File.Exists);
            var buses = file == null ? new XElement[0] : XElement.Load(file).Elements("Bus").ToArray();
            for (int i = 0; i < buses.Length; i++)
            {
                var name = "Device0.Adapter.Bus" + i;
                motionDevice.AddBus(name, (byte)i, buses[i].Elements("Controller").Select(c => (string)c.Attribute("Type")).ToArray());
                AxesCtrls.AddRange(new PhoenixBus(adapter, name).Controllers);
            }
            ControllerApp.ManualFirmwareUpdate.Instance.Attach(AxesCtrls);
            G.AddObject("Device0", motionDevice);
            G.AddObject("BitPortManager", new BitPortManager(AxesCtrls, new[] { setting.DefaultConfigDir, setting.OEMConfigDir, setting.ActiveConfigDir }.Select(d => Path.Combine(d, "IOMap.cfg")).ToArray()));
        }

        /// <summary>Takes the device and its ports out of the object tree and closes the controllers, the buses and the device.</summary>
        public void Dispose()
        {
            G.RemoveObject("BitPortManager");
            G.RemoveObject("Device0");
            AxesCtrls.ForEach(c => c.Dispose());
            AxesCtrls.Clear();
            ControllerApp.ManualFirmwareUpdate.Instance.Attach(AxesCtrls);
            adapter.Dispose();
            motionDevice.Dispose();
        }
    }
}
