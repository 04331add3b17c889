using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Simulator.Tests
{
    public class EX52ATests
    {
        static EX52A Start(out string name)
        {
            // A fresh pipe name per test, so tests running side by side never connect to each
            // other's simulator.
            name = "EX52A." + Guid.NewGuid().ToString("N");
            var ex = new EX52A();
            ex.Start(name);
            return ex;
        }

        [Fact]
        public void InputsGoUpOutputsComeDownAndDynInfoCountsErrors()
        {
            var ex = Start(out var name);
            try
            {
                using (var driver = new PipeDriver(name))
                {
                    ex.InPorts[3] = true;
                    ex.InPorts[5] = true;
                    ex.AIns1[0] = 0x1234;
                    ex.AIns2[3] = 0xBEEF;
                    Assert.True(PipeDriver.WaitFor(() => ex.UpPort.IsConnected));
                    // Drops the packages queued so far, so Next reads an input map sent after the
                    // inputs were set.
                    driver.Drain();
                    // [0x21][24][state][0][AIns1 x4][AIns2 x4][inputs u32]
                    var inmap = driver.Next(0x21);
                    Assert.Equal(24, inmap.Length);
                    Assert.Equal(24, inmap[1]);
                    Assert.Equal(0x02, inmap[2]);                 // no error, no down-link
                    Assert.Equal(0x1234, BitConverter.ToUInt16(inmap, 4));
                    // AIns2 starts at offset 12 after the four AIns1 words, so its index 3 sits at
                    // 12 + 3 * 2 = 18.
                    Assert.Equal(0xBEEF, BitConverter.ToUInt16(inmap, 18));
                    // 0x28 is bits 3 and 5 (8 + 32), set by InPorts[3] and InPorts[5] above.
                    Assert.Equal(0x28u, BitConverter.ToUInt32(inmap, 20));

                    // Byte 1 is the package length (5, header included); 0x25 is bits 0, 2 and 5.
                    driver.Send(0x53, 5, 0x0A, 0x00, 0x25);     // OUTMAP: Y00, Y02, Y05
                    Assert.True(PipeDriver.WaitFor(() => ex.OutPorts[5]));
                    Assert.Equal(new[] { true, false, true, false, false, true }, ex.OutPorts);

                    driver.Send(0x77, 2);                        // unknown command: an error
                    driver.Send(1, 2);                           // DCMD_DYN_INFO
                    var dyn = driver.Next(1);
                    Assert.Equal(2 + 18, dyn.Length);
                    Assert.True(BitConverter.ToInt64(dyn, 2) > 0);   // total time, us
                    // The unknown command above should count as exactly one error.
                    Assert.Equal(1, BitConverter.ToUInt16(dyn, 18)); // error count
                }
            }
            finally
            {
                ex.Stop();
            }
        }

        [Fact]
        public void EveryInputBoxOfTheWindowReachesTheLink()
        {
            var ex = Start(out var name);
            // The form reads this static field when it is built, so it has to be set before the
            // form is created.
            typeof(FormEX52A).Assembly.GetType("Simulator.Program").GetField("EX52A").SetValue(null, ex);
            try
            {
                using (var form = new FormEX52A())
                using (var driver = new PipeDriver(name))
                {
                    // the boxes X00..X27, clicked
                    for (var i = 0; i < 28; i++)
                        ((CheckBox)form.Controls.Find(string.Format("X{0:d2}", i), true).Single()).Checked = true;
                    Assert.True(PipeDriver.WaitFor(() => ex.UpPort.IsConnected));
                    driver.Drain();
                    // 28 boxes set bits 0 to 27: 0x0FFFFFFF.
                    Assert.Equal(0x0FFFFFFFu, BitConverter.ToUInt32(driver.Next(0x21), 20));
                }
            }
            finally
            {
                ex.Stop();
            }
        }

        [Fact]
        public void LinkDownAppliesPortProtectionBeforeAnyOutmap()
        {
            var ex = Start(out var name);
            try
            {
                using (var driver = new PipeDriver(name))
                {
                    Assert.True(PipeDriver.WaitFor(() => ex.UpPort.IsConnected));
                    // APPINFO type 19: Y0 Open, Y1 Close, Y2 Follow X1, Y3 RFollow X1, Y4 Hold
                    driver.Send(6, 15, 19, 0, 5, 1, 0, 2, 0, 3, 1, 4, 1, 0, 0);
                    Assert.True(PipeDriver.WaitFor(() => ex.Config.IsValid));
                }
                ex.InPorts[1] = true;
                ex.OutPorts[1] = true;
                ex.OutPorts[4] = true;
                Assert.True(PipeDriver.WaitFor(() => ex.OutPorts[0] && !ex.OutPorts[1] && !ex.OutPorts[3]));
                // Y0 Open forces on; Y1 Close forces off although set on; Y2 follows X1 (on); Y3
                // inverts X1 (off); Y4 Hold keeps the on it was given.
                Assert.Equal(new[] { true, false, true, false, true, false }, ex.OutPorts);
                // One more period run here, so a fault in it reaches the test.
                ex.Stop();
                // Clearing Y0 and seeing it on again shows the protection is applied on every
                // period.
                ex.OutPorts[0] = false;
                ex.ControlPeriod();
                Assert.True(ex.OutPorts[0]);
            }
            finally
            {
                ex.Stop();
            }
        }
    }
}
