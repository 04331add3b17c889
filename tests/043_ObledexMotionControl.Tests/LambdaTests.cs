using System;
using System.IO;
using System.Linq;
using Device.Applications;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class FakeServo
    {
        public string ServoModel { get; set; }
        public FakeComm Comm { get; set; }
    }

    public class FakeComm
    {
        public int SlaveId { get; set; }
    }

    /// <summary>
    /// Registered as Phoenix.G.Servos in the slave test. It offers a count and an indexer over
    /// Items.
    /// </summary>
    public class FakeServos
    {
        public FakeServo[] Items { get; set; }
        public int ServicesCount { get { return Items.Length; } }
        public FakeServo this[int i] { get { return Items[i]; } }
    }

    /// <summary>A bus with an LD22E-04 and an EX52A started in a program whose board assemblies are not loaded yet.</summary>
    public class FreshStart : MarshalByRefObject
    {
        /// <summary>
        /// Runs in its own domain. loaded is read before the bench, so it shows the Lambda assembly
        /// was not loaded yet.
        /// </summary>
        public string[] Run()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Lambda");
            using (var b = new Bench("LD22E-04", "EX52A"))
            {
                var holdTime = b.Bus.Controllers[0].GetApp("HoldTime") as HoldTime;
                // Sets a hold time and waits for a package whose bytes 2-3 carry the HOLD_TIME
                // command. Reading AppPackages under its lock keeps it steady while the simulator
                // adds to it.
                var sent = holdTime != null && holdTime.Set(new[] { new HoldTime.HoldConfig { Index = 1, HoldTimeValue = 0.5 } })
                    && Bench.WaitFor(() => { lock (b.Sim(0).AppPackages) return b.Sim(0).AppPackages.Any(p => BitConverter.ToUInt16(p, 2) == (ushort)CMD_APPINFO.HOLD_TIME); });
                return new[] { loaded.ToString(), b.Bus.Controllers[0].GetType().FullName, b.Bus.Controllers[1].GetType().FullName, sent.ToString() };
            }
        }
    }

    public class LambdaTests
    {
        static Bench NewBench(string type, Action<Device> setup = null)
        {
            return new Bench(false, "Device0.Adapter.Bus0", setup, type);
        }

        [Fact]
        public void Bus_started_with_only_the_program_files_beside_it_gets_its_board_classes()
        {
            // A new domain over the same base directory sees only the files beside the program. It
            // is unloaded in finally.
            var domain = AppDomain.CreateDomain("NcStudio", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var start = (FreshStart)domain.CreateInstanceAndUnwrap(typeof(FreshStart).Assembly.FullName, typeof(FreshStart).FullName);
                // "False" proves the board classes were found without being loaded beforehand.
                Assert.Equal(new[] { "False", "Obledex.MotionControl.LD22E_04", "Obledex.MotionControl.EX52A", "True" }, start.Run());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public unsafe void Lambda_controller_is_a_bus_controller_with_its_apps()
        {
            using (var b = NewBench("LD21E-04"))
            {
                var lambda = Assert.IsType<LD21E_04>(b.Bus.Controllers[0]);
                // The controller count is read through a pointer, hence the unsafe method.
                Assert.Equal(1, *b.Device.numOfBusController);
                foreach (var name in new[] { "HoldTime", "FlyCutDiagnosis", "PortConfig", "SDO", "ServoMonitor" })
                    Assert.NotNull(lambda.GetApp(name));
                Assert.NotNull(lambda.Foe);

                Assert.True(lambda.HoldTime.Set(new[] { new HoldTime.HoldConfig { Index = 3, HoldTimeValue = 0.25 } }));
                // Bytes 2-3 (20, 0) hold the command, where FreshStart reads it. The last header
                // byte is index 3, followed by 0.25 as a 4-byte float.
                var expected = new byte[] { 6, 9, 20, 0, 1, 3 }.Concat(BitConverter.GetBytes(0.25f)).ToArray();
                Assert.True(Bench.WaitFor(() => b.Sim(0).AppPackages.Any(p => p.SequenceEqual(expected))));

                var flyCut = lambda.FlyCutDiagnosis;
                Assert.NotEqual(IntPtr.Zero, flyCut.FlyCutDiagnosisFifo);
                Assert.True(flyCut.Configure(new byte[] { 0, 1 }));
                Assert.True(flyCut.TryStartDiagnose());
                Assert.True(Bench.WaitFor(() => flyCut.DiagnosisState == FlyCutDiagnosis.DIAGNOSIS_STEP.STARTED));
                // A second start while one is running is refused.
                Assert.False(flyCut.TryStartDiagnose());
                Assert.True(flyCut.TryStopDiagnose());
                Assert.True(Bench.WaitFor(() => flyCut.DiagnosisState == FlyCutDiagnosis.DIAGNOSIS_STEP.IDLE));
            }
        }

        [Fact]
        public void Slaves_enumerate_with_their_identity_read_by_sdo()
        {
            // The entry at address 0 yields no slave in the result; only 5 comes from this list.
            Action<Device> setup = d => d.ControllerInfoCFG[0] = new ControllerInfo
            {
                ExioCtrl = { new ExioInfo { SlaveAddr = 5 }, new ExioInfo { SlaveAddr = 0 } }
            };
            using (var b = NewBench("LD22E-04", setup))
            {
                var exio = new SimSlave();
                // CiA 301 objects: 0x1018 sub 1 is the vendor id, sub 2 the product code, 0x1009
                // the hardware version, and 0x1008 the device name. The software version (0x100A)
                // is not set, so it reads as null.
                exio.SetObject(0x1018, 1, BitConverter.GetBytes(0x0000abcd));
                exio.SetObject(0x1018, 2, BitConverter.GetBytes(0x52));
                exio.SetObject(0x1009, 0, new byte[] { (byte)'H', (byte)'1' });
                exio.SetObject(0x1008, 0, System.Text.Encoding.ASCII.GetBytes("EXIO-16"));
                b.Sim(0).Slaves[5] = exio;
                // The servo at slave 2 takes its DeviceInfo from the model. Its vendor id stays 0
                // because it is not read over SDO.
                Obledex.Phoenix.Framework.Phoenix.SetObject("Phoenix.G.Servos", new FakeServos
                {
                    Items = new[] { new FakeServo { ServoModel = "WSD-A", Comm = new FakeComm { SlaveId = 2 } } }
                });

                var slaves = b.Bus.Controllers[0].EnumAllSlaves().ToList();

                // Servos and EXIO boards come out merged and ordered by address.
                Assert.Equal(new[] { 2, 5 }, slaves.Select(s => s.SlaveAddr));
                Assert.Equal("WSD-A", slaves[0].DeviceInfo);
                Assert.Equal(0, slaves[0].VendorId);
                Assert.Equal(0xabcd, slaves[1].VendorId);
                Assert.Equal(0x52, slaves[1].ProductCode);
                Assert.Equal("H1", slaves[1].HardwareVersion);
                Assert.Null(slaves[1].SoftwareVersion);
                Assert.Equal("EXIO-16", slaves[1].DeviceInfo);
            }
        }

        [Fact]
        public void Firmware_file_is_written_to_the_slave_over_foe()
        {
            using (var b = NewBench("LD22E-04"))
            {
                var sim = b.Sim(0);
                sim.Slaves[7] = new SimSlave { FoePassword = 99 };
                var foe = ((LD22E_04)b.Bus.Controllers[0]).Foe;
                // The byte cast wraps at 256, so the content repeats 0-255.
                var file = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();

                Assert.Equal(Foe.FoeErrCode.Ok, foe.Write(7, 99, new MemoryStream(file), "fw.bin"));
                Assert.Equal(file, sim.Slaves[7].Files["fw.bin"]);
                Assert.Equal(5u, foe.GetStatus().CntOfPhonixFeedback);

                // A wrong password is refused before any data is sent.
                Assert.Equal(Foe.FoeErrCode.WrongPassword, foe.Write(7, 1, new MemoryStream(file), "x.bin"));
                // Slave 8 does not exist, so the link fails to start and the status records why.
                Assert.Equal(Foe.FoeErrCode.ErrWhenDataLinkStart, foe.Write(8, 99, new MemoryStream(file), "x.bin"));
                Assert.Equal(Controller_App_FOE_Libs.DataLinkErrCode.SLAVE_NOT_EXIST_ERR, foe.GetStatus().LastDataLinkError);
                // Cancel with no transfer running still returns Ok.
                Assert.Equal(Foe.FoeErrCode.Ok, foe.Cancel());
            }
        }
    }
}
