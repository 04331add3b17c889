using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class QuickEXIOTests
    {
        [Fact]
        public void Byte_and_float_inputs_read_typed_and_the_output_lands_in_port_memory()
        {
            using (var b = new Bench("QuickEXIO"))
            {
                var board = Assert.IsType<QuickEXIO>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                sim.WriteInput(1, new byte[] { 17 });
                // In09 is the 4-byte float at byte 30; In01 is the byte at 1.
                sim.WriteInput(30, BitConverter.GetBytes(-0.75f));
                Assert.Equal(17u, board.In01);
                Assert.Equal(-0.75f, board.In09);
                board.Out00 = 42;
                // Out00 takes one byte at output offset 0.
                Assert.Equal(new byte[] { 42 }, sim.ReadOutput(0, 1));
                Assert.Equal(42u, board.Out00);
            }
        }
    }
}
