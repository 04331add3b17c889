using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class ECLaserEXIOTests
    {
        [Fact]
        public void Inputs_read_typed_from_port_memory_and_outputs_land_there()
        {
            using (var b = new Bench("ECLaserEXIO"))
            {
                var board = Assert.IsType<ECLaserEXIO>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                // In19 reads the four bytes at input offset 76 (19 × 4) as unsigned. All ones
                // would show any sign conversion. Out11 lands at output offset 44 (11 × 4).
                sim.WriteInput(76, BitConverter.GetBytes(4294967295u));
                Assert.Equal(4294967295u, board.In19);
                board.Out11 = 123456u;
                Assert.Equal(BitConverter.GetBytes(123456u), sim.ReadOutput(44, 4));
                Assert.Equal(123456u, board.Out11);
                Assert.Equal(PortType.OutAnalog, board.GetPortType("Out11"));
            }
        }
    }
}
