using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ProcessStatistic;
using ProcessStatistic.DataService;
using Xunit;

namespace ProcessStatisticTests
{
    /// <summary>
    /// This collection runs these tests one at a time with ProcessStatisticExTests, as both set the
    /// static DbFilePath.
    /// </summary>
    [Collection("ProcessStatistic db")]
    public class ProcessDataServiceTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ProcessStatisticTests_" + Guid.NewGuid().ToString("N"));
        private readonly DateTime today = DateTime.Today;
        private readonly ProcessDataService service;

        public ProcessDataServiceTests()
        {
            Directory.CreateDirectory(dir);
            ProcessDataService.DbFilePath = Path.Combine(dir, "ProcessStatistic.db");
            service = new ProcessDataService();
            Add("Door_A.nc", "P-001", today.AddHours(9), 3600, 1.5);
            // Door_B ends at 23:59 yesterday, the last minute of that day.
            Add("Door_B.nc", "P-002", today.AddDays(-1).AddHours(23).AddMinutes(59), 1800, 0.5);
            // Side lies outside the 10-day ranges below and gives the database its first year.
            Add("Side.nc", "P-003", today.AddDays(-40).AddHours(10), 600, 0.25);
        }

        private void Add(string name, string barCode, DateTime end, int seconds, double area)
        {
            service.Insert(new ProcessPara { Name = name, BarCode = barCode, Status = "完成加工", StartTime = end.AddSeconds(-seconds), EndTime = end, Area = area });
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void QueryFiltersByTextAndWholeDays()
        {
            ProcessPara[] all = service.Query("", "", DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(new[] { "Door_A.nc", "Door_B.nc", "Side.nc" }, all.Select(p => p.Name));
            // EndTime minus StartTime is 3600 s.
            Assert.Equal(TimeSpan.FromHours(1), all[0].ProcessTimeConsuming);
            // A date-only end takes in that whole day.
            Assert.Equal(new[] { "Door_B.nc" }, service.Query("", "", today.AddDays(-10), today.AddDays(-1)).Select(p => p.Name));
            // The second argument matches the name without regard to case. The first matches the
            // bar code, P-003 here.
            Assert.Equal(new[] { "Door_A.nc", "Door_B.nc" }, service.Query("", "door", today.AddDays(-10), today).Select(p => p.Name));
            Assert.Equal(new[] { "Side.nc" }, service.Query("003", "", DateTime.MinValue, DateTime.MaxValue).Select(p => p.Name));
            Assert.Equal(today.AddDays(-40).Year, service.GetDbFirstYear());
        }

        [Fact]
        public void ChartDataCoversTheDaysAsked()
        {
            List<ProcessParaData> data = service.getData(today.AddDays(-1), today.AddDays(-1));
            Assert.Single(data);
            // The time is in seconds, from the 1800 s run.
            Assert.Equal(1800, data[0].ProcessTimeConsuming);
            Assert.Equal(0.5, data[0].Area);
        }

        [Fact]
        public void ClearRemovesRecordsThroughTheDay()
        {
            // Door_B and Side end on or before yesterday, so 2 are removed, and none the second
            // time.
            Assert.Equal(2, service.Clear(today.AddDays(-1)));
            Assert.Equal(new[] { "Door_A.nc" }, service.Query("", "", DateTime.MinValue, DateTime.MaxValue).Select(p => p.Name));
            Assert.Equal(0, service.Clear(today.AddDays(-1)));
        }

        [Fact]
        public void ExportWritesTheGivenColumns()
        {
            string path = Path.Combine(dir, "out.xlsx");
            var columns = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Name", "名称"),
                new KeyValuePair<string, string>("ProcessTimeConsuming", "加工时长"),
                new KeyValuePair<string, string>("Area", "面积(㎡)")
            };
            ProcessDataService.Export(service.Query("", "", DateTime.MinValue, DateTime.MaxValue), columns, path);
            using (var workbook = new XLWorkbook(path))
            {
                IXLWorksheet sheet = workbook.Worksheet(1);
                Assert.Equal("名称", sheet.Cell(1, 1).GetString());
                Assert.Equal("Door_A.nc", sheet.Cell(2, 1).GetString());
                // Seconds are shown as hh:mm:ss.
                Assert.Equal("01:00:00", sheet.Cell(2, 2).GetString());
                Assert.Equal(1.5, sheet.Cell(2, 3).GetDouble());
                // A header and three records fill rows 1 to 4.
                Assert.True(sheet.Cell(5, 1).IsEmpty());
            }
        }
    }
}
