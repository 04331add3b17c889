using System;
using System.Linq;
using System.Text;
using Obledex.MotionControl;
using Obledex.Phoenix.LogService;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void Bus_creates_its_controllers_with_their_apps_and_updates_dispatch_to_them()
        {
            // Controller info slot 0 is written before the bus exists, so the ConfigEXIOaddr app
            // finds slave address 3 when the controller is made.
            using (var b = new Bench(true, "Device0.Adapter.Bus0", d => d.ControllerInfoCFG[0] = new ControllerInfo { ExioCtrl = { new ExioInfo { SlaveAddr = 3 } } }, "Unknown"))
            {
                var c = b.Bus.Controllers.Single();
                Assert.Equal(typeof(Controller), c.GetType());
                Assert.Equal("Unknown", c.TypeName);
                foreach (var app in new[] { "ServoMonitor", "Trace", "FirmWareupdate", "ConfigEXIOaddr" })
                    Assert.NotNull(c.GetApp(app));
                // ConfigEXIOaddr sent the configured address to the board
                Assert.True(Bench.WaitFor(() => b.Sim(0).ExioAddrs.SequenceEqual(new[] { 3 })));

                // a monitor record and a trace written by the board reach their apps through Update
                b.Sim(0).PushMonitor((byte)MONITOR_SLOT.SCAN, 2, 1234);
                b.Sim(0).Trace("hello from board");
                var monitor = (ServoMonitor)c.GetApp("ServoMonitor");
                // The record reaches the app some time after the push, so the test polls instead
                // of reading once.
                Assert.True(Bench.WaitFor(() => monitor.GetLastData(2, MONITOR_SLOT.SCAN) == 1234));
                Assert.True(Bench.WaitFor(() => Log.RecentItems.Any(i => i.Text.Contains("hello from board"))));

                // Add keeps the first app of a name; Remove takes it away
                var first = c.GetApp("FirmWareupdate");
                c.Add(new FirmWareUpdate(c));
                Assert.Same(first, c.GetApp("FirmWareupdate"));
                c.Remove("FirmWareupdate");
                Assert.Null(c.GetApp("FirmWareupdate"));
            }
        }

        [Fact]
        public unsafe void Status_reads_the_controller_block_and_position_error_goes_through_the_driver()
        {
            using (var b = new Bench(true, "Device0.Adapter.Bus0", null, "Unknown"))
            {
                var c = b.Bus.Controllers[0];
                var sim = b.Sim(0);
                sim.SetFirmware(2, 7, 13);
                sim.ErrorCode = 0x4245;
                sim.Block->ControllerDynInfo.nErrorCount = 4;
                sim.SetInputBit(1, true);
                Assert.True(c.Online);
                Assert.True(c.IsConnected);
                Assert.False(c.NextConnected);
                Assert.Equal("EB", c.ErrorString);
                Assert.Equal(7, c.FirmwareMinorVersion);
                Assert.Contains("ErrorCount=4", c.GetDynInfoStr());
                // IsConnected follows Online with no wait and no Update in between.
                sim.Online = false;
                Assert.False(c.IsConnected);

                c.ConfigureErrorDetect(new ErrorDetect { SteadyError = 50, DynError = 200 }, 1);
                Assert.Equal(200, sim.GetErrorDetect(1).DynError);
                sim.SetPositionErrorStatus(1, 3);
                Assert.Equal(3, c.GetPErrStatus(1));
                c.SetPErrEnable(1, true);
                Assert.True(sim.GetPositionErrorEnable(1));
                // NumofAxis is one past the last axis, so asking for it must throw.
                Assert.Throws<Exception>(() => c.GetPErrStatus(c.NumofAxis));
            }
        }

        [Fact]
        public void Registration_on_the_stand_in_refuses_codes_and_a_limited_board_expires()
        {
            using (var b = new Bench())
            {
                var reg = new RegisterInfo(b.Device, "Device0.Adapter", "EX52A");
                Assert.StartsWith("CYVETIA-EX52A-", reg.DeviceNo);
                Assert.EndsWith("-001", reg.DeviceNo);
                Assert.False(reg.IsLimited);
                Assert.False(reg.Register("ABCDE-FGHIJ"));
                Assert.Equal(0x1300u, reg.RegResult);
                Assert.Null(reg.Authenticator);

                // a board limited to 5 hours: the remaining time comes from the driver, which has none here
                b.Device.BoardInfo.nRegRemainInfo = 5;
                var expired = false;
                var limited = new RegisterInfo(b.Device, "Device0.Adapter", "EX52A");
                limited.ExpiredEvent += (s, e) => expired = true;
                Assert.True(limited.IsLimited);
                Assert.True(Bench.WaitFor(() => limited.IsExpired));
                // The limited instance is disposed while the device it reads is still alive.
                limited.Dispose();

                // with a self-test text the authenticator is encrypted with the placeholder public key, which fails
                b.Device.SelfTest = "DC-1234.";
                // Any exception type is accepted here.
                Assert.ThrowsAny<Exception>(() => new RegisterInfo(b.Device, "Device0.Adapter", "EX52A"));
            }
        }

        [Fact]
        public unsafe void Packets_round_trip_and_the_compact_out_map_expands_marked_bytes()
        {
            var raw = new byte[] { 0x00, 0x7f, 0xa5, 0xff };
            var encoded = CPacket.EncodePacket(raw);
            // Each byte becomes two ASCII characters, so 4 bytes give 8 characters, and decoding
            // gives the same bytes back.
            Assert.Equal("007?:5??", Encoding.ASCII.GetString(encoded));
            Assert.Equal(raw, CPacket.DecodePacket(encoded));
            var packet = new CPacket();
            packet.CreateStr(6, 0x0013, new byte[] { 1 });
            Assert.Equal("06130001", packet.GetStr());

            // The trailing 0 ends the text read through the pointer.
            var cipher = new sbyte[] { (sbyte)'2', (sbyte)'.', (sbyte)'#', 0 };
            var src = new byte[] { 9, 5, 8 };
            // This holds 3 bytes for the copy of src plus 8 for the expanded marks. The write is
            // unmanaged, so a shorter array would be overrun.
            var dst = new byte[3 + 8];
            fixed (sbyte* pc = cipher) fixed (byte* ps = src) fixed (byte* pd = dst)
                Controller.WriteCompactOutMap(pc, pd, ps);
            Assert.Equal(new byte[] { 9, 5, 8, 1, 0, 1, 0, 0, 0, 0, 0 }, dst);
        }
    }
}
