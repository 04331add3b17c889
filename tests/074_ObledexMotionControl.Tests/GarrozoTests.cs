using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class GarrozoTests
    {
        [Fact]
        public void Signed_and_unsigned_channels_of_1_2_and_4_bytes()
        {
            using (var b = new Bench("Garrozo"))
            {
                var board = Assert.IsType<Garrozo>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                sim.WriteInput(8, BitConverter.GetBytes((ushort)60000));
                // The same byte 0xfd reads as -3 where signed (In04, byte 11) and as 253 where
                // unsigned (In08, byte 15).
                sim.WriteInput(11, new byte[] { 0xfd });
                sim.WriteInput(15, new byte[] { 0xfd });
                Assert.Equal(60000u, board.In02);
                Assert.Equal(-3, board.In04);
                Assert.Equal(253u, board.In08);
                board.Out04 = -2;
                board.Out02 = 65535;
                // Bytes 2 and 3 hold Out02 = 65535, byte 4 is 0, and byte 5 holds Out04 = -2.
                Assert.Equal(new byte[] { 0xff, 0xff, 0, 0xfe }, sim.ReadOutput(2, 4));
                Assert.Equal(-2, board.Out04);
            }
        }
    }
}
