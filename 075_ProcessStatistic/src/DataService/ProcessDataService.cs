using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace ProcessStatistic.DataService
{
    /// <summary>
    /// 加工统计数据库: the runs are kept in an SQLite file (DbFilePath, by default
    /// ProcessStatistic.db beside this assembly). Times are stored as sortable text, the run time in seconds.
    /// </summary>
    public class ProcessDataService : IDataService
    {
        private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        public static string DbFilePath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(ProcessDataService).Assembly.Location), "ProcessStatistic.db");

        public ProcessDataService()
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE IF NOT EXISTS ProcessRecord (Id INTEGER PRIMARY KEY AUTOINCREMENT, BarCode TEXT, Name TEXT, Status TEXT, "
                    + "StartTime TEXT NOT NULL, EndTime TEXT NOT NULL, ProcessTimeConsuming REAL NOT NULL, Area REAL NOT NULL DEFAULT 0)";
                command.ExecuteNonQuery();
            }
        }

        private static SQLiteConnection Open()
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + DbFilePath);
            connection.Open();
            return connection;
        }

        private static string ToText(DateTime time)
        {
            return time.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        private static DateTime FromText(string text)
        {
            return DateTime.ParseExact(text, TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public void Insert(ProcessPara processPara)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO ProcessRecord (BarCode, Name, Status, StartTime, EndTime, ProcessTimeConsuming, Area) "
                    + "VALUES (@barCode, @name, @status, @start, @end, @seconds, @area)";
                command.Parameters.AddWithValue("@barCode", processPara.BarCode ?? string.Empty);
                command.Parameters.AddWithValue("@name", processPara.Name ?? string.Empty);
                command.Parameters.AddWithValue("@status", processPara.Status ?? string.Empty);
                command.Parameters.AddWithValue("@start", ToText(processPara.StartTime));
                command.Parameters.AddWithValue("@end", ToText(processPara.EndTime));
                command.Parameters.AddWithValue("@seconds", processPara.ProcessTimeConsuming.TotalSeconds);
                command.Parameters.AddWithValue("@area", processPara.Area);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Year of the oldest record; the current year when there is none.
        /// </summary>
        public int GetDbFirstYear()
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT MIN(EndTime) FROM ProcessRecord";
                object first = command.ExecuteScalar();
                return first is string text ? FromText(text).Year : DateTime.Now.Year;
            }
        }

        /// <summary>
        /// Runs that ended on the days from start through end (whole days).
        /// </summary>
        public List<ProcessParaData> getData(DateTime start, DateTime end)
        {
            List<ProcessParaData> result = new List<ProcessParaData>();
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT EndTime, ProcessTimeConsuming, Area FROM ProcessRecord WHERE EndTime >= @start AND EndTime < @end ORDER BY EndTime";
                command.Parameters.AddWithValue("@start", ToText(start.Date));
                command.Parameters.AddWithValue("@end", ToText(end.Date.AddDays(1)));
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new ProcessParaData { EndTime = FromText(reader.GetString(0)), ProcessTimeConsuming = reader.GetDouble(1), Area = reader.GetDouble(2) });
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs whose bar code and name contain the given text (empty: any) and that ended on the days
        /// from start through end; MinValue / MaxValue leave that end open. Newest first.
        /// </summary>
        public ProcessPara[] Query(string barCode, string name, DateTime start, DateTime end)
        {
            List<ProcessPara> result = new List<ProcessPara>();
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT BarCode, Name, Status, StartTime, EndTime, Area FROM ProcessRecord "
                    + "WHERE BarCode LIKE @barCode AND Name LIKE @name AND EndTime >= @start AND EndTime < @end ORDER BY EndTime DESC";
                command.Parameters.AddWithValue("@barCode", "%" + (barCode ?? string.Empty) + "%");
                command.Parameters.AddWithValue("@name", "%" + (name ?? string.Empty) + "%");
                command.Parameters.AddWithValue("@start", ToText(start.Date));
                command.Parameters.AddWithValue("@end", end.Date == DateTime.MaxValue.Date ? "9999-12-31 23:59:60" : ToText(end.Date.AddDays(1)));
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new ProcessPara
                        {
                            BarCode = reader.GetString(0),
                            Name = reader.GetString(1),
                            Status = reader.GetString(2),
                            StartTime = FromText(reader.GetString(3)),
                            EndTime = FromText(reader.GetString(4)),
                            Area = reader.GetDouble(5)
                        });
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Deletes the runs that ended on or before the given day and returns how many went.
        /// </summary>
        public int Clear(DateTime date)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM ProcessRecord WHERE EndTime < @end";
                command.Parameters.AddWithValue("@end", ToText(date.Date.AddDays(1)));
                int count = command.ExecuteNonQuery();
                command.CommandText = "VACUUM";
                command.Parameters.Clear();
                command.ExecuteNonQuery();
                return count;
            }
        }

        /// <summary>
        /// Size of the database file in MB.
        /// </summary>
        public double GetDbSize()
        {
            FileInfo file = new FileInfo(DbFilePath);
            return file.Exists ? file.Length / 1024.0 / 1024.0 : 0;
        }

        /// <summary>
        /// Writes the records to an .xlsx sheet: one column per (property name, header) pair, in that order.
        /// </summary>
        public static void Export(ProcessPara[] records, IList<KeyValuePair<string, string>> columns, string path)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("ProcessStatistic");
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].Value;
                }
                for (int r = 0; r < records.Length; r++)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        IXLCell cell = sheet.Cell(r + 2, c + 1);
                        switch (columns[c].Key)
                        {
                            case "BarCode": cell.SetValue(records[r].BarCode); break;
                            case "Name": cell.SetValue(records[r].Name); break;
                            case "Status": cell.SetValue(records[r].Status); break;
                            case "StartTime": cell.SetValue(ToText(records[r].StartTime)); break;
                            case "EndTime": cell.SetValue(ToText(records[r].EndTime)); break;
                            case "ProcessTimeConsuming": cell.SetValue(records[r].ProcessTimeConsuming.ToString()); break;
                            case "Area": cell.SetValue(records[r].Area); break;
                        }
                    }
                }
                workbook.SaveAs(path);
            }
        }
    }
}
