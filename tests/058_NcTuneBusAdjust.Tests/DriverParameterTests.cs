using System;
using System.Diagnostics;
using System.Threading;
using NcTune.BusAdjust;
using Obledex.Phoenix.MotionControl.BusServo;
using Xunit;

namespace NcTune.BusAdjust.Tests
{
    /// <summary>
    /// Drive parameter cells on a stand-in drive, and a parameter run followed the way ServoParamProgress follows it.
    /// (DriverParameterViewModel, its commands and the windows hold WPF types and cannot be loaded under Mono.)
    /// </summary>
    public class DriverParameterTests
    {
        [Fact]
        public void EditedParameterIsWrittenToTheDriveAndFactoryResetRunsToTheEnd()
        {
            var manager = new ServoManager { MsPerParam = 5 };
            var servo = manager.Add(new ServoServices(1001, "WSD_M3_EC", 0, "X"));
            servo.AddParam(new ServoParamItem("P0-01", "speed gain", 0x2001, 1, 1, 2000, 400, "Hz", true));
            servo.AddParam(new ServoParamItem("P0-02", "inertia ratio", 0x2001, 2, 0, 100, 10, "%", false));

            var cell = new DriverParameterInfo(servo.Param, 0);
            Assert.Equal("400", cell.ValStr);
            Assert.Equal("1~2000", cell.Range);
            Assert.False(cell.IsModify);

            cell.ValueStr = "650";
            Assert.Equal(650, BitConverter.ToInt32(servo.GetObject(0x2001, 1), 0));
            Assert.Equal("650", cell.ValStr);
            Assert.True(cell.IsModify);

            // out of range: refused, the drive keeps its value
            Assert.Throws<ArgumentOutOfRangeException>(() => cell.ValueStr = "5000");
            Assert.Equal(650, BitConverter.ToInt32(servo.GetObject(0x2001, 1), 0));

            // factory reset on all axes (blank axis name), polled like the progress window's timer
            string runAxis = null;
            manager.ParamExcuted += (m, axis, action) => runAxis = axis;
            Assert.True(manager.Excute("", ServoManager.FactoryReset));
            Assert.Equal("", runAxis);
            double progress;
            var sw = Stopwatch.StartNew();
            while (manager.CalclateProgress(null, ServoManager.FactoryReset, out progress))
            {
                Assert.InRange(progress, 0, 100);
                Assert.True(sw.ElapsedMilliseconds < 5000, "the run never ended");
                Thread.Sleep(1);
            }
            Assert.Equal("400", cell.ValStr);
            Assert.False(cell.IsModify);
        }
    }
}
