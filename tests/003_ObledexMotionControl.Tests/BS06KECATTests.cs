using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class BS06KECATTests
    {
        [Fact]
        public void Inputs_read_typed_from_port_memory_and_outputs_land_there()
        {
            using (var b = new Bench("BS06KECAT"))
            {
                var board = Assert.IsType<BS06KECAT>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                // Input offsets: In00 at byte 0, In02 at 4, In03 at 8, In53 at 128; each property
                // reads its own width and sign.
                sim.WriteInput(0, BitConverter.GetBytes((ushort)65535));
                sim.WriteInput(4, BitConverter.GetBytes(-5));
                sim.WriteInput(8, BitConverter.GetBytes((short)-2));
                sim.WriteInput(128, BitConverter.GetBytes(4000000000u));
                Assert.Equal(65535u, board.In00);
                Assert.Equal(-5, board.In02);
                Assert.Equal(-2, board.In03);
                Assert.Equal(4000000000u, board.In53);

                board.Out01 = -7;
                board.Out02 = 3000000000u;
                // Out01 sits at output byte 2 and spans four bytes.
                Assert.Equal(BitConverter.GetBytes(-7), sim.ReadOutput(2, 4));
                Assert.Equal(3000000000u, board.Out02);
                // Once the board is offline, output reads give 0 rather than the last written
                // value.
                sim.Online = false;
                Assert.Equal(0, board.Out01);
            }
        }
    }
}
