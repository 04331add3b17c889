using System;
using System.Linq;
using Xunit;

namespace Simulator.Tests
{
    public class Lambda21ETests
    {
        [Fact]
        public void ExioBoardsAnswerConfigDecodeTheirOutmapAndSendChangedInputs()
        {
            var cinfo = new ControllerInfo { ControllerName = "LD21E" };
            cinfo.ExioCtrl.Add(new ExioInfo { ExioName = "ETH", SlaveAddr = 0xF1 });
            cinfo.ExioCtrl.Add(new ExioInfo { ExioName = "Ec4P20dExio", SlaveAddr = 0xF2 });
            var lambda = new Lambda21E(cinfo);
            // The board window sets the input byte counts (ETH 28, Ec4P20dExio 2).
            lambda.EXIOs[0].InPortsLength = 28;
            lambda.EXIOs[1].InPortsLength = 2;
            var name = "LD21E." + Guid.NewGuid().ToString("N");
            lambda.Start(name);
            try
            {
                using (var driver = new PipeDriver(name))
                {
                    Assert.True(PipeDriver.WaitFor(() => lambda.UpPort.IsConnected));
                    driver.Send(0xC0, 4, 0x01, 0x01);                       // DCMD_EXIO_CONFIG
                    // Up to six reads of 500 ms each. Only packets with type 257 at bytes 2-3 are
                    // config replies, one per board, in no fixed order.
                    var configs = Enumerable.Range(0, 6).Select(_ => driver.Next(0xC0, 500)).Where(p => p != null && BitConverter.ToInt16(p, 2) == 257).ToList();
                    Assert.Equal(new byte[] { 0xF1, 0xF2 }, configs.Select(p => p[4]).OrderBy(a => a).ToArray());
                    Assert.Equal(240, BitConverter.ToUInt16(configs[0], 7));

                    // Drain first, so the next packet is the one caused by the input change.
                    driver.Drain();
                    lambda.EXIOs[1].InPorts[9] = true;                      // X09 of the second board
                    var inmap = driver.Next(0xC0);
                    // An 11-byte INMAP: type 258, board address at byte 4, inputs from byte 8. X09
                    // is bit 1 of the second input byte (9 = 8 + 1), giving 0x00 0x02.
                    Assert.Equal(11, inmap.Length);
                    Assert.Equal(258, BitConverter.ToInt16(inmap, 2));
                    Assert.Equal(0xF2, inmap[4]);
                    Assert.Equal(new byte[] { 0x00, 0x02 }, inmap.Skip(8).Take(2).ToArray());
                    // Inputs are sent only on change, so nothing follows within 300 ms.
                    Assert.Null(driver.Next(0xC0, 300));                    // unchanged: nothing more

                    // OUTMAP to 0xF2, bytes 1..2 = 0x05 0x80: Y08, Y10, Y23 of that board only
                    driver.Send(0xC0, 10, 0x02, 0x01, 0xF2, 1, 1, 2, 0x05, 0x80);
                    Assert.True(PipeDriver.WaitFor(() => lambda.EXIOs[1].OutPorts[23]));
                    // Scans 224 outputs and confirms no other bit was set.
                    Assert.Equal(new[] { 8, 10, 23 }, Enumerable.Range(0, 224).Where(i => lambda.EXIOs[1].OutPorts[i]).ToArray());
                    Assert.DoesNotContain(true, lambda.EXIOs[0].OutPorts);
                }
            }
            finally
            {
                lambda.Stop();
            }
        }

        [Fact]
        public void ServoStatusWordsPackTheirFlags()
        {
            var main = new MIIMainStatus { ALM = true, SVON = true };
            // ALM is bit 0 and SVON bit 3, giving 0x0009. Dropping ALM and adding REV2 (bit 15)
            // gives 0x8008.
            Assert.Equal(0x0009, main.Status);
            main.REV2 = true;
            main.ALM = false;
            Assert.Equal(0x8008, main.Status);

            var sub = new MIISubStatus { SubCmdRdy = true, SubAlarm = true };
            sub.SubAlarm = false;
            // SubCmdRdy alone is bit 2, which is 0x04.
            Assert.Equal(0x04, sub.Status);

            var io = new MIIIOMonitor { POT = true, BRK = true };
            // POT and BRK fill bits 0 and 9, which is 0x0201.
            Assert.Equal(0x0201, io.Status);
        }
    }
}
