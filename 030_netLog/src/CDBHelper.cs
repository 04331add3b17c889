/*
 * Stores log entries in a SQLite file with a single Log table and reads them back. CLog hands over
 * its shared CLogQueue through AttachBuffer. Save drains that queue into the file in one
 * transaction, then SaveFile moves the file aside once it reaches 50 MB and seeds a fresh file
 * with the newest 1000 rows. At startup, Initialize checks the data file and its .datbak copy and
 * rebuilds or restores them. One lazily created connection is shared by these methods; Save runs
 * under a lock and resets a ManualResetEvent while it works, and Close and SetSaveForbid wait on
 * that event before going on.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

namespace netLog
{
    /// <summary>
    /// 数据库帮助类
    /// </summary>
    static class CDBHelper
    {
        #region 构造函数与变量定义
        /// <summary>
        /// Serializes Save, so two flushes (for example one from the timer thread and one from a
        /// direct call) never write their batches at the same time.
        /// </summary>
        static object locker;
        const int LogLimit = 1500;
        /// <summary>
        /// Save and Close read this queue, so AttachBuffer has to run before either is called; CLog
        /// attaches it right after a successful Initialize.
        /// </summary>
        static CLogQueue logBuffer; //日志缓冲区
        /// <summary>
        /// Shared connection, built on the first Open with the dbFullName current at that moment;
        /// SaveFile and SetMaxId close it, and the next Open reopens it.
        /// </summary>
        static SQLiteConnection connect = null;  //数据库链接对象
        /// <summary>
        /// Appended to the full data file name, so a data file at C:\Log\a.log gets its copy at
        /// C:\Log\a.log.datbak.
        /// </summary>
        const string dbBackupExtension = ".datbak"; //备份数据文件扩展名

        static string dbFullName; //数据文件全名
        static string dbFileName; //数据文件名
        /// <summary>
        /// Folder where SaveFile places rotated Log-yyyy-MM-dd-HH-mm-ss.datsav files; Initialize
        /// creates it when absent.
        /// </summary>
        static string dbFolderName; //数据文件路径
        /// <summary>
        /// Starts signaled. Save resets it before writing and sets it again in its finally block,
        /// so WaitOne in Close and SetSaveForbid blocks only while a Save is between those two
        /// points.
        /// </summary>
        static ManualResetEvent resetEvent = new ManualResetEvent(true);
        /// <summary>
        /// Row count taken by SetMaxId. Query flags rows whose ID is at or below it as history:
        /// with MaxID 40, a row with ID 40 is history and one with ID 41 is not.
        /// </summary>
        static int MaxID = 0; //当前日志ID上限
        /// <summary>
        /// While true, Save returns at once and the entries stay in the buffer; SetSaveForbid sets
        /// it.
        /// </summary>
        static bool isForbidSaving = false;
        static CDBHelper()
        {
            locker = new object();
        }
        #endregion

        #region 数据处理
        /// <summary>
        /// 根据SQL命令查询
        /// </summary>
        /// <param name="queryCMD">SQL命令</param>
        /// <returns>日志列表</returns>
        internal static List<LogItem> Query(string queryCMD)
        {
            // Rows parsed before a failure stay in this list and are returned after the error
            // message, so a bad row ends the list early instead of emptying it.
            List<LogItem> itemList = new List<LogItem>();
            SQLiteDataAdapter adapter = null;
            DataSet dataSet = null;
            try
            {
                // The shared connection stays open after this call until SaveFile, SetMaxId or
                // Close closes it.
                Open();
                using (SQLiteCommand sql_cmd = connect.CreateCommand())
                {
                    // The caller's SQL text runs unchanged; its result must have the columns ID,
                    // Flag, Type, StateId, CreateTime, Source and Text, as select * on Log does.
                    sql_cmd.CommandText = queryCMD;
                    adapter = new SQLiteDataAdapter(sql_cmd);
                    dataSet = new DataSet(); DataTable dataTable;
                    adapter.Fill(dataSet, "Log");
                    dataTable = dataSet.Tables["Log"];
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        LogItem itemLog = new LogItem();
                        itemLog.Flag = dataRow["Flag"].ToString();
                        // Type is stored as the enum name; text that is not a LogType name makes
                        // Enum.Parse throw, which ends the loop through the catch below.
                        itemLog.Type = (LogType)Enum.Parse(typeof(LogType), dataRow["Type"].ToString());
                        itemLog.StateId = dataRow["StateId"].ToString();
                        // Normalizes the stored time to yyyy-MM-dd HH:mm:ss; DateTime.Parse reads
                        // it with the current culture.
                        itemLog.CreateTime = DateTime.Parse(dataRow["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        itemLog.Source = dataRow["Source"].ToString();
                        itemLog.Text = dataRow["Text"].ToString();
                        int id = int.Parse(dataRow["ID"].ToString());
                        // IDs above the MaxID taken by the last SetMaxId mark entries written
                        // since then.
                        itemLog.IsHistory = id > MaxID ? false : true;
                        itemList.Add(itemLog);
                    }
                }
                return itemList;
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message + "Query()" + ex.StackTrace);
            }
            finally
            {
                if (dataSet != null)
                    dataSet.Dispose();
                if (adapter != null)
                    adapter.Dispose();
            }
            return itemList;
        }

        /// <summary>
        /// Sqlite语法字符串转义
        /// </summary>
        /// <param name="keyWord">需要转义的字符串</param>
        /// <returns>转义后字符串</returns>
        internal static string SqliteEscape(string keyWord)
        {
            // Doubles single quotes so the text can sit inside a quoted SQL literal, e.g. it's
            // becomes it''s; a null argument throws NullReferenceException.
            keyWord = keyWord.Replace("'", "''");
            return keyWord;
        }

        /// <summary>
        /// 保存日志记录到文件
        /// </summary>
        /// <returns>保存结果</returns>
        internal static void Save()
        {
            // The whole flush runs under the lock, so the timer thread and a direct caller take
            // turns.
            lock (locker)
            {
                // A forbidden save returns before the try, so neither SaveFile nor resetEvent.Set
                // runs for it, and the event was never reset.
                if (isForbidSaving)
                    return;
                try
                {
                    // Returning here still runs the finally block, so even with an empty buffer
                    // SaveFile checks the file size.
                    if (logBuffer.Count <= 0)
                        return;

                    // From here until the finally block, Close and SetSaveForbid wait on this
                    // event.
                    resetEvent.Reset();

                    Open();
                    using (SQLiteTransaction deal = connect.BeginTransaction())
                    {
                        try
                        {
                            using (SQLiteCommand sql_cmd = connect.CreateCommand())
                            {
                                // Takes every queued item in one locked step; items enqueued after
                                // this wait for the next Save.
                                List<object> logList = logBuffer.DequeueAll();
                                if (logList.Count <= 0)
                                    return;

                                // ID is passed as NULL so SQLite assigns the next rowid of the
                                // INTEGER PRIMARY KEY column, keeping IDs rising in insert order.
                                sql_cmd.CommandText = "insert into Log(ID, Flag, Type, StateId, Source, Text, CreateTime) values(NULL, @flag, @type, @stateid, @source, @text, @createtime);";
                                for (int i = 0; i < logList.Count; i++)
                                {
                                    // The queue holds objects; CLog only enqueues LogItem values,
                                    // which this cast expects.
                                    LogItem logItem = (LogItem)logList[i];
                                    sql_cmd.Parameters.AddWithValue("@flag", logItem.Flag);
                                    sql_cmd.Parameters.AddWithValue("@type", logItem.Type.ToString());
                                    sql_cmd.Parameters.AddWithValue("@stateid", logItem.StateId);
                                    sql_cmd.Parameters.AddWithValue("@source", logItem.Source);
                                    sql_cmd.Parameters.AddWithValue("@text", logItem.Text);
                                    sql_cmd.Parameters.AddWithValue("@createtime", logItem.CreateTime);
                                    sql_cmd.ExecuteNonQuery();
                                }
                            }
                            // All rows of the batch are committed together; if they are rolled
                            // back instead, the items are no longer in the buffer, because
                            // DequeueAll already removed them.
                            deal.Commit();
                        }
                        catch (Exception ex)
                        {
                            deal.Rollback();
                            // Only the message is carried to the outer catch, which shows it in a
                            // message box.
                            throw new Exception(ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CErrorHandler.ShowMessage(ex.Message + "Save()" + ex.StackTrace);
                }
                finally
                {
                    // Runs after every flush that reached the try, whether it succeeded or not, to
                    // rotate the file once it reaches 50 MB.
                    SaveFile();
                    resetEvent.Set();
                }
            }
        }

        /// <summary>
        /// 数据库关闭
        /// </summary>
        internal static void Close()
        {
            // Waits for a running Save, then flushes what is left; Save takes the lock itself, so
            // a timer flush that starts in between is serialized with this one.
            resetEvent.WaitOne();
            if (logBuffer.Count > 0)
                Save();
            // Null when nothing has opened the shared connection yet.
            if (connect == null)
                return;
            if (connect.State == ConnectionState.Closed)
                return;
            connect.Close();
        }
        #endregion

        #region Helper
        /// <summary>
        /// 将日志缓冲区绑定到数据库对象
        /// </summary>
        /// <param name="buffer">日志缓冲区</param>
        internal static void AttachBuffer(CLogQueue buffer)
        {
            // CLog passes the same queue its writers fill, so both classes work on one buffer.
            logBuffer = buffer;
        }
        
        /// <summary>
        /// 获取日志总数
        /// </summary>
        /// <returns></returns>
        internal static int GetTotalCount()
        {
            // Counts the rows in the data file only, so entries still in the buffer are left out;
            // any error is shown and reported as 0.
            try
            {
                Open();
                using (SQLiteCommand cmd = connect.CreateCommand())
                {
                    string sql = "select count (*) as Count from Log";
                    cmd.CommandText = sql;
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        r.Read();
                        return r.GetInt32(0);
                    }
                }
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message + "GetTotalCount()" + ex.StackTrace);
                return 0;
            }
        }

        /// <summary>
        /// 保存数据库文件（每个约50MB）
        /// </summary>
        /// <returns>保存结果</returns>
        internal static bool SaveFile()
        {
            // A missing data file gives false without touching anything.
            if (!File.Exists(dbFullName))
                return false;
            FileInfo fileInfo = new FileInfo(dbFullName);
            // Size is compared in KB: 52,428,800 bytes is 51,200 KB, which is not below 50 * 1024,
            // so a file of exactly 50 MB is rotated; anything smaller returns true.
            if (fileInfo.Length / 1024 < (long)50 * 1024)
                return true;

            // The archive name has the current time to the second, so two rotations within one
            // second map to the same name and the earlier archive is deleted below.
            string savePath = dbFolderName + "\\" + string.Format("Log-{0}.datsav", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
            SQLiteConnection saveConnect = null;
            SQLiteDataAdapter adapter = null;
            DataSet dataSet = null;
            try
            {
                // The shared connection holds the file, so it is closed before the move.
                if (connect.State != ConnectionState.Closed)
                    connect.Close();

                if (File.Exists(savePath))
                    File.Delete(savePath);
                // After the move nothing exists at dbFullName; CreateTable reopens the shared
                // connection, so SQLite creates a new empty file there, and then adds the Log
                // table.
                File.Move(dbFullName, savePath);
                if (!CreateTable())
                    return false;

                saveConnect = new SQLiteConnection(string.Format("Data Source={0}", savePath));
                saveConnect.Open();


                // Reads the newest 1000 rows of the archived file and reorders them oldest first,
                // so they are re-inserted in their original order.
                string addSql = string.Format("select * from " + "(select * from Log order by ID desc limit 1000) order by ID asc");
                using (SQLiteCommand sql_cmd = saveConnect.CreateCommand())
                {
                    sql_cmd.CommandText = addSql;
                    adapter = new SQLiteDataAdapter(sql_cmd);
                    dataSet = new DataSet(); DataTable dataTable;
                    adapter.Fill(dataSet, "Log");
                    dataTable = dataSet.Tables["Log"];
                    // Copies go into the fresh file through the shared connection inside one
                    // transaction; a failure rolls them all back and is reported by the outer
                    // catch.
                    using (SQLiteTransaction deal = connect.BeginTransaction())
                    {
                        try
                        {
                            using (SQLiteCommand sqlCmd = connect.CreateCommand())
                            {
                                // The fresh table starts empty, so the carried rows get new IDs
                                // from 1 up to at most 1000.
                                sqlCmd.CommandText = "insert into Log(ID, Flag, Type, StateId, Source, Text, CreateTime) values(NULL, @flag, @type, @stateid, @source, @text, @createtime);";
                                foreach (DataRow dataRow in dataTable.Rows)
                                {
                                    sqlCmd.Parameters.AddWithValue("@flag", dataRow["Flag"].ToString());
                                    sqlCmd.Parameters.AddWithValue("@type", dataRow["Type"].ToString());
                                    sqlCmd.Parameters.AddWithValue("@stateid", dataRow["StateId"].ToString());
                                    sqlCmd.Parameters.AddWithValue("@source", dataRow["Source"].ToString());
                                    sqlCmd.Parameters.AddWithValue("@text", dataRow["Text"].ToString());
                                    // CreateTime is rewritten in yyyy-MM-dd HH:mm:ss form as it is
                                    // copied.
                                    sqlCmd.Parameters.AddWithValue("@createtime", (DateTime.Parse(dataRow["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")));
                                    sqlCmd.ExecuteNonQuery();
                                }
                            }
                            deal.Commit();
                        }
                        catch (Exception ex)
                        {
                            deal.Rollback();
                            throw new Exception(ex.Message);
                        }
                    }
                }
                // Leaves the shared connection closed; the next Open reopens it on the new file.
                connect.Close();
                return true;
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message + "SaveFile()" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (saveConnect != null)
                    saveConnect.Dispose();
                if (dataSet != null)
                    dataSet.Dispose();
                if (adapter != null)
                    adapter.Dispose();
            }
        }

        /// <summary>
        /// 备份当前日志到数据库备份文件（最多1000条）
        /// </summary>
        /// <returns>备份结果</returns>
        internal static bool BackupFile()
        {
            // The backup sits beside the data file with .datbak appended, and each call replaces
            // its contents.
            string backupPath = dbFullName + dbBackupExtension;
            SQLiteConnection backupConnect = null;
            SQLiteCommand backupCmd = null;
            SQLiteCommand sql_cmd = null;
            SQLiteTransaction deal = null;
            SQLiteDataAdapter adapter = null;
            DataSet dataSet = null;
            try
            {
                backupConnect = new SQLiteConnection(string.Format("Data Source={0}", backupPath));
                backupConnect.Open();
                backupCmd = backupConnect.CreateCommand();
                // Same schema as CreateTable, so Initialize can copy the backup over the data
                // file.
                string createSql = "create table if Not exists Log(" +
                    "ID INTEGER PRIMARY KEY, " +
                    "Flag text, " +
                    "Type text, " +
                    "StateId text, " +
                    "Source text, " +
                    "Text text, " +
                    "CreateTime datetime" +
                    ")";
                backupCmd.CommandText = createSql;
                backupCmd.ExecuteNonQuery();
                // Clears earlier backup rows so the copy holds only the latest snapshot.
                backupCmd.CommandText = "delete from Log";
                backupCmd.ExecuteNonQuery();

                Open();
                // Newest 1000 rows of the data file, oldest first: with IDs 1 to 2500 this yields
                // IDs 1501 to 2500 in ascending order, renumbered on insert.
                string addSql = string.Format("select * from " + "(select * from Log order by ID desc limit 1000) order by ID asc");
                sql_cmd = connect.CreateCommand();
                sql_cmd.CommandText = addSql;
                adapter = new SQLiteDataAdapter(sql_cmd);
                dataSet = new DataSet(); DataTable dataTable;
                adapter.Fill(dataSet, "Log");
                dataTable = dataSet.Tables["Log"];
                // Inserts into the backup run in one transaction on the backup connection.
                deal = backupConnect.BeginTransaction();
                backupCmd.CommandText = "insert into Log(ID, Flag, Type, StateId, Source, Text, CreateTime) values(NULL, @flag, @type, @stateid, @source, @text, @createtime);";
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    backupCmd.Parameters.AddWithValue("@flag", dataRow["Flag"].ToString());
                    backupCmd.Parameters.AddWithValue("@type", dataRow["Type"].ToString());
                    backupCmd.Parameters.AddWithValue("@stateid", dataRow["StateId"].ToString());
                    backupCmd.Parameters.AddWithValue("@source", dataRow["Source"].ToString());
                    backupCmd.Parameters.AddWithValue("@text", dataRow["Text"].ToString());
                    backupCmd.Parameters.AddWithValue("@createtime", DateTime.Parse(dataRow["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    backupCmd.ExecuteNonQuery();
                }
                deal.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (deal != null)
                    deal.Rollback();
                // Failures here are not shown; they are thrown on with the message only, and
                // Initialize catches and reports them.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dataSet != null)
                    dataSet.Dispose();
                if (adapter != null)
                    adapter.Dispose();
                if (backupConnect != null)
                    backupConnect.Dispose();
                if (backupCmd != null)
                    backupCmd.Dispose();
                if (sql_cmd != null)
                    sql_cmd.Dispose();
                if (deal != null)
                    deal.Dispose();
            }
        }

        /// <summary>
        /// 初始化数据文件，分为有无数据文件，有无备份文件，备份文件是否完整
        /// “备份文件存在，数据文件存在，备份程序后，保存小于50MB的数据文件”
        /// “备份文件存在，数据文件不存在，将备份文件改为数据文件，保存小于50MB的数据文件”
        /// “备份文件不存在，数据文件存在，备份程序后，保存小于50MB的数据文件”
        /// “备份文件不存在，数据文件不存在，创建数据文件”
        /// </summary>
        /// <param name="path">日志文件路径</param>
        /// <returns>初始化结果</returns>
        internal static bool Initialize(string path)
        {
            try
            {
                // Relative paths resolve against the current directory; the folder is created when
                // absent.
                dbFolderName = Path.GetDirectoryName(Path.GetFullPath(path));
                if(!Directory.Exists(dbFolderName))
                    Directory.CreateDirectory(dbFolderName);
                dbFileName = Path.GetFileName(path);
                dbFullName = Path.GetFullPath(path);

                // No data file: CreateTable opens the shared connection, which creates the file,
                // and adds the table.
                if (!File.Exists(dbFullName))
                    return CreateTable();               

                // Readable data file: the backup is refreshed first, then the file is rotated if
                // it is 50 MB or more. BackupFile either returns true or throws into the catch
                // below, and SaveFile returns true for a file under 50 MB.
                if(TryConnect(dbFullName))
                    return BackupFile() && SaveFile();

                // Unreadable data file with no backup: it is deleted and replaced by an empty one.
                string backPath = dbFullName + dbBackupExtension;
                if (!File.Exists(backPath))
                {
                    File.Delete(dbFullName);
                    return CreateTable();
                }                

                // Readable backup: a copy of it replaces the data file, restoring up to the last
                // 1000 rows it holds.
                if (TryConnect(backPath))
                {
                    File.Delete(dbFullName);
                    File.Copy(backPath, dbFullName);
                    return true;
                }
                // Neither file is readable: both are removed and a new empty data file is created.
                File.Delete(dbFullName);
                File.Delete(backPath);
                return CreateTable();
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage( ex.Message + "Initialize()" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 尝试连接数据文件
        /// </summary>
        /// <param name="path">数据文件路径</param>
        /// <returns>连接结果</returns>
        static bool TryConnect(string path)
        {
            // Counts the rows of the Log table through a throwaway connection; any exception, such
            // as a file that is not a SQLite database or has no Log table, yields false.
            try
            {
                using (SQLiteConnection con = new SQLiteConnection(string.Format("Data Source={0}", path)))
                {
                    con.Open();
                    using (SQLiteCommand cmd = con.CreateCommand())
                    {
                        string sql = "select count (*) as Count from Log";
                        cmd.CommandText = sql;
                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            r.Read();
                            return true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 开启数据库连接
        /// </summary>
        static void Open()
        {
            // Built once; later calls reuse the object and open it again only when it is not open.
            if (connect == null)
                connect = new SQLiteConnection(string.Format("Data Source={0}", dbFullName));
            if (connect.State == ConnectionState.Open)
                return;
            connect.Open();
        }

        /// <summary>
        /// 创建日志表
        /// </summary>
        /// <returns>创建结果</returns>
        static bool CreateTable()
        {
            try
            {
                Open();
                using (SQLiteCommand cmd = connect.CreateCommand())
                {
                    //创建日志表Log
                    string sql = "create table if Not exists Log(" +
                        "ID INTEGER PRIMARY KEY, " +
                        "Flag text, " +
                        "Type text, " +
                        "StateId text, " +
                        "Source text, " +
                        "Text text, " +
                        "CreateTime datetime" +
                        ")";
                    // INTEGER PRIMARY KEY makes ID an alias of the rowid, which lets the inserts
                    // elsewhere pass NULL and get the next number; if not exists makes the call
                    // harmless on a file that already has the table.
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message + "CreateTable()" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 更新当前最大日志ID值
        /// </summary>
        public static void SetMaxId()
        {
            try
            {
                // Uses the row count as the history boundary; while IDs run from 1 without gaps,
                // this equals the largest ID.
                Open();
                using (SQLiteCommand cmd = connect.CreateCommand())
                {
                    string sql = "select count (*) as Count from Log";
                    cmd.CommandText = sql;
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        r.Read();
                        MaxID = r.GetInt32(0);
                    }
                }
                // Closes the shared connection afterwards; the next Open reopens it.
                connect.Close();
            }
            catch (Exception ex)
            {
                CErrorHandler.ShowMessage(ex.Message + "SetMaxId()" + ex.StackTrace);
            }      
        }

        /// <summary>
        /// 设置日志保存禁令
        /// </summary>
        /// <param name="isForbid">禁令</param>
        public static void SetSaveForbid(bool isForbid)
        {
            // Sets the flag first, then waits for a Save that is between its Reset and Set to
            // finish.
            isForbidSaving = isForbid;
            resetEvent.WaitOne();
        }
        #endregion

    }
}
