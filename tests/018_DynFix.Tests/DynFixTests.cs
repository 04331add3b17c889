using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DynFix.Tests
{
    public class DynFixTests
    {
        [Fact]
        public void EveryAxisFeedBackPulseRowIsDeleted()
        {
            // Each run gets its own database file in the temp folder.
            string db = Path.Combine(Path.GetTempPath(), "dynfix-" + Guid.NewGuid().ToString("N") + ".dyn");
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "create table data(path text, value text)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "insert into data values(@p, '1')";
                // The rows are two exact-case paths with different axis indices, one all in lower
                // case, and one other property. Only the Position row may remain, so the match
                // ignores case and the axis index.
                foreach (var path in new[] { "Phoenix.G.Axes[0].FeedBackPulse", "Phoenix.G.Axes[12].FeedBackPulse", "phoenix.g.axes[1].feedbackpulse", "Phoenix.G.Axes[0].Position" })
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@p", path);
                    cmd.ExecuteNonQuery();
                }
            }

            // The tool runs under mono from the test output folder, quoted for spaces, and
            // DYNFIX_DB points it at the temp database.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DynFix.exe") + "\"") { UseShellExecute = false, RedirectStandardInput = true };
            start.EnvironmentVariables["DYNFIX_DB"] = db;
            using (var p = Process.Start(start))
            {
                // With standard input closed, any read by the tool sees end of stream instead of
                // blocking. The wait fails after 60 s rather than hanging.
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(60000));
            }

            var left = new List<string>();
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select path from data";
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) left.Add(r.GetString(0));
            }
            Assert.Equal(new[] { "Phoenix.G.Axes[0].Position" }, left);
        }
    }
}
