using System;
using Xunit;

namespace Obledex.MotionControl.Tests
{
    public class EX52ATests
    {
        static Bench NewBench()
        {
            return new Bench("EX52A");
        }

        [Fact]
        public void Registered_board_reads_inputs_writes_outputs_and_scales_analog_inputs()
        {
            using (var b = NewBench())
            {
                var board = Assert.IsType<EX52A>(b.Bus.Controllers[0]);
                var sim = b.Sim(0);
                // Input bit 16 + n reads Xn: bit 16 is X00 and bit 43 is X27. Y05 is output bit
                // 21.
                sim.SetInputBit(16, true);
                sim.SetInputBit(43, true);
                Assert.True(board.X00);
                Assert.False(board.X01);
                Assert.True(board.X27);
                board.Y05 = true;
                Assert.True(sim.GetOutputBit(21));
                // Analog inputs take 2 bytes each from offset 2, so AIn7 is at 2 + 7 * 2 = 16.
                // AIn0's full scale is 9.92 and AIn7's is 10.416.
                sim.WriteInput(2, BitConverter.GetBytes((ushort)65535));
                sim.WriteInput(16, BitConverter.GetBytes((ushort)32768));
                Assert.Equal(9.92, board.AIn0, 6);
                Assert.Equal(10.416 * 32768 / 65535, board.AIn7, 6);
                Assert.Same(board.PortConfig, board.GetApp("PortConfig"));
            }
        }

        [Fact]
        public void Ports_are_emulated_and_looked_up_by_name()
        {
            using (var b = NewBench())
            {
                var board = (EX52A)b.Bus.Controllers[0];
                var sim = b.Sim(0);
                sim.SetInputBit(17, true);
                // Port names need the "_Obj" suffix here. FALSE forces the port off whatever the
                // bit, and flags it as emulated.
                board.SetPortEmulate("X01_Obj", Controller.EMULATE_STATE.FALSE);
                Assert.False(board.X01);
                Assert.True(sim.GetInPortAttribute(17).bEmulate);
                sim.SetInputBit(17, false);
                // EMULATE_ON forces the port on while the bit is low. After INVALID the port reads
                // false again.
                board.SetPortEmulate("X01_Obj", Controller.EMULATE_STATE.EMULATE_ON);
                Assert.True(board.X01);
                board.SetPortEmulate("X01_Obj", Controller.EMULATE_STATE.INVALID);
                Assert.False(board.X01);
                Assert.Throws<Exception>(() => board.SetPortEmulate("X01", Controller.EMULATE_STATE.EMULATE_ON));

                // These offsets differ from the bench bit numbers. An analog port has none (-1),
                // and an unknown name throws.
                Assert.Equal(36, board.GetPortOffset("X00"));
                Assert.Equal(25, board.GetPortOffset("Y05"));
                Assert.Equal(-1, board.GetPortOffset("AIn0"));
                Assert.Equal(PortType.OutBit, board.GetBitPort("Y00").Type);
                Assert.Equal(PortType.InAnalog, board.GetPortType("AIn3"));
                Assert.Throws<Exception>(() => board.GetPortType("Z99"));
            }
        }
    }
}
