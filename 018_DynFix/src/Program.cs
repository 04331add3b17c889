/*
 * Deletes each axis's FeedBackPulse rows from the data table of a SQLite database. Main runs the
 * cleanup and prints any escaping error. The connection helper opens the database, taking its path
 * from an environment variable or a fixed default.
 */
using System;
using System.Data.SQLite;

namespace DynFix
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                FixFeedBackPulse();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown during the table check or delete reach here; a failed
                // open returns null earlier and exits silently.
                Console.WriteLine(string.Format("动态数据修复失败:{0}", ex.Message));
                Console.ReadKey();
            }
        }

        private static void FixFeedBackPulse()
        {
            // 将每轴的反馈脉冲删除
            using (SQLiteConnection conn = GetDynDbConnection())
            {
                if (conn == null)
                {
                    return;
                }
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // 1、判断表存不存在
                    cmd.CommandText = "select count(*) from sqlite_master where type='table' and name='data'";
                    int tableCount = 0;
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // If Read returns false, tableCount stays 0 and the next check returns.
                        if (reader.Read() && !int.TryParse(reader[0].ToString(), out tableCount))
                        {
                            return;
                        }
                    }
                    if (tableCount <= 0)
                    {
                        return;
                    }
                    // 2、删除数据
                    cmd.CommandText = "delete from data where path like 'Phoenix.G.Axes[%].FeedBackPulse'";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static SQLiteConnection GetDynDbConnection()
        {
            try
            {
                // DYNFIX_DB, when set, overrides the default path.
                SQLiteConnection conn = new SQLiteConnection("Data Source=" + (Environment.GetEnvironmentVariable("DYNFIX_DB") ?? "D:\\Obledex\\NcStudio\\ActiveConfig\\ncstudio.dyn"));
                conn.Open();
                return conn;
            }
            catch
            {
                // Any error from constructing or opening the connection becomes null.
                return null;
            }
        }
    }
}
