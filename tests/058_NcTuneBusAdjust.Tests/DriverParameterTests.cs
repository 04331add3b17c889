using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NcTune.BusAdjust;
using NcTune.Delegate;
using Obledex.Phoenix.MotionControl.BusServo;
using WpfTestSupport;
using Xunit;

namespace NcTune.BusAdjust.Tests
{
    /// <summary>
    /// The drive parameter table's view model as its pad makes it (the runtime's drives and channels), on a stand-in
    /// drive: a cell edited, the table exported and imported, a factory reset followed the way ServoParamProgress follows it.
    /// </summary>
    public class DriverParameterTests
    {
        [Fact]
        public void ParameterTableEditsExportsImportsAndResetsTheDrive()
        {
            // the host's main window (the view model looks among the application's windows for NcTune's)
            WpfStandIn.StartApplication("NcConfig");
            var manager = ServoManager.Instance;
            manager.MsPerParam = 5;
            var servo = manager.Add(new ServoServices(1001, "WSD_M3_EC", 0, "X"));
            servo.AddParam(new ServoParamItem("P0-01", "speed gain", 0x2001, 1, 1, 2000, 400, "Hz", true));
            servo.AddParam(new ServoParamItem("P0-02", "inertia ratio", 0x2001, 2, 0, 100, 10, "%", false));

            var vm = new DriverParameterViewModel(ServoManager.Instance, ChannelManager.Channels);
            // the axis list ends with "All Axes", which is selected: the all-axes table, one row per parameter
            Assert.Equal(new[] { "X", "All Axes" }, vm.BusAxes.Select(a => a.Value));
            Assert.Equal(-1, vm.SelectedBusAxis.Index);
            Assert.Equal(new[] { "P0-01", "P0-02" }, vm.MultipleParamSource.Select(p => p.ID));
            var cell = vm.MultipleParamSource[0].Params["X"];
            Assert.Equal("400", cell.ValStr);
            Assert.Equal("1~2000", cell.Range);

            cell.ValueStr = "650";
            Assert.Equal(650, BitConverter.ToInt32(servo.GetObject(0x2001, 1), 0));
            Assert.True(cell.IsModify);
            // out of range: refused, the drive keeps its value
            Assert.Throws<ArgumentOutOfRangeException>(() => cell.ValueStr = "5000");
            Assert.Equal("650", cell.ValStr);

            // export, change, import: the exported value is back
            var file = Path.Combine(Path.GetTempPath(), "drive-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                Assert.True(vm.Export.CanExecute(null));
                vm.Export.Execute(file);
                Assert.Equal(new[] { "X;P0-01;650", "X;P0-02;10" }, File.ReadAllLines(file));
                cell.ValueStr = "700";
                vm.Import.Execute(file);
                Assert.Equal("650", cell.ValStr);
            }
            finally
            {
                File.Delete(file);
            }

            // factory reset on all axes, polled like the progress window's timer
            vm.FactoryReset.Execute(null);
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
            vm.Dispose();
        }
    }
}
