using System;
using System.IO;
using System.Linq;
using Obledex.Phoenix.Framework;
using ProcessStatistic;
using ProcessStatistic.DataService;
using TestSupport;
using Xunit;
using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;

namespace ProcessStatisticTests
{
    /// <summary>
    /// This class shares the collection of ProcessDataServiceTests because DbFilePath is static.
    /// </summary>
    [Collection("ProcessStatistic db")]
    public class ProcessStatisticExTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ProcessStatisticExTests_" + Guid.NewGuid().ToString("N"));
        private Runtime runtime;

        public ProcessStatisticExTests()
        {
            Directory.CreateDirectory(dir);
            ProcessDataService.DbFilePath = Path.Combine(dir, "ProcessStatistic.db");
        }

        public void Dispose()
        {
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RecordsTheRealRunsOfChannel0AndSkipsSimulations()
        {
            runtime = ProgramRuntime.Start(null, "ProcessStatistic");
            var auto = (Auto)Phoenix.GetObject("#Ch0.Auto");

            auto.LoadFile = Path.Combine(dir, "Door_C.nc");
            // A simulated run ends without a record.
            auto.IsSimulation = true;
            auto.StartOrContinue = true;
            auto.ProgramEnd();
            auto.IsSimulation = false;
            auto.StartOrContinue = true;
            // An abort still records the run, with the abnormal-end status.
            auto.Abort = true;
            auto.StartOrContinue = true;
            auto.ProgramEnd();

            ProcessPara[] runs = new ProcessDataService().Query("", "", DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(new[] { "Door_C.nc", "Door_C.nc" }, runs.Select(p => p.Name));
            // Ordering on the bool puts the abort first, whatever order the query returns.
            Assert.Equal(new[] { "异常终止", "完成加工" }, runs.Select(p => p.Status).OrderBy(s => s == "完成加工"));
        }
    }
}
