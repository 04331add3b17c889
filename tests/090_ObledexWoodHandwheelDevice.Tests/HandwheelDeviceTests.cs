using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Wood.HandwheelDevice;
using Xunit;

namespace HandwheelDeviceTests
{
    /// <summary>The handwheel device joined to the runtime stand-in as Bootstrapper.cfg configures it.</summary>
    public class HandwheelDeviceTests : IDisposable
    {
        /// <summary>
        /// A bootstrap directory per test, removed in Dispose.
        /// </summary>
        readonly string boot = Path.Combine(Path.GetTempPath(), "090tests_" + Guid.NewGuid().ToString("N"));
        readonly Runtime runtime;

        public HandwheelDeviceTests()
        {
            Directory.CreateDirectory(Path.Combine(boot, "ActiveConfig", "Pmts"));
            // Loads the handwheel mod from the test output directory, by assembly path and type
            // name.
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"HandwheelDevice\" Assembly=\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObledexWoodHandwheelDevice.dll") + "\" Type=\"Obledex.Wood.HandwheelDevice.HandwheelDeviceEx\" />" +
                "</Mods></Bootstrapper>");
            // The runtime is rebuilt from this directory's bootstrap file.
            runtime = Runtime.Reset(boot);
        }

        public void Dispose()
        {
            // The device's thread stops before the runtime is reset. Deletion errors from files
            // still held are ignored.
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        [Fact]
        public unsafe void EachTickWritesTheAxisAndRatioToTheirAddresses()
        {
            // the saved parameters select binary axis codes
            File.WriteAllText(Path.Combine(boot, "ActiveConfig", "Pmts", "HandwheelDeviceParam.pmtx"),
                "<Parameters Name=\"HandwheelDeviceParam\"><IsBinaryAxisSelection>true</IsBinaryAxisSelection></Parameters>");
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();
            var device = (HandwheelDeviceEx)Phoenix.GetObject("Phoenix.G.HandwheelDevice");
            Assert.IsType<HandwheelDeviceParam>(Phoenix.GetObject("Phoenix.G.HandwheelDeviceParam"));

            device.AxisNo = 3;
            device.Ratio = 2;
            // Raw addresses the device writes on each tick, read here as it writes them.
            int* axis = (int*)device.AxisNoAddress;
            int* ratio = (int*)device.RatioAddress;
            var sw = Stopwatch.StartNew();
            // Polls for up to 3 seconds for a tick to publish both values.
            while ((*axis != 4 || *ratio != 2) && sw.ElapsedMilliseconds < 3000)
                Thread.Sleep(2);
            Assert.Equal(4, *axis);   // axis 3 as bit 2
            Assert.Equal(2, *ratio);  // ratio as it is
        }

        [Fact]
        public void ParametersAreSavedAndLoadedBack()
        {
            var param = new HandwheelDeviceParam { IsBinaryMagnification = true };
            // Setting Save writes the file, and fresh instances load it back. The flag that was
            // not set stays false.
            param.Save = true;
            Assert.True(new HandwheelDeviceParam().IsBinaryMagnification);
            Assert.False(new HandwheelDeviceParam().IsBinaryAxisSelection);
        }
    }
}
