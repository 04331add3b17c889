using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class PoLeader2Tests
    {
        [Fact]
        public void Inputs_read_typed_from_port_memory_and_outputs_land_there()
        {
            using (var b = new Bench("PoLeader2"))
            {
                var board = Assert.IsType<PoLeader2>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                // The integer 1000 at byte 0 reads back as the number 1000f, not as the float with
                // those bits.
                sim.WriteInput(0, BitConverter.GetBytes(1000u));
                sim.WriteInput(20, new byte[] { 200 });
                sim.WriteInput(37, new byte[] { 1 });
                Assert.Equal(1000f, board.In00);
                Assert.Equal(200u, board.In05);
                Assert.Equal(1u, board.In13);
                board.Out02 = -300;
                // Out02 is a 2-byte signed value at output byte 3, low byte first.
                Assert.Equal(BitConverter.GetBytes((short)-300), sim.ReadOutput(3, 2));
                Assert.Equal(-300, board.Out02);
            }
        }
    }
}
