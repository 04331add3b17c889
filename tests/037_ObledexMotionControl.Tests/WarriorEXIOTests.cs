using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class WarriorEXIOTests
    {
        [Fact]
        public void Float_and_counter_channels_read_and_write_the_port_memory()
        {
            using (var b = new Bench("WarriorEXIO"))
            {
                var board = Assert.IsType<WarriorEXIO>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                // In00 reads offset 0 as a float, and In17 reads offset 68 (17 × 4) as unsigned.
                sim.WriteInput(0, BitConverter.GetBytes(1.5f));
                sim.WriteInput(68, BitConverter.GetBytes(70000u));
                Assert.Equal(1.5f, board.In00);
                Assert.Equal(70000u, board.In17);
                board.Out00 = 2.25f;
                // Out01 goes to output offset 4. 4000000000 is above int.MaxValue, so it checks
                // the unsigned path.
                board.Out01 = 4000000000u;
                Assert.Equal(BitConverter.GetBytes(2.25f), sim.ReadOutput(0, 4));
                Assert.Equal(BitConverter.GetBytes(4000000000u), sim.ReadOutput(4, 4));
            }
        }
    }
}
