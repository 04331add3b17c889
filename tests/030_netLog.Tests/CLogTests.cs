using System.Collections.Generic;
using System.IO;
using System.Linq;
using netLog;
using Xunit;

namespace netLog.Tests
{
    // CLog is one static log per process: the jobs run in order in one test.
    public class CLogTests
    {
        [Fact]
        public void LogIsWrittenQueriedHeardAndFlagged()
        {
            var dir = Path.Combine(Path.GetTempPath(), "netLogTests" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var heard = new List<LogItem>();
            // The handler adds under a lock, since the static event may be raised on another
            // thread.
            CLog.LogItemCallBack += item => { lock (heard) heard.Add(item); };

            CLog.Initialize(Path.Combine(dir, "test.log"));
            // With delayed saving off, the four writes are expected to be in the store when Query
            // runs.
            CLog.EnableDelaySave(false);
            CLog.Information("it's started", "unit");
            CLog.Error("failed");
            CLog.StateIn("Information", "s1", "entered");
            // An unknown flag is still logged, under the flag text "Wrong Flag: NoSuchFlag".
            CLog.Write("NoSuchFlag", "odd");

            var items = CLog.Query(10);
            Assert.Equal(4, items.Count);
            Assert.Contains(items, i => i.Text == "it's started" && i.Source == "unit");
            Assert.Contains(items, i => i.Flag == "Wrong Flag: NoSuchFlag");
            Assert.Contains(heard, i => i.Text == "entered" && i.StateId == "s1");

            Assert.True(CLog.AddFlag(new LogFlag { Flag = "Custom" }));
            // Adding a flag name that already exists returns false and changes nothing.
            Assert.False(CLog.AddFlag(new LogFlag { Flag = "Custom" }));
            CLog.Write("Custom", "custom text");
            Assert.Equal("Custom", CLog.Query("select * from Log where Text = 'custom text'").Single().Flag);
            Assert.True(CLog.RemoveFlag("Custom"));
            Assert.False(CLog.IsFlagExist("Custom"));
            CLog.Close();
        }
    }
}
