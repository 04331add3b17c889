using System;
using System.Linq;
using System.Text;
using Obledex.IMotion.Data;
using Obledex.IMotion.Lib;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.BusServo;
using TestSupport;
using Xunit;

namespace NcTune.IMotion.Tests
{
    public class IMotionTests
    {
        static ServoServices Drive(ServoManager manager, int slaveId, string slaveName, string model, int axis)
        {
            var servo = manager.Add(new ServoServices(slaveId, slaveName, axis, "A" + axis));
            // the drive's name (0x1008) and product code (0x1018:02) as the runtime holds them: little-endian
            servo.SetObject(0x1008, 0, Encoding.ASCII.GetBytes(model), true);
            servo.SetObject(0x1018, 2, BitConverter.GetBytes(0x12345678u), true);
            return servo;
        }

        /// <summary>
        /// Choose a drive: PhoenixAdapter scans #Servos, keeps the WSD_M2/M3/M4_EC drives that are present, and reads each
        /// one's identity through PhoenixTransmitter (SDO bridge, byte order reversed; opened before it sends).
        /// </summary>
        [Fact]
        public void DriveListHoldsTheSupportedDrivesReadOverTheReversingSdoBridge()
        {
            // the program's drives (#Servos), with three drive stand-ins on the bus
            ProgramRuntime.Start(null, "Servos");
            var manager = (ServoManager)Phoenix.GetObject("#Servos");
            var m3 = Drive(manager, 1001, "WSD_M3_EC", "WSDM30808BE", 0);
            Drive(manager, 1002, "OTHER_EC", "OTHER", 1);
            Drive(manager, 1003, "WSD_M2_EC", "WSDM20808BE", 2).IsServoLost = true;

            var adapterType = typeof(IResult).Assembly.GetType("NcTune.IMotion.PhoenixAdapter");
            var adapter = (Adapter)adapterType.GetField("Instance").GetValue(null);
            var infos = adapter.GetDeviceInfos();

            var info = Assert.Single(infos);
            Assert.Equal("WSDM30808BE", info.OriginalModel);
            // 78 56 34 12 on the drive arrives as 12 34 56 78, which the suite reads big-endian
            Assert.Equal(0x12345678u, info.ProductCode);
            Assert.True(info.Channel.Transmitter.IsOpen);
            // Open wrote its two buffers (0x3300/0x3302) to the drive
            Assert.Equal(0xF0, m3.GetObject(0x3300, 1).Length);
            Assert.NotNull(m3.GetObject(0x3302, 1));

            // a write goes to the drive reversed; a read-only object is refused
            Assert.True(info.Channel.WriteUInt32(0x6081, 0, 0x01020304));
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, m3.GetObject(0x6081, 0));
            Assert.False(info.Channel.WriteUInt32(0x1018, 2, 1));
            Assert.Contains(LogHelper.Lines, l => l.Contains("WriteSdo|0x1018"));
        }
    }
}
